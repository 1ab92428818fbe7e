/*
 * Checks CIniFile against a fresh temporary path for each test. It covers typed values written and
 * read back, key replacement, defaults for missing entries, listing and erasing of sections and
 * keys, numbered arrays, objects that save themselves through IIniItem, and where new keys land in
 * an existing file. Write returns true on success, and each typed read takes the default it
 * returns when the key or section is missing.
 */
using System;
using System.IO;
using ToolLibrary;
using Xunit;

namespace ArrowBackup.Tests
{
    public class IniFileTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own file name, and Dispose deletes the file.
        /// </summary>
        private readonly string sFile = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose()
        {
            File.Delete(sFile);
        }

        /// <summary>
        /// Stores its fields through LoadIni and SaveIni, which CIniFile's Read and Write call with
        /// the section name.
        /// </summary>
        private class Window : CIniFile.IIniItem
        {
            public string sTitle;
            public int iWidth;

            public void LoadIni(CIniFile ini, string sSection)
            {
                sTitle = ini.ReadString(sSection, "Title", "");
                iWidth = ini.ReadInt(sSection, "Width", 0);
            }

            public void SaveIni(CIniFile ini, string sSection)
            {
                ini.Write(sSection, "Title", sTitle);
                ini.Write(sSection, "Width", iWidth);
            }
        }

        [Fact]
        public void TypedValuesRoundTrip()
        {
            CIniFile ini = new CIniFile(sFile);

            Assert.True(ini.Write("Main", "Flag", true));
            Assert.True(ini.Write("Main", "Count", 34));
            // Values outside int range cover the unsigned and 64-bit forms: 4000000000 needs uint,
            // -9000000000 needs long and 18000000000000000000 needs ulong.
            Assert.True(ini.Write("Main", "Big", 4000000000u));
            Assert.True(ini.Write("Main", "Long", -9000000000L));
            Assert.True(ini.Write("Main", "ULong", 18000000000000000000ul));
            Assert.True(ini.Write("Main", "Ratio", 12.25));
            // Non-ASCII text and a path with brackets and backslashes come back unchanged.
            Assert.True(ini.Write("Main", "Name", "バックアップ abc"));
            Assert.True(ini.Write("Main", "Path", @"C:\[old]\data"));

            Assert.True(ini.ReadBool("Main", "Flag", false));
            Assert.Equal(34, ini.ReadInt("Main", "Count", -1));
            Assert.Equal(4000000000u, ini.ReadUint("Main", "Big", 0));
            Assert.Equal(-9000000000L, ini.ReadLong("Main", "Long", 0));
            Assert.Equal(18000000000000000000ul, ini.ReadULong("Main", "ULong", 0));
            Assert.Equal(12.25, ini.ReadDouble("Main", "Ratio", 0));
            Assert.Equal("バックアップ abc", ini.ReadString("Main", "Name", ""));
            Assert.Equal(@"C:\[old]\data", ini.ReadString("Main", "Path", ""));
            Assert.Equal(new[] { "Main" }, ini.ReadSections());
        }

        [Fact]
        public void WritingAnExistingKeyReplacesIt()
        {
            CIniFile ini = new CIniFile(sFile);
            ini.Write("Main", "Count", 1);
            ini.Write("Main", "Other", 5);

            // Rewriting a key replaces its value in place, so the keys keep their order and no
            // duplicate appears.
            Assert.True(ini.Write("Main", "Count", 22));

            Assert.Equal(22, ini.ReadInt("Main", "Count", -1));
            Assert.Equal(new[] { "Count", "Other" }, ini.ReadKeys("Main"));
        }

        [Fact]
        public void MissingKeyOrSectionGivesTheDefault()
        {
            CIniFile ini = new CIniFile(sFile);
            ini.Write("Main", "Count", 1);

            Assert.Equal(-1, ini.ReadInt("Main", "None", -1));
            Assert.Equal("def", ini.ReadString("None", "Count", "def"));
            Assert.True(ini.ReadBool("None", "Count", true));
            // A missing section gives null keys, while an existing empty section gives an empty
            // array.
            Assert.Null(ini.ReadKeys("None"));
        }

