/*
 * Holds the outcome of one Amazon search: the items found, page and result counts, and an error
 * flag with its error list.
 */
using System.Collections.Generic;

namespace EvroLin.SweetMagic.amazon.data
{
    public class AmazonSearchResult
    {
        public int totalResultCount { get; set; }

        public int totalPageCount { get; set; }

        public List<AmazonItemInfo> resultList { get; set; }

        public int minPage { get; set; }

        public int maxPage { get; set; }

        public bool isError { get; set; }

        public List<AmazonErrorInfo> errorList { get; set; }

        public AmazonSearchResult()
        {
            resultList = new List<AmazonItemInfo>();
            // エラーフラグを初期化
            isError = false;
            // errorList starts as null, not as an empty list like resultList, so readers must
            // check it for null before use.
            errorList = null;
            // ページ数を初期化
            minPage = 0;
            maxPage = 0;
            totalPageCount = 0;
            totalResultCount = 0;

        }
    }
}
