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
	/// 【クラス名】InputMappingDlg<br/>
	/// 【処　理　概　説】インプットデータの割り当て画面<br/>
	/// Maps each input of a template action to one of the project's inputs of the same kind. OK
	/// validates first and changes the action in place only when that passes: every input gets the
	/// linkQuery; a CSV action's inputs become the mapped project inputs (with its columns and joins
	/// moved onto their trees) and its maxArgList the project's list.
	/// </summary>
	public class InputMappingDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// CSVアクションの検証処理
		/// </summary>
		public SweetMagicDelegates.SweetMagicCSVValidateDelegate onCSVValidate;
		/// <summary>
		/// コンテンツアクションの検証処理
		/// </summary>
		public SweetMagicDelegates.SweetMagicContentsValidateDelegate onContentValidate;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// Each box lists the compatible project inputs and starts on the first one not taken by an
		/// earlier box.
		/// </summary>
		public InputMappingDlg(SweetMagicAction action, List<SweetMagicArgInfo> argList) {
			this.action = action;
			this.argList = argList;
			List<SweetMagicArgInfo> args = (action.actionType == SweetMagicActionType.csv) ? action.csvInfo.args : action.contents.args;
			InitializeComponent(args);
			List<SweetMagicArgInfo> used = new List<SweetMagicArgInfo>();
			foreach (ComboBox box in this.mappingBoxes) {
				SweetMagicArgInfo templateArg = ((ActionArgMappingInfo)box.Tag).actionArgInfo;
				foreach (SweetMagicArgInfo arg in argList) {
					if (isArgMatch(templateArg, arg)) {
						box.Items.Add(arg);
						if (box.SelectedIndex == -1 && !used.Contains(arg)) {
							box.SelectedItem = arg;
							used.Add(arg);
						}
					}
				}
			}
		}
		#endregion

		#region イベントハンドラ
		private void btnOK_Click(object sender, EventArgs e) {
			List<SweetMagicArgInfo> mappedArgs = new List<SweetMagicArgInfo>();
			foreach (ComboBox box in this.mappingBoxes) {
				ActionArgMappingInfo mapping = (ActionArgMappingInfo)box.Tag;
				mapping.mappingArg = (SweetMagicArgInfo)box.SelectedItem;
				if (mapping.mappingArg == null) {
					MessageDlgUtil.ShowErrorMessage(this, "インプットデータ（" + mapping.actionArgInfo.name + "）に割り当てるデータを選択してください。");
					this.DialogResult = DialogResult.None;
					return;
				}
				if (mappedArgs.Contains(mapping.mappingArg)) {
					MessageDlgUtil.ShowErrorMessage(this, "同じデータを複数のインプットデータに割り当てることはできません。");
					this.DialogResult = DialogResult.None;
					return;
				}
				mappedArgs.Add(mapping.mappingArg);
			}
			// The validators check only the name and the output file, which the mapping leaves as
			// they are, so the action is validated before it is changed.
			if (this.action.actionType == SweetMagicActionType.csv) {
				if (this.onCSVValidate != null && this.onCSVValidate(this, this.action.csvInfo) == false) {
					this.DialogResult = DialogResult.None;
					return;
				}
			}
			else if (this.onContentValidate != null && this.onContentValidate(this, this.action.contents) == false) {
				this.DialogResult = DialogResult.None;
				return;
			}
			foreach (ComboBox box in this.mappingBoxes) {
				ActionArgMappingInfo mapping = (ActionArgMappingInfo)box.Tag;
				mapping.actionArgInfo.linkQuery = mapping.mappingArg.linkQuery;
			}
			if (this.action.actionType == SweetMagicActionType.csv) {
				SweetMagicCSVDefine csvInfo = this.action.csvInfo;
				SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
				List<SweetMagicMemberInfo> memberList = new List<SweetMagicMemberInfo>();
				foreach (SweetMagicMemberInfo member in csvInfo.memberList) {
					memberList.Add(logic.cloneCSVMemberInfo(member, csvInfo.args, mappedArgs));
				}
				List<SweetMagicJoinKeyInfo> joinKeyList = new List<SweetMagicJoinKeyInfo>();
				foreach (SweetMagicJoinKeyInfo joinKey in csvInfo.joinKeyList) {
					SweetMagicJoinKeyInfo newJoinKey = logic.cloneJoinKeyInfo(joinKey, csvInfo.args, mappedArgs);
					// The mapped inputs' trees have no key marks; loading a project marks both join sides too.
					newJoinKey.leftValue.isKey = true;
					newJoinKey.rightValue.isKey = true;
					joinKeyList.Add(newJoinKey);
				}
				csvInfo.memberList = memberList;
				csvInfo.joinKeyList = joinKeyList;
				csvInfo.args = mappedArgs;
				csvInfo.maxArgList = this.argList;
			}
		}
		#endregion

		#region 内部処理
		/// <summary>
		/// Same kind: query type, and for Rakuten the search type, for Rakuten Books the item type.
		/// </summary>
		private static bool isArgMatch(SweetMagicArgInfo templateArg, SweetMagicArgInfo projectArg) {
			return templateArg.dataType == projectArg.dataType
				&& (templateArg.dataType != SweetMagicQueryType.rakuten || templateArg.rakutenShopSearchType == projectArg.rakutenShopSearchType)
				&& (templateArg.dataType != SweetMagicQueryType.rakuten_books || templateArg.booksItemType == projectArg.booksItemType);
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent(List<SweetMagicArgInfo> args) {
			this.mappingBoxes = new List<ComboBox>();
			int top = 12;
			foreach (SweetMagicArgInfo arg in args) {
				Label label = new Label();
				label.AutoSize = true;
				label.Location = new Point(12, top + 3);
				label.Text = arg.name;
				ComboBox box = new ComboBox();
				box.DropDownStyle = ComboBoxStyle.DropDownList;
				box.FormattingEnabled = true;
				box.Format += (sender, e) => e.Value = ((SweetMagicArgInfo)e.ListItem).linkQuery.queryName;
				box.Location = new Point(150, top);
				box.Size = new Size(250, 20);
				ActionArgMappingInfo mapping = new ActionArgMappingInfo();
				mapping.actionArgInfo = arg;
				box.Tag = mapping;
				this.mappingBoxes.Add(box);
				this.Controls.Add(label);
				this.Controls.Add(box);
				top += 30;
			}
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(224, top + 10);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(315, top + 10);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.Add(btnOK);
			this.Controls.Add(btnCancel);
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(412, top + 50);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "インプットデータの割り当て";
		}
		#endregion

		#region フィールド定義
		private SweetMagicAction action;
		private List<SweetMagicArgInfo> argList;
		private List<ComboBox> mappingBoxes;
		#endregion
	}
}
