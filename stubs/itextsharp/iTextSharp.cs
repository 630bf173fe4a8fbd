// Stand-in for iTextSharp 5 (iTextSharp.text, iTextSharp.text.pdf): the members this CRM calls, handing on to PDFsharp.
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace iTextSharp.text
{
    public class Rectangle
    {
        public Rectangle(float width, float height) { Width = width; Height = height; }
        public float Width { get; }
        public float Height { get; }
    }

    public static class PageSize
    {
        public static readonly Rectangle A4 = new Rectangle(595, 842);
    }

    public class Document
    {
        internal PdfDocument Pdf = new PdfDocument();
        internal Stream Output;
        internal string JavaScript;

        /// <summary>
        /// The page size is ignored in this stub, unlike iTextSharp, where it sets the size of the
        /// pages the document creates.
        /// </summary>
        public Document(Rectangle pageSize) { }

        public void Open() { }

        public bool NewPage() { return true; }

        public void Close()
        {
            if (JavaScript != null)
            {
                var action = new PdfDictionary(Pdf);
                action.Elements["/S"] = new PdfName("/JavaScript");
                action.Elements["/JS"] = new PdfString(JavaScript);
                Pdf.Internals.Catalog.Elements["/OpenAction"] = action;
            }
            Pdf.Save(Output, true);
        }
    }
}

namespace iTextSharp.text.pdf
{
    public class PdfReader
    {
        internal PdfDocument Pdf;

        public PdfReader(string filename) { Pdf = PdfSharp.Pdf.IO.PdfReader.Open(filename, PdfDocumentOpenMode.Import); }

        // PDFsharp reads the file whole and closes it, so there is nothing left to release.
        public void Close() { }

        public int NumberOfPages { get { return Pdf.PageCount; } }

        public Rectangle GetPageSize(int pageNumber)
        {
            var page = Pdf.Pages[pageNumber - 1];
            return new Rectangle((float)page.Width.Point, (float)page.Height.Point);
        }
    }

    public class PdfWriter
    {
        Document document;

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            document.Output = os;
            return new PdfWriter { document = document };
        }

        public PdfContentByte DirectContent { get { return new PdfContentByte { Document = document }; } }

        public PdfImportedPage GetImportedPage(PdfReader reader, int pageNumber) { return new PdfImportedPage { Page = reader.Pdf.Pages[pageNumber - 1] }; }

        public void AddJavaScript(PdfAction js) { document.JavaScript = js.Code; }
    }

    public class PdfContentByte
    {
        internal Document Document;

        /// <summary>
        /// This stub appends the imported page itself as a new page and ignores x and y, unlike
        /// iTextSharp, which draws the template at that offset on the current page.
        /// </summary>
        public void AddTemplate(PdfTemplate template, float x, float y) { Document.Pdf.AddPage(template.Page); }
    }

    public class PdfTemplate
    {
        internal PdfPage Page;
    }

    public class PdfImportedPage : PdfTemplate { }

    public class PdfAction
    {
        internal string Code;

        public static PdfAction JavaScript(string code, PdfWriter writer) { return new PdfAction { Code = code }; }
    }
}
