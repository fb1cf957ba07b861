/*
 * Asks for a category name for query, content or CSV categories. Each public constructor turns its
 * parent's isCategory check into one Func, passing null as the second argument for a new category
 * and the edited category when renaming. It hands that Func and the starting name to the private
 * constructor. OK trims the name and rejects it if it is empty or if the Func reports it as
 * existing; only then is categoryName set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】NewCategoryDlg<br/>
	/// 【処　理　概　説】カテゴリ名入力画面（新規作成・名前の変更）<br/>
	/// The name must not be empty and must not already be a child of the parent; the caller
	/// stores it.
	/// </summary>
	public class NewCategoryDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 入力されたカテゴリ名
		/// </summary>
		public string categoryName { get; set; }
		#endregion

		#region コンストラクタ
		public NewCategoryDlg(SweetMagicQueryCategory parent)
			: this(null, name => parent.isCategory(name, null)) {
		}
		public NewCategoryDlg(SweetMagicQueryCategory parent, SweetMagicQueryCategory category)
			: this(category.categoryName, name => parent.isCategory(name, category)) {
		}
		public NewCategoryDlg(SweetMagicContentCategory parent)
			: this(null, name => parent.isCategory(name, null)) {
		}
		public NewCategoryDlg(SweetMagicContentCategory parent, SweetMagicContentCategory category)
			: this(category.categoryName, name => parent.isCategory(name, category)) {
		}
		public NewCategoryDlg(SweetMagicCSVCategory parent)
			: this(null, name => parent.isCategory(name, null)) {
		}
		public NewCategoryDlg(SweetMagicCSVCategory parent, SweetMagicCSVCategory category)
			: this(category.categoryName, name => parent.isCategory(name, category)) {
		}
		private NewCategoryDlg(string categoryName, Func<string, bool> isCategory) {
			InitializeComponent();
			this.categoryName = categoryName;
			this.isCategory = isCategory;
			// A null name means create mode; a given name fills the box and switches the title to
			// rename mode.
			if (categoryName != null) {
				this.txtCategoryName.Text = categoryName;
				this.Text = "カテゴリ名の変更";
			}
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			string name = this.txtCategoryName.Text.Trim();
			if (name.Length == 0) {
				MessageDlgUtil.ShowErrorMessage(this, "カテゴリ名を入力してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			// The trimmed name is checked, so " A " is tested as "A".
			if (this.isCategory(name)) {
				MessageDlgUtil.ShowErrorMessage(this, "同じ名前のカテゴリが既にあります。");
				this.DialogResult = DialogResult.None;
				return;
			}
			this.categoryName = name;
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent() {
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(12, 15);
			label.Text = "カテゴリ名";
			this.txtCategoryName = new TextBox();
			this.txtCategoryName.Location = new Point(12, 35);
			this.txtCategoryName.Size = new Size(300, 19);
			this.btnOK = new Button();
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(136, 70);
			this.btnOK.Size = new Size(85, 27);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(227, 70);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { label, this.txtCategoryName, this.btnOK, btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(324, 110);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "カテゴリの作成";
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// Holds the parent's duplicate-name check bound by the chosen constructor.
		/// </summary>
		private Func<string, bool> isCategory;
		private TextBox txtCategoryName;
		private Button btnOK;
		#endregion
	}
}
