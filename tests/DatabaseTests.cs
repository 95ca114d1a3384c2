/*
 * Integration tests that need a SQL Server database loaded with the schema and test data. They
 * check case permissions and the full Basic authorization path against the Users table.
 */
using System;
using Xunit;

namespace WebAPI.Tests
{
    /// <summary>
    /// Runs against the SQL Server stand-in loaded with src/App_Data/Schema.sql and tests/TestData.sql.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Roles: A administrator, H handler, D decision maker (of the customer of case 1).
        /// </summary>
        [Theory]
        [InlineData("boss", "A", 1, CasePermission.Write)]
        [InlineData("someone", "", 1, CasePermission.None)]
        [InlineData("someone", "H", 2, CasePermission.Read)]
        [InlineData("someone", "", 2, CasePermission.None)]
        [InlineData("someone", "", 3, CasePermission.Read)]
        [InlineData("someone", "", 4, CasePermission.Read)]
        [InlineData("HANDLER1", "H", 1, CasePermission.Write)]
        [InlineData("contact", "H", 1, CasePermission.Write)]
        [InlineData("decider", "H", 1, CasePermission.None)]
        [InlineData("someone", "D", 1, CasePermission.Write)]
        [InlineData("someone", "D", 3, CasePermission.Read)]
        [InlineData("reporter", "", 1, CasePermission.Read)]
        [InlineData("reporter", "D", 1, CasePermission.Write)]
        [InlineData("someone", "H", 99, CasePermission.None)]
        public void CasePermissionFollowsRolesAndCase(String login, String roles, Int32 caseId, CasePermission expected)
        {
            // Every row uses the same customer ID and changes only the login and the role flags,
            // so the expected permission depends on those, the case number and the loaded test
            // data.
            var user = new User
            {
                UserLoginName = login,
                UserCustomerID = "c0ffee00-0000-4000-8000-000000000001",
                UserAdministrator = roles.Contains("A"),
                UserHandler = roles.Contains("H"),
                UserDecisionmaker = roles.Contains("D")
            };

            Assert.Equal(expected, CasePermissonHandler.GetPermission(user, caseId));
        }

        [Fact]
        public void StoredPasswordAdministratorPasses()
        {
            // A null response means the attribute let the request through with the stored
            // password.
            Assert.Null(ApiTests.AuthorizeBasic("admin", "adminpass"));
        }

        [Fact]
        public void WrongPasswordUnknownLoginOrNonAdministratorGetChallenge()
        {
            // The three calls cover a wrong password, a login with no Users row, and a
            // non-administrator, whom the required administrator role rejects even when the
            // password is correct.
            ApiTests.AssertUnauthorized(ApiTests.AuthorizeBasic("admin", "annapass"));
            ApiTests.AssertUnauthorized(ApiTests.AuthorizeBasic("nobody", "adminpass"));
            ApiTests.AssertUnauthorized(ApiTests.AuthorizeBasic("anna", "annapass"));
        }
    }
}
