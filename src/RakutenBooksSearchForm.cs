/*
 * Supplies the Rakuten Books part of the query editor. One RakutenBooksSearchControl goes to
 * SearchFormBase under the Books target name. It is filled from an existing booksCondition and
 * read back into the query as rakuten_books.
 */
using EvroLin.SweetMagic.control;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】RakutenBooksSearchForm<br/>
	/// 【処　理　概　説】楽天ブックス検索条件入力画面<br/>
	/// </summary>
	public class RakutenBooksSearchForm : SearchFormBase {
		private RakutenBooksSearchControl searchControl;

		public RakutenBooksSearchForm() : this(null) {
		}
		public RakutenBooksSearchForm(SweetMagicQuery condition) : this(condition, new RakutenBooksSearchControl()) {
		}
		/// <summary>
		/// The control arrives as a parameter so the base layout and this field share one instance.
		/// </summary>
		private RakutenBooksSearchForm(SweetMagicQuery condition, RakutenBooksSearchControl searchControl)
			: base(condition, searchControl, SweetMagicConstants.target_name_books) {
			this.searchControl = searchControl;
			if (condition != null) {
				searchControl.setForm(condition.booksCondition);
			}
		}
		protected override bool validateCondition() {
			return searchControl.validate();
		}
		protected override void setCondition(SweetMagicQuery query) {
			query.queryType = SweetMagicQueryType.rakuten_books;
			query.booksCondition = searchControl.getCondition();
		}
	}
}
