/*
 * Edits a project made of two ordered lists: data queries in lstQueryList and the CSV or content
 * actions that use them in lstActionList, with each ListViewItem's Tag holding the query or action
 * object behind the row. Adding, editing and deleting a query keeps this.argList and every CSV
 * action's csvInfo.maxArgList aligned by index with the query rows, so row n, argList[n] and
 * maxArgList[n] all describe the same query. Child dialogs get this form's delegates, which reject
 * duplicate query names, duplicate action names or output files, and search-type changes on
 * queries that actions use. createProject rebuilds projectInfo from the two list views, and both
 * save and run go through it. bModify records unsaved changes for the close button.
 */
using System.Windows.Forms;

using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.utils;

using System;
using System.Collections.Generic;
using System.Text;

namespace EvroLin.SweetMagic
{
    /// <summary>
    /// プロジェクトデータの新規作成／編集画面フォームクラスの実装です。
    /// </summary>
    public partial class SweetMagicProjectForm : Form
    {
        /// <summary>
        /// Display labels for the type column of the query list, picked by query.queryType in init
        /// and in the add and edit handlers; the type itself is always read from the query in the
        /// row's Tag, never from this text.
        /// </summary>
        private const string type_amazon = "Amazon";
        private const string type_rakuten = "楽天市場";
        private const string type_books = "楽天ブックス";

        /// <summary>
        /// Display labels for the type column of the action list, picked by action.actionType.
        /// </summary>
        private const string action_csv = "CSV";
        private const string action_content = "コンテンツ";

        /// <summary>
        /// 編集対象となるプロジェクト情報のプロパティ値を取得・設定します。
        /// </summary>
        public SweetMagicProjectInfo projectInfo { get; set; }

        /// <summary>
        /// One argument entry per query, at the same index as that query's row in lstQueryList:
        /// addActionMaxArg appends, queryModifySet replaces at the row index and mnuQueryDelete
        /// removes at it. createArgList(content) returns this very list, so content dialogs and
        /// projectInfo.contentArgList work on the same instance.
        /// </summary>
        private List<SweetMagicArgInfo> argList;

        /// <summary>
        /// License data read by every ShareCodeUtils.isShareLevel1 check in this form, taken from
        /// the shared SweetMagicControl instance.
        /// </summary>
        private OptionInfo optionInfo;
        private SweetMagicControl sweetMagic;
        /// <summary>
        /// Unsaved-change flag: set by each successful add, edit or delete, cleared only by a
        /// successful save-button save, and read by btnClose_Click to decide whether to ask before
        /// closing.
        /// </summary>
        private bool bModify;

        /// <summary>
        /// クラスのインスタンスを初期化します。
        /// </summary>
        public SweetMagicProjectForm()
        {
            // Must run first, because setSharewareForm below changes menu items that
            // InitializeComponent creates.
            InitializeComponent();

            // A null projectInfo marks a new project: projectSave then goes straight to the save
            // dialog, and createProject creates a fresh SweetMagicProjectInfo on first use.
            this.projectInfo = null;
            // Starts empty because there are no query rows yet; addActionMaxArg grows it in step
            // with each query that is added.
            this.argList = new List<SweetMagicArgInfo>();
            this.Text = "新規プロジェクト";

            this.sweetMagic = SweetMagicControl.getInstance();
            this.optionInfo = this.sweetMagic.optionInfo;

            // Shows or hides the content-action submenu according to the current license before
            // the form first appears.
            this.setSharewareForm();

            this.bModify = false;
        }

        /// <summary>
        /// クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="projectInfo">編集対象のプロジェクト情報インスタンス</param>
        public SweetMagicProjectForm(SweetMagicProjectInfo projectInfo)
        {
            InitializeComponent();

            // The saved project's contentArgList becomes this.argList by reference, so argument
            // changes made here act on the list the project holds; its order has to match
            // projectInfo.queryList, which init loads into the rows in that same order.
            this.projectInfo = projectInfo;
            this.argList = projectInfo.contentArgList;

            this.sweetMagic = SweetMagicControl.getInstance();
            this.optionInfo = this.sweetMagic.optionInfo;
            this.Text = "プロジェクトの編集【" + projectInfo.projectName + "】";

            // Needs projectInfo already set, since it reads the project name, queries and actions
            // from it.
            this.init();

            this.setSharewareForm();

            // Loading an existing project counts as no change, so closing right away asks nothing.
            this.bModify = false;
        }

        /// <summary>
        /// コントロールの初期化処理を行います。
        /// </summary>
        private void init()
        {
            // Query rows are added in projectInfo.queryList order, which gives each row the index
            // that this.argList uses for the same query.
            this.txtProjectName.Text = this.projectInfo.projectName;

            ListViewItem item;
            foreach (SweetMagicQuery query in this.projectInfo.queryList)
            {
                item = this.lstQueryList.Items.Add(query.queryName);
                item.Tag = query;
                // A query whose type matches none of the three cases still gets a row, but with no
                // text in its type column.
                switch (query.queryType)
                {
                    case SweetMagicQueryType.amazon:
                        item.SubItems.Add(type_amazon);
                        break;
                    case SweetMagicQueryType.rakuten:
                        item.SubItems.Add(type_rakuten);
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        item.SubItems.Add(type_books);
                        break;
                }
            }

            // Actions are listed in saved order. An action whose type is neither content nor csv
            // gets no row, so it is left out the next time createProject rebuilds actionList from
            // the rows.
            foreach (SweetMagicAction action in this.projectInfo.actionList)
            {
                switch (action.actionType)
                {
                    case SweetMagicActionType.content:
                        item = this.lstActionList.Items.Add(action.contents.contentName);
                        item.SubItems.Add(action_content);
                        item.Tag = action;
                        break;
                    case SweetMagicActionType.csv:
                        item = this.lstActionList.Items.Add(action.csvInfo.csvName);
                        item.SubItems.Add(action_csv);
                        item.Tag = action;
                        break;

                }
            }
        }

        /// <summary>
        /// クエリーテンプレートを追加するメニュー項目のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuQueryTemplateAdd_Click(object sender, EventArgs e)
        {
            // Query templates take no argument list, so null is passed where the CSV and content
            // template paths pass theirs.
            SelectTemplateDlg dlg = new SelectTemplateDlg(SelectCategoryMode.query, null);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                SweetMagicQueryTemplate temp = dlg.selectQueryTemplate;
                // Templates load their file on first use only; later picks of the same template
                // reuse the data already loaded.
                if (temp.isLoad == false)
                {
                    temp.loadFromFile();
                }

                // The row receives the object returned by temp.query.clone(), not temp.query
                // itself.
                SweetMagicQuery query = temp.query.clone();
                bool nameResult = true;
                // Names are compared with exact, case-sensitive string equality against every
                // existing row.
                foreach (ListViewItem queryItem in this.lstQueryList.Items)
                {
                    SweetMagicQuery target = (SweetMagicQuery)queryItem.Tag;
                    if (target.queryName.Equals(query.queryName))
                    {
                        nameResult = false;
                        break;
                    }
                }

                // A duplicate name stops the add unless the user answers Yes. Otherwise an error
                // is shown and nothing is added.
                if (nameResult == false)
                {
                    if (MessageDlgUtil.ShowConfirmMessage(this, "同じ名称の条件が既に存在します。名称を変更しますか？") != DialogResult.Yes)
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "同じ条件名を指定することはできません。");
                        return;
                    }
                }

