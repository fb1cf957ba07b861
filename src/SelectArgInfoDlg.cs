/*
 * Lets the user pick one entry from a list of SweetMagicArgInfo values passed to the constructor.
 * init fills a drop-down with one label per entry, made of the entry's name plus a suffix for its
 * data source and search type. On OK, the selected index is checked and the entry at that same
 * index of argList is copied into argInfo. The index works because items are added in list order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.rakuten;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 『SelectArgInfoDlg』クラスの説明です。<br />
	/// </summary>
	public class SelectArgInfoDlg : Form {
		#region プロパティ定義
		#region argInfo
		/// <summary>
		/// Stays at its default unless OK is clicked with an entry selected, so callers should read
		/// it only after an OK result.
		/// </summary>
		public SweetMagicArgInfo argInfo { get; set; }
		#endregion
		#endregion

		#region コンストラクタ
		/// <summary>
		/// InitializeComponent must run first so that cmbInputList exists, and argList must be
		/// stored before init reads it.
		/// </summary>
		public SelectArgInfoDlg(List<SweetMagicArgInfo> argList) {
			InitializeComponent();
			this.argList = argList;
			init();
		}
		#endregion

		#region 初期化
		private void init() {
			this.cmbInputList.Items.Clear();
			foreach (SweetMagicArgInfo info in this.argList) {
				string item = info.name;
				// Example: an entry named "A" of rakuten type with rankingSearch becomes
				// "A(楽天市場,ランキング検索)". A search type not matched by the inner switch leaves
				// "A(楽天市場,)". A data type outside the three cases shows the bare name.
				switch (info.dataType) {
				case SweetMagicQueryType.amazon:
					item += "(Amazon)";
					break;
				case SweetMagicQueryType.rakuten:
					item += "(楽天市場,";
					switch (info.rakutenShopSearchType) {
					case RakutenSearchType.itemSearch:
						item += "商品検索";
						break;
					case RakutenSearchType.rankingSearch:
						item += "ランキング検索";
						break;
					}
					item += ")";
					break;
				case SweetMagicQueryType.rakuten_books:
					item += "(楽天ブックス,";
					switch (info.booksItemType) {
					case BooksItemType.total:
						item += "総合検索";
						break;
					case BooksItemType.book:
						item += "書籍検索";
						break;
					case BooksItemType.cd:
						item += "CD検索";
						break;
					case BooksItemType.dvd:
						item += "DVD検索";
						break;
					case BooksItemType.foreign:
						item += "洋書検索";
						break;
					case BooksItemType.game:
						item += "ゲーム検索";
						break;
					case BooksItemType.magazine:
						item += "雑誌検索";
						break;
					case BooksItemType.software:
						item += "ソフトウェア検索";
						break;
					}
					item += ")";
					break;
				}

				// Adds exactly one item per argList entry in list order, so combo index N always
				// refers to argList[N].
				this.cmbInputList.Items.Add(item);
			}
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			//入力値のバリデーションチェック(ここから) --->
			if (this.cmbInputList.SelectedIndex == -1) {
				MessageDlgUtil.ShowErrorMessage(this, "インプットデータを選択してください。");
				// btnOK carries DialogResult.OK, so resetting it to None keeps the dialog open
				// after the error message.
				this.DialogResult = DialogResult.None;
				return;
			}
			//入力値のバリデーションチェック(ここまで) <---
			this.argInfo = this.argList[this.cmbInputList.SelectedIndex];
		}
		private void btnHelp_Click(object sender, EventArgs e) {
			// Opens the manual page for this dialog.
			ManualUtils.gotoPage("sweetmagic_section3_6_7");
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
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectArgInfoDlg));
			this.label1 = new Label();
			this.cmbInputList = new ComboBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.btnHelp = new Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 34);
			this.label1.Name = "label1";
			this.label1.Size = new Size(118, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "プロジェクトデータの選択";
			// 
			// cmbInputList
			// 
			this.cmbInputList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbInputList.FormattingEnabled = true;
			this.cmbInputList.Location = new Point(150, 31);
			this.cmbInputList.Name = "cmbInputList";
			this.cmbInputList.Size = new Size(254, 20);
			this.cmbInputList.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(93, 76);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(92, 30);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(239, 76);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(90, 30);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnHelp
			// 
			this.btnHelp.FlatStyle = FlatStyle.Popup;
			this.btnHelp.Image = (Image)resources.GetObject("btnHelp.Image");
			this.btnHelp.Location = new Point(393, 78);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new Size(33, 27);
			this.btnHelp.TabIndex = 63;
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
			// 
			// SelectArgInfoDlg
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(438, 132);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cmbInputList);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectArgInfoDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "プロジェクトデータ選択画面";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		//設定値パラメータ
		List<SweetMagicArgInfo> argList = null;

		private Label label1;
		private ComboBox cmbInputList;
		private Button btnOK;
		private Button btnCancel;
		private Button btnHelp;
		#endregion
	}
}
