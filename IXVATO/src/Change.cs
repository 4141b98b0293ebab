/*
 * Writes one ChangeProtocol row for each edited column value and opens a window that shows a
 * table's change protocol.
 */
using System.Windows.Forms;

namespace IXVATO
{
    public static class Change
    {
        /// <summary>
        /// One protocol object for the whole process. Each SaveChange overwrites its Connection and
        /// parameters, so calls must not overlap.
        /// </summary>
        static ChangeProtocol _TblChangeProtocol = new ChangeProtocol();
        internal static ChangeProtocol TblChangeProtocol
        {
            get { return _TblChangeProtocol; }
            set { _TblChangeProtocol = value; }
        }

        /// <summary>
        /// Save a change in dbo.ChangeProtocol
        /// </summary>
        /// <param name="tbl">editet table</param>
        /// <param name="value">new value</param>
        /// <param name="columnName">edited column</param>
        public static void SaveChange(Table tbl, string value, string columnName)
        {
            // A column named "Change" is never protocolled.
            if (columnName != "Change")
            {
                TblChangeProtocol.Connection = tbl.Connection;
                TblChangeProtocol.Parameters.Clear();
                TblChangeProtocol.SetParameter("TableName", tbl.TableName);
                TblChangeProtocol.SetParameter("UserID", User.ID);
                TblChangeProtocol.SetParameter("TableID", tbl.CurrentID);
                TblChangeProtocol.SetParameter("ColumnName", columnName);
                TblChangeProtocol.SetParameter("Value", value);
                // Insert errors are swallowed, so a failed protocol write does not stop the
                // caller's edit.
                try
                {
                    TblChangeProtocol.NewRow();
                }
                catch { }
            }
        }

        public static void OpenChangeProtocol(Table tbl)
        {
            // Show is modeless, so the caller continues at once.
            ChangeProtocolForm CP = new ChangeProtocolForm(tbl);
            CP.Show();
            
        }
    }
}
