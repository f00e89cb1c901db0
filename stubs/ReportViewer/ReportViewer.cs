// Stand-in for the Microsoft.Reporting.WinForms.ReportViewer control (report viewer): on refresh
// it checks the data sources against the data set the layout declares, and shows the parameter
// values and the rows of the data set's fields in a grid.
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        private readonly Label parameterLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false };

        public ReportViewer()
        {
            this.LocalReport = new LocalReport();
            this.Controls.Add(this.grid);
            this.Controls.Add(this.parameterLabel);
        }

        public LocalReport LocalReport { get; private set; }

        public void RefreshReport()
        {
            // Only a layout with exactly one data set works in this stub, and its checks throw
            // from RefreshReport, unlike the real ReportViewer, which handles several data sets
            // and shows processing errors inside the control.
            XElement dataSet = LocalReport.Named(this.LocalReport.LoadLayout(), "DataSet").Single();
            string dataSetName = (string)dataSet.Attribute("Name");
            ReportDataSource other = this.LocalReport.DataSources.FirstOrDefault(x => x.Name != dataSetName);
            if (other != null)
            {
                throw new InvalidOperationException("The report has no data set '" + other.Name + "'.");
            }
            ReportDataSource source = this.LocalReport.DataSources.FirstOrDefault();
            if (source == null)
            {
                throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + dataSetName + "'.");
            }

            DataTable table = (DataTable)source.Value;
            this.grid.DataSource = null;
            this.grid.Columns.Clear();
            foreach (XElement field in LocalReport.Named(dataSet, "Field"))
            {
                string column = LocalReport.Named(field, "DataField").Single().Value;
                if (!table.Columns.Contains(column))
                {
                    throw new InvalidOperationException("The data source '" + dataSetName + "' has no field '" + column + "'.");
                }
                this.grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = column, HeaderText = (string)field.Attribute("Name") });
            }
            this.grid.DataSource = table;
            this.parameterLabel.Text = string.Join("   ", this.LocalReport.Parameters.Select(x => x.Name + ": " + x.Values[0]));
        }
    }
}
