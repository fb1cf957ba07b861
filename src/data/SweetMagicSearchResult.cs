/*
 * Carries a search outcome: a SweetMagicQueryType plus separate result slots for Amazon, Rakuten
 * market and Rakuten Books.
 */
using EvroLin.SweetMagic.amazon.data;

using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.data
{
    public class SweetMagicSearchResult
    {
        public SweetMagicQueryType queryType { get; set;}
        public AmazonSearchResult amazonSearchResult { get; set; }
        public RakutenSearchResult rakutenSearchResult { get; set; }
        public BooksSearchResult booksSearchResult { get; set; }
    }
}
