/*
 * Turns genre and search responses, already parsed into string-keyed dictionaries, into typed
 * result objects. convertGenreInfo and convertSearchResult are the entry points: each returns null
 * for null input and records an error object when an "error" key is present. Otherwise each walks
 * the nested lists. Search items go to one per-type converter, chosen by the BooksItemType the
 * caller passes rather than by anything in the item. Each converter stamps its itemType, fills the
 * shared fields through convertItemBase, then copies its optional keys. Required keys are read by
 * direct indexing and casts, so a missing key or a value of another type throws instead of
 * yielding a partial object.
 */
using System.Collections.Generic;
using System.Collections;
using System.Web;


namespace EvroLin.SweetMagic.rakuten
{
public class BooksConvertService
{
#region "楽天Booksジャンル情報変換"
	/// <summary>
	/// 楽天Booksジャンル情報変換
	/// </summary>
	/// <param name="genreJson">Json形式の楽天ジャンル情報</param>
	/// <returns>
	/// 項目
	/// <para>genreInfo_ 変換された楽天Booksジャンル情報</para>
	/// <para>error_ json上のエラー</para>
	/// </returns>
	public EvroLin.SweetMagic.rakuten.data.RakutenGenreInfo convertGenreInfo(Dictionary<string, object> genreJson)
	{
		// Null input yields null rather than an error object, so callers must check for null as
		// well as isError.
		if (genreJson == null)
		{
			return null;
		}

		EvroLin.SweetMagic.rakuten.data.RakutenGenreInfo genreInfo = new EvroLin.SweetMagic.rakuten.data.RakutenGenreInfo();

		// An "error" key selects the error path; "error_description" must then exist too, or the
		// indexer throws KeyNotFoundException.
		if (genreJson.ContainsKey("error"))
		{
			genreInfo.isError = true;
			genreInfo.errorInfo = new EvroLin.SweetMagic.rakuten.data.RakutenErrorInfo();
			genreInfo.errorInfo.error = (string)genreJson["error"];
			genreInfo.errorInfo.description = (string)genreJson["error_description"];
		}
		else
		{
			genreInfo.isError = false;

			// ジャンル情報の変換
			if (genreJson.ContainsKey("current"))
			{
				// The object built from "current" replaces the one created above, so the children
				// below attach to it and their parentGenreInfo points to it.
				Dictionary<string, object> currentJson = (Dictionary<string, object>)genreJson["current"];
				genreInfo = convertGenre(currentJson);
			}
			// Without a "current" key, children are added to the bare object created above.
			if (genreJson.ContainsKey("children"))
			{
				ArrayList childrenJson = (ArrayList)genreJson["children"];

				// 配下のジャンルを変換
				for (int i = 0; i < childrenJson.Count; i++)
				{
					// Each entry must be a Dictionary<string, object> or the cast throws; entries
					// without a "child" key are skipped, so children can end up shorter than the
					// JSON array.
					Dictionary<string, object> childJson = (Dictionary<string, object>)childrenJson[i];
					if (childJson.ContainsKey("child"))
					{
						Dictionary<string, object> childGenreJson = (Dictionary<string, object>)childJson["child"];

						EvroLin.SweetMagic.rakuten.data.RakutenGenreInfo childGenreInfo = convertGenre(childGenreJson);
						genreInfo.children.Add(childGenreInfo);
						// Links each child back to its parent, giving a tree only one level deep,
						// because convertGenre never reads nested children.
						childGenreInfo.parentGenreInfo = genreInfo;
					}
				}
			}
		}

		return genreInfo;
	}

