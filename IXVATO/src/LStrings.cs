/*
 * Holds the text keys and labels as public static string fields. Because the fields are not
 * readonly, any code can reassign them at run time.
 */
namespace IXVATO
{
    public static class LStrings
    {
        /// <summary>
        /// Most fields hold their own field name as their text. Passed to Language.GetString, such
        /// a value is looked up as a dictionary key.
        /// </summary>
        public static string Cancel = "Cancel";
        public static string Report = "Report";
        public static string Export = "Export";
        public static string ToLast = "ToLast";
        public static string ToFirst = "ToFirst";
        public static string Refresh = "Refresh";
        public static string Delete = "Delete";
        public static string Copy = "Copy";
        public static string New = "New";
        public static string OrderBy = "OrderBy";
        public static string Ascending = "Ascending";
        public static string Descending = "Descending";
        public static string Filter = "Filter";
        /// <summary>
        /// The value matches the field name exactly, so a dictionary key for it must be spelled the
        /// same way.
        /// </summary>
        public static string RemveFilter = "RemveFilter";
        public static string RefreshFields = "RefreshFields";
        public static string Settings = "Settings";
        public static string SaveOrder = "SaveOrder";
        public static string ChangeProtocol = "ChangeProtocol";
        public static string Calculate = "Calculate";
        public static string Sum = "Sum";
        public static string Average = "Average";
        public static string Max = "Max";
        public static string Min = "Min";
        public static string Show = "Show";
        public static string User = "User";
        public static string Field = "Field";
        public static string Value = "Value";
        public static string Time = "Time";
        public static string Add = "Add";
        public static string And = "And";
        public static string Or = "Or";
        public static string Like = "Like";
        public static string NotLike = "NotLike";
        public static string Password = "Password";
        public static string LoginTryFailedMessage = "LoginTryFailedMessage";
        public static string LoginTryFailedHeader = "LoginTryFailedHeader";
        public static string Login = "Login";
        public static string LoginFailed = "LoginFailed";
        public static string MenuPermissions = "MenuPermissions";
        public static string PermissionGroup = "PermissionGroup";
        public static string Permission = "Permission";
        public static string SQLConnection = "SQLConnection";
        public static string DataSource = "DataSource";
        public static string DataBase = "DataBase";
        public static string WindowsAuthentication = "WindowsAuthentication";
        public static string UserName = "UserName";
        public static string TestConnection = "TestConnection";
        public static string TestConnectionSucceededMessage = "TestConnectionSucceededMessage";
        public static string TableSettings = "TableSettings";
        public static string Close = "Close";
        public static string CloseAll = "CloseAll";
        public static string CloseAllButThis = "CloseAllButThis";
        public static string Undock = "Undock";
        public static string Admin = "Admin";
        public static string Description = "Description";
        public static string Name = "Name";
        public static string DefaultPermission = "DefaultPermission";
        public static string VisibleAndDisabled = "VisibleAndDisabled";
        public static string VisibleAndEnabled = "VisibleAndEnabled";
        public static string HiddenAndDisabled = "HiddenAndDisabled";
        public static string HiddenAndEnabled = "HiddenAndEnabled";
        public static string CurrentVersion = "CurrentVersion";
        public static string AvailableVersion = "AvailableVersion";
        public static string RequiredVersion = "RequiredVersion";
        /// <summary>
        /// This field and the next three hold display text instead of their own names.
        /// </summary>
        public static string RemindLater = "Erneut erinnern in";
        public static string None = "keine";
        public static string StartUpdate = "Update starten";
        public static string Remind = "Erinnern";
        /// <summary>
        /// From this field on, values again equal their field names, like most earlier fields.
        /// </summary>
        public static string UpdateSettings = "UpdateSettings";
        public static string Save = "Save";
        public static string CheckOnStart = "CheckOnStart";
        public static string CheckAutomatically = "CheckAutomatically";
        public static string Interval = "Interval";
    }
}
