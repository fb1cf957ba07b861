/*
 * Collects the application's fixed values: its ID, name and version numbers, the file format
 * version that loaded templates are checked against, and file-dialog filters in the WinForms
 * "description|pattern" pair format. It also holds search-target and search-kind codes, each with
 * a display name, join-operator codes with their symbols, action type codes, and captions and
 * codes for the category and project editors. Most are const, but currentVersion, the filters and
 * the resource name are static fields.
 */
namespace EvroLin.SweetMagic.data
{
    public class SweetMagicConstants
    {
        // SweetMagicのバージョン情報
        // SweetMagicアプリケーションID
        public const int currentAppId = 3;

        // SweetMagicアプリケーション名
        public const string currentAppName = "SweetMagic";

        // SweetMagicメジャーバージョン
        public const int currentMajorVersion = 1;

        // SweetMagicのマイナーバージョン
        public const int currentMinorVersion = 0;

        // 過去のメジャーバージョンのうち参照可能な最小バージョン
        public const int minMajorVersion = 1;

        // データ保持ファイルのバージョン
        public static decimal currentVersion = 1.0M;

        // トライアル期間
        public const int trialInterval = 14;

        // テンプレートファイルの拡張子
        public static string dialogFilter_template = "SweetMagicテンプレートファイル|*.swmt|すべてのファイル(*.*)|*.*";

        // プロジェクトファイルの拡張子
        public static string dialogFilter_project = "SweetMagicプロジェクトファイル|*.swmp|すべてのファイル(*.*)|*.*";

        // CSVファイルの拡張子
        public static string dialogFilter_csvfile = "CSVファイル|*.csv|すべてのファイル(*.*)|*.*";

        // テキストファイルの拡張子
        public static string dialogFilter_contentfile = "HTMLファイル|*.html|XMLファイル|*.xml|JSONファイル|*.json|テキストファイル|*.txt|すべてのファイル(*.*)|*.*";

        // テンプレートファイルフォーマットバージョン
        public const string currentFileVersion = "1.0";

        // 検索先指定
        public const string target_amazon = "amazon";
        /// <summary>
        /// Each search-target code has a display name carrying the same suffix just below, e.g.
        /// target_books pairs with target_name_books.
        /// </summary>
        public const string target_rakuten = "rakuten";
        public const string target_books = "rakutenbooks";

        public const string target_name_amazon = "Amazon";
        public const string target_name_rakuten = "楽天市場";
        public const string target_name_books = "楽天ブックス";


        // 楽天市場
        // 楽天市場検索API種類
        public const string searchType_rakuten_itemSearch = "itemsearch";
        /// <summary>
        /// Rakuten market search kinds; each code pairs with the rakuten_name_ caption of the same
        /// suffix.
        /// </summary>
        public const string searchType_rakuten_rankingSearch = "rankingsearch";

        public const string rakuten_name_itemSearch = "商品検索";
        public const string rakuten_name_rankingSearch = "ランキング検索";

        // 楽天市場本検索API種類
        public const string searchType_book_totalSearch = "total";
        /// <summary>
        /// Book search kinds; the eight codes pair with the eight book_name_ captions below by
        /// suffix.
        /// </summary>
        public const string searchType_book_bookSearch = "book";
        public const string searchType_book_cdSearch = "cd";
        public const string searchType_book_dvdSearch = "dvd";
        public const string searchType_book_foreignSearch = "foreign";
        public const string searchType_book_magazineSearch = "magazine";
        public const string searchType_book_gameSearch = "game";
        public const string searchType_book_softwareSearch = "software";

        public const string book_name_totalSearch = "総合検索";
        public const string book_name_bookSearch = "書籍検索";
        public const string book_name_cdSearch = "CD検索";
        public const string book_name_dvdSearch = "DVD検索";
        public const string book_name_foreignSearch = "洋書検索";
        public const string book_name_magazineSearch = "雑誌検索";
        public const string book_name_gameSearch = "ゲーム検索";
        public const string book_name_softwareSearch = "ソフトウェア検索";


        // CSV出力のルートタグ名
        public const string args_root_caption = "引数リスト";
        /// <summary>
        /// Root captions for the join-condition list and the output-item list, next to
        /// args_root_caption above.
        /// </summary>
        public const string csv_keyroot_caption = "JOIN条件リスト";
        public const string csv_memberroot_caption = "出力項目リスト";

        // ネームスペース
        public const string targetNameSpace = "EvroLin.SweetMagic";


        /// <summary>
        /// Join operator codes; each pairs with the joinsymbol_ entry of the same suffix, e.g.
        /// jointype_greaterequal with "&gt;=".
        /// </summary>
        public const string jointype_equal = "equal";
        public const string jointype_greater = "greater";
        public const string jointype_greaterequal = "greaterequal";
        public const string jointype_less = "less";
        public const string jointype_lessequal = "lessequal";
        public const string jointype_notequal = "notequal";

        public const string joinsymbol_equal = "=";
        public const string joinsymbol_greater = ">";
        public const string joinsymbol_greaterequal = ">=";
        public const string joinsymbol_less = "<";
        public const string joinsymbol_lessequal = "<=";
        public const string joinsymbol_notequal = "!=";

        /// <summary>
        /// The two action kinds, csv and content, are also the two cases SweetMagicProjectInfo
        /// switches on through SweetMagicActionType.
        /// </summary>
        public const string actiontype_csv = "csv";
        public const string actiontype_content = "content";

        public const string caption_newproject = "新規プロジェクト";
        public const string caption_editproject = "プロジェクトの編集";

        /// <summary>
        /// Name given to the root node built by SweetMagicQueryCategory.getRootCategory.
        /// </summary>
        public const string root_category = "ルートカテゴリ";

        /// <summary>
        /// Integer codes for adding, modifying and deleting a category, the same type as the
        /// orderType parameter of SweetMagicCategoryMenuDelegate.
        /// </summary>
        public const int categoryorder_add = 0;
        public const int categoryorder_modify = 1;
        public const int categoryorder_delete = 2;

        /// <summary>
        /// Manifest resource name: the targetNameSpace prefix followed by folder and file name, the
        /// form .NET uses for embedded resources.
        /// </summary>
        public static string resource_folder_image = "EvroLin.SweetMagic.resource.standardYellow Folder Closed.ico";

        public const string manual_baseurl = "http://manual.example/sweetmagic/";
    }
}
