/*
 * Holds the logged-in user in static state. Setting ID stores it in the application settings and
 * loads name, group and email from the Users query. IsAdmin asks PermissionGroups about the loaded
 * group on each read, and UserSuccessfullyLoged shows the login dialog. ID must be set before
 * GroupID or IsAdmin mean anything, because _GroupID starts at 0.
 */
namespace IXVATO
{
    public static class User
    {
        private static int _ID;
        private static string _Name;
        private static int _GroupID;
        private static bool _IsAdmin;
        private static string _Email;

        public static string Email { get { return _Email; } }
        public static int GroupID { get { return _GroupID; } }
        public static string Name { get { return _Name; } }

        /// <summary>
        /// Get or sets the ID of the user.
        /// </summary>
        public static int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Both settings are assigned before the lookup, but Save runs only inside the
                // loop. If no row matches, the settings are not saved here, and Name, GroupID and
                // Email keep their earlier values while _ID still changes.
                Properties.Settings.Default.CurrentUserID = value;
                Properties.Settings.Default.LastUserID = value;

                Users dbUsers = new Users();
                dbUsers.Parameters.Clear();
                dbUsers.SetParameter("ID", value);
                System.Data.SqlClient.SqlDataReader reader = dbUsers.DataReader;

                // If several rows match, the last row read wins.
                while (reader.Read())
                {
                    _Name = reader["Name"].ToString();
                    // The cast requires GroupID to be a non-null int. A DBNull value throws
                    // InvalidCastException.
                    _GroupID = (int)reader["GroupID"];
                    _Email = reader["Email"].ToString();

                    Properties.Settings.Default.Save();
                }
                reader.Close();

                _ID = value;
            }
        }

        /// <summary>
        /// Get the value of isAdmin in PermissionGroups.
        /// </summary>
        public static bool IsAdmin
        {
            // Every read queries the database again, and _IsAdmin only holds the last result.
            get
            {
                PermissionGroups permissionGroups = new PermissionGroups();
                _IsAdmin = permissionGroups.IsAdmin(_GroupID);

                return _IsAdmin;
            }
        }

        /// <summary>
        /// Display the login form. True = ok, false = cancel.
        /// </summary>
        public static bool UserSuccessfullyLoged
        {
            // Every read shows a new modal login dialog. It returns true only for DialogResult.OK,
            // and the using block disposes the form afterwards.
            get
            {
                using (Login login = new Login())
                {
                    login.ShowDialog();
                    if (login.DialogResult == System.Windows.Forms.DialogResult.OK)
                        return true;
                    return false;
                }
            }
        }
    }
}
