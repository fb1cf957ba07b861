namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 年齢層タイプ
    /// </summary>
    public enum RakutenAgeType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        none = -1,

        /// <summary>
        /// 10代
        /// </summary>
        age10,

        /// <summary>
        /// 20代
        /// </summary>
        age20,

        /// <summary>
        /// 30代
        /// </summary>
        age30,

        /// <summary>
        /// 40代
        /// </summary>
        age40,

        /// <summary>
        /// 50代
        /// </summary>
        age50
    }
}
