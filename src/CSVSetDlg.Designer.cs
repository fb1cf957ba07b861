namespace EvroLin.SweetMagic
{
    partial class CSVSetDlg
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSVSetDlg));
            this.panelControl = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.btnCSVFile = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCSVName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkDoubleQuot = new System.Windows.Forms.CheckBox();
            this.chkShowCaption = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelArgs = new System.Windows.Forms.Panel();
            this.treeArgs = new System.Windows.Forms.TreeView();
            this.contextMenuArgs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddArg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuModifyArg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteArg = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAddCSVList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditItemName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuKeySet = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReleaseKey = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMergeDataQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelArgsTop = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panelCSVList = new System.Windows.Forms.Panel();
            this.treeCSV = new System.Windows.Forms.TreeView();
            this.contextMenuCSVList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuModifyCSVItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveCSVItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuModifyJoinKey = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteJoinKey = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuUpCSVItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDownCSVItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelKeyInfo = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.panelControl.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelArgs.SuspendLayout();
            this.contextMenuArgs.SuspendLayout();
            this.panelArgsTop.SuspendLayout();
            this.panelCSVList.SuspendLayout();
            this.contextMenuCSVList.SuspendLayout();
            this.panelKeyInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.btnHelp);
            this.panelControl.Controls.Add(this.btnCancel);
            this.panelControl.Controls.Add(this.btnOK);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl.Location = new System.Drawing.Point(0, 454);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(687, 57);
            this.panelControl.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(376, 13);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(107, 29);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(172, 13);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(104, 29);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "設定を保存";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.btnCSVFile);
            this.panelTop.Controls.Add(this.txtFileName);
            this.panelTop.Controls.Add(this.label5);
            this.panelTop.Controls.Add(this.txtCSVName);
            this.panelTop.Controls.Add(this.label4);
            this.panelTop.Controls.Add(this.chkDoubleQuot);
            this.panelTop.Controls.Add(this.chkShowCaption);
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(687, 94);
            this.panelTop.TabIndex = 1;
            // 
            // btnCSVFile
            // 
            this.btnCSVFile.Location = new System.Drawing.Point(551, 65);
            this.btnCSVFile.Name = "btnCSVFile";
            this.btnCSVFile.Size = new System.Drawing.Size(30, 23);
            this.btnCSVFile.TabIndex = 7;
            this.btnCSVFile.Text = "…";
            this.btnCSVFile.UseVisualStyleBackColor = true;
            this.btnCSVFile.Click += new System.EventHandler(this.btnCSVFile_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(148, 67);
            this.txtFileName.MaxLength = 260;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(397, 19);
            this.txtFileName.TabIndex = 6;
            this.txtFileName.TextChanged += new System.EventHandler(this.txtFileName_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 70);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 12);
            this.label5.TabIndex = 5;
            this.label5.Text = "CSVの出力先";
            // 
            // txtCSVName
            // 
            this.txtCSVName.Location = new System.Drawing.Point(148, 18);
            this.txtCSVName.MaxLength = 100;
            this.txtCSVName.Name = "txtCSVName";
            this.txtCSVName.Size = new System.Drawing.Size(335, 19);
            this.txtCSVName.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "CSV名";
            // 
            // chkDoubleQuot
            // 
            this.chkDoubleQuot.AutoSize = true;
            this.chkDoubleQuot.Location = new System.Drawing.Point(302, 46);
            this.chkDoubleQuot.Name = "chkDoubleQuot";
            this.chkDoubleQuot.Size = new System.Drawing.Size(151, 16);
            this.chkDoubleQuot.TabIndex = 2;
            this.chkDoubleQuot.Text = "項目をダブルクォートで囲む";
            this.chkDoubleQuot.UseVisualStyleBackColor = true;
            // 
            // chkShowCaption
            // 
            this.chkShowCaption.AutoSize = true;
            this.chkShowCaption.Location = new System.Drawing.Point(148, 45);
            this.chkShowCaption.Name = "chkShowCaption";
            this.chkShowCaption.Size = new System.Drawing.Size(148, 16);
            this.chkShowCaption.TabIndex = 1;
            this.chkShowCaption.Text = "1行目に見出しを出力する";
            this.chkShowCaption.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "CSVの出力オプション";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 94);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panelArgs);
            this.splitContainer1.Panel1.Controls.Add(this.panelArgsTop);
            this.splitContainer1.Panel1.Margin = new System.Windows.Forms.Padding(5);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelCSVList);
            this.splitContainer1.Panel2.Controls.Add(this.panelKeyInfo);
            this.splitContainer1.Size = new System.Drawing.Size(687, 360);
            this.splitContainer1.SplitterDistance = 229;
            this.splitContainer1.TabIndex = 2;
            // 
            // panelArgs
            // 
            this.panelArgs.Controls.Add(this.treeArgs);
            this.panelArgs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelArgs.Location = new System.Drawing.Point(0, 30);
            this.panelArgs.Name = "panelArgs";
            this.panelArgs.Size = new System.Drawing.Size(229, 330);
            this.panelArgs.TabIndex = 1;
            // 
            // treeArgs
            // 
            this.treeArgs.ContextMenuStrip = this.contextMenuArgs;
            this.treeArgs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeArgs.ImageIndex = 0;
            this.treeArgs.ImageList = this.imageList1;
            this.treeArgs.Location = new System.Drawing.Point(0, 0);
            this.treeArgs.Name = "treeArgs";
            this.treeArgs.SelectedImageIndex = 0;
            this.treeArgs.Size = new System.Drawing.Size(229, 330);
            this.treeArgs.TabIndex = 1;
            // 
            // contextMenuArgs
            // 
            this.contextMenuArgs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddArg,
            this.mnuModifyArg,
            this.mnuDeleteArg,
            this.toolStripMenuItem1,
            this.mnuAddCSVList,
            this.mnuEditItemName,
            this.toolStripMenuItem2,
            this.mnuKeySet,
            this.mnuReleaseKey,
            this.mnuMergeDataQuery});
            this.contextMenuArgs.Name = "contextMenuArgs";
            this.contextMenuArgs.Size = new System.Drawing.Size(275, 192);
            this.contextMenuArgs.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuArgs_Opening);
            // 
            // mnuAddArg
            // 
            this.mnuAddArg.Name = "mnuAddArg";
            this.mnuAddArg.Size = new System.Drawing.Size(274, 22);
            this.mnuAddArg.Text = "インプットデータを追加(&A)";
            this.mnuAddArg.Click += new System.EventHandler(this.mnuAddArg_Click);
            // 
            // mnuModifyArg
            // 
            this.mnuModifyArg.Name = "mnuModifyArg";
            this.mnuModifyArg.Size = new System.Drawing.Size(274, 22);
            this.mnuModifyArg.Text = "インプットデータの変更(&M)";
            this.mnuModifyArg.Click += new System.EventHandler(this.mnuModifyArg_Click);
            // 
            // mnuDeleteArg
            // 
            this.mnuDeleteArg.Name = "mnuDeleteArg";
            this.mnuDeleteArg.Size = new System.Drawing.Size(274, 22);
            this.mnuDeleteArg.Text = "インプットデータを削除(&D)";
            this.mnuDeleteArg.Click += new System.EventHandler(this.mnuDeleteArg_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(271, 6);
            // 
            // mnuAddCSVList
            // 
            this.mnuAddCSVList.Name = "mnuAddCSVList";
            this.mnuAddCSVList.Size = new System.Drawing.Size(274, 22);
            this.mnuAddCSVList.Text = "選択した項目をCSVリストに追加(&C)";
            this.mnuAddCSVList.Click += new System.EventHandler(this.mnuAddCSVList_Click);
            // 
            // mnuEditItemName
            // 
            this.mnuEditItemName.Name = "mnuEditItemName";
            this.mnuEditItemName.Size = new System.Drawing.Size(274, 22);
            this.mnuEditItemName.Text = "選択した項目の見出しを編集(&E)";
            this.mnuEditItemName.Click += new System.EventHandler(this.mnuEditItemName_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(271, 6);
            // 
            // mnuKeySet
            // 
            this.mnuKeySet.Name = "mnuKeySet";
            this.mnuKeySet.Size = new System.Drawing.Size(274, 22);
            this.mnuKeySet.Text = "選択した項目をキーに設定(&K)";
            this.mnuKeySet.Click += new System.EventHandler(this.mnuKeySet_Click);
            // 
            // mnuReleaseKey
            // 
            this.mnuReleaseKey.Name = "mnuReleaseKey";
            this.mnuReleaseKey.Size = new System.Drawing.Size(274, 22);
            this.mnuReleaseKey.Text = "選択した項目のキー設定を解除(&R)";
            this.mnuReleaseKey.Click += new System.EventHandler(this.mnuReleaseKey_Click);
            // 
            // mnuMergeDataQuery
            // 
            this.mnuMergeDataQuery.Name = "mnuMergeDataQuery";
            this.mnuMergeDataQuery.Size = new System.Drawing.Size(274, 22);
            this.mnuMergeDataQuery.Text = "条件設定(&Q)";
            this.mnuMergeDataQuery.Click += new System.EventHandler(this.mnuMergeDataQuery_Click);
            // 
            // imageList1
            // 
            for (int i = 0; i < 12; i++) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "amazon.ico");
            this.imageList1.Images.SetKeyName(1, "rakuten1.png");
            this.imageList1.Images.SetKeyName(2, "book_open.png");
            this.imageList1.Images.SetKeyName(3, "brick.png");
            this.imageList1.Images.SetKeyName(4, "bricks.png");
            this.imageList1.Images.SetKeyName(5, "tag_blue.png");
            this.imageList1.Images.SetKeyName(6, "tag_blue_add.png");
            this.imageList1.Images.SetKeyName(7, "key.png");
            this.imageList1.Images.SetKeyName(8, "link.png");
            this.imageList1.Images.SetKeyName(9, "table_lightning.png");
            this.imageList1.Images.SetKeyName(10, "table_link.png");
            this.imageList1.Images.SetKeyName(11, "csv.gif");
            // 
            // panelArgsTop
            // 
            this.panelArgsTop.Controls.Add(this.label3);
            this.panelArgsTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelArgsTop.Location = new System.Drawing.Point(0, 0);
            this.panelArgsTop.Name = "panelArgsTop";
            this.panelArgsTop.Size = new System.Drawing.Size(229, 30);
            this.panelArgsTop.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(12, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "インプットデータ一覧";
            // 
            // panelCSVList
            // 
            this.panelCSVList.Controls.Add(this.treeCSV);
            this.panelCSVList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCSVList.Location = new System.Drawing.Point(0, 30);
            this.panelCSVList.Name = "panelCSVList";
            this.panelCSVList.Size = new System.Drawing.Size(454, 330);
            this.panelCSVList.TabIndex = 2;
            // 
            // treeCSV
            // 
            this.treeCSV.ContextMenuStrip = this.contextMenuCSVList;
            this.treeCSV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeCSV.ImageIndex = 0;
            this.treeCSV.ImageList = this.imageList1;
            this.treeCSV.Location = new System.Drawing.Point(0, 0);
            this.treeCSV.Name = "treeCSV";
            this.treeCSV.SelectedImageIndex = 0;
            this.treeCSV.Size = new System.Drawing.Size(454, 330);
            this.treeCSV.TabIndex = 0;
            // 
            // contextMenuCSVList
            // 
            this.contextMenuCSVList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuModifyCSVItem,
            this.mnuRemoveCSVItem,
            this.toolStripMenuItem3,
            this.mnuModifyJoinKey,
            this.mnuDeleteJoinKey,
            this.toolStripSeparator1,
            this.mnuUpCSVItem,
            this.mnuDownCSVItem});
            this.contextMenuCSVList.Name = "contextMenuCSVList";
            this.contextMenuCSVList.Size = new System.Drawing.Size(202, 148);
            this.contextMenuCSVList.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuCSVList_Opening);
            // 
            // mnuModifyCSVItem
            // 
            this.mnuModifyCSVItem.Name = "mnuModifyCSVItem";
            this.mnuModifyCSVItem.Size = new System.Drawing.Size(201, 22);
            this.mnuModifyCSVItem.Text = "項目の見出しの編集(&E)";
            this.mnuModifyCSVItem.Click += new System.EventHandler(this.mnuModifyCSVItem_Click);
            // 
            // mnuRemoveCSVItem
            // 
            this.mnuRemoveCSVItem.Name = "mnuRemoveCSVItem";
            this.mnuRemoveCSVItem.Size = new System.Drawing.Size(201, 22);
            this.mnuRemoveCSVItem.Text = "項目の削除(&R)";
            this.mnuRemoveCSVItem.Click += new System.EventHandler(this.mnuRemoveCSVItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(198, 6);
            // 
            // mnuModifyJoinKey
            // 
            this.mnuModifyJoinKey.Name = "mnuModifyJoinKey";
            this.mnuModifyJoinKey.Size = new System.Drawing.Size(201, 22);
            this.mnuModifyJoinKey.Text = "条件の編集(&M)";
            this.mnuModifyJoinKey.Click += new System.EventHandler(this.mnuModifyJoinKey_Click);
            // 
            // mnuDeleteJoinKey
            // 
            this.mnuDeleteJoinKey.Name = "mnuDeleteJoinKey";
            this.mnuDeleteJoinKey.Size = new System.Drawing.Size(201, 22);
            this.mnuDeleteJoinKey.Text = "条件の削除(&D)";
            this.mnuDeleteJoinKey.Click += new System.EventHandler(this.mnuDeleteJoinKey_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(198, 6);
            // 
            // mnuUpCSVItem
            // 
            this.mnuUpCSVItem.Name = "mnuUpCSVItem";
            this.mnuUpCSVItem.Size = new System.Drawing.Size(201, 22);
            this.mnuUpCSVItem.Text = "一つ上に移動(&U)";
            this.mnuUpCSVItem.Click += new System.EventHandler(this.mnuUpCSVItem_Click);
            // 
            // mnuDownCSVItem
            // 
            this.mnuDownCSVItem.Name = "mnuDownCSVItem";
            this.mnuDownCSVItem.Size = new System.Drawing.Size(201, 22);
            this.mnuDownCSVItem.Text = "一つ下に移動(&D)";
            this.mnuDownCSVItem.Click += new System.EventHandler(this.mnuDownCSVItem_Click);
            // 
            // panelKeyInfo
            // 
            this.panelKeyInfo.Controls.Add(this.label2);
            this.panelKeyInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelKeyInfo.Location = new System.Drawing.Point(0, 0);
            this.panelKeyInfo.Name = "panelKeyInfo";
            this.panelKeyInfo.Size = new System.Drawing.Size(454, 30);
            this.panelKeyInfo.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(114, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "CSV出力データの設定";
            // 
            // btnHelp
            // 
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.Location = new System.Drawing.Point(618, 14);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(33, 27);
            this.btnHelp.TabIndex = 56;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // CSVSetDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(687, 511);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelControl);
            this.Name = "CSVSetDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CSVフォーマットの設定";
            this.panelControl.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelArgs.ResumeLayout(false);
            this.contextMenuArgs.ResumeLayout(false);
            this.panelArgsTop.ResumeLayout(false);
            this.panelArgsTop.PerformLayout();
            this.panelCSVList.ResumeLayout(false);
            this.contextMenuCSVList.ResumeLayout(false);
            this.panelKeyInfo.ResumeLayout(false);
            this.panelKeyInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox chkDoubleQuot;
        private System.Windows.Forms.CheckBox chkShowCaption;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelArgsTop;
        private System.Windows.Forms.Panel panelArgs;
        private System.Windows.Forms.TreeView treeArgs;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelCSVList;
        private System.Windows.Forms.Panel panelKeyInfo;
        private System.Windows.Forms.ContextMenuStrip contextMenuArgs;
        private System.Windows.Forms.ToolStripMenuItem mnuAddArg;
        private System.Windows.Forms.ToolStripMenuItem mnuModifyArg;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteArg;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuAddCSVList;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuKeySet;
        private System.Windows.Forms.ToolStripMenuItem mnuMergeDataQuery;
        private System.Windows.Forms.ContextMenuStrip contextMenuCSVList;
        private System.Windows.Forms.ToolStripMenuItem mnuModifyCSVItem;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveCSVItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mnuUpCSVItem;
        private System.Windows.Forms.ToolStripMenuItem mnuDownCSVItem;
        private System.Windows.Forms.ToolStripMenuItem mnuEditItemName;
        private System.Windows.Forms.ToolStripMenuItem mnuModifyJoinKey;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteJoinKey;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.TreeView treeCSV;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCSVName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnCSVFile;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripMenuItem mnuReleaseKey;
        private System.Windows.Forms.Button btnHelp;
    }
}
