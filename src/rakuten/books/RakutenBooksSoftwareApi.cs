/*
 * Turns a software search condition into a GET request to a search relay, and saves and restores
 * that condition as XML or as a pre-parsed dictionary. itemSearch appends each set criterion,
 * including os, sends the URL through httpService, and passes the parsed JSON to convertService as
 * software items. saveQuery writes title, maker code, label and JAN ahead of the base class's
 * shared elements. Both loadQuery overloads read those same four fields, pass every other element
 * to the base class, and then run validate. Input-file errors use codes 39101 to 39401 per field
 * and 39999 for wrapped validation failures.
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
    /// 楽天ブックスソフトウェア
    /// </summary>
    public class RakutenBooksSoftwareApi : RakutenBooksApi
    {
        /// <summary>
        /// Only forwards authInfo to the base class; its affiliateId becomes a URL parameter when
        /// set.
        /// </summary>
        public RakutenBooksSoftwareApi(RakutenApiAuthInfo authInfo)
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
            // The software-only fields os, makerCode, label and jan are reached through this cast.
            BooksSoftwareSearchQuery query = baseCond as BooksSoftwareSearchQuery;

            StringBuilder url = new StringBuilder();
            // BooksSoftwareSearch in the order parameter picks the software search on the relay.
            url.Append("http://api-host.example/sweetmagic/search.php");
            url.Append("?order=").Append("BooksSoftwareSearch");
            // The affiliate id, like every optional value here, is added only when non-null.
            if (authInfo.affiliateId != null)
            {
                url.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            if (query.title != null)
            {
                // Title and OS are free text, so both are UTF-8 percent-encoded. makerCode and
                // jan are appended raw, and the label is encoded below.
                url.Append("&title=").Append(HttpUtility.UrlEncode(query.title, Encoding.UTF8));
            }
            if (query.os != null)
            {
                url.Append("&os=").Append(HttpUtility.UrlEncode(query.os, Encoding.UTF8));
            }
            if (query.makerCode != null)
            {
                url.Append("&makerCode=").Append(query.makerCode);
            }
            if (query.label != null)
            {
                url.Append("&label=").Append(HttpUtility.UrlEncode(query.label, Encoding.UTF8));
            }
            if (query.jan != null)
            {
                url.Append("&jan=").Append(query.jan);
            }
            if (query.genreInfo != null)
            {
                // The genre is identified by its id alone.
                url.Append("&booksGenreId=").Append(query.genreInfo.genreId);
            }
            // hits and page are always sent. For example, count 30 and page 3 give
            // &hits=30&page=3.
            url.Append("&hits=").Append(query.count);
            url.Append("&page=").Append(page);
            // A result of -1 from getAvailability means no availability parameter is added.
            int availability = getAvailability(query.availability);
            if (availability != -1)
            {
                url.Append("&availability=").Append(availability);
            }
            // BooksCarrierType.none and BooksSortType.none each mean the parameter is not sent.
            if (query.carrier != BooksCarrierType.none)
            {
                url.Append("&carrier=").Append(getCarrierValue(query.carrier));
            }
            if (query.sort != BooksSortType.none)
            {
                url.Append("&sort=").Append(HttpUtility.UrlEncode(getSortValue(query.sort), Encoding.UTF8));
            }
            // Both flags always appear, as 1 for true and 0 otherwise, and genreInformationFlag=1
            // is always appended after them.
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

            // An empty or whitespace-only reply raises a SweetMagicException instead of being
            // parsed.
            string result = httpService.httpGet(url.ToString());
            if (result == null || result.Trim().Length == 0)
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }

            // The parsed dictionary is converted with the software item type.
            Dictionary<string, object> responseInfo = responseJson(result);

            return convertService.convertSearchResult(responseInfo, BooksItemType.software);
        }
        /// <summary>
        /// クエリ情報を指定したWriterへ書き出す
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="query">検索条件</param>
        public override void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            // Title is read through the base type and the rest through the cast. Only non-null
            // values produce an element, and the base class appends the shared elements
            // afterwards.
            BooksSoftwareSearchQuery sQuery = query as BooksSoftwareSearchQuery;

            if (query.title != null)
            {
                writer.WriteStartElement("Title");
                writer.WriteValue(query.title);
                writer.WriteEndElement();
            }
            if (sQuery.makerCode != null)
            {
                writer.WriteStartElement("MakerCode");
                writer.WriteValue(sQuery.makerCode);
                writer.WriteEndElement();
            }
            if (sQuery.label != null)
            {
                writer.WriteStartElement("Label");
                writer.WriteValue(sQuery.label);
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
            // Streams through the Query element. name holds the element most recently opened, so
            // that text nodes land in the right field.
            BooksSoftwareSearchQuery sQuery = query as BooksSoftwareSearchQuery;
            string name = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // nLevel, shared with the caller by ref, rises on every start tag.
                    nLevel++;
                    name = reader.LocalName;
                    // The base class inspects each start tag before its text is handled.
                    loadElement(reader, query, ref nLevel);
                    // A self-closing element yields no end tag, so its depth and name are reset
                    // here.
                    if (reader.IsEmptyElement)
                    {
                        nLevel--;
                        name = null;
                        continue;
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // Blank text for a recognized element raises that field's code, for example
                    // 39201 for MakerCode.
                    if (name.Equals("Title"))
                    {
                        sQuery.title = reader.Value;
                        if (sQuery.title == null || sQuery.title.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39101)");
                        }
                    }
                    else if (name.Equals("MakerCode"))
                    {
                        sQuery.makerCode = reader.Value;
                        if (sQuery.makerCode == null || sQuery.makerCode.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39201)");
                        }
                    }
                    else if (name.Equals("Label"))
                    {
                        sQuery.label = reader.Value;
                        if (sQuery.label == null || sQuery.label.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39301)");
                        }
                    }
                    else if (name.Equals("JAN"))
                    {
                        sQuery.jan = reader.Value;
                        if (sQuery.jan == null || sQuery.jan.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39401)");
                        }
                    }
                    else
                    {
                        // Any other element name is handed to the base class to fill the shared
                        // fields.
                        loadElementValue(reader, query, ref nLevel, name);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Each end tag lowers the depth, and the end of Query stops the loop.
                    nLevel--;
                    name = null;
                    if (reader.LocalName.Equals("Query"))
                    {
                        break;
                    }
                }
            }

            // A SweetMagicException from validate passes through unchanged. Any other exception
            // becomes code 39999 with its message.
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
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39999, 原因: " + excep.Message + ")");
            }
        }
        /// <summary>
        /// クエリ情報をクエリデータから取得
        /// </summary>
        /// <param name="query">検索条件</param>
        /// <param name="queryData">クエリデータ</param>
        public override void loadQuery(BooksSearchQueryBase query, Dictionary<string, object> queryData)
        {
            // Each element is a nested dictionary holding its text under SweetMagicXMLValueKey. If
            // that key is absent, the field's error code is raised.
            BooksSoftwareSearchQuery sQuery = query as BooksSoftwareSearchQuery;
            Dictionary<string, object> data = null;

            if (queryData.ContainsKey("Title"))
            {
                data = (Dictionary<string, object>)queryData["Title"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39101)");
                }
                sQuery.title = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("MakerCode"))
            {
                data = (Dictionary<string, object>)queryData["MakerCode"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39201)");
                }
                sQuery.makerCode = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("Label"))
            {
                data = (Dictionary<string, object>)queryData["Label"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39301)");
                }
                sQuery.label = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("JAN"))
            {
                data = (Dictionary<string, object>)queryData["JAN"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39401)");
                }
                sQuery.jan = (string)data["SweetMagicXMLValueKey"];
            }

            // The shared fields are loaded by the base class before validation.
            loadElementValue(query, queryData);

            // All exceptions are wrapped as 39999 here, including a SweetMagicException thrown by
            // validate.
            try
            {
                validate(sQuery);
            }
            catch (Exception excep)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:39999, 原因: " + excep.Message + ")");
            }
        }
        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <param name="query">検索条件</param>
        public void validate(BooksSoftwareSearchQuery query)
        {
            // The base class's shared validation runs first.
            shareValidate(query);
            // At least one of title, maker code, label, JAN or genre is required. os alone does
            // not satisfy this rule.
            if (query.title == null && query.makerCode == null && query.label == null && query.jan == null && query.genreInfo == null)
            {
                throw new SweetMagicException("タイトル、メーカーコード、発売元名、JANコード、ジャンルのいずれかを指定してください。");
            }
        }
    }
}
