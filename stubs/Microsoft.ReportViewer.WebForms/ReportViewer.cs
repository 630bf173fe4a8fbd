// Stand-in for Microsoft ReportViewer (Microsoft.Reporting.WebForms): reads the .rdlc, shows the parameters and rows as HTML, renders them to PDF through PDFsharp.
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>
    /// The library's enum also has Remote. This stub offers only Local.
    /// </summary>
    public enum ProcessingMode { Local }

    public class ReportViewer : WebControl
    {
        public ProcessingMode ProcessingMode { get; set; }
        public LocalReport LocalReport { get; } = new LocalReport();

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override object SaveViewState() { return new object[] { base.SaveViewState(), LocalReport.Save() }; }

        protected override void LoadViewState(object savedState)
        {
            var state = (object[])savedState;
            base.LoadViewState(state[0]);
            LocalReport.Load((object[])state[1]);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (LocalReport.ReportPath == null) return;
            List<string> lines; List<string[]> rows;
            LocalReport.Read(out lines, out rows);
            foreach (var line in lines) writer.Write("<p>" + HttpUtility.HtmlEncode(line) + "</p>");
            writer.Write("<table border=\"1\">");
            foreach (var row in rows) writer.Write("<tr><td>" + string.Join("</td><td>", row.Select(HttpUtility.HtmlEncode)) + "</td></tr>");
            writer.Write("</table>");
        }
    }

    public class LocalReport
    {
        readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        static LocalReport() { GlobalFontSettings.FontResolver = new DejaVuFontResolver(); }

        public string ReportPath { get; set; }
        public List<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var p in parameters) this.parameters[p.Name] = p.Value;
        }

        /// <summary>
        /// Does nothing here, whereas the library's Refresh reprocesses the report with its current
        /// data.
        /// </summary>
        public void Refresh() { }

        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // Ignores format and deviceInfo and always returns a PDF made of parameter lines and a
            // table. The library renders the report's layout in the requested format.
            mimeType = "application/pdf"; encoding = null; fileNameExtension = "pdf"; streams = new string[0]; warnings = new Warning[0];
            List<string> lines; List<string[]> rows;
            Read(out lines, out rows);
            var pdf = new PdfDocument();
            var font = new XFont("DejaVu Sans", 9, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEmbedding.EmbedCompleteFontFile));
            var weights = rows[0].Select((f, i) => rows.Max(r => r[i].Length) + 6.0).ToArray();
            XGraphics g = null;
            double y = 0, width = 0;
            foreach (var row in lines.Select(l => new[] { l }).Concat(rows))
            {
                if (g == null || y > pdf.Pages[pdf.PageCount - 1].Height.Point - 40)
                {
                    g?.Dispose();
                    var page = pdf.AddPage();
                    g = XGraphics.FromPdfPage(page);
                    y = 40; width = page.Width.Point - 80;
                }
                double x = 40;
                for (int i = 0; i < row.Length; i++)
                {
                    double w = row.Length == 1 ? width : width * weights[i] / weights.Sum();
                    var cell = new XRect(x, y, w - 4, 14);
                    x += w;
                    g.Save(); g.IntersectClip(cell);
                    g.DrawString(row[i], font, XBrushes.Black, cell, XStringFormats.TopLeft);
                    g.Restore();
                }
                y += 16;
            }
            g.Dispose();
            var output = new MemoryStream();
            pdf.Save(output, false);
            return output.ToArray();
        }

        internal void Read(out List<string> lines, out List<string[]> rows)
        {
            var rdl = XDocument.Load(ReportPath).Descendants().ToList();
            lines = rdl.Where(e => e.Name.LocalName == "ReportParameter").Select(e =>
            {
                var name = (string)e.Attribute("Name");
                var prompt = e.Elements().FirstOrDefault(x => x.Name.LocalName == "Prompt");
                string value;
                parameters.TryGetValue(name, out value);
                return (prompt == null ? name : prompt.Value) + ": " + value;
            }).ToList();
            var dataSet = rdl.First(e => e.Name.LocalName == "DataSet");
            var fields = dataSet.Descendants().Where(e => e.Name.LocalName == "Field").Select(e => (string)e.Attribute("Name")).ToArray();
            rows = new List<string[]> { fields };
            var source = DataSources.FirstOrDefault(d => d.Name == (string)dataSet.Attribute("Name"));
            if (source == null) return;
            foreach (DataRow r in source.Value.Rows)
                rows.Add(fields.Select(f => r[f] is double ? ((double)r[f]).ToString("#,0.##", CultureInfo.InvariantCulture) : r[f].ToString()).ToArray());
        }

        internal object[] Save()
        {
            var tables = DataSources.Select(d =>
            {
                var xml = new StringWriter();
                d.Value.WriteXml(xml, XmlWriteMode.WriteSchema);
                return new[] { d.Name, xml.ToString() };
            });
            return new object[] { ReportPath, parameters.SelectMany(p => new[] { p.Key, p.Value }).ToArray(), tables.SelectMany(t => t).ToArray() };
        }

        internal void Load(object[] state)
        {
            ReportPath = (string)state[0];
            var p = (string[])state[1];
            for (int i = 0; i < p.Length; i += 2) parameters[p[i]] = p[i + 1];
            var t = (string[])state[2];
            for (int i = 0; i < t.Length; i += 2)
            {
                var table = new DataTable();
                table.ReadXml(new StringReader(t[i + 1]));
                DataSources.Add(new ReportDataSource(t[i], table));
            }
        }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value) { Name = name; Value = value; }
        /// <summary>
        /// Internal and single-valued here. The library's ReportParameter exposes a public Name and
        /// a Values collection.
        /// </summary>
        internal string Name { get; }
        internal string Value { get; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable value) { Name = name; Value = value; }
        /// <summary>
        /// Internal here, while the library's ReportDataSource exposes Name and Value publicly.
        /// </summary>
        internal string Name { get; }
        internal DataTable Value { get; }
    }

    /// <summary>
    /// Empty here. The library's Warning carries a code, a message and a severity.
    /// </summary>
    public class Warning { }

    class DejaVuFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) { return new FontResolverInfo("DejaVuSans"); }

        public byte[] GetFont(string faceName) { return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"); }
    }
}
