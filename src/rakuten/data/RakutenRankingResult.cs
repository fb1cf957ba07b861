/*
 * Carries a ranking response: all search-result fields plus the feed title and build date, tagged
 * with the ranking search type.
 */
using System.Data.SQLite;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Web;
using System.Web.Script.Serialization;

namespace EvroLin.SweetMagic.rakuten.data
{
    //楽天SDK：楽天ブックスランキング結果の保存（RakutenSearchResultを継承）

    public class RakutenRankingResult : RakutenSearchResult
    {
        public string title { get; set; }                           //ランキングのRSSタイトル

        public string lastBuildDate { get; set; }                   //ランキング更新日

        public RakutenRankingResult()
        {
            isError = false;
            errorInfo = null;

            // The base constructor runs first and sets itemSearch; this line replaces it.
            searchType = RakutenSearchType.rankingSearch;
        }

    }

}
