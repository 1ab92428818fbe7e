/*
 * Command-line example that mirrors a source folder into a target folder and then checks the
 * result. It runs one mirror that also removes target-only items, then prints the counters and
 * error messages. It then switches the same mirror object to an MD5 check of every file and prints
 * the files that did not match. Last, it prints the file version of ToolLibrary.dll from the
 * program's own folder.
 */
using System;
using System.IO;
using GetAssemblyInfo;
using ToolLibrary;

namespace MirrorExample
{
    class Program
    {
        static int Main(string[] args)
        {
            // Both folders are required; with fewer arguments it prints the usage and exits with
            // code 2.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: MirrorExample.exe <source folder> <target folder>");
                return 2;
            }

            CFolderMirror cMirror = new CFolderMirror();
            bool bResult = cMirror.MirrorCopy(args[0], args[1], true);
            SCount sCount = cMirror.Count;
            Console.WriteLine("MirrorCopy: " + bResult);
            Console.WriteLine("files " + sCount.iFileTblCount + ", copied " + sCount.iCopyCount + ", updated " + sCount.iUpDateCount
                + ", deleted " + sCount.iDeleteCount + ", errors " + sCount.iErrorCnt);
            foreach (string sError in cMirror.ErrorInfo)
            {
                Console.WriteLine("error: " + sError);
            }

            // The verify settings go on the same object after the copy, so the check runs against
            // the copy just made.
            cMirror.VerifyMode = "MD5";
            cMirror.VerifyCopyOnly = false;
            Console.WriteLine("VerifyFolders: " + cMirror.VerifyFolders(args[0], args[1]));
            foreach (string sFile in cMirror.NotMacthFiles)
            {
                Console.WriteLine("not matched: " + sFile);
            }

            CGetAssemblyInfo cInfo = new CGetAssemblyInfo();
            cInfo.GetAssemblyInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ToolLibrary.dll"));
            Console.WriteLine("ToolLibrary.dll file version: " + cInfo.GetFileVersion);
            // Returns 0 even when MirrorCopy or VerifyFolders returned false.
            return 0;
        }
    }
}
