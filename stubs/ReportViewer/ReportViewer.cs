// Stand-in for Microsoft.Reporting.WebForms (ReportViewer), which no package registry here serves.
// It is not a report renderer: it loads the report definition (.rdlc) at LocalReport.ReportPath, writes the
// report's parameters with their values, then each data set of the definition as an HTML table of the fields
// that the definition lists, taken from the data source of the same name. As in the real viewer, a missing
// definition, a parameter that the definition does not declare, or a data set without a data source is an error.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer : WebControl
    {
        public ReportViewer() : base(HtmlTextWriterTag.Div)
        {
            LocalReport = new LocalReport();
        }

        public LocalReport LocalReport { get; private set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Html is set only by LocalReport.Refresh, so before a Refresh this writes nothing
            // into the div, whereas the real viewer processes the report itself when the page
            // renders.
            writer.Write(LocalReport.Html);
        }
    }

    public class LocalReport
    {
        readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public LocalReport()
        {
            DataSources = new List<ReportDataSource>();
        }

        public string ReportPath { get; set; }
        /// <summary>
        /// Stored but never read in this stub; the real LocalReport uses it to decide whether
        /// hyperlink actions in the report may be followed.
        /// </summary>
        public bool EnableHyperlinks { get; set; }
        public List<ReportDataSource> DataSources { get; private set; }
        internal string Html { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            IEnumerable<string> declared = Elements(Load(), "ReportParameter").Select(p => (string)p.Attribute("Name"));
            foreach (ReportParameter p in values)
            {
                if (!declared.Contains(p.Name))
                    throw new InvalidOperationException(string.Format("An attempt was made to set a report parameter '{0}' that is not defined in this report.", p.Name));
                parameters.RemoveAll(q => q.Name == p.Name);
                parameters.Add(p);
            }
        }

        public void Refresh()
        {
            StringBuilder html = new StringBuilder("<table class=\"report-parameters\">");
            foreach (ReportParameter p in parameters)
                html.AppendFormat("<tr><th>{0}</th><td>{1}</td></tr>", p.Name, HttpUtility.HtmlEncode(p.Values[0]));
            html.Append("</table>");
            foreach (XElement set in Elements(Load(), "DataSet"))
            {
                string name = (string)set.Attribute("Name");
                ReportDataSource source = DataSources.FirstOrDefault(d => d.Name == name);
                if (source == null)
                    throw new InvalidOperationException(string.Format("A data source instance has not been supplied for the data source '{0}'.", name));
                List<XElement> fields = Elements(set, "Field").ToList();
                html.AppendFormat("<table class=\"report-data\" id=\"{0}\"><tr>", name);
                foreach (XElement field in fields)
                    html.AppendFormat("<th>{0}</th>", field.Attribute("Name").Value);
                html.Append("</tr>");
                foreach (DataRow row in source.Value.Rows)
                {
                    html.Append("<tr>");
                    foreach (XElement field in fields)
                        html.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(Convert.ToString(row[Elements(field, "DataField").First().Value])));
                    html.Append("</tr>");
                }
                html.Append("</table>");
            }
            Html = html.ToString();
        }

        XDocument Load()
        {
            if (!File.Exists(ReportPath))
                throw new FileNotFoundException("The report definition for report '" + ReportPath + "' has not been specified.", ReportPath);
            return XDocument.Load(ReportPath);
        }

        static IEnumerable<XElement> Elements(XContainer parent, string name)
        {
            return parent.Descendants().Where(e => e.Name.LocalName == name);
        }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; private set; }
        public DataTable Value { get; private set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; private set; }
        public List<string> Values { get; private set; }
    }
}
