/*
 * Holds a process-wide flag for an open update form and builds the data for the interval combo
 * box.
 */
using System;
using System.Data;

namespace IXVATO
{
    public static class Data
    {
        private static Boolean _UpdateFormOpen = false;
        /// <summary>
        /// Checking.OpenUpdateForm reads this flag and shows no new update form while it is true.
        /// </summary>
        public static Boolean UpdateFormOpen
        {
            get { return _UpdateFormOpen; }
            set { _UpdateFormOpen = value; }
        }

        /// <summary>
        /// A new DataTable is built on every get, so each binding gets its own copy. IntervalWert
        /// is in milliseconds, for example "1h" = 60 × 60 × 1000 = 3600000.
        /// </summary>
        public static DataTable IntervalComboBoxSource
        {
            get
            {
                DataTable dat = new DataTable();
                dat.Columns.Add("Bezeichnung", typeof(string));
                dat.Columns.Add("IntervalWert", typeof(int));

                dat.Rows.Add("1 min", 60000);
                dat.Rows.Add("10 min", 600000);
                dat.Rows.Add("30 min", 1800000);
                dat.Rows.Add("1h", 3600000);
                dat.Rows.Add("2h", 7200000);
                dat.Rows.Add("4h", 14400000);
                dat.Rows.Add("8h", 28800000);
                dat.Rows.Add("12h", 43200000);
                dat.Rows.Add("24h", 86400000);

                return dat;
            }
        }
    }
}
