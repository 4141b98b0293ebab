/*
 * Shows the permission rows for one menu node in a grid and lets them be edited. The constructor
 * first calls CheckNodeExistance, which walks every non-deleted permission group and calls NewRow
 * for any group that has no row yet for this node and menu. It then clears those filter
 * parameters, binds the two combo columns, and binds the table to the grid filtered to this menu
 * and node.
 */
using System.Windows.Forms;

namespace IXVATO
{
    public class MenuPermissionForm : Form
    {
        private TreeView _treeView;
        /// <summary>
        /// Used both for the per-group existence checks and for the grid binding, so its parameters
        /// must be cleared between the two uses.
        /// </summary>
        private MenuPermissions tblmenuPermissions = new MenuPermissions();
        private PermissionGroups tblPermissionGroups = new PermissionGroups();
        private System.ComponentModel.IContainer components = null;
        private DataGridView dgvPermission;

        public MenuPermissionForm(TreeView treeView, TreeNode node)
        {
            InitializeComponent();
            _treeView = treeView;
            // For a node whose text is "Reports", the title becomes the localized MenuPermissions
            // string followed by "-Reports".
            this.Text = Language.GetString(LStrings.MenuPermissions)+"-"+node.Text;

            
            // Runs before the grid is bound so that the missing per-group rows already exist when
            // the table is loaded into the grid.
            CheckNodeExistance(node.Name);

            //Permission Groups Combo
            tblmenuPermissions.Columns["PermissionGroupID"].BindToControl(tblPermissionGroups.ComboBox("Name", "ID", false));
                  
            tblmenuPermissions.Columns["Permission"].BindToControl(Permission.ComboBox);

            // CheckNodeExistance left the last group's PermissionGroupID and Permission parameters
            // in place; clearing them keeps the grid from being limited to that one group.
            tblmenuPermissions.Parameters.Clear();
            tblmenuPermissions.SetParameter("Deleted", false, -1);
            tblmenuPermissions.SetParameter("MenuName", _treeView.Name, -1);
            tblmenuPermissions.SetParameter("NodeName", node.Name, -1);
            tblmenuPermissions.BindTableToDataGridView(this.dgvPermission);
        }
        private void CheckNodeExistance(string nodeName)
        {
            tblPermissionGroups.Parameters.Clear();
            tblPermissionGroups.SetParameter("Deleted", false, -1);
            System.Data.DataTable dt = tblPermissionGroups.DataTable;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                //PermissionGroup
                int permissionGroupID = 0;
                // A non-numeric or empty value makes TryParse fail and leaves the value at 0, so
                // the check then runs for group 0.
                int.TryParse(dr["ID"].ToString(), out permissionGroupID);

                //Permission
                int permission = 0;
                int.TryParse(dr["DefaultPermission"].ToString(), out permission);

                tblmenuPermissions.Parameters.Clear();
                tblmenuPermissions.SetParameter("Deleted", false, -1);
                tblmenuPermissions.SetParameter("PermissionGroupID", permissionGroupID, -1);
                tblmenuPermissions.SetParameter("NodeName", nodeName, -1);
                tblmenuPermissions.SetParameter("MenuName", _treeView.Name, -1);
                // Zero rows means this group has no entry for the node and menu. Existing rows are
                // left untouched, so opening the form again creates no duplicates.
                if (tblmenuPermissions.Count == 0)
                {
                    tblmenuPermissions.SetParameter("Permission", permission, -1);
                    tblmenuPermissions.NewRow();
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvPermission = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPermission)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPermission
            // 
            this.dgvPermission.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPermission.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPermission.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPermission.Location = new System.Drawing.Point(0, 0);
            this.dgvPermission.Name = "dgvPermission";
            this.dgvPermission.RowTemplate.Height = 24;
            this.dgvPermission.Size = new System.Drawing.Size(1128, 621);
            this.dgvPermission.TabIndex = 0;
            // 
            // MenuPermissionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1128, 621);
            this.Controls.Add(this.dgvPermission);
            this.Name = "MenuPermissionForm";
            this.Text = "Menu permissions";
            ((System.ComponentModel.ISupportInitialize)(this.dgvPermission)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
