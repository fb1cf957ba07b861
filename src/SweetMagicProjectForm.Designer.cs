namespace EvroLin.SweetMagic
{
    partial class SweetMagicProjectForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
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

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SweetMagicProjectForm));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lstQueryList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextQueryMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuQueryTemplateAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuQueryAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuQueryEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuQueryDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lstActionList = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.contextActionMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCSVBase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCSVAddTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCSVAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContentBase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContentAddTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContentAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuActionEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuActionDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.btnProjectSave = new System.Windows.Forms.Button();
            this.btnProjectRun = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.contextQueryMenu.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.contextActionMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(251, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "プロジェクトは、以下の２つの手順で作成を行います。";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lstQueryList);
            this.groupBox1.Location = new System.Drawing.Point(14, 73);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(508, 179);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "１．プロジェクトデータ取得の設定";
            // 
            // lstQueryList
            // 
            this.lstQueryList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lstQueryList.ContextMenuStrip = this.contextQueryMenu;
            this.lstQueryList.FullRowSelect = true;
            this.lstQueryList.Location = new System.Drawing.Point(11, 20);
            this.lstQueryList.Name = "lstQueryList";
            this.lstQueryList.Size = new System.Drawing.Size(482, 149);
            this.lstQueryList.TabIndex = 0;
            this.lstQueryList.UseCompatibleStateImageBehavior = false;
            this.lstQueryList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名前";
            this.columnHeader1.Width = 276;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "種別";
            this.columnHeader2.Width = 115;
            // 
            // contextQueryMenu
            // 
            this.contextQueryMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuQueryTemplateAdd,
            this.toolStripMenuItem1,
            this.mnuQueryAdd,
            this.mnuQueryEdit,
            this.mnuQueryDelete});
            this.contextQueryMenu.Name = "contextQueryMenu";
            this.contextQueryMenu.Size = new System.Drawing.Size(215, 98);
            // 
            // mnuQueryTemplateAdd
            // 
            this.mnuQueryTemplateAdd.Name = "mnuQueryTemplateAdd";
            this.mnuQueryTemplateAdd.Size = new System.Drawing.Size(214, 22);
            this.mnuQueryTemplateAdd.Text = "テンプレートから追加(&T)";
            this.mnuQueryTemplateAdd.Click += new System.EventHandler(this.mnuQueryTemplateAdd_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(211, 6);
            // 
            // mnuQueryAdd
            // 
            this.mnuQueryAdd.Name = "mnuQueryAdd";
            this.mnuQueryAdd.Size = new System.Drawing.Size(214, 22);
            this.mnuQueryAdd.Text = "新規追加(&A)";
            this.mnuQueryAdd.Click += new System.EventHandler(this.mnuQueryAdd_Click);
            // 
            // mnuQueryEdit
            // 
            this.mnuQueryEdit.Name = "mnuQueryEdit";
            this.mnuQueryEdit.Size = new System.Drawing.Size(214, 22);
            this.mnuQueryEdit.Text = "編集(&E)";
            this.mnuQueryEdit.Click += new System.EventHandler(this.mnuQueryEdit_Click);
            // 
            // mnuQueryDelete
            // 
            this.mnuQueryDelete.Name = "mnuQueryDelete";
            this.mnuQueryDelete.Size = new System.Drawing.Size(214, 22);
            this.mnuQueryDelete.Text = "削除(&D)";
            this.mnuQueryDelete.Click += new System.EventHandler(this.mnuQueryDelete_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lstActionList);
            this.groupBox2.Location = new System.Drawing.Point(14, 259);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(506, 190);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "２．データに対するアクションの設定";
            // 
            // lstActionList
            // 
            this.lstActionList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lstActionList.ContextMenuStrip = this.contextActionMenu;
            this.lstActionList.FullRowSelect = true;
            this.lstActionList.Location = new System.Drawing.Point(11, 25);
            this.lstActionList.Name = "lstActionList";
            this.lstActionList.Size = new System.Drawing.Size(480, 159);
            this.lstActionList.TabIndex = 1;
            this.lstActionList.UseCompatibleStateImageBehavior = false;
            this.lstActionList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "名前";
            this.columnHeader3.Width = 270;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "種別";
            this.columnHeader4.Width = 121;
            // 
            // contextActionMenu
            // 
            this.contextActionMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCSVBase,
            this.mnuContentBase,
            this.toolStripMenuItem2,
            this.mnuActionEdit,
            this.mnuActionDelete});
            this.contextActionMenu.Name = "contextActionMenu";
            this.contextActionMenu.Size = new System.Drawing.Size(192, 98);
            // 
            // mnuCSVBase
            // 
            this.mnuCSVBase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCSVAddTemplate,
            this.mnuCSVAdd});
            this.mnuCSVBase.Name = "mnuCSVBase";
            this.mnuCSVBase.Size = new System.Drawing.Size(191, 22);
            this.mnuCSVBase.Text = "CSVを追加(&C)";
            // 
            // mnuCSVAddTemplate
            // 
            this.mnuCSVAddTemplate.Name = "mnuCSVAddTemplate";
            this.mnuCSVAddTemplate.Size = new System.Drawing.Size(214, 22);
            this.mnuCSVAddTemplate.Text = "テンプレートから追加(&T)";
            this.mnuCSVAddTemplate.Click += new System.EventHandler(this.mnuCSVAddTemplate_Click);
            // 
            // mnuCSVAdd
            // 
            this.mnuCSVAdd.Name = "mnuCSVAdd";
            this.mnuCSVAdd.Size = new System.Drawing.Size(214, 22);
            this.mnuCSVAdd.Text = "新規作成(&N)";
            this.mnuCSVAdd.Click += new System.EventHandler(this.mnuCSVAdd_Click);
            // 
            // mnuContentBase
            // 
            this.mnuContentBase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuContentAddTemplate,
            this.mnuContentAdd});
            this.mnuContentBase.Name = "mnuContentBase";
            this.mnuContentBase.Size = new System.Drawing.Size(191, 22);
            this.mnuContentBase.Text = "コンテンツを追加(&N)";
            // 
            // mnuContentAddTemplate
            // 
            this.mnuContentAddTemplate.Name = "mnuContentAddTemplate";
            this.mnuContentAddTemplate.Size = new System.Drawing.Size(214, 22);
            this.mnuContentAddTemplate.Text = "テンプレートから追加(&T)";
            this.mnuContentAddTemplate.Click += new System.EventHandler(this.mnuContentAddTemplate_Click);
            // 
            // mnuContentAdd
            // 
            this.mnuContentAdd.Name = "mnuContentAdd";
            this.mnuContentAdd.Size = new System.Drawing.Size(214, 22);
            this.mnuContentAdd.Text = "新規登録(&A)";
            this.mnuContentAdd.Click += new System.EventHandler(this.mnuContentAdd_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(188, 6);
            // 
            // mnuActionEdit
            // 
            this.mnuActionEdit.Name = "mnuActionEdit";
            this.mnuActionEdit.Size = new System.Drawing.Size(191, 22);
            this.mnuActionEdit.Text = "編集(&E)";
            this.mnuActionEdit.Click += new System.EventHandler(this.mnuActionEdit_Click);
            // 
            // mnuActionDelete
            // 
            this.mnuActionDelete.Name = "mnuActionDelete";
            this.mnuActionDelete.Size = new System.Drawing.Size(191, 22);
            this.mnuActionDelete.Text = "削除(&D)";
            this.mnuActionDelete.Click += new System.EventHandler(this.mnuActionDelete_Click);
            // 
            // btnProjectSave
            // 
            this.btnProjectSave.Location = new System.Drawing.Point(25, 457);
            this.btnProjectSave.Name = "btnProjectSave";
            this.btnProjectSave.Size = new System.Drawing.Size(130, 30);
            this.btnProjectSave.TabIndex = 3;
            this.btnProjectSave.Text = "プロジェクトを保存";
            this.btnProjectSave.UseVisualStyleBackColor = true;
            this.btnProjectSave.Click += new System.EventHandler(this.btnProjectSave_Click);
            // 
            // btnProjectRun
            // 
            this.btnProjectRun.Location = new System.Drawing.Point(186, 457);
            this.btnProjectRun.Name = "btnProjectRun";
            this.btnProjectRun.Size = new System.Drawing.Size(130, 30);
            this.btnProjectRun.TabIndex = 4;
            this.btnProjectRun.Text = "プロジェクトを実行";
            this.btnProjectRun.UseVisualStyleBackColor = true;
            this.btnProjectRun.Click += new System.EventHandler(this.btnProjectRun_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(344, 457);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(130, 30);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "プロジェクト名";
            // 
            // txtProjectName
            // 
            this.txtProjectName.Location = new System.Drawing.Point(100, 42);
            this.txtProjectName.MaxLength = 100;
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.Size = new System.Drawing.Size(407, 19);
            this.txtProjectName.TabIndex = 7;
            // 
            // btnHelp
            // 
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.Location = new System.Drawing.Point(489, 460);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(33, 27);
            this.btnHelp.TabIndex = 119;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // SweetMagicProjectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 502);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.txtProjectName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnProjectRun);
            this.Controls.Add(this.btnProjectSave);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SweetMagicProjectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新規プロジェクト";
            this.groupBox1.ResumeLayout(false);
            this.contextQueryMenu.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.contextActionMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView lstQueryList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnProjectSave;
        private System.Windows.Forms.Button btnProjectRun;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ListView lstActionList;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ContextMenuStrip contextQueryMenu;
        private System.Windows.Forms.ContextMenuStrip contextActionMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuQueryTemplateAdd;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuQueryAdd;
        private System.Windows.Forms.ToolStripMenuItem mnuQueryEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuQueryDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuCSVBase;
        private System.Windows.Forms.ToolStripMenuItem mnuCSVAddTemplate;
        private System.Windows.Forms.ToolStripMenuItem mnuCSVAdd;
        private System.Windows.Forms.ToolStripMenuItem mnuContentBase;
        private System.Windows.Forms.ToolStripMenuItem mnuContentAddTemplate;
        private System.Windows.Forms.ToolStripMenuItem mnuContentAdd;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuActionEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuActionDelete;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtProjectName;
        private System.Windows.Forms.Button btnHelp;
    }
}
