/*
 * Opens SQL Server connections and builds and tests connection strings. OpenConnection reopens a
 * connection only when it is closed or broken and passes any failure on to the caller.
 */
namespace IXVATO
{
    using System;
    using System.Data;
    using System.Data.SqlClient;


    public static class SQLConnectionAdapter
    {
        #region Connection Methods

        /// <summary>
        /// Opens the conneciton in case of problems returns with exception
        /// </summary>
        public static SqlConnection OpenConnection(SqlConnection connection)
        {
            try
            {
                // Open, Connecting and other states fall through, and the same object is returned
                // untouched.
                if (connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                }

                if (connection.State == ConnectionState.Broken)
                {
                    // A broken connection has to be closed before Open can be called on it again.
                    connection.Close();
                    connection.Open();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return connection;
        }

        public static string CreateConnectionString(string dataSource, string dataBase, bool integratedSecurity, string UserID = "", string Password = "")
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = dataSource;
            builder.InitialCatalog = dataBase;
            builder.IntegratedSecurity = integratedSecurity;
            // UserID and Password are set even when empty or when integrated security is on.
            builder.UserID = UserID;
            builder.Password = Password;
            // Multiple active result sets let several readers stay open on one connection at the
            // same time.
            builder.MultipleActiveResultSets = true;
            builder.MaxPoolSize = 3000;
            return builder.ToString();
        }

        public static bool TestConnection(string connectionString, out string message)
        {
            message = string.Empty;
            // The using block disposes the test connection in both outcomes; only success, or the
            // exception message on failure, is reported.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    return true;
                }
                catch (Exception ex)
                {
                    message = ex.Message;
                    return false;
                }
            }


        }



        #endregion
    }
}
