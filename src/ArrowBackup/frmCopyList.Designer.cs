namespace ArrowBackup
{
    partial class frmCopyList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCopyList));
            this.dgvList = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.リストの追加IToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リストの保存SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リストの削除DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.項目移動上へToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.項目移動下へToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.閉じるEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvList
            // 
            this.dgvList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvList.ContextMenuStrip = this.contextMenuStrip1;
            this.dgvList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvList.Location = new System.Drawing.Point(0, 0);
            this.dgvList.Name = "dgvList";
            this.dgvList.RowTemplate.Height = 21;
            this.dgvList.Size = new System.Drawing.Size(483, 273);
            this.dgvList.TabIndex = 0;
            this.dgvList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvList_CellClick);
            this.dgvList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvList_CellDoubleClick);
            this.dgvList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvList_CellEndEdit);
            this.dgvList.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvList_CurrentCellDirtyStateChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.リストの追加IToolStripMenuItem,
            this.リストの保存SToolStripMenuItem,
            this.リストの削除DToolStripMenuItem,
            this.toolStripMenuItem1,
            this.項目移動上へToolStripMenuItem,
            this.項目移動下へToolStripMenuItem,
            this.toolStripMenuItem2,
            this.閉じるEToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(184, 148);
            // 
            // リストの追加IToolStripMenuItem
            // 
            this.リストの追加IToolStripMenuItem.Name = "リストの追加IToolStripMenuItem";
            this.リストの追加IToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.リストの追加IToolStripMenuItem.Text = "リストの追加(&I)";
            this.リストの追加IToolStripMenuItem.Click += new System.EventHandler(this.AddListToolStripMenuItem_Click);
            // 
            // リストの保存SToolStripMenuItem
            // 
            this.リストの保存SToolStripMenuItem.Name = "リストの保存SToolStripMenuItem";
            this.リストの保存SToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.リストの保存SToolStripMenuItem.Text = "リストの保存(&S)";
            this.リストの保存SToolStripMenuItem.Click += new System.EventHandler(this.SaveListToolStripMenuItem_Click);
            // 
            // リストの削除DToolStripMenuItem
            // 
            this.リストの削除DToolStripMenuItem.Name = "リストの削除DToolStripMenuItem";
            this.リストの削除DToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.リストの削除DToolStripMenuItem.Text = "リストの削除(&D)";
            this.リストの削除DToolStripMenuItem.Click += new System.EventHandler(this.DelListToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(180, 6);
            // 
            // 項目移動上へToolStripMenuItem
            // 
            this.項目移動上へToolStripMenuItem.Name = "項目移動上へToolStripMenuItem";
            this.項目移動上へToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.項目移動上へToolStripMenuItem.Text = "項目移動（上へ）(&T)";
            this.項目移動上へToolStripMenuItem.Click += new System.EventHandler(this.ItemTop_Click);
            // 
            // 項目移動下へToolStripMenuItem
            // 
            this.項目移動下へToolStripMenuItem.Name = "項目移動下へToolStripMenuItem";
            this.項目移動下へToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.項目移動下へToolStripMenuItem.Text = "項目移動（下へ）(&B)";
            this.項目移動下へToolStripMenuItem.Click += new System.EventHandler(this.ItemBottom_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(180, 6);
            // 
            // 閉じるEToolStripMenuItem
            // 
            this.閉じるEToolStripMenuItem.Name = "閉じるEToolStripMenuItem";
            this.閉じるEToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.閉じるEToolStripMenuItem.Text = "閉じる(&E)";
            this.閉じるEToolStripMenuItem.Click += new System.EventHandler(this.TermToolStripMenuItem_Click);
            // 
            // frmCopyList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(483, 273);
            this.Controls.Add(this.dgvList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmCopyList";
            this.Text = "コピーリスト";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMirroringList_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMirroringList_FormClosed);
            this.Load += new System.EventHandler(this.frmCopyList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dgvList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem リストの追加IToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem リストの保存SToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem リストの削除DToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 閉じるEToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStripMenuItem 項目移動上へToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 項目移動下へToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    }
}
