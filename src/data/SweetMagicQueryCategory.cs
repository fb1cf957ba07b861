/*
 * Builds the tree of query categories. Each node holds its children, its templates, a parent link
 * and menu items. fullName walks up the parent links, isCategory checks sibling names, and clone
 * copies a whole subtree with its templates, reading unloaded templates from file first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using EvroLin.SweetMagic.utils;

namespace EvroLin.SweetMagic.data
{
    public class SweetMagicQueryCategory
    {
        public string categoryId { get; set; }

        public string categoryName { get; set; }

        public string parentCategoryId { get; set; }

        /// <summary>
        /// Set by clone for copied children; the ID and parent ID strings are separate and are not
        /// updated here.
        /// </summary>
        public SweetMagicQueryCategory parentCategory { get; set; }

        public List<SweetMagicQueryCategory> children { get; set; }

        public List<SweetMagicQueryTemplate> templates { get; set; }

        public ToolStripMenuItem menuItem { get; set; }

        public ToolStripMenuItem oldMenuItem { get; set; }


        public string fullName
        {
            // Recurses up to the top node, e.g. "Books" with child "Comics" gives "Books->Comics"
            // for the child; a node with no parent gives its own name.
            get {
                string outname = "";
                if(parentCategory != null)
                {
                    outname = parentCategory.fullName + "->";
                }
                outname += categoryName;
                return outname;
            }
        }


        public SweetMagicQueryCategory()
        {
            this.children = new List<SweetMagicQueryCategory>();
            this.templates = new List<SweetMagicQueryTemplate>();
        }


        public static SweetMagicQueryCategory getRootCategory()
        {
            SweetMagicQueryCategory category = new SweetMagicQueryCategory();
            // A null ID and parent ID mark the root, which takes the root_category caption as its
            // name.
            category.categoryId = null;
            category.categoryName = SweetMagicConstants.root_category;
            category.parentCategoryId = null;
            return category;
        }


        /// <summary>
        /// Checks only direct children. exceptCategory is compared by reference, so a category
        /// being renamed does not count against itself. A child with a null name throws.
        /// </summary>
        public bool isCategory(string categoryName, SweetMagicQueryCategory exceptCategory)
        {
            bool bChk = false;
            foreach (SweetMagicQueryCategory category in this.children)
            {
                if (category.categoryName.Equals(categoryName) && category != exceptCategory)
                {
                    bChk = true;
                    break;
                }
            }
            return bChk;
        }


        public SweetMagicQueryCategory clone()
        {
            SweetMagicQueryCategory categoryClone = new SweetMagicQueryCategory();
            categoryClone.categoryName = this.categoryName;
            foreach (SweetMagicQueryTemplate template in this.templates)
            {
                // Unread templates are loaded from their files first, which also fills the
                // original template.
                if (!template.isLoad)
                {
                    template.loadFromFile();
                }
                SweetMagicQueryTemplate templateClone = template.clone();
                categoryClone.templates.Add(templateClone);
                // Repointed to the new category, because the template clone still refers to the
                // original one.
                templateClone.category = categoryClone;
            }
            foreach (SweetMagicQueryCategory category in this.children)
            {
                SweetMagicQueryCategory childrenClone = category.clone();
                categoryClone.children.Add(childrenClone);
                childrenClone.parentCategory = categoryClone;
            }
            // The copy carries names, templates and children only; IDs, parent ID and menu items
            // stay unset, and the top copy has no parent.
            return categoryClone;
        }
    }
}
