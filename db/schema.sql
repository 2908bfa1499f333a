-- The tables and columns that the customer-service report reads; the point-of-sale front fills
-- the rows.
create table if not exists productlevel (
  ProductLevelID int not null primary key,
  ProductLevelName varchar(100) not null,
  IsShop tinyint not null default 1,
  MasterShop tinyint not null default 0,
  Deleted tinyint not null default 0
) default charset=utf8mb4;

create table if not exists documenttype (
  DocumentTypeID int not null,
  ShopID int not null,
  LangID int not null,
  ComputerID int not null,
  DocumentTypeHeader varchar(10) not null,
  primary key (DocumentTypeID, ShopID, LangID, ComputerID)
) default charset=utf8mb4;

create table if not exists ordertransactionstatus (
  TransactionStatusID int not null primary key,
  Description varchar(100) not null
) default charset=utf8mb4;

create table if not exists ordertransaction (
  TransactionID int not null,
  ComputerID int not null,
  ShopID int not null,
  CloseComputerID int not null,
  DocType int not null,
  TransactionStatusID int not null,
  ReceiptYear int not null,
  ReceiptMonth int not null,
  ReceiptID int not null,
  SaleDate date not null,
  PaidTime datetime null,
  TableID int not null default 0,
  Deleted tinyint not null default 0,
  primary key (TransactionID, ComputerID, ShopID)
) default charset=utf8mb4;
