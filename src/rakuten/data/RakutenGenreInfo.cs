using System;
using System.Collections.Generic;

namespace EvroLin.SweetMagic.rakuten.data
{

    /**
     * 楽天ブックスジャンル検索API ジャンル情報情報クラス
     * createDay   : 2012/02/24
     * lastUpdate  : 2012/02/24
     * version     : 1.0.0
     */
    public class RakutenGenreInfo
    {

        /**
         *  楽天内ジャンルID取得
         * @return genreId 楽天内ジャンルID
         */

        /**
         * 楽天内ジャンルID設定
         * @param genreId 楽天内ジャンルID
         */
        public String genreId { get; set; }


        /**
         * 楽天内ジャンル名取得
         * @return genreName 楽天内ジャンル名
         */

        /**
         * 楽天内ジャンル名設定
         * @param genreName 楽天内ジャンル名
         */
        public String genreName { get; set; }

        /**
         * ジャンル階層取得
         * @return genreLevel ジャンル階層
         */

        /**
         * ジャンル階層設定
         * @param genreLevel ジャンル階層
         */
        public int genreLevel { get; set; }

        /**
         * 親ジャンル情報取得
         * @return parentGenreInfo 親ジャンル情報
         */
        /**
         * 親ジャンル情報設定
         * @param parentGenreInfo 親ジャンル情報
         */
        public RakutenGenreInfo parentGenreInfo { get; set; }

        /**
         * 親ジャンルID取得
         * @return parentGenreId 親ジャンルID
         */

        /**
         * 親ジャンルID設定
         * @param parentGenreId 親ジャンルID
         */
        public String parentGenreId { get; set; }

        /**
         * 子ジャンル情報取得
         * @return children 子ジャンル情報
         */
        private List<RakutenGenreInfo> _children;
        /// <summary>
        /// The setter is private, so the list created in the constructor is the only one; children
        /// are added to it rather than replacing it.
        /// </summary>
        public List<RakutenGenreInfo> children { get { return _children; } private set { _children = value; } }

        /**
         * エラーフラグ取得
         * @return blnIsError エラーフラグ
         */
        // エラーフラグ

        public bool isError { get; set; }

        public RakutenErrorInfo errorInfo { get; set; }

        /**
         * 表示フラグ取得
         * @return blnIsBrowsed 表示フラグ
         */

        /**
         * 表示フラグ設定
         * @param blnIsBrowsed 表示フラグ
         */
        // 表示フラグ
        public bool isBrowsing { get; set; }


        public DateTime modifyDate { get; set; }

        public RakutenGenreInfo()
        {
            _children = new List<RakutenGenreInfo>();
            this.isError = false;
            this.errorInfo = null;
        }

        /// <summary>
        /// This is a depth-first search over this node and its children, returning the first match
        /// or null when no node matches.
        /// </summary>
        public RakutenGenreInfo searchGenreInfo(String genreId)
        {
            RakutenGenreInfo retVal = null;
            // genreId must be non-null on every node visited, or Equals throws
            // NullReferenceException.
            if (this.genreId.Equals(genreId))
            {
                retVal = this;
            }
            else
            {
                foreach(RakutenGenreInfo childGenre in children){
                    retVal = childGenre.searchGenreInfo(genreId);
                    if (retVal != null)
                    {
                        break;
                    }
                }
            }

            return retVal;
        }

    }
}
