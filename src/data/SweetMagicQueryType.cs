/*
 * Search sources a query can target: amazon, rakuten and rakuten_books.
 */
namespace EvroLin.SweetMagic.data
{
    /// <summary>
    /// 検索の種別
    /// </summary>
    public enum SweetMagicQueryType
    {
        amazon,
        rakuten,
        rakuten_books
    }
}
