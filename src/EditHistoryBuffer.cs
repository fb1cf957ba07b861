/*
 * Holds one cut or copy of a tree node, marked by ORDER_CUT or ORDER_COPY. The constructor that
 * runs sets the kind: without a parent the entry is a category, and with a parent it is a template
 * that keeps that parent. All properties stay writable after construction, and Terminate starts
 * false.
 */
using System.Windows.Forms;

namespace EvroLin.SweetMagic
{
    class EditHistoryBuffer
    {
        /// <summary>
        /// The constructors choose between these two kinds, while the order value comes only from
        /// the caller's argument.
        /// </summary>
        public const int TYPE_CATEGORY = 0;
        public const int TYPE_TEMPLATE = 1;
        public const int ORDER_CUT = 0;
        public const int ORDER_COPY = 1;

        private TreeNode target;
        private int targetType;
        private int orderType;

        private bool terminate;
        private TreeNode parentNode;

        /// <summary>
        /// ParentNode stays null for category entries.
        /// </summary>
        public EditHistoryBuffer(TreeNode target , int orderType) 
        {
            this.targetType = TYPE_CATEGORY;
            this.target = target;
            this.orderType = orderType;
            this.parentNode = null;
            this.terminate = false;
        }

        public EditHistoryBuffer(TreeNode target,TreeNode parent , int orderType)
        {
            this.targetType = TYPE_TEMPLATE;
            this.target = target;
            this.orderType = orderType;
            this.parentNode = parent;
            this.terminate = false;
        }

        public int TargetType
        {
            get { return targetType; }
            set { targetType = value; }
        }

        public TreeNode Target
        {
            get { return target; }
            set { target = value; }
        }

        public TreeNode ParentNode
        {
            get { return parentNode; }
            set { parentNode = value; }
        }

        public int OrderType
        {
            get { return orderType; }
            set { orderType = value; }
        }

        public bool Terminate
        {
            get { return terminate; }
            set { terminate = value; }
        }
    }
}
