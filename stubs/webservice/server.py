#!/usr/bin/env python3
"""Local stand-in web service for SweetMagic tests and tries.

It stands for two outside services the program cannot reach here:
  * the Amazon Product Advertising API, REST/XML, Version 2011-08-01
    (GET /onca/xml: ItemSearch, ItemLookup, BrowseNodeLookup, signed with AWS signature v2);
  * the maker's Rakuten relay scripts (GET .../search.php?order=...: Ichiba genre, item and
    ranking searches, Books genre search and the eight Books searches), which answer JSON.

Every reply is computed from the request over catalogue.json beside this file; nothing is canned.
The program reaches it as an HTTP proxy (http_proxy=http://127.0.0.1:PORT), so requests arrive
with absolute URIs (GET http://ecs.amazonaws.jp/onca/xml?...); plain paths work as well.

    python3 stubs/webservice/server.py --port 8089 --secret dummy-secret

Python 3 standard library only.
"""
import argparse
import base64
import hashlib
import hmac
import json
import math
import os
import re
import sys
import traceback
import uuid
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, quote, unquote, urlsplit
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
XML_DECL = '<?xml version="1.0" encoding="UTF-8"?>'   # the browse-node parser skips the first node
AWS_NS = "http://webservices.amazon.com/AWSECommerceService/2011-08-01"


class ApiError(Exception):
    """A request the service rejects: ApiError(Amazon error code or Rakuten error name, message)."""


def T(tag, text):
    """One element holding plain escaped text (never CDATA: XMLUtils reads only Text nodes)."""
    return "<%s>%s</%s>" % (tag, escape(str(text)), tag)


def N(tag, *parts):
    """One element holding already built child elements."""
    return "<%s>%s</%s>" % (tag, "".join(p for p in parts if p), tag)


def words(text):
    """Split on ASCII and full-width spaces, lower-cased for case-insensitive matching."""
    return [w.lower() for w in (text or "").split()]


def int_param(p, name, default=None, lo=None, hi=None, err=None):
    """An integer parameter; not a number or out of [lo, hi] raises err(name) or wrong_parameter."""
    raw = p.get(name)
    if raw is None or raw == "":
        return default
    try:
        value = int(raw)
        if (lo is None or value >= lo) and (hi is None or value <= hi):
            return value
    except ValueError:
        pass
    raise err(name) if err else ApiError("wrong_parameter", "%s is not valid" % name)


def subtree(parents, root):
    """root and every id below it, given {id: parent id}."""
    found, todo = set(), [root]
    while todo:
        node = todo.pop()
        found.add(node)
        todo.extend(k for k, v in parents.items() if v == node)
    return found


# ================================ Amazon Product Advertising API ================================
SEARCH_INDEXES = set((
    "All Apparel Automotive Baby Beauty Books Classical DigitalMusic MP3Downloads DVD Electronics "
    "ForeignBooks GourmetFood Grocery HealthPersonalCare HomeGarden HomeImprovement Hobbies Industrial "
    "Jewelry KindleStore Kitchen Magazines Merchants Miscellaneous Music MusicalInstruments MusicTracks "
    "OfficeProducts OutdoorLiving PCHardware PetSupplies Photo Shoes SilverMerchants Software "
    "SportingGoods Tools Toys UnboxVideo VHS Video VideoGames Watches Wireless WirelessAccessories").split())
CONDITIONS = ("New", "Used", "Collectible", "Refurbished", "All")
ID_FIELDS = {"ASIN": ["asin"], "ISBN": ["asin", "ean"], "EAN": ["ean"], "JAN": ["ean"], "UPC": ["upc"],
             "SKU": ["sku"]}
PER_PAGE = 10
AMAZON_SHOP = "http://www.amazon.co.jp"


def aws_signature(secret, host, path, params):
    """AWS signature v2: HMAC-SHA256 over GET, host, path and the canonical query, base64."""
    pairs = sorted(((k, v) for k, v in params.items() if k != "Signature"), key=lambda kv: kv[0].encode())
    canonical = "&".join("%s=%s" % (quote(k, safe="-_.~"), quote(v, safe="-_.~")) for k, v in pairs)
    to_sign = "GET\n%s\n%s\n%s" % (host.lower(), path, canonical)
    return base64.b64encode(hmac.new(secret.encode(), to_sign.encode(), hashlib.sha256).digest()).decode()


def price(it):
    return it.get("price", it.get("listPrice", 0))


