/*
 * A maximized Windows Forms window filled by a ReportViewer that runs a local report. The
 * constructor picks the layout source, sets the parameters and replaces any data sources with the
 * single one given. The report is rendered only when the form loads.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace QUAVOVEX.Mepo.DesktopManager.ReportViewer.UI
{
    /// <summary>
    /// Shows one report: its layout (a manifest resource of this assembly, or a file), the
    /// parameter values and the data.
    /// </summary>
    public class ReportForm : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer;

        public ReportForm(string reportPath, ICollection<ReportParameter> reportParameters, ReportDataSource reportDataSource)
        {
            this.Text = "Извештај";
            this.WindowState = FormWindowState.Maximized;
            this.reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            this.reportViewer.Dock = DockStyle.Fill;
            // A string naming an existing file is loaded as a file. Any other string, including a
            // file path that does not exist, is taken as the name of an embedded resource.
            if (File.Exists(reportPath))
                this.reportViewer.LocalReport.ReportPath = reportPath;
            else
                this.reportViewer.LocalReport.ReportEmbeddedResource = reportPath;
            this.reportViewer.LocalReport.SetParameters(reportParameters);
            // Clearing first leaves the given source as the report's only data source.
            this.reportViewer.LocalReport.DataSources.Clear();
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource);
            this.Controls.Add(this.reportViewer);
            this.Load += this.ReportForm_Load;
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            // Rendering starts when the form first loads, after the constructor has set the
            // layout, parameters and data.
            this.reportViewer.RefreshReport();
        }
    }
}
