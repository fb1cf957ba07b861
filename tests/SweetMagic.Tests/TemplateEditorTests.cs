/*
 * Creates CSV and content templates through the main window's menu handlers, answering the
 * editors' nested dialogs, and then reads the saved templates back through SweetMagicLogic and
 * loadFromFile to check them. AddInput queues an input's name and service index and then clicks
 * the add handler, and Answer dequeues that entry when SelectInputDataDlg appears, so each
 * AddInput call must lead to exactly one such dialog. Answer also picks the root category, sets
 * the join's right side to the second entry, and records the text of any other form as a message
 * box. The last test drives the input-name and join dialogs directly, without the main window.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using EvroLin.SweetMagic;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.template;
using Xunit;

namespace SweetMagic.Tests
{
    /// <summary>
    /// CSV and content templates made in CSVSetDlg and ContentEditDlg from the main window.
    /// </summary>
    public class TemplateEditorTests
    {
        private readonly OptionInfo option;
        private readonly SweetMagicForm main;
        /// <summary>
        /// Pending inputs as {name, service index as text}, in the order the add handler will ask
        /// for them.
        /// </summary>
        private readonly Queue<string[]> inputs = new Queue<string[]>();

        public TemplateEditorTests()
        {
            TestEnv.NewDatabaseHome().createDatabase();
            option = TestEnv.InitializeControl();
            // A fresh main window per test, whose new-template handlers the tests click.
            main = new SweetMagicForm();
        }

        /// <summary>
        /// The member node whose reference name ("input.member") is given.
        /// </summary>
        private static TreeNode Select(Form form, string referenceName)
        {
            // Depth-first search of the whole argument tree using an explicit stack. Only nodes
            // tagged with a SweetMagicMemberInfo are compared; the first match is selected so the
            // next handler acts on it, and a name that is not found throws.
            TreeView tree = FormDriver.Get<TreeView>(form, "treeArgs");
            Stack<TreeNode> nodes = new Stack<TreeNode>();
            foreach (TreeNode node in tree.Nodes)
            {
                nodes.Push(node);
            }
            while (nodes.Count > 0)
            {
                TreeNode node = nodes.Pop();
                SweetMagicMemberInfo member = node.Tag as SweetMagicMemberInfo;
                if (member != null && member.referenceName == referenceName)
                {
                    tree.SelectedNode = node;
                    return node;
                }
                foreach (TreeNode child in node.Nodes)
                {
                    nodes.Push(child);
                }
            }
            throw new KeyNotFoundException(referenceName);
        }

        /// <summary>
        /// Adds an input through SelectInputDataDlg: its name and the index of its service.
        /// </summary>
        private void AddInput(Form editor, string name, int service)
        {
            // Queued before the click because the dialog opens inside the handler.
            inputs.Enqueue(new[] { name, service.ToString() });
            FormDriver.Click(editor, "mnuAddArg_Click");
        }

        /// <summary>
        /// Answers the dialogs the editors open: inputs from the queue, the root category, Yes
        /// or OK to messages (whose texts are kept).
        /// </summary>
        private void Answer(Form form, List<string> messages)
        {
            if (form is SelectInputDataDlg)
            {
                string[] input = inputs.Dequeue();
                FormDriver.SetText(form, "txtName", input[0]);
                FormDriver.Get<ComboBox>(form, "cmbService").SelectedIndex = int.Parse(input[1]);
                FormDriver.ClickOK(form, "btnOK_Click");
            }
            else if (form is SelectCategoryDlg)
            {
                TreeView tree = FormDriver.Get<TreeView>(form, "treeViewCategory");
                // The first node is the root category, which receives the new template.
                tree.SelectedNode = tree.Nodes[0];
                FormDriver.ClickOK(form, "btnSelect_Click");
            }
            else if (form is CSVCondDlg)
            {
                // With keys a.asin and r.itemCode, index 1 is r.itemCode, as the saved join shows.
                FormDriver.Get<ComboBox>(form, "cmbRight").SelectedIndex = 1;
                FormDriver.ClickOK(form, "btnOK_Click");
            }
            else
            {
                messages.Add(FormDriver.AnswerMessageBox(form));
            }
        }

        [Fact]
        public void CsvTemplateWithTwoInputsKeysAndAJoinIsSavedAndLoadedBack()
        {
            List<string> messages = new List<string>();
            FormDriver.WithDialogs(() => FormDriver.Click(main, "mnuNewCSVTemplate_Click"), form =>
            {
                if (!(form is CSVSetDlg))
                {
                    Answer(form, messages);
                    return;
                }
                FormDriver.SetText(form, "txtCSVName", "joined");
                FormDriver.SetText(form, "txtFileName", "joined.csv");
                AddInput(form, "a", 0);
                AddInput(form, "r", 1);
                // Columns are added in this order, and the saved memberList must keep the same
                // order.
                foreach (string column in new[] { "r.itemName", "a.asin", "r.itemPrice" })
                {
                    Select(form, column);
                    FormDriver.Click(form, "mnuAddCSVList_Click");
                }
                // Both sides of the join are made keys first; the saved right value is checked for
                // isKey.
                foreach (string key in new[] { "a.asin", "r.itemCode" })
                {
                    Select(form, key);
                    FormDriver.Click(form, "mnuKeySet_Click");
                }
                // With a.asin selected, the merge handler opens CSVCondDlg, which Answer
                // completes.
                Select(form, "a.asin");
                FormDriver.Click(form, "mnuMergeDataQuery_Click");
                FormDriver.ClickOK(form, "btnOK_Click");
            });
            // The run may show messages, but none may mention an error or a setting.
            Assert.DoesNotContain(messages, m => m.Contains("エラー") || m.Contains("設定"));

            // The template is the first one stored in the root CSV category; loadFromFile reads
            // its definition from the template's file.
            SweetMagicCSVTemplate template = new SweetMagicLogic(option).getCSVTemplate().templates[0];
            Assert.Equal("joined", template.templateName);
            template.loadFromFile();
            SweetMagicCSVDefine csv = template.csvDefine;
            Assert.Equal(new[] { "r.itemName", "a.asin", "r.itemPrice" }, csv.memberList.ConvertAll(m => m.referenceName));
            Assert.Equal("a.asin", csv.joinKeyList[0].leftValue.referenceName);
            Assert.Equal("r.itemCode", csv.joinKeyList[0].rightValue.referenceName);
            Assert.True(csv.joinKeyList[0].rightValue.isKey);
        }

        /// <summary>
        /// Returns the collected message texts. If the content check refuses the save, DialogResult
        /// stays None and the editor is closed here.
        /// </summary>
        private List<string> SaveContentTemplate(string contents)
        {
            List<string> messages = new List<string>();
            FormDriver.WithDialogs(() => FormDriver.Click(main, "mnuNewContentTemplate_Click"), form =>
            {
                if (!(form is ContentEditDlg))
                {
                    Answer(form, messages);
                    return;
                }
                FormDriver.SetText(form, "txtContentsName", "page");
                FormDriver.SetText(form, "txtFileName", "page.html");
                AddInput(form, "items", 0);
                FormDriver.SetText(form, "txtContents", contents);
                FormDriver.ClickOK(form, "btnSave_Click");
                if (form.DialogResult == DialogResult.None)
                {
                    form.Close();
                }
            });
            return messages;
        }

        [Fact]
        public void ContentTemplateIsCheckedSavedAndLoadedBack()
        {
            // The loop reads items.resultList, so the input AddInput names items must exist for
            // the check to pass.
            string contents = "<swt:for var=\"it\" items=\"items.resultList\">{{it.asin}}</swt:for>";
            Assert.Empty(SaveContentTemplate(contents));

            SweetMagicContentTemplate template = new SweetMagicLogic(option).getContentTemplate().templates[0];
            template.loadFromFile();
            Assert.Equal(contents, template.contentsInfo.contents);
            Assert.Equal("items", template.contentsInfo.args[0].name);
            // Passes as long as the engine compiles the loaded contents with the loaded args
            // without throwing.
            new SweetMagicContentEngine(template.contentsInfo, template.contentsInfo.args).compile();
        }

        [Fact]
        public void ContentTemplateWithAnUnclosedTagIsRefused()
        {
            // An if tag that is never closed: the content check's message appears and no template
            // is stored.
            List<string> messages = SaveContentTemplate("<swt:if test=\"true\">open");
            Assert.Contains(messages, m => m.Contains("コンテンツチェック"));
            Assert.Empty(new SweetMagicLogic(option).getContentTemplate().templates);
        }

        [Fact]
        public void InputNamesMustBeScriptNamesAndJoinsNeedTwoInputs()
        {
            // The name a.b is refused with one message, and the dialog stays at DialogResult None.
            SelectInputDataDlg input = new SelectInputDataDlg(SelectInputDataMode.csv);
            FormDriver.SetText(input, "txtName", "a.b");
            List<string> messages = new List<string>();
            FormDriver.WithDialogs(() => FormDriver.ClickOK(input, "btnOK_Click"), box => messages.Add(FormDriver.AnswerMessageBox(box)));
            Assert.Equal(DialogResult.None, input.DialogResult);

            // Two Amazon inputs, a and b. The keys are a.asin, a.detailPageUrl and b.asin, with
            // a.asin as the left side.
            List<SweetMagicQuery> queries = new List<SweetMagicQuery> { TestEnv.AmazonQuery("a", "tea"), TestEnv.AmazonQuery("b", "tea") };
            List<SweetMagicArgInfo> args = new SweetMagicTemplateLogic().createArgList(queries, SweetMagicActionType.csv);
            List<SweetMagicMemberInfo> keys = new List<SweetMagicMemberInfo> {
                TestEnv.Member(args[0], "asin"), TestEnv.Member(args[0], "detailPageUrl"), TestEnv.Member(args[1], "asin") };
            CSVCondDlg cond = new CSVCondDlg(args, keys, keys[0]);
            // Index 1 pairs a.asin with a.detailPageUrl from the same input and is refused; index
            // 2, b.asin, is accepted and becomes the join's right value.
            FormDriver.Get<ComboBox>(cond, "cmbRight").SelectedIndex = 1;
            FormDriver.WithDialogs(() => FormDriver.ClickOK(cond, "btnOK_Click"), box => messages.Add(FormDriver.AnswerMessageBox(box)));
            Assert.Equal(DialogResult.None, cond.DialogResult);
            FormDriver.Get<ComboBox>(cond, "cmbRight").SelectedIndex = 2;
            FormDriver.ClickOK(cond, "btnOK_Click");
            Assert.Equal(DialogResult.OK, cond.DialogResult);
            Assert.Same(keys[2], cond.joinKeyInfo.rightValue);
            // One message from the name check and one from the refused join; the accepted OK shows
            // none.
            Assert.Equal(2, messages.Count);
        }
    }
}
