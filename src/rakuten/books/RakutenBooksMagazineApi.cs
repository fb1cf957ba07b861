/*
 * Turns a magazine search condition into a GET request to a search relay and converts the JSON
 * reply into magazine items, following the same flow as the other book-category APIs. The
 * magazine-specific criteria are title, publisherName and jan. saveQuery writes them as XML
 * elements ahead of the base class's shared ones. The reader-based and dictionary-based loadQuery
 * read them back, pass every other element to the base class, and end with validate. Input-file
 * errors use codes 37101, 37201 and 37301 for title, publisher name and JAN, and 37999 for wrapped
 * validation failures.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Web;
using System.Windows.Forms;

using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.rakuten.books
{
    /// <summary>
    /// 楽天ブックス雑誌
    /// </summary>
    public class RakutenBooksMagazineApi : RakutenBooksApi
    {
        /// <summary>
        /// Only forwards authInfo to the base class; its affiliateId is used when building the URL.
        /// </summary>
        public RakutenBooksMagazineApi(RakutenApiAuthInfo authInfo)
            : base(authInfo)
        {
        }

        /// <summary>
        /// サーチクエリ実行
        /// </summary>
        /// <param name="baseCond">検索条件</param>
        /// <param name="page">ページ</param>
        /// <returns>サーチ結果</returns>
        public override BooksSearchResult itemSearch(BooksSearchQueryBase baseCond, int page)
        {
            // The magazine-only fields publisherName and jan are reached through this cast.
            BooksMagazineSearchQuery query = baseCond as BooksMagazineSearchQuery;

            StringBuilder url = new StringBuilder();
            // The order value BooksMagazineSearch selects the magazine search on the relay, and
            // all other criteria follow as parameters.
            url.Append("http://api-host.example/sweetmagic/search.php");
            url.Append("?order=").Append("BooksMagazineSearch");
            if (authInfo.affiliateId != null)
            {
                url.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            // Null fields are skipped, so only criteria that are set appear in the request.
            if (query.title != null)
            {
                url.Append("&title=").Append(HttpUtility.UrlEncode(query.title, Encoding.UTF8));
            }
            if (query.publisherName != null)
            {
                // The publisher name is free text and is UTF-8 percent-encoded like the title. jan
                // is appended as is.
                url.Append("&publisherName=").Append(HttpUtility.UrlEncode(query.publisherName, Encoding.UTF8));
            }
            if (query.jan != null)
            {
                url.Append("&jan=").Append(query.jan);
            }
            if (query.genreInfo != null)
            {
                // Only the genre id is sent, as booksGenreId.
                url.Append("&booksGenreId=").Append(query.genreInfo.genreId);
            }
            // Paging is always sent. For example, count 20 and page 1 add &hits=20&page=1.
            url.Append("&hits=").Append(query.count);
            url.Append("&page=").Append(page);
            // The base helper signals with -1 that the availability parameter is to be left out.
            int availability = getAvailability(query.availability);
            if (availability != -1)
            {
                url.Append("&availability=").Append(availability);
            }
            // Carrier and sort are omitted when set to none. The sort text from getSortValue is
            // encoded before it is appended.
            if (query.carrier != BooksCarrierType.none)
            {
                url.Append("&carrier=").Append(getCarrierValue(query.carrier));
            }
            if (query.sort != BooksSortType.none)
            {
                url.Append("&sort=").Append(HttpUtility.UrlEncode(getSortValue(query.sort), Encoding.UTF8));
            }
            // The two flags are always present, as 1 for true and 0 otherwise.
            if (query.limitedFlag == true)
            {
                url.Append("&limitedFlag=1");
            }
            else
            {
                url.Append("&limitedFlag=0");
            }
            if (query.outOfStockFlag == true)
            {
                url.Append("&outOfStockFlag=1");
            }
            else
            {
                url.Append("&outOfStockFlag=0");
            }
            url.Append("&genreInformationFlag=1");

            // A null or blank reply is treated as a failed search.
            string result = httpService.httpGet(url.ToString());
            if (result == null || result.Trim().Length == 0)
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }

            // The parsed reply is converted with the magazine item type, which tells
            // convertService which kind of items to build.
            Dictionary<string, object> responseInfo = responseJson(result);

            return convertService.convertSearchResult(responseInfo, BooksItemType.magazine);
        }

        /// <summary>
        /// クエリ情報を指定したWriterへ書き出す
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="query">検索条件</param>
        public override void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            // These elements precede the base class's shared elements in the saved Query, and each
            // one is written only when its value is non-null.
            BooksMagazineSearchQuery sQuery = query as BooksMagazineSearchQuery;

            if (query.title != null)
            {
                writer.WriteStartElement("Title");
                writer.WriteValue(query.title);
                writer.WriteEndElement();
            }
            if (sQuery.publisherName != null)
            {
                writer.WriteStartElement("PublisherName");
                writer.WriteValue(sQuery.publisherName);
                writer.WriteEndElement();
            }
            if (sQuery.jan != null)
            {
                writer.WriteStartElement("JAN");
                writer.WriteValue(sQuery.jan);
                writer.WriteEndElement();
            }
            
            base.saveQuery(writer, query);
        }

        /// <summary>
        /// クエリ情報をReaderから取得
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="query">検索条件</param>
        /// <param name="nLevel">ノードレベル</param>
        public override void loadQuery(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel)
        {
            // Reads node by node until the end of Query. The last opened element name decides
            // which field the next text node fills.
            BooksMagazineSearchQuery sQuery = query as BooksMagazineSearchQuery;
            string name = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // nLevel is the caller's depth counter, passed by ref, and goes up here and
                    // down at each end tag.
                    nLevel++;
                    name = reader.LocalName;
                    loadElement(reader, query, ref nLevel);
                    // A self-closing element has no matching end tag, so the depth increment is
                    // reverted at once.
                    if (reader.IsEmptyElement)
                    {
                        nLevel--;
                        name = null;
                        continue;
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // Blank text for a recognized element is rejected with that field's code,
                    // 37101, 37201 or 37301.
                    if (name.Equals("Title"))
                    {
                        sQuery.title = reader.Value;
                        if (sQuery.title == null || sQuery.title.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37101)");
                        }
                    }
                    else if (name.Equals("PublisherName"))
                    {
                        sQuery.publisherName = reader.Value;
                        if (sQuery.publisherName == null || sQuery.publisherName.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37201)");
                        }
                    }
                    else if (name.Equals("JAN"))
                    {
                        sQuery.jan = reader.Value;
                        if (sQuery.jan == null || sQuery.jan.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37301)");
                        }
                    }
                    else
                    {
                        // Elements that are not magazine-specific are filled by the base class by
                        // name.
                        loadElementValue(reader, query, ref nLevel, name);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    nLevel--;
                    name = null;
                    // The closing Query tag ends the loop and leaves the reader on it.
                    if (reader.LocalName.Equals("Query"))
                    {
                        break;
                    }
                }
            }

            // A SweetMagicException from validation keeps its own message, and anything else
            // becomes code 37999 with the cause's message.
            try
            {
                validate(sQuery);
            }
            catch (SweetMagicException excep)
            {
                throw excep;
            }
            catch (Exception excep)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37999, 原因: " + excep.Message + ")");
            }
        }
        /// <summary>
        /// クエリ情報をクエリデータから取得
        /// </summary>
        /// <param name="query">検索条件</param>
        /// <param name="queryData">クエリデータ</param>
        public override void loadQuery(BooksSearchQueryBase query, Dictionary<string, object> queryData)
        {
            // Values are looked up under SweetMagicXMLValueKey inside each element's dictionary,
            // and an element without that key fails with the field's code.
            BooksMagazineSearchQuery sQuery = query as BooksMagazineSearchQuery;
            Dictionary<string, object> data = null;

            if (queryData.ContainsKey("Title"))
            {
                data = (Dictionary<string, object>)queryData["Title"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37101)");
                }
                sQuery.title = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("PublisherName"))
            {
                data = (Dictionary<string, object>)queryData["PublisherName"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37201)");
                }
                sQuery.publisherName = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("JAN"))
            {
                data = (Dictionary<string, object>)queryData["JAN"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37301)");
                }
                sQuery.jan = (string)data["SweetMagicXMLValueKey"];
            }
            
            // The shared fields come from the base class, before validation sees the complete
            // query.
            loadElementValue(query, queryData);

            // Every exception is wrapped as 37999 here, including the validator's own
            // SweetMagicException.
            try
            {
                validate(sQuery);
            }
            catch (Exception excep)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:37999, 原因: " + excep.Message + ")");
            }
        }
        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <param name="query">検索条件</param>
        public void validate(BooksMagazineSearchQuery query)
        {
            // The base checks run before the magazine rule below.
            shareValidate(query);
            // A magazine query needs at least one of title, publisher name, JAN or genre.
            if (query.title == null && query.publisherName == null && query.jan == null && query.genreInfo == null)
            {
                throw new SweetMagicException("書籍タイトル、出版社名、JANコード、ジャンルのいずれかを指定してください。");
            }
        }
    }
}
