/*
 * Starts the table layer by writing the connection string into the caller's settings and then
 * checking the database structure. The connection is set first, so the structure check runs
 * against the given connection.
 */
using System;
using System.Configuration;
using System.Reflection;

namespace IXVATO
{
    public static class Initialization
    {
        /// <summary>
        /// start sql table program
        /// </summary>
        public static void Start(Assembly assembly, string connectionString)
        {
            SetConnection(assembly, connectionString);
            Synchronisation.CheckStructure(assembly);
        }

        /// <summary>
        /// saves connection in user settings
        /// </summary>
        public static void SetConnection(Assembly assembly, string connectionString)
        {
            // Searches every type in the given assembly. Any type named Settings that derives from
            // SettingsBase matches, whatever its namespace.
            foreach (Type type in assembly.GetTypes())
            {
                if (type.Name == "Settings" && typeof(SettingsBase).IsAssignableFrom(type))
                {
                    // Reads the static Default instance through reflection.
                    var settings = (SettingsBase)type.GetProperty("Default").GetValue(null, null);

                    // If there is no property named Connection, nothing changes.
                    foreach (SettingsProperty s in settings.Properties)
                    {
                        if (s.Name == "Connection")
                        {
                            // This sets the value in memory only. This method does not call Save.
                            settings[s.Name] = connectionString;
                        }
                    }

                }

            }
        }
    }
}
