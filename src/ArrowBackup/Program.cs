/*
 * Starts the Windows Forms app with the copy list window as its main form.
 */
using System;
using System.Windows.Forms;

namespace ArrowBackup
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmCopyList());
        }
    }
}
