/*
 * Holds the fixed strings used to build product searches against a marketplace API with Amazon's
 * parameter vocabulary. These cover search index categories, sort keys, item conditions, item ID
 * types, a page cap of 10 and the "jp" locale code. Static arrays group the category names for the
 * Japanese and US marketplaces. The last two arrays hold top-level browse node names and numeric
 * node IDs, 24 entries each, laid out in matching rows. There are no methods or mutable fields, so
 * callers only read values and no call order applies.
 */
namespace EvroLin.SweetMagic.amazon
{
    /// <summary>
    /// Amazon定数
    /// </summary>
    public class AmazonConstants
    {

        // SearchIndex
        public const string searchIndexAll = "All";                      // 総合SEARCH
        /// <summary>
        /// Every value here is a const, so it is copied into each assembly that uses it when that
        /// assembly is built. Changing a value means rebuilding those callers, or they keep the old
        /// string.
        /// </summary>
        public const string searchIndexApparel = "Apparel";              // 重視_アパレル
        public const string searchIndexAutomotive = "Automotive";        // 車＆バイク

        /// <summary>
        /// The Japanese search index list further down is built from these constants, so editing a
        /// value here also changes that list.
        /// </summary>
        public const string searchIndexBaby = "Baby";                    // ベビー&マタニティ
        public const string searchIndexBeauty = "Beauty";                // ビューティー
        public const string searchIndexBooks = "Books";                  // 本
        public const string searchIndexClassical = "Classical";        // クラシック

        public const string searchIndexDVD = "DVD";                      // アニメ / DVD
        public const string searchIndexElectronics = "Electronics";      // 家電＆カメラ

        /// <summary>
        /// ForeignBooks, Grocery, Hobbies and HomeImprovement appear in the Japanese list but not
        /// in the US list below, so these indexes are not shared across both marketplaces.
        /// </summary>
        public const string searchIndexForeignBooks = "ForeignBooks";    // 洋書
        public const string searchIndexGrocery = "Grocery";              // 食品＆飲料

        public const string searchIndexHealthPersonalCare = "HealthPersonalCare";  // ヘルスケア ＆ 衛生用品
        public const string searchIndexHobbies = "Hobbies";                        // ホビー
        public const string searchIndexHomeImprovement = "HomeImprovement";        // DIY ・ 工具

        public const string searchIndexJewelry = "Jewelry";              // ジュエリー

        public const string searchIndexKitchen = "Kitchen";              // ホーム ＆ キッチン
        public const string searchIndexMusic = "Music";                  // ミュージック
        /// <summary>
        /// MusicTracks is in the Japanese search index list but not in the top-level browse node
        /// name list at the end of the class.
        /// </summary>
        public const string searchIndexMusicTracks = "MusicTracks";      // デジタルミュージック

        /// <summary>
        /// OfficeProducts is also left out of the browse node name list, though it is still
        /// accepted as a Japanese search index.
        /// </summary>
        public const string searchIndexOfficeProducts = "OfficeProducts"; // 文房具 ・ オフィス用品

        public const string searchIndexShoes = "Shoes";                 // 重視_シューズ

        public const string searchIndexSoftware = "Software";            // ソフトウェア
        public const string searchIndexSportingGoods = "SportingGoods";  // スポーツ用品
        public const string searchIndexToys = "Toys";                   // おもちゃ

        public const string searchIndexVHS = "VHS";                      // VHS

        public const string searchIndexVideo = "Video";                  // DVD / ブルーレイ

        public const string searchIndexVideoGames = "VideoGames";        // ビデオゲーム
        public const string searchIndexWatches = "Watches";              // 時計


        // SortTypes
        public const string sortTypePrice = "price";                     // 価格（低→高）
        /// <summary>
        /// A leading minus turns a sort key into its reverse. For example, "price" gives low to
        /// high and "-price" gives high to low, and titlerank, releasedate and mfg-age-min follow
        /// the same pattern.
        /// </summary>
        public const string sortTypePriceDesc = "-price";                // 価格（高→低）

        public const string sortTypeRelevanceRank = "relevancerank";
        public const string sortTypeSalesRank = "salesrank";

        public const string sortTypeReviewRank = "reviewrank";
        public const string sortTypePSRank = "psrank";
        public const string sortTypeTitleRank = "titlerank";             //　旧：英数（数→記）
        public const string sortTypeTitleRankDesc = "-titlerank";        //　旧：英数（記→数）


        public const string sortTypePriceRank = "pricerank";             //　旧：おすすめ順（高い→低い）
        /// <summary>
        /// This key reverses pricerank with an "inverse-" prefix instead of a leading minus, so a
        /// minus cannot be prepended to build its reverse.
        /// </summary>
        public const string sortTypeInversePriceRank = "inverse-pricerank";        //　旧：おすすめ順（低い→高い）
        public const string sortTypeDateRank = "daterank";               //　新着順

        public const string sortTypeReleaseDate = "releasedate";        // 発売日（新しい順）
        public const string sortTypeReleaseDateDesc = "-releasedate";    // 発売日（古い順）

        /// <summary>
        /// Both age sort keys already contain hyphens. The descending form only adds one more at
        /// the front, so the sign has to be checked at the first character only.
        /// </summary>
        public const string sortTypeMfgAgeMin = "mfg-age-min";           // 対象年齢（低→高）
        public const string sortTypeMfgAgeMinDesc = "-mfg-age-min";      // 対象年齢（高→低）


