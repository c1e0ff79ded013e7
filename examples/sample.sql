-- Sample database for the SQL Server stand-in (stubs/SqlServer), the provider example and the tests.
CREATE TABLE dbo.Categories (
    CategoryId int IDENTITY(1,1) NOT NULL,
    CategoryName nvarchar(40) NOT NULL,
    Description ntext NULL,
    CONSTRAINT PK_Categories PRIMARY KEY (CategoryId),
    CONSTRAINT UQ_Categories_CategoryName UNIQUE (CategoryName)
)
GO
CREATE TABLE dbo.Products (
    ProductId int IDENTITY(1,1) NOT NULL,
    ProductName nvarchar(40) NOT NULL,
    CategoryId int NULL,
    UnitPrice decimal(10,2) NULL,
    UnitsInStock smallint NULL,
    ReorderLevel tinyint NOT NULL DEFAULT 0,
    Discontinued bit NOT NULL DEFAULT 0,
    Code varchar(10) NULL,
    AddedOn datetime NOT NULL,
    CONSTRAINT PK_Products PRIMARY KEY (ProductId),
    CONSTRAINT FK_Products_Categories FOREIGN KEY (CategoryId) REFERENCES dbo.Categories (CategoryId)
)
GO
CREATE TABLE dbo.Suppliers (
    SupplierCode nchar(5) NOT NULL,
    CompanyName nvarchar(40) NOT NULL,
    Logo image NULL,
    TaxId binary(4) NULL,
    UpdatedOn smalldatetime NULL,
    RowVersion timestamp,
    CONSTRAINT PK_Suppliers PRIMARY KEY (SupplierCode)
)
GO
INSERT INTO dbo.Suppliers (SupplierCode, CompanyName, UpdatedOn) VALUES (N'EXOTL', N'Exotic Liquids', '2024-05-01 08:15:00');
INSERT INTO dbo.Categories (CategoryName, Description) VALUES (N'Beverages', N'Soft drinks, coffees, teas');
INSERT INTO dbo.Categories (CategoryName, Description) VALUES (N'Condiments', NULL);
INSERT INTO dbo.Products (ProductName, CategoryId, UnitPrice, UnitsInStock, ReorderLevel, Discontinued, Code, AddedOn)
VALUES (N'Chai', 1, 18.00, 39, 10, 0, 'CH-1', '2024-01-15 09:30:00'),
       (N'Chang', 1, 19.50, 17, 25, 1, 'CH-2', '2024-02-01 00:00:00'),
       (N'Aniseed Syrup', 2, 10.25, NULL, 25, 0, NULL, '2024-03-10 14:45:30');
GO
-- Products that are still sold
CREATE VIEW dbo.CurrentProducts AS
SELECT ProductId, ProductName, UnitPrice FROM dbo.Products WHERE Discontinued = 0
GO
CREATE VIEW dbo.CategoryNames AS SELECT CategoryId, CategoryName FROM dbo.Categories
GO
CREATE PROCEDURE dbo.ProductsByCategory
    @CategoryId int,
    @ProductCount int OUTPUT
AS
SELECT ProductId, ProductName, UnitPrice FROM dbo.Products WHERE CategoryId = @CategoryId
GO
EXEC sp_addextendedproperty @name = N'MS_Description', @value = N'Goods for sale',
    @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'Products'
GO
EXEC sp_addextendedproperty @name = N'MS_Description', @value = N'Price of one unit',
    @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'Products',
    @level2type = N'COLUMN', @level2name = N'UnitPrice'
GO