def used_price(it):
    return it.get("usedPrice", price(it) * 6 // 10)


def offers_of(it, condition):
    """(condition, price) of the offers the item has under Condition (absent = New, All = every kind)."""
    wanted = CONDITIONS[:4] if condition == "All" else [condition or "New"]
    return [(c, price(it) if c == "New" else used_price(it)) for c in wanted if it.get(c.lower(), 0) > 0]


def _by(key, reverse=False):
    return key, reverse


AMAZON_SORTS = {  # Sort value -> (key, descending); None = relevance
    "price": _by(price), "pricerank": _by(price), "-price": _by(price, True), "inverse-pricerank": _by(price, True),
    "salesrank": _by(lambda it: it.get("salesRank", 10 ** 6)), "psrank": _by(lambda it: it.get("salesRank", 10 ** 6)),
    "reviewrank": _by(lambda it: it.get("review", 0), True),
    "titlerank": _by(lambda it: it["title"].casefold()), "-titlerank": _by(lambda it: it["title"].casefold(), True),
    "daterank": _by(lambda it: it.get("date", ""), True),
    "releasedate": _by(lambda it: it.get("date", ""), True),       # newest first, as the API does
    "-releasedate": _by(lambda it: it.get("date", "")),
    "mfg-age-min": _by(lambda it: it.get("minAge", 10 ** 6)),
    "-mfg-age-min": _by(lambda it: it.get("minAge", -1), True),
    "relevancerank": None,
}


class Amazon:
    def __init__(self, catalogue):
        self.nodes = {n["id"]: n for n in catalogue["nodes"]}
        self.parents = {k: n["parent"] for k, n in self.nodes.items()}
        self.items = catalogue["items"]

    def node_xml(self, node_id, ancestors=True):
        """A BrowseNode with its chain of Ancestors up to the top node."""
        node = self.nodes[node_id]
        up = N("Ancestors", self.node_xml(node["parent"])) if ancestors and node["parent"] else ""
        return N("BrowseNode", T("BrowseNodeId", node_id), T("Name", node["name"]), up)

    @staticmethod
    def price_xml(tag, amount):
        return N(tag, T("Amount", amount), T("CurrencyCode", "JPY"), T("FormattedPrice", "￥ {:,}".format(amount)))

    def item_xml(self, it, tag, condition):
        asin, suffix = it["asin"], "?tag=%s" % tag if tag else ""
        links = "".join(N("ItemLink", T("Description", d), T("URL", AMAZON_SHOP + u % asin)) for d, u in (
            ("Add To Wishlist", "/gp/registry/wishlist/add-item.html?asin.1=%s"),
            ("All Customer Reviews", "/review/product/%s"), ("All Offers", "/gp/offer-listing/%s")))
        images = "".join(N(t, T("URL", "http://images.amazon.example/images/P/%s._SL%d_.jpg" % (asin, h)),
                           T("Height", h), T("Width", h * 7 // 10))
                         for t, h in (("SmallImage", 75), ("MediumImage", 160), ("LargeImage", 500)))
        group = it.get("group", "Book" if it["index"] in ("Books", "ForeignBooks") else it["index"])
        book, maker = group == "Book", it.get("manufacturer", it.get("publisher"))
        # Single-value attributes appear at most once (the parser fails on repeats); Actor may repeat.
        attrs = "".join(T("Actor", a) for a in it.get("actors", [])) + "".join(T(k, v) for k, v in (
            ("AmazonMaximumAge", it.get("maxAge")), ("AmazonMinimumAge", it.get("minAge")),
            ("Author", it.get("author")), ("EAN", it.get("ean")), ("ISBN", asin if book else None),
            ("Label", maker)) if v is not None)
        if "listPrice" in it:
            attrs += self.price_xml("ListPrice", it["listPrice"])
        attrs += "".join(T(k, v) for k, v in (
            ("Manufacturer", maker), ("ProductGroup", group), ("PublicationDate" if book else "ReleaseDate",
                                                                it.get("date")),
            ("Publisher", maker if book else None), ("Title", it["title"])) if v is not None)
        summary = (self.price_xml("LowestNewPrice", price(it)) if it.get("new", 0) else "") + (
            self.price_xml("LowestUsedPrice", used_price(it)) if it.get("used", 0) else "") + "".join(
            T("Total" + c, it.get(c.lower(), 0)) for c in CONDITIONS[:4])
        offers = offers_of(it, condition)
        offer_xml = "".join(N("Offer", N("OfferAttributes", T("Condition", c)), N(
            "OfferListing", T("OfferListingId", "SWM-%s-%s" % (asin, c.upper())), self.price_xml("Price", p),
            T("Availability", "通常1～2営業日以内に発送"),
            N("AvailabilityAttributes", T("AvailabilityType", "now"), T("MinimumHours", 24), T("MaximumHours", 48)),
            T("IsEligibleForSuperSaverShipping", 1 if c == "New" else 0))) for c, p in offers)
        return N("Item", T("ASIN", asin), T("DetailPageURL", "%s/dp/%s%s" % (AMAZON_SHOP, asin, suffix)),
                 N("ItemLinks", links), images, N("ItemAttributes", attrs), N("OfferSummary", summary),
                 N("Offers", T("TotalOffers", len(offers)), T("TotalOfferPages", 1 if offers else 0),
                   T("MoreOffersUrl", "%s/gp/offer-listing/%s%s" % (AMAZON_SHOP, asin, suffix)), offer_xml),
                 N("BrowseNodes", *[self.node_xml(n) for n in it.get("nodes", []) if n in self.nodes]))

    @staticmethod
    def search_reply(items_inner):
        """ItemSearch and ItemLookup both answer under ItemSearchResponse: parseItemData demands that root."""
        return XML_DECL + '<ItemSearchResponse xmlns="%s">%s</ItemSearchResponse>' % (AWS_NS, N("Items", items_inner))

    def items_reply(self, p, found, total, pages):
        items = "".join(self.item_xml(it, p.get("AssociateTag"), p.get("Condition")) for it in found)
        return self.search_reply(N("Request", T("IsValid", "True")) + T("TotalResults", total) +
                                 T("TotalPages", pages) + items)

    def error_reply(self, code, message, valid=False, totals=False):
        """Errors in Items/Request/Errors: parseItemData sets isError and the paging loop stops."""
        inner = N("Request", T("IsValid", "True" if valid else "False"),
                  N("Errors", N("Error", T("Code", code), T("Message", message))))
        return self.search_reply(inner + (T("TotalResults", 0) + T("TotalPages", 0) if totals else ""))

    def item_search(self, p):
        def bad(name, value=None):
            return ApiError("AWS.InvalidParameterValue", "%s is not a valid value for %s. Please change this "
                            "value and retry your request." % (value or p.get(name), name))
        index = p.get("SearchIndex")
        if not index:
            raise ApiError("AWS.MissingParameters", "Your request is missing required parameters. "
                           "Required parameters include SearchIndex.")
        if index not in SEARCH_INDEXES:
            raise ApiError("AWS.InvalidEnumeratedParameter", "The value you specified for SearchIndex is invalid.")
        keywords, node = p.get("Keywords", "").strip(), p.get("BrowseNode") or p.get("BrowserNode")
        if not keywords and not node:
            raise ApiError("AWS.MinimumParameterRequirement", "Your request should have atleast 1 of the "
                           "following parameters: 'Keywords','BrowseNode'.")
        page = int_param(p, "ItemPage", 1, 1, 10, err=lambda n: ApiError(
            "AWS.ParameterOutOfRange", "The value you specified for ItemPage is invalid. "
            "Valid values must be between 1 and 10."))
        sort, condition = p.get("Sort"), p.get("Condition")
        if sort is not None and sort not in AMAZON_SORTS:
            raise bad("Sort")
        if condition is not None and condition not in CONDITIONS:
            raise bad("Condition")
        low, high = int_param(p, "MinimumPrice", None, 0, err=bad), int_param(p, "MaximumPrice", None, 0, err=bad)
        if node is not None and node not in self.nodes:
            raise bad("BrowseNode", node)
        in_node = subtree(self.parents, node) if node else None
        groups = [words(g) for g in keywords.split("|")] if keywords and keywords != "*" else None  # " | " = OR
        found = []
        for it in self.items:
            hay = " ".join([it["title"], it.get("author", ""), it.get("publisher", ""),
                            it.get("manufacturer", "")] + it.get("actors", [])).lower()
            if ((index != "All" and it["index"] != index)
                    or (in_node is not None and not in_node.intersection(it.get("nodes", [])))
                    or (groups is not None and not any(g and all(w in hay for w in g) for g in groups))
                    or (low is not None and price(it) < low) or (high is not None and price(it) > high)
                    or (condition not in (None, "All") and not offers_of(it, condition))
                    or (p.get("Availability") == "Available" and not offers_of(it, condition))):
                continue
            found.append(it)
        if sort and AMAZON_SORTS[sort]:
            found.sort(key=AMAZON_SORTS[sort][0], reverse=AMAZON_SORTS[sort][1])
        elif groups:
            found.sort(key=lambda it: sum(it["title"].lower().count(w) for g in groups for w in g), reverse=True)
        if not found:
            return self.error_reply("AWS.ECommerceService.NoExactMatches",
                                    "We did not find any matches for your request.", valid=True, totals=True)
        # A page past the end (up to 10) has the totals and no Item; the paging loop then stops.
        return self.items_reply(p, found[(page - 1) * PER_PAGE:page * PER_PAGE], len(found),
                                math.ceil(len(found) / PER_PAGE))

    def item_lookup(self, p):
        ids = [i.strip() for i in p.get("ItemId", "").split(",") if i.strip()]
        if not ids:
            raise ApiError("AWS.MissingParameters", "Your request is missing required parameters. "
                           "Required parameters include ItemId.")
        id_type, index = p.get("IdType", "ASIN"), p.get("SearchIndex", "All")
        if id_type not in ID_FIELDS:
            raise ApiError("AWS.InvalidEnumeratedParameter", "The value you specified for IdType is invalid.")
        if p.get("Condition") not in (None,) + CONDITIONS:
            raise ApiError("AWS.InvalidParameterValue", "%s is not a valid value for Condition." % p["Condition"])
        found = [it for wanted in ids for it in self.items if wanted in [it.get(f) for f in ID_FIELDS[id_type]]
                 and (id_type == "ASIN" or index in ("All", it["index"]))]
        if not found:   # unknown ids are only reported when nothing matched (an error drops the whole page)
            return self.error_reply("AWS.InvalidParameterValue", "%s is not a valid value for ItemId. Please "
                                    "change this value and retry your request." % ",".join(ids), valid=True)
        return self.items_reply(p, found, len(found), 1)

    def browse_node_lookup(self, p):
        node_id = (p.get("BrowseNodeId") or "").strip()
        if node_id in self.nodes:
            node = self.nodes[node_id]
            children = [self.node_xml(k, ancestors=False) for k, v in self.parents.items() if v == node_id]
            # Never an empty <Children/> or <Ancestors/>: the streaming parser would keep its flag set.
            inner = N("Request", T("IsValid", "True")) + N(
                "BrowseNode", T("BrowseNodeId", node_id), T("Name", node["name"]),
                N("Children", *children) if children else "",
                N("Ancestors", self.node_xml(node["parent"])) if node["parent"] else "")
        else:   # parseBrowserNodeInfo ignores Errors: the node just comes back without children
            code, message = ("AWS.InvalidParameterValue", "%s is not a valid value for BrowseNodeId. Please "
                             "change this value and retry your request." % node_id) if node_id else (
                "AWS.MissingParameters", "Your request is missing required parameters. Required parameters "
                "include BrowseNodeId.")
            inner = N("Request", T("IsValid", "True" if node_id else "False"),
                      N("Errors", N("Error", T("Code", code), T("Message", message))))
        return XML_DECL + '<BrowseNodeLookupResponse xmlns="%s">%s</BrowseNodeLookupResponse>' % (
            AWS_NS, N("BrowseNodes", inner))

    def handle(self, host, path, raw_query, secret):
        """(HTTP status, XML text). Signature problems are HTTP errors, which the client raises as WebException."""
        p = {}
        for part in raw_query.split("&"):     # RFC 3986 encoding: '+' is a plus, not a space
            if part:
                k, _, v = part.partition("=")
                p[unquote(k)] = unquote(v)
        op = p.get("Operation", "")
        ops = {"ItemSearch": self.item_search, "ItemLookup": self.item_lookup,
               "BrowseNodeLookup": self.browse_node_lookup}
        root = (op if op in ops else "") + "ErrorResponse"

        def http_error(status, code, message):
            return status, XML_DECL + '<%s xmlns="http://ecs.amazonaws.com/doc/2011-08-01/">%s%s</%s>' % (
                root, N("Error", T("Code", code), T("Message", message)), T("RequestId", uuid.uuid4()), root)
        missing = [k for k in ("AWSAccessKeyId", "Signature") if not p.get(k)]
        if not p.get("Timestamp") and not p.get("Expires"):
            missing.append("Timestamp")
        if missing:
            return http_error(400, "MissingParameter", "The request must contain the parameter %s." % missing[0])
        if not hmac.compare_digest(aws_signature(secret, host, path, p).encode(), p["Signature"].encode()):
            return http_error(403, "SignatureDoesNotMatch", "The request signature we calculated does not match "
                              "the signature you provided. Check your AWS Secret Access Key and signing method. "
                              "Consult the service documentation for details.")
        if op not in ops:
            return http_error(400, "AWS.InvalidOperationParameter",
                              "The Operation parameter is invalid. Please modify the Operation parameter and retry.")
        try:
            return 200, ops[op](p)
        except ApiError as e:
            return 200, self.error_reply(*e.args)


# =============================== Rakuten relay (.../search.php) ===============================
ICHIBA_SORTS = {"affiliateRate": lambda it: it.get("affiliateRate", 0),
                "reviewCount": lambda it: it.get("reviewCount", 0),
                "reviewAverage": lambda it: it.get("reviewAverage", 0), "itemPrice": lambda it: it["itemPrice"],
                "updateTimestamp": lambda it: it.get("updated", "")}


def sales_date_key(it):   # "2012年07月10日", "2012年07月上旬", "2010年03月" -> (2012, 7, 10) ...
    return tuple(int(n) for n in re.findall(r"\d+", it.get("salesDate", "")))


BOOKS_SORTS = {"standard": None, "sales": _by(lambda it: it.get("sales", 0), True),
               "+releaseDate": _by(sales_date_key), "-releaseDate": _by(sales_date_key, True),
               "+itemPrice": _by(lambda it: it["itemPrice"]), "-itemPrice": _by(lambda it: it["itemPrice"], True),
               "reviewCount": _by(lambda it: it.get("reviewCount", 0), True),
               "reviewAverage": _by(lambda it: it.get("reviewAverage", 0), True)}
BOOKS_SIZES = {1: "単行本", 2: "文庫", 3: "新書", 4: "全集・双書", 5: "事・辞典", 6: "図鑑", 7: "絵本",
               8: "カセット,CDなど", 9: "コミック", 10: "ムックその他"}
BOOKS_ORDERS = {  # order -> (item kind, None = every kind; free-text parameters; exact code parameters)
    "BooksTotalSearch": (None, ["keyword"], ["isbnjan"]),
    "BooksBookSearch": ("book", ["title", "author", "publisherName"], ["isbn"]),
    "BooksCDSearch": ("cd", ["title", "artistName", "label"], ["jan"]),
    "BooksDVDSearch": ("dvd", ["title", "artistName", "label"], ["jan"]),
    "BooksForeignBookSearch": ("foreign", ["title", "author", "publisherName"], ["isbn"]),
    "BooksMagazineSearch": ("magazine", ["title", "publisherName"], ["jan"]),
    "BooksGameSearch": ("game", ["title", "hardware", "label"], ["makerCode", "jan"]),
    "BooksSoftwareSearch": ("software", ["title", "os", "label"], ["makerCode", "jan"]),
}
BOOKS_TEXT_FIELDS = {  # the catalogue fields each free-text parameter searches
    "keyword": ["title", "titleKana", "subTitle", "seriesName", "author", "artistName", "publisherName", "label"],
    "title": ["title", "titleKana", "subTitle", "seriesName"], "author": ["author", "authorKana"],
    "artistName": ["artistName", "artistNameKana"], "publisherName": ["publisherName"], "label": ["label"],
    "hardware": ["hardware"], "os": ["os"]}
BOOKS_OUT_FIELDS = {  # optional string keys each BooksConvertService.convert*Info reads
    None: ["author", "artistName", "publisherName", "label", "isbn", "jan", "hardware", "os", "chirayomiUrl"],
    "book": ["subTitle", "subTitleKana", "seriesName", "seriesNameKana", "contents", "author", "authorKana",
             "publisherName", "size", "isbn"],
    "cd": ["artistName", "artistNameKana", "size", "label", "jan", "makerCode"],
    "dvd": ["artistName", "artistNameKana", "size", "label", "jan", "makerCode"],
    "foreign": ["author", "authorKana", "publisherName", "isbn"], "magazine": ["publisherName", "jan"],
    "game": ["label", "jan", "hardware", "makerCode"], "software": ["label", "jan", "makerCode", "os"]}


def page_of(found, p, carrier):
    """The counts the converters read (all Int32). A page past the end has Items [] and is no error."""
    hits = int_param(p, "hits", 0, 0, 30) or 30    # 0 or missing: the API default of 30
    page = int_param(p, "page", 1, 1, 100)
    chunk = found[(page - 1) * hits:page * hits]
    first = (page - 1) * hits + 1 if chunk else 0
    return {"count": len(found), "hits": len(chunk), "page": page, "first": first,
            "last": first + len(chunk) - 1 if chunk else 0,
            "pageCount": min(100, math.ceil(len(found) / hits)), "carrier": carrier}, chunk


def affiliate_url(affiliate, url):
    return "http://hb.afl.rakuten.example/hgc/%s/?pc=%s" % (affiliate, quote(url, safe="")) if affiliate else ""


class Relay:
    def __init__(self, ichiba, books):
        self.genres = {g["id"]: g for g in ichiba["genres"]}
        self.genre_parents = {k: g["parent"] for k, g in self.genres.items()}
        self.ichiba_items, self.books_items = ichiba["items"], books["items"]
        self.books_genres = {g["id"]: g["name"] for g in books["genres"]}

    # ------------------------------------------ Ichiba ------------------------------------------
    def genre_json(self, gid):  # genreId is a JSON number here (convertGenre casts Int32)
        level, g = 0, gid
        while g:
            level, g = level + 1, self.genre_parents[g]
        name = self.genres[gid]["name"] if gid else "ルートジャンル"
        return {"genreId": gid, "genreName": name, "genreLevel": level}

    def genre_param(self, p, required=False):
        if p.get("genreId") is None:
            if required:
                raise ApiError("wrong_parameter", "genreId must be specified")
            return None
        gid = int_param(p, "genreId", None, 0)
        if gid != 0 and gid not in self.genres:
            raise ApiError("wrong_parameter", "specify valid genreId")
        return gid

    @staticmethod
    def ichiba_item(it, affiliate=None, rank=None, carrier=0):
        """Every key both convertItemInfo and convertRankingItemInfo read, with the types they cast to."""
        shop, number = it["shopCode"], it["itemCode"].split(":")[-1]
        url, shop_url = "http://item.rakuten.example/%s/%s/" % (shop, number), "http://www.rakuten.example/%s/" % shop
        image = "http://thumbnail.image.rakuten.example/@0_mall/%s/cabinet/%s.jpg" % (shop, number)
        asuraku = int(it.get("asurakuFlag", 0))
        item = {"itemName": it["itemName"], "catchcopy": it.get("catchcopy", ""), "itemCode": it["itemCode"],
                "itemPrice": int(it["itemPrice"]),
                "itemCaption": it.get("itemCaption", "%s %s" % (it.get("catchcopy", ""), it["itemName"])),
                "itemUrl": url, "affiliateUrl": affiliate_url(affiliate, url), "imageFlag": 1,
                "smallImageUrls": [{"imageUrl": image + "?_ex=64x64"}],
                "mediumImageUrls": [{"imageUrl": image + "?_ex=128x128"}],
                "availability": int(it.get("availability", 1)), "taxFlag": 0,
                "postageFlag": int(it.get("postageFlag", 1)),
                "creditCardFlag": 1, "shopOfTheYearFlag": 0, "shipOverseasFlag": 0, "shipOverseasArea": "",
                "asurakuFlag": asuraku, "asurakuClosingTime": "15:00" if asuraku else "",
                "asurakuArea": "関東/関西" if asuraku else "", "affiliateRate": float(it.get("affiliateRate", 1)),
                "startTime": "", "endTime": "", "reviewCount": int(it.get("reviewCount", 0)),
                "reviewAverage": float(it.get("reviewAverage", 0)), "pointRate": int(it.get("pointRate", 1)),
                "pointRateStartTime": "", "pointRateEndTime": "", "giftFlag": int(it.get("giftFlag", 0)),
                "shopName": it["shopName"], "shopCode": shop, "shopUrl": shop_url,
                "shopAffiliateUrl": affiliate_url(affiliate, shop_url), "genreId": str(it["genreId"]),
                "tagIds": [int(t) for t in it.get("tagIds", [])]}
        if rank is not None:
            item.update(rank=rank, carrier=carrier)
        return item

    def IchibaGenreSearch(self, p):
        gid = self.genre_param(p, required=True)
        reply = {"current": self.genre_json(gid),
                 "children": [{"child": self.genre_json(k)} for k, v in self.genre_parents.items() if v == gid]}
        if p.get("genrePath") == "1":
            reply["parents"], g = [], self.genre_parents.get(gid, 0)
            while g:
                reply["parents"].insert(0, {"parent": self.genre_json(g)})
                g = self.genre_parents[g]
        return reply

    def IchibaItemSearch(self, p):
        gid = self.genre_param(p)
        keyword, item_code, shop_code = p.get("keyword"), p.get("itemCode"), p.get("shopCode")
        if not (keyword or gid or item_code or shop_code):
            raise ApiError("wrong_parameter", "keyword, genreId, itemCode or shopCode is not valid")
        low, high = int_param(p, "minPrice", None, 0), int_param(p, "maxPrice", None, 0)
        if low is not None and high is not None and low > high:
            raise ApiError("wrong_parameter", "maxPrice must be greater than minPrice")
        carrier, in_stock = int_param(p, "carrier", 0, 0, 2), int_param(p, "availability", 0, 0, 1) == 1
        match = any if p.get("orFlag") == "1" else all
        ws, genres = words(keyword), subtree(self.genre_parents, gid) if gid else None
        found = [it for it in self.ichiba_items if
                 (not ws or match(w in (it["itemName"] + " " + it.get("catchcopy", "") + " " +
                                        it.get("itemCaption", "")).lower() for w in ws))
                 and (genres is None or it["genreId"] in genres)
                 and item_code in (None, it["itemCode"]) and shop_code in (None, it["shopCode"])
                 and (low is None or it["itemPrice"] >= low) and (high is None or it["itemPrice"] <= high)
                 and (not in_stock or it.get("availability", 1) == 1)]
        sort = p.get("sort")
        if sort and sort != "standard":
            sort = sort if sort[0] in "+-" else "+" + sort   # a raw '+' arrives as a space, stripped
            if sort[1:] not in ICHIBA_SORTS:
                raise ApiError("wrong_parameter", "sort is not valid")
            found.sort(key=ICHIBA_SORTS[sort[1:]], reverse=sort[0] == "-")
        head, chunk = page_of(found, p, carrier)
        head["Items"] = [{"Item": self.ichiba_item(it, p.get("affiliateId"))} for it in chunk]
        return head

    def IchibaItemRanking(self, p):
        """Ranked by the catalogue's sales figure; 30 a page (hits 1-30 is honoured, 0 = 30), pages 1-34."""
        gid, age, sex = self.genre_param(p), int_param(p, "age", None), int_param(p, "sex", None, 0, 1)
        if age not in (None, 10, 20, 30, 40, 50):
            raise ApiError("wrong_parameter", "age is not valid")
        if p.get("period") not in (None, "realtime"):
            raise ApiError("wrong_parameter", "period is not valid")
        carrier, page = int_param(p, "carrier", 0, 0, 2), int_param(p, "page", 1, 1, 34)
        hits = int_param(p, "hits", 0, 0, 30) or 30
        genres = subtree(self.genre_parents, gid) if gid else None
        found = sorted((it for it in self.ichiba_items if (genres is None or it["genreId"] in genres)
                        and (age is None or age in it.get("ages", [age]))
                        and (sex is None or it.get("sex", sex) == sex)),
                       key=lambda it: it.get("sales", 0), reverse=True)
        who = ("%d代" % age if age else "") + {0: "男性", 1: "女性"}.get(sex, "")
        title = "【楽天市場】ランキング市場 【%s】%s%s" % (self.genres[gid]["name"] if gid else "総合",
                                                " " + who if who else "", " (リアルタイム)" if p.get("period") else "")
        newest = max(it.get("updated", "2012-01-01 00:00:00") for it in self.ichiba_items)
        built = datetime.strptime(newest, "%Y-%m-%d %H:%M:%S").strftime("%a, %d %b %Y %H:%M:%S +0900")
        start = (page - 1) * hits
        return {"title": title, "lastBuildDate": built,
                "Items": [{"Item": self.ichiba_item(it, p.get("affiliateId"), start + i + 1, carrier)}
                          for i, it in enumerate(found[start:start + hits])]}

    # ------------------------------------------ Books -------------------------------------------
    def books_genre_json(self, gid):  # ids are strings; a child id is its parent id plus 3 digits
        return {"booksGenreId": gid, "booksGenreName": "ルートジャンル" if gid == "000" else self.books_genres[gid],
                "genreLevel": 0 if gid == "000" else len(gid) // 3}

    def books_genre_param(self, p):
        gid = p.get("booksGenreId")
        if gid not in (None, "000") and gid not in self.books_genres:
            raise ApiError("wrong_parameter", "booksGenreId is not valid")
        return gid

    def BooksGenreSearch(self, p):
        gid = self.books_genre_param(p)
        if gid is None:
            raise ApiError("wrong_parameter", "booksGenreId must be specified")
        size = 3 if gid == "000" else len(gid) + 3
        reply = {"current": self.books_genre_json(gid), "children": [
            {"child": self.books_genre_json(g)} for g in self.books_genres
            if len(g) == size and (gid == "000" or g.startswith(gid))]}
        if p.get("genrePath") == "1":
            reply["parents"] = [{"parent": self.books_genre_json(gid[:n])} for n in range(3, len(gid), 3)]
        return reply

    def books_item(self, it, kind, affiliate):
        """Base keys of convertItemBase (availability and reviewAverage as strings) plus the kind's extras."""
        code = it.get("isbn") or it.get("jan") or it["title"]
        url = "http://books.rakuten.example/rb/%s/" % quote(code)
        image = "http://thumbnail.image.rakuten.example/@0_mall/book/cabinet/%s.jpg" % quote(code)
        cost, list_price = int(it["itemPrice"]), int(it.get("listPrice", 0))
        off = list_price - cost if list_price > cost else 0
        item = {"title": it["title"], "itemCaption": it.get("itemCaption", ""), "salesDate": it.get("salesDate", ""),
                "itemPrice": cost, "listPrice": list_price, "discountRate": round(100 * off / list_price) if off else 0,
                "discountPrice": off, "itemUrl": url, "affiliateUrl": affiliate_url(affiliate, url),
                "smallImageUrl": image + "?_ex=64x64", "mediumImageUrl": image + "?_ex=120x120",
                "largeImageUrl": image + "?_ex=200x200", "availability": str(it.get("availability", "1")),
                "postageFlag": int(it.get("postageFlag", 0)), "limitedFlag": int(it.get("limitedFlag", 0)),
                "reviewCount": int(it.get("reviewCount", 0)),
                "reviewAverage": "%.2f" % float(it.get("reviewAverage", 0)), "booksGenreId": it["booksGenreId"]}
        item.update((k, str(it[k])) for k in ["titleKana"] + BOOKS_OUT_FIELDS[kind] if k in it)
        return item

    def books_search(self, order, p):
        kind, text_params, code_params = BOOKS_ORDERS[order]
        gid = self.books_genre_param(p)
        if gid is None and not any(p.get(n) for n in text_params + code_params):
            raise ApiError("wrong_parameter", "%s or booksGenreId is not valid" % ", ".join(text_params + code_params))
        availability, carrier = int_param(p, "availability", 0, 0, 6), int_param(p, "carrier", 0, 0, 1)
        size = BOOKS_SIZES.get(int_param(p, "size", 0, 0, 10)) if kind == "book" else None
        any_word = p.get("orFlag") == "1"

        def wanted(it):
            for name in text_params:
                ws = words(p.get(name))
                hay = " ".join(str(it.get(f, "")) for f in BOOKS_TEXT_FIELDS[name]).lower()
                if ws and not (any if any_word and name == "keyword" else all)(w in hay for w in ws):
                    return False
            for name in code_params:
                codes = [it.get("isbn"), it.get("jan")] if name == "isbnjan" else [it.get(name)]
                if p.get(name) and p[name] not in codes:
                    return False
            return ((kind is None or it["kind"] == kind)
                    and (gid in (None, "000") or any(g.startswith(gid) for g in it["booksGenreId"].split("/")))
                    and (not availability or str(it.get("availability", "1")) == str(availability))
                    and (size is None or it.get("size") == size)
                    and (p.get("limitedFlag") != "1" or it.get("limitedFlag"))
                    and (p.get("outOfStockFlag") == "1" or not it.get("soldOut")))
        found = [it for it in self.books_items if wanted(it)]
        sort = p.get("sort")
        sort = "+" + sort if sort in ("releaseDate", "itemPrice") else sort  # a raw '+' arrives as a space
        if sort is not None and sort not in BOOKS_SORTS:
            raise ApiError("wrong_parameter", "sort is not valid")
        if sort and BOOKS_SORTS[sort]:
            found.sort(key=BOOKS_SORTS[sort][0], reverse=BOOKS_SORTS[sort][1])
        head, chunk = page_of(found, p, carrier)
        head["Items"] = [{"Item": self.books_item(it, kind, p.get("affiliateId"))} for it in chunk]
        return head

    def handle(self, raw_query):
        """A JSON-able dict. Errors are {"error", "error_description"} (HTTP 200, so responseJson throws)."""
        p = {}
        for k, v in parse_qsl(raw_query, keep_blank_values=True):   # form decoding: '+' = space
            if v.strip():
                p[k] = v.strip()
            else:
                p.pop(k, None)              # empty values (e.g. keyword=) count as absent
        order = p.get("order")
        try:
            if order in BOOKS_ORDERS:
                return self.books_search(order, p)
            if order in ("IchibaGenreSearch", "IchibaItemSearch", "IchibaItemRanking", "BooksGenreSearch"):
                return getattr(self, order)(p)
            raise ApiError("wrong_parameter", "order is not valid: %s" % order)
        except ApiError as e:
            return {"error": e.args[0], "error_description": e.args[1]}


# ============================================ HTTP ============================================
class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "SweetMagicStub/1.0"

    def log_message(self, fmt, *args):
        if self.server.verbose:
            sys.stderr.write("%s %s\n" % (self.log_date_time_string(), fmt % args))

    def reply(self, status, ctype, text):
        body = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", ctype + "; charset=UTF-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def do_GET(self):
        try:
            url, srv = urlsplit(self.path), self.server    # an absolute URI when used as a proxy
            host = (url.netloc or self.headers.get("Host", "")).lower()
            host = host[:-3] if host.endswith(":80") else host
            if url.path == "/onca/xml":
                status, xml = srv.amazon.handle(host, url.path, url.query, srv.secret)
                return self.reply(status, "text/xml", xml)
            if url.path.endswith("search.php"):
                return self.reply(200, "application/json", json.dumps(srv.relay.handle(url.query), ensure_ascii=False))
            self.reply(404, "text/plain", "not found: %s\n" % url.path)
        except Exception:
            traceback.print_exc()
            self.reply(500, "text/plain", "internal error\n")

    do_HEAD = do_GET

    def do_POST(self):
        self.reply(405, "text/plain", "only GET is served\n")

    do_CONNECT = do_PUT = do_DELETE = do_POST


def main(argv=None):
    ap = argparse.ArgumentParser(description="Local stand-in for the Amazon Product Advertising API and the "
                                             "Rakuten relay scripts (tests and tries).")
    ap.add_argument("--port", type=int, default=8089, help="port on 127.0.0.1 (0 = pick a free one and print it)")
    ap.add_argument("--secret", default="dummy-secret", help="AWS secret key the signatures are checked with")
    ap.add_argument("--catalogue", default=os.path.join(HERE, "catalogue.json"), help="catalogue data file")
    ap.add_argument("--verbose", action="store_true", help="log each request to stderr")
    args = ap.parse_args(argv)
    with open(args.catalogue, encoding="utf-8") as f:
        data = json.load(f)
    httpd = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    httpd.daemon_threads = True
    httpd.amazon, httpd.relay = Amazon(data["amazon"]), Relay(data["ichiba"], data["books"])
    httpd.secret, httpd.verbose = args.secret, args.verbose
    print("listening on 127.0.0.1:%d" % httpd.server_address[1], flush=True)
    try:
        httpd.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        httpd.server_close()


if __name__ == "__main__":
    main()
