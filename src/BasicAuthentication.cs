/*
 * Decides whether an HTTP request may use the API by reading its Basic Authorization header,
 * splitting the decoded text into a login and a password, and loading that login's row from the
 * Users table through GetUser. The row's auth type chooses the check: AD or NDS go to the
 * directory authenticators with the row's group name, and any other value is compared with the
 * stored password. A user who passes must also be an administrator whenever the settings require
 * that role.
 */
using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Text;

namespace WebAPI
{
    /// <summary>
    /// Checks the Basic credentials of a request against the Users table
    /// </summary>
    public class BasicAuthentication
    {
        /// <summary>
        /// True when the request carries Basic credentials of a known user whose password checks out
        /// </summary>
        public static Boolean AuthorizeRequest(HttpRequestMessage request)
        {
            var authorization = request.Headers.Authorization;

            // A missing header, a scheme without a parameter, or any scheme other than Basic
            // (compared case-insensitively) is rejected before any decoding or database work.
            if (authorization == null || authorization.Parameter == null ||
                !authorization.Scheme.Equals("Basic", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            String credentials;

            try
            {
                // Text that is not valid base64 throws FormatException, which becomes a false
                // result rather than an error.
                credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Parameter));
            }
            catch (FormatException)
            {
                return false;
            }

            var separator = credentials.IndexOf(':');

            if (separator < 0)
            {
                return false;
            }

            // Only the first colon splits the text, so a decoded "user:pa:ss" gives login "user"
            // and password "pa:ss". An empty login or password is passed on as it is.
            var login = credentials.Substring(0, separator);
            var password = credentials.Substring(separator + 1);
            var user = GetUser(login);

            if (user == null)
            {
                return false;
            }

            Boolean authenticated;

            switch (user.UserAuthType)
            {
                case "AD":
                    authenticated = Authenticator.AuthenticateAD(user.UserGroupName, login, password);
                    break;
                case "NDS":
                    authenticated = Authenticator.AuthenticateNDS(user.UserGroupName, login, password);
                    break;
                default:
                    authenticated = (password == user.UserAuthPassword);
                    break;
            }

            // Even after a correct password, a non-administrator gets false while the
            // administrator role is required. When the role is not required, any authenticated
            // user passes.
            return authenticated && (user.UserAdministrator || !SettingsHelper.ApiRequireAdministratorRole());
        }

        /// <summary>
        /// Read the user with the specified login name, or null when there is none
        /// </summary>
        private static User GetUser(String login)
        {
            using (var conn = new SqlConnection(DatabaseHelper.GetConnectionString()))
            {
                var sql = "SELECT UserID, UserLoginName, UserGroupName, UserFullName, UserCustomerID, UserAuthType, UserAuthPassword, " +
                    "UserAdministrator, UserHandler, UserDecisionmaker FROM Users WHERE (UserLoginName = @login)";

                conn.Open();

                var cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@login", login);

                using (var dr = cmd.ExecuteReader())
                {
                    // When no row matches the login, null is returned, which AuthorizeRequest
                    // treats as a rejection; if several rows match, only the first is read.
                    if (!dr.Read())
                    {
                        return null;
                    }

                    return new User
                    {
                        UserID = Guid.Parse(dr["UserID"].ToString()),
                        UserLoginName = dr["UserLoginName"].ToString(),
                        UserGroupName = dr["UserGroupName"].ToString(),
                        UserFullName = dr["UserFullName"].ToString(),
                        UserCustomerID = dr["UserCustomerID"].ToString(),
                        UserAuthType = dr["UserAuthType"].ToString(),
                        UserAuthPassword = dr["UserAuthPassword"].ToString(),
                        UserAdministrator = Convert.ToBoolean(dr["UserAdministrator"]),
                        UserHandler = Convert.ToBoolean(dr["UserHandler"]),
                        UserDecisionmaker = Convert.ToBoolean(dr["UserDecisionmaker"])
                    };
                }
            }
        }
    }
}
