/*
 * Holds the fixed strings and limits for calls to the Books web service. There is one JSON search
 * endpoint per product category, plus a genre endpoint. It also keeps the matching operation
 * names, sort keys, carrier and code-type values, and the root genre's id and name. Nothing here
 * is computed; callers pick whichever constants fit the request they build.
 */
using System.Data.SQLite;
using System.Security.Cryptography.X509Certificates;

namespace EvroLin.SweetMagic.rakuten
{
    public class RakutenBooksConstants
    {

        /// <summary>
        /// Each URL already ends in a query string (format=json), so any further parameters must be
        /// joined with '&amp;', not '?'.
        /// </summary>
        public const string itemSearchUrl = "https://app.rakuten.co.jp/services/api/BooksTotal/Search/20130522?format=json";

        public const string bookSearchUrl = "https://app.rakuten.co.jp/services/api/BooksBook/Search/20130522?format=json";

        public const string cdSearchUrl = "https://app.rakuten.co.jp/services/api/BooksCD/Search/20130522?format=json";

        public const string dvdSearchUrl = "https://app.rakuten.co.jp/services/api/BooksDVD/Search/20130522?format=json";

        public const string foreignSearchUrl = "https://app.rakuten.co.jp/services/api/BooksForeignBook/Search/20130522?format=json";

        public const string magazineSearchUrl = "https://app.rakuten.co.jp/services/api/BooksMagazine/Search/20130522?format=json";

        public const string gameSearchUrl = "https://app.rakuten.co.jp/services/api/BooksGame/Search/20130522?format=json";

        public const string softwareSearchUrl = "https://app.rakuten.co.jp/services/api/BooksSoftware/Search/20130522?format=json";

        /// <summary>
        /// The genre endpoint lists genres rather than items and has its own path segment, unlike
        /// the item endpoints above.
        /// </summary>
        public const string genreSearchUrl = "https://app.rakuten.co.jp/services/api/BooksGenre/Search/20121128?format=json";

        /// <summary>
        /// Operation names covering the same categories as the URLs above, plus the genre search.
        /// </summary>
        public const string orderBooksGenre = "BooksGenreSearch";
        public const string orderBooksTotalSearch = "BooksTotalSearch";
        public const string orderBooksBookSearch = "BooksBookSearch";
        public const string orderBooksCDSearch = "BooksCDSearch";
        public const string orderBooksDVDSearch = "BooksDVDSearch";
        public const string orderBooksForeignBookSearch = "BooksForeignBookSearch";
        public const string orderBooksMagazineSearch = "BooksMagazineSearch";
        public const string orderBooksGameSearch = "BooksGameSearch";
        public const string orderBooksSoftwareSearch = "BooksSoftwareSearch";

        /// <summary>
        /// Sort keys are passed to the service as they stand; a leading '+' means ascending and '-'
        /// means descending.
        /// </summary>
        public const string sortTypeStandard = "standard";
        public const string sortTypeSales = "sales";
        public const string sortTypeReleaseDateAsc = "+releaseDate";
        public const string sortTypeReleaseDateDesc = "-releaseDate";
        public const string sortTypeItemPriceAsc = "+itemPrice";
        public const string sortTypeItemPriceDesc = "-itemPrice";
        public const string sortTypeReviewCount = "reviewCount";
        public const string sortTypeReviewAverage = "reviewAverage";

        /// <summary>
        /// Paging limits kept as plain ints; nothing in this class enforces them, so whoever builds
        /// a request has to keep page and count within them.
        /// </summary>
        public const int maxPage = 100;
        public const int maxCount = 30;

        /// <summary>
        /// Carrier values as sent on the wire, in the lowercase/uppercase form the service expects.
        /// </summary>
        public const string carrier_pc = "PC";
        public const string carrier_mobile = "mobile";

        /// <summary>
        /// Code types for item lookups: JAN for retail barcodes and ISBN for books.
        /// </summary>
        public const string codetype_jan = "JAN";
        public const string codetype_isbn = "ISBN";
        /// <summary>
        /// The id "000" and its display name together mark the top of the genre tree.
        /// </summary>
        public const string rootGenreId = "000";
        public const string rootGenreName = "ルートジャンル";

    }
}
