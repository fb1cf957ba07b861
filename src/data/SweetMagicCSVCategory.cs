/*
 * Forms a tree of CSV template categories, where each node keeps its children, its templates, a
 * parent link and the menu items used to show it. getRootCategory makes the top node with null
 * ids. fullName walks the parent links to build a path, isCategory checks sibling names under one
 * node, and clone copies a whole subtree together with its templates.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// CSVテンプレートのカテゴリ情報を扱うクラス。
	/// </summary>
	public class SweetMagicCSVCategory {

		/// <summary>
		/// カテゴリIDを取得、設定するプロパティ。
		/// </summary>
		public string categoryId {
			get;
			set;
		}

		/// <summary>
		/// カテゴリ名を取得、設定するプロパティ。
		/// </summary>
		public string categoryName {
			get;
			set;
		}

		/// <summary>
		/// カテゴリIDの親カテゴリIDを取得、設定するプロパティ。
		/// </summary>
		public string parentCategoryId {
			get;
			set;
		}

		/// <summary>
		/// カテゴリの親カテゴリを取得、設定するプロパティ。
		/// </summary>
		public SweetMagicCSVCategory parentCategory {
			get;
			set;
		}

		/// <summary>
		/// カテゴリの子カテゴリリストを取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicCSVCategory> children {
			get;
			set;
		}

		/// <summary>
		/// カテゴリのテンプレートリストを取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicCSVTemplate> templates {
			get;
			set;
		}

		/// <summary>
		/// カテゴリメニュー表示のMenuItemを取得、設定するプロパティ。
		/// </summary>
		public ToolStripMenuItem menuItem {
			get;
			set;
		}

		/// <summary>
		/// カテゴリメニュー表示のMenuItem（古い物）を取得、設定するプロパティ。
		/// </summary>
		public ToolStripMenuItem oldMenuItem {
			get;
			set;
		}

		/// <summary>
		/// フルのカテゴリ名を取得するプロパティ。
		/// </summary>
		public string fullName {
			get {

				// Recurses up through parentCategory. For example, a node B whose parent A has no
				// parent gives "A->B", and a node with no parent gives just its own name.
				string fulname = "";
				if (this.parentCategory != null) {
					fulname = this.parentCategory.fullName + "->";
				}
				fulname += this.categoryName;

				return fulname;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SweetMagicCSVCategory() {
			children = new List<SweetMagicCSVCategory>();
			templates = new List<SweetMagicCSVTemplate>();
		}

		/// <summary>
		/// ルートカテゴリのインスタンスを作成するメソッド
		/// </summary>
		/// <returns>ルートカテゴリのインスタンス</returns>
		public static SweetMagicCSVCategory getRootCategory() {
			SweetMagicCSVCategory root = new SweetMagicCSVCategory();
			root.categoryId = null;
			root.categoryName = "ルートカテゴリ";
			root.parentCategoryId = null;
			return root;
		}

		/// <summary>
		/// カテゴリ名が存在するかを確認するメソッド
		/// </summary>
		/// <param name="categoryName">確認するカテゴリ</param>
		/// <param name="exceptCategory">対象外のカテゴリ</param>
		/// <returns></returns>
		public bool isCategory( string categoryName, SweetMagicCSVCategory exceptCategory ) {
			// Compares names case-sensitively with string.Equals and leaves out exceptCategory by
			// reference, so passing the category being edited keeps its own name out of the check;
			// passing null leaves out nothing.
			bool isCategory = false;
			foreach( SweetMagicCSVCategory category in this.children ) {
				if (category.categoryName.Equals(categoryName) && category != exceptCategory) {
					isCategory = true;
					break;
				}
			}
			return isCategory;
		}

		/// <summary>
		/// クローンを作成するメソッド。
		/// </summary>
		/// <returns>クローン化したコンテンツカテゴリ情報</returns>
		public SweetMagicCSVCategory clone() {

			// The copy gets only the name, the templates and the children; categoryId,
			// parentCategoryId and the menu items stay unset. A template not yet loaded is loaded
			// from file first, which sets isLoad on the source. Each cloned template and child is
			// then re-pointed at the new node, replacing the category the template clone had
			// shared.
			SweetMagicCSVCategory root = new SweetMagicCSVCategory();

			root.categoryName = this.categoryName;
			foreach( SweetMagicCSVTemplate template in templates ) {
				if (!template.isLoad) {
					template.loadFromFile();
				}
				SweetMagicCSVTemplate childTemplate = template.clone();
				root.templates.Add( childTemplate );
				childTemplate.category = root;
			}
			foreach (SweetMagicCSVCategory child in children) {
				SweetMagicCSVCategory childCategory = child.clone();
				root.children.Add(childCategory);
				childCategory.parentCategory = root;
			}

			return root;
		}
	}

}
