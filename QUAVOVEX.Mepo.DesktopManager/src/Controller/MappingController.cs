/*
 * Converts the database entities of one work day into the WorkDay model that exports and data
 * packages serialize. It also copies a model DataPackage into the service's DataPackage type.
 * CreateWorkDay always fills the head fields, the first exchange-rate list and the first provision
 * table. When transaction data is requested, it also adds the opening and closing cash-desk
 * states, the transactions with their optional client, banknote and storno parts, and the
 * transaction states. Navigations are read from the passed entity, while transactions and states
 * are queried through a new context created inside the method.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System;
    using Microsoft.EntityFrameworkCore;
    using System.Linq;
    using QUAVOVEX.Db.Mepo;
    using QUAVOVEX.Mepo.DesktopManager.Controller;
    using QUAVOVEX.Mepo.DesktopManager.Model;


    public class MappingController
    {
        /// <summary>
        /// The one-argument overload always includes transaction data.
        /// </summary>
        public static WorkDay CreateWorkDay(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            return CreateWorkDay(exchangeOfficeWorkDay, true);
        }

        public static WorkDay CreateWorkDay(ExchangeOfficeWorkDay exchangeOfficeWorkDay, bool isContainTransactionData)
        {
            WorkDay workDay = new WorkDay();

            workDay.ExchangeOfficeID = exchangeOfficeWorkDay.ExchangeOfficeID;
            // ExchangeOffice must be reachable from the passed entity. A null entity or a null
            // navigation throws NullReferenceException here.
            workDay.ExchangeOfficeCode = exchangeOfficeWorkDay.ExchangeOffice.Code;
            workDay.Date = exchangeOfficeWorkDay.Date;
            workDay.StatusID = exchangeOfficeWorkDay.StatusID;
            workDay.IsExchangeRateListLoad = exchangeOfficeWorkDay.IsExchangeRateListLoad;
            workDay.OpenDate = exchangeOfficeWorkDay.OpenDate;
            workDay.CloseDate = exchangeOfficeWorkDay.CloseDate;

            // Exchange rate list
            foreach (ExchangeOfficeExchangeRate exchangeOfficeExchangeRate in exchangeOfficeWorkDay.ExchangeOfficeExchangeRateList.Take(1).ToList()[0].ExchangeOfficeExchangeRate)
            {
                Model.ExchangeRate erItem = new Model.ExchangeRate();
                erItem.CurrencyCode = exchangeOfficeExchangeRate.Currency.CurrencyCode;
                erItem.BuyingRate = exchangeOfficeExchangeRate.BuyingRate;
                erItem.SellingRate = exchangeOfficeExchangeRate.SellingRate;

                workDay.ExchangeRateList.Add(erItem);
            }

            // Provision table
            foreach (ExchangeOfficeProvision exchangeOfficeProvision in exchangeOfficeWorkDay.ExchangeOfficeProvisionList.Take(1).ToList()[0].ExchangeOfficeProvision)
            {
                Provision provision = new Provision();
                provision.CurrencyCode = exchangeOfficeProvision.Currency.CurrencyCode;
                provision.Otkup = exchangeOfficeProvision.Otkup;
                provision.OtkupOstecene = exchangeOfficeProvision.OtkupOstecene;
                provision.OtkupVanOpticajne = exchangeOfficeProvision.OtkupVanOpticajne;
                provision.Prodaja = exchangeOfficeProvision.Prodaja;

                workDay.ProvisionList.Add(provision);
            }

            // When isContainTransactionData is false, the model returns here with head, rate and
            // provision data only. The cash-desk, transaction and state lists stay as WorkDay's
            // constructor leaves them.
            if(!isContainTransactionData)
            {
                return workDay;
            }

            // Cash desk start-state
            foreach (ExchangeOfficeCashDesk cashDesk in exchangeOfficeWorkDay.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.Before))
            {
                foreach (ExchangeOfficeCashDeskItem cdItem in cashDesk.ExchangeOfficeCashDeskItem.OrderBy(x => x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID).ToList())
                {
                    CashDeskItem cashDeskItem = new CashDeskItem();
                    cashDeskItem.TypeID = cashDesk.ExchangeOfficeCashDeskTypeID;
                    cashDeskItem.ExchangeOfficeEmployeeCode = cashDesk.ExchangeOfficeEmployee.Code;
                    cashDeskItem.CurrencyCode = cdItem.Currency.CurrencyCode;
                    cashDeskItem.Ammount = cdItem.Ammount;

                    workDay.CashDeskStart.Add(cashDeskItem);
                }
            }

            // Cash desk end-state
            foreach (ExchangeOfficeCashDesk cashDesk in exchangeOfficeWorkDay.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After))
            {
                foreach (ExchangeOfficeCashDeskItem cdItem in cashDesk.ExchangeOfficeCashDeskItem.OrderBy(x => x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID).ToList())
                {
                    CashDeskItem cashDeskItem = new CashDeskItem();
                    cashDeskItem.TypeID = cashDesk.ExchangeOfficeCashDeskTypeID;
                    cashDeskItem.ExchangeOfficeEmployeeCode = cashDesk.ExchangeOfficeEmployee.Code;
                    cashDeskItem.CurrencyCode = cdItem.Currency.CurrencyCode;
                    cashDeskItem.Ammount = cdItem.Ammount;

                    workDay.CashDeskEnd.Add(cashDeskItem);
                }
            }

            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // Transaction list
            foreach (ExchangeOfficeTransaction exchangeOfficeTransaction in db.ExchangeOfficeTransaction
                .Include("Currency")
                .Include("ExchangeOfficeEmployee")
                .Include("ExchangeOfficeTransactionClient")
                .Include("ExchangeOfficeTransactionBanknote")
                .Include("ExchangeOfficeTransactionStorno")
                .Where(x => x.ExchangeOfficeWorkDayID == exchangeOfficeWorkDay.ID).ToList())
            {
                Transaction transaction = new Transaction();
                transaction.ExchangeOfficeEmployeeCode = exchangeOfficeTransaction.ExchangeOfficeEmployee.Code;
                transaction.ExchangeOfficeServiceID = exchangeOfficeTransaction.ExchangeOfficeServiceID;
                transaction.Code = exchangeOfficeTransaction.Code;
                transaction.TransactionDate = exchangeOfficeTransaction.TransactionDate;
                transaction.CurrencyCode = exchangeOfficeTransaction.Currency.CurrencyCode;
                transaction.CurrencyAmmount = exchangeOfficeTransaction.CurrencyAmmount;
                transaction.ExchangeRate = exchangeOfficeTransaction.ExchangeRate;
                transaction.ProvisionPercent = exchangeOfficeTransaction.ProvisionPercent;
                transaction.ProvisionAmmount = exchangeOfficeTransaction.ProvisionAmmount;
                transaction.BaseCurrencyAmmount = exchangeOfficeTransaction.BaseCurrencyAmmount;
                transaction.BaseCurrencyAmmountFinal = exchangeOfficeTransaction.BaseCurrencyAmmountFinal;
                // The entity's ExchangeOfficeTransactionStatusID is stored as the model's
                // StatusID.
                transaction.StatusID = exchangeOfficeTransaction.ExchangeOfficeTransactionStatusID;

                // Transaction client
                if (exchangeOfficeTransaction.ExchangeOfficeTransactionClient != null)
                {
                    ExchangeOfficeTransactionClient client = exchangeOfficeTransaction.ExchangeOfficeTransactionClient;
                    TransactionClient transactionClient = new TransactionClient();
                    transactionClient.Name = client.ClientName;
                    transactionClient.DocumentTypeID = client.ClientDocumentTypeID;
                    transactionClient.DocumentTypeDescription = client.ClientDocumentTypeDescription;
                    transactionClient.DocumentCode = client.ClientDocumentCode;
                    transactionClient.DocumentIsuerName = client.ClientDocumentIsuerName;
                    
                    transaction.TransactionClient = transactionClient;
                }

                // Transaction banknote
                if (exchangeOfficeTransaction.ExchangeOfficeTransactionBanknote != null)
                {
                    ExchangeOfficeTransactionBanknote banknote = exchangeOfficeTransaction.ExchangeOfficeTransactionBanknote;
                    TransactionBanknote transactionBanknote = new TransactionBanknote();
                    transactionBanknote.BanknoteSerialNumber = banknote.BanknoteSerialNumber;

                    transaction.TransactionBanknote = transactionBanknote;
                }

                // Transaction storno
                if (exchangeOfficeTransaction.ExchangeOfficeTransactionStorno != null)
                {
                    ExchangeOfficeTransactionStorno storno = exchangeOfficeTransaction.ExchangeOfficeTransactionStorno;
                    TransactionStorno transactionStorno = new TransactionStorno();
                    transactionStorno.StornoDate = storno.StornoDate;
                    transactionStorno.StornoDescription = storno.StornoDescription;

                    transaction.TransactionStorno = transactionStorno;
                }

                workDay.TransactionList.Add(transaction);
            }

            // Transaction state
            foreach (ExchangeOfficeTransactionState exchangeOfficeTransactionState in db.ExchangeOfficeTransactionState.Where(x => x.ExchangeOfficeWorkDayID == exchangeOfficeWorkDay.ID))
            {
                TransactionState transactionState = new TransactionState();
                transactionState.ExchangeOfficeEmployeeCode = exchangeOfficeTransactionState.ExchangeOfficeEmployee.Code;
                transactionState.ExchangeOfficeServiceID = exchangeOfficeTransactionState.ExchangeOfficeServiceID;
                // The model's Date takes the state row's ClientCreateDate.
                transactionState.Date = exchangeOfficeTransactionState.ClientCreateDate;
                transactionState.CurrencyCode = exchangeOfficeTransactionState.Currency.CurrencyCode;
                transactionState.CurrencyAmmount = exchangeOfficeTransactionState.CurrencyAmmount;
                transactionState.ExchangeRate = exchangeOfficeTransactionState.ExchangeRate;
                transactionState.ProvisionPercent = exchangeOfficeTransactionState.ProvisionPercent;
                transactionState.ProvisionAmmount = exchangeOfficeTransactionState.ProvisionAmmount;
                transactionState.BaseCurrencyAmmount = exchangeOfficeTransactionState.BaseCurrencyAmmount;
                transactionState.BaseCurrencyAmmountFinal = exchangeOfficeTransactionState.BaseCurrencyAmmountFinal;

                workDay.TransactionStateList.Add(transactionState);
            }

            return workDay;
        }

        /// <summary>
        /// Copies a model package into the DataPackageService type, creating a new head first.
        /// Content passes through unchanged as the compressed string, so Head.Hash still matches it
        /// on the receiving side.
        /// </summary>
        public static QUAVOVEX.Mepo.DesktopManager.DataPackageService.DataPackage PrepareServiceDataPackage(QUAVOVEX.Mepo.DesktopManager.Model.DataPackage dataPackage)
        {
            QUAVOVEX.Mepo.DesktopManager.DataPackageService.DataPackage serviceDataPackage = new QUAVOVEX.Mepo.DesktopManager.DataPackageService.DataPackage();
            serviceDataPackage.Head = new QUAVOVEX.Mepo.DesktopManager.DataPackageService.DataPackageHead();

            serviceDataPackage.Head.ExchangeOfficeCode = dataPackage.Head.ExchangeOfficeCode;
            serviceDataPackage.Head.Date = dataPackage.Head.Date;
            serviceDataPackage.Head.Type = dataPackage.Head.Type;
            serviceDataPackage.Head.Version = dataPackage.Head.Version;
            serviceDataPackage.Head.Hash = dataPackage.Head.Hash;
            serviceDataPackage.Head.ClientCreateUserID = dataPackage.Head.ClientCreateUserID;
            serviceDataPackage.Head.ClientCreateDate = dataPackage.Head.ClientCreateDate;
            serviceDataPackage.Head.Type = dataPackage.Head.Type;

            serviceDataPackage.Content = dataPackage.Content;

            return serviceDataPackage;
        }
    }
}
