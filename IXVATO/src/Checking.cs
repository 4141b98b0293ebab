using System;
using System.Windows.Forms;

namespace IXVATO
{
    public static class Checking
    {
        #region Timer
        /// <summary>
        /// Both timers are shared by the whole process; each Start method removes its Tick handler
        /// before adding it, so a timer holds one.
        /// </summary>
        public static Timer timAutoCheck = new Timer();
        public static Timer timCriticalCheck = new Timer();
        #endregion

        public static void AutoCheck(Timer updateTimer)
        {
            #region check update installed
            try
            {
                // Any exception from the update query is swallowed, so a failed check just waits
                // for the next tick.
                if (Updating.Info(false) != null && Updating.Info(false).UpdateAvailable)
                {
                    OpenUpdateForm(updateTimer);
                }
            }
            catch
            {

            }
            #endregion
        }

        /// <summary>
        /// Opens the update form only when an update is available and also marked as required.
        /// </summary>
        public static void CriticalCheck(Timer updateTimer)
        {
            #region check critical update installed
            try
            {
                if (Updating.Info(false) != null && Updating.Info(false).UpdateAvailable && Updating.Info(false).IsUpdateRequired)
                {
                    OpenUpdateForm(updateTimer);
                }
            }
            catch
            {

            }
            #endregion
        }

        public static void OpenUpdateForm(Timer updateTimer)
        {
            // The form is not shown while UpdateFormOpen is set, so overlapping timer ticks open
            // at most one dialog; this method never sets the flag itself.
            if (!Data.UpdateFormOpen)
            {
                #region CriticalUpdate
                UpdateForm UpdFrm = new UpdateForm(updateTimer);
                // ShowDialog blocks the UI thread until the form is closed.
                UpdFrm.ShowDialog();
                UpdFrm.Dispose();
                #endregion
            }
        }

        /// <summary>
        /// The default interval of 3600000 ms is one hour; the first check runs at once, before the
        /// Tick handler is attached.
        /// </summary>
        public static void StartCriticalCheck(int interval = 3600000)
        {
            timCriticalCheck.Enabled = true;
            timCriticalCheck.Interval = interval;
            Checking.CriticalCheck(Checking.timCriticalCheck);

            timCriticalCheck.Tick -= timCriticalCeck_Tick;
            timCriticalCheck.Tick += timCriticalCeck_Tick;
        }

        public static void StartAutoCheck()
        {
            // The settings are read once; later settings changes take effect only when this is
            // called again. With StartupCheck the first check runs at once, before the Tick
            // handler is attached.
            timAutoCheck.Enabled = Properties.Settings.Default.Automatic;
            timAutoCheck.Interval = Properties.Settings.Default.Interval;
            if (Properties.Settings.Default.StartupCheck)
                Checking.AutoCheck(Checking.timAutoCheck);

            timAutoCheck.Tick -= timAutoCheck_Tick;
            timAutoCheck.Tick += timAutoCheck_Tick;
        }

        #region Event methods
        private static void timAutoCheck_Tick(object sender, EventArgs e)
        {
            AutoCheck(timAutoCheck);
        }

        private static void timCriticalCeck_Tick(object sender, EventArgs e)
        {
            CriticalCheck(timCriticalCheck);
        }
        #endregion
    }
}
