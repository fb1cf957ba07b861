namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 楽天ランキング 商品情報
    /// </summary>
    public class RankingItemInfo : RakutenItemInfo
    {
        /// <summary>
        /// 順位
        /// </summary>
        public int rank { get; set; }

        /// <summary>
        /// キャリア
        /// </summary>
        public int carrier { get; set; }
    }
}
