namespace EvroLin.SweetMagic.amazon.data
{
    /// <summary>
    /// Amazonの検索で使用するクエリ
    /// このクラスはクローンを実装しているので、
    /// privateメンバを追加した場合はそちらも適当に処理のこと
    /// </summary>
    public class AmazonSearchQuery
    {
        /// <summary>
        /// キーワードを設定
        /// </summary>
        public string keywords { get; set; }

        /// <summary>
        /// ItemID
        /// </summary>
        public string itemId { get; set; }

        /// <summary>
        /// ItemIDの検索を行うか
        /// </summary>
        public AmazonItemIdType idType { get; set; }
        
        /// <summary>
        /// ブラウズノードに対する検索情報
        /// </summary>
        public BrowserNodeInfo browserNode { get; set; }

        /// <summary>
        /// 検索カテゴリ
        /// </summary>
        public string searchIndex { get; set; }

        /// <summary>
        /// 検索結果のソート情報
        /// </summary>
        public AmazonSearchSortType sortType { get; set; }

        /// <summary>
        /// 最大金額
        /// </summary>
        public int maxPrice { get; set; }

        /// <summary>
        /// 最小金額
        /// </summary>
        public int minPrice { get; set; }

        /// <summary>
        /// 在庫があるか
        /// </summary>
        public bool availability { get; set; }

        /// <summary>
        /// 取得する商品の状態
        /// </summary>
        public AmazonItemCondition condition { get; set; }

        /// <summary>
        /// 取得する最大のページ番号
        /// </summary>
        public int maxPage { get; set; }

        /// <summary>
        /// 取得する最小のページ番号
        /// </summary>
        public int minPage { get; set; }

        /// <summary>
        /// 検索国設定
        /// </summary>
        public string locale { get; set; }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public AmazonSearchQuery()
        {
            // 未設定
            keywords = null;
            // ソートなし
            sortType = AmazonSearchSortType.none;
            // ブラウズノードなし
            browserNode = null;
            // 最大金額なし
            maxPrice = -1;
            // 最小金額なし 
            minPrice = -1;
            // 未設定
            availability = false;
            // 未設定
            searchIndex = null;
            // 未設定
            condition = AmazonItemCondition.None;
            // 最大ページは1
            maxPage = 1;
            // 最小ページは1
            minPage = 1;
            // Defaults to the Japanese store; a caller must set this to search any other locale.
            locale = "jp";
        }

        /// <summary>
        /// インスタンスをクローンして返す
        /// </summary>
        /// <returns>クローンインスタンス</returns>
        public AmazonSearchQuery clone()
        {
            // Starts from constructor defaults, so a property not copied below keeps its default
            // in the clone rather than the source value.
            AmazonSearchQuery query = new AmazonSearchQuery();
            query.availability = availability;
            // Only the reference is copied, so the clone and the original share one
            // BrowserNodeInfo and changes to that node show through both.
            query.browserNode = browserNode;
            query.condition = condition;
            query.idType = idType;
            query.itemId = itemId;
            query.keywords = keywords;
            query.locale = locale;
            query.maxPage = maxPage;
            query.maxPrice = maxPrice;
            query.minPage = minPage;
            query.minPrice = minPrice;
            query.searchIndex = searchIndex;
            query.sortType = sortType;

            return query;
        }
    }
}
