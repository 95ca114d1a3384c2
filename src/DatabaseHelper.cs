using System;
using System.Configuration;

namespace WebAPI
{
    public class DatabaseHelper
    {
        /// <summary>
        /// Get the SQL Server connection string named by Constants.SQL_CONNECTION_NAME in Web.config
        /// </summary>
        public static String GetConnectionString()
        {
            return ConfigurationManager.ConnectionStrings[Constants.SQL_CONNECTION_NAME].ConnectionString;
        }
    }
}
