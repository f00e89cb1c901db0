// Stand-in for Microsoft.Reporting.WinForms.LocalReport (report viewer): loads the RDLC layout
// from a file or from a manifest resource of the assembly that names it, and takes only the
// parameters the layout declares.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        private string reportPath;
        private string reportEmbeddedResource;
        private Assembly resourceAssembly;

        public LocalReport()
        {
            this.DataSources = new Collection<ReportDataSource>();
            this.Parameters = new List<ReportParameter>();
        }

        public string ReportPath
        {
            get { return this.reportPath; }
            set
            {
                this.reportPath = value;
                this.reportEmbeddedResource = null;
            }
        }

        /// <summary>
        /// The resource is looked up in the assembly that sets the name.
        /// </summary>
        public string ReportEmbeddedResource
        {
            get { return this.reportEmbeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.reportEmbeddedResource = value;
                this.resourceAssembly = Assembly.GetCallingAssembly();
                this.reportPath = null;
            }
        }

        /// <summary>
        /// This stub keeps the data sources in a plain Collection of ReportDataSource, where the
        /// report viewer's LocalReport types this property as ReportDataSourceCollection.
        /// </summary>
        public Collection<ReportDataSource> DataSources { get; private set; }

        internal List<ReportParameter> Parameters { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            List<string> declared = Named(this.LoadLayout(), "ReportParameter").Select(x => (string)x.Attribute("Name")).ToList();
            foreach (ReportParameter parameter in parameters)
            {
                if (!declared.Contains(parameter.Name))
                {
                    throw new ArgumentException("An attempt was made to set a report parameter '" + parameter.Name + "' that is not defined in this report.");
                }
                this.Parameters.RemoveAll(x => x.Name == parameter.Name);
                this.Parameters.Add(parameter);
            }
        }

        internal XDocument LoadLayout()
        {
            Stream stream = null;
            if (this.reportPath != null)
            {
                stream = File.OpenRead(this.reportPath);
            }
            else if (this.reportEmbeddedResource != null)
            {
                stream = this.resourceAssembly.GetManifestResourceStream(this.reportEmbeddedResource);
            }
            if (stream == null)
            {
                throw new InvalidOperationException("The report definition '" + (this.reportPath ?? this.reportEmbeddedResource) + "' has not been found.");
            }
            using (stream)
            {
                return XDocument.Load(stream);
            }
        }

        internal static IEnumerable<XElement> Named(XContainer container, string localName)
        {
            return container.Descendants().Where(x => x.Name.LocalName == localName);
        }
    }
}
