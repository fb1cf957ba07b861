using System;


namespace EvroLin.SweetMagic.rakuten.data
{
	/**
	 * 楽天ブックス 検索条件クラス
	 * createDay   : 2012/02/24
	 * lastUpdate  : 2012/02/24
	 * version     : 1.0.0
	 */

    public abstract class BooksSearchQueryBase
    {

        /// <summary>
        /// Each subclass returns a new query of its own type; baseCopy copies the shared fields and
        /// the subclass copies its own.
        /// </summary>
        public abstract BooksSearchQueryBase clone();

        /**
         * 商品区分取得
         * @return condType 商品区分
         */

        /**
         * 商品区分設定
         * @param condType 商品区分
         */
        public BooksItemType condType { get; set; }

        /**
         * タイトル取得
         * @return title タイトル
         */

        /**
         * タイトル設定
         * @param title タイトル
         */
        public String title { get; set; }

        /**
         * ジャンル情報取得
         * @return genreInfo ジャンル情報
         */

        /**
         * ジャンル情報設定
         * @param genreInfo ジャンル情報
         */
        public RakutenGenreInfo genreInfo { get; set; }

        /**
         * 最少価格取得
         * @return minPage 最少ページ
         */

        /**
         * 最少価格設定
         * @param minPage 最少ページ
         */
        public int minPage { get; set; }

        /**
         * 最大価格取得
         * @return maxPage 最大ページ
         */

        /**
         * 最大価格設定
         * @param maxPage 最大ページ
         */
        public int maxPage { get; set; }

        /**
         * 表示件数取得
         * @return count 表示件数
         */

        /**
         * 表示件数設定
         * @param count 表示件数
         */
        public int count { get; set; }

        /**
         * ソート順取得
         * @return sort ソート順
         */

        /**
         * ソート順設定
         * @param sort ソート順
         */
        public BooksSortType sort { get; set; }

        /**
         *在庫有り無し取得
         * @return availability 在庫有り無し
         */

        /**
         * 在庫有り無し設定
         * @param availability 在庫有り無し
         */
        public BooksAvailability availability{ get; set; }

        /**
         * 予約受付中商品取得
         * @return outofstockFlag 予約受付中商品フラグ
         */

        /**
         * 予約受付中商品設定
         * @param outofstockFlag 予約受付中商品フラグ
         */
        public bool outOfStockFlag { get; set; }

        /**
         * 数量限定除外取得
         * @return limitedFlag 数量限定除外フラグ
         */

        /**
         * 数量限定除外設定
         * @param limitedFlag 数量限定除外フラグ
         */
        public bool limitedFlag { get; set; }

        /**
         * キャリア取得
         * @return carrier キャリア
         */

        /**
         * キャリア設定
         * @param carrier キャリア
         */
        public BooksCarrierType carrier { get; set; }


        /**
         * コンストラクタ
         */
        public BooksSearchQueryBase()
        {
            // The enum properties start at none, which callers can take to mean that the condition
            // is not set; condType is set by each subclass constructor instead.
            sort = BooksSortType.none;
            availability = BooksAvailability.none;
            carrier = BooksCarrierType.none;
        }

        /// <summary>
        /// This copies this object's values onto the argument. genreInfo is copied by reference, so
        /// a clone and its source share one genre tree.
        /// </summary>
        public void baseCopy(BooksSearchQueryBase query)
        {
            query.availability = this.availability;
            query.carrier = this.carrier;
            query.condType = this.condType;
            query.count = this.count;
            query.genreInfo = this.genreInfo;
            query.limitedFlag = this.limitedFlag;
            query.maxPage = this.maxPage;
            query.minPage = this.minPage;
            query.outOfStockFlag = this.outOfStockFlag;
            query.sort = this.sort;
            query.title = this.title;
        }
    }

    /**
     * 検索条件クラス（ごちゃまぜ検索）
     */
    public class BooksSearchQuery : BooksSearchQueryBase
    {

        /**
         * キーワード取得
         * @return keyword キーワード
         */

        /**
         * キーワード設定
         * @param keyword キーワード
         */
        public String keyword { get; set; }

        /**
         * OR検索フラグ取得
         * @return orFlag OR検索フラグ
         */

