// Stand-in for Microsoft.Reporting.WinForms.ReportDataSource (report viewer): the rows (a
// DataTable) for the layout's data set of the same name.
namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
