/*
 * Asks which service a new query searches. There is one radio button per target (Amazon, Rakuten,
 * Rakuten Books), each holding its SweetMagicQueryType in Tag, and the first starts checked. OK
 * copies the checked button's Tag into queryType.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】CondTypeSelectForm<br/>
	/// 【処　理　概　説】新しいクエリの検索先選択画面<br/>
	/// </summary>
	public class CondTypeSelectForm : Form {
		#region プロパティ定義
		/// <summary>
		/// 選択された検索先
		/// </summary>
		public SweetMagicQueryType queryType { get; set; }
		#endregion

		#region コンストラクタ
		public CondTypeSelectForm() {
			InitializeComponent();
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			foreach (RadioButton radio in this.radios) {
				if (radio.Checked) {
					this.queryType = (SweetMagicQueryType)radio.Tag;
				}
			}
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent() {
			string[] names = { SweetMagicConstants.target_name_amazon, SweetMagicConstants.target_name_rakuten, SweetMagicConstants.target_name_books };
			SweetMagicQueryType[] types = { SweetMagicQueryType.amazon, SweetMagicQueryType.rakuten, SweetMagicQueryType.rakuten_books };
			this.radios = new RadioButton[names.Length];
			for (int i = 0; i < names.Length; i++) {
				this.radios[i] = new RadioButton();
				this.radios[i].AutoSize = true;
				this.radios[i].Location = new Point(20, 15 + i * 25);
				this.radios[i].Tag = types[i];
				this.radios[i].Text = names[i];
				this.Controls.Add(this.radios[i]);
			}
			this.radios[0].Checked = true;
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(44, 100);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(135, 100);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.Add(btnOK);
			this.Controls.Add(btnCancel);
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(232, 140);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "検索先の選択";
		}
		#endregion

		#region フィールド定義
		private RadioButton[] radios;
		#endregion
	}
}
