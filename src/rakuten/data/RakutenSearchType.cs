namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 楽天Webサービス検索
    /// </summary>
    public enum RakutenSearchType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        none = -1,

        /// <summary>
        /// 商品検索
        /// </summary>
        itemSearch,

        /// <summary>
        /// ランキング検索
        /// </summary>
        rankingSearch
    }
}
