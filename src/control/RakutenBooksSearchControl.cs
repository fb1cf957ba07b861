/*
 * A form control that turns the search inputs into book search query objects and loads such
 * objects back into the inputs. The search-type combo index 0 to 7 picks one of eight query
 * classes. validate checks the trimmed inputs for the chosen type. getCondition builds a new query
 * from them, and setForm copies a query back into the boxes. setFormEnabled enables only the boxes
 * the chosen type uses and runs whenever the type combo changes. The genre chosen in the dialog is
 * held in selectGenreInfo and copied into every built query, and each combo maps to its enum by
 * item position in both directions.
 */
using System;
using System.Windows.Forms;

using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.dialog;

namespace EvroLin.SweetMagic.control
{
	/// <summary>
	/// Web書籍検索フォームコントロール。
	/// </summary>
	public partial class RakutenBooksSearchControl : UserControl
	{
		#region プロパティ

		/// <summary>検索条件を取得または設定します。</summary>
		public BooksSearchQueryBase targetCondition { get; set; }
		/// <summary>選択されたジャンル情報を取得または設定します。</summary>
		public RakutenGenreInfo selectGenreInfo { get; set; }

		#endregion

		#region コンストラクタ

		public RakutenBooksSearchControl()
		{
			// InitializeComponent leaves every combo at SelectedIndex -1 and setFormEnabled is not
			// called here, so all inputs start enabled until a search type is picked or setForm
			// runs.
			InitializeComponent();
		}

		#endregion

		#region 公開メソッド

