namespace EvroLin.SweetMagic.amazon.data
{
    /// <summary>
    /// Amazonでのアイテム検索のときの、IDの種別
    /// </summary>
    public enum AmazonItemIdType
    {
        /// <summary>指定なし</summary>
        none = 0,

        /// <summary>ASIN</summary>
        asin = 1,

        /// <summary>SKU</summary>
        sku = 2,

        /// <summary>UPC</summary>
        upc = 3,

        /// <summary>EAN</summary>
        ean = 4,

        /// <summary>ISBN</summary>
        isbn = 5,

        /// <summary>JAN</summary>
        jan = 6
    }
}
