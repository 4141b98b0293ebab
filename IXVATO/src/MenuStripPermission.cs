/*
 * Builds a dialog for choosing which permission each permission group gets on each item of one
 * form's menu strip. The constructor fills a tree with the menu's items and binds the permission
 * groups table to a combo box. It also filters a MenuStripPermissions grid by the form's name, the
 * menu strip's name and an ItemName that starts out empty. Selecting a tree node switches the
 * ItemName filter to that node's name, adds a row for each permission group missing from the
 * table's current rows, and reloads the grid. The tree's icons come from a static image list
 * shared by every instance of the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IXVATO
{
    public class MenuStripPermission : System.Windows.Forms.Form
    {
        //Controls
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.Form form;

        //Data
        private MenuStripPermissions _menuStripPermissions;
        internal MenuStripPermissions menuStripPermissions
        {
            get { return _menuStripPermissions; }
            set { _menuStripPermissions = value; }
        }
        /// <summary>
        /// Read twice: once to fill the group combo box, and again on each tree selection to get
        /// every group's ID and DefaultPermission.
        /// </summary>
        private PermissionGroups tblPermissionGroups;

        //Data Presentation
        private System.Windows.Forms.DataGridView dgvPermission;
        private System.Windows.Forms.TreeView tvPermission;
        private System.Windows.Forms.ComboBox cboPermissionGroups = new System.Windows.Forms.ComboBox();
        private System.Windows.Forms.ComboBox cboPermissions = new System.Windows.Forms.ComboBox();
        private System.Windows.Forms.ComboBox cboItemComboBox = new System.Windows.Forms.ComboBox();
        

        private System.ComponentModel.IContainer components = null;

        #region Initialization

        /// <summary>
        /// Permission is a class for handling the Permissions of the Users in 
        /// specified scopes. The scope is limited to a single UserControl or
        /// to the whole form.
        /// </summary>
        /// <param name="inputForm">This is the Form which holds the ToolStrips of which the permission is about to be administered.</param>
        /// <param name="inputMenu">This is the MenuStrip. The permission is related on MenuStrip.Items.</param>
        public MenuStripPermission(System.Windows.Forms.Form inputForm, System.Windows.Forms.MenuStrip inputMenu)
        {
            // Must run first: it creates tvPermission and dgvPermission, which SetItemListComboBox
            // and BindTableToDataGridView use below.
            InitializeComponent();
            tblPermissionGroups = new PermissionGroups();
            // The image list is static, so the key check stops a second dialog from adding
            // DefaultIcon again; items without their own image use this key.
            if (!_imageList.Images.ContainsKey("DefaultIcon")) _imageList.Images.Add("DefaultIcon", Properties.Resources.menuIcon);
            menuStrip = inputMenu;
            form = inputForm;
            // Appends the menu text to the designer title, e.g. a menu whose Text is "Main" gives
            // "Menüberechtigungen-Main".
            this.Text = this.Text + "-" + menuStrip.Text;
            SetItemListComboBox();
            
            // Assigned before SetPermissionGroupsComboBox, which binds columns of this table.
            this.menuStripPermissions = new MenuStripPermissions();
            menuStripPermissions.Columns["Permission"].BindToControl(Permission.ComboBox);
            SetPermissionGroupsComboBox();
            menuStripPermissions.SetDefaultParameters();
            menuStripPermissions.BindTableToDataGridView(dgvPermission);
            menuStripPermissions.AddParameter("FormName", form.Name,"", Operator.Conditional.AND, Operator.Rational.equal, -1);
            menuStripPermissions.AddParameter("MenuStripName", menuStrip.Name, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
            string ItemName = String.Empty;
            // ItemName starts empty; tvPermission_AfterSelect later overwrites it through
            // SetParameter, which finds it by this name.
            menuStripPermissions.AddParameter("ItemName", ItemName, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
            menuStripPermissions.RefreshDataGridView(true);
        }

        /// <summary>
        /// Shared by all dialogs for the life of the process and keyed by item Name, so items with
        /// the same Name in different menus show whichever image was stored first.
        /// </summary>
        private static ImageList _imageList = new ImageList();

        /// <summary>
        /// Adds each top-level item as a root node keyed by its Name, then drains GetItems into
        /// itemList; GetItems is a lazy iterator, so this enumeration is what adds the child nodes.
        /// </summary>
        private void SetItemListComboBox()
        {
            tvPermission.ImageList = _imageList;
            List<ToolStripItem> itemList = new List<ToolStripItem>();
            foreach (ToolStripItem item in menuStrip.Items)
            {
                itemList.Add(item);
                tvPermission.Nodes.Add(item.Name, item.Text);
                itemList.AddRange(GetItems(item));
            }
        }

        /// <summary>
        /// Lazy iterator that yields the menu items and separators beneath item and, as a side
        /// effect, adds tree nodes for the menu items, finding parent nodes by Name starting from
        /// the root node named after item. Items that are neither menu items nor separators are
        /// neither yielded nor added; separators are yielded but get no node.
        /// </summary>
        private IEnumerable<ToolStripItem> GetItems(ToolStripItem item)
        {
            if (item is ToolStripMenuItem)
            {
                foreach (ToolStripItem subItem in (item as ToolStripMenuItem).DropDownItems)
                {
                    if (subItem is ToolStripMenuItem)
                    {
                        try
                        {
                            // An item with an image stores it under its own Name and uses that key
                            // for both the normal and the selected icon. Any exception while
                            // adding the node is caught, and the item is still yielded.
                            if (subItem.Image != null)
                            {
                                if (!_imageList.Images.Keys.Contains(subItem.Name))
                                {
                                    _imageList.Images.Add(subItem.Name, subItem.Image);
                                }
                                tvPermission.Nodes[item.Name].Nodes.Add(subItem.Name, subItem.Text,subItem.Name,subItem.Name);
                            }
                            else
                            {
                                tvPermission.Nodes[item.Name].Nodes.Add(subItem.Name, subItem.Text, "DefaultIcon", "DefaultIcon");
                            }
                        }
                        catch
                        { }
                        // The recursive call yields this sub-item's descendants at every depth;
                        // each one is added here as a child of the sub-item's node and yielded
                        // before the sub-item itself.
                        if ((subItem as ToolStripMenuItem).HasDropDownItems)
                        {
                            foreach (ToolStripItem subsubItem in this.GetItems(subItem as ToolStripMenuItem))
                            {
                                try
                                {
                                    if (subsubItem.Image != null)
                                    {
                                        if (!_imageList.Images.Keys.Contains(subsubItem.Name))
                                        {
                                            _imageList.Images.Add(subsubItem.Name, subsubItem.Image);
                                        }
                                        tvPermission.Nodes[item.Name].Nodes[subItem.Name].Nodes.Add(subsubItem.Name, subsubItem.Text,subsubItem.Name,subsubItem.Name);
                                    }
                                    else
                                    {
                                        tvPermission.Nodes[item.Name].Nodes[subItem.Name].Nodes.Add(subsubItem.Name, subsubItem.Text,"DefaultIcon","DefaultIcon");
                                    }
                                }
                                catch
                                { }
                                yield return subsubItem;
                            }
                        }
                        yield return subItem as ToolStripMenuItem;
                    }
                    else if (subItem is ToolStripSeparator)
                        yield return subItem as ToolStripSeparator;
                }
            }
            else if (item is ToolStripSeparator)
                yield return item as ToolStripSeparator;
        }

        /// <summary>
        /// Fills a DataTable through the adapter SQLTableData builds for the permission groups
        /// table; the combo shows Name, stores ID and autocompletes from its own list.
        /// </summary>
        private void SetPermissionGroupsComboBox()
        {
            SqlDataAdapter adapter = SQLTableData.GetDataAdapter(tblPermissionGroups);
            DataTable dataTable = new DataTable();
            adapter.Fill(dataTable);
            cboPermissionGroups.DataSource = dataTable;
            cboPermissionGroups.ValueMember = @"ID";
            cboPermissionGroups.DisplayMember = "Name";
            cboPermissionGroups.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboPermissionGroups.AutoCompleteSource = AutoCompleteSource.ListItems;
            // Hands the combo to the PermissionGroupID column; menuStripPermissions must already
            // exist at this point.
            menuStripPermissions.Columns["PermissionGroupID"].BindToControl(cboPermissionGroups);
            menuStripPermissions.Columns["Permission"].BindToControl(Permission.ComboBox);
        }

        #endregion
        #region Events
        private void cboMenuStripItems_Validated(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Adds the missing rows for the selected item, comparing against the rows
        /// menuStripPermissions returns under its current parameters. Example: groups 1, 2 and 3
        /// where rows exist for 1 and 3 give one new row, PermissionGroupID 2 with group 2's
        /// DefaultPermission.
        /// </summary>
        private void CheckItemExistance(string itemName)
        {
            SqlDataReader pgReader = SQLTableData.GetDataReader(tblPermissionGroups);
            DataTable dtPermissionGroups = new DataTable();
            dtPermissionGroups.Load(pgReader);
            EnumerableRowCollection<DataRow> pgQueue = dtPermissionGroups.AsEnumerable();
            IEnumerable<int> query = pgQueue.Select(row => row.Field<int>(dtPermissionGroups.Columns["ID"]));

            SqlDataReader mspReader = SQLTableData.GetDataReader(menuStripPermissions);
            DataTable dtMenuStripPermissions = new DataTable();
            dtMenuStripPermissions.Load(mspReader);
            EnumerableRowCollection<DataRow> mspQueue = dtMenuStripPermissions.AsEnumerable();

            foreach (var id in query)
            {
                int count = mspQueue.Where(row => row.Field<int>(dtMenuStripPermissions.Columns["PermissionGroupID"]) == id).Count();
                if (count == 0)
                {
                    var permissionQueue = pgQueue.Where(row => row.Field<int>(dtPermissionGroups.Columns["ID"]) == id).Select(row => row.Field<int>(dtPermissionGroups.Columns["DefaultPermission"]));
                    int permission = 0;
                    // Keeps the last matching DefaultPermission; permission stays 0 if no group
                    // row matched.
                    foreach (int perm in permissionQueue)
                    {
                        permission = perm;
                    }
                    // The two temporary parameters are added just before NewRow and removed just
                    // after it, so neither the next group nor the refresh in
                    // tvPermission_AfterSelect is filtered by this group's ID and permission.
                    menuStripPermissions.AddParameter(menuStripPermissions.Columns["PermissionGroupID"], id, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                    menuStripPermissions.AddParameter(menuStripPermissions.Columns["Permission"], permission, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                    menuStripPermissions.NewRow();
                    menuStripPermissions.RemoveParameter(menuStripPermissions.GetParameterKey("Permission"));
                    menuStripPermissions.RemoveParameter(menuStripPermissions.GetParameterKey("PermissionGroupID"));
                }
            }        
        }

        /// <summary>
        /// Order matters: the ItemName filter is set before CheckItemExistance reads the table, and
        /// the missing rows are added before the refresh so they appear in the grid.
        /// </summary>
        private void tvPermission_AfterSelect(object sender, TreeViewEventArgs e)
        {
            menuStripPermissions.SetParameter("ItemName",tvPermission.SelectedNode.Name);
            CheckItemExistance(tvPermission.SelectedNode.Name);
            menuStripPermissions.RefreshDataGridView(true);
        }
        #endregion 

        #region Dispose
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        
        #region Component Designer generated code
      
        /// <summary>
        /// Designer layout: the tree sits on the left, 321 pixels wide, and the grid fills the rest
        /// from x=320. Both stretch vertically and the grid also stretches horizontally; the tree's
        /// AfterSelect handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvPermission = new System.Windows.Forms.DataGridView();
            this.tvPermission = new System.Windows.Forms.TreeView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPermission)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPermission
            // 
            this.dgvPermission.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPermission.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPermission.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPermission.Location = new System.Drawing.Point(320, -1);
            this.dgvPermission.Name = "dgvPermission";
            this.dgvPermission.RowTemplate.Height = 24;
            this.dgvPermission.Size = new System.Drawing.Size(808, 622);
            this.dgvPermission.TabIndex = 0;
            // 
            // tvPermission
            // 
            this.tvPermission.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvPermission.Location = new System.Drawing.Point(1, -1);
            this.tvPermission.Name = "tvPermission";
            this.tvPermission.Size = new System.Drawing.Size(321, 622);
            this.tvPermission.TabIndex = 3;
            this.tvPermission.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPermission_AfterSelect);
            // 
            // MenuStripPermission
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1128, 621);
            this.Controls.Add(this.tvPermission);
            this.Controls.Add(this.dgvPermission);
            this.Name = "MenuStripPermission";
            this.Text = "Menüberechtigungen";
            ((System.ComponentModel.ISupportInitialize)(this.dgvPermission)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
