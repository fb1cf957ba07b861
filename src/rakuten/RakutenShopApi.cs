/*
 * Builds HTTP GET requests for genre, item and ranking searches, fetches each reply through the
 * inherited httpService, splits the JSON with responseJson and hands the result to convertService
 * to build result objects. The multi-page overloads loop from minPage to maxPage and call the
 * single-page overloads, merging each page's items into the first page's result and pausing one
 * second between requests. saveQuery writes a RakutenSearchQuery to XML. The query can be read
 * back from XML by loadQuery(reader, …) or from a pre-split dictionary by loadQuery(query, data).
 * Paired converters turn the sort, carrier, age and sex enums into the stored strings or numbers
 * and back again. Both loaders need query.searchType set beforehand, reject elements that belong
 * to the other search type, and finish by calling validate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Threading;

using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.rakuten.data;

//------------------------------------------------------------------------
namespace EvroLin.SweetMagic.rakuten {
	/// <summary>
	/// 楽天市場の検索処理を実装するクラスです。
	/// </summary>
	public class RakutenShopApi : RakutenApiBase {

        //--------------------------------------------------------------------
		/// <summary>
		/// データ変換サービス
		/// </summary>
		public ConvertService convertService;

		//--------------------------------------------------------------------
		/// <summary>
		/// コンストラクター
		/// </summary>
		/// <param name="authInfo">認証キー情報</param>
        public RakutenShopApi( RakutenApiAuthInfo authInfo) : base( authInfo) {
			// Each instance gets its own converter. All three search methods pass their parsed
			// responses to it, so replacing this public field changes how every genre, item and
			// ranking result is built.
			convertService = new ConvertService();
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// ジャンル検索を行います。
		/// 楽天が提供しているジャンル検索APIを呼び出して、ジャンル情報を取得します。
		/// </summary>
		/// <param name="genreInfo">ジャンル情報(ジャンルIDは必須)</param>
		/// <returns>ジャンル情報</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public RakutenGenreInfo genreSearch( RakutenGenreInfo genreInfo) {
			// The genre id is appended as is, without URL encoding, and genrePath is fixed at 0.
			// The endpoint is chosen by the order parameter, and the item and ranking searches use
			// the same base address.
			StringBuilder buffer = new StringBuilder();
            buffer.Append("http://search.example/sweetmagic/search.php");
            buffer.Append("?order=").Append("IchibaGenreSearch");
            buffer.Append("&genreId=").Append(genreInfo.genreId);
			buffer.Append("&genrePath=0");

			string url = buffer.ToString();

			// GETメソッドのAPIを実行し、APIサーバからの回答を取得する
			string stResponse = httpService.httpGet( url);
			// A null or whitespace-only body is treated as a failed call and raised as
			// SweetMagicException before any JSON parsing is tried. A non-empty body goes on to
			// responseJson even if the server reported an error inside it.
			if ( stResponse == null || stResponse.Trim().Length == 0) {
				throw new SweetMagicException("ジャンル検索に失敗しました。");
			}

			// 取得したJSONデータを項目毎に分解する
			Dictionary<string, object> data = responseJson( stResponse);

			// ジャンル情報検索結果を取得して変換する
			return convertService.convertGenreInfo( data);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 商品検索を行います。
		/// 検索対象ページが複数ある場合は、1ページずつ検索します。
		/// </summary>
		/// <param name="condition">商品検索条件</param>
		/// <returns>商品検索結果</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public RakutenSearchResult itemSearch( RakutenSearchQuery condition) {

			// 複数ページの場合は、ページ毎に検索する
			RakutenSearchResult resultSet = null;
			// minPage and maxPage are both inclusive. For example, minPage 2 and maxPage 4 request
			// pages 2, 3 and 4 in that order. If minPage is greater than maxPage the loop body
			// never runs and null is returned.
			for ( int page = condition.minPage; page <= condition.maxPage; page++) {

				// Lets pending Windows Forms messages be processed before each page, because this
				// loop otherwise blocks the calling thread with network calls and one-second
				// sleeps.
				Application.DoEvents();

				RakutenSearchResult wkResultSet = itemSearch( condition, page);
				// The first page's result object becomes the accumulator, so any of its fields
				// that later pages do not overwrite keep the values from the first page.
				if ( resultSet == null) {
					resultSet = wkResultSet;
				}
				else if ( wkResultSet.isError == true) {
					// A failing later page does not discard the items already gathered. Instead it
					// marks the whole merged result as an error and carries over that page's
					// errorInfo.
					resultSet.isError = wkResultSet.isError;
					resultSet.errorInfo = wkResultSet.errorInfo;
				}
				else if ( wkResultSet.items.Count > 0) {
					// Items are appended in page order. endPage and last are then taken from the
					// newest page, so after a run over pages 2 to 4 they describe page 4.
					foreach( RakutenItemInfo rakutenItemInfo in wkResultSet.items) {
						resultSet.items.Add( rakutenItemInfo);
					}
					resultSet.endPage = wkResultSet.endPage;
					resultSet.last = wkResultSet.last;
				}

				// エラーがあった場合か、商品がなくなったら終了
				if ( wkResultSet.isError == true || wkResultSet.items.Count == 0) {
					// The loop stops at the first error or the first empty page, including on the
					// very first page. Otherwise the thread sleeps 1000 ms before the next
					// request, and that sleep also happens after the final page in the range.
					break;
				}

				// 1秒停止してから次を検索する
				Thread.Sleep( 1000);
			}

			// The return value is null only when the page range is empty. Otherwise it is the
			// first page's object, possibly extended with later pages.
			return resultSet;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 商品検索を行います。
		/// 楽天が提供している検索条件を指定した商品検索APIを呼び出して、商品情報を取得します。
		/// </summary>
		/// <param name="condition">商品検索条件</param>
		/// <param name="page">ページ番号</param>
		/// <returns>商品検索結果</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public RakutenSearchResult itemSearch( RakutenSearchQuery condition, int page) {

			// Only the keyword and the sort value are URL-encoded. The genre id, item code and
			// shop code are appended exactly as stored, so they must already be valid in a query
			// string.
			StringBuilder buffer = new StringBuilder();
            buffer.Append("http://search.example/sweetmagic/search.php");
			buffer.Append("?order=").Append("IchibaItemSearch");
			// The keyword is encoded as UTF-8 so that non-ASCII search words survive the GET
			// request. It is always sent, even when the query searches only by shop code, item
			// code or genre.
			buffer.Append("&keyword=").Append( System.Web.HttpUtility.UrlEncode( condition.keyword, System.Text.Encoding.UTF8));

			// ジャンル情報を指定する
			if ( condition.genreInfo != null) {
				buffer.Append("&genreId=").Append( condition.genreInfo.genreId);
			}
			// 商品コードを指定する
			if ( condition.itemCode != null) {
				buffer.Append("&itemCode=").Append( condition.itemCode);
			}
			// ショップコードを指定する
			if ( condition.shopCode != null) {
				buffer.Append("&shopCode=").Append( condition.shopCode);
			}

			// hits comes from count, which both loaders restrict to 1 through 30. page is the loop
			// index supplied by the multi-page overload.
			buffer.Append("&hits=").Append( condition.count);
			buffer.Append("&page=").Append( page);

			// 下限金額を指定する
			if ( condition.minPrice != -1) {
				// Both price bounds use -1 to mean "not set", so a minimum of 0 is still sent
				// while -1 leaves the parameter out. The loaders reject any negative value they
				// read, so -1 can only come from the query's own state.
				buffer.Append("&minPrice=").Append( condition.minPrice);
			}
			// 上限金額を指定する
			if ( condition.maxPrice != -1) {
				buffer.Append("&maxPrice=").Append( condition.maxPrice);
			}
			// 在庫あり商品のみを取得するかどうか
			if ( condition.availability) {
				buffer.Append("&availability=1");
			}
			// キャリアを指定する
			switch ( condition.carrier) {
			// carrier values 0, 1 and 2 stand for pc, mobile and smartphone. Any other enum value,
			// such as none, adds no carrier parameter.
			case RakutenCarrierType.pc:
				buffer.Append("&carrier=0");
				break;
			case RakutenCarrierType.mobile:
				buffer.Append("&carrier=1");
				break;
			case RakutenCarrierType.smartphone:
				buffer.Append("&carrier=2");
				break;
			}
			// 並び替えを指定する
			if ( condition.sort != RakutenSortType.none) {
				// The sort string is encoded so that the leading '+' of ascending keys such as
				// "+itemPrice" is sent as %2B. Left raw, it would be decoded as a space. The
				// descending keys start with '-', which needs no change.
				buffer.Append("&sort=").Append( System.Web.HttpUtility.UrlEncode( getSortType( condition.sort), System.Text.Encoding.UTF8));
			}
			// OR検索かどうか
			if ( condition.orFlag) {
				buffer.Append("&orFlag=1");
			}

			// The orFlag and availability flags are added only when true. A false value simply
			// leaves the parameter out.
			string url = buffer.ToString();

			// GETメソッドのAPIを実行し、APIサーバからの回答を取得する
			string stResponse = httpService.httpGet( url);
			if ( stResponse == null || stResponse.Trim().Length == 0) {
				throw new SweetMagicException("商品検索に失敗しました。");
			}

			// 取得したJSONデータを項目毎に分解する
			Dictionary<string, object> data = responseJson( stResponse);

			// 商品検索結果を取得して変換する
			return convertService.convertSearchResult( data);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 商品ランキング検索を行います。
		/// 検索対象ページが複数ある場合は、1ページずつ検索します。
		/// </summary>
		/// <param name="condition">商品検索条件</param>
		/// <returns>商品ランキング検索結果</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public RakutenRankingResult rankSearch( RakutenSearchQuery condition) {

			// 複数ページの場合は、ページ毎に検索する
			RakutenRankingResult resultSet = null;
			// This loop has the same inclusive page range, merging, stop rules and one-second
			// pause as the item search loop. The differences are that it does not pump window
			// messages, does not copy last, and always takes the merge branch for a non-error
			// page, where an empty page adds nothing before the loop stops.
			for ( int page = condition.minPage; page <= condition.maxPage; page++) {
				RakutenRankingResult wkResultSet = rankSearch( condition, page);
				if ( resultSet == null) {
					resultSet = wkResultSet;
				}
				else if ( wkResultSet.isError == true) {
					resultSet.isError = wkResultSet.isError;
					resultSet.errorInfo = wkResultSet.errorInfo;
				}
				else {
					// endPage is updated from each merged page. An empty page still reaches this
					// branch and so also updates endPage before the break below.
					foreach( RakutenItemInfo rakutenItemInfo in wkResultSet.items) {
						resultSet.items.Add( rakutenItemInfo);
					}
					resultSet.endPage = wkResultSet.endPage;
				}

				// エラーがあった場合か、商品がなくなったら終了
				if ( wkResultSet.isError == true || wkResultSet.items.Count == 0) {
					break;
				}

				// 1秒停止してから次を検索する
				Thread.Sleep( 1000);
			}

			return resultSet;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 商品ランキング検索を行います。
		/// 楽天が提供している検索条件を指定した商品ランキング検索APIを呼び出して、
		/// 商品ランキング情報を取得します。
		/// </summary>
		/// <param name="condition">商品検索条件</param>
		/// <returns>商品ランキング検索結果</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public RakutenRankingResult rankSearch( RakutenSearchQuery condition, int page) {

			// The ranking request carries no keyword, shop code, item code, sort or price. Only
			// genre, age, hits, page, carrier, sex and period are sent.
			StringBuilder buffer = new StringBuilder();
            buffer.Append("http://search.example/sweetmagic/search.php");
			buffer.Append("?order=").Append("IchibaItemRanking");
			// ジャンル情報を指定する
			if ( condition.genreInfo != null) {
				buffer.Append("&genreId=").Append( condition.genreInfo.genreId);
			}
			// 年齢層を指定する
			switch ( condition.age) {
			// Age bands map to the numbers 10 through 50, the same values getAge writes to saved
			// queries. For example, RakutenAgeType.age30 sends age=30.
			case RakutenAgeType.age10:
				buffer.Append("&age=10");
				break;
			case RakutenAgeType.age20:
				buffer.Append("&age=20");
				break;
			case RakutenAgeType.age30:
				buffer.Append("&age=30");
				break;
			case RakutenAgeType.age40:
				buffer.Append("&age=40");
				break;
			case RakutenAgeType.age50:
				buffer.Append("&age=50");
				break;
			}	// 年齢層を指定しない場合はAPIのデフォルトが適用される

			// hits and page are placed after the age band. The order of the parameters is not
			// significant to the query string, but the values follow the same rules as in the item
			// search.
			buffer.Append("&hits=").Append( condition.count);
			buffer.Append("&page=").Append( page);

			// キャリアを指定する
			switch ( condition.carrier) {
			case RakutenCarrierType.pc:
				buffer.Append("&carrier=0");
				break;
			case RakutenCarrierType.mobile:
				buffer.Append("&carrier=1");
				break;
			case RakutenCarrierType.smartphone:
				buffer.Append("&carrier=2");
				break;
			}
			// 性別を指定する
			switch ( condition.sex) {
			// man and woman map to 0 and 1. The string forms "man" and "woman" are used only when
			// saving and loading queries.
			case RakutenSexType.man:
				buffer.Append("&sex=0");
				break;
			case RakutenSexType.woman:
				buffer.Append("&sex=1");
				break;
			}	// 性別を指定しない場合はAPIのデフォルトが適用される
			// リアルタイムランキングかどうか
			if ( condition.realTime) {
				// period=realtime is sent only when realTime is true. A false value leaves the
				// parameter out.
				buffer.Append("&period=realtime");
			}

			string url = buffer.ToString();

			// GETメソッドのAPIを実行し、APIサーバからの回答を取得する
			string stResponse = httpService.httpGet( url);
			if ( stResponse == null || stResponse.Trim().Length == 0) {
				throw new SweetMagicException("ランキング検索に失敗しました。");
			}

			// 取得したJSONデータを項目毎に分解する
			Dictionary<string, object> data = responseJson( stResponse);

			// 商品ランキング検索結果を取得して変換する
			return convertService.convertRankingResult( data);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 並び替えに対応するパラメータ値を取得します。
		/// </summary>
		/// <param name="sortType">並び替えの指定</param>
		/// <returns>パラメータ値</returns>
		private string getSortType( RakutenSortType sortType) {
			// This gives the exact string used both as the sort parameter and as the saved
			// SortType text, and getSortType(string) is its inverse. RakutenSortType.none and any
			// unlisted value return null, so callers check for none before calling.
			switch ( sortType) {
			case RakutenSortType.standard:			return( "standard");
			case RakutenSortType.affiliateRateAsc:	return( "+affiliateRate");
			case RakutenSortType.affiliateRateDesc:	return( "-affiliateRate");
			case RakutenSortType.reviewCountAsc:	return( "+reviewCount");
			case RakutenSortType.reviewCountDesc:	return( "-reviewCount");
			case RakutenSortType.reviewAverageAsc:	return( "+reviewAverage");
			case RakutenSortType.reviewAverageDesc:	return( "-reviewAverage");
			case RakutenSortType.itemPriceAsc:		return( "+itemPrice");
			case RakutenSortType.itemPriceDesc:		return( "-itemPrice");
			case RakutenSortType.updateTimestampAsc:	return( "+updateTimestamp");
			case RakutenSortType.updateTimestampDesc:	return( "-updateTimestamp");
			}
			return( null);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 並び替えに対応するパラメータ値を取得します。
		/// </summary>
		/// <param name="stValue">パラメータ値</param>
		/// <returns>並び替えの指定</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		private RakutenSortType getSortType( string stValue) {
			// Matching is exact and case-sensitive: "+itemprice" or " +itemPrice" are rejected.
			// Both loaders trim the text before calling. An unrecognised value throws instead of
			// falling back to none.
			RakutenSortType sortType;
			if ( "standard".Equals( stValue)) {
				sortType = RakutenSortType.standard;
			}
			else if ( "+affiliateRate".Equals( stValue)) {
				sortType = RakutenSortType.affiliateRateAsc;
			}
			else if ( "-affiliateRate".Equals( stValue)) {
				sortType = RakutenSortType.affiliateRateDesc;
			}
			else if ( "+reviewCount".Equals( stValue)) {
				sortType = RakutenSortType.reviewCountAsc;
			}
			else if ( "-reviewCount".Equals( stValue)) {
				sortType = RakutenSortType.reviewCountDesc;
			}
			else if ( "+reviewAverage".Equals( stValue)) {
				sortType = RakutenSortType.reviewAverageAsc;
			}
			else if ( "-reviewAverage".Equals( stValue)) {
				sortType = RakutenSortType.reviewAverageDesc;
			}
			else if ( "+itemPrice".Equals( stValue)) {
				sortType = RakutenSortType.itemPriceAsc;
			}
			else if ( "-itemPrice".Equals( stValue)) {
				sortType = RakutenSortType.itemPriceDesc;
			}
			else if ( "+updateTimestamp".Equals( stValue)) {
				sortType = RakutenSortType.updateTimestampAsc;
			}
			else if ( "-updateTimestamp".Equals( stValue)) {
				sortType = RakutenSortType.updateTimestampDesc;
			}
			else {
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20403)");
			}
			return( sortType);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 楽天市場検索クエリーを保存します。
		/// </summary>
		/// <param name="writer">XML出力対象</param>
		/// <param name="query">楽天市場検索クエリー</param>
		public void saveQuery( XmlTextWriter writer, RakutenSearchQuery query) {
			// 商品検索
			if ( query.searchType == RakutenSearchType.itemSearch) {
				// キーワードが指定されている場合
				if ( query.keyword != null) {
					// orFlag is written with bool.ToString(), giving "True" or "False", while the
					// other booleans go through WriteValue and come out lower case. Boolean.Parse
					// in both loaders ignores case, so either form reads back.
					writer.WriteStartElement("Keyword");
					writer.WriteAttributeString("orFlag", query.orFlag.ToString());
					writer.WriteValue( query.keyword);
					writer.WriteEndElement();
				}

				// ショップコードが指定されている場合
				if ( query.shopCode != null) {
					writer.WriteStartElement("ShopCode");
					writer.WriteValue( query.shopCode);
					writer.WriteEndElement();
				}

				// 商品コードが指定されている場合
				if ( query.itemCode != null) {
					writer.WriteStartElement("ItemCode");
					writer.WriteValue( query.itemCode);
					writer.WriteEndElement();
				}

				// 並び替えが指定されている場合
				if ( query.sort != RakutenSortType.none) {
					// The sort is saved as its parameter string, such as "-reviewCount", and not
					// as the enum name. That is why the loaders decode it with
					// getSortType(string).
					writer.WriteStartElement("SortType");
					writer.WriteValue( getSortType( query.sort));
					writer.WriteEndElement();
				}

				// 最少価格が指定されている場合
				if ( query.minPrice != -1) {
					// A price is saved only when it differs from -1. A query read back without
					// MinPrice or MaxPrice keeps whatever value the query object already had.
					writer.WriteStartElement("MinPrice");
					writer.WriteValue( query.minPrice);
					writer.WriteEndElement();
				}
				// 最大価格が指定されている場合
				if ( query.maxPrice != -1) {
					writer.WriteStartElement("MaxPrice");
					writer.WriteValue( query.maxPrice);
					writer.WriteEndElement();
				}

				// Availabillity and Count are written for every item search even when unset. The
				// element names here must match the loaders letter for letter, including the
				// spelling Availabillity.
				writer.WriteStartElement("Availabillity");
				writer.WriteValue( query.availability);
				writer.WriteEndElement();

				writer.WriteStartElement("Count");
				writer.WriteValue( query.count);
				writer.WriteEndElement();
			}

			// ランキング検索
			else if ( query.searchType == RakutenSearchType.rankingSearch) {
				// 年齢層が指定されている場合
				if ( query.age != RakutenAgeType.none) {
					// Age and Sex are written only when set. RealTime is always written for a
					// ranking search. getAge turns the enum into 10 through 50 and getSex into
					// "man" or "woman".
					writer.WriteStartElement("Age");
					writer.WriteValue( getAge( query.age));
					writer.WriteEndElement();
				}
				// 性別が指定されている場合
				if ( query.sex != RakutenSexType.none) {
					writer.WriteStartElement("Sex");
					writer.WriteValue( getSex( query.sex));
					writer.WriteEndElement();
				}

				writer.WriteStartElement("RealTime");
				writer.WriteValue( query.realTime);
				writer.WriteEndElement();
			}

			// ジャンル情報が指定されている場合
			if ( query.genreInfo != null) {
				// The genre is saved with its id, name and level so that a loader can rebuild it
				// when the id is not in the current genre list.
				saveGenreInfo( writer, query.genreInfo);
			}

			// キャリアが指定されている場合
			if ( query.carrier != RakutenCarrierType.none) {
				// The carrier is saved as "PC", "mobile" or "smartphone", which
				// getCarrierType(string) reads back. Nothing is written for none.
				writer.WriteStartElement( "Carrier");
				writer.WriteValue( getCarrierType( query.carrier));
				writer.WriteEndElement();
			}

			// MinPage and MaxPage are written for every search type. The dictionary loader throws
			// if either is absent. Neither saveQuery nor these calls write the surrounding Query
			// element, although the XML loader stops at its closing tag.
			writer.WriteStartElement("MinPage");
			writer.WriteValue( query.minPage);
			writer.WriteEndElement();

			writer.WriteStartElement("MaxPage");
			writer.WriteValue( query.maxPage);
			writer.WriteEndElement();
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// キャリアを示す文字列を取得します。
		/// </summary>
		/// <param name="carrierType">キャリア</param>
		/// <returns>キャリアを示す文字列</returns>
		public string getCarrierType( RakutenCarrierType carrierType) {
			// This returns null for none and any unlisted value. saveQuery calls it only after
			// checking for none.
			switch ( carrierType) {
			case RakutenCarrierType.pc:
				return "PC";
			case RakutenCarrierType.mobile:
				return "mobile";
			case RakutenCarrierType.smartphone:
				return "smartphone";
			}
			return null;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// キャリアを示す文字列から、キャリアを取得します。
		/// </summary>
		/// <param name="stValue">キャリアを示す文字列</param>
		/// <returns>キャリア</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		private RakutenCarrierType getCarrierType( string stValue) {
			// This is the inverse of the public overload and is exact and case-sensitive. For
			// example, "pc" is rejected even though "PC" is accepted.
			RakutenCarrierType carrierType;
			if ( "PC".Equals( stValue)) {
				carrierType = RakutenCarrierType.pc;
			}
			else if ( "mobile".Equals( stValue)) {
				carrierType = RakutenCarrierType.mobile;
			}
			else if ( "smartphone".Equals( stValue)) {
				carrierType = RakutenCarrierType.smartphone;
			}
			else {
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21102)");
			}
			return carrierType;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 年齢層に対する数値を取得します。
		/// </summary>
		/// <param name="ageType">年齢層</param>
		/// <returns>年齢層に対する数値</returns>
		public int getAge( RakutenAgeType ageType) {
			// -1 is returned for none. Callers check for none first, so -1 is not written to a
			// saved query.
			switch ( ageType) {
			case RakutenAgeType.age10:
				return 10;
			case RakutenAgeType.age20:
				return 20;
			case RakutenAgeType.age30:
				return 30;
			case RakutenAgeType.age40:
				return 40;
			case RakutenAgeType.age50:
				return 50;
			}
			return -1;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 年齢層に対する数値を取得します。
		/// </summary>
		/// <param name="age">年齢層</param>
		/// <returns>年齢層に対する列挙型</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public RakutenAgeType getAge( int age) {
			// Only the exact values 10, 20, 30, 40 and 50 are accepted. For example, 25 or 0
			// throws rather than rounding or mapping to none.
			RakutenAgeType ageType = RakutenAgeType.none;
			switch ( age) {
			case 10:
				ageType = RakutenAgeType.age10;
				break;
			case 20:
				ageType = RakutenAgeType.age20;
				break;
			case 30:
				ageType = RakutenAgeType.age30;
				break;
			case 40:
				ageType = RakutenAgeType.age40;
				break;
			case 50:
				ageType = RakutenAgeType.age50;
				break;
			default:
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20704)");
			}
			return ageType;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 性別を示す文字列を取得します。
		/// </summary>
		/// <param name="sexType">性別</param>
		/// <returns>性別を示す文字列</returns>
		public string getSex( RakutenSexType sexType) {
			// The returned strings are the saved form of the sex filter, and getSex(string) turns
			// them back. none gives null.
			switch ( sexType) {
			case RakutenSexType.man:
				return "man";
			case RakutenSexType.woman:
				return "woman";
			}
			return null;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 性別を示す文字列から、性別を取得します。
		/// </summary>
		/// <param name="stValue">性別を示す文字列</param>
		/// <returns>性別を示す列挙型</returns>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		private RakutenSexType getSex( string stValue) {
			// Matching is exact and case-sensitive: "Man" throws. The XML loader passes the text
			// untrimmed, so surrounding spaces are also rejected there.
			RakutenSexType sexType = RakutenSexType.none;
			if ( "man".Equals( stValue)) {
				sexType = RakutenSexType.man;
			}
			else if ( "woman".Equals( stValue)) {
				sexType = RakutenSexType.woman;
			}
			else {
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20803)");
			}
			return sexType;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 楽天市場のジャンル情報を保存します。
		/// </summary>
		/// <param name="writer">XML出力対象</param>
		/// <param name="genreInfo">ジャンル情報</param>
		public void saveGenreInfo( XmlTextWriter writer, RakutenGenreInfo genreInfo) {
			// A single empty GenreInfo element carries everything as attributes. genreLevel is
			// written as a decimal number so that Int32.Parse can read it back.
			writer.WriteStartElement("GenreInfo");
			writer.WriteAttributeString( "id", genreInfo.genreId.ToString());
			writer.WriteAttributeString( "name", genreInfo.genreName);
			writer.WriteAttributeString( "level", genreInfo.genreLevel.ToString());
			writer.WriteEndElement();
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 楽天市場検索クエリーを読み込みます。
		/// </summary>
		/// <param name="reader">XML入力対象</param>
		/// <param name="query">楽天市場検索クエリー</param>
		/// <param name="nLevel">レベル</param>
		/// <exception cref="SweetMagicException">XMLファイルエラー</exception>
		public void loadQuery( XmlTextReader reader, RakutenSearchQuery query, ref int nLevel) {
			// wk holds the name of the most recently opened element. Text nodes are matched
			// against it, and it is cleared at each end tag. nLevel is shared by reference with
			// the caller: it goes up by one per start tag and down per end or empty tag.
			String wk = null;
			while( reader.Read()) {
				// Elementノードの場合
				if ( reader.NodeType == XmlNodeType.Element) {
					// The depth is counted before checking the tag name, so unrecognised elements
					// still move nLevel. Their text is ignored because no branch below matches it.
					nLevel++;
					wk = reader.LocalName;

					// "Keyword"の場合
					if ( reader.LocalName.Equals("Keyword")) {
						// Each element that belongs only to item searches throws as soon as it
						// appears in a ranking query. The Age, Sex and RealTime checks below do
						// the reverse. searchType must therefore be set on the query before
						// loading starts.
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20101)");
						}
						// orFlag is an attribute, so it is read on the start tag, while the
						// keyword text arrives later as a Text node. A missing, blank or
						// non-boolean orFlag throws.
						String stAttr = reader.GetAttribute("orFlag");
						if ( stAttr == null || stAttr.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20111)");
						}
						try {
							query.orFlag = Boolean.Parse( stAttr);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20112)");
						}
					}
					// "ShopCode"の場合
					else if ( reader.LocalName.Equals("ShopCode")) {
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20201)");
						}
					}
					// "ItemCode"の場合
					else if ( reader.LocalName.Equals("ItemCode")) {
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20301)");
						}
					}
					// "SortType"の場合
					else if ( reader.LocalName.Equals("SortType")) {
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20401)");
						}
					}
					// "Availabillity"の場合
					else if ( reader.LocalName.Equals("Availabillity")) {
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20501)");
						}
					}
					// "MinPrice"の場合
					else if ( reader.LocalName.Equals("MinPrice")) {
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21401)");
						}
					}
					// "MaxPrice"の場合
					else if ( reader.LocalName.Equals("MaxPrice")) {
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21501)");
						}
					}
					// "Count"の場合
					else if ( reader.LocalName.Equals("Count")) {
						if ( query.searchType ==  RakutenSearchType.rankingSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20601)");
						}
					}
					// "Age"の場合
					else if ( reader.LocalName.Equals("Age")) {
						if ( query.searchType ==  RakutenSearchType.itemSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20701)");
						}
					}
					// "Sex"の場合
					else if ( reader.LocalName.Equals("Sex")) {
						if ( query.searchType ==  RakutenSearchType.itemSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20801)");
						}
					}
					// "RealTime"の場合
					else if ( reader.LocalName.Equals("RealTime")) {
						if ( query.searchType ==  RakutenSearchType.itemSearch) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20901)");
						}
					}
					// "GenreInfo"の場合
					else if ( reader.LocalName.Equals("GenreInfo")) {
						// The id is required and trimmed. When the id is found in the shared genre
						// list, that entry is used as is and the name and level attributes are not
						// read at all.
						String stAttr = reader.GetAttribute("id");
						if ( stAttr == null || stAttr.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21011)");
						}
						stAttr = stAttr.Trim();
						// The lookup goes through the SweetMagicControl singleton's genre list.
						// Only when it returns null is a new RakutenGenreInfo built from the
						// attributes, and then name must be non-blank and level must parse as an
						// integer.
						RakutenGenreInfo genreInfo = SweetMagicControl.getInstance().rakutenGenreInfo.searchGenreInfo( stAttr);
						if ( genreInfo == null) {
							genreInfo = new RakutenGenreInfo();
							genreInfo.genreId = stAttr.Trim();
							stAttr = reader.GetAttribute("name");
							if ( stAttr == null || stAttr.Trim().Length == 0) {
								throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21021)");
							}
							genreInfo.genreName = stAttr;
							stAttr = reader.GetAttribute("level");
							if ( stAttr == null || stAttr.Trim().Length == 0) {
								throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21031)");
							}
							try {
								genreInfo.genreLevel = Int32.Parse( stAttr.Trim());
							} catch {
								throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21032)");
							}
						}
						query.genreInfo = genreInfo;
					}
					// エンプティエレメントタグの場合
					if ( reader.IsEmptyElement) {
						// An empty element such as <GenreInfo … /> produces no EndElement node.
						// Depth and wk are therefore undone here, or the next text would be
						// matched to this element.
						nLevel--;
						wk = null;
					}
				}

				// Textノードの場合
				else if ( reader.NodeType == XmlNodeType.Text) {
					// "Keyword"の場合
					if ( wk.Equals("Keyword")) {
						// The keyword is stored untrimmed but must contain something other than
						// whitespace. The same rule applies to ShopCode and ItemCode below.
						query.keyword = reader.Value;
						if ( query.keyword == null || query.keyword.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20102)");
						}
					}
					// "ShopCode"の場合
					else if ( wk.Equals("ShopCode")) {
						query.shopCode = reader.Value;
						if ( query.shopCode == null || query.shopCode.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20202)");
						}
					}
					// "ItemCode"の場合
					else if ( wk.Equals("ItemCode")) {
						query.itemCode = reader.Value;
						if ( query.itemCode == null || query.itemCode.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20302)");
						}
					}
					// "SortType"の場合
					else if ( wk.Equals("SortType")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20402)");
						}
						// The value is trimmed before decoding, and getSortType(string) throws on
						// any value it does not list.
						query.sort = getSortType( stValue.Trim());
					}
					// "Availabillity"の場合
					else if ( wk.Equals("Availabillity")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20502)");
						}
						try {
							// Boolean.Parse accepts "true" or "false" in any case. Anything else,
							// such as "1", is rethrown as a file error.
							query.availability = Boolean.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20503)");
						}
					}
					// "Count"の場合
					else if ( wk.Equals("Count")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20602)");
						}
						try {
							query.count = Int32.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20603)");
						}
						// The count must lie between 1 and 30 inclusive. For example, "30" loads,
						// while "0" or "31" throws. This value becomes the hits parameter.
						if ( query.count < 1 || query.count > 30) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20604)");
						}
					}
					// "Age"の場合
					else if ( wk.Equals("Age")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20702)");
						}
						int age = 0;
						try {
							age = Int32.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20703)");
						}
						// The number is parsed first, then mapped to the enum by getAge(int),
						// which rejects anything other than 10 through 50.
						query.age = getAge( age);
					}
					// "Sex"の場合
					else if ( wk.Equals("Sex")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20802)");
						}
						query.sex = getSex( stValue);
					}
					// "RealTime"の場合
					else if ( wk.Equals("RealTime")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20902)");
						}
						try {
							query.realTime = Boolean.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20903)");
						}
					}
					// "Carrier"の場合
					else if ( wk.Equals("Carrier")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21101)");
						}
						// The carrier text is trimmed and then matched exactly against "PC",
						// "mobile" and "smartphone".
						query.carrier = getCarrierType( stValue.Trim());
					}
					// "MinPage"の場合
					else if ( wk.Equals("MinPage")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21201)");
						}
						try {
							// Only parsing is checked here. The range check and the
							// minPage-not-above-maxPage check are left to validate after the whole
							// element has been read.
							query.minPage = Int32.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21202)");
						}
					}
					// "MaxPage"の場合
					else if ( wk.Equals("MaxPage")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21301)");
						}
						try {
							query.maxPage = Int32.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデーターファイルエラー(code:21302)");
						}
					}
					// "MinPrice"の場合
					else if ( wk.Equals("MinPrice")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21402)");
						}
						try {
							query.minPrice = Int32.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21403)");
						}
						// A negative price throws, so -1, the "not set" marker, cannot be loaded
						// from a file. The order of minPrice and maxPrice is checked later in
						// validate.
						if ( query.minPrice < 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21404)");
						}
					}
					// "MaxPrice"の場合
					else if ( wk.Equals("MaxPrice")) {
						String stValue = reader.Value;
						if ( stValue == null || stValue.Trim().Length == 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21502)");
						}
						try {
							query.maxPrice = Int32.Parse( stValue);
						} catch {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21503)");
						}
						if ( query.maxPrice < 0) {
							throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21504)");
						}
					}
				}

				// EndElementノードの場合
				else if ( reader.NodeType == XmlNodeType.EndElement) {
					// Each end tag lowers the depth and clears wk, so any text after it is not
					// credited to the element that just closed.
					nLevel--;
					wk = null;
					// Reading stops at the closing Query tag and leaves the reader just past it
					// for the caller. Without this break the loop would consume the rest of the
					// document.
					if ( reader.LocalName.Equals("Query")) {
						break;
					}
				}
			}

			// validate runs once, after every element has been applied, so cross-field rules such
			// as page order see the final values.
			try {
				// 入力チェック
				validate( query);

			} catch( SweetMagicException sme) {
				// Validation messages reach the caller unchanged. Any other exception from
				// validate is wrapped into the code 29999 message together with its text.
				throw sme;
			} catch( Exception e) {
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:29999, 原因: " + e.Message + ")");
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// 楽天市場検索クエリーを読み込みます。
		/// </summary>
		/// <param name="query">楽天市場検索クエリー</param>
		/// <param name="queryData">JSONデータ</param>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public void loadQuery( RakutenSearchQuery query, Dictionary<string,Object> queryData) {
			// queryData maps element names to nested dictionaries. An element's text is stored
			// under the key "SweetMagicXMLValueKey" and its attributes under their own names. Each
			// value is cast to a dictionary or string, so a value of another type throws
			// InvalidCastException instead of SweetMagicException.
			String stValue;
			Dictionary<string, object> wkData;

			// 商品検索
			if ( query.searchType == RakutenSearchType.itemSearch) {
				// For an item search, the presence of any ranking-only key rejects the whole query
				// before any field is assigned.
				if ( queryData.ContainsKey("Age") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20901)");
				}
				if ( queryData.ContainsKey("Sex") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21001)");
				}
				if ( queryData.ContainsKey("RealTime") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21101)");
				}

				if ( queryData.ContainsKey("Keyword") == true) {
					wkData = (Dictionary<string,Object>)queryData["Keyword"];
					if ( wkData.ContainsKey("orFlag") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20111)");
					}
					stValue = (String)wkData["orFlag"];
					try {
						query.orFlag = Boolean.Parse( stValue);
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20112)");
					}
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20103)");
					}
					// Unlike the XML loader, this path does not reject a blank keyword, shop code
					// or item code text. It only requires the value key to exist.
					query.keyword = (String)wkData["SweetMagicXMLValueKey"];
				}
				if ( queryData.ContainsKey("ShopCode") == true) {
					wkData = (Dictionary<string,Object>)queryData["ShopCode"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20202)");
					}
					query.shopCode = (String)wkData["SweetMagicXMLValueKey"];
				}
				if ( queryData.ContainsKey("ItemCode") == true) {
					wkData = (Dictionary<string,Object>)queryData["ItemCode"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20302)");
					}
					query.itemCode = (String)wkData["SweetMagicXMLValueKey"];
				}
				if ( queryData.ContainsKey("SortType") == true) {
					wkData = (Dictionary<string,Object>)queryData["SortType"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20402)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					query.sort = getSortType( stValue.Trim());
				}
				if ( queryData.ContainsKey("Availabillity") == true) {
					wkData = (Dictionary<string,Object>)queryData["Availabillity"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20502)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					try {
						query.availability = Boolean.Parse( stValue);
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20503)");
					}
				}
				if ( queryData.ContainsKey("Count") == true) {
					wkData = (Dictionary<string,Object>)queryData["Count"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20602)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					try {
						query.count = Int32.Parse( stValue);
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20603)");
					}
					// The count must be between 1 and 30 inclusive, the same range the XML loader
					// enforces.
					if ( query.count < 1 || query.count > 30) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20604)");
					}
				}
				// 最小金額
				if ( queryData.ContainsKey("MinPrice") == true) {
					wkData = (Dictionary<string,Object>)queryData["MinPrice"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20702)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					try {
						query.minPrice = Int32.Parse( stValue);
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20703)");
					}
					if ( query.minPrice < 0) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20704)");
					}
				}
				// 最大金額
				if ( queryData.ContainsKey("MaxPrice") == true) {
					wkData = (Dictionary<string,Object>)queryData["MaxPrice"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20802)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					try {
						query.maxPrice = Int32.Parse( stValue);
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20803)");
					}
					if ( query.maxPrice < 0) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20804)");
					}
				}
			}

			// ランキング検索
			else if ( query.searchType == RakutenSearchType.rankingSearch) {
				// For a ranking search, every item-only key is rejected up front in the same way,
				// so no partial assignment happens before the error.
				if ( queryData.ContainsKey("Keyword") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20101)");
				}
				if ( queryData.ContainsKey("ShopCode") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20201)");
				}
				if ( queryData.ContainsKey("ItemCode") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20301)");
				}
				if ( queryData.ContainsKey("SortType") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20401)");
				}
				if ( queryData.ContainsKey("Availabillity") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20501)");
				}
				if ( queryData.ContainsKey("Count") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20601)");
				}
				if ( queryData.ContainsKey("MinPrice") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20701)");
				}
				if ( queryData.ContainsKey("MaxPrice") == true) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20801)");
				}

				if ( queryData.ContainsKey("Age") == true) {
					wkData = (Dictionary<string,Object>)queryData["Age"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20902)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					int age = 0;
					try {
						age = Int32.Parse( stValue);
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:20903)");
					}
					// The age text must parse as an integer and then be exactly 10, 20, 30, 40 or
					// 50, or getAge(int) throws.
					query.age = getAge( age);
				}
				if ( queryData.ContainsKey("Sex") == true) {
					wkData = (Dictionary<string,Object>)queryData["Sex"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21002)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					query.sex = getSex( stValue.Trim());
				}
				if ( queryData.ContainsKey("RealTime") == true) {
					wkData = (Dictionary<string,Object>)queryData["RealTime"];
					if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21102)");
					}
					stValue = (String)wkData["SweetMagicXMLValueKey"];
					try {
						query.realTime = Boolean.Parse( stValue);
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21103)");
					}
				}
			}

			// ジャンル情報
			if ( queryData.ContainsKey("GenreInfo") == true) {
				// The genre rules match the XML loader: a known id reuses the shared entry, and an
				// unknown id needs name and an integer level to build a new one. The id is passed
				// to the lookup as read and trimmed only when stored in a new entry.
				wkData = (Dictionary<string,Object>)queryData["GenreInfo"];
				if ( wkData.ContainsKey("id") == false) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21211)");
				}
				stValue = (String)wkData["id"];
				RakutenGenreInfo genreInfo = SweetMagicControl.getInstance().rakutenGenreInfo.searchGenreInfo( stValue);
				if ( genreInfo == null) {
					genreInfo = new RakutenGenreInfo();
					genreInfo.genreId = stValue.Trim();
					if ( wkData.ContainsKey("name") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21221)");
					}
					genreInfo.genreName = (String)wkData["name"];
					if ( wkData.ContainsKey("level") == false) {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21231)");
					}
					try {
						genreInfo.genreLevel = Int32.Parse( ((String)wkData["level"]).Trim());
					} catch {
						throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21232)");
					}
				}
				query.genreInfo = genreInfo;
			}

			// "Carrier"の場合
			if ( queryData.ContainsKey("Carrier") == true) {
				wkData = (Dictionary<string,Object>)queryData["Carrier"];
				if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21301)");
				}
				stValue = (String)wkData["SweetMagicXMLValueKey"];
				query.carrier = getCarrierType( stValue.Trim());
			}

			// "MinPage"の場合
			if ( queryData.ContainsKey("MinPage") == true) {
				// MinPage and MaxPage are mandatory in this format. A missing key throws, whereas
				// the XML loader keeps the query's existing value.
				wkData = (Dictionary<string,Object>)queryData["MinPage"];
				if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21402)");
				}
				stValue = (String)wkData["SweetMagicXMLValueKey"];
				try {
					query.minPage = Int32.Parse( stValue);
				} catch {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21403)");
				}
				// This check only rejects negative numbers, so 0 passes here and is then rejected
				// by validate's lower bound of 1.
				if ( query.minPage < 0) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21404)");
				}
			}
			else {
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21401)");
			}

			// "MaxPage"の場合
			if ( queryData.ContainsKey("MaxPage") == true) {
				wkData = (Dictionary<string,Object>)queryData["MaxPage"];
				if ( wkData.ContainsKey("SweetMagicXMLValueKey") == false) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21502)");
				}
				stValue = (String)wkData["SweetMagicXMLValueKey"];
				try {
					query.maxPage = Int32.Parse( stValue);
				} catch {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21503)");
				}
				if ( query.maxPage < 0) {
					throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21504)");
				}
			}
			else {
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:21501)");
			}

			// Every exception from validate is wrapped here, including SweetMagicException, so its
			// message reaches the caller inside the code 29999 text.
			try {
				// 入力チェック
				validate( query);

			} catch( Exception e) {
				throw new SweetMagicException("楽天市場インプットデータファイルエラー(code:29999, 原因: " + e.Message + ")");
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// データの入力チェックを行います。
		/// </summary>
		/// <param name="query">楽天市場検索クエリー</param>
		/// <exception cref="SweetMagicException">処理エラー</exception>
		public void validate( RakutenSearchQuery query) {

			// The rules depend on searchType. Item searches allow pages 1 to 100, ranking searches
			// allow pages 1 to 34, and any other type gets only the page-order check at the end.
			if ( query.searchType == RakutenSearchType.itemSearch) {
				// キーワード、ショップコード、商品コード、ジャンルが未指定の場合
				if( query.keyword == null && query.shopCode == null && query.itemCode == null && query.genreInfo == null) {
					throw new SweetMagicException("キーワード、ショップコード、商品コード、ジャンルのいずれかを指定してください。");
				}
				// 最少価格と最大価格の指定がある場合は大小関係のチェック
				if ( query.minPrice != -1 && query.maxPrice != -1 && query.minPrice > query.maxPrice) {
					throw new SweetMagicException("最大価格は最小価格よりも大きな値を指定してください。");
				}
				// 最少ページの値は1～100の値を指定
				if ( query.minPage < 1 || query.minPage > 100) {
					throw new SweetMagicException("取得ページの値が不正です。");
				}
				// 最大ページの値は1～100の値を指定
				if ( query.maxPage < 1 || query.maxPage > 100) {
					throw new SweetMagicException("取得ページの値が不正です。");
				}
			}
			else if ( query.searchType == RakutenSearchType.rankingSearch) {
				// 最少ページの値は1～34の値を指定
				if ( query.minPage < 1 || query.minPage > 34) {
					throw new SweetMagicException("取得ページの値が不正です。");
				}
				// 最大ページの値は1～34の値を指定
				if ( query.maxPage < 1 || query.maxPage > 34) {
					throw new SweetMagicException("取得ページの値が不正です。");
				}
				// キャリアは楽天公式の場合はスマートフォン以外を指定可能、アフィリエイトの場合はPCとモバイルのみ指定可能
				if ( query.carrier == RakutenCarrierType.smartphone) {
					throw new SweetMagicException("ランキング検索の場合、キャリアにスマートフォンを指定できません。");
				}
			}

			// 最少ページと最大ページの指定がある場合は大小関係のチェック
			if ( query.minPage > query.maxPage) {
				throw new SweetMagicException("最大ページは最小ページ以上の値を指定してください。");
			}
		}
	}
}
