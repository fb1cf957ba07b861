using System;


namespace EvroLin.SweetMagic.rakuten.data
{
	/**
	 * 楽天ブックス 商品情報  クラス
     *    楽天ブックスの検索結果には、商品情報が返却される。
     *    本クラスは、検索結果で返却される商品情報のデータ（プロパティ・メソッド）を定義するクラスである。
     *    このクラスを継承し、実際の返却データを定義する。
	 * createDay   : 2012/02/24
	 * lastUpdate  : 2012/02/24
	 * version     : 1.0.0
	 */

    public class BooksItemBase
    {

        /**
         * タイトル（略称）取得
         * @return title タイトル（略称）
         */

        /**
         * タイトル（略称）設定
         * @param title タイトル（略称）
         */
        public String title
        {
            get;
            set;
        }

        /**
         * タイトルヨミ取得
         * @return titleKana タイトルヨミ
         */

        /**
         * タイトルヨミ設定
         * @param titleKana タイトルヨミ
         */
        public String titleKana
        {
            get;
            set;
        }

        /**
         * 商品説明取得
         * @return booksCaption 商品説明
         */

        /**
         * 商品説明設定
         * @param booksCaption 商品説明
         */
        public String itemCaption
        {
            get;
            set;
        }

        /**
         * 販売年月取得
         * @return salesDate 販売年月
         */

        /**
         * 販売年月設定
         * @param salesDate 販売年月
         */
        public String salesDate
        {
            get;
            set;
        }

        /**
         * 商品価格取得
         * @return itemPrice 商品価格
         */

        /**
         * 商品価格取設定
         * @param itemPrice 商品価格
         */
        public int itemPrice
        {
            get;
            set;
        }

        /**
         * 参考価格取得
         * @return listPrice 通常販売価格
         */

        /**
         * 参考価格取得
         * @param listPrice 通常販売価格
         */
        public int listPrice
        {
            get;
            set;
        }

        /**
         * 割引率取得
         * @return discountRate 割引率
         */

        /**
         * 割引率取得
         * @param discountRate 割引率
         */
        public int discountRate
        {
            get;
            set;
        }

        /**
         * 割引対象価格取得
         * @return discountPrice 割引対象価格
         */

        /**
         * 割引対象価格取得
         * @param discountPrice 割引対象価格
         */
        public int discountPrice
        {
            get;
            set;
        }

        /**
         * 商品URL取得
         * @return itemUrl 商品URL
         */

        /**
         * 商品URL取得
         * @param itemUrl 商品URL
         */
        public String itemUrl
        {
            get;
            set;
        }

        /**
         * 商品アフィリエイトURL取得
         * @return affiliateUrl 商品アフィリエイトURL
         */

        /**
         * 商品アフィリエイトURL取得
         * @param affiliateUrl 商品アフィリエイトURL
         */
        public String affiliateUrl
        {
            get;
            set;
        }

        /**
         * 商品画像（小）URL取得
         * @return smallImageUrl 商品画像（小）URL
         */

        /**
         * 商品画像（小）URL設定
         * @param smallImageUrl 商品画像（小）URL
         */
        public String smallImageUrl
        {
            get;
            set;
        }

        /**
         * 商品画像（中）URL取得
         * @return mediumImageUrl 商品画像（中）URL
         */

        /**
         * 商品画像（中）URL設定
         * @param mediumImageUrl 商品画像（中）URL
         */
        public String mediumImageUrl
        {
            get;
            set;
        }

        /**
         * 商品画像（大）URL取得
         * @return largeImageUrl 商品画像（大）URL
         */

        /**
         * 商品画像（大）URL設定
         * @param largeImageUrl 商品画像（大）URL
         */
        public String largeImageUrl
        {
            get;
            set;
        }

        /**
         * 在庫処理情報取得
         * @return availability 在庫処理情報
         */

        /**
         * 在庫処理情報設定
         * @param availability 在庫処理情報
         */
        public string availability
        {
            get;
            set;
        }

        /**
         * 送料フラグ取得
         * @return postageFlag 送料フラグ
         */

        /**
         * 送料フラグ設定
         * @param postageFlag 送料フラグ
         */
        public int postageFlag
        {
            get;
            set;
        }

        /**
         * 数量限定フラグ取得
         * @return limitedFlag 数量限定フラグ
         */

        /**
         * 数量限定フラグ設定
         * @param limitedFlag 数量限定フラグ
         */
        public int limitedFlag
        {
            get;
            set;
        }

        /**
         * 書評を書いたユーザーの数を取得
         * @return reviewCount 書評を書いたユーザーの数
         */

        /**
         * 書評を書いたユーザーの数を設定
         * @param reviewCount 書評を書いたユーザーの数
         */
        public int reviewCount
        {
            get;
            set;
        }

        /**
         * 書評を書いたユーザーが平均した評価値を取得
         * @return reviewAverage 書評を書いたユーザーが平均した評価値
         */

        /**
         * 書評を書いたユーザーが平均した評価値を設定
         * @param reviewAverage 書評を書いたユーザーが平均した評価値
         */
        public string reviewAverage
        {
            get;
            set;
        }

        /**
         * 楽天内ジャンルIDを取得
         * @return booksGenreId 楽天内ジャンルID
         */

        /**
         * 楽天内ジャンルIDを設定
         * @param booksGenreId 楽天内ジャンルID
         */
        public String booksGenreId
        {
            get;
            set;
        }

        /**
         * 商品区分を取得
         * @return itemType 商品区分
         */

        /**
         * 商品区分を設定
         * @param itemType 商品区分
         */
        public BooksItemType itemType
        {
            get;
            set;
        }
        
    }
}
