-- The XPath definitions the example transform reads: one row selects the applications, the
-- others map one field each. '*' in an XPath or condition stands for the application element.
CREATE TABLE XPathQueries (
	xPathID INTEGER PRIMARY KEY,
	xPathName TEXT NOT NULL,
	ppApplicationName TEXT NOT NULL,
	tableName TEXT,
	fieldName TEXT,
	xPath TEXT,
	nameSpaces TEXT,
	condition TEXT,
	formatting TEXT
);
INSERT INTO XPathQueries VALUES (1, 'user:applicationList', '*', NULL, NULL, '/a:ApplicationsType/*', 'a urn:example:applications', '', '');
INSERT INTO XPathQueries VALUES (2, 'Reference', 'Householder', 'Planning_Applications', 'Reference', '//*/h:Reference', 'h urn:example:householder', '', 'UPPERCASE');
INSERT INTO XPathQueries VALUES (3, 'Applicant', 'Householder', 'Planning_Applications', 'ApplicantName', '//*/h:ApplicantName', 'h urn:example:householder', '', '');
INSERT INTO XPathQueries VALUES (4, 'Site', 'Householder', 'Planning_Applications', 'SiteAddress', '//*/h:SiteNumber+//*/h:SiteStreet', 'h urn:example:householder', '', '');
INSERT INTO XPathQueries VALUES (5, 'Proposal', 'Householder', 'Planning_Applications', 'Proposal', '//*/h:Proposal', 'h urn:example:householder', '', '');
INSERT INTO XPathQueries VALUES (6, 'Full', 'Householder', 'Planning_Applications', 'FullApplication', '//*/h:ApplicationType', 'h urn:example:householder', 'if(//*/h:ApplicationType == Full)', 'UPPERCASE');
INSERT INTO XPathQueries VALUES (7, 'Outline', 'Householder', 'Planning_Applications', 'OutlineApplication', '//*/h:ApplicationType', 'h urn:example:householder', 'if(//*/h:ApplicationType == Outline)', '');
INSERT INTO XPathQueries VALUES (8, 'Received', '*', 'Planning_Applications', 'DateReceived', 'user:System.DateTime.Now', 'h urn:example:householder', '', '');
INSERT INTO XPathQueries VALUES (9, 'Fee', 'Householder', 'Planning_Applications', 'Fee', '//*/h:Fee', 'h urn:example:householder', '', '');
