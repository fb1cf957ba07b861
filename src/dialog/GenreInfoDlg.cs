using System;
using System.Collections.Generic;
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
	public class GenreInfoDlg : BrowseTreeDlg {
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
		private GenreInfoDlg(RakutenGenreInfo selectGenreInfo, BooksItemType? condType)
			: base("ジャンル選択", "ジャンルを選択してください。") {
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
		protected override void browse(TreeNode node) {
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
		protected override void select(object tag) {
			this.selectGenreInfo = (RakutenGenreInfo)tag;
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// null for Ichiba; for Books the item type whose API does the genre search.
		/// </summary>
		private BooksItemType? condType;
		#endregion
	}
}
