/*
 * Builds a printable invoice from a local RDLC report. On first load it reads the signed-in user
 * from session, limits the invoice lookup to that user's own records unless they are an admin or a
 * manager, fills a table of line items and sets the report's header parameters. While filling the
 * table, each item's PRICE is added into the total passed by ref, and that total feeds the
 * "BangChu" parameter. The print handler sets no data of its own: it renders whatever the viewer's
 * local report holds to PDF, copies the pages into a second PDF that carries a print script, and
 * points the frmPrint frame at that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Reporting.WebForms;

using iTextSharp.text;
using iTextSharp.text.pdf;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using System.Data;

namespace Web.Invoice
{
public partial class InvoiceReport : System.Web.UI.Page
{
    /// <summary>
    /// Read from session only on the first request, so it stays null during postbacks such as
    /// print_Click.
    /// </summary>
    private USER user;
    private string requestEdit = string.Empty;
    /// <summary>
    /// Null means no owner filter; a user ID restricts the lookup to invoices assigned to that
    /// user.
    /// </summary>
    private long? assignedToID = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip the report setup entirely.
        if (!IsPostBack)
        {
            assignedToID = null;
            user = (USER)Session["User"];
            // With no user in session nothing is bound and the viewer stays empty.
            if (user != null)
            {
                var role = RoleService.GetRoleByID(user.ROLE_ID.Value);
                // Example: IS_ADMIN false and a role with IS_MANAGER false gives assignedToID =
                // user.ID; if either flag is true it stays null.
                if (!(user.IS_ADMIN.Value || role.IS_MANAGER)) assignedToID = user.ID;

                var invoice_id = Request.QueryString["InvoiceID"];

                // A missing InvoiceID converts to 0, and a non-numeric one throws FormatException.
                var model = InvoiceService.GetInvoiceDetailByID(Convert.ToInt64(invoice_id), assignedToID);
                ReportViewer1.ProcessingMode = ProcessingMode.Local;
                ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/Report_Template/Report1.rdlc");

                Web.Report_Template.DataSet1 ds = new Web.Report_Template.DataSet1();
                // The column names and types here are what the report's fields bind to, under the
                // data source name "DataSet1" given below.
                DataTable table = ds.Tables.Add("ChungTu");
                table.Columns.Add("ITEM", typeof(String));
                table.Columns.Add("DESCRIPTION", typeof(String));
                table.Columns.Add("UNIT_PRICE", typeof(double));
                table.Columns.Add("QUANTITY", typeof(double));
                table.Columns.Add("AMOUNT", typeof(double));

                // Starts at 0 rather than null, because adding to a null nullable double keeps the
                // result null.
                double? thanhtien = 0;
                table = GetItemListDataTable(model.ITEM_ID, table, ref thanhtien);

                var parameter = new List<ReportParameter>();
                ReportParameter reportParameter = null;

                reportParameter = new ReportParameter("CustomerName", model.CONTACT_NAME);
                parameter.Add(reportParameter);

                reportParameter = new ReportParameter("CompanyName", model.ORGANIZATION_NAME);
                parameter.Add(reportParameter);

                reportParameter = new ReportParameter("PostalCode", model.HOME_POSTAL_CODE);
                parameter.Add(reportParameter);

                reportParameter = new ReportParameter("Address", model.OFFICE_ADDRESS);
                parameter.Add(reportParameter);

                reportParameter = new ReportParameter("ContactNumber", model.PHONE_MOBILE);
                parameter.Add(reportParameter);


                DateTime CreatedDay = DateTime.Now;
                // Day/month/year with no zero padding, so single-digit days and months print as
                // one digit.
                reportParameter = new ReportParameter("DATE", CreatedDay.Day + "/" + CreatedDay.Month + "/" + CreatedDay.Year);
                parameter.Add(reportParameter);

                // Throws InvalidOperationException if the invoice has no due date.
                DateTime Date = model.DUE_DATE.Value;
                reportParameter = new ReportParameter("VALID_UNTIL", Date.Day + "/" + Date.Month + "/" + Date.Year);
                parameter.Add(reportParameter);

                reportParameter = new ReportParameter("ORDER", model.INVOICE_NUMBER);
                parameter.Add(reportParameter);

                var dt = new Web.Report_Template.DocTien();
                reportParameter = new ReportParameter("BangChu", dt.DocTienBangChu(Convert.ToDouble(thanhtien), " đồng"));
                parameter.Add(reportParameter);

                this.ReportViewer1.LocalReport.SetParameters(parameter);

                // Clearing first leaves exactly one "DataSet1" source bound.
                this.ReportViewer1.LocalReport.DataSources.Clear();

                ReportDataSource ChungTu = new ReportDataSource("DataSet1", table);
                this.ReportViewer1.LocalReport.DataSources.Add(ChungTu);

                this.ReportViewer1.LocalReport.Refresh();
                this.ReportViewer1.DataBind();
            }
        }
    }

    /// <summary>
    /// Appends one row per item detail to the table it is given and returns that same table. A null
    /// list leaves both the table and the total unchanged.
    /// </summary>
    private DataTable GetItemListDataTable(long? itemID, DataTable dt, ref double? thanhtien)
    {
        var item_detail_list = ItemService.GetListItemDetailByItemID(itemID);
        if (item_detail_list != null)
        {
            for(int i = 0; i < item_detail_list.Count; i++)
            {
                var o = item_detail_list[i];
                DataRow myRow = dt.NewRow();
                // ITEM is the 1-based position in the list, not an ID.
                myRow["ITEM"] = i + 1;
                myRow["DESCRIPTION"] = o.DESCRIPTION;
                myRow["UNIT_PRICE"] = o.UNIT_PRICE;
                myRow["QUANTITY"] = o.QUANTITY;
                myRow["AMOUNT"] = o.PRICE;
                // The total sums AMOUNT (PRICE), not UNIT_PRICE times QUANTITY. Example: prices
                // 100 and 250 give 350.
                thanhtien = thanhtien + o.PRICE;
                dt.Rows.Add(myRow);
            }
        }
        return dt;
    } 

    protected void print_Click(object sender, EventArgs e)
        {
            Warning[] warnings;
            string[] streamIds;
            string mimeType;
            string encoding;
            string extension;

            // Render the report to a byte array 
            byte[] bytes = ReportViewer1.LocalReport.Render(
               "PDF",
               null,
               out mimeType,
               out encoding,
               out extension,
               out streamIds,
               out warnings
            );

            // Each print writes its own files, so two users printing at once keep their own invoice.
            string output = HttpContext.Current.Server.MapPath("output" + Guid.NewGuid().ToString("N") + ".pdf");
            // A relative name, so MapPath places the file beside this page and the same name works
            // as the frame's src.
            string printFile = "Print" + Guid.NewGuid().ToString("N") + ".pdf";
            // The using block closes the file before PdfReader opens it.
            using (FileStream fs = new FileStream(output, FileMode.Create))
                fs.Write(bytes, 0, bytes.Length);


            Document pdfDoc = new Document(PageSize.A4);
            PdfReader reader = new PdfReader(output);
            FileStream printStream = new FileStream(HttpContext.Current.Server.MapPath(printFile), FileMode.Create);
            try
            {
                PdfWriter PdfWriter = PdfWriter.GetInstance(pdfDoc, printStream);
                pdfDoc.Open();
                PdfContentByte cb = PdfWriter.DirectContent;
                int oldIndex = 0; int i = 0;
                int n = reader.NumberOfPages;

                // get the page size 
                Rectangle pageSize = reader.GetPageSize(1);
                float width = pageSize.Width;
                float height = pageSize.Height;


                // oldIndex is incremented before the import because PDF page numbers start at 1.
                // Example: n = 2 imports pages 1 and 2, each stamped at the origin of a new A4
                // page.
                while (oldIndex < n)
                {
                    pdfDoc.NewPage();
                    i++; oldIndex++;

                    PdfImportedPage page = PdfWriter.GetImportedPage(reader, oldIndex);
                    cb.AddTemplate(page, 0, 0);


                }

                // Document-level JavaScript asks the PDF viewer to print when the file opens.
                PdfAction ac = PdfAction.JavaScript("this.print(true);\r", PdfWriter);

                PdfWriter.AddJavaScript(ac);

                // Closing the document writes the output and must come before printStream is
                // closed in finally.
                pdfDoc.Close();
            }
            finally
            {
                // The reader is released before output is deleted so the file is no longer held
                // open. The print file is left on disk for the frame to load.
                reader.Close();
                printStream.Close();
                File.Delete(output);
            }

            frmPrint.Attributes["src"] = printFile;

        }
}
}
