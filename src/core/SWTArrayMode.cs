namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// SweetMagic 配列モード
    /// </summary>
    public enum SWTArrayMode
    {
        /// <summary>独立変数</summary>
        notarray,

        /// <summary>Listの場合</summary>
        list,

        /// <summary>配列の場合</summary>
        array
    }
}