	/// <summary>
	/// ジャンル情報変換
	/// </summary>
	private EvroLin.SweetMagic.rakuten.data.RakutenGenreInfo convertGenre(Dictionary<string, object> genreJson)
	{
		// Returns null for null input; the three keys below are required and throw
		// KeyNotFoundException if absent.
		if (genreJson == null)
		{
			return null;
		}

		EvroLin.SweetMagic.rakuten.data.RakutenGenreInfo genreInfo = new EvroLin.SweetMagic.rakuten.data.RakutenGenreInfo();

		genreInfo.genreId = (string)genreJson["booksGenreId"];
		genreInfo.genreName = (string)genreJson["booksGenreName"];
		// The unboxing cast needs the boxed value to be exactly int; a long or double in the
		// dictionary throws InvalidCastException.
		genreInfo.genreLevel = (int)genreJson["genreLevel"];

		return genreInfo;
	}

#endregion


#region "楽天Books検索変換"
	/// <summary>
	/// 楽天Books検索情報変換
	/// </summary>
	/// <param name="searchJson">Json形式の楽天検索情報</param>
	/// <param name="itemType">検索したアイテムタイプ</param>
	/// <returns>
	/// 項目
	/// <para>searchResult_ 変換された楽天Books検索情報</para>
	/// <para>error_ json上のエラー</para>
	/// </returns>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchResult convertSearchResult(Dictionary<string, object> searchJson, BooksItemType itemType)
	{
		// Null input yields null, not an error result.
		if(searchJson == null)
		{
			return null;
		}

		EvroLin.SweetMagic.rakuten.data.BooksSearchResult searchResult = new EvroLin.SweetMagic.rakuten.data.BooksSearchResult();

		// Mirrors the genre error handling but fills a BooksErrorInfo; paging fields and items
		// stay unset on this path, and "error_description" must be present.
		if (searchJson.ContainsKey("error"))
		{
			searchResult.isError = true;
			searchResult.errorInfo = new EvroLin.SweetMagic.rakuten.data.BooksErrorInfo();
			searchResult.errorInfo.error = (string)searchJson["error"];
			searchResult.errorInfo.description = (string)searchJson["error_description"];
		}
		else
		{
			searchResult.isError = false;

			// All paging counters and carrier are required; one missing key aborts the whole
			// conversion with an exception.
			searchResult.count = (int)searchJson["count"];
			searchResult.hits = (int)searchJson["hits"];
			// startPage and endPage both take the single "page" value, so page 3 gives startPage 3
			// and endPage 3.
			searchResult.startPage = (int)searchJson["page"];
			searchResult.endPage = (int)searchJson["page"];
			searchResult.first = (int)searchJson["first"];
			searchResult.last = (int)searchJson["last"];
			searchResult.pageCount = (int)searchJson["pageCount"];
			int carrier = (int)searchJson["carrier"];
			// Maps the numeric carrier code: 0 becomes pc, 1 becomes mobile, and any other number,
			// such as 2 or -1, falls to none instead of throwing.
			switch (carrier)
			{
				case 0:
					searchResult.carrier = EvroLin.SweetMagic.rakuten.data.BooksCarrierType.pc;
					break;
				case 1:
					searchResult.carrier =  EvroLin.SweetMagic.rakuten.data.BooksCarrierType.mobile;
					break;
				default:
					searchResult.carrier = EvroLin.SweetMagic.rakuten.data.BooksCarrierType.none;
					break;
			}

			// The item type comes from the caller, not the response, and every item below goes
			// through the converter it selects.
			searchResult.searchType = itemType;

			if (searchJson.ContainsKey("Items"))
			{
				// The list must be an ArrayList and each entry a Dictionary<string, object>, or
				// the casts throw InvalidCastException.
				ArrayList itemsJson = (ArrayList)searchJson["Items"];

				for (int i = 0; i < itemsJson.Count; i++)
				{
					Dictionary<string, object> itemJson = (Dictionary<string, object>)itemsJson[i];

					// Each list entry wraps its data under "Item"; entries lacking that key add
					// nothing.
					if (itemJson.ContainsKey("Item"))
					{
						Dictionary<string, object> dataJson = (Dictionary<string, object>)itemJson["Item"];

						// An itemType with no matching case adds nothing, leaving items empty
						// while count and hits are still filled.
						switch (itemType)
						{
							// total
							case BooksItemType.total:
								EvroLin.SweetMagic.rakuten.data.BooksSearchTotalInfo totalInfo = convertTotalInfo(dataJson);
								searchResult.items.Add(totalInfo);
								break;

							// 本の検索
							case BooksItemType.book:
								EvroLin.SweetMagic.rakuten.data.BooksSearchBookInfo bookInfo = convertBookInfo(dataJson);
								searchResult.items.Add(bookInfo);
								break;

							// CD
							case BooksItemType.cd:
								EvroLin.SweetMagic.rakuten.data.BooksSearchDVDInfo cdInfo = convertDVDInfo(dataJson);
								// convertDVDInfo stamps dvd, so the CD case overwrites the type
								// after the call; setting it before the call would be undone.
								cdInfo.itemType = BooksItemType.cd;
								searchResult.items.Add(cdInfo);
								break;
							// DVD
							case BooksItemType.dvd:
								EvroLin.SweetMagic.rakuten.data.BooksSearchDVDInfo dvdInfo = convertDVDInfo(dataJson);
								searchResult.items.Add(dvdInfo);
								break;

							// 雑誌検索
							case BooksItemType.magazine:
								EvroLin.SweetMagic.rakuten.data.BooksSearchMagazineInfo magazineInfo = convertMagazineInfo(dataJson);
								searchResult.items.Add(magazineInfo);
								break;

							// 洋書検索
							case BooksItemType.foreign:
								EvroLin.SweetMagic.rakuten.data.BooksSearchForeignBookInfo foreignInfo = convertForeignBookInfo(dataJson);
								searchResult.items.Add(foreignInfo);
								break;

							// ゲーム検索
							case BooksItemType.game:
								EvroLin.SweetMagic.rakuten.data.BooksSearchGameInfo gameInfo = convertGameInfo(dataJson);
								searchResult.items.Add(gameInfo);
								break;
							// ソフトウェア検索
							case BooksItemType.software:
								EvroLin.SweetMagic.rakuten.data.BooksSearchSoftwareInfo softwareInfo = convertSoftwareInfo(dataJson);
								searchResult.items.Add(softwareInfo);
								break;

						}

					}
				}

			}

		}
		return searchResult;
	}

