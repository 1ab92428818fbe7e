/*
 * Checks TextFile's line-based access to a Shift JIS text file: appending, inserting at a line,
 * deleting a line, reading one or all lines, deleting the file, and refusing an empty file name.
 */
using System;
using System.IO;
using System.Text;
using ToolLibrary;
using Xunit;

namespace ArrowBackup.Tests
{
    public class TextFileTests : IDisposable
    {
        private readonly string sFile = Path.Combine(Path.GetTempPath(), "text-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly TextFile cText = new TextFile();

        public void Dispose()
        {
            File.Delete(sFile);
        }

        private string[] Lines()
        {
            // Lines are read back as Shift JIS, the encoding the file is expected to use.
            return File.ReadAllLines(sFile, Encoding.GetEncoding("shift_jis"));
        }

        [Fact]
        public void WriteInsertDeleteAndReadLines()
        {
            Assert.True(cText.TextFileAccessWrite(sFile, "一行目"));
            // Appending to a file that does not exist yet leaves an empty first line before the
            // text.
            Assert.Equal(new[] { "", "一行目" }, Lines());

            Assert.True(cText.TextFileAccessWrite(sFile, "三行目"));
            Assert.True(cText.TextFileAccessWrite(sFile, 3, "二行目"));
            Assert.Equal(new[] { "", "一行目", "二行目", "三行目" }, Lines());

            // A line number alone deletes that line; here the empty first line goes.
            Assert.True(cText.TextFileAccessWrite(sFile, 1));
            Assert.Equal(new[] { "一行目", "二行目", "三行目" }, Lines());

            string sData = "";
            Assert.True(cText.TextFileAccessRead(sFile, 2, ref sData));
            Assert.Equal("二行目", sData);
            // A line past the end gives false.
            Assert.False(cText.TextFileAccessRead(sFile, 9, ref sData));

            string[] sAll = null;
            // A tab inside the text survives both the write and the read of all lines.
            Assert.True(cText.TextFileAccessWrite(sFile, "四\t行目"));
            Assert.True(cText.TextFileAccessRead(sFile, ref sAll));
            Assert.Equal(new[] { "一行目", "二行目", "三行目", "四\t行目" }, sAll);
        }

        [Fact]
        public void DeleteRemovesTheFile()
        {
            cText.TextFileAccessWrite(sFile, "x");

            Assert.True(cText.TextFileDelete(sFile));
            Assert.False(File.Exists(sFile));
            Assert.False(cText.TextFileDelete(sFile));
        }

        [Fact]
        public void EmptyFileNameIsRefused()
        {
            string sData = "";
            string[] sAll = null;

            Assert.False(cText.TextFileAccessWrite("", "x"));
            Assert.False(cText.TextFileAccessWrite("", 1));
            Assert.False(cText.TextFileAccessWrite("", 1, "x"));
            Assert.False(cText.TextFileAccessRead("", 1, ref sData));
            Assert.False(cText.TextFileAccessRead("", ref sAll));
            Assert.False(cText.TextFileDelete(""));
        }
    }
}
