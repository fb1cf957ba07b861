using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】WaitMessageForm<br/>
	/// 【処　理　概　説】処理中メッセージ画面<br/>
	/// Once shown, runs onRun on the UI thread; an exception sets isError and is passed to
	/// onError while the form is still open. Then the form closes.
	/// </summary>
	public class WaitMessageForm : Form {
		#region プロパティ定義
		/// <summary>
		/// 表示するメッセージ
		/// </summary>
		public string messageText {
			get { return this.lblMessage.Text; }
			set { this.lblMessage.Text = value; }
		}
		/// <summary>
		/// 処理に渡すデータ
		/// </summary>
		public object data { get; set; }
		/// <summary>
		/// エラーが発生したかどうか
		/// </summary>
		public bool isError { get; set; }
		/// <summary>
		/// 実行する処理
		/// </summary>
		public SweetMagicDelegates.RunEventDelegate onRun;
		/// <summary>
		/// エラー時の処理
		/// </summary>
		public SweetMagicDelegates.ErrorEventDelegate onError;
		#endregion

		#region コンストラクタ
		public WaitMessageForm() {
			InitializeComponent();
		}
		#endregion

		#region イベントハンドラ
		private void WaitMessageForm_Shown(object sender, EventArgs e) {
			this.Refresh();
			try {
				this.onRun(this);
			} catch (Exception ex) {
				this.isError = true;
				this.onError?.Invoke(this, ex);
			}
			this.Close();
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent() {
			this.lblMessage = new Label();
			this.lblMessage.Dock = DockStyle.Fill;
			this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(this.lblMessage);
			this.ClientSize = new Size(360, 80);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "実行中";
			this.Shown += new EventHandler(this.WaitMessageForm_Shown);
		}
		#endregion

		#region フィールド定義
		private Label lblMessage;
		#endregion
	}
}
