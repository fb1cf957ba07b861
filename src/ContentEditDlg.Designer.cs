namespace EvroLin.SweetMagic
{
	partial class ContentEditDlg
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentEditDlg));
			this.panelTop = new System.Windows.Forms.Panel();
			this.btnCSVFile = new System.Windows.Forms.Button();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtContentsName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.treeArgs = new System.Windows.Forms.TreeView();
			this.contextMenuArgs = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAddArg = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuModifyArg = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteArg = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelLeftTop = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.txtContents = new System.Windows.Forms.RichTextBox();
			this.btnHelp = new System.Windows.Forms.Button();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.contextMenuArgs.SuspendLayout();
			this.panelLeftTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.btnCSVFile);
			this.panelTop.Controls.Add(this.txtFileName);
			this.panelTop.Controls.Add(this.label3);
			this.panelTop.Controls.Add(this.txtContentsName);
			this.panelTop.Controls.Add(this.label1);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(518, 76);
			this.panelTop.TabIndex = 0;
			// 
			// btnCSVFile
			// 
			this.btnCSVFile.Location = new System.Drawing.Point(467, 41);
			this.btnCSVFile.Name = "btnCSVFile";
			this.btnCSVFile.Size = new System.Drawing.Size(30, 23);
			this.btnCSVFile.TabIndex = 9;
			this.btnCSVFile.Text = "…";
			this.btnCSVFile.UseVisualStyleBackColor = true;
			this.btnCSVFile.Click += new System.EventHandler(this.btnCSVFile_Click);
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(132, 43);
			this.txtFileName.MaxLength = 260;
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(329, 19);
			this.txtFileName.TabIndex = 8;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(23, 46);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(85, 12);
			this.label3.TabIndex = 2;
			this.label3.Text = "コンテンツ保存先";
			// 
			// txtContentsName
			// 
			this.txtContentsName.Location = new System.Drawing.Point(132, 16);
			this.txtContentsName.MaxLength = 100;
			this.txtContentsName.Name = "txtContentsName";
			this.txtContentsName.Size = new System.Drawing.Size(329, 19);
			this.txtContentsName.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(23, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "コンテンツ名称";
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.btnHelp);
			this.panelBottom.Controls.Add(this.btnSave);
			this.panelBottom.Controls.Add(this.btnCancel);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 395);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(518, 60);
			this.panelBottom.TabIndex = 1;
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Location = new System.Drawing.Point(101, 18);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(93, 30);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "保存";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(274, 18);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(97, 30);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 76);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.panelLeft);
			this.splitContainer1.Panel1.Controls.Add(this.panelLeftTop);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.txtContents);
			this.splitContainer1.Size = new System.Drawing.Size(518, 319);
			this.splitContainer1.SplitterDistance = 172;
			this.splitContainer1.TabIndex = 2;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.treeArgs);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLeft.Location = new System.Drawing.Point(0, 34);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(172, 285);
			this.panelLeft.TabIndex = 1;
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
			this.treeArgs.Size = new System.Drawing.Size(172, 285);
			this.treeArgs.TabIndex = 0;
			this.treeArgs.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeArgs_AfterSelect);
			this.treeArgs.DoubleClick += new System.EventHandler(this.treeArgs_DoubleClick);
			// 
			// contextMenuArgs
			// 
			this.contextMenuArgs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddArg,
            this.mnuModifyArg,
            this.mnuDeleteArg});
			this.contextMenuArgs.Name = "contextMenuArgs";
			this.contextMenuArgs.Size = new System.Drawing.Size(229, 70);
			this.contextMenuArgs.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuArgs_Opening);
			// 
			// mnuAddArg
			// 
			this.mnuAddArg.Name = "mnuAddArg";
			this.mnuAddArg.Size = new System.Drawing.Size(228, 22);
			this.mnuAddArg.Text = "インプットデータを追加(&A)";
			this.mnuAddArg.Click += new System.EventHandler(this.mnuAddArg_Click);
			// 
			// mnuModifyArg
			// 
			this.mnuModifyArg.Name = "mnuModifyArg";
			this.mnuModifyArg.Size = new System.Drawing.Size(228, 22);
			this.mnuModifyArg.Text = "インプットデータの変更(&M)";
			this.mnuModifyArg.Click += new System.EventHandler(this.mnuModifyArg_Click);
			// 
			// mnuDeleteArg
			// 
			this.mnuDeleteArg.Name = "mnuDeleteArg";
			this.mnuDeleteArg.Size = new System.Drawing.Size(228, 22);
			this.mnuDeleteArg.Text = "インプットデータを削除(&D)";
			this.mnuDeleteArg.Click += new System.EventHandler(this.mnuDeleteArg_Click);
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
			// panelLeftTop
			// 
			this.panelLeftTop.Controls.Add(this.label2);
			this.panelLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelLeftTop.Location = new System.Drawing.Point(0, 0);
			this.panelLeftTop.Name = "panelLeftTop";
			this.panelLeftTop.Size = new System.Drawing.Size(172, 34);
			this.panelLeftTop.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(99, 12);
			this.label2.TabIndex = 0;
			this.label2.Text = "インプットデータ一覧";
			// 
			// txtContents
			// 
			this.txtContents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtContents.Location = new System.Drawing.Point(0, 0);
			this.txtContents.MaxLength = 100000;
			this.txtContents.Name = "txtContents";
			this.txtContents.Size = new System.Drawing.Size(342, 319);
			this.txtContents.TabIndex = 0;
			this.txtContents.Text = "";
			// 
			// btnHelp
			// 
			this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
			this.btnHelp.Location = new System.Drawing.Point(451, 20);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(33, 27);
			this.btnHelp.TabIndex = 52;
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// ContentEditDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(518, 455);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTop);
			this.Name = "ContentEditDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "コンテンツ編集";
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.contextMenuArgs.ResumeLayout(false);
			this.panelLeftTop.ResumeLayout(false);
			this.panelLeftTop.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.TextBox txtContentsName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.TreeView treeArgs;
		private System.Windows.Forms.Panel panelLeftTop;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RichTextBox txtContents;
        private System.Windows.Forms.ContextMenuStrip contextMenuArgs;
        private System.Windows.Forms.ToolStripMenuItem mnuAddArg;
        private System.Windows.Forms.ToolStripMenuItem mnuModifyArg;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteArg;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCSVFile;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnHelp;
	}
}
