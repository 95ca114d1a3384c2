namespace WebAPI
{
    public class Constants
    {
        // SQL connetion string name in Web.config
        public const string SQL_CONNECTION_NAME = "DuoSTATIONConnectionString";

        // Protected DuoSTATION case database fields that may never be changed from API
        public static readonly string[] writeProtectedCaseFields = { "CaseID", "CaseCreatedDate", "CaseChangedDate", "CaseChangedUser", "CaseStatusDate", "CaseStatusUser" };

        // Protected DuoSTATION event database fields that may never be changed from API
        public static readonly string[] writeProtectedCaseEventFields = { "CaseEventID", "CaseEventCreatedDate", "CaseEventCreatedUser" };
    }
}
