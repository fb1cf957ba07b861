/*
 * Runs foreign-book searches through the relay endpoint and turns the JSON reply into a
 * BooksSearchResult of foreign items, and saves and loads those search conditions. The conditions
 * live in a BooksForeignBookSearchQuery with title, author, publisher name and ISBN on top of the
 * shared fields that RakutenBooksApi handles. itemSearch builds the GET URL and hands the parsed
 * reply to convertService. saveQuery and the two loadQuery overloads use the element names Title,
 * Author, PublisherName and ISBN, and loading ends with validate. Load errors use codes in the 36
 * range.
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
    /// 楽天ブックス洋書検索アクセスサービス
    /// </summary>
    public class RakutenBooksForeignApi : RakutenBooksApi
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="authInfo">楽天アプリ情報</param>
        public RakutenBooksForeignApi(RakutenApiAuthInfo authInfo) : base(authInfo)
        {
        }

        /// <summary>
        /// 洋書商品検索
        /// </summary>
        /// <param name="baseCond">検索条件</param>
        /// <param name="page">ページ番号</param>
        /// <returns>検索結果</returns>
        override public BooksSearchResult itemSearch(BooksSearchQueryBase baseCond, int page)
        {
            // クエリー完成
            BooksForeignBookSearchQuery cond = baseCond as BooksForeignBookSearchQuery;
            // cond is null unless baseCond is a BooksForeignBookSearchQuery, so that type is
            // required. The order value selects the foreign-book search at the relay.
            StringBuilder sb = new StringBuilder();
            sb.Append("http://search-relay.example/app/search.php");
            sb.Append("?order=").Append("BooksForeignBookSearch");
            if (authInfo.affiliateId != null)
            {
                sb.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            if (cond.title != null)
            {
                // Title, author and publisher name are UTF-8 URL-encoded, so a space becomes + and
                // each non-ASCII character becomes %XX bytes. The ISBN is appended unencoded,
                // exactly as stored.
                sb.Append("&title=").Append(HttpUtility.UrlEncode(cond.title, Encoding.UTF8));
            }
            if (cond.author != null)
            {
                sb.Append("&author=").Append(HttpUtility.UrlEncode(cond.author, Encoding.UTF8));
            }
            if (cond.publisherName != null)
            {
                sb.Append("&publisherName=").Append(HttpUtility.UrlEncode(cond.publisherName, Encoding.UTF8));
            }
            if (cond.isbn != null)
            {
                sb.Append("&isbn=").Append(cond.isbn);
            }
            if (cond.genreInfo != null)
            {
                // The genre condition is sent as booksGenreId carrying only genreInfo.genreId.
                sb.Append("&booksGenreId=").Append(cond.genreInfo.genreId);
            }
            // hits comes from the query's count, and page from the argument. Both are always sent.
            sb.Append("&hits=").Append(cond.count);
            sb.Append("&page=").Append(page);
            // When getAvailability returns -1 no availability parameter is added, and any other
            // result is sent as is.
            int availability = getAvailability(cond.availability);
            if (availability != (-1))
            {
                sb.Append("&availability=").Append(availability);
            }
            if (cond.carrier != BooksCarrierType.none)
            {
                sb.Append("&carrier=").Append(getCarrierValue(cond.carrier));
            }
            // The sort string is URL-encoded, while the carrier value is appended directly. Both
            // are skipped when set to none.
            if (cond.sort != BooksSortType.none)
            {
                sb.Append("&sort=").Append(HttpUtility.UrlEncode(getSortValue(cond.sort), Encoding.UTF8));
            }
            // The two flags are always sent as 1 or 0, and genre information is always requested
            // after them.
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
            sb.Append("&genreInformationFlag=1");
            // Example: title "X", count 20, page 1, and nothing else set with availability -1. The
            // request then ends
            // ?order=BooksForeignBookSearch&title=X&hits=20&page=1&limitedFlag=0&outOfStockFlag=0&genreInformationFlag=1.
            string response = httpService.httpGet(sb.ToString());
            // A null or blank reply is reported as a failed search. A non-blank reply is parsed by
            // responseJson and converted as BooksItemType.foreign.
            if ((response == null) || (response.Trim().Length == 0))
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }

            // 結果返却
            #pragma warning disable 0168

            Dictionary<string, object> responseMap = responseJson(response);

            #pragma warning restore 0168

            return convertService.convertSearchResult(responseMap, BooksItemType.foreign);
        }

        /// <summary>
        /// クエリー(XML)保存
        /// </summary>
        /// <param name="writer">XMLライター</param>
        /// <param name="query">クエリ</param>
        override public void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            // Each of the four elements is written only for a non-null value, and the shared
            // conditions follow through base.saveQuery. The element names must stay in step with
            // both loadQuery overloads.
            BooksForeignBookSearchQuery cond = query as BooksForeignBookSearchQuery;
            if (query.title != null)
            {
                writer.WriteStartElement("Title");
                writer.WriteValue(query.title);
                writer.WriteEndElement();
            }
            if (cond.author != null)
            {
                writer.WriteStartElement("Author");
                writer.WriteValue(cond.author);
                writer.WriteEndElement();
            }
            if (cond.publisherName != null)
            {
                writer.WriteStartElement("PublisherName");
                writer.WriteValue(cond.publisherName);
                writer.WriteEndElement();
            }
            if (cond.isbn != null)
            {
                writer.WriteStartElement("ISBN");
                writer.WriteValue(cond.isbn);
                writer.WriteEndElement();
            }
            base.saveQuery(writer, query);
        }

        /// <summary>
        /// クエリロード(XML)
        /// </summary>
        /// <param name="reader">XMLリーダー</param>
        /// <param name="query">クエリ</param>
        /// <param name="nLevel">階層レベル</param>
        /// <exception cref="SweetMagicException">SweetMagicException</exception>
        override public void loadQuery(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel)
        {
            // Reads until the enclosing Query element closes. nLevel rises on each start tag and
            // falls on each end tag, or at once for a self-closing tag, which has no end tag node.
            BooksForeignBookSearchQuery cond = query as BooksForeignBookSearchQuery;
            string element = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    nLevel ++;
                    element = reader.LocalName;
                    // The base class sees every start tag, including the four foreign-book ones.
                    this.loadElement(reader, query, ref nLevel);
                    if (reader.IsEmptyElement)
                    {
                        nLevel --;
                        element = null;
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // The four foreign-book fields reject whitespace-only text with their own
                    // codes. Text under any other element is handed to loadElementValue with its
                    // element name.
                    if (element.Equals("Title"))
                    {
                        cond.title = reader.Value;
                        if ((cond.title == null) || (cond.title.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36101)");
                        }
                    }
                    else if (element.Equals("Author"))
                    {
                        cond.author = reader.Value;
                        if ((cond.author == null) || (cond.author.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36201)");
                        }
                    }
                    else if (element.Equals("PublisherName"))
                    {
                        cond.publisherName = reader.Value;
                        if ((cond.publisherName == null) || (cond.publisherName.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36301)");
                        }
                    }
                    else if (element.Equals("ISBN"))
                    {
                        cond.isbn = reader.Value;
                        if ((cond.isbn == null) || (cond.isbn.Trim().Length == 0))
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36401)");
                        }
                    }
                    else
                    {
                        this.loadElementValue(reader, query, ref nLevel, element);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Clearing element keeps text after a closing tag from being credited to it,
                    // and the closing Query tag ends the read.
                    nLevel --;
                    element = null;
                    if (reader.LocalName.Equals("Query"))
                    {
                        break;
                    }
                }
            }
            // A SweetMagicException from validate is passed on unchanged. Any other exception is
            // turned into code 36999 with its message.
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
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36999, 原因: " + e.Message + ")");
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
            // queryData holds one nested dictionary per element, with the text under
            // SweetMagicXMLValueKey. Fields whose element is absent keep their current values, and
            // an element without that key throws its field code.
            BooksForeignBookSearchQuery cond = query as BooksForeignBookSearchQuery;
            Dictionary<string, object> map = null;
            if (queryData.ContainsKey("Title"))
            {
                map = (Dictionary<string, object>)queryData["Title"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36101)");
                }
                cond.title = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("Author"))
            {
                map = (Dictionary<string, object>)queryData["Author"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36201)");
                }
                cond.author = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("PublisherName"))
            {
                map = (Dictionary<string, object>)queryData["PublisherName"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36301)");
                }
                cond.publisherName = (string)map["SweetMagicXMLValueKey"];
            }
            if (queryData.ContainsKey("ISBN"))
            {
                map = (Dictionary<string, object>)queryData["ISBN"];
                if (!map.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36401)");
                }
                cond.isbn = (string)map["SweetMagicXMLValueKey"];
            }
            // The base class reads the shared conditions from the same map.
            this.loadElementValue(query, queryData);

            try
            {
                // This overload wraps every validation exception under 36999, so a
                // SweetMagicException's message is embedded in the new one.
                this.validate(cond);
            }
            catch(Exception e)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:36999, 原因: " + e.Message + ")");
            }
        }

        /// <summary>
        /// バリデート
        /// </summary>
        /// <param name="query">クエリ</param>
        /// <exception cref="SweetMagicException">SweetMagicException</exception>
        public void validate(BooksForeignBookSearchQuery query)
        {
            // After shareValidate, at least one of title, author, publisher name, ISBN or genre
            // must be non-null. A query with only an author passes, one with all five null throws,
            // and an empty string counts as given.
            this.shareValidate(query);
            if ((query.title == null) && (query.author == null) && (query.publisherName == null) && (query.isbn == null) && (query.genreInfo == null))
            {
                throw new SweetMagicException("書籍タイトル、著者名、出版社名、ISBNコード、ジャンルのいずれかを指定してください。");
            }
        }
    }
}
