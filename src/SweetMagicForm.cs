/*
 * Runs the main window, whose menus open projects, options and the editors for query, content and
 * CSV templates. The constructor gives the shared control object the click handlers and root menu
 * items before MenuUtils builds the template menus from them. A new template goes from its editor
 * through a save callback that asks for a category, names a file, saves, then adds the template to
 * its category and menu. An existing template is read from its file on first use, edited, and
 * saved back through a callback that also renames its menu item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】SweetMagicForm<br/>
	/// 【処　理　概　説】メイン画面<br/>
	/// One menu per template kind, whose item is the root category's menu item; MenuUtils hangs the
	/// categories and templates below the fixed commands.
	/// </summary>
	public class SweetMagicForm : Form {
		#region コンストラクタ
		public SweetMagicForm() {
			// InitializeComponent must run first, because it creates the three menu fields
			// assigned to the root categories below.
			InitializeComponent();
			sweetMagic = SweetMagicControl.getInstance();
			// MenuUtils attaches these handlers when it creates the template items, so they are
			// set before the menus are built.
			sweetMagic.onQueryTemplateMenuItemClick = new EventHandler(this.queryTemplateMenuItem_Click);
			sweetMagic.onContentTemplateMenuItemClick = new EventHandler(this.contentTemplateMenuItem_Click);
			sweetMagic.onCSVTemplateMenuItemClick = new EventHandler(this.csvTemplateMenuItem_Click);
			// These assignments come before the init calls, which build each kind's menu from its
			// root category's menu item.
			sweetMagic.rootQueryCategory.menuItem = this.mnuQueryTemplate;
			sweetMagic.rootContentCategory.menuItem = this.mnuContentTemplate;
			sweetMagic.rootCSVCategory.menuItem = this.mnuCSVTemplate;
			MenuUtils.initQueryTemplateMenu();
			MenuUtils.initContentTemplateMenu();
			MenuUtils.initCSVTemplateMenu();
		}
		#endregion

		#region イベントハンドラ
		/// <summary>
		/// Choosing a query type opens the matching search form with no query; its save goes to
		/// saveNewQueryTemplate.
		/// </summary>
		private void mnuNewQueryTemplate_Click(object sender, EventArgs e) {
			CondTypeSelectForm typeForm = new CondTypeSelectForm();
			if (typeForm.ShowDialog(this) == DialogResult.OK) {
				SearchFormBase searchForm = createSearchForm(typeForm.queryType, null);
				searchForm.onConditionSave = new SweetMagicDelegates.SweetMagicConditionSaveDelegate(saveNewQueryTemplate);
				searchForm.ShowDialog(this);
			}
		}
		/// <summary>
		/// A template item opens the search form on the loaded template and saves back into it.
		/// </summary>
		private void queryTemplateMenuItem_Click(object sender, EventArgs e) {
			// The cast assumes the clicked item's Tag holds a query template; a failed read leaves
			// the search form unopened.
			SweetMagicQueryTemplate template = (SweetMagicQueryTemplate)((ToolStripItem)sender).Tag;
			if (!loadTemplate(template.isLoad, template.loadFromFile)) {
				return;
			}
			SearchFormBase searchForm = createSearchForm(template.query.queryType, template.query);
			// The callback captures the template, takes its name from the query, and returns
			// whether saving worked so the form can react; a new query name also renames the menu
			// item.
			searchForm.onConditionSave = delegate(object form, SweetMagicQuery query) {
				template.query = query;
				template.templateName = query.queryName;
				return saveTemplate((Form)form, template.save, template.menuItem, template.templateName);
			};
			searchForm.ShowDialog(this);
		}
		/// <summary>
		/// Any query type other than the two Rakuten kinds opens the Amazon form.
		/// </summary>
		private static SearchFormBase createSearchForm(SweetMagicQueryType queryType, SweetMagicQuery query) {
			switch (queryType) {
			case SweetMagicQueryType.rakuten:
				return new RakutenSearchForm(query);
			case SweetMagicQueryType.rakuten_books:
				return new RakutenBooksSearchForm(query);
			default:
				return new AmazonSearchForm(query);
			}
		}
		/// <summary>
		/// Returns false when the category dialog is cancelled or saving fails; in both cases
		/// nothing is added to the category's list or the menu, so they only hold saved templates.
		/// </summary>
		private bool saveNewQueryTemplate(object sender, SweetMagicQuery query) {
			SelectCategoryDlg categoryDlg = new SelectCategoryDlg(sweetMagic.rootQueryCategory);
			if (categoryDlg.ShowDialog((Form)sender) != DialogResult.OK) {
				return false;
			}
			SweetMagicQueryTemplate template = new SweetMagicQueryTemplate();
			template.templateName = query.queryName;
			template.query = query;
			template.category = categoryDlg.queryCategory;
			template.fileName = templateFileName("query");
			// No menu item exists yet, so none is renamed; the item is created after a successful
			// save.
			if (!saveTemplate((Form)sender, template.save, null, null)) {
				return false;
			}
			template.category.templates.Add(template);
			MenuUtils.addQueryTemplateMenu(template, template.category);
			return true;
		}
		/// <summary>
		/// Saves a template (database row and file) and renames its menu item, if it has one.
		/// </summary>
		private static bool saveTemplate(Form owner, Action save, ToolStripItem menuItem, string templateName) {
			try {
				save();
			} catch (Exception ex) {
				MessageDlgUtil.ShowErrorMessage(owner, "テンプレートの保存に失敗しました。（原因：" + ex.Message + "）");
				return false;
			}
			if (menuItem != null) {
				menuItem.Text = templateName;
			}
			return true;
		}
		/// <summary>
		/// A new template file beside the settings database, numbered so that it is unused.
		/// </summary>
		private static string templateFileName(string kind) {
			// Cuts the database path after its last backslash and appends the kind: a database at
			// C:\data\settings.db with kind "csv" gives C:\data\csv.swmt. With no backslash the
			// index is -1, the cut is empty and the name is just csv.swmt.
			string databasePath = new SQLiteLogic().getDataBasePath();
			return SaveFileUtils.getTemplateFileName(databasePath.Substring(0, databasePath.LastIndexOf('\\') + 1) + kind + ".swmt");
		}
		private void mnuNewContentTemplate_Click(object sender, EventArgs e) {
			ContentEditDlg dlg = new ContentEditDlg();
			dlg.onContentsSave = new SweetMagicDelegates.SweetMagicContentsSaveDelegate(saveNewContentTemplate);
			dlg.ShowDialog(this);
		}
		private void contentTemplateMenuItem_Click(object sender, EventArgs e) {
			SweetMagicContentTemplate template = (SweetMagicContentTemplate)((ToolStripItem)sender).Tag;
			if (!loadTemplate(template.isLoad, template.loadFromFile)) {
				return;
			}
			ContentEditDlg dlg = new ContentEditDlg(template);
			dlg.onContentsSave = delegate(object form, SweetMagicContentInfo contentsInfo) {
				template.contentsInfo = contentsInfo;
				template.templateName = contentsInfo.contentName;
				return saveTemplate((Form)form, template.save, template.menuItem, template.templateName);
			};
			dlg.ShowDialog(this);
		}
		/// <summary>
		/// Marks the new template as loaded, since its contents are already in memory and must not
		/// be read back from the file over the edits.
		/// </summary>
		private bool saveNewContentTemplate(object sender, SweetMagicContentInfo contentsInfo) {
			SelectCategoryDlg categoryDlg = new SelectCategoryDlg(sweetMagic.rootContentCategory);
			if (categoryDlg.ShowDialog((Form)sender) != DialogResult.OK) {
				return false;
			}
			SweetMagicContentTemplate template = new SweetMagicContentTemplate();
			template.templateName = contentsInfo.contentName;
			template.contentsInfo = contentsInfo;
			template.category = categoryDlg.contentCategory;
			template.contentFileName = templateFileName("content");
			template.isLoad = true;
			if (!saveTemplate((Form)sender, template.save, null, null)) {
				return false;
			}
			template.category.templates.Add(template);
			MenuUtils.addContentTemplateMenu(template, template.category);
			return true;
		}
		private void mnuNewCSVTemplate_Click(object sender, EventArgs e) {
			CSVSetDlg dlg = new CSVSetDlg();
			dlg.onCSVSave = new SweetMagicDelegates.SweetMagicCSVSaveDelegate(saveNewCSVTemplate);
			dlg.ShowDialog(this);
		}
		/// <summary>
		/// Same flow as the query handler, for a CSV template; the save callback takes the name
		/// from the CSV definition.
		/// </summary>
		private void csvTemplateMenuItem_Click(object sender, EventArgs e) {
			SweetMagicCSVTemplate template = (SweetMagicCSVTemplate)((ToolStripItem)sender).Tag;
			if (!loadTemplate(template.isLoad, template.loadFromFile)) {
				return;
			}
			CSVSetDlg dlg = new CSVSetDlg(template);
			dlg.onCSVSave = delegate(object form, SweetMagicCSVDefine csvDefine) {
				template.csvDefine = csvDefine;
				template.templateName = csvDefine.csvName;
				return saveTemplate((Form)form, template.save, template.menuItem, template.templateName);
			};
			dlg.ShowDialog(this);
		}
		private bool saveNewCSVTemplate(object sender, SweetMagicCSVDefine csvDefine) {
			SelectCategoryDlg categoryDlg = new SelectCategoryDlg(sweetMagic.rootCSVCategory);
			if (categoryDlg.ShowDialog((Form)sender) != DialogResult.OK) {
				return false;
			}
			SweetMagicCSVTemplate template = new SweetMagicCSVTemplate();
			template.templateName = csvDefine.csvName;
			template.csvDefine = csvDefine;
			template.category = categoryDlg.csvCategory;
			template.fileName = templateFileName("csv");
			template.isLoad = true;
			if (!saveTemplate((Form)sender, template.save, null, null)) {
				return false;
			}
			template.category.templates.Add(template);
			MenuUtils.addCSVTemplateMenu(template, template.category);
			return true;
		}
		/// <summary>
		/// Reads a template file the first time its item is used.
		/// </summary>
		private bool loadTemplate(bool isLoad, Action loadFromFile) {
			try {
				if (!isLoad) {
					loadFromFile();
				}
				return true;
			} catch (Exception ex) {
				MessageDlgUtil.ShowErrorMessage(this, "テンプレートの読み込みに失敗しました。（原因：" + ex.Message + "）");
				return false;
			}
		}
		private void mnuNewProject_Click(object sender, EventArgs e) {
			new SweetMagicProjectForm().ShowDialog(this);
		}
		/// <summary>
		/// Cancelling the file dialog or failing to read the project returns without opening the
		/// project form.
		/// </summary>
		private void mnuOpenProject_Click(object sender, EventArgs e) {
			OpenFileDialog fileDialog = CommonDialogUtils.createOpenFileDialog("プロジェクトを開く", SweetMagicConstants.dialogFilter_project, "", false);
			if (fileDialog.ShowDialog(this) != DialogResult.OK) {
				return;
			}
			SweetMagicProjectInfo projectInfo = new SweetMagicProjectInfo();
			try {
				projectInfo.loadFromFile(fileDialog.FileName);
			} catch (Exception ex) {
				MessageDlgUtil.ShowErrorMessage(this, "プロジェクトの読み込みに失敗しました。（原因：" + ex.Message + "）");
				return;
			}
			new SweetMagicProjectForm(projectInfo).ShowDialog(this);
		}
		private void mnuEditCategory_Click(object sender, EventArgs e) {
			// The item's Tag holds the category mode set by createTemplateMenu, which picks the
			// tree the category editor manages.
			new EditTemplateList(sweetMagic, (SelectCategoryMode)((ToolStripItem)sender).Tag).ShowDialog(this);
		}
		private void mnuOption_Click(object sender, EventArgs e) {
			new AppSetDlg(sweetMagic.optionInfo).ShowDialog(this);
		}
		private void mnuExit_Click(object sender, EventArgs e) {
			this.Close();
		}
		#endregion

		#region 画面レイアウト
		/// <summary>
		/// A template menu with its fixed commands and the separator before the category items.
		/// </summary>
		private ToolStripMenuItem createTemplateMenu(string text, SelectCategoryMode mode, EventHandler newTemplate) {
			ToolStripMenuItem menu = new ToolStripMenuItem(text);
			menu.DropDownItems.Add(new ToolStripMenuItem("新規作成(&N)...", null, newTemplate));
			ToolStripMenuItem editCategory = new ToolStripMenuItem("カテゴリの管理(&E)...", null, new EventHandler(this.mnuEditCategory_Click));
			editCategory.Tag = mode;
			menu.DropDownItems.Add(editCategory);
			menu.DropDownItems.Add(new ToolStripSeparator());
			return menu;
		}
		private void InitializeComponent() {
			MenuStrip menuStrip = new MenuStrip();
			ToolStripMenuItem mnuFile = new ToolStripMenuItem("ファイル(&F)");
			mnuFile.DropDownItems.Add(new ToolStripMenuItem("新規プロジェクト(&N)...", null, new EventHandler(this.mnuNewProject_Click)));
			mnuFile.DropDownItems.Add(new ToolStripMenuItem("プロジェクトを開く(&O)...", null, new EventHandler(this.mnuOpenProject_Click)));
			mnuFile.DropDownItems.Add(new ToolStripSeparator());
			mnuFile.DropDownItems.Add(new ToolStripMenuItem("終了(&X)", null, new EventHandler(this.mnuExit_Click)));
			this.mnuQueryTemplate = createTemplateMenu("データテンプレート(&D)", SelectCategoryMode.query, new EventHandler(this.mnuNewQueryTemplate_Click));
			this.mnuContentTemplate = createTemplateMenu("コンテンツテンプレート(&C)", SelectCategoryMode.content, new EventHandler(this.mnuNewContentTemplate_Click));
			this.mnuCSVTemplate = createTemplateMenu("CSVテンプレート(&V)", SelectCategoryMode.csv, new EventHandler(this.mnuNewCSVTemplate_Click));
			ToolStripMenuItem mnuTool = new ToolStripMenuItem("ツール(&T)");
			mnuTool.DropDownItems.Add(new ToolStripMenuItem("オプション(&O)...", null, new EventHandler(this.mnuOption_Click)));
			menuStrip.Items.AddRange(new ToolStripItem[] { mnuFile, this.mnuQueryTemplate, this.mnuContentTemplate, this.mnuCSVTemplate, mnuTool });
			this.Controls.Add(menuStrip);
			this.MainMenuStrip = menuStrip;
			this.ClientSize = new Size(800, 500);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "SweetMagic";
		}
		#endregion

		#region フィールド定義
		/// <summary>
		/// The shared control object, fetched once in the constructor and used for the root
		/// categories and options.
		/// </summary>
		private SweetMagicControl sweetMagic;
		private ToolStripMenuItem mnuQueryTemplate;
		private ToolStripMenuItem mnuContentTemplate;
		private ToolStripMenuItem mnuCSVTemplate;
		#endregion
	}
}