        // Conditions
        public const string conditionNew = "New";                       // 新品
        public const string conditionCollectible = "Collectible";        // 中古 - ほぼ新品
        public const string conditionRefurbished = "Refurbished";        // 中古 - 再生品
        public const string conditionUsed = "Used";                    // 中古 - 非常に良い, 中古 - 良い, 中古 - 可
        /// <summary>
        /// This holds the same string "All" as searchIndexAll. The two constants are only told
        /// apart by the parameter they are sent in, not by their value.
        /// </summary>
        public const string conditionAll = "All";                        // すべて

        // ItemIdTypes
        public const string itemIdASIN = "ASIN";
        /// <summary>
        /// Each ID type constant's name matches its value. EAN and JAN are separate entries even
        /// though both are barcode-style numbers.
        /// </summary>
        public const string itemIdEAN = "EAN";
        public const string itemIdJAN = "JAN";
        public const string itemIdSKU = "SKU";
        public const string itemIdUPC = "UPC";
        public const string itemIdISBN = "ISBN";

        // 最大ページ
        public const int maxPage = 10;

        // 地域コード
        public const string amazon_locale_japan = "jp";


        // SearchIndexリスト
        public static readonly string[] amazon_jp_searchindex_list =
         new string[] { 
             searchIndexAll, searchIndexApparel, searchIndexAutomotive, searchIndexBaby, searchIndexBeauty,
             searchIndexBooks, searchIndexClassical, 
             searchIndexDVD, searchIndexElectronics,  
             searchIndexForeignBooks, searchIndexGrocery, 
             searchIndexHealthPersonalCare, searchIndexHobbies, searchIndexHomeImprovement,
             searchIndexJewelry, searchIndexKitchen, searchIndexMusic, searchIndexMusicTracks,
             searchIndexOfficeProducts,
             searchIndexShoes, 
             searchIndexSoftware, searchIndexSportingGoods, searchIndexToys,
             searchIndexVHS, searchIndexVideo, searchIndexVideoGames, searchIndexWatches
         };

        /// <summary>
        /// The US list uses string literals rather than the constants above, so editing a constant
        /// does not touch it. It also holds names with no matching constant here, such as
        /// DigitalMusic, KindleStore and PetSupplies. Static readonly fixes only the array
        /// reference, so an element assigned by one caller is seen by every other reader of this
        /// shared array.
        /// </summary>
        public static readonly string[] amazon_com_searchindex_list =
         new string[] { 
            "All", "Apparel", "Automotive", "Baby", "Beauty"
,"Books", "Classical"
, "DigitalMusic", "MP3Downloads", "DVD", "Electronics"
, "GourmetFood", "HealthPersonalCare", "HomeGarden"
, "Industrial", "Jewelry", "KindleStore", "Kitchen"
, "Magazines"
, "Merchants", "Miscellaneous", "Music", "MusicalInstruments"
, "MusicTracks", "OfficeProducts", "OutdoorLiving", "PCHardware"
, "PetSupplies", "Photo", "Shoes", "SilverMerchants"
, "Software", "SportingGoods", "Tools", "Toys"
, "UnboxVideo", "VHS", "Video", "VideoGames"
, "Watches", "Wireless", "WirelessAccessories"
         };



        //	Apparel	アパレル
        //	Automotive	車＆バイク
        //	Baby	ベビー＆マタニティ
        //	Beauty	ビューティー
        //	Books	本
        //	Classical	クラシック
        //	DVD	アニメ / DVD
        //	Electronics	家電＆カメラ
        //	ForeignBooks	洋書
        //	Grocery	食品＆飲料
        //	HealthPersonalCare	ヘルスケア ＆ 衛生用品
        //	Hobbies	ホビー
        //	HomeImprovement	DIY ・ 工具
        //	Jewelry	ジュエリー
        //	Kitchen	ホーム ＆ キッチン
        //	Music	ミュージック
        //	Shoes	シューズ
        //	Software	ソフトウェア
        //	SportingGoods	スポーツ用品
        //	Toys	おもちゃ
        //	VHS	VHS
        //	Video	DVD / ブルーレイ
        //	VideoGames	ビデオゲーム
        //	Watches	時計


        // 日本
        // ブラウザノードリスト
        // カテゴリ階層トップのブラウザノードネームリスト
        public static readonly string[] amazonJpBrowserNodeNameTopList =
                                new string [] { 	
                                    "Apparel"	,"Automotive"	,"Baby"	,"Beauty"	,"Books" 	,"Classical", 
                                        "DVD"	,"Electronics"	,"ForeignBooks",
                                     "Grocery"	,"HealthPersonalCare"	,"Hobbies"	,"HomeImprovement"	,"Jewelry" 	,
                                        "Kitchen"	,"Music"	,"Shoes",
                                        "Software"	,"SportingGoods"	,"Toys"	,"VHS"	,"Video"	,"VideoGames"	,"Watches"};
        /// <summary>
        /// カテゴリ階層トップのブラウザノードネームリスト
        /// </summary>
        public static readonly string[] amazonJpBrowserNodeIdTopList = new string[] {
                                            "361245011","2017305051","344919011","52391051","465610","701040",
                                                "562002","3210991","52231011",
                                             "57240051","161669011","133321861","2016930051","85896051","3839151",
                                                "562032","2016927051","637630",
                                                "14315361","13299551","2130989051","561972","637872","331952011"};
    }
}
