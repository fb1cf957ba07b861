/*
 * Lets the user edit one CSV column caption: the box starts with the current caption, and OK
 * stores the trimmed text in caption unless it is empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】CSVCaptionDlg<br/>
	/// 【処　理　概　説】CSV項目の見出し変更画面<br/>
	/// The caption must not be empty; the caller stores it.
	/// </summary>
	public class CSVCaptionDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 入力された見出し
		/// </summary>
		public string caption { get; set; }
		#endregion

		#region コンストラクタ
		public CSVCaptionDlg(string caption) {
			InitializeComponent();
			// caption starts as the passed value, so a cancelled dialog returns it unchanged.
			this.caption = caption;
			this.txtCaption.Text = caption;
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			string caption = this.txtCaption.Text.Trim();
			if (caption.Length == 0) {
				MessageDlgUtil.ShowErrorMessage(this, "見出しを入力してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			this.caption = caption;
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent() {
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(12, 15);
			label.Text = "見出し";
			this.txtCaption = new TextBox();
			this.txtCaption.Location = new Point(12, 35);
			this.txtCaption.Size = new Size(300, 19);
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(136, 70);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(227, 70);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { label, this.txtCaption, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(324, 110);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "見出しの変更";
		}
		#endregion

		#region フィールド定義
		private TextBox txtCaption;
		#endregion
	}
}
