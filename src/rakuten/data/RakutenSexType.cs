namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 性別の種別
    /// </summary>
    public enum RakutenSexType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        none = -1,

        /// <summary>
        /// 男性
        /// </summary>
        man,

        /// <summary>
        /// 女性
        /// </summary>
        woman
    }
}