		/// <summary>
		/// 入力データの検証を行う。
		/// </summary>
		/// <returns>true:入力データ正常、false:入力データ異常</returns>
		public bool validate()
		{
			// Inputs are trimmed, so whitespace-only entries count as empty. A search type must be
			// selected, and each needs at least one of its own fields or a selected genre; a genre
			// alone is enough. On failure it shows a message, moves focus and returns false.
			string isbnjan, title, artist, label, shopCode;
			// Each value is trimmed once here and reused by the per-type checks below, so text
			// made only of spaces counts as empty.
			isbnjan = txtItemCode.Text.Trim();			// ISBNJANコード
			title = txtTitle.Text.Trim();				// タイトル
			artist = txtArtist.Text.Trim();				// アーティスト名／著者名
			shopCode = txtShopCode.Text.Trim();			// ショップコード
			label = txtLabel.Text.Trim();				// 発売元／出版社名

			// 検索対象別に固有パラメータチェックを行う。
			switch (cmbSearchType.SelectedIndex)
			{
				case 0:		// 総合検索：名称はパラメータなし
					// Only the general search reads txtKeyword, so it is trimmed inside this case;
					// a keyword, an ISBN/JAN code or a chosen genre is enough to pass.
					string keyword = txtKeyword.Text.Trim();		// キーワード
					if (keyword.Length == 0 && isbnjan.Length == 0 && selectGenreInfo == null)
					{
						MessageDlgUtil.ShowErrorMessage(this, "キーワード、ISBN/JAN、ジャンルのいずれかを指定してください。");
						txtKeyword.Focus();
						return false;
					}
					break;
				// Example: book search with every text box blank but a genre chosen passes because
				// selectGenreInfo is non-null; with no genre as well, the message is shown and
				// focus goes to txtTitle.
				case 1: // 書籍検索
					if (title.Length == 0 && artist.Length == 0 && label.Length == 0 && isbnjan.Length == 0 && selectGenreInfo == null)
					{
						MessageDlgUtil.ShowErrorMessage(this, "書籍タイトル、著者名、出版社名、ISBNコード、ジャンルのいずれかを指定してください。");
						txtTitle.Focus();
						return false;
					}
					break;
				// CD and DVD share one check and one message, just as getCondition builds a
				// BooksDVDSearchQuery for both.
				case 2: // CD検索
				case 3: // DVD検索
					if (title.Length == 0 && artist.Length == 0 && label.Length == 0 && isbnjan.Length == 0 && selectGenreInfo == null)
					{
						MessageDlgUtil.ShowErrorMessage(this, "タイトル、アーティスト名、発売元名、JANコード、ジャンルのいずれかを指定してください。");
						txtTitle.Focus();
						return false;
					}
					break;
				case 4:	// 洋書検索
					if (title.Length == 0 && artist.Length == 0 && label.Length == 0 && isbnjan.Length == 0 && selectGenreInfo == null)
					{
						MessageDlgUtil.ShowErrorMessage(this, "書籍タイトル、著者名、出版社名、ISBNコード、ジャンルのいずれかを指定してください。");
						txtTitle.Focus();
						return false;
					}
					break;
				// Magazine search does not look at the artist box; title, publisher, JAN code or
				// genre is enough.
				case 5:		// 雑誌検索
					if (title.Length == 0 && label.Length == 0 && isbnjan.Length == 0 && selectGenreInfo == null)
					{
						MessageDlgUtil.ShowErrorMessage(this, "書籍タイトル、出版社名、JANコード、ジャンルのいずれかを指定してください。");
						txtTitle.Focus();
						return false;
					}
					break;
				// Game and software searches accept the maker code typed into txtShopCode in place
				// of an artist.
				case 6:		// ゲーム検索
					if (title.Length == 0 && shopCode.Length == 0 && label.Length == 0 && isbnjan.Length == 0 && selectGenreInfo == null)
					{
						MessageDlgUtil.ShowErrorMessage(this, "タイトル、メーカーコード、発売元名、JANコード、ジャンルのいずれかを指定してください。");
						txtTitle.Focus();
						return false;
					}
					break;
				case 7:		// ソフトウェア検索
					if (title.Length == 0 && shopCode.Length == 0 && label.Length == 0 && isbnjan.Length == 0 && selectGenreInfo == null)
					{
						MessageDlgUtil.ShowErrorMessage(this, "タイトル、メーカーコード、発売元名、JANコード、ジャンルのいずれかを指定してください。");
						txtTitle.Focus();
						return false;
					}
					break;
				default:	// 検索種別が未選択
					// Reached for -1 when no type is chosen; the count and page checks below are
					// then not run.
					MessageDlgUtil.ShowErrorMessage(this, "検索種別を選択してください。");
					cmbSearchType.Focus();
					return false;
			}

			// 取得件数のチェック
			if (numCount.Value < 1 || numCount.Value > RakutenBooksConstants.maxCount)
			{
				// The count must lie between 1 and RakutenBooksConstants.maxCount inclusive; the
				// first failing check returns, so later fields are not examined.
				MessageDlgUtil.ShowErrorMessage(this, "取得件数の値が不正です。");
				numCount.Focus();
				return false;
			}

			// 開始ページのチェック
			if (numMinPage.Value < 1 || numMinPage.Value > RakutenBooksConstants.maxPage)
			{
				// Each page bound is checked against RakutenBooksConstants.maxPage on its own
				// before the two are compared.
				MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
				numMinPage.Focus();
				return false;
			}

			// 最終ページのチェック
			if (numMaxPage.Value < 1 || numMaxPage.Value > RakutenBooksConstants.maxPage)
			{
				MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
				numMaxPage.Focus();
				return false;
			}

			// 最終ページが最小ページよりも大きいか
			if (numMaxPage.Value < numMinPage.Value)
			{
				// Equal pages pass: start 2 and end 2 fetch a single page, while start 3 and end 2
				// fail here and focus the start page.
				MessageDlgUtil.ShowErrorMessage(this, "取得ページは最大ページが最小ページよりも大きくなるように指定してください。");
				numMinPage.Focus();
				return false;
			}

			// True only after the type-specific check and all four range checks have passed.
			return true;
		}

