/*
 * Checks the version and update logic by writing a small ClickOnce deployment manifest to a
 * temporary folder and pointing the environment variable named by
 * ApplicationDeployment.ManifestVariable at it. Without a call to Deploy, the application counts
 * as not deployed. The tests drive UpdateForm and UpdateSettings through their named controls, and
 * Ui.During answers the modal dialogs those forms open. Dispose clears the variable after each
 * test, so no manifest carries over.
 */
using System;
using System.Deployment.Application;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IXVATO.Tests
{
    /// <summary>
    /// Version and update checks against a ClickOnce deployment manifest.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// The GUID makes a separate folder for each test instance.
        /// </summary>
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "ixvato-deploy-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // xUnit disposes each test's instance after the test. Clearing the variable here keeps
            // a manifest from one test out of the not-deployed test.
            Environment.SetEnvironmentVariable(ApplicationDeployment.ManifestVariable, null);
        }

        void Deploy(string version, string minimumRequiredVersion)
        {
            Directory.CreateDirectory(_Folder);
            string manifest = Path.Combine(_Folder, "IXVATODemoProject.application");
            // The version on assemblyIdentity is the version offered as available.
            // minimumRequiredVersion is written only when one is given, and it makes the update
            // required.
            File.WriteAllText(manifest,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<asmv1:assembly xmlns=\"urn:schemas-microsoft-com:asm.v2\" xmlns:asmv1=\"urn:schemas-microsoft-com:asm.v1\" manifestVersion=\"1.0\">" +
                "<assemblyIdentity name=\"IXVATODemoProject.application\" version=\"" + version + "\" publicKeyToken=\"0000000000000000\" language=\"neutral\" processorArchitecture=\"msil\" />" +
                "<deployment install=\"true\"" + (minimumRequiredVersion == null ? "" : " minimumRequiredVersion=\"" + minimumRequiredVersion + "\"") + " />" +
                "</asmv1:assembly>");
            Environment.SetEnvironmentVariable(ApplicationDeployment.ManifestVariable, manifest);
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            // Find searches nested containers as well; indexing throws if no control has that
            // name.
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void NotDeployedHasTheDevelopmentVersionAndNoUpdateInfo()
        {
            // With no manifest there is no update info, and UpdateAvailable(false) reports no
            // update.
            Assert.Equal("1.0.0.0 dbm", Version.Current());
            Assert.Null(Updating.Info());
            Assert.False(Updating.UpdateAvailable(false));
        }

        [Fact]
        public void UpdateFormShowsTheNewerVersionAndRemindSetsTheTimer()
        {
            Deploy("99.1.0.0", null);
            // Not in the interval list: the box starts empty.
            Timer timer = new Timer { Interval = 1500 };

            UpdateForm form = new UpdateForm(timer);
            form.Show();

            Assert.Equal(Version.Current(), Find<Label>(form, "lblCurrentVersion").Text);
            Assert.Equal("99.1.0.0", Find<Label>(form, "lblAvailableVersion").Text);
            Assert.True(Find<Button>(form, "btnReminde").Enabled);
            // With no interval chosen, the remind click opens a "Warnung" dialog. After it is
            // answered, the form stays open.
            Ui.During(Find<Button>(form, "btnReminde").PerformClick, Ui.Answer("Warnung", DialogResult.OK));
            Assert.True(form.Visible);
            // Interval index 4 gives 7,200,000 ms, which is two hours, as the assertion below
            // shows.
            Find<ComboBox>(form, "cboUpateInterval").SelectedIndex = 4;
            Find<Button>(form, "btnReminde").PerformClick();
            Assert.Equal(7200000, timer.Interval);
            Assert.True(timer.Enabled);
            timer.Stop();
        }

        [Fact]
        public void ARequiredVersionDisablesRemind()
        {
            // The required version equals the available one, so the update can't be put off.
            Deploy("99.2.0.0", "99.2.0.0");

            UpdateForm form = new UpdateForm(new Timer());
            form.Show();

            Assert.Equal("99.2.0.0", Find<Label>(form, "lblRequiredVersion").Text);
            // For a required update, only starting the update is allowed.
            Assert.False(Find<Button>(form, "btnReminde").Enabled);
            Assert.True(Find<Button>(form, "btnStartUpdate").Enabled);
            Assert.True(form.UpdateRequiered);
        }

        [Fact]
        public void UpdateSettingsSaveSetsTheTimerAndWritesTheSettings()
        {
            Timer timer = new Timer();
            UpdateSettings form = new UpdateSettings(timer);
            form.Show();
            Find<CheckBox>(form, "chkUseAutomaticUpdate").Checked = false;
            Find<CheckBox>(form, "chkUpdateOnStartup").Checked = true;
            // Check-interval index 1 gives 600,000 ms, which is ten minutes.
            Find<ComboBox>(form, "cboCheckInterval").SelectedIndex = 1;

            Find<Button>(form, "btnSave").PerformClick();

            Assert.Equal(600000, timer.Interval);
            // Automatic updating is unchecked, so Save sets the interval but leaves the timer
            // stopped.
            Assert.False(timer.Enabled);
            // Reload reads the stored settings again, so the asserts show that Save stored them,
            // not only changed them in memory.
            Properties.Settings.Default.Reload();
            Assert.Equal(600000, Properties.Settings.Default.Interval);
            Assert.True(Properties.Settings.Default.StartupCheck);
            Assert.False(Properties.Settings.Default.Automatic);

            // Check on startup: the automatic check opens the update form at once. A required
            // update's form of another test can't be closed and still counts as open.
            Data.UpdateFormOpen = false;
            // A newer version with check-on-startup set makes StartAutoCheck open the "Update"
            // form. Ui.During fails if that form never appears to be cancelled.
            Deploy("99.3.0.0", null);
            Ui.During(Checking.StartAutoCheck, Ui.Answer("Update", DialogResult.Cancel));
        }
    }
}
