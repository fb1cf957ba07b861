/*
 * Turns a game search condition into a GET request to a search relay, and saves and restores that
 * condition as XML or as a pre-parsed dictionary. itemSearch copies each set criterion into the
 * query string, sends it through httpService, and hands the parsed JSON to convertService as game
 * items. saveQuery writes the game-only elements and then lets the base class write the shared
 * ones. Both loadQuery overloads read those elements back, pass any other element to the base
 * class, and finish with validate. Input-file errors use codes 38101, 38201, 38301 and 38401 for
 * title, maker code, label and JAN, and 38999 for wrapped failures during validation.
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
    /// 楽天ブックスゲーム
    /// </summary>
    public class RakutenBooksGameApi : RakutenBooksApi
    {
        /// <summary>
        /// Only forwards authInfo to the base class; itemSearch later reads its affiliateId.
        /// </summary>
        public RakutenBooksGameApi(RakutenApiAuthInfo authInfo)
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
            // The base-typed condition is read through this cast to reach the game-only fields
            // such as hardware, makerCode, label and jan.
            BooksGameSearchQuery query = baseCond as BooksGameSearchQuery;

            StringBuilder url = new StringBuilder();
            // Every criterion travels as a query-string parameter on the relay URL, and the order
            // value names which search the relay runs.
            url.Append("http://api-host.example/sweetmagic/search.php");
            url.Append("?order=").Append("BooksGameSearch");
            // Each optional parameter is appended only when its value is non-null, so an unset
            // field is left out of the request rather than sent empty.
            if (authInfo.affiliateId != null)
            {
                url.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            if (query.title != null)
            {
                // UTF-8 percent-encoding turns multibyte text into %XX sequences and a space into
                // '+', so free text cannot break the query string.
                url.Append("&title=").Append(HttpUtility.UrlEncode(query.title, Encoding.UTF8));
            }
            if (query.hardware != null)
            {
                url.Append("&hardware=").Append(HttpUtility.UrlEncode(query.hardware, Encoding.UTF8));
            }
            if (query.makerCode != null)
            {
                // makerCode and jan are appended without encoding, so any reserved
                // character in them reaches the relay as written.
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
                // The genre is sent by its id only, under the name booksGenreId.
                url.Append("&booksGenreId=").Append(query.genreInfo.genreId);
            }
            // hits and page are always sent. For example, with count 30, page 2, both flags false,
            // and no affiliate, availability, carrier or sort, a title-only query ends in
            // &title=...&hits=30&page=2&limitedFlag=0&outOfStockFlag=0&genreInformationFlag=1.
            url.Append("&hits=").Append(query.count);
            url.Append("&page=").Append(page);
            // getAvailability returns -1 when no availability parameter should be sent.
            int availability = getAvailability(query.availability);
            if (availability != -1)
            {
                url.Append("&availability=").Append(availability);
            }
            // The none value of the carrier and sort enums means the parameter is omitted;
            // otherwise the base helpers map the enum to its request value.
            if (query.carrier != BooksCarrierType.none)
            {
                url.Append("&carrier=").Append(getCarrierValue(query.carrier));
            }
            if (query.sort != BooksSortType.none)
            {
                url.Append("&sort=").Append(HttpUtility.UrlEncode(getSortValue(query.sort), Encoding.UTF8));
            }
            // Both flags are always sent as an explicit 1 or 0, even when false.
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
            // Genre information is always requested in the response.
            url.Append("&genreInformationFlag=1");

            // A null or whitespace-only body counts as a failed search and is reported as a
            // SweetMagicException before any parsing is tried.
            string result = httpService.httpGet(url.ToString());
            if (result == null || result.Trim().Length == 0)
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }

            // The JSON body is parsed into a dictionary, and convertService builds the result from
            // it, tagging the items as games.
            Dictionary<string, object> responseInfo = responseJson(result);

            return convertService.convertSearchResult(responseInfo, BooksItemType.game);
        }

        /// <summary>
        /// クエリ情報を指定したWriterへ書き出す
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="query">検索条件</param>
        public override void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            // Title is read through the base type and the other fields through the cast. These
            // elements are written before the base class writes the shared ones, and loadQuery
            // reads both groups in one loop.
            BooksGameSearchQuery sQuery = query as BooksGameSearchQuery;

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
            // Walks the reader forward until the closing Query element. name remembers the last
            // opened element so that the following text node can be assigned to the matching
            // field.
            BooksGameSearchQuery sQuery = query as BooksGameSearchQuery;
            string name = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // nLevel is shared with the caller by ref and tracks nesting depth: it goes up
                    // on each start tag and down on each end tag.
                    nLevel++;
                    name = reader.LocalName;
                    // The base class sees every start tag first, before the text node that follows
                    // it is handled here.
                    loadElement(reader, query, ref nLevel);
                    // A self-closing element such as <JAN/> produces no EndElement node, so its
                    // depth step and name must be undone here or nLevel would stay one too high.
                    if (reader.IsEmptyElement)
                    {
                        nLevel--;
                        name = null;
                        continue;
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // A present element whose text is empty or only whitespace is an input error.
                    // It gets the field's own code, for example 38101 for Title and 38401 for JAN.
                    if (name.Equals("Title"))
                    {
                        sQuery.title = reader.Value;
                        if (sQuery.title == null || sQuery.title.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38101)");
                        }
                    }
                    else if (name.Equals("MakerCode"))
                    {
                        sQuery.makerCode = reader.Value;
                        if (sQuery.makerCode == null || sQuery.makerCode.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38201)");
                        }
                    }
                    else if (name.Equals("Label"))
                    {
                        sQuery.label = reader.Value;
                        if (sQuery.label == null || sQuery.label.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38301)");
                        }
                    }
                    else if (name.Equals("JAN"))
                    {
                        sQuery.jan = reader.Value;
                        if (sQuery.jan == null || sQuery.jan.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38401)");
                        }
                    }
                    else
                    {
                        // Text of any element not specific to games is handed to the base class,
                        // which fills the shared fields by name.
                        loadElementValue(reader, query, ref nLevel, name);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Reaching the end of Query stops the loop, so the reader is left on that end
                    // tag for the caller.
                    nLevel--;
                    name = null;
                    if (reader.LocalName.Equals("Query"))
                    {
                        break;
                    }
                }
            }

            // Validation runs only after all fields are read. A SweetMagicException keeps its own
            // message, while any other exception is wrapped with code 38999 and its message.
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
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38999, 原因: " + excep.Message + ")");
            }
        }
        /// <summary>
        /// クエリ情報をクエリデータから取得
        /// </summary>
        /// <param name="query">検索条件</param>
        /// <param name="queryData">クエリデータ</param>
        public override void loadQuery(BooksSearchQueryBase query, Dictionary<string, object> queryData)
        {
            // Each element arrives as a nested dictionary whose text sits under the key
            // SweetMagicXMLValueKey. A missing text key raises the same code the reader overload
            // uses for that field.
            BooksGameSearchQuery sQuery = query as BooksGameSearchQuery;
            Dictionary<string, object> data = null;

            if (queryData.ContainsKey("Title"))
            {
                data = (Dictionary<string, object>)queryData["Title"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38101)");
                }
                sQuery.title = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("MakerCode"))
            {
                data = (Dictionary<string, object>)queryData["MakerCode"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38201)");
                }
                sQuery.makerCode = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("Label"))
            {
                data = (Dictionary<string, object>)queryData["Label"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38301)");
                }
                sQuery.label = (string)data["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("JAN"))
            {
                data = (Dictionary<string, object>)queryData["JAN"];
                if (!data.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38401)");
                }
                sQuery.jan = (string)data["SweetMagicXMLValueKey"];
            }

            // The shared fields are filled by the base class from the same dictionary.
            loadElementValue(query, queryData);

            // Here every exception, including a SweetMagicException from validate, is wrapped as
            // 38999, so its message appears inside the wrapper text.
            try
            {
                validate(sQuery);
            }
            catch (Exception excep)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー" + "(code:38999, 原因: " + excep.Message + ")");
            }
        }
        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <param name="query">検索条件</param>
        public void validate(BooksGameSearchQuery query)
        {
            // The shared checks in the base class run first, and their exceptions pass through
            // unchanged.
            shareValidate(query);
            // At least one of these five criteria must be set. Hardware alone does not count, so a
            // hardware-only query is rejected.
            if (query.title == null && query.makerCode == null && query.label == null && query.jan == null && query.genreInfo == null)
            {
                throw new SweetMagicException("タイトル、メーカーコード、発売元名、JANコード、ジャンルのいずれかを指定してください。");
            }
        }
    }
}
