/*
 * Drives the project window through its click handlers. It builds a project with an Amazon keyword
 * query, an Ichiba ranking query, a CSV action copied from a template and, in some tests, a
 * content action, then saves, reopens and runs it and checks the written files against fresh
 * searches. For each test the constructor makes a new database home, initializes the shared
 * control and option objects, and moves the trial date two weeks ahead with no share-code
 * analysis; Dispose restores those two option values. Every handler call goes through Drive, which
 * sends dialogs to a per-call callback and records each answered message box in order. NewProject
 * expects exactly one message and clears the list before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvroLin.SweetMagic;
using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.rakuten;
using EvroLin.SweetMagic.rakuten.data;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// Projects built, saved, opened and run through the project window's own handlers and the
    /// dialogs it opens, against the web-service stand-in.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// The option object shared through the control; tests change its trialDate, so the
        /// constructor keeps the two values it overrides and Dispose writes them back.
        /// </summary>
        private readonly OptionInfo option;
        private readonly DateTime trialDate;
        private readonly evrolin.shareware.data.AnalyzeInfo shareCode;
        /// <summary>
        /// Each test instance gets its own temporary folder, and every output (list.csv, page.html,
        /// list.swmt, sweets.swmp) is written there, so existence checks see only this test's
        /// files.
        /// </summary>
        private readonly string dir = TestEnv.TempDir();
        /// <summary>
        /// Message-box texts in the order they appeared. Drive appends to it and tests compare
        /// whole sequences, so it is cleared before each phase whose messages are checked.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public ProjectTests()
        {
            // The database is created before InitializeControl, so the control starts from a fresh
            // store.
            TestEnv.NewDatabaseHome().createDatabase();
            option = TestEnv.InitializeControl();
            trialDate = option.trialDate;
            shareCode = option.shareCodeAnalyze;
            // A future trial date and no share-code analysis set the licence state the tests start
            // from; AfterTheTrialOnlyAProjectWithoutContentRuns later moves the date into the
            // past.
            option.trialDate = DateTime.Now.AddDays(14);
            option.shareCodeAnalyze = null;
        }

        /// <summary>
        /// xUnit calls this after each test, so a later test never inherits the changed trial date
        /// or the cleared share-code analysis.
        /// </summary>
        public void Dispose()
        {
            option.trialDate = trialDate;
            option.shareCodeAnalyze = shareCode;
        }

        /// <summary>
        /// Calls a handler of form; each dialog it opens goes to answer first (true when
        /// answered), message boxes are answered Yes/OK and recorded, the wait form runs itself.
        /// </summary>
        private void Drive(object form, string handler, Func<Form, bool> answer = null)
        {
            FormDriver.WithDialogs(() => FormDriver.Click(form, handler), f =>
            {
                // By precedence this reads (answer handled it) or (it is the wait form). A wait
                // form is left to finish by itself. Any other form must be a message box,
                // otherwise the test fails naming the form's type.
                if (answer != null && answer(f) || f is WaitMessageForm)
                {
                    return;
                }
                Assert.True(FormDriver.IsMessageBox(f), "unexpected " + f.GetType().Name);
                // AnswerMessageBox returns the box's text, which is kept for the ordered
                // assertions.
                messages.Add(FormDriver.AnswerMessageBox(f));
            });
        }

        /// <summary>
        /// A query through CondTypeSelectForm and the search form: kind 0 Amazon keyword "Magic"
        /// in Books, kind 1 Rakuten Ichiba ranking over all genres.
        /// </summary>
        private void AddQuery(SweetMagicProjectForm form, int kind, string name)
        {
            Drive(form, "mnuQueryAdd_Click", f =>
            {
                if (f is CondTypeSelectForm)
                {
                    // The radio index is the kind: 0 leads to the Amazon search form, 1 to the
                    // Ichiba one.
                    FormDriver.Get<RadioButton[]>(f, "radios")[kind].Checked = true;
                    FormDriver.ClickOK(f, "btnOK_Click");
                    return true;
                }
                // Returning false hands message boxes and the wait form back to Drive's default
                // handling.
                if (!(f is SearchFormBase))
                {
                    return false;
                }
                FormDriver.SetText(f, "txtQueryName", name);
                object control = FormDriver.Get<object>(f, "searchControl");
                // Index 5 in the Amazon search-index list and index 1 in the Ichiba search-type
                // list pick Books and the ranking search. The save-and-open test later checks the
                // ranking choice through rakutenCondition.searchType.
                FormDriver.Get<ComboBox>(control, kind == 0 ? "cmbSearchIndex" : "cmbSearchType").SelectedIndex = kind == 0 ? 5 : 1;
                if (kind == 0)
                {
                    FormDriver.SetText(control, "txtKeyword", "Magic");
                }
                FormDriver.Click(f, "btnOK_Click");
                return true;
            });
        }

        /// <summary>
        /// A CSV template "list" (one Amazon input, columns asin and title, output list.csv in
        /// the temporary folder) saved into the root CSV category, then added to the project
        /// through SelectTemplateDlg and InputMappingDlg with the mapping the dialog proposes.
        /// </summary>
        private void AddCsvFromTemplate(SweetMagicProjectForm form)
        {
            SweetMagicCSVDefine csv = new SweetMagicCSVDefine();
            csv.csvName = "list";
            csv.fileName = Path.Combine(dir, "list.csv");
            // createArgList turns the single query named book into the template's one input. Both
            // members refer to args[0], and InputMappingDlg later links that input to a project
            // query.
            csv.args = new SweetMagicTemplateLogic().createArgList(new List<SweetMagicQuery> { TestEnv.AmazonQuery("book", "x") }, SweetMagicActionType.csv);
            csv.memberList = new List<EvroLin.SweetMagic.template.SweetMagicMemberInfo> {
                TestEnv.Member(csv.args[0], "asin"), TestEnv.Member(csv.args[0], "attributes.title") };
            csv.joinKeyList = new List<SweetMagicJoinKeyInfo>();
            // The template is saved to list.swmt and also added to the in-memory root category;
            // SelectTemplateDlg's list box is then given this same object as its selected item.
            SweetMagicCSVCategory root = SweetMagicControl.getInstance().rootCSVCategory;
            SweetMagicCSVTemplate template = new SweetMagicCSVTemplate();
            template.templateName = "list";
            template.csvDefine = csv;
            template.category = root;
            template.fileName = Path.Combine(dir, "list.swmt");
            template.save();
            root.templates.Add(template);

            Drive(form, "mnuCSVAddTemplate_Click", f =>
            {
                if (f is SelectTemplateDlg)
                {
                    FormDriver.Get<ListBox>(f, "lstTemplate").SelectedItem = template;
                    FormDriver.ClickOK(f, "btnOK_Click");
                    return true;
                }
                if (f is InputMappingDlg)
                {
                    // Single fails unless the dialog shows exactly one mapping box. Its proposed
                    // link must already be magic, the Amazon query NewProject adds before ranking.
                    ComboBox box = FormDriver.Get<List<ComboBox>>(f, "mappingBoxes").Single();
                    Assert.Equal("magic", ((SweetMagicArgInfo)box.SelectedItem).linkQuery.queryName);
                    FormDriver.ClickOK(f, "btnOK_Click");
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// A new content action "page" (page.html) over every project input, filled in
        /// ContentEditDlg and saved through its own check.
        /// </summary>
        private void AddContent(SweetMagicProjectForm form)
        {
            Drive(form, "mnuContentAdd_Click", f =>
            {
                if (!(f is ContentEditDlg))
                {
                    return false;
                }
                FormDriver.SetText(f, "txtContentsName", "page");
                FormDriver.SetText(f, "txtFileName", Path.Combine(dir, "page.html"));
                // Loops over the ranking query's items, writing rank and itemCode on separate
                // lines, and ends with magic's totalResultCount. The save-and-open test reads
                // page.html line by line against exactly this layout.
                FormDriver.SetText(f, "txtContents",
                    "<swt:for var=\"it\" items=\"ranking.items\">\n{{it.rank}}\n{{it.itemCode}}\n</swt:for>\n{{magic.totalResultCount}}");
                FormDriver.ClickOK(f, "btnSave_Click");
                return true;
            });
        }

        /// <summary>
        /// A new project with the queries "magic" (Amazon) and "ranking" (Ichiba) and the CSV
        /// action "list" on "magic".
        /// </summary>
        private SweetMagicProjectForm NewProject()
        {
            SweetMagicProjectForm form = new SweetMagicProjectForm();
            FormDriver.SetText(form, "txtProjectName", "sweets");
            AddQuery(form, 0, "magic");
            AddQuery(form, 1, "ranking");
            AddCsvFromTemplate(form);
            // The query dialogs finish without a message box, so the list holds only the
            // template-copy notice; it is cleared so callers start from empty.
            Assert.Equal(new[] { "CSVテンプレート（名前：list）のコピーを追加しました。" }, messages);
            messages.Clear();
            return form;
        }

        private static string[] Rows(ListView list)
        {
            // Each row becomes "name/second column", e.g. "magic/Amazon"; every row must have at
            // least one subitem.
            return list.Items.Cast<ListViewItem>().Select(i => i.Text + "/" + i.SubItems[1].Text).ToArray();
        }

        private static void Select(ListView list, string text)
        {
            // Reading Handle makes WinForms create the list view's native control before selection
            // changes. Then null selects every item, and any other text selects only the items
            // whose text matches.
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            foreach (ListViewItem item in list.Items)
            {
                item.Selected = text == null || item.Text == text;
            }
        }

        /// <summary>
        /// The CSV rows are the asin and title of each item the Amazon query finds.
        /// </summary>
        private void AssertCsv(SweetMagicQuery amazon)
        {
            // Repeats the Amazon search with the configured keys. list.csv must hold its ten
            // results in order as asin,title lines.
            List<AmazonItemInfo> items = new AmazonLib(option.amazon.accessKeyId, option.amazon.secretKey, option.amazon.associateTag)
                .itemSearch(amazon.amazonCondition).resultList;
            Assert.Equal(10, items.Count);
            Assert.Equal(items.Select(it => it.asin + "," + it.attributes.title), File.ReadAllLines(Path.Combine(dir, "list.csv")));
        }

        [Fact]
        public void ProjectIsBuiltSavedOpenedAgainAndRunWritingBothFiles()
        {
            SweetMagicProjectForm form = NewProject();
            AddContent(form);
            string path = Path.Combine(dir, "sweets.swmp");
            // The save handler opens a file dialog. Message boxes and forms outside
            // System.Windows.Forms, such as the wait form, return false here so Drive handles them
            // as usual.
            Drive(form, "btnProjectSave_Click", f =>
            {
                if (f.GetType().Namespace != "System.Windows.Forms" || FormDriver.IsMessageBox(f))
                {
                    return false;
                }
                // Mono's SaveFileDialog is a form: type the name into its editable file-name box
                // and press its accept (save) button.
                Assert.Equal("プロジェクトファイルの保存先の指定", f.Text);
                ComboBox name = Controls(f).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                ((Button)f.AcceptButton).PerformClick();
                return true;
            });
            // The save notice is the only message, so choosing the file raised no box.
            Assert.Equal(new[] { "プロジェクトを保存しました。" }, messages);
            Assert.True(File.Exists(path));

            // A fresh project object is loaded from the saved file and a second window opened on
            // it, so the lists and the run below depend only on what was written to disk.
            SweetMagicProjectInfo project = new SweetMagicProjectInfo();
            project.loadFromFile(path);
            SweetMagicProjectForm opened = new SweetMagicProjectForm(project);
            Assert.Equal(new[] { "magic/Amazon", "ranking/楽天市場" }, Rows(FormDriver.Get<ListView>(opened, "lstQueryList")));
            Assert.Equal(new[] { "list/CSV", "page/コンテンツ" }, Rows(FormDriver.Get<ListView>(opened, "lstActionList")));
            // The ranking choice made by index in AddQuery survives the save and load.
            Assert.Equal(RakutenSearchType.rankingSearch, project.queryList[1].rakutenCondition.searchType);

            messages.Clear();
            // Drive answers Yes to the run confirmation, and the run then reports completion.
            Drive(opened, "btnProjectRun_Click");
            Assert.Equal(new[] { "現在の設定でプロジェクトを実行しますか？", "プロジェクトを実行しました。" }, messages);
            AssertCsv(project.queryList[0]);
            // Repeats the ranking search with the configured auth. For each of the 16 items,
            // page.html must have its 1-based position and then its itemCode, e.g. "1" and the
            // first itemCode, and finally "25" from magic's totalResultCount.
            List<RakutenItemInfo> ranked = new RakutenShopApi(option.rakuten.createAuthInfo()).rankSearch(project.queryList[1].rakutenCondition).items;
            Assert.Equal(16, ranked.Count);
            string[] page = File.ReadAllLines(Path.Combine(dir, "page.html"));
            Assert.Equal(ranked.SelectMany((it, i) => new[] { (i + 1).ToString(), it.itemCode }).Concat(new[] { "25" }), page);
        }

        [Fact]
        public void QueryUsedByAnActionIsNotDeleted()
        {
            SweetMagicProjectForm form = NewProject();
            ListView queries = FormDriver.Get<ListView>(form, "lstQueryList");
            // Selecting every row deletes both queries at once: ranking, used by no action, is
            // removed, while magic, used by list, stays and the refusal message is recorded.
            Select(queries, null);
            Drive(form, "mnuQueryDelete_Click");
            Assert.Contains("データ名（magic）は、アクションで使用されているので削除できません。", messages);
            Assert.Equal(new[] { "magic/Amazon" }, Rows(queries));
        }

        [Fact]
        public void AfterTheTrialOnlyAProjectWithoutContentRuns()
        {
            SweetMagicProjectForm form = NewProject();
            AddContent(form);
            // With yesterday's trial date the project, which still holds page, is refused before
            // any file is written, and adding content is disabled.
            option.trialDate = DateTime.Now.AddDays(-1);
            Drive(form, "btnProjectRun_Click");
            Assert.Equal(new[] { "シェアウェアライセンスがないため、コンテンツを含むプロジェクトを実行できません。" }, messages);
            Assert.False(File.Exists(Path.Combine(dir, "list.csv")));
            Assert.False(FormDriver.Get<ToolStripMenuItem>(form, "mnuContentAdd").Enabled);

            // After the content action is deleted, the same project runs and writes list.csv but
            // no page.html.
            Select(FormDriver.Get<ListView>(form, "lstActionList"), "page");
            Drive(form, "mnuActionDelete_Click");
            // Cleared after the delete so only the run's messages are compared.
            messages.Clear();
            Drive(form, "btnProjectRun_Click");
            Assert.Equal(new[] { "現在の設定でプロジェクトを実行しますか？", "プロジェクトを実行しました。" }, messages);
            AssertCsv(form.projectInfo.queryList[0]);
            Assert.False(File.Exists(Path.Combine(dir, "page.html")));
        }

        /// <summary>
        /// Depth-first walk that yields each child before its descendants; it is used to find the
        /// save dialog's file-name box wherever it is nested.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in Controls(child))
                {
                    yield return grandchild;
                }
            }
        }
    }
}
