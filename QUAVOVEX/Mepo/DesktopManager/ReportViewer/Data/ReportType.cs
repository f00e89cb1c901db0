/*
 * The enum names the report kinds a run can request, each prefixed ExchangeOfficeClient_.
 */
namespace QUAVOVEX.Mepo.DesktopManager.ReportViewer.Data
{
    public enum ReportType
    {
        /// <summary>
        /// As the first member, this is the value 0, so an unset ReportParameters.ReportType reads
        /// as this report.
        /// </summary>
        ExchangeOfficeClient_ExchangeRateListReport,
        ExchangeOfficeClient_ExchangeOfficeExchangeRateListReport,
        ExchangeOfficeClient_ExchangeOfficeProvisionReport,
        ExchangeOfficeClient_CashDeskStateReport,
        /// <summary>
        /// Both numbered BlagajnickiDnevnikDinari members correspond to the controller's single
        /// BlagajnickiDnevnikDinari method.
        /// </summary>
        ExchangeOfficeClient_BlagajnickiDnevnikDinariReport1,
        ExchangeOfficeClient_BlagajnickiDnevnikDinariReport2,
        ExchangeOfficeClient_KnjigovodstveniIzvestajReport,
        ExchangeOfficeClient_KnjigovodstveniIzvestajInterniReport,
        ExchangeOfficeClient_MinMaxDinariReport,
        ExchangeOfficeClient_PregledProdajaBanciPoObaveziReport,
        ExchangeOfficeClient_PregledProdajaBanciProcenatReport,
        /// <summary>
        /// The two numbered ZbirniDnevnikBlagajne members likewise share the controller's single
        /// ZbirniDnevnikBlagajne method.
        /// </summary>
        ExchangeOfficeClient_ZbirniDnevnikBlagajneReport1,
        ExchangeOfficeClient_ZbirniDnevnikBlagajneReport2,
        ExchangeOfficeClient_ZbirniDnevnikBlagajneVanOpticajneOsteceneReport,
        ExchangeOfficeClient_DnevnikTransakcijaReport
    }
}
