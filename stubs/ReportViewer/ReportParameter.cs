// Stand-in for Microsoft.Reporting.WinForms.ReportParameter (report viewer): a named value for a
// parameter the layout declares.
using System.Collections.Specialized;

namespace Microsoft.Reporting.WinForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            this.Name = name;
            this.Values = new StringCollection { value };
        }

        public string Name { get; set; }

        public StringCollection Values { get; private set; }
    }
}
