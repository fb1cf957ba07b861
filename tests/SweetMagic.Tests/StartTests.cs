/*
 * Starts the program by invoking its non-public static Program.Main through reflection and answers
 * each form it shows. It also checks that the category editor changes both the stored category
 * tree and the main window's menu, and that the settings dialog saves options and refuses a share
 * code it rejects. ForgetOptions resets the in-memory option fields behind the settings prompt and
 * the trial notice, so after it only the database can bring those values back. Because the option
 * and control objects are shared, each test first sets up its own database home.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using EvroLin.SweetMagic;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// The program's start, the main window's menus, category management and the options.
    /// </summary>
    public class StartTests
    {
        private static void RunProgram(Action<Form> answer)
        {
            // Main is found by name in the application's assembly and invoked with no arguments;
            // every form it opens, the main window included, goes to answer.
            MethodInfo main = typeof(SweetMagicForm).Assembly.GetType("EvroLin.SweetMagic.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            FormDriver.WithDialogs(() => main.Invoke(null, null), answer);
        }

        /// <summary>
        /// Only the in-memory values change: the Amazon use flag and key, the trial code and date,
        /// and -1 as the trial parameter. Whatever the database holds is left as it is.
        /// </summary>
        private static void ForgetOptions(OptionInfo option)
        {
            option.amazon.isUsed = false;
            option.amazon.accessKeyId = null;
            option.trialCode = null;
            option.trialParam = -1;
            option.trialDate = DateTime.MinValue;
        }

        [Fact]
        public void FirstRunAsksForSettingsAndTheSecondRunLoadsThem()
        {
            // Unlike the other tests, createDatabase is not called here; isDatabaseUsed is
            // expected to be true once the first run has finished.
            SQLiteLogic sqlite = TestEnv.NewDatabaseHome();
            ForgetOptions(OptionInfo.getInstance());
            List<string> seen = new List<string>();
            RunProgram(form =>
            {
                seen.Add(form.GetType().Name);
                // First run: the settings dialog is filled with Amazon enabled and a key, the
                // message box that follows must mention the 14-day trial, and any other form is
                // closed.
                if (form is AppSetDlg)
                {
                    FormDriver.Get<CheckBox>(form, "chkAmazonUsed").Checked = true;
                    FormDriver.SetText(form, "txtAccessKey", "AKIDUMMY");
                    FormDriver.ClickOK(form, "btnOK_Click");
                }
                else if (FormDriver.IsMessageBox(form))
                {
                    Assert.Contains("14日間", FormDriver.AnswerMessageBox(form));
                }
                else
                {
                    form.Close();
                }
            });
            // The splash form is left out; the other forms must appear in exactly this order.
            Assert.Equal(new[] { "AppSetDlg", "MessageBoxForm", "SweetMagicForm" }, seen.FindAll(n => n != "SplashForm"));
            Assert.True(sqlite.isDatabaseUsed());

            OptionInfo option = OptionInfo.getInstance();
            // The trial date set by the first run is kept, then the options are forgotten again,
            // so the second run can regain them only by loading the database.
            DateTime trialDate = option.trialDate;
            ForgetOptions(option);
            seen.Clear();
            RunProgram(form =>
            {
                seen.Add(form.GetType().Name);
                form.Close();
            });
            // No settings dialog or trial notice this time. The loaded options match the first
            // run's, and the dates are compared through the round-trip "s" format.
            Assert.Equal(new[] { "SweetMagicForm" }, seen.FindAll(n => n != "SplashForm"));
            option = SweetMagicControl.getInstance().optionInfo;
            Assert.True(option.amazon.isUsed);
            Assert.Equal("AKIDUMMY", option.amazon.accessKeyId);
            Assert.Equal(trialDate.ToString("s"), option.trialDate.ToString("s"));
            Assert.NotNull(SweetMagicControl.getInstance().rootQueryCategory);
        }

        [Fact]
        public void CategoryIsAddedRenamedMovedAndDeletedInTheDatabaseAndTheMenu()
        {
            TestEnv.NewDatabaseHome().createDatabase();
            OptionInfo option = TestEnv.InitializeControl();
            SweetMagicControl control = SweetMagicControl.getInstance();
            // The main window is created but never shown; the menu checks below read the category
            // menu items held by the control.
            new SweetMagicForm();
            EditTemplateList list = new EditTemplateList(control, SelectCategoryMode.query);
            TreeView tree = FormDriver.Get<TreeView>(list, "treeViewCategory");
            // Each NewCategoryDlg takes the next name: the two new folders become Books and
            // Novels, then the rename turns Novels into Stories.
            Queue<string> names = new Queue<string>(new[] { "Books", "Novels", "Stories" });
            Action<Form> answer = form =>
            {
                if (form is NewCategoryDlg)
                {
                    FormDriver.SetText(form, "txtCategoryName", names.Dequeue());
                    FormDriver.ClickOK(form, "btnOK_Click");
                }
                else
                {
                    FormDriver.AnswerMessageBox(form);
                }
            };
            // Reads the query category tree back from the database through a new logic object, so
            // the checks see stored state rather than the editor's own objects.
            Func<SweetMagicQueryCategory> stored = () => new SweetMagicLogic(option).getQueryTemplate();
            ToolStripItemCollection menu = control.rootQueryCategory.menuItem.DropDownItems;

            FormDriver.WithDialogs(() =>
            {
                tree.SelectedNode = tree.Nodes[0];
                FormDriver.Click(list, "NewFolderMenuItem_Click");
                tree.SelectedNode = tree.Nodes[0];
                FormDriver.Click(list, "NewFolderMenuItem_Click");
                FormDriver.Click(list, "mnuCategoryRename_Click");
            }, answer);
            Assert.Equal(new[] { "Books", "Stories" }, stored().children.ConvertAll(c => c.categoryName));
            Assert.Equal("Stories", menu[menu.Count - 1].Text);

            // Stories, still selected, is cut and pasted under Books, the root node's first child.
            FormDriver.WithDialogs(() =>
            {
                FormDriver.Click(list, "CutFolderMenuItem_Click");
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                FormDriver.Click(list, "PasteFolderMenuItem_Click");
            }, answer);
            SweetMagicQueryCategory books = stored().children[0];
            Assert.Single(stored().children);
            Assert.Equal("Stories", books.children[0].categoryName);
            ToolStripMenuItem booksItem = (ToolStripMenuItem)menu[menu.Count - 1];
            Assert.Equal("Stories", booksItem.DropDownItems[booksItem.DropDownItems.Count - 1].Text);

            // A category cut and pasted into its own subcategory is refused.
            FormDriver.WithDialogs(() =>
            {
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                FormDriver.Click(list, "CutFolderMenuItem_Click");
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                FormDriver.Click(list, "PasteFolderMenuItem_Click");
            }, answer);
            Assert.Equal("Stories", stored().children[0].children[0].categoryName);
            // The refused paste leaves the same Books menu item object in last place.
            Assert.Same(booksItem, menu[menu.Count - 1]);

            // Deleting Stories empties both the stored Books children and the Books menu's items.
            FormDriver.WithDialogs(() =>
            {
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                FormDriver.Click(list, "DeleteFolderMenuItem_Click");
            }, answer);
            Assert.Empty(stored().children[0].children);
            Assert.Empty(booksItem.DropDownItems);
        }

        [Fact]
        public void OptionsAreSavedByTheDialogAndARefusedShareCodeIsNotStored()
        {
            SQLiteLogic sqlite = TestEnv.NewDatabaseHome();
            sqlite.createDatabase();
            OptionInfo option = OptionInfo.getInstance();
            ForgetOptions(option);
            option.trialCode = "code";
            AppSetDlg dlg = new AppSetDlg(option);
            FormDriver.Get<CheckBox>(dlg, "chkRakutenUsed").Checked = true;
            FormDriver.SetText(dlg, "txtAffiliateId", "aff-1");
            FormDriver.SetText(dlg, "txtSecretKey", "secret");
            FormDriver.ClickOK(dlg, "btnOK_Click");
            // Accepted values close the dialog with DialogResult.OK.
            Assert.Equal(DialogResult.OK, dlg.DialogResult);

            // The in-memory values are spoiled before sqlite.load(), so the checks pass only if
            // load writes the saved values back into this same option object. txtSecretKey feeds
            // the Amazon secret key.
            option.rakuten.isUsed = false;
            option.amazon.secretKey = null;
            sqlite.load();
            Assert.True(option.rakuten.isUsed);
            Assert.Equal("aff-1", option.rakuten.affiliateId);
            Assert.Equal("secret", option.amazon.secretKey);

            // A share code the dialog refuses: it shows a message mentioning the share code and
            // keeps DialogResult None. No share code reaches memory or the database, and the
            // affiliate id stays aff-1, so the new aff-2 is not applied.
            dlg = new AppSetDlg(option);
            FormDriver.SetText(dlg, "txtShareCode", "0123-4567-89AB");
            FormDriver.SetText(dlg, "txtAffiliateId", "aff-2");
            string message = null;
            FormDriver.WithDialogs(() => FormDriver.ClickOK(dlg, "btnOK_Click"), box => message = FormDriver.AnswerMessageBox(box));
            Assert.Equal(DialogResult.None, dlg.DialogResult);
            Assert.Contains("シェアウェアコード", message);
            Assert.Null(option.shareCode);
            Assert.Null(sqlite.load().shareCode);
            Assert.Equal("aff-1", option.rakuten.affiliateId);
        }
    }
}
