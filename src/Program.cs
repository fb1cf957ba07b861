/*
 * Starts the desktop application as a single instance, shows a splash screen, and gathers
 * settings, query, content and CSV template trees, Amazon browse nodes, and the root genre data
 * for Rakuten Ichiba and Rakuten Books. When the database is not yet in use, it builds these from
 * defaults, creates the database, sets up a trial period and shows the settings dialog. Otherwise
 * it loads each item in turn and aborts startup on the first failure. The collected data is handed
 * to SweetMagicControl before the main form runs, and the mutex is released when the form closes
 * or startup ends.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;
using evrolin.shareware;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic {
	static class Program {
		[STAThread]
		static void Main() {
			// The named mutex is shared across processes, and a zero timeout makes WaitOne return
			// at once, so a second launch only shows an error and exits.
			Mutex mutex = new Mutex(false, "EVROLIN_SWEETMAGIC_GUI");
			if (!mutex.WaitOne(0, false)) {
				MessageDlgUtil.ShowErrorMessage(null, "SweetMagicは複数起動できません。", "SweetMagic");
				return;
			}
			try {
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				SplashForm splashForm = new SplashForm();
				splashForm.Show();
				splashForm.Refresh();
				// Pumps pending messages so the splash screen paints before the slow loading
				// below.
				Application.DoEvents();
				SQLiteLogic sqliteLogic = new SQLiteLogic();
				OptionInfo optionInfo = OptionInfo.getInstance();
				SweetMagicQueryCategory rootQueryCategory = null;
				SweetMagicContentCategory rootContentCategory = null;
				SweetMagicCSVCategory rootCSVCategory = null;
				List<BrowserNodeInfo> browseNodeList = null;
				RakutenGenreInfo rakutenGenreInfo = null;
				RakutenGenreInfo booksGenreInfo = null;
				SQLiteRakutenLogic sqliteRakutenLogic = null;
				// First-run path: every structure comes from built-in defaults or Rakuten root
				// genres rather than from saved data.
				if (!sqliteLogic.isDatabaseUsed()) {
					try {
						rootQueryCategory = SweetMagicQueryCategory.getRootCategory();
						rootContentCategory = SweetMagicContentCategory.getRootCategory();
						rootCSVCategory = SweetMagicCSVCategory.getRootCategory();
						browseNodeList = AmazonLib.createTopBrowseNodeList();
						sqliteRakutenLogic = new SQLiteRakutenLogic(SweetMagicQueryType.rakuten);
						rakutenGenreInfo = sqliteRakutenLogic.createShopRootGenreInfo();
						booksGenreInfo = sqliteRakutenLogic.createBooksRootGenreInfo();
						sqliteLogic.createDatabase();
						// The splash screen is closed before the modal settings dialog so it does
						// not cover it.
						splashForm.Close();
						CodeLogic codeLogic = new CodeLogic();
						// The trial ends 14 days from now, and the trial code is issued from that
						// date plus a newly generated parameter.
						optionInfo.trialDate = DateTime.Now.AddDays(14);
						optionInfo.trialParam = codeLogic.createTrialParam();
						optionInfo.trialCode = codeLogic.trialCodePublish(optionInfo.trialDate, optionInfo.trialParam);
						AppSetDlg appSetDlg = new AppSetDlg(optionInfo);
						// OK adopts the options edited in the dialog, while Cancel persists the
						// defaults set above.
						if (appSetDlg.ShowDialog() == DialogResult.OK) {
							optionInfo = appSetDlg.optionInfo;
						}
						else {
							sqliteLogic.saveOptionInfo(optionInfo);
						}
						// The trial notice appears only when no share code has been analysed.
						if (optionInfo.shareCodeAnalyze == null) {
							MessageDlgUtil.ShowInfoMessage("試用期間を設定しました。今から" + 14 + "日間はシェアウェア機能を使用することが可能です。\n" +
							                               "試用期間後も使用したい場合はシェアウェアライセンスを取得してください。",
							                               "SweetMagic");
						}
					}
					catch {
						// The database file is deleted so the next launch takes the first-run path
						// again.
						MessageDlgUtil.ShowErrorMessage(null, "アプリケーション設定に失敗しました。再度やり直してみてください。", "SweetMagic");
						sqliteLogic.deleteDatabaseFile();
						return;
					}
				}
				else {
					try {
						optionInfo = sqliteLogic.load();
					}
					catch {
						MessageDlgUtil.ShowErrorMessage(null, "アプリケーション設定情報の取得に失敗しました。", "SweetMagic");
						splashForm.Close();
						return;
					}
					// Each load step below shows its own message with the exception text, closes
					// the splash screen and returns, so later steps never run after a failure.
					SweetMagicLogic sweetMagicLogic = new SweetMagicLogic(optionInfo);
					try {
						rootQueryCategory = sweetMagicLogic.getQueryTemplate();
					}
					catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(null, "クエリーテンプレート一覧の取得に失敗しました。（原因：" + ex.Message + "）", "SweetMagic");
						splashForm.Close();
						return;
					}
					try {
						rootContentCategory = sweetMagicLogic.getContentTemplate();
					}
					catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(null, "コンテンツテンプレート一覧の取得に失敗しました。（原因：" + ex.Message + "）", "SweetMagic");
						splashForm.Close();
						return;
					}
					try {
						rootCSVCategory = sweetMagicLogic.getCSVTemplate();
					}
					catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(null, "CSVテンプレート一覧の取得に失敗しました。（原因：" + ex.Message + "）", "SweetMagic");
						splashForm.Close();
						return;
					}
					try {
						AmazonLogic amazonLogic = new AmazonLogic();
						browseNodeList = amazonLogic.getBrowserNode();
					}
					catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(null, "Amazonブラウザノード一覧の取得に失敗しました。（原因：" + ex.Message + "）", "SweetMagic");
						splashForm.Close();
						return;
					}
					try {
						sqliteRakutenLogic = new SQLiteRakutenLogic(SweetMagicQueryType.rakuten);
						rakutenGenreInfo = sqliteRakutenLogic.getGenreInfo();
					}
					catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(null, "楽天市場のジャンル情報一覧の取得に失敗しました。（原因：" + ex.Message + "）", "SweetMagic");
						splashForm.Close();
						return;
					}
					try {
						// A second instance with the Books query type reads the Rakuten Books
						// genres separately from the Ichiba genres.
						sqliteRakutenLogic = new SQLiteRakutenLogic(SweetMagicQueryType.rakuten_books);
						booksGenreInfo = sqliteRakutenLogic.getGenreInfo();
					}
					catch (Exception ex) {
						MessageDlgUtil.ShowErrorMessage(null, "楽天ブックスのジャンル情報一覧の取得に失敗しました。（原因：" + ex.Message + "）", "SweetMagic");
						splashForm.Close();
						return;
					}
					splashForm.Close();
				}
				// Shared state must be initialised before the main form is created, since the form
				// is built only after this call.
				SweetMagicControl.initialize(optionInfo, rootQueryCategory, rootContentCategory, rootCSVCategory, browseNodeList, rakutenGenreInfo, booksGenreInfo);
				Application.Run(new SweetMagicForm());
			}
			finally {
				// Runs on every exit after the mutex was acquired, including the early returns
				// above.
				mutex.ReleaseMutex();
			}
		}
	}
}
