namespace EvroLin.SweetMagic.rakuten.data
{
    /// <summary>
    /// 在庫状況フラグ
    /// </summary>
    public enum BooksAvailability
    {
        /// <summary>
        /// 未指定
        /// </summary>
        none = -1,

        /// <summary>
        /// 全て（在庫状況の設定指定が無い場合はこちらが設定されます）
        /// </summary>
        all = 0,

        /// <summary>
        /// 在庫あり
        /// </summary>
        inStock = 1,

        /// <summary>
        /// 3～7日程度で発送
        /// </summary>
        around3_7days = 2,

        /// <summary>
        /// 3～9日程度で発送
        /// </summary>
        around3_9days = 3,

        /// <summary>
        /// メーカー取り寄せ
        /// </summary>
        makerOrder = 4,

        /// <summary>
        /// 予約受付中
        /// </summary>
        reservation = 5,

        /// <summary>
        /// 在庫確認
        /// </summary>
        confirm = 6
    }
}
