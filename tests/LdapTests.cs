/*
 * Integration tests that need a local LDAP server loaded with the test users and a configured
 * group mapping. They call the directory authenticators directly and also through the Basic
 * authorization path.
 */
using Xunit;

namespace WebAPI.Tests
{
    /// <summary>
    /// Runs against slapd on 127.0.0.1:389 loaded with tests/users.ldif; tests/App.config maps TESTGROUP to it.
    /// </summary>
    public class LdapTests
    {
        [Fact]
        public void DirectoryLoginByCnOrUid()
        {
            Assert.True(Authenticator.AuthenticateNDS("TESTGROUP", "ned", "nedpass"));
            Assert.True(Authenticator.AuthenticateNDS("TESTGROUP", "olga", "olgapass"));
        }

        [Fact]
        public void DirectoryLoginFailsForWrongPasswordUnknownGroupOrFilterCharacter()
        {
            Assert.False(Authenticator.AuthenticateNDS("TESTGROUP", "ned", "olgapass"));
            Assert.False(Authenticator.AuthenticateNDS("OTHERGROUP", "ned", "nedpass"));
            // A login containing "*" must fail even though the password belongs to a real entry.
            Assert.False(Authenticator.AuthenticateNDS("TESTGROUP", "ne*", "nedpass"));
        }

        [Fact]
        public void ActiveDirectoryLoginAnswersFalseUnderMono()
        {
            Assert.False(Authenticator.AuthenticateAD("TESTGROUP", "ned", "nedpass"));
        }

        [Fact]
        public void DirectoryUserPassesWithItsLdapPasswordOnly()
        {
            // Through the full path, the same user passes only with its own directory password,
            // not with another entry's password.
            Assert.Null(ApiTests.AuthorizeBasic("ned", "nedpass"));
            ApiTests.AssertUnauthorized(ApiTests.AuthorizeBasic("ned", "olgapass"));
        }
    }
}
