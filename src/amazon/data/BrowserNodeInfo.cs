/*
 * Models one node in a tree of browse nodes, with its name, id, child nodes, links to its parent
 * and ancestor, a browsing flag and a modification time. A lookup by id goes through each entry of
 * SweetMagicControl.getInstance().browseNodeList and searches down through childList, returning
 * the first match.
 */
using System;
using System.Collections.Generic;

using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic.amazon.data
{
    /// <summary>
    /// ブラウジングノードを記憶しておくインスタンス
    /// </summary>
    public class BrowserNodeInfo
    {
        /// <summary>
        /// ブラウジングノード名
        /// </summary>
        public string browserNodeName { get; set; }

        /// <summary>
        /// ブラウジングノードID
        /// </summary>
        public string browserNodeId { get; set; }

        /// <summary>
        /// 下位リスト
        /// </summary>
        public List<BrowserNodeInfo> childList { get; set; }

        /// <summary>
        /// 先祖のブラウジングノード
        /// </summary>
        public BrowserNodeInfo ancestor { get; set; }

        /// <summary>
        /// 先祖のブラウジングノードID
        /// </summary>
        public string ancestorNodeId { get; set; }


        /// <summary>
        /// 親のブラウジングノード
        /// </summary>
        public BrowserNodeInfo parentNodeInfo { get; set; }

        /// <summary>
        /// 親のブラウジングId
        /// </summary>
        public string parentNodeId { get; set; }


        /// <summary>
        /// ブラウジング状態か
        /// </summary>
        public bool isBrowsing { get; set; }


        /// <summary>
        /// 更新情報
        /// </summary>
        public DateTime modifyDate { get; set; }



        /// <summary>
        /// Constructor
        /// </summary>
        public BrowserNodeInfo()
        {
            // childList starts empty, so searchBrowserNode can loop over it without a null check,
            // and a leaf node simply ends the recursion.
            childList = new List<BrowserNodeInfo>();
            isBrowsing = false;
        }

        /// <summary>
        /// ブラウザノードの中から、指定されたNodeIdをもつInstanceを検索する
        /// </summary>
        /// <param name="browserNodeId">ブラウザノードId</param>
        /// <returns>見つかったインスタンス</returns>
        public static BrowserNodeInfo searchBrowserNodeInfo(string browserNodeId)
        {
            BrowserNodeInfo result = null;

            // Top-level entries are searched in list order, and the first entry whose subtree
            // holds the id wins; null comes back if none does or the list is empty.
            foreach (BrowserNodeInfo info in SweetMagicControl.getInstance().browseNodeList)
            {
                result = info.searchBrowserNode(browserNodeId);
                if (result != null)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 親ブラウザノードから指定されたNodeIDをもつInstanceを検索する
        /// </summary>
        /// <param name="browserNodeId">ブラウザノードId</param>
        /// <returns>見つかったインスタンス</returns>
        public BrowserNodeInfo searchBrowserNode(string browserNodeId)
        {
            BrowserNodeInfo result = null;

            // The browserNodeId argument must not be null, since Equals is called on it, while a
            // null id on this node just fails to match.
            if (browserNodeId.Equals(this.browserNodeId))
            {
                result = this;
            }
            else
            {
                // This node is checked before its children, and each child's whole subtree is
                // searched before the next child, so with duplicate ids the first one met in that
                // order is returned.
                foreach (BrowserNodeInfo info in childList)
                {
                    result = info.searchBrowserNode(browserNodeId);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }
}
