/*
 * Builds and runs searches against a books catalogue service, and saves and restores search
 * conditions as query files. Static factories pick a concrete API subclass and a matching query
 * object for each item type. Subclasses fetch single pages, while itemSearch(cond) walks the page
 * range, merges the pages into one result and pauses between calls. saveQuery writes conditions as
 * XML elements, which are read back either from an XmlTextReader (loadElement for the genre
 * attributes, loadElementValue for text values) or from nested dictionaries keyed by element name.
 * Paired conversion helpers keep the saved text and the parsed enum values in step, and bad input
 * raises SweetMagicException with a numbered code.
 */
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten.data;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace EvroLin.SweetMagic.rakuten
{
    /// <summary>
    /// Base for the per-item-type APIs: subclasses supply single-page search and query loading, and
    /// this class supplies paging, genre lookup, query saving and the shared parsing helpers.
    /// </summary>
    public abstract class RakutenBooksApi : RakutenApiBase
    {
        /// <summary>
        /// Created once per API instance and used by genreSearch to turn the parsed JSON dictionary
        /// into a RakutenGenreInfo.
        /// </summary>
        protected BooksConvertService convertService;

        public RakutenBooksApi(RakutenApiAuthInfo authInfo) : base(authInfo)
        {
            convertService = new BooksConvertService();
        }

        /// <summary>
        /// Maps an item type to its concrete API subclass; an item type not listed in the switch
        /// leaves api null, so callers get null rather than an exception.
        /// </summary>
        public static RakutenBooksApi getApi(BooksItemType itemType, RakutenApiAuthInfo authInfo)
        {
            RakutenBooksApi api = null;
            switch (itemType)
            {
                case BooksItemType.total:
                    api = new books.RakutenBooksTotalApi(authInfo);
                    break;
                case BooksItemType.book:
                    api = new books.RakutenBooksBookApi(authInfo);
                    break;
                case BooksItemType.cd:
                    api = new books.RakutenBooksCDApi(authInfo);
                    break;
                case BooksItemType.dvd:
                    api = new books.RakutenBooksDVDApi(authInfo);
                    break;
                case BooksItemType.foreign:
                    api = new books.RakutenBooksForeignApi(authInfo);
                    break;
                case BooksItemType.magazine:
                    api = new books.RakutenBooksMagazineApi(authInfo);
                    break;
                case BooksItemType.game:
                    api = new books.RakutenBooksGameApi(authInfo);
                    break;
                case BooksItemType.software:
                    api = new books.RakutenBooksSoftwareApi(authInfo);
                    break;
            }
            return api;
        }

        /// <summary>
        /// Creates the empty query object that matches an item type. The cd and dvd cases share
        /// BooksDVDSearchQuery and differ only by condType. An unlisted item type returns null.
        /// </summary>
        public static BooksSearchQueryBase createQuery(BooksItemType itemType)
        {
            BooksSearchQueryBase query = null;
            switch (itemType)
            {
                case BooksItemType.total:
                    query = new BooksSearchQuery();
                    break;
                case BooksItemType.book:
                    query = new BooksBookSearchQuery();
                    break;
                case BooksItemType.cd:
                    query = new BooksDVDSearchQuery();
                    query.condType = BooksItemType.cd;
                    break;
                case BooksItemType.dvd:
                    query = new BooksDVDSearchQuery();
                    query.condType = BooksItemType.dvd;
                    break;
                case BooksItemType.foreign:
                    query = new BooksForeignBookSearchQuery();
                    break;
                case BooksItemType.magazine:
                    query = new BooksMagazineSearchQuery();
                    break;
                case BooksItemType.game:
                    query = new BooksGameSearchQuery();
                    break;
                case BooksItemType.software:
                    query = new BooksSoftwareSearchQuery();
                    break;
            }
            return query;
        }

        /// <summary>
        /// Fetches one page of results for cond; itemSearch(cond) calls this once per page and
        /// merges the returned results.
        /// </summary>
        public abstract BooksSearchResult itemSearch(BooksSearchQueryBase cond, int page);

        /// <summary>
        /// Reads the subclass's query elements from an XML reader positioned inside a saved query;
        /// the shared elements can be delegated to loadElement and loadElementValue.
        /// </summary>
        public abstract void loadQuery(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel);

        /// <summary>
        /// Fills a query from nested dictionaries, one per element name, as the alternative to the
        /// XML reader form.
        /// </summary>
        public abstract void loadQuery(BooksSearchQueryBase query, Dictionary<string, object> queryData);

        /// <summary>
        /// Asks the search endpoint for one genre by id. genreId is appended to the query string as
        /// given, and genrePath is fixed at 0.
        /// </summary>
        public RakutenGenreInfo genreSearch(string genreId)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("http://tools-vendor.example/sweetmagic/search.php");
            sb.Append("?order=" ).Append("BooksGenreSearch");
            sb.Append("&booksGenreId=").Append(genreId);
            sb.Append("&genrePath=0");

            string url = sb.ToString();

            // httpService comes from the base class; a null, empty or whitespace-only body is
            // treated as a failed lookup before any JSON parsing is tried.
            string jsonStr = httpService.httpGet(url);

            if (jsonStr == null || jsonStr.Trim().Length == 0)
            {
                throw new SweetMagicException("ジャンル検索に失敗しました。");
            }
            // The JSON text becomes a string-keyed dictionary, which convertService maps onto the
            // returned genre record.
            Dictionary<string, object> dat = responseJson(jsonStr);

            return convertService.convertGenreInfo(dat);
        }

        /// <summary>
        /// Runs the single-page search for every page from minPage to maxPage inclusive and merges
        /// the pages into the first page's result object. If minPage is greater than maxPage the
        /// loop never runs and null is returned, which shareValidate is there to prevent. Example:
        /// minPage 1, maxPage 3, page 2 returns no items, so the loop stops after page 2 and the
        /// result holds page 1's items with page 1's endPage and last.
        /// </summary>
        public BooksSearchResult itemSearch(BooksSearchQueryBase cond)
        {
            BooksSearchResult result = null;
            for (int page = cond.minPage; page <= cond.maxPage; page++)
            {
                // Processes pending window messages so the form stays responsive during this
                // blocking loop and its one-second sleeps.
                Application.DoEvents();
                BooksSearchResult ret;
                ret = itemSearch(cond, page);
                // The first page's object becomes the accumulator itself, even when it is an error
                // or empty; later pages only add to it.
                if (result == null)
                {
                    result = ret;
                } else if(ret.isError) {
                    // A later failing page keeps the items gathered so far but marks the whole
                    // result as failed with that page's error details.
                    result.isError = ret.isError;
                    result.errorInfo = ret.errorInfo;
                } else if (ret.items.Count > 0)
                {
                    // Items are appended in page order, and endPage and last are taken from the
                    // newest non-empty page so they describe where the merged result stops.
                    foreach (var book in ret.items)
                    {
                        result.items.Add(book);
                    }
                    result.endPage = ret.endPage;
                    result.last = ret.last;
                }

                // An error or an empty page ends the run early; otherwise the next request waits
                // one second, including after the final page.
                if (ret.isError || ret.items.Count == 0)
                {
                    break;
                } else
                {
                    // 敢えて、次のAPIの実行まで１秒待つ。
                    System.Threading.Thread.Sleep(1 * 1000);
                }
            }

            return result;
        }

        /// <summary>
        /// クエリーを保存する。
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="query"></param>
        public virtual void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {

            // Writes the conditions shared by every item type as child elements of the current XML
            // element. The element names written here are the names loadElementValue and the
            // dictionary loader look for, so renaming one side breaks reading older files.
            if (query.genreInfo != null) {
                saveGenreInfo(writer, query.genreInfo);
            }

            // Availability, sort and carrier are written only when set; a value of none is simply
            // left out, and loading then leaves the query field at whatever the query object
            // started with.
            if (query.availability != BooksAvailability.none)
            {
                writer.WriteStartElement("Availabillity");
                writer.WriteValue(getAvailability(query.availability));
                writer.WriteEndElement();
            }
            if (query.sort != BooksSortType.none)
            {
                writer.WriteStartElement("SortType");
                writer.WriteValue(getSortValue(query.sort));
                writer.WriteEndElement();
            }
            if (query.carrier != BooksCarrierType.none)
            {
                writer.WriteStartElement("Carrier");
                writer.WriteValue(getCarrierType(query.carrier));
                writer.WriteEndElement();
            }
            // OutOfStock, Limited, MinPage, MaxPage and Count are always written, which matches
            // the dictionary loader treating them as required.
            writer.WriteStartElement("OutOfStock");
            writer.WriteValue(query.outOfStockFlag);
            writer.WriteEndElement();
            writer.WriteStartElement("Limited");
            writer.WriteValue(query.limitedFlag);
            writer.WriteEndElement();
            writer.WriteStartElement("MinPage");
            writer.WriteValue(query.minPage);
            writer.WriteEndElement();
            writer.WriteStartElement("MaxPage");
            writer.WriteValue(query.maxPage);
            writer.WriteEndElement();
            writer.WriteStartElement("Count");
            writer.WriteValue(query.count);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Handles the start of a GenreInfo element, whose data is carried in attributes rather
        /// than text; other element names are ignored here.
        /// </summary>
        internal void loadElement(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel)
        {

            if (reader.LocalName.Equals("GenreInfo")) {
                string strValue = reader.GetAttribute("id");
                if (strValue == null || strValue.Trim().Length == 0) {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30111)");
                }
                strValue = strValue.Trim();
                // A genre already known to the application-wide genre list is reused as is, and
                // the saved name and level are then not read or checked.
                RakutenGenreInfo info = EvroLin.SweetMagic.data.SweetMagicControl.getInstance().booksGenreInfo.searchGenreInfo(strValue);
                if(info == null)
                {
                    // For an unknown id the genre is rebuilt from the saved attributes: a missing
                    // name fails with 30121, a missing level with 30131, and a non-integer level
                    // with 30132.
                    info = new RakutenGenreInfo();
                    info.genreId = strValue.Trim();
                    strValue = reader.GetAttribute("name");
                    if (strValue == null || strValue.Trim().Length == 0)
                    {
                        throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30121)");
                    }
                    info.genreName = strValue;
                    strValue = reader.GetAttribute("level");
                    if (strValue == null || strValue.Trim().Length == 0)
                    {
                        throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30131)");
                    }
                    try
                    {
                        info.genreLevel = int.Parse(strValue.Trim());
                    } catch
                    {
                        throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30132)");
                    }
                }
                query.genreInfo = info;
            }
        }

        /// <summary>
        /// Handles a text node. localName is the name of the enclosing element, because
        /// reader.Value at this point is the text and not the element. Each branch fails with code
        /// x01 for empty text, x02 for text that cannot be parsed, and x03 for a number outside its
        /// allowed range.
        /// </summary>
        internal void loadElementValue(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel, string localName)
        {
            string strValue;

            if (localName.Equals("Availabillity"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30201)");
                }
                int nVal = 0;
                try
                {
                    // int.Parse accepts surrounding whitespace here, and only the values 0 to 6
                    // map to an availability; any other number fails inside the converter with
                    // 30203.
                    nVal = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天市場クエリーファイルエラー(code:30202)");
                }
                query.availability = getAvailability(nVal);
            } else if (localName.Equals("SortType"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30301)");
                }
                // An unrecognised sort string does not fail; getSortType returns none, so the
                // query ends up without a sort.
                query.sort = getSortType(strValue);
            } else if (localName.Equals("Carrier"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30401)");
                }
                // Unlike sort, an unrecognised carrier string fails with 30402.
                query.carrier = getCarrierType(strValue);
            }
            else if (localName.Equals("OutOfStock"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30501)");
                }
                try
                {
                    // bool.Parse accepts "True" or "False" in any letter case, which is what
                    // WriteValue produced for these flags in saveQuery.
                    query.outOfStockFlag = bool.Parse(strValue);
                } catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30502)");
                }
            }
            else if (localName.Equals("Limited"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30601)");
                }
                try
                {
                    query.limitedFlag = bool.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30602)");
                }
            } else if (localName.Equals("MinPage"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30701)");
                }
                try
                {
                    query.minPage = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30702)");
                }
                // Both page bounds must lie between 1 and RakutenBooksConstants.maxPage inclusive;
                // whether minPage is at most maxPage is checked separately by shareValidate.
                if (query.minPage < 1 || query.minPage > RakutenBooksConstants.maxPage)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30703)");
                }
            }
            else if (localName.Equals("MaxPage"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30801)");
                }
                try
                {
                    query.maxPage = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30802)");
                }
                if (query.maxPage < 1 || query.maxPage > RakutenBooksConstants.maxPage)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30803)");
                }
            } else if (localName.Equals("Count"))
            {
                strValue = reader.Value;
                if (strValue == null || strValue.Trim().Length == 0)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30901)");
                }
                try
                {
                    query.count = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30902)");
                }
                // Count is limited to 1 through RakutenBooksConstants.maxCount inclusive.
                if (query.count < 1 || query.count > RakutenBooksConstants.maxCount)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30903)");
                }
            }
        }

        /// <summary>
        /// Dictionary form of the loader. Each key is an element name whose value is a nested
        /// dictionary, with the element text stored under SweetMagicXMLValueKey and attributes
        /// stored under their own names. GenreInfo, Availabillity, SortType and Carrier are
        /// optional, while OutOfStock, Limited, MinPage, MaxPage and Count are required; a missing
        /// required key fails with code x03 or x04.
        /// </summary>
        internal void loadElementValue(BooksSearchQueryBase query, Dictionary<string, object> queryData)
        {
            string strValue;

            if (queryData.ContainsKey("GenreInfo"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["GenreInfo"];
                if (!subData.ContainsKey("id"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:31011)");
                }
                strValue = (string)subData["id"];
                // The id is passed to the lookup as stored and trimmed only when a new genre
                // record is built from the saved name and level.
                RakutenGenreInfo info = EvroLin.SweetMagic.data.SweetMagicControl.getInstance().booksGenreInfo.searchGenreInfo(strValue);
                if (info == null)
                {
                    info = new RakutenGenreInfo();
                    info.genreId = strValue.Trim();
                    if (!subData.ContainsKey("name"))
                    {
                        throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:31021)");
                    }
                    info.genreName = (string)subData["name"];
                    if (!subData.ContainsKey("level"))
                    {
                        throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:31031)");
                    }
                    try
                    {
                        // Because the level cast sits inside the try, a level that is not a string
                        // also ends up as 31032.
                        info.genreLevel = int.Parse(((string)subData["level"]).Trim());
                    }
                    catch
                    {
                        throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:31032)");
                    }
                }
                query.genreInfo = info;
            }

            // The remaining branches use the same error codes as the XML reader version for the
            // same element, so a given code points to the same field whichever loader produced it.
            if (queryData.ContainsKey("Availabillity"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["Availabillity"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30201)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                int nVal = 0;
                try
                {
                    nVal = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30202)");
                }
                query.availability = getAvailability(nVal);
            }
            if (queryData.ContainsKey("SortType"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["SortType"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30301)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                query.sort = getSortType(strValue);
            }
            if (queryData.ContainsKey("Carrier"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["Carrier"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30401)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                query.carrier = getCarrierType(strValue);
            }

            if (queryData.ContainsKey("OutOfStock"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["OutOfStock"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30501)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                try
                {
                    query.outOfStockFlag = bool.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30502)");
                }
            } else
            {
                // Missing OutOfStock is an error in this loader, while the XML reader version
                // simply leaves the flag unchanged when the element is absent.
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30503)");
            }
            if (queryData.ContainsKey("Limited"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["Limited"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30601)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                try
                {
                    query.limitedFlag = bool.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30602)");
                }
            }
            else
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30603)");
            }
            if (queryData.ContainsKey("MinPage"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["MinPage"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30701)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                try
                {
                    query.minPage = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30702)");
                }
                if (query.minPage < 1 || query.minPage > RakutenBooksConstants.maxPage)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30703)");
                }
            }
            else
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30704)");
            }
            if (queryData.ContainsKey("MaxPage"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["MaxPage"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30801)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                try
                {
                    query.maxPage = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30802)");
                }
                if (query.maxPage < 1 || query.maxPage > RakutenBooksConstants.maxPage)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30803)");
                }
            }
            else
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30804)");
            }
            if (queryData.ContainsKey("Count"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)queryData["Count"];
                if (!subData.ContainsKey("SweetMagicXMLValueKey"))
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30901)");
                }
                strValue = (string)subData["SweetMagicXMLValueKey"];
                try
                {
                    query.count = int.Parse(strValue);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30902)");
                }
                if (query.count < 1 || query.count > RakutenBooksConstants.maxCount)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30903)");
                }
            }
            else
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30904)");
            }
        }

        /// <summary>
        /// Gives the sort parameter text: a "+" prefix means ascending and "-" means descending for
        /// release date and price, and the other sorts have no prefix. none and unknown values give
        /// null, which saveQuery avoids by skipping none.
        /// </summary>
        internal string getSortValue(BooksSortType sortType)
        {
            switch (sortType)
            {
                case BooksSortType.standard:
                    return "standard";
                case BooksSortType.sales:
                    return "sales";
                case BooksSortType.releaseDate:
                    return "+releaseDate";
                case BooksSortType.releaseDateDesc:
                    return "-releaseDate";
                case BooksSortType.itemPrice:
                    return "+itemPrice";
                case BooksSortType.itemPriceDesc:
                    return "-itemPrice";
                case BooksSortType.reviewCount:
                    return "reviewCount";
                case BooksSortType.reviewAverage:
                    return "reviewAverage";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Inverse of getSortValue using exact, case-sensitive matches; any other text, null
        /// included, gives none instead of an error.
        /// </summary>
        internal BooksSortType getSortType(string stValue)
        {
            BooksSortType sortType = BooksSortType.none;
            if ("standard".Equals(stValue))
            {
                sortType = BooksSortType.standard;
            } else if ("sales".Equals(stValue))
            {
                sortType = BooksSortType.sales;
            } else if ("+releaseDate".Equals(stValue))
            {
                sortType = BooksSortType.releaseDate;
            } else if ("-releaseDate".Equals(stValue))
            {
                sortType = BooksSortType.releaseDateDesc;
            } else if ("+itemPrice".Equals(stValue))
            {
                sortType = BooksSortType.itemPrice;
            } else if ("-itemPrice".Equals(stValue))
            {
                sortType = BooksSortType.itemPriceDesc;
            } else if ("reviewCount".Equals(stValue))
            {
                sortType = BooksSortType.reviewCount;
            } else if ("reviewAverage".Equals(stValue))
            {
                sortType = BooksSortType.reviewAverage;
            }
            return sortType;
        }
        /// <summary>
        /// 在庫状態条件
        /// </summary>
        /// <param name="availability"></param>
        /// <returns></returns>
        internal int getAvailability(BooksAvailability availability)
        {
            // Maps availability to the number stored in query files: all is 0 through confirm at
            // 6, and none gives -1. Example: inStock saves as 1, and the private overload reads 1
            // back as inStock.
            int nVal = -1;
            switch (availability)
            {
                case BooksAvailability.all:
                    nVal = 0;
                    break;
                case BooksAvailability.inStock:
                    nVal = 1;
                    break;
                case BooksAvailability.around3_7days:
                    nVal = 2;
                    break;
                case BooksAvailability.around3_9days:
                    nVal = 3;
                    break;
                case BooksAvailability.makerOrder:
                    nVal = 4;
                    break;
                case BooksAvailability.reservation:
                    nVal = 5;
                    break;
                case BooksAvailability.confirm:
                    nVal = 6;
                    break;
            }
            return nVal;
        }
        /// <summary>
        /// Inverse of the numeric mapping, used only by the loaders; unlike the forward mapping it
        /// has no result for -1.
        /// </summary>
        private BooksAvailability getAvailability(int nValue)
        {
            BooksAvailability availability = BooksAvailability.none;
            switch (nValue)
            {
                case 0:
                    availability = BooksAvailability.all;
                    break;
                case 1:
                    availability = BooksAvailability.inStock;
                    break;
                case 2:
                    availability = BooksAvailability.around3_7days;
                    break;
                case 3:
                    availability = BooksAvailability.around3_9days;
                    break;
                case 4:
                    availability = BooksAvailability.makerOrder;
                    break;
                case 5:
                    availability = BooksAvailability.reservation;
                    break;
                case 6:
                    availability = BooksAvailability.confirm;
                    break;
                default:
                    // The default branch means a saved number outside 0 to 6 stops loading instead
                    // of being treated as none.
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30203)");
            }
            return availability;
        }

        /// <summary>
        /// Gives the carrier parameter text, "PC" or "mobile"; none gives null, which saveQuery
        /// avoids by skipping none.
        /// </summary>
        internal string getCarrierType(BooksCarrierType carrierType)
        {
            switch (carrierType)
            {
                case BooksCarrierType.pc:
                    return "PC";
                case BooksCarrierType.mobile:
                    return "mobile";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Inverse of the carrier text mapping; matching is exact and case-sensitive, and any other
        /// text fails with 30402.
        /// </summary>
        internal BooksCarrierType getCarrierType(string stValue)
        {
            BooksCarrierType carrierType = BooksCarrierType.none;
            if ("PC".Equals(stValue))
            {
                carrierType = BooksCarrierType.pc;
            } else if ("mobile".Equals(stValue))
            {
                carrierType = BooksCarrierType.mobile;
            } else
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:30402)");
            }
            return carrierType;
        }

        /// <summary>
        /// Numeric form of the carrier: pc is 0 and mobile is 1, and none also falls back to 0, so
        /// none and pc cannot be told apart from this value.
        /// </summary>
        internal int getCarrierValue(BooksCarrierType carrierType)
        {
            switch (carrierType)
            {
                case BooksCarrierType.pc:
                    return 0;
                case BooksCarrierType.mobile:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Writes the genre as attributes of an empty GenreInfo element, using the id, name and
        /// level attributes that loadElement reads back.
        /// </summary>
        public void saveGenreInfo(XmlTextWriter writer, RakutenGenreInfo genreInfo)
        {
            writer.WriteStartElement("GenreInfo");
            writer.WriteAttributeString("id", genreInfo.genreId.ToString());
            writer.WriteAttributeString("name", genreInfo.genreName);
            writer.WriteAttributeString("level", genreInfo.genreLevel.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Cross-field check the loaders do not make: maxPage below minPage fails, while equal
        /// bounds are allowed and search a single page.
        /// </summary>
        public void shareValidate(BooksSearchQueryBase query)
        {
            if (query.maxPage < query.minPage)
            {
                throw new SweetMagicException("取得ページは最大ページが最小ページよりも大きくなるように指定してください。");
            }
        }
    }
}
