/*
 * Flattens a MenuStrip's menu items into a list, a DataSet, a ComboBox or a count. GetItems drives
 * a recursive walk over the items. GetMenuItemsDataSet and CountItems apply the same text filter
 * to its output, so the count equals the number of rows in the set. GetMenuItemsComboBox binds
 * that set's table with Name as the value and Text as the display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace IXVATO
{
    public static class MenuStripItems
    {
        public static List<ToolStripMenuItem> GetItems(MenuStrip menuStrip)
        {
            List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();

            foreach (var item in menuStrip.Items)
            {
                GetMenuItems(item, items);
            }

            return items;
        }

        /// <summary>
        /// Walks the items depth-first, adding each menu item before its drop-down children, so
        /// File with Open and Save yields File, Open, Save. Anything that is not a
        /// ToolStripMenuItem, such as a separator, is skipped together with everything beneath it.
        /// </summary>
        private static void GetMenuItems(object item, List<ToolStripMenuItem> items)
        {
            if (item is ToolStripMenuItem)
            {
                items.Add((ToolStripMenuItem)item);

                foreach (var subItem in ((ToolStripMenuItem)item).DropDownItems)
                {
                    if (subItem is ToolStripMenuItem)
                    {
                        GetMenuItems(subItem, items);
                    }
                }
            }
        }
        public static DataSet GetMenuItemsDataSet(MenuStrip menuStrip)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());
            ds.Tables[0].Columns.Add("Name", typeof(string));
            ds.Tables[0].Columns.Add("Text", typeof(string));



            foreach (var item in MenuStripItems.GetItems(menuStrip))
            {
                if (item != null)
                {
                    // Items whose text is empty or contains an ampersand are left out, so "&File"
                    // is dropped and "Open" is kept. CountItems must use this same test to stay in
                    // step with the row count.
                    if (!item.Text.Contains("&") && item.Text != string.Empty)
                    {
                        DataRow dr = ds.Tables[0].NewRow();
                        dr["Name"] = item.Name;
                        dr["Text"] = item.Text;
                        ds.Tables[0].Rows.Add(dr);
                    }
                }
            }
            return ds;
        }
        public static ComboBox GetMenuItemsComboBox(MenuStrip menuStrip)
        {
            ComboBox cb = new ComboBox();
            cb.DataSource = GetMenuItemsDataSet(menuStrip).Tables[0];
            cb.ValueMember = "Name";
            cb.DisplayMember = "Text";
            cb.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cb.AutoCompleteSource = AutoCompleteSource.ListItems;
            return cb;
        }
        public static int CountItems(MenuStrip menuStrip)
        {
            int i = 0;
            foreach (var item in MenuStripItems.GetItems(menuStrip))
            {
                if (item != null)
                {
                    if (!item.Text.Contains("&") && item.Text != string.Empty)
                    {
                        i++;
                    }
                }
            }
            return i;
        }
    }
}
