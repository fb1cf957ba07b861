using System;
using System.Collections.Generic;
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
	public class BrowserNodeDlg : BrowseTreeDlg {
		#region プロパティ定義
		/// <summary>
		/// 選択されたブラウズノード（OK時は必ず設定される）
		/// </summary>
		public BrowserNodeInfo selectBrowserNode { get; set; }
		#endregion

		#region コンストラクタ
		public BrowserNodeDlg(BrowserNodeInfo selectBrowserNode)
			: base("ブラウズノード選択", "ブラウズノードを選択してください。") {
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
		protected override void browse(TreeNode node) {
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
		protected override void select(object tag) {
			this.selectBrowserNode = (BrowserNodeInfo)tag;
		}
		#endregion
	}
}