		/// <summary>
		/// 書籍検索条件をフォームに設定する。
		/// </summary>
		/// <param name="cond">書籍検索条件</param>
		public void setForm(BooksSearchQueryBase cond)
		{
			// 共通項目以外をフォームに設定
			switch (cond.condType)
			{
				case BooksItemType.total:		// 総合検索
					// Assigning SelectedIndex raises SelectedIndexChanged, which runs
					// setFormEnabled when the index really changes; setForm calls setFormEnabled
					// again at the end so the enabled state is right even when the index was
					// already the same.
					cmbSearchType.SelectedIndex = 0;
					// The as-cast expects the runtime class of cond to match condType; each case
					// copies only its own fields, so text already in the other boxes is left as it
					// was.
					BooksSearchQuery normalCond = cond as BooksSearchQuery;
					txtKeyword.Text = normalCond.keyword;					//	キーワード
					chkOrFlag.Checked = normalCond.orFlag;					//	OR条件ﾌﾗｸﾞ
					txtItemCode.Text = normalCond.isbnjan;					//	ISBNJANｺｰﾄﾞ
					break;
				case BooksItemType.book:		//	書籍検索
					cmbSearchType.SelectedIndex = 1;
					BooksBookSearchQuery bookCond = cond as BooksBookSearchQuery;
					txtTitle.Text = bookCond.title;							//	名称
					txtArtist.Text = bookCond.author;						//	著者名
					txtItemCode.Text = bookCond.isbn;						//	ISBNｺｰﾄﾞ
					txtLabel.Text = bookCond.publisherName;					//	出版社名
					break;
				case BooksItemType.cd:		//	CD検索
				case BooksItemType.dvd:		//	DVD検索
					// CD and DVD share BooksDVDSearchQuery, so only the combo index depends on
					// condType here.
					if (cond.condType == BooksItemType.cd)
					{
						cmbSearchType.SelectedIndex = 2;
					}
					else
					{
						cmbSearchType.SelectedIndex = 3;
					}
					
					BooksDVDSearchQuery dvdCond = cond as BooksDVDSearchQuery;
					txtTitle.Text = dvdCond.title;							//	名称
					txtArtist.Text = dvdCond.artistName;					//	アーティスト名
					txtItemCode.Text = dvdCond.jan;							//	JANｺｰﾄﾞ
					txtLabel.Text = dvdCond.label;							//	発売元
					break;
				case BooksItemType.foreign:		//	洋書検索
					cmbSearchType.SelectedIndex = 4;
					BooksForeignBookSearchQuery foreignBookCond = cond as BooksForeignBookSearchQuery;
					txtTitle.Text = foreignBookCond.title;					//	名称
					txtItemCode.Text = foreignBookCond.isbn;					//	ISBNｺｰﾄﾞ
					txtLabel.Text = foreignBookCond.publisherName;			//	出版社名
					break;
				case BooksItemType.magazine:		//	雑誌検索
					cmbSearchType.SelectedIndex = 5;
					BooksMagazineSearchQuery magazineCond = cond as BooksMagazineSearchQuery;
					txtTitle.Text = magazineCond.title;						//	名称
					txtItemCode.Text = magazineCond.jan;					//	JANｺｰﾄﾞ
					txtLabel.Text = magazineCond.publisherName;				//	出版社名
					break;
				case BooksItemType.game:		//	ゲーム検索
					cmbSearchType.SelectedIndex = 6;
					BooksGameSearchQuery gameCond = cond as BooksGameSearchQuery;
					txtTitle.Text = gameCond.title;							//	名称
					txtItemCode.Text = gameCond.jan;						//	JANｺｰﾄﾞ
					txtShopCode.Text = gameCond.makerCode;					//	メーカーコード
					txtLabel.Text = gameCond.label;							//	発売元
					break;
				case BooksItemType.software:	//	ソフトウェア検索
					cmbSearchType.SelectedIndex = 7;
					BooksSoftwareSearchQuery swCond = cond as BooksSoftwareSearchQuery;
					txtTitle.Text = swCond.title;							//	名称
					txtItemCode.Text = swCond.jan;							//	JANｺｰﾄﾞ
					txtShopCode.Text = swCond.makerCode;					//	メーカーコード
					txtLabel.Text = swCond.label;							//	発売元 
					break;

			}
 
			// The genre is taken from cond even when it is null, but txtGenreId is rewritten only
			// when a genre exists, so otherwise it keeps its current text.
			selectGenreInfo = cond.genreInfo;					//	ジャンル情報
			if (selectGenreInfo != null)
			{
				txtGenreId.Text = selectGenreInfo.genreName;	//	ジャンル名
			}

			// 共通項目をフォームに設定
			setAvailabilityForm(cond.availability);						//	在庫状況
			setSortForm(cond.sort);										//	ソート条件
			setCarrierForm(cond.carrier);								//	キャリア
			chkOutOfStockFlag.Checked = cond.outOfStockFlag;			//	品切れ生成商品表示ﾌﾗｸﾞ
			chkLimitedFlag.Checked = cond.limitedFlag;					//	限定商品表示ﾌﾗｸﾞ
			// NumericUpDown throws ArgumentOutOfRangeException outside its Minimum and Maximum, so
			// count must be 1 to 30 and each page at least 1 and no more than the default maximum
			// of 100.
			numCount.Value = cond.count;								//	1リクエストあたり取得件数
			numMinPage.Value = cond.minPage;							//	取得開始ページ
			numMaxPage.Value = cond.maxPage;							//	取得最終ページ

			// フォームアイテムの有効・無効を制御
			setFormEnabled();
		}