	/// <summary>
	/// 基本商品情報変換
	/// </summary>
	public void convertItemBase(EvroLin.SweetMagic.rakuten.data.BooksItemBase itemInfo, Dictionary<string, object> itemJson)
	{
		// Fills the fields shared by every item type; every key read here except titleKana is
		// required, and a missing one throws KeyNotFoundException.
		itemInfo.title = (string)itemJson["title"];

		if (itemJson.ContainsKey("titleKana"))
		{
			itemInfo.titleKana = (string)itemJson["titleKana"];
		}

		itemInfo.itemCaption = (string)itemJson["itemCaption"];
		itemInfo.salesDate = (string)itemJson["salesDate"];

		// Prices, flags and review count must be boxed int values, while reviewAverage and
		// booksGenreId are read as strings.
		itemInfo.itemPrice = (int)itemJson["itemPrice"];
		itemInfo.listPrice = (int)itemJson["listPrice"];
		itemInfo.discountRate = (int)itemJson["discountRate"];
		itemInfo.discountPrice = (int)itemJson["discountPrice"];
		itemInfo.itemUrl = (string)itemJson["itemUrl"];
		itemInfo.affiliateUrl = (string)itemJson["affiliateUrl"];
		itemInfo.smallImageUrl = (string)itemJson["smallImageUrl"];
		itemInfo.mediumImageUrl = (string)itemJson["mediumImageUrl"];
		itemInfo.largeImageUrl = (string)itemJson["largeImageUrl"];
		itemInfo.availability = (string)itemJson["availability"];
		itemInfo.postageFlag = (int)itemJson["postageFlag"];
		itemInfo.limitedFlag = (int)itemJson["limitedFlag"];
		itemInfo.reviewCount = (int)itemJson["reviewCount"];
		itemInfo.reviewAverage = (string)itemJson["reviewAverage"];
		itemInfo.booksGenreId = (string)itemJson["booksGenreId"];
	}

