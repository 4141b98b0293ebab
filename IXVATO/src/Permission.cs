/*
 * Maps the four permission levels, stored as the integers 0 to 3 in the same order as
 * PermissionValue, to a visible flag and an enabled flag, and applies them to menu strip items and
 * tree nodes. The rows come from permission tables filtered by the current user's group. It also
 * hosts forms inside the tab pages of a TabControl. OpenForm checks the node's permission, then
 * either selects a tab of the same name or adds a new one. The owner-drawn tabs show a close
 * button, and tabControl_MouseDown finds it again by repeating the drawing geometry through the
 * shared closeButtonWidth. Clicking the close button, undocking by double-click, the context menus
 * and closing all tabs with the owning form only work after LoadMenuPermissions has wired the
 * event handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Data.SqlClient;

namespace IXVATO
{
    /// <summary>
    /// Static helpers only; nothing is kept between calls except the close button width and the
    /// handlers subscribed to controls.
    /// </summary>
    public static class Permission
    {
        #region ComboBox
        public static DataSet DataSet
        {
            // Each read builds a new DataSet, so callers never share or change one list instance.
            get
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(new DataTable());
                ds.Tables[0].Columns.Add("ID", typeof(int));
                ds.Tables[0].Columns.Add("Name", typeof(string));
                // One row per permission level. ID is the integer code 0 to 3, and Name is the
                // localized text that GetString(int) returns for that code.
                for (int i = 0; i < 4; i++)
                {
                    DataRow dr = ds.Tables[0].NewRow();
                    dr["ID"] = i;
                    dr["Name"] = GetString(i);
                    ds.Tables[0].Rows.Add(dr);
                }
                return ds;
            }
        }
        public static ComboBox ComboBox
        {
            // Each read creates a new ComboBox bound to a new table from DataSet. SelectedValue is
            // the integer code and the text shown is the localized name.
            get
            {
                ComboBox combo = new ComboBox();
                combo.DataSource = DataSet.Tables[0];
                combo.ValueMember = "ID";
                combo.DisplayMember = "Name";
                combo.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                combo.AutoCompleteSource = AutoCompleteSource.ListItems;
                return combo;
            }
        }
        #endregion

        /// <summary>
        /// The order matters: cast to int, the members are 0 VisibleEnabled, 1 VisibleDisabled, 2
        /// HiddenEnabled and 3 HiddenDisabled, which is the numbering the int overloads and the
        /// ComboBox use.
        /// </summary>
        public enum PermissionValue { VisibleEnabled, VisibleDisabled, HiddenEnabled, HiddenDisabled }
        public static bool Visible(PermissionValue permission)
        {
            switch (permission)
            {
                case PermissionValue.VisibleDisabled: return true;
                case PermissionValue.VisibleEnabled: return true;
                default: return false;
            }
        }
        /// <summary>
        /// Codes 0 and 1 are visible. Any other value is hidden, including out-of-range codes such
        /// as 4 or -1.
        /// </summary>
        public static bool Visible(int index)
        {
            switch (index)
            {
                case 0: return true;
                case 1: return true;
                default: return false;
            }
        }
        public static bool Enabled(PermissionValue per)
        {
            switch (per)
            {
                case PermissionValue.HiddenEnabled: return true;
                case PermissionValue.VisibleEnabled: return true;
                default: return false;
            }
        }
        /// <summary>
        /// Codes 0 (VisibleEnabled) and 2 (HiddenEnabled) are enabled. Every other value, including
        /// out-of-range ones, counts as disabled.
        /// </summary>
        public static bool Enabled(int index)
        {
            switch (index)
            {
                case 0: return true;
                case 2: return true;
                default: return false;
            }
        }
        public static string GetString(PermissionValue permission)
        {
            switch (permission)
            {
                case PermissionValue.VisibleDisabled: return Language.GetString(LStrings.VisibleAndDisabled);
                case PermissionValue.VisibleEnabled: return Language.GetString(LStrings.VisibleAndEnabled);
                case PermissionValue.HiddenEnabled: return Language.GetString(LStrings.HiddenAndEnabled);
                case PermissionValue.HiddenDisabled: return Language.GetString(LStrings.HiddenAndDisabled);
                default: return string.Empty;
            }
        }
        /// <summary>
        /// The same mapping as the enum overload, written with the integer codes. Codes outside 0
        /// to 3 give an empty string.
        /// </summary>
        public static string GetString(int index)
        {
            switch (index)
            {
                case 0: return Language.GetString(LStrings.VisibleAndEnabled);
                case 1: return Language.GetString(LStrings.VisibleAndDisabled);
                case 2: return Language.GetString(LStrings.HiddenAndEnabled);
                case 3: return Language.GetString(LStrings.HiddenAndDisabled);
                default: return string.Empty;
            }
        }

        #region Rights
        /// <summary>
        /// KeyDown-style handler for any form. F1 opens the menu strip permission editor on the
        /// form named "Main", and F2 opens it on every other form, so the two never overlap. The
        /// sender must be a Form, or the cast throws.
        /// </summary>
        public static void OpenMenuStripPermission(object sender, KeyEventArgs e)
        {
            Form frm = (Form)sender;
            if (e.KeyCode == Keys.F1 && frm.Name == "Main")
            {
                OpenMenuStripPermissionForm(sender, frm);
            }
            else if (e.KeyCode == Keys.F2 && frm.Name != "Main")
            {
                OpenMenuStripPermissionForm(sender, frm);
            }
        }

        /// <summary>
        /// Opens one MenuStripPermission window per MenuStrip placed directly in the form's
        /// Controls. Non-admin users get nothing, and strips with no items are skipped. The wait
        /// cursor is set before the loop and reset after it.
        /// </summary>
        private static void OpenMenuStripPermissionForm(object sender, Form inputForm)
        {
            inputForm.Cursor = Cursors.WaitCursor;
            // Work out all MenuStrips of this form
            foreach (Control control in ((Form)sender).Controls)
            {
                if (control is MenuStrip && User.IsAdmin)
                {
                    int count = MenuStripItems.CountItems((MenuStrip)control);
                    if (count == 0) continue;
                    MenuStripPermission frm = new MenuStripPermission(inputForm, (MenuStrip)control);
                    frm.Show();
                }
            }
            inputForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Applies the stored permissions of the current user's group to one menu strip. Each
        /// reader row names an item and its permission code. Every item returned by
        /// MenuStripItems.GetItems whose Name matches gets Visible and Enabled from that code. The
        /// Permission column is read with a direct int cast. Items with no row keep their current
        /// state.
        /// </summary>
        public static void LoadMenuSrtipPermissions(Form inputForm, MenuStrip menuStrip)
        {
            MenuStripPermissions menuStripPermissions = new MenuStripPermissions();
            menuStripPermissions.Parameters.Clear();
            menuStripPermissions.AddParameter("FormName", inputForm.Name);
            menuStripPermissions.AddParameter("MenuStripName", menuStrip.Name);
            menuStripPermissions.AddParameter("PermissionGroupID", User.GroupID);
            SqlDataReader mr = menuStripPermissions.DataReader;
            while (mr.Read())
            {
                string iName = mr["ItemName"].ToString();
                // The item list is fetched again for each row.
                List<ToolStripMenuItem> items = MenuStripItems.GetItems(menuStrip);
                foreach (ToolStripMenuItem item in items)
                {
                    if (item == null) continue;
                    if (iName == item.Name)
                    {
                        item.Visible = Visible((int)mr["Permission"]);
                        item.Enabled = Enabled((int)mr["Permission"]);
                    }
                }
            }
            // The reader is closed here, after the last row has been read.
            mr.Close();
        }

        /// <summary>
        /// Wires the tab and tree handlers, then hides, greys or removes tree nodes according to
        /// the current group's permissions for this tree.
        /// </summary>
        public static void LoadMenuPermissions(TreeView treeView, TabControl tabControl)
        {
            // Each handler is removed before it is added, so calling this again does not subscribe
            // it twice. The tree's right-click menu is only attached for admins; for other users
            // any earlier subscription stays removed.
            treeView.MouseUp -= new MouseEventHandler(treeView_MouseUp);
            if (User.IsAdmin) treeView.MouseUp += new MouseEventHandler(treeView_MouseUp);
            tabControl.MouseUp -= new MouseEventHandler(tabControl_MouseUp);
            tabControl.MouseUp += new MouseEventHandler(tabControl_MouseUp);
            
            // Owner drawing is needed for tabControl_DrawItem to run and paint the close button.
            tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
            tabControl.DrawItem -= new DrawItemEventHandler(tabControl_DrawItem);
            tabControl.DrawItem += new DrawItemEventHandler(tabControl_DrawItem);
            tabControl.MouseDown -= new MouseEventHandler(tabControl_MouseDown);
            tabControl.MouseDown += new MouseEventHandler(tabControl_MouseDown);
            tabControl.MouseDoubleClick -= new MouseEventHandler(tabControl_MouseDoubleClick);
            tabControl.MouseDoubleClick += new MouseEventHandler(tabControl_MouseDoubleClick);
            // FormClosing is added without a matching removal first, and only when the TabControl
            // sits directly on a Form.
            if (tabControl.Parent is Form)
            {
                Form form = tabControl.Parent as Form;
                form.FormClosing += new FormClosingEventHandler(frm_FormClosing);
            }
            MenuPermissions menuPermissions = new MenuPermissions();
            menuPermissions.Parameters.Clear();
            menuPermissions.SetParameter("MenuName", treeView.Name);
            menuPermissions.SetParameter("PermissionGroupID", User.GroupID);
            menuPermissions.SetParameter("Deleted", false);
            DataTable dtp = menuPermissions.DataTable;
            // Each row names one node and its permission code. If the code does not parse,
            // TryParse leaves 0, which means visible and enabled.
            foreach (DataRow drp in dtp.Rows){
                int permission = 0;
                int.TryParse(drp["Permission"].ToString(), out permission);
                bool vis = Visible(permission);
                bool en = Enabled(permission);
                string nodeName = drp["NodeName"].ToString();
                foreach (TreeNode node in treeView.Nodes){
                    CallRecursive(treeView, vis, en, nodeName);
                }
            }
        }
        /// <summary>
        /// Starts PrintRecursive at each root node of the tree, so every node at every depth is
        /// compared with nodeName.
        /// </summary>
        private static void CallRecursive(TreeView treeView, bool visible, bool enabled, string nodeName)
        {
            // Print each node recursively.
            TreeNodeCollection nodes = treeView.Nodes;
            foreach (TreeNode node in nodes)
            {
                PrintRecursive(node, visible, enabled, nodeName);
            }
        }
        /// <summary>
        /// For a node whose Name matches: a parent already shown in LightGray (disabled) forces it
        /// hidden. A hidden node is removed from its tree, and the node is then coloured LightGray
        /// if disabled or Black if enabled. The walk continues into the children either way.
        /// </summary>
        private static void PrintRecursive(TreeNode treeNode, bool visible, bool enabled, string nodeName)
        {
            // Print the node recursively.
            if (treeNode != null)
            {
                if (nodeName == treeNode.Name)
                {
                    // The parent must be exactly of type TreeNode; a subclass instance does not
                    // count as a parent here.
                    if (treeNode.Parent != null && treeNode.Parent.GetType() == typeof(TreeNode))
                    {
                        if (treeNode.Parent.ForeColor == Color.LightGray) visible = false;
                    }
                    if (!visible)
                    {
                        TreeView treeView = treeNode.TreeView;
                        treeView.Nodes.Remove(treeNode);
                    }
                    if (!enabled)
                    {
                        treeNode.ForeColor = Color.LightGray;
                    }
                    else
                    {
                        treeNode.ForeColor = Color.Black;
                    }
                }
            }
            if (treeNode != null)
            {
                // A disabled permission is passed down as hidden, so a descendant with the same
                // name is removed, not just greyed. For example, with enabled false, a matching
                // grandchild gets visible false and is removed.
                if (!enabled) visible = false;
                foreach (TreeNode subNode in treeNode.Nodes)
                {
                    PrintRecursive(subNode, visible, enabled, nodeName);
                }
            }
        }
        #endregion

        #region TabControl
        /// <summary>
        /// Width and height, in pixels, of the square close button. Both tabControl_DrawItem and
        /// tabControl_MouseDown use it, so the drawn button and the clickable area stay the same
        /// size.
        /// </summary>
        private static int closeButtonWidth = 15;
        /// <summary>
        /// When the host form closes, every tab page of each TabControl placed directly on the form
        /// is closed through CloseTab, which closes the forms inside those pages.
        /// </summary>
        private static void frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (Control control in ((Form)sender).Controls)
            {
                if (control is TabControl)
                {
                    TabControl tab = control as TabControl;
                    foreach (TabPage tabPage in tab.TabPages)
                    {
                        CloseTab(tab, tabPage);
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking anywhere on a tab header moves that tab's form into its own window
        /// through UndockTab. Only the first tab whose rectangle contains the point is used.
        /// </summary>
        private static void tabControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                if (tabControl.GetTabRect(i).Contains(e.Location))
                {
                    UndockTab(tabControl, tabControl.TabPages[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Finds which tab's close button was clicked by rebuilding the rectangle that
        /// tabControl_DrawItem draws. For a tab rectangle with Right 120 and Height 20, the button
        /// starts at x 120 - 15 - 2 = 103 and y -5 + (20 - 15) / 2 = -3, and is 15 pixels square.
        /// </summary>
        private static void tabControl_MouseDown(object sender, MouseEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                Rectangle r = tabControl.GetTabRect(i);
                //Getting the position of the "x" mark.
                Rectangle closeButton = new Rectangle(r.Right - closeButtonWidth, -5, closeButtonWidth, closeButtonWidth);
                closeButton.Offset(-2, (r.Height - closeButton.Height) / 2);
                if (closeButton.Contains(e.Location))
                {
                    CloseTab(tabControl, tabControl.TabPages[i]);
                    return;
                }
            }
        }
        /// <summary>
        /// Closes every Form hosted in the page, then disposes the page and removes it from the
        /// control. A form opened through OpenForm also raises formToOpen_FormClosed when closed,
        /// and that handler disposes and removes the same page. A null page is ignored.
        /// </summary>
        public static void CloseTab(TabControl tabControl, TabPage tabPage)
        {
            if (tabPage != null)
            {
                foreach (Control control in tabPage.Controls)
                {
                    if (control is Form)
                    {
                        Form frm = control as Form;
                        frm.Close();
                    }
                }
                tabPage.Dispose();
                tabControl.TabPages.Remove(tabPage);
            }
        }

        /// <summary>
        /// The same steps as CloseTab, applied to every page of the control in turn.
        /// </summary>
        public static void CloseAllTabs(TabControl tabControl)
        {
            foreach (TabPage tabPage in tabControl.TabPages)
            { 
                if (tabPage != null)
                {
                    foreach (Control control in tabPage.Controls)
                    {
                        if (control is Form)
                        {
                            Form frm = control as Form;
                            frm.Close();
                        }
                    }
                    tabPage.Dispose();
                    tabControl.TabPages.Remove(tabPage);
                }
            }
        }

        /// <summary>
        /// The same steps as CloseTab, for every page except tabPage, which is compared by
        /// reference and kept open.
        /// </summary>
        public static void CloseAllTabsButThis(TabControl tabControl, TabPage tabPage)
        {
            foreach (TabPage tp in tabControl.TabPages)
            {
                if (tp != null)
                {
                    if (tp == tabPage) continue;
                    foreach (Control control in tp.Controls)
                    {
                        if (control is Form)
                        {
                            Form frm = control as Form;
                            frm.Close();
                        }
                    }
                    tp.Dispose();
                    tabControl.TabPages.Remove(tp);
                }
            }
        }

        /// <summary>
        /// Moves each Form hosted in the page into a new, maximized MDI container window and drops
        /// the page. The form is un-docked and detached from the tab page before it is given the
        /// new MDI parent, and is then docked to fill that parent.
        /// </summary>
        public static void UndockTab(TabControl tabControl, TabPage tabPage)
        {
            if (tabPage != null)
            {
                foreach (Control control in tabPage.Controls)
                {
                    if (control is Form)
                    {
                        Form frm = control as Form;
                        Form newForm = new Form();
                        newForm.IsMdiContainer = true;
                        frm.Dock = DockStyle.None;
                        frm.Parent = null;
                        frm.MdiParent = newForm;
                        frm.Dock = DockStyle.Fill;
                        newForm.WindowState = FormWindowState.Maximized;
                        tabPage.Dispose();
                        tabControl.TabPages.Remove(tabPage);
                        newForm.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Paints one tab into a bitmap the size of the tab: text, the close icon at the right
        /// edge, and an optional image at the left. For left or right alignment the bitmap is
        /// rotated, then copied onto the tab's bounds.
        /// </summary>
        private static void tabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            //On tabs there are: Close image, Form Text and optionally Tab Image
            
            TabControl tc = sender as TabControl;
            Graphics g = e.Graphics;
            // e.Index is also used to pick the TabPage whose text and image are drawn.
            int i = e.Index;
            Color forecolor = Color.Black;
            Color backcolor = Color.White;
            bool selected = i == tc.SelectedIndex;
            // Left and Right follow Top and Bottom in TabAlignment. The tab is drawn into a bitmap
            // so it can be rotated as a whole.
            bool rotate = tc.Alignment >= TabAlignment.Left;//if this is not TabAlignment.Top or TabAlignment.Bottom then rotate = true
            //Getting Tab image
            Image img = null;
            // If both the image index and the image key are valid, the key wins because it is
            // checked second. If there is no ImageList, the tab has no image.
            if (tc.ImageList != null)
            {
                TabPage page = tc.TabPages[i];
                //First try getting the icon by index
                if (page.ImageIndex > -1 && page.ImageIndex < tc.ImageList.Images.Count) img = tc.ImageList.Images[page.ImageIndex];
                //Then try by name
                if (!string.IsNullOrEmpty(page.ImageKey) && tc.ImageList.Images.ContainsKey(page.ImageKey)) img = tc.ImageList.Images[page.ImageKey];
            }
            //Margin of the close image
            Rectangle b = e.Bounds;
            // Drawing happens in bitmap coordinates starting at (0,0), not at the tab's position
            // on screen.
            // A left or right tab is drawn lying down, so its bitmap takes the bounds turned by 90
            // degrees.
            Rectangle paddedBounds = new Rectangle(Point.Empty, rotate ? new Size(b.Height, b.Width) : b.Size);
            // The text area leaves room for the close button on the right and, when there is an
            // image, for the image plus a 5-pixel gap on the left. For example, a 100 by 20 tab
            // with a 16-pixel image gives text starting at x 21 with width 100 - 15 - 16 = 69.
            Rectangle textArea = paddedBounds;
            textArea.Width -= closeButtonWidth;
            if (img != null)
            {   
                textArea.Width -= img.Width;
                textArea.X += img.Width + 5;
            }
            // The background is filled on the control's own Graphics at the real tab bounds.
            // backcolor is changed to match, so the text background blends with it.
            if (selected)
            {
                g.FillRectangle(Brushes.White, b);//if tab selected then everything on tab is drawn on white background.
            }
            else
            {
                g.FillRectangle(Brushes.LightGray, b);//if tab not selected then everything on tab is drawn on light gray background.
                backcolor = Color.LightGray;
            }
            using (Bitmap bmp = new Bitmap(paddedBounds.Width, paddedBounds.Height))
            {
                using (Graphics g2 = Graphics.FromImage(bmp))
                {
                    //Draw tab text
                    TextRenderer.DrawText(g2, tc.TabPages[i].Text, tc.Font, textArea, forecolor, backcolor);
                    //Draw close image

                    Image ic = Properties.Resources.CloseIcon2;
                    // The same geometry as the hit test in tabControl_MouseDown, computed in
                    // bitmap coordinates, so the icon lands where clicks are detected for tabs
                    // that are not rotated.
                    Rectangle rec1 = new Rectangle(
                        paddedBounds.Right - closeButtonWidth, -5, closeButtonWidth, closeButtonWidth);
                    rec1.Offset(-2, (paddedBounds.Height - rec1.Height) / 2);
                    g2.DrawImage(ic, rec1); 
                    // The icon is fetched from the resources on each paint and disposed once it
                    // has been drawn.
                    ic.Dispose();

                    //Draw tab image
                    if (img != null)
                    {
                        int height = img.Height;
                        int width = img.Width;
                        // The tab image is placed after the page's left padding plus 2 pixels and
                        // centred vertically in the bitmap.
                        Rectangle r = new Rectangle(
                            tc.TabPages[i].Padding.Left + 2, 0, width, height);
                        r.Offset(0, (paddedBounds.Height - r.Height) / 2);
                        g2.DrawImage(img, r);
                    }
                }
                //If tab Alignment = TabAlignment.Left or TabAlignment.Right then draw everything rotated by 90 degrees
                if (rotate)
                {
                    // Rotate270 turns the lying-down bitmap for left tabs and Rotate90 does so for
                    // right tabs. After turning, the bitmap again has the width and height of b.
                    if (tc.Alignment == TabAlignment.Left) bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    else bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                //Finally draw the whole tab (text, button, image) on Graphics g (of TabControl)
                g.DrawImage(bmp, b);
            }
        }

        /// <summary>
        /// Draws a red square with a bold white "X" centred in the given bounds.
        /// </summary>
        private static void DrawCloseButton(Graphics graphics, Rectangle bounds)
        {
            graphics.FillRectangle(Brushes.Red, bounds);
            using (Font f = new Font("Arial", 10, FontStyle.Bold))
            {
                TextRenderer.DrawText(graphics, "X",
                    f, bounds, Color.White, Color.Red,
                    TextFormatFlags.HorizontalCenter |
                    TextFormatFlags.SingleLine |
                    TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }

        /// <summary>
        /// A right click on a tab header opens a TabPageContextMenu for the page under the pointer.
        /// Clicks outside every tab show nothing.
        /// </summary>
        private static void tabControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (sender is TabControl)
                {
                    TabControl tc = sender as TabControl;
                    for (int i = 0; i < tc.TabCount; i++)
                    {
                        if (tc.GetTabRect(i).Contains(e.Location))
                        {
                            TabPage tp = tc.TabPages[i];
                            TabPageContextMenu cm = new TabPageContextMenu(tc);
                            cm.Show(tp, tc, e.Location);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region TreeView
        /// <summary>
        /// Only subscribed for admin users (see LoadMenuPermissions). A right click first selects
        /// the node under the pointer, so the context menu acts on that node; clicks on empty space
        /// open nothing.
        /// </summary>
        private static void treeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (sender is TreeView)
                {
                    TreeView tv = sender as TreeView;
                    tv.SelectedNode = tv.GetNodeAt(e.X, e.Y);
                    if (tv.SelectedNode != null)
                    {
                        TreeNodeContextMenu cm = new TreeNodeContextMenu(tv);
                        cm.Show(tv.SelectedNode, tv, e.Location);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Hosts formToOpen as a borderless, filling child control in a tab page and selects it.
        /// TopLevel must be false before the form can be placed inside a TabPage. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        public static void OpenForm(TabControl tabControl, TreeNode node, Form formToOpen)
        {
            try
            {
                if (tabControl == null) return;
                formToOpen.TopLevel = false;
                formToOpen.FormBorderStyle = FormBorderStyle.None;
                formToOpen.Dock = DockStyle.Fill;
                TabPage tp = new TabPage();
                // With a node, the tab copies the node's name, text, image index and tooltip, and
                // the stored permission for that node and the current group decides whether the
                // form may open. Without a node, the form's own name and text are used and no
                // permission is checked.
                if (node != null)
                {
                    tp.Name = node.Name;
                    tp.Text = node.Text;
                    tp.ImageIndex = node.ImageIndex;
                    tp.ToolTipText = node.ToolTipText;
                    MenuPermissions menuPermissions = new MenuPermissions();
                    menuPermissions.Parameters.Clear();
                    menuPermissions.SetParameter("Deleted", false);
                    menuPermissions.SetParameter("PermissionGroupID", User.GroupID);
                    menuPermissions.SetParameter("NodeName", node.Name);
                    int permission = 4;
                    // The initial 4 is overwritten: TryParse sets 0 when parsing fails, and 0
                    // counts as enabled. A stored 1 or 3 stops the open, leaving the form unshown
                    // and no tab added.
                    int.TryParse(menuPermissions.Columns["Permission"].Value, out permission);
                    if (!Permission.Enabled(permission))
                    {
                        if (tabControl.Parent is Form)
                        {
                            Form frm = tabControl.Parent as Form;
                            frm.Cursor = Cursors.Default;
                        }
                        return;
                    }
                }
                else
                {
                    tp.Name = formToOpen.Name;
                    tp.Text = formToOpen.Text;
                }
                // Tabs are matched by Name. If a tab with the same name exists, it is selected and
                // formToOpen is not shown, so at most one tab per name is opened this way.
                foreach (TabPage tpe in tabControl.TabPages)
                {
                    if (tpe.Name == tp.Name)
                    {
                        tabControl.SelectedTab = tpe;
                        if (tabControl.Parent is Form)
                        {
                            Form frm = tabControl.Parent as Form;
                            frm.Cursor = Cursors.Default;
                        }
                        return;
                    }
                }
                // The page is added and selected before the form is parented and shown. FormClosed
                // is hooked so that closing the form also removes its tab.
                tabControl.TabPages.Add(tp);
                tabControl.SelectedTab = tp;
                formToOpen.Parent = tp;
                formToOpen.Show();
                formToOpen.FormClosed += new FormClosedEventHandler(formToOpen_FormClosed);
                // The owning form's cursor is reset to Default on each normal path out of this
                // method, but not when an exception is caught.
                if (tabControl.Parent is Form)
                {
                    Form frm = tabControl.Parent as Form;
                    frm.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex) { ErrorLog.Log(ex, new StackFrame(), true, "OpenForm"); }
        }

        /// <summary>
        /// Opens formToOpen next to parentForm, only when parentForm is itself hosted in a tab
        /// page; otherwise nothing happens. If the page's parent is not a TabControl, tabControl is
        /// null and the main overload returns at once.
        /// </summary>
        public static void OpenForm(Form parentForm, Form formToOpen)
        {
            if (parentForm.Parent is TabPage)
            {
                TabPage tabPage = parentForm.Parent as TabPage;
                TabControl tabControl = tabPage.Parent as TabControl;
                // A new node named after the form is passed, so the permission lookup runs with
                // the form's name and the tab takes that name.
                TreeNode node = new TreeNode();
                node.Name = formToOpen.Name;
                node.Text = formToOpen.Text;
                OpenForm(tabControl, node, formToOpen);
            }
        }

        /// <summary>
        /// Wraps the form in a node named after it, so the permission check and the duplicate-tab
        /// check both use the form's Name.
        /// </summary>
        public static void OpenForm(TabControl tabControl, Form formToOpen)
        {
            TreeNode node = new TreeNode();
            node.Name = formToOpen.Name;
            node.Text = formToOpen.Text;
            OpenForm(tabControl, node, formToOpen);
        }

        /// <summary>
        /// Runs when a form opened through OpenForm closes. If the form still sits in a tab page,
        /// that page is disposed and removed from its TabControl.
        /// </summary>
        private static void formToOpen_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (sender is Form)
            {
                Form frm = sender as Form;
                if (frm.Parent is TabPage)
                {
                    TabPage tabPage = frm.Parent as TabPage;
                    TabControl tc = tabPage.Parent as TabControl;
                    tabPage.Dispose();
                    tc.TabPages.Remove(tabPage);
                }
            }
        }

    }
}
