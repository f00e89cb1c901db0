-- The local database at version 1.00.0004: schema and the rows the program needs before its first
-- data exchange. The template embedded in the program is built from this script, in this folder:
--   rm -f CurrencyExchangeClient.mdf && sqlite3 CurrencyExchangeClient.mdf < CurrencyExchangeClient.sql
CREATE TABLE "AppBusinessSetting" (
    "ID" INTEGER NOT NULL CONSTRAINT "PK_AppBusinessSetting" PRIMARY KEY,
    "OtkupMaxProvision" REAL NULL,
    "TransactionAuthorizationAmmount" REAL NOT NULL,
    "TransactionAuthorizationAmmountInCurrency" REAL NOT NULL
);
CREATE TABLE "AppParam" (
    "ID" INTEGER NOT NULL CONSTRAINT "PK_AppParam" PRIMARY KEY,
    "DBVersion" TEXT NULL,
    "IsSoftwareLicenceActivated" INTEGER NOT NULL,
    "SoftwareLicenceLastTimeChecked" TEXT NOT NULL,
    "SoftwareEndDate" TEXT NULL
);
CREATE TABLE "AppTechSetting" (
    "ID" INTEGER NOT NULL CONSTRAINT "PK_AppTechSetting" PRIMARY KEY,
    "SoftwareLicenceDisconectedWorkNumOfDay" INTEGER NOT NULL,
    "SoftwareLicencePaymentWarningNumOfDay" INTEGER NOT NULL
);
CREATE TABLE "Currency" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_Currency" PRIMARY KEY,
    "CurrencyCode" INTEGER NOT NULL,
    "CurrencyCodeAlfaChar" TEXT NULL,
    "OrderNumber" INTEGER NOT NULL,
    "Unit" INTEGER NOT NULL,
    "Convertible" INTEGER NOT NULL,
    "Name1" TEXT NULL,
    "Name2" TEXT NULL,
    "Name3" TEXT NULL,
    "NameAscii" TEXT NULL,
    "TypeID" INTEGER NOT NULL,
    "StatusID" INTEGER NOT NULL,
    "IsInCurrency" INTEGER NOT NULL,
    "IsAllowedUlaz" INTEGER NOT NULL,
    "IsAllowedIzlaz" INTEGER NOT NULL,
    "IsAllowedOtkupOpticajne" INTEGER NOT NULL,
    "IsAllowedOtkupOstecene" INTEGER NOT NULL,
    "IsAllowedOtkupVanopticajne" INTEGER NOT NULL,
    "IsAllowedProdaja" INTEGER NOT NULL,
    "IsAllowedZamena" INTEGER NOT NULL,
    "OtkupExchangeRatePercentMax" REAL NULL,
    "OtkupProvisionPercentMax" REAL NULL,
    "ProdajaExchangeRatePercentMax" REAL NULL,
    "ProdajaProvisionPercentMax" REAL NULL
);
CREATE TABLE "ExchangeOfficeServiceType" (
    "ID" INTEGER NOT NULL CONSTRAINT "PK_ExchangeOfficeServiceType" PRIMARY KEY,
    "Name" TEXT NULL,
    "Code" TEXT NULL
);
CREATE TABLE "ExchangeOfficeTransactionStatus" (
    "ID" INTEGER NOT NULL CONSTRAINT "PK_ExchangeOfficeTransactionStatus" PRIMARY KEY,
    "Name" TEXT NULL
);
CREATE TABLE "ExchangeRateList" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeRateList" PRIMARY KEY,
    "Date" TEXT NOT NULL,
    "DateTo" TEXT NULL,
    "CreateDate" TEXT NOT NULL,
    "ExchangeRateListNumber" INTEGER NOT NULL,
    "ClientCreateDate" TEXT NOT NULL,
    "ClientLastChangeDate" TEXT NOT NULL
);
CREATE TABLE "LegalEntityExchangeMarket" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_LegalEntityExchangeMarket" PRIMARY KEY,
    "Code" INTEGER NULL,
    "Name" TEXT NULL,
    "NationalID" TEXT NULL,
    "TaxID" TEXT NULL,
    "CreateUserID" TEXT NOT NULL,
    "CreateDate" TEXT NOT NULL,
    "LastChangeUserID" TEXT NULL,
    "LastChangeDate" TEXT NULL
);
CREATE TABLE "ExchangeOfficeService" (
    "ID" INTEGER NOT NULL CONSTRAINT "PK_ExchangeOfficeService" PRIMARY KEY,
    "Name1" TEXT NULL,
    "Name2" TEXT NULL,
    "Name3" TEXT NULL,
    "NameAscii" TEXT NULL,
    "TypeID" INTEGER NOT NULL,
    "OrderNumber" INTEGER NOT NULL,
    "TypeClientID" INTEGER NOT NULL,
    "CurrencyTypeID" INTEGER NOT NULL,
    "ExchangeOfficeCashDeskTypeID" INTEGER NOT NULL,
    "StatusID" INTEGER NOT NULL,
    "Description" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeService_ExchangeOfficeServiceType_TypeID" FOREIGN KEY ("TypeID") REFERENCES "ExchangeOfficeServiceType" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeRate" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeRate" PRIMARY KEY,
    "ExchangeRateListID" TEXT NOT NULL,
    "CurrencyID" TEXT NOT NULL,
    "BuyingRate" REAL NULL,
    "MiddleRate" REAL NULL,
    "SellingRate" REAL NULL,
    CONSTRAINT "FK_ExchangeRate_Currency_CurrencyID" FOREIGN KEY ("CurrencyID") REFERENCES "Currency" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeRate_ExchangeRateList_ExchangeRateListID" FOREIGN KEY ("ExchangeRateListID") REFERENCES "ExchangeRateList" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOffice" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOffice" PRIMARY KEY,
    "LegalEntityExchangeMarketID" TEXT NOT NULL,
    "Code" INTEGER NOT NULL,
    "Name" TEXT NULL,
    "City" TEXT NULL,
    "Address" TEXT NULL,
    "Phone" TEXT NULL,
    "TypeID" INTEGER NOT NULL,
    "StatusID" INTEGER NOT NULL,
    "CreateUserID" TEXT NOT NULL,
    "CreateDate" TEXT NOT NULL,
    "LastChangeUserID" TEXT NULL,
    "LastChangeDate" TEXT NULL,
    CONSTRAINT "FK_ExchangeOffice_LegalEntityExchangeMarket_LegalEntityExchangeMarketID" FOREIGN KEY ("LegalEntityExchangeMarketID") REFERENCES "LegalEntityExchangeMarket" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeEmployee" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeEmployee" PRIMARY KEY,
    "ExchangeOfficeID" TEXT NOT NULL,
    "Code" INTEGER NOT NULL,
    "UserName" TEXT NULL,
    "Password" TEXT NULL,
    "Name" TEXT NULL,
    "NameAscii" TEXT NULL,
    "TypeID" INTEGER NOT NULL,
    "StatusID" INTEGER NOT NULL,
    "Description" TEXT NULL,
    "CreateUserID" TEXT NOT NULL,
    "CreateDate" TEXT NOT NULL,
    "LastChangeUserID" TEXT NULL,
    "LastChangeDate" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeEmployee_ExchangeOffice_ExchangeOfficeID" FOREIGN KEY ("ExchangeOfficeID") REFERENCES "ExchangeOffice" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeSoftwareLicence" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeSoftwareLicence" PRIMARY KEY,
    "IsSoftwareSupport" INTEGER NOT NULL,
    "NumberOfTerminals" INTEGER NOT NULL,
    "SoftwareSupportOrganizationPartID" TEXT NULL,
    "SoftwareLicenceStartDate" TEXT NOT NULL,
    "SoftwareLicenceLastPayDate" TEXT NULL,
    "SoftwareLicenceEndDate" TEXT NULL,
    "SoftwarePassword" TEXT NULL,
    "SoftwareActivationCode" TEXT NULL,
    "TypeID" INTEGER NOT NULL,
    "StatusID" INTEGER NOT NULL,
    "Description" TEXT NULL,
    "CreateUserID" TEXT NOT NULL,
    "CreateDate" TEXT NOT NULL,
    "LastChangeUserID" TEXT NULL,
    "LastChangeDate" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeSoftwareLicence_ExchangeOffice_ID" FOREIGN KEY ("ID") REFERENCES "ExchangeOffice" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeWorkDay" (
    "ID" INTEGER NOT NULL CONSTRAINT "PK_ExchangeOfficeWorkDay" PRIMARY KEY AUTOINCREMENT,
    "ExchangeOfficeID" TEXT NOT NULL,
    "Date" TEXT NOT NULL,
    "StatusID" INTEGER NOT NULL,
    "IsExchangeRateListLoad" INTEGER NOT NULL,
    "OpenDate" TEXT NOT NULL,
    "CloseDate" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeWorkDay_ExchangeOffice_ExchangeOfficeID" FOREIGN KEY ("ExchangeOfficeID") REFERENCES "ExchangeOffice" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeSoftwareLicenceParam" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeSoftwareLicenceParam" PRIMARY KEY,
    "LegalEntityName" TEXT NULL,
    "LocationName" TEXT NULL,
    "LocationAddress" TEXT NULL,
    "LocationCity" TEXT NULL,
    "LocationPhone" TEXT NULL,
    "CreateUserID" TEXT NOT NULL,
    "CreateDate" TEXT NOT NULL,
    "LastChangeUserID" TEXT NULL,
    "LastChangeDate" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeSoftwareLicenceParam_ExchangeOfficeSoftwareLicence_ID" FOREIGN KEY ("ID") REFERENCES "ExchangeOfficeSoftwareLicence" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeCashDesk" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeCashDesk" PRIMARY KEY,
    "ExchangeOfficeWorkDayID" INTEGER NOT NULL,
    "ExchangeOfficeEmployeeID" TEXT NOT NULL,
    "ExchangeOfficeCashDeskTypeID" INTEGER NOT NULL,
    "ExchangeOfficeCashDeskStateTypeID" INTEGER NOT NULL,
    "ClientCreateDate" TEXT NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeCashDesk_ExchangeOfficeEmployee_ExchangeOfficeEmployeeID" FOREIGN KEY ("ExchangeOfficeEmployeeID") REFERENCES "ExchangeOfficeEmployee" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeCashDesk_ExchangeOfficeWorkDay_ExchangeOfficeWorkDayID" FOREIGN KEY ("ExchangeOfficeWorkDayID") REFERENCES "ExchangeOfficeWorkDay" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeExchangeRateList" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeExchangeRateList" PRIMARY KEY,
    "ExchangeOfficeWorkDayID" INTEGER NOT NULL,
    "ClientCreateDate" TEXT NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeExchangeRateList_ExchangeOfficeWorkDay_ExchangeOfficeWorkDayID" FOREIGN KEY ("ExchangeOfficeWorkDayID") REFERENCES "ExchangeOfficeWorkDay" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeProvisionList" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeProvisionList" PRIMARY KEY,
    "ExchangeOfficeWorkDayID" INTEGER NOT NULL,
    "ClientCreateDate" TEXT NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeProvisionList_ExchangeOfficeWorkDay_ExchangeOfficeWorkDayID" FOREIGN KEY ("ExchangeOfficeWorkDayID") REFERENCES "ExchangeOfficeWorkDay" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeTransaction" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeTransaction" PRIMARY KEY,
    "ExchangeOfficeWorkDayID" INTEGER NOT NULL,
    "ExchangeOfficeEmployeeID" TEXT NOT NULL,
    "ExchangeOfficeServiceID" INTEGER NOT NULL,
    "CurrencyID" TEXT NOT NULL,
    "ExchangeOfficeTransactionStatusID" INTEGER NOT NULL,
    "Code" INTEGER NOT NULL,
    "TransactionDate" TEXT NOT NULL,
    "CurrencyAmmount" REAL NOT NULL,
    "ExchangeRate" REAL NOT NULL,
    "ProvisionPercent" REAL NOT NULL,
    "ProvisionAmmount" REAL NOT NULL,
    "BaseCurrencyAmmount" REAL NOT NULL,
    "BaseCurrencyAmmountFinal" REAL NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeTransaction_Currency_CurrencyID" FOREIGN KEY ("CurrencyID") REFERENCES "Currency" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeTransaction_ExchangeOfficeEmployee_ExchangeOfficeEmployeeID" FOREIGN KEY ("ExchangeOfficeEmployeeID") REFERENCES "ExchangeOfficeEmployee" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeTransaction_ExchangeOfficeService_ExchangeOfficeServiceID" FOREIGN KEY ("ExchangeOfficeServiceID") REFERENCES "ExchangeOfficeService" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeTransaction_ExchangeOfficeTransactionStatus_ExchangeOfficeTransactionStatusID" FOREIGN KEY ("ExchangeOfficeTransactionStatusID") REFERENCES "ExchangeOfficeTransactionStatus" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeTransaction_ExchangeOfficeWorkDay_ExchangeOfficeWorkDayID" FOREIGN KEY ("ExchangeOfficeWorkDayID") REFERENCES "ExchangeOfficeWorkDay" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeTransactionState" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeTransactionState" PRIMARY KEY,
    "ExchangeOfficeWorkDayID" INTEGER NOT NULL,
    "ExchangeOfficeEmployeeID" TEXT NOT NULL,
    "ExchangeOfficeServiceID" INTEGER NOT NULL,
    "CurrencyID" TEXT NOT NULL,
    "ClientCreateDate" TEXT NOT NULL,
    "CurrencyAmmount" REAL NOT NULL,
    "ExchangeRate" REAL NOT NULL,
    "ProvisionPercent" REAL NOT NULL,
    "ProvisionAmmount" REAL NOT NULL,
    "BaseCurrencyAmmount" REAL NOT NULL,
    "BaseCurrencyAmmountFinal" REAL NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeTransactionState_Currency_CurrencyID" FOREIGN KEY ("CurrencyID") REFERENCES "Currency" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeTransactionState_ExchangeOfficeEmployee_ExchangeOfficeEmployeeID" FOREIGN KEY ("ExchangeOfficeEmployeeID") REFERENCES "ExchangeOfficeEmployee" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeTransactionState_ExchangeOfficeWorkDay_ExchangeOfficeWorkDayID" FOREIGN KEY ("ExchangeOfficeWorkDayID") REFERENCES "ExchangeOfficeWorkDay" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeCashDeskItem" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeCashDeskItem" PRIMARY KEY,
    "ExchangeOfficeCashDeskID" TEXT NOT NULL,
    "CurrencyID" TEXT NOT NULL,
    "Ammount" REAL NOT NULL,
    "ClientCreateDate" TEXT NOT NULL,
    "ClientLastChangeDate" TEXT NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeCashDeskItem_Currency_CurrencyID" FOREIGN KEY ("CurrencyID") REFERENCES "Currency" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeCashDeskItem_ExchangeOfficeCashDesk_ExchangeOfficeCashDeskID" FOREIGN KEY ("ExchangeOfficeCashDeskID") REFERENCES "ExchangeOfficeCashDesk" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeExchangeRate" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeExchangeRate" PRIMARY KEY,
    "ExchangeOfficeExchangeRateListID" TEXT NOT NULL,
    "CurrencyID" TEXT NOT NULL,
    "BuyingRate" REAL NULL,
    "MiddleRate" REAL NULL,
    "SellingRate" REAL NULL,
    "ClientCreateDate" TEXT NOT NULL,
    "ClientLastChangeDate" TEXT NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeExchangeRate_Currency_CurrencyID" FOREIGN KEY ("CurrencyID") REFERENCES "Currency" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeExchangeRate_ExchangeOfficeExchangeRateList_ExchangeOfficeExchangeRateListID" FOREIGN KEY ("ExchangeOfficeExchangeRateListID") REFERENCES "ExchangeOfficeExchangeRateList" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeProvision" (
    "ID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeProvision" PRIMARY KEY,
    "ExchangeOfficeProvisionListID" TEXT NOT NULL,
    "CurrencyID" TEXT NOT NULL,
    "Otkup" REAL NOT NULL,
    "OtkupOstecene" REAL NOT NULL,
    "OtkupVanOpticajne" REAL NOT NULL,
    "Prodaja" REAL NOT NULL,
    "ClientCreateDate" TEXT NOT NULL,
    "ClientLastChangeDate" TEXT NOT NULL,
    CONSTRAINT "FK_ExchangeOfficeProvision_Currency_CurrencyID" FOREIGN KEY ("CurrencyID") REFERENCES "Currency" ("ID") ON DELETE CASCADE,
    CONSTRAINT "FK_ExchangeOfficeProvision_ExchangeOfficeProvisionList_ExchangeOfficeProvisionListID" FOREIGN KEY ("ExchangeOfficeProvisionListID") REFERENCES "ExchangeOfficeProvisionList" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeTransactionBanknote" (
    "ExchangeOfficeTransactionID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeTransactionBanknote" PRIMARY KEY,
    "BanknoteSerialNumber" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeTransactionBanknote_ExchangeOfficeTransaction_ExchangeOfficeTransactionID" FOREIGN KEY ("ExchangeOfficeTransactionID") REFERENCES "ExchangeOfficeTransaction" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeTransactionClient" (
    "ExchangeOfficeTransactionID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeTransactionClient" PRIMARY KEY,
    "ClientName" TEXT NULL,
    "ClientDocumentCode" TEXT NULL,
    "ClientDocumentIsuerName" TEXT NULL,
    "ClientDocumentTypeID" INTEGER NULL,
    "ClientDocumentTypeDescription" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeTransactionClient_ExchangeOfficeTransaction_ExchangeOfficeTransactionID" FOREIGN KEY ("ExchangeOfficeTransactionID") REFERENCES "ExchangeOfficeTransaction" ("ID") ON DELETE CASCADE
);
CREATE TABLE "ExchangeOfficeTransactionStorno" (
    "ExchangeOfficeTransactionID" TEXT NOT NULL CONSTRAINT "PK_ExchangeOfficeTransactionStorno" PRIMARY KEY,
    "StornoDate" TEXT NOT NULL,
    "StornoDescription" TEXT NULL,
    CONSTRAINT "FK_ExchangeOfficeTransactionStorno_ExchangeOfficeTransaction_ExchangeOfficeTransactionID" FOREIGN KEY ("ExchangeOfficeTransactionID") REFERENCES "ExchangeOfficeTransaction" ("ID") ON DELETE CASCADE
);
CREATE INDEX "IX_ExchangeOffice_LegalEntityExchangeMarketID" ON "ExchangeOffice" ("LegalEntityExchangeMarketID");
CREATE INDEX "IX_ExchangeOfficeCashDesk_ExchangeOfficeEmployeeID" ON "ExchangeOfficeCashDesk" ("ExchangeOfficeEmployeeID");
CREATE INDEX "IX_ExchangeOfficeCashDesk_ExchangeOfficeWorkDayID" ON "ExchangeOfficeCashDesk" ("ExchangeOfficeWorkDayID");
CREATE INDEX "IX_ExchangeOfficeCashDeskItem_CurrencyID" ON "ExchangeOfficeCashDeskItem" ("CurrencyID");
CREATE INDEX "IX_ExchangeOfficeCashDeskItem_ExchangeOfficeCashDeskID" ON "ExchangeOfficeCashDeskItem" ("ExchangeOfficeCashDeskID");
CREATE INDEX "IX_ExchangeOfficeEmployee_ExchangeOfficeID" ON "ExchangeOfficeEmployee" ("ExchangeOfficeID");
CREATE INDEX "IX_ExchangeOfficeExchangeRate_CurrencyID" ON "ExchangeOfficeExchangeRate" ("CurrencyID");
CREATE INDEX "IX_ExchangeOfficeExchangeRate_ExchangeOfficeExchangeRateListID" ON "ExchangeOfficeExchangeRate" ("ExchangeOfficeExchangeRateListID");
CREATE INDEX "IX_ExchangeOfficeExchangeRateList_ExchangeOfficeWorkDayID" ON "ExchangeOfficeExchangeRateList" ("ExchangeOfficeWorkDayID");
CREATE INDEX "IX_ExchangeOfficeProvision_CurrencyID" ON "ExchangeOfficeProvision" ("CurrencyID");
CREATE INDEX "IX_ExchangeOfficeProvision_ExchangeOfficeProvisionListID" ON "ExchangeOfficeProvision" ("ExchangeOfficeProvisionListID");
CREATE INDEX "IX_ExchangeOfficeProvisionList_ExchangeOfficeWorkDayID" ON "ExchangeOfficeProvisionList" ("ExchangeOfficeWorkDayID");
CREATE INDEX "IX_ExchangeOfficeService_TypeID" ON "ExchangeOfficeService" ("TypeID");
CREATE INDEX "IX_ExchangeOfficeTransaction_CurrencyID" ON "ExchangeOfficeTransaction" ("CurrencyID");
CREATE INDEX "IX_ExchangeOfficeTransaction_ExchangeOfficeEmployeeID" ON "ExchangeOfficeTransaction" ("ExchangeOfficeEmployeeID");
CREATE INDEX "IX_ExchangeOfficeTransaction_ExchangeOfficeServiceID" ON "ExchangeOfficeTransaction" ("ExchangeOfficeServiceID");
CREATE INDEX "IX_ExchangeOfficeTransaction_ExchangeOfficeTransactionStatusID" ON "ExchangeOfficeTransaction" ("ExchangeOfficeTransactionStatusID");
CREATE INDEX "IX_ExchangeOfficeTransaction_ExchangeOfficeWorkDayID" ON "ExchangeOfficeTransaction" ("ExchangeOfficeWorkDayID");
CREATE INDEX "IX_ExchangeOfficeTransactionState_CurrencyID" ON "ExchangeOfficeTransactionState" ("CurrencyID");
CREATE INDEX "IX_ExchangeOfficeTransactionState_ExchangeOfficeEmployeeID" ON "ExchangeOfficeTransactionState" ("ExchangeOfficeEmployeeID");
CREATE INDEX "IX_ExchangeOfficeTransactionState_ExchangeOfficeWorkDayID" ON "ExchangeOfficeTransactionState" ("ExchangeOfficeWorkDayID");
CREATE INDEX "IX_ExchangeOfficeWorkDay_ExchangeOfficeID" ON "ExchangeOfficeWorkDay" ("ExchangeOfficeID");
CREATE INDEX "IX_ExchangeRate_CurrencyID" ON "ExchangeRate" ("CurrencyID");
CREATE INDEX "IX_ExchangeRate_ExchangeRateListID" ON "ExchangeRate" ("ExchangeRateListID");
INSERT INTO "AppParam" ("ID", "DBVersion", "IsSoftwareLicenceActivated", "SoftwareLicenceLastTimeChecked", "SoftwareEndDate") VALUES (1, '1.00.0004', 0, '2000-01-01 00:00:00', NULL);
INSERT INTO "AppBusinessSetting" ("ID", "OtkupMaxProvision", "TransactionAuthorizationAmmount", "TransactionAuthorizationAmmountInCurrency") VALUES (1, NULL, 0, 0);
INSERT INTO "AppTechSetting" ("ID", "SoftwareLicenceDisconectedWorkNumOfDay", "SoftwareLicencePaymentWarningNumOfDay") VALUES (1, 0, 0);
INSERT INTO "ExchangeOfficeServiceType" ("ID", "Name", "Code") VALUES (10, 'Улаз', 'Ulaz'), (20, 'Излаз', 'Izlaz'), (30, 'Откуп', 'Otkup'), (40, 'Продаја', 'Prodaja'), (50, 'Замена', 'Zamena');
INSERT INTO "ExchangeOfficeTransactionStatus" ("ID", "Name") VALUES (0, 'Активна'), (9, 'Сторнирана');
