/*
 * Edits the application options in place. The constructor backs up the passed OptionInfo and
 * copies its Amazon, Rakuten and share code values into the boxes; OK copies them back and saves
 * them through SQLiteLogic. The share code is parsed with ShareCodeUtils before anything else is
 * written, so a code that fails to parse keeps the dialog open with every option unchanged. Any
 * failed step sets DialogResult to None, which keeps the form open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】AppSetDlg<br/>
	/// 【処　理　概　説】アプリケーション設定画面<br/>
	/// OK stores the settings itself; Cancel puts back the values the options had on opening.
	/// </summary>
	public class AppSetDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 設定情報
		/// </summary>
		public OptionInfo optionInfo { get; set; }
		#endregion

		#region コンストラクタ
		public AppSetDlg(OptionInfo optionInfo) {
			InitializeComponent();
			this.optionInfo = optionInfo;
			optionInfo.backup();
			this.chkAmazonUsed.Checked = optionInfo.amazon.isUsed;
			this.txtAssociateTag.Text = optionInfo.amazon.associateTag;
			this.txtAccessKey.Text = optionInfo.amazon.accessKeyId;
			this.txtSecretKey.Text = optionInfo.amazon.secretKey;
			this.chkRakutenUsed.Checked = optionInfo.rakuten.isUsed;
			this.txtAffiliateId.Text = optionInfo.rakuten.affiliateId;
			this.txtShareCode.Text = optionInfo.shareCode;
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			string shareCode = this.txtShareCode.Text.Trim();
			// A blank box clears both the code and its parsed result.
			if (shareCode.Length == 0) {
				optionInfo.shareCode = null;
				optionInfo.shareCodeAnalyze = null;
			}
			else if (!shareCode.Equals(optionInfo.shareCode)) {
				try {
					optionInfo.shareCodeAnalyze = ShareCodeUtils.shareCodeAnalyze(shareCode);
					// shareCode is set only after the parse succeeds, so a thrown error leaves
					// both old values in place.
					optionInfo.shareCode = shareCode;
				} catch (Exception ex) {
					MessageDlgUtil.ShowErrorMessage(this, "シェアウェアコードを確認できません。（原因：" + ex.Message + "）");
					this.DialogResult = DialogResult.None;
					return;
				}
			}
			optionInfo.amazon.isUsed = this.chkAmazonUsed.Checked;
			optionInfo.amazon.associateTag = textOrNull(this.txtAssociateTag);
			optionInfo.amazon.accessKeyId = textOrNull(this.txtAccessKey);
			optionInfo.amazon.secretKey = textOrNull(this.txtSecretKey);
			optionInfo.rakuten.isUsed = this.chkRakutenUsed.Checked;
			optionInfo.rakuten.affiliateId = textOrNull(this.txtAffiliateId);
			// When saving fails, the edits are already in optionInfo; pressing Cancel after that
			// still runs restore().
			try {
				new SQLiteLogic().saveOptionInfo(optionInfo);
			} catch (Exception ex) {
				MessageDlgUtil.ShowErrorMessage(this, "設定の保存に失敗しました。（原因：" + ex.Message + "）");
				this.DialogResult = DialogResult.None;
			}
		}
		private void btnCancel_Click(object sender, EventArgs e) {
			optionInfo.restore();
		}
		/// <summary>
		/// Blank text becomes null: "  " gives null and " abc " gives "abc".
		/// </summary>
		private static string textOrNull(TextBox textBox) {
			string text = textBox.Text.Trim();
			return text.Length == 0 ? null : text;
		}
		#endregion

		#region 画面レイアウト
		/// <summary>
		/// Puts the caption at x 30 and the box at x 170 on one row; the label sits 3 pixels lower
		/// to line up with the box text, so top 37 puts it at 40.
		/// </summary>
		private TextBox addTextBox(string caption, int top) {
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(30, top + 3);
			label.Text = caption;
			TextBox textBox = new TextBox();
			textBox.Location = new Point(170, top);
			textBox.Size = new Size(260, 19);
			this.Controls.Add(label);
			this.Controls.Add(textBox);
			return textBox;
		}
		private CheckBox addCheckBox(string caption, int top) {
			CheckBox checkBox = new CheckBox();
			checkBox.AutoSize = true;
			checkBox.Location = new Point(12, top);
			checkBox.Text = caption;
			this.Controls.Add(checkBox);
			return checkBox;
		}
		private void InitializeComponent() {
			this.chkAmazonUsed = addCheckBox("Amazonを使用する", 12);
			this.txtAssociateTag = addTextBox("アソシエイトタグ", 37);
			this.txtAccessKey = addTextBox("アクセスキー", 62);
			this.txtSecretKey = addTextBox("シークレットキー", 87);
			this.chkRakutenUsed = addCheckBox("楽天を使用する", 122);
			this.txtAffiliateId = addTextBox("アフィリエイトID", 147);
			this.txtShareCode = addTextBox("シェアウェアコード", 187);
			this.btnOK = new Button();
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(254, 225);
			this.btnOK.Size = new Size(85, 27);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel = new Button();
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(345, 225);
			this.btnCancel.Size = new Size(85, 27);
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(444, 264);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "アプリケーション設定";
		}
		#endregion

		#region フィールド定義
		private CheckBox chkAmazonUsed;
		private TextBox txtAssociateTag;
		private TextBox txtAccessKey;
		private TextBox txtSecretKey;
		private CheckBox chkRakutenUsed;
		private TextBox txtAffiliateId;
		private TextBox txtShareCode;
		private Button btnOK;
		private Button btnCancel;
		#endregion
	}
}
