/*
 * Describes one search query used by templates, for Amazon, Rakuten market or Rakuten Books;
 * normally only the condition object matching queryType is set. saveQuery writes it as a Query XML
 * element and loadQuery reads one back. Each handles the element's attributes itself and hands the
 * rest to the matching library class, built with settings from the shared OptionInfo. clone makes
 * a copy of the active condition through its clone, copy takes over another query's values, and
 * checkElement tells a reader loop whether an element at depth 2 is a Query.
 */
using System;

using System.Xml;

using EvroLin.SweetMagic.exception;

using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.rakuten.utils;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.data {
    /// <summary>
    /// テンプレートの検索情報を扱うクラス。
    /// </summary>
    public class SweetMagicQuery {

        /// <summary>
        /// クエリの種類を取得、設定するプロパティ。
        /// amazonか楽天か
        /// </summary>
        public SweetMagicQueryType queryType { get; set; }

        /// <summary>
        /// クエリの名称を取得、設定するプロパティ。
        /// </summary>
        public string queryName { get; set; }

        /// <summary>
        /// クエリのIDを取得、設定するプロパティ。
        /// </summary>
        public string queryId { get; set; }

        /// <summary>
        /// Amazonクエリ情報を取得、設定するプロパティ。
        /// </summary>
        public AmazonSearchQuery amazonCondition { get; set; }

        /// <summary>
        /// 楽天市場クエリ情報を取得、設定するプロパティ。
        /// </summary>
        public RakutenSearchQuery rakutenCondition { get; set; }

        /// <summary>
        /// 楽天ブックスクエリ情報を取得、設定するプロパティ。
        /// </summary>
        public BooksSearchQueryBase booksCondition { get; set; }

        /// <summary>
        /// クローンメソッド
        /// </summary>
        /// <returns>クローン化したコンテンツの情報</returns>
        public SweetMagicQuery clone() {

            // queryId is not carried over. Only the condition for the current type is cloned, and
            // the other two stay null on the copy. A type outside the three cases copies no
            // condition at all.
            SweetMagicQuery target = new SweetMagicQuery();

            target.queryName = this.queryName;
            target.queryType = this.queryType;
            switch (this.queryType) {
                case SweetMagicQueryType.amazon:
                    target.amazonCondition = this.amazonCondition.clone();
                    break;
                case SweetMagicQueryType.rakuten:
                    target.rakutenCondition = this.rakutenCondition.clone();
                    break;
                case SweetMagicQueryType.rakuten_books:
                    target.booksCondition = this.booksCondition.clone();
                    break;
            }

            return target;
        }

        public void copy(SweetMagicQuery srcQuery) {

            this.queryName = srcQuery.queryName;
            this.queryType = srcQuery.queryType;

            // Assigns the source's condition objects themselves rather than clones, and clears the
            // two that do not match, so this query ends up with one condition. queryId keeps its
            // old value.
            switch ( srcQuery.queryType ) {
                case SweetMagicQueryType.amazon:
                    this.amazonCondition = srcQuery.amazonCondition;
                    this.rakutenCondition = null;
                    this.booksCondition = null;
                    break;
                case SweetMagicQueryType.rakuten:
                    this.amazonCondition = null;
                    this.rakutenCondition = srcQuery.rakutenCondition;
                    this.booksCondition = null;
                    break;
                case SweetMagicQueryType.rakuten_books:
                    this.amazonCondition = null;
                    this.rakutenCondition = null;
                    this.booksCondition = srcQuery.booksCondition;
                    break;
            }
        }

        public void saveQuery( XmlTextWriter writer ) {

            SweetMagicControl control = SweetMagicControl.getInstance();
            OptionInfo optionInfo = control.optionInfo;

            writer.WriteStartElement("Query");
            // id is optional in the file, while name is always written; loadQuery rejects a
            // missing or empty name.
            if (this.queryId != null) {
                writer.WriteAttributeString("id", queryId);
            }
            writer.WriteAttributeString("name", queryName);

            switch ( queryType ) {
            case SweetMagicQueryType.amazon:
                    AmazonLib amazonLib = new AmazonLib(optionInfo.amazon.accessKeyId, optionInfo.amazon.secretKey, optionInfo.amazon.associateTag);

                    // Every attribute is written before the library call, which may add child
                    // content; XmlWriter does not accept attributes after child nodes.
                    writer.WriteAttributeString("type", "amazon");
                    writer.WriteAttributeString("locale", this.amazonCondition.locale);
                    writer.WriteAttributeString("searchIndex", this.amazonCondition.searchIndex);

                    amazonLib.saveQuery( writer, this.amazonCondition );

                    break;
            case SweetMagicQueryType.rakuten:
                    RakutenApiAuthInfo rkAuth = optionInfo.rakuten.createAuthInfo();
                    RakutenShopApi rkApi = new RakutenShopApi(rkAuth);

                    writer.WriteAttributeString("type", "rakuten");
                    // Only the two known search types get a searchType attribute. Any other value
                    // writes none, and loadQuery then rejects the file with code 0241.
                    switch( this.rakutenCondition.searchType ) {
                        case RakutenSearchType.itemSearch:
                            writer.WriteAttributeString("searchType", "itemsearch");
                            break;
                        case RakutenSearchType.rankingSearch:
                            writer.WriteAttributeString("searchType", "rankingsearch");
                            break;
                    }

                    rkApi.saveQuery( writer, this.rakutenCondition );

                    break;
            case SweetMagicQueryType.rakuten_books:
                    RakutenApiAuthInfo rkAuthBooks = optionInfo.rakuten.createAuthInfo();
                    // The Books API object is chosen by condType, and the searchType string comes
                    // from the same condType, which loadQuery turns back into an item type.
                    RakutenBooksApi rkApiBooks = RakutenBooksApi.getApi(booksCondition.condType, rkAuthBooks);

                    writer.WriteAttributeString("type", "rakutenbooks");
                    writer.WriteAttributeString("searchType", RakutenUtils.getRakutenBooksSearchTypeString(this.booksCondition.condType));

                    rkApiBooks.saveQuery( writer, this.booksCondition );

                    break;
            }

            // Closes the Query element for every type, so an unknown type leaves an element with
            // only id and name.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects the reader on a Query element and fills this object from its attributes,
        /// throwing SweetMagicException with its own code for each missing or bad value. nLevel is
        /// passed by ref to the library loaders, so the caller's depth count stays in step while
        /// they read child elements.
        /// </summary>
        public void loadQuery(XmlTextReader reader, ref int nLevel) {
			string attVal;

			SweetMagicControl control = SweetMagicControl.getInstance();
			OptionInfo optionInfo = control.optionInfo;

			// テンプレートのQuery定義を解析する
			// queryId属性
			attVal = reader.GetAttribute("id");
			// A blank or whitespace-only id is ignored and queryId keeps its earlier value; an id
			// that is present is trimmed.
			if (attVal != null && attVal.Trim().Length > 0) {
				queryId = attVal.Trim();
			}

			// name属性
			queryName = reader.GetAttribute("name");
			if (queryName == null || queryName.Length == 0) {
				throw new SweetMagicException("テンプレートファイルエラー(code:0210)");
			}

			// After the presence check, the name must also pass ParamUtils.isParamNameCheck, or
			// loading fails with code 0211.
			if (! ParamUtils.isParamNameCheck(queryName)) {
				throw new SweetMagicException("コンテンツテンプレートファイルエラー(code:0211)");
			}

			// type属性
			attVal = reader.GetAttribute("type");
			if (attVal == null || attVal.Length == 0) {
				throw new SweetMagicException("テンプレートファイルエラー(code:0212)");
			}

			// Type names are matched case-sensitively. An unknown one falls to the final else,
			// which throws the same code 0212 used for a missing type.
			if ("amazon".Equals(attVal)) {
				queryType = SweetMagicQueryType.amazon;
				amazonCondition = new AmazonSearchQuery();

				// locale属性
				attVal = reader.GetAttribute("locale");
				if (attVal == null || attVal.Length == 0) {
					throw new SweetMagicException("テンプレートファイルエラー(code:0221)");
				}
				if (!AmazonLib.checkLocale(attVal)) {
					throw new SweetMagicException("テンプレートファイルエラー(code:0222)");
				}
				amazonCondition.locale = attVal;

				// searchIndex属性
				attVal = reader.GetAttribute("searchIndex");
				if (attVal == null || attVal.Length == 0) {
					throw new SweetMagicException("テンプレートファイルエラー(code:0231)");
				}
				if (!AmazonLib.validateSearchIndex(attVal)) {
					throw new SweetMagicException("テンプレートファイルエラー(code:0232)");
				}
				amazonCondition.searchIndex = attVal;

				// Loading builds AmazonLib without credentials, unlike saveQuery.
				AmazonLib amazonLib = new AmazonLib();
				amazonLib.loadQuery(reader, amazonCondition, ref nLevel);

			} else if ("rakuten".Equals(attVal)) {
				queryType = SweetMagicQueryType.rakuten;

				// searchType属性
				attVal = reader.GetAttribute("searchType");
				if (attVal == null || attVal.Length == 0) {
					throw new SweetMagicException("テンプレートファイルエラー(code:0241)");
				}
				// The condition is created only after searchType is found, so a missing attribute
				// leaves rakutenCondition as it was. An unrecognized value throws 0242 after the
				// condition has already been replaced.
				rakutenCondition = new RakutenSearchQuery();
				if ("itemsearch".Equals(attVal)) {
					rakutenCondition.searchType = RakutenSearchType.itemSearch;
				} else if ("rankingsearch".Equals(attVal)) {
					rakutenCondition.searchType = RakutenSearchType.rankingSearch;
				} else {
					throw new SweetMagicException("テンプレートファイルエラー(code:0242)");
				}

                RakutenApiAuthInfo rkAuth = optionInfo.rakuten.createAuthInfo();
                RakutenShopApi rkApi = new RakutenShopApi(rkAuth);
                rkApi.loadQuery(reader, rakutenCondition, ref nLevel);

            }else if ("rakutenbooks".Equals(attVal)) {
				queryType = SweetMagicQueryType.rakuten_books;

				// searchType属性
				attVal = reader.GetAttribute("searchType");
				if (attVal == null || attVal.Length == 0) {
					throw new SweetMagicException("テンプレートファイルエラー(code:0251)");
				}

				BooksItemType itemType;
				// Any exception from the lookup becomes code 0252, so an unknown searchType string
				// is reported like the other file errors.
				try {
					itemType = RakutenUtils.getRakutenBooksItemType(attVal);
				} catch {
					throw new SweetMagicException("テンプレートファイルエラー(code:0252)");
				}
				booksCondition = RakutenBooksApi.createQuery(itemType);

                RakutenApiAuthInfo rkAuth = optionInfo.rakuten.createAuthInfo();
                RakutenBooksApi rkApi = RakutenBooksApi.getApi(booksCondition.condType, rkAuth);

                rkApi.loadQuery(reader, booksCondition, ref nLevel);

			} else {
			throw new SweetMagicException("テンプレートファイルエラー(code:0212)");
		}
		}

        public bool checkElement( XmlTextReader reader, int nLevel) {
            bool result = false;

            // 引数の下位にない他の要素を解析する
            switch (nLevel) {
                case 2:
                    if (reader.LocalName.Equals("Query")) {
                        result = true;
                    }
                    break;
            }

            return result;
        }
    }

}