		/// <summary>
		/// 在庫状況コンボボックスの設定
		/// </summary>
		/// <param name="availability">在庫状況</param>
		private void setAvailabilityForm(BooksAvailability availability)
		{
			// The index order mirrors the cmbAvailability items in the designer and the reverse
			// mapping in setShareFormInfo. BooksAvailability.none clears the selection with -1. A value
			// not listed leaves the current selection unchanged.
			switch (availability)
			{
				case BooksAvailability.none:		// 未指定
					cmbAvailability.SelectedIndex = -1;
					break;
				case BooksAvailability.all:			// すべての商品
					cmbAvailability.SelectedIndex = 0;
					break;
				case BooksAvailability.inStock:			// 在庫あり
					cmbAvailability.SelectedIndex = 1;
					break;
				case BooksAvailability.around3_7days:   // 通常3～7日程度で発送
					cmbAvailability.SelectedIndex = 2;
					break;
				case BooksAvailability.around3_9days:   // 通常3～9日程度で発送
					cmbAvailability.SelectedIndex = 3;
					break;
				case BooksAvailability.makerOrder:      // メーカー取り寄せ
					cmbAvailability.SelectedIndex = 4;
					break;
				case BooksAvailability.reservation:               // 予約受付中
					cmbAvailability.SelectedIndex = 5;
					break;
				case BooksAvailability.confirm:					// メーカーに在庫確認
					cmbAvailability.SelectedIndex = 6;
					break;
			}
		}

		/// <summary>
		/// ソートコンボボックスの設定
		/// </summary>
		/// <param name="sortType">ソート種別</param>
		private void setSortForm(BooksSortType sortType)
		{
			// Mirrors the cmbSortType item order and the reverse mapping in setShareFormInfo; none
			// clears the selection with -1, and a value not listed leaves the combo unchanged.
			switch (sortType)
			{
				case BooksSortType.none:		// 未指定
					cmbSortType.SelectedIndex = -1;
					break;
				case BooksSortType.standard:			// 標準
					cmbSortType.SelectedIndex = 0;
					break;
				case BooksSortType.sales:				// 売れている
					cmbSortType.SelectedIndex = 1;
					break;
				case BooksSortType.releaseDate:	// 発売日（古い）
					cmbSortType.SelectedIndex = 2;
					break;
				case BooksSortType.releaseDateDesc:	// 発売日（新しい）
					cmbSortType.SelectedIndex = 3;
					break;
				case BooksSortType.itemPrice:		// 価格が安い
					cmbSortType.SelectedIndex = 4;
					break;
				case BooksSortType.itemPriceDesc:		// 価格が高い
					cmbSortType.SelectedIndex = 5;
					break;
				case BooksSortType.reviewCount:				// レビューの件数が多い
					cmbSortType.SelectedIndex = 6;
					break;
				case BooksSortType.reviewAverage:			// レビューの評価(平均)が高い
					cmbSortType.SelectedIndex = 7;
					break;
			}
		}

