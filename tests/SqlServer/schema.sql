CREATE TABLE Client (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Code nvarchar(10) NOT NULL,
    Name nvarchar(100) NULL,
    Balance money NULL DEFAULT (0),
    Rate decimal(18,2) NULL,
    Closed bit NOT NULL DEFAULT ((0)),
    CreatedOn datetime NULL DEFAULT (getdate()),
    Notes ntext NULL,
    Photo image NULL,
    [Date] datetime NULL
);
CREATE TABLE Job (
    ID int IDENTITY(1,1) NOT NULL,
    ClientID int NOT NULL,
    Fee float NULL,
    Status varchar(20) NULL,
    CONSTRAINT PK_Job PRIMARY KEY CLUSTERED (ID)
);
INSERT INTO Client (Code, Name, Balance, Rate, Closed, [Date]) VALUES (N'ABC01', N'Abbot Ltd', 10.5, 1.25, 0, '2024-02-15');
INSERT INTO Client (Code, Name, Balance, Rate, Closed) VALUES ('XYZ02', 'Xylo plc', 0, 2, 1);
INSERT INTO Job (ClientID, Fee, Status) VALUES (1, 100, 'Open');
INSERT INTO Job (ClientID, Fee, Status) VALUES (1, 50, 'Open');
INSERT INTO Job (ClientID, Fee, Status) VALUES (2, 75, 'Closed');
