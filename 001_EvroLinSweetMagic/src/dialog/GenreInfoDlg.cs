using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.dialog {
	/// <summary>
	/// 【クラス名】GenreInfoDlg<br/>
	/// 【処　理　概　説】楽天ジャンル選択画面（楽天市場・楽天ブックス）<br/>
	/// The tree starts at SweetMagicControl.rakutenGenreInfo (Ichiba) or booksGenreInfo (Books).
	/// A genre not yet browsed gets its children from the genre search when it is expanded or
	/// selected, and they are stored with SQLiteRakutenLogic.
	/// </summary>
	public class GenreInfoDlg : Form {
		#region プロパティ定義
		/// <summary>
		/// 選択されたジャンル（OK時は必ず設定される）
		/// </summary>
		public RakutenGenreInfo selectGenreInfo { get; set; }
		#endregion

		#region コンストラクタ
		/// <summary>
		/// 楽天市場のジャンル
		/// </summary>
		public GenreInfoDlg(RakutenGenreInfo selectGenreInfo)
			: this(selectGenreInfo, null) {
		}
		/// <summary>
		/// 楽天ブックスのジャンル（condTypeは検索に使うAPI）
		/// </summary>
		public GenreInfoDlg(RakutenGenreInfo selectGenreInfo, BooksItemType condType)
			: this(selectGenreInfo, (BooksItemType?)condType) {
		}
		private GenreInfoDlg(RakutenGenreInfo selectGenreInfo, BooksItemType? condType) {
			InitializeComponent();
			this.selectGenreInfo = selectGenreInfo;
			this.condType = condType;
			SweetMagicControl sweetMagic = SweetMagicControl.getInstance();
			this.addNode(this.treeView.Nodes, condType == null ? sweetMagic.rakutenGenreInfo : sweetMagic.booksGenreInfo);
			if (selectGenreInfo != null) {
				TreeNode[] found = this.treeView.Nodes.Find(selectGenreInfo.genreId, true);
				if (found.Length > 0) {
					this.treeView.SelectedNode = found[0];
				}
			}
		}
		#endregion

		#region ジャンル取得
		/// <summary>
		/// Adds the genre and its known subtree. The genre id is the tree node's key, so a genre
		/// can be found with Nodes.Find; a genre not yet browsed and without children gets a dummy
		/// child so that it shows an expand box.
		/// </summary>
		private void addNode(TreeNodeCollection nodes, RakutenGenreInfo genre) {
			TreeNode node = nodes.Add(genre.genreId, genre.genreName);
			node.Tag = genre;
			foreach (RakutenGenreInfo child in genre.children) {
				this.addNode(node.Nodes, child);
			}
			if (!genre.isBrowsing && genre.children.Count == 0) {
				node.Nodes.Add(DUMMY, "");
			}
		}
		/// <summary>
		/// Fetches the children of a genre not yet browsed, stores them as new rows (add; the
		/// insert does not skip existing ids) with the genre's browse flag (upd), and only then
		/// attaches them in memory and in the tree. The root has no row, so its flag is not kept
		/// and its stored children come back unbrowsed; children it already holds are therefore
		/// not added again. On an error the genre stays unbrowsed.
		/// </summary>
		private void browse(TreeNode node) {
			RakutenGenreInfo genre = (RakutenGenreInfo)node.Tag;
			if (genre.isBrowsing) {
				return;
			}
			try {
				RakutenApiAuthInfo auth = SweetMagicControl.getInstance().optionInfo.rakuten.createAuthInfo();
				RakutenGenreInfo result = this.condType == null
					? new RakutenShopApi(auth).genreSearch(genre)
					: RakutenBooksApi.getApi(this.condType.Value, auth).genreSearch(genre.genreId);
				if (result.isError) {
					throw new SweetMagicException(result.errorInfo.description);
				}
				List<RakutenGenreInfo> addList = result.children.FindAll(child => !genre.children.Exists(c => c.genreId == child.genreId));
				foreach (RakutenGenreInfo child in addList) {
					// PARENT_GENRE_ID is written from parentGenreInfo.
					child.parentGenreInfo = genre;
					child.parentGenreId = genre.genreId;
				}
				genre.isBrowsing = true;
				new SQLiteRakutenLogic(this.condType == null ? SweetMagicQueryType.rakuten : SweetMagicQueryType.rakuten_books)
					.update(addList, new List<RakutenGenreInfo> { genre }, null);
				genre.modifyDate = DateTime.Now;
				genre.children.AddRange(addList);
				node.Nodes.RemoveByKey(DUMMY);
				foreach (RakutenGenreInfo child in addList) {
					this.addNode(node.Nodes, child);
				}
			} catch (Exception ex) {
				genre.isBrowsing = false;
				MessageDlgUtil.ShowErrorMessage(this, "ジャンルの取得に失敗しました。（原因：" + ex.Message + "）");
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
				MessageDlgUtil.ShowErrorMessage(this, "ジャンルを選択してください。");
				this.DialogResult = DialogResult.None;
				return;
			}
			this.selectGenreInfo = (RakutenGenreInfo)this.treeView.SelectedNode.Tag;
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
			this.Text = "ジャンル選択";
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// Key of the placeholder child under a genre not yet browsed.
		/// </summary>
		private const string DUMMY = "dummy";
		/// <summary>
		/// null for Ichiba; for Books the item type whose API does the genre search.
		/// </summary>
		private BooksItemType? condType;
		private TreeView treeView;
		private Button btnOK;
		#endregion
	}
}
