using System;
using System.Collections.Generic;


namespace EvroLin.SweetMagic.rakuten.data
{

    /**
     * 楽天商品情報 商品情報
     * createDay   : 2012/02/24
     * lastUpdate  : 2012/02/24
     * version     : 1.0.0
     */
    public class RakutenItemInfo
    {

        /**
         * 商品名（略称）取得
         * @return itemName 商品名（略称）
         */

        /**
         * 商品名（略称）設定
         * @param itemName 商品名（略称）
         */
        public String itemName { get; set; }


        /**
         * キャッチコピー取得
         * @return catchCopy キャッチコピー
         */

        /**
         * キャッチコピー設定
         * @param catchCopy キャッチコピー
         */
        public String catchCopy { get; set; }

        /**
         * 商品番号取得
         * @return itemCode 商品番号
         */

        /**
         * 商品番号設定
         * @param itemCode 商品番号
         */
        public String itemCode { get; set; }

        /**
         * 商品価格表示用金額取得
         * @return itemPrice 商品価格表示用
         */

        /**
         * 商品価格表示用金額設定
         * @param itemPrice 商品価格表示用金額
         */
        public int itemPrice { get; set; }

        /**
         * 商品説明文取得
         * @return itemCaption 商品説明文
         */

        /**
         * 商品説明文設定
         * @param itemCaption 商品説明文
         */
        public String itemCaption { get; set; }


        /**
         * 商品URL取得
         * @return itemUrl 商品URL
         */

        /**
         * 商品URL設定
         * @param itemUrl 商品URL
         */
        public String itemUrl { get; set; }

        /**
         * 商品URLアフィリエイトURL取得
         * @return affiliateUrl 商品URLアフィリエイトURL
         */

        /**
         * 商品URLアフィリエイトURL設定
         * @param affiliateUrl 商品URLアフィリエイトURL
         */
        public String affiliateUrl { get; set; }

        /**
         * 画像フラグ取得
         * @return imageFlag 画像フラグ
         */

        /**
         * 画像フラグ設定
         * @param imageFlag 画像フラグ
         */
        public int imageFlag { get; set; }

        /**
         * 商品画像URL(中サイズ) (最大3つ)取得
         * @return mediumImageUrls 商品画像URL(中サイズ) (最大3つ)
         */

        /**
         * 商品画像URL(中サイズ) (最大3つ)取得
         * @param mediumImageUrls 商品画像URL(中サイズ) (最大3つ)
         */
        public List<String> mediumImageUrls { get; set; }

        /**
         * 商品画像URL(小サイズ) (最大3つ)取得
         * @return smallImageUrls 商品画像URL(小サイズ) (最大3つ)
         */

        /**
         * 商品画像URL(小サイズ) (最大3つ)取得
         * @param smallImageUrls 商品画像URL(小サイズ) (最大3つ)
         */
        public List<String> smallImageUrls { get; set; }

        /**
         * 在庫処理内容取得
         * @return availability 在庫処理内容
         */

        /**
         * 在庫処理内容取得
         * @param availability 在庫処理内容
         */
        public int availability { get; set; }

        /**
         * 税表示フラグ取得
         * @return taxFlag 税表示フラグ
         */

        /**
         * 税表示フラグ設定
         * @param taxFlag 税表示フラグ
         */
        public int taxFlag { get; set; }

        /**
         * 送料フラグ取得
         * @return postageFlag 送料フラグ
         */

        /**
         * 送料フラグ設定
         * @param postageFlag 送料フラグ
         */
        public int postageFlag { get; set; }

        /**
         * クレジットカード取扱フラグ取得
         * @return creditCardFlag クレジットカード取扱フラグ
         */

        /**
         * クレジットカード取扱フラグ設定
         * @param creditCardFlag クレジットカード取扱フラグ
         */
        public int creditCardFlag { get; set; }

        /**
         * 年間ショップオブザイヤー受賞フラグ取得
         * @return shopOfYearFlag 年間ショップオブザイヤー受賞フラグ
         */

        /**
         * 年間ショップオブザイヤー受賞フラグ設定
         * @param shopOfTheYearFlag 年間ショップオブザイヤー受賞フラグ
         */
        public int shopOfTheYearFlag { get; set; }

