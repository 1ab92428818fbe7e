/*
 * Exercises CFolderMirror on a small tree built in a fresh temporary folder for each test: a top
 * file, two files in sub, one in sub/deep and an empty folder. MirrorCopy copies the source into a
 * folder named after the source inside the target. Its flags control whether target-only items are
 * deleted and whether newer targets are overwritten. Counters, error messages and the list of
 * copied files are read from the same object after each run. VerifyFolders compares the source
 * with that copy in three modes and lists the target files that do not match.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ToolLibrary;
using Xunit;

namespace ArrowBackup.Tests
{
    public class FolderMirrorTests : IDisposable
    {
        /// <summary>
        /// A new Guid for each test gives it its own folder tree, which Dispose removes
        /// recursively.
        /// </summary>
        private readonly string sRoot = Path.Combine(Path.GetTempPath(), "mirror-" + Guid.NewGuid().ToString("N"));
        private readonly string sSource;
        private readonly string sTarget;
        // The copy lands in <target>/<source folder name>.
        private readonly string sCopy;

        public FolderMirrorTests()
        {
            sSource = Path.Combine(sRoot, "src");
            sTarget = Path.Combine(sRoot, "dst");
            sCopy = Path.Combine(sTarget, "src");
            Directory.CreateDirectory(Path.Combine(sSource, "sub", "deep"));
            Directory.CreateDirectory(Path.Combine(sSource, "empty"));
            Directory.CreateDirectory(sTarget);
            File.WriteAllText(Path.Combine(sSource, "a.txt"), "top file");
            File.WriteAllText(Path.Combine(sSource, "sub", "b.txt"), "sub file b");
            File.WriteAllText(Path.Combine(sSource, "sub", "c.txt"), "sub file c");
            File.WriteAllText(Path.Combine(sSource, "sub", "deep", "d.txt"), "deep file");
        }

        public void Dispose()
        {
            Directory.Delete(sRoot, true);
        }

        private static string[] Names(System.Collections.Generic.IEnumerable<string> paths)
        {
            // Turns backslashes into slashes and sorts, so path lists compare equal whatever
            // separator or order the mirror produced.
            return paths.Select(s => s.Replace('\\', '/')).OrderBy(s => s).ToArray();
        }

        // Changes a file's bytes but not its length, so the byte compare must look inside.
        private static void Corrupt(string sFile)
        {
            // The file must not be empty; XOR with 0xFF flips every bit of the first byte, so for
            // example 0x74 becomes 0x8B.
            byte[] bData = File.ReadAllBytes(sFile);
            bData[0] ^= 0xFF;
            File.WriteAllBytes(sFile, bData);
        }

        [Fact]
        public void MirrorCopiesTheTreeIntoTargetSourceName()
        {
            CFolderMirror cMirror = new CFolderMirror();

            // The third argument true allows deleting target-only items; a first run into an empty
            // target copies all four files.
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));

            foreach (string sFile in new[] { "a.txt", "sub/b.txt", "sub/c.txt", "sub/deep/d.txt" })
            {
                Assert.Equal(File.ReadAllText(Path.Combine(sSource, sFile)), File.ReadAllText(Path.Combine(sCopy, sFile)));
            }
            // The empty source folder is made as well, and no folder named after the target with a
            // trailing dot appears beside it.
            Assert.True(Directory.Exists(Path.Combine(sCopy, "empty")));
            Assert.False(Directory.Exists(sTarget + "."));
            SCount sCount = cMirror.Count;
            Assert.Equal(4, sCount.iFileTblCount);
            Assert.Equal(4, sCount.iCopyCount);
            Assert.Equal(0, sCount.iUpDateCount);
            Assert.Equal(0, sCount.iErrorCnt);
            Assert.Empty(cMirror.ErrorInfo);
            // Progress ends at 100 once all files are done.
            Assert.Equal(100, cMirror.Progress.dProCopyAll);
        }

        [Fact]
        public void SecondMirrorUpdatesOnlyTheChangedFile()
        {
            CFolderMirror cMirror = new CFolderMirror();
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            string sChanged = Path.Combine(sSource, "sub", "b.txt");
            File.WriteAllText(sChanged, "changed b");
            // Moving the write time an hour ahead makes the source clearly newer than its copy,
            // whatever the file system's time resolution.
            File.SetLastWriteTime(sChanged, DateTime.Now.AddHours(1));

            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));

            Assert.Equal("changed b", File.ReadAllText(Path.Combine(sCopy, "sub", "b.txt")));
            // An existing target counts as an update, not a copy, and the three unchanged files
            // are not written at all.
            Assert.Equal(1, cMirror.Count.iUpDateCount);
            Assert.Equal(0, cMirror.Count.iCopyCount);
            // Element 0 of each CopyFileName entry is the source path of a file written in the
            // last run.
            Assert.Equal(new[] { sChanged }, Names(cMirror.CopyFileName.Select(s => s[0])));
        }

        [Fact]
        public void DeleteFlagRemovesTargetOnlyFilesAndFolders()
        {
            CFolderMirror cMirror = new CFolderMirror();
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            string sExtraFile = Path.Combine(sCopy, "sub", "extra.txt");
            string sExtraFolder = Path.Combine(sCopy, "extra");
            File.WriteAllText(sExtraFile, "target only");
            Directory.CreateDirectory(Path.Combine(sExtraFolder, "inner"));
            File.WriteAllText(Path.Combine(sExtraFolder, "inner", "x.txt"), "target only");

            // With false, items present only in the target survive the run.
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, false));
            Assert.True(File.Exists(sExtraFile));
            Assert.True(Directory.Exists(sExtraFolder));

            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            Assert.False(File.Exists(sExtraFile));
            Assert.False(Directory.Exists(sExtraFolder));
            // This setup of one extra file and one extra folder tree gives a delete count of 2,
            // and source files in the same folders stay.
            Assert.Equal(2, cMirror.Count.iDeleteCount);
            Assert.True(File.Exists(Path.Combine(sCopy, "sub", "b.txt")));
        }

        [Fact]
        public void OverWriteCopiesASourceOlderThanItsTarget()
        {
            CFolderMirror cMirror = new CFolderMirror();
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            string sTargetFile = Path.Combine(sCopy, "a.txt");
            File.WriteAllText(sTargetFile, "edited in the target");
            // The target is edited and made an hour newer than its source.
            File.SetLastWriteTime(sTargetFile, DateTime.Now.AddHours(1));

            // With the fourth argument false, a target newer than its source is kept.
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true, false));
            Assert.Equal("edited in the target", File.ReadAllText(sTargetFile));
            Assert.Equal(0, cMirror.Count.iUpDateCount);

            // With true, the older source is copied over the target and counted as an update.
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true, true));
            Assert.Equal("top file", File.ReadAllText(sTargetFile));
            Assert.Equal(1, cMirror.Count.iUpDateCount);
        }

        [Fact]
        public void TrailingSeparatorsAreDropped()
        {
            CFolderMirror cMirror = new CFolderMirror();

            // A trailing backslash on either path is dropped, so the copy still goes to
            // <target>/src.
            Assert.True(cMirror.MirrorCopy(sSource + @"\", sTarget + @"\", true));

            Assert.Equal("sub file b", File.ReadAllText(Path.Combine(sCopy, "sub", "b.txt")));
            // Only the expected copy folder exists under the target; no extra folder with the
            // separator in its name was made.
            Assert.Equal(new[] { sCopy }, Directory.GetDirectories(sTarget));
        }

        [Fact]
        public void NoDeletionWithAnIncompleteSourceList()
        {
            CFolderMirror cMirror = new CFolderMirror();
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            // A source folder that cannot be listed, here because it is gone.
            Directory.Move(sSource, sSource + "-away");
            // The return value is not checked here; the point is that a failed listing deletes
            // nothing in the copy.
            cMirror.MirrorCopy(sSource, sTarget, true);
            Assert.True(File.Exists(Path.Combine(sCopy, "sub", "b.txt")));
            Directory.Move(sSource + "-away", sSource);

            // A file where the empty source folder is to be made stops the source scan.
            Directory.Delete(Path.Combine(sCopy, "empty"));
            // A file now sits where the empty folder has to be recreated.
            File.WriteAllText(Path.Combine(sCopy, "empty"), "in the way");

            // The run returns false, and files that the stopped scan may not have listed are still
            // not deleted from the copy.
            Assert.False(cMirror.MirrorCopy(sSource, sTarget, true));

            Assert.True(File.Exists(Path.Combine(sCopy, "sub", "b.txt")));
            Assert.True(File.Exists(Path.Combine(sCopy, "sub", "deep", "d.txt")));
        }

        [Fact]
        public void EmptyOrEqualFoldersAreRefused()
        {
            CFolderMirror cMirror = new CFolderMirror();

            // Empty paths and a target equal to the source are refused before anything is created.
            Assert.False(cMirror.MirrorCopy("", sTarget, true));
            Assert.False(cMirror.MirrorCopy(sSource, "", true));
            Assert.False(cMirror.MirrorCopy(sSource, sSource, true));
            Assert.False(cMirror.VerifyFolders("", sTarget));
            Assert.False(cMirror.VerifyFolders(sSource, sSource));
            Assert.False(Directory.Exists(sCopy));
        }

        [Theory]
        [InlineData("Verify")]
        [InlineData("MD5")]
        [InlineData("SHA1")]
        public void VerifyListsChangedAndMissingTargetFiles(string sMode)
        {
            CFolderMirror cMirror = new CFolderMirror();
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            // The mode string picks the compare; VerifyCopyOnly false checks every file, not only
            // those the last mirror wrote.
            cMirror.VerifyMode = sMode;
            cMirror.VerifyCopyOnly = false;

            // A fresh copy verifies clean: the result is true and there are no mismatches.
            Assert.True(cMirror.VerifyFolders(sSource, sTarget));
            Assert.Empty(cMirror.NotMacthFiles);

            Corrupt(Path.Combine(sCopy, "sub", "c.txt"));
            File.Delete(Path.Combine(sCopy, "sub", "deep", "d.txt"));
            // Running on a task with a 30-second wait turns a hang into a test failure instead of
            // a stuck run.
            Task<bool> tVerify = Task.Run(() => cMirror.VerifyFolders(sSource, sTarget));

            Assert.True(tVerify.Wait(TimeSpan.FromSeconds(30)), "VerifyFolders did not return");
            Assert.True(tVerify.Result);
            // Both the changed file and the missing file are listed by their target paths, and the
            // result is still true.
            Assert.Equal(Names(new[] { Path.Combine(sCopy, "sub", "c.txt"), Path.Combine(sCopy, "sub", "deep", "d.txt") }), Names(cMirror.NotMacthFiles));

            // A target folder that is gone is reported, and the verify still ends.
            Directory.Delete(Path.Combine(sCopy, "sub", "deep"));
            // sub/deep is empty by now, since d.txt was deleted, so the non-recursive delete
            // succeeds.
            tVerify = Task.Run(() => cMirror.VerifyFolders(sSource, sTarget));
            Assert.True(tVerify.Wait(TimeSpan.FromSeconds(30)), "VerifyFolders did not return");
            Assert.Contains(cMirror.ErrorInfo, s => s.StartsWith("Folder not found."));
        }

        [Fact]
        public void VerifyCopyOnlyComparesOnlyTheFilesTheLastMirrorWrote()
        {
            CFolderMirror cMirror = new CFolderMirror();
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            // Only a.txt is made newer, so the second mirror writes just that one file.
            File.SetLastWriteTime(Path.Combine(sSource, "a.txt"), DateTime.Now.AddHours(1));
            Assert.True(cMirror.MirrorCopy(sSource, sTarget, true));
            Corrupt(Path.Combine(sCopy, "a.txt"));
            Corrupt(Path.Combine(sCopy, "sub", "b.txt"));
            cMirror.VerifyMode = "Verify";

            cMirror.VerifyCopyOnly = true;
            // With VerifyCopyOnly true, only a.txt is compared, so the corrupted b.txt goes
            // unreported.
            Assert.True(cMirror.VerifyFolders(sSource, sTarget));
            Assert.Equal(Names(new[] { Path.Combine(sCopy, "a.txt") }), Names(cMirror.NotMacthFiles));

            // The mismatch list is cleared before the full check, which then reports both
            // corrupted files.
            cMirror.ClearVerifyErrorFiles();
            cMirror.VerifyCopyOnly = false;
            Assert.True(cMirror.VerifyFolders(sSource, sTarget));
            Assert.Equal(Names(new[] { Path.Combine(sCopy, "a.txt"), Path.Combine(sCopy, "sub", "b.txt") }), Names(cMirror.NotMacthFiles));
        }
    }
}
