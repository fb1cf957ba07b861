/*
 * Lets the user pick one template from the category tree of the kind given by the mode. The
 * constructor fills the tree recursively from the matching root category held by the shared
 * control object and then lists the root's templates. Each tree node's Tag holds its category
 * object, which the selection handler reads to fill the list. The OK handler keeps the dialog open
 * until a template is chosen, then stores it in the one property that matches its type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】SelectTemplateDlg<br/>
	/// 【処　理　概　説】テンプレート選択画面<br/>
	/// Shows the category tree of one kind and the templates of the selected category; OK needs a
	/// template. The caller loads the chosen template's file.
	/// </summary>
	public class SelectTemplateDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 選択されたデータテンプレート
		/// </summary>
		public SweetMagicQueryTemplate selectQueryTemplate { get; set; }
		/// <summary>
		/// 選択されたCSVテンプレート
		/// </summary>
		public SweetMagicCSVTemplate selectCSVTemplate { get; set; }
		/// <summary>
		/// 選択されたコンテンツテンプレート
		/// </summary>
		public SweetMagicContentTemplate selectContentTemplate { get; set; }
		#endregion

		#region コンストラクタ
		/// <summary>
		/// argList (the project's inputs, null for query mode) is not used.
		/// </summary>
		public SelectTemplateDlg(SelectCategoryMode mode, List<SweetMagicArgInfo> argList) {
			InitializeComponent();
			// Only the root category of the chosen kind is loaded, so the tree holds a single
			// top-level node, which the selection code below reads as Nodes[0].
			SweetMagicControl sweetMagic = SweetMagicControl.getInstance();
			switch (mode) {
			case SelectCategoryMode.query:
				addCategoryNode(this.treeViewCategory.Nodes, sweetMagic.rootQueryCategory);
				break;
			case SelectCategoryMode.csv:
				addCategoryNode(this.treeViewCategory.Nodes, sweetMagic.rootCSVCategory);
				break;
			case SelectCategoryMode.content:
				addCategoryNode(this.treeViewCategory.Nodes, sweetMagic.rootContentCategory);
				break;
			}
			// Expanding before the first selection shows every level of the hierarchy at once.
			this.treeViewCategory.ExpandAll();
			// Selecting before the handle exists raises no AfterSelect, so the root's templates are
			// listed here.
			this.treeViewCategory.SelectedNode = this.treeViewCategory.Nodes[0];
			treeViewCategory_AfterSelect(this.treeViewCategory, new TreeViewEventArgs(this.treeViewCategory.Nodes[0]));
		}
		#endregion

		#region カテゴリ表示初期化
		/// <summary>
		/// Adds the category under the given collection and then its children depth-first, so the
		/// tree mirrors the category hierarchy; Tag keeps the category object for the selection
		/// handler. The two overloads below work the same way for CSV and content categories.
		/// </summary>
		private void addCategoryNode(TreeNodeCollection nodes, SweetMagicQueryCategory category) {
			TreeNode node = nodes.Add(category.categoryName);
			node.Tag = category;
			foreach (SweetMagicQueryCategory child in category.children) {
				addCategoryNode(node.Nodes, child);
			}
		}
		private void addCategoryNode(TreeNodeCollection nodes, SweetMagicCSVCategory category) {
			TreeNode node = nodes.Add(category.categoryName);
			node.Tag = category;
			foreach (SweetMagicCSVCategory child in category.children) {
				addCategoryNode(node.Nodes, child);
			}
		}
		private void addCategoryNode(TreeNodeCollection nodes, SweetMagicContentCategory category) {
			TreeNode node = nodes.Add(category.categoryName);
			node.Tag = category;
			foreach (SweetMagicContentCategory child in category.children) {
				addCategoryNode(node.Nodes, child);
			}
		}
		#endregion

		#region イベントハンドラ
		/// <summary>
		/// Replaces the list with the selected category's own templates, with no templates from
		/// subcategories. The type test on Tag chooses the overload's kind; any Tag that is neither
		/// query nor CSV is treated as a content category.
		/// </summary>
		private void treeViewCategory_AfterSelect(object sender, TreeViewEventArgs e) {
			this.lstTemplate.Items.Clear();
			if (e.Node.Tag is SweetMagicQueryCategory) {
				this.lstTemplate.Items.AddRange(((SweetMagicQueryCategory)e.Node.Tag).templates.ToArray());
			}
			else if (e.Node.Tag is SweetMagicCSVCategory) {
				this.lstTemplate.Items.AddRange(((SweetMagicCSVCategory)e.Node.Tag).templates.ToArray());
			}
			else {
				this.lstTemplate.Items.AddRange(((SweetMagicContentCategory)e.Node.Tag).templates.ToArray());
			}
		}
		/// <summary>
		/// The OK button has DialogResult OK, so setting None on an empty selection keeps the
		/// dialog open after the error message.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e) {
			object template = this.lstTemplate.SelectedItem;
			if (template == null) {
				MessageDlgUtil.ShowErrorMessage(this, "テンプレートを選択してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			// Each as-cast yields null unless the item is of that type, so exactly one of the
			// three properties is set and the other two are cleared.
			this.selectQueryTemplate = template as SweetMagicQueryTemplate;
			this.selectCSVTemplate = template as SweetMagicCSVTemplate;
			this.selectContentTemplate = template as SweetMagicContentTemplate;
		}
		#endregion

		#region 画面レイアウト
		/// <summary>
		/// DisplayMember shows each template by its templateName property. HideSelection off keeps
		/// the chosen category highlighted while the list has focus.
		/// </summary>
		private void InitializeComponent() {
			this.treeViewCategory = new TreeView();
			this.treeViewCategory.HideSelection = false;
			this.treeViewCategory.Location = new Point(12, 12);
			this.treeViewCategory.Size = new Size(220, 300);
			this.treeViewCategory.AfterSelect += new TreeViewEventHandler(this.treeViewCategory_AfterSelect);
			this.lstTemplate = new ListBox();
			this.lstTemplate.DisplayMember = "templateName";
			this.lstTemplate.IntegralHeight = false;
			this.lstTemplate.Location = new Point(238, 12);
			this.lstTemplate.Size = new Size(250, 300);
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(312, 322);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(403, 322);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { this.treeViewCategory, this.lstTemplate, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(500, 361);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "テンプレートの選択";
		}
		#endregion

		#region フィールド定義
		private TreeView treeViewCategory;
		private ListBox lstTemplate;
		#endregion
	}
}