	/// <summary>
	/// 総合検索結果変換
	/// </summary>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchTotalInfo convertTotalInfo(Dictionary<string, object> itemJson)
	{
		EvroLin.SweetMagic.rakuten.data.BooksSearchTotalInfo itemInfo = new EvroLin.SweetMagic.rakuten.data.BooksSearchTotalInfo();

		// convertItemBase never touches itemType, so the value stamped here stands.
		itemInfo.itemType = BooksItemType.total;

		convertItemBase(itemInfo, itemJson);

		// Reads a mix of the optional keys used by the per-type converters plus os and
		// chirayomiUrl, each copied only when present and otherwise left at its default.
		if (itemJson.ContainsKey("author"))
		{
			itemInfo.author = (string)itemJson["author"];
		}
		if (itemJson.ContainsKey("artistName"))
		{
			itemInfo.artistName = (string)itemJson["artistName"];
		}
		if (itemJson.ContainsKey("publisherName"))
		{
			itemInfo.publisherName = (string)itemJson["publisherName"];
		}
		if (itemJson.ContainsKey("label"))
		{
			itemInfo.label = (string)itemJson["label"];
		}
		if (itemJson.ContainsKey("isbn"))
		{
			itemInfo.isbn = (string)itemJson["isbn"];
		}
		if (itemJson.ContainsKey("jan"))
		{
			itemInfo.jan = (string)itemJson["jan"];
		}
		if (itemJson.ContainsKey("hardware"))
		{
			itemInfo.hardware = (string)itemJson["hardware"];
		}
		if (itemJson.ContainsKey("os"))
		{
			itemInfo.os = (string)itemJson["os"];
		}
		if (itemJson.ContainsKey("chirayomiUrl"))
		{
			itemInfo.chirayomiUrl = (string)itemJson["chirayomiUrl"];
		}

		return itemInfo;
	}

	/// <summary>
	/// 本の検索結果変換
	/// </summary>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchBookInfo convertBookInfo(Dictionary<string, object> itemJson)
	{
		EvroLin.SweetMagic.rakuten.data.BooksSearchBookInfo itemInfo = new EvroLin.SweetMagic.rakuten.data.BooksSearchBookInfo();

		// Stamped before the shared fields; convertItemBase leaves it as set.
		itemInfo.itemType = BooksItemType.book;

		convertItemBase(itemInfo, itemJson);

		// Optional book keys, each copied only when present, so a response without "subTitle"
		// leaves subTitle at its default.
		if (itemJson.ContainsKey("subTitle"))
		{
			itemInfo.subTitle = (string)itemJson["subTitle"];
		}
		if (itemJson.ContainsKey("subTitleKana"))
		{
			itemInfo.subTitleKana = (string)itemJson["subTitleKana"];
		}
		if (itemJson.ContainsKey("seriesName"))
		{
			itemInfo.seriesName = (string)itemJson["seriesName"];
		}
		if (itemJson.ContainsKey("seriesNameKana"))
		{
			itemInfo.seriesNameKana = (string)itemJson["seriesNameKana"];
		}
		if (itemJson.ContainsKey("contents"))
		{
			itemInfo.contents = (string)itemJson["contents"];
		}
		if (itemJson.ContainsKey("author"))
		{
			itemInfo.author = (string)itemJson["author"];
		}
		if (itemJson.ContainsKey("authorKana"))
		{
			itemInfo.authorKana = (string)itemJson["authorKana"];
		}
		if (itemJson.ContainsKey("publisherName"))
		{
			itemInfo.publisherName = (string)itemJson["publisherName"];
		}
		if (itemJson.ContainsKey("size"))
		{
			itemInfo.size = (string)itemJson["size"];
		}
		if (itemJson.ContainsKey("isbn"))
		{
			itemInfo.isbn = (string)itemJson["isbn"];
		}

		return itemInfo;
	}

	/// <summary>
	/// DVD・CDの検索結果変換
	/// </summary>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchDVDInfo convertDVDInfo(Dictionary<string, object> itemJson)
	{
		EvroLin.SweetMagic.rakuten.data.BooksSearchDVDInfo itemInfo = new EvroLin.SweetMagic.rakuten.data.BooksSearchDVDInfo();

		// Stamped dvd even for CDs; convertSearchResult changes it to cd in its CD case.
		itemInfo.itemType = BooksItemType.dvd;

		convertItemBase(itemInfo, itemJson);

		// Optional artist, size, label, jan and makerCode keys, each copied only when present.
		if (itemJson.ContainsKey("artistName"))
		{
			itemInfo.artistName = (string)itemJson["artistName"];
		}
		if (itemJson.ContainsKey("artistNameKana"))
		{
			itemInfo.artistNameKana = (string)itemJson["artistNameKana"];
		}
		if (itemJson.ContainsKey("size"))
		{
			itemInfo.size = (string)itemJson["size"];
		}
		if (itemJson.ContainsKey("label"))
		{
			itemInfo.label = (string)itemJson["label"];
		}
		if (itemJson.ContainsKey("jan"))
		{
			itemInfo.jan = (string)itemJson["jan"];
		}
		if (itemJson.ContainsKey("makerCode"))
		{
			itemInfo.makerCode = (string)itemJson["makerCode"];
		}

		return itemInfo;
	}

