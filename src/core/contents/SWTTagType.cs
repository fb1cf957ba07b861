namespace EvroLin.SweetMagic.core.contents
{
    /// <summary>
    /// SweetMagicでのタグType
    /// </summary>
    public enum SWTTagType
    {
        /// <summary>
        /// （コンパイル文）パラメーターにセットする
        /// </summary>
        swtSet,

        /// <summary>
        /// （コンパイル文）パラメーターをアウトプットへ出力する
        /// </summary>
        swtOut,

        /// <summary>
        /// （コンパイル文）条件分岐
        /// </summary>
        swtIf,

        /// <summary>
        /// （循環文）指定したパラメータ回数分回す。
        /// パラメーター配列を指定したら、要素数分回す。
        /// </summary>
        swtFor,

        /// <summary>
        /// 条件分岐を複数で表現したい時に使います
        /// </summary>
        swtChoose,

        /// <summary>
        /// タグの条件文
        /// </summary>
        swtWhen,

        /// <summary>
        /// タグの条件文
        /// </summary>
        swtOtherwise
    }
}
