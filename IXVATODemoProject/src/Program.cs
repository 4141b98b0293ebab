/*
 * Starts the application by asking for a SQL connection string, prefilled with the saved one. Any
 * result other than OK ends the program. On OK it saves the string, runs Initialization on the
 * IXVATO assembly and then on this one, and sets English. MainForm is shown only if User reports a
 * successful login.
 */
using System.Reflection;
using System;
using System.Windows.Forms;
using IXVATO;
using IXVATODemoProject.Properties;

namespace IXVATODemoProject
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var sqlConnectionForm = new SQLConnectionForm(Settings.Default.Connection);
            sqlConnectionForm.ShowDialog();
            if (sqlConnectionForm.DialogResult != DialogResult.OK) return;
            // Saving only after OK leaves the stored value unchanged when the dialog is cancelled.
            Settings.Default.Connection = sqlConnectionForm.ConnectionString;
            Settings.Default.Save();
            Initialization.Start(Assembly.Load("IXVATO"), Settings.Default.Connection);
            Initialization.Start(Assembly.Load("IXVATODemoProject"), Settings.Default.Connection);
            Language.SetLanguage(Languages.EN);

            if (!User.UserSuccessfullyLoged) return;
            Application.Run(new MainForm());
        }
    }
}
