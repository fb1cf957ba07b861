/*
 * Forms a tree of content template categories, where each node keeps its children, its templates,
 * a parent link and its menu items. getRootCategory makes the top node with null ids. fullName
 * joins ancestor names with "->", isCategory looks for a clashing name among direct children, and
 * clone copies a subtree with loaded copies of every template.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// コンテンツテンプレートのカテゴリ情報を扱うクラス。
	/// </summary>
	public class SweetMagicContentCategory {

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
		public SweetMagicContentCategory parentCategory {
			get;
			set;
		}

		/// <summary>
		/// カテゴリの子カテゴリリストを取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicContentCategory> children {
			get;
			set;
		}

		/// <summary>
		/// カテゴリのテンプレートリストを取得、設定するプロパティ。
		/// </summary>
		public List<SweetMagicContentTemplate> templates {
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

				// Builds the path recursively from the parents down. For example, X under Y, where
				// Y has no parent, yields "Y->X", and a node with no parent yields just its name.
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
		public SweetMagicContentCategory() {
			children = new List<SweetMagicContentCategory>();
			templates = new List<SweetMagicContentTemplate>();
		}

		/// <summary>
		/// ルートカテゴリのインスタンスを作成するメソッド
		/// </summary>
		/// <returns>ルートカテゴリのインスタンス</returns>
		public static SweetMagicContentCategory getRootCategory() {
			SweetMagicContentCategory root = new SweetMagicContentCategory();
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
		public bool isCategory( string categoryName, SweetMagicContentCategory exceptCategory ) {
			// Looks only at direct children, not deeper levels. The match is case-sensitive, and
			// exceptCategory is left out by reference, so a category being renamed does not clash
			// with its own current name; null leaves out nothing.
			bool isCategory = false;
			foreach( SweetMagicContentCategory category in this.children ) {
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
		public SweetMagicContentCategory clone() {

			// Only categoryName, the templates and the children reach the copy, so ids and menu
			// items stay unset. A template that is not yet loaded is loaded first, which marks the
			// source as loaded. Each copied template and child is pointed back at this new node.
			SweetMagicContentCategory root = new SweetMagicContentCategory();

			root.categoryName = this.categoryName;
			foreach( SweetMagicContentTemplate template in templates ) {
				if (!template.isLoad) {
					template.loadFromFile();
				}
				SweetMagicContentTemplate childTemplate = template.clone();
				root.templates.Add( childTemplate );
				childTemplate.category = root;
			}
			foreach (SweetMagicContentCategory child in children) {
				SweetMagicContentCategory childCategory = child.clone();
				root.children.Add(childCategory);
				childCategory.parentCategory = root;
			}

			return root;
		}
	}

}
