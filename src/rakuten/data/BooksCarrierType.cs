namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 楽天ブック検索のキャリアタイプ
    /// </summary>
    public enum BooksCarrierType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        none = -1,

        /// <summary>
        /// PCのみ
        /// </summary>
        pc = 0,

        /// <summary>
        /// モバイルのみ
        /// </summary>
        mobile = 1
    }
}