		/// <summary>
		/// キャリアコンボボックスの設定
		/// </summary>
		/// <param name="carrier">キャリア種別</param>
		private void setCarrierForm(BooksCarrierType carrier)
		{
			// Same scheme for the two carrier items: none maps to -1, pc to 0 and mobile to 1.
			switch (carrier)
			{
				case BooksCarrierType.none:          // 未指定
					cmbCarrier.SelectedIndex = -1;
					break;
				case BooksCarrierType.pc:                   // PC用
					cmbCarrier.SelectedIndex = 0;
					break;
				case BooksCarrierType.mobile:				  // モバイル用
					cmbCarrier.SelectedIndex = 1;
					break;
			}
		}


		/// <summary>
		/// フォームに設定されている検索条件を取得する。
		/// </summary>
		/// <returns>書籍検索条件</returns>
		public BooksSearchQueryBase getCondition()
		{
			// Stays null if the switch below matches no case and is dereferenced right after it,
			// so a search type must be selected before this is called, which validate checks.
			BooksSearchQueryBase retCond = null;

			string isbnjan, title, artist, shopCode, label;
			isbnjan = txtItemCode.Text.Trim();			// ISBNJANコード
			title = txtTitle.Text.Trim();				// タイトル
			artist = txtArtist.Text.Trim();				// アーティスト名／著者名
			shopCode = txtShopCode.Text.Trim();			// ショップコード
			label = txtLabel.Text.Trim();				// 発売元／出版社名

			// Each case creates the query class for the type, fills the shared items through
			// setShareFormInfo, then copies a trimmed text only when it is non-empty, so a blank
			// box leaves the new object's own default in place.
			switch (cmbSearchType.SelectedIndex)
			{
				case 0:		// 総合検索
					BooksSearchQuery normalCond = new BooksSearchQuery();
					// Only the general search carries a keyword and OR flag, set through
					// setKeyword.
					setKeyword(normalCond);

					// 共通項目を設定
					setShareFormInfo(normalCond);

					// 固有項目を設定
					if (isbnjan.Length > 0)
					{
						// The general query keeps ISBN and JAN in one isbnjan property, while the
						// typed queries below store the same box as isbn or jan.
						normalCond.isbnjan = isbnjan;
					}

					retCond = normalCond;
					break;
				case 1: // 書籍検索
					BooksBookSearchQuery bookCond = new BooksBookSearchQuery();

					// 共通項目を設定
					setShareFormInfo(bookCond);

					// 固有項目を設定
					if (title.Length > 0)
					{
						bookCond.title = title;
					}
					if (artist.Length > 0)
					{
						bookCond.author = artist;
					}
					if (isbnjan.Length > 0)
					{
						bookCond.isbn = isbnjan;
					}
					if (label.Length > 0)
					{
						bookCond.publisherName = label;
					}

					retCond = bookCond;
					break;
				case 2: // CD検索
				case 3: // DVD検索
					BooksDVDSearchQuery dvdCond = new BooksDVDSearchQuery();

					// 検索種別に従って種別指定 
					if (cmbSearchType.SelectedIndex == 2)
					{
						// One class serves both CD and DVD, so condType is set from the index;
						// example: index 3 gives a BooksDVDSearchQuery with condType dvd.
						dvdCond.condType = BooksItemType.cd;
					}
					else
					{
						dvdCond.condType = BooksItemType.dvd;
					}

					// 共通項目を設定
					setShareFormInfo(dvdCond);

					// 固有項目を設定
					if (title.Length > 0)
					{
						dvdCond.title = title;
					}
					if (artist.Length > 0)
					{
						dvdCond.artistName = artist;
					}
					if (isbnjan.Length > 0)
					{
						dvdCond.jan = isbnjan;
					}
					if (label.Length > 0)
					{
						dvdCond.label = label;
					}

					retCond = dvdCond;
					break;
				case 4:	// 洋書検索
					BooksForeignBookSearchQuery foreignBookCond = new BooksForeignBookSearchQuery();

					// 共通項目を設定
					setShareFormInfo(foreignBookCond);

					// 固有項目を設定
					if (title.Length > 0)
					{
						foreignBookCond.title = title;
					}
					if (isbnjan.Length > 0)
					{
						foreignBookCond.isbn = isbnjan;
					}
					if (label.Length > 0)
					{
						foreignBookCond.publisherName = label;
					}

					retCond = foreignBookCond;
					break;
				case 5:		// 雑誌検索
					BooksMagazineSearchQuery magazineCond = new BooksMagazineSearchQuery();

					// 共通項目を設定
					setShareFormInfo(magazineCond);

					// 固有項目を設定
					if (title.Length > 0)
					{
						magazineCond.title = title;
					}
					if (isbnjan.Length > 0)
					{
						magazineCond.jan = isbnjan;
					}

					if (label.Length > 0)
					{
						magazineCond.publisherName = label;
					}

					retCond = magazineCond;
					break;
				case 6:		// ゲーム検索
					BooksGameSearchQuery gameCond = new BooksGameSearchQuery();

					// 共通項目を設定
					setShareFormInfo(gameCond);

					// 固有項目を設定
					if (title.Length > 0)
					{
						gameCond.title = title;
					}
					if (isbnjan.Length > 0)
					{
						gameCond.jan = isbnjan;
					}
					if (shopCode.Length > 0)
					{
						// Only game and software copy txtShopCode, as makerCode; no other case
						// here reads that box.
						gameCond.makerCode = shopCode;
					}
					if (label.Length > 0)
					{
						gameCond.label = label;
					}

					retCond = gameCond;
					break;
				case 7:		// ソフトウェア検索
					BooksSoftwareSearchQuery swCond = new BooksSoftwareSearchQuery();

					// 共通項目を設定
					setShareFormInfo(swCond);

					// 固有項目を設定
					if (title.Length > 0)
					{
						swCond.title = title;
					}
					if (isbnjan.Length > 0)
					{
						swCond.jan = isbnjan;
					}
					if (shopCode.Length > 0)
					{
						swCond.makerCode = shopCode;
					}
					if (label.Length > 0)
					{
						swCond.label = label;
					}

					retCond = swCond;
					break;
			}

			// Set after the switch so every branch carries the same genre object as
			// selectGenreInfo, plus count and page range.
			retCond.genreInfo = selectGenreInfo;
			// These controls are bounded to 1..30 and 1..100, well within int, so the conversion
			// cannot overflow.
			retCond.count = (int)numCount.Value;			// 1リクエストあたり取得件数
			retCond.minPage = (int)numMinPage.Value;		// 取得開始ページ
			retCond.maxPage = (int)numMaxPage.Value;		// 取得最終ページ

			return retCond;
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// 検索条件下の入力フォームから書籍検索種別を取得する。
		/// </summary>
		/// <returns>書籍検索種別</returns>
		private BooksItemType getBooksItemType()
		{
			// 書籍検索種別を取得する。
			BooksItemType condType = BooksItemType.book;

			// 検索対象の種別が選択されているかチェック
			switch (cmbSearchType.SelectedIndex)
			{
				// Any index not listed, including -1, leaves the default BooksItemType.book.
				// btnGenreId_Click rejects -1 before calling this.
				case 0:		// 総合検索
					condType = BooksItemType.total;
					break;
				case 1:		// 書籍検索
					condType = BooksItemType.book;
					break;
				case 2:		// CD検索
					condType = BooksItemType.cd;
					break;
				case 3:		// DVD検索
					condType = BooksItemType.dvd;
					break;
				case 4:		// 洋書検索
					condType = BooksItemType.foreign;
					break;
				case 5:		// 雑誌検索
					condType = BooksItemType.magazine;
					break;
				case 6:		// ゲーム検索
					condType = BooksItemType.game;
					break;
				case 7:		// ソフトウェア検索
					condType = BooksItemType.software;
					break;
			}

			return condType;
		}

		/// <summary>
		/// 検索条件の入力フォームを有効状態に設定する。
		/// </summary>
		private void setFormEnabled()
		{
			// ジャンル検索と取得件数関連はすべて検索対象で有効。
			txtGenreId.Enabled = true;
			// The common inputs are enabled first so each typed case below only has to handle the
			// type-specific boxes; cmbAvailability and the three numeric boxes are never changed
			// here.
			btnGenreId.Enabled = true;
			cmbSortType.Enabled = true;
			cmbCarrier.Enabled = true;
			chkOutOfStockFlag.Enabled = true;
			chkLimitedFlag.Enabled = true;

			// 検索対処別にフォームアイテムの制御を行う。
			switch (cmbSearchType.SelectedIndex)
			{
				case -1:		// 未選択時
					// With no type chosen, every input is disabled, the common ones included,
					// leaving only availability, count and pages usable.
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = false;
					txtArtist.Enabled = false;
					txtArtist.Enabled = false;
					txtItemCode.Enabled = false;
					txtShopCode.Enabled = false;
					txtLabel.Enabled = false;
					txtGenreId.Enabled = false;
					btnGenreId.Enabled = false;
					cmbSortType.Enabled = false;
					cmbCarrier.Enabled = false;
					chkOutOfStockFlag.Enabled = false;
					chkLimitedFlag.Enabled = false;
					break;
				case 0:		// 総合検索
					// General search is the only type that enables the keyword box and the OR
					// flag.
					txtKeyword.Enabled = true;
					chkOrFlag.Enabled = true;
					txtTitle.Enabled = false;
					txtArtist.Enabled = false;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = false;
					txtLabel.Enabled = false;
					break;
				case 1:		// 書籍検索
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = true;
					txtArtist.Enabled = true;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = false;
					txtLabel.Enabled = false;
					txtLabel.Enabled = true;
					break;
				case 2:		// CD検索
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = true;
					txtArtist.Enabled = true;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = false;
					txtLabel.Enabled = true;
					break;
				case 3:		// DVD検索
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = true;
					txtArtist.Enabled = true;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = false;
					txtLabel.Enabled = true;
					break;
				case 4:		// 洋書検索
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = true;
					txtArtist.Enabled = false;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = false;
					txtLabel.Enabled = true;
					break;
				case 5:		// 雑誌検索
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = true;
					txtArtist.Enabled = false;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = false;
					txtLabel.Enabled = true;
					break;
				case 6:		// ゲーム検索	
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = true;
					txtArtist.Enabled = false;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = true;
					txtLabel.Enabled = true;
					break;
				case 7:		// ソフトウェア検索	
					txtKeyword.Enabled = false;
					chkOrFlag.Enabled = false;
					txtTitle.Enabled = true;
					txtArtist.Enabled = false;
					txtItemCode.Enabled = true;
					txtShopCode.Enabled = true;
					txtLabel.Enabled = true;
					break;
			}
		}

		#endregion

		#region イベントハンドラ

		/// <summary>
		/// Fires both for user changes and for SelectedIndex assignments in setForm, so the enabled
		/// state follows the type on both paths.
		/// </summary>
		private void cmbSearchType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// 検索対処別にフォームアイテムの制御を行う。
			setFormEnabled();
		}

