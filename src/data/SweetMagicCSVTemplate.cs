/*
 * Represents one CSV template entry in the category tree and moves it to and from an XML file
 * through SweetMagicXMLFileLogic. loadFromFile fills the template and sets isLoad, which
 * SweetMagicCSVCategory.clone checks before cloning. save hands fileSave to SaveFileUtils as the
 * writer.
 */
using System;

using System.Windows.Forms;

using EvroLin.SweetMagic.exception;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// CSVテンプレートを扱うクラス。
	/// </summary>
	public class SweetMagicCSVTemplate {

		/// <summary>
		/// テンプレートのIDを取得、設定するプロパティ。
		/// </summary>
		public string templateId { get; set; }

		/// <summary>
		/// テンプレートのカテゴリからの名称を取得、設定するプロパティ。
		/// </summary>
		public string templateName { get; set; }

		/// <summary>
		/// テンプレートのファイル名を取得、設定するプロパティ。
		/// </summary>
		public string fileName { get; set; }

		/// <summary>
		/// テンプレートのカテゴリIDを取得、設定するプロパティ。
		/// </summary>
		public string categoryId { get; set; }

		/// <summary>
		/// テンプレートのカテゴリを取得、設定するプロパティ。
		/// </summary>
		public SweetMagicCSVCategory category { get; set; }

		/// <summary>
		/// ファイルからのロードが実行中かを取得、設定するプロパティ。
		/// </summary>
		public bool isLoad { get; set; }

		/// <summary>
		/// CSV項目情報を取得、設定するプロパティ。
		/// </summary>
		public SweetMagicCSVDefine csvDefine { get; set; }

		// ここから下はフレームワークに依存

		/// <summary>
		/// メニューのMenuItemを取得、設定するプロパティ。
		/// </summary>
		public ToolStripMenuItem menuItem { get; set; }

		public void save() {
			// Throws when no file name is set. Otherwise SaveFileUtils receives fileSave as a
			// delegate and calls it with the path to write.
			if (this.fileName == null) {
				throw new SweetMagicException("テンプレートファイルが指定されていません。");
			}
			utils.SaveFileUtils.saveToFile("テンプレートファイル", fileName, new utils.SaveFileUtils.FileSaveDelegate(fileSave));
		}

		public void fileSave(String stFileName) {
			core.SweetMagicXMLFileLogic logic = new core.SweetMagicXMLFileLogic();
			logic.saveCSVTemplate(this, stFileName);
		}

		/// <summary>
		/// テンプレートファイルをインポートするメソッド
		/// </summary>
		public void loadFromFile() {
			core.SweetMagicXMLFileLogic logic = new core.SweetMagicXMLFileLogic();
			logic.loadCSVTemplate(this);
			this.isLoad = true;
		}

		/// <summary>
		/// クローンメソッド
		/// </summary>
		/// <returns>クローン化したCSVテンプレートの情報</returns>
		public SweetMagicCSVTemplate clone () {

			// category is shared here, and category cloning replaces it afterward. The file name
			// goes through getTemplateFileName. csvDefine is cloned so that edits to the copy stay
			// apart from the source, which means csvDefine must be set before cloning.
			SweetMagicCSVTemplate clone = new SweetMagicCSVTemplate();

			// 共有してもよい情報
			clone.category = this.category;
			clone.categoryId = this.categoryId;
			clone.templateName = this.templateName;
			clone.fileName = utils.SaveFileUtils.getTemplateFileName(this.fileName);

			// 共有してはいけないもの
			clone.csvDefine = this.csvDefine.clone();

			return clone;
		}
	}

}
