/*
 * Turns dictionaries parsed from Rakuten API JSON into the data objects of the rakuten.data
 * namespace: genre trees, search results with their items, and ranking results. Each public result
 * converter first checks for an "error" key. If the key is there, it fills only isError and
 * errorInfo. Otherwise it copies the scalar fields and walks the "children" or "Items" array,
 * passing each nested dictionary to convertGenre, convertItemInfo or convertRankingItemInfo. JSON
 * objects are expected as Dictionary<string, object> and arrays as ArrayList. Values are read by
 * direct casts, so a missing key throws KeyNotFoundException and a value of another type throws
 * InvalidCastException unless the method catches it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.rakuten
{

    /**
     * 楽天JSON・XML→楽天データ変換クラス
     * 2011/07/05 ver1.0.0
     */
    public class ConvertService
    {

        /**
         * ジャンル情報JSON→ジャンル情報変換処理
         */
        public RakutenGenreInfo convertGenreInfo(Dictionary<string, object> genreJson)
        {

            // A null input yields null rather than an error object, so callers must check for null
            // as well as isError.
            if (genreJson == null) return null;

            RakutenGenreInfo genreInfo = new RakutenGenreInfo();

            // An error response is read for both "error" and "error_description", so an error
            // dictionary that lacks the description key throws KeyNotFoundException.
            if (genreJson.ContainsKey("error"))
            {
                // エラーあり
                genreInfo.isError = true;
                genreInfo.errorInfo = new RakutenErrorInfo();
                genreInfo.errorInfo.error = (String)genreJson["error"];
                genreInfo.errorInfo.description = (String)genreJson["error_description"];

            }
            else
            {
                // エラーなし
                genreInfo.isError = false;

                // When "current" is present, the object built above is replaced by the one
                // convertGenre returns. Its constructor also leaves isError false, so the flag set
                // above still holds. Without "current", the children are attached to a genre that
                // has no id, name or level.
                if (genreJson.ContainsKey("current"))
                {
                    // current
                    Dictionary<string, object> genreJsonCurrent = (Dictionary<string, object>)genreJson["current"];
                    genreInfo = this.convertGenre(genreJsonCurrent);
                }

                // Only one level of children is read, because convertGenre does not look for a
                // nested "children" key.
                if (genreJson.ContainsKey("children"))
                {
                    // children
                    ArrayList genreJsonChildren = (ArrayList)genreJson["children"];

                    for (int i = 0; i < genreJsonChildren.Count; i++)
                    {

                        Dictionary<string, object> genreJsonChildrenLine = (Dictionary<string, object>)genreJsonChildren[i];
                        // Array entries without a "child" key are skipped and leave no trace in
                        // children.
                        if (genreJsonChildrenLine.ContainsKey("child"))
                        {

                            Dictionary<string, object> genreJsonChildrenLineChild = (Dictionary<string, object>)genreJsonChildrenLine["child"];

                            RakutenGenreInfo childGenreInfo = this.convertGenre(genreJsonChildrenLineChild);

                            genreInfo.children.Add(childGenreInfo);

                            // Links run both ways: the parent lists the child, and the child
                            // points back to the parent object. parentGenreId is not filled here,
                            // so only parentGenreInfo leads upward.
                            childGenreInfo.parentGenreInfo = genreInfo;
                        }
                    }
                }

            }

            return genreInfo;
        }

        /// <summary>
        /// Builds a single genre node from a dictionary in which genreId, genreName and genreLevel
        /// are all required. The numeric id is turned into a string, so an id of 100 is stored as
        /// "100", which is the form searchGenreInfo compares with Equals.
        /// </summary>
        private RakutenGenreInfo convertGenre(Dictionary<string, object> genreJson)
        {

            if (genreJson == null) return null;

            RakutenGenreInfo genreInfo = new RakutenGenreInfo();

            int genreId = (Int32)genreJson["genreId"];
            genreInfo.genreId = genreId + "";
            genreInfo.genreName = (String)genreJson["genreName"];
            genreInfo.genreLevel = (Int32)genreJson["genreLevel"];

            return genreInfo;
        }

        /**
         * 検索結果JSON→検索結果Object変換処理
         */
        public RakutenSearchResult convertSearchResult(Dictionary<string, object> searchJson)
        {

            // Null input and error responses are handled the same way as in convertGenreInfo.
            if (searchJson == null) return null;

            RakutenSearchResult searchResult = new RakutenSearchResult();

            if (searchJson.ContainsKey("error"))
            {
                // エラーあり
                searchResult.isError = true;
                searchResult.errorInfo = new RakutenErrorInfo();
                searchResult.errorInfo.error = (String)searchJson["error"];
                searchResult.errorInfo.description = (String)searchJson["error_description"];
            }
            else
            {

                searchResult.isError = false;
                searchResult.count = (Int32)searchJson["count"];
                searchResult.hits = (Int32)searchJson["hits"];
                // The response holds a single "page" value, so startPage and endPage both receive
                // it; for page 3, both read 3.
                searchResult.startPage = (Int32)searchJson["page"];
                searchResult.endPage = (Int32)searchJson["page"];
                searchResult.first = (Int32)searchJson["first"];
                searchResult.last = (Int32)searchJson["last"];
                searchResult.pageCount = (Int32)searchJson["pageCount"];
                int carrier = (Int32)searchJson["carrier"];

                // The numeric carrier code is mapped as 0 to pc, 1 to mobile and 2 to smartphone.
                // Any other number, such as 5, falls to none instead of throwing.
                switch (carrier)
                {
                    case 0:
                        searchResult.carrier = RakutenCarrierType.pc;
                        break;
                    case 1:
                        searchResult.carrier = RakutenCarrierType.mobile;
                        break;
                    case 2:
                        searchResult.carrier = RakutenCarrierType.smartphone;
                        break;
                    default:
                        searchResult.carrier = RakutenCarrierType.none;
                        break;
                }

                // Each array entry wraps its item under an "Item" key. Entries without that key
                // are skipped, and the others are added in array order.
                if (searchJson.ContainsKey("Items"))
                {
                    // items
                    ArrayList items = (ArrayList)searchJson["Items"];
                    for (int i = 0; i < items.Count; i++)
                    {
                        Dictionary<string, object> itemLine = (Dictionary<string, object>)items[i];
                        if (itemLine.ContainsKey("Item"))
                        {
                            Dictionary<string, object> itemInfoJson = (Dictionary<string, object>)itemLine["Item"];

                            RakutenItemInfo item = this.convertItemInfo(itemInfoJson);
                            searchResult.items.Add(item);
                        }
                    }
                }
            }

            return searchResult;
        }

        /**
         * 商品情報JSON→商品情報変換処理
         */
        public RakutenItemInfo convertItemInfo(Dictionary<string, object> itemJson)
        {

            // There is no null check here, so a null dictionary throws NullReferenceException at
            // the first read. Every key read without a ContainsKey test is required. Only the two
            // image arrays, giftFlag, shopAffiliateUrl and tagIds may be absent.
            RakutenItemInfo itemInfo = new RakutenItemInfo();

            itemInfo.itemName = (String)itemJson["itemName"];
            itemInfo.itemCode = (String)itemJson["itemCode"];
            itemInfo.catchCopy = (String)itemJson["catchcopy"];
            // itemPrice may arrive as a number or as a string. Unboxing a string throws
            // InvalidCastException, and the catch then reads the value as a string and parses it,
            // so "1980" becomes 1980. A value that is neither, or text that Int32.Parse rejects,
            // throws out of the catch block.
            try
            {
                itemInfo.itemPrice = (Int32)itemJson["itemPrice"];
            }
            catch(Exception e)
            {
                String itemPriceS = (String)itemJson["itemPrice"];
                itemInfo.itemPrice = Int32.Parse(itemPriceS);
            }
            itemInfo.itemCaption = (String)itemJson["itemCaption"];
            itemInfo.itemUrl = (String)itemJson["itemUrl"];
            itemInfo.affiliateUrl = (String)itemJson["affiliateUrl"];
            itemInfo.imageFlag = (Int32)itemJson["imageFlag"];

            if (itemJson.ContainsKey("mediumImageUrls"))
            {
                // mediumImageUrls
                ArrayList jsonMediumImageUrls = (ArrayList)itemJson["mediumImageUrls"];

                // A fresh item has no list yet, so the list is created only when the key exists.
                // An item without "mediumImageUrls" therefore keeps a null list, not an empty one.
                if (itemInfo.mediumImageUrls == null)
                    itemInfo.mediumImageUrls = new List<string>();

                // The null test in the loop condition lets a JSON null array produce an empty
                // list. Each entry is a dictionary whose "imageUrl" is kept, and entries without
                // that key are skipped.
                for (int i = 0; jsonMediumImageUrls != null && i < jsonMediumImageUrls.Count; i++)
                {
                    Dictionary<string, object> jsonMediumImageUrlsItem = (Dictionary<string, object>)jsonMediumImageUrls[i];
                    if (jsonMediumImageUrlsItem.ContainsKey("imageUrl"))
                    {
                        string imageUrl = (string)jsonMediumImageUrlsItem["imageUrl"];
                        itemInfo.mediumImageUrls.Add(imageUrl);
                    }
                }
            }

            // Small image URLs follow the same rules as the medium ones above, including a null
            // list when the key is absent.
            if (itemJson.ContainsKey("smallImageUrls"))
            {
                // smallImageUrls
                ArrayList jsonSmallImageUrls = (ArrayList)itemJson["smallImageUrls"];

                if (itemInfo.smallImageUrls == null)
                    itemInfo.smallImageUrls = new List<string>();

                for (int i = 0; jsonSmallImageUrls != null && i < jsonSmallImageUrls.Count; i++)
                {
                    Dictionary<string, object> jsonSmallImagekUrlsItem = (Dictionary<string, object>)jsonSmallImageUrls[i];
                    if (jsonSmallImagekUrlsItem.ContainsKey("imageUrl"))
                    {
                        string imageUrl = (string)jsonSmallImagekUrlsItem["imageUrl"];
                        itemInfo.smallImageUrls.Add(imageUrl);
                    }
                }
            }

            itemInfo.availability = (Int32)itemJson["availability"];
            itemInfo.taxFlag = (Int32)itemJson["taxFlag"];
            itemInfo.postageFlag = (Int32)itemJson["postageFlag"];
            itemInfo.creditCardFlag = (Int32)itemJson["creditCardFlag"];
            itemInfo.shopOfTheYearFlag = (Int32)itemJson["shopOfTheYearFlag"];
            itemInfo.shipOverseasFlag = (Int32)itemJson["shipOverseasFlag"];
            itemInfo.shipOverseasArea = (String)itemJson["shipOverseasArea"];
            itemInfo.asurakuFlag = (Int32)itemJson["asurakuFlag"];
            itemInfo.asurakuClosingTime = (String)itemJson["asurakuClosingTime"];
            itemInfo.asurakuArea = (String)itemJson["asurakuArea"];
            itemInfo.affiliateRate = Convert.ToDouble(itemJson["affiliateRate"]);
            itemInfo.startTime = (String)itemJson["startTime"];
            itemInfo.endTime = (String)itemJson["endTime"];
            itemInfo.reviewCount = (Int32)itemJson["reviewCount"];
            // Any exception while reading reviewAverage, including a missing key or a non-numeric
            // string, leaves the average at 0 so that the rest of the item is still built.
            try
            {
                itemInfo.reviewAverage = Convert.ToDouble(itemJson["reviewAverage"]);
            }
            catch(Exception ee)
            {
                itemInfo.reviewAverage = 0;
            }
            itemInfo.pointRate = (Int32)itemJson["pointRate"];
            itemInfo.pointRateStartTime = (String)itemJson["pointRateStartTime"];
            itemInfo.pointRateEndTime = (String)itemJson["pointRateEndTime"];

            // A missing giftFlag is stored as -1, which lets callers tell an absent flag apart
            // from any value the response actually sent.
            if (itemJson.ContainsKey("giftFlag"))
            {
                itemInfo.giftFlag = (Int32)itemJson["giftFlag"];
            }
            else
            {
                itemInfo.giftFlag = -1;
            }
            itemInfo.shopName = (String)itemJson["shopName"];
            itemInfo.shopCode = (String)itemJson["shopCode"];
            itemInfo.shopUrl = (String)itemJson["shopUrl"];

            // Without this key, shopAffiliateUrl stays null.
            if (itemJson.ContainsKey("shopAffiliateUrl"))
            {
                itemInfo.shopAffiliateUrl = (String)itemJson["shopAffiliateUrl"];
            }
            itemInfo.genreId = (String)itemJson["genreId"];

            // When present, tagIds must be an array, and each of its elements is unboxed as int.
            // An element of any other boxed type throws InvalidCastException.
            if (itemJson.ContainsKey("tagIds"))
            {
                // tagIds
                ArrayList jsonTagIds = (ArrayList)itemJson["tagIds"];

                if (itemInfo.tagIds == null)
                    itemInfo.tagIds = new List<int>();

                for (int i = 0; i < jsonTagIds.Count; i++)
                {
                    int tagId = (int)jsonTagIds[i];
                    itemInfo.tagIds.Add(tagId);
                }
            }
            return itemInfo;
        }


        /**
         * ランキング結果JSON→ランキング結果Object変換処理
         */
        public RakutenRankingResult convertRankingResult(Dictionary<string, object> rankingJson)
        {

            // The error and item handling matches convertSearchResult; each item is built by
            // convertRankingItemInfo, so it carries its rank.
            if (rankingJson == null) return null;

            RakutenRankingResult rankingResult = new RakutenRankingResult();

            if (rankingJson.ContainsKey("error"))
            {
                // エラーあり
                rankingResult.isError = true;
                rankingResult.errorInfo = new RakutenErrorInfo();
                rankingResult.errorInfo.error = (String)rankingJson["error"];
                rankingResult.errorInfo.description = (String)rankingJson["error_description"];
            }
            else
            {

                rankingResult.isError = false;
                // Ranking responses carry title and lastBuildDate in place of the paging counts
                // that convertSearchResult reads.
                rankingResult.title = (String)rankingJson["title"];
                rankingResult.lastBuildDate = (String)rankingJson["lastBuildDate"];

                if (rankingJson.ContainsKey("Items"))
                {
                    // items
                    ArrayList items = (ArrayList)rankingJson["Items"];
                    for (int i = 0; i < items.Count; i++)
                    {
                        Dictionary<string, object> itemLine = (Dictionary<string, object>)items[i];
                        if (itemLine.ContainsKey("Item"))
                        {
                            Dictionary<string, object> itemInfoJson = (Dictionary<string, object>)itemLine["Item"];
                            
                            RakutenItemInfo item = this.convertRankingItemInfo(itemInfoJson);
                            rankingResult.items.Add(item);
                        }
                    }
                }
            }

            return rankingResult;
        }

        /**
         * ランキング商品情報JSON→ランキング商品情報変換処理
         */
        public RankingItemInfo convertRankingItemInfo(Dictionary<string, object> itemJson)
        {

            // Reads the same fields as convertItemInfo plus rank and carrier, but under stricter
            // rules. itemPrice and reviewAverage have no fallback. giftFlag and shopAffiliateUrl
            // are required, so a missing key throws KeyNotFoundException instead of giving -1 or
            // null.
            RankingItemInfo itemInfo = new RankingItemInfo();

            itemInfo.rank = (Int32)itemJson["rank"];
            // carrier keeps the raw number from the response; it is not mapped to
            // RakutenCarrierType as it is in convertSearchResult.
            itemInfo.carrier = (Int32)itemJson["carrier"];
            itemInfo.itemName = (String)itemJson["itemName"];
            itemInfo.itemCode = (String)itemJson["itemCode"];
            itemInfo.catchCopy = (String)itemJson["catchcopy"];
            // A string itemPrice throws InvalidCastException here, because there is no parse step
            // to fall back on.
            itemInfo.itemPrice = (Int32)itemJson["itemPrice"];
            itemInfo.itemCaption = (String)itemJson["itemCaption"];
            itemInfo.itemUrl = (String)itemJson["itemUrl"];
            itemInfo.affiliateUrl = (String)itemJson["affiliateUrl"];
            itemInfo.imageFlag = (Int32)itemJson["imageFlag"];

            // The image and tag arrays are handled as in convertItemInfo: a list exists only when
            // its key is present, and a null image array gives an empty list.
            if (itemJson.ContainsKey("mediumImageUrls"))
            {
                // mediumImageUrls
                ArrayList jsonMediumImageUrls = (ArrayList)itemJson["mediumImageUrls"];

                if (itemInfo.mediumImageUrls == null)
                    itemInfo.mediumImageUrls = new List<string>();

                for (int i = 0; jsonMediumImageUrls != null && i < jsonMediumImageUrls.Count; i++)
                {
                    Dictionary<string, object> jsonMediumImageUrlsItem = (Dictionary<string, object>)jsonMediumImageUrls[i];
                    if (jsonMediumImageUrlsItem.ContainsKey("imageUrl"))
                    {
                        string imageUrl = (string)jsonMediumImageUrlsItem["imageUrl"];
                        itemInfo.mediumImageUrls.Add(imageUrl);
                    }
                }
            }

            if (itemJson.ContainsKey("smallImageUrls"))
            {
                // smallImageUrls
                ArrayList jsonSmallImageUrls = (ArrayList)itemJson["smallImageUrls"];

                if (itemInfo.smallImageUrls == null)
                    itemInfo.smallImageUrls = new List<string>();

                for (int i = 0; jsonSmallImageUrls != null && i < jsonSmallImageUrls.Count; i++)
                {
                    Dictionary<string, object> jsonSmallImagekUrlsItem = (Dictionary<string, object>)jsonSmallImageUrls[i];
                    if (jsonSmallImagekUrlsItem.ContainsKey("imageUrl"))
                    {
                        string imageUrl = (string)jsonSmallImagekUrlsItem["imageUrl"];
                        itemInfo.smallImageUrls.Add(imageUrl);
                    }
                }
            }

            itemInfo.availability = (Int32)itemJson["availability"];
            itemInfo.taxFlag = (Int32)itemJson["taxFlag"];
            itemInfo.postageFlag = (Int32)itemJson["postageFlag"];
            itemInfo.creditCardFlag = (Int32)itemJson["creditCardFlag"];
            itemInfo.shopOfTheYearFlag = (Int32)itemJson["shopOfTheYearFlag"];
            itemInfo.shipOverseasFlag = (Int32)itemJson["shipOverseasFlag"];
            itemInfo.shipOverseasArea = (String)itemJson["shipOverseasArea"];
            itemInfo.asurakuFlag = (Int32)itemJson["asurakuFlag"];
            itemInfo.asurakuClosingTime = (String)itemJson["asurakuClosingTime"];
            itemInfo.asurakuArea = (String)itemJson["asurakuArea"];
            itemInfo.affiliateRate = Convert.ToDouble(itemJson["affiliateRate"]);
            itemInfo.startTime = (String)itemJson["startTime"];
            itemInfo.endTime = (String)itemJson["endTime"];
            itemInfo.reviewCount = (Int32)itemJson["reviewCount"];
            // A non-numeric reviewAverage throws here, where convertItemInfo would store 0.
            itemInfo.reviewAverage = Convert.ToDouble(itemJson["reviewAverage"]);
            itemInfo.pointRate = (Int32)itemJson["pointRate"];
            itemInfo.pointRateStartTime = (String)itemJson["pointRateStartTime"];
            itemInfo.pointRateEndTime = (String)itemJson["pointRateEndTime"];
            itemInfo.giftFlag = (Int32)itemJson["giftFlag"];
            itemInfo.shopName = (String)itemJson["shopName"];
            itemInfo.shopCode = (String)itemJson["shopCode"];
            itemInfo.shopUrl = (String)itemJson["shopUrl"];
            itemInfo.shopAffiliateUrl = (String)itemJson["shopAffiliateUrl"];
            itemInfo.genreId = (String)itemJson["genreId"];

            if (itemJson.ContainsKey("tagIds"))
            {

                // tagIds
                ArrayList jsonTagIds = (ArrayList)itemJson["tagIds"];

                if (itemInfo.tagIds == null)
                    itemInfo.tagIds = new List<int>();

                for (int i = 0; i < jsonTagIds.Count; i++)
                {
                    int tagId = (int)jsonTagIds[i];
                    itemInfo.tagIds.Add(tagId);
                }
            }

            return itemInfo;
        }
        
    }
}
