/*
 * A right-click menu for the tab pages of one TabControl, offering undock, close all, close all
 * but this, and close. Show(TabPage, ...) records which page the menu was opened for, and each
 * click handler then passes the parent tab control and that page to the matching Permission
 * method. Callers must open the menu through that overload, not the inherited Show, or the
 * handlers act on no page or on the page from an earlier opening.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IXVATO
{
    class TabPageContextMenu : ContextMenuStrip
    {
        /// <summary>
        /// The tab control given to the constructor; every action in this menu is applied to it.
        /// </summary>
        TabControl _ParentTabControl;
        /// <summary>
        /// Set only by Show(TabPage, ...), so it keeps the last page shown until the next call. It
        /// is null before the first showing, and the close and undock handlers then do nothing.
        /// </summary>
        private TabPage _CurrentPage;
        ToolStripMenuItem _CloseTab;
        ToolStripMenuItem _Undock;

        #region Propertys

        public ToolStripMenuItem CloseTabe
        {
            get
            {
                // Each read of this getter builds a new item and attaches a new Click handler. The
                // constructor reads it once, so the menu holds exactly one such item; reading it
                // again elsewhere yields a separate item that is not in the menu.
                _CloseTab = new System.Windows.Forms.ToolStripMenuItem();
                _CloseTab.Name = "Schliesen";
                _CloseTab.Text = Language.GetString(LStrings.Close);
                _CloseTab.Image = global::IXVATO.Properties.Resources.Close1;
                _CloseTab.Click += new System.EventHandler(_CloseTab_Click);

                return _CloseTab;
            }
            // A value stored here is replaced the next time the getter is read.
            set { _CloseTab = value; }
        }

        private ToolStripMenuItem _CloseAllTabs;
        public ToolStripMenuItem CloseAllTabs
        {
            get
            {
                _CloseAllTabs = new System.Windows.Forms.ToolStripMenuItem();
                _CloseAllTabs.Name = "CloseAllTabs";
                _CloseAllTabs.Text = Language.GetString(LStrings.CloseAll);
                _CloseAllTabs.Image = global::IXVATO.Properties.Resources.CloseAllTabs;
                _CloseAllTabs.Click += new System.EventHandler(_CloseAlltabs_Click);

                return _CloseAllTabs;
            }
            set { _CloseAllTabs = value; }
        }
        private ToolStripMenuItem _CloseAllButThisTab;
        public ToolStripMenuItem CloseAllButThisTab
        {
            get
            {
                _CloseAllButThisTab = new System.Windows.Forms.ToolStripMenuItem();
                _CloseAllButThisTab.Name = "CloseAllButThisTab";
                _CloseAllButThisTab.Text = Language.GetString(LStrings.CloseAllButThis);
                _CloseAllButThisTab.Image = global::IXVATO.Properties.Resources.CloseAllTabs;
                _CloseAllButThisTab.Click += new System.EventHandler(_CloseAllButThisTab_Click);

                return _CloseAllButThisTab;
            }
            set { _CloseAllButThisTab = value; }
        }

        public ToolStripMenuItem Undock
        {
            get
            {
                _Undock = new System.Windows.Forms.ToolStripMenuItem();
                _Undock.Name = "Undock";
                _Undock.Text = Language.GetString(LStrings.Undock) + "...";
                _Undock.Image = global::IXVATO.Properties.Resources.undock;
                _Undock.Click += new System.EventHandler(_Undock_Click);

                return _Undock;
            }
            set { _Undock = value; }
        }

        #endregion //Propertys

        public TabPageContextMenu(TabControl tabControl)
        {
            _ParentTabControl = tabControl;

            // The order of these Add calls is the order shown in the menu, top to bottom: undock
            // first, close last.
            Items.Add(Undock);
            Items.Add(CloseAllTabs);
            Items.Add(CloseAllButThisTab);
            Items.Add(CloseTabe);
        }

        /// <summary>
        /// Stores the page before opening the menu, so the click handlers see the page that was
        /// right-clicked.
        /// </summary>
        public void Show(TabPage page, Control control, Point pos)
        {
            _CurrentPage = page;

            base.Show(control, pos);
        }

        public void _CloseTab_Click(object sender, EventArgs e)
        {
            if (_CurrentPage != null)
            {
                Permission.CloseTab(_ParentTabControl, _CurrentPage);
            }
        }

        private void _CloseAlltabs_Click(object sender, EventArgs e)
        {
            Permission.CloseAllTabs(_ParentTabControl);
        }

        private void _CloseAllButThisTab_Click(object sender, EventArgs e)
        {
            // Unlike the close and undock handlers, this one passes _CurrentPage without a null
            // test, so the null case is left to Permission.CloseAllTabsButThis.
            Permission.CloseAllTabsButThis(_ParentTabControl, _CurrentPage);
        }

        void _Undock_Click(object sender, EventArgs e)
        {
            if (_CurrentPage != null)
            {
                Permission.UndockTab(_ParentTabControl, _CurrentPage);
            }
        }
    }
}
