/*
 * Holds one parsed search response: paging counters, carrier, the item list, and an error flag
 * with details. The constructor starts it in a non-error state with an empty item list and the
 * item search type. Subclasses such as RakutenRankingResult change only that type.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Web;
using System.Web.Script.Serialization;

namespace EvroLin.SweetMagic.rakuten.data
{
    //楽天SDK：楽天ブックスAPI検索結果の保存

    public class RakutenSearchResult
    {
        public RakutenSearchType searchType { get; set; }               //検索タイプ

        public int count { get; set; }                                  //検索総数

        public int hits { get; set; }                                   //検索結果数

        public int startPage { get; set; }                              //ページ番号（始点）

        public int endPage { get; set; }                                //ページ番号（終点）

        public int first { get; set; }                                  //検索結果の開始番号

        public int last { get; set; }                                   //検索結果の終了番号

        public RakutenCarrierType carrier { get; set; }                 //キャリアタイプ

        /// <summary>
        /// Maps carrier to a number: pc gives 0, mobile 1, smartphone 2. Any other value, including
        /// none, falls to the default and also returns 0, so it cannot be told apart from pc.
        /// </summary>
        public int carrierType
        {
            get
            {
                int type = 0;

                switch (carrier)
                {
                    case RakutenCarrierType.pc: type = 0; break;
                    case RakutenCarrierType.mobile: type = 1; break;
                    case RakutenCarrierType.smartphone: type = 2; break;
                    default: break;
                }

                return type;
            }
        }

        public int pageCount { get; set; }                              //ページ総数

        public List<RakutenItemInfo> items { get; set; }                //仮名称で送られてくる検索結果の商品データの配列。変数の種類は各商品のクラスによる

        public bool isError { get; set; }                               //エラーが発生したか否か

        public RakutenErrorInfo errorInfo { get; set; }                 //エラー情報

        public RakutenSearchResult()
        {
            // items starts empty rather than null, so callers can loop or Add without a null
            // check. errorInfo stays null while isError is false.
            items = new List<RakutenItemInfo>();

            isError = false;
            errorInfo = null;

            searchType = RakutenSearchType.itemSearch;
        }

    }

}
