/*
 * Edits a list of source and destination folder pairs, each with a run flag and an erase flag,
 * kept in an XML settings file. Load reads the window bounds and LISTCNT rows from that file into
 * a four-column grid. The menu and grid handlers then edit, add, delete and reorder rows,
 * colouring each changed row red and setting gbValueChange. WriteData checks every row, replaces
 * the stored groups and rewrites LISTCNT, and FormClosing offers to run it while gbValueChange is
 * set. FormClosed stores the window bounds, and because cXml is only created in Load, every
 * settings write depends on Load having run first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using ToolLibrary;

namespace ArrowBackup
{
    public partial class frmCopyList : Form
    {
        /// <summary>
        /// Settings store created in Load; WriteData and FormClosed use it afterwards, so neither
        /// can run before Load.
        /// </summary>
        CXmlProperty cXml;
        /// <summary>
        /// Row and column of the last clicked cell. The end-edit handler takes its row from its
        /// event arguments; called with null arguments, it uses giRows.
        /// </summary>
        private int giRows;
        /// <summary>
        /// Column of the last clicked cell, set by CellClick; the double-click handler reads it to
        /// decide whether to open the folder dialog and which cell gets the path.
        /// </summary>
        private int giCols;
        /// <summary>
        /// Unsaved-changes flag: set by edits, added, deleted and moved rows and the header toggle,
        /// cleared only by a successful WriteData, and checked in FormClosing.
        /// </summary>
        private Boolean gbValueChange;

        /// <summary>
        /// Check box placed over the first column header; clicking it sets the run flag of every
        /// row.
        /// </summary>
        CheckBox cBox = new CheckBox();


        public frmCopyList()
        {
            InitializeComponent();
        }

        //*******************************************************
        //  画面Load
        //*******************************************************
        private void frmCopyList_Load(object sender, EventArgs e)
        {
            int iCnt = 0;
            string sSource = "";
            string sDest = "";
            Boolean bErase = false;
            Boolean bExecute = true;

            //
            // 設定ファイル読み込み
            //
            cXml = new CXmlProperty();
            // The file name is the executable's name with .xml in place of its extension, e.g.
            // ArrowBackup.xml for ArrowBackup.exe.
            cXml.FileName = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".xml";
            int iTop = 100;
            int iLeft = 100;
            int iWidth = 600;
            int iHeight = 300;

            // Each bound falls back to its default whenever GetProperty returns false, so a first
            // run opens at 100,100 with a size of 600 by 300.
            if (cXml.GetProperty("ARROWBACKUP", "SYSTEM", "LIST.T", "VALUE", ref iTop) == false) { iTop = 100; }
            if (cXml.GetProperty("ARROWBACKUP", "SYSTEM", "LIST.L", "VALUE", ref iLeft) == false) { iLeft = 100; }
            if (cXml.GetProperty("ARROWBACKUP", "SYSTEM", "LIST.W", "VALUE", ref iWidth) == false) { iWidth = 600; }
            if (cXml.GetProperty("ARROWBACKUP", "SYSTEM", "LIST.H", "VALUE", ref iHeight) == false) { iHeight = 300; }
            this.SetBounds(iLeft, iTop, iWidth, iHeight);

            // Rows are added only through the menu, so the grid shows no blank new-row line; the
            // columns are rebuilt from nothing each time the form loads.
            dgvList.AllowUserToAddRows = false;
            dgvList.Columns.Clear();
            dgvList.Rows.Clear();
            dgvList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            // Column order is fixed: 0 run flag, 1 source, 2 destination, 3 erase flag. Every
            // other method addresses cells by these indices, so changing the order here breaks
            // loading, saving and moving.
            DataGridViewCheckBoxColumn chkCol = new DataGridViewCheckBoxColumn();

            chkCol.Name = "実行フラグ\n\r     すべて";

            chkCol.DataPropertyName = "実行フラグ";
            this.dgvList.Columns.Add(chkCol);


            this.dgvList.Columns.Add("Source", "コピー元");
            this.dgvList.Columns.Add("Dest", "コピー先");

            DataGridViewCheckBoxColumn chkCol2 = new DataGridViewCheckBoxColumn();

            chkCol2.Name = "コピー元に無い場合はファイルを消去する";
            chkCol2.DataPropertyName = "コピー元に無い場合はファイルを消去する";
            this.dgvList.Columns.Add(chkCol2);

            //
            //   AllCheck
            //
            cBox.Location = new Point(0, 0);     // チェックボックスの位置と幅を決めましょう。
            // The position is set once here and nothing moves it later.
            cBox.Left = 50;
            cBox.Top = 17;
            cBox.Width = 14;
            cBox.Height = 14;
            cBox.Visible = true;
            // Added to the form rather than the grid and brought to the front so that it draws
            // above the docked grid.
            this.Controls.Add(cBox);
            cBox.BringToFront();
            cBox.Click += new EventHandler(AllCheck_Click);   //チェバのクリック発生!

            //
            // 一覧表読み込み
            //
            if (cXml.GetProperty("ARROWBACKUP", "SYSTEM", "LISTCNT", "VALUE", ref iCnt) == false) { iCnt = 0; }

            // LISTCNT decides how many entries are read: for a count of 3, rows 0 to 2 are created
            // at once and filled from the entries keyed by No. with the index as text, "0", "1"
            // and "2".
            if (iCnt != 0)
            {
                dgvList.Rows.Add(iCnt);
                for (int i = 0; i < iCnt; i++)
                {
                    // Missing values default per row: run flag true, folders empty, erase false. A
                    // damaged entry therefore still loads as a row, which WriteData rejects later
                    // because its folders are empty.
                    if (cXml.GetProperty("ARROWBACKUP", "EXECUTE", "No.", i.ToString(), ref bExecute) == false) { bExecute = true; }
                    if (cXml.GetProperty("ARROWBACKUP", "SOURCE", "No.", i.ToString(), ref sSource) == false) { sSource = ""; }
                    if (cXml.GetProperty("ARROWBACKUP", "DEST", "No.", i.ToString(), ref sDest) == false) { sDest = ""; }
                    if (cXml.GetProperty("ARROWBACKUP", "ERASE", "No.", i.ToString(), ref bErase) == false) { bErase = false; }

                    dgvList[0, i].Value = bExecute;
                    dgvList[1, i].Value = sSource;
                    dgvList[2, i].Value = sDest;
                    dgvList[3, i].Value = bErase;
                }
            }
        }

        /// <summary>
        /// Applies the header check box state to every row's run flag and marks every row unsaved;
        /// with no rows nothing changes and gbValueChange keeps its value.
        /// </summary>
        private void AllCheck_Click(object sender, EventArgs e)
        {

            for (int i = 0; i < dgvList.Rows.Count; i++)
            {
                if (cBox.Checked == true)
                {
                    dgvList[0, i].Value = true;
                }
                else
                {
                    dgvList[0, i].Value = false;
                }

                dgvList[0, i].Style.BackColor = Color.Red;
                dgvList[0, i].Style.SelectionBackColor = Color.OrangeRed;
                dgvList[1, i].Style.BackColor = Color.Red;
                dgvList[1, i].Style.SelectionBackColor = Color.OrangeRed;
                dgvList[2, i].Style.BackColor = Color.Red;
                dgvList[2, i].Style.SelectionBackColor = Color.OrangeRed;
                dgvList[3, i].Style.BackColor = Color.Red;
                dgvList[3, i].Style.SelectionBackColor = Color.OrangeRed;
                gbValueChange = true;
            }
        }

        //*******************************************************
        //  DataGridViewクリック
        //*******************************************************
        private void dgvList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report -1 and return early, leaving giRows and giCols unchanged.
            if (e.RowIndex == -1 || e.ColumnIndex == -1) { return; }
            giRows = e.RowIndex;
            giCols = e.ColumnIndex;
        }

        //*******************************************************
        // DataGridViewの値が変更された
        //*******************************************************
        private void dgvList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Works on the edited row; other methods call this with null arguments after setting
            // giRows. The row is coloured red to mark it as unsaved.
            if (e != null) { giRows = e.RowIndex; }
            dgvList[0, giRows].Style.BackColor = Color.Red;
            dgvList[0, giRows].Style.SelectionBackColor = Color.OrangeRed;
            dgvList[1, giRows].Style.BackColor = Color.Red;
            dgvList[1, giRows].Style.SelectionBackColor = Color.OrangeRed;
            dgvList[2, giRows].Style.BackColor = Color.Red;
            dgvList[2, giRows].Style.SelectionBackColor = Color.OrangeRed;
            dgvList[3, giRows].Style.BackColor = Color.Red;
            dgvList[3, giRows].Style.SelectionBackColor = Color.OrangeRed;
            gbValueChange = true;
        }

        //*******************************************************
        //  ダブルクリック
        //*******************************************************
        private void dgvList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // ヘッダーのダブルクリックは無視
            if (e.RowIndex == -1 || e.ColumnIndex == -1) { return; }
            //
            // ダイアログ表示
            //
            if (giCols >= 1 && giCols <= 2)
            {
                // Only the source and destination columns, 1 and 2, open the folder dialog; giCols
                // and giRows come from CellClick, which runs for the same clicks.
                this.folderBrowserDialog1.RootFolder = Environment.SpecialFolder.Desktop;

                if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Ends any edit in progress before the chosen path is written into the cell.
                    dgvList.EndEdit();
                    dgvList[giCols, giRows].Value = this.folderBrowserDialog1.SelectedPath;
                    // Null arguments make the end-edit handler work on giRows, colouring that row
                    // red and setting gbValueChange.
                    dgvList_CellEndEdit(null, null);

                    // After the path is written, the current cell is moved into the first row.
                    if (giRows == 0 && giCols == 0)
                    {
                        dgvList.CurrentCell = dgvList[2, 0];
                    }
                    else
                    {
                        dgvList.CurrentCell = dgvList[1, 0];
                    }
                }
            }
        }

        //*******************************************************
        //  リストの追加
        //*******************************************************
        private void AddListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Adds one row at the end; Application.DoEvents lets pending messages run before the
            // new row is addressed by its index.
            dgvList.Rows.Add();
            Application.DoEvents();
            // The new row is the last one, e.g. index 3 when the grid already held rows 0 to 2.
            giRows = dgvList.RowCount - 1;
            // Both check boxes get explicit values so that WriteData can cast them to Boolean. The
            // folder cells stay empty, so the list cannot be saved until both are filled.
            dgvList[0, giRows].Value = true;
            dgvList[3, giRows].Value  = false;
            dgvList_CellEndEdit(null, null);
        }

        //*******************************************************
        //  リストの保存
        //*******************************************************
        private void SaveListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The result is not used here; WriteData shows its own error messages.
            WriteData();
        }

        //*******************************************************
        //  リストの保存
        //*******************************************************
        private Boolean WriteData()
        {
            try
            {
                // An empty grid clears all four stored groups and writes LISTCNT as 0, so Load
                // creates no rows next time.
                if (dgvList.Rows.Count == 0)
                {
                    cXml.DelProperty("ARROWBACKUP", "SOURCE");
                    cXml.DelProperty("ARROWBACKUP", "DEST");
                    cXml.DelProperty("ARROWBACKUP", "ERASE");
                    cXml.DelProperty("ARROWBACKUP", "EXECUTE");

                    if (cXml.SetProperty("ARROWBACKUP", "SYSTEM", "LISTCNT", "VALUE", 0) == false)
                    {
                        MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    gbValueChange = false;
                    return true;
                }

                // 編集中のセルを確定してから入力エラーチェック
                dgvList.EndEdit();
                // Every row must have both folders before anything is deleted from the settings;
                // the first empty one stops the save and leaves the stored list as it was.
                for (int i = 0; i < dgvList.RowCount; i++)
                {
                    if (string.IsNullOrEmpty((string)dgvList[1, i].Value) || string.IsNullOrEmpty((string)dgvList[2, i].Value))
                    {
                        MessageBox.Show("フォルダの設定が空欄の箇所があります。" + "\n" + "フォルダ設定はすべて記載が必要です。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                dgvList.CurrentCell = dgvList[1, 0];

                // Old entries are removed before the rows are rewritten, so no entries remain
                // beyond the new row count, e.g. entries 4 and 5 after two of six rows were
                // deleted.
                cXml.DelProperty("ARROWBACKUP", "EXECUTE");
                cXml.DelProperty("ARROWBACKUP", "SOURCE");
                cXml.DelProperty("ARROWBACKUP", "DEST");
                cXml.DelProperty("ARROWBACKUP", "ERASE");

                for (int i = 0; i < dgvList.RowCount; i++)
                {
                    // Cells are read with casts, so a null or non-Boolean check box value throws
                    // and lands in the catch below. A failed write returns at once, leaving the
                    // earlier rows written and LISTCNT at its previous value.
                    if (cXml.SetProperty("ARROWBACKUP", "EXECUTE", "No.", i.ToString(), ((Boolean)dgvList[0, i].Value)) == false)
                    {
                        MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (cXml.SetProperty("ARROWBACKUP", "SOURCE" , "No.", i.ToString(), (string)dgvList[1, i].Value) == false)
                    {
                        MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (cXml.SetProperty("ARROWBACKUP", "DEST"   , "No.", i.ToString(), (string)dgvList[2, i].Value) == false)
                    {
                        MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (cXml.SetProperty("ARROWBACKUP", "ERASE"  , "No.", i.ToString(), ((Boolean)dgvList[3, i].Value)) == false)
                    {
                        MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // Each written row returns to the saved colours, replacing the red unsaved
                    // marking.
                    dgvList[0, i].Style.BackColor = Color.WhiteSmoke;
                    dgvList[0, i].Style.SelectionBackColor = Color.RoyalBlue;
                    dgvList[1, i].Style.BackColor = Color.WhiteSmoke;
                    dgvList[1, i].Style.SelectionBackColor = Color.RoyalBlue;
                    dgvList[2, i].Style.BackColor = Color.WhiteSmoke;
                    dgvList[2, i].Style.SelectionBackColor = Color.RoyalBlue;
                    dgvList[3, i].Style.BackColor = Color.WhiteSmoke;
                    dgvList[3, i].Style.SelectionBackColor = Color.RoyalBlue;
                }

                // LISTCNT is written last; Load reads exactly this many rows.
                if (cXml.SetProperty("ARROWBACKUP", "SYSTEM", "LISTCNT", "VALUE", dgvList.RowCount) == false)
                {
                    MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                gbValueChange = false;
                return true;
            }
            catch (Exception)
            {
                // Any exception during the save, including a failed cast of a cell value, ends
                // here with gbValueChange left as it was.
                MessageBox.Show("データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        //*******************************************************
        //  リストの削除
        //*******************************************************
        private void DelListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only whole-row selections count; a selected cell whose row is not selected gives
            // this warning.
            if (dgvList.SelectedRows.Count == 0)
            {
                MessageBox.Show("行が選択されていません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show("本当に削除してもよろしいですか？", "アイテム削除", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                foreach (DataGridViewRow r in dgvList.SelectedRows)
                {
                    // Each selected row is removed by its current index and gbValueChange is set;
                    // the settings file stays unchanged until WriteData runs.
                    this.dgvList.Rows.RemoveAt(r.Index);
                    gbValueChange = true;
                }
            }
        }

        //*******************************************************
        //  終了
        //*******************************************************
        private void TermToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //*******************************************************
        //  閉じるメッセージ
        //*******************************************************
        private void frmMirroringList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Yes saves, No closes without saving and Cancel keeps the form open. A failed save
            // also keeps the form open, after WriteData's own message and a second one here.
            if (gbValueChange == true)
            {
                DialogResult dr = MessageBox.Show("リストの値が変更されています。保存しますか？", "リストの更新", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (dr == DialogResult.No)
                {
                    return;
                }

                if (WriteData() == false)
                {
                    MessageBox.Show("一覧のデータを保存できませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
            }
        }

        //*******************************************************
        //  項目移動（上へ）
        //*******************************************************
        private void ItemTop_Click(object sender, EventArgs e)
        {
            if (dgvList.SelectedRows.Count == 0)
            {
                MessageBox.Show("行が選択されていません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Selected row indices are collected in selection order, which need not run top to
            // bottom, then sorted ascending so that rows move up starting from the top.
            int[] iArray = new int[dgvList.SelectedRows.Count];
            for (int i = 0; i < dgvList.SelectedRows.Count; i++)
            {
                iArray[i] = dgvList.SelectedRows[i].Index;
            }

            // Exchange sort: each position i is compared with every later position and swapped
            // when it holds the larger value, e.g. [5,2,3] becomes [3,2,5], then [2,3,5].
            for (int i = 0; i < iArray.Length; i++)
            {
                for (int j = iArray.Length; j > i; j--)
                {
                    if (iArray[i] > iArray[j-1])
                    {
                        int iW = iArray[j-1];
                        iArray[j-1] = iArray[i];
                        iArray[i] = iW;
                    }
                }
            }

            for (int i = 0; i < iArray.Length; i++)
            {
                // If the topmost selected row is already row 0, the whole move is abandoned;
                // because the array is sorted, this can only happen before any row has moved.
                if (iArray[i] == 0)
                {
                    return;
                }
                // Only the four cell values are exchanged with the row above; the rows and their
                // cell styles stay in place. With A, B, C in rows 1 to 3 and rows 2 and 3
                // selected, the first swap gives B, A, C and the second gives B, C, A.
                for (int j = 0; j < 4; j++)
                {
                    object objWp;
                    objWp = dgvList[j, iArray[i]].Value;
                    dgvList[j, iArray[i]].Value = dgvList[j, iArray[i] - 1].Value;
                    dgvList[j, iArray[i] - 1].Value = objWp;
                }
                dgvList.CurrentCell = dgvList[0, iArray[i] - 1];
            }

            // The selection follows the moved values: each old row is deselected and the row above
            // is selected. A row hit by both steps, such as row 2 in the example, ends selected
            // because its selecting step comes later.
            for (int i = 0; i < iArray.Length; i++)
            {
                dgvList.Rows[iArray[i]].Selected = false;
                dgvList.Rows[iArray[i]-1].Selected = true;
            }
            gbValueChange = true;
        }

        //*******************************************************
        //  項目移動（下へ）
        //*******************************************************
        private void ItemBottom_Click(object sender, EventArgs e)
        {
            if (dgvList.SelectedRows.Count == 0)
            {
                MessageBox.Show("行が選択されていません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // This mirrors moving up: indices are sorted descending so the lowest selected row
            // moves first, and the move is abandoned if that row is already the last one.
            int[] iArray = new int[dgvList.SelectedRows.Count];
            for (int i = 0; i < dgvList.SelectedRows.Count; i++)
            {
                iArray[i] = dgvList.SelectedRows[i].Index;
            }

            // The same exchange sort with the comparison reversed, e.g. [2,5,3] becomes [3,5,2],
            // then [5,3,2].
            for (int i = 0; i < iArray.Length; i++)
            {
                for (int j = iArray.Length; j > i; j--)
                {
                    if (iArray[i] < iArray[j-1])
                    {
                        int iW = iArray[j-1];
                        iArray[j-1] = iArray[i];
                        iArray[i] = iW;
                    }
                }
            }

            for (int i = 0; i < iArray.Length; i++)
            {
                // The last row index is Rows.Count - 1, e.g. 4 in a five-row grid; a selected row
                // there stops the move before anything changes.
                if (iArray[i] == dgvList.Rows.Count - 1)
                {
                    return;
                }
                // Values swap with the row below, lowest row first, so a selected block sinks one
                // place and the row under it rises above the block.
                for (int j = 0; j < 4; j++)
                {
                    object objWp;
                    objWp = dgvList[j, iArray[i]].Value;
                    dgvList[j, iArray[i]].Value = dgvList[j, iArray[i] + 1].Value;
                    dgvList[j, iArray[i] + 1].Value = objWp;
                }
                dgvList.CurrentCell = dgvList[0, iArray[i] + 1];
            }

            // The selection moves down with the values; for a selection of rows 2 and 3, row 3 is
            // deselected and then selected again, ending with rows 3 and 4 selected.
            for (int i = 0; i < iArray.Length; i++)
            {
                dgvList.Rows[iArray[i]].Selected = false;
                dgvList.Rows[iArray[i]+1].Selected = true;
            }
            gbValueChange = true;
        }

        //*******************************************************
        //  チェックボックスのリターンイベントが発生しなかったのでイベント追加
        //*******************************************************
        private void dgvList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a pending edit as soon as the current cell turns dirty, so a check box click
            // updates the cell value at once instead of when the cell loses focus.
            System.Windows.Forms.DataGridView dataGridView = (DataGridView) sender;
            if (dataGridView.IsCurrentCellDirty)
            {
                dataGridView.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
            }
        }

        //*******************************************************
        //  終了（位置とサイズの保存）
        //*******************************************************
        private void frmMirroringList_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stores the final size and position for Load to restore. Each failed write shows its
            // own message, and the remaining values are still written.
            if (cXml.SetProperty("ARROWBACKUP", "SYSTEM", "LIST.W", "VALUE", this.Width) == false)
            {
                MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (cXml.SetProperty("ARROWBACKUP", "SYSTEM", "LIST.H", "VALUE", this.Height) == false)
            {
                MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (cXml.SetProperty("ARROWBACKUP", "SYSTEM", "LIST.T", "VALUE", this.Top) == false)
            {
                MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (cXml.SetProperty("ARROWBACKUP", "SYSTEM", "LIST.L", "VALUE", this.Left) == false)
            {
                MessageBox.Show("設定データの書き込みに失敗しました。", "データ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
   }
}
