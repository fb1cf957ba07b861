using EvroLin.SweetMagic.template;

namespace EvroLin.SweetMagic.data {
    /// <summary>
    /// CSVテンプレートの項目に対する名称付け情報を扱うクラス。
    /// </summary>
    public class SweetMagicJoinKeyInfo {

        /// <summary>
        /// 左の項目情報を取得、設定するプロパティ。
        /// </summary>
        public SweetMagicMemberInfo leftValue { get; set; }

        /// <summary>
        /// 右の項目情報を取得、設定するプロパティ。
        /// </summary>
        public SweetMagicMemberInfo rightValue { get; set; }

        /// <summary>
        /// 項目の結合タイプを取得、設定するプロパティ。
        /// </summary>
        public SweetMagicJoinType joinType { get; set; }
    }
}
