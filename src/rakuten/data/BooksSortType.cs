namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 楽天ブック検索でのSortのタイプ
    /// </summary>
    public enum BooksSortType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        none = -1,

        /// <summary>
        /// ランキング ("standard")
        /// </summary>
        standard = 0,

        /// <summary>
        /// 売れている順
        /// </summary>
        sales = 1,

        /// <summary>
        /// 発売日の古い順
        /// </summary>
        releaseDate = 2,

        /// <summary>
        /// 発売日の新しい順
        /// </summary>
        releaseDateDesc = 3,

        /// <summary>
        /// 価格の安い順("+itemPrice")
        /// </summary>
        itemPrice = 4,

        /// <summary>
        /// 価格の高い順("-itemPrice")
        /// </summary>
        itemPriceDesc = 5,

        /// <summary>
        /// レビュー件数が多い順（"+reviewCount"）
        /// </summary>
        reviewCount = 6,

        /// <summary>
        /// レビュー平均点が高い順（"+reviewAverage"）
        /// </summary>
        reviewAverage = 7
    }
}
