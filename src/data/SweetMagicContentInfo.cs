/*
 * Holds a content template's name, file name, argument list and text body. clone copies the
 * strings and builds a new argument list, cloning each argument.
 */
using System.Collections.Generic;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// コンテンツテンプレートの情報を扱うクラス。
	/// </summary>
	public class SweetMagicContentInfo {

		/// <summary>
		/// コンテンツの名称を取得、設定するプロパティ。
		/// </summary>
		public string contentName { get; set; }

		/// <summary>
		/// コンテンツの保存先ファイル名を取得、設定するプロパティ。
		/// </summary>
		public string fileName { get; set; }

		/// <summary>
		/// コンテンツのリンク用パラメータを取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicArgInfo> args { get; set; }

		/// <summary>
		/// コンテンツの内容を取得、設定するプロパティ。
		/// </summary>
		public string contents { get; set; }

		/// <summary>
		/// クローンメソッド
		/// </summary>
		/// <returns>クローン化したコンテンツの情報</returns>
		public SweetMagicContentInfo clone() {

			SweetMagicContentInfo clone = new SweetMagicContentInfo();

			clone.contentName = this.contentName;
			clone.contents = this.contents;
			clone.fileName = this.fileName;

			// 引数リストは作成する
			clone.args = new List<SweetMagicArgInfo>();

			// args must be non-null. A memberInfo is cloned only when the source argument has one,
			// so an argument without member info stays null in the copy.
			foreach (SweetMagicArgInfo src in this.args) {
				SweetMagicArgInfo target = src.clone();
				clone.args.Add(target);

				if (src.memberInfo != null) {
					target.memberInfo = src.memberInfo.clone();
				}
			}

			return clone;
		}

	}
}
