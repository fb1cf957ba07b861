using System;
using System.Collections.Generic;

namespace EvroLin.SweetMagic.template {
	/// <summary>
	/// One node of a member tree: a property of a data type (or, at the root, an argument or
	/// variable) with its children. Nodes are compared by reference.
	/// </summary>
	public class SweetMagicMemberInfo {

		/// <summary>
		/// プロパティ名（ルートでは引数名・変数名）
		/// </summary>
		public string name { get; set; }

		/// <summary>
		/// 表示名（CSVの見出し）
		/// </summary>
		public string caption { get; set; }

		/// <summary>
		/// 宣言されたデータ型
		/// </summary>
		public Type dataType { get; set; }

		/// <summary>
		/// 親の項目（ルートではnull）
		/// </summary>
		public SweetMagicMemberInfo parentInfo { get; set; }

		/// <summary>
		/// 子の項目一覧
		/// </summary>
		public List<SweetMagicMemberInfo> memberList { get; set; }

		/// <summary>
		/// 配列・Listかどうか
		/// </summary>
		public bool isArray { get; set; }

		/// <summary>
		/// 子の項目を取得済みかどうか
		/// </summary>
		public bool isChildGet { get; set; }

		/// <summary>
		/// CSVの結合キーに使われているかどうか
		/// </summary>
		public bool isKey { get; set; }

		/// <summary>
		/// 参照名：ルートからの名前を "." でつなぎ、最後に表示名を置いたもの
		/// </summary>
		public string referenceName {
			get {
				string path = caption;
				for (SweetMagicMemberInfo info = parentInfo; info != null; info = info.parentInfo) {
					path = info.name + "." + path;
				}
				return path;
			}
		}

		/// <summary>
		/// 子の項目まで含めた複製を作成する。
		/// </summary>
		public SweetMagicMemberInfo clone() {
			SweetMagicMemberInfo info = (SweetMagicMemberInfo)MemberwiseClone();
			info.parentInfo = null;
			if (memberList != null) {
				info.memberList = new List<SweetMagicMemberInfo>();
				foreach (SweetMagicMemberInfo member in memberList) {
					SweetMagicMemberInfo child = member.clone();
					child.parentInfo = info;
					info.memberList.Add(child);
				}
			}
			return info;
		}
	}
}
