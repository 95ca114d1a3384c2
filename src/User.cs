/*
 * Carries a user's identity, customer ID and role flags, which case permission checks read.
 * JsonIgnore keeps the authentication type and password out of serialized JSON.
 */
using Newtonsoft.Json;
using System;
using System.Web;

namespace WebAPI
{
    public class User
    {
        public Guid UserID { get; set; }
        public String UserLoginName { get; set; }
        public String UserGroupName { get; set; }
        public String UserFullName { get; set; }
        public String UserCustomerID { get; set; }

        [JsonIgnore]
        public String UserAuthType { get; set; }

        [JsonIgnore]
        public String UserAuthPassword { get; set; }

        public Boolean UserAdministrator { get; set; }
        public Boolean UserHandler { get; set; }
        public Boolean UserDecisionmaker { get; set; }
    }
}
