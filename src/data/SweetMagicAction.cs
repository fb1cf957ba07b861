/*
 * Wraps one action that runs either a content template or a CSV definition. Each constructor
 * stores its argument and sets actionType to match, so actionType tells which of contents or
 * csvInfo is filled; the other one stays null.
 */
namespace EvroLin.SweetMagic.data {
    /// <summary>
    /// アクションについて扱うクラス。
    /// </summary>
    public class SweetMagicAction {

        /// <summary>
        /// 対象となる処理タイプ
        /// </summary>
        public SweetMagicActionType actionType { get; set; }

        /// <summary>
        /// サブフォームのCSVテンプレートを呼び出す場合
        /// </summary>
        public SweetMagicCSVDefine csvInfo { get; set; }

        /// <summary>
        /// サブフォームのコンテンツテンプレートを呼び出す場合
        /// </summary>
        public SweetMagicContentInfo contents { get; set; }

        public  SweetMagicAction( SweetMagicContentInfo contents) {
            this.contents = contents;
            actionType = SweetMagicActionType.content;
        }

        public  SweetMagicAction(  SweetMagicCSVDefine csvInfo ) {
            this.csvInfo = csvInfo;
            actionType = SweetMagicActionType.csv;
        }
    }
}
