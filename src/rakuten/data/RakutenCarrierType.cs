namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// キャリアタイプ
    /// </summary>
    public enum RakutenCarrierType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        none = -1,

        /// <summary>
        /// PCのみ
        /// </summary>
        pc,

        /// <summary>
        /// モバイルのみ
        /// </summary>
        mobile,

        /// <summary>
        /// スマートフォンのみ
        /// </summary>
        /// <remarks>
        /// 楽天ブック検索では未対応です。</remarks>
        smartphone
    }
}
