/*
 * Drives the copy list window through its grid, its right-click menu and its header check box, and
 * checks what lands on screen and in the XML settings file. Each test writes the settings file
 * with WriteList, opens a fresh shown window, acts through context menu items found by the start
 * of their text, and reads back cells or the saved XML. Message boxes are answered from a forms
 * timer by Answering, so a save that shows an error does not block the test. The settings file
 * sits in the current directory under the executable's name, so every test starts and ends without
 * it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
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

        /// <summary>
        /// Deleting in the constructor and in Dispose gives each test a missing settings file to
        /// start from; File.Delete does not throw when the file is absent.
        /// </summary>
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
            // Single also asserts that the window holds exactly one grid at its top level.
            return form.Controls.OfType<DataGridView>().Single();
        }

        // A right-click menu item of the grid, by the start of its text.
        private static void Menu(Form form, string sText)
        {
            Grid(form).ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text.StartsWith(sText)).PerformClick();
        }

        private static object[] Row(DataGridView grid, int iRow)
        {
            // Takes the cell values of columns 0 to 3, so a grid row compares directly with a row
            // array passed to WriteList.
            return Enumerable.Range(0, 4).Select(c => grid[c, iRow].Value).ToArray();
        }

        // A list of rows: run flag, source, target, erase flag.
        private void WriteList(int iCount, params object[][] rows)
        {
            // The list count is stored as the text of a SYSTEM element whose LISTCNT attribute is
            // VALUE; it can differ from the number of rows written, which the save test relies on.
            XElement xRoot = new XElement("ARROWBACKUP", new XElement("SYSTEM", new XAttribute("LISTCNT", "VALUE"), iCount));
            for (int i = 0; i < rows.Length; i++)
            {
                // Each row becomes four elements, one per column, all keyed by the same No.
                // attribute holding the zero-based row index.
                xRoot.Add(new XElement("EXECUTE", new XAttribute("No.", i), rows[i][0]), new XElement("SOURCE", new XAttribute("No.", i), rows[i][1]),
                    new XElement("DEST", new XAttribute("No.", i), rows[i][2]), new XElement("ERASE", new XAttribute("No.", i), rows[i][3]));
            }
            xRoot.Save(sSettings);
        }

        // Runs an action and answers every message box it opens with dr; returns their captions.
        private static string[] Answering(DialogResult dr, Action action)
        {
            System.Collections.Generic.List<string> lstCaption = new System.Collections.Generic.List<string>();
            // A Windows Forms timer ticks on the UI thread's message loop, and a modal box runs
            // its own loop, so the ticks still fire while the action is blocked inside a dialog.
            using (Timer tAnswer = new Timer { Interval = 50 })
            {
                tAnswer.Tick += (s, e) =>
                {
                    // ToArray copies the modal forms first, because setting DialogResult closes a
                    // form and changes Application.OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        // The same box may be recorded on more than one tick before it closes,
                        // which is why the save test takes Distinct captions.
                        lstCaption.Add(f.Text);
                        f.DialogResult = dr;
                    }
                };
                tAnswer.Start();
                action();
            }
            return lstCaption.ToArray();
        }

        private frmCopyList Open()
        {
            frmCopyList form = new frmCopyList();
            // Show raises the Load event, so the grid is already filled from the settings file
            // when the test gets the form.
            form.Show();
            return form;
        }

        [Fact]
        public void LoadFillsTheGridFromTheSettingsFile()
        {
            // The two rows have opposite flags and different folders, so a swapped column or row
            // shows up in the cell values.
            WriteList(2, new object[] { true, "/data/a", "/backup/a", false }, new object[] { false, "/data/b", "/backup/b", true });

            using (frmCopyList form = Open())
            {
                DataGridView grid = Grid(form);

                Assert.Equal("コピーリスト", form.Text);
                Assert.Equal(4, grid.ColumnCount);
                // A count of 2 also shows that no blank new-row line is added below the loaded
                // rows.
                Assert.Equal(2, grid.RowCount);
                Assert.Equal(new object[] { true, "/data/a", "/backup/a", false }, Row(grid, 0));
                Assert.Equal(new object[] { false, "/data/b", "/backup/b", true }, Row(grid, 1));
            }
        }

        [Fact]
        public void AddAppendsARunningRowMarkedUnsaved()
        {
            WriteList(1, new object[] { false, "/data/a", "/backup/a", true });

            using (frmCopyList form = Open())
            {
                DataGridView grid = Grid(form);
                Menu(form, "リストの追加");

                Assert.Equal(2, grid.RowCount);
                // A new row starts with its run flag set, no folders and the erase flag clear.
                Assert.Equal(new object[] { true, null, null, false }, Row(grid, 1));
                // The red source cell marks a row that is not yet saved; the loaded row stays
                // unmarked.
                Assert.Equal(Color.Red, grid[1, 1].Style.BackColor);
                Assert.NotEqual(Color.Red, grid[1, 0].Style.BackColor);
            }
        }

        [Fact]
        public void SaveWritesEveryRowAndDropsEntriesOfALongerList()
        {
            // The file holds entries No.1 and No.2 of a longer list saved before, with a count of 1.
            WriteList(1, new object[] { false, "/data/a", "/backup/a", true }, new object[] { true, "/old/b", "/old/b2", false },
                new object[] { true, "/old/c", "/old/c2", false });

            // The file's count of 1 means one row is loaded; the add makes two rows, which the
            // saved count of 2 below confirms.
            using (frmCopyList form = Open())
            {
                DataGridView grid = Grid(form);
                Menu(form, "リストの追加");
                grid[1, 1].Value = "/data/new";
                grid[2, 1].Value = "/backup/new";
                Menu(form, "リストの保存");

                XElement xRoot = XElement.Load(sSettings);
                // The count is rewritten from the grid: 1 loaded row plus 1 added row gives 2.
                Assert.Equal("2", xRoot.Elements("SYSTEM").Single(x => (string)x.Attribute("LISTCNT") == "VALUE").Value);
                foreach (string sTag in new[] { "EXECUTE", "SOURCE", "DEST", "ERASE" })
                {
                    // Each tag now has only No. 0 and 1; the stale No. 2 entry from the longer
                    // list is gone.
                    Assert.Equal(new[] { "0", "1" }, xRoot.Elements(sTag).Select(x => (string)x.Attribute("No.")).OrderBy(x => x));
                }
                Func<string, string, string> value = (sTag, sNo) => xRoot.Elements(sTag).Single(x => (string)x.Attribute("No.") == sNo).Value;
                // Flags are saved as their text, True or False.
                Assert.Equal(new[] { "False", "/data/a", "/backup/a", "True" }, new[] { value("EXECUTE", "0"), value("SOURCE", "0"), value("DEST", "0"), value("ERASE", "0") });
                Assert.Equal(new[] { "True", "/data/new", "/backup/new", "False" }, new[] { value("EXECUTE", "1"), value("SOURCE", "1"), value("DEST", "1"), value("ERASE", "1") });
                // Saving clears the unsaved mark on the added row.
                Assert.NotEqual(Color.Red, grid[1, 1].Style.BackColor);
            }
        }

        [Fact]
        public void SaveRefusesAFolderClearedInAnOpenEdit()
        {
            WriteList(1, new object[] { true, "/data/a", "/backup/a", false });

            using (frmCopyList form = Open())
            {
                DataGridView grid = Grid(form);
                // The target cell of row 0 is cleared in the editor, but the edit is never ended,
                // so the save has to catch the cleared text from an edit that is still open.
                grid.CurrentCell = grid[2, 0];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "";

                // Every box shown during the save carries the same single caption, and answering
                // OK lets the menu call return.
                Assert.Equal("エラー", Answering(DialogResult.OK, () => Menu(form, "リストの保存")).Distinct().Single());
                // The refused save leaves the file as written, with the old target folder.
                Assert.Equal("/backup/a", XElement.Load(sSettings).Element("DEST").Value);
            }
        }

        [Fact]
        public void AnEditByKeyboardMarksItsOwnRowUnsaved()
        {
            WriteList(2, new object[] { true, "/data/a", "/backup/a", false }, new object[] { true, "/data/b", "/backup/b", false });

            using (frmCopyList form = Open())
            {
                DataGridView grid = Grid(form);
                // Row 1 is edited through the cell editor, as typing would do it, and EndEdit
                // commits the text.
                grid.CurrentCell = grid[1, 1];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "/data/c";
                grid.EndEdit();

                // Only the edited row gets the red mark.
                Assert.Equal(Color.Red, grid[1, 1].Style.BackColor);
                Assert.NotEqual(Color.Red, grid[1, 0].Style.BackColor);
            }
        }

        [Fact]
        public void MoveUpAndDownShiftTheSelectedRowsAsABlock()
        {
            // Rows 0 to 3 have sources /s0 to /s3; the run flag is set for even indices and the
            // erase flag for 0 and 3, so every row's values are distinct.
            object[][] rows = Enumerable.Range(0, 4).Select(i => new object[] { i % 2 == 0, "/s" + i, "/d" + i, i % 3 == 0 }).ToArray();
            WriteList(4, rows);

            using (frmCopyList form = Open())
            {
                DataGridView grid = Grid(form);
                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                grid.Rows[2].Selected = true;

                // Rows 1 and 2 move up one place as a block: r0 r1 r2 r3 becomes r1 r2 r0 r3, and
                // the selection follows them to indices 0 and 1.
                Menu(form, "項目移動（上へ）");
                Assert.Equal(new[] { rows[1], rows[2], rows[0], rows[3] }, Enumerable.Range(0, 4).Select(i => Row(grid, i)));
                Assert.Equal(new[] { 0, 1 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i));

                // The top row is selected: nothing moves.
                Menu(form, "項目移動（上へ）");
                Assert.Equal(new[] { rows[1], rows[2], rows[0], rows[3] }, Enumerable.Range(0, 4).Select(i => Row(grid, i)));

                // Two moves down turn r1 r2 r0 r3 into r0 r1 r2 r3 and then r0 r3 r1 r2, leaving
                // the block at the bottom.
                Menu(form, "項目移動（下へ）");
                Menu(form, "項目移動（下へ）");
                Assert.Equal(new[] { rows[0], rows[3], rows[1], rows[2] }, Enumerable.Range(0, 4).Select(i => Row(grid, i)));
            }
        }

        [Fact]
        public void HeaderCheckBoxSetsEveryRunFlag()
        {
            WriteList(3, new object[] { false, "/s0", "/d0", false }, new object[] { true, "/s1", "/d1", false }, new object[] { false, "/s2", "/d2", true });

            using (frmCopyList form = Open())
            {
                DataGridView grid = Grid(form);
                // Single asserts that the window has exactly one top-level check box.
                CheckBox cBox = form.Controls.OfType<CheckBox>().Single();
                // A click on the box, as the mouse gives it.
                MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);

                // Invoking the protected OnClick toggles Checked, and the run flags of all three
                // rows follow the new state, whatever they held before.
                onClick.Invoke(cBox, new object[] { EventArgs.Empty });
                Assert.True(cBox.Checked);
                Assert.Equal(new object[] { true, true, true }, Enumerable.Range(0, 3).Select(i => grid[0, i].Value));

                // A second click clears every run flag, including the one that was set in the
                // file.
                onClick.Invoke(cBox, new object[] { EventArgs.Empty });
                Assert.Equal(new object[] { false, false, false }, Enumerable.Range(0, 3).Select(i => grid[0, i].Value));
            }
        }

        [Fact]
        public void SizeAndPositionSavedOnCloseAreRestored()
        {
            // No settings file: the defaults.
            using (frmCopyList form = Open())
            {
                // Without a settings file the window opens at 100,100 with a size of 600 by 300.
                Assert.Equal(new Rectangle(100, 100, 600, 300), form.Bounds);
                form.SetBounds(40, 50, 700, 420);
                // Closing writes the bounds to the settings file, and the next window reads them
                // back.
                form.Close();
            }

            using (frmCopyList form = Open())
            {
                Assert.Equal(new Rectangle(40, 50, 700, 420), form.Bounds);
            }
        }
    }
}
