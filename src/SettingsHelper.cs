using System;
using System.Configuration;

namespace WebAPI
{
    public class SettingsHelper
    {
        /// <summary>
        /// Check if Web API requires administrator role for all requests
        /// </summary>
        public static Boolean ApiRequireAdministratorRole()
        {
            // Only the exact value "1" turns this on; a missing key or any other value means off.
            return ConfigurationManager.AppSettings["ApiRequireAdministratorRole"] == "1";
        }

        /// <summary>
        /// Check if Web API only allows GET users method
        /// </summary>
        public static Boolean ApiAllowGetUsersOnly()
        {
            return ConfigurationManager.AppSettings["ApiAllowGetUsersOnly"] == "1";
        }
    }
}
