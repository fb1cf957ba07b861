/*
 * Supplies the Amazon part of the query editor. One AmazonSearchControl goes to SearchFormBase for
 * layout under the Amazon target name. It is filled from an existing query's amazonCondition,
 * validated on OK, and read back into the query as the amazon type.
 */
using EvroLin.SweetMagic.control;
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】AmazonSearchForm<br/>
	/// 【処　理　概　説】Amazon検索条件入力画面<br/>
	/// </summary>
	public class AmazonSearchForm : SearchFormBase {
		private AmazonSearchControl searchControl;

		public AmazonSearchForm() : this(null) {
		}
		public AmazonSearchForm(SweetMagicQuery condition) : this(condition, new AmazonSearchControl()) {
		}
		/// <summary>
		/// Taking the control as a parameter lets the same instance reach both the base layout and
		/// this field.
		/// </summary>
		private AmazonSearchForm(SweetMagicQuery condition, AmazonSearchControl searchControl)
			: base(condition, searchControl, SweetMagicConstants.target_name_amazon) {
			this.searchControl = searchControl;
			if (condition != null) {
				searchControl.setForm(condition.amazonCondition);
			}
		}
		protected override bool validateCondition() {
			return searchControl.validate();
		}
		protected override void setCondition(SweetMagicQuery query) {
			query.queryType = SweetMagicQueryType.amazon;
			query.amazonCondition = searchControl.getCondition();
		}
	}
}
