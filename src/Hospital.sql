-- The database of the DAL: the tables, the function and the stored procedures its services name.
-- Batches are split by GO; the SQL Server stand-in under stubs/ loads this script at its start.

CREATE TABLE Doctors (
    Id int IDENTITY(1,1) PRIMARY KEY,
    DName nvarchar(50),
    Sex nvarchar(10),
    H_Offic_Id int,
    Duty nvarchar(50),
    Position nvarchar(50),
    WorkTime nvarchar(100),
    GoodAt nvarchar(500),
    Description nvarchar(max),
    ImgURL nvarchar(200),
    ViewUser int,
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE H_Offic (
    Id int IDENTITY(1,1) PRIMARY KEY,
    OName nvarchar(50),
    Description nvarchar(max),
    ImgURL nvarchar(200),
    ViewUser int,
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE H_new (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Title nvarchar(200),
    SubHead nvarchar(200),
    MainBody nvarchar(max),
    IsNew nvarchar(10),
    ViewUser int,
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE Drug (
    Id int IDENTITY(1,1) PRIMARY KEY,
    DName nvarchar(100),
    DContent nvarchar(max),
    Effect nvarchar(500),
    Usage nvarchar(500),
    Description nvarchar(max),
    ImgURL nvarchar(200),
    BuyURL nvarchar(200),
    ViewUser int,
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE HospitalDetail (
    Id int IDENTITY(1,1) PRIMARY KEY,
    HName nvarchar(100),
    Address nvarchar(200),
    AddressPath nvarchar(200),
    Phone nvarchar(50),
    QQ nvarchar(50),
    Contacter nvarchar(50),
    Email nvarchar(100),
    Code nvarchar(20),
    HospitalMeg nvarchar(max),
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE HospitalMeg (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Description nvarchar(max),
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE HospitalUser (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50),
    Pwd nvarchar(100),
    LoginNum int,
    LastLoginTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE ImportantCase (
    Id int IDENTITY(1,1) PRIMARY KEY,
    ITitle nvarchar(200),
    Description nvarchar(max),
    ViewUser int,
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE OnLineConsult (
    Id int IDENTITY(1,1) PRIMARY KEY,
    CName nvarchar(50),
    Sex nvarchar(10),
    Age int,
    Phone nvarchar(50),
    Email nvarchar(100),
    DiseaseTime nvarchar(50),
    ContinueTime nvarchar(50),
    ConsultTime datetime,
    DiseaseDes nvarchar(max),
    Cure nvarchar(500),
    ReplayDoctor int,
    ReplayTime datetime,
    ReplyContent nvarchar(max),
    IsReply nvarchar(10),
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE ScienceField (
    Id int IDENTITY(1,1) PRIMARY KEY,
    FTitle nvarchar(200),
    SubHead nvarchar(200),
    Description nvarchar(max),
    ViewUser int,
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE Science (
    Id int IDENTITY(1,1) PRIMARY KEY,
    STitle nvarchar(200),
    SubHead nvarchar(200),
    Description nvarchar(max),
    ViewUser int,
    InUser int,
    InTime datetime,
    IsUse nvarchar(10),
    B1 nvarchar(200),
    B2 nvarchar(200)
);

CREATE TABLE Limit (
    LimitId int IDENTITY(1,1) PRIMARY KEY,
    LimitName nvarchar(50),
    ParentId int,
    ToPage nvarchar(200)
);
GO

-- The date part of a time as yyyy-MM-dd, for the dated listings.
CREATE FUNCTION dbo.GetInTime(@InTime datetime)
RETURNS nvarchar(10)
AS
BEGIN
    RETURN CONVERT(nvarchar(10), @InTime, 120);
END
GO

-- Page @currentPageNum (from 1) of @pageSize rows of @tableName matching @sqlWhere, in the order of
-- @keyFiled: @SelFiled is taken from the table and @showField shown. Names and the where text come
-- from the caller and are joined in; the page bounds go as parameters.
CREATE PROCEDURE Proc_Paging_SelShowFiled
    @currentPageNum int,
    @pageSize int,
    @tableName nvarchar(200),
    @sqlWhere nvarchar(2000),
    @keyFiled nvarchar(200),
    @SelFiled nvarchar(2000),
    @showField nvarchar(2000)
AS
BEGIN
    DECLARE @sql nvarchar(max), @first int, @last int;
    SET @first = (@currentPageNum - 1) * @pageSize + 1;
    SET @last = @currentPageNum * @pageSize;
    SET @sql = CONCAT('SELECT ', @showField, ' FROM (SELECT ROW_NUMBER() OVER (ORDER BY ', @keyFiled, ') AS RowNum, ', @SelFiled,
        ' FROM ', @tableName, CASE WHEN @sqlWhere = '' THEN '' ELSE CONCAT(' WHERE ', @sqlWhere) END,
        ') AS PageRows WHERE RowNum BETWEEN @first AND @last ORDER BY RowNum');
    EXEC sp_executesql @sql, N'@first int, @last int', @first = @first, @last = @last;
END
GO

-- The same page, in the order of @SortFiled @SortType (asc or desc).
CREATE PROCEDURE Proc_Pagination_showFiled
    @currentPageNum int,
    @pageSize int,
    @tableName nvarchar(200),
    @sqlWhere nvarchar(2000),
    @keyFiled nvarchar(200),
    @SelFiled nvarchar(2000),
    @showFiled nvarchar(2000),
    @SortFiled nvarchar(200),
    @SortType nvarchar(10)
AS
BEGIN
    DECLARE @sql nvarchar(max), @first int, @last int;
    SET @first = (@currentPageNum - 1) * @pageSize + 1;
    SET @last = @currentPageNum * @pageSize;
    SET @sql = CONCAT('SELECT ', @showFiled, ' FROM (SELECT ROW_NUMBER() OVER (ORDER BY ', @SortFiled, ' ', @SortType, ') AS RowNum, ', @SelFiled,
        ' FROM ', @tableName, CASE WHEN @sqlWhere = '' THEN '' ELSE CONCAT(' WHERE ', @sqlWhere) END,
        ') AS PageRows WHERE RowNum BETWEEN @first AND @last ORDER BY RowNum');
    EXEC sp_executesql @sql, N'@first int, @last int', @first = @first, @last = @last;
END
GO

-- The number of rows of @tableName matching @sqlWhere.
CREATE PROCEDURE proc_GetSum
    @tableName nvarchar(200),
    @sqlWhere nvarchar(2000)
AS
BEGIN
    DECLARE @sql nvarchar(max);
    SET @sql = CONCAT('SELECT COUNT(*) FROM ', @tableName, CASE WHEN @sqlWhere = '' THEN '' ELSE CONCAT(' WHERE ', @sqlWhere) END);
    EXEC(@sql);
END
GO

-- Every row of @tableName matching @sqlWhere: @SelField is taken from the table and @showFiled shown.
CREATE PROCEDURE proc_GetExportData
    @tableName nvarchar(200),
    @sqlWhere nvarchar(2000),
    @showFiled nvarchar(2000),
    @SelField nvarchar(2000)
AS
BEGIN
    DECLARE @sql nvarchar(max);
    SET @sql = CONCAT('SELECT ', @showFiled, ' FROM (SELECT ', @SelField, ' FROM ', @tableName,
        CASE WHEN @sqlWhere = '' THEN '' ELSE CONCAT(' WHERE ', @sqlWhere) END, ') AS ExportRows');
    EXEC(@sql);
END
GO

-- The front-page figures: for each back-office user, how many rows of each table it entered.
CREATE PROCEDURE proc_StatisticsByUser
AS
BEGIN
    SELECT U.Id, U.UserName,
        (SELECT COUNT(*) FROM Doctors WHERE InUser = U.Id) AS Doctors,
        (SELECT COUNT(*) FROM H_Offic WHERE InUser = U.Id) AS H_Offic,
        (SELECT COUNT(*) FROM H_new WHERE InUser = U.Id) AS H_new,
        (SELECT COUNT(*) FROM Drug WHERE InUser = U.Id) AS Drug,
        (SELECT COUNT(*) FROM HospitalDetail WHERE InUser = U.Id) AS HospitalDetail,
        (SELECT COUNT(*) FROM HospitalMeg WHERE InUser = U.Id) AS HospitalMeg,
        (SELECT COUNT(*) FROM ImportantCase WHERE InUser = U.Id) AS ImportantCase,
        (SELECT COUNT(*) FROM ScienceField WHERE InUser = U.Id) AS ScienceField,
        (SELECT COUNT(*) FROM Science WHERE InUser = U.Id) AS Science
    FROM HospitalUser AS U;
END
GO

-- A user's scope, kept in the spare column B1 of its HospitalUser row.
CREATE PROCEDURE proc_UserAreaIdSel
    @ManagerID int
AS
BEGIN
    SELECT B1 FROM HospitalUser WHERE Id = @ManagerID;
END
GO
