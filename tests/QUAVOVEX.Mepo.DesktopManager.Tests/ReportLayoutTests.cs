/*
 * Checks every report layout file against the typed data table and data-source name that its
 * report is given. Each test case loads one layout as plain XML and matches its elements by local
 * name, so the layout's namespace does not matter. The expected column list is read from a fresh
 * instance of the generated table type, so a column added to or removed from the data set fails
 * every layout that uses that table until the layout follows. The layout folder is found once per
 * test run, by walking up from the test binaries' directory.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QUAVOVEX.Db.Mepo;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    public class ReportLayoutTests
    {
        /// <summary>
        /// Resolved once, when the class is first used, and shared by every case of the theory.
        /// </summary>
        private static readonly string ReportFolder = FindReportFolder();

        private static string FindReportFolder()
        {
            string dir = AppContext.BaseDirectory;
            // The directory's trailing separator is trimmed first; otherwise GetDirectoryName
            // would return the same folder and the loop would never climb. If no ancestor holds
            // the folder, the loop reaches the root, GetDirectoryName returns null, and
            // Path.Combine throws ArgumentNullException.
            while (!Directory.Exists(Path.Combine(dir, "QUAVOVEX")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            // Every layout lives directly in this folder as "ExchangeOfficeClient.<report>.rdlc".
            return Path.Combine(dir, "QUAVOVEX", "Mepo", "DesktopManager", "ReportViewer", "Report");
        }

        /// <summary>
        /// The layout and data-source names and the parameters are those ReportViewerController
        /// builds for the report; the data set's fields are the columns of the table the report
        /// gets, and the table shows each of them.
        /// </summary>
        [Theory]
        [InlineData("ExchangeRateListReport", "ExchangeOfficeClientReportDataSet_ExchangeRateList", typeof(ExchangeOfficeClientReportDataSet.ExchangeRateListDataTable), "Date")]
        [InlineData("ExchangeOfficeExchangeRateListReport", "ExchangeOfficeClientReportDataSet_ExchangeOfficeExchangeRateList", typeof(ExchangeOfficeClientReportDataSet.ExchangeOfficeExchangeRateListDataTable), "ExchangeOfficeCode,ExchangeOfficeName,Date")]
        [InlineData("ExchangeOfficeProvisionReport", "ExchangeOfficeClientReportDataSet_ExchangeOfficeProvision", typeof(ExchangeOfficeClientReportDataSet.ExchangeOfficeProvisionDataTable), "ExchangeOfficeCode,ExchangeOfficeName,Date")]
        [InlineData("CashDeskStateReport", "ExchangeOfficeClient_CashDeskStateReport", typeof(ExchangeOfficeClientReportDataSet.CashDeskStateDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date,ExchangeOfficeCashDeskStateTypeID")]
        [InlineData("BlagajnickiDnevnikDinariReport1", "ExchangeOfficeClientReportDataSet_BlagajnickiDnevnikDinari", typeof(ExchangeOfficeClientReportDataSet.BlagajnickiDnevnikDinariDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        [InlineData("BlagajnickiDnevnikDinariReport2", "ExchangeOfficeClientReportDataSet_BlagajnickiDnevnikDinari", typeof(ExchangeOfficeClientReportDataSet.BlagajnickiDnevnikDinariDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        [InlineData("KnjigovodstveniIzvestajReport", "ExchangeOfficeClientReportDataSet_KnjigovodstveniIzvestaj", typeof(ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        [InlineData("KnjigovodstveniIzvestajInterniReport", "ExchangeOfficeClientReportDataSet_KnjigovodstveniIzvestaj", typeof(ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajInterniDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        [InlineData("MinMaxDinariReport", "ExchangeOfficeClientReportDataSet_MinMax", typeof(ExchangeOfficeClientReportDataSet.ExchangeOfficeMinMaxDataTable), "ExchangeOfficeCode,ExchangeOfficeName,Date")]
        [InlineData("PregledProdajaBanciPoObaveziReport", "ExchangeOfficeClientReportDataSet_PregledProdajaBanciPoObavezi", typeof(ExchangeOfficeClientReportDataSet.PregledProdajaBanciPoObaveziDataTable), "ExchangeOfficeCode,ExchangeOfficeName,DateFrom,DateTo")]
        [InlineData("PregledProdajaBanciProcenatReport", "ExchangeOfficeClientReportDataSet_PregledProdajaBanciProcenat", typeof(ExchangeOfficeClientReportDataSet.PregledProdajaBanciProcenatDataTable), "ExchangeOfficeCode,ExchangeOfficeName,DateFrom,DateTo,LegalEntityExchangeMarketCode,LegalEntityExchangeMarketName")]
        [InlineData("ZbirniDnevnikBlagajneReport1", "ExchangeOfficeClientReportDataSet_ZbirniDnevnikBlagajne", typeof(ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        [InlineData("ZbirniDnevnikBlagajneReport2", "ExchangeOfficeClientReportDataSet_ZbirniDnevnikBlagajne", typeof(ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        [InlineData("ZbirniDnevnikBlagajneVanOpticajneOsteceneReport", "ExchangeOfficeClientReportDataSet_ZbirniDnevnikBlagajneVanOpticajneOstecene", typeof(ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneVanOpticajneOsteceneDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        [InlineData("DnevnikTransakcijaReport", "ExchangeOfficeClientReportDataSet_DnevnikTransakcija", typeof(ExchangeOfficeClientReportDataSet.DnevnikTransakcijaDataTable), "ExchangeOfficeCode,ExchangeOfficeName,ExchangeOfficeEmployeeCode,ExchangeOfficeEmployeeName,Date")]
        public void LayoutDeclaresTheColumnsOfItsReportsTable(string report, string dataSourceName, Type tableType, string parameters)
        {
            // The report argument becomes the middle part of the file name; for example,
            // "MinMaxDinariReport" loads "ExchangeOfficeClient.MinMaxDinariReport.rdlc".
            XDocument layout = XDocument.Load(Path.Combine(ReportFolder, "ExchangeOfficeClient." + report + ".rdlc"));
            // Elements are matched on their local name only, so the layout's default namespace
            // need not be written into every query. Results come back in document order, which the
            // ordered comparisons below rely on.
            Func<string, XElement[]> named = name => layout.Descendants().Where(x => x.Name.LocalName == name).ToArray();
            // Columns are taken from a new, empty instance of the generated table, in the order
            // the data set declares them.
            var columns = ((DataTable)Activator.CreateInstance(tableType)).Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();

            // The layout may declare exactly one data set; Single throws if there are none or
            // several. Its name must match the data-source name the report is bound to. The two
            // "Report1"/"Report2" pairs share one name.
            Assert.Equal(dataSourceName, (string)named("DataSet").Single().Attribute("Name"));
            // Fields must list the table's columns in the same order and with nothing extra.
            Assert.Equal(columns, named("Field").Select(x => (string)x.Attribute("Name")));
            // Each field's DataField must name its column in the same order, so a field cannot
            // point at a renamed column.
            Assert.Equal(columns, named("DataField").Select(x => x.Value));
            // The layout may hold only one table, and that table must read from the declared data
            // set.
            Assert.Equal(dataSourceName, named("Tablix").Single().Elements().Single(x => x.Name.LocalName == "DataSetName").Value);
            // Only cell expressions that start with "=Fields!" are compared, so static captions
            // and expressions built from parameters are ignored. Each column must therefore be
            // shown exactly once, in column order.
            Assert.Equal(columns.Select(x => "=Fields!" + x + ".Value"), named("Value").Select(x => x.Value).Where(x => x.StartsWith("=Fields!")));
            // The parameters are compared in declaration order. For example,
            // "ExchangeOfficeCode,ExchangeOfficeName,Date" requires exactly those three, in that
            // order.
            Assert.Equal(parameters.Split(','), named("ReportParameter").Select(x => (string)x.Attribute("Name")));
            // Fifteen layouts match the fifteen cases above, so adding a layout without adding a
            // case here fails every case.
            Assert.Equal(15, Directory.GetFiles(ReportFolder, "*.rdlc").Length);
        }
    }
}
