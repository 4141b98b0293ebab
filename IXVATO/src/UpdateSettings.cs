/*
 * Lets the user set automatic update checking, a startup check and the check interval. It loads
 * these values from the application settings, and on Save writes them back, applies them to the
 * caller's timer and persists them.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace IXVATO
{
    public partial class UpdateSettings : Form
    {
        Timer _UpdateTimer;
        public Timer UpdateTimer
        {
            get { return _UpdateTimer; }
        }

        public UpdateSettings(Timer updateTimer)
        {
            _UpdateTimer = updateTimer;
            InitializeComponent();

            this.lblCheckInterval.Text = Language.GetString(LStrings.Interval);
            this.btnSave.Text = Language.GetString(LStrings.Save);
            this.chkUpdateOnStartup.Text = Language.GetString(LStrings.CheckOnStart);
            this.chkUseAutomaticUpdate.Text = Language.GetString(LStrings.CheckAutomatically);

            // The form's initial state comes from the saved settings, not from the timer.
            chkUseAutomaticUpdate.Checked = Properties.Settings.Default.Automatic;
            chkUpdateOnStartup.Checked = Properties.Settings.Default.StartupCheck;

            cboCheckInterval.DataSource = Data.IntervalComboBoxSource;
            cboCheckInterval.ValueMember = "IntervalWert";
            cboCheckInterval.DisplayMember = "Bezeichnung";
            cboCheckInterval.SelectedValue = Properties.Settings.Default.Interval;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int interval = 0;
            // If parsing fails, interval stays 0 and is still applied to the timer and the
            // settings below. WinForms Timer.Interval rejects values below 1.
            int.TryParse(cboCheckInterval.SelectedValue.ToString(), out interval);

            _UpdateTimer.Enabled = chkUseAutomaticUpdate.Checked;

            _UpdateTimer.Interval = interval;
            Properties.Settings.Default.Interval = interval;

            Properties.Settings.Default.Automatic = chkUseAutomaticUpdate.Checked;
            Properties.Settings.Default.StartupCheck = chkUpdateOnStartup.Checked;
            // Save persists the settings, so they hold after a restart.
            Properties.Settings.Default.Save();

            this.Close();
        }
    }
}
