namespace EvroLin.SweetMagic.amazon.data
{
    /// <summary>
    /// Amazonでのアイテム検索のときの、Sort方式
    /// </summary>
    /// <remarks>
    /// 中途半端に用意しているので、Sort追加をしていない</remarks>
    public enum AmazonSearchSortType
    {
        /// <summary>
        /// 指定なし はまだなし
        /// </summary>
        none,

        /// <summary>
        /// 売れている順にソート
        /// </summary>
        sales,

        /// <summary>
        /// 価格の安い順にソート はまだなし
        /// </summary>
        price,

        /// <summary>
        /// 価格の高い順にソート はまだなし
        /// </summary>
        pricedesc,

        /// <summary>
        /// コンテンツ名の アルファベット 昇順 はまだなし
        /// </summary>
        /// <remarks>
        /// 他のコンテンツ種別では、あいうえお順に並べ替えます。</remarks>
        title,

        /// <summary>
        /// コンテンツ名の アルファベット 降順 はまだなし
        /// </summary>
        /// <remarks>
        /// 他のコンテンツ種別では、あいうえお逆順に並べ替えます。</remarks>
        titledesc,

        /// <summary>
        /// 発売日順にソート はまだなし
        /// </summary>
        release,

        /// <summary>
        /// 発売日の遅い順にソート はまだなし
        /// </summary>
        releasedesc,

        /// <summary>
        /// 出版日順にソート はまだなし
        /// </summary>
        publish,

        /// <summary>
        /// Amazon内での関連性順にソート はまだなし
        /// </summary>
        /// <remarks>
        /// このソートモードを指定しない場合はデフォルトのソート方法（多くの場合は売れている順）にソートされます。</remarks>
        relevancerank,

        /// <summary>
        /// カスタマーレビュー順にソート はまだなし
        /// </summary>
        reviewrank,

        /// <summary>
        /// ポイント順にソート はまだなし
        /// </summary>
        psrank,

        /// <summary>
        /// 対象年齢順にソート はまだなし
        /// </summary>
        mfgagemin,

        /// <summary>
        /// 対象年齢の上の年齢の順にソート はまだなし
        /// </summary>
        mfgagemindesc,
    }
}
