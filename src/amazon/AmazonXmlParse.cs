/*
 * Turns XML responses from the Amazon product advertising service into data objects.
 * parseBrowserNodeInfo reads a browse-node lookup response as a stream with XmlTextReader and
 * attaches children and an ancestor chain to a node the caller supplies. parseItemData first hands
 * the text to XMLUtils.parseXml, which yields nested dictionaries, then walks them with the
 * private getters to fill an AmazonSearchResult with items or with service errors. In that tree,
 * an entry holding an ArrayList is treated as several same-named elements, a dictionary as one
 * element, and text sits under the key "SweetMagicXMLValueKey". Each getter takes a base error
 * number and throws SweetMagicException with that number, or with base+1, +2 or +3, depending on
 * which check failed, so the number in the message points at the failing element and check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.utils;
using System.Xml;

namespace EvroLin.SweetMagic.amazon
{
	/// <summary>
	/// Holds no per-call state, so one instance can parse any number of responses in turn; all
	/// working state lives in locals.
	/// </summary>
	public class AmazonXmlParse
	{
		/// <summary>
		/// Element names of the browse-node lookup response; parseBrowserNodeInfo compares against
		/// the same names written as literals, so renaming one here does not change parsing.
		/// </summary>
		public const string xml_BrowseNodeLookupRequest = "BrowseNodeLookupRequest";

		public const string xml_BrowseNode = "BrowseNode";

		public const string xml_BrowseNodeId = "BrowseNodeId";

		public const string xml_Name = "Name";

		public const string xml_Children = "Children";

		public const string xml_Item = "Item";

		public const string xml_Ancestors = "Ancestors";

		private const string xml_Errors = "Errors";

		private const string xml_Error = "Error";

		private const string xml_Code = "Code";

		private const string xml_Message = "Message";

		private const string NAMESPACE = "http://webservices.amazon.com/AWSECommerceService/2011-08-01";

		private const string XML_ELEMENT_ITEMSEARCHRESPONSE = "ItemSearchResponse";

		private const string XML_ELEMENT_ITEMS = "Items";

		private const string XML_ELEMENT_REQUEST = "Request";

		private const string XML_ELEMENT_ERRORS = "Errors";

		private const string XML_ELEMENT_ERROR = "Error";

		private const string XML_ELEMENT_CODE = "Code";

		private const string XML_ELEMENT_MESSAGE = "Message";

		private const string XML_ELEMENT_ITEM = "Item";

		private const string XML_ELEMENT_TotalResults = "TotalResults";

		private const string XML_ELEMENT_TotalPages = "TotalPages";

		private const string XML_ELEMENT_ASIN = "ASIN";

		private const string XML_ELEMENT_DETAILPAGEURL = "DetailPageURL";

		private const string XML_ELEMENT_ITEMLINKS = "ItemLinks";

		private const string XML_ELEMENT_ITEMLINK = "ItemLink";

		private const string XML_ELEMENT_SmallImage = "SmallImage";

		private const string XML_ELEMENT_MediumImage = "MediumImage";

		private const string XML_ELEMENT_LargeImage = "LargeImage";

		private const string XML_ELEMENT_Height = "Height";

		private const string XML_ELEMENT_Width = "Width";

		private const string XML_ELEMENT_DESCRIPTION = "Description";

		private const string XML_ELEMENT_URL = "URL";

		private const string XML_ELEMENT_ITEMATTRIBUTES = "ItemAttributes";

		private const string XML_ELEMENT_OfferSummary = "OfferSummary";

		private const string XML_ELEMENT_Offers = "Offers";

		private const string XML_BrowseNodes = "BrowseNodes";

		private const string XML_ELEMENT_Offer = "Offer";

		private const string XML_ELEMENT_ACTOR = "Actor";

		private const string XML_ELEMENT_ADDRESS1 = "Address1";

		private const string XML_ELEMENT_ADDRESS2 = "Address2";

		private const string XML_ELEMENT_ADDRESS3 = "Address3";

		private const string XML_ELEMENT_AUTHOR = "Author";

		private const string XML_ELEMENT_AmazonMaximumAge = "AmazonMaximumAge";

		private const string XML_ELEMENT_AmazonMinimumAge = "AmazonMinimumAge";

		private const string XML_ELEMENT_EAN = "EAN";

		private const string XML_ELEMENT_ISBN = "ISBN";

		private const string XML_ELEMENT_Label = "Label";

		private const string XML_ELEMENT_ListPrice = "ListPrice";

		private const string XML_ELEMENT_Manufacturer = "Manufacturer";

		private const string XML_ELEMENT_ProductGroup = "ProductGroup";

		private const string XML_ELEMENT_PublicationDate = "PublicationDate";

		private const string XML_ELEMENT_ReleaseDate = "ReleaseDate";

		private const string XML_ELEMENT_TITLE = "Title";

		private const string XML_ELEMENT_LowestNewPrice = "LowestNewPrice";

		private const string XML_ELEMENT_LowestUsedPrice = "LowestUsedPrice";

		private const string XML_ELEMENT_TotalNew = "TotalNew";

		private const string XML_ELEMENT_TotalUsed = "TotalUsed";

		private const string XML_ELEMENT_TotalCollectible = "TotalCollectible";

		private const string XML_ELEMENT_TotalRefurbished = "TotalRefurbished";

		private const string XML_ELEMENT_TotalOffers = "TotalOffers";

		private const string XML_ELEMENT_TotalOfferPages = "TotalOfferPages";

		private const string XML_ELEMENT_MoreOffersUrl = "MoreOffersUrl";

		private const string XML_ELEMENT_OfferAttributes = "OfferAttributes";

		private const string XML_ELEMENT_Condition = "Condition";

		private const string XML_ELEMENT_OfferListing = "OfferListing";

		private const string XML_ELEMENT_OfferListingId = "OfferListingId";

		private const string XML_ELEMENT_Price = "Price";

		private const string XML_ELEMENT_Availability = "Availability";

		private const string XML_ELEMENT_AvailabilityAttributes = "AvailabilityAttributes";

		private const string XML_ELEMENT_AvailabilityType = "AvailabilityType";

		private const string XML_ELEMENT_IsPreorder = "IsPreorder";

		private const string XML_ELEMENT_MinimumHours = "MinimumHours";

		private const string XML_ELEMENT_MaximumHours = "MaximumHours";

		private const string XML_ELEMENT_IsEligibleForSuperSaverShipping = "IsEligibleForSuperSaverShipping";

		private const string XML_ELEMENT_Amount = "Amount";

		private const string XML_ELEMENT_CurrencyCode = "CurrencyCode";

		private const string XML_ELEMENT_FormattedPrice = "FormattedPrice";

		private const string XML_ELEMENT_DIRECTOR = "Director";

		private const string HASH_ATTRIBUTE_NAME = "xml_attribute";

		private const string HASH_ELEMENT_VALUE = "value";

		/// <summary>
		/// Fills browserNode in place and returns the same instance. Each BrowseNode inside
		/// Children becomes a new child whose parentNodeInfo points back to browserNode, and
		/// BrowseNodes inside Ancestors fill the ancestor chain. Text is routed by elementName, the
		/// local name of the most recently opened element. It is cleared at every end tag and after
		/// an empty element, so whitespace text that follows a closing tag goes nowhere. XML errors
		/// from the reader propagate to the caller as they are, not as SweetMagicException.
		/// </summary>
		public BrowserNodeInfo parseBrowserNodeInfo(BrowserNodeInfo browserNode, string xmldata)
		{
			XmlTextReader xmlTextReader = null;
			int depth = 0;
			BrowserNodeInfo ancestorOwner = null;
			BrowserNodeInfo targetNode = null;
			string elementName = null;
			bool inChildren = false;
			bool inAncestors = false;
			try
			{
				// The string is encoded as UTF-8 and read from a read-only in-memory stream, so
				// the reader sees the whole response at once.
				MemoryStream input = new MemoryStream(Encoding.UTF8.GetBytes(xmldata), false);
				xmlTextReader = new XmlTextReader(input);
				// With no resolver, the reader does not fetch external DTDs or entities named in
				// the response.
				xmlTextReader.XmlResolver = null;
				// Consumes the first node without inspecting it, before the loop starts looking at
				// nodes.
				xmlTextReader.Read();
				while (xmlTextReader.Read())
				{
					if (xmlTextReader.NodeType == XmlNodeType.Element)
					{
						depth++;
						elementName = xmlTextReader.LocalName;
						// Children is tested before Ancestors, so a BrowseNode opened while both
						// flags are set becomes a child.
						if ("BrowseNode".Equals(xmlTextReader.LocalName))
						{
							if (inChildren)
							{
								targetNode = new BrowserNodeInfo();
								browserNode.childList.Add(targetNode);
								targetNode.parentNodeInfo = browserNode;
							}
							else if (inAncestors)
							{
								// Points at the object that the latest Ancestors start tag
								// created. Example: in Ancestors, BrowseNode, id 5, then a nested
								// Ancestors, BrowseNode, id 1, the first block sets
								// browserNode.ancestor to A1 and writes 5 into it, and the nested
								// block sets A1.ancestor to A2 and writes 1 into it, giving
								// browserNode to A1(5) to A2(1).
								targetNode = ancestorOwner.ancestor;
							}
						}
						else if ("Children".Equals(xmlTextReader.LocalName))
						{
							inChildren = true;
						}
						else if ("Ancestors".Equals(xmlTextReader.LocalName))
						{
							inAncestors = true;
							// The first Ancestors block hangs its ancestor off browserNode itself.
							// A nested Ancestors block hangs its ancestor off the previous ancestor.
							if (ancestorOwner == null)
							{
								ancestorOwner = browserNode;
							}
							else
							{
								ancestorOwner = ancestorOwner.ancestor;
							}
							// Each Ancestors start tag replaces the ancestor of ancestorOwner
							// with a fresh object.
							ancestorOwner.ancestor = new BrowserNodeInfo();
						}
						// An empty element such as an empty Children tag produces no EndElement
						// node, so its depth and name are undone here instead.
						if (xmlTextReader.IsEmptyElement)
						{
							depth--;
							elementName = null;
						}
					}
					else if (xmlTextReader.NodeType == XmlNodeType.Text)
					{
						if ("BrowseNodeId".Equals(elementName))
						{
							// Inside Children, the text goes to the child made at the last
							// BrowseNode start. Inside Ancestors, it is kept only while a
							// BrowseNode is open. Text outside both blocks, such as the id of the
							// looked-up node itself, is not written.
							if (inChildren || (inAncestors && targetNode != null))
							{
								targetNode.browserNodeId = xmlTextReader.Value;
							}
						}
						else if ("Name".Equals(elementName) && (inChildren || (inAncestors && targetNode != null)))
						{
							targetNode.browserNodeName = xmlTextReader.Value;
						}
					}
					else if (xmlTextReader.NodeType == XmlNodeType.EndElement)
					{
						// Clearing the target stops text that arrives between two BrowseNode
						// elements from landing on the node that just closed.
						if ("BrowseNode".Equals(xmlTextReader.LocalName))
						{
							targetNode = null;
						}
						else if (!"BrowseNodeId".Equals(xmlTextReader.LocalName) && !"Name".Equals(xmlTextReader.LocalName))
						{
							if ("Children".Equals(xmlTextReader.LocalName))
							{
								inChildren = false;
							}
							else if ("Ancestors".Equals(xmlTextReader.LocalName))
							{
								// Nested Ancestors blocks share this one flag, so the innermost
								// Ancestors end tag switches off ancestor capture for whatever
								// remains of the outer blocks as well.
								inAncestors = false;
							}
						}
						depth--;
						elementName = null;
					}
				}
				// Reached only when the whole response was read without an exception.
				browserNode.isBrowsing = true;
				return browserNode;
			}
			finally
			{
				if (xmlTextReader != null)
				{
					// Errors from Close are swallowed so they cannot replace the return value or
					// an exception already thrown by the parse.
					try
					{
						xmlTextReader.Close();
					}
					catch
					{
					}
				}
			}
		}

		/// <exception cref="EvroLin.SweetMagic.exception.SweetMagicException"></exception>
		public void parseItemData(string xmldata, AmazonSearchResult searchResult)
		{
			Dictionary<string, object> xmlResponse;
			try
			{
				// Any failure of the generic parse is reported as 00001, and the original
				// exception is not kept.
				xmlResponse = XMLUtils.parseXml(xmldata);
			}
			catch (Exception)
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: 00001");
			}
			if (!xmlResponse.ContainsKey("ItemSearchResponse"))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: 03001");
			}
			xmlResponse = (Dictionary<string, object>)xmlResponse["ItemSearchResponse"];
			// Errors found directly under the root take precedence over everything else, and no
			// items or totals are read.
			if (xmlResponse.ContainsKey("Errors"))
			{
				Dictionary<string, object> xmlErrors = (Dictionary<string, object>)xmlResponse["Errors"];
				parseErrorInfo(searchResult, xmlErrors);
				return;
			}
			if (!xmlResponse.ContainsKey("Items"))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: 03002");
			}
			object element = xmlResponse["Items"];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: 03003");
			}
			Dictionary<string, object> xmlItems = (Dictionary<string, object>)element;
			// Errors can also appear inside Items/Request; a Request that is not a dictionary
			// throws 3501, and an Errors entry under it that is not a dictionary throws 3601.
			Dictionary<string, object> xmlRequest = getElementNotExist(xmlItems, "Request", 3501);
			if (xmlRequest != null)
			{
				Dictionary<string, object> xmlErrors = getElementNotExist(xmlRequest, "Errors", 3601);
				if (xmlErrors != null)
				{
					parseErrorInfo(searchResult, xmlErrors);
					return;
				}
			}
			// An existing list is reused, so calling this again with the same searchResult appends
			// the next page to earlier items.
			if (searchResult.resultList == null)
			{
				searchResult.resultList = new List<AmazonItemInfo>();
			}
			// Both totals are required. Example: TotalResults missing throws 4001, not a
			// dictionary 4002, and missing or non-numeric text 4003.
			searchResult.totalResultCount = getElementIntValue(xmlItems, "TotalResults", 4001);
			searchResult.totalPageCount = getElementIntValue(xmlItems, "TotalPages", 5001);
			// With no Item element the list stays as it was and only the totals change.
			if (xmlItems.ContainsKey("Item"))
			{
				element = xmlItems["Item"];
				// Several Item elements arrive as an ArrayList, and each entry must be a
				// dictionary or 10998 is thrown. A single Item arrives as one dictionary.
				if (element is ArrayList)
				{
					ArrayList arrayList = element as ArrayList;
					for (int i = 0; i < arrayList.Count; i++)
					{
						if (!(arrayList[i] is Dictionary<string, object>))
						{
							throw new SweetMagicException("Amazonレスポンス解析エラー: 10998");
						}
						Dictionary<string, object> xmlItem = arrayList[i] as Dictionary<string, object>;
						AmazonItemInfo item = createItemInfo(xmlItem);
						searchResult.resultList.Add(item);
					}
				}
				else
				{
					if (!(element is Dictionary<string, object>))
					{
						throw new SweetMagicException("Amazonレスポンス解析エラー: 10999");
					}
					Dictionary<string, object> xmlItem = element as Dictionary<string, object>;
					AmazonItemInfo item = createItemInfo(xmlItem);
					searchResult.resultList.Add(item);
				}
			}
		}

		/// <exception cref="SweetMagicException"></exception>
		private AmazonItemInfo createItemInfo(Dictionary<string, object> xmlItem)
		{
			Dictionary<string, object> elem = null;
			AmazonItemInfo amazonItemInfo = new AmazonItemInfo();
			amazonItemInfo.properties = xmlItem;
			amazonItemInfo.asin = getElementValue(xmlItem, "ASIN", 10101);
			amazonItemInfo.detailPageUrl = getElementValue(xmlItem, "DetailPageURL", 10201);
			elem = getElement(xmlItem, "ItemLinks", 10301);
			parseItemLinks(elem, amazonItemInfo);
			elem = getElementNotExist(xmlItem, "SmallImage", 10401);
			if (elem != null)
			{
				amazonItemInfo.smallImage = createImageInfo(elem, 10411);
			}
			elem = getElementNotExist(xmlItem, "MediumImage", 10501);
			if (elem != null)
			{
				amazonItemInfo.mediumImage = createImageInfo(elem, 10511);
			}
			elem = getElementNotExist(xmlItem, "LargeImage", 10601);
			if (elem != null)
			{
				amazonItemInfo.largeImage = createImageInfo(elem, 10611);
			}
			elem = getElement(xmlItem, "ItemAttributes", 10701);
			parseItemAttribute(elem, amazonItemInfo);
			elem = getElementNotExist(xmlItem, "OfferSummary", 10801);
			if (elem != null)
			{
				parseOfferSummary(elem, amazonItemInfo);
			}
			elem = getElementNotExist(xmlItem, "Offers", 10901);
			if (elem != null)
			{
				parseOffers(elem, amazonItemInfo);
			}
			elem = getElementNotExist(xmlItem, "BrowseNodes", 11001);
			if (elem != null)
			{
				parseBrowserNodes(elem, amazonItemInfo);
			}
			return amazonItemInfo;
		}

		/// <exception cref="SweetMagicException"></exception>
		private Dictionary<string, object> getElement(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			if (!xmlItem.ContainsKey(name))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + baseErrorNo);
			}
			object element = xmlItem[name];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			return element as Dictionary<string, object>;
		}

		/// <exception cref="SweetMagicException"></exception>
		private Dictionary<string, object> getElementNotExist(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			if (!xmlItem.ContainsKey(name))
			{
				return null;
			}
			object element = xmlItem[name];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + baseErrorNo);
			}
			return element as Dictionary<string, object>;
		}

		/// <exception cref="SweetMagicException"></exception>
		private object getElementObject(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			if (!xmlItem.ContainsKey(name))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + baseErrorNo);
			}
			object element = xmlItem[name];
			if (!(element is ArrayList) && !(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			return element;
		}

		/// <exception cref="SweetMagicException"></exception>
		private string getElementValue(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			if (!xmlItem.ContainsKey(name))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + baseErrorNo);
			}
			object element = xmlItem[name];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			Dictionary<string, object> xmlElement = (Dictionary<string, object>)element;
			if (!xmlElement.ContainsKey("SweetMagicXMLValueKey"))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 2));
			}
			return (string)xmlElement["SweetMagicXMLValueKey"];
		}

		/// <exception cref="SweetMagicException"></exception>
		private string getElementValueNotExist(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			if (!xmlItem.ContainsKey(name))
			{
				return null;
			}
			object element = xmlItem[name];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			Dictionary<string, object> xmlElement = (Dictionary<string, object>)element;
			if (!xmlElement.ContainsKey("SweetMagicXMLValueKey"))
			{
				return null;
			}
			return (string)xmlElement["SweetMagicXMLValueKey"];
		}

		/// <exception cref="SweetMagicException"></exception>
		private List<string> getArrayValue(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			List<string> list = new List<string>();
			if (!xmlItem.ContainsKey(name))
			{
				return null;
			}
			object element = xmlItem[name];
			if (!(element is ArrayList))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			ArrayList arrayList = (ArrayList)element;
			foreach (object item in arrayList)
			{
				if (!(item is Dictionary<string, object>))
				{
					throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 2));
				}
				Dictionary<string, object> xmlElement = (Dictionary<string, object>)item;
				if (!xmlElement.ContainsKey("SweetMagicXMLValueKey"))
				{
					throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 3));
				}
				list.Add((string)xmlElement["SweetMagicXMLValueKey"]);
			}
			return list;
		}

		/// <exception cref="EvroLin.SweetMagic.exception.SweetMagicException"></exception>
		private int getElementIntValue(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			int result = 0;
			if (!xmlItem.ContainsKey(name))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + baseErrorNo);
			}
			object element = xmlItem[name];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			Dictionary<string, object> xmlElement = (Dictionary<string, object>)element;
			if (!xmlElement.ContainsKey("SweetMagicXMLValueKey"))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 2));
			}
			string valueText = (string)xmlElement["SweetMagicXMLValueKey"];
			try
			{
				result = int.Parse(valueText);
			}
			catch
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 2));
			}
			return result;
		}

		
		/// <exception cref="SweetMagicException"></exception>
		private int getElementIntValueNotExist(Dictionary<string, object> xmlItem, string name, int baseErrorNo)
		{
			int result = 0;
			if (!xmlItem.ContainsKey(name))
			{
				return -1;
			}
			object element = xmlItem[name];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			Dictionary<string, object> xmlElement = (Dictionary<string, object>)element;
			if (!xmlElement.ContainsKey("SweetMagicXMLValueKey"))
			{
				return -1;
			}
			string valueText = (string)xmlElement["SweetMagicXMLValueKey"];
			try
			{
				result = int.Parse(valueText);
			}
			catch
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 2));
			}
			return result;
		}

		/// <exception cref="SweetMagicException"></exception>
		private Dictionary<string, object> getArrayElement(ArrayList arrayList, int index, int baseErrorNo)
		{
			if (index > arrayList.Count - 1)
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + baseErrorNo);
			}
			object element = arrayList[index];
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: " + (baseErrorNo + 1));
			}
			return element as Dictionary<string, object>;
		}

		/// <exception cref="SweetMagicException"></exception>
		private void parseItemLinks(Dictionary<string, object> xmlLinks, AmazonItemInfo itemInfo)
		{
			AmazonItemLink item = null;
			object elementObject = getElementObject(xmlLinks, "ItemLink", 11001);
			if (itemInfo.itemLinks == null)
			{
				itemInfo.itemLinks = new List<AmazonItemLink>();
			}
			if (elementObject is ArrayList)
			{
				ArrayList arrayList = elementObject as ArrayList;
				for (int i = 0; i < arrayList.Count; i++)
				{
					Dictionary<string, object> xmlLink = getArrayElement(arrayList, i, 11011);
					item = new AmazonItemLink();
					item.url = getElementValue(xmlLink, "URL", 11101);
					item.description = getElementValue(xmlLink, "Description", 11201);
					itemInfo.itemLinks.Add(item);
				}
			}
			else
			{
				Dictionary<string, object> xmlLink = elementObject as Dictionary<string, object>;
				item = new AmazonItemLink();
				item.url = getElementValue(xmlLink, "URL", 11101);
				item.description = getElementValue(xmlLink, "Description", 11201);
				itemInfo.itemLinks.Add(item);
			}
		}

		/// <summary>
		/// Stores the raw attribute dictionary and maps known fields. Every field is optional, but
		/// a present field of the wrong shape or with bad digits throws. Ages default to -1 when
		/// absent.
		/// </summary>
		private void parseItemAttribute(Dictionary<string, object> xmlAttr, AmazonItemInfo itemInfo)
		{
			if (itemInfo.attributes == null)
			{
				itemInfo.attributes = new AmazonItemAttribute();
			}
			itemInfo.attributes.properties = xmlAttr;
			if (xmlAttr.ContainsKey("Actor"))
			{
				object elementObject = getElementObject(xmlAttr, "Actor", 12101);
				if (itemInfo.attributes.actor == null)
				{
					itemInfo.attributes.actor = new List<string>();
				}
				if (elementObject is ArrayList)
				{
					// Several actors replace the list created just above with a new one, while a
					// single actor is appended to the existing list.
					itemInfo.attributes.actor = getArrayValue(xmlAttr, "Actor", 12101);
				}
				else if (elementObject is Dictionary<string, object>)
				{
					itemInfo.attributes.actor.Add(getElementValue(xmlAttr, "Actor", 12101));
				}
				else
				{
					throw new SweetMagicException("Amazonレスポンス解析エラー: 12199");
				}
			}
			itemInfo.attributes.address1 = getElementValueNotExist(xmlAttr, "Address1", 12201);
			itemInfo.attributes.address2 = getElementValueNotExist(xmlAttr, "Address2", 12301);
			itemInfo.attributes.address3 = getElementValueNotExist(xmlAttr, "Address3", 12401);
			// A wrong shape here throws 12502, the same number as a non-numeric age below, and the
			// same holds for 12602 for the minimum age.
			string ageText = getElementValueNotExist(xmlAttr, "AmazonMaximumAge", 12501);
			if (ageText == null)
			{
				itemInfo.attributes.amazonMaximumAge = -1;
			}
			else
			{
				try
				{
					itemInfo.attributes.amazonMaximumAge = int.Parse(ageText);
				}
				catch
				{
					throw new SweetMagicException("Amazonレスポンス解析エラー: 12502");
				}
			}
			ageText = getElementValueNotExist(xmlAttr, "AmazonMinimumAge", 12601);
			if (ageText == null)
			{
				itemInfo.attributes.amazonMinimumAge = -1;
			}
			else
			{
				try
				{
					itemInfo.attributes.amazonMinimumAge = int.Parse(ageText);
				}
				catch
				{
					throw new SweetMagicException("Amazonレスポンス解析エラー: 12602");
				}
			}
			itemInfo.attributes.author = getElementValueNotExist(xmlAttr, "Author", 12701);
			itemInfo.attributes.eanCode = getElementValueNotExist(xmlAttr, "EAN", 12801);
			itemInfo.attributes.isbn = getElementValueNotExist(xmlAttr, "ISBN", 12901);
			itemInfo.attributes.label = getElementValueNotExist(xmlAttr, "Label", 13001);
			Dictionary<string, object> elem = getElementNotExist(xmlAttr, "ListPrice", 13101);
			if (elem != null)
			{
				// Price numbers come out 10 above this base, so a missing ListPrice Amount throws
				// 13111.
				itemInfo.attributes.listPrice = createPriceInfo(elem, 13101);
			}
			itemInfo.attributes.manufacturer = getElementValueNotExist(xmlAttr, "Manufacturer", 13201);
			itemInfo.attributes.productGroup = getElementValueNotExist(xmlAttr, "ProductGroup", 13301);
			itemInfo.attributes.publicationDate = getElementValueNotExist(xmlAttr, "PublicationDate", 13401);
			itemInfo.attributes.releaseDate = getElementValueNotExist(xmlAttr, "ReleaseDate", 13501);
			itemInfo.attributes.title = getElementValueNotExist(xmlAttr, "Title", 13601);
		}

		/// <summary>
		/// Both lowest prices are optional, but all four counts are required integers, each with
		/// its own range in the 15200-15500s.
		/// </summary>
		private void parseOfferSummary(Dictionary<string, object> xmlSummary, AmazonItemInfo itemInfo)
		{
			if (itemInfo.offerSummary == null)
			{
				itemInfo.offerSummary = new AmazonOfferSummary();
			}
			Dictionary<string, object> elem = getElementNotExist(xmlSummary, "LowestNewPrice", 15001);
			if (elem != null)
			{
				itemInfo.offerSummary.lowestNewPrice = createPriceInfo(elem, 15001);
			}
			elem = getElementNotExist(xmlSummary, "LowestUsedPrice", 15001);
			if (elem != null)
			{
				itemInfo.offerSummary.lowestUsedPrice = createPriceInfo(elem, 15101);
			}
			itemInfo.offerSummary.totalNew = getElementIntValue(xmlSummary, "TotalNew", 15201);
			itemInfo.offerSummary.totalUsed = getElementIntValue(xmlSummary, "TotalUsed", 15301);
			itemInfo.offerSummary.totalCollectible = getElementIntValue(xmlSummary, "TotalCollectible", 15401);
			itemInfo.offerSummary.totalRefurbished = getElementIntValue(xmlSummary, "TotalRefurbished", 15501);
		}

		/// <summary>
		/// TotalOffers and TotalOfferPages are required, and MoreOffersUrl is optional and lands in
		/// mostOffersUrl. Without an Offer element it returns before creating the offers list, so
		/// that list can stay null.
		/// </summary>
		private void parseOffers(Dictionary<string, object> xmlOffers, AmazonItemInfo itemInfo)
		{
			if (itemInfo.offers == null)
			{
				itemInfo.offers = new AmazonOffersInfo();
			}
			itemInfo.offers.totalOffers = getElementIntValue(xmlOffers, "TotalOffers", 16011);
			itemInfo.offers.totalOfferPages = getElementIntValue(xmlOffers, "TotalOfferPages", 16021);
			itemInfo.offers.mostOffersUrl = getElementValueNotExist(xmlOffers, "MoreOffersUrl", 16031);
			if (!xmlOffers.ContainsKey("Offer"))
			{
				return;
			}
			if (itemInfo.offers.offers == null)
			{
				itemInfo.offers.offers = new List<AmazonOfferInfo>();
			}
			// Presence was checked just above, so a failure here can only be the wrong shape,
			// 16003.
			object elementObject = getElementObject(xmlOffers, "Offer", 16002);
			if (elementObject is ArrayList)
			{
				ArrayList arrayList = (ArrayList)elementObject;
				for (int i = 0; i < arrayList.Count; i++)
				{
					Dictionary<string, object> xmlOffer = getArrayElement(arrayList, i, 16101);
					AmazonOfferInfo item = parseOffer(xmlOffer);
					itemInfo.offers.offers.Add(item);
				}
			}
			else if (elementObject is Dictionary<string, object>)
			{
				Dictionary<string, object> xmlOffer = (Dictionary<string, object>)elementObject;
				AmazonOfferInfo offer = parseOffer(xmlOffer);
				itemInfo.offers.offers.Add(offer);
			}
		}

		/// <summary>
		/// Reads Condition from OfferAttributes and the listing details from OfferListing. Their
		/// error numbers fall in the 16500s and in the 16600s and above.
		/// </summary>
		private AmazonOfferInfo parseOffer(Dictionary<string, object> xmlOffer)
		{
			Dictionary<string, object> xmlAttr = null;
			AmazonOfferInfo amazonOfferInfo = new AmazonOfferInfo();
			xmlAttr = getElementNotExist(xmlOffer, "OfferAttributes", 16501);
			amazonOfferInfo.offerAttribute = createOfferAttribute(xmlAttr, 16501);
			xmlAttr = getElementNotExist(xmlOffer, "OfferListing", 16601);
			amazonOfferInfo.offerListing = createOfferListening(xmlAttr, 16601);
			return amazonOfferInfo;
		}

		/// <summary>
		/// BrowseNode is required: missing throws 17001, wrong shape 17002. Entries are appended to
		/// any existing browserNodes list.
		/// </summary>
		private void parseBrowserNodes(Dictionary<string, object> xmlBrowserNodes, AmazonItemInfo itemInfo)
		{
			if (itemInfo.browserNodes == null)
			{
				itemInfo.browserNodes = new List<BrowserNodeInfo>();
			}
			object elementObject = getElementObject(xmlBrowserNodes, "BrowseNode", 17001);
			if (elementObject is ArrayList)
			{
				ArrayList arrayList = elementObject as ArrayList;
				for (int i = 0; i < arrayList.Count; i++)
				{
					Dictionary<string, object> xmlBrowserNode = getArrayElement(arrayList, i, 17101);
					BrowserNodeInfo browserNodeInfo = createBrowserNode(xmlBrowserNode, 17201);
					itemInfo.browserNodes.Add(browserNodeInfo);
				}
				return;
			}
			Dictionary<string, object> xmlNode = elementObject as Dictionary<string, object>;
			BrowserNodeInfo item = createBrowserNode(xmlNode, 17201);
			itemInfo.browserNodes.Add(item);
		}

		/// <summary>
		/// Recurses through Ancestors/BrowseNode, so the chain is as deep as the nesting and each
		/// level reuses the same numbers. With base 17201, a missing id throws 17201, a Name of the
		/// wrong shape 17212, Ancestors of the wrong shape 17221, and its BrowseNode of the wrong
		/// shape 17231.
		/// </summary>
		private BrowserNodeInfo createBrowserNode(Dictionary<string, object> xmlNode, int baseErrorNo)
		{
			Dictionary<string, object> elem = null;
			BrowserNodeInfo browserNodeInfo = new BrowserNodeInfo();
			browserNodeInfo.browserNodeId = getElementValue(xmlNode, "BrowseNodeId", baseErrorNo);
			browserNodeInfo.browserNodeName = getElementValueNotExist(xmlNode, "Name", baseErrorNo + 10);
			elem = getElementNotExist(xmlNode, "Ancestors", baseErrorNo + 20);
			if (elem != null)
			{
				elem = getElementNotExist(elem, "BrowseNode", baseErrorNo + 30);
				browserNodeInfo.ancestor = createBrowserNode(elem, baseErrorNo);
			}
			return browserNodeInfo;
		}

		/// <exception cref="SweetMagicException"></exception>
		private AmazonOfferAttribute createOfferAttribute(Dictionary<string, object> xmlAttr, int baseErrorNo)
		{
			AmazonOfferAttribute amazonOfferAttribute = new AmazonOfferAttribute();
			amazonOfferAttribute.condition = getElementValue(xmlAttr, "Condition", baseErrorNo + 10);
			return amazonOfferAttribute;
		}

		/// <exception cref="SweetMagicException"></exception>
		private AmazonOfferListing createOfferListening(Dictionary<string, object> xmlListening, int baseErrorNo)
		{
			Dictionary<string, object> elem = null;
			AmazonOfferListing amazonOfferListing = new AmazonOfferListing();
			amazonOfferListing.offerListingId = getElementValue(xmlListening, "OfferListingId", baseErrorNo);
			amazonOfferListing.isEligibleForSuperSaverShipping = getElementIntValue(xmlListening, "IsEligibleForSuperSaverShipping", baseErrorNo + 10);
			elem = getElementNotExist(xmlListening, "Price", baseErrorNo + 20);
			if (elem != null)
			{
				amazonOfferListing.priceInfo = createPriceInfo(elem, baseErrorNo + 100);
			}
			amazonOfferListing.availability = getElementValueNotExist(xmlListening, "Availability", baseErrorNo + 200);
			elem = getElementNotExist(xmlListening, "AvailabilityAttributes", baseErrorNo + 210);
			if (elem != null)
			{
				amazonOfferListing.availabilityAttributes = createAvailabilityAttributes(elem, baseErrorNo + 300);
			}
			return amazonOfferListing;
		}

		/// <exception cref="SweetMagicException"></exception>
		private AmazonAvailabilityAttributes createAvailabilityAttributes(Dictionary<string, object> xmlListening, int baseErrorNo)
		{
			// AvailabilityType and both hour bounds are required. IsPreorder is optional and
			// becomes -1 when missing or without text.
			AmazonAvailabilityAttributes amazonAvailabilityAttributes = new AmazonAvailabilityAttributes();
			amazonAvailabilityAttributes.availabilityType = getElementValue(xmlListening, "AvailabilityType", baseErrorNo);
			amazonAvailabilityAttributes.isPreorder = getElementIntValueNotExist(xmlListening, "IsPreorder", baseErrorNo + 10);
			amazonAvailabilityAttributes.minimumHours = getElementIntValue(xmlListening, "MinimumHours", baseErrorNo + 20);
			amazonAvailabilityAttributes.maximumHours = getElementIntValue(xmlListening, "MaximumHours", baseErrorNo + 30);
			return amazonAvailabilityAttributes;
		}

		/// <summary>
		/// Amount must be integer text and is stored as int, with the formatted text kept beside
		/// it. Offsets are +10 for Amount, +20 for CurrencyCode and +30 for FormattedPrice, and
		/// each getter adds its own 0-2.
		/// </summary>
		private AmazonPriceInfo createPriceInfo(Dictionary<string, object> xmlPrice, int baseErrorNo)
		{
			AmazonPriceInfo amazonPriceInfo = new AmazonPriceInfo();
			amazonPriceInfo.amount = getElementIntValue(xmlPrice, "Amount", baseErrorNo + 10);
			amazonPriceInfo.currencyCode = getElementValue(xmlPrice, "CurrencyCode", baseErrorNo + 20);
			amazonPriceInfo.formattedPrice = getElementValue(xmlPrice, "FormattedPrice", baseErrorNo + 30);
			return amazonPriceInfo;
		}

		/// <summary>
		/// URL, Width and Height are all required, and width and height must parse as int. Example:
		/// SmallImage with base 10411 gives 10421 for URL, 10431 for Width and 10441 for Height.
		/// </summary>
		private AmazonImageInfo createImageInfo(Dictionary<string, object> xmlImage, int baseErrorNo)
		{
			AmazonImageInfo amazonImageInfo = new AmazonImageInfo();
			amazonImageInfo.url = getElementValue(xmlImage, "URL", baseErrorNo + 10);
			amazonImageInfo.width = getElementIntValue(xmlImage, "Width", baseErrorNo + 20);
			amazonImageInfo.height = getElementIntValue(xmlImage, "Height", baseErrorNo + 30);
			return amazonImageInfo;
		}


		/// <exception cref="SweetMagicException"></exception>
		private void parseErrorInfo(AmazonSearchResult searchResult, Dictionary<string, object> xmlErrors)
		{
			object element = xmlErrors["Error"];
			searchResult.isError = true;
			if (searchResult.errorList == null)
			{
				searchResult.errorList = new List<AmazonErrorInfo>();
			}
			if (element is ArrayList)
			{
				ArrayList arrayList = element as ArrayList;
				for (int i = 0; i < arrayList.Count; i++)
				{
					Dictionary<string, object> xmlError = arrayList[i] as Dictionary<string, object>;
					AmazonErrorInfo item = createErrorInfo(xmlError);
					searchResult.errorList.Add(item);
				}
				return;
			}
			if (!(element is Dictionary<string, object>))
			{
				throw new SweetMagicException("Amazonレスポンス解析エラー: 01001");
			}
			Dictionary<string, object> xmlSingleError = element as Dictionary<string, object>;
			AmazonErrorInfo errorInfo = createErrorInfo(xmlSingleError);
			searchResult.errorList.Add(errorInfo);
		}

		/// <exception cref="SweetMagicException"></exception>
		private AmazonErrorInfo createErrorInfo(Dictionary<string, object> xmlError)
		{
			AmazonErrorInfo amazonErrorInfo = new AmazonErrorInfo();
			amazonErrorInfo.errorCode = getElementValue(xmlError, "Code", 2001);
			amazonErrorInfo.message = getElementValue(xmlError, "Message", 2004);
			return amazonErrorInfo;
		}
	}
}
