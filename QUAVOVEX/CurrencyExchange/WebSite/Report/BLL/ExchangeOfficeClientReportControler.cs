/*
 * Report data is fetched by forwarding each public method's arguments, unchanged, to the
 * same-named method of one CurrencyExchangeClientDataProvider and returning the typed table it
 * builds. The controller holds no report logic of its own. The provider is created in the
 * constructor and shared by every later call on that instance, so construction is the only
 * required step before any report method. Nullable parameters are passed through as nullable, and
 * no defaults are filled in here.
 */
using System;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.CurrencyExchange.WebSite.Report.BLL
{
    public class ExchangeOfficeClientReportControler
    {
        /// <summary>
        /// Set only by the constructor and read by every report method, so each controller instance
        /// owns exactly one provider.
        /// </summary>
        CurrencyExchangeClientDataProvider dataProvider = null;

        public ExchangeOfficeClientReportControler()
        {
            // The provider is created once here rather than per call, so all reports requested
            // through one controller go through the same provider object.
            this.dataProvider = new CurrencyExchangeClientDataProvider();
        }

        /// <summary>
        /// Only a date narrows this table; unlike the office-specific methods below, no exchange
        /// office code is passed.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.ExchangeRateListDataTable ExchangeRateList(DateTime date)
        {
            return dataProvider.ExchangeRateList(date);
        }

        public ExchangeOfficeClientReportDataSet.ExchangeOfficeExchangeRateListDataTable ExchangeOfficeExchangeRateList(long exchangeOfficeCode, DateTime date)
        {
            return dataProvider.ExchangeOfficeExchangeRateList(exchangeOfficeCode, date);
        }

        public ExchangeOfficeClientReportDataSet.ExchangeOfficeProvisionDataTable ExchangeOfficeProvision(long exchangeOfficeCode, DateTime date)
        {
            return dataProvider.ExchangeOfficeProvision(exchangeOfficeCode, date);
        }

        /// <summary>
        /// Employee code and cash desk type ID may be null, but the state type ID is a plain int,
        /// so callers must always supply one.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.CashDeskStateDataTable CashDeskState(long exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime date, int? exchangeOfficeCashDeskTypeID, int exchangeOfficeCashDeskStateTypeID)
        {
            return dataProvider.CashDeskState(exchangeOfficeCode, exchangeOfficeEmployeeCode, date, exchangeOfficeCashDeskTypeID, exchangeOfficeCashDeskStateTypeID);
        }

        /// <summary>
        /// Every argument may be null, and the controller passes nulls on as they are rather than
        /// substituting a default office, employee or date.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.BlagajnickiDnevnikDinariDataTable BlagajnickiDnevnikDinari(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? transactionDate)
        {
            return dataProvider.BlagajnickiDnevnikDinari(exchangeOfficeCode, exchangeOfficeEmployeeCode, transactionDate);
        }

        public ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajDataTable KnjigovodstveniIzvestaj(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            return dataProvider.KnjigovodstveniIzvestaj(exchangeOfficeCode, exchangeOfficeEmployeeCode, date);
        }

        public ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajInterniDataTable KnjigovodstveniIzvestajInterni(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            return dataProvider.KnjigovodstveniIzvestajInterni(exchangeOfficeCode, exchangeOfficeEmployeeCode, date);
        }

        public ExchangeOfficeClientReportDataSet.ExchangeOfficeMinMaxDataTable ExchangeOfficeMinMax(long? exchangeOfficeCode, DateTime? date)
        {
            return dataProvider.ExchangeOfficeMinMax(exchangeOfficeCode, date);
        }

        /// <summary>
        /// The date range is forwarded as given, and the controller does not check that dateFrom
        /// precedes dateTo.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.PregledProdajaBanciPoObaveziDataTable PregledProdajaBanciPoObavezi(long? exchangeOfficeCode, DateTime? dateFrom, DateTime? dateTo)
        {
            return dataProvider.PregledProdajaBanciPoObavezi(exchangeOfficeCode, dateFrom, dateTo);
        }

        /// <summary>
        /// Takes the same arguments as PregledProdajaBanciPoObavezi plus
        /// legalEntityExchangeMarketCode, which is passed in second position.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.PregledProdajaBanciProcenatDataTable PregledProdajaBanciProcenat(long? exchangeOfficeCode, long? legalEntityExchangeMarketCode, DateTime? dateFrom, DateTime? dateTo)
        {
            return dataProvider.PregledProdajaBanciProcenat(exchangeOfficeCode, legalEntityExchangeMarketCode, dateFrom, dateTo);
        }

        public ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneDataTable ZbirniDnevnikBlagajne(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            return dataProvider.ZbirniDnevnikBlagajne(exchangeOfficeCode, exchangeOfficeEmployeeCode, date);
        }

        /// <summary>
        /// Same arguments as ZbirniDnevnikBlagajne, but the result comes back in a separate table
        /// type.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneVanOpticajneOsteceneDataTable ZbirniDnevnikBlagajneVanOpticajneOstecene(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            return dataProvider.ZbirniDnevnikBlagajneVanOpticajneOstecene(exchangeOfficeCode, exchangeOfficeEmployeeCode, date);
        }

        public ExchangeOfficeClientReportDataSet.DnevnikTransakcijaDataTable DnevnikTransakcija(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            return dataProvider.DnevnikTransakcija(exchangeOfficeCode, exchangeOfficeEmployeeCode, date);
        }
    }
}
