/*
 * Gathers shared string constants and explicitly numbered enums for clients, XML document kinds,
 * cases, change logs, info articles and mobile access. None of these types holds state or logic.
 * Because every enum member has a fixed number, editing one changes the meaning of any value
 * already cast to or from int.
 */
using System.Web;

namespace WebAPI.dsClasses
{
    /// <summary>
    /// Const fields are copied into each assembly that compiles against them, so an edited value
    /// reaches other assemblies only after they are rebuilt.
    /// </summary>
    public static class dsConstants
    {
        public const string DS_CONFIG_CATEGORY_CLIENT = "CLIENT";
        public const string DS_CLIENT_SETTINGS_WINDOWS = "DSClient.INI";
        public const string DS_CLIENT_SETTINGS_MACOS = "DSClient.XML";
        public const string DS_CLIENT_TYPE_WINDOWS = "WINDOWS";
        public const string DS_CLIENT_TYPE_LINUX = "LINUX";
        public const string DS_CLIENT_TYPE_MACOS = "MACOS";
        public const string DS_XML_TYPE_INVENTORY = "INVENTORY";
        public const string DS_XML_TYPE_HISTORY = "HISTORY";
        public const string DS_XML_TYPE_METERING = "METERING";
        public const string DS_XML_TYPE_CASE = "CASE";
        public const string DS_XML_TYPE_MAILMESSAGE = "MAILMESSAGE";
        public const string DS_DATA_TYPE_FILE = "FILE";
    }

    /// <summary>
    /// Roles run from 0 to 5, with NORMAL as 0, which is also the default value of an uninitialised
    /// field of this type.
    /// </summary>
    public enum CaseContactRole
    {
        DS_CASE_CONTACT_NORMAL = 0,
        DS_CASE_CONTACT_HANDLER = 1,
        DS_CASE_CONTACT_OWNER = 2,
        DS_CASE_CONTACT_ORDERER = 3,
        DS_CASE_CONTACT_TESTER = 4,
        DS_CASE_CONTACT_DECISIONMAKER = 5
    }

    /// <summary>
    /// Codes are grouped by thousands: 1001-1005 come first, then 2001-2012, where odd codes are
    /// incoming and even codes outgoing, then 3001.
    /// </summary>
    public enum CaseEventType
    {
        DS_CASE_EVENT_TYPE_MANUAL = 1001,
        DS_CASE_EVENT_TYPE_AUTO = 1002,
        DS_CASE_EVENT_TYPE_EXTERNAL = 1003,
        DS_CASE_EVENT_TYPE_ANDROID = 1004,
        DS_CASE_EVENT_TYPE_IOS = 1005,
        DS_CASE_EVENT_TYPE_EMAIL_IN = 2001,
        DS_CASE_EVENT_TYPE_EMAIL_OUT = 2002,
        DS_CASE_EVENT_TYPE_SMS_IN = 2011,
        DS_CASE_EVENT_TYPE_SMS_OUT = 2012,
        DS_CASE_EVENT_TYPE_DOC_ADDED = 3001
    }

    /// <summary>
    /// Values are centred on zero, negative below normal and positive above, so priorities compare
    /// numerically: HIGH (1) is greater than LOW (-1).
    /// </summary>
    public enum CasePriority
    {
        DS_CASE_PRIO_NONE = -2,
        DS_CASE_PRIO_LOW = -1,
        DS_CASE_PRIO_NORMAL = 0,
        DS_CASE_PRIO_HIGH = +1,
        DS_CASE_PRIO_EMERGENCY = +2
    }

    // Case's Status
    public enum CaseStatus
    {
        DS_CASE_STATUS_NEW = 0,
        DS_CASE_STATUS_RECEIVED = 1,
        DS_CASE_STATUS_ASSIGNED = 2,
        DS_CASE_STATUS_WORKING = 3,
        DS_CASE_STATUS_TESTING = 4,
        DS_CASE_STATUS_WAITING = 5,
        DS_CASE_STATUS_PAUSED = 6,
        DS_CASE_STATUS_POSTPONED = 7,
        DS_CASE_STATUS_CANCELLED = 8,
        DS_CASE_STATUS_DONE = 9,
        DS_CASE_STATUS_STOPPED = 10,
        DS_CASE_STATUS_APPROVED = 11,
        DS_CASE_STATUS_NOTAPPROVED = 12
    }

    public enum CaseType
    {
        DS_CASE_TYPE_GENERAL = 0,
        DS_CASE_TYPE_SUPPORT = 1,
        DS_CASE_TYPE_PURCHASE = 2,
        DS_CASE_TYPE_CHANGE = 3,
        DS_CASE_TYPE_PROBLEM = 4,
        DS_CASE_TYPE_INCIDENT = 5,
        DS_CASE_TYPE_REQUEST = 6
    }

    /// <summary>
    /// Numbers do not follow declaration order: FOR_ALL is 2 and FOR_USERS is 3, so sorting by
    /// value puts ALL before USERS.
    /// </summary>
    public enum CaseVisibility
    {
        DS_CASE_VISIBLE_FOR_ADMINS = 0,
        DS_CASE_VISIBLE_FOR_HANDLERS = 1,
        DS_CASE_VISIBLE_FOR_USERS = 3,
        DS_CASE_VISIBLE_FOR_ALL = 2
    }

    public enum ChangeLogAction
    {
        DS_LOG_NEW = 0,
        DS_LOG_CHANGE = 1,
        DS_LOG_REMOVED = 2
    }

    public enum InfoType
    {
        DS_INFO_TYPE_INFO = 0,
        DS_INFO_TYPE_FAQ = 1,
        DS_INFO_TYPE_KB = 2
    }

    public enum MobileSiteOption
    {
        DS_MOBILE_USE_APP = 0,
        DS_MONILE_USE_WEB = 1
    }
}
