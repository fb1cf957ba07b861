/*
 * Edits one content item: a name, an output file path, a set of input data (args) shown as a tree
 * of their members, and the content text. Each constructor chooses where the starting args come
 * from (an existing content's args, a list of candidate args, or nothing) and then calls init,
 * which fills argList and builds the tree under one root node. Every arg and member node keeps its
 * SweetMagicMemberInfo in Tag; the context menu and double-click handlers read that Tag, and
 * getArgInfo maps it back to the owning arg in argList. Saving runs validate, the optional
 * onContentsValidate callback, a compile check and the optional onContentsSave callback, and
 * resets DialogResult to None on any failure so the dialog stays open. When maxArgList is set,
 * args can only be added from candidates not yet used, and the modify menu item is disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.template;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic
{
    public partial class ContentEditDlg : Form
    {
        //保存
        public SweetMagicDelegates.SweetMagicContentsSaveDelegate onContentsSave;

        //バリデート
        public SweetMagicDelegates.SweetMagicContentsValidateDelegate onContentsValidate;

        //編集対象
        private SweetMagicContentInfo targetContents = null;

        //テンプレート
        public SweetMagicContentTemplate contentTemplate { get; set; }

        //アクションテンプレート
        public SweetMagicAction actionInfo { get; set; }

        //入力データ
        private List<SweetMagicArgInfo> argList = null;

        //最大入力データ
        private List<SweetMagicArgInfo> maxArgList = null;

        //ルートノード
        private TreeNode rootNode = null;

        //ロジックベース
        private SweetMagicTemplateLogic templateLogic = null;

        /// <summary>
        /// コンテンツ情報
        /// </summary>
        public SweetMagicContentInfo contentsInfo { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ContentEditDlg()
        {
            // No existing content and no candidate list, so init only creates the root node and
            // the tree starts empty.
            InitializeComponent();

            targetContents = null;
            argList = new List<SweetMagicArgInfo>();
            templateLogic = new SweetMagicTemplateLogic();

            contentTemplate = null;
            maxArgList = null;

            init();

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="maxArgList">最大入力データリスト</param>
        public ContentEditDlg(List<SweetMagicArgInfo> maxArgList)
        {
            // maxArgList is stored before init runs, so init preselects every candidate and
            // addArgMemberInfo adds link labels to their nodes.
            InitializeComponent();

            targetContents = null;
            templateLogic = new SweetMagicTemplateLogic();

            contentTemplate = null;
            this.maxArgList = maxArgList;
            argList = new List<SweetMagicArgInfo>();
            
            init();

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="targetContents">コンテンツ情報</param>
        public ContentEditDlg(SweetMagicContentInfo targetContents)
        {
            // init loads the args, name, text and file path of the given content.
            InitializeComponent();

            this.targetContents = targetContents;
            argList = new List<SweetMagicArgInfo>();
            templateLogic = new SweetMagicTemplateLogic();

            contentTemplate = null;
            maxArgList = null;

            init();

        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="maxArgList">最大入力データリスト</param>
        /// <param name="actionInfo">アクションテンプレート</param>
        public ContentEditDlg(List<SweetMagicArgInfo> maxArgList, SweetMagicAction actionInfo)
        {
            // actionInfo must not be null, because its contents are read here. Since
            // targetContents is set, init loads the action's args rather than the candidates;
            // maxArgList still affects node labels and menu states.
            InitializeComponent();

            targetContents = null;
            this.actionInfo = actionInfo;
            this.targetContents = actionInfo.contents;

            argList = new List<SweetMagicArgInfo>();
            templateLogic = new SweetMagicTemplateLogic();

            contentTemplate = null;
            this.maxArgList = maxArgList;

            init();
        }
        
        

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="contentTemplate">テンプレート</param>
        public ContentEditDlg(SweetMagicContentTemplate contentTemplate)
        {
            // maxArgList is not assigned in this constructor and keeps its null initial value, so
            // this dialog behaves like the plain editing case.
            InitializeComponent();

            this.contentTemplate = contentTemplate;
            this.targetContents = contentTemplate.contentsInfo;
            argList = new List<SweetMagicArgInfo>();
            templateLogic = new SweetMagicTemplateLogic();

            init();

        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
            
            // Each arg's memberInfo is recomputed before use. SweetMagicArgInfo is a class (a
            // field of the foreach variable is assigned), so the same objects held by
            // targetContents.args are updated and then shared with argList.
            if (targetContents != null)
            {
                SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
                foreach (SweetMagicArgInfo arg in targetContents.args)
                {
                    arg.memberInfo = logic.getContentMemberInfo(arg);
                    argList.Add(arg);
                }

                txtContentsName.Text = targetContents.contentName;
                txtContents.Text = targetContents.contents;
                txtFileName.Text = targetContents.fileName;

            }
            else
            {
                // Without an existing content, every candidate starts out selected.
                if(maxArgList != null)
                {
                    foreach (SweetMagicArgInfo arg in maxArgList)
                    {
                        argList.Add(arg);
                    }
                }
            }

            // Arg nodes are always direct children of this root. Modify and delete rely on that:
            // IndexOf on rootNode.Nodes returns -1 for the root itself and for any member node.
            // The root's Tag is never set.
            rootNode = treeArgs.Nodes.Add("引数リスト");
            rootNode.ImageIndex = 9;
            rootNode.SelectedImageIndex = 9;

            // An arg whose memberInfo is null stays in argList but gets no node (see
            // addArgMemberInfo).
            foreach (SweetMagicArgInfo arg in argList)
            {
                addArgMemberInfo(arg);
            }

        }
        
        /// <summary>
        /// 入力データメンバ情報追加
        /// </summary>
        /// <param name="argInfo">入力データ</param>
        private void addArgMemberInfo(SweetMagicArgInfo argInfo)
        {

            // A null memberInfo means no node is added and no message is shown.
            if (argInfo.memberInfo != null)
            {

                TreeNode tNode = null;
                
                // With candidates, the label names the link query when it differs from the arg
                // name; for example, arg "item" linked to query "search" is shown as
                // "item【リンク：search】". linkQuery must be non-null on this path.
                if(maxArgList !=null)
                {

                    if (argInfo.name.Equals(argInfo.linkQuery.queryName) == true)
                    {
                        tNode = rootNode.Nodes.Add(argInfo.name);
                    }
                    else
                    {
                        tNode = rootNode.Nodes.Add(argInfo.name + "【リンク：" + argInfo.linkQuery.queryName + "】");
                    }
                        
                }
                else
                {
                    tNode = rootNode.Nodes.Add(argInfo.name);
                }

                // The arg's root memberInfo in Tag is what getArgInfo later matches to find the
                // arg.
                tNode.Tag = argInfo.memberInfo;

                // Only these three query types get a dedicated icon; any other type keeps the
                // tree's default image index 0.
                switch (argInfo.dataType)
                {
                    case SweetMagicQueryType.amazon:
                        tNode.ImageIndex = 0;
                        tNode.SelectedImageIndex = 0;      
                        break;

                    case SweetMagicQueryType.rakuten:
                        tNode.ImageIndex = 1;
                        tNode.SelectedImageIndex = 1;      
                        break;

                    case SweetMagicQueryType.rakuten_books:
                        tNode.ImageIndex = 2;
                        tNode.SelectedImageIndex = 2;  
                        break;

                }

                // Member nodes are added depth-first in memberList order.
                if (argInfo.memberInfo.memberList != null)
                {
                    foreach (SweetMagicMemberInfo memInfo in argInfo.memberInfo.memberList)
                    {
                        addMemberInfo(tNode, memInfo);//再帰呼び出し
                    }
                }

            }
        }

        /// <summary>
        /// 入力データメンバ情報挿入
        /// </summary>
        /// <param name="argInfo">入力データ</param>
        /// <param name="nIndex">挿入位置</param>
        private void insertArgMemberInfo(SweetMagicArgInfo argInfo, int nIndex)
        {
            
            // Like addArgMemberInfo, but inserts at nIndex so that a replaced arg keeps its
            // position. The label is always the plain name, without a link suffix.
            if (argInfo.memberInfo != null)
            {
                TreeNode tNode = rootNode.Nodes.Insert(nIndex, argInfo.name);
                tNode.Tag = argInfo.memberInfo;
                
                switch (argInfo.dataType)
                {
                    case SweetMagicQueryType.amazon:
                        tNode.ImageIndex = 0;
                        tNode.SelectedImageIndex = 0;      
                        break;

                    case SweetMagicQueryType.rakuten:
                        tNode.ImageIndex = 1;
                        tNode.SelectedImageIndex = 1;      
                        break;

                    case SweetMagicQueryType.rakuten_books:
                        tNode.ImageIndex = 2;
                        tNode.SelectedImageIndex = 2;
                        break;
                }

                if (argInfo.memberInfo.memberList != null)
                {
                    foreach (SweetMagicMemberInfo memInfo in argInfo.memberInfo.memberList)
                    {
                        addMemberInfo(tNode, memInfo);//再帰呼び出し
                    }
                }
            }
        }

        /// <summary>
        /// 入力データメンバ情報追加
        /// </summary>
        /// <param name="parentNode">親ノード</param>
        /// <param name="memberInfo">メンバ情報</param>
        private void addMemberInfo(TreeNode parentNode, SweetMagicMemberInfo memberInfo)
        {
                
            // The node label is the caption, while getPropertyString builds paths from name.
            TreeNode tNode = parentNode.Nodes.Add(memberInfo.caption);
            tNode.Tag =memberInfo;
            setMemberImageIndex(memberInfo, tNode);

            if (memberInfo.memberList != null)
            {
                foreach (SweetMagicMemberInfo memInfo in memberInfo.memberList)
                {
                    addMemberInfo(tNode, memInfo);//再帰呼び出し
                }
            }

        }
        
        /// <summary>
        /// メンバのアイコンイメージ設定
        /// </summary>
        /// <param name="memberInfo">メンバ情報</param>
        private void setMemberImageIndex(SweetMagicMemberInfo memberInfo, TreeNode treeNode)
        {
            // For primitive or string members, the array check comes before the key check, so a
            // key that is an array gets image 6, a key gets 7, and others get 5. Any other type
            // gets 4 if it is an array and 3 if not.
            if (memberInfo.dataType.IsPrimitive || memberInfo.dataType == typeof(String))
            {
                if (memberInfo.isArray == true)
                {
                    treeNode.ImageIndex = 6;
                    treeNode.SelectedImageIndex =6;
                    return;
                }
                
                if (memberInfo.isKey == true)
                {
                    treeNode.ImageIndex = 7;
                    treeNode.SelectedImageIndex = 7;
                    return;
                }
                
                treeNode.ImageIndex = 5;
                treeNode.SelectedImageIndex =5;

            }
            else
            {
                if (memberInfo.isArray == true)
                {
                    treeNode.ImageIndex = 4;
                    treeNode.SelectedImageIndex = 4;
                    return;
                }

                treeNode.ImageIndex = 3;
                treeNode.SelectedImageIndex = 3;
            }

        }
        
        /// <summary>
        /// 入力データ追加
        /// </summary>
        private void mnuAddArg_Click(object sender, EventArgs e)
        {

            // With candidates, only unused ones are offered; without them, the general input data
            // selector is shown.
            if(maxArgList != null)
            {
                List<SweetMagicArgInfo> showList = createNoUsedArgList();
                if (showList.Count == 0)
                {
                    MessageDlgUtil.ShowInfoMessage(this, "追加可能なインプットデータはありません。");
                    return;
                }

                SelectArgInfoDlg dlg = new SelectArgInfoDlg(showList);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SweetMagicArgInfo argInfo = dlg.argInfo;

                    // The new arg is appended to both argList and the tree, so their orders stay
                    // aligned.
                    argList.Add(argInfo);
                    addArgMemberInfo(argInfo);

                }
            }
            else
            {
                SelectInputDataDlg dlg = new SelectInputDataDlg(SelectInputDataMode.content);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SweetMagicArgInfo argInfo = dlg.argInfo;

                    argList.Add(argInfo);
                    addArgMemberInfo(argInfo);

                }
            }
        }

        /// <summary>
        /// 入力データ変更
        /// </summary>
        private void mnuModifyArg_Click(object sender, EventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集するインプットデータを選択してください。");
                return;
            }

            TreeNode selectNode = treeArgs.SelectedNode;
            // Only direct children of the root can be modified; the root and member nodes give -1.
            int nIndex = rootNode.Nodes.IndexOf(selectNode);
            if (nIndex == -1)
            {
                MessageDlgUtil.ShowErrorMessage(this, "インプットデータのメンバを変更することはできません。");
                return;
            }

            // The Tag holds the arg's root memberInfo, which getArgInfo uses to find the arg.
            SweetMagicMemberInfo memInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;

            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            SweetMagicArgInfo argInfo = logic.getArgInfo(argList, memInfo);

            if (argInfo == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集するインプットデータを選択してください。");
                return;
            }

        
            SelectInputDataDlg dlg = new SelectInputDataDlg(argInfo, SelectInputDataMode.content);
            // The index is taken before the dialog opens, so the replacement goes into the same
            // slot in argList.
            int idx = argList.IndexOf(argInfo);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                SweetMagicArgInfo newArgInfo = dlg.argInfo;
                // If the memberInfo reference is different, the node's whole subtree is rebuilt at
                // the same tree position; if it is the same, only the label is updated.
                if (newArgInfo.memberInfo != argInfo.memberInfo)
                {
                    argList[idx] = newArgInfo;
                    rootNode.Nodes.Remove(selectNode);
                    insertArgMemberInfo(newArgInfo, nIndex);
                }
                else
                {
                    selectNode.Text = newArgInfo.name;
                    argList[idx] = newArgInfo;
                }

            }

        }

        /// <summary>
        /// 入力データ削除
        /// </summary>
        private void mnuDeleteArg_Click(object sender, EventArgs e)
        {
            if (treeArgs.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "削除する入力データを選択してください。");
                return;
            }

            TreeNode selectNode = treeArgs.SelectedNode;
            // As with modify, only arg nodes can be deleted.
            int nIndex = rootNode.Nodes.IndexOf(selectNode);
            if (nIndex == -1)
            {
                MessageDlgUtil.ShowErrorMessage(this, "インプットデータのメンバを削除することはできません。");
                return;
            }

            SweetMagicMemberInfo memInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;

            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            SweetMagicArgInfo argInfo = logic.getArgInfo(argList, memInfo);

            if (argInfo == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "インプットデータのメンバを削除することはできません。");
                return;
            }

            DialogResult result = MessageDlgUtil.ShowConfirmMessage(this, "指定したインプットデータを削除してもよろしいですか？");

            // The arg is removed from both argList and the tree, but only after the user confirms.
            if (result == DialogResult.Yes)
            {
                argList.Remove(argInfo);
                rootNode.Nodes.Remove(selectNode);
                MessageDlgUtil.ShowInfoMessage(this, "インプットデータを削除しました。");
            }
        }

        /// <summary>
        /// コンテキストメニュー
        /// </summary>
        private void contextMenuArgs_Opening(object sender, CancelEventArgs e)
        {
            // Add is always left enabled; only modify and delete depend on the selection.
            if (treeArgs.SelectedNode == null)
            {
                mnuModifyArg.Enabled = false;
                mnuDeleteArg.Enabled = false;
                return;
            }

            // The root node has no Tag, so right-clicking it disables both items.
            SweetMagicMemberInfo memInfo = (SweetMagicMemberInfo)treeArgs.SelectedNode.Tag;
            if (memInfo == null)
            {
                mnuModifyArg.Enabled = false;
                mnuDeleteArg.Enabled = false;
                return;

            }

            // Both items are enabled only when the selected node's member info resolves to an arg
            // in argList.
            SweetMagicArgInfo argInfo = templateLogic.getArgInfo(argList, memInfo);
            if (argInfo == null)
            {
                mnuModifyArg.Enabled = false;
                mnuDeleteArg.Enabled = false;
                return;
            }
            else
            {
                // With candidates, args can be deleted and added again but not modified.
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
        
        }

        /// <summary>
        /// 保存ボタンクリック
        /// </summary> 
        private void btnSave_Click(object sender, EventArgs e)
        {
            // btnSave has DialogResult OK, so the form would close after this handler; each
            // failure path sets None to keep it open. The checks run in a fixed order: local
            // fields, external validation, compile, then the save callback.
            if (validate() == false)
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            SweetMagicContentInfo contentsInfo = getContentsInfo();
            if (onContentsValidate != null && onContentsValidate(this,  contentsInfo) == false)
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            //コンテンツのチェックを行う
            try
            {
                // The engine is used only as a check: compile errors become messages, and the
                // compiled result is not kept.
                SweetMagicContentEngine engine = new SweetMagicContentEngine(contentsInfo, argList);
                engine.compile();

            }
            catch (SweetMagicException se)
            {
                MessageDlgUtil.ShowErrorMessage(this, "コンテンツチェック処理でエラーが発生しました。（原因：" + se.Message + "）");
                this.DialogResult = DialogResult.None;
                return;
            }
            catch (Exception)
            {
                MessageDlgUtil.ShowErrorMessage(this, "コンテンツチェック処理でエラーが発生しました。");
                this.DialogResult = DialogResult.None;
                return;                
            }

            if (onContentsSave != null && !onContentsSave(this, contentsInfo))
            {
                //ダイアログを閉じない
                this.DialogResult = DialogResult.None;
                return;

            }

            // The public property is set only after every check and the save callback succeed.
            this.contentsInfo = contentsInfo;

        }

        /// <summary>
        /// 入力チェック
        /// </summary>
        private bool validate()
        {
            
            // Checks stop at the first failure, showing one message at a time.
            if (txtContentsName.Text.Trim().Length == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "コンテンツ名を設定してください。");
                return false;
            }

            if (txtFileName.Text.Trim().Length == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "コンテンツファイルの保存先を設定してください。");
                return false;
            }

            if (argList.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "入力データを設定してください。");
                return false;
            }

            // The text is trimmed only for this check; getContentsInfo saves it untrimmed.
            if (txtContents.Text.Trim().Length == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "コンテンツ情報を入力してください。");
                return false;
            }

            return true;
             
        }

        /// <summary>
        /// コンテンツ情報取得
        /// </summary>
        private SweetMagicContentInfo getContentsInfo()
        {
            SweetMagicContentInfo info = new SweetMagicContentInfo();
            info.contentName = txtContentsName.Text.Trim();
            info.fileName = txtFileName.Text.Trim();
            // args points to the live argList, not a copy, so later edits to this dialog's list
            // show up in the returned info.
            info.args = argList;
            info.contents = txtContents.Text;

            return info;
             
        }

        /// <summary>
        /// ファイル参照
        /// </summary>
        private void btnCSVFile_Click(object sender, EventArgs e)
        {
            // The current path is passed in as the dialog's starting value.
            SaveFileDialog dlg = CommonDialogUtils.createSaveFileDialog("コンテンツファイルの保存先の指定", SweetMagicConstants.dialogFilter_contentfile, txtFileName.Text);

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtFileName.Text = dlg.FileName;
            }
        }

        private void treeArgs_AfterSelect(object sender, TreeViewEventArgs e)
        {

        }

        /// <summary>
        /// ノードダブルクリック
        /// </summary>
        private void treeArgs_DoubleClick(object sender, EventArgs e)
        {
            StringBuilder stBuild = new StringBuilder();

            TreeNode selectNode = treeArgs.SelectedNode;
            if (selectNode == null)
            {
                return;
            }
            
            // The root node has a null Tag, so double-clicking it does nothing.
            SweetMagicMemberInfo memberInfo = (SweetMagicMemberInfo)selectNode.Tag;
            if (memberInfo == null)
            {
                return;
            }

            getPropertyString(memberInfo, stBuild);
            // The member path is inserted at the caret position by rebuilding the whole text; for
            // example, member "title" under "item" inserts "item.title".
            txtContents.Text = txtContents.Text.Insert(txtContents.SelectionStart, stBuild.ToString());
                

        }

        /// <summary>
        /// メンバ情報文字列取得
        /// </summary>
        /// <param name="memberInfo">メンバ情報</param>
        /// <param name="stBuild">文字列</param>
        private void getPropertyString(SweetMagicMemberInfo memberInfo, StringBuilder stBuild)
        {
            // The recursion reaches the outermost parent first, so path segments are appended from
            // the outside in.
            if (memberInfo.parentInfo != null)
            {
                getPropertyString(memberInfo.parentInfo, stBuild);
            }

            // The builder starts empty, so the first segment gets no leading dot; for example,
            // "items" (an array) then "price" gives "items[].price".
            if (stBuild.Length > 0)
            {
                stBuild.Append(".");
            }

            stBuild.Append(memberInfo.name);

            if (memberInfo.isArray)
            {
                stBuild.Append("[]");
            }
        }

        /// <summary>
        /// 引数候補情報リスト取得
        /// </summary>
        private List<SweetMagicArgInfo> createNoUsedArgList()
        {
            List<SweetMagicArgInfo> rtnList = new List<SweetMagicArgInfo>();

            foreach (SweetMagicArgInfo maxArg in maxArgList)
            {
                Boolean bFound = false;
                foreach (SweetMagicArgInfo arg in argList)
                {
                    // A candidate counts as used when any arg in argList has a linkQuery equal to
                    // it under ==; for example, with candidates A and B and only B in argList, the
                    // method returns [A].
                    if (maxArg.linkQuery == arg.linkQuery)
                    {
                        bFound = true;
                        break;
                    }
                }

                if (bFound == false)
                {
                    rtnList.Add(maxArg);
                }
            }
            
            return rtnList;
           
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the manual page for this dialog.
            ManualUtils.gotoPage("sweetmagic_section3_5_4");
        }
         
    }
}
