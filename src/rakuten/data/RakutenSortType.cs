namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 検索結果のソート種別
    /// </summary>
    public enum RakutenSortType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        none = -1,

        /// <summary>
        /// 標準
        /// </summary>
        standard = 0,

        /// <summary>
        /// アフィリエイト料率の低い順
        /// </summary>
        affiliateRateAsc = 2,

        /// <summary>
        /// アフィリエイト料率の高い順
        /// </summary>
        affiliateRateDesc = 3,

        /// <summary>
        /// レビュー件数の少ない順
        /// </summary>
        reviewCountAsc = 4,

        /// <summary>
        /// レビュー件数の多い順
        /// </summary>
        reviewCountDesc = 5,

        /// <summary>
        /// レビューの平均、低い順
        /// </summary>
        reviewAverageAsc = 6,

        /// <summary>
        /// レビューの平均、高い順
        /// </summary>
        reviewAverageDesc = 7,

        /// <summary>
        /// 安い順
        /// </summary>
        itemPriceAsc = 8,

        /// <summary>
        /// 高い順
        /// </summary>
        itemPriceDesc = 9,

        /// <summary>
        /// 商品情報の更新が、過去の順
        /// </summary>
        updateTimestampAsc = 10,

        /// <summary>
        /// 商品情報の更新が、最新の順
        /// </summary>
        updateTimestampDesc = 11
    }
}
