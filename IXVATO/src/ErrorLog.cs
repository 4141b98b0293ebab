using System;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Deployment.Application;

namespace IXVATO
{
    /// <summary>
    /// Central place for handling software errors: it saves each error to the database, mails the
    /// administrator, and informs the user.
    /// </summary>
    public static class ErrorLog
    {
        /// <summary>
        /// Both values are static and shared by every call to Log, so they are set once at startup.
        /// </summary>
        private static string _To;
        private static string _ExchangeServerPath;

        /// <summary>
        /// Pfad zum Exchange Server
        /// </summary>
        /// <value>Exchange Server Pfad</value>
        /// <returns>Exchange Server Pfad</returns>
        public static string ExchangeServerPath 
        {
            get { return _ExchangeServerPath; }
            set { _ExchangeServerPath = value; }
        }

        /// <summary>
        /// Empfänger der E-Mail an den Administrator (Ausgabe der Fehler)
        /// </summary>
        public static string To
        {
            get { return _To; }
            set { _To = value; }
        }

        /// <summary>
        /// Zur Sammlung und eindeutiger Protokollierung von Softwarefehlern
        /// </summary>
        /// <param name="ex">Exception die geworfen wurde</param>
        /// <param name="sf">StackFrame des Fehlers</param>
        /// <param name="show">Messagebox ein-/ausblenden</param>
        /// <param name="ModulName">Name des Programms</param>
        /// <param name="customMessage">Erweiterte Fehlermeldung nach bedarf, so das nützliche Infos übermittelt werden</param>
        /// <param name="endApplication">Wenn True wird die Applikation beendet</param>
        public static void Log(Exception ex, StackFrame sf, bool show, string ModulName, string customMessage = "", bool endApplication = false)
        {
            // Any exception inside logging ends the application, even when endApplication is
            // false. This includes a null ex or sf, a failing screenshot, or a failing message
            // box.
            try
            {
                // The method name comes from the stack frame passed in, not from the exception's
                // own stack trace.
                string MethodName = sf.GetMethod().ToString();
                string errorDescription = ex.Message;
                // The HResult serves as the error number, both in the database and in the message
                // box title.
                string errorNumber = ex.HResult.ToString();
                // The screenshot is taken first so that it shows the screen at the moment of the
                // error, before any message box appears. The same file is later attached to the
                // administrator's e-mail.
                string screenshotPath = ScreenShot.Capture(@"C:\ErrorLog");

                ErrorProtocol EP = new ErrorProtocol();

                /// Fehler in der Datenbank speichern
                bool FehlerGespeichert = EP.AddError(ModulName, MethodName, errorNumber, errorDescription);

                /// Administrator über den Fehler benachrichtigen
                bool AdminBenachrichtigt = ErrorLog.SendLog(ModulName, MethodName, errorNumber, errorDescription, screenshotPath);

                // The message also tells the user whether saving to the database and mailing the
                // administrator succeeded, shown as True or False.
                string Meldung = "Fehlerbeschreibung: " + Environment.NewLine;
                Meldung += Environment.NewLine + errorDescription + Environment.NewLine;
                Meldung += Environment.NewLine + "Administrator benachrichtigt: " + AdminBenachrichtigt + Environment.NewLine;
                Meldung += Environment.NewLine + "Fehler gespeichert: " + FehlerGespeichert + Environment.NewLine;
                Meldung += Environment.NewLine + customMessage + Environment.NewLine;

                if (endApplication == true)
                {
                    Meldung += Environment.NewLine + "Programm wird beendet!" + Environment.NewLine;
                }

                if (show == true)
                    MessageBox.Show(Meldung, "Fehlermeldung - " + errorNumber.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Exit is requested only after the modal message box is closed, so the user can
                // read the message first. When show is false, the application exits without any
                // message.
                if (endApplication == true)
                {
                    Application.Exit();
                }

            }
            catch
            {
                /// wenn der Fehlerprotokollierer nicht funktioniert, soll die Meldung eine andere sein
                MessageBox.Show("Programm wird wegen einem unerwartetem Fehler beendet! Bitte Administrator benachrichtigen", "Unerwarteter Fehler!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        /// <summary>
        /// Sendet den Administrator eine E-Mail mit den aufgetretenen Fehler
        /// </summary>
        /// <param name="ModulName">Name des Moduls</param>
        /// <param name="MethodName">Name der Methode</param>
        /// <param name="ErrorID">Fehlernummer</param>
        /// <param name="ErrorDescription">Beschreibung des Fehlers</param>
        /// <returns>War das Senden des Mails erfolgreich</returns>
        private static bool SendLog(string ModulName, string MethodName, string ErrorID, string ErrorDescription, string ScreenshotPath)
        {
            try
            {
                /// Text und Titel der E-Mail aufbereiten
                System.Net.Mail.MailMessage myMessage = new System.Net.Mail.MailMessage();
                // To must be set before Log is called. A null or empty recipient throws here, so
                // no mail is sent.
                myMessage.To.Add(To);
                myMessage.Subject = "Fehlermeldung";

                // The lines are separated with a bare carriage return.
                myMessage.Body = "Modul: " + ModulName +
                    "\rMethod: " + MethodName +
                    "\rErrorID: " + ErrorID +
                    "\rError Description: " + ErrorDescription +
                    "\rApplication User: " + User.Name +
                    "\rPC Name: " + Environment.MachineName;

                /// E-Mail des Anwenders holen
                string Email = User.Email;

                // When the user has no e-mail address, a sender address is built from the user
                // name with spaces removed, because MailAddress rejects spaces. Any other
                // character that is not valid in an address makes the constructor throw, and
                // SendLog then returns false.
                if (string.IsNullOrEmpty(Email))
                    Email = User.Name.Replace(" ", "") + "@error.com";

                System.Net.Mail.MailAddress from = new System.Net.Mail.MailAddress(Email);
                myMessage.From = from;

                /// Screenshot an die Mail anhängen
                myMessage.Attachments.Add(new System.Net.Mail.Attachment(ScreenshotPath));

                // ExchangeServerPath is used as the SMTP host name, so it must be set before the
                // first error is logged.
                using (System.Net.Mail.SmtpClient sc = new System.Net.Mail.SmtpClient(ExchangeServerPath))
                    sc.Send(myMessage);
                // Disposing the message also releases the screenshot file of its attachment.
                myMessage.Dispose();

                return true;
            }
            catch
            {
                // Every failure is reported only as false. The user then sees "Administrator
                // benachrichtigt: False", and the row in the database is still written.
                return false;
            }
        }
    }



    /// <summary>
    /// Error table. Each logged error becomes one row holding the version, PC, user, module,
    /// method, number and description.
    /// </summary>
    public class ErrorProtocol : Table
    {
        public ErrorProtocol()
        {
            /// Connection zum Server
            this.Connection = new System.Data.SqlClient.SqlConnection(IXVATO.Properties.Settings.Default.Connection);
            this.SelectNumber = 150;
        }

        public override void AddColumnsToTable()
        {
            this.Columns.AddDefaultColumns(this, false, "Nr", 100);

            this.Columns.AddTextBox(this, "Version", null, 100, 100, true, "", "", true, false, null, true, true, null);
            /// Name des PC auf dem der Fehler aufgetreten ist
            this.Columns.AddTextBox(this, "PCName", null, 100, 100, true, "", "", true, false, null, true, true, null);
            /// Anwender bei dem der Fehler aufgetreten ist
            this.Columns.AddTextBox(this, "UserName", null, 100, 100, true, "", "", true, false, null, true, true, null);
            /// Name des Moduls in dem der Fehler aufgetreten ist
            this.Columns.AddTextBox(this, "ModulName", null, 100, 100, true, "", "", true, false, null, true, true, null);
            /// Name der Methode in dem der Fehler aufgetreten ist
            this.Columns.AddTextBox(this, "MethodName", null, 100, 100, true, "", "", true, false, null, true, true, null);
            /// Fehlernummert
            this.Columns.AddTextBox(this, "ErrorNumber", null, 100, 100, true, "", "", true, false, null, true, true, null);
            /// Fehlergrund
            this.Columns.AddTextBox(this, "ErrorDescription", null, 100, 100, true, "", "", true, false, null, true, true, null);
            // getdate() makes the database server, not the client PC, supply the time of the
            // error.
            this.Columns.AddDateTimeBox(this, "DateTimeStamp", null, 100, true, "", "getdate()", true, false, null, true, true, null);
        }

        public override void SetDefaultParameters()
        {
            base.SetDefaultParameters();
            // Adds a condition on the Deleted column to the base default parameters.
            this.AddParameter(this.Columns["Deleted"], false, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
        }

        /// <summary>
        /// Fehler direkt in der Datenbank protokollieren
        /// </summary>
        /// <param name="modulName">Name des Moduls in dem der Fehler aufgetreten ist</param>
        /// <param name="methodName">Name der Methode</param>
        /// <param name="errorNumber">Fehlernummer</param>
        /// <param name="errorDescription">Fehlerbeschreibung</param>
        public bool AddError(string modulName, string methodName, string errorNumber, string errorDescription)
        {
            /// http://stackoverflow.com/questions/146835/how-can-i-programmatically-determine-my-clickonce-version

            try
            {
                string Version = string.Empty;

                // CurrentDeployment throws when the application is not deployed through ClickOnce.
                // In that case the assembly's product version is used instead.
                if (ApplicationDeployment.IsNetworkDeployed == true)
                {
                    ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;
                    Version = ad.CurrentVersion.ToString();
                }
                else
                {
                    Version = System.Windows.Forms.Application.ProductVersion;
                }

                // The instance's parameters carry the column values for the new row. Any earlier
                // parameters are removed so they do not mix into the insert.
                this.Parameters.Clear();
                this.AddParameter("Deleted", false, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                this.AddParameter("Version", Version, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                this.AddParameter("PCName", Environment.MachineName, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                this.AddParameter("UserName", User.Name, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                this.AddParameter("ModulName", modulName, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                this.AddParameter("MethodName", methodName, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                this.AddParameter("ErrorNumber", errorNumber, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
                this.AddParameter("ErrorDescription", errorDescription, "", Operator.Conditional.AND, Operator.Rational.equal, -1);

                // The row is written from the parameters added just above. DateTimeStamp is not
                // passed, so it takes its default from the column definition.
                this.NewRow();

                // Restores the default parameters, including the Deleted filter, so that later
                // selects on this instance filter again instead of using the inserted values.
                this.SetDefaultParameters();

                return true;
            }
            catch
            { return false; }
        }
    }
}