        /**
         * OR検索フラグ設定
         * @param orFlag OR検索フラグ
         */
        public bool orFlag { get; set; }

        /**
         * JANコード（ISBNコード）取得
         * @return janCode JANコード（ISBNコード）
         */

        /**
         * JANコード（ISBNコード）設定
         * @param janCode JANコード（ISBNコード）
         */
        public String isbnjan { get; set; }

        /**
         * 楽天ショップ内商品管理番号取得
         * @return shopCode 楽天ショップ内商品管理番号
         */

        /**
         * 楽天ショップ内商品管理番号設定
         * @param shopCode 楽天ショップ内商品管理番号
         */
        public String shopCode { get; set; }

        public BooksSearchQuery()
        {
            // The constructor fixes condType for the subclass, but baseCopy overwrites it with the
            // source's value during clone.
            this.condType = BooksItemType.total;
        }

        public override BooksSearchQueryBase clone()
        {
            BooksSearchQuery retQuery = new BooksSearchQuery();

            baseCopy(retQuery);

            retQuery.keyword = this.keyword;
            retQuery.orFlag = this.orFlag;
            retQuery.isbnjan = this.isbnjan;
            retQuery.shopCode = this.shopCode;

            return retQuery;
        }

    }

    /**
     * 検索条件クラス（本）
     */
    public class BooksBookSearchQuery : BooksSearchQueryBase
    {

        /**
         * 著者名取得
         * @return author 著者名
         */

        /**
         * 著者名設定
         * @param author 著者名
         */
        public String author { get; set; }

        /**
         * 出版社名取得
         * @return publisherName 出版社名
         */

        /**
         * 出版社名設定
         * @param publisherName 出版社名
         */
        public String publisherName { get; set; }

        /**
         * 本の大きさ取得
         * @return size 本の大きさ
         */

        /**
         * 本の大きさ設定
         * @param size 本の大きさ
         */
        public int size { get; set; }

        /**
         * ISBNコード取得
         * @return isbn ISBNコード
         */

        /**
         * ISBNコード設定
         * @param isbn ISBNコード
         */
        public String isbn { get; set; }


        public BooksBookSearchQuery()
        {
            this.condType = BooksItemType.book;
        }

        public override BooksSearchQueryBase clone()
        {
            BooksBookSearchQuery retQuery = new BooksBookSearchQuery();

            baseCopy(retQuery);

            retQuery.author = this.author;
            retQuery.publisherName = this.publisherName;
            retQuery.size = this.size;
            retQuery.isbn = this.isbn;

            return retQuery;
        }
    }

    /**
     * 検索条件クラス（CDDVD）
     */
    public class BooksDVDSearchQuery : BooksSearchQueryBase
    {

        /**
         * アーティスト名取得
         * @return artistName アーティスト名
         */

        /**
         * アーティスト名設定
         * @param artistName アーティスト名
         */
        public String artistName { get; set; }

        /**
         * レーベル名取得
         * @return label レーベル名
         */

        /**
         * レーベル名設定
         * @param label レーベル名
         */
        public String label { get; set; }

        /**
         * JANコード取得
         * @return jan JANコード
         */

        /**
         * JANコード設定
         * @param jan JANコード
         */
        public String jan { get; set; }

        public BooksDVDSearchQuery()
        {
            this.condType = BooksItemType.dvd;
        }

        public override BooksSearchQueryBase clone()
        {
            BooksDVDSearchQuery retQuery = new BooksDVDSearchQuery();

            baseCopy(retQuery);

            retQuery.artistName = this.artistName;
            retQuery.label = this.label;
            retQuery.jan = this.jan;
            return retQuery;
        }
    }

    /**
     * 検索条件クラス（洋書）
     */
    public class BooksForeignBookSearchQuery : BooksSearchQueryBase
    {

        /**
         * 著者取得
         * @return author 著者
         */

        /**
         * 著者設定
         * @param author 著者
         */
        public String author { get; set; }

        /**
         * 出版社名取得
         * @return publisherName 出版社名
         */

        /**
         * 出版社名設定
         * @param publisherName 出版社名
         */
        public String publisherName { get; set; }

