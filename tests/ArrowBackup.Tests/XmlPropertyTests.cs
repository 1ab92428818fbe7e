/*
 * Checks CXmlProperty on a unique temporary file. Values picked by a tag and an attribute, under
 * one or two levels of tags, are set and read back as string, int, double or bool. They are
 * deleted either one entry at a time or as a whole tag.
 */
using System;
using System.IO;
using ToolLibrary;
using Xunit;

namespace ArrowBackup.Tests
{
    public class XmlPropertyTests : IDisposable
    {
        /// <summary>
        /// FileName is set once for the instance, and Dispose deletes that file.
        /// </summary>
        private readonly CXmlProperty cXml = new CXmlProperty { FileName = Path.Combine(Path.GetTempPath(), "xml-" + Guid.NewGuid().ToString("N") + ".xml") };

        public void Dispose()
        {
            File.Delete(cXml.FileName);
        }

        [Fact]
        public void OneAndTwoLevelValuesRoundTrip()
        {
            string sData = "";
            int iData = 0;
            double dData = 0;
            bool bData = false;

            // Entries under ROOT/ITEM are told apart by the value of the KEY attribute, so s, i, d
            // and b are kept apart.
            Assert.True(cXml.SetProperty("ROOT", "ITEM", "KEY", "s", "コピー元 /data"));
            Assert.True(cXml.SetProperty("ROOT", "ITEM", "KEY", "i", 42));
            Assert.True(cXml.SetProperty("ROOT", "ITEM", "KEY", "d", 2.5));
            Assert.True(cXml.SetProperty("ROOT", "ITEM", "KEY", "b", true));
            // The same keys one level deeper, under GROUP/SUB, do not clash with those under ITEM.
            Assert.True(cXml.SetProperty("ROOT", "GROUP", "SUB", "KEY", "s", "two"));
            Assert.True(cXml.SetProperty("ROOT", "GROUP", "SUB", "KEY", "i", 7));
            Assert.True(cXml.SetProperty("ROOT", "GROUP", "SUB", "KEY", "d", 0.75));
            Assert.True(cXml.SetProperty("ROOT", "GROUP", "SUB", "KEY", "b", true));
            // Setting i again replaces 42 with 43.
            Assert.True(cXml.SetProperty("ROOT", "ITEM", "KEY", "i", 43));

            Assert.True(cXml.GetProperty("ROOT", "ITEM", "KEY", "s", ref sData));
            Assert.Equal("コピー元 /data", sData);
            Assert.True(cXml.GetProperty("ROOT", "ITEM", "KEY", "i", ref iData));
            Assert.Equal(43, iData);
            Assert.True(cXml.GetProperty("ROOT", "ITEM", "KEY", "d", ref dData));
            Assert.Equal(2.5, dData);
            Assert.True(cXml.GetProperty("ROOT", "ITEM", "KEY", "b", ref bData));
            Assert.True(bData);

            // bData is cleared first, so the true read below comes from the file.
            bData = false;
            Assert.True(cXml.GetProperty("ROOT", "GROUP", "SUB", "KEY", "s", ref sData));
            Assert.Equal("two", sData);
            Assert.True(cXml.GetProperty("ROOT", "GROUP", "SUB", "KEY", "i", ref iData));
            Assert.Equal(7, iData);
            Assert.True(cXml.GetProperty("ROOT", "GROUP", "SUB", "KEY", "d", ref dData));
            Assert.Equal(0.75, dData);
            Assert.True(cXml.GetProperty("ROOT", "GROUP", "SUB", "KEY", "b", ref bData));
            Assert.True(bData);
        }

        [Fact]
        public void MissingFileOrKeyReturnsFalse()
        {
            string sData = "x";
            int iData = 5;

            // With no file yet, reads at both depths return false.
            Assert.False(cXml.GetProperty("ROOT", "ITEM", "KEY", "s", ref sData));
            Assert.False(cXml.GetProperty("ROOT", "GROUP", "SUB", "KEY", "s", ref sData));

            cXml.SetProperty("ROOT", "ITEM", "KEY", "s", "one");
            cXml.SetProperty("ROOT", "GROUP", "SUB", "KEY", "s", "two");
            Assert.False(cXml.GetProperty("ROOT", "ITEM", "KEY", "none", ref sData));
            Assert.False(cXml.GetProperty("ROOT", "GROUP", "SUB", "KEY", "none", ref sData));
            Assert.False(cXml.GetProperty("ROOT", "GROUP", "SUB", "KEY", "none", ref iData));
            // A failed read leaves the ref value as it was.
            Assert.Equal(5, iData);
        }

        [Fact]
        public void DelPropertyRemovesATagOrOneKeyedEntry()
        {
            string sData = "";
            cXml.SetProperty("ROOT", "ITEM", "No.", "0", "a");
            cXml.SetProperty("ROOT", "ITEM", "No.", "1", "b");
            cXml.SetProperty("ROOT", "GROUP", "SUB", "No.", "0", "c");
            cXml.SetProperty("ROOT", "GROUP", "SUB", "No.", "1", "d");

            // Deleting by attribute value removes only that entry, and its sibling stays readable.
            Assert.True(cXml.DelProperty("ROOT", "ITEM", "No.", "0"));
            Assert.False(cXml.GetProperty("ROOT", "ITEM", "No.", "0", ref sData));
            Assert.True(cXml.GetProperty("ROOT", "ITEM", "No.", "1", ref sData));

            Assert.True(cXml.DelProperty("ROOT", "GROUP", "SUB", "No.", "1"));
            Assert.False(cXml.GetProperty("ROOT", "GROUP", "SUB", "No.", "1", ref sData));
            Assert.True(cXml.GetProperty("ROOT", "GROUP", "SUB", "No.", "0", ref sData));

            // Without an attribute, the whole tag goes with all its entries.
            Assert.True(cXml.DelProperty("ROOT", "ITEM"));
            Assert.False(cXml.GetProperty("ROOT", "ITEM", "No.", "1", ref sData));
            Assert.True(cXml.DelProperty("ROOT", "GROUP", "SUB"));
            Assert.False(cXml.GetProperty("ROOT", "GROUP", "SUB", "No.", "0", ref sData));
        }
    }
}
