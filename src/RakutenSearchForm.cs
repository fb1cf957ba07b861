/*
 * Supplies the Rakuten market part of the query editor. One RakutenSearchControl goes to
 * SearchFormBase under the Rakuten target name. It is filled from an existing rakutenCondition and
 * read back into the query as the rakuten type.
 */
using EvroLin.SweetMagic.control;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】RakutenSearchForm<br/>
	/// 【処　理　概　説】楽天市場検索条件入力画面<br/>
	/// </summary>
	public class RakutenSearchForm : SearchFormBase {
		private RakutenSearchControl searchControl;

		public RakutenSearchForm() : this(null) {
		}
		public RakutenSearchForm(SweetMagicQuery condition) : this(condition, new RakutenSearchControl()) {
		}
		private RakutenSearchForm(SweetMagicQuery condition, RakutenSearchControl searchControl)
			: base(condition, searchControl, SweetMagicConstants.target_name_rakuten) {
			this.searchControl = searchControl;
			if (condition != null) {
				searchControl.setForm(condition.rakutenCondition);
			}
		}
		protected override bool validateCondition() {
			return searchControl.validate();
		}
		/// <summary>
		/// Called by the base OK handler on a new query that already has its id and name.
		/// </summary>
		protected override void setCondition(SweetMagicQuery query) {
			query.queryType = SweetMagicQueryType.rakuten;
			query.rakutenCondition = searchControl.getCondition();
		}
	}
}
