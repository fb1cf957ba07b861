/*
 * Builds or edits one JOIN condition between two CSV key items. The private constructor fills the
 * members list and the left and right boxes in step, with one entry per usable key item shown as
 * input name and caption. It also fills the operator box from the SweetMagicJoinType values. The
 * public constructors then preselect entries by looking the items up in members by reference, and
 * OK maps the selected indexes back through members into joinKeyInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.template;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】CSVCondDlg<br/>
	/// 【処　理　概　説】CSVのJOIN条件設定画面（新規作成・変更）<br/>
	/// Both sides are key items of different inputs. Editing changes the passed condition in
	/// place, because the caller keeps its reference; new creates one.
	/// </summary>
	public class CSVCondDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 設定されたJOIN条件
		/// </summary>
		public SweetMagicJoinKeyInfo joinKeyInfo { get; set; }
		#endregion

		#region コンストラクタ
		public CSVCondDlg(List<SweetMagicArgInfo> argList, List<SweetMagicMemberInfo> keyList, SweetMagicMemberInfo memberInfo)
			: this(argList, keyList) {
			// If memberInfo is not among the offered items, IndexOf gives -1, which leaves the
			// left box without a selection.
			this.cmbLeft.SelectedIndex = this.members.IndexOf(memberInfo);
		}
		public CSVCondDlg(List<SweetMagicArgInfo> argList, List<SweetMagicMemberInfo> keyList, SweetMagicJoinKeyInfo joinKeyInfo)
			: this(argList, keyList) {
			this.joinKeyInfo = joinKeyInfo;
			this.cmbLeft.SelectedIndex = this.members.IndexOf(joinKeyInfo.leftValue);
			this.cmbRight.SelectedIndex = this.members.IndexOf(joinKeyInfo.rightValue);
			// The operator box holds one entry per Enum.GetValues value, and this cast and the one
			// in btnOK_Click both treat box index i as enum value i.
			this.cmbJoinType.SelectedIndex = (int)joinKeyInfo.joinType;
			this.Text = "JOIN条件の変更";
		}
		private CSVCondDlg(List<SweetMagicArgInfo> argList, List<SweetMagicMemberInfo> keyList) {
			InitializeComponent();
			this.argList = argList;
			// keyList can still hold items of inputs that were deleted or changed; those are not offered.
			foreach (SweetMagicMemberInfo member in keyList) {
				SweetMagicArgInfo owner = this.logic.getParentArgInfo(argList, member);
				// Contains drops a key item listed twice, which keeps members parallel to the box
				// entries.
				if (owner != null && !this.members.Contains(member)) {
					this.members.Add(member);
					this.cmbLeft.Items.Add(owner.name + "." + member.caption);
					this.cmbRight.Items.Add(owner.name + "." + member.caption);
				}
			}
			foreach (SweetMagicJoinType joinType in Enum.GetValues(typeof(SweetMagicJoinType))) {
				this.cmbJoinType.Items.Add(SweetMagicTemplateLogic.getJoinSymbolString(joinType));
			}
			this.cmbJoinType.SelectedIndex = 0;
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			if (this.cmbLeft.SelectedIndex == -1 || this.cmbRight.SelectedIndex == -1) {
				MessageDlgUtil.ShowErrorMessage(this, "条件に使用する項目を選択してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			SweetMagicMemberInfo left = this.members[this.cmbLeft.SelectedIndex];
			SweetMagicMemberInfo right = this.members[this.cmbRight.SelectedIndex];
			// Owners are compared by reference, so choosing the same item on both sides is
			// rejected here too.
			if (this.logic.getParentArgInfo(this.argList, left) == this.logic.getParentArgInfo(this.argList, right)) {
				MessageDlgUtil.ShowErrorMessage(this, "異なるインプットデータの項目を選択してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			if (this.joinKeyInfo == null) {
				this.joinKeyInfo = new SweetMagicJoinKeyInfo();
			}
			this.joinKeyInfo.leftValue = left;
			this.joinKeyInfo.rightValue = right;
			this.joinKeyInfo.joinType = (SweetMagicJoinType)this.cmbJoinType.SelectedIndex;
		}
		#endregion

		#region 画面レイアウト
		private ComboBox addComboBox(int left, int width) {
			ComboBox comboBox = new ComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Location = new Point(left, 35);
			comboBox.Size = new Size(width, 20);
			this.Controls.Add(comboBox);
			return comboBox;
		}
		private void InitializeComponent() {
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(12, 15);
			label.Text = "JOIN条件（左辺・演算子・右辺）";
			this.cmbLeft = addComboBox(12, 220);
			this.cmbJoinType = addComboBox(238, 50);
			this.cmbRight = addComboBox(294, 220);
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(338, 70);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(429, 70);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { label, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(526, 110);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "JOIN条件の設定";
		}
		#endregion

		#region フィールド定義
		private SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
		private List<SweetMagicArgInfo> argList;
		/// <summary>
		/// Entry i here matches entry i of cmbLeft and of cmbRight.
		/// </summary>
		private List<SweetMagicMemberInfo> members = new List<SweetMagicMemberInfo>();
		private ComboBox cmbLeft;
		private ComboBox cmbRight;
		private ComboBox cmbJoinType;
		#endregion
	}
}
