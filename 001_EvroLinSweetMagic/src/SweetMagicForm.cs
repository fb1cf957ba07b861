using System;
using System.Drawing;
using System.Windows.Forms;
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
			InitializeComponent();
			sweetMagic = SweetMagicControl.getInstance();
			// MenuUtils attaches these handlers when it creates the template items, so they are
			// set before the menus are built.
			sweetMagic.onQueryTemplateMenuItemClick = new EventHandler(this.queryTemplateMenuItem_Click);
			sweetMagic.onContentTemplateMenuItemClick = new EventHandler(this.contentTemplateMenuItem_Click);
			sweetMagic.onCSVTemplateMenuItemClick = new EventHandler(this.csvTemplateMenuItem_Click);
			sweetMagic.rootQueryCategory.menuItem = this.mnuQueryTemplate;
			sweetMagic.rootContentCategory.menuItem = this.mnuContentTemplate;
			sweetMagic.rootCSVCategory.menuItem = this.mnuCSVTemplate;
			MenuUtils.initQueryTemplateMenu();
			MenuUtils.initContentTemplateMenu();
			MenuUtils.initCSVTemplateMenu();
		}
		#endregion

		#region イベントハンドラ
		private void queryTemplateMenuItem_Click(object sender, EventArgs e) {
		}
		private void contentTemplateMenuItem_Click(object sender, EventArgs e) {
		}
		private void csvTemplateMenuItem_Click(object sender, EventArgs e) {
		}
		private void mnuEditCategory_Click(object sender, EventArgs e) {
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
		private ToolStripMenuItem createTemplateMenu(string text, SelectCategoryMode mode) {
			ToolStripMenuItem menu = new ToolStripMenuItem(text);
			ToolStripMenuItem editCategory = new ToolStripMenuItem("カテゴリの管理(&E)...", null, new EventHandler(this.mnuEditCategory_Click));
			editCategory.Tag = mode;
			menu.DropDownItems.Add(editCategory);
			menu.DropDownItems.Add(new ToolStripSeparator());
			return menu;
		}
		private void InitializeComponent() {
			MenuStrip menuStrip = new MenuStrip();
			ToolStripMenuItem mnuFile = new ToolStripMenuItem("ファイル(&F)");
			mnuFile.DropDownItems.Add(new ToolStripMenuItem("終了(&X)", null, new EventHandler(this.mnuExit_Click)));
			this.mnuQueryTemplate = createTemplateMenu("データテンプレート(&D)", SelectCategoryMode.query);
			this.mnuContentTemplate = createTemplateMenu("コンテンツテンプレート(&C)", SelectCategoryMode.content);
			this.mnuCSVTemplate = createTemplateMenu("CSVテンプレート(&V)", SelectCategoryMode.csv);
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
		private SweetMagicControl sweetMagic;
		private ToolStripMenuItem mnuQueryTemplate;
		private ToolStripMenuItem mnuContentTemplate;
		private ToolStripMenuItem mnuCSVTemplate;
		#endregion
	}
}
