/*
 * Lets the user manage one of three category trees (query, content or CSV, picked by the mode
 * given to the constructor): create, rename, cut, copy, paste and delete categories, and cut,
 * copy, paste and delete the templates inside them. The left tree mirrors the category objects,
 * with each TreeNode's Tag holding its model object, and selecting a node refills the right list
 * with that category's templates. Every change is written to the SQLite logic class first, then to
 * the in-memory lists, the MenuUtils menus and the tree nodes. Cut and copy only fill the shared
 * buffer field; a later paste reads it, does the work and then clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EvroLin.SweetMagic.core;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic
{
    /*
     * テンプレートリスト編集画面
     */
    public partial class EditTemplateList : Form
    {
        /// <summary>
        /// Text of the single top node whose Tag is the root category object; it is never a real
        /// category and cannot be cut, copied, renamed or deleted.
        /// </summary>
        private const string ROOT_NODETEXT = "ルートカテゴリ";
        /// <summary>
        /// Not read by any method in this class; new names come from NewCategoryDlg.categoryName.
        /// </summary>
        private const string NEW_CATEGORY = "新しいカテゴリ";

        /// <summary>
        /// Pending cut or copy, shared by both trees' menus; null means there is nothing to paste,
        /// and it is cleared after a paste that succeeds.
        /// </summary>
        private EditHistoryBuffer buffer;
        /// <summary>
        /// Set once to the time the form was built and not read anywhere else in this class.
        /// </summary>
        private DateTime orderStartDate;

        /// <summary>
        /// Only the root field that matches categoryMode is assigned; the other two stay null for
        /// the life of the form.
        /// </summary>
        private SweetMagicQueryCategory rootQueryCategory;
        private SweetMagicCSVCategory rootCSVCategory;
        private SweetMagicContentCategory rootContentCategory;
        /// <summary>
        /// Chosen once in the constructor and used by every handler to decide which category,
        /// template and SQLite logic types to cast to and call.
        /// </summary>
        private SelectCategoryMode categoryMode;

        /*
         * 登録しているテンプレートを編集する
         */
        public EditTemplateList(SweetMagicControl sweetMagic, SelectCategoryMode categoryMode)
        {
            // The designer controls must exist before the tree below can be filled.
            this.InitializeComponent();

            orderStartDate = DateTime.Now;

            // Stored before the tree is built because treeViewCategory_AfterSelect switches on
            // categoryMode when the root node becomes selected.
            this.categoryMode = categoryMode;
            // Each branch keeps a reference to the shared root category from the caller, not a
            // copy, so every edit here also changes the caller's objects.
            switch (categoryMode)
            {
                case SelectCategoryMode.query:
                    this.rootQueryCategory = sweetMagic.rootQueryCategory;
                    setQueryCategoryTreeView();
                    break;
                case SelectCategoryMode.content:
                    this.rootContentCategory = sweetMagic.rootContentCategory;
                    setContentCategoryTreeView();
                    break;
                case SelectCategoryMode.csv:
                    this.rootCSVCategory = sweetMagic.rootCSVCategory;
                    setCSVCategoryTreeView();
                    break;
                // Any other mode leaves both trees empty, and the handlers that read Nodes[0]
                // assume a root node is there.
                default:
                    break;
            }

            // Starts with nothing to paste, so both paste menu items open disabled.
            this.buffer = null;
        }

        /*
         * クエリカテゴリ一覧の作成
         */
        private void setQueryCategoryTreeView()
        {
            // Clearing first lets this be called again without stacking a second root.
            treeViewCategory.Nodes.Clear();

            // The root node shows the fixed label, not a name from the data, but its Tag is the
            // real root category, so the casts in the handlers still work when the root is
            // selected.
            TreeNode rootNode = new TreeNode(ROOT_NODETEXT);
            rootNode.Tag = this.rootQueryCategory;
            // The whole subtree is built under the root before the root is added to the control.
            this.setChildQueryCategoryTreeView(this.rootQueryCategory, rootNode);
            treeViewCategory.Nodes.Add(rootNode);
            // Only the first level is expanded; deeper levels stay collapsed.
            rootNode.Expand();

            // Selecting the root makes AfterSelect fill the template list with the root category's
            // templates.
            treeViewCategory.SelectedNode = rootNode;
        }

        /*
         * クエリカテゴリの子ノード作成
         */
        private void setChildQueryCategoryTreeView(SweetMagicQueryCategory parentCategory, TreeNode parentNode)
        {
            // Walks depth first: each child gets its node, and then its own children go under that
            // node, so the node tree has the same shape as the children lists.
            foreach (SweetMagicQueryCategory child in parentCategory.children)
            {
                TreeNode node = new TreeNode(child.categoryName);
                node.Tag = child;
                parentNode.Nodes.Add(node);

                this.setChildQueryCategoryTreeView(child, node);
            }
        }

        /*
         * 投稿カテゴリ一覧の作成
         */
        private void setCSVCategoryTreeView()
        {
            // Same steps as setQueryCategoryTreeView, for the CSV root.
            treeViewCategory.Nodes.Clear();

            TreeNode rootNode = new TreeNode(ROOT_NODETEXT);
            rootNode.Tag = this.rootCSVCategory;
            this.setChildCSVCategoryTreeView(this.rootCSVCategory, rootNode);
            treeViewCategory.Nodes.Add(rootNode);
            rootNode.Expand();

            treeViewCategory.SelectedNode = rootNode;
        }

        /*
         * 投稿カテゴリの子ノード作成
         */
        private void setChildCSVCategoryTreeView(SweetMagicCSVCategory parentCategory, TreeNode parentNode)
        {
            foreach (SweetMagicCSVCategory child in parentCategory.children)
            {
                TreeNode node = new TreeNode(child.categoryName);
                node.Tag = child;
                parentNode.Nodes.Add(node);

                this.setChildCSVCategoryTreeView(child, node);
            }
        }

        /*
         * 記事カテゴリ一覧の作成
         */
        private void setContentCategoryTreeView()
        {
            // Same steps as setQueryCategoryTreeView, for the content root.
            treeViewCategory.Nodes.Clear();

            TreeNode rootNode = new TreeNode(ROOT_NODETEXT);
            rootNode.Tag = this.rootContentCategory;
            this.setChildContentCategoryTreeView(this.rootContentCategory, rootNode);
            treeViewCategory.Nodes.Add(rootNode);
            rootNode.Expand();

            treeViewCategory.SelectedNode = rootNode;
        }

        /*
         * 記事カテゴリの子ノード作成
         */
        private void setChildContentCategoryTreeView(SweetMagicContentCategory parentCategory, TreeNode parentNode)
        {
            foreach (SweetMagicContentCategory child in parentCategory.children)
            {
                TreeNode node = new TreeNode(child.categoryName);
                node.Tag = child;
                parentNode.Nodes.Add(node);

                this.setChildContentCategoryTreeView(child, node);
            }
        }

        /*
         * カテゴリ一覧でノードを選択した時の処理
         */
        private void treeViewCategory_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The Tag is cast to the category type of the current mode; any other mode leaves the
            // template list as it was.
            switch (categoryMode)
            {
                case SelectCategoryMode.query:
                    SweetMagicQueryCategory queryCategory = (SweetMagicQueryCategory)e.Node.Tag;
                    setQueryListTreeView(queryCategory);
                    break;
                case SelectCategoryMode.content:
                    SweetMagicContentCategory contentCategory = (SweetMagicContentCategory)e.Node.Tag;
                    setContentListTreeView(contentCategory);
                    break;
                case SelectCategoryMode.csv:
                    SweetMagicCSVCategory cSVCategory = (SweetMagicCSVCategory)e.Node.Tag;
                    setCSVListTreeView(cSVCategory);
                    break;
            }
        }

        /*
         * クエリテンプレート一覧の作成
         */
        private void setQueryListTreeView(SweetMagicQueryCategory category)
        {
            // Cleared on each selection, so the right list only ever shows templates of the
            // category selected on the left.
            treeViewHistory.Nodes.Clear();

            // Templates are flat, one node each in list order; the Tag keeps the template object
            // for cut, copy and delete.
            foreach (SweetMagicQueryTemplate template in category.templates)
            {
                TreeNode node = new TreeNode(template.templateName);
                node.Tag = template;
                treeViewHistory.Nodes.Add(node);
            }
        }

        /*
         * 記事テンプレート一覧の作成
         */
        private void setContentListTreeView(SweetMagicContentCategory category)
        {
            treeViewHistory.Nodes.Clear();

            foreach (SweetMagicContentTemplate template in category.templates)
            {
                TreeNode node = new TreeNode(template.templateName);
                node.Tag = template;
                treeViewHistory.Nodes.Add(node);
            }
        }

        /*
         * 投稿テンプレート一覧の作成
         */
        private void setCSVListTreeView(SweetMagicCSVCategory category)
        {
            treeViewHistory.Nodes.Clear();

            foreach (SweetMagicCSVTemplate template in category.templates)
            {
                TreeNode node = new TreeNode(template.templateName);
                node.Tag = template;
                treeViewHistory.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Closes the form; it holds no unsaved state because every edit has already been written.
        /// </summary>
        private void CloseStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /*
         * カテゴリ追加時の処理
         */
        private void NewFolderMenuItem_Click(object sender, EventArgs e)
        {
            NewCategoryDlg dlg;

            // With no selection the new category goes under the root, Nodes[0].
            TreeNode selectedNode = this.treeViewCategory.SelectedNode;
            if (selectedNode == null)
            {
                selectedNode = this.treeViewCategory.Nodes[0];
            }

            switch (categoryMode)
            {
                case SelectCategoryMode.query:
                    // The selected node's Tag is the parent for the new category; NewCategoryDlg
                    // is given that parent as well.
                    SweetMagicQueryCategory parentQueryCategory = (SweetMagicQueryCategory)selectedNode.Tag;
                    dlg = new NewCategoryDlg(parentQueryCategory);
                    // Cancelling the dialog changes nothing.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            // The new object is linked to its parent before insert, which receives
                            // the whole object.
                            SQLiteQueryCategoryLogic logic = new SQLiteQueryCategoryLogic();
                            SweetMagicQueryCategory queryCategory = new SweetMagicQueryCategory();
                            queryCategory.categoryName = dlg.categoryName;
                            queryCategory.parentCategory = parentQueryCategory;
                            // The database insert runs first; if it throws, the catch below shows
                            // the message and no list, menu or node is changed.
                            logic.insert(queryCategory);

                            // Once the insert has passed, the same object is added to the parent's
                            // children, then to the tree, then handed with its parent to
                            // MenuUtils.
                            parentQueryCategory.children.Add(queryCategory);

                            TreeNode node = new TreeNode(queryCategory.categoryName);
                            node.Tag = queryCategory;
                            selectedNode.Nodes.Add(node);

                            MenuUtils.addQueryCategoryMenu(queryCategory, parentQueryCategory);

                            // Selecting the new node fires AfterSelect, so the template list shows
                            // the new, empty category.
                            treeViewCategory.SelectedNode = node;
                        }
                        catch (Exception ex)
                        {
                            // The exception's Message is appended to the error text shown to the
                            // user.
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリ作成に失敗しました。（原因：" + ex.Message + "）");
                        }
                    }
                    break;
                case SelectCategoryMode.content:
                    // Same steps as the query branch, with the content types and
                    // SQLiteContentCategoryLogic.
                    SweetMagicContentCategory parentContentCategory = (SweetMagicContentCategory)selectedNode.Tag;
                    dlg = new NewCategoryDlg(parentContentCategory);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            SQLiteContentCategoryLogic logic = new SQLiteContentCategoryLogic();
                            SweetMagicContentCategory contentCategory = new SweetMagicContentCategory();
                            contentCategory.categoryName = dlg.categoryName;
                            contentCategory.parentCategory = parentContentCategory ;
                            logic.insert(contentCategory);

                            parentContentCategory.children.Add(contentCategory);

                            TreeNode node = new TreeNode(contentCategory.categoryName);
                            node.Tag = contentCategory;
                            selectedNode.Nodes.Add(node);

                            MenuUtils.addContentCategoryMenu(contentCategory, parentContentCategory);

                            treeViewCategory.SelectedNode = node;
                        }
                        catch (Exception ex)
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリ作成に失敗しました。（原因：" + ex.Message + "）");
                        }
                    }
                    break;
                case SelectCategoryMode.csv:
                    // Same steps as the query branch, with the CSV types and
                    // SQLiteCSVCategoryLogic.
                    SweetMagicCSVCategory parentCSVCategory = (SweetMagicCSVCategory)selectedNode.Tag;
                    dlg = new NewCategoryDlg(parentCSVCategory);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            SQLiteCSVCategoryLogic logic = new SQLiteCSVCategoryLogic();
                            SweetMagicCSVCategory cSVCategory = new SweetMagicCSVCategory();
                            cSVCategory.categoryName = dlg.categoryName;
                            cSVCategory.parentCategory = parentCSVCategory;
                            logic.insert(cSVCategory);

                            parentCSVCategory.children.Add(cSVCategory);

                            TreeNode node = new TreeNode(cSVCategory.categoryName);
                            node.Tag = cSVCategory;
                            selectedNode.Nodes.Add(node);

                            MenuUtils.addCSVCategoryMenu(cSVCategory, parentCSVCategory);

                            treeViewCategory.SelectedNode = node;
                        }
                        catch (Exception ex)
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリ作成に失敗しました。（原因：" + ex.Message + "）");
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /*
         * カテゴリ切り取り時の処理
         */
        private void CutFolderMenuItem_Click(object sender, EventArgs e)
        {
            // Cutting checks only the category tree; the root, Nodes[0], is refused.
            TreeNode selectedNode = this.treeViewCategory.SelectedNode;
            if (selectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "カテゴリが選択されていません。");
                return;
            }
            if (selectedNode == this.treeViewCategory.Nodes[0])
            {
                MessageDlgUtil.ShowErrorMessage(this, "ルートカテゴリは切り取りできません。");
                return;
            }

            // Nothing moves yet. The buffer only records the node, and a later paste does the
            // move.
            this.buffer = new EditHistoryBuffer(selectedNode, EditHistoryBuffer.ORDER_CUT);
        }

        /*
         * テンプレート切り取り時の処理
         */
        private void ItemCutMenuItem_Click(object sender, EventArgs e)
        {
            // A template cut stores the template node together with the category node selected
            // now.
            TreeNode selectedNode = this.treeViewHistory.SelectedNode;
            if (selectedNode == null)
            {
                MessageBox.Show(this, "実況履歴が選択されていません。");
                return;
            }

            // Any earlier cut or copy in the buffer is replaced, whatever its kind.
            this.buffer = new EditHistoryBuffer(selectedNode, this.treeViewCategory.SelectedNode, EditHistoryBuffer.ORDER_CUT);
        }

        /*
         * カテゴリコピー時の処理
         */
        private void CopyFolderMenuItem_Click(object sender, EventArgs e)
        {
            // Same checks as cutting; only the order type recorded in the buffer differs.
            TreeNode selectedNode = this.treeViewCategory.SelectedNode;
            if (selectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "カテゴリが選択されていません。");
                return;
            }
            if (selectedNode == this.treeViewCategory.Nodes[0])
            {
                MessageDlgUtil.ShowErrorMessage(this, "ルートカテゴリはコピーできません。");
                return;
            }

            // The clone is made only when pasting.
            this.buffer = new EditHistoryBuffer(selectedNode, EditHistoryBuffer.ORDER_COPY);
        }

        /*
         * テンプレートコピー時の処理
         */
        private void ItemCopyMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = this.treeViewHistory.SelectedNode;
            if (selectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "実況履歴が選択されていません。");
                return;
            }
            // Stores the template node and its current category node with the copy order type.
            this.buffer = new EditHistoryBuffer(selectedNode, this.treeViewCategory.SelectedNode, EditHistoryBuffer.ORDER_COPY);
        }

        /*
         * カテゴリ削除時の処理
         */
        private void DeleteFolderMenuItem_Click(object sender, EventArgs e)
        {
            // The root cannot be deleted, so every node that gets past these checks has a Parent.
            TreeNode selectedNode = this.treeViewCategory.SelectedNode;
            if (selectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "カテゴリが選択されていません。");
                return;
            }
            if (selectedNode == this.treeViewCategory.Nodes[0])
            {
                MessageDlgUtil.ShowErrorMessage(this, "ルートカテゴリは削除できません。");
                return;
            }

            //削除するカテゴリ以下の全テンプレートは消える旨を通知
            if (MessageBox.Show("カテゴリを削除するとカテゴリ内の全てのテンプレートが削除されます。削除してもよろしいですか？", "カテゴリの削除", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The parent node is read now, while the selected node is still attached to it.
                TreeNode parentNode = selectedNode.Parent;

                switch (categoryMode)
                {
                    case SelectCategoryMode.query:
                        SweetMagicQueryCategory selectedQueryCategory = (SweetMagicQueryCategory)selectedNode.Tag;
                        SQLiteQueryCategoryLogic queryLogic = new SQLiteQueryCategoryLogic();
                        try
                        {
                            // The database delete runs first; if it throws, the catch shows an
                            // error and the in-memory lists, menus and tree stay as they were.
                            queryLogic.delete(selectedQueryCategory);

                            // The parent category comes from the parent node's Tag, not from the
                            // category's own parent field.
                            SweetMagicQueryCategory parentQueryCategory = (SweetMagicQueryCategory)parentNode.Tag;
                            parentQueryCategory.children.Remove(selectedQueryCategory);

                            MenuUtils.removeQueryCategoryMenu(selectedQueryCategory, parentQueryCategory);

                            // The node is removed last, after the data and menu updates have gone
                            // through.
                            parentNode.Nodes.Remove(selectedNode);

                            MessageDlgUtil.ShowInfoMessage(this, "選択したカテゴリを削除しました。");
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリ削除処理でエラーが発生しました。");
                        }
                        break;
                    case SelectCategoryMode.content:
                        // Same steps as the query branch, with the content types.
                        SweetMagicContentCategory selectedContentCategory = (SweetMagicContentCategory)selectedNode.Tag;
                        SQLiteContentCategoryLogic contentLogic = new SQLiteContentCategoryLogic();
                        try
                        {
                            contentLogic.delete(selectedContentCategory);

                            SweetMagicContentCategory parentContentCategory = (SweetMagicContentCategory)parentNode.Tag;
                            parentContentCategory.children.Remove(selectedContentCategory);

                            MenuUtils.removeContentCategoryMenu(selectedContentCategory, parentContentCategory);

                            parentNode.Nodes.Remove(selectedNode);

                            MessageDlgUtil.ShowInfoMessage(this, "選択したカテゴリを削除しました。");
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリ削除処理でエラーが発生しました。");
                        }
                        break;
                    case SelectCategoryMode.csv:
                        // Same steps as the query branch, with the CSV types.
                        SweetMagicCSVCategory selectedCSVCategory = (SweetMagicCSVCategory)selectedNode.Tag;
                        SQLiteCSVCategoryLogic cSVLogic = new SQLiteCSVCategoryLogic();
                        try
                        {
                            cSVLogic.delete(selectedCSVCategory);

                            SweetMagicCSVCategory parentCSVCategory = (SweetMagicCSVCategory)parentNode.Tag;
                            parentCSVCategory.children.Remove(selectedCSVCategory);

                            MenuUtils.removeCSVCategoryMenu(selectedCSVCategory, parentCSVCategory);

                            parentNode.Nodes.Remove(selectedNode);

                            MessageDlgUtil.ShowInfoMessage(this, "選択したカテゴリを削除しました。");
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリ削除処理でエラーが発生しました。");
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /*
         * テンプレート削除時の処理
         */
        private void ItemDeleteMenuItem_Click(object sender, EventArgs e)
        {
            // Acts on the template selected in the right list.
            TreeNode selectedNode = this.treeViewHistory.SelectedNode;
            if (selectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "カテゴリが選択されていません。");
                return;
            }

            // The template node's text is put in front of the fixed question in the confirmation.
            if (MessageDlgUtil.ShowConfirmMessage(this, selectedNode.Text + "を削除してもよろしいですか？") == DialogResult.Yes)
            {
                // The category selected on the left is taken as the template's owner; the right
                // list only shows templates of that category.
                TreeNode parentNode = this.treeViewCategory.SelectedNode;

                switch (categoryMode)
                {
                    case SelectCategoryMode.query:
                        SweetMagicQueryTemplate selectedQueryTemplate = (SweetMagicQueryTemplate)selectedNode.Tag;
                        SQLiteQueryTemplateLogic queryLogic = new SQLiteQueryTemplateLogic();
                        try
                        {
                            // The database delete comes before the in-memory removal; an exception
                            // skips all later steps.
                            queryLogic.delete(selectedQueryTemplate);

                            SweetMagicQueryCategory parentQueryCategory = (SweetMagicQueryCategory)parentNode.Tag;
                            // The template is removed from the owning category's templates list.
                            parentQueryCategory.templates.Remove(selectedQueryTemplate);

                            MenuUtils.removeQueryTemplateMenu(selectedQueryTemplate, parentQueryCategory);

                            parentNode.Nodes.Remove(selectedNode);

                            MessageDlgUtil.ShowInfoMessage(this, "テンプレート「" + selectedQueryTemplate.templateName + "」を削除しました。");
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "テンプレート削除処理でエラーが発生しました。");
                        }
                        break;
                    case SelectCategoryMode.content:
                        // Same steps as the query branch, with the content types.
                        SweetMagicContentTemplate selectedContentTemplate = (SweetMagicContentTemplate)selectedNode.Tag;
                        SQLiteContentTemplateLogic contentLogic = new SQLiteContentTemplateLogic();
                        try
                        {
                            contentLogic.delete(selectedContentTemplate);

                            SweetMagicContentCategory parentContentCategory = (SweetMagicContentCategory)parentNode.Tag;
                            parentContentCategory.templates.Remove(selectedContentTemplate);

                            MenuUtils.removeContentTemplateMenu(selectedContentTemplate, parentContentCategory);

                            parentNode.Nodes.Remove(selectedNode);

                            MessageDlgUtil.ShowInfoMessage(this, "テンプレート「" + selectedContentTemplate.templateName + "」を削除しました。");
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "テンプレート削除処理でエラーが発生しました。");
                        }
                        break;
                    case SelectCategoryMode.csv:
                        // Same steps as the query branch, with the CSV types.
                        SweetMagicCSVTemplate selectedCSVTemplate = (SweetMagicCSVTemplate)selectedNode.Tag;
                        SQLiteCSVTemplateLogic cSVLogic = new SQLiteCSVTemplateLogic();
                        try
                        {
                            cSVLogic.delete(selectedCSVTemplate);

                            SweetMagicCSVCategory parentCSVCategory = (SweetMagicCSVCategory)parentNode.Tag;
                            parentCSVCategory.templates.Remove(selectedCSVTemplate);

                            MenuUtils.removeCSVTemplateMenu(selectedCSVTemplate, parentCSVCategory);

                            parentNode.Nodes.Remove(selectedNode);

                            MessageDlgUtil.ShowInfoMessage(this, "テンプレート「" + selectedCSVTemplate.templateName + "」を削除しました。");
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "テンプレート削除処理でエラーが発生しました。");
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /*
         * カテゴリ貼りつけ時の処理
         */
        private void PasteFolderMenuItem_Click(object sender, EventArgs e)
        {
            // With an empty buffer the click does nothing and shows no message.
            if (buffer == null)
            {
                return;
            }

            // The paste always goes into the selected category, whichever tree's menu was used.
            if (this.treeViewCategory.SelectedNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "カテゴリが選択されていません。");
                return;
            }

            // Each mode has its own paste method; they all read the buffer and set
            // buffer.Terminate only on success.
            switch (categoryMode)
            {
                case SelectCategoryMode.query:
                    this.pasteToQueryCategory();
                    break;
                case SelectCategoryMode.content:
                    this.pasteToContentCategory();
                    break;
                case SelectCategoryMode.csv:
                    this.pasteToCSVCategory();
                    break;
            }
            // A paste that failed or was refused leaves Terminate unset, so the same buffer entry
            // can be pasted again; a successful one clears it, so copy X then paste twice gives
            // one new copy and then a no-op click.
            if (buffer.Terminate)
            {
                buffer = null;
            }
        }

        /*
         * クエリテンプレート貼りつけ時の処理
         */
        private void pasteToQueryCategory()
        {
            // The target is the selected category node; its Tag is cast to the mode's category
            // type.
            TreeNode targetNode = this.treeViewCategory.SelectedNode;
            SweetMagicQueryCategory category = (SweetMagicQueryCategory)targetNode.Tag;
            SQLiteQueryCategoryLogic logic;

            // This dispatches on what was put in the buffer, not on which menu was used, so a
            // template can be pasted from the category menu and a category from the template menu.
            switch (buffer.TargetType)
            {
                case EditHistoryBuffer.TYPE_CATEGORY:
                    // The category stored in the buffered node's Tag.
                    SweetMagicQueryCategory paste = (SweetMagicQueryCategory)buffer.Target.Tag;
                    // Pasting into the category the entry already sits under is refused for both
                    // cut and copy; the buffer is kept.
                    if (category.children.Contains(paste))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "同一カテゴリに貼りつけることはできません。");
                        return;
                    }

                    // For a copy the work goes on with a clone, so the source category object is
                    // left as it was.
                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        paste = paste.clone();
                    }

                    // Stops a category from being pasted into itself, or moved into one of its own
                    // subcategories.
                    if (targetNode == buffer.Target || (buffer.OrderType == EditHistoryBuffer.ORDER_CUT && isDescendantNode(targetNode, buffer.Target)))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "コピーもしくは切り取り先のカテゴリに貼りつけることはできません。");
                        return;
                    }

                    // Checks the target for a child with the same name as the pasted category; a
                    // clash stops the paste and keeps the buffer.
                    if (category.isCategory(paste.categoryName, null))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリには同じ名称のカテゴリが既にあるので貼り付けできません。");
                        return;
                    }

                    logic = new SQLiteQueryCategoryLogic();
                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        try
                        {
                            // The clone is linked to its new parent before insertAll, which
                            // receives the whole cloned category.
                            paste.parentCategory = category;
                            logic.insertAll(paste);

                            // Only after insertAll passes is the clone added to the children list,
                            // given menus through MenuUtils, and shown in the tree.
                            category.children.Add(paste);
                            MenuUtils.addQueryCategoryMenu(paste, category);
                            MenuUtils.initQueryTemplateMenu(paste);

                            // Builds nodes for the clone and every child under the target,
                            // matching its children lists.
                            cloneCategoryNode(targetNode, paste);
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリの追加処理に失敗しました。");
                            return;
                        }
                    }
                    else if (buffer.OrderType == EditHistoryBuffer.ORDER_CUT)
                    {
                        // The old parent is kept so the catch can undo the parentCategory change
                        // and so the category can be taken out of the old children list.
                        SweetMagicQueryCategory parent = paste.parentCategory;
                        try
                        {
                            paste.parentCategory = category;
                            // The moved category is written with its new parent before any list,
                            // menu or node changes.
                            logic.update(paste);

                            category.children.Add(paste);
                            // The category's menu item is taken out of the old parent's drop-down
                            // and put into the target's.
                            parent.menuItem.DropDownItems.Remove(paste.menuItem);
                            category.menuItem.DropDownItems.Add(paste.menuItem);

                            // Taken out of the old children list only after being added to the new
                            // one.
                            parent.children.Remove(paste);

                            // The same TreeNode is moved, so its subtree goes with it; it is
                            // detached from its old parent first because a TreeNode cannot sit in
                            // two collections.
                            TreeNode BufferParentNode = buffer.Target.Parent;
                            BufferParentNode.Nodes.Remove(buffer.Target);
                            targetNode.Nodes.Add(buffer.Target);
                            // Sets the moved node's Tag to the same category object again.
                            buffer.Target.Tag = paste;

                        }
                        catch
                        {
                            // Only the parentCategory field is put back; the error message follows
                            // and the buffer stays, so a retry is possible.
                            paste.parentCategory = parent;
                            MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリの更新処理に失敗しました。");
                            return;
                        }
                    }

                    // Reached only after a copy or cut ran without exception; the caller then
                    // clears the buffer.
                    buffer.Terminate = true;
                    break;
                case EditHistoryBuffer.TYPE_TEMPLATE:
                    // The template stored in the buffered template node's Tag.
                    SweetMagicQueryTemplate template = (SweetMagicQueryTemplate)buffer.Target.Tag;

                    // A template already in the target's templates list is refused for both cut
                    // and copy, for example copying a template and pasting while its own category
                    // is selected.
                    if (category.templates.Contains(template))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "同一カテゴリに貼りつけることはできません。");
                        return;
                    }

                    // If isLoad is false, loadFromFile runs before clone or update, so the
                    // template object used from here on has gone through loading.
                    if (!template.isLoad)
                    {
                        template.loadFromFile();
                    }

                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        template = template.clone();
                    }

                    // Used only by the cut branch; the copy branch saves through template.save().
                    SQLiteQueryTemplateLogic templateLogic = new SQLiteQueryTemplateLogic();
                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        try
                        {
                            // The clone's category is set to the target before saving.
                            template.category = category;
                            template.save();

                            // Only after save passes is the clone added to the target's templates
                            // list and handed to MenuUtils.
                            category.templates.Add(template);
                            MenuUtils.addQueryTemplateMenu(template, category);

                            // The right list shows the selected category, which is the target, so
                            // the new node is added straight to it.
                            TreeNode node = this.treeViewHistory.Nodes.Add(template.templateName);
                            node.Tag = template;
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "対象テンプレートの追加処理に失敗しました。");
                            return;
                        }

                    }
                    else if (buffer.OrderType == EditHistoryBuffer.ORDER_CUT)
                    {
                        // The template's current category is kept for the rollback in the catch
                        // and for removing it from the old lists.
                        SweetMagicQueryCategory parent = template.category;
                        try
                        {
                            template.category = category;
                            // The move is written through the template logic before the in-memory
                            // lists and menus change.
                            templateLogic.update(template);

                            // The template moves between the two categories' templates lists, and
                            // its menu item moves between their drop-downs.
                            parent.templates.Remove(template);
                            category.templates.Add(template);

                            parent.menuItem.DropDownItems.Remove(template.menuItem);
                            category.menuItem.DropDownItems.Add(template.menuItem);

                            // The right list shows the target category, so the moved template gets
                            // a new node here; the old node belonged to the list shown before the
                            // selection changed.
                            TreeNode node = this.treeViewHistory.Nodes.Add(template.templateName);
                            node.Tag = template;
                        }
                        catch
                        {
                            // Only the category field is put back on failure; the buffer stays for
                            // another try.
                            template.category = parent;
                            MessageDlgUtil.ShowErrorMessage(this, "対象テンプレートの更新処理に失敗しました。");
                            return;
                        }
                    }
                    // Reached only when the copy or move finished without exception.
                    buffer.Terminate = true;
                    break;
            }
        }

        /*
         * クエリカテゴリクローンの作成処理
         */
        private void cloneCategoryNode(TreeNode parentNode, SweetMagicQueryCategory category)
        {
            // Adds a node for this category under parentNode, then recurses, so a clone with
            // children a and a/b yields three nodes in the same shape.
            TreeNode cat = parentNode.Nodes.Add(category.categoryName);
            cat.Tag = category;

            foreach (SweetMagicQueryCategory child in category.children)
            {
                cloneCategoryNode(cat, child);
            }
        }

        /// <summary>
        /// Walks up from node's parent to the top and reports whether ancestor is met; node itself
        /// does not count, so isDescendantNode(n, n) is false and the equality check in the paste
        /// methods covers that case.
        /// </summary>
        private bool isDescendantNode(TreeNode node, TreeNode ancestor)
        {
            for (TreeNode p = node.Parent; p != null; p = p.Parent)
            {
                if (p == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /*
         * 投稿テンプレート貼りつけ時の処理
         */
        private void pasteToCSVCategory()
        {
            // Same rules and order as pasteToQueryCategory, for CSV categories and CSV templates.
            TreeNode targetNode = this.treeViewCategory.SelectedNode;
            SweetMagicCSVCategory category = (SweetMagicCSVCategory)targetNode.Tag;
            SQLiteCSVCategoryLogic logic;

            switch (buffer.TargetType)
            {
                case EditHistoryBuffer.TYPE_CATEGORY:
                    SweetMagicCSVCategory paste = (SweetMagicCSVCategory)buffer.Target.Tag;
                    if (category.children.Contains(paste))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "同一カテゴリに貼りつけることはできません。");
                        return;
                    }

                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        paste = paste.clone();
                    }

                    // Same self and own-subtree check as in the query version.
                    if (targetNode == buffer.Target || (buffer.OrderType == EditHistoryBuffer.ORDER_CUT && isDescendantNode(targetNode, buffer.Target)))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "コピーもしくは切り取り先のカテゴリに貼りつけることはできません。");
                        return;
                    }

                    if (category.isCategory(paste.categoryName, null))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリには同じ名称のカテゴリが既にあるので貼り付けできません。");
                        return;
                    }

                    logic = new SQLiteCSVCategoryLogic();
                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        try
                        {
                            paste.parentCategory = category;
                            // The clone goes to the database with insertAll before any list, menu
                            // or node change.
                            logic.insertAll(paste);

                            category.children.Add(paste);
                            MenuUtils.addCSVCategoryMenu(paste, category);
                            MenuUtils.initCSVTemplateMenu(paste);

                            cloneCategoryNode(targetNode, paste);
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリの追加処理に失敗しました。");
                            return;
                        }
                    }
                    else if (buffer.OrderType == EditHistoryBuffer.ORDER_CUT)
                    {
                        SweetMagicCSVCategory parent = paste.parentCategory;
                        try
                        {
                            paste.parentCategory = category;
                            // The move is written first; a failure sets parentCategory back and
                            // keeps the buffer.
                            logic.update(paste);

                            category.children.Add(paste);
                            parent.menuItem.DropDownItems.Remove(paste.menuItem);
                            category.menuItem.DropDownItems.Add(paste.menuItem);

                            parent.children.Remove(paste);

                            TreeNode BufferParentNode = buffer.Target.Parent;
                            BufferParentNode.Nodes.Remove(buffer.Target);
                            targetNode.Nodes.Add(buffer.Target);
                            buffer.Target.Tag = paste;

                        }
                        catch
                        {
                            paste.parentCategory = parent;
                            MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリの更新処理に失敗しました。");
                            return;
                        }
                    }

                    buffer.Terminate = true;
                    break;
                case EditHistoryBuffer.TYPE_TEMPLATE:
                    // CSV templates follow the same load, clone, save and move steps as query
                    // templates.
                    SweetMagicCSVTemplate template = (SweetMagicCSVTemplate)buffer.Target.Tag;

                    if (category.templates.Contains(template))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "同一カテゴリに貼りつけることはできません。");
                        return;
                    }

                    if (!template.isLoad)
                    {
                        template.loadFromFile();
                    }

                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        template = template.clone();
                    }

                    SQLiteCSVTemplateLogic templateLogic = new SQLiteCSVTemplateLogic();
                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        try
                        {
                            template.category = category;
                            template.save();

                            category.templates.Add(template);
                            MenuUtils.addCSVTemplateMenu(template, category);

                            TreeNode node = this.treeViewHistory.Nodes.Add(template.templateName);
                            node.Tag = template;
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "対象テンプレートの追加処理に失敗しました。");
                            return;
                        }

                    }
                    else if (buffer.OrderType == EditHistoryBuffer.ORDER_CUT)
                    {
                        SweetMagicCSVCategory parent = template.category;
                        try
                        {
                            template.category = category;
                            templateLogic.update(template);

                            parent.templates.Remove(template);
                            category.templates.Add(template);

                            parent.menuItem.DropDownItems.Remove(template.menuItem);
                            category.menuItem.DropDownItems.Add(template.menuItem);

                            TreeNode node = this.treeViewHistory.Nodes.Add(template.templateName);
                            node.Tag = template;
                        }
                        catch
                        {
                            template.category = parent;
                            MessageDlgUtil.ShowErrorMessage(this, "対象テンプレートの更新処理に失敗しました。");
                            return;
                        }
                    }
                    buffer.Terminate = true;
                    break;
            }
        }

        /*
         * 投稿カテゴリクローンの作成処理
         */
        private void cloneCategoryNode(TreeNode parentNode, SweetMagicCSVCategory category)
        {
            // CSV version of the query cloneCategoryNode, recursing over CSV children.
            TreeNode cat = parentNode.Nodes.Add(category.categoryName);
            cat.Tag = category;

            foreach (SweetMagicCSVCategory child in category.children)
            {
                cloneCategoryNode(cat, child);
            }
        }

        /*
         * 記事テンプレート貼りつけ時の処理
         */
        private void pasteToContentCategory()
        {
            // Same rules and order as pasteToQueryCategory, for content categories and content
            // templates.
            TreeNode targetNode = this.treeViewCategory.SelectedNode;
            SweetMagicContentCategory category = (SweetMagicContentCategory)targetNode.Tag;
            SQLiteContentCategoryLogic logic;

            switch (buffer.TargetType)
            {
                case EditHistoryBuffer.TYPE_CATEGORY:
                    SweetMagicContentCategory paste = (SweetMagicContentCategory)buffer.Target.Tag;
                    if (category.children.Contains(paste))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "同一カテゴリに貼りつけることはできません。");
                        return;
                    }

                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        paste = paste.clone();
                    }

                    // Same self and own-subtree check as in the query version.
                    if (targetNode == buffer.Target || (buffer.OrderType == EditHistoryBuffer.ORDER_CUT && isDescendantNode(targetNode, buffer.Target)))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "コピーもしくは切り取り先のカテゴリに貼りつけることはできません。");
                        return;
                    }

                    if (category.isCategory(paste.categoryName, null))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリには同じ名称のカテゴリが既にあるので貼り付けできません。");
                        return;
                    }

                    logic = new SQLiteContentCategoryLogic();
                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        try
                        {
                            paste.parentCategory = category;
                            // The clone goes to the database with insertAll before any list, menu
                            // or node change.
                            logic.insertAll(paste);

                            category.children.Add(paste);
                            MenuUtils.addContentCategoryMenu(paste, category);
                            MenuUtils.initContentTemplateMenu(paste);

                            cloneCategoryNode(targetNode, paste);
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリの追加処理に失敗しました。");
                            return;
                        }
                    }
                    else if (buffer.OrderType == EditHistoryBuffer.ORDER_CUT)
                    {
                        SweetMagicContentCategory parent = paste.parentCategory;
                        try
                        {
                            paste.parentCategory = category;
                            // The move is written first; a failure sets parentCategory back and
                            // keeps the buffer.
                            logic.update(paste);

                            category.children.Add(paste);
                            parent.menuItem.DropDownItems.Remove(paste.menuItem);
                            category.menuItem.DropDownItems.Add(paste.menuItem);

                            parent.children.Remove(paste);

                            TreeNode BufferParentNode = buffer.Target.Parent;
                            BufferParentNode.Nodes.Remove(buffer.Target);
                            targetNode.Nodes.Add(buffer.Target);
                            buffer.Target.Tag = paste;

                        }
                        catch
                        {
                            paste.parentCategory = parent;
                            MessageDlgUtil.ShowErrorMessage(this, "対象カテゴリの更新処理に失敗しました。");
                            return;
                        }
                    }

                    buffer.Terminate = true;
                    break;
                case EditHistoryBuffer.TYPE_TEMPLATE:
                    // Content templates follow the same load, clone, save and move steps as query
                    // templates.
                    SweetMagicContentTemplate template = (SweetMagicContentTemplate)buffer.Target.Tag;

                    if (category.templates.Contains(template))
                    {
                        MessageDlgUtil.ShowErrorMessage(this, "同一カテゴリに貼りつけることはできません。");
                        return;
                    }

                    if (!template.isLoad)
                    {
                        template.loadFromFile();
                    }

                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        template = template.clone();
                    }

                    SQLiteContentTemplateLogic templateLogic = new SQLiteContentTemplateLogic();
                    if (buffer.OrderType == EditHistoryBuffer.ORDER_COPY)
                    {
                        try
                        {
                            template.category = category;
                            template.save();

                            category.templates.Add(template);
                            MenuUtils.addContentTemplateMenu(template, category);

                            TreeNode node = this.treeViewHistory.Nodes.Add(template.templateName);
                            node.Tag = template;
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "対象テンプレートの追加処理に失敗しました。");
                            return;
                        }

                    }
                    else if (buffer.OrderType == EditHistoryBuffer.ORDER_CUT)
                    {
                        SweetMagicContentCategory parent = template.category;
                        try
                        {
                            template.category = category;
                            templateLogic.update(template);

                            parent.templates.Remove(template);
                            category.templates.Add(template);

                            parent.menuItem.DropDownItems.Remove(template.menuItem);
                            category.menuItem.DropDownItems.Add(template.menuItem);

                            TreeNode node = this.treeViewHistory.Nodes.Add(template.templateName);
                            node.Tag = template;
                        }
                        catch
                        {
                            template.category = parent;
                            MessageDlgUtil.ShowErrorMessage(this, "対象テンプレートの更新処理に失敗しました。");
                            return;
                        }
                    }
                    buffer.Terminate = true;
                    break;
            }
        }

        /*
         * 記事カテゴリクローンの作成処理
         */
        private void cloneCategoryNode(TreeNode parentNode, SweetMagicContentCategory category)
        {
            // Content version of the query cloneCategoryNode, recursing over content children.
            TreeNode cat = parentNode.Nodes.Add(category.categoryName);
            cat.Tag = category;

            foreach (SweetMagicContentCategory child in category.children)
            {
                cloneCategoryNode(cat, child);
            }
        }

        /*
         * テンプレート貼りつけ時の処理
         */
        private void ItemPasteMenuItem_Click(object sender, EventArgs e)
        {
            // Same flow as PasteFolderMenuItem_Click; the paste methods decide from the buffer's
            // TargetType, not from which menu was clicked.
            if (buffer == null)
            {
                return;
            }

            // The target is the selected category on the left, not the selected template on the
            // right.
            TreeNode node = this.treeViewCategory.SelectedNode;
            if (node == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "カテゴリが選択されていません。");
                return;
            }

            switch (categoryMode)
            {
                case SelectCategoryMode.query:
                    this.pasteToQueryCategory();
                    break;
                case SelectCategoryMode.content:
                    this.pasteToContentCategory();
                    break;
                case SelectCategoryMode.csv:
                    this.pasteToCSVCategory();
                    break;
            }

            // A successful paste clears the buffer; a refused or failed one keeps it.
            if (buffer.Terminate)
            {
                buffer = null;
            }
        }

        /*
         * フォルダの右クリック時の処理
         */
        private void folderContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every item is enabled first and then narrowed, so no disabled state is left over
            // from an earlier opening.
            for (int i = 0; i < this.contextMenuCategory.Items.Count; i++)
            {
                this.contextMenuCategory.Items[i].Enabled = true;
            }

            // With no category selected, every command is turned off here.
            if (this.treeViewCategory.SelectedNode == null)
            {
                this.NewFolderMenuItem.Enabled = false;
                this.CutFolderMenuItem.Enabled = false;
                this.CopyFolderMenuItem.Enabled = false;
                this.PasteFolderMenuItem.Enabled = false;
                this.DeleteFolderMenuItem.Enabled = false;
                this.mnuCategoryRename.Enabled = false;
            }

            // Reads Nodes[0], which the set*TreeView methods add; the root can still get a new
            // child or a paste, but cannot be cut, copied, deleted or renamed.
            if (this.treeViewCategory.SelectedNode == this.treeViewCategory.Nodes[0])
            {
                this.CutFolderMenuItem.Enabled = false;
                this.CopyFolderMenuItem.Enabled = false;
                this.DeleteFolderMenuItem.Enabled = false;
                this.mnuCategoryRename.Enabled = false;
            }

            // Runs last and sets paste from the buffer alone, overriding the null-selection block
            // above; the paste handler itself shows an error if no category is selected.
            this.PasteFolderMenuItem.Enabled = (buffer != null);
        }

        /*
         * アイテムの右クリック時の処理
         */
        private void itemContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same enable-all-then-narrow approach as the category menu.
            for (int i = 0; i < this.itemContextMenuStrip.Items.Count; i++)
            {
                this.itemContextMenuStrip.Items[i].Enabled = true;
            }

            // Without a selected template, cut, copy and delete are off, but paste stays on while
            // the buffer holds something, because pasting only needs the category on the left.
            if (this.treeViewHistory.SelectedNode == null)
            {
                this.ItemCutMenuItem.Enabled = false;
                this.ItemCopyMenuItem.Enabled = false;
                this.ItemPasteMenuItem.Enabled = (buffer != null);
                this.ItemDeleteMenuItem.Enabled = false;
            }

            // An empty buffer turns paste off whatever is selected.
            if (buffer == null)
            {
                this.ItemPasteMenuItem.Enabled = false;
            }
        }

        /*
         * カテゴリ名変更時の処理
         */
        private void mnuCategoryRename_Click(object sender, EventArgs e)
        {
            NewCategoryDlg dlg;

            // The root is refused below; any other node's Tag holds the category to rename.
            TreeNode seldNode = this.treeViewCategory.SelectedNode;

            if (seldNode == null)
            {
                MessageDlgUtil.ShowErrorMessage(this, "カテゴリが選択されていません。");
                return;
            }

            if (seldNode == this.treeViewCategory.Nodes[0])
            {
                MessageDlgUtil.ShowErrorMessage(this, "ルートカテゴリの変更はできません。");
                return;
            }

            switch (categoryMode)
            {
                case SelectCategoryMode.query:
                    SweetMagicQueryCategory category = (SweetMagicQueryCategory)seldNode.Tag;
                    // The parent comes from the category's own parentCategory field; both parent
                    // and category go to NewCategoryDlg.
                    SweetMagicQueryCategory parentQueryCategory = category.parentCategory;
                    dlg = new NewCategoryDlg(parentQueryCategory, category);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // The old name is kept so a failed update can put it back.
                        string old = category.categoryName;
                        // The name is changed in memory before update, which receives the whole
                        // category object.
                        category.categoryName = dlg.categoryName;
                        try
                        {
                            SQLiteQueryCategoryLogic logic = new SQLiteQueryCategoryLogic();
                            // Only after update passes are the tree node text and the menu item
                            // text changed to the new name.
                            logic.update(category);

                            seldNode.Text = category.categoryName;
                            category.menuItem.Text = category.categoryName;
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリの編集に失敗しました。");
                            // On failure only categoryName is restored; the node and menu texts
                            // were not changed yet.
                            category.categoryName = old;
                            return;
                        }
                    }
                    break;
                case SelectCategoryMode.content:
                    SweetMagicContentCategory contentCategory = (SweetMagicContentCategory)seldNode.Tag;
                    SweetMagicContentCategory parentContentCategory = contentCategory.parentCategory;
                    // Same steps as the query branch, with the content types.
                    dlg = new NewCategoryDlg(parentContentCategory, contentCategory);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        string old = contentCategory.categoryName;
                        contentCategory.categoryName = dlg.categoryName;
                        try
                        {
                            SQLiteContentCategoryLogic logic = new SQLiteContentCategoryLogic();
                            logic.update(contentCategory);

                            seldNode.Text = contentCategory.categoryName;
                            contentCategory.menuItem.Text = contentCategory.categoryName;
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリの編集に失敗しました。");
                            contentCategory.categoryName = old;
                            return;
                        }
                    }
                    break;
                case SelectCategoryMode.csv:
                    SweetMagicCSVCategory csvCategory = (SweetMagicCSVCategory)seldNode.Tag;
                    SweetMagicCSVCategory parentCSVCategory = csvCategory.parentCategory;
                    // Same steps as the query branch, with the CSV types.
                    dlg = new NewCategoryDlg(parentCSVCategory, csvCategory);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        string old = csvCategory.categoryName;
                        csvCategory.categoryName = dlg.categoryName;
                        try
                        {
                            SQLiteCSVCategoryLogic logic = new SQLiteCSVCategoryLogic();
                            logic.update(csvCategory);

                            seldNode.Text = csvCategory.categoryName;
                            csvCategory.menuItem.Text = csvCategory.categoryName;
                        }
                        catch
                        {
                            MessageDlgUtil.ShowErrorMessage(this, "カテゴリの編集に失敗しました。");
                            csvCategory.categoryName = old;
                            return;
                        }
                    }
                    break;
                // Any other mode does nothing.
                default:
                    return;
            }
        }

        /*
         * ヘルプメニュー押下時の処理
         */

        private void mnuHelp_Click(object sender, EventArgs e)
        {
            // Passes a fixed page key to ManualUtils.gotoPage; the key is not built from any state
            // of the form.
            ManualUtils.gotoPage("sweetmagic_section3_6_8");
        }
    }
}
