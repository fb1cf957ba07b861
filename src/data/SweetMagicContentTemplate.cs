/*
 * Represents one content template entry in the category tree and saves it to, or loads it from, an
 * XML file through SweetMagicXMLFileLogic. loadFromFile fills contentsInfo and sets isLoad, which
 * SweetMagicContentCategory.clone checks before cloning. save passes fileSave to SaveFileUtils as
 * the writer.
 */
using System;

using System.Windows.Forms;

using EvroLin.SweetMagic.exception;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// コンテンツテンプレートを扱うクラス。
	/// </summary>
	public class SweetMagicContentTemplate {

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
		public string contentFileName { get; set; }

		/// <summary>
		/// テンプレートの内容を取得、設定するプロパティ。
		/// </summary>
		public SweetMagicContentInfo contentsInfo { get; set; }

		/// <summary>
		/// コンテンツテンプレートのカテゴリを取得、設定するプロパティ。
		/// </summary>
		public SweetMagicContentCategory category { get; set; }

		// ここから下はフレームワークに依存

		/// <summary>
		/// テンプレートのカテゴリIDを取得、設定するプロパティ。
		/// </summary>
		public string categoryId { get; set; }

		/// <summary>
		/// ファイルからのロードが実行中かを取得、設定するプロパティ。
		/// </summary>
		public bool isLoad { get; set; }

		/// <summary>
		/// メニューのMenuItemを取得、設定するプロパティ。
		/// </summary>
		public ToolStripMenuItem menuItem { get; set; }

		public void save() {
			// Throws when contentFileName is unset. Otherwise SaveFileUtils gets fileSave as a
			// delegate and calls it with the path to write.
			if (this.contentFileName == null) {
				throw new SweetMagicException("テンプレートファイルが指定されていません。");
			}
			utils.SaveFileUtils.saveToFile("テンプレートファイル", contentFileName, new utils.SaveFileUtils.FileSaveDelegate(fileSave));
		}

		public void fileSave(String stFileName) {
			core.SweetMagicXMLFileLogic logic = new core.SweetMagicXMLFileLogic();
			logic.saveContentTemplate(this, stFileName);
		}

		/// <summary>
		/// テンプレートファイルをインポートするメソッド
		/// </summary>
		public void loadFromFile() {
			core.SweetMagicXMLFileLogic logic = new core.SweetMagicXMLFileLogic();
			logic.loadContentTemplate(this);
			this.isLoad = true;
		}

		/// <summary>
		/// クローンメソッド
		/// </summary>
		/// <returns>クローン化したコンテンツテンプレートの情報</returns>
		public SweetMagicContentTemplate clone () {

			// category is shared here and then replaced by the category being cloned.
			// contentFileName goes through getTemplateFileName. contentsInfo is cloned so the copy
			// can be edited alone, which requires contentsInfo to be loaded first.
			SweetMagicContentTemplate clone = new SweetMagicContentTemplate();

			// 共有してもよい情報
			clone.category = this.category;
			clone.categoryId = this.categoryId;
			clone.templateName = this.templateName;
			clone.contentFileName = utils.SaveFileUtils.getTemplateFileName(this.contentFileName);

			// 共有してはいけないもの
			clone.contentsInfo = this.contentsInfo.clone();

			return clone;
		}
	}

}
