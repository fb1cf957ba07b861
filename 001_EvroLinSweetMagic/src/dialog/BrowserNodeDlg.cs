using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.dialog {
	/// <summary>
	/// 【クラス名】BrowserNodeDlg<br/>
	/// 【処　理　概　説】Amazonブラウズノード選択画面<br/>
	/// The tree is SweetMagicControl.browseNodeList. A node not yet browsed gets its children from
	/// BrowseNodeLookup when it is expanded or selected, and they are stored with AmazonLogic.
	/// </summary>
	public class BrowserNodeDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 選択されたブラウズノード（OK時は必ず設定される）
		/// </summary>
		public BrowserNodeInfo selectBrowserNode { get; set; }
		#endregion

		#region コンストラクタ
		public BrowserNodeDlg(BrowserNodeInfo selectBrowserNode) {
			InitializeComponent();
			this.selectBrowserNode = selectBrowserNode;
			foreach (BrowserNodeInfo info in SweetMagicControl.getInstance().browseNodeList) {
				this.addNode(this.treeView.Nodes, info);
			}
			if (selectBrowserNode != null) {
				TreeNode[] found = this.treeView.Nodes.Find(selectBrowserNode.browserNodeId, true);
				if (found.Length > 0) {
					this.treeView.SelectedNode = found[0];
				}
			}
		}
		#endregion

		#region ブラウズノード取得
		/// <summary>
		/// Adds the node and its known subtree. The node's id is the tree node's key, so a node
		/// can be found with Nodes.Find; a node not yet browsed and without children gets a dummy
		/// child so that it shows an expand box.
		/// </summary>
		private void addNode(TreeNodeCollection nodes, BrowserNodeInfo info) {
			TreeNode node = nodes.Add(info.browserNodeId, info.browserNodeName);
			node.Tag = info;
			foreach (BrowserNodeInfo child in info.childList) {
				this.addNode(node.Nodes, child);
			}
			if (!info.isBrowsing && info.childList.Count == 0) {
				node.Nodes.Add(DUMMY, "");
			}
		}
		/// <summary>
		/// Fetches the children of a node not yet browsed, stores them as new rows (add) with the
		/// node's browse flag (upd), and only then attaches them in memory and in the tree. A top
		/// node has no row, so its flag is not kept and its stored children come back unbrowsed;
		/// children it already holds are therefore not added again. On an error the node stays
		/// unbrowsed.
		/// </summary>
		private void browse(TreeNode node) {
			BrowserNodeInfo info = (BrowserNodeInfo)node.Tag;
			if (info.isBrowsing) {
				return;
			}
			try {
				OptionInfo opt = SweetMagicControl.getInstance().optionInfo;
				BrowserNodeInfo result = new AmazonLib(opt.amazon.accessKeyId, opt.amazon.secretKey, opt.amazon.associateTag).browserNodeLookup(info.browserNodeId);
				List<BrowserNodeInfo> addList = result.childList.FindAll(child => !info.childList.Exists(c => c.browserNodeId == child.browserNodeId));
				foreach (BrowserNodeInfo child in addList) {
					// PARENT_NODE_ID and ANCESTOR_NODE_ID are written from these objects.
					child.parentNodeInfo = info;
					child.parentNodeId = info.browserNodeId;
					child.ancestor = info;
				}
				info.ancestor = result.ancestor ?? info.ancestor;
				info.isBrowsing = true;
				new AmazonLogic().update(addList, new List<BrowserNodeInfo> { info }, null);
				info.modifyDate = DateTime.Now;
				info.childList.AddRange(addList);
				node.Nodes.RemoveByKey(DUMMY);
				foreach (BrowserNodeInfo child in addList) {
					this.addNode(node.Nodes, child);
				}
			} catch (Exception ex) {
				info.isBrowsing = false;
				MessageDlgUtil.ShowErrorMessage(this, "ブラウズノードの取得に失敗しました。（原因：" + ex.Message + "）");
			}
		}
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
				MessageDlgUtil.ShowErrorMessage(this, "ブラウズノードを選択してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			this.selectBrowserNode = (BrowserNodeInfo)this.treeView.SelectedNode.Tag;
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
			this.btnOK = new Button();
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(196, 375);
			this.btnOK.Size = new Size(85, 27);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(287, 375);
			btnCancel.Size = new Size(85, 27);
			btnCancel.Text = "キャンセル";
			this.Controls.AddRange(new Control[] { this.treeView, this.btnOK, btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(384, 414);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "ブラウズノード選択";
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// Key of the placeholder child under a node not yet browsed.
		/// </summary>
		private const string DUMMY = "dummy";
		private TreeView treeView;
		private Button btnOK;
		#endregion
	}
}
