/*
 * Turns a requested report type and its filter values into a Microsoft ReportViewer dialog. For
 * each type it picks an .rdlc layout name, a set of named string parameters, and one named data
 * source filled by the exchange-office report layer. ShowReport is the public entry point and
 * always loads the layout from the assembly's embedded resources; a sibling method builds the same
 * three pieces but reads the layout from a file on disk. GetReportName, GetReportParameter and
 * GetReportDataSource each switch on the same ReportType values, so a new report type must be
 * added to all three. Otherwise it gets an empty name, no parameters and an unnamed, empty data
 * source.
 */
using Microsoft.Reporting.WinForms;
using QUAVOVEX.CurrencyExchange.WebSite.Report.BLL;
using QUAVOVEX.Mepo.DesktopManager.ReportViewer.Data;
using System.Collections.Generic;

namespace QUAVOVEX.Mepo.DesktopManager.ReportViewer
{
    /// <summary>
    /// Holds no fields, so each call depends only on the ReportParameters it is given, and
    /// instances can be created and thrown away freely. Every data lookup below also creates its
    /// own ExchangeOfficeClientReportControler rather than sharing one.
    /// </summary>
    public class ReportViewerController
    {
        /// <summary>
        /// Prikazuje izvestaj
        /// </summary>
        public void ShowReport(ReportParameters reportParameters)
        {
            // Routes only to the embedded-resource variant. The layout must therefore be compiled
            // into the assembly as an embedded resource under the name
            // GetReportEmbeddedResourcePath builds; a copy of the .rdlc on disk is not enough for
            // this entry point.
            ShowReportFromEmbeddedResource(reportParameters);
        }
        /// <summary>
        /// Prikazuje izvestaj na zadatoj (absolutnoj) lokaciji
        /// </summary>
        protected void ShowReportFromLocalPath(ReportParameters reportParameters)
        {
            // Same steps as the embedded variant; only the layout source differs. For
            // CashDeskStateReport the path becomes
            // D:\_Temp\Report\ExchangeOfficeClient.CashDeskStateReport.rdlc. The file must sit
            // directly in that folder under the dotted name, not inside an ExchangeOfficeClient
            // subfolder.
            string reportPath = GetReportPath(reportParameters.ReportType);
            // Parameters are built from the same ReportType as the path, so the layout and the
            // parameter names it receives always belong to one report.
            ICollection<ReportParameter> reportParameter = GetReportParameter(reportParameters.ReportType, reportParameters);
            // The data query runs here, before any form exists. A failing query, such as an unset
            // value read through .Value in GetReportDataSource, throws before a window appears.
            ReportDataSource reportDataSource = GetReportDataSource(reportParameters.ReportType, reportParameters);
            using UI.ReportForm reportForm = new UI.ReportForm(reportPath,
                                                         reportParameter,
                                                         reportDataSource);
            // ShowDialog blocks until the user closes the form. The using declaration then
            // disposes the form when the method ends, so each call builds and shows a new one.
            reportForm.ShowDialog();
        }
        /// <summary>
        /// Prikazuje izvestaj ako se nalazi u okviru aplikacije (u Embeded Resource)
        /// </summary>
        protected void ShowReportFromEmbeddedResource(ReportParameters reportParameters)
        {
            // Resolves the manifest resource name of the layout. For a type GetReportName does not
            // handle, the result is only the namespace prefix, which names no layout.
            string reportPath = GetReportEmbeddedResourcePath(reportParameters.ReportType);
            ICollection<ReportParameter> reportParameter = GetReportParameter(reportParameters.ReportType, reportParameters);
            // As in the file-based variant, the data is fetched before the form is constructed.
            // The layout, the parameters and the dataset name all come from the same ReportType.
            ReportDataSource reportDataSource = GetReportDataSource(reportParameters.ReportType, reportParameters);
            using UI.ReportForm reportForm = new UI.ReportForm(reportPath,
                                                         reportParameter,
                                                         reportDataSource);
            // Modal: control returns to ShowReport and its caller only after the dialog is closed,
            // and the form is disposed right after.
            reportForm.ShowDialog();
        }
        /// <summary>
        /// Builds the manifest resource name of the layout. Example: CashDeskStateReport gives
        /// "QUAVOVEX.Mepo.DesktopManager.ReportViewer.Report.ExchangeOfficeClient.CashDeskStateReport.rdlc".
        /// The folder part of the name is joined with dots, as embedded resource names are, so the
        /// prefix and names must match the project's folder layout and default namespace exactly.
        /// </summary>
        protected string GetReportEmbeddedResourcePath(ReportType reportType)
        {
            // The trailing dot lets the dotted name from GetReportName be appended directly,
            // giving ...ReportViewer.Report.ExchangeOfficeClient.<name>.rdlc.
            string reportPath = @"QUAVOVEX.Mepo.DesktopManager.ReportViewer.Report.";
            string reportName = GetReportName(reportType);
            // Plain concatenation with no check. A wrong or empty report name still yields a
            // string, and the mismatch only surfaces when the layout is loaded.
            return reportPath + reportName;
        }
        /// <summary>
        /// Builds a file system path from a fixed folder, ending in its separator, and the report
        /// name.
        /// </summary>
        protected string GetReportPath(ReportType reportType)
        {
            // The trailing backslash is what separates the folder from the report name, because
            // the two are joined by plain concatenation.
            string reportPath = @"D:\_Temp\Report\";
            string reportName = GetReportName(reportType);
            return reportPath + reportName;
        }
        /// <summary>
        /// Maps a report type to its layout file name relative to either base location. The
        /// ExchangeOfficeClient. prefix acts as a folder in the embedded resource name but is just
        /// part of the file name on disk. Any type without a case falls to default and yields the
        /// empty string. Both path builders append that empty string unchanged.
        /// </summary>
        protected string GetReportName(ReportType reportType)
        {
            // Starts empty so that the default branch can return it as is, rather than returning
            // null.
            string reportName = "";
            switch (reportType)
            {
                case ReportType.ExchangeOfficeClient_ExchangeRateListReport:
                    reportName = "ExchangeOfficeClient.ExchangeRateListReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_ExchangeOfficeExchangeRateListReport:
                    reportName = "ExchangeOfficeClient.ExchangeOfficeExchangeRateListReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_ExchangeOfficeProvisionReport:
                    reportName = "ExchangeOfficeClient.ExchangeOfficeProvisionReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_CashDeskStateReport:
                    reportName = "ExchangeOfficeClient.CashDeskStateReport.rdlc";
                    break;
                // Report1 and Report2 receive the same parameters and the same data source; the
                // layout file chosen here is their only difference.
                case ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport1:
                    reportName = "ExchangeOfficeClient.BlagajnickiDnevnikDinariReport1.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport2:
                    reportName = "ExchangeOfficeClient.BlagajnickiDnevnikDinariReport2.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajReport:
                    reportName = "ExchangeOfficeClient.KnjigovodstveniIzvestajReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajInterniReport:
                    reportName = "ExchangeOfficeClient.KnjigovodstveniIzvestajInterniReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_MinMaxDinariReport:
                    reportName = "ExchangeOfficeClient.MinMaxDinariReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_PregledProdajaBanciPoObaveziReport:
                    reportName = "ExchangeOfficeClient.PregledProdajaBanciPoObaveziReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_PregledProdajaBanciProcenatReport:
                    reportName = "ExchangeOfficeClient.PregledProdajaBanciProcenatReport.rdlc";
                    break;
                // As with the BlagajnickiDnevnikDinari pair, Report1 and Report2 share parameters
                // and data, and differ only in the layout named here.
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport1:
                    reportName = "ExchangeOfficeClient.ZbirniDnevnikBlagajneReport1.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport2:
                    reportName = "ExchangeOfficeClient.ZbirniDnevnikBlagajneReport2.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneVanOpticajneOsteceneReport:
                    reportName = "ExchangeOfficeClient.ZbirniDnevnikBlagajneVanOpticajneOsteceneReport.rdlc";
                    break;
                case ReportType.ExchangeOfficeClient_DnevnikTransakcijaReport:
                    reportName = "ExchangeOfficeClient.DnevnikTransakcijaReport.rdlc";
                    break;
                default:
                    break;
            }
            return reportName;
        }
        /// <summary>
        /// Builds the parameter list the layout receives for a report type. Every value is turned
        /// into text with ToString, so dates and numbers reach the layout as strings in the current
        /// culture's format. A nullable value that holds nothing becomes an empty string instead of
        /// throwing. The names added here are the keys the .rdlc uses, so renaming one means
        /// renaming it in the layout too. An unknown type yields an empty list.
        /// </summary>
        private ICollection<Microsoft.Reporting.WinForms.ReportParameter> GetReportParameter(ReportType reportType, ReportParameters reportParameters)
        {
            // A new list is created on each call. When no case matches, it is returned empty,
            // never null.
            ICollection<ReportParameter> reportParameter = new List<ReportParameter>();
            switch (reportType)
            {
                case ReportType.ExchangeOfficeClient_ExchangeRateListReport:
                    // Only the date is passed. The matching data query also takes only the date,
                    // with no office or employee filter.
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_ExchangeOfficeExchangeRateListReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_ExchangeOfficeProvisionReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_CashDeskStateReport:
                    // Six parameters: office code and name, employee code and name, the date, and
                    // the cash-desk state type ID. That ID is also passed on to the data query.
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCashDeskStateTypeID", reportParameters.ExchangeOfficeCashDeskStateTypeID.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport1:
                    // Office, employee and date: this five-parameter shape repeats for both daily
                    // ledger pairs, both accounting reports and the transaction log.
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport2:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajInterniReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_MinMaxDinariReport:
                    // Three parameters: office code, office name and date, with no employee. This
                    // matches the data query, which takes only the office and the date.
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_PregledProdajaBanciPoObaveziReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    // The period reports read StartDate and EndDate and expose them to the layout
                    // as DateFrom and DateTo. They have no Date parameter.
                    reportParameter.Add(new ReportParameter("DateFrom", reportParameters.StartDate.ToString()));
                    reportParameter.Add(new ReportParameter("DateTo", reportParameters.EndDate.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_PregledProdajaBanciProcenatReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("DateFrom", reportParameters.StartDate.ToString()));
                    reportParameter.Add(new ReportParameter("DateTo", reportParameters.EndDate.ToString()));
                    // Adds the market code and name to the period parameters. Of the two, only the
                    // code also narrows the data query.
                    reportParameter.Add(new ReportParameter("LegalEntityExchangeMarketCode", reportParameters.LegalEntityExchangeMarketCode.ToString()));
                    reportParameter.Add(new ReportParameter("LegalEntityExchangeMarketName", reportParameters.LegalEntityExchangeMarketName.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport1:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport2:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneVanOpticajneOsteceneReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                case ReportType.ExchangeOfficeClient_DnevnikTransakcijaReport:
                    reportParameter.Add(new ReportParameter("ExchangeOfficeCode", reportParameters.ExchangeOfficeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeName", reportParameters.ExchangeOfficeName.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeCode", reportParameters.ExchangeOfficeEmployeeCode.ToString()));
                    reportParameter.Add(new ReportParameter("ExchangeOfficeEmployeeName", reportParameters.ExchangeOfficeEmployeeName.ToString()));
                    reportParameter.Add(new ReportParameter("Date", reportParameters.Date.ToString()));
                    break;
                default:
                    break;
            }
            // The result holds exactly the parameters of the matched case, in the order they were
            // added.
            return reportParameter;
        }
        /// <summary>
        /// Public, unlike the other builders, and it returns exactly one data source per report.
        /// Its Name is the dataset name the layout binds to, so it must match the dataset declared
        /// in the .rdlc. Each case builds a new ExchangeOfficeClientReportControler and makes one
        /// query call. For an unknown type, the source comes back with Name and Value never set.
        /// </summary>
        public ReportDataSource GetReportDataSource(ReportType reportType, ReportParameters reportParameters)
        {
            ReportDataSource reportDataSource = new Microsoft.Reporting.WinForms.ReportDataSource();
            switch (reportType)
            {
                case ReportType.ExchangeOfficeClient_ExchangeRateListReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_ExchangeRateList";
                    // The first four cases read Date, and three of them also read
                    // ExchangeOfficeCode, through .Value. Those values must be set for these
                    // reports or the call throws. The later cases pass the nullable values on
                    // unchanged.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().ExchangeRateList(reportParameters.Date.Value);
                    break;
                case ReportType.ExchangeOfficeClient_ExchangeOfficeExchangeRateListReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_ExchangeOfficeExchangeRateList";
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().ExchangeOfficeExchangeRateList(reportParameters.ExchangeOfficeCode.Value, reportParameters.Date.Value);
                    break;
                case ReportType.ExchangeOfficeClient_ExchangeOfficeProvisionReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_ExchangeOfficeProvision";
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().ExchangeOfficeProvision(reportParameters.ExchangeOfficeCode.Value, reportParameters.Date.Value);
                    break;
                case ReportType.ExchangeOfficeClient_CashDeskStateReport:
                    // Unlike the other cases, this name has no ReportDataSet_ segment. The
                    // CashDeskState layout's dataset must carry exactly this name.
                    reportDataSource.Name = "ExchangeOfficeClient_CashDeskStateReport";
                    // The fourth argument is passed as a literal null. The employee code and the
                    // cash-desk state type ID go through as they are, without .Value.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().CashDeskState(reportParameters.ExchangeOfficeCode.Value, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date.Value, null, reportParameters.ExchangeOfficeCashDeskStateTypeID);
                    break;
                case ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport1:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_BlagajnickiDnevnikDinari";
                    // From here on, office code, employee code and date go to the query without
                    // .Value, so an unset value reaches the query layer as it is.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().BlagajnickiDnevnikDinari(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport2:
                    // Same dataset name and same query as Report1. The two reports differ only in
                    // their layout.
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_BlagajnickiDnevnikDinari";
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().BlagajnickiDnevnikDinari(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_KnjigovodstveniIzvestaj";
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().KnjigovodstveniIzvestaj(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajInterniReport:
                    // Uses the same dataset name as KnjigovodstveniIzvestajReport but fills it
                    // from the separate KnjigovodstveniIzvestajInterni query. Both layouts
                    // therefore declare a dataset under this one name.
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_KnjigovodstveniIzvestaj";
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().KnjigovodstveniIzvestajInterni(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_MinMaxDinariReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_MinMax";
                    // Takes only the office code and the date, matching the three parameters built
                    // for this report.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().ExchangeOfficeMinMax(reportParameters.ExchangeOfficeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_PregledProdajaBanciPoObaveziReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_PregledProdajaBanciPoObavezi";
                    // StartDate and EndDate are the values the layout shows as DateFrom and
                    // DateTo. The query receives them as they are.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().PregledProdajaBanciPoObavezi(reportParameters.ExchangeOfficeCode, reportParameters.StartDate, reportParameters.EndDate);
                    break;
                case ReportType.ExchangeOfficeClient_PregledProdajaBanciProcenatReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_PregledProdajaBanciProcenat";
                    // Argument order is office code, market code, start date, end date. The market
                    // code is the only filter here that the other period report lacks.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().PregledProdajaBanciProcenat(reportParameters.ExchangeOfficeCode, reportParameters.LegalEntityExchangeMarketCode, reportParameters.StartDate, reportParameters.EndDate);
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport1:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_ZbirniDnevnikBlagajne";
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().ZbirniDnevnikBlagajne(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport2:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_ZbirniDnevnikBlagajne";
                    // Same dataset name and query as ZbirniDnevnikBlagajneReport1; only the layout
                    // chosen in GetReportName differs.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().ZbirniDnevnikBlagajne(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneVanOpticajneOsteceneReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_ZbirniDnevnikBlagajneVanOpticajneOstecene";
                    // This report has its own dataset name and query. The parameters it passes are
                    // the usual office, employee and date.
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().ZbirniDnevnikBlagajneVanOpticajneOstecene(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                case ReportType.ExchangeOfficeClient_DnevnikTransakcijaReport:
                    reportDataSource.Name = "ExchangeOfficeClientReportDataSet_DnevnikTransakcija";
                    reportDataSource.Value = new ExchangeOfficeClientReportControler().DnevnikTransakcija(reportParameters.ExchangeOfficeCode, reportParameters.ExchangeOfficeEmployeeCode, reportParameters.Date);
                    break;
                default:
                    break;
            }
            // Returned even when no case matched, so callers always get an object back. For an
            // unhandled type it carries no name and no data.
            return reportDataSource;
        }
    }
}
