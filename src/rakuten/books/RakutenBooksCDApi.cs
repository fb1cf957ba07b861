/*
 * Sends a CD search to the relay endpoint and turns the JSON reply into a BooksSearchResult, and
 * moves the same conditions to and from saved query files. itemSearch reads a BooksDVDSearchQuery
 * and adds each condition that is set as a query-string parameter. It hands the parsed reply to
 * the inherited convertService. saveQuery writes the CD-only elements and then lets
 * RakutenBooksApi write the shared ones. The two loadQuery overloads read them back, from an
 * XmlTextReader or from a pre-parsed dictionary, and both end by calling validate.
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
    /// 楽天ブックスCDAPIアクセスサービス
    /// </summary>
    public class RakutenBooksCDApi : RakutenBooksApi
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="authInfo">楽天アプリ情報</param>
        public RakutenBooksCDApi(RakutenApiAuthInfo authInfo) : base(authInfo)
        {
        }

        /// <summary>
        /// CD商品検索
        /// </summary>
        /// <param name="baseCond">検索条件</param>
        /// <param name="page">ページ番号</param>
        /// <returns>検索結果</returns>
        override public BooksSearchResult itemSearch(BooksSearchQueryBase baseCond, int page)
        {
            // クエリー完成
            BooksDVDSearchQuery cond = baseCond as BooksDVDSearchQuery;
            // cond is null unless baseCond is a BooksDVDSearchQuery, which the CD search shares
            // with the DVD search. Every branch below reads cond, so callers must pass that type.
            // The URL is built in one pass, and the order parameter selects the CD search at the
            // relay.
            StringBuilder sb = new StringBuilder();
            sb.Append("http://search-relay.example/app/search.php");
            sb.Append("?order=").Append("BooksCDSearch");
            if (authInfo.affiliateId != null)
            {
                sb.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            if (cond.title != null)
            {
                // Free-text fields are UTF-8 URL-encoded, so a title "a b" goes out as title=a+b
                // and each non-ASCII character as its %XX UTF-8 bytes. The JAN and the genre id
                // are appended as they stand.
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
                sb.Append("&booksGenreId=").Append(cond.genreInfo.genreId);
            }
            sb.Append("&hits=").Append(cond.count);
            sb.Append("&page=").Append(page);
            // getAvailability yields -1 for a setting that has no request value, and only then is
            // the parameter left out.
            int availability = getAvailability(cond.availability);
            if (availability != (-1))
            {
                sb.Append("&availability=").Append(availability);
            }
            if (cond.carrier != BooksCarrierType.none)
            {
                sb.Append("&carrier=").Append(getCarrierValue(cond.carrier));
            }
            // The sort string from getSortValue is URL-encoded like the free-text fields. The
            // carrier value is not encoded.
            if (cond.sort != BooksSortType.none)
            {
                sb.Append("&sort=").Append(HttpUtility.UrlEncode(getSortValue(cond.sort), Encoding.UTF8));
            }
            // Both flags are always sent, as 1 or 0, even when false.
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
            // Example: title "X", count 30, page 2, no affiliate id, availability -1, and carrier
            // and sort none. The URL then ends
            // ?order=BooksCDSearch&title=X&hits=30&page=2&limitedFlag=0&outOfStockFlag=0&genreInformationFlag=1.
            sb.Append("&genreInformationFlag=1");
            string response = httpService.httpGet(sb.ToString());
            // A null or whitespace-only body counts as a failed search and is raised as
            // SweetMagicException. Any other body goes to responseJson, and its parse errors are
            // not caught here.
            if ((response == null) || (response.Trim().Length == 0))
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }

            // 結果返却
            #pragma warning disable 0168

            Dictionary<string, object> responseMap = responseJson(response);

            #pragma warning restore 0168

            // BooksItemType.cd tells the converter which kind of item to build from the parsed
            // map.
            return convertService.convertSearchResult(responseMap, BooksItemType.cd);
        }

        /// <summary>
        /// クエリ(XML)保存
        /// </summary>
        /// <param name="writer">XMLライター</param>
        /// <param name="query">クエリ</param>
        override public void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            // Title comes from the base field and the other three from the DVD query type. Each
            // element is written only when its value is non-null, so an empty string still yields
            // an empty element. base.saveQuery appends the shared conditions after these four.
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
            // element holds the name of the open element whose text is being read. It is cleared
            // on each end tag and after an empty element, so later text is not credited to a
            // closed element.
            BooksDVDSearchQuery cond = query as BooksDVDSearchQuery;
            string element = null;
            while (reader.Read())
            {
                // nLevel counts open elements for the caller, and loadElement lets the base class
                // handle the start tag. An empty element such as <Title/> produces no EndElement
                // node, so its level is undone at once.
                if (reader.NodeType == XmlNodeType.Element)
                {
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
                    // Text is routed by the current element name. Each CD field rejects a
                    // whitespace-only value with its own code, which the dictionary overload
                    // reuses. Any other name goes to loadElementValue for the shared fields.
                    if (element.Equals("Title"))
                    {
                        cond.title = reader.Value;
                        if ((cond.title == null) || (cond.title.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34101)");
                        }
                    }
                    else if (element.Equals("ArtistName"))
                    {
                        cond.artistName = reader.Value;
                        if ((cond.artistName == null) || (cond.artistName.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34201)");
                        }
                    }
                    else if (element.Equals("Label"))
                    {
                        cond.label = reader.Value;
                        if ((cond.label == null) || (cond.label.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34301)");
                        }
                    }
                    else if (element.Equals("JAN"))
                    {
                        cond.jan = reader.Value;
                        if ((cond.jan == null) || (cond.jan.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34401)");
                        }
                    }
                    else
                    {
                        this.loadElementValue(reader, query, ref nLevel, element);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // The closing Query tag ends the loop with the reader on that tag, while other
                    // end tags only lower the level. If the input runs out first, Read returns
                    // false and the loop also stops.
                    nLevel --;
                    element = null;
                    if (reader.LocalName.Equals("Query"))
                    {
                        break;
                    }
                }
            }
            // Validation waits until the whole Query element is read, so fields may appear in any
            // order. A SweetMagicException passes through, and any other exception is wrapped with
            // code 34999 and its message.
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
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34999, 原因: " + e.Message + ")");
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
            // queryData maps an element name to a nested dictionary that keeps the element's text
            // under SweetMagicXMLValueKey. A field element present without that key throws that
            // field's code. An absent element leaves its field unchanged.
            BooksDVDSearchQuery cond = query as BooksDVDSearchQuery;
            Dictionary<string, object> map = null;
            if (queryData.ContainsKey("Title"))
            {
                map = (Dictionary<string, object>)queryData["Title"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34101)");
                }
                cond.title = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("ArtistName"))
            {
                map = (Dictionary<string, object>)queryData["ArtistName"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34201)");
                }
                cond.artistName = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("Label"))
            {
                map = (Dictionary<string, object>)queryData["Label"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34301)");
                }
                cond.label = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("JAN"))
            {
                map = (Dictionary<string, object>)queryData["JAN"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34401)");
                }
                cond.jan = (string)map["SweetMagicXMLValueKey"];
            }
            // The base class fills the shared conditions from the same map before validation.
            this.loadElementValue(query, queryData);

            try
            {
                // Unlike the reader overload, this one also rewraps a SweetMagicException from
                // validate under code 34999, so the validation message ends up inside the wrapper
                // text.
                this.validate(cond);
            }
            catch(Exception e)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:34999, 原因: " + e.Message + ")");
            }
        }

        /// <summary>
        /// バリデート
        /// </summary>
        /// <param name="query">クエリ</param>
        /// <exception cref="SweetMagicException">SweetMagicException</exception>
        public void validate(BooksDVDSearchQuery query)
        {
            // shareValidate checks the shared conditions first. At least one of title, artist
            // name, label, JAN or genre must then be non-null. A query with only genreInfo passes,
            // one with all five null throws, and an empty string counts as set.
            this.shareValidate(query);
            if ((query.title == null) && (query.artistName == null) && (query.label == null) && (query.jan == null) && (query.genreInfo == null))
            {
                throw new SweetMagicException("タイトル、アーティスト名、発売元名、JANコード、ジャンルのいずれかを指定してください。");
            }
        }

    }
}
