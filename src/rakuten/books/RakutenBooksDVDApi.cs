/*
 * Runs DVD searches through the relay endpoint and converts the JSON reply into a
 * BooksSearchResult of DVD items, and stores and restores those search conditions as query files.
 * itemSearch turns the conditions into a GET request, checks for an empty reply and passes the
 * parsed map to convertService. saveQuery writes the DVD fields before the shared ones that
 * base.saveQuery adds. Either loadQuery overload fills the query back in and must end with
 * validate passing. Load errors use codes in the 35 range.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using System.Text;

using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.rakuten.books
{
    /// <summary>
    /// 楽天ブックスDVDAPIアクセスサービス
    /// </summary>
    public class RakutenBooksDVDApi : RakutenBooksApi
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="authInfo">楽天アプリ情報</param>
        public RakutenBooksDVDApi(RakutenApiAuthInfo authInfo) : base(authInfo)
        {
        }

        /// <summary>
        /// DVD商品検索
        /// </summary>
        /// <param name="baseCond">検索条件</param>
        /// <param name="page">ページ番号</param>
        /// <returns>検索結果</returns>
        override public BooksSearchResult itemSearch(BooksSearchQueryBase baseCond, int page)
        {
            // クエリー完成
            BooksDVDSearchQuery cond = baseCond as BooksDVDSearchQuery;
            // The as-cast gives null for any type other than BooksDVDSearchQuery, so callers must
            // pass that type before any field is read. The order parameter selects the DVD search
            // at the relay, and affiliateId is added only when the auth info holds one.
            StringBuilder sb = new StringBuilder();
            sb.Append("http://search-relay.example/app/search.php");
            sb.Append("?order=").Append("BooksDVDSearch");
            if (authInfo.affiliateId != null)
            {
                sb.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            if (cond.title != null)
            {
                // Title, artist name and label are encoded as UTF-8 because they may hold Japanese
                // text. The JAN is appended as it stands.
                sb.Append("&title=").Append(HttpUtility.UrlEncode(cond.title, Encoding.UTF8));
            }
            if (cond.artistName != null)
            {
                sb.Append("&artistName=").Append(HttpUtility.UrlEncode(cond.artistName, Encoding.UTF8));
            }
            if (cond.label != null)
            {
                sb.Append("&label=").Append(HttpUtility.UrlEncode(cond.label, Encoding.UTF8));
            }
            if (cond.jan != null)
            {
                sb.Append("&jan=").Append(cond.jan);
            }
            if (cond.genreInfo != null)
            {
                // Only the genre id is sent, never the rest of genreInfo.
                sb.Append("&booksGenreId=").Append(cond.genreInfo.genreId);
            }
            // hits and page are always present. Page is the method argument, not part of the saved
            // query, so one query can be replayed for any page.
            sb.Append("&hits=").Append(cond.count);
            sb.Append("&page=").Append(page);
            // A return of -1 from getAvailability is the signal to omit the parameter. Any other
            // value is sent as a number.
            int availability = getAvailability(cond.availability);
            if (availability != (-1))
            {
                sb.Append("&availability=").Append(availability);
            }
            // Carrier and sort are sent only when they differ from none, and getCarrierValue and
            // getSortValue map the enums to request strings.
            if (cond.carrier != BooksCarrierType.none)
            {
                sb.Append("&carrier=").Append(getCarrierValue(cond.carrier));
            }
            if (cond.sort != BooksSortType.none)
            {
                sb.Append("&sort=").Append(HttpUtility.UrlEncode(getSortValue(cond.sort), Encoding.UTF8));
            }
            // limitedFlag and outOfStockFlag are always sent, as 1 or 0.
            if (cond.limitedFlag)
            {
                sb.Append("&limitedFlag=1");
            }
            else
            {
                sb.Append("&limitedFlag=0");
            }
            if (cond.outOfStockFlag)
            {
                sb.Append("&outOfStockFlag=1");
            }
            else
            {
                sb.Append("&outOfStockFlag=0");
            }
            // genreInformationFlag is fixed at 1 for every request.
            sb.Append("&genreInformationFlag=1");
            string response = httpService.httpGet(sb.ToString());
            // An empty or whitespace-only reply becomes SweetMagicException. A reply that
            // responseJson cannot parse raises whatever that method throws.
            if ((response == null) || (response.Trim().Length == 0))
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }

            // 結果返却
            #pragma warning disable 0168

            Dictionary<string, object> responseMap = responseJson(response);

            #pragma warning restore 0168

            // BooksItemType.dvd makes the converter build DVD items from the parsed map.
            return convertService.convertSearchResult(responseMap, BooksItemType.dvd);
        }

        /// <summary>
        /// クエリ(XML)保存
        /// </summary>
        /// <param name="writer">XMLライター</param>
        /// <param name="query">クエリ</param>
        override public void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            // The element names written here are the ones both loadQuery overloads look for. Null
            // fields are skipped, and a null query.title writes no Title element.
            BooksDVDSearchQuery cond = query as BooksDVDSearchQuery;
            if (query.title != null)
            {
                writer.WriteStartElement("Title");
                writer.WriteValue(query.title);
                writer.WriteEndElement();
            }
            if (cond.artistName != null)
            {
                writer.WriteStartElement("ArtistName");
                writer.WriteValue(cond.artistName);
                writer.WriteEndElement();
            }
            if (cond.label != null)
            {
                writer.WriteStartElement("Label");
                writer.WriteValue(cond.label);
                writer.WriteEndElement();
            }
            if (cond.jan != null)
            {
                writer.WriteStartElement("JAN");
                writer.WriteValue(cond.jan);
                writer.WriteEndElement();
            }
            // The shared conditions follow these four, inside whatever element the caller has
            // opened.
            base.saveQuery(writer, query);
        }

        /// <summary>
        /// クエリ(XML)ロード
        /// </summary>
        /// <param name="reader">XMLリーダー</param>
        /// <param name="query">クエリ</param>
        /// <param name="nLevel">階層レベル</param>
        /// <exception cref="SweetMagicException">SweetMagicException</exception>
        override public void loadQuery(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel)
        {
            // The reader is expected just inside a Query element. The loop consumes nodes until
            // that element closes, and nLevel tracks the depth the caller passed in.
            BooksDVDSearchQuery cond = query as BooksDVDSearchQuery;
            string element = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The element name is remembered for the text node that follows. A
                    // self-closing element has no end tag, so its level and name are reset right
                    // away.
                    nLevel ++;
                    element = reader.LocalName;
                    this.loadElement(reader, query, ref nLevel);
                    if (reader.IsEmptyElement)
                    {
                        nLevel --;
                        element = null;
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // Each DVD field takes the element's text and rejects whitespace-only text
                    // with its own code. Text of any other element goes to the base class through
                    // loadElementValue.
                    if (element.Equals("Title"))
                    {
                        cond.title = reader.Value;
                        if ((cond.title == null) || (cond.title.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35101)");
                        }
                    }
                    else if (element.Equals("ArtistName"))
                    {
                        cond.artistName = reader.Value;
                        if ((cond.artistName == null) || (cond.artistName.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35201)");
                        }
                    }
                    else if (element.Equals("Label"))
                    {
                        cond.label = reader.Value;
                        if ((cond.label == null) || (cond.label.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35301)");
                        }
                    }
                    else if (element.Equals("JAN"))
                    {
                        cond.jan = reader.Value;
                        if ((cond.jan == null) || (cond.jan.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35401)");
                        }
                    }
                    else
                    {
                        this.loadElementValue(reader, query, ref nLevel, element);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // The end of Query breaks out and leaves the reader on that end tag, while
                    // nested end tags only lower the depth.
                    nLevel --;
                    element = null;
                    if (reader.LocalName.Equals("Query"))
                    {
                        break;
                    }
                }
            }
            // Validation runs once all fields are in place. Its own SweetMagicException passes
            // through, and any other exception becomes code 35999 with the original message
            // appended.
            try
            {
                this.validate(cond);
            }
            catch(SweetMagicException e)
            {
                throw e;
            }
            catch(Exception e)
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35999, 原因: " + e.Message + ")");
            }
        }

        /// <summary>
        /// クエリロード
        /// </summary>
        /// <param name="query">クエリ</param>
        /// <param name="queryData">クエリ定義</param>
        /// <exception cref="SweetMagicException">SweetMagicException</exception>
        override public void loadQuery(BooksSearchQueryBase query, Dictionary<string, object> queryData)
        {
            // Each known element maps to a dictionary holding its text under
            // SweetMagicXMLValueKey. A present element without that key throws the same field code
            // as the reader overload.
            BooksDVDSearchQuery cond = query as BooksDVDSearchQuery;
            Dictionary<string, object> map = null;
            if (queryData.ContainsKey("Title"))
            {
                map = (Dictionary<string, object>)queryData["Title"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35101)");
                }
                cond.title = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("ArtistName"))
            {
                map = (Dictionary<string, object>)queryData["ArtistName"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35201)");
                }
                cond.artistName = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("Label"))
            {
                map = (Dictionary<string, object>)queryData["Label"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35301)");
                }
                cond.label = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("JAN"))
            {
                map = (Dictionary<string, object>)queryData["JAN"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35401)");
                }
                cond.jan = (string)map["SweetMagicXMLValueKey"];
            }
            // The shared conditions are read from the same map by the base class.
            this.loadElementValue(query, queryData);

            try
            {
                // Every exception from validate is wrapped under 35999 here, including
                // SweetMagicException, whose message then appears inside the wrapper.
                this.validate(cond);
            }
            catch(Exception e)
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:35999, 原因: " + e.Message + ")");
            }
        }

        /// <summary>
        /// バリデート
        /// </summary>
        /// <param name="query">クエリ</param>
        /// <exception cref="SweetMagicException">SweetMagicException</exception>
        public void validate(BooksDVDSearchQuery query)
        {
            // After shareValidate, at least one of title, artist name, label, JAN or genre must be
            // non-null. For example, a query with only a JAN passes, and an empty string counts as
            // given.
            this.shareValidate(query);
            if ((query.title == null) && (query.artistName == null) && (query.label == null) && (query.jan == null) && (query.genreInfo == null))
            {
                throw new SweetMagicException("タイトル、アーティスト名、発売元名、JANコード、ジャンルのいずれかを指定してください。");
            }
        }

    }
}
