namespace EvroLin.SweetMagic
{
    partial class EditTemplateList
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditTemplateList));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewCategory = new System.Windows.Forms.TreeView();
            this.contextMenuCategory = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.NewFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCategoryRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.CutFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PasteFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.DeleteFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeViewHistory = new System.Windows.Forms.TreeView();
            this.itemContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ItemCutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ItemCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ItemPasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.ItemDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.FileStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CloseStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ヘルプHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuCategory.SuspendLayout();
            this.itemContextMenuStrip.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 26);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewCategory);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeViewHistory);
            this.splitContainer1.Size = new System.Drawing.Size(732, 576);
            this.splitContainer1.SplitterDistance = 244;
            this.splitContainer1.TabIndex = 0;
            // 
            // treeViewCategory
            // 
            this.treeViewCategory.ContextMenuStrip = this.contextMenuCategory;
            this.treeViewCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewCategory.HideSelection = false;
            this.treeViewCategory.Location = new System.Drawing.Point(0, 0);
            this.treeViewCategory.Name = "treeViewCategory";
            this.treeViewCategory.Size = new System.Drawing.Size(244, 576);
            this.treeViewCategory.TabIndex = 0;
            this.treeViewCategory.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCategory_AfterSelect);
            // 
            // contextMenuCategory
            // 
            this.contextMenuCategory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewFolderMenuItem,
            this.toolStripSeparator1,
            this.mnuCategoryRename,
            this.toolStripMenuItem1,
            this.CutFolderMenuItem,
            this.CopyFolderMenuItem,
            this.PasteFolderMenuItem,
            this.toolStripMenuItem2,
            this.DeleteFolderMenuItem});
            this.contextMenuCategory.Name = "folderContextMenuStrip";
            this.contextMenuCategory.Size = new System.Drawing.Size(178, 154);
            this.contextMenuCategory.Opening += new System.ComponentModel.CancelEventHandler(this.folderContextMenuStrip_Opening);
            // 
            // NewFolderMenuItem
            // 
            this.NewFolderMenuItem.Name = "NewFolderMenuItem";
            this.NewFolderMenuItem.Size = new System.Drawing.Size(177, 22);
            this.NewFolderMenuItem.Text = "新しいカテゴリ(&F)";
            this.NewFolderMenuItem.Click += new System.EventHandler(this.NewFolderMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
            // 
            // mnuCategoryRename
            // 
            this.mnuCategoryRename.Name = "mnuCategoryRename";
            this.mnuCategoryRename.Size = new System.Drawing.Size(177, 22);
            this.mnuCategoryRename.Text = "名前の変更(&R)";
            this.mnuCategoryRename.Click += new System.EventHandler(this.mnuCategoryRename_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(174, 6);
            // 
            // CutFolderMenuItem
            // 
            this.CutFolderMenuItem.Name = "CutFolderMenuItem";
            this.CutFolderMenuItem.Size = new System.Drawing.Size(177, 22);
            this.CutFolderMenuItem.Text = "切り取り(&T)";
            this.CutFolderMenuItem.Click += new System.EventHandler(this.CutFolderMenuItem_Click);
            // 
            // CopyFolderMenuItem
            // 
            this.CopyFolderMenuItem.Name = "CopyFolderMenuItem";
            this.CopyFolderMenuItem.Size = new System.Drawing.Size(177, 22);
            this.CopyFolderMenuItem.Text = "コピー(&C)";
            this.CopyFolderMenuItem.Click += new System.EventHandler(this.CopyFolderMenuItem_Click);
            // 
            // PasteFolderMenuItem
            // 
            this.PasteFolderMenuItem.Name = "PasteFolderMenuItem";
            this.PasteFolderMenuItem.Size = new System.Drawing.Size(177, 22);
            this.PasteFolderMenuItem.Text = "貼りつけ(&P)";
            this.PasteFolderMenuItem.Click += new System.EventHandler(this.PasteFolderMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(174, 6);
            // 
            // DeleteFolderMenuItem
            // 
            this.DeleteFolderMenuItem.Name = "DeleteFolderMenuItem";
            this.DeleteFolderMenuItem.Size = new System.Drawing.Size(177, 22);
            this.DeleteFolderMenuItem.Text = "削除(&D)";
            this.DeleteFolderMenuItem.Click += new System.EventHandler(this.DeleteFolderMenuItem_Click);
            // 
            // treeViewHistory
            // 
            this.treeViewHistory.ContextMenuStrip = this.itemContextMenuStrip;
            this.treeViewHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewHistory.HideSelection = false;
            this.treeViewHistory.Location = new System.Drawing.Point(0, 0);
            this.treeViewHistory.Name = "treeViewHistory";
            this.treeViewHistory.ShowLines = false;
            this.treeViewHistory.ShowRootLines = false;
            this.treeViewHistory.Size = new System.Drawing.Size(484, 576);
            this.treeViewHistory.TabIndex = 0;
            // 
            // itemContextMenuStrip
            // 
            this.itemContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ItemCutMenuItem,
            this.ItemCopyMenuItem,
            this.ItemPasteMenuItem,
            this.toolStripMenuItem3,
            this.ItemDeleteMenuItem});
            this.itemContextMenuStrip.Name = "itemContextMenuStrip";
            this.itemContextMenuStrip.Size = new System.Drawing.Size(143, 98);
            this.itemContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.itemContextMenuStrip_Opening);
            // 
            // ItemCutMenuItem
            // 
            this.ItemCutMenuItem.Name = "ItemCutMenuItem";
            this.ItemCutMenuItem.Size = new System.Drawing.Size(142, 22);
            this.ItemCutMenuItem.Text = "切り取り(&T)";
            this.ItemCutMenuItem.Click += new System.EventHandler(this.ItemCutMenuItem_Click);
            // 
            // ItemCopyMenuItem
            // 
            this.ItemCopyMenuItem.Name = "ItemCopyMenuItem";
            this.ItemCopyMenuItem.Size = new System.Drawing.Size(142, 22);
            this.ItemCopyMenuItem.Text = "コピー(&C)";
            this.ItemCopyMenuItem.Click += new System.EventHandler(this.ItemCopyMenuItem_Click);
            // 
            // ItemPasteMenuItem
            // 
            this.ItemPasteMenuItem.Name = "ItemPasteMenuItem";
            this.ItemPasteMenuItem.Size = new System.Drawing.Size(142, 22);
            this.ItemPasteMenuItem.Text = "貼りつけ(&P)";
            this.ItemPasteMenuItem.Click += new System.EventHandler(this.ItemPasteMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(139, 6);
            // 
            // ItemDeleteMenuItem
            // 
            this.ItemDeleteMenuItem.Name = "ItemDeleteMenuItem";
            this.ItemDeleteMenuItem.Size = new System.Drawing.Size(142, 22);
            this.ItemDeleteMenuItem.Text = "削除(&D)";
            this.ItemDeleteMenuItem.Click += new System.EventHandler(this.ItemDeleteMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileStripMenuItem,
            this.ヘルプHToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(732, 26);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // FileStripMenuItem
            // 
            this.FileStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CloseStripMenuItem});
            this.FileStripMenuItem.Name = "FileStripMenuItem";
            this.FileStripMenuItem.Size = new System.Drawing.Size(85, 22);
            this.FileStripMenuItem.Text = "ファイル(&F)";
            // 
            // CloseStripMenuItem
            // 
            this.CloseStripMenuItem.Name = "CloseStripMenuItem";
            this.CloseStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.CloseStripMenuItem.Text = "終了(&X)";
            this.CloseStripMenuItem.Click += new System.EventHandler(this.CloseStripMenuItem_Click);
            // 
            // ヘルプHToolStripMenuItem
            // 
            this.ヘルプHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelp});
            this.ヘルプHToolStripMenuItem.Name = "ヘルプHToolStripMenuItem";
            this.ヘルプHToolStripMenuItem.Size = new System.Drawing.Size(75, 22);
            this.ヘルプHToolStripMenuItem.Text = "ヘルプ(&H)";
            // 
            // mnuHelp
            // 
            this.mnuHelp.Image = ((System.Drawing.Image)(resources.GetObject("mnuHelp.Image")));
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(160, 22);
            this.mnuHelp.Text = "この画面の説明";
            this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
            // 
            // EditTemplateList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(732, 602);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "EditTemplateList";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "カテゴリの管理";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuCategory.ResumeLayout(false);
            this.itemContextMenuStrip.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeViewCategory;
        private System.Windows.Forms.TreeView treeViewHistory;
        private System.Windows.Forms.ContextMenuStrip contextMenuCategory;
        private System.Windows.Forms.ToolStripMenuItem NewFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem CutFolderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CopyFolderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PasteFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem DeleteFolderMenuItem;
        private System.Windows.Forms.ContextMenuStrip itemContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ItemCutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ItemCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ItemPasteMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem ItemDeleteMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem FileStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CloseStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ヘルプHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuCategoryRename;
    }
}
