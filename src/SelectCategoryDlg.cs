/*
 * Shows one of three category trees (query, CSV or content) in a modal dialog and lets the user
 * pick a node or add a child category under it. Each constructor overload fixes selectCategoryMode
 * and builds the tree recursively from the matching root held by the SweetMagicControl singleton.
 * Every node's Tag holds its category object, and all later casts depend on that. Adding a
 * category stores it through the matching SQLite logic first, then updates the in-memory children,
 * the tree and the menus. Select copies the chosen node's Tag into the property that matches the
 * mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.core;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】SelectCategoryDlg<br/>
	/// 【処　理　概　説】カテゴリ選択画面<br/>
	/// </summary>
	public class SelectCategoryDlg : Form {
		#region プロパティ定義
		#region queryCategory
		/// <summary>
		/// クエリーカテゴリプロパティ
		/// </summary>
		public SweetMagicQueryCategory queryCategory { get; set; }
		#endregion
		#region contentCategory
		/// <summary>
		/// コンテンツカテゴリプロパティ
		/// </summary>
		public SweetMagicContentCategory contentCategory { get; set; }
		#endregion
		#region csvCategory
		/// <summary>
		/// CSVカテゴリプロパティ
		/// </summary>
		public SweetMagicCSVCategory csvCategory { get; set; }
		#endregion
		#endregion

		#region コンストラクタ
		/// <summary>
		/// The category passed in is stored but not preselected in the tree. btnSelect_Click
		/// overwrites it when a node is chosen.
		/// </summary>
		public SelectCategoryDlg(SweetMagicQueryCategory queryCategory) {
			InitializeComponent();
			this.queryCategory = queryCategory;
			selectCategoryMode = SelectCategoryMode.query;
			sweetMagic = SweetMagicControl.getInstance();
			initQuery();
		}
		public SelectCategoryDlg(SweetMagicCSVCategory csvCategory) {
			InitializeComponent();
			this.csvCategory = csvCategory;
			selectCategoryMode = SelectCategoryMode.csv;
			sweetMagic = SweetMagicControl.getInstance();
			initCsv();
		}
		public SelectCategoryDlg(SweetMagicContentCategory contentCategory) {
			InitializeComponent();
			this.contentCategory = contentCategory;
			selectCategoryMode = SelectCategoryMode.content;
			sweetMagic = SweetMagicControl.getInstance();
			initContent();
		}
		#endregion

		#region クエリーカテゴリ表示初期化
		/// <summary>
		/// Adds the root as the only top-level node, then builds its subtree.
		/// </summary>
		private void initQuery() {
			SweetMagicQueryCategory rootCategory = this.sweetMagic.rootQueryCategory;
			TreeNode rootNode = this.treeViewCategory.Nodes.Add(rootCategory.categoryName);
			rootNode.Tag = rootCategory;

			foreach (SweetMagicQueryCategory children in rootCategory.children) {
				this.initQuery(children, rootNode);
			}
		}
		/// <summary>
		/// Depth-first walk that keeps the order of each children list. For example, root → A → B
		/// gives the nodes root &gt; A &gt; B.
		/// </summary>
		private void initQuery(SweetMagicQueryCategory category, TreeNode parentNode) {
			TreeNode node = parentNode.Nodes.Add(category.categoryName);
			node.Tag = category;

			foreach (SweetMagicQueryCategory children in category.children) {
				this.initQuery(children, node);
			}
		}
		#endregion

		#region CSVカテゴリ表示初期化
		/// <summary>
		/// Same construction as initQuery, over the CSV category root.
		/// </summary>
		private void initCsv() {
			SweetMagicCSVCategory rootCategory = this.sweetMagic.rootCSVCategory;
			TreeNode rootNode = this.treeViewCategory.Nodes.Add(rootCategory.categoryName);
			rootNode.Tag = rootCategory;

			foreach (SweetMagicCSVCategory children in rootCategory.children) {
				this.initCsv(children, rootNode);
			}
		}
		private void initCsv(SweetMagicCSVCategory category, TreeNode parentNode) {
			TreeNode node = parentNode.Nodes.Add(category.categoryName);
			node.Tag = category;

			foreach (SweetMagicCSVCategory children in category.children) {
				this.initCsv(children, node);
			}
		}
		#endregion

		#region コンテンツカテゴリ表示初期化
		/// <summary>
		/// Same construction as initQuery, over the content category root.
		/// </summary>
		private void initContent() {
			SweetMagicContentCategory rootCategory = this.sweetMagic.rootContentCategory;
			TreeNode rootNode = this.treeViewCategory.Nodes.Add(rootCategory.categoryName);
			rootNode.Tag = rootCategory;

			foreach (SweetMagicContentCategory children in rootCategory.children) {
				this.initContent(children, rootNode);
			}
		}
		private void initContent(SweetMagicContentCategory category, TreeNode parentNode) {
			TreeNode node = parentNode.Nodes.Add(category.categoryName);
			node.Tag = category;

			foreach (SweetMagicContentCategory children in category.children) {
				this.initContent(children, node);
			}
		}
		#endregion

		#region イベントハンドラ
		private void btnNewCategory_Click(object sender, EventArgs e) {
			NewCategoryDlg categoryDlg = null;
			TreeNode selectedNode = this.treeViewCategory.SelectedNode;

			// A selected node is required because it becomes the parent of the new category.
			if (selectedNode == null) {
				MessageDlgUtil.ShowErrorMessage(this, "追加先のカテゴリを指定してください。");
				return;
			}

			// The mode was set once by the constructor and the tree was built from that same
			// category type, so the Tag cast in each branch matches.
			switch (this.selectCategoryMode) {
			case SelectCategoryMode.query:
				SweetMagicQueryCategory queryCategory = (SweetMagicQueryCategory)selectedNode.Tag;
				categoryDlg = new NewCategoryDlg(queryCategory);
				if (categoryDlg.ShowDialog(this) == DialogResult.OK) {
					try {
						SQLiteQueryCategoryLogic logic = new SQLiteQueryCategoryLogic();
						SweetMagicQueryCategory childCategory = new SweetMagicQueryCategory();
						childCategory.categoryName = categoryDlg.categoryName;
						childCategory.parentCategory = queryCategory;
						// The database insert comes first. If it throws, the in-memory children,
						// the tree and the menus stay unchanged and only the error is shown.
						logic.insert(childCategory);
						// queryCategory comes from a Tag that points into the singleton's root
						// tree, so adding the child here also shows it to later dialogs built from
						// that root.
						queryCategory.children.Add(childCategory);
						TreeNode insertNode = selectedNode.Nodes.Add(childCategory.categoryName);
						insertNode.Tag = childCategory;
						MenuUtils.addQueryCategoryMenu(childCategory, queryCategory);
						// Selects the new node so that Select can pick it straight away.
						this.treeViewCategory.SelectedNode = insertNode;
					} catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(this, "カテゴリ作成に失敗しました。（原因：" + ex.Message + "）");
					}
				}
				break;
			case SelectCategoryMode.content:
				SweetMagicContentCategory contentCategory = (SweetMagicContentCategory)selectedNode.Tag;
				categoryDlg = new NewCategoryDlg(contentCategory);
				if (categoryDlg.ShowDialog(this) == DialogResult.OK) {
					try {
						SQLiteContentCategoryLogic logic = new SQLiteContentCategoryLogic();
						SweetMagicContentCategory childCategory = new SweetMagicContentCategory();
						childCategory.categoryName = categoryDlg.categoryName;
						childCategory.parentCategory = contentCategory;
						// Same insert-then-update order as the query branch.
						logic.insert(childCategory);
						contentCategory.children.Add(childCategory);
						TreeNode insertNode = selectedNode.Nodes.Add(childCategory.categoryName);
						insertNode.Tag = childCategory;
						MenuUtils.addContentCategoryMenu(childCategory, contentCategory);
						this.treeViewCategory.SelectedNode = insertNode;
					} catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(this, "カテゴリ作成に失敗しました。（原因：" + ex.Message + "）");
					}
				}
				break;
			case SelectCategoryMode.csv:
				SweetMagicCSVCategory csvCategory = (SweetMagicCSVCategory)selectedNode.Tag;
				categoryDlg = new NewCategoryDlg(csvCategory);
				if (categoryDlg.ShowDialog(this) == DialogResult.OK) {
					try {
						SQLiteCSVCategoryLogic logic = new SQLiteCSVCategoryLogic();
						SweetMagicCSVCategory childCategory = new SweetMagicCSVCategory();
						childCategory.categoryName = categoryDlg.categoryName;
						childCategory.parentCategory = csvCategory;
						// Same insert-then-update order as the query branch.
						logic.insert(childCategory);
						csvCategory.children.Add(childCategory);
						TreeNode insertNode = selectedNode.Nodes.Add(childCategory.categoryName);
						insertNode.Tag = childCategory;
						MenuUtils.addCSVCategoryMenu(childCategory, csvCategory);
						this.treeViewCategory.SelectedNode = insertNode;
					} catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(this, "カテゴリ作成に失敗しました。（原因：" + ex.Message + "）");
					}
				}
				break;
			}

		}
		private void btnSelect_Click(object sender, EventArgs e) {
			// btnSelect carries DialogResult.OK, so setting None keeps the dialog open after the
			// error message.
			if (this.treeViewCategory.SelectedNode == null) {
				MessageDlgUtil.ShowErrorMessage(this, "カテゴリを選択してください。", this.Text);
				this.DialogResult = DialogResult.None;
				return;
			}

			TreeNode selectedNode = this.treeViewCategory.SelectedNode;
			switch (this.selectCategoryMode) {
			case SelectCategoryMode.query:
				this.queryCategory = (SweetMagicQueryCategory)selectedNode.Tag;
				break;
			case SelectCategoryMode.content:
				this.contentCategory = (SweetMagicContentCategory)selectedNode.Tag;
				break;
			case SelectCategoryMode.csv:
				this.csvCategory = (SweetMagicCSVCategory)selectedNode.Tag;
				break;
			}

			// Set explicitly once a category has been stored, so the caller sees OK.
			this.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Closing comes from btnCancel's DialogResult.Cancel, not from this handler.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e) {
		}
		private void btnHelp_Click(object sender, EventArgs e) {
			// Opens the manual page for this dialog.
			ManualUtils.gotoPage("sweetmagic_section3_6_2");
		}
		#endregion

		#region 破棄
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region 画面レイアウト
		/// <summary>
		/// ControlBox is false, so there is no title-bar close button, leaving Select and Cancel as
		/// the dialog's own ways out.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectCategoryDlg));
			this.panel1 = new Panel();
			this.label1 = new Label();
			this.btnNewCategory = new Button();
			this.panel2 = new Panel();
			this.btnCancel = new Button();
			this.btnSelect = new Button();
			this.panel3 = new Panel();
			this.treeViewCategory = new TreeView();
			this.btnHelp = new Button();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.btnNewCategory);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(476, 45);
			this.panel1.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 18);
			this.label1.Name = "label1";
			this.label1.Size = new Size(63, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "カテゴリ一覧";
			// 
			// btnNewCategory
			// 
			this.btnNewCategory.Location = new Point(322, 9);
			this.btnNewCategory.Name = "btnNewCategory";
			this.btnNewCategory.Size = new Size(102, 30);
			this.btnNewCategory.TabIndex = 1;
			this.btnNewCategory.Text = "カテゴリの作成";
			this.btnNewCategory.UseVisualStyleBackColor = true;
			this.btnNewCategory.Click += new EventHandler(this.btnNewCategory_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnHelp);
			this.panel2.Controls.Add(this.btnCancel);
			this.panel2.Controls.Add(this.btnSelect);
			this.panel2.Dock = DockStyle.Bottom;
			this.panel2.Location = new Point(0, 352);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(476, 64);
			this.panel2.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(247, 19);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(92, 30);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// btnSelect
			// 
			this.btnSelect.DialogResult = DialogResult.OK;
			this.btnSelect.Location = new Point(91, 19);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new Size(94, 30);
			this.btnSelect.TabIndex = 0;
			this.btnSelect.Text = "選択";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.treeViewCategory);
			this.panel3.Dock = DockStyle.Fill;
			this.panel3.Location = new Point(0, 45);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(476, 307);
			this.panel3.TabIndex = 3;
			// 
			// treeViewCategory
			// 
			this.treeViewCategory.Dock = DockStyle.Fill;
			this.treeViewCategory.HideSelection = false;
			this.treeViewCategory.Location = new Point(0, 0);
			this.treeViewCategory.Name = "treeViewCategory";
			this.treeViewCategory.Size = new Size(476, 307);
			this.treeViewCategory.TabIndex = 2;
			// 
			// btnHelp
			// 
			this.btnHelp.FlatStyle = FlatStyle.Popup;
			this.btnHelp.Image = (Image)resources.GetObject("btnHelp.Image");
			this.btnHelp.Location = new Point(431, 21);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new Size(33, 27);
			this.btnHelp.TabIndex = 64;
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
			// 
			// SelectCategoryDlg
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(476, 416);
			this.ControlBox = false;
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "SelectCategoryDlg";
			this.Text = "カテゴリ選択";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// 必要なデザイン変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set only by the constructors. It decides which tree is built and which property Select
		/// fills.
		/// </summary>
		SelectCategoryMode selectCategoryMode;
		/// <summary>
		/// Supplies the root categories that the tree is built from.
		/// </summary>
		SweetMagicControl sweetMagic;

		private Panel panel1;
		private Label label1;
		private Button btnNewCategory;
		private Panel panel2;
		private Button btnCancel;
		private Button btnSelect;
		private Panel panel3;
		private TreeView treeViewCategory;
		private Button btnHelp;
		#endregion
	}
}