		/// <summary>
		/// ジャンル検索ボタン押下のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnGenreId_Click(object sender, EventArgs e)
		{
			// 検索対象の種別が選択されているかチェック
			if (cmbSearchType.SelectedIndex == -1)
			{
				// Rejecting -1 here means getBooksItemType never falls back to its default for
				// this call.
				MessageDlgUtil.ShowErrorMessage(this, "検索種別を選択してください。");
				return;
			}

			// 書籍検索種別を設定する。
			BooksItemType condType = getBooksItemType();

			// ダイアログ生成
			GenreInfoDlg genreSearchDlg = new GenreInfoDlg(selectGenreInfo, condType);
			// The dialog starts from the current genre and the chosen type; on any result other
			// than OK the previous genre and its shown name are kept.
			if (genreSearchDlg.ShowDialog(this) == DialogResult.OK)
			{
				// The genre stored here is what validate accepts as a genre and what getCondition
				// copies into the query.
				selectGenreInfo = genreSearchDlg.selectGenreInfo;
				txtGenreId.Text = selectGenreInfo.genreName;
			}
		}

		#endregion


		#region プライベートメソッド

		/// <summary>
		/// キーワードを検索条件に設定する。
		/// </summary>
		/// <param name="condition">書籍検索条件</param>
		private void setKeyword(BooksSearchQuery condition)
		{
			// A blank keyword is left unset on the query, while orFlag is copied whether or not a
			// keyword was entered.
			string keyword = txtKeyword.Text.Trim();			// キーワード
			if (keyword.Length > 0)
			{
				condition.keyword = keyword;					//	キーワード
			}
			condition.orFlag = chkOrFlag.Checked;				//	OR条件ﾌﾗｸﾞ
		}