                // The added query gets a new id from IdUtils.makeQueryId before it is listed.
                query.queryId = IdUtils.makeQueryId();                
                ListViewItem item = this.lstQueryList.Items.Add(query.queryName);
                item.Tag = query;
                switch (query.queryType)
                {
                    case SweetMagicQueryType.amazon:
                        item.SubItems.Add(type_amazon);
                        break;
                    case SweetMagicQueryType.rakuten:
                        item.SubItems.Add(type_rakuten);
                        break;
                    case SweetMagicQueryType.rakuten_books:
                        item.SubItems.Add(type_books);
                        break;
                }

                // Must come after the row is added so the new argument lands at the row's index;
                // with two queries already listed, the new row and its argument both take index 2.
                this.addActionMaxArg(query);
                MessageDlgUtil.ShowInfoMessage(this, "データテンプレート（名前：" + temp.templateName + "）のコピーを追加しました。");
                this.bModify = true;
            }
        }

        /// <summary>
        /// 新規作成のクエリーを登録するメニュー項目のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuQueryAdd_Click(object sender, EventArgs e)
        {
            // The type chosen in CondTypeSelectForm decides which search dialog opens. Each dialog
            // calls onConditionAddValidateEvent to reject a name already in the list, and
            // onConditionAddSaveEvent, which accepts every query.
            CondTypeSelectForm typeForm = new CondTypeSelectForm();
            if (typeForm.ShowDialog(this) == DialogResult.OK)
            {
                switch (typeForm.queryType)
                {
                    case SweetMagicQueryType.amazon:

                        AmazonSearchForm amazonForm = new AmazonSearchForm();
                        amazonForm.onConditionValidate = new SweetMagicDelegates.SweetMagicConditionValidateDelegate(onConditionAddValidateEvent);
                        amazonForm.onConditionSave = new SweetMagicDelegates.SweetMagicConditionSaveDelegate(onConditionAddSaveEvent);

                        if (amazonForm.ShowDialog(this) == DialogResult.OK)
                        {
                            // Only an OK result adds a row; cancelling any search dialog leaves
                            // the rows, argList and every maxArgList unchanged.
                            SweetMagicQuery query = amazonForm.condition;
                            ListViewItem item = this.lstQueryList.Items.Add(query.queryName);
                            item.SubItems.Add(type_amazon);
                            item.Tag = query;

                            // Keeps argList and each CSV action's maxArgList aligned with the row
                            // just appended.
                            this.addActionMaxArg(query);
                            this.bModify = true;
                        }

                        break;

                    case SweetMagicQueryType.rakuten:
                        {
                            RakutenSearchForm rakutenForm = new RakutenSearchForm();
                            rakutenForm.onConditionValidate = new SweetMagicDelegates.SweetMagicConditionValidateDelegate(onConditionAddValidateEvent);
                            rakutenForm.onConditionSave = new SweetMagicDelegates.SweetMagicConditionSaveDelegate(onConditionAddSaveEvent);

                            if (rakutenForm.ShowDialog(this) == DialogResult.OK)
                            {
                                SweetMagicQuery query = rakutenForm.condition;
                                ListViewItem item = this.lstQueryList.Items.Add(query.queryName);
                                item.SubItems.Add(type_rakuten);
                                item.Tag = query;

                                this.addActionMaxArg(query);
                                this.bModify = true;
                            }
                        }
                        break;

                    case SweetMagicQueryType.rakuten_books:
                        {
                            RakutenBooksSearchForm rakutenBooksForm = new RakutenBooksSearchForm();
                            rakutenBooksForm.onConditionValidate = new SweetMagicDelegates.SweetMagicConditionValidateDelegate(onConditionAddValidateEvent);
                            rakutenBooksForm.onConditionSave = new SweetMagicDelegates.SweetMagicConditionSaveDelegate(onConditionAddSaveEvent);

                            if (rakutenBooksForm.ShowDialog(this) == DialogResult.OK)
                            {
                                SweetMagicQuery query = rakutenBooksForm.condition;
                                ListViewItem item = this.lstQueryList.Items.Add(query.queryName);
                                item.SubItems.Add(type_books);
                                item.Tag = query;

                                this.addActionMaxArg(query);
                                this.bModify = true;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 新規追加のデータ取得条件を保存する際のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="condition">クエリー情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onConditionAddSaveEvent(object sender, SweetMagicQuery condition)
        {
            // Always returns true, so the save step of an add never blocks the dialog.
            bool result = true;

            return result;
        }

        /// <summary>
        /// 新規追加のデータ取得条件の入力訂正時イベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="condition">クエリー情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onConditionAddValidateEvent(object sender, SweetMagicQuery condition)
        {
            // The query being added has no row yet, so any row with an exactly equal name counts
            // as a duplicate and the dialog is refused.
            bool result = true;
            foreach (ListViewItem queryItem in this.lstQueryList.Items)
            {
                SweetMagicQuery target = (SweetMagicQuery)queryItem.Tag;
                if (target.queryName.Equals(condition.queryName))
                {
                    result = false;
                    break;
                }
            }

            if (result == false)
            {
                // The error is shown here, so the calling dialog only has to act on the false
                // result.
                MessageDlgUtil.ShowErrorMessage(this, "同じ条件名を指定することはできません。");
            }

            return result;
        }

        /// <summary>
        /// アクションに自動表題の引数を追加します。
        /// </summary>
        /// <param name="query">クエリー情報インスタンス</param>
        private void addActionMaxArg(SweetMagicQuery query)
        {
            // Two kinds of argument are built from the same query: one with content member info
            // appended to this.argList, and, through a separate createArgInfo call for each CSV
            // action, one with CSV member info appended to that action's maxArgList. Content
            // actions get nothing here because they read this.argList through createArgList.
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();

            SweetMagicArgInfo arg = logic.createArgInfo(query);
            arg.memberInfo = logic.getContentMemberInfo(arg);
            // Appended at the end, which is the index of the query row the caller has just added.
            this.argList.Add(arg);

            foreach (ListViewItem item in this.lstActionList.Items)
            {
                SweetMagicAction action = (SweetMagicAction)item.Tag;
                switch (action.actionType)
                {
                    case SweetMagicActionType.csv:
                        arg = logic.createArgInfo(query);
                        arg.memberInfo = logic.getCSVMemberInfo(arg);
                        // Example: with queries A and B and CSV actions X and Y, adding C leaves
                        // argList, X's maxArgList and Y's maxArgList with three entries each, C's
                        // at index 2 in all of them.
                        action.csvInfo.maxArgList.Add(arg);
                        break;
                    case SweetMagicActionType.content:
                        break;
                }
            }
        }

        /// <summary>
        /// 編集のクエリーを更新するメニュー項目のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuQueryEdit_Click(object sender, EventArgs e)
        {
            // Editing works on exactly one row; no selection and a multiple selection are both
            // refused with a message.
            if (this.lstQueryList.SelectedItems.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集するプロジェクトデータを選択してください。");
                return;
            }

            if (this.lstQueryList.SelectedItems.Count >= 2)
            {
                MessageDlgUtil.ShowErrorMessage(this, "2つ以上のプロジェクトデータを同時に編集することはできません。");
                return;
            }

            ListViewItem item = this.lstQueryList.SelectedItems[0];
            // beforeQuery is the object in the row's Tag; clone keeps its pre-edit values so
            // queryModifySet can compare the old and new name and search type.
            SweetMagicQuery beforeQuery = (SweetMagicQuery)item.Tag;

            SweetMagicQuery clone = beforeQuery.clone();

            switch (beforeQuery.queryType)
            {
                case SweetMagicQueryType.amazon:
                    {
                        // The dialog is given the live query. Its validate callback,
                        // onConditionEditValidateEvent, casts sender back to AmazonSearchForm, so
                        // each query type has to be edited in the dialog class that matches it.
                        AmazonSearchForm amazonForm = new AmazonSearchForm(beforeQuery);
                        amazonForm.onConditionValidate = new SweetMagicDelegates.SweetMagicConditionValidateDelegate(onConditionEditValidateEvent);
                        amazonForm.onConditionSave = new SweetMagicDelegates.SweetMagicConditionSaveDelegate(onConditionEditSaveEvent);

                        if (amazonForm.ShowDialog(this) == DialogResult.OK)
                        {
                            SweetMagicQuery query = amazonForm.condition;
                            // The dialog's result is passed to beforeQuery.copy and the Tag is set
                            // back to beforeQuery, so the row keeps the same instance and
                            // reference checks such as arg.linkQuery == query still find it.
                            beforeQuery.copy(query);
                            // Clearing the sub-items, then setting Text and adding the type label
                            // again, rebuilds both columns of the row with the edited name.
                            item.SubItems.Clear();
                            item.Text = beforeQuery.queryName;
                            item.SubItems.Add(type_amazon);
                            item.Tag = beforeQuery;

                            // The pre-edit clone goes first and the edited query second;
                            // queryModifySet reads the old values from its second parameter and
                            // the new ones from its third.
                            this.queryModifySet(item, clone, beforeQuery);
                            this.bModify = true;
                        }
                    }
                    break;

                case SweetMagicQueryType.rakuten:
                    {
                        // Same steps as the Amazon case, with the Rakuten dialog and label; the
                        // validate callback casts sender to RakutenSearchForm.
                        RakutenSearchForm rakutenForm = new RakutenSearchForm(beforeQuery);
                        rakutenForm.onConditionValidate = new SweetMagicDelegates.SweetMagicConditionValidateDelegate(onConditionEditValidateEvent);
                        rakutenForm.onConditionSave = new SweetMagicDelegates.SweetMagicConditionSaveDelegate(onConditionEditSaveEvent);

                        if (rakutenForm.ShowDialog(this) == DialogResult.OK)
                        {
                            SweetMagicQuery query = rakutenForm.condition;
                            beforeQuery.copy(query);
                            item.SubItems.Clear();
                            item.Text = beforeQuery.queryName;
                            item.SubItems.Add(type_rakuten);
                            item.Tag = beforeQuery;

                            this.queryModifySet(item, clone, beforeQuery);
                            this.bModify = true;
                        }
                    }
                    break;

                case SweetMagicQueryType.rakuten_books:
                    {
                        // Same steps again for Rakuten Books; the validate callback casts sender
                        // to RakutenBooksSearchForm.
                        RakutenBooksSearchForm rakutenBooksForm = new RakutenBooksSearchForm(beforeQuery);
                        rakutenBooksForm.onConditionValidate = new SweetMagicDelegates.SweetMagicConditionValidateDelegate(onConditionEditValidateEvent);
                        rakutenBooksForm.onConditionSave = new SweetMagicDelegates.SweetMagicConditionSaveDelegate(onConditionEditSaveEvent);

                        if (rakutenBooksForm.ShowDialog(this) == DialogResult.OK)
                        {
                            SweetMagicQuery query = rakutenBooksForm.condition;
                            beforeQuery.copy(query);
                            item.SubItems.Clear();
                            item.Text = beforeQuery.queryName;
                            item.SubItems.Add(type_books);
                            item.Tag = beforeQuery;

                            this.queryModifySet(item, clone, beforeQuery);
                            this.bModify = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 編集のデータ取得条件を保存する際のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="condition">クエリー情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onConditionEditSaveEvent(object sender, SweetMagicQuery condition)
        {
            // Always returns true, so the save step of an edit never blocks the dialog.
            bool result = true;

            return result;
        }

        /// <summary>
        /// 編集のデータ取得条件の入力訂正時イベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="condition">クエリー情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onConditionEditValidateEvent(object sender, SweetMagicQuery condition)
        {
            // Three checks run in turn: duplicate name, then which actions link to the query, then
            // whether a used query changed its search type. target is the query held by the
            // dialog, found by casting sender to the dialog class that matches
            // condition.queryType; condition holds the newly entered values.
            bool result = true;
            SweetMagicQuery target = null;
            switch (condition.queryType)
            {
                case SweetMagicQueryType.amazon:
                    AmazonSearchForm amazonForm = (AmazonSearchForm)sender;
                    target = amazonForm.condition;
                    break;

                case SweetMagicQueryType.rakuten:
                    RakutenSearchForm rakutenForm = (RakutenSearchForm)sender;
                    target = rakutenForm.condition;
                    break;

                case SweetMagicQueryType.rakuten_books:
                    RakutenBooksSearchForm rakutenBooksForm = (RakutenBooksSearchForm)sender;
                    target = rakutenBooksForm.condition;
                    break;
            }

            // The row whose Tag is the same instance as target is skipped, so keeping the query's
            // own name passes, while any other row with an exactly equal name fails.
            foreach (ListViewItem queryItem in this.lstQueryList.Items)
            {
                SweetMagicQuery exec = (SweetMagicQuery)queryItem.Tag;
                if (exec != target)
                {
                    if (exec.queryName.Equals(condition.queryName))
                    {
                        result = false;
                        break;
                    }
                }
            }

            if (result == false)
            {
                // The duplicate-name error is shown here, but checking goes on, so one save
                // attempt can show this error and the search-type error as well.
                MessageDlgUtil.ShowErrorMessage(this, "同じ条件名を指定することはできません。");
            }

            bool isSelectTypeModify = false;
            StringBuilder builder = new StringBuilder();

            // Collects, joined by commas, the names of actions whose args link to target by
            // reference, for example "csv1,page1"; an action linking to target through two args
            // appears twice.
            foreach (ListViewItem actionItem in this.lstActionList.Items)
            {
                SweetMagicAction action = (SweetMagicAction)actionItem.Tag;
                List<SweetMagicArgInfo> argList = null;
                string actionName = null;
                switch (action.actionType)
                {
                    case SweetMagicActionType.content:
                        argList = action.contents.args;
                        actionName = action.contents.contentName;
                        break;

                    case SweetMagicActionType.csv:
                        argList = action.csvInfo.args;
                        actionName = action.csvInfo.csvName;
                        break;
                }

                foreach (SweetMagicArgInfo arg in argList)
                {
                    if (arg.linkQuery == target)
                    {
                        isSelectTypeModify = true;
                        if (builder.Length > 0)
                        {
                            builder.Append(",");
                        }
                        builder.Append(actionName);
                    }
                }
            }

            // A query used by an action may still be renamed, but not change search type: Rakuten
            // compares searchType, Rakuten Books compares condType, and Amazon has nothing to
            // compare, so it always passes this check.
            if (isSelectTypeModify == true)
            {
                switch (target.queryType)
                {
                    case SweetMagicQueryType.amazon:
                        break;

                    case SweetMagicQueryType.rakuten:
                        if (target.rakutenCondition.searchType != condition.rakutenCondition.searchType)
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "アクション（" + builder.ToString() + "）で使用されているので、検索種別を変更できません。");
                            result = false;
                        }
                        break;

                    case SweetMagicQueryType.rakuten_books:
                        if (target.booksCondition.condType != condition.booksCondition.condType)
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "アクション（" + builder.ToString() + "）で使用されているので、検索種別を変更できません。");
                            result = false;
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// 変更したデータ取得情報によって作品単位のアクション情報を調整します。
        /// </summary>
        /// <param name="lSelectItem">クエリー一覧の所属アイテム</param>
        /// <param name="beforeQuery">クローンのデータ取得条件</param>
        /// <param name="afterQuery">編集後のデータ取得条件</param>
        private void queryModifySet(ListViewItem lSelectItem, SweetMagicQuery beforeQuery, SweetMagicQuery afterQuery)
        {
            // modifyIndex is the row's position, used as the index into argList and into every CSV
            // action's maxArgList.
            bool bModifySelectType = false;
            bool bModifyQueryName = false;
            int modifyIndex = this.lstQueryList.Items.IndexOf(lSelectItem);

            // Exact, case-sensitive name comparison between the pre-edit clone and the edited
            // query.
            if (beforeQuery.queryName.Equals(afterQuery.queryName) == false)
            {
                bModifyQueryName = true;
            }

            switch (beforeQuery.queryType)
            {
                case SweetMagicQueryType.rakuten:
                    if (beforeQuery.rakutenCondition.searchType != afterQuery.rakutenCondition.searchType) // 検索種別変更なので、argListを再作成
                    {
                        bModifySelectType = true;
                    }
                    break;

                case SweetMagicQueryType.rakuten_books:
                    if (beforeQuery.booksCondition.condType != afterQuery.booksCondition.condType) // 検索種別変更なので、argListを再作成
                    {
                        bModifySelectType = true;
                    }
                    break;

                case SweetMagicQueryType.amazon:
                    // 検索種別変更なしのため、特に処理無し
                    break;
            }

            // A type change takes precedence over a rename: the argument rebuilt from afterQuery
            // already carries the new name, so the rename branch below runs only when the search
            // type stayed the same.
            if (bModifySelectType == true) // 検索種別変更なので、変更箇所のargListを再作成
            {
                SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
                SweetMagicArgInfo arg = logic.createArgInfo(afterQuery);
                arg.memberInfo = logic.getContentMemberInfo(arg);
                // Replaced at the row's index, not appended, so argList keeps exactly one entry
                // per query row.
                this.argList[modifyIndex] = arg;

                foreach (ListViewItem item in this.lstActionList.Items)
                {
                    SweetMagicAction action = (SweetMagicAction)item.Tag;
                    switch (action.actionType)
                    {
                        case SweetMagicActionType.csv:
                            arg = logic.createArgInfo(afterQuery);
                            arg.memberInfo = logic.getCSVMemberInfo(arg);
                            // Each CSV action's maxArgList entry at the same index is replaced
                            // with a newly built argument that has CSV member info.
                            action.csvInfo.maxArgList[modifyIndex] = arg;
                            break;
                        case SweetMagicActionType.content:
                            break;
                    }
                }
            }
            else if (bModifyQueryName == true)
            {
                // A rename alone only updates the name of each CSV action's maxArgList entry at
                // this index; the entry in this.argList is left as it is.
                foreach (ListViewItem item in this.lstActionList.Items)
                {
                    SweetMagicAction action = (SweetMagicAction)item.Tag;
                    switch (action.actionType)
                    {
                        case SweetMagicActionType.csv:
                            action.csvInfo.maxArgList[modifyIndex].name = afterQuery.queryName;
                            break;

                        case SweetMagicActionType.content:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// クエリーを削除するメニュー項目のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuQueryDelete_Click(object sender, EventArgs e)
        {
            // At least one row must be selected; several rows may be deleted together after one
            // confirmation.
            if (this.lstQueryList.SelectedItems.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "削除するプロジェクトデータを選択してください。");
                return;
            }

            if (MessageDlgUtil.ShowConfirmMessage(this, "選択したプロジェクトデータを削除してもよろしいですか？") == DialogResult.Yes)
            {
                // Removing a row also drops it from SelectedItems, so i-- makes the loop look at
                // the same position again, while a row still in use is skipped with continue and
                // stays selected. Example, A used and B unused both selected: i=0 reports A, i=1
                // removes B, then i-- and i++ give 1 against a count of 1 and the loop ends.
                for (int i = 0; i < this.lstQueryList.SelectedItems.Count; i++)
                {
                    ListViewItem item = this.lstQueryList.SelectedItems[i];
                    SweetMagicQuery query = (SweetMagicQuery)item.Tag;

                    // Only the args of each action are searched; an entry in a CSV maxArgList does
                    // not make a query count as used.
                    if (this.isUsedQuery(query) == true)
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "データ名（" + query.queryName + "）は、アクションで使用されているので削除できません。");
                        continue;
                    }

                    // The index is read before Remove because IndexOf no longer finds the item
                    // afterwards; the same index is then removed from argList and from every CSV
                    // maxArgList so later entries shift together with the rows.
                    int index = this.lstQueryList.Items.IndexOf(item);
                    this.lstQueryList.Items.Remove(item);
                    this.argList.RemoveAt(index);

                    foreach (ListViewItem actionItem in this.lstActionList.Items)
                    {
                        SweetMagicAction action = (SweetMagicAction)actionItem.Tag;
                        switch (action.actionType)
                        {
                            case SweetMagicActionType.csv:
                                action.csvInfo.maxArgList.RemoveAt(index);
                                break;

                            case SweetMagicActionType.content:
                                break;
                        }
                    }

                    this.bModify = true;
                    i--;
                }

                // Shown even when every selected row was blocked and nothing was removed.
                MessageDlgUtil.ShowInfoMessage(this, "選択したプロジェクトデータを削除しました。");
            }
        }

        /// <summary>
        /// CSVアクションのテンプレートを利用した新規登録を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuCSVAddTemplate_Click(object sender, EventArgs e)
        {
            // Actions need at least one query, since their argument lists are built from the query
            // rows.
            if (this.lstQueryList.Items.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "アクションの設定の前に、先にプロジェクトデータ取得の設定を行なう必要があります。");
                return;
            }

            // For CSV, createArgList builds a new list on each call, one argument per query row in
            // row order, each with CSV member info.
            List<SweetMagicArgInfo> arglist = this.createArgList(SweetMagicActionType.csv);

            SelectTemplateDlg dlg = new SelectTemplateDlg(SelectCategoryMode.csv, arglist);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                SweetMagicCSVTemplate temp = dlg.selectCSVTemplate;
                if (temp.isLoad == false)
                {
                    temp.loadFromFile();
                }

                // The action is built on the value returned by temp.csvDefine.clone(), not on the
                // template's own definition.
                SweetMagicCSVDefine def = temp.csvDefine.clone();

                SweetMagicAction action = new SweetMagicAction(def);
                // The mapping dialog gets the new action and the argument list; its CSV validate
                // callback is onCSVTemplateAddValidate.
                InputMappingDlg inputDlg = new InputMappingDlg(action, arglist);
                inputDlg.onCSVValidate += new SweetMagicDelegates.SweetMagicCSVValidateDelegate(onCSVTemplateAddValidate);

                if (inputDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // def.csvName is read only after the mapping dialog closes with OK; cancelling
                    // adds no row.
                    ListViewItem itemCSV = this.lstActionList.Items.Add(def.csvName);
                    itemCSV.Tag = action;
                    itemCSV.SubItems.Add(action_csv);

                    MessageDlgUtil.ShowInfoMessage(this, "CSVテンプレート（名前：" + temp.templateName + "）のコピーを追加しました。");
                    this.bModify = true;
                }
            }
        }

        /// <summary>
        /// テンプレートを利用したCSV追加時のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="csvDefine">CSV定義情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        private bool onCSVTemplateAddValidate(object sender, SweetMagicCSVDefine csvDefine)
        {
            // A new action has no row yet, so null is passed as the excluded action and every
            // existing row is compared.
            string message = this.validateActionNameAndFileName(csvDefine.csvName, csvDefine.fileName, null);
            if (message != null)
            {
                MessageDlgUtil.ShowErrorMessage(this, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// CSVアクションの新規登録を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuCSVAdd_Click(object sender, EventArgs e)
        {
            if (this.lstQueryList.Items.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "アクションの設定の前に、先にプロジェクトデータ取得の設定を行なう必要があります。");
                return;
            }

            List<SweetMagicArgInfo> arglist = this.createArgList(SweetMagicActionType.csv);

            // CSVSetDlg builds the CSV definition from the argument list; its validate callback is
            // onAddCsvValidate.
            CSVSetDlg dlg = new CSVSetDlg(arglist);
            dlg.onCSVValidate += new SweetMagicDelegates.SweetMagicCSVValidateDelegate(onAddCsvValidate);

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The action and its row are created only after OK, from the definition the dialog
                // returns.
                SweetMagicCSVDefine def = dlg.csvDefine;

                SweetMagicAction action = new SweetMagicAction(def);

                ListViewItem item = this.lstActionList.Items.Add(def.csvName);
                item.SubItems.Add(action_csv);
                item.Tag = action;

                this.bModify = true;
            }
        }

        /// <summary>
        /// 新規登録のCSV検証イベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="csvDefine">CSV定義情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onAddCsvValidate(object sender, SweetMagicCSVDefine csvDefine)
        {
            // Same rule as the template path, so CSV actions added either way must have a name and
            // output file that no other action uses.
            string message = this.validateActionNameAndFileName(csvDefine.csvName, csvDefine.fileName, null);
            if (message != null)
            {
                MessageDlgUtil.ShowErrorMessage(this, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// コンテンツアクションのテンプレートを利用した新規登録を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuContentAddTemplate_Click(object sender, EventArgs e)
        {
            if (this.lstQueryList.Items.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "アクションの設定の前に、先にプロジェクトデータ取得の設定を行なう必要があります。");
                return;
            }

            // For content, createArgList returns this.argList itself after filling in any missing
            // entries and member info, so the template dialogs work on the form's own list.
            List<SweetMagicArgInfo> arglist = this.createArgList(SweetMagicActionType.content);

            SelectTemplateDlg dlg = new SelectTemplateDlg(SelectCategoryMode.content, arglist);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                SweetMagicContentTemplate temp = dlg.selectContentTemplate;
                if (temp.isLoad == false)
                {
                    temp.loadFromFile();
                }

                // The action is built on the value returned by temp.contentsInfo.clone(), not on
                // the template's own content info.
                SweetMagicContentInfo def = temp.contentsInfo.clone();

                SweetMagicAction action = new SweetMagicAction(def);
                // The content path hooks onContentValidate on the mapping dialog, while the CSV
                // path hooks onCSVValidate.
                InputMappingDlg inputDlg = new InputMappingDlg(action, arglist);
                inputDlg.onContentValidate += new SweetMagicDelegates.SweetMagicContentsValidateDelegate(onContentTemplateAddValidate);

                if (inputDlg.ShowDialog(this) == DialogResult.OK)
                {
                    ListViewItem itemContents = this.lstActionList.Items.Add(def.contentName);
                    itemContents.Tag = action;
                    itemContents.SubItems.Add(action_content);

                    MessageDlgUtil.ShowInfoMessage(this, "コンテンツテンプレート（名前：" + temp.templateName + "）のコピーを追加しました。");
                    this.bModify = true;
                }
            }
        }

        /// <summary>
        /// テンプレートを利用したコンテンツ管理追加時のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="contentInfo">コンテンツ情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        private bool onContentTemplateAddValidate(object sender, SweetMagicContentInfo contentInfo)
        {
            string message = this.validateActionNameAndFileName(contentInfo.contentName, contentInfo.fileName, null);
            if (message != null)
            {
                MessageDlgUtil.ShowErrorMessage(this, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// コンテンツアクションの新規登録を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuContentAdd_Click(object sender, EventArgs e)
        {
            if (this.lstQueryList.Items.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "アクションの設定の前に、先にプロジェクトデータ取得の設定を行なう必要があります。");
                return;
            }

            List<SweetMagicArgInfo> arglist = this.createArgList(SweetMagicActionType.content);

            // ContentEditDlg calls onAddContentSave, which always accepts, and
            // onAddContentValidate, which checks name and output file against all existing
            // actions.
            ContentEditDlg dlg = new ContentEditDlg(arglist);
            dlg.onContentsSave += new SweetMagicDelegates.SweetMagicContentsSaveDelegate(onAddContentSave);
            dlg.onContentsValidate += new SweetMagicDelegates.SweetMagicContentsValidateDelegate(onAddContentValidate);

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                SweetMagicContentInfo contentsInfo = dlg.contentsInfo;

                SweetMagicAction action = new SweetMagicAction(contentsInfo);

                // The row text is read from action.contents, so it shows the name of the content
                // info handed to SweetMagicAction.
                ListViewItem item = this.lstActionList.Items.Add(action.contents.contentName);
                item.SubItems.Add(action_content);
                item.Tag = action;

                this.bModify = true;
            }
        }

        /// <summary>
        /// コンテンツ管理の登録保存時のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="contentsInfo">コンテンツ情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onAddContentSave(object sender, SweetMagicContentInfo contentsInfo)
        {
            // Always true, so saving never blocks the content dialog.
            return true;
        }

        /// <summary>
        /// コンテンツ管理の登録検証イベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="contentsInfo">コンテンツ情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onAddContentValidate(object sender, SweetMagicContentInfo contentsInfo)
        {
            // Every existing action is compared, because the content being added has no row yet.
            string message = this.validateActionNameAndFileName(contentsInfo.contentName, contentsInfo.fileName, null);
            if (message != null)
            {
                MessageDlgUtil.ShowErrorMessage(this, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// アクション名とファイル名の重複チェックを行います。
        /// </summary>
        /// <param name="name">アクション名</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="exceptAction">除外対象とするアクション情報インスタンス（編集中のインスタンスを指定）</param>
        /// <returns>重複エラーのメッセージ（nullの場合はエラーなし）</returns>
        private string validateActionNameAndFileName(string name, string fileName, SweetMagicAction exceptAction)
        {
            // Walks the rows in order and stops at the first action with a conflict. Inside one
            // action the file check runs after the name check, so when both match the file message
            // wins: a new action named "list" writing "a.csv", tested against an action named
            // "list" that also writes "a.csv", returns the duplicate-output message.
            string message = null;

            foreach (ListViewItem actionItem in this.lstActionList.Items)
            {
                SweetMagicAction action = (SweetMagicAction)actionItem.Tag;
                // Excluded by reference; edits pass the action being edited so its own name and
                // file are not counted as conflicts.
                if (action != exceptAction)
                {
                    switch (action.actionType)
                    {
                        case SweetMagicActionType.content:
                            // Both comparisons use exact, case-sensitive string equality, and
                            // content and CSV actions share one namespace for names and output
                            // files.
                            if (name.Equals(action.contents.contentName))
                            {
                                message = "アクション名（" + name + "）は他のアクションで既に使用されています。";
                            }

                            if (fileName.Equals(action.contents.fileName))
                            {
                                message = "ファイルの出力先が他のアクション（" + action.contents.contentName + "）と重複します。";
                            }
                            break;

                        case SweetMagicActionType.csv:

                            if (name.Equals(action.csvInfo.csvName))
                            {
                                message = "アクション名（" + name + "）は他のアクションで既に使用されています。";
                            }

                            if (fileName.Equals(action.csvInfo.fileName))
                            {
                                message = "ファイルの出力先が他のアクション（" + action.csvInfo.csvName + "）と重複します。";
                            }
                            break;
                    }

                    if (message != null)
                    {
                        break;
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// アクション情報を更新するメニュー項目のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuActionEdit_Click(object sender, EventArgs e)
        {
            // Editing works on exactly one selected action.
            if (this.lstActionList.SelectedItems.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "編集するアクションを選択してください。");
                return;
            }

            if (this.lstActionList.SelectedItems.Count >= 2)
            {
                MessageDlgUtil.ShowErrorMessage(this, "2つ以上のアクションを同時に編集することはできません。");
                return;
            }

            ListViewItem selectItem = this.lstActionList.SelectedItems[0];
            SweetMagicAction action = (SweetMagicAction)selectItem.Tag;

            switch (action.actionType)
            {
                case SweetMagicActionType.content:

                    // Editing a content action needs a license; after refusing, setSharewareForm
                    // runs again so the content-add menu matches the current license state.
                    if (ShareCodeUtils.isShareLevel1(this.optionInfo.shareCodeAnalyze, this.optionInfo.trialDate, DateTime.Now) == false)
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "シェアウェアライセンスがないため編集することができません。");
                        this.setSharewareForm();
                        break;
                    }

                    // Content editing works on this.argList through createArgList.
                    List<SweetMagicArgInfo> contArgList = this.createArgList(SweetMagicActionType.content);
                    ContentEditDlg dlg = new ContentEditDlg(contArgList, action);
                    dlg.onContentsSave += new SweetMagicDelegates.SweetMagicContentsSaveDelegate(onModifyContentSave);
                    dlg.onContentsValidate += new SweetMagicDelegates.SweetMagicContentsValidateDelegate(onModifyContentValidate);
                    // Must be set before ShowDialog, because onModifyContentValidate reads it from
                    // the dialog to leave this action out of the duplicate checks.
                    dlg.actionInfo = action;

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // The dialog's contentsInfo replaces the contents of the same action
                        // object, which stays in the row's Tag; only the row text changes, since
                        // the type column is still correct.
                        action.contents = dlg.contentsInfo;

                        selectItem.Text = action.contents.contentName;
                        selectItem.Tag = action;

                        this.bModify = true;
                    }
                    break;

                case SweetMagicActionType.csv:
                    // CSV editing gets a new argument list built for this edit alone.
                    List<SweetMagicArgInfo> csvArgList = this.createArgList(SweetMagicActionType.csv);
                    CSVSetDlg csvDlg = new CSVSetDlg(csvArgList, action);
                    // onModifyCSVValidate reads the action from csvDlg.actionInfo and excludes it
                    // from the duplicate checks.
                    csvDlg.onCSVValidate += new SweetMagicDelegates.SweetMagicCSVValidateDelegate(onModifyCSVValidate);

                    if (csvDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        SweetMagicCSVDefine def = csvDlg.csvDefine;

                        // The action keeps its place and Tag; only its CSV definition and the row
                        // text are replaced.
                        action.csvInfo = csvDlg.csvDefine;

                        selectItem.Text = action.csvInfo.csvName;
                        selectItem.Tag = action;

                        this.bModify = true;
                    }
                    break;
            }
        }



        /// <summary>
        /// 編集のコンテンツ管理の登録保存時のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="contentsInfo">コンテンツ情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onModifyContentSave(object sender, SweetMagicContentInfo contentsInfo)
        {
            // Always true, so saving an edited content never blocks the dialog.
            return true;
        }

        /// <summary>
        /// 編集のコンテンツ管理の登録検証イベント処理を行います。        
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="contentsInfo">コンテンツ情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onModifyContentValidate(object sender, SweetMagicContentInfo contentsInfo)
        {
            // The sender must be a ContentEditDlg; its actionInfo, set by mnuActionEdit_Click,
            // names the action left out of the comparison.
            ContentEditDlg dlg = (ContentEditDlg)sender;

            SweetMagicAction action = dlg.actionInfo;
            string message = this.validateActionNameAndFileName(contentsInfo.contentName, contentsInfo.fileName, action);
            if (message != null)
            {
                MessageDlgUtil.ShowErrorMessage(this, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 編集のCSV管理の登録検証イベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="csvDefine">CSV定義情報インスタンス</param>
        /// <returns>入力検査の検査結果（true：検査OK、false：検査NG）</returns>
        public bool onModifyCSVValidate(object sender, SweetMagicCSVDefine csvDefine)
        {
            // The sender must be a CSVSetDlg; the action it returns through actionInfo is left out
            // of the comparison.
            CSVSetDlg dlg = (CSVSetDlg)sender;

            SweetMagicAction action = dlg.actionInfo;
            string message = this.validateActionNameAndFileName(csvDefine.csvName, csvDefine.fileName, action);
            if (message != null)
            {
                MessageDlgUtil.ShowErrorMessage(this, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// アクション情報を削除するメニュー項目のイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void mnuActionDelete_Click(object sender, EventArgs e)
        {
            if (this.lstActionList.SelectedItems.Count == 0)
            {
                MessageDlgUtil.ShowErrorMessage(this, "削除するアクションを選択してください。");
                return;
            }

            if (MessageDlgUtil.ShowConfirmMessage(this, "選択したアクションを削除してもよろしいですか？") == DialogResult.Yes)
            {
                // Always takes the first selected item; i-- after each removal keeps i at 0 until
                // SelectedItems is empty. There is no usage check, and argList and the maxArgLists
                // are untouched because they are indexed by query rows, not by actions.
                for (int i = 0; i < this.lstActionList.SelectedItems.Count; i++)
                {
                    ListViewItem item = this.lstActionList.SelectedItems[0];
                    this.lstActionList.Items.Remove(item);

                    this.bModify = true;
                    i--;
                }
                MessageDlgUtil.ShowInfoMessage(this, "選択したプロジェクトデータを削除しました。");
            }
        }

        /// <summary>
        /// 　プロジェクトを保存するボタンのイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnProjectSave_Click(object sender, EventArgs e)
        {
            // Only a successful save clears bModify; a cancelled dialog or a failed write leaves
            // it set.
            if (this.projectSave() == true)
            {
                this.bModify = false;
            }
        }

        /// <summary>
        /// プロジェクトを保存するボタンのイベント処理を行います。
        /// </summary>
        /// <returns>保存の成否（true：成功、false：失敗）</returns>
        private bool projectSave()
        {
            // Picks a target file, then writes. A project with a file name asks whether to
            // overwrite: Yes keeps that file, No opens the save dialog with the current path as
            // its default. A project with no file name goes straight to the dialog.
            string saveFile = null;
            bool result = false;
            bool saveAct = false;

            if (this.projectInfo != null)
            {
                saveFile = this.projectInfo.fileName;
            }

            if (saveFile != null)
            {
                if (MessageDlgUtil.ShowConfirmMessage(this, "プロジェクトファイルを上書き保存しますか？") == DialogResult.Yes)
                {
                    saveAct = false;
                    result = true;
                }
                else
                {
                    saveAct = true;
                }
            }
            else
            {
                saveAct = true;
            }

            if (saveAct == true)
            {
                // Cancelling the save dialog returns false without writing anything.
                SaveFileDialog dialog = CommonDialogUtils.createSaveFileDialog("プロジェクトファイルの保存先の指定", SweetMagicConstants.dialogFilter_project, saveFile);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    saveFile = dialog.FileName;
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            if (result == true)
            {
                try
                {
                    // The project is rebuilt from the rows, and fileName is set before saveToFile
                    // so the chosen path is the one written.
                    SweetMagicProjectInfo project = this.createProject();
                    project.fileName = saveFile;
                    project.saveToFile();

                    // createProject returns this.projectInfo, so this keeps the same object; the
                    // next save finds its fileName and offers to overwrite.
                    this.projectInfo = project;

                    MessageDlgUtil.ShowInfoMessage(this, "プロジェクトを保存しました。");
                }
                catch (Exception ex)
                {
                    MessageDlgUtil.ShowErrorMessage(this, "プロジェクトファイルの保存に失敗しました。（原因：" + ex.Message + "）");
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// 　プロジェクトを実行するボタンのイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnProjectRun_Click(object sender, EventArgs e)
        {
            // Without a license only projects containing a content action are blocked; a project
            // made only of CSV actions still runs.
            if (ShareCodeUtils.isShareLevel1(this.optionInfo.shareCodeAnalyze, this.optionInfo.trialDate, DateTime.Now) == false
                && this.isContentActionInclude() == true)
            {
                MessageDlgUtil.ShowErrorMessage(this, "シェアウェアライセンスがないため、コンテンツを含むプロジェクトを実行できません。");
                this.setSharewareForm();
                return;
            }

            DialogResult ret = MessageDlgUtil.ShowConfirmMessage(this, "現在の設定でプロジェクトを実行しますか？");
            if (ret == DialogResult.Yes)
            {

                // The wait form runs onProjectRun with form.data and routes failures to
                // onProjectError; its isError flag decides whether success is reported afterwards.
                WaitMessageForm form = new WaitMessageForm();
                form.onRun = new SweetMagicDelegates.RunEventDelegate(this.onProjectRun);
                form.onError = new SweetMagicDelegates.ErrorEventDelegate(this.onProjectError);

                try
                {
                    // Runs the current rows even when unsaved; createProject also writes them into
                    // this.projectInfo, creating it for a new project.
                    SweetMagicProjectInfo project = this.createProject();

                    form.messageText = "プロジェクト(" + this.txtProjectName.Text + ")を実行中です。";
                    form.data = project;

                    form.ShowDialog(this);

                    if (form.isError == false)
                    {
                        MessageDlgUtil.ShowInfoMessage(this, "プロジェクトを実行しました。");
                    }
                }
                catch (SweetMagicException ex)
                {
                    MessageDlgUtil.ShowErrorMessage(this, "プロジェクトの実行に失敗しました。（原因：" + ex.Message + "）");
                }
                catch (Exception)
                {
                    MessageDlgUtil.ShowErrorMessage(this, "プロジェクトの実行に失敗しました。");
                }
            }
        }

        /// <summary>
        ///　プロジェクトを実行するイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        public void onProjectRun(Object sender)
        {
            // Reads the project that btnProjectRun_Click placed in form.data and runs it with
            // SweetMagicProjectEngine; nothing in this method catches exceptions from engine.run.
            WaitMessageForm form = (WaitMessageForm)sender;
            SweetMagicProjectInfo projectInfo = (SweetMagicProjectInfo)form.data;

            SweetMagicProjectEngine engine = new SweetMagicProjectEngine(projectInfo);
            engine.run();
        }

        /// <summary>
        /// プロジェクトの実行時エラーのイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="ex">例外クラスのインスタンス</param>
        public void onProjectError(Object sender, Exception ex)
        {
            WaitMessageForm form = (WaitMessageForm)sender;

            // Messages are shown over the wait form; a SweetMagicException shows its own text,
            // while any other exception gets a fixed message without details.
            if (ex is SweetMagicException)
            {
                MessageDlgUtil.ShowErrorMessage(form, ex.Message);
                return;
            }

            MessageDlgUtil.ShowErrorMessage(form, "プロジェクト実行時にエラーが発生しました。");
        }

        /// <summary>
        /// 編集中のプロジェクト情報を作成します。
        /// </summary>
        /// <returns>プロジェクト情報クラスのインスタンス</returns>
        private SweetMagicProjectInfo createProject()
        {
            // An existing projectInfo object is reused, its lists emptied and refilled from the
            // rows, so the order shown on screen becomes the saved and run order.
            if (this.projectInfo == null)
            {
                this.projectInfo = new SweetMagicProjectInfo();
            }
            else
            {
                this.projectInfo.queryList.Clear();
                this.projectInfo.actionList.Clear();
            }

            // The project name is trimmed of surrounding white space before being stored.
            this.projectInfo.projectName = this.txtProjectName.Text.Trim();

            // The null checks cover a new SweetMagicProjectInfo whose lists may start out null; an
            // existing one has already been emptied above.
            if (this.projectInfo.queryList == null)
            {
                this.projectInfo.queryList = new List<SweetMagicQuery>();
            }

            if (this.projectInfo.actionList == null)
            {
                this.projectInfo.actionList = new List<SweetMagicAction>();
            }

            foreach (ListViewItem item in this.lstQueryList.Items)
            {
                SweetMagicQuery query = (SweetMagicQuery)item.Tag;
                this.projectInfo.queryList.Add(query);
            }

            foreach (ListViewItem item in this.lstActionList.Items)
            {
                SweetMagicAction action = (SweetMagicAction)item.Tag;

                this.projectInfo.actionList.Add(action);
            }

            // contentArgList is set to this.argList itself, with entries added for any query that
            // lacks one.
            this.projectInfo.contentArgList = this.createArgList(SweetMagicActionType.content);

            return this.projectInfo;
        }

        /// <summary>
        /// 引数情報の一覧を作成します。
        /// </summary>
        /// <param name="actionType">アクションの種別</param>
        /// <returns>引数情報の一覧インスタンス</returns>
        private List<SweetMagicArgInfo> createArgList(SweetMagicActionType actionType)
        {
            // For CSV a fresh list is built on every call. For content the form's own
            // this.argList is returned and appended to, so callers receive and may change the
            // shared list.
            List<SweetMagicArgInfo> argList = null;

            switch (actionType)
            {
                case SweetMagicActionType.csv:
                    argList = new List<SweetMagicArgInfo>();
                    break;

                case SweetMagicActionType.content:
                    argList = this.argList;
                    break;
            }

            // For each query row, an argument whose linkQuery is that same instance is reused;
            // otherwise createArgInfo makes one and it is appended. Member info is filled in only
            // where it is still null. Example: CSV with three rows always yields a new three-entry
            // list in row order; content whose argList covers two of three rows gains one appended
            // entry.
            foreach (ListViewItem item in this.lstQueryList.Items)
            {
                SweetMagicQuery query = (SweetMagicQuery)item.Tag;

                SweetMagicArgInfo arg = null;
                foreach (SweetMagicArgInfo argInfo in argList)
                {
                    if (argInfo.linkQuery == query)
                    {
                        arg = argInfo;
                        break;
                    }
                }

                if (arg == null)
                {
                    SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
                    arg = logic.createArgInfo(query);

                    argList.Add(arg);
                }

                switch (actionType)
                {
                    case SweetMagicActionType.content:
                        if (arg.memberInfo == null)
                        {
                            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
                            arg.memberInfo = logic.getContentMemberInfo(arg);
                        }
                        break;

                    case SweetMagicActionType.csv:
                        if (arg.memberInfo == null)
                        {
                            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
                            arg.memberInfo = logic.getCSVMemberInfo(arg);
                        }
                        break;
                }
            }

            return argList;
        }

        /// <summary>
        /// アクションの引数にクエリー情報を紐付けます。
        /// </summary>
        /// <param name="action">アクション情報インスタンス</param>
        private void templateArgLinkQuery(SweetMagicAction action)
        {
            // Passes the current queries, in row order, to
            // SweetMagicTemplateLogic.templateArgLinkQuery along with the action.
            List<SweetMagicQuery> queryinfoList = this.createQueryList();
            SweetMagicTemplateLogic logic = new SweetMagicTemplateLogic();
            logic.templateArgLinkQuery(action, queryinfoList);
        }

        /// <summary>
        /// クエリー情報の一覧を作成します。
        /// </summary>
        /// <returns>クエリー情報の一覧インスタンス</returns>
        private List<SweetMagicQuery> createQueryList()
        {
            // A new list of the row Tags in display order; the rows themselves are not changed.
            List<SweetMagicQuery> queryList = new List<SweetMagicQuery>();
            foreach (ListViewItem item in this.lstQueryList.Items)
            {
                SweetMagicQuery query = (SweetMagicQuery)item.Tag;
                queryList.Add(query);
            }

            return queryList;
        }

        /// <summary>
        /// クエリー情報がアクションで使用されているかを判別します。
        /// </summary>
        /// <param name="query">クエリー情報インスタンス</param>
        /// <returns>判別結果（true：使用されている、false：使用されていない）</returns>
        private bool isUsedQuery(SweetMagicQuery query)
        {
            // Checks the args of every action by reference and returns at the first match; an
            // action with no args list is passed over.
            foreach (ListViewItem item in this.lstActionList.Items)
            {
                SweetMagicAction action = (SweetMagicAction)item.Tag;
                List<SweetMagicArgInfo> argList = null;

                switch (action.actionType)
                {
                    case SweetMagicActionType.content:
                        argList = action.contents.args;
                        break;

                    case SweetMagicActionType.csv:
                        argList = action.csvInfo.args;
                        break;
                }

                if (argList != null)
                {
                    foreach (SweetMagicArgInfo arg in argList)
                    {
                        if (arg.linkQuery == query)
                        {
                            return true;
                        }
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// プロジェクトにコンテンツアクションが含まれているかを判別します。
        /// </summary>
        /// <returns>判別結果（true：含まれている、false：含まれていない）</returns>
        private bool isContentActionInclude()
        {
            // Stops at the first content action; an empty action list gives false.
            bool result = false;

            foreach (ListViewItem item in this.lstActionList.Items)
            {
                SweetMagicAction action = (SweetMagicAction)item.Tag;
                if (action.actionType == SweetMagicActionType.content)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 画面の機能制限をシェアウェアの要求により設定します。
        /// </summary>
        private void setSharewareForm()
        {
            // Both branches set all four properties, so calling again after a license change
            // switches the content menus either way; without a license the submenu is disabled and
            // hidden, and its items are disabled too.
            if (ShareCodeUtils.isShareLevel1(this.optionInfo.shareCodeAnalyze, this.optionInfo.trialDate, DateTime.Now) == false)
            {
                this.mnuContentAdd.Enabled = false;
                this.mnuContentAddTemplate.Enabled = false;

                this.mnuContentBase.Enabled = false;
                this.mnuContentBase.Visible = false;
            }
            else
            {
                this.mnuContentAdd.Enabled = true;
                this.mnuContentAddTemplate.Enabled = true;

                this.mnuContentBase.Enabled = true;
                this.mnuContentBase.Visible = true;
            }
        }

        /// <summary>
        /// 閉じるボタンのイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel, so the form closes after this handler unless it
            // sets DialogResult to None. Yes closes without saving; No runs projectSave and stays
            // open if the save fails or is cancelled; Cancel stays open. With no unsaved changes
            // the form closes at once.
            if (this.bModify == true)
            {
                DialogResult ret = MessageDlgUtil.ShowConfirmMessage(this, "プロジェクトを保存しないで終了してもよろしいですか？");
                if (ret == DialogResult.Yes)
                {
                    return;
                }
                else if (ret == DialogResult.No)
                {
                    if (this.projectSave() == false)
                    {
                        this.DialogResult = DialogResult.None;
                    }
                }
                else if (ret == DialogResult.Cancel)
                {
                    this.DialogResult = DialogResult.None;
                }
            }
        }

        /// <summary>
        /// ヘルプボタンのイベント処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the manual page for this screen by its page key.
            ManualUtils.gotoPage("sweetmagic_section3_3_1");
        }
    }
}