        [Fact]
        public void SectionsAndKeysAreListed()
        {
            CIniFile ini = new CIniFile(sFile);
            Assert.Empty(ini.ReadSections());

            ini.Write("A", "x", 1);
            ini.Write("B", "z", 3);
            // A key added to A after B was written still goes under A, and sections are listed in
            // the order they were first written.
            ini.Write("A", "y", 2);

            Assert.Equal(new[] { "A", "B" }, ini.ReadSections());
            Assert.Equal(new[] { "x", "y" }, ini.ReadKeys("A"));
            Assert.Equal(new[] { "z" }, ini.ReadKeys("B"));
        }

        [Fact]
        public void EraseSectionAndNullsRemoveOnlyWhatTheyName()
        {
            CIniFile ini = new CIniFile(sFile);
            ini.Write("A", "x", 1);
            ini.Write("A", "y", 2);
            ini.Write("B", "x", 3);
            ini.Write("C", "x", 4);

            ini.EraseSection("B");
            Assert.Equal(new[] { "A", "C" }, ini.ReadSections());
            Assert.Equal(-1, ini.ReadInt("B", "x", -1));
            Assert.Equal(4, ini.ReadInt("C", "x", -1));

            // A null string value deletes just that key.
            Assert.True(ini.Write("A", "x", (string)null));
            Assert.Equal(new[] { "y" }, ini.ReadKeys("A"));

            // A null key deletes the whole section, leaving only C.
            Assert.True(ini.Write("A", null, 0));
            Assert.Equal(new[] { "C" }, ini.ReadSections());
        }

        [Fact]
        public void ArraysAndObjectsRoundTrip()
        {
            CIniFile ini = new CIniFile(sFile);
            string[] list;

            // Item{0} is formatted with a number for each element; ReadArray returns the count and
            // fills the strings.
            Assert.True(ini.WriteArray("List", "Item{0}", new[] { "one", "two", "three" }, false));
            Assert.Equal(3, ini.ReadArray("List", "Item{0}", out list));
            Assert.Equal(new[] { "one", "two", "three" }, list);
            Assert.True(ini.WriteArray("List", "Item{0}", new[] { "only" }, false));
            Assert.Equal(1, ini.ReadArray("List", "Item{0}", out list));
            // Numbering starts at 1, and rewriting with one element removes Item2 and Item3 from
            // the longer list.
            Assert.Equal(new[] { "Item1" }, ini.ReadKeys("List"));

            // Write and Read of an IIniItem hand the section name to its SaveIni and LoadIni.
            ini.Write("Window", new Window { sTitle = "コピーリスト", iWidth = 640 });
            Window cRead = new Window();
            ini.Read("Window", cRead);
            Assert.Equal("コピーリスト", cRead.sTitle);
            Assert.Equal(640, cRead.iWidth);
        }

        [Fact]
        public void NewKeyGoesIntoItsOwnSectionBeforeTheNext()
        {
            // Sections A and E are empty, so the test covers insertion right under a header and
            // just before the next header.
            File.WriteAllText(sFile, "[A]\r\n[B]\r\nb=1\r\n[D]\r\nd=1\r\n[E]\r\n");
            CIniFile ini = new CIniFile(sFile);

            Assert.True(ini.Write("A", "z", 9));
            Assert.True(ini.Write("D", "e", 2));

            // z lands right under [A] and e after d=1, each before the following section header.
            Assert.Equal(new[] { "[A]", "z=9", "[B]", "b=1", "[D]", "d=1", "e=2", "[E]" }, File.ReadAllLines(sFile));
            Assert.Equal(9, ini.ReadInt("A", "z", -1));
        }

        [Fact]
        public void EmptySectionAtTheEndTakesKeys()
        {
            File.WriteAllText(sFile, "[A]\r\nx=1\r\n[C]\r\n");
            CIniFile ini = new CIniFile(sFile);

            // An empty last section lists no keys but is not treated as missing, and a write there
            // lands under it.
            Assert.Empty(ini.ReadKeys("C"));
            Assert.True(ini.Write("C", "y", 7));
            Assert.Equal(7, ini.ReadInt("C", "y", -1));
            Assert.Equal(new[] { "y" }, ini.ReadKeys("C"));
        }
    }
}
