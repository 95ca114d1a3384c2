/*
 * Works out whether a user may read or write a case. Administrators get Write with no database
 * call. For everyone else, the case's reporter, assignee, customer and visibility are read from
 * the Cases table, then the rules run in order, and a later rule can only raise the result from
 * None to Read to Write. The same open connection is passed to IsCaseHandler for the handler
 * check.
 */
using System;
using System.Data.SqlClient;
using WebAPI.dsClasses;

namespace WebAPI
{
    public class CasePermissonHandler
    {
        /// <summary>
        /// Get specified permission for current user for specified case
        /// </summary>
        public static CasePermission GetPermission(User user, int caseId)
        {
            // Defaults to None, so a user matched by no rule gets no access.
            var permission = CasePermission.None;

            // Administrator has permission to everything
            if (user.UserAdministrator)
            {
                permission = CasePermission.Write;
            }
            else
            {
                using (var conn = new SqlConnection())
                {
                    var caseReportedBy = String.Empty;
                    var caseCustomerId = String.Empty;
                    var caseAssignedTo = String.Empty;
                    // If no row is found, visibility stays admins-only and the strings stay empty,
                    // so the visibility rules below grant nothing.
                    var caseVisibility = CaseVisibility.DS_CASE_VISIBLE_FOR_ADMINS;

                    conn.ConnectionString = DatabaseHelper.GetConnectionString();

                    var sql = String.Format("SELECT CaseReportedBy, CaseAssignedTo, CaseCustomerID, CaseVisibility FROM Cases WHERE (CaseID = {0})",
                        caseId);

                    conn.Open();

                    var cmd = new SqlCommand(sql, conn);
                    var dr = cmd.ExecuteReader();

                    if (dr.Read())
                    {
                        caseReportedBy = dr["CaseReportedBy"].ToString();
                        caseAssignedTo = dr["CaseAssignedTo"].ToString();
                        caseCustomerId = dr["CaseCustomerID"].ToString();

                        try
                        {
                            // A NULL or non-numeric CaseVisibility throws here and is swallowed,
                            // leaving the admins-only default.
                            caseVisibility = (CaseVisibility)Convert.ToInt32(dr["CaseVisibility"]);
                        }
                        catch { }
                    }

                    // The reader must be closed before IsCaseHandler runs its own command on this
                    // connection. A connection allows only one open reader unless multiple active
                    // result sets are enabled.
                    dr.Close();

                    // Base permission on ticket visibility
                    if (caseVisibility == CaseVisibility.DS_CASE_VISIBLE_FOR_HANDLERS)
                    {
                        // Handler visibility grants Read to handlers only; admins-only visibility
                        // grants nothing here.
                        if (user.UserHandler)
                        {
                            permission = CasePermission.Read;
                        }
                    }
                    else if (caseVisibility == CaseVisibility.DS_CASE_VISIBLE_FOR_USERS ||
                             caseVisibility == CaseVisibility.DS_CASE_VISIBLE_FOR_ALL)
                    {
                        permission = CasePermission.Read;
                    }

                    // Handler may write if assigned to the case or registered as its handler
                    if (user.UserHandler)
                    {
                        // The assignee match is case-insensitive and checked first, so the
                        // database lookup runs only when the user is not the assignee.
                        if (user.UserLoginName.Equals(caseAssignedTo, StringComparison.OrdinalIgnoreCase) ||
                            (CasePermissonHandler.IsCaseHandler(conn, caseId, user.UserLoginName)))
                        {
                            permission = CasePermission.Write;
                        }
                    }

                    // Decision maker may write if the case customer is the same as the users customer
                    if (user.UserDecisionmaker && (user.UserCustomerID == caseCustomerId))
                    {
                        // Customer IDs are compared with ordinal, case-sensitive string equality.
                        permission = CasePermission.Write;
                    }

                    // User who reported the case gets at least read permission for it
                    if (permission == CasePermission.None && user.UserLoginName.Equals(caseReportedBy, StringComparison.OrdinalIgnoreCase))
                    {
                        // The reporter only falls back to Read, so a Read or Write granted earlier
                        // is kept.
                        permission = CasePermission.Read;
                    }
                }
            }

            return permission;
        }

        /// <summary>
        /// Check if the specified user is a handler for the specified case
        /// </summary>
        public static Boolean IsCaseHandler(SqlConnection conn, Int32 caseId, String username)
        {
            // Each subquery returns the text 'true' or 'false'. ExecuteScalar reads the first
            // column of the single row, the role 1 (handler) result, and Convert.ToBoolean parses
            // it.
            var sql = "SELECT " +
                "(SELECT Case WHEN COUNT(*) > 0 THEN 'true' ELSE 'false' END FROM CaseContacts WHERE " +
                "CaseID = @caseId AND CaseContactName = @username AND CaseContactRole = 1) AS CaseHandler, " +
                "(SELECT Case WHEN COUNT(*) > 0 THEN 'true' ELSE 'false' END FROM CaseContacts WHERE " +
                "CaseID = @caseId and CaseContactName = @username AND CaseContactRole = 5) as CaseDecisionMaker";

            var cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@caseId", caseId);
            // A null username becomes an empty string, so the parameter always carries a value.
            cmd.Parameters.AddWithValue("@username", username ?? String.Empty);

            return Convert.ToBoolean(cmd.ExecuteScalar());
        }
    }
}
