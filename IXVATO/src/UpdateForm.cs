/*
 * Shows the installed version beside the available and required versions from one ClickOnce update
 * check, and lets the user either start the update or postpone it by setting a reminder interval
 * on a timer supplied by the caller. The constructor runs the check once and enables the buttons
 * from its result. If the update is required, the remind button stays disabled and the form
 * refuses to close. Load and FormClosed set and clear the shared flag Data.UpdateFormOpen.
 */
using System;
using System.Data;
using System.Deployment.Application;
using System.Text;
using System.Windows.Forms;

namespace IXVATO
{
    public partial class UpdateForm : Form
    {
        /// <summary>
        /// The caller's timer. The remind button enables it and changes its interval.
        /// </summary>
        Timer _UpdateTimer;
        /// <summary>
        /// True only when the check reports a required update. FormClosing reads it to cancel
        /// closing.
        /// </summary>
        private bool _UpdateRequiered = false;

        public bool UpdateRequiered
        {
            get { return _UpdateRequiered; }
        }

        public Timer UpdateTimer
        {
            get { return _UpdateTimer; }
        }

        public UpdateForm(Timer updateTimer)
        {
            _UpdateTimer = updateTimer;
            InitializeComponent();

            label3.Text = Language.GetString(LStrings.CurrentVersion) + ":";
            label2.Text = Language.GetString(LStrings.AvailableVersion) + ":";
            label1.Text = Language.GetString(LStrings.RequiredVersion) + ":";
            lblRemindAgain.Text = Language.GetString(LStrings.RemindLater) + ":";
            btnStartUpdate.Text = Language.GetString(LStrings.StartUpdate);
            btnReminde.Text = Language.GetString(LStrings.Remind);

            // Binding to IntervalWert makes SelectedValue an interval number, so the timer's
            // current interval can preselect the matching entry. An interval of 0 leaves the
            // default selection.
            cboUpateInterval.DataSource = Data.IntervalComboBoxSource;
            cboUpateInterval.ValueMember = "IntervalWert";
            cboUpateInterval.DisplayMember = "Bezeichnung";
            if (UpdateTimer.Interval > 0)
                cboUpateInterval.SelectedValue = _UpdateTimer.Interval;

            lblCurrentVersion.Text = Version.Current();
            lblAvailableVersion.Text = Language.GetString(LStrings.None);
            lblRequiredVersion.Text = string.Empty;

            // Info returns null when the application is not network-deployed or the check fails,
            // without messages. The labels then show None and an empty required version, and both
            // buttons keep the disabled state set in the designer.
            UpdateCheckInfo info = Updating.Info();
            if (info != null)
            {
                if (info.UpdateAvailable)
                {
                    lblAvailableVersion.Text = info.AvailableVersion.ToString();
                    btnStartUpdate.Enabled = true;
                    btnReminde.Enabled = true;
                    // A required update leaves Start update as the only button enabled.
                    if (info.IsUpdateRequired)
                    {
                        lblRequiredVersion.Text = info.MinimumRequiredVersion.ToString();
                        btnReminde.Enabled = false;
                        _UpdateRequiered = true;
                    }
                }
            }
        }


        #region EventHandler

        private void UpdateForm_Load(object sender, EventArgs e)
        {
            IXVATO.Data.UpdateFormOpen = true;
        }

        private void UpdateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            IXVATO.Data.UpdateFormOpen = false;
        }

        private void btnStartUpdate_Click(object sender, EventArgs e)
        {
            // The flag is cleared while StartUpdate runs so that a restart can close this form
            // without FormClosing cancelling it.
            bool required = _UpdateRequiered;
            try
            {
                _UpdateRequiered = false;
                Updating.StartUpdate();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, this.GetType().Name);
            }
            // Still open after a failed update: a required update stays required.
            _UpdateRequiered = required;
        }

        private void btnReminde_Click(object sender, EventArgs e)
        {
            int interval = 0;
            // A null SelectedValue becomes a null string, TryParse fails, and the warning is shown
            // with the form left open. WinForms Timer.Interval throws for values below 1, so each
            // IntervalWert must be at least 1.
            if (int.TryParse(this.cboUpateInterval.SelectedValue?.ToString(), out interval))
            {
                _UpdateTimer.Enabled = true;
                _UpdateTimer.Interval = interval;
                Properties.Settings.Default.Interval = interval;
                Properties.Settings.Default.Automatic = true;

                this.Close();
            }
            else
                System.Windows.Forms.MessageBox.Show("Interval auswählen!", "Warnung",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This cancels every close request, including the title bar close button, as long as a
            // required update is pending.
            if (UpdateRequiered)
            {
                e.Cancel = true;
                MessageBox.Show("Ein Update ist unbedingt erforderlich!", "Updatewarnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

    }
}
