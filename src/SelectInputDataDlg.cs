/*
 * Names a template input and picks its data kind from one combo box whose index encodes the query
 * type and subtype. OK checks the trimmed name, decodes the index into a new SweetMagicArgInfo and
 * gives it a member tree. It keeps the old tree when the kind is unchanged; otherwise it builds a
 * new one with SweetMagicTemplateLogic for CSV or content mode. getServiceIndex does the reverse
 * decoding, used to preselect and to compare kinds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】SelectInputDataDlg<br/>
	/// 【処　理　概　説】テンプレートのインプットデータ設定画面（追加・変更）<br/>
	/// OK always returns a new SweetMagicArgInfo; the passed one is left untouched, since the
	/// callers still look up its old member tree. When the service is unchanged the new arg
	/// carries the same memberInfo instance, renamed, so the callers treat it as a rename.
	/// </summary>
	public class SelectInputDataDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 設定されたインプットデータ
		/// </summary>
		public SweetMagicArgInfo argInfo { get; set; }
		#endregion

		#region コンストラクタ
		public SelectInputDataDlg(SelectInputDataMode mode)
			: this(null, mode) {
		}
		public SelectInputDataDlg(SweetMagicArgInfo argInfo, SelectInputDataMode mode) {
			InitializeComponent();
			this.argInfo = argInfo;
			this.mode = mode;
			// Index 0 (Amazon) is the default for a new input.
			this.cmbService.SelectedIndex = 0;
			if (argInfo != null) {
				this.txtName.Text = argInfo.name;
				this.cmbService.SelectedIndex = getServiceIndex(argInfo);
				this.Text = "インプットデータの変更";
			}
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			string name = this.txtName.Text.Trim();
			if (name.Length == 0) {
				MessageDlgUtil.ShowErrorMessage(this, "インプットデータ名を入力してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			if (!ParamUtils.isParamNameCheck(name)) {
				MessageDlgUtil.ShowErrorMessage(this, "インプットデータ名に使用できない名前です。");
				this.DialogResult = DialogResult.None;
				return;
			}
			int index = this.cmbService.SelectedIndex;
			SweetMagicArgInfo arg = new SweetMagicArgInfo();
			arg.name = name;
			// Index 4 gives rakuten_books with booksItemType 1, and index 2 gives rakuten with
			// rankingSearch; index 1 leaves the search type at its default.
			arg.dataType = index == 0 ? SweetMagicQueryType.amazon : index <= 2 ? SweetMagicQueryType.rakuten : SweetMagicQueryType.rakuten_books;
			if (index == 2) {
				arg.rakutenShopSearchType = RakutenSearchType.rankingSearch;
			}
			if (index >= 3) {
				arg.booksItemType = (BooksItemType)(index - 3);
			}
			if (this.argInfo != null && getServiceIndex(this.argInfo) == index) {
				arg.memberInfo = this.argInfo.memberInfo;
				// The reused object is shared with the passed argInfo, so the rename shows through
				// it as well.
				arg.memberInfo.name = name;
				arg.memberInfo.caption = name;
			}
			else if (this.mode == SelectInputDataMode.csv) {
				arg.memberInfo = new SweetMagicTemplateLogic().getCSVMemberInfo(arg);
			}
			else {
				arg.memberInfo = new SweetMagicTemplateLogic().getContentMemberInfo(arg);
			}
			this.argInfo = arg;
		}
		// cmbService の並び：0 Amazon、1 商品検索、2 ランキング検索、3～10 楽天ブックス（BooksItemType順）
		private static int getServiceIndex(SweetMagicArgInfo arg) {
			switch (arg.dataType) {
				case SweetMagicQueryType.amazon:
					return 0;
				case SweetMagicQueryType.rakuten:
					return arg.rakutenShopSearchType == RakutenSearchType.rankingSearch ? 2 : 1;
				default:
					// Any type other than amazon or rakuten is read as Rakuten Books; for example,
					// booksItemType 2 gives index 5.
					return 3 + (int)arg.booksItemType;
			}
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent() {
			Label lblName = new Label();
			lblName.AutoSize = true;
			lblName.Location = new Point(12, 15);
			lblName.Text = "インプットデータ名";
			this.txtName = new TextBox();
			this.txtName.Location = new Point(12, 35);
			this.txtName.Size = new Size(300, 19);
			Label lblService = new Label();
			lblService.AutoSize = true;
			lblService.Location = new Point(12, 65);
			lblService.Text = "データの種類";
			this.cmbService = new ComboBox();
			this.cmbService.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbService.Location = new Point(12, 85);
			this.cmbService.Size = new Size(300, 20);
			string rakuten = SweetMagicConstants.target_name_rakuten + " ";
			string books = SweetMagicConstants.target_name_books + " ";
			this.cmbService.Items.AddRange(new object[] {
				SweetMagicConstants.target_name_amazon,
				rakuten + SweetMagicConstants.rakuten_name_itemSearch,
				rakuten + SweetMagicConstants.rakuten_name_rankingSearch,
				books + SweetMagicConstants.book_name_totalSearch,
				books + SweetMagicConstants.book_name_bookSearch,
				books + SweetMagicConstants.book_name_cdSearch,
				books + SweetMagicConstants.book_name_dvdSearch,
				books + SweetMagicConstants.book_name_foreignSearch,
				books + SweetMagicConstants.book_name_magazineSearch,
				books + SweetMagicConstants.book_name_gameSearch,
				books + SweetMagicConstants.book_name_softwareSearch });
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(136, 120);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(227, 120);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { lblName, this.txtName, lblService, this.cmbService, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(324, 160);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "インプットデータの追加";
		}
		#endregion

		#region フィールド定義
		private SelectInputDataMode mode;
		private TextBox txtName;
		private ComboBox cmbService;
		#endregion
	}
}
