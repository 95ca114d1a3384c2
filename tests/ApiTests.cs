/*
 * Unit tests that drive the Basic authorization attribute, the SQL filter, the settings reader,
 * the JSON shape of API results and the Web API routing, all without a network. The helpers build
 * a request in memory, run the attribute directly on a hand-made action context and read back
 * whatever response it set. The database and directory test classes reuse these helpers. Only the
 * routing test starts the configured pipeline, through an in-process HttpServer.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using Xunit;

namespace WebAPI.Tests
{
    public class ApiTests
    {
        /// <summary>
        /// Runs the attribute on a request with the specified Authorization header; null when it passes,
        /// else the response it set.
        /// </summary>
        internal static HttpResponseMessage Authorize(String scheme, String parameter)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "http://api.example.com/cases/get/1");

            // A null scheme leaves the request with no Authorization header at all, which is the
            // missing-credentials case.
            if (scheme != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue(scheme, parameter);
            }

            var actionContext = new HttpActionContext { ControllerContext = new HttpControllerContext { Request = request } };
            new BasicAuthorizeAttribute().OnAuthorization(actionContext);
            return actionContext.Response;
        }

        internal static HttpResponseMessage AuthorizeBasic(String login, String password)
        {
            // Joins the login and password with a colon and base64-encodes their UTF-8 bytes, the
            // form that AuthorizeRequest splits at the first colon.
            return Authorize("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password)));
        }

        internal static void AssertUnauthorized(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            // The challenge must name a realm equal to the host of the request URL built in
            // Authorize.
            Assert.Equal("Basic realm=\"api.example.com\"", response.Headers.GetValues("WWW-Authenticate").Single());
        }

        [Fact]
        public async Task StartedApiAnswers404ForUnknownController()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);

            using (var client = new HttpClient(new HttpServer(config)))
            {
                // The request goes to the in-memory server, so a path that matches no controller
                // yields 404 with the framework's standard message.
                var response = await client.GetAsync("http://localhost/nothing/here");

                Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
                Assert.Contains("No HTTP resource was found", await response.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public void MissingOrMalformedCredentialsGetChallenge()
        {
            // The four calls cover no header, a non-Basic scheme, text that is not base64, and
            // decoded text without a colon.
            AssertUnauthorized(Authorize(null, null));
            AssertUnauthorized(Authorize("Bearer", "dG9rZW4="));
            AssertUnauthorized(Authorize("Basic", "not base64!"));
            AssertUnauthorized(Authorize("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("no-colon"))));
        }

        [Fact]
        public void SinglePlainSelectIsSafe()
        {
            Assert.True(SqlSecurityVisitor.IsSafeSelectQuery("SELECT CaseID, CaseTitle FROM Cases WHERE CaseID = 1"));
        }

        /// <summary>
        /// Every row must be rejected: several statements, non-SELECT statements, UNION, a
        /// subquery, a CTE, EXEC, the external-data functions, SELECT INTO, and text that does not
        /// parse.
        /// </summary>
        [Theory]
        [InlineData("SELECT 1; SELECT 2")]
        [InlineData("DELETE FROM Cases")]
        [InlineData("SELECT CaseID FROM Cases UNION SELECT UserID FROM Users")]
        [InlineData("SELECT (SELECT MAX(CaseID) FROM Cases) AS Latest")]
        [InlineData("WITH c AS (SELECT CaseID FROM Cases) SELECT CaseID FROM c")]
        [InlineData("EXEC sp_who")]
        [InlineData("SELECT * FROM OPENROWSET('SQLNCLI', 'Server=x;', 'SELECT 1')")]
        [InlineData("SELECT CaseID INTO CaseCopy FROM Cases")]
        [InlineData("SELECT * FROM OPENQUERY(Remote, 'SELECT 1')")]
        [InlineData("SELECT * FROM OPENDATASOURCE('SQLNCLI', 'Data Source=x').Db.dbo.Cases")]
        [InlineData("SELECT FROM WHERE")]
        public void AnythingElseIsNotSafe(String sql)
        {
            Assert.False(SqlSecurityVisitor.IsSafeSelectQuery(sql));
        }

        [Fact]
        public void SettingsReadOnlyOneAsOn()
        {
            // Both results depend on the test configuration, which must turn the administrator
            // requirement on and the get-users-only option off.
            Assert.True(SettingsHelper.ApiRequireAdministratorRole());
            Assert.False(SettingsHelper.ApiAllowGetUsersOnly());
        }

        [Fact]
        public void ApiResultJsonHidesNullDataAndPasswords()
        {
            var user = new User { UserLoginName = "anna", UserAuthType = "NDS", UserAuthPassword = "secret" };

            var error = JObject.Parse(JsonConvert.SerializeObject(new ApiResult(ApiStatusCode.NotFound, "no case")));
            var ok = JsonConvert.SerializeObject(new ApiResult(ApiStatusCode.Ok, null, JToken.FromObject(user)));

            // The error result serialises only status and errorMessage, in that order, so a null
            // data member is left out; status NotFound is written as 1.
            Assert.Equal(new[] { "status", "errorMessage" }, error.Properties().Select(p => p.Name));
            Assert.Equal(1, (Int32)error["status"]);
            Assert.Contains("\"data\":{\"UserID\"", ok);
            Assert.Contains("anna", ok);
            // The user's login must appear in the output, while no property starting with UserAuth
            // and no stored password may appear.
            Assert.DoesNotContain("UserAuth", ok);
            Assert.DoesNotContain("secret", ok);
        }
    }
}
