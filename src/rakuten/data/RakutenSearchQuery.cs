/*
 * Holds the parameters of one Books search request, alongside RakutenErrorInfo, which holds an
 * error summary and its detailed description. A query starts from the constructor defaults, the
 * caller sets the properties it needs, and clone makes a separate copy to vary without changing
 * the original.
 */
using System.Data.SQLite;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Web;
using System.Web.Script.Serialization;

namespace EvroLin.SweetMagic.rakuten.data
{
    //楽天SDK：楽天ブックスAPI検索クエリの保存

    public class RakutenSearchQuery
    {

        public RakutenSearchType searchType { get; set; }              //検索タイプ

        public string keyword { get; set; }                             //検索キーワード

        public RakutenGenreInfo genreInfo { get; set; }                //ジャンル名称・表示場所

        public string shopCode { get; set; }                            //ショップコード

        public string itemCode { get; set; }                            //商品コード

        public int minPage { get; set; }                                //最小ページ

        public int maxPage { get; set; }                                //最大ページ

        public int count { get; set; }                                  //ひとつのページに表示する商品の件数
        
        public RakutenSortType sort { get; set; }                       //ソートの種類

        public int minPrice { get; set; }                               //最小価格

        public int maxPrice { get; set; }                               //最大価格

        public bool availability { get; set; }                          //在庫アリ

        public RakutenCarrierType carrier { get; set; }                //キャリアの種類

        public bool orFlag { get; set; }                                //orフラグ

        public  RakutenAgeType age { get; set; }                       //対象年齢の種類 

        public RakutenSexType sex { get; set; }                        //性別の種類

        public bool realTime { get; set; }                              //画像リアルタイム表示

        public RakutenSearchQuery()
        {
            // -1 marks a price bound as unset, distinct from a real bound of 0. The int fields not
            // set here start at 0 and the bools at false, so minPage, maxPage and count begin at
            // 0.
            minPrice = -1;
            maxPrice = -1;
            carrier = RakutenCarrierType.none;

            sort = RakutenSortType.none;
            age = RakutenAgeType.none;
            sex = RakutenSexType.none;

            genreInfo = null;

        }

        /// <summary>
        /// Copies all seventeen properties one at a time by plain assignment; genreInfo is assigned
        /// as is, not rebuilt.
        /// </summary>
        public RakutenSearchQuery clone()
        {
            // Starting from a fresh query means any property missing from the list below keeps its
            // constructor default (-1 prices, none enums). A property added to the class must also
            // be copied here.
            RakutenSearchQuery clone = new RakutenSearchQuery();

            clone.age = this.age;
            clone.availability = this.availability;
            clone.carrier = this.carrier;
            clone.count = this.count;
            clone.genreInfo = this.genreInfo;
            clone.itemCode = this.itemCode;
            clone.keyword = this.keyword;
            clone.maxPage = this.maxPage;
            clone.maxPrice = this.maxPrice;
            clone.minPage = this.minPage;
            clone.minPrice = this.minPrice;
            clone.orFlag = this.orFlag;
            clone.realTime = this.realTime;
            clone.searchType = this.searchType;
            clone.sex = this.sex;
            clone.shopCode = this.shopCode;
            clone.sort = this.sort;

            return clone;

        }

    }

    //楽天SDK：楽天ブックスAPIエラー情報の保存

    public class RakutenErrorInfo
    {
        public string error { get; set; }        //エラーの概要

        public string description { get; set; }     //エラーの詳細説明

        /// <summary>
        /// Both strings stay null until set.
        /// </summary>
        public RakutenErrorInfo()
        {

        }
    }

}
