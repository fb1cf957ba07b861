namespace EvroLin.SweetMagic.rakuten
{
    /// <summary>
    /// 楽天ブック検索のアイテムタイプ
    /// </summary>
    public enum BooksItemType
    {
        /// <summary>
        /// 総合
        /// </summary>
        total,

        /// <summary>
        /// 本
        /// </summary>
        book,

        /// <summary>
        /// CD
        /// </summary>
        cd,

        /// <summary>
        /// DVD
        /// </summary>
        dvd,

        /// <summary>
        /// 洋書
        /// </summary>
        foreign,

        /// <summary>
        /// 雑誌
        /// </summary>
        magazine,

        /// <summary>
        /// ゲーム
        /// </summary>
        game,

        /// <summary>
        /// ソフトウェア
        /// </summary>
        software
    }
}