        /**
         * 海外配送対応フラグ取得
         * @return shipOverseasFlag 海外配送対応フラグ
         */

        /**
         * 海外配送対応フラグ設定
         * @param shipOverseasFlag 海外配送対応フラグ
         */
        public int shipOverseasFlag { get; set; }

        /**
         * 海外配送対応地域取得
         * @return shipOverseasArea 海外配送対応地域
         */

        /**
         * 海外配送対応地域設定
         * @param shipOverseasArea 海外配送対応地域
         */
        public string shipOverseasArea { get; set; }

        /**
         * あす楽対応フラグ取得
         * @return asurakuFlag あす楽対応フラグ
         */

        /**
         * あす楽対応フラグ設定
         * @param asurakuFlag あす楽対応フラグ
         */
        public int asurakuFlag { get; set; }

        /**
         * あす楽締め時刻取得
         * @param asurakuClosingTime あす楽締め時刻
         */

        /**
         * あす楽締め時刻設定
         * @param asurakuClosingTime あす楽締め時刻
         */
        public string asurakuClosingTime { get; set; }

        /**
         * あす楽地域取得
         * @return asurakuArea あす楽地域
         */

        /**
         * あす楽地域設定
         * @param asurakuArea あす楽地域
         */
        public string asurakuArea { get; set; }

        /**
         * アフィリエイト料率取得
         * @return affiliateRate アフィリエイト料料率
         */

        /**
         * アフィリエイト料料率設定
         * @param affiliateRate アフィリエイト料料率
         */
        public double affiliateRate { get; set; }

        /**
         * 商品誕生日取得
         * @return startTime 商品誕生日
         */

        /**
         * 商品誕生日設定
         * @param startTime 商品誕生日
         */
        public string startTime { get; set; }

        /**
         * 商品更新日取得
         * @param endTime 商品更新日
         */

        /**
         * 商品更新日設定
         * @param endTime 商品更新日
         */
        public string endTime { get; set; }

        /**
         * レビュー件数取得
         * @return reviewCount レビュー件数
         */

        /**
         * レビュー件数設定
         * @param reviewCount レビュー件数
         */
        public int reviewCount { get; set; }

        /**
         * レビュー平均点取得
         * @return reviewAverage レビュー平均点
         */

        /**
         * レビュー平均点設定
         * @param reviewAverage レビュー平均点
         */
        public double reviewAverage { get; set; }

        /**
         * 付与ポイント倍率取得
         */
        public int pointRate { get; set; }

        /**
         * 付与ポイント倍率取得開始日時
         */
        public string pointRateStartTime { get; set; }

        /**
         * 付与ポイント倍率取得終了日時
         */
        public string pointRateEndTime { get; set; }

        /**
         * 送料無料フラグ取得
         * @return giftFlag 送料無料フラグ
         */

        /**
         * 送料無料フラグ設定
         * @param giftFlag 送料無料フラグ
         */
        public int giftFlag { get; set; }

        /**
         * ショップ名取得
         * @return shopName ショップ名
         */

        /**
         * ショップ名設定
         * @param shopName ショップ名
         */
        public string shopName { get; set; }

        /**
         * ショップ番号取得
         * @return shopCode ショップ番号
         */

        /**
         * ショップ番号設定
         * @param shopCode ショップ番号
         */
        public string shopCode { get; set; }

        /**
         * ショップURL取得
         * @return shopUrl ショップURL
         */

        /**
         * ショップURL設定
         * @param shopUrl ショップURL
         */
        public string shopUrl { get; set; }

        /**
         * ショップURLアフィリエイトURL取得
         * @return shopAffiliateUrl ショップURLアフィリエイトURL
         */

        /**
         * ショップURLアフィリエイトURL設定
         * @param shopAffiliateUrl ショップURLアフィリエイトURL
         */
        public string shopAffiliateUrl { get; set; }

        /**
         * ジャンルID取得
         * @return genreId ジャンルID
         */

        /**
         * ジャンルID設定
         * @param genreId ジャンルID
         */
        public string genreId { get; set; }

        /**
         * タグ取得
         * @return tids タグ
         */

        /**
         * タグ設定
         * @param tids タグ
         */
        public List<int> tagIds { get; set; }
    }
}
