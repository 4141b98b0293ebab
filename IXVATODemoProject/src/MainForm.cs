/*
 * Builds the main window: a tree menu docked left, a splitter and a tab area that fills the rest.
 * After the controls exist, the constructor passes the tree and the tab control to
 * Permission.LoadMenuPermissions. Double-clicking a tree node picks a form by the node's Name and
 * passes it to Permission.OpenForm with the tab control and the node.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using IXVATO;

namespace IXVATODemoProject
{
    public class MainForm : Form
    {
        private TreeView tvMenu;
        private Splitter spMenu;
        private TabControl tcMenu;
        private ImageList ilMenu;
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();
            // This has to run after InitializeComponent, because tvMenu and tcMenu are null until
            // that call.
            Permission.LoadMenuPermissions(tvMenu, tcMenu);
        }
        private void tvMenu_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The match is on the node Name set in InitializeComponent, not on its display text,
            // so a node such as "Settings" matches no case and does nothing.
            switch (e.Node.Name)
            {
                case "Table1":
                    // A new form instance is created on every double-click.
                    Permission.OpenForm(tcMenu, e.Node, new Table1Form());
                    break;

                case "Table2":
                    Permission.OpenForm(tcMenu, e.Node, new Table2Form());
                    break;

                case "Users":
                    Permission.OpenForm(tcMenu, e.Node, new UsersForm());
                    break;

                case "Permissions":
                    Permission.OpenForm(tcMenu, e.Node, new PermissionsForm());
                    break;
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Table1...", 0, 0);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Table2...");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Users...", 1, 1);
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Permissions...", 2, 2);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Settings", 3, 3, new TreeNode[]{
            treeNode3,
            treeNode4});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tvMenu = new System.Windows.Forms.TreeView();
            this.ilMenu = new System.Windows.Forms.ImageList(this.components);
            this.spMenu = new System.Windows.Forms.Splitter();
            this.tcMenu = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tvMenu
            // 
            this.tvMenu.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvMenu.ImageIndex = 0;
            this.tvMenu.ImageList = this.ilMenu;
            this.tvMenu.Location = new System.Drawing.Point(0, 0);
            this.tvMenu.Name = "tvMenu";
            treeNode1.ImageIndex = 0;
            treeNode1.Name = "Table1";
            treeNode1.SelectedImageIndex = 0;
            treeNode1.Text = "Table1...";
            treeNode2.Name = "Table2";
            treeNode2.Text = "Table2...";
            treeNode3.ImageIndex = 1;
            treeNode3.Name = "Users";
            treeNode3.SelectedImageIndex = 1;
            treeNode3.Text = "Users...";
            treeNode4.ImageIndex = 2;
            treeNode4.Name = "Permissions";
            treeNode4.SelectedImageIndex = 2;
            treeNode4.Text = "Permissions...";
            treeNode5.ImageIndex = 3;
            treeNode5.Name = "Settings";
            treeNode5.SelectedImageIndex = 3;
            treeNode5.Text = "Settings";
            this.tvMenu.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode5});
            this.tvMenu.SelectedImageIndex = 0;
            this.tvMenu.Size = new System.Drawing.Size(139, 464);
            this.tvMenu.TabIndex = 0;
            this.tvMenu.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvMenu_NodeMouseDoubleClick);
            // 
            // ilMenu
            // 
            this.ilMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMenu.ImageStream")));
            this.ilMenu.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMenu.Images.SetKeyName(0, "TableSettings.png");
            this.ilMenu.Images.SetKeyName(1, "Staff.png");
            this.ilMenu.Images.SetKeyName(2, "PermissionGroups.png");
            this.ilMenu.Images.SetKeyName(3, "Settings.png");
            // 
            // spMenu
            // 
            this.spMenu.Location = new System.Drawing.Point(139, 0);
            this.spMenu.Name = "spMenu";
            this.spMenu.Size = new System.Drawing.Size(8, 464);
            this.spMenu.TabIndex = 1;
            this.spMenu.TabStop = false;
            // 
            // tcMenu
            // 
            this.tcMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMenu.ImageList = this.ilMenu;
            this.tcMenu.Location = new System.Drawing.Point(147, 0);
            this.tcMenu.Name = "tcMenu";
            this.tcMenu.SelectedIndex = 0;
            this.tcMenu.Size = new System.Drawing.Size(554, 464);
            this.tcMenu.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(701, 464);
            this.Controls.Add(this.tcMenu);
            this.Controls.Add(this.spMenu);
            this.Controls.Add(this.tvMenu);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
    }
}
