/*
 * Declares API result codes, with error kinds spaced by hundreds, and None/Read/Write case
 * permission levels.
 */
using System.Security.AccessControl;

namespace WebAPI
{
    public enum ApiStatusCode
    {
        Ok = 0,
        NotFound = 1,
        InternalError = 100,
        IllegalArgument = 200,
        NoPermission = 300
    }

    public enum CasePermission
    {
        None = 0,
        Read = 1,
        Write = 2
    }
}
