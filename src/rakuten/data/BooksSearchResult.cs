using System;
using System.Collections.Generic;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.rakuten.data
{

    /**
     * 楽天ブックスAPI　ごちゃまぜ検索結果クラス
     * createDay   : 2012/02/24
     * lastUpdate  : 2012/02/24
     * version     : 1.0.0
     */

    /**
     * 楽天ブックスAPI　ごちゃまぜ検索結果情報クラス
     */
    public class BooksSearchTotalInfo : BooksItemBase
    {

        /**
         * 著者（ごちゃまぜ検索結果で正しくセット可能、BORBで正しくセット可能）取得
         * @return author 著者
         */

        /**
         * 著者設定
         * @param author 著者
         */
        public String author { get; set; }

        /**
         * アーティスト名（ごちゃまぜ検索結果で正しくセット可能、CDDVDで正しくセット可能）取得
         * @return artistName アーティスト名
         */

        /**
         * アーティスト名設定
         * @param artistName アーティスト名
         */
        public String artistName { get; set; }

        /**
         * 出版社名（ごちゃまぜ検索結果で正しくセット可能、BookMagで正しくセット可能）取得
         * @return publisherName 出版社名
         */

        /**
         * 出版社名設定
         * @param publisherName 出版社名
         */
        public String publisherName { get; set; }

        /**
         * レーベル名（ごちゃまぜ検索結果で正しくセット可能、CDDVDで正しくセット可能）取得
         * @return label レーベル名
         */

        /**
         * レーベル名設定
         * @param label レーベル名
         */
        public String label { get; set; }

        /**
         * ISBNコード（ごちゃまぜ検索結果で正しくセット可能、BooksBookで正しくセット可能）取得
         * @return isbn ISBNコード
         */

        /**
         * ISBNコード設定
         * @param isbn ISBNコード
         */
        public String isbn { get; set; }

        /**
         * JANコード（ごちゃまぜ検索結果で正しくセット可能、その他で正しくセット可能）取得
         * @return jan JANコード
         */

        /**
         * JANコード設定
         * @param jan JANコード
         */
        public String jan { get; set; }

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
         * OS取得
         * @return os OS
         */

        /**
         * OS設定
         * @param os OS
         */
        public String os { get; set; }

        /**
         * ちらよみURL取得
         * @return chirayomiUrl ちらよみURL
         */

        /**
         * ちらよみURL設定
         * @param chirayomiUrl ちらよみURL
         */
        public String chirayomiUrl { get; set; }

    }

    /**
     * 楽天ブックスAPI　本商品検索結果情報クラス
     */
    public class BooksSearchBookInfo : BooksItemBase
    {

        /**
         * サブタイトル取得
         * @return subTitle サブタイトル
         */
        /**
         * サブタイトル設定
         * @param subTitle サブタイトル
         */
        public String subTitle { get; set; }

        /**
         * サブタイトルヨミ取得
         * @return subTitleKana サブタイトルヨミ
         */

        /**
         * サブタイトルヨミ設定
         * @param subTitleKana サブタイトルヨミ
         */
        public String subTitleKana { get; set; }

        /**
         * シリーズ名取得
         * @return seriesName シリーズ名
         */

        /**
         * シリーズ名設定
         * @param seriesName シリーズ名
         */
        public String seriesName { get; set; }

        /**
         * シリーズ名ヨミ取得
         * @return seriesNameKana シリーズ名ヨミ
         */

        /**
         * シリーズ名ヨミ設定
         * @param seriesNameKana シリーズ名ヨミ
         */
        public String seriesNameKana { get; set; }

        /**
         * コンテンツ説明取得
         * @return contents コンテンツ説明
         */

        /**
         * コンテンツ説明設定
         * @param contents コンテンツ説明
         */
        public String contents { get; set; }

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
         * 著者ヨミ取得
         * @return authorKana 著者ヨミ
         */

        /**
         * 著者ヨミ設定
         * @param authorKana 著者ヨミ
         */
        public String authorKana { get; set; }

        /**
         * 出版社名取得
         * @return publisherName 出版社名
         */

        /**
         *　出版社名設定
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
        public String size { get; set; }

        /**
         * ISBNコード取得
         * @return isbn ISBNコード
         */

        /**
         *ISBNコード設定
         * @param isbn ISBNコード
         */
        public String isbn { get; set; }
    }

    /**
     * 楽天ブックスAPI　CD・DVD商品検索結果情報クラス
     */
    public class BooksSearchDVDInfo : BooksItemBase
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
         * アーティスト名ヨミ取得
         * @return artistNameKana アーティスト名ヨミ
         */

        /**
         * アーティスト名ヨミ設定
         * @param artistNameKana アーティスト名ヨミ
         */
        public String artistNameKana { get; set; }

        /**
         * 商品区分名取得
         * @return size 本の大きさ
         */

        /**
         * 商品区分名設定
         * @param size 本の大きさ
         */
        public String size { get; set; }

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

        /**
         * メーカーコード取得
         * @return makerCode メーカーコード
         */

        /**
         * メーカーコード設定
         * @param makerCode メーカーコード
         */
        public String makerCode { get; set; }
    }

    /**
     * 楽天ブックスAPI　洋書商品検索結果情報クラス
     */
    public class BooksSearchForeignBookInfo : BooksItemBase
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
         * 著者ヨミ取得
         * @return authorKana 著者ヨミ
         */

        /**
         * 著者ヨミ設定
         * @param authorKana 著者ヨミ
         */
        public String authorKana { get; set; }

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
    }

    /**
     * 楽天ブックスAPI　雑誌商品検索結果情報クラス
     */
    public class BooksSearchMagazineInfo : BooksItemBase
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
    }

    /**
     * 楽天ブックスAPI　ゲーム商品検索結果情報クラス
     */
    public class BooksSearchGameInfo : BooksItemBase
    {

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
         * ハードウェア取得
         * @return hardware ハードウェア
         */

        /**
         * ハードウェア設定
         * @param hardware ハードウェア
         */
        public String hardware { get; set; }
        
    }

    /**
     * 楽天ブックスAPI　ソフトウェア商品検索結果情報クラス
     */
    public class BooksSearchSoftwareInfo : BooksItemBase
    {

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

        /**
         * メーカーコード取得
         * @return makerCode メーカーコード
         */

        /**
         * メーカーコード設定
         * @param makerCode メーカーコード
         */
        public String makerCode { get; set; }
    }

    /**
     * 楽天ブックス商品検索API　検索結果クラス
     */
    public class BooksSearchResult
    {

        /**
         * 検索結果総数取得
         * @return count 検索結果総数
         */

        /**
         * 検索結果総数設定
         * @param count 検索結果総数
         */
        public int count { get; set; }


        /**
         * 検索結果取得件数取得
         * @return hits 検索結果取得件数取得
         */

        /**
         * 検索結果取得件数取得
         * @param hits 検索結果取得件数取得
         */
        public int hits { get; set; }

        /**
         * レスポンスで現在表示されている
         * @return startPage 先頭結果位置
         */

        /**
         * レスポンスで現在表示されている
         * @param startPage 先頭結果位置
         */
        public int startPage { get; set; }


        /**
         * レスポンスで現在表示されている
         * @return endPage 末尾結果位置
         */

        /**
         * レスポンスで現在表示されている
         * @param endPage 末尾結果位置
         */
        public int endPage { get; set; }

        /**
         *レスポンスで現在表示されている先頭の結果位置
         * @return first 検索結果先頭結果位置
         */

        /**
         *レスポンスで現在表示されている先頭の結果位置
         * @param first 検索結果先頭結果位置
         */
        public int first { get; set; }

        /**
         * レスポンスで現在表示されている末尾の結果位置
         * @return last 検索結果末尾結果位置
         */

        /**
         * レスポンスで現在表示されている末尾の検索結果位置
         * @param last 検索結果末尾結果位置
         */
        public int last { get; set; }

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
         * キャリアタイプ取得
         * @return carrierType キャリア
         */
        public int carrierType
        {
            // Only pc and mobile are mapped; any other carrier, none included, gives 0, the same
            // as pc.
            get
            {
                int carrierType = 0;
                switch (carrier)
                {
                    case BooksCarrierType.pc:
                        carrierType = 0;
                        break;
                    case BooksCarrierType.mobile:
                        carrierType = 1;
                        break;
                }
                return carrierType;
            }
        }

        /**
         * 表示総ページ数取得
         * @return pageCount 表示総ページ数
         */

        /**
         * 表示総ページ数設定
         * @param pageCount 表示総ページ数
         */
        public int pageCount { get; set; }

        /**
         * 検索タイプ取得
         * @return searchType 検索タイプ
         */

        /**
         * 検索タイプ設定
         * @param searchType 検索タイプ
         */
        public BooksItemType searchType { get; set; }

        /**
         * 検索結果Item複数取得
         * @return items 検索結果Item複数
         */

        /**
         * 検索結果Item複数設定
         * @param items 検索結果Item複数
         */
        public List<BooksItemBase> items { get; set; }

        /**
         * エラーフラグ取得
         * @return blnIsError エラーフラグ
         */

        /**
         * エラーフラグ設定
         * @param blnIsError エラーフラグ
         */
        public bool isError { get; set; }

        /**
         * エラー情報取得
         * @return errorInfo エラー情報
         */

        /**
         * エラー情報設定
         * @param errorInfo エラー情報
         */
        public BooksErrorInfo errorInfo { get; set; }

        /**
         * コンストラクタ
         */
        public BooksSearchResult()
        {
            // items starts empty, never null, so callers can loop over it without a check.
            this.items = new List<BooksItemBase>();
            this.isError = false;
            this.errorInfo = null;
        }

    }

    /**
     * エラー情報クラス（エラーメッセージ記載の構造に合わせる）
     */
    public class BooksErrorInfo
    {

        /**
         * エラーメッセージ取得
         * @return error エラーメッセージ
         */

        /**
         * エラーメッセージ設定
         * @param error エラーメッセージ
         */
        public String error { get; set; }

        /**
         * エラー詳細メッセージ取得
         * @return error_description エラー詳細メッセージ
         */

        /**
         * エラー詳細メッセージ設定
         * @param error_description エラー詳細メッセージ
         */
        public String description { get; set; }

    }
}
