/*
 * A right-click menu for the nodes of one TreeView, with a single permissions entry.
 * Show(TreeNode, ...) records the node, and the click opens a permission form for that tree and
 * node.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IXVATO
{
    class TreeNodeContextMenu : ContextMenuStrip
    {
        TreeView _ParentTreeView;
        private TreeNode _CurrentNode;
        ToolStripMenuItem _NodeRights;

        #region Propertys

        public ToolStripMenuItem NodeRights
        {
            get
            {
                // Each read builds a new item with a new Click handler; the constructor reads it
                // once.
                _NodeRights = new System.Windows.Forms.ToolStripMenuItem();
                _NodeRights.Name = "Berechtigungen";
                _NodeRights.Text = Language.GetString(LStrings.MenuPermissions) + "...";
                _NodeRights.Image = global::IXVATO.Properties.Resources.Settings;
                _NodeRights.Click += new System.EventHandler(_NodeRights_Click);

                return _NodeRights;
            }
            set { _NodeRights = value; }
        }

        #endregion //Propertys

        public TreeNodeContextMenu(TreeView treeView)
        {
            _ParentTreeView = treeView;

            Items.Add(NodeRights);
        }

        /// <summary>
        /// Callers must use this overload so that _CurrentNode is set before the click.
        /// </summary>
        public void Show(TreeNode node, Control control, Point pos)
        {
            _CurrentNode = node;

            base.Show(control, pos);
        }

        void _NodeRights_Click(object sender, EventArgs e)
        {
            // The form is shown modeless, so the menu returns at once. Clicking again opens a
            // second form.
            MenuPermissionForm nodePermission = new MenuPermissionForm(_ParentTreeView, _CurrentNode);
            nodePermission.Show();
        }
    }
}
