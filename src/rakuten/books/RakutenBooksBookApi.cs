/*
 * Builds a book search request from a BooksBookSearchQuery, sends it as one HTTP GET through
 * httpService, and hands the parsed JSON to convertService as a book-type result. It also writes
 * the query's title, author, publisher name and ISBN to XML, and reads them back either from an
 * XmlTextReader or from a dictionary that has already been parsed. Each override handles only
 * these four fields and passes every other element to the base class helpers. Both loaders finish
 * with validate, which requires at least one search criterion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Xml;

using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.data;

using EvroLin.SweetMagic.rakuten.data;


namespace EvroLin.SweetMagic.rakuten.books
{
    public class RakutenBooksBookApi : RakutenBooksApi
    {
        public RakutenBooksBookApi(RakutenApiAuthInfo authInfo) : base(authInfo)
        {
        }

        /// <summary>
        /// baseCond must be a BooksBookSearchQuery: for any other type the as cast gives null, and
        /// the first field read throws NullReferenceException.
        /// </summary>
        public override BooksSearchResult itemSearch(BooksSearchQueryBase baseCond, int page)
        {
            BooksBookSearchQuery searchQuery = baseCond as BooksBookSearchQuery;

            StringBuilder sb = new StringBuilder();

            sb.Append("http://search-relay.example/sweetmagic/search.php");
            // The order value picks the book search at the endpoint; every later parameter is
            // appended with a leading ampersand.
            sb.Append("?order=").Append("BooksBookSearch");

            if (authInfo.affiliateId != null)
            {
                sb.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            // Free-text fields are UTF-8 percent-encoded, while affiliateId, genreId and isbn are
            // appended unencoded; a null field leaves its parameter out.
            if (searchQuery.title != null)
            {
                sb.Append("&title=").Append(HttpUtility.UrlEncode(searchQuery.title, Encoding.UTF8));
            }
            if (searchQuery.author != null)
            {
                sb.Append("&author=").Append(HttpUtility.UrlEncode(searchQuery.author, Encoding.UTF8));
            }
            if (searchQuery.publisherName != null)
            {
                sb.Append("&publisherName=").Append(HttpUtility.UrlEncode(searchQuery.publisherName, Encoding.UTF8));
            }
            if (searchQuery.genreInfo != null)
            {
                sb.Append("&booksGenreId=").Append(searchQuery.genreInfo.genreId);
            }
            if (searchQuery.isbn != null)
            {
                sb.Append("&isbn=").Append(searchQuery.isbn);
            }

            // A size of -1 means no size was chosen, so the parameter is left out.
            if (searchQuery.size != -1)
            {
                sb.Append("&size=").Append(searchQuery.size);
            }

            sb.Append("&hits=").Append(searchQuery.count);
            // hits comes from the query but page comes from the argument, so a caller pages
            // through results by calling again with the same query and a new page number.
            sb.Append("&page=").Append(page);
            // getAvailability turns the enum into the numeric request value; -1 means the
            // parameter is omitted.
            int availability = getAvailability(searchQuery.availability);
            if (availability != -1)
            {
                sb.Append("&availability=").Append(availability);
            }
            if (searchQuery.carrier != BooksCarrierType.none)
            {
                sb.Append("&carrier=").Append(getCarrierValue(searchQuery.carrier));
            }
            if (searchQuery.sort != BooksSortType.none)
            {
                sb.Append("&sort=").Append(HttpUtility.UrlEncode(getSortValue(searchQuery.sort), Encoding.UTF8));
            }
            // Both flags are always sent, as an explicit 1 or 0, so a false value is passed on
            // rather than left to the service's default.
            if (searchQuery.limitedFlag == true)
            {
                sb.Append("&limitedFlag=1");
            }
            else
            {
                sb.Append("&limitedFlag=0");
            }
            if (searchQuery.outOfStockFlag == true)
            {
                sb.Append("&outOfStockFlag=1");
            }
            else
            {
                sb.Append("&outOfStockFlag=0");
            }

            // Genre information is requested on every book search.
            sb.Append("&genreInformationFlag=1");


            string json = httpService.httpGet(sb.ToString());
            // A null, empty or whitespace-only response throws before any parsing. Only non-blank
            // text reaches responseJson.
            if (json == null || json.Trim().Length == 0)
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }
            Dictionary<string, object> map = responseJson(json);

            // BooksItemType.book tells the converter which kind of item to build from the map.
            return convertService.convertSearchResult(map, BooksItemType.book);
        }

        /// <summary>
        /// Writes each non-null field as its own text element in the order Title, Author,
        /// PublisherName, ISBN, then lets the base class add the shared fields. A null field writes
        /// no element, so loading the file leaves that field null.
        /// </summary>
        public override void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            BooksBookSearchQuery qq = query as BooksBookSearchQuery;

            if (query.title != null)
            {
                writer.WriteStartElement("Title");

                writer.WriteValue(query.title);

                writer.WriteEndElement();
            }

            if (qq.author != null)
            {
                writer.WriteStartElement("Author");

                writer.WriteValue(qq.author);

                writer.WriteEndElement();
            }

            if (qq.publisherName != null)
            {
                writer.WriteStartElement("PublisherName");

                writer.WriteValue(qq.publisherName);

                writer.WriteEndElement();
            }

            if (qq.isbn != null)
            {
                writer.WriteStartElement("ISBN");

                writer.WriteValue(qq.isbn);

                writer.WriteEndElement();
            }

            base.saveQuery(writer, query);
        }

        /// <summary>
        /// Reads nodes until the closing Query element. nLevel is shared with the caller: it goes
        /// up on each element start and down on each end or empty element. strLoadEnd holds the
        /// name of the open element so that the next text node is stored in the matching field.
        /// </summary>
        public override void loadQuery(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel)
        {
            BooksBookSearchQuery qq = query as BooksBookSearchQuery;
            string strLoadEnd = null;


            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    nLevel++;
                    strLoadEnd = reader.LocalName;

                    // Every element, this class's own included, is passed to loadElement so the
                    // base class can read its attributes.
                    loadElement(reader, query, ref nLevel);

                    // An empty element such as <Title/> produces no EndElement node, so the depth
                    // and the current name are undone here.
                    if (reader.IsEmptyElement == true)
                    {
                        nLevel--;
                        strLoadEnd = null;
                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // Blank text is rejected. For example, <Title>  </Title> trims to length 0 and
                    // throws with code 33101.
                    if (strLoadEnd.Equals("Title") == true)
                    {
                        qq.title = reader.Value;
                        if (qq.title == null || qq.title.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33101)");
                        }
                    }
                    else if (strLoadEnd.Equals("Author") == true)
                    {
                        qq.author = reader.Value;
                        if (qq.author == null || qq.author.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33201)");
                        }
                    }
                    else if (strLoadEnd.Equals("PublisherName") == true)
                    {
                        qq.publisherName = reader.Value;
                        if (qq.publisherName == null || qq.publisherName.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33301)");
                        }
                    }
                    else if (strLoadEnd.Equals("ISBN") == true)
                    {
                        qq.isbn = reader.Value;
                        if (qq.isbn == null || qq.isbn.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33401)");
                        }
                    }
                    else
                    {
                        // Any other element name is handed to the base class to fill its shared
                        // fields.
                        loadElementValue(reader, query, ref nLevel, strLoadEnd);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    nLevel--;
                    strLoadEnd = null;

                    if (reader.LocalName.Equals("Query") == true)
                    {
                        // The loop stops on the closing Query element, so the caller goes on
                        // reading after this query.
                        break;
                    }
                }
            }

            try
            {
                // A SweetMagicException from validate is rethrown as it is. Any other exception is
                // wrapped with code 32999 and the original message.
                validate(qq);
            }
            catch (SweetMagicException se)
            {
                throw se;
            }
            catch (Exception e)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:32999, 原因: " + e.Message + ")");
            }

        }


        /// <summary>
        /// Each known key maps to a dictionary that holds the element text under
        /// SweetMagicXMLValueKey. A key that is present without that entry throws. Unlike the XML
        /// loader, this path does not reject blank strings.
        /// </summary>
        public override void loadQuery(BooksSearchQueryBase query, Dictionary<string, object> queryData)
        {
            BooksBookSearchQuery qq = query as BooksBookSearchQuery;
            Dictionary<string, object> elementData = null;

            if (queryData.ContainsKey("Title") == true)
            {
                elementData = (Dictionary<string, object>)queryData["Title"];

                if (elementData.ContainsKey("SweetMagicXMLValueKey") == false)
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33101)");
                }

                qq.title = (string)elementData["SweetMagicXMLValueKey"];
            }

            if (queryData.ContainsKey("Author") == true)
            {
                elementData = (Dictionary<string, object>)queryData["Author"];

                if (elementData.ContainsKey("SweetMagicXMLValueKey") == false)
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33201)");
                }

                qq.author = (string)elementData["SweetMagicXMLValueKey"];
            }

            if (queryData.ContainsKey("PublisherName") == true)
            {
                elementData = (Dictionary<string, object>)queryData["PublisherName"];

                if (elementData.ContainsKey("SweetMagicXMLValueKey") == false)
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33301)");
                }

                qq.publisherName = (string)elementData["SweetMagicXMLValueKey"];
            }

            if (queryData.ContainsKey("ISBN") == true)
            {
                elementData = (Dictionary<string, object>)queryData["ISBN"];

                if (elementData.ContainsKey("SweetMagicXMLValueKey") == false)
                {
                    throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:33401)");
                }

                qq.isbn = (string)elementData["SweetMagicXMLValueKey"];
            }

            // The base class fills the shared fields from the same dictionary before validation.
            loadElementValue(query, queryData);

            try
            {
                validate(qq);
            }
            catch (Exception e)
            {
                throw new SweetMagicException("楽天ブックスインプットデータファイルエラー(code:32999, 原因: " + e.Message + ")");
            }

        }

        /// <summary>
        /// shareValidate runs first. A query then passes if any one of the five criteria is set:
        /// for example, a query with only genreInfo set passes.
        /// </summary>
        public void validate(BooksBookSearchQuery query)
        {
            shareValidate(query);
            if (query.title == null && query.author == null && query.publisherName == null && query.isbn == null && query.genreInfo == null)
            {
                throw new SweetMagicException("書籍タイトル、著者名、出版社名、ISBNコード、ジャンルのいずれかを指定してください。");
            }
        }
    }

}
