/*
 * Lays out a query name box above a service-specific search control and runs the shared OK
 * sequence. OK checks the trimmed name for emptiness and with ParamUtils.isParamNameCheck, then
 * asks the subclass to validate its control. It then builds a query and lets the subclass fill in
 * its type and condition before the delegates see it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】SearchFormBase<br/>
	/// 【処　理　概　説】検索条件入力画面の共通部分（クエリ名と検索条件コントロール）<br/>
	/// On OK a new query is built from the control and handed to onConditionValidate and
	/// onConditionSave, with this form as sender; condition still holds the query passed in while
	/// they run and becomes the new query only when both agree.
	/// </summary>
	public abstract class SearchFormBase : Form {
		#region プロパティ定義
		/// <summary>
		/// 検索条件（編集時は元のクエリ、OK後は新しいクエリ）
		/// </summary>
		public SweetMagicQuery condition { get; set; }

		public SweetMagicDelegates.SweetMagicConditionValidateDelegate onConditionValidate;
		public SweetMagicDelegates.SweetMagicConditionSaveDelegate onConditionSave;
		#endregion

		#region コンストラクタ
		protected SearchFormBase(SweetMagicQuery condition, UserControl searchControl, string title) {
			this.condition = condition;
			InitializeComponent(searchControl, title);
			if (condition != null) {
				this.txtQueryName.Text = condition.queryName;
			}
		}
		#endregion

		#region 検索条件
		/// <summary>
		/// コントロールの入力チェック
		/// </summary>
		protected abstract bool validateCondition();

		/// <summary>
		/// クエリの種類とコントロールの検索条件を設定する
		/// </summary>
		protected abstract void setCondition(SweetMagicQuery query);
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			// Set first so every early return keeps the form open; the OK button has no
			// DialogResult of its own.
			this.DialogResult = DialogResult.None;
			string queryName = this.txtQueryName.Text.Trim();
			if (queryName.Length == 0) {
				MessageDlgUtil.ShowErrorMessage(this, "クエリ名を入力してください。");
				return;
			}
			if (!ParamUtils.isParamNameCheck(queryName)) {
				MessageDlgUtil.ShowErrorMessage(this, "クエリ名に使用できない名前です。");
				return;
			}
			if (!validateCondition()) {
				return;
			}
			SweetMagicQuery query = new SweetMagicQuery();
			// Editing keeps the original queryId; only a new query gets one from
			// IdUtils.makeQueryId.
			query.queryId = (this.condition != null) ? this.condition.queryId : IdUtils.makeQueryId();
			query.queryName = queryName;
			setCondition(query);
			if (onConditionValidate != null && !onConditionValidate(this, query)) {
				return;
			}
			if (onConditionSave != null && !onConditionSave(this, query)) {
				return;
			}
			this.condition = query;
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent(UserControl searchControl, string title) {
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(12, 15);
			label.Text = "クエリ名";
			this.txtQueryName = new TextBox();
			this.txtQueryName.Location = new Point(80, 12);
			this.txtQueryName.Size = new Size(300, 19);
			searchControl.Location = new Point(0, 40);
			int width = Math.Max(searchControl.Width, 400);
			Button btnOK = new Button();
			btnOK.Location = new Point(width - 182, searchControl.Bottom + 10);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(width - 91, searchControl.Bottom + 10);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { label, this.txtQueryName, searchControl, btnOK, btnCancel });
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(width, btnOK.Bottom + 10);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = title;
		}
		#endregion

		#region フィールド定義
		private TextBox txtQueryName;
		#endregion
	}
}
