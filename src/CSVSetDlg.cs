/*
 * Edits one CSV output definition in a modal dialog built from two trees: treeArgs lists the
 * chosen input data and their nested members, and treeCSV holds join conditions under one root and
 * output columns under another. The constructors choose where an existing definition comes from
 * (an action, a template, or none), and init copies its arguments, join conditions and options
 * into the dialog's lists before drawing both trees. Context-menu handlers then change argList,
 * joinKeyList and keyList together with the matching tree nodes, so each list and its nodes must
 * stay in step. On save, btnOK_Click validates the input, builds a new definition with
 * getCSVDefine, and passes it to the optional validate and save callbacks before exposing it
 * through csvDefine.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.template;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.core;

namespace EvroLin.SweetMagic
{

    public partial class CSVSetDlg : Form
    {
        // 現在のインプットデータ
        private List<SweetMagicArgInfo> argList;
        // 指定可能なインプットデータ
        private List<SweetMagicArgInfo> maxArgList;
        // JOIN条件
        private List<SweetMagicJoinKeyInfo> joinKeyList;
        // キー項目
        private List<SweetMagicMemberInfo> keyList;
        // 編集対象のCSV定義
        private SweetMagicCSVDefine targetCSVDefine;

        /// <summary>
        /// Root of treeArgs; its direct children are one node per input datum, tagged with that
        /// datum's memberInfo, which is how the handlers tell a whole input datum from one of its
        /// members.
        /// </summary>
        private TreeNode rootNode;
        /// <summary>
        /// Root of the join condition branch of treeCSV; its children are tagged with
        /// SweetMagicJoinKeyInfo and must stay in the same order as joinKeyList, because
        /// removeJoinKey removes from both at a shared index.
        /// </summary>
        private TreeNode keyRootNode;
        /// <summary>
        /// Root of the output column branch; the order of its children is the column order that
        /// getCSVDefine writes into memberList, so moving a node reorders the output.
        /// </summary>
        private TreeNode csvRootNode;

        /// <summary>
        /// Optional callbacks that btnOK_Click calls, validation first and then save; a false
        /// result from either keeps the dialog open. Every constructor starts both as null.
        /// </summary>
        public SweetMagicDelegates.SweetMagicCSVSaveDelegate onCSVSave;
        public SweetMagicDelegates.SweetMagicCSVValidateDelegate onCSVValidate;

        /// <summary>
        /// Set only at the end of a successful btnOK_Click, so it stays null after a cancel or when
        /// every save attempt was refused.
        /// </summary>
        public SweetMagicCSVDefine csvDefine { get; set; }

        /// <summary>
        /// Set only by the template constructor, which reads the definition to edit from its
        /// csvDefine.
        /// </summary>
        public SweetMagicCSVTemplate csvTemplate { get; set; }

        /// <summary>
        /// Set by the action constructor, whose csvInfo becomes the definition to edit.
        /// </summary>
        public SweetMagicAction actionInfo { get; set; }

        // デフォルトコンストラクタ
        public CSVSetDlg()
        {
            InitializeComponent();

            targetCSVDefine = null;
            onCSVSave = null;
            onCSVValidate = null;

            argList = new List<SweetMagicArgInfo>();
            joinKeyList = new List<SweetMagicJoinKeyInfo>();
            keyList = new List<SweetMagicMemberInfo>();

            // init needs the three lists created above and targetCSVDefine already set; here it is
            // null, so the dialog starts with empty trees and blank fields.
            init();
        }

        // インプットデータ直接指定用コンストラクタ
        public CSVSetDlg(List<SweetMagicArgInfo> maxArgList)
        {
            InitializeComponent();

            targetCSVDefine = null;
            // A non-null maxArgList makes mnuAddArg_Click pick only from these arguments and turns
            // off changing an argument; contextMenuArgs_Opening applies that rule again each time
            // the menu opens.
            this.maxArgList = maxArgList;
            onCSVSave = null;
            onCSVValidate = null;

            argList = new List<SweetMagicArgInfo>();
            joinKeyList = new List<SweetMagicJoinKeyInfo>();
            keyList = new List<SweetMagicMemberInfo>();

            mnuModifyArg.Enabled = false;
            init();
        }

        // インプットデータ直接指定用コンストラクタ
        public CSVSetDlg(List<SweetMagicArgInfo> maxArgList, SweetMagicAction actionInfo)
        {
            InitializeComponent();

            this.actionInfo = actionInfo;
            // actionInfo must not be null, since its csvInfo is read at once; a null csvInfo just
            // starts the dialog empty.
            targetCSVDefine = actionInfo.csvInfo;
            this.maxArgList = maxArgList;
            onCSVSave = null;
            onCSVValidate = null;

            argList = new List<SweetMagicArgInfo>();
            joinKeyList = new List<SweetMagicJoinKeyInfo>();
            keyList = new List<SweetMagicMemberInfo>();

            init();
        }

        // テンプレート指定用コンストラクタ
        public CSVSetDlg(SweetMagicCSVTemplate template)
        {
            InitializeComponent();

            this.csvTemplate = template;
            // template must not be null, since its csvDefine is read at once; a null csvDefine
            // starts the dialog empty.
            targetCSVDefine = csvTemplate.csvDefine;
            onCSVSave = null;
            onCSVValidate = null;

            argList = new List<SweetMagicArgInfo>();
            joinKeyList = new List<SweetMagicJoinKeyInfo>();
            keyList = new List<SweetMagicMemberInfo>();

            init();
        }

        // 初期化
        private void init()
        {
            mnuEditItemName.Visible = false; // 見出し編集メニューを非表示にする

            if (targetCSVDefine != null)
            {
                // Arguments and conditions go into the dialog's own lists, so adding or removing
                // entries leaves targetCSVDefine's collections unchanged, while the element
                // objects themselves are shared.
                foreach (SweetMagicArgInfo arg in targetCSVDefine.args)
                {
                    argList.Add(arg);
                }

                foreach (SweetMagicJoinKeyInfo joinKey in targetCSVDefine.joinKeyList)
                {
                    joinKeyList.Add(joinKey);
                    // Both sides of every stored condition are seeded into keyList, so members
                    // already used in a join count as keys from the start.
                    keyList.Add(joinKey.leftValue);
                    keyList.Add(joinKey.rightValue);
                }

                chkDoubleQuot.Checked = targetCSVDefine.isDoubleQuot;
                chkShowCaption.Checked = targetCSVDefine.isShowCaption;
                txtFileName.Text = targetCSVDefine.fileName;
                txtCSVName.Text = targetCSVDefine.csvName;
            }

            // The roots keep fixed labels; image indexes 9, 10 and 11 of imageList1 give the
            // argument root and the two treeCSV roots their own icons.
            rootNode = treeArgs.Nodes.Add("引数リスト");
            rootNode.ImageIndex = 9;
            rootNode.SelectedImageIndex = 9;

            foreach (SweetMagicArgInfo arg in argList)
            {
                addArgMemberInfo(arg);
            }

            // JOIN候補
            keyRootNode = treeCSV.Nodes.Add("JOIN条件リスト");
            keyRootNode.ImageIndex = 10;
            keyRootNode.SelectedImageIndex = 10;


            // CSV出力候補
            csvRootNode = treeCSV.Nodes.Add("出力項目リスト");
            csvRootNode.ImageIndex = 11;
            csvRootNode.SelectedImageIndex = 11;


            // Both branches are filled last because treeViewaddJoinKey and treeViewAddCSVMember
            // add under keyRootNode and csvRootNode, which exist only from here on.
            addJoinKeyList();
            addCsvMemberList();
        }

        // テンプレート情報ツリーに出力するインプットデータを追加する
        private void addArgMemberInfo(SweetMagicArgInfo argInfo)
        {
            // An argument without memberInfo gets no node, so it stays in argList but can never be
            // selected in treeArgs.
            if (argInfo.memberInfo != null)
            {
                TreeNode node = rootNode.Nodes.Add(argInfo.name);
                node.Tag = argInfo.memberInfo;
                // Icons 0, 1 and 2 follow the three listed query types; any other dataType keeps
                // the tree's default ImageIndex of 0.
                switch (argInfo.dataType)
                {
                    case SweetMagicQueryType.amazon:
                        node.ImageIndex = 0;
                        node.SelectedImageIndex = 0;
                        break;
                    case SweetMagicQueryType.rakuten:
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        node.ImageIndex = 2;
                        node.SelectedImageIndex = 2;
                        break;
                }
                // Members are added recursively, so every nested member gets a node whose Tag is
                // its own SweetMagicMemberInfo.
                if (argInfo.memberInfo.memberList != null)
                {
                    foreach (SweetMagicMemberInfo memberInfo in argInfo.memberInfo.memberList)
                    {
                        addMemberInfo(node, memberInfo);
                    }
                }
            }
        }

        // テンプレート情報ツリーに出力するインプットデータを追加する
        private void insertArgMemberInfo(SweetMagicArgInfo argInfo, int nIndex)
        {
            if (argInfo.memberInfo != null)
            {
                // Same as addArgMemberInfo but places the node at nIndex, which mnuModifyArg_Click
                // uses to keep a replaced argument in its old position; nIndex must lie between 0
                // and the current child count.
                TreeNode node = rootNode.Nodes.Insert(nIndex, argInfo.name);
                node.Tag = argInfo.memberInfo;
                switch (argInfo.dataType)
                {
                    case SweetMagicQueryType.amazon:
                        node.ImageIndex = 0;
                        node.SelectedImageIndex = 0;
                        break;
                    case SweetMagicQueryType.rakuten:
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        node.ImageIndex = 2;
                        node.SelectedImageIndex = 2;
                        break;
                }
                if (argInfo.memberInfo.memberList != null)
                {
                    foreach (SweetMagicMemberInfo memberInfo in argInfo.memberInfo.memberList)
                    {
                        addMemberInfo(node, memberInfo);
                    }
                }
            }
        }

        // テンプレート情報ツリーに入力データメンバーを追加する
        private void addMemberInfo(TreeNode parentNode, SweetMagicMemberInfo memberInfo)
        {
            // Nodes in treeArgs show caption, while output column nodes show referenceName.
            TreeNode node = parentNode.Nodes.Add(memberInfo.caption);
            node.Tag = memberInfo;

            setMemberImageIndex(memberInfo, node);

                // The recursion follows the member nesting and stops at a null memberList.
                if (memberInfo.memberList != null)
                {
                    foreach (SweetMagicMemberInfo subMemberInfo in memberInfo.memberList)
                    {
                        addMemberInfo(node, subMemberInfo);
                    }
                }
        }

        // テンプレート情報ツリー上のメンバーの項目設定に対応したイメージを設定する
        private void setMemberImageIndex(SweetMagicMemberInfo memberInfo,TreeNode treeNode)
        {
            // Icon choice traced: a scalar string or primitive gets 5, or 7 when isKey is set; a
            // primitive array gets 6 whatever isKey says; any other type gets 4 if it is an array,
            // else 3. Callers run this again after changing isKey so that both trees show the
            // current state.
            if (memberInfo.dataType.IsPrimitive || memberInfo.dataType == typeof(string))
            {
                if (memberInfo.isArray == true)
                {
                    treeNode.ImageIndex = 6;
                    treeNode.SelectedImageIndex = 6;
                }
                else
                {
                    if (memberInfo.isKey == true)
                    {
                        treeNode.ImageIndex = 7;
                        treeNode.SelectedImageIndex = 7;
                    }
                    else
                    {
                        treeNode.ImageIndex = 5;
                        treeNode.SelectedImageIndex = 5;
                    }
                }
            }
            else
            {
                if (memberInfo.isArray == true)
                {
                    treeNode.ImageIndex = 4;
                    treeNode.SelectedImageIndex = 4;
                }
                else
                {
                    treeNode.ImageIndex = 3;
                    treeNode.SelectedImageIndex = 3;
                }
            }
        }

        // テンプレート情報ツリーにJOIN条件を追加する
        private void addJoinKeyList()
        {
            // Clearing first makes this a full rebuild, so after removeJoinKey it leaves exactly
            // one node per entry of joinKeyList, in the same order.
            keyRootNode.Nodes.Clear();

            foreach (SweetMagicJoinKeyInfo joinKeyInfo in joinKeyList)
            {
                treeViewaddJoinKey(joinKeyInfo);
            }
        }

        // テンプレート情報ツリーに出力CSV項目を追加する
        private void addCsvMemberList()
        {
            // Output columns come from targetCSVDefine, not from a working list; after start-up
            // the children of csvRootNode are the only record of the columns.
            csvRootNode.Nodes.Clear();

            if (targetCSVDefine != null)
            {
                foreach (SweetMagicMemberInfo csvMemberInfo in targetCSVDefine.memberList)
                {
                    treeViewAddCSVMember(csvMemberInfo);
                }
            }
        }

        // テンプレート情報ツリーにCSVメンバーを追加する
        private void treeViewAddCSVMember(SweetMagicMemberInfo memberInfo)
        {
            // The Tag is the same member object that tags its node in treeArgs, so key flags and
            // caption edits made through either tree apply to both.
            TreeNode node = csvRootNode.Nodes.Add(memberInfo.referenceName);
            node.Tag = memberInfo;

            setMemberImageIndex(memberInfo, node);
        }

        // 「設定を保存」ボタン
        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK carries DialogResult.OK, so a click would close the form; setting None on each
            // failure keeps it open with the user's input intact.
            if (validate() == false)
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // The definition is built before the callbacks so that both see exactly what would be
            // stored; csvDefine is set only after both accept it.
            SweetMagicCSVDefine csvDefine = getCSVDefine();
            if (onCSVValidate != null)
            {
                if (onCSVValidate.Invoke(this, csvDefine) == false)
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }

            // csvDefineをセーブする。
            if (onCSVSave != null)
            {
                if (onCSVSave.Invoke(this, csvDefine) == false)
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }

            this.csvDefine = csvDefine;
        }

        //　CSV項目の妥当性をチェック
        private bool validate()
        {
            // CSV名
            if (txtCSVName.Text.Trim().Length == 0)
            {
                // Checks run in a fixed order and stop at the first failure, so the user sees one
                // message at a time.
                MessageDlgUtil.ShowErrorMessage(this, "CSV名を設定してください。");
                return false;
            }

            // CSV出力先
            if (txtFileName.Text.Trim().Length == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "CSVファイルの出力先を設定してください。");
                return false;
            }

            // インプットデータ
            if (argList.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "入力データを設定してください。");
                return false;
            }

            // CSV出力項目
            if (csvRootNode.Nodes.Count == 0)
            {
                // Output columns are counted from the tree because they exist only as the children
                // of csvRootNode.
                MessageDlgUtil.ShowErrorMessage(this, "CSVに出力するデータ項目を設定してください。");
                return false;
            }

            // インプットデータが2つ以上指定されている場合は
            // JOIN条件を指定する必要がある
            if (argList.Count >= 2)
            {
                if (joinKeyList.Count == 0)
                {
                    MessageDlgUtil.ShowErrorMessage(this, "複数の入力データを指定した場合は、結合条件を設定する必要があります。");
                    return false;
                }
            }

            // JOIN条件で指定したインプットデータと、
            // リスト上に指定したインプットデータが整合するかチェック
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            // The messages below tie -1 to a key condition whose member belongs to none of the
            // listed input data, and -2 to an input datum left out of every condition; any other
            // result counts as valid.
            int chkResult = logic.isJoinKeyCheck(argList, joinKeyList);
            switch (chkResult)
            {
                case -1:
                    MessageDlgUtil.ShowErrorMessage(this, "キー条件に指定している項目を保持するインプットデータがありません。");
                    return false;
                case -2:
                    MessageDlgUtil.ShowErrorMessage(this, "キー条件を指定していないインプットデータがあります。");
                    return false;
            }

            return true;
        }

        // インプットデータを追加する
        private void mnuAddArg_Click(object sender, EventArgs e)
        {
            // インプットデータが直接指定されている場合は、
            // 指定されたインプットデータの中から選択する
            if (maxArgList != null)
            {
                // The local list hides the argList field; only this.argList changes below. With
                // maxArgList set, the user picks from the unused entries, otherwise
                // SelectInputDataDlg in csv mode builds a new argument.
                List<SweetMagicArgInfo> argList = createNoUsedArgList();
                if (argList.Count == 0)
                {
                    MessageDlgUtil.ShowInfoMessage(this, "追加可能なインプットデータはありません。");
                    return;
                }

                SelectArgInfoDlg dlg = new SelectArgInfoDlg(argList);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SweetMagicArgInfo argInfo = dlg.argInfo;
                    // The argument is appended to argList and, if it has memberInfo, to the end of
                    // rootNode's children, so both keep the same order.
                    this.argList.Add(argInfo);

                    addArgMemberInfo(argInfo);
                }
            }
            else
            {
                SelectInputDataDlg dlg = new SelectInputDataDlg(SelectInputDataMode.csv);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SweetMagicArgInfo argInfo = dlg.argInfo;
                    this.argList.Add(argInfo);

                    addArgMemberInfo(argInfo);
                }
            }

        }

        // 画面の設定からCSV定義を取得
        private SweetMagicCSVDefine getCSVDefine()
        {
            // The result shares argList and joinKeyList with the dialog instead of copying them,
            // while memberList is a new list filled from the output nodes in display order.
            SweetMagicCSVDefine csvDefine = new SweetMagicCSVDefine();
            csvDefine.csvName = txtCSVName.Text.Trim();
            csvDefine.fileName = txtFileName.Text.Trim();
            csvDefine.isDoubleQuot = chkDoubleQuot.Checked;
            csvDefine.isShowCaption = chkShowCaption.Checked;
            csvDefine.args = argList;
            csvDefine.joinKeyList = joinKeyList;

            csvDefine.memberList = new List<SweetMagicMemberInfo>();
            foreach (TreeNode node in csvRootNode.Nodes)
            {
                SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)node.Tag;
                csvDefine.memberList.Add(memberInfo);
            }

            // maxArgList travels with the definition, or null when the dialog was opened without
            // one.
            csvDefine.maxArgList = maxArgList;
            return csvDefine;
        }

        // 選択された項目をCSVリストに追加する
        private void mnuAddCSVList_Click(object sender, EventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "追加する項目を選択してください。");
                return;
            }

            // Every node of treeArgs except rootNode carries a SweetMagicMemberInfo, and an
            // argument node passes too when its memberInfo is primitive or string;
            // contextMenuArgs_Opening disables this item for the root.
            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;
            if (memberInfo.dataType.IsPrimitive == false && memberInfo.dataType != typeof(string))
            {
                MessageDlgUtil.ShowErrorMessage(this, "CSV出力項目に選択できるのは、基本データ型だけです。");
                return;
            }

            this.treeViewAddCSVMember(memberInfo);
        }
        
        // 選択された項目をCSVリストに追加する
        private void addCSVMemberInfo(SweetMagicMemberInfo memberInfo)
        {
            // Unlike treeViewAddCSVMember, this labels the node with caption and sets no icon.
            TreeNode node = csvRootNode.Nodes.Add(memberInfo.caption);
            node.Tag = memberInfo;
        }

        // インプットデータを削除する
        private void mnuDeleteArg_Click(object sender, EventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "削除する入力データを選択してください。");
                return;
            }

            TreeNode selectedTreeNode = treeArgs.SelectedNode;

            // IndexOf gives -1 for any node that is not a direct child of rootNode, so nested
            // members and rootNode itself are refused here.
            int index = rootNode.Nodes.IndexOf(selectedTreeNode);
            if (index == -1)
            {
                MessageDlgUtil.ShowErrorMessage(this, "インプットデータのメンバを削除することはできません。");
                return;
            }

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;
            // getArgInfo matches by reference against each argument's memberInfo, confirming that
            // the node stands for a whole input datum.
            SweetMagicArgInfo argInfo = getArgInfo(memberInfo);
            if (argInfo==null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "インプットデータのメンバを削除することはできません。");
                return;
            }

            if (MessageDlgUtil.ShowConfirmMessage(this, "指定したインプットデータを削除してもよろしいですか？") == DialogResult.Yes)
            {
                SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();

                // JOIN条件からインプットデータに関わる条件を削除する
                removeJoinKey(argInfo);

                // JOIN条件の再表示
                addJoinKeyList();

                // 出力用CSV項目からインプットデータに関わる項目を削除する
                removeCSVMember(argInfo);

                // argList shrinks only after removeCSVMember, which finds each column's owner
                // through getParentArgInfo over argList and would no longer match this argument
                // once it is gone.
                argList.Remove(argInfo);
                rootNode.Nodes.Remove(selectedTreeNode);

                MessageDlgUtil.ShowInfoMessage(this, "インプットデータを削除しました。");
            }

        }

        // 指定したインプットデータを参照するCSV項目を削除する
        private void removeCSVMember(SweetMagicArgInfo argInfo)
        {
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();

            // The index steps back after each removal so the node that slides into slot i is
            // tested too: with [A, B, C] and A removed at i = 0, B moves to 0, i becomes -1 and
            // the loop resumes at 0.
            for (int i = 0; i < csvRootNode.Nodes.Count; i++)
            {
                TreeNode node = csvRootNode.Nodes[i];
                SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)node.Tag;
                if (argInfo == logic.getParentArgInfo(argList, memberInfo))
                {
                    csvRootNode.Nodes.Remove(node);
                    i--;
                }
            }
        }
        
        // テンプレートメンバーから、テンプレート情報を取得
        private SweetMagicArgInfo getArgInfo(SweetMagicMemberInfo memberInfo)
        {
            // Returns the first argument whose memberInfo is this exact object, or null for a
            // nested member or an unknown one.
            SweetMagicArgInfo resultInfo = null;
            foreach (SweetMagicArgInfo argInfo in argList)
            {
                if (argInfo.memberInfo == memberInfo)
                {
                    resultInfo = argInfo;
                    break;
                }
            }
            return resultInfo;
        }

        // インプットデータを修正する
        private void mnuModifyArg_Click(object sender, EventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集するインプットデータを選択してください。");
                return;
            }

            TreeNode selectedTreeNode = treeArgs.SelectedNode;

            int index = rootNode.Nodes.IndexOf(selectedTreeNode);
            if (index == -1)
            {
                MessageDlgUtil.ShowErrorMessage(this, "インプットデータのメンバを変更することはできません。");
                return;
            }

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;

            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            SweetMagicArgInfo oldArgInfo = logic.getArgInfo(argList, memberInfo);
            if (oldArgInfo == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集するインプットデータを選択してください。");
                return;
            }

            SelectInputDataDlg dlg = new SelectInputDataDlg(oldArgInfo, SelectInputDataMode.csv);

            // The position is taken before the dialog opens so the replacement lands in the same
            // slot of argList.
            int listIndex = argList.IndexOf(oldArgInfo);

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                SweetMagicArgInfo argInfo = dlg.argInfo;
                // A different memberInfo means the argument's structure was replaced: the
                // conditions and columns built on the old members are dropped and its node is
                // rebuilt at index. The same memberInfo keeps everything and only refreshes the
                // labels.
                if (argInfo.memberInfo != oldArgInfo.memberInfo)
                {
                    // 設定を消す
                    removeJoinKey(oldArgInfo);

                    // CSV項目を削除
                    removeCSVMember(oldArgInfo);

                    argList[listIndex] = argInfo;

                    // The old node is removed before insertArgMemberInfo so that index again
                    // points at the vacated slot.
                    rootNode.Nodes.Remove(selectedTreeNode);

                    insertArgMemberInfo(argInfo, index);
                }
                else
                {
                    argList[listIndex] = argInfo;
                    selectedTreeNode.Text = argInfo.name;
                    modifyArgInfoText(argInfo);
                }
            }
        }

        /// <summary>
        /// Relabels the condition and column nodes that belong to argInfo, found through
        /// getParentArgInfo over argList, which by now holds argInfo in the old slot; the argument
        /// node is relabelled by the caller.
        /// </summary>
        private void modifyArgInfoText(SweetMagicArgInfo argInfo)
        {
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();

            foreach (TreeNode node in keyRootNode.Nodes)
            {
                SweetMagicJoinKeyInfo joinKeyInfo = (SweetMagicJoinKeyInfo)node.Tag;

                if (logic.getParentArgInfo(argList, joinKeyInfo.leftValue) == argInfo
                    || logic.getParentArgInfo(argList, joinKeyInfo.rightValue) == argInfo)
                {
                    node.Text = getJoinKeyString(joinKeyInfo);
                }

            }

            foreach (TreeNode node in csvRootNode.Nodes)
            {
                SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)node.Tag;

                if (logic.getParentArgInfo(argList, memberInfo) == argInfo)
                {
                    node.Text = memberInfo.referenceName;
                }
            }

        }

        // テンプレート情報ツリー上のノードのテキスト変更に伴って関連するテキストを書き換える
        private void modifyMemberInfoText(SweetMagicMemberInfo memberInfo)
        {
            // Pushes a changed caption to every place it appears: the member's node under its
            // argument in treeArgs, each join condition naming it, and its output column node.
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            SweetMagicArgInfo argInfo = logic.getParentArgInfo(argList, memberInfo);

            foreach (TreeNode node in rootNode.Nodes)
            {
                SweetMagicMemberInfo tmpInfo = (SweetMagicMemberInfo)node.Tag;

                // Only the argument that owns the member is searched, and getMemberInfoTreeNode
                // then walks down from that argument node.
                if (argInfo.memberInfo == tmpInfo)
                {
                    TreeNode targetNode = getMemberInfoTreeNode(memberInfo, node);
                    targetNode.Text = memberInfo.caption;
                    break;
                }
            }

            foreach (TreeNode node in keyRootNode.Nodes)
            {
                SweetMagicJoinKeyInfo joinKeyInfo = (SweetMagicJoinKeyInfo)node.Tag;

                if (joinKeyInfo.leftValue == memberInfo || joinKeyInfo.rightValue == memberInfo)
                {
                    node.Text = getJoinKeyString(joinKeyInfo);
                }

            }

            foreach (TreeNode node in csvRootNode.Nodes)
            {
                SweetMagicMemberInfo tmpInfo = (SweetMagicMemberInfo)node.Tag;

                if (memberInfo == tmpInfo)
                {
                    // The output node is relabelled with referenceName, not caption, matching
                    // treeViewAddCSVMember.
                    node.Text = memberInfo.referenceName;
                }
            }
        }

        // MemberInfoから、表示要素となるノードを取得する
        private TreeNode getMemberInfoTreeNode(
            SweetMagicMemberInfo memberInfo, 
            TreeNode targetNode)
        {
            // Recurses up parentInfo to the top member, which must be the Tag of targetNode, then
            // matches child Tags by reference one level per call on the way back. For C under B
            // under A, with targetNode tagged A: the call for A returns targetNode, the call for B
            // finds B among its children, and the call for C finds C among B's children. A member
            // missing at the top level yields null.
            TreeNode resultNode = null;
            if (memberInfo.parentInfo!=null)
            {
                TreeNode parentNode = getMemberInfoTreeNode(memberInfo.parentInfo, targetNode);
                foreach (TreeNode node in parentNode.Nodes)
                {
                    SweetMagicMemberInfo tmpInfo = (SweetMagicMemberInfo)node.Tag;
                    if (tmpInfo == memberInfo)
                    {
                        resultNode = node;
                        break;
                    }
                }
            }
            else
            {
                SweetMagicMemberInfo tmpInfo = (SweetMagicMemberInfo)targetNode.Tag;
                if (tmpInfo == memberInfo)
                {
                    resultNode = targetNode;
                }
            }

            return resultNode;
        }

        // JOIN条件を文言に直す
        private string getJoinKeyString(SweetMagicJoinKeyInfo joinKeyInfo)
        {
            // The label is the left referenceName, the symbol for joinType and the right
            // referenceName, separated by single spaces; both sides must be non-null.
            string str = joinKeyInfo.leftValue.referenceName
                + " " + SweetMagicTemplateLogic.getJoinSymbolString(joinKeyInfo.joinType) + " "
                + joinKeyInfo.rightValue.referenceName;
            return str;
        }
        
        // インプットデータの項目をキーに設定する
        private void mnuKeySet_Click(object sender, EventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "キー項目に設定するインプットデータを選択してください。");
                return;
            }

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;
            // The test refuses only scalar members of a type that is neither primitive nor string;
            // an array member passes whatever its element type.
            if (memberInfo.isArray == false && memberInfo.dataType.IsPrimitive == false && memberInfo.dataType != typeof(string))
            {
                MessageDlgUtil.ShowErrorMessage(this, "キー項目に選択できるのは、基本データ型だけです。");
                return;
            }

            // keyList decides key status, and isKey mirrors it on the member so
            // setMemberImageIndex can pick the key icon.
            if (keyList.Contains(memberInfo))
            {
                MessageDlgUtil.ShowWarningMessage(this, "項目："+memberInfo.caption+" は既にキー項目に追加されています。");
                return;
            }

            memberInfo.isKey = true;
            keyList.Add(memberInfo);
            setMemberImageIndex(memberInfo, treeArgs.SelectedNode);

            // The same member object may also be an output column, so its node there gets the new
            // icon too.
            TreeNode csvNode = getCSVMemberTreeNode(memberInfo);
            if (csvNode != null)
            {
                setMemberImageIndex(memberInfo, csvNode);
            }

            MessageDlgUtil.ShowInfoMessage(this, "項目：" + memberInfo.caption + " をキー項目に追加しました。");
        }

        /// <summary>
        /// Builds one join condition from the selected member: it needs two or more arguments and a
        /// key member, offering to make the member a key, then opens CSVCondDlg with every argument
        /// and key.
        /// </summary>
        private void mnuMergeDataQuery_Click(object sender, EventArgs e)
        {
            if (argList.Count <= 1)
            {
                MessageDlgUtil.ShowErrorMessage(this, "条件設定を行なうには、2つ以上のデータ項目が必要です。");
                return;
            }

            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "条件設定を行なうデータ項目を選択してください。");
                return;
            }

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;

            if (memberInfo.isArray == false && memberInfo.dataType.IsPrimitive == false && memberInfo.dataType != typeof(string))
            {
                MessageDlgUtil.ShowErrorMessage(this, "条件設定に使用できるのは、基本データ型だけです。");
                return;
            }

            if (keyList.Contains(memberInfo) == false)
            {
                // Answering Yes makes the member a key as mnuKeySet_Click does (isKey, keyList and
                // icons), so CSVCondDlg receives it among the keys and it can be released later.
                if(MessageDlgUtil.ShowConfirmMessage(this, "選択した項目はキー設定されていません。キー設定を行いますか？")== DialogResult.Yes)
                {
                    memberInfo.isKey = true;
                    keyList.Add(memberInfo);
                    setMemberImageIndex(memberInfo, treeArgs.SelectedNode);
                    TreeNode csvNode = getCSVMemberTreeNode(memberInfo);
                    if (csvNode != null)
                    {
                        setMemberImageIndex(memberInfo, csvNode);
                    }
                }
                else
                {
                    MessageDlgUtil.ShowInfoMessage(this, "条件設定に使用する場合は、キー登録を行なう必要があります。");
                    return;
                }
            }

            // CSVCondDlg gets the live argList and keyList plus the starting member; an accepted
            // condition is appended to joinKeyList and to the end of keyRootNode, keeping the two
            // in the same order.
            CSVCondDlg dlg = new CSVCondDlg(argList, keyList, memberInfo);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                SweetMagicJoinKeyInfo joinKeyInfo = dlg.joinKeyInfo;
                this.joinKeyList.Add(joinKeyInfo);
                treeViewaddJoinKey(joinKeyInfo);
            }

        }

        // テンプレートツリーに結合条件を追加する
        private void treeViewaddJoinKey(SweetMagicJoinKeyInfo joinKeyInfo)
        {
            // Appending keeps keyRootNode.Nodes[i] matched with joinKeyList[i] as long as every
            // caller also appends to the list.
            string keyStr = getJoinKeyString(joinKeyInfo);

            TreeNode node = keyRootNode.Nodes.Add(keyStr);
            node.ImageIndex = 8;
            node.SelectedImageIndex = 8;
            node.Tag = joinKeyInfo;
        }

        // CSV出力項目を一つ上に移動
        private void mnuUpCSVItem_Click(object sender, EventArgs e)
        {
            if (treeCSV.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "移動させる項目を選択してください。");
                return;
            }

            // Root nodes are refused here; the parent checks below then decide which branch the
            // node moves in.
            if (treeCSV.SelectedNode == csvRootNode || treeCSV.SelectedNode == keyRootNode)
            {
                MessageDlgUtil.ShowErrorMessage(this, "選択した項目は移動できません。");
                return;
            }

            TreeNode selectedNode = treeCSV.SelectedNode;

            // CSV項目
            if (selectedNode.Parent == csvRootNode)
            {
                SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)selectedNode.Tag;

                int index = csvRootNode.Nodes.IndexOf(selectedNode);
                if (index == 0)
                {
                    return;
                }

                // Remove followed by Insert at index - 1 swaps the node with the one above: at
                // index 2 it lands at 1 and the former node 1 shifts to 2. Only the tree changes,
                // since output order is read from the nodes at save time.
                csvRootNode.Nodes.Remove(selectedNode);

                csvRootNode.Nodes.Insert(index - 1, selectedNode);
                return;
            }


            if (selectedNode.Parent == keyRootNode)
            {
                SweetMagicJoinKeyInfo joinKeyInfo = (SweetMagicJoinKeyInfo)selectedNode.Tag;

                int index = keyRootNode.Nodes.IndexOf(selectedNode);
                if (index == 0)
                {
                    return;
                }

                keyRootNode.Nodes.Remove(selectedNode);
                keyRootNode.Nodes.Insert(index - 1, selectedNode);

                // Conditions exist both as nodes and in joinKeyList, so the list gets the same
                // move to keep the indexes paired for removeJoinKey.
                joinKeyList.Remove(joinKeyInfo);
                joinKeyList.Insert(index - 1, joinKeyInfo);
            }

        }

        // CSV出力項目を一つ下に移動
        private void mnuDownCSVItem_Click(object sender, EventArgs e)
        {
            if (treeCSV.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "移動させる項目を選択してください。");
                return;
            }

            if (treeCSV.SelectedNode == csvRootNode || treeCSV.SelectedNode == keyRootNode)
            {
                MessageDlgUtil.ShowErrorMessage(this, "選択した項目は移動できません。");
                return;
            }

            TreeNode selectedNode = treeCSV.SelectedNode;

            if (selectedNode.Parent == csvRootNode)
            {
                SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)selectedNode.Tag;

                int index = csvRootNode.Nodes.IndexOf(selectedNode);
                // The last node cannot move down. Otherwise, after removal index + 1 lands just
                // past the former next sibling: at index 1 of 3, removal leaves 2 nodes and
                // inserting at 2 makes it last.
                if (index == csvRootNode.Nodes.Count - 1)
                {
                    return;
                }

                csvRootNode.Nodes.Remove(selectedNode);

                csvRootNode.Nodes.Insert(index + 1, selectedNode);
                return;
            }

            if (selectedNode.Parent == keyRootNode)
            {
                SweetMagicJoinKeyInfo joinKeyInfo = (SweetMagicJoinKeyInfo)selectedNode.Tag;

                int index = keyRootNode.Nodes.IndexOf(selectedNode);
                if (index == keyRootNode.Nodes.Count - 1)
                {
                    return;
                }

                keyRootNode.Nodes.Remove(selectedNode);
                keyRootNode.Nodes.Insert(index + 1, selectedNode);

                // The list gets the same move as the nodes, keeping condition i and node i paired.
                joinKeyList.Remove(joinKeyInfo);
                joinKeyList.Insert(index + 1, joinKeyInfo);
            }
        }

        // CSV出力項目から削除
        private void mnuRemoveCSVItem_Click(object sender, EventArgs e)
        {
            if (treeCSV.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "CSV項目を選択してください。");
                return;
            }

            if (treeCSV.SelectedNode == csvRootNode || treeCSV.SelectedNode == keyRootNode)
            {
                MessageDlgUtil.ShowErrorMessage(this, "選択した項目は削除できません。");
                return;
            }

            // Condition nodes also live in treeCSV, so only direct children of csvRootNode pass,
            // and removing the node is the whole deletion because output columns have no separate
            // list.
            if (treeCSV.SelectedNode.Parent != csvRootNode)
            {
                MessageDlgUtil.ShowErrorMessage(this, "CSV項目を選択してください。");
                return;
            }

            if (MessageDlgUtil.ShowConfirmMessage(this, "選択した項目をCSV出力項目から削除してもよろしいですか？") == DialogResult.Yes)
            {
                TreeNode selectedNode = treeCSV.SelectedNode;

                csvRootNode.Nodes.Remove(selectedNode);

                MessageDlgUtil.ShowInfoMessage(this, "選択した項目を削除しました。");
            }
        }

        // CSV出力項目を編集
        private void mnuModifyCSVItem_Click(object sender, EventArgs e)
        {
            if (treeCSV.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "CSV項目を選択してください。");
                return;
            }

            if (treeCSV.SelectedNode == csvRootNode || treeCSV.SelectedNode == keyRootNode)
            {
                MessageDlgUtil.ShowErrorMessage(this, "選択した項目は編集できません。");
                return;
            }

            if (treeCSV.SelectedNode.Parent != csvRootNode)
            {
                MessageDlgUtil.ShowErrorMessage(this, "CSV項目を選択してください。");
                return;
            }

            TreeNode selectedNode = treeCSV.SelectedNode;

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)selectedNode.Tag;
            CSVCaptionDlg dlg = new CSVCaptionDlg(memberInfo.caption);
            string orgCaption = memberInfo.caption;
            if (dlg.ShowDialog(this) == DialogResult.OK && dlg.caption.Equals(orgCaption) == false)
            {
                // The caption changes on the shared member object, so its node in treeArgs and any
                // condition naming it are relabelled as well; a cancelled or unchanged caption
                // skips all of this.
                memberInfo.caption = dlg.caption;
                modifyMemberInfoText(memberInfo);

            }

        }

        // テンプレートメンバーの見出し変更
        private void mnuEditItemName_Click(object sender, EventArgs e)
        {
            // init hides this menu item; when shown, it edits the caption from the treeArgs side
            // with the same rules as mnuModifyCSVItem_Click.
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "見出しを編集する項目を選択してください。");
                return;
            }

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;

            if (memberInfo.dataType.IsPrimitive == false && memberInfo.dataType != typeof(string))
            {
                MessageDlgUtil.ShowErrorMessage(this, "見出し編集を行なえるのは、基本データ項目だけです。");
                return;
            }

            CSVCaptionDlg dlg = new CSVCaptionDlg(memberInfo.caption);
            string orgCaption = memberInfo.caption;
            if (dlg.ShowDialog(this) == DialogResult.OK && dlg.caption.Equals(orgCaption)==false)
            {
                memberInfo.caption = dlg.caption;
                modifyMemberInfoText(memberInfo);
            }
        }

        /// <summary>
        /// Recomputes the item state on every opening because the same menu serves the root, the
        /// argument nodes and the nested members.
        /// </summary>
        private void contextMenuArgs_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                e.Cancel = true;
                return;
            }

            // For the root only adding an argument stays usable; the key items keep whatever
            // visibility the last opening gave them.
            if (treeArgs.SelectedNode == rootNode)
            {
                mnuModifyArg.Enabled = false;
                mnuDeleteArg.Enabled = false;
                mnuAddCSVList.Enabled = false;
                mnuKeySet.Enabled = false;
                mnuMergeDataQuery.Enabled = false;
                return;
            }

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;
            SweetMagicArgInfo argInfo = getArgInfo(memberInfo);
            if (argInfo != null)
            {
                // Argument nodes may be deleted; changing one is allowed only when the dialog was
                // opened without a fixed maxArgList.
                if (maxArgList != null)
                {
                    mnuModifyArg.Enabled = false;
                }
                else
                {
                    mnuModifyArg.Enabled = true;
                }

                mnuDeleteArg.Enabled = true;
            }
            else
            {
                mnuModifyArg.Enabled = false;
                mnuDeleteArg.Enabled = false;
            }

            // Exactly one of the set key and release key items is shown, chosen by isKey.
            if (memberInfo.isKey)
            {
                mnuKeySet.Visible = false;
                mnuReleaseKey.Visible = true;
            }
            else
            {
                mnuKeySet.Visible = true;
                mnuReleaseKey.Visible = false;
            }

            // Adding a column, setting a key and building a condition need a primitive or string
            // member that is not inside any array, checked up the parent chain by isArrayElement;
            // a string field inside an array element is refused, for example.
            if (memberInfo.dataType.IsPrimitive || memberInfo.dataType==typeof(string))
            {
                if (this.isArrayElement(memberInfo) == false)
                {
                    mnuAddCSVList.Enabled = true;
                    mnuKeySet.Enabled = true;
                    mnuMergeDataQuery.Enabled = true;
                    return;
                }
            }

            mnuAddCSVList.Enabled = false;
            mnuKeySet.Enabled = false;
            mnuMergeDataQuery.Enabled = false;
        }

        /// <summary>
        /// The menu opens only on a child of one of the two roots and enables the items that fit
        /// it: condition edit and delete for keyRootNode children, caption edit and removal for
        /// csvRootNode children, and moving up or down for both.
        /// </summary>
        private void contextMenuCSVList_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (treeCSV.SelectedNode == null)
            { 
                e.Cancel = true;
                return;
            }

            if (treeCSV.SelectedNode == keyRootNode)
            {
                e.Cancel = true;
                return;
            }

            if (treeCSV.SelectedNode == csvRootNode)
            {
                e.Cancel = true;
                return;
            }

            mnuUpCSVItem.Enabled = true;
            mnuDownCSVItem.Enabled = true;

            object tagObj = treeCSV.SelectedNode.Tag;
            TreeNode parentNode = treeCSV.SelectedNode.Parent;

            if (parentNode == keyRootNode && tagObj is SweetMagicJoinKeyInfo)
            {
                mnuModifyCSVItem.Enabled = false;
                mnuRemoveCSVItem.Enabled = false;
                mnuModifyJoinKey.Enabled = true;
                mnuDeleteJoinKey.Enabled = true;
            }
            else if (parentNode == csvRootNode && tagObj is SweetMagicMemberInfo)
            {
                mnuModifyCSVItem.Enabled = true;
                mnuRemoveCSVItem.Enabled = true;
                mnuModifyJoinKey.Enabled = false;
                mnuDeleteJoinKey.Enabled = false;
            }
            else
            {
                // Any other node, such as one whose Tag does not match its branch, cancels the
                // menu.
                e.Cancel = true;
                return;
            }
        }

        // JOIN条件を変更する
        private void mnuModifyJoinKey_Click(object sender, EventArgs e)
        {
            if (treeCSV.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集を行なう条件を選択してください。");
                return;
            }

            TreeNode selectedTreeNode = treeCSV.SelectedNode;

            // Contains checks direct children only, so the roots and the output columns are
            // refused.
            if (keyRootNode.Nodes.Contains(selectedTreeNode) == false)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集を行なう条件を選択してください。");
                return;
            }

            SweetMagicJoinKeyInfo joinKeyInfo = (SweetMagicJoinKeyInfo)selectedTreeNode.Tag;

            // The dialog opens on the existing condition; on OK the node label is rebuilt from the
            // condition the dialog returns.
            CSVCondDlg dlg = new CSVCondDlg(argList, keyList, joinKeyInfo);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                joinKeyInfo = dlg.joinKeyInfo;
               selectedTreeNode.Text = getJoinKeyString(joinKeyInfo);
            }
        }

        // JOIN条件を削除する
        private void mnuDeleteJoinKey_Click(object sender, EventArgs e)
        {
            if (treeCSV.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "削除する条件を選択してください。");
                return;
            }

            TreeNode selectedTreeNode = treeCSV.SelectedNode;

            if (keyRootNode.Nodes.Contains(selectedTreeNode) == false)
            {
                MessageDlgUtil.ShowErrorMessage(this, "削除する条件を選択してください。");
                return;
            }

            SweetMagicJoinKeyInfo joinKeyInfo = (SweetMagicJoinKeyInfo)selectedTreeNode.Tag;

            if (MessageDlgUtil.ShowConfirmMessage(this, "選択した条件を削除してもいいですか？") == DialogResult.Yes)
            {
                // The node and the list entry are removed together so that the two stay in step.
                keyRootNode.Nodes.Remove(selectedTreeNode);
                joinKeyList.Remove(joinKeyInfo);

                MessageDlgUtil.ShowInfoMessage(this, "選択した条件を削除しました。");
            }
        }

        // CSVファイルを選択する
        private void btnCSVFile_Click(object sender, EventArgs e)
        {

            // The current path seeds the save dialog; on OK the chosen path replaces the text,
            // which validate later requires to be non-blank.
            SaveFileDialog dlg = CommonDialogUtils.createSaveFileDialog("CSVファイルの保存先の指定", SweetMagicConstants.dialogFilter_csvfile,txtFileName.Text);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtFileName.Text = dlg.FileName;
            }

        }

        private void txtFileName_TextChanged(object sender, EventArgs e)
        {

        }

        // 追加可能なインプットデータのリストを作る
        private List<SweetMagicArgInfo> createNoUsedArgList()
        {
            // Keeps each offered argument whose linkQuery matches, under ==, none of the current
            // arguments' linkQuery, so an argument already added is not offered again; the result
            // is empty when all are in use.
            List<SweetMagicArgInfo> tmpList = new List<SweetMagicArgInfo>();
            foreach (SweetMagicArgInfo maxArg in maxArgList)
            {
                bool isExist = false;
                foreach (SweetMagicArgInfo curArg in argList)
                {
                    if (maxArg.linkQuery == curArg.linkQuery)
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist == false)
                {
                    tmpList.Add(maxArg);
                }
            }
            return tmpList;
        }

        // 指定したインプットデータ情報に関わる条件を削除する
        public void removeJoinKey(SweetMagicArgInfo argInfo)
        {
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();

            SweetMagicMemberInfo tmpMemberInfo = null;
            bool isChecked = false;
            // A condition is dropped when either side's top member, found by getArgMemberInfo, is
            // argInfo.memberInfo. RemoveAt on both joinKeyList and keyRootNode at i relies on the
            // two sharing one order, and i-- retests the slot the next condition slides into.
            for (int i = 0; i < joinKeyList.Count; i++)
            {
                isChecked = false;
                SweetMagicJoinKeyInfo joinKeyInfo = joinKeyList[i];
                tmpMemberInfo = logic.getArgMemberInfo(joinKeyInfo.leftValue);
                if (tmpMemberInfo == argInfo.memberInfo)
                {
                    isChecked = true;
                }

                if (isChecked == false)
                {
                    tmpMemberInfo = logic.getArgMemberInfo(joinKeyInfo.rightValue);
                    if (tmpMemberInfo == argInfo.memberInfo)
                    {
                        isChecked = true;
                    }
                }

                if (isChecked == true)
                {
                    joinKeyList.RemoveAt(i);
                    keyRootNode.Nodes.RemoveAt(i);
                    i--;
                }
            }
        }

        // インプットデータの項目設定の解除を行う
        private void mnuReleaseKey_Click(object sender, EventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "キー項目を解除するインプットデータを選択してください。");
                return;
            }

            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;

            // A member not in keyList is only reconciled: isKey is cleared and its icon refreshed.
            if (keyList.Contains(memberInfo) == false)
            {
                memberInfo.isKey = false;
                setMemberImageIndex(memberInfo, treeArgs.SelectedNode);

                MessageDlgUtil.ShowWarningMessage(this, "項目：" + memberInfo.caption + " は既にキー項目設定を解除されています。");
                return;
            }

            // 結合条件で使われている場合は解除できない
            bool isUsed = false;
            // Release is refused while any join condition names the member on either side.
            foreach (SweetMagicJoinKeyInfo joinInfo in joinKeyList)
            {
                if (joinInfo.leftValue == memberInfo || joinInfo.rightValue == memberInfo)
                {
                    isUsed = true;
                    break;
                }
            }

            if (isUsed == true)
            {
                MessageDlgUtil.ShowWarningMessage(this, "項目：" + memberInfo.caption + " はJOIN設定に使用されているので解除できません。");
                return;
            }

            // keyList, isKey and both icons change together, mirroring mnuKeySet_Click.
            keyList.Remove(memberInfo);
            memberInfo.isKey = false;
            setMemberImageIndex(memberInfo, treeArgs.SelectedNode);

            TreeNode node = getCSVMemberTreeNode(memberInfo);
            if (node != null)
            {
                setMemberImageIndex(memberInfo, node);
            }

            MessageDlgUtil.ShowInfoMessage(this, "項目：" + memberInfo.caption + " のキー項目設定を解除しました。");
        }

        // 指定したCSVメンバー情報に対応するCSV項目ノードを探す。
        private TreeNode getCSVMemberTreeNode(SweetMagicMemberInfo memberInfo)
        {
            // Returns the first output node tagged with this exact member, or null when the member
            // is not an output column.
            TreeNode resultNode = null;

            foreach (TreeNode node in csvRootNode.Nodes)
            {
                SweetMagicMemberInfo tmpMemberInfo = (SweetMagicMemberInfo)node.Tag;
                if (memberInfo == tmpMemberInfo)
                {
                    resultNode = node;
                    break;
                }
            }

            return resultNode;
        }

        // 指定したメンバ情報が、どこかの配列要素であるかどうか
        private bool isArrayElement(SweetMagicMemberInfo memberInfo)
        {
            // True when the member or any ancestor through parentInfo is an array: for C under B
            // under A with only B an array, C is false, B is true, so the result is true without
            // looking at A.
            bool isArray = false;
            isArray = memberInfo.isArray;

            if(isArray==false && memberInfo.parentInfo!=null)
            {
                isArray = this.isArrayElement(memberInfo.parentInfo);
            }

            return isArray;
        }

        // ヘルプページ
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help page whose key is passed to ManualUtils.gotoPage.
            ManualUtils.gotoPage("sweetmagic_section3_5_1");
        }
    }
}