        /**
         * ISBNコード取得
         * @return isbn ISBNコード
         */

        /**
         * ISBNコード設定
         * @param isbn ISBNコード
         */
        public String isbn { get; set; }

        public BooksForeignBookSearchQuery()
        {
            this.condType = BooksItemType.foreign;
        }

        public override BooksSearchQueryBase clone()
        {
            BooksForeignBookSearchQuery retQuery = new BooksForeignBookSearchQuery();

            baseCopy(retQuery);

            retQuery.author = this.author;
            retQuery.publisherName = this.publisherName;
            retQuery.isbn = this.isbn;

            return retQuery;
        }
    }

    /**
     * 検索条件クラス（雑誌）
     */
    public class BooksMagazineSearchQuery : BooksSearchQueryBase
    {

        /**
         * 出版社名取得
         * @return publisherName 出版社名
         */

        /**
         * 出版社名設定
         * @param publisherName 出版社名
         */
        public String publisherName { get; set; }

        /**
         * JANコード取得
         * @return jan JANコード
         */

        /**
         * JANコード設定
         * @param jan JANコード
         */
        public String jan { get; set; }

        public BooksMagazineSearchQuery()
        {
            this.condType = BooksItemType.magazine;
        }

        public override BooksSearchQueryBase clone()
        {
            BooksMagazineSearchQuery retQuery = new BooksMagazineSearchQuery();

            baseCopy(retQuery);

            retQuery.publisherName = this.publisherName;
            retQuery.jan = this.jan;

            return retQuery;
        }
    }

    /**
     * 検索条件クラス（ゲーム）
     */
    public class BooksGameSearchQuery : BooksSearchQueryBase
    {

        /**
         * ハードウェア取得
         * @return hardware ハードウェア
         */

        /**
         * ハードウェア設定
         * @param hardware ハードウェア
         */
        public String hardware { get; set; }

        /**
         * メーカーコード取得
         * @return makerCode ハードウェア
         */

        /**
         * メーカーコード設定
         * @param makerCode ハードウェア
         */
        public String makerCode { get; set; }

        /**
         * レーベル名取得
         * @return label レーベル名
         */

        /**
         * レーベル名設定
         * @param label レーベル名
         */
        public String label { get; set; }

        /**
         * JANコード取得
         * @return jan JANコード
         */

        /**
         * JANコード設定
         * @param jan JANコード設定
         */
        public String jan { get; set; }

        public BooksGameSearchQuery()
        {
            this.condType = BooksItemType.game;
        }

        public override BooksSearchQueryBase clone()
        {
            BooksGameSearchQuery retQuery = new BooksGameSearchQuery();

            baseCopy(retQuery);

            retQuery.hardware = this.hardware;
            retQuery.makerCode = this.makerCode;
            retQuery.label = this.label;
            retQuery.jan = this.jan;

            return retQuery;
        }
    }

    /**
     * 検索条件クラス（ソフトウェア）
     */
    public class BooksSoftwareSearchQuery : BooksSearchQueryBase
    {

        /**
         * OS取得
         * @return os OS
         */

        /**
         * OS設定
         * @param os OS
         */
        public String os { get; set; }

        /**
         * メーカーコード取得
         * @return makerCode メーカーコード
         */

        /**
         * メーカーコード設定
         * @param makerCode メーカーコード
         */
        public String makerCode { get; set; }

        /**
         * レーベル名取得
         * @return label レーベル名
         */

        /**
         * レーベル名設定
         * @param label レーベル名
         */
        public String label { get; set; }

        /**
         * JANコード取得
         * @return jan JANコード
         */

        /**
         * JANコード設定
         * @param jan JANコード
         */
        public String jan { get; set; }

        public BooksSoftwareSearchQuery()
        {
            this.condType = BooksItemType.software;
        }

        public override BooksSearchQueryBase clone()
        {
            BooksSoftwareSearchQuery retQuery = new BooksSoftwareSearchQuery();

            baseCopy(retQuery);

            retQuery.os = this.os;
            retQuery.makerCode = this.makerCode;
            retQuery.label = this.label;
            retQuery.jan = this.jan;

            return retQuery;
        }
    }
}
