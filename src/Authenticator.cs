/*
 * Checks a username and password against a directory server, picked from the
 * DuoSTATIONSettings/ldapSettings configuration section by group. The Active Directory path binds
 * with the credentials and counts a successful bind as a match. The eDirectory path binds
 * anonymously, finds the user's entry by cn or uid, and compares the password with that entry's
 * userPassword attribute. Both methods catch exceptions raised while looking up, binding or
 * searching, and report them as false.
 */
using Novell.Directory.Ldap;
using System;
using System.Configuration;
using System.DirectoryServices;

namespace WebAPI
{
    public class Authenticator
    {
        /// <summary>
        /// Authenticate Windows AD user
        /// </summary>
        public static Boolean AuthenticateAD(String group, String username, String password)
        {
            try
            {
                var ldapSettings = (System.Collections.Specialized.NameValueCollection)ConfigurationManager.GetSection("DuoSTATIONSettings/ldapSettings");

                if (ldapSettings != null)
                {
                    var ldapserver = ldapSettings[group];
                    if(String.IsNullOrEmpty(ldapserver))
                    {
                        ldapserver = group;
                    }

                    using (var de = new DirectoryEntry("LDAP://" + ldapserver))
                    {
                        de.Username = group + "\\" + username;
                        de.Password = password;
                        // Reading NativeObject forces the actual bind. Bad credentials or an
                        // unreachable server throw here, and the catch turns that into false.
                        var nativeObject = de.NativeObject;
                        de.Close();
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Authenticate Novell NDS / Novell eDirectory user
        /// </summary>
        public static Boolean AuthenticateNDS(String group, String username, String password)
        {
            var ldapConnection = new LdapConnection();

            try
            {
                Boolean result = false;

                if (!String.IsNullOrEmpty(group))
                {
                    // Unlike the AD path, an empty group or a group with no server entry gives
                    // false instead of being used as a host. A missing section makes the indexer
                    // below throw, which the catch turns into false.
                    var ldapSettings = (System.Collections.Specialized.NameValueCollection)ConfigurationManager.GetSection("DuoSTATIONSettings/ldapSettings");
                    var ldapserver = ldapSettings[group];

                    if (!String.IsNullOrEmpty(ldapserver))
                    {
                        ldapConnection.Connect(ldapserver, LdapConnection.DEFAULT_PORT);
                        // Binds anonymously, so the user's password is never used to bind and is
                        // only compared below.
                        ldapConnection.Bind(null, null);

                        var filter = String.Format("(&(cn={0})(objectClass=inetOrgPerson))", EscapeLdapFilterValue(username));

                        var searchResults = ldapConnection.Search("", LdapConnection.SCOPE_SUB, filter, null, false);

                        // The cn search runs first, and uid is tried only if it finds nothing, so
                        // a cn match wins even when another entry has that uid.
                        if (!searchResults.hasMore())
                        {
                            filter = String.Format("(&(uid={0})(objectClass=inetOrgPerson))", EscapeLdapFilterValue(username));
                            searchResults = ldapConnection.Search("", LdapConnection.SCOPE_SUB, filter, null, false);
                        }

                        if (searchResults.hasMore())
                        {
                            // Tries each matching entry in turn and stops at the first whose
                            // userPassword compares equal, so duplicate names succeed if any one
                            // of them matches.
                            while ((searchResults.hasMore()) && (result == false))
                            {
                                var dn = searchResults.next().DN;

                                var attribute = new LdapAttribute("userPassword", password);
                                result = ldapConnection.Compare(dn, attribute);
                            }
                        }
                    }
                }
                
                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs after both the normal return and the catch.
                ldapConnection.Disconnect();
            }
        }

        /// <summary>
        /// Escapes the backslash first, so the backslashes added for *, (, ) and NUL are not
        /// escaped again. For example, a*(b becomes a\2a\28b, which matches those characters
        /// literally instead of acting as a wildcard or grouping. Null passes through unchanged.
        /// </summary>
        private static String EscapeLdapFilterValue(String value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }
    }
}
