namespace EvroLin.SweetMagic.amazon.data
{
    /// <summary>
    /// Amazonでのアイテムの状態
    /// </summary>
    public enum AmazonItemCondition
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>新品</summary>
        New = 1,

        /// <summary>中古</summary>
        Used = 2,

        /// <summary>コレクター商品</summary>
        Collectible = 3,

        /// <summary>再生品</summary>
        Refurbished = 4,

        /// <summary>すべて</summary>
        All = 5
    }
}
