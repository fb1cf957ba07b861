/*
 * Drives the real WinForms windows to create and edit query templates and to pick browse nodes and
 * genres, starting each test from a new database. FormDriver reaches private controls and handlers
 * by name. WithDialogs runs an action and hands every form that opens to a handler, which answers
 * the form or fails the test. The first test creates one template of each kind from the main menu,
 * then reopens each one through its menu item and renames it, reading the stored templates after
 * each round. The second feeds invalid input to each search form and expects the form to stay open
 * with a message; the last two check that selecting a node leaves its children in storage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvroLin.SweetMagic;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.dialog;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// Query templates made and edited through the search forms from the main window, and the
    /// browse-node and genre dialogs.
    /// </summary>
    public class QueryTemplateTests
    {
        /// <summary>
        /// The options returned when the control is set up; the tests build SweetMagicLogic from
        /// them to read the stored templates.
        /// </summary>
        private readonly OptionInfo option;

        public QueryTemplateTests()
        {
            // xUnit builds a new instance for each test, so each test gets a new database home
            // with its tables created before the control is set up.
            TestEnv.NewDatabaseHome().createDatabase();
            option = TestEnv.InitializeControl();
        }

        /// <summary>
        /// Fills the search control of a form: kind 0 Amazon, 1 Rakuten Ichiba, 2 Rakuten Books.
        /// </summary>
        private static void FillSearch(Form form, int kind, string keyword)
        {
            object control = FormDriver.Get<object>(form, "searchControl");
            // Amazon picks the entry at index 5 of its search index list; the Rakuten forms pick
            // the first search type.
            FormDriver.Get<ComboBox>(control, kind == 0 ? "cmbSearchIndex" : "cmbSearchType").SelectedIndex = kind == 0 ? 5 : 0;
            FormDriver.SetText(control, "txtKeyword", keyword);
        }

        [Fact]
        public void QueryTemplatesOfEachKindAreSavedThenOpenedFromTheMenuAndChanged()
        {
            SweetMagicForm main = new SweetMagicForm();
            string[] names = { "amazon magic", "ichiba tea", "books sweets" };
            // Kind 0, 1 and 2 index both the radios of the type dialog and the names array;
            // stored[2] being a Rakuten Books query confirms the mapping for kind 2.
            for (int kind = 0; kind < 3; kind++)
            {
                // Creating a template can open the type dialog, the search form and the category
                // dialog. Any other form, such as a message box, fails the test with its text.
                FormDriver.WithDialogs(() => FormDriver.Click(main, "mnuNewQueryTemplate_Click"), form =>
                {
                    if (form is CondTypeSelectForm)
                    {
                        FormDriver.Get<RadioButton[]>(form, "radios")[kind].Checked = true;
                        FormDriver.ClickOK(form, "btnOK_Click");
                    }
                    else if (form is SearchFormBase)
                    {
                        FormDriver.SetText(form, "txtQueryName", names[kind]);
                        FillSearch(form, kind, "Magic");
                        FormDriver.ClickOK(form, "btnOK_Click");
                    }
                    else if (form is SelectCategoryDlg)
                    {
                        TreeView tree = FormDriver.Get<TreeView>(form, "treeViewCategory");
                        // The first top-level node is picked each time, so all three templates end
                        // up in the same category.
                        tree.SelectedNode = tree.Nodes[0];
                        FormDriver.ClickOK(form, "btnSelect_Click");
                    }
                    else
                    {
                        Assert.Fail(FormDriver.AnswerMessageBox(form));
                    }
                });
            }
            // Templates come back from storage in the order they were created, which the names
            // comparison relies on.
            List<SweetMagicQueryTemplate> stored = new SweetMagicLogic(option).getQueryTemplate().templates;
            Assert.Equal(names, stored.ConvertAll(t => t.templateName));
            // The stored list carries the template name; loadFromFile reads the query itself, here
            // to check that the third one is a Rakuten Books query.
            stored[2].loadFromFile();
            Assert.Equal(SweetMagicQueryType.rakuten_books, stored[2].query.queryType);

            // The handler checks every form the menu item opens against the expected type, so a
            // category dialog or message box here fails the test.
            Type[] forms = { typeof(AmazonSearchForm), typeof(RakutenSearchForm), typeof(RakutenBooksSearchForm) };
            for (int kind = 0; kind < 3; kind++)
            {
                SweetMagicQueryTemplate template = SweetMagicControl.getInstance().rootQueryCategory.templates[kind];
                // The stored template's menu item opens its search form filled from the saved
                // query, which the "Magic" check confirms.
                FormDriver.WithDialogs(() => template.menuItem.PerformClick(), form =>
                {
                    Assert.IsType(forms[kind], form);
                    object control = FormDriver.Get<object>(form, "searchControl");
                    Assert.Equal("Magic", FormDriver.Get<TextBox>(control, "txtKeyword").Text);
                    FormDriver.SetText(control, "txtKeyword", "Cheese");
                    FormDriver.SetText(form, "txtQueryName", "cheese " + kind);
                    FormDriver.ClickOK(form, "btnOK_Click");
                });
                // Saving the renamed template also updates the menu item text.
                Assert.Equal("cheese " + kind, template.menuItem.Text);
            }
            stored = new SweetMagicLogic(option).getQueryTemplate().templates;
            Assert.Equal(new[] { "cheese 0", "cheese 1", "cheese 2" }, stored.ConvertAll(t => t.templateName));
            stored[1].loadFromFile();
            // Rakuten Ichiba keeps its keyword on rakutenCondition and Rakuten Books keeps it on
            // booksCondition, which needs a cast to the class that has keyword.
            Assert.Equal("Cheese", stored[1].query.rakutenCondition.keyword);
            stored[2].loadFromFile();
            Assert.Equal("Cheese", ((BooksSearchQuery)stored[2].query.booksCondition).keyword);
        }

        [Fact]
        public void SearchFormsRefuseANameTheLoaderRefusesAMissingKeywordAndAReversedPageRange()
        {
            // Holds the text of the last message box a handler answered; the assertions read it
            // after each dialog run.
            string message = null;
            FormDriver.WithDialogs(() => FormDriver.Click(new SweetMagicForm(), "mnuNewQueryTemplate_Click"), form =>
            {
                if (form is CondTypeSelectForm)
                {
                    // No radio is changed here; the search form is then filled as kind 0.
                    FormDriver.ClickOK(form, "btnOK_Click");
                }
                else if (form is SearchFormBase)
                {
                    FormDriver.SetText(form, "txtQueryName", "a-b");
                    FillSearch(form, 0, "Magic");
                    FormDriver.ClickOK(form, "btnOK_Click");
                    // A refused name leaves the form open with DialogResult None; setting Cancel
                    // closes the modal form.
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    form.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    message = FormDriver.AnswerMessageBox(form);
                }
            });
            Assert.Contains("クエリ名", message);
            // The refusal leaves nothing in storage.
            Assert.Empty(new SweetMagicLogic(option).getQueryTemplate().templates);

            RakutenSearchForm rakuten = new RakutenSearchForm();
            FormDriver.SetText(rakuten, "txtQueryName", "q");
            // Kind 1 with an empty keyword.
            FillSearch(rakuten, 1, "");
            FormDriver.WithDialogs(() => FormDriver.ClickOK(rakuten, "btnOK_Click"), box => message = FormDriver.AnswerMessageBox(box));
            Assert.Equal(DialogResult.None, rakuten.DialogResult);
            Assert.Contains("キーワード", message);

            RakutenBooksSearchForm books = new RakutenBooksSearchForm();
            FormDriver.SetText(books, "txtQueryName", "q");
            // The books form is saved without FillSearch, so no search type is chosen.
            FormDriver.WithDialogs(() => FormDriver.ClickOK(books, "btnOK_Click"), box => message = FormDriver.AnswerMessageBox(box));
            Assert.Equal(DialogResult.None, books.DialogResult);
            Assert.Contains("検索種別", message);

            AmazonSearchForm amazon = new AmazonSearchForm();
            FormDriver.SetText(amazon, "txtQueryName", "q");
            FillSearch(amazon, 0, "Magic");
            object control = FormDriver.Get<object>(amazon, "searchControl");
            // The minimum page is set above the maximum page.
            FormDriver.Get<NumericUpDown>(control, "numMinPage").Value = 3;
            FormDriver.Get<NumericUpDown>(control, "numMaxPage").Value = 2;
            FormDriver.WithDialogs(() => FormDriver.ClickOK(amazon, "btnOK_Click"), box => message = FormDriver.AnswerMessageBox(box));
            Assert.Equal(DialogResult.None, amazon.DialogResult);
            // condition stays null, so the refused input produces no query.
            Assert.Null(amazon.condition);
            Assert.Contains("ページ", message);
        }

        [Fact]
        public void BrowseNodeChildrenAreFetchedAndStored()
        {
            BrowserNodeDlg dlg = new BrowserNodeDlg(null);
            TreeView tree = FormDriver.Get<TreeView>(dlg, "treeView");
            // The tree raises AfterSelect once its window exists, as when the dialog is shown.
            Assert.NotEqual(IntPtr.Zero, tree.Handle);
            // The stored node checked at the end gets its children from this selection.
            foreach (TreeNode node in tree.Nodes)
            {
                if (((BrowserNodeInfo)node.Tag).browserNodeId == "465610")
                {
                    tree.SelectedNode = node;
                }
            }
            // OK records the selected node in selectBrowserNode.
            FormDriver.ClickOK(dlg, "btnOK_Click");
            Assert.Equal("465610", dlg.selectBrowserNode.browserNodeId);

            // The children are read back through AmazonLogic, which shows they reached storage and
            // not only the tree.
            BrowserNodeInfo stored = new AmazonLogic().getBrowserNode().Find(n => n.browserNodeId == "465610");
            Assert.Equal(new[] { "466280", "466298" }, stored.childList.ConvertAll(n => n.browserNodeId));
        }

        [Fact]
        public void GenreChildrenAreFetchedAndStored()
        {
            GenreInfoDlg dlg = new GenreInfoDlg(null);
            TreeView tree = FormDriver.Get<TreeView>(dlg, "treeView");
            // The tree raises AfterSelect once its window exists, as when the dialog is shown.
            Assert.NotEqual(IntPtr.Zero, tree.Handle);
            // Selecting the first node fills in its children, which must exist before the next
            // line selects Nodes[0].Nodes[0].
            tree.SelectedNode = tree.Nodes[0];
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            FormDriver.ClickOK(dlg, "btnOK_Click");
            Assert.Equal("110000", dlg.selectGenreInfo.genreId);

            // The stored tree holds the root's three children and the first child's two, one level
            // for each selection above.
            RakutenGenreInfo stored = new SQLiteRakutenLogic(SweetMagicQueryType.rakuten).getGenreInfo();
            Assert.Equal(new[] { "110000", "120000", "130000" }, stored.children.ConvertAll(g => g.genreId));
            Assert.Equal(new[] { "110100", "110200" }, stored.children[0].children.ConvertAll(g => g.genreId));
        }
    }
}
