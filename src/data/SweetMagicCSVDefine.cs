/*
 * Describes one CSV template: its name, its file, its arguments, the members written as columns,
 * the quoting and caption flags, and the join keys between members. clone builds a separate copy,
 * in which the member and join-key entries are rebuilt against the copied arguments through
 * SweetMagicTemplateLogic.
 */
using System.Collections.Generic;

using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.template;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// CSVテンプレートの情報を扱うクラス。
	/// </summary>
	public class SweetMagicCSVDefine {
		/// <summary>
		/// コンテンツの名称を取得、設定するプロパティ。
		/// </summary>
		public string csvName { get; set; }

		/// <summary>
		/// コンテンツの保存先ファイル名を取得、設定するプロパティ。
		/// </summary>
		public string fileName { get; set; }

		/// <summary>
		/// コンテンツのリンク用パラメータを取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicArgInfo> args { get; set; }

		/// <summary>
		/// CSV出力対象項目リストを取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicMemberInfo> memberList { get; set; }

		/// <summary>
		/// ダブルクォート囲みをするかを取得、設定するプロパティ。
		/// </summary>
		public bool isDoubleQuot { get; set; }

		/// <summary>
		/// フィールドキャプションを付けるかを取得、設定するプロパティ。
		/// </summary>
		public bool isShowCaption { get; set; }

        /// <summary>
		/// CSV出力対象項目の名称付け情報を取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicJoinKeyInfo> joinKeyList { get; set; }


        public List<SweetMagicArgInfo> maxArgList { get; set; }

        public SweetMagicCSVDefine clone() {
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();

            SweetMagicCSVDefine define = new SweetMagicCSVDefine();

            define.csvName = this.csvName;
            define.fileName = this.fileName;

            define.isDoubleQuot = this.isDoubleQuot;
            define.isShowCaption = this.isShowCaption;

            define.args = new List<SweetMagicArgInfo>();

            // Each source argument needs a memberInfo here, because its clone is taken directly;
            // SweetMagicArgInfo.clone itself leaves memberInfo unset, so it is filled in at this
            // step.
            foreach (SweetMagicArgInfo src in this.args) {
                SweetMagicArgInfo target = src.clone();
                define.args.Add(target);

                // プログスレスに使用している
                target.memberInfo = src.memberInfo.clone();
            }

            // 検索結果の情報はクリアされた状態で追加する
            define.memberList = new List<SweetMagicMemberInfo>();

            // Both the old and the new argument lists are passed, so the logic can relate members
            // that refer to the source arguments to the copied ones. memberList and joinKeyList
            // must be non-null, and maxArgList is left unset on the copy.
            foreach (SweetMagicMemberInfo src in this.memberList) {
                SweetMagicMemberInfo target = logic.cloneCSVMemberInfo(src, this.args, define.args);
                define.memberList.Add(target);
            }

            define.joinKeyList = new List<SweetMagicJoinKeyInfo>();
            foreach (SweetMagicJoinKeyInfo src in this.joinKeyList) {
                SweetMagicJoinKeyInfo target = logic.cloneJoinKeyInfo(src, this.args, define.args);
                define.joinKeyList.Add(target);
            }

            return define;
        }
	}
}
