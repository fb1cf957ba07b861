/*
 * Builds and edits three parallel menu trees (query, content and CSV templates) from category
 * trees held by the SweetMagicControl singleton. Each parameterless init starts at the singleton's
 * root category. Its overload then recurses depth first, adding a ToolStripMenuItem for every
 * category and template beneath its parent's item. Every add method stores the new item back on
 * its category or template object, and later add and remove calls look it up there, so a parent's
 * item must exist before its children are added. The three families run the same logic and differ
 * only in data types and click handler.
 */
using EvroLin.SweetMagic.data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EvroLin.SweetMagic.utils
{
    /// <summary>
    /// Holds no state of its own; the menu items live on the category and template objects and on
    /// the control singleton.
    /// </summary>
    public class MenuUtils
    {
        /**
         * Initialises the Query Template Menu dropdown and builds the tree.
         */
        public static void initQueryTemplateMenu()
        {
            // The root category gets no item here; its menuItem must already be assigned, since
            // every top-level child is attached to it.
            SweetMagicControl sMagic = SweetMagicControl.getInstance();

            SweetMagicQueryCategory rootCategory = sMagic.rootQueryCategory;

            // Categories are added before templates, so sub-categories sit above templates in each
            // dropdown. For a root with category A (holding template t1) and template t0, items
            // are added as A, then t1 into A, then t0, leaving the root dropdown as A, t0.
            foreach(SweetMagicQueryCategory temp in rootCategory.children)
            {
                // The category's own item must be added before recursing, because the recursive
                // call attaches grandchildren to temp.menuItem, which only addQueryCategoryMenu
                // assigns.
                addQueryCategoryMenu(temp, rootCategory);
                initQueryTemplateMenu(temp);
            }

            foreach (SweetMagicQueryTemplate template in rootCategory.templates)
            {
                addQueryTemplateMenu(template, rootCategory);
            }
        }

        /// <summary>
        /// Walks any subtree the same way; recursion depth equals category nesting depth, and a
        /// category with no children or templates adds nothing.
        /// </summary>
        public static void initQueryTemplateMenu(SweetMagicQueryCategory parentCategory)
        {
            foreach(SweetMagicQueryCategory cat in parentCategory.children)
            {
                addQueryCategoryMenu(cat, parentCategory);

                initQueryTemplateMenu(cat);
            }

            foreach(SweetMagicQueryTemplate template in parentCategory.templates)
            {
                addQueryTemplateMenu(template, parentCategory);
            }
        }

        public static void addQueryCategoryMenu(SweetMagicQueryCategory category, SweetMagicQueryCategory parentCategory)
        {
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // The embedded image stream is opened afresh on each call, so every category item gets
            // its own Bitmap; GetManifestResourceStream returns null when no resource has that
            // name.
            var file = thisExe.GetManifestResourceStream(SweetMagicConstants.resource_folder_image);

            Bitmap image = new Bitmap(file);

            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = category.categoryName;
            // Tag links the menu item back to its data object.
            menuItem.Tag = category;
			menuItem.Image = image;

            // Stored so child items can be attached beneath it and so removeQueryCategoryMenu can
            // find it later.
            category.menuItem = menuItem;

            // DropDownItems.Add appends, so sibling order follows call order.
            parentCategory.menuItem.DropDownItems.Add(menuItem);
        }

        public static void addQueryTemplateMenu(SweetMagicQueryTemplate template, SweetMagicQueryCategory parentCategory)
        {
            SweetMagicControl sMagic = SweetMagicControl.getInstance();

            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = template.templateName;
            // Template items get a click handler here; category items get none and serve only to
            // open their dropdown.
            menuItem.Click += sMagic.onQueryTemplateMenuItemClick;
            menuItem.Tag = template;

            template.menuItem = menuItem;

            parentCategory.menuItem.DropDownItems.Add(menuItem);
        }

        public static void removeQueryCategoryMenu(SweetMagicQueryCategory category, SweetMagicQueryCategory parentCategory)
        {
            ToolStripMenuItem menuItem = category.menuItem;

            // Removing a category's item also takes its whole subtree out of the menu, since
            // descendant items live inside its DropDownItems; category.menuItem still references
            // the detached item.
            parentCategory.menuItem.DropDownItems.Remove(menuItem);
        }

        public static void removeQueryTemplateMenu(SweetMagicQueryTemplate template, SweetMagicQueryCategory parentCategory)
        {
            // Relies on template.menuItem set by addQueryTemplateMenu and on parentCategory being
            // the category whose dropdown holds that item.
            ToolStripMenuItem menuItem = template.menuItem;

            parentCategory.menuItem.DropDownItems.Remove(menuItem);
        }

        /**
         * Initialises the Content Template Menu dropdown and builds the tree.
         */
        public static void initContentTemplateMenu()
        {
            SweetMagicControl sMagic = SweetMagicControl.getInstance();

            // Same order and precondition as the query menu: rootContentCategory.menuItem must
            // exist before this runs.
            SweetMagicContentCategory rootCategory = sMagic.rootContentCategory;

            foreach (SweetMagicContentCategory temp in rootCategory.children)
            {
                addContentCategoryMenu(temp, rootCategory);
                // Recursion happens after the child's item is added, so its templates have a
                // parent item to attach to.
                initContentTemplateMenu(temp);
            }

            foreach (SweetMagicContentTemplate template in rootCategory.templates)
            {
                addContentTemplateMenu(template, rootCategory);
            }
        }

        public static void initContentTemplateMenu(SweetMagicContentCategory parentCategory)
        {
            foreach (SweetMagicContentCategory cat in parentCategory.children)
            {
                addContentCategoryMenu(cat, parentCategory);

                initContentTemplateMenu(cat);
            }

            foreach (SweetMagicContentTemplate template in parentCategory.templates)
            {
                addContentTemplateMenu(template, parentCategory);
            }
        }

        public static void addContentCategoryMenu(SweetMagicContentCategory category, SweetMagicContentCategory parentCategory)
        {
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // Content categories load the same folder image resource as query and CSV categories.
            var file = thisExe.GetManifestResourceStream(SweetMagicConstants.resource_folder_image);

            Bitmap image = new Bitmap(file);

            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = category.categoryName;
            menuItem.Tag = category;
            menuItem.Image = image;

            category.menuItem = menuItem;

            parentCategory.menuItem.DropDownItems.Add(menuItem);
        }

        public static void addContentTemplateMenu(SweetMagicContentTemplate template, SweetMagicContentCategory parentCategory)
        {
            SweetMagicControl sMagic = SweetMagicControl.getInstance();

            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = template.templateName;
            // Clicks on content template items go to the singleton's content handler, not the
            // query one.
            menuItem.Click += sMagic.onContentTemplateMenuItemClick;
            menuItem.Tag = template;

            template.menuItem = menuItem;

            parentCategory.menuItem.DropDownItems.Add(menuItem);
        }

        public static void removeContentCategoryMenu(SweetMagicContentCategory category, SweetMagicContentCategory parentCategory)
        {
            ToolStripMenuItem menuItem = category.menuItem;

            // Detaches the category's item together with all nested items below it.
            parentCategory.menuItem.DropDownItems.Remove(menuItem);
        }

        public static void removeContentTemplateMenu(SweetMagicContentTemplate template, SweetMagicContentCategory parentCategory)
        {
            ToolStripMenuItem menuItem = template.menuItem;

            parentCategory.menuItem.DropDownItems.Remove(menuItem);
        }

        /**
         * Initialises the CSV Template Menu dropdown and builds the tree.
         */
        public static void initCSVTemplateMenu()
        {
            SweetMagicControl sMagic = SweetMagicControl.getInstance();

            // Same order and precondition as the other two menus: rootCSVCategory.menuItem must
            // exist before this runs.
            SweetMagicCSVCategory rootCategory = sMagic.rootCSVCategory;

            foreach (SweetMagicCSVCategory temp in rootCategory.children)
            {
                addCSVCategoryMenu(temp, rootCategory);
                // Each child category is fully built, subtree included, before the next sibling is
                // processed.
                initCSVTemplateMenu(temp);
            }

            foreach (SweetMagicCSVTemplate template in rootCategory.templates)
            {
                addCSVTemplateMenu(template, rootCategory);
            }
        }

        public static void initCSVTemplateMenu(SweetMagicCSVCategory parentCategory)
        {
            foreach (SweetMagicCSVCategory cat in parentCategory.children)
            {
                addCSVCategoryMenu(cat, parentCategory);

                initCSVTemplateMenu(cat);
            }

            foreach (SweetMagicCSVTemplate template in parentCategory.templates)
            {
                addCSVTemplateMenu(template, parentCategory);
            }
        }

        public static void addCSVCategoryMenu(SweetMagicCSVCategory category, SweetMagicCSVCategory parentCategory)
        {
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // Same folder image resource as the other category types, read once per category.
            var file = thisExe.GetManifestResourceStream(SweetMagicConstants.resource_folder_image);

            Bitmap image = new Bitmap(file);

            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = category.categoryName;
            menuItem.Tag = category;
            menuItem.Image = image;

            category.menuItem = menuItem;

            parentCategory.menuItem.DropDownItems.Add(menuItem);
        }

        public static void addCSVTemplateMenu(SweetMagicCSVTemplate template, SweetMagicCSVCategory parentCategory)
        {
            SweetMagicControl sMagic = SweetMagicControl.getInstance();

            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = template.templateName;
            // CSV template items are routed to the singleton's CSV click handler.
            menuItem.Click += sMagic.onCSVTemplateMenuItemClick;
            menuItem.Tag = template;

            template.menuItem = menuItem;

            parentCategory.menuItem.DropDownItems.Add(menuItem);
        }

        public static void removeCSVCategoryMenu(SweetMagicCSVCategory category, SweetMagicCSVCategory parentCategory)
        {
            ToolStripMenuItem menuItem = category.menuItem;

            // Detaches the category's item together with all nested items below it.
            parentCategory.menuItem.DropDownItems.Remove(menuItem);
        }

        public static void removeCSVTemplateMenu(SweetMagicCSVTemplate template, SweetMagicCSVCategory parentCategory)
        {
            // Relies on template.menuItem set by addCSVTemplateMenu.
            ToolStripMenuItem menuItem = template.menuItem;

            parentCategory.menuItem.DropDownItems.Remove(menuItem);
        }
    }
}
