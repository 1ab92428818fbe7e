using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArrowBackup;
using Xunit;

// Mono's Windows Forms is not thread-safe: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ArrowBackup.Tests
{
    public class CopyListWindowTests : IDisposable
    {
        // The window keeps its list in <exe name>.xml in the current directory.
        private readonly string sSettings = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".xml";

        public CopyListWindowTests()
        {
            File.Delete(sSettings);
        }

        public void Dispose()
        {
            File.Delete(sSettings);
        }

        private static DataGridView Grid(Form form)
        {
            return form.Controls.OfType<DataGridView>().Single();
        }

        [Fact]
        public void LoadFillsTheGridFromTheSettingsFile()
        {
            File.WriteAllText(sSettings,
                "<ARROWBACKUP>" +
                "<SYSTEM LISTCNT=\"VALUE\">2</SYSTEM>" +
                "<EXECUTE No.=\"0\">True</EXECUTE><SOURCE No.=\"0\">/data/a</SOURCE><DEST No.=\"0\">/backup/a</DEST><ERASE No.=\"0\">False</ERASE>" +
                "<EXECUTE No.=\"1\">False</EXECUTE><SOURCE No.=\"1\">/data/b</SOURCE><DEST No.=\"1\">/backup/b</DEST><ERASE No.=\"1\">True</ERASE>" +
                "</ARROWBACKUP>");

            using (frmCopyList form = new frmCopyList())
            {
                form.Show();
                DataGridView grid = Grid(form);

                Assert.Equal("コピーリスト", form.Text);
                Assert.Equal(4, grid.ColumnCount);
                Assert.Equal(2, grid.RowCount);
                Assert.Equal(new object[] { true, "/data/a", "/backup/a", false }, Enumerable.Range(0, 4).Select(c => grid[c, 0].Value));
                Assert.Equal(new object[] { false, "/data/b", "/backup/b", true }, Enumerable.Range(0, 4).Select(c => grid[c, 1].Value));
            }
        }
    }
}
