CREATE TABLE Job (
    ID int IDENTITY(1,1) NOT NULL,
    ClientID int NOT NULL,
    Fee float NULL,
    Status varchar(20) NULL,
    CONSTRAINT PK_Job PRIMARY KEY CLUSTERED (ID)
);
INSERT INTO Job (ClientID, Fee, Status) VALUES (1, 100, 'Open');
INSERT INTO Job (ClientID, Fee, Status) VALUES (1, 50, 'Open');
INSERT INTO Job (ClientID, Fee, Status) VALUES (2, 75, 'Closed');
