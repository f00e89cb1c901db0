/*
 * Selections for a single report run are carried as settable properties: a ReportType plus
 * optional filters such as bank, exchange office, employee, currency and dates. Many codes are
 * paired with a display name.
 */
using System;

namespace QUAVOVEX.Mepo.DesktopManager.ReportViewer.Data
{
    public class ReportParameters
    {
        public ReportParameters()
        {
        }

        public string ReportTypeCode { get; set; }

        public ReportType ReportType { get; set; }

        public Guid? BankID { get; set; }

        public string BankName { get; set; }

        /// <summary>
        /// Declared int? here, while the controller's office code parameters are long or long?, so
        /// passing this value widens it implicitly.
        /// </summary>
        public int? ExchangeOfficeCode { get; set; }

        public string ExchangeOfficeName { get; set; }

        public int? LegalEntityExchangeMarketCode { get; set; }

        public string LegalEntityExchangeMarketName { get; set; }

        public Int16? ExchangeOfficeEmployeeCode { get; set; }

        public string ExchangeOfficeEmployeeName { get; set; }

        public int? CurrencyCode { get; set; }

        public DateTime? Date { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public int? ExchangeOfficeCashDeskTypeID { get; set; }

        /// <summary>
        /// This is the only non-nullable filter, so it reads 0 when left unset.
        /// </summary>
        public int ExchangeOfficeCashDeskStateTypeID { get; set; }
    }
}
