-- A second schema beside dbo, whose table and view share their names with dbo's, for the tests of
-- lookups by owner. The tests' stand-in runs it after examples/sample.sql.
CREATE SCHEMA sales
GO
CREATE TABLE sales.Products (
    ProductId int NOT NULL,
    ProductName nvarchar(40) NOT NULL,
    Region nvarchar(20) NOT NULL
)
GO
INSERT INTO sales.Products (ProductId, ProductName, Region) VALUES (7, N'Ikura', N'North');
GO
CREATE VIEW sales.CurrentProducts AS SELECT ProductId, ProductName FROM sales.Products
GO