		/// <summary>
		/// 共通入力情報を設定する。
		/// </summary>
		/// <param name="cond">書籍検索情報</param>
		private void setShareFormInfo(BooksSearchQueryBase cond)
		{
			// ジャンル情報の設定
			cond.genreInfo = selectGenreInfo;							// ジャンル情報

			// 在庫状況の取得
			int selIdxAvailability = cmbAvailability.SelectedIndex;
			// Maps combo index to enum, and -1 (nothing chosen) maps to BooksAvailability.none. The
			// order must match the designer items and the mappings in setAvailabilityForm,
			// setSortForm and setCarrierForm. An index not listed leaves the query's own value.
			switch (selIdxAvailability)
			{
				case -1:
					cond.availability = BooksAvailability.none;
					break;
				case 0:
					cond.availability = BooksAvailability.all;		// すべての商品
					break;
				case 1:
					cond.availability = BooksAvailability.inStock;		// 在庫あり
					break;
				case 2:
					cond.availability = BooksAvailability.around3_7days; // 通常3～7日程度で発送
					break;
				case 3:
					cond.availability = BooksAvailability.around3_9days; // 通常3～9日程度で発送
					break;
				case 4:
					cond.availability = BooksAvailability.makerOrder; // メーカー取り寄せ
					break;
				case 5:
					cond.availability = BooksAvailability.reservation;			// 予約受付中
					break;
				case 6:
					cond.availability = BooksAvailability.confirm;			// メーカーに在庫確認
					break;
			}

			// ソート条件を取得 
			int selIdxSortType = cmbSortType.SelectedIndex;
			// Index order matches the cmbSortType items and setSortForm; -1 becomes none.
			switch (selIdxSortType)
			{
				case -1:
					cond.sort = BooksSortType.none;
					break;
				case 0:
					cond.sort = BooksSortType.standard;			// 標準
					break;
				case 1:
					cond.sort = BooksSortType.sales;				// 売れている
					break;
				case 2:
					cond.sort = BooksSortType.releaseDate;	// 発売日（古い）
					break;
				case 3:
					cond.sort = BooksSortType.releaseDateDesc;	// 発売日（新しい）
					break;
				case 4:
					cond.sort = BooksSortType.itemPrice;		// 価格が安い
					break;
				case 5:
					cond.sort = BooksSortType.itemPriceDesc;		// 価格が高い
					break;
				case 6:
					cond.sort = BooksSortType.reviewCount;				// レビューの件数が多い
					break;
				case 7:
					cond.sort = BooksSortType.reviewAverage;				// レビューの評価(平均)が高い
					break;
			}

			// キャリア条件を取得 
			int selIdxCarrier = cmbCarrier.SelectedIndex;
			// The reverse of setCarrierForm: -1 becomes none, 0 pc and 1 mobile.
			switch (selIdxCarrier)
			{
				case -1:
					cond.carrier = BooksCarrierType.none;
					break;
				case 0:
					cond.carrier = BooksCarrierType.pc;
					break;
				case 1:
					cond.carrier = BooksCarrierType.mobile;
					break;
			}
			// Check boxes have no unset state, so both flags are written on every call.
			cond.outOfStockFlag = chkOutOfStockFlag.Checked;			// 品切れ生成商品表示ﾌﾗｸﾞ
			cond.limitedFlag = chkLimitedFlag.Checked;					// 限定商品表示ﾌﾗｸﾞ
		}

		#endregion

	}
}
