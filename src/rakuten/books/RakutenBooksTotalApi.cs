/*
 * Builds a combined books search request from a BooksSearchQuery (keyword, isbnjan, genre and
 * shared options), sends it through httpService, and converts the JSON reply as a total-type
 * result. It saves the keyword, together with its orFlag attribute, plus isbnjan and shopCode to
 * XML. It reads them back either from an XmlTextReader or from a pre-parsed dictionary and
 * delegates all other elements to the base class. Both loaders end in validate.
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
    public class RakutenBooksTotalApi : RakutenBooksApi
    {
        public RakutenBooksTotalApi(RakutenApiAuthInfo authInfo) : base(authInfo)
        {
        }

        /// <summary>
        /// baseCond must be a BooksSearchQuery, or the as cast yields null and the first field
        /// access throws.
        /// </summary>
        public override BooksSearchResult itemSearch(BooksSearchQueryBase baseCond, int page)
        {
            BooksSearchQuery searchQuery = baseCond as BooksSearchQuery;

            StringBuilder sb = new StringBuilder();

            sb.Append("http://search-relay.example/sweetmagic/search.php");
            // The order value selects the combined search instead of the book search.
            sb.Append("?order=").Append("BooksTotalSearch");

            // The keyword is UTF-8 percent-encoded. isbnjan and genreId are appended as they are.
            if (searchQuery.keyword != null)
            {
                sb.Append("&keyword=").Append(HttpUtility.UrlEncode(searchQuery.keyword, Encoding.UTF8));
            }
            if (authInfo.affiliateId != null)
            {
                sb.Append("&affiliateId=").Append(authInfo.affiliateId);
            }
            if (searchQuery.genreInfo != null)
            {
                sb.Append("&booksGenreId=").Append(searchQuery.genreInfo.genreId);
            }
            if (searchQuery.isbnjan != null)
            {
                sb.Append("&isbnjan=").Append(searchQuery.isbnjan);
            }
            sb.Append("&hits=").Append(searchQuery.count);
            // page comes from the argument, not the query, so the same query can be reused for
            // each page.
            sb.Append("&page=").Append(page);
            // getAvailability returns -1 when no availability filter is set, and the parameter is
            // then skipped.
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
            // Both stock flags are always sent, as an explicit 1 or 0.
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

            // Unlike the flags above, orFlag is sent only when true. A false value omits the
            // parameter instead of sending 0.
            if (searchQuery.orFlag == true)
            {
                sb.Append("&orFlag=1");
            }

            string json = httpService.httpGet(sb.ToString());
            // A blank or null response throws before responseJson is reached.
            if (json == null || json.Trim().Length == 0)
            {
                throw new SweetMagicException("商品検索に失敗しました。");
            }
            Dictionary<string, object> map = responseJson(json);

            // BooksItemType.total selects the converter's handling for combined search items.
            return convertService.convertSearchResult(map, BooksItemType.total);
        }


        /// <summary>
        /// Writes the non-null fields in the order Keyword, ISBNJAN, ShopCode, then the base
        /// fields. orFlag is stored only as an attribute of Keyword, so it is not saved when
        /// keyword is null.
        /// </summary>
        public override void saveQuery(XmlTextWriter writer, BooksSearchQueryBase query)
        {
            BooksSearchQuery qq = query as BooksSearchQuery;

            if (qq.keyword != null)
            {
                writer.WriteStartElement("Keyword");
                // bool.ToString gives "True" or "False", which Boolean.Parse reads back when the
                // file is loaded.
                writer.WriteAttributeString("orFlag", qq.orFlag.ToString());

                writer.WriteValue(qq.keyword);

                writer.WriteEndElement();
            }

            if (qq.isbnjan != null)
            {
                writer.WriteStartElement("ISBNJAN");

                writer.WriteValue(qq.isbnjan);

                writer.WriteEndElement();
            }

            if (qq.shopCode != null)
            {
                writer.WriteStartElement("ShopCode");

                writer.WriteValue(qq.shopCode);

                writer.WriteEndElement();
            }

            base.saveQuery(writer, query);
        }


        /// <summary>
        /// Reads nodes until the closing Query element, keeping the shared nLevel depth and the
        /// open element name in strLoadEnd. The next text node is stored according to that name.
        /// </summary>
        public override void loadQuery(XmlTextReader reader, BooksSearchQueryBase query, ref int nLevel)
        {
            BooksSearchQuery qq = query as BooksSearchQuery;

            string strLoadEnd = null;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    nLevel++;
                    strLoadEnd = reader.LocalName;

                    // Keyword requires an orFlag attribute: a missing or blank value throws code
                    // 32111, and text that Boolean.Parse rejects throws 32112. Keyword elements
                    // are not passed to loadElement.
                    if (strLoadEnd.Equals("Keyword"))
                    {
                        string ss = reader.GetAttribute("orFlag");

                        if (ss == null || ss.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32111)");
                        }
                        else
                        {
                            //ここで失敗してもOR検索にしない
                            try
                            {
                                qq.orFlag = Boolean.Parse(ss);
                            }
                            catch
                            {
                                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32112)");
                            }
                        }
                    }
                    else
                    {
                        loadElement(reader, query, ref nLevel);
                    }

                    // An empty element has no EndElement node, so its depth and name are undone
                    // here.
                    if (reader.IsEmptyElement == true)
                    {
                        nLevel--;
                        strLoadEnd = null;
                    }

                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // A whitespace-only Keyword, ISBNJAN or ShopCode throws its own code (32101,
                    // 32201 or 32301).
                    if (strLoadEnd.Equals("Keyword") == true)
                    {
                        qq.keyword = reader.Value;
                        if (qq.keyword == null || qq.keyword.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32101)");
                        }
                    }
                    else if (strLoadEnd.Equals("ISBNJAN") == true)
                    {
                        qq.isbnjan = reader.Value;
                        if (qq.isbnjan == null || qq.isbnjan.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32201)");
                        }
                    }
                    else if (strLoadEnd.Equals("ShopCode") == true)
                    {
                        qq.shopCode = reader.Value;
                        if (qq.shopCode == null || qq.shopCode.Trim().Length == 0)
                        {
                            throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32301)");
                        }
                    }
                    else
                    {
                        // Names this class does not handle go to the base class loader.
                        loadElementValue(reader, query, ref nLevel, strLoadEnd);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    nLevel--;
                    strLoadEnd = null;


                    if (reader.LocalName.Equals("Query") == true)
                    {
                        // Stops on the closing Query element so the caller continues after this
                        // query.
                        break;
                    }
                }
            }

            try
            {
                // A SweetMagicException passes through unchanged. Other exceptions are wrapped
                // with code 32999 and their message.
                validate(qq);
            }
            catch (SweetMagicException se)
            {
                throw se;
            }
            catch (Exception e)
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32999, 原因: " + e.Message + ")");
            }
        }


        /// <summary>
        /// Each key maps to a dictionary holding the element text under SweetMagicXMLValueKey.
        /// Attributes such as orFlag sit beside it in that same dictionary.
        /// </summary>
        public override void loadQuery(BooksSearchQueryBase query, Dictionary<string, object> queryData)
        {

            BooksSearchQuery qq = query as BooksSearchQuery;
            Dictionary<string, object> elementData = null;


            if (queryData.ContainsKey("Keyword") == true)
            {
                elementData = (Dictionary<string, object>)queryData["Keyword"];

                if (elementData.ContainsKey("SweetMagicXMLValueKey") == false)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32101)");
                }

                qq.keyword = (string)elementData["SweetMagicXMLValueKey"];


                // When Keyword is present, orFlag must be present too. Its value is cast to string
                // and must parse as a boolean, or code 32112 is thrown.
                if (elementData.ContainsKey("orFlag") == false)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32111)");
                }

                string ss = (string)elementData["orFlag"];

                //ここで失敗してもOR検索にしない
                try
                {
                    qq.orFlag = Boolean.Parse(ss);
                }
                catch
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32112)");
                }
            }


            if (queryData.ContainsKey("ISBNJAN") == true)
            {
                elementData = (Dictionary<string, object>)queryData["ISBNJAN"];

                if (elementData.ContainsKey("SweetMagicXMLValueKey") == false)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32201)");
                }

                qq.isbnjan = (string)elementData["SweetMagicXMLValueKey"];
            }


            if (queryData.ContainsKey("ShopCode") == true)
            {
                elementData = (Dictionary<string, object>)queryData["ShopCode"];

                if (elementData.ContainsKey("SweetMagicXMLValueKey") == false)
                {
                    throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32301)");
                }

                qq.shopCode = (string)elementData["SweetMagicXMLValueKey"];
            }

            // The base class reads its shared fields from the same dictionary.
            loadElementValue(query, queryData);

            try
            {
                validate(qq);
            }
            catch (Exception e)
            {
                throw new SweetMagicException("楽天ブックスクエリーファイルエラー(code:32999, 原因: " + e.Message + ")");
            }
        }


        /// <summary>
        /// After shareValidate, a query needs keyword, isbnjan or genreInfo. shopCode alone does
        /// not count, so a query with only shopCode set throws.
        /// </summary>
        public void validate(BooksSearchQuery query)
        {
            shareValidate(query);
            if (query.keyword == null && query.isbnjan == null && query.genreInfo == null)
            {
                throw new SweetMagicException("キーワード、ISBN/JAN、ジャンルのいずれかを指定してください。");
            }
        }
    }

}