	/// <summary>
	/// 洋書の検索結果変換
	/// </summary>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchForeignBookInfo convertForeignBookInfo(Dictionary<string, object> itemJson)
	{
		EvroLin.SweetMagic.rakuten.data.BooksSearchForeignBookInfo itemInfo = new EvroLin.SweetMagic.rakuten.data.BooksSearchForeignBookInfo();

		itemInfo.itemType = BooksItemType.foreign;

		convertItemBase(itemInfo, itemJson);

		// Same optional-key pattern as convertBookInfo, limited to author, authorKana,
		// publisherName and isbn.
		if (itemJson.ContainsKey("author"))
		{
			itemInfo.author = (string)itemJson["author"];
		}
		if (itemJson.ContainsKey("authorKana"))
		{
			itemInfo.authorKana = (string)itemJson["authorKana"];
		}
		if (itemJson.ContainsKey("publisherName"))
		{
			itemInfo.publisherName = (string)itemJson["publisherName"];
		}
		if (itemJson.ContainsKey("isbn"))
		{
			itemInfo.isbn = (string)itemJson["isbn"];
		}

		return itemInfo;
	}

	/// <summary>
	/// 雑誌の検索結果変換
	/// </summary>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchMagazineInfo convertMagazineInfo(Dictionary<string, object> itemJson)
	{
		EvroLin.SweetMagic.rakuten.data.BooksSearchMagazineInfo itemInfo = new EvroLin.SweetMagic.rakuten.data.BooksSearchMagazineInfo();

		itemInfo.itemType = BooksItemType.magazine;

		convertItemBase(itemInfo, itemJson);

		// Only publisherName and jan are optional extras for magazines; absent keys leave
		// defaults.
		if (itemJson.ContainsKey("publisherName"))
		{
			itemInfo.publisherName = (string)itemJson["publisherName"];
		}
		if (itemJson.ContainsKey("jan"))
		{
			itemInfo.jan = (string)itemJson["jan"];
		}

		return itemInfo;
	}

	/// <summary>
	/// ゲームの検索結果変換
	/// </summary>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchGameInfo convertGameInfo(Dictionary<string, object> itemJson)
	{
		EvroLin.SweetMagic.rakuten.data.BooksSearchGameInfo itemInfo = new EvroLin.SweetMagic.rakuten.data.BooksSearchGameInfo();

		itemInfo.itemType = BooksItemType.game;

		convertItemBase(itemInfo, itemJson);

		// Optional label, jan, hardware and makerCode keys, each copied only when present.
		if (itemJson.ContainsKey("label"))
		{
			itemInfo.label = (string)itemJson["label"];
		}
		if (itemJson.ContainsKey("jan"))
		{
			itemInfo.jan = (string)itemJson["jan"];
		}
		if (itemJson.ContainsKey("hardware"))
		{
			itemInfo.hardware = (string)itemJson["hardware"];
		}
		if (itemJson.ContainsKey("makerCode"))
		{
			itemInfo.makerCode = (string)itemJson["makerCode"];
		}

		return itemInfo;
	}


	/// <summary>
	/// ソフトウェアの検索結果変換
	/// </summary>
	public EvroLin.SweetMagic.rakuten.data.BooksSearchSoftwareInfo convertSoftwareInfo(Dictionary<string, object> itemJson)
	{
		EvroLin.SweetMagic.rakuten.data.BooksSearchSoftwareInfo itemInfo = new EvroLin.SweetMagic.rakuten.data.BooksSearchSoftwareInfo();

		itemInfo.itemType = BooksItemType.software;

		convertItemBase(itemInfo, itemJson);

		// Same optional keys as convertGameInfo except hardware.
		if (itemJson.ContainsKey("label"))
		{
			itemInfo.label = (string)itemJson["label"];
		}
		if (itemJson.ContainsKey("jan"))
		{
			itemInfo.jan = (string)itemJson["jan"];
		}

		if (itemJson.ContainsKey("makerCode"))
		{
			itemInfo.makerCode = (string)itemJson["makerCode"];
		}

		return itemInfo;
	}
	
#endregion

}
}
