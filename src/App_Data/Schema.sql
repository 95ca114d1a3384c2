-- The tables and columns that the API reads; SQL Server and SQLite both accept this file.
CREATE TABLE Users (
    UserID uniqueidentifier NOT NULL PRIMARY KEY,
    UserLoginName nvarchar(100) NOT NULL UNIQUE,
    UserGroupName nvarchar(100) NULL,
    UserFullName nvarchar(200) NULL,
    UserCustomerID uniqueidentifier NULL,
    UserAuthType nvarchar(10) NULL,
    UserAuthPassword nvarchar(200) NULL,
    UserAdministrator bit NOT NULL DEFAULT 0,
    UserHandler bit NOT NULL DEFAULT 0,
    UserDecisionmaker bit NOT NULL DEFAULT 0
);

CREATE TABLE Cases (
    CaseID int NOT NULL PRIMARY KEY,
    CaseReportedBy nvarchar(100) NULL,
    CaseAssignedTo nvarchar(100) NULL,
    CaseCustomerID uniqueidentifier NULL,
    CaseVisibility int NULL
);

CREATE TABLE CaseContacts (
    CaseID int NOT NULL,
    CaseContactName nvarchar(100) NOT NULL,
    CaseContactRole int NOT NULL
);
