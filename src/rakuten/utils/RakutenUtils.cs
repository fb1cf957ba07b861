/*
 * Converts Rakuten search types to and from the strings saved in files. Each direction goes
 * through one ordered array: the enum value cast to int is the index into the array, and the array
 * position of a string is the enum value read back. An index out of range, or a string not in the
 * array, throws SweetMagicException.
 */
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.rakuten.utils
{
    /// <summary>
    /// 楽天の検索タイプとファイルに保存する文字列との変換
    /// </summary>
    public static class RakutenUtils
    {
        /// <summary>
        /// Position is meaning: the string at index n is saved for the RakutenSearchType whose int
        /// value is n, so reordering this array or the enum changes how saved files read.
        /// </summary>
        private static readonly string[] shopSearchTypeStrings = {
            SweetMagicConstants.searchType_rakuten_itemSearch,
            SweetMagicConstants.searchType_rakuten_rankingSearch
        };

        /// <summary>
        /// Same rule for BooksItemType. There are eight entries, so only int values 0 to 7 are
        /// accepted.
        /// </summary>
        private static readonly string[] booksSearchTypeStrings = {
            SweetMagicConstants.searchType_book_totalSearch,
            SweetMagicConstants.searchType_book_bookSearch,
            SweetMagicConstants.searchType_book_cdSearch,
            SweetMagicConstants.searchType_book_dvdSearch,
            SweetMagicConstants.searchType_book_foreignSearch,
            SweetMagicConstants.searchType_book_magazineSearch,
            SweetMagicConstants.searchType_book_gameSearch,
            SweetMagicConstants.searchType_book_softwareSearch
        };

        /// <summary>
        /// 楽天市場の検索タイプ→文字列
        /// </summary>
        public static string getRakutenShopSearchTypeString(RakutenSearchType searchType)
        {
            return getString(shopSearchTypeStrings, (int)searchType);
        }

        /// <summary>
        /// 文字列→楽天市場の検索タイプ
        /// </summary>
        public static RakutenSearchType getRakutenShopSearchType(string text)
        {
            return (RakutenSearchType)getIndex(shopSearchTypeStrings, text);
        }

        /// <summary>
        /// 楽天ブックスの検索タイプ→文字列
        /// </summary>
        public static string getRakutenBooksSearchTypeString(BooksItemType itemType)
        {
            return getString(booksSearchTypeStrings, (int)itemType);
        }

        /// <summary>
        /// 文字列→楽天ブックスの検索タイプ
        /// </summary>
        public static BooksItemType getRakutenBooksItemType(string text)
        {
            return (BooksItemType)getIndex(booksSearchTypeStrings, text);
        }

        private static string getString(string[] strings, int index)
        {
            // The check turns an out-of-range value, such as 8 for the books array, into
            // SweetMagicException rather than IndexOutOfRangeException.
            if (index < 0 || index >= strings.Length)
            {
                throw new SweetMagicException("不正な検索タイプです。(" + index + ")");
            }
            return strings[index];
        }

        private static int getIndex(string[] strings, string text)
        {
            // The match is exact and case-sensitive, so a saved string that differs only in case
            // is rejected.
            int index = System.Array.IndexOf(strings, text);
            if (index < 0)
            {
                throw new SweetMagicException("不正な検索タイプです。(" + text + ")");
            }
            return index;
        }
    }
}
