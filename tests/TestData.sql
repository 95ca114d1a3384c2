-- Rows that the tests read, loaded by stubs/sqlserver.py after src/App_Data/Schema.sql.
INSERT INTO Users (UserID, UserLoginName, UserGroupName, UserFullName, UserCustomerID, UserAuthType, UserAuthPassword, UserAdministrator)
VALUES ('6f1c0a52-8f3e-4c52-9d0e-2b7a1f3e4c01', 'admin', NULL, 'Ada Admin', NULL, 'SQL', 'adminpass', 1),
       ('6f1c0a52-8f3e-4c52-9d0e-2b7a1f3e4c02', 'anna', NULL, 'Anna User', NULL, 'SQL', 'annapass', 0),
       ('6f1c0a52-8f3e-4c52-9d0e-2b7a1f3e4c03', 'ned', 'TESTGROUP', 'Ned Nds', NULL, 'NDS', NULL, 1);

INSERT INTO Cases (CaseID, CaseReportedBy, CaseAssignedTo, CaseCustomerID, CaseVisibility)
VALUES (1, 'reporter', 'handler1', 'c0ffee00-0000-4000-8000-000000000001', 0),
       (2, 'reporter', NULL, NULL, 1),
       (3, 'reporter', NULL, 'c0ffee00-0000-4000-8000-000000000002', 3),
       (4, 'reporter', NULL, NULL, 2);

INSERT INTO CaseContacts (CaseID, CaseContactName, CaseContactRole)
VALUES (1, 'contact', 1),
       (1, 'decider', 5);
