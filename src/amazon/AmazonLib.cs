/*
 * Wraps Amazon's AWSECommerceService operations ItemSearch, ItemLookup and BrowseNodeLookup, and
 * saves and loads search queries. Each request method fills a parameter dictionary, signs it with
 * SignedRequestHelper using the stored access key, secret key and associate tag, and fetches the
 * URL. The response is decoded as UTF-8 and handed to AmazonXmlParse. For searches, the paged
 * itemSearch overload calls the single-page overload for each page. That overload goes through the
 * private itemSearch(url, result), which appends parsed items into a shared AmazonSearchResult and
 * reports how many were added. The rest maps the sort, condition and id-type enums to and from the
 * strings used by the service and by saved query files, and saveQuery/loadQuery write and read an
 * AmazonSearchQuery, finishing with validate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.exception;

namespace EvroLin.SweetMagic.amazon
{
    /// <summary>
    /// Holds one set of credentials per instance and has no other mutable state, so each call
    /// builds its own request from scratch. The request methods block on the network; only the
    /// paged itemSearch pumps Windows Forms messages between pages.
    /// </summary>
    public class AmazonLib
    {
        /// <summary>
        /// Every SignedRequestHelper created in this class gets this endpoint host, so all signed
        /// request URLs point at the same regional service.
        /// </summary>
        private const string DESTINATION = "ecs.amazonaws.jp";
        /// <summary>
        /// Used only by FetchTitle: GetElementsByTagName matches the Message and Title elements
        /// only when they are in this namespace, so a response using another namespace yields no
        /// match.
        /// </summary>
        private const string NAMESPACE = "http://webservices.amazon.com/AWSECommerceService/2011-08-01";

        // XMLタグ
        private const string XML_ELEMENT_ITEM = "Item";
        private const string XML_ELEMENT_DETAILPAGEURL = "DetailPageURL";
        private const string XML_ELEMENT_ITEMATTRIBUTES = "ItemAttributes";
        private const string XML_ELEMENT_ITEMLINKS = "ItemLinks";
        private const string XML_ELEMENT_ITEMLINK = "ItemLink";
        private const string XML_ELEMENT_DESCRIPTION = "Description";
        private const string XML_ELEMENT_URL = "URL";
        private const string XML_ELEMENT_MANUFACTURER = "Manufacturer";
        private const string XML_ELEMENT_ACTOR = "Actor";
        private const string XML_ELEMENT_AUTHOR = "Author";
        private const string XML_ELEMENT_PRODUCTGROUP = "ProductGroup";
        private const string XML_ELEMENT_TITLE = "Title";
        private const string XML_ELEMENT_DIRECTOR = "Director";
        private const string XML_ELEMENT_CODE = "Code";
        /// <summary>
        /// FetchTitle looks for this element first; its presence marks an error response, and the
        /// Title lookup is then skipped.
        /// </summary>
        private const string XML_ELEMENT_MESSAGE = "Message";

        /// <summary>
        /// Key in each table built by setItemInfo that holds that node's nested attribute table. It
        /// sits in the same table as the child element names.
        /// </summary>
        private const string HASH_ATTRIBUTE_NAME = "xml_attribute";
        /// <summary>
        /// Key in each table built by setItemInfo under which the text children of a node are
        /// joined in document order.
        /// </summary>
        private const string HASH_ELEMENT_VALUE = "value";

        /// <summary>
        /// AWSアクセスキー
        /// </summary>
        private string accessKeyId = null;

        /// <summary>
        /// AWS秘密鍵
        /// </summary>
        private string secretKey = null;

        /// <summary>
        /// アソシエイトID
        /// </summary>
        private string associateTag = null;

        /// <summary>
        /// Stores the three values used by every request method: the keys go to SignedRequestHelper
        /// and the tag becomes the AssociateTag parameter. None of them is checked here.
        /// </summary>
        public AmazonLib(string accessKeyId, string secretKey, string associateTag)
        {
            this.accessKeyId = accessKeyId;
            this.secretKey = secretKey;
            this.associateTag = associateTag;
        }

        /// <summary>
        /// Leaves all credentials null. Such an instance can still use the enum mappings,
        /// saveQuery, loadQuery, validate and getTopBrowserNodeList, which never read the
        /// credentials; the request methods would pass the nulls on to SignedRequestHelper and
        /// AssociateTag.
        /// </summary>
        public AmazonLib()
        {
            this.accessKeyId = null;
            this.secretKey = null;
            this.associateTag = null;
        }

        /// <summary>
        /// Fetches pages condition.minPage through condition.maxPage in order and merges them into
        /// the first page's result object, which is what is returned. Paging stops at the first
        /// page that reports an error or adds no items. It returns null when the range is empty
        /// (minPage greater than maxPage) or when the first page never succeeds before the 503
        /// retries run out. WebExceptions other than HTTP 503 go to the caller, and items gathered
        /// so far are lost with them.
        /// </summary>
        public AmazonSearchResult itemSearch(AmazonSearchQuery condition)
        {
            AmazonSearchResult result = null;
            // Counts 503 retries across the whole run, not per page, because it is never reset
            // after a successful page. After five retries in total, the next 503 ends the loop no
            // matter which page it hits.
            int retryCnt = 0;
            for (int nowPage = condition.minPage; nowPage <= condition.maxPage; nowPage++)
            {
                // Pumps pending Windows Forms messages before each request, including retries, so
                // the calling UI thread keeps processing input during the long run of requests and
                // sleeps.
                System.Windows.Forms.Application.DoEvents();
                AmazonSearchResult pageList = null;                
                try
                {
                    // Fresh result for just this page. A WebException raised inside the private
                    // request helper comes out of this call and lands in the catch below.
                    pageList = this.itemSearch(condition, nowPage);
                    if (result == null)
                    {
                        // The first page's object becomes the accumulator even when it carries an
                        // error; later pages add to its resultList. Only minPage is set here;
                        // maxPage is written only by later successful pages.
                        result = pageList;
                        result.minPage = nowPage;
                    }
                    else
                    {
                        // Later pages are merged only when the page itself is not in error, so
                        // items from earlier pages are never discarded by a failing page.
                        if (!pageList.isError)
                        {
                            foreach (AmazonItemInfo info in pageList.resultList)
                            {
                                result.resultList.Add(info);
                            }
                            // Moves maxPage up to the last page merged without error, even one
                            // that added zero items. Example: pages 1 and 2 give 10 items each and
                            // page 3 is empty, so the result has 20 items, minPage 1 and maxPage
                            // 3, and the loop stops.
                            result.maxPage = nowPage;
                        }
                        else
                        {
                            // An error on a later page replaces the accumulator's errorList but
                            // keeps the items already gathered; the check below then ends paging.
                            result.errorList = pageList.errorList;
                        }
                    }
                    // Because pageList holds only the current page, a zero count means the service
                    // returned no items for this page number, so further pages are not requested.
                    if (pageList.isError || pageList.resultList.Count == 0)
                    {
                        break;
                    }
                    // Waits one second after each page that does not end the loop, including the
                    // last page in range, before moving on.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (System.Net.WebException we)
                {
                    // Only HTTP-level failures with a response are considered for retry; timeouts,
                    // name-resolution and connection failures have another Status and are
                    // rethrown.
                    if (we.Status == System.Net.WebExceptionStatus.ProtocolError)
                    {
                        // With ProtocolError the exception's Response is the HTTP response that
                        // carries the status code tested next.
                        System.Net.HttpWebResponse errResp = (System.Net.HttpWebResponse)we.Response;
                        if (errResp.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                        {
                            // A 503 is retried up to five times in total for the run, with a
                            // five-second wait before each retry.
                            if (retryCnt < 5)
                            {
                                retryCnt++;
                                System.Threading.Thread.Sleep(5000);
                                // Undoes the loop's increment so the same page is requested again.
                                // Example: a 503 on page 3 sets nowPage to 2, and continue's
                                // increment brings it back to 3.
                                nowPage--;
                                continue;
                            }
                            else
                            {
                                // Once retries are used up, paging ends quietly and whatever was
                                // gathered is returned, which is null if no page has succeeded
                                // yet.
                                break;
                            }
                        }
                        else
                        {
                            // Any HTTP error other than 503 goes straight to the caller without a
                            // retry.
                            throw we;
                        }
                    }
                    else 
                    {
                        throw we;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Requests one result page of ItemSearch and returns a new AmazonSearchResult holding only
        /// that page's items. Optional filters become request parameters only when set: the
        /// sentinel -1 means no price limit, while none and None leave sort and condition out. HTTP
        /// failures propagate to the caller.
        /// </summary>
        public AmazonSearchResult itemSearch(AmazonSearchQuery condition, int page)
        {
            AmazonSearchResult result = new AmazonSearchResult();
            IDictionary<string, string> p = new Dictionary<string, string>();
            p["Service"] = "AWSECommerceService";
            p["Version"] = "2011-08-01";
            p["Operation"] = "ItemSearch";
            p["AssociateTag"] = this.associateTag;
            p["ItemPage"] = page.ToString();

            // ResponseGroup -> Large (全アイテム調査) Medium (深浅調査)
            if (condition.keywords != null)
            {
                p["Keywords"] = condition.keywords;
            }
            else
            {
                // Keeps a Keywords parameter on every ItemSearch request: without keywords the
                // query sends "*", so a search by browse node, price or sort alone still has a
                // keyword value.
                p["Keywords"] = "*";
            }
            p["SearchIndex"] = condition.searchIndex;
            p["ResponseGroup"] = "Large";

            //  BrowserNode -> 旧カテゴリID
            if (condition.browserNode != null)
            {
                // Sends the id of the query's selected node; the node's name is used only in saved
                // query files, not in the request.
                p["BrowserNode"] = condition.browserNode.browserNodeId;
            }

            //  Sort -> 並び順
            if (condition.sortType != AmazonSearchSortType.none)
            {
                // The sort string depends on the search index as well as the sort type, for
                // example price becomes "pricerank" for Books and "price" elsewhere.
                p["Sort"] = this.getSortType(condition.searchIndex, condition.sortType);
            }

            // Availability  -> 在庫区分
            // MerchantId    -> 出品者ID
            if (condition.availability)
            {
                // Availability and MerchantId are always sent together and only when availability
                // is true; when it is false, neither parameter is sent.
                p["Availability"] = "Available";
                p["MerchantId"] = "All";
            }

            //  Condition -> 商品状態
            if (condition.condition != AmazonItemCondition.None)
            {
                // AmazonItemCondition.None sends no Condition parameter at all; the other values
                // map to the service's condition names.
                p["Condition"] = this.getItemCondition(condition.condition);
            }

            // MaximumPrice  -> 最大価格を指定
            // MinimumPrice  -> 最小価格を指定
            if (condition.maxPrice != -1)
            {
                // A price of 0 is sent as a real limit; only exactly -1 means no limit, and that
                // sentinel is what validate and saveQuery test as well.
                p["MaximumPrice"] = condition.maxPrice.ToString();
            }
            if (condition.minPrice != -1)
            {
                p["MinimumPrice"] = condition.minPrice.ToString();
            }

            // A new helper is built for each call; Sign returns the complete request URL including
            // the signature over the parameters above, so every parameter must be set before this
            // line.
            SignedRequestHelper helper = new SignedRequestHelper(this.accessKeyId, this.secretKey, DESTINATION);
            string requestUrl = helper.Sign(p);
            // The private overload parses into the result created at the top and returns a count
            // of added items, which this method does not use.
            this.itemSearch(requestUrl, result);                       

            return result;
        }

        /// <summary>
        /// Looks up items by code with the ItemLookup operation and returns one result. Unlike
        /// itemSearch, it sends no Keywords, BrowserNode, price limits or ItemPage; it sends
        /// SearchIndex whatever its value. HTTP failures propagate to the caller.
        /// </summary>
        public AmazonSearchResult itemLookup(AmazonSearchQuery condition)
        {
            AmazonSearchResult result = new AmazonSearchResult();
            IDictionary<string, string> p = new Dictionary<string, string>();
            p["Service"] = "AWSECommerceService";
            p["Version"] = "2011-08-01";
            p["Operation"] = "ItemLookup";
            p["AssociateTag"] = this.associateTag;
            p["ItemId"] = condition.itemId;

            // IdType    -> コードタイプ
            if (condition.idType != AmazonItemIdType.none)
            {
                // IdType is omitted when the query has none; validate rejects an itemId without an
                // id type, so queries that passed validation always send it.
                p["IdType"] = this.getItemIdType(condition.idType);
            }

            // ResponseGroup -> Large (全アイテム調査) Medium (深浅調査)
            p["SearchIndex"] = condition.searchIndex;
            p["ResponseGroup"] = "Large";

            //  Sort -> 並び順
            if (condition.sortType != AmazonSearchSortType.none)
            {
                p["Sort"] = this.getSortType(condition.searchIndex, condition.sortType);
            }

            // Availability  -> 在庫区分
            // MerchantId    -> 出品者ID
            if (condition.availability)
            {
                p["Availability"] = "Available";
                p["MerchantId"] = "All";
            }

            //  Condition -> 商品状態
            if (condition.condition != AmazonItemCondition.None)
            {
                p["Condition"] = this.getItemCondition(condition.condition);
            }

            SignedRequestHelper helper = new SignedRequestHelper(this.accessKeyId, this.secretKey, DESTINATION);
            string requestUrl = helper.Sign(p);
            this.itemSearch(requestUrl, result);

            return result;
        }

        /// <summary>
        /// Looks up one browse node and returns the object produced by parseBrowserNodeInfo, which
        /// replaces the seeded instance. Exceptions from the request or the parser propagate; the
        /// reader and stream are closed either way.
        /// </summary>
        public BrowserNodeInfo browserNodeLookup(string browserNodeId)
        {
            System.IO.Stream respStrm = null;
            StreamReader respStreamReader = null;

            IDictionary<string, string> p = new Dictionary<string, string>();
            p["Service"] = "AWSECommerceService";
            p["Version"] = "2011-08-01";
            p["Operation"] = "BrowseNodeLookup";
            p["BrowseNodeId"] = browserNodeId;
            p["ResponseGroup"] = "BrowseNodeInfo";
            p["AssociateTag"] = this.associateTag;

            SignedRequestHelper helper = new SignedRequestHelper(this.accessKeyId, this.secretKey, DESTINATION);
            string requestUrl = helper.Sign(p);

            BrowserNodeInfo browserNodeInfo = new BrowserNodeInfo();
            // The id is set before the request so the parser receives an object that already
            // carries the node being looked up.
            browserNodeInfo.browserNodeId = browserNodeId;
            try
            {
                System.Net.WebRequest httpReq = System.Net.WebRequest.Create(requestUrl);
                System.Net.WebResponse httpResp = httpReq.GetResponse();
                respStrm = httpResp.GetResponseStream();
                // The body is always decoded as UTF-8, regardless of any charset the response
                // declares.
                respStreamReader = new StreamReader(respStrm, System.Text.Encoding.UTF8);
                string xml = respStreamReader.ReadToEnd();

                AmazonXmlParse xmlParse = new AmazonXmlParse();
                browserNodeInfo = xmlParse.parseBrowserNodeInfo(browserNodeInfo, xml);
            }
            finally
            {
                // Closes the reader before the underlying stream, and swallows errors from Close
                // so they cannot replace an exception that is already leaving the try block.
                if (respStreamReader != null)
                {
                    try { respStreamReader.Close(); }catch{}
                }
                if (respStrm != null)
                {
                    try { respStrm.Close(); } catch { }
                }
            }

            return browserNodeInfo;
        }

        /// <summary>
        /// Builds the top-level browse node list by pairing names and ids at the same index. The
        /// loop runs over the names array, so the ids array must be at least as long. A new list
        /// and new objects are returned on every call.
        /// </summary>
        public List<BrowserNodeInfo> getTopBrowserNodeList()
        {
            List<BrowserNodeInfo> list = new List<BrowserNodeInfo>();
            for (int i = 0; i < AmazonConstants.amazonJpBrowserNodeNameTopList.Length; i++)
            {
                BrowserNodeInfo info = new BrowserNodeInfo();
                info.browserNodeName = AmazonConstants.amazonJpBrowserNodeNameTopList[i];
                info.browserNodeId = AmazonConstants.amazonJpBrowserNodeIdTopList[i];
                list.Add(info);
            }
            return list;
        }
              
        // キーワードだけの検索(order指定可能)
        public List<AmazonItemInfo> search(string keyword, string searchIndex, string sortType, int pageNum)
        {
            IDictionary<string, string> p = new Dictionary<string, string>();
            p["Service"] = "AWSECommerceService";
            p["Version"] = "2011-08-01";
            p["Operation"] = "ItemSearch";
            p["Keywords"] = keyword;
            p["SearchIndex"] = searchIndex;
            p["AssociateTag"] = this.associateTag;
            // A null sortType leaves Sort out, so the service's default order applies.
            if (sortType != null)
            {
                p["Sort"] = sortType;
            }

            SignedRequestHelper helper = new SignedRequestHelper(this.accessKeyId, this.secretKey, DESTINATION);
            AmazonSearchResult result = new AmazonSearchResult();
            for (int i = 1; i <= pageNum; i++)
            {
                // The same dictionary is reused for every page; only ItemPage changes, and the URL
                // is signed again for each page so the signature matches the new page number.
                p["ItemPage"] = i.ToString();
                string requestUrl = helper.Sign(p);                     
                // Zero new items from a page ends paging; the count comes from the private
                // overload comparing list sizes before and after parsing.
                if (this.itemSearch(requestUrl, result) == 0)
                {
                    break;
                }
            }
            return result.resultList;            
        }

        // キーワードだけの検索(order指定可能)
        public List<AmazonItemInfo> search(string[] keywords, string searchIndex, string sortType, int pageNum)
        {
            StringBuilder buf = new StringBuilder();
            foreach (string keyword in keywords)
            {
                if (buf.Length > 0)
                {
                    buf.Append(" | ");
                }
                buf.Append(keyword);
            }
            return this.search(buf.ToString(), searchIndex, sortType, pageNum);
        }

        // 人気商品の検索(order指定可能)
        public List<AmazonItemInfo> searchNoKeyword(string searchIndex, string sortType, int pageNum)
        {
            IDictionary<string, string> p = new Dictionary<string, string>();
            p["Service"] = "AWSECommerceService";
            p["Version"] = "2011-08-01";
            p["Operation"] = "ItemSearch";
            p["Condition"] = "All";
            p["Keywords"] = "*";
            p["SearchIndex"] = searchIndex;
            p["AssociateTag"] = this.associateTag;
            if (sortType != null)
            {
                p["Sort"] = sortType;
            }
            
            SignedRequestHelper helper = new SignedRequestHelper(this.accessKeyId, this.secretKey, DESTINATION);
            AmazonSearchResult result = new AmazonSearchResult();
            for (int i = 1; i <= pageNum; i++)
            {
                p["ItemPage"] = i.ToString();
                string requestUrl = helper.Sign(p);
                if (this.itemSearch(requestUrl, result) == 0)
                {
                    break;
                }
            }
            return result.resultList;
        }

        /// <summary>
        /// Static counterpart of getTopBrowserNodeList that needs no instance. This loop runs over
        /// the ids array, so the names array must be at least as long; the two give the same list
        /// when both arrays have equal length.
        /// </summary>
        public static List<BrowserNodeInfo> createTopBrowseNodeList()
        {
            List<BrowserNodeInfo> topList = new List<BrowserNodeInfo>();
            for (int i = 0; i < AmazonConstants.amazonJpBrowserNodeIdTopList.Length; i++)
            {
                string browserNodeId = AmazonConstants.amazonJpBrowserNodeIdTopList[i];
                string browserNodeName = AmazonConstants.amazonJpBrowserNodeNameTopList[i];
                BrowserNodeInfo info = new BrowserNodeInfo();
                info.browserNodeName = browserNodeName;
                info.browserNodeId = browserNodeId;
                topList.Add(info);
            }
            return topList;
        }

        /// <summary>
        /// 指定したURLのXMLをパースし、ページタイトルを返すメソッドです。
        /// </summary>
        /// <param name="url">WebページのURL</param>
        /// <returns>ページタイトル</returns>
        private static string FetchTitle(string url)
        {
            try
            {
                System.Net.WebRequest httpReq = System.Net.WebRequest.Create(url);
                System.Net.WebResponse httpResp = httpReq.GetResponse();

                System.Xml.XmlDocument respDoc = new System.Xml.XmlDocument();
                respDoc.Load(httpResp.GetResponseStream());

                // エラーがあるかどうかを確認します。
                System.Xml.XmlNodeList errMsg = respDoc.GetElementsByTagName(XML_ELEMENT_MESSAGE, NAMESPACE);
                if (errMsg != null && errMsg.Count > 0)
                {
                    // Only the first Message element is reported, even if the response carries
                    // several.
                    string message = errMsg.Item(0).InnerText;
                    return "Error: " + message + " (but signature worked)";
                }

                // Item(0) returns null when there is no Title element, and reading InnerText then
                // throws; the catch below turns that into a null result.
                System.Xml.XmlNode titleNode = respDoc.GetElementsByTagName(XML_ELEMENT_TITLE, NAMESPACE).Item(0);
                string title = titleNode.InnerText;

                return title;
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Sends the request and parses the items into searchResult, appending to whatever it
        /// already holds, and returns how many items the page added. Network and HTTP errors are
        /// passed up to the caller, which is what lets the paging loop catch the 503 case.
        /// </summary>
        private int itemSearch(string url, AmazonSearchResult searchResult) 
        {
            int result = 0;
            System.IO.Stream respStrm = null;
            StreamReader respStreamReader = null;

            try
            {
                System.Net.WebRequest httpReq = System.Net.WebRequest.Create(url);
                System.Net.WebResponse httpResp = httpReq.GetResponse();
                respStrm = httpResp.GetResponseStream();
                respStreamReader = new StreamReader(respStrm, System.Text.Encoding.UTF8);
                string xml = respStreamReader.ReadToEnd();

                AmazonXmlParse xmlParse = new AmazonXmlParse();
                // Works by size difference so the shared result can already hold items from
                // earlier pages. Example: 10 items before and 20 after parseItemData means this
                // page contributed 10.
                int count = searchResult.resultList.Count;
                xmlParse.parseItemData(xml, searchResult);
                // Stays 0 if parsing adds nothing; if the request or parser throws, no count is
                // returned and the exception reaches the caller after the finally block.
                result = searchResult.resultList.Count - count;
            }
            finally
            {
                if (respStreamReader != null)
                {
                    try { respStreamReader.Close(); } catch { }
                }
                if (respStrm != null)
                {
                    try { respStrm.Close(); } catch { }
                }
            }
            return result;
        }        

        /// <summary>
        /// Turns the subtree under currentNode into nested Hashtables, recursing into each child
        /// element. A node's table maps each child element's local name to that child's table, or
        /// to a List&lt;Hashtable&gt; in document order when the name repeats. Text children are
        /// joined under "value". Example:
        /// &lt;A&gt;&lt;B&gt;x&lt;/B&gt;&lt;B&gt;y&lt;/B&gt;t&lt;/A&gt; gives A = {xml_attribute:
        /// {}, B: [{xml_attribute: {}, value: "x"}, {xml_attribute: {}, value: "y"}], value: "t"}.
        /// </summary>
        private Hashtable setItemInfo(AmazonItemInfo itemInfo, System.Xml.XmlNode currentNode)
        {                        
            // 下位ノードを処理します。
            Hashtable hashRet = new Hashtable();

            // 属性値はハッシュに突っ込む
            Hashtable hashAttr = new Hashtable();
            // The attribute table is added first and always present, even when empty, so readers
            // can fetch it without a ContainsKey check.
            hashRet.Add(HASH_ATTRIBUTE_NAME, hashAttr);

            foreach (System.Xml.XmlNode node in currentNode.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element) 
                {
                    // Recurses before the name check, so the child's whole subtree is built
                    // whether it goes in as a single entry or into a list.
                    Hashtable ht = this.setItemInfo(itemInfo, node);
                    // 同じ名前のキーがすでにハッシュテーブルに登録されていたら、リストにして追加
                    if (hashRet.ContainsKey(node.LocalName)) 
                    {
                        object val = hashRet[node.LocalName];
                        // Third and later children with the same name go onto the list already
                        // created for that name.
                        if (val is List<Hashtable>) 
                        {
                            List<Hashtable> lsHt = (List<Hashtable>)val;
                            lsHt.Add(ht);
                        }
                        else if (val is Hashtable) 
                        {
                            // On the second child with a given name, the single table is swapped
                            // for a list holding the first child then the second, so order matches
                            // the document.
                            Hashtable orgHt = (Hashtable)val;
                            List<Hashtable> lsHt = new List<Hashtable>();
                            hashRet[node.LocalName] =  lsHt;
                            lsHt.Add(orgHt);
                            lsHt.Add(ht);
                        }
                    }
                    else 
                    {
                        hashRet.Add(node.LocalName, ht);
                    }
                }
                else if (node.NodeType == XmlNodeType.Text)
                {
                    // 同じ名前のキーがすでにハッシュテーブルに登録されていたら、連結して登録し直す
                    if (hashRet.ContainsKey(HASH_ELEMENT_VALUE)) 
                    {
                        string nodeValue = (string)hashRet[HASH_ELEMENT_VALUE];
                        nodeValue += node.Value;
                        hashRet[HASH_ELEMENT_VALUE] = nodeValue;
                    }
                    else 
                    {
                        hashRet.Add(HASH_ELEMENT_VALUE, node.Value);
                    }
                }
                else if (node.NodeType == XmlNodeType.Attribute)
                {
                    // 同じ名前のキーがすでにハッシュテーブルに登録されていたら、リストにして追加
                    if (hashAttr.ContainsKey(node.LocalName)) 
                    {
                        object val = hashRet[node.LocalName];
                        if (val is List<string>) 
                        {
                            List<string> lsHt = (List<string>)val;
                            lsHt.Add(node.Value);
                        }
                        else 
                        {
                            string orgHt = (string)val;
                            List<string> lsHt = new List<string>();
                            lsHt.Add(orgHt);
                            lsHt.Add(node.Value);
                            hashAttr[node.LocalName] = lsHt;
                        }
                    }
                    else 
                    {
                        hashAttr.Add(node.LocalName, node.Value);
                    }
                }
            }
            return hashRet;
        }

        /// <summary>
        /// Maps a sort enum to the value sent as Sort and saved as SortType. Only the price sorts
        /// depend on the index: price becomes "pricerank" for Books and ForeignBooks and "price"
        /// elsewhere, and pricedesc becomes "inverse-pricerank" or "-price". none and any value not
        /// listed return null.
        /// </summary>
        private string getSortType(string searchIndex, AmazonSearchSortType sortType)
        {
            AmazonSearchSortType sortTypeValue = sortType;
            switch (sortTypeValue)
            {
                case AmazonSearchSortType.price:
                    {
                        if ("Books".Equals(searchIndex) || "ForeignBooks".Equals(searchIndex))
                        {
                            return "pricerank";
                        }
                        else
                        {
                            return "price";
                        }
                    }

                case AmazonSearchSortType.pricedesc:
                    {
                        if ("Books".Equals(searchIndex) || "ForeignBooks".Equals(searchIndex))
                        {
                            return "inverse-pricerank";
                        }
                        else
                        {
                            return "-price";
                        }
                    }

                case AmazonSearchSortType.relevancerank:
                    {
                        return "relevancerank";
                    }

                case AmazonSearchSortType.sales:
                    {
                        return "salesrank";
                    }

                case AmazonSearchSortType.reviewrank:
                    {
                        return "reviewrank";
                    }

                case AmazonSearchSortType.psrank:
                    {
                        return "psrank";
                    }

                case AmazonSearchSortType.title:
                    {
                        return "titlerank";
                    }

                case AmazonSearchSortType.titledesc:
                    {
                        return "-titlerank";
                    }

                case AmazonSearchSortType.publish:
                    {
                        return "daterank";
                    }

                case AmazonSearchSortType.release:
                    {
                        return "releasedate";
                    }

                case AmazonSearchSortType.releasedesc:
                    {
                        return "-releasedate";
                    }

                case AmazonSearchSortType.mfgagemin:
                    {
                        return "mfg-age-min";
                    }

                case AmazonSearchSortType.mfgagemindesc:
                    {
                        return "-mfg-age-min";
                    }
            }
            return null;
        }

        /// <summary>
        /// Reverse of the enum-to-string mapping for saved query files. Both index-specific price
        /// spellings map back to the same enum, so a query saved for Books ("pricerank") or for
        /// another index ("price") reloads as price. Matching is exact and case-sensitive; any
        /// other string, including one with surrounding spaces, throws code 10502, so this never
        /// returns none.
        /// </summary>
        private AmazonSearchSortType getSortType(string stSort)
        {
            AmazonSearchSortType sortType = AmazonSearchSortType.none;

            if ("pricerank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.price;
            }
            else if ("price".Equals(stSort))
            {
                sortType = AmazonSearchSortType.price;
            }
            else if ("inverse-pricerank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.pricedesc;
            }
            else if ("-price".Equals(stSort))
            {
                sortType = AmazonSearchSortType.pricedesc;
            }
            else if ("relevancerank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.relevancerank;
            }
            else if ("salesrank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.sales;
            }
            else if ("reviewrank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.reviewrank;
            }
            else if ("psrank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.psrank;
            }
            else if ("titlerank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.title;
            }
            else if ("-titlerank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.titledesc;
            }
            else if ("daterank".Equals(stSort))
            {
                sortType = AmazonSearchSortType.publish;
            }
            else if ("releasedate".Equals(stSort))
            {
                sortType = AmazonSearchSortType.release;
            }
            else if ("-releasedate".Equals(stSort))
            {
                sortType = AmazonSearchSortType.releasedesc;
            }
            else if ("mfg-age-min".Equals(stSort))
            {
                sortType = AmazonSearchSortType.mfgagemin;
            }
            else if ("-mfg-age-min".Equals(stSort))
            {
                sortType = AmazonSearchSortType.mfgagemindesc;
            }
            else
            {
                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10502)");
            }
            return sortType;
        }

        /// <summary>
        /// Returns null when sortType is allowed for searchIndex and an error message otherwise.
        /// Index "All" rejects every sort, even none, before the switch; the callers in this class
        /// only call it when a sort is set. Sort none with any other index passes, and a null index
        /// fails every allow-list case and passes every deny-list case.
        /// </summary>
        public static string validateSortType(string searchIndex, AmazonSearchSortType sortType)
        {
            string ret = null;
            if ("All".Equals(searchIndex))
            {
                ret = "指定のソートは指定のサーチインデックスに指定できません。";
                return ret;
            }

            AmazonSearchSortType sortTypeValue = sortType;
            switch (sortTypeValue)
            {
                // Price in either direction is refused only for MusicTracks; every other index,
                // including ones not named anywhere here, is accepted.
                case AmazonSearchSortType.price:
                case AmazonSearchSortType.pricedesc:
                    {
                        if ("MusicTracks".Equals(searchIndex))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Allow-list: relevancerank is accepted only for the seven indexes named; any
                // other index gets the error.
                case AmazonSearchSortType.relevancerank:
                    {
                        if (!("Apparel".Equals(searchIndex) || "Automotive".Equals(searchIndex) || "Beauty".Equals(searchIndex) || "HomeImprovement".Equals(searchIndex) || "Jewelry".Equals(searchIndex) || "OfficeProducts".Equals(searchIndex) || "Shoes".Equals(searchIndex)))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Sales rank follows the same rule as price: refused only for MusicTracks.
                case AmazonSearchSortType.sales:
                    {
                        if ("MusicTracks".Equals(searchIndex))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Allow-list of six indexes; note that Grocery is allowed here but Apparel and
                // Beauty are not, unlike relevancerank.
                case AmazonSearchSortType.reviewrank:
                    {
                        if (!("Automotive".Equals(searchIndex) || "Grocery".Equals(searchIndex) || "HomeImprovement".Equals(searchIndex) || "Jewelry".Equals(searchIndex) || "OfficeProducts".Equals(searchIndex) || "Shoes".Equals(searchIndex)))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // psrank is accepted for Baby alone.
                case AmazonSearchSortType.psrank:
                    {
                        if (!"Baby".Equals(searchIndex))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Deny-list of eight indexes for ascending title. Baby is not on it, so title with
                // Baby passes while titledesc with Baby is refused below.
                case AmazonSearchSortType.title:
                    {
                        if ("Apparel".Equals(searchIndex) || "Automotive".Equals(searchIndex) || "Beauty".Equals(searchIndex) || "Grocery".Equals(searchIndex) || "HomeImprovement".Equals(searchIndex) || "Jewelry".Equals(searchIndex) || "OfficeProducts".Equals(searchIndex) || "Shoes".Equals(searchIndex))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Deny-list for descending title: the eight indexes refused for ascending title
                // plus Baby, nine in all.
                case AmazonSearchSortType.titledesc:
                    {
                        if ("Apparel".Equals(searchIndex) || "Automotive".Equals(searchIndex) || "Baby".Equals(searchIndex) || "Beauty".Equals(searchIndex) || "Grocery".Equals(searchIndex) || "HomeImprovement".Equals(searchIndex) || "Jewelry".Equals(searchIndex) || "OfficeProducts".Equals(searchIndex) || "Shoes".Equals(searchIndex))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Allow-list: publish order is accepted only for Books and ForeignBooks, the same
                // two indexes that get the index-specific price strings.
                case AmazonSearchSortType.publish:
                    {
                        if (!("Books".Equals(searchIndex) || "ForeignBooks".Equals(searchIndex)))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Both release-date directions share one deny-list of thirteen indexes, including
                // Books and ForeignBooks.
                case AmazonSearchSortType.release:
                case AmazonSearchSortType.releasedesc:
                    {
                        if ("Apparel".Equals(searchIndex) || "Automotive".Equals(searchIndex) || "Baby".Equals(searchIndex) || "Beauty".Equals(searchIndex) || "Books".Equals(searchIndex) || "ForeignBooks".Equals(searchIndex) || "Grocery".Equals(searchIndex) || "HealthPersonalCare".Equals(searchIndex) || "HomeImprovement".Equals(searchIndex) || "Jewelry".Equals(searchIndex) || "MusicTracks".Equals(searchIndex) || "OfficeProducts".Equals(searchIndex) || "Shoes".Equals(searchIndex))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }

                // Both manufacturer-age directions are accepted only for Hobbies.
                case AmazonSearchSortType.mfgagemin:
                case AmazonSearchSortType.mfgagemindesc:
                    {
                        if (!"Hobbies".Equals(searchIndex))
                        {
                            ret = "指定のソートは指定のサーチインデックスに指定できません。";
                        }
                        break;
                    }
            }
            return ret;
        }

        /// <summary>
        /// Maps a condition enum to the string used both as the Condition request parameter and in
        /// saved files; None, and any value not listed, returns null.
        /// </summary>
        private string getItemCondition(AmazonItemCondition condition)
        {
            switch (condition)
            {
                case AmazonItemCondition.New:
                    {
                        return "New";
                    }

                case AmazonItemCondition.Collectible:
                    {
                        return "Collectible";
                    }

                case AmazonItemCondition.Refurbished:
                    {
                        return "Refurbished";
                    }

                case AmazonItemCondition.Used:
                    {
                        return "Used";
                    }

                case AmazonItemCondition.All:
                    {
                        return "All";
                    }
            }
            return null;
        }

        /// <summary>
        /// Reverse mapping used when loading; callers trim the value first. Exact, case-sensitive
        /// match; an unknown string throws code 10602, so this never returns None.
        /// </summary>
        private AmazonItemCondition getItemCondition(string stCond)
        {
            AmazonItemCondition condition = AmazonItemCondition.None;

            if ("New".Equals(stCond))
            {
                condition = AmazonItemCondition.New;
            }
            else if ("Collectible".Equals(stCond))
            {
                condition = AmazonItemCondition.Collectible;
            }
            else if ("Refurbished".Equals(stCond))
            {
                condition = AmazonItemCondition.Refurbished;
            }
            else if ("Used".Equals(stCond))
            {
                condition = AmazonItemCondition.Used;
            }
            else if ("All".Equals(stCond))
            {
                condition = AmazonItemCondition.All;
            }
            else
            {
                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10602)");
            }

            return condition;            
        }

        /// <summary>
        /// Maps an id-type enum to the IdType request value and to the idtype attribute written by
        /// saveQuery; none, and any value not listed, returns null.
        /// </summary>
        public string getItemIdType(AmazonItemIdType idType)
        {
            switch (idType)
            {
                case AmazonItemIdType.asin:
                    {
                        return "ASIN";
                    }

                case AmazonItemIdType.ean:
                    {
                        return "EAN";
                    }

                case AmazonItemIdType.isbn:
                    {
                        return "ISBN";
                    }

                case AmazonItemIdType.jan:
                    {
                        return "JAN";
                    }

                case AmazonItemIdType.sku:
                    {
                        return "SKU";
                    }

                case AmazonItemIdType.upc:
                    {
                        return "UPC";
                    }
            }
            return null;
        }

        /// <summary>
        /// Reverse mapping that returns none for an unknown or null string instead of throwing;
        /// both loadQuery overloads test for none and raise their own error codes. Matching is
        /// exact and case-sensitive.
        /// </summary>
        private AmazonItemIdType getItemIdType(string stId)
        {
            AmazonItemIdType idType = AmazonItemIdType.none;
            if ("ASIN".Equals(stId))
            {
                idType = AmazonItemIdType.asin;
            }
            else if ("EAN".Equals(stId))
            {
                idType = AmazonItemIdType.ean;
            }
            else if ("ISBN".Equals(stId))
            {
                idType = AmazonItemIdType.isbn;
            }
            else if ("JAN".Equals(stId))
            {
                idType = AmazonItemIdType.jan;
            }
            else if ("SKU".Equals(stId))
            {
                idType = AmazonItemIdType.sku;
            }
            else if ("UPC".Equals(stId))
            {
                idType = AmazonItemIdType.upc;
            }
            return idType;
        }
        /*
        オリジナルの場合
        <Query>
          <ItemCode idtype="EAN">%商品コード%</ItemCode>
          <Availabillity>%在庫切れを含める場合はfalse%</Availabillity>
          <SortType>%ソートタイプ%</SortType> 
          <Condition>%商品コンディション%</Condition>
          <MinPage>%検索開始ページ番号%</MinPage>
          <MaxPage>%検索終了ページ番号%</MaxPage>
        </Query>
        
        キーワード検索
        <Query>
          <Keyword>%キーワード%</Keyword>
          <BrowserNode id="%カテゴリコード%" name="%カテゴリ%" />
          <MinPrice>%最低価格%</MinPrice>
          <MaxPrice>%最高価格%</MaxPrice>
          <Availabillity>%在庫切れを含める場合はfalse%</Availabillity>
          <SortType>%ソートタイプ%</SortType> 
          <Condition>%商品コンディション%</Condition>
          <MinPage>%検索開始ページ番号%</MinPage>
          <MaxPage>%検索終了ページ番号%</MaxPage>
        </Query>
        */
        public void saveQuery(System.Xml.XmlTextWriter writer, AmazonSearchQuery query)
        {
            if (query.keywords != null)
            {
                // The keyword text is written as given; loadQuery reads it back without trimming.
                writer.WriteStartElement("Keyword");
                writer.WriteValue(query.keywords);
                writer.WriteEndElement();

                if (query.browserNode != null)
                {
                    this.saveBrowserNode(writer, query.browserNode);
                }

                // Only the keyword form carries prices, which matches validate refusing price
                // limits together with an item code.
                if (query.minPrice != -1)
                {
                    writer.WriteStartElement("MinPrice");
                    writer.WriteValue(query.minPrice);
                    writer.WriteEndElement();
                }
                if (query.maxPrice != -1)
                {
                    writer.WriteStartElement("MaxPrice");
                    writer.WriteValue(query.maxPrice);
                    writer.WriteEndElement();
                }
            }
            else
            {
                writer.WriteStartElement("ItemCode");
                // The id type goes in an attribute and the code in the element text, matching how
                // both loadQuery overloads read ItemCode.
                writer.WriteAttributeString("idtype", this.getItemIdType(query.idType));
                writer.WriteValue(query.itemId);
                writer.WriteEndElement();
            }

            // Always written, in both forms. The element name must stay spelled exactly as both
            // loadQuery overloads look it up, or saved files stop loading; the dictionary overload
            // treats its absence as an error.
            writer.WriteStartElement("Availabillity");
            // The bool is written in XML form ("true" or "false"), which bool.Parse accepts when
            // the file is loaded.
            writer.WriteValue(query.availability);
            writer.WriteEndElement();

            if (query.sortType != AmazonSearchSortType.none)
            {
                writer.WriteStartElement("SortType");
                // Stored as the index-specific service string, for example "pricerank" for Books;
                // getSortType(string) maps both price spellings back to the same enum on load.
                writer.WriteValue(this.getSortType(query.searchIndex, query.sortType));
                writer.WriteEndElement();
            }

            if (query.condition != AmazonItemCondition.None)
            {
                writer.WriteStartElement("Condition");
                writer.WriteValue(this.getItemCondition(query.condition));
                writer.WriteEndElement();
            }

            // Page bounds are always written, because the dictionary loader requires both and
            // validate checks their range.
            writer.WriteStartElement("MinPage");
            writer.WriteValue(query.minPage);
            writer.WriteEndElement();
            writer.WriteStartElement("MaxPage");
            writer.WriteValue(query.maxPage);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an empty BrowserNode element carrying the node's id and name as attributes;
        /// loading needs the name only for ids that BrowserNodeInfo.searchBrowserNodeInfo does not
        /// recognise.
        /// </summary>
        public void saveBrowserNode(System.Xml.XmlTextWriter writer, BrowserNodeInfo browserNodeInfo)
        {
            writer.WriteStartElement("BrowserNode");
            writer.WriteAttributeString("id", browserNodeInfo.browserNodeId);
            writer.WriteAttributeString("name", browserNodeInfo.browserNodeName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads elements from the reader's current position up to and including the closing Query
        /// tag, filling query as it goes, then runs validate. nLevel is the caller's depth counter:
        /// each start tag raises it and each end tag or self-closing tag lowers it. Elements may
        /// come in any order, but searchIndex must already be set on query because SortType is
        /// checked against it while reading. Unknown elements are skipped.
        /// </summary>
        public void loadQuery(System.Xml.XmlTextReader reader, AmazonSearchQuery query, ref int nLevel)
        {
            string stValue;
            string nodeName = null;
            while (reader.Read()) 
            {
                if (reader.NodeType == XmlNodeType.Element) 
                {
                    nLevel += 1;
                    // Remembers the current element so that the Text node which follows is routed
                    // to the right field; it is cleared at end tags.
                    nodeName = reader.LocalName;
                    if (reader.LocalName.Equals("BrowserNode")) 
                    {
                        // Every BrowserNode needs a non-blank id (code 10011). A known id is
                        // resolved through searchBrowserNodeInfo, and its name attribute is then
                        // ignored.
                        stValue = reader.GetAttribute("id");
                        if (stValue == null || stValue.Trim().Length == 0)
                        {
                            throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10011)");
                        }

                        query.browserNode = BrowserNodeInfo.searchBrowserNodeInfo(stValue);
                        if (query.browserNode == null)
                        {
                            // For an id not found by the lookup, a new node is built from the
                            // trimmed id, and only then is a non-blank name attribute required
                            // (code 10021). The name is stored untrimmed.
                            query.browserNode = new BrowserNodeInfo();
                            query.browserNode.browserNodeId = stValue.Trim();

                            stValue = reader.GetAttribute("name");
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10021)");
                            }
                            query.browserNode.browserNodeName = stValue;
                        }
                    }
                    else if (reader.LocalName.Equals("ItemCode"))
                    {
                        // The id type is taken from the start tag's attribute here, while the code
                        // itself arrives later as the element's text: a blank attribute gives code
                        // 10311 and an unknown type gives 10312.
                        stValue = reader.GetAttribute("idtype");
                        if (stValue == null || stValue.Trim().Length == 0)
                        {
                            throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10311)");
                        }
                        query.idType = this.getItemIdType(stValue);
                        if (query.idType == AmazonItemIdType.none)
                        {
                            throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10312)");
                        }
                    }
                    // A self-closing tag produces no EndElement event, so depth and nodeName are
                    // reset here instead. Example: <BrowserNode id="1" /> raises and lowers nLevel
                    // within the same pass.
                    if (reader.IsEmptyElement) 
                    {
                        nLevel -= 1;
                        nodeName = null;
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text) 
                {
                    // Text is applied only while inside a recognised element; nodeName being null
                    // after an end tag keeps stray text from being assigned to the previous field.
                    if (nodeName != null) 
                    {
                        if (nodeName.Equals("Keyword"))
                        {
                            // Keyword text is stored as read, without trimming and without a blank
                            // check, unlike every other field.
                            query.keywords = reader.Value;
                        }
                        else if (nodeName.Equals("ItemCode"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10301)");
                            }
                            // The item code is stored trimmed; a blank code gives code 10301.
                            query.itemId = stValue.Trim();
                        }
                        else if (nodeName.Equals("MinPrice"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10101)");
                            }
                            try
                            {
                                // int.Parse accepts surrounding whitespace, so " 500 " loads as
                                // 500, while "abc" or a value beyond int range gives code 10102; a
                                // blank value is caught first as 10101.
                                query.minPrice = int.Parse(stValue);
                            }
                            catch
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10102)");
                            }
                        }
                        else if (nodeName.Equals("MaxPrice"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10201)");
                            }
                            try
                            {
                                // Same parsing rules as MinPrice, with codes 10201 for blank and
                                // 10202 for unparsable.
                                query.maxPrice = int.Parse(stValue);
                            }
                            catch
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10202)");
                            }
                        }
                        else if (nodeName.Equals("Availabillity"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10401)");
                            }
                            try
                            {
                                // bool.Parse accepts "true" or "false" in any letter case; "1" or
                                // "yes" gives code 10402.
                                query.availability = bool.Parse(stValue.Trim());
                            }
                            catch
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10402)");
                            }
                        }
                        else if (nodeName.Equals("SortType"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10501)");
                            }
                            // Passed untrimmed, so text with surrounding spaces fails the exact
                            // match in getSortType with code 10502.
                            query.sortType = this.getSortType(stValue);

                            // SearchIndexとSortTypeのチェックを行います。
                            if (query.sortType != AmazonSearchSortType.none)
                            {
                                string validateResult = validateSortType(query.searchIndex, query.sortType);
                                if (validateResult != null)
                                {
                                    throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10503)");
                                }
                            }
                        }
                        else if (nodeName.Equals("Condition"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10601)");
                            }
                            // Trimmed before mapping; an unknown condition throws code 10602 from
                            // getItemCondition.
                            query.condition = this.getItemCondition(stValue.Trim());
                        }
                        else if (nodeName.Equals("MinPage"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10701)");
                            }
                            try
                            {
                                // Pages are parsed here but range-checked only by validate after
                                // the loop; blank gives 10701 and unparsable gives 10702.
                                query.minPage = int.Parse(stValue);
                            }
                            catch
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10702)");
                            }
                        }
                        else if (nodeName.Equals("MaxPage"))
                        {
                            stValue = reader.Value;
                            if (stValue == null || stValue.Trim().Length == 0)
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10801)");
                            }
                            try
                            {
                                // Blank gives code 10801 and unparsable gives 10802; whether
                                // maxPage is at least minPage is left to validate.
                                query.maxPage = int.Parse(stValue);
                            }
                            catch
                            {
                                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:10802)");
                            }
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement) 
                {
                    nLevel -= 1;
                    nodeName = null;
                    // The loop stops on the closing Query tag, leaving the reader there; nested
                    // end tags only adjust the depth counter and clear nodeName.
                    if (reader.LocalName.Equals("Query")) 
                    {
                        break;
                    }
                }
            }

            try 
            {
                // Fields not present in the file keep whatever values query already had, and
                // validate then checks the combined result.
                this.validate(query);
            }
            catch (SweetMagicException e)
            {
                // Validation messages pass through unchanged; any other exception is wrapped with
                // code 19999 and its message.
                throw e;
            }
            catch (System.Exception e)
            {
                throw new SweetMagicException("Amazonインプットデータファイルエラー(code:19999, 原因: " + e.Message + ")");
            }
        }

        /// <summary>
        /// Fills query from a parsed form of the Query element in which each key is an element name
        /// and each value is a Dictionary holding that element's attributes by name and its text
        /// under "SweetMagicXMLValueKey". Availabillity, MinPage and MaxPage are required here,
        /// unlike the reader overload. Each entry is cast directly to that dictionary type, so a
        /// value of another type throws before any error code is reached.
        /// </summary>
        public void loadQuery(AmazonSearchQuery query, Dictionary<string, object> queryData)
        {
            
            string stValue;
            System.Collections.Generic.Dictionary<string, object> mapValue;
            if (queryData.ContainsKey("Keyword"))
            {
                mapValue = (Dictionary<string, object>)queryData["Keyword"];
                if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10001)");
                }
                // The keyword is stored as given, with no trim or blank check.
                query.keywords = (string)mapValue["SweetMagicXMLValueKey"];
            }

            if (queryData.ContainsKey("ItemCode"))
            {
                mapValue = (Dictionary<string, object>)queryData["ItemCode"];
                if (!mapValue.ContainsKey("idtype"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10111)");
                }
                // The idtype attribute must be present (code 10111) and recognised (code 10112)
                // before the code text is read (code 10101 if missing).
                stValue = (string)mapValue["idtype"];
                query.idType = this.getItemIdType(stValue);
                if (query.idType == AmazonItemIdType.none)
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10112)");
                }
                if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10101)");
                }
                query.itemId = (string)mapValue["SweetMagicXMLValueKey"];
            }

            if (queryData.ContainsKey("BrowserNode"))
            {
                mapValue = (Dictionary<string, object>)queryData["BrowserNode"];
                if (!mapValue.ContainsKey("id"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10211)");
                }
                string id = (string)mapValue["id"];
                // A known id is resolved through the lookup and the name entry is then not needed;
                // an unknown id gets a new node and must have a name entry (code 10221).
                query.browserNode = BrowserNodeInfo.searchBrowserNodeInfo(id);
                if (query.browserNode == null)
                {
                    query.browserNode = new BrowserNodeInfo();
                    query.browserNode.browserNodeId = id;

                    if (!mapValue.ContainsKey("name"))
                    {
                        throw new SweetMagicException("Amazonインプットデータエラー(code:10221)");
                    }
                    query.browserNode.browserNodeName = (string)mapValue["name"];
                }
            }

            if (queryData.ContainsKey("MinPrice"))
            {
                mapValue = (Dictionary<string, object>)queryData["MinPrice"];
                if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10301)");
                }
                stValue = (string)mapValue["SweetMagicXMLValueKey"];
                try
                {
                    // int.Parse errors, including a null value, an unparsable string or overflow,
                    // all give code 10302.
                    query.minPrice = int.Parse(stValue);
                }
                catch
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10302)");
                }
            }

            if (queryData.ContainsKey("MaxPrice"))
            {
                mapValue = (Dictionary<string, object>)queryData["MaxPrice"];
                if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10401)");
                }
                stValue = (string)mapValue["SweetMagicXMLValueKey"];
                try
                {
                    // Same rules as MinPrice, with code 10402 for a bad value.
                    query.maxPrice = int.Parse(stValue);
                }
                catch
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10402)");
                }
            }

            if (queryData.ContainsKey("Availabillity"))
            {
                mapValue = (Dictionary<string, object>)queryData["Availabillity"];
                if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10501)");
                }
                stValue = (string)mapValue["SweetMagicXMLValueKey"];
                try
                {
                    // Trimmed and then parsed case-insensitively; "TRUE" loads as true, while a
                    // bad value gives code 10502.
                    query.availability = bool.Parse(stValue.Trim());
                }
                catch
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10502)");
                }
            }
            else
            {
                // Availabillity is required in this overload, while the reader overload keeps the
                // query's existing value when the element is absent.
                throw new SweetMagicException("Amazonインプットデータエラー(code:10503)");
            }

            if (queryData.ContainsKey("SortType"))
            {
                mapValue = (Dictionary<string, object>)queryData["SortType"];
                if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10601)");
                }
                stValue = (string)mapValue["SweetMagicXMLValueKey"];
                // The text is not trimmed before the exact-match mapping, so surrounding spaces
                // throw code 10502 from getSortType; a sort refused for the current searchIndex
                // gives 10602.
                query.sortType = this.getSortType(stValue);

                // SearchIndexとSortTypeのチェックを行います。
                if (query.sortType != AmazonSearchSortType.none)
                {
                    string validateResult = validateSortType(query.searchIndex, query.sortType);
                    if (validateResult != null)
                    {
                        throw new SweetMagicException("Amazonインプットデータエラー(code:10602)");
                    }
                }
            }

            if (queryData.ContainsKey("Condition"))
            {
                mapValue = (Dictionary<string, object>)queryData["Condition"];
                if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("Amazonインプットデータエラー(code:10701)");
                }
                stValue = (string)mapValue["SweetMagicXMLValueKey"];
                // Trimmed before mapping, as in the reader overload; an unknown value throws code
                // 10602 from getItemCondition.
                query.condition = this.getItemCondition(stValue.Trim());
            }

            // Both page bounds are required. Missing element, missing text and unparsable text
            // give 10801, 10802 and 10803 for MinPage, and 10901, 10902 and 10903 for MaxPage.
            if (!queryData.ContainsKey("MinPage"))
            {
                throw new SweetMagicException("Amazonインプットデータエラー(code:10801)");
            }
            mapValue = (Dictionary<string, object>)queryData["MinPage"];
            if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
            {
                throw new SweetMagicException("Amazonインプットデータエラー(code:10802)");
            }
            stValue = (string)mapValue["SweetMagicXMLValueKey"];
            try
            {
                query.minPage = int.Parse(stValue);
            }
            catch
            {
                throw new SweetMagicException("Amazonインプットデータエラー(code:10803)");
            }

            if (!queryData.ContainsKey("MaxPage"))
            {
                throw new SweetMagicException("Amazonインプットデータエラー(code:10901)");
            }
            mapValue = (Dictionary<string, object>)queryData["MaxPage"];
            if (!mapValue.ContainsKey("SweetMagicXMLValueKey"))
            {
                throw new SweetMagicException("Amazonインプットデータエラー(code:10902)");
            }
            stValue = (string)mapValue["SweetMagicXMLValueKey"];
            try
            {
                query.maxPage = int.Parse(stValue);
            }
            catch
            {
                throw new SweetMagicException("Amazonインプットデータエラー(code:10903)");
            }

            try
            {
                // Every failure, including SweetMagicException from validate, is wrapped with code
                // 19999, so validation messages reach the caller nested in that text, unlike the
                // reader overload.
                this.validate(query);
            }
            catch (System.Exception e)
            {
                throw new SweetMagicException("Amazonインプットデータエラー(code:19999, 原因: " + e.Message + ")");
            }
        }

        /// <summary>
        /// True only for exactly "jp"; a different case such as "JP" or a null locale returns
        /// false.
        /// </summary>
        public static bool checkLocale(string locale)
        {
            bool check = false;
            if ("jp".Equals(locale))
            {
                check = true;
            }
            return check;
        }

        /// <summary>
        /// 与えられたサーチインデックスの文字列がXMLに定義されたサーチインデックスのリストにあるかどうかをチェックします。
        /// </summary>
        /// <param name="searchIndex">サーチインデックス</param>
        /// <returns>trueの場合、引数のサーチインデックスの文字列がXMLに定義されたサーチインデックスのリストにあることを表す</returns>
        public static bool validateSearchIndex(string searchIndex)
        {
            // Exact, case-sensitive linear match against the configured search index list; a null
            // or unlisted index returns false.
            bool ret = false;
            foreach (string value in AmazonConstants.amazon_jp_searchindex_list)
            {
                if (value.Equals(searchIndex))
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }
        /// <summary>
        /// クエリの値を検証します。
        /// </summary>
        /// <param name="query">クエリ</param>
        public void validate(AmazonSearchQuery query)
        {
            // Keywords and item code are mutually exclusive, matching the two forms saveQuery
            // writes.
            if ((query.keywords != null) && (query.itemId != null))
            {
                throw new SweetMagicException("キーワードと商品コードを同時に設定できません。どちらか一方だけを設定してください。");
            }
            // An item-code query needs an id type and must leave both price limits at the -1
            // sentinel; any price, even 0, is refused.
            if (query.itemId != null)
            {
                if (query.idType == AmazonItemIdType.none)
                {
                    throw new SweetMagicException("コード種別を選択してください。");
                }

                if (query.maxPrice != -1)
                {
                    throw new SweetMagicException("商品コードを指定した場合は、価格設定はできません。");
                }
                if (query.minPrice != -1)
                {
                    throw new SweetMagicException("商品コードを指定した場合は、価格設定はできません。");
                }
            }
            // Applies only when both limits are set, and equal limits pass. Example: min 1000 and
            // max 1000 pass, while min 2000 and max 1000 throw.
            if (query.minPrice != -1 && query.maxPrice != -1 && query.minPrice > query.maxPrice)
            {
                throw new SweetMagicException("最大価格は最小価格よりも大きな値を指定してください。");
            }
            // SearchIndexとSortTypeのチェックを行います。
            if (query.sortType != AmazonSearchSortType.none)
            {
                string validateResult = validateSortType(query.searchIndex, query.sortType);
                if (validateResult != null)
                {
                    throw new SweetMagicException(validateResult);
                }
            }
            // Each bound must lie in 1 through AmazonConstants.maxPage inclusive, so minPage 0 is
            // rejected before the order of the two bounds is compared.
            if (query.minPage < 1 || query.minPage > AmazonConstants.maxPage)
            {
                throw new SweetMagicException("取得ページの値が不正です。");
            }
            if (query.maxPage < 1 || query.maxPage > AmazonConstants.maxPage)
            {
                throw new SweetMagicException("取得ページの値が不正です。");
            }
            // Equal bounds pass and request a single page. Example: minPage 3 and maxPage 2 throw,
            // while 2 and 2 pass.
            if (query.maxPage < query.minPage)
            {
                throw new SweetMagicException("取得ページは最大ページが最小ページよりも大きくなるように指定してください。");
            }
        }
    }


}
