/*
 * Wraps the ClickOnce deployment API. StartUpdate installs an update and restarts the application.
 * UpdateAvailable reduces a check to a bool, and Info returns the full check result. Each method
 * acts only when IsNetworkDeployed is true; otherwise StartUpdate does nothing, UpdateAvailable
 * returns false and Info returns null. Message boxes are shown only when showWarningMessages is
 * true, which is the default for the first two methods but not for Info.
 */
using System;
using System.Windows.Forms;
using System.Deployment.Application;

namespace IXVATO
{
    /// <summary>
    /// Static class for  update.
    /// </summary>
    public static class Updating
    {

        /// <summary>
        /// Updates the application and restarts it afterwards.
        /// </summary>
        /// <param name="showWarningMessages">Shows warning messages, if true.</param>
        public static void StartUpdate(bool showWarningMessages = true)
        {
            // Any exception other than the download error handled below is passed to ErrorLog.Log
            // instead of reaching the caller.
            try
            {
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    ApplicationDeployment current = ApplicationDeployment.CurrentDeployment;

                    try
                    {
                        // Update downloads and installs the new version synchronously. The restart
                        // is tried a second time if the first attempt throws, and a second failure
                        // goes to the outer catch.
                        current.Update();
                        try { Application.Restart(); }
                        catch { Application.Restart(); }
                    }
                    catch (DeploymentDownloadException dde)
                    {
                        // The message includes the whole exception text, not only Message. The
                        // early return skips the restart, so the old version keeps running.
                        if (showWarningMessages)
                            System.Windows.Forms.MessageBox.Show("Das Update kann nicht durchgeführt werden. \n\nFehler: " + dde, "Fehler", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, "Start");
            }

        }

        /// <summary>
        /// Checks, if a new update is available.
        /// </summary>
        /// <param name="showWarningMessages">Shows warning messages, if true.</param>
        public static bool UpdateAvailable(bool showWarningMessages = true)
        {
            // Only the three exception types below are caught. Any other exception from
            // CheckForDetailedUpdate reaches the caller.
            UpdateCheckInfo info = null;
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ApplicationDeployment current = ApplicationDeployment.CurrentDeployment;

                try
                {
                    info = current.CheckForDetailedUpdate();
                }
                catch (DeploymentDownloadException exc)
                {
                    if (showWarningMessages)
                        System.Windows.Forms.MessageBox.Show("Die neue Version kann nicht heruntergeladen werden. \n\n Fehler: " + exc.Message, "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                catch (InvalidDeploymentException exc)
                {
                    if (showWarningMessages)
                        System.Windows.Forms.MessageBox.Show("Kann die neue Version nicht erkennen. Beim Administrator melden. \n\n Fehler: " + exc.Message, "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                catch (InvalidOperationException exc)
                {
                    if (showWarningMessages)
                        System.Windows.Forms.MessageBox.Show("Das Programm kann kein Update machen! Fehler: " + exc.Message, "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // info is set here, because every catch above has already returned.
                if (info.UpdateAvailable)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Returns the whole UpdateCheckInfo so callers can read AvailableVersion, IsUpdateRequired
        /// and MinimumRequiredVersion. A null result means either not deployed or a failed check,
        /// and the caller cannot tell which. Exception types other than the three caught reach the
        /// caller.
        /// </summary>
        public static UpdateCheckInfo Info(bool showWarningMessages = false)
        {
            UpdateCheckInfo info = null;
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ApplicationDeployment current = ApplicationDeployment.CurrentDeployment;

                try
                {
                    info = current.CheckForDetailedUpdate();
                    return info;
                }
                catch (DeploymentDownloadException exc)
                {
                    if (showWarningMessages)
                        System.Windows.Forms.MessageBox.Show("Die neue Version kann nicht heruntergeladen werden. \n\n Fehler: " + exc.Message, "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                catch (InvalidDeploymentException exc)
                {
                    if (showWarningMessages)
                        System.Windows.Forms.MessageBox.Show("Kann die neue Version nicht erkennen. Beim Administrator melden. \n\n Fehler: " + exc.Message, "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                catch (InvalidOperationException exc)
                {
                    if (showWarningMessages)
                        System.Windows.Forms.MessageBox.Show("Das Programm kann kein Update machen! Fehler: " + exc.Message, "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }


            }
            return null;
        }


    }
}
