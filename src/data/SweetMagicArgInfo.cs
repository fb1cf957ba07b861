/*
 * Holds one template argument: its name, its data type, the Rakuten search kinds, the linked
 * member info and the linked query.
 */
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.template;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// テンプレートの引数データを扱うクラス。
	/// </summary>
	public class SweetMagicArgInfo {

		/// <summary>
		/// テンプレートの引数名を取得、設定するプロパティ。
		/// </summary>
		public string name { get; set; }

		/// <summary>
		/// テンプレートの引数データ型を取得、設定するプロパティ。
		/// </summary>
		public SweetMagicQueryType dataType { get; set; }

        /// <summary>
        /// テンプレートの楽天ショップの検索タイプを取得、設定するプロパティ。
        /// </summary>
        public RakutenSearchType rakutenShopSearchType { get; set; }

        /// <summary>
        /// テンプレートの楽天ブックスの検索タイプを取得、設定するプロパティ。
        /// </summary>
        public BooksItemType booksItemType { get; set; }

        /// <summary>
        /// テンプレートの引数に対応する項目情報を取得、設定するプロパティ。
        /// </summary>
        public SweetMagicMemberInfo memberInfo { get; set; }

		/// <summary>
		/// テンプレートの引数のリンク情報を取得、設定するプロパティ。
		/// </summary>
		public SweetMagicQuery linkQuery { get; set; }

		/// <summary>
		/// クローンメソッド
		/// </summary>
		/// <returns>クローン化したテンプレートの引数データ</returns>
		public SweetMagicArgInfo clone() {

			// The copy gets the name, the types and the same linkQuery object, because the query
			// is assigned, not cloned. memberInfo stays null here; SweetMagicContentInfo.clone and
			// SweetMagicCSVDefine.clone set it afterward with their own copy.
			SweetMagicArgInfo clone = new SweetMagicArgInfo();

			clone.booksItemType = this.booksItemType;
			clone.dataType = this.dataType;
			clone.name = this.name;
			clone.rakutenShopSearchType = this.rakutenShopSearchType;
			clone.linkQuery = this.linkQuery;

			return clone;
		}
	}

}
