using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.dialog {
	/// <summary>
	/// 【クラス名】BrowseTreeDlg<br/>
	/// 【処　理　概　説】ブラウズノード・ジャンル選択画面の共通部分<br/>
	/// A tree whose nodes not yet browsed carry a dummy child; expanding or selecting a node
	/// browses it. OK needs a selected node.
	/// </summary>
	public abstract class BrowseTreeDlg : Form {
		#region コンストラクタ
		protected BrowseTreeDlg(string title, string selectMessage) {
			InitializeComponent();
			this.Text = title;
			this.selectMessage = selectMessage;
		}
		#endregion

		#region ブラウズ
		/// <summary>
		/// 未取得のノードの子を取得する
		/// </summary>
		protected abstract void browse(TreeNode node);

		/// <summary>
		/// OK時に選択されたノードのTagを受け取る
		/// </summary>
		protected abstract void select(object tag);
		#endregion

		#region イベントハンドラ
		private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
			this.browse(e.Node);
			// After a failed fetch only the dummy would open, so the node stays closed.
			e.Cancel = e.Node.Nodes.ContainsKey(DUMMY);
		}
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e) {
			this.browse(e.Node);
		}
		private void btnOK_Click(object sender, EventArgs e) {
			if (this.treeView.SelectedNode == null) {
				MessageDlgUtil.ShowErrorMessage(this, this.selectMessage);
				this.DialogResult = DialogResult.None;
				return;
			}
			this.select(this.treeView.SelectedNode.Tag);
		}
		#endregion

		#region 画面レイアウト
		private void InitializeComponent() {
			this.treeView = new TreeView();
			this.treeView.HideSelection = false;
			this.treeView.Location = new Point(12, 12);
			this.treeView.Size = new Size(360, 350);
			this.treeView.BeforeExpand += new TreeViewCancelEventHandler(this.treeView_BeforeExpand);
			this.treeView.AfterSelect += new TreeViewEventHandler(this.treeView_AfterSelect);
			Button btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(196, 375);
			btnOK.Size = new Size(85, 27);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(287, 375);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { this.treeView, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(384, 414);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// Key of the placeholder child under a node not yet browsed.
		/// </summary>
		protected const string DUMMY = "dummy";
		protected TreeView treeView;
		private string selectMessage;
		#endregion
	}
}
