/*
 * Drives the invoice pages through logged-in Browser sessions and checks the results through the
 * business services. It covers adding an invoice with two product lines, editing a draft, viewing
 * a saved invoice, listing and filtering, what a non-manager may see, and the printable report
 * with its PDF. Each test builds its own rows through the nested Data class, whose unique tag
 * keeps its names apart from rows made by other tests on the same site. Posts name plain fields by
 * their short ids and grid cells through the Row pattern, and the helpers read values back from
 * the returned Page's Fields or raw Html. Stock balances are read back after each step to show how
 * adding, drafting and saving move product quantities.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Xunit;
using static CRM.Tests.Make;

namespace CRM.Tests
{
    /// <summary>
    /// Puts the class in the xUnit "site" collection, so it does not run in parallel with other
    /// classes in that collection and shares any fixture the collection declares.
    /// </summary>
    [Collection("site")]
    public class InvoiceTests
    {
        /// <summary>
        /// Posted name of a grid cell: {0} is the zero-based row and {1} the control id. For
        /// example, row 1 and rntxtQuantity give ctl00$Con1$RadGrid1$i1$rntxtQuantity.
        /// </summary>
        const string Row = "ctl00$Con1$RadGrid1$i{0}${1}";

        // A company, its contact and two products (20 and 100 in stock) with names unique to the test; the products are dated a year back
        // so they stay off the product list's default three months, which other tests page through.
        class Data
        {
            /// <summary>
            /// Suffix for every name created here; later searches and text matches use it to pick
            /// out this instance's rows.
            /// </summary>
            public string Tag = Unique("");
            public ORGANIZATION Org;
            public CONTACT Con;
            public PRODUCT P1, P2;

            public Data()
            {
                // The organization is added first because the contact is then built from Org.ID,
                // which the test expects the add call to have filled in.
                Org = new ORGANIZATION { ORGANIZATION_NAME = "Org " + Tag, DATE_ENTERED = DateTime.Now, ASSIGN_TO = 1 };
                OrganizationService.AddNewOrganization(Org);
                Con = new CONTACT { ORGANIZATION_ID = Org.ID, SUR_NAME = "Con", NAME = Tag, PHONE_MOBILE = "0901" + Tag, DATE_ENTERED = DateTime.Now, ASSIGNED_USER_ID = 1 };
                ContactService.AddNewContact(Con, null, null, null, null, null);
                // Stock starts at 20 and 100, and the tests count down from there. The first
                // product is priced 1000 with 10 percent GST, the second 25 with none.
                P1 = Product("Laptop", 1000, 10, 20);
                P2 = Product("Mouse", 25, 0, 100);
            }

            PRODUCT Product(string name, double price, double gst, double balance)
            {
                // The description and image go into PickProduct unchanged, and the description is
                // later checked in the grid and on the report.
                var p = new PRODUCT { PRODUCT_NAME = name + " " + Tag, UNIT_PRICE = price, GST_PERCENT = gst, BALANCE = balance, DESCRIPTION = name + " of " + Tag, IMAGE = "../ProductImages/no_image_for_this_product.gif", DATE_ENTERED = DateTime.Now.AddYears(-1) };
                ProductService.AddNewProduct(p);
                return p;
            }

            /// <summary>
            /// Reads the balance again from the service instead of from p, because the pages change
            /// stock in the database and not on this object.
            /// </summary>
            public double Balance(PRODUCT p) => ProductService.GetProductByID(p.ID).BALANCE.Value;

            // An invoice made through the service: one line of the first product.
            public INVOICE Invoice(bool saved, double quantity, long assignTo = 1, long status = 1)
            {
                // Each call gets its own number through Unique, so several invoices of one Data
                // can be told apart in the list.
                var inv = new INVOICE { INVOICE_NUMBER = Unique("T-" + Tag + "-"), SAVED_STATE = saved, ORGANIZATION_ID = Org.ID, CONTACT_ID = Con.ID, STATUS_ID = status, ASSIGNED_TO = assignTo,
                    DATE_ENTERED = DateTime.Now, DATE_MODIFIED = DateTime.Now, DUE_DATE = new DateTime(2027, 1, 9), OFFICE_ADDRESS = "1 Main St " + Tag, HOME_POSTAL_CODE = "70000" };
                // PRICE is quantity × 1100, which is the unit price of 1000 plus 10 percent GST.
                // For example, quantity 2 gives 2200, the total the view and report tests expect.
                var line = new ITEM_DETAIL { PRODUCT_ID = P1.ID, QUANTITY = quantity, UNIT_PRICE = 1000, GST = 10, PRICE = quantity * 1100, DISCOUNT_PERCENT = 0, DISCOUNT_PRICE = 0 };
                // AddNewInvoice must return 1 for the test to go on; inv is returned so later
                // steps can use its ID and number.
                Assert.Equal(1, InvoiceService.AddNewInvoice(inv, new ITEM { DATE_CREATED = DateTime.Now, TOTAL_PRICE = line.PRICE }, new List<ITEM_DETAIL> { line }));
                return inv;
            }
        }

        // What the product pop-up's script fills in before it clicks btnCloseRadWin.
        static Page PickProduct(Browser b, Page p, int row, PRODUCT product) => b.Post(p, new Dictionary<string, string>
        {
            ["hdntxtCurrentRow"] = row.ToString(), ["hdntxtProductID"] = product.ID.ToString(), ["hdntxtProductName"] = product.PRODUCT_NAME, ["hdntxtProductDes"] = product.DESCRIPTION,
            ["hdntxtProductGST"] = product.GST_PERCENT.ToString(), ["hdntxtProductImage"] = product.IMAGE, ["hdntxtProductUnitPrice"] = product.UNIT_PRICE.ToString(), ["hdntxtProductBalance"] = product.BALANCE.ToString()
        }, "btnCloseRadWin");

        /// <summary>
        /// Reads the current value of a grid cell from the page's form fields, for example Cell(p,
        /// 0, "rntxtBalance").
        /// </summary>
        static string Cell(Page p, int row, string id) => p.Fields[string.Format(Row, row, id)];

        // The server ID of a link in the grid row that shows the given text.
        static string LinkInRow(Page p, string text, string link) =>
            Regex.Match(Regex.Matches(p.Html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text)).Value, "id=\"([^\"]*" + link + "[^\"]*)\"").Groups[1].Value;

        /// <summary>
        /// Builds a new invoice entirely through postbacks, from picking products to saving, then
        /// checks the stored invoice, its lines and the stock left.
        /// </summary>
        [Fact]
        public void AddInvoiceWithLinesNumbersItLeavesTheStockAndOffersToPrint()
        {
            var d = new Data();
            var tac = new TERMS_AND_CONDITIONS { NAME = "TAC " + d.Tag, DESCRIPTION = "Pay in 30 days " + d.Tag, DATE_CREATED = DateTime.Now };
            TermsAndConditionsService.AddNewTAC(tac);
            var b = new Browser();
            b.LogIn();
            // Fills row 0 with the first product, the same way the pop-up would.
            var p = PickProduct(b, b.Get("/Invoice/AddNewInvoice.aspx"), 0, d.P1);
            // Row 0 shows the product's full stock of 20 before anything is saved.
            Assert.Equal("20", Cell(p, 0, "rntxtBalance"));
            // Sets quantity 3 with total 3300 (3 × 1100) and names the quantity box as the
            // postback source, as its change would.
            p = b.Post(p, new Dictionary<string, string> { [string.Format(Row, 0, "rntxtQuantity")] = "3", [string.Format(Row, 0, "rntxtTotalPrice")] = "3300" }, "RadGrid1_i0_rntxtQuantity_0");
            // btnAddProduct adds a second grid row, and the second product is then picked into row
            // 1.
            p = PickProduct(b, b.Post(p, null, "btnAddProduct"), 1, d.P2);
            Assert.Equal(d.P2.DESCRIPTION, Cell(p, 1, "txtProductDescription"));
            // Picking a terms entry posts back, and the page copies that entry's description into
            // the text box.
            p = b.Post(p, new Dictionary<string, string> { ["ddlTermsAndConditions"] = tac.ID.ToString() }, "ddlTermsAndConditions");
            Assert.Equal(tac.DESCRIPTION, p.Fields["ctl00$Con1$txtTermsAndConditions"]);
            // Saves with organization, contact, status and dates set. Row 1 gets quantity 4 and
            // total 100, which is 4 × 25 with no GST.
            p = b.Post(p, new Dictionary<string, string>
            {
                ["hdntxtOrgID"] = d.Org.ID.ToString(), ["hdntxtOrgName"] = d.Org.ORGANIZATION_NAME, ["txtOrganizationName"] = d.Org.ORGANIZATION_NAME, ["hdntxtConID"] = d.Con.ID.ToString(),
                ["txtCustomerNo"] = "C-" + d.Tag, ["ddlStatus"] = "2", ["dpInvoiceDate"] = "2026-12-10", ["dpDueDate"] = "2027-01-09", ["txtOfficeAddress"] = "1 Main St", ["txtHomeAddress"] = "2 Side St",
                [string.Format(Row, 1, "rntxtQuantity")] = "4", [string.Format(Row, 1, "rntxtTotalPrice")] = "100"
            }, "btnTop_Save");
            // The new invoice's id is known only from the print-confirm script in the response, so
            // it is taken from there.
            var id = Regex.Match(p.Html, @"radConfirmPrint\('Do you want to print it now\? !','InvoiceReport.aspx\?InvoiceID=(\d+)','Invoices.aspx'\)").Groups[1].Value;
            var inv = InvoiceService.GetInvoiceDetailByID(long.Parse(id), null);
            Assert.True(inv.SAVED_STATE.Value);
            // A page save numbers the invoice with an INV- prefix, unlike the T- numbers the Data
            // helper gives.
            Assert.StartsWith("INV-", inv.INVOICE_NUMBER);
            // The contact name is the contact's SUR_NAME and NAME joined by a space.
            Assert.Equal(new[] { "C-" + d.Tag, d.Org.ORGANIZATION_NAME, "Con " + d.Tag, "2 Side St" }, new[] { inv.CUSTOMER_NO, inv.ORGANIZATION_NAME, inv.CONTACT_NAME, inv.HOME_ADDRESS });
            Assert.Equal(tac.ID, inv.TERMS_CONDITIONS_ID);
            var lines = ItemService.GetListItemDetailByItemID(inv.ITEM_ID);
            Assert.Equal(new double?[] { 3, 4 }, lines.Select(l => l.QUANTITY));
            Assert.Equal(new double?[] { 3300, 100 }, lines.Select(l => l.PRICE));
            // Stock falls by the saved quantities: 20 − 3 = 17 and 100 − 4 = 96.
            Assert.Equal(new[] { 17.0, 96.0 }, new[] { d.Balance(d.P1), d.Balance(d.P2) });
        }

        /// <summary>
        /// Edits a draft made through the service, saves it as a draft with a smaller quantity,
        /// then saves it for good. It also checks the stock after each step and the error shown for
        /// an unknown id.
        /// </summary>
        [Fact]
        public void EditDraftLoadsItsLinesAndSavesTheChangedStock()
        {
            var d = new Data();
            var draft = d.Invoice(false, 5);
            // Even a draft takes stock when it is added: 20 − 5 = 15.
            Assert.Equal(15, d.Balance(d.P1));
            var b = new Browser();
            b.LogIn();
            var p = b.Get("/Invoice/EditInvoice.aspx?id=" + draft.ID);
            // The grid shows the line's quantity 5, the balance before this invoice (20) and the
            // current balance (15).
            Assert.Equal(new[] { "5", "20", "15" }, new[] { Cell(p, 0, "rntxtQuantity"), Cell(p, 0, "rntxtBalance"), Cell(p, 0, "rntxtCurrentBalance") });
            Assert.Equal(d.Org.ORGANIZATION_NAME, p.Fields["ctl00$Con1$txtOrganizationName"]);
            // Lowers the quantity to 2 with total 2200 (2 × 1100) and adds a purchase order, then
            // saves as a draft again.
            p = b.Post(p, new Dictionary<string, string> { [string.Format(Row, 0, "rntxtQuantity")] = "2", [string.Format(Row, 0, "rntxtTotalPrice")] = "2200", ["txtPurchaseOrder"] = "PO-" + d.Tag }, "btnTop_SaveAsDraft");
            Assert.Contains("ShowMessageAndRedirect('Update invoice successful !','Invoices.aspx');", p.Html);
            var inv = InvoiceService.GetInvoiceDetailByID(draft.ID, null);
            Assert.Equal("PO-" + d.Tag, inv.PURCHASE_ORDER);
            Assert.False(inv.SAVED_STATE.Value);
            Assert.Equal(2, ItemService.GetListItemDetailByItemID(inv.ITEM_ID).Single().QUANTITY);
            // The 3 units freed by the edit go back to stock: 20 − 2 = 18.
            Assert.Equal(18, d.Balance(d.P1));

            // Reloads the page and saves it as final without changes, so the only difference is
            // SAVED_STATE.
            p = b.Post(b.Get("/Invoice/EditInvoice.aspx?id=" + draft.ID), null, "btnBottom_Save");
            Assert.Contains("radConfirmPrint('Do you want to print it now? !','InvoiceReport.aspx?InvoiceID=" + draft.ID + "','Invoices.aspx');", p.Html);
            Assert.True(InvoiceService.GetInvoiceByID(draft.ID).SAVED_STATE.Value);
            // Stock stays at 18, so the final save does not take the line's quantity a second
            // time.
            Assert.Equal(18, d.Balance(d.P1));

            // An id with no invoice shows the error block.
            p = b.Get("/Invoice/EditInvoice.aspx?id=999999");
            Assert.Matches("id=\"ctl00_Con1_divError\" style=\"display:block;\"", p.Html);
        }

        [Fact]
        public void ViewShowsTheSavedInvoiceWithItsLines()
        {
            var d = new Data();
            // Status 3 is shown by name as "Paid" on the view page.
            var inv = d.Invoice(true, 2, status: 3);
            var b = new Browser();
            b.LogIn();
            var p = b.Get("/Invoice/ViewInvoice.aspx?id=" + inv.ID);
            Assert.Equal(new[] { d.Org.ORGANIZATION_NAME, "Paid", "1 Main St " + d.Tag }, new[] { p.Fields["ctl00$Con1$txtOrganizationName"], p.Fields["ctl00$Con1$txtStatus"], p.Fields["ctl00$Con1$txtOfficeAddress"] });
            // Row 1 of the grid holds the footer, whose total equals the single line's 2200.
            Assert.Equal(new[] { "2", "2200", "2200" }, new[] { Cell(p, 0, "rntxtQuantity"), Cell(p, 0, "rntxtTotalPrice"), Cell(p, 1, "rntxtTotalPriceFooter") });
            Assert.Contains("/Invoice/InvoiceReport.aspx", p.Html);
            Assert.Matches("id=\"ctl00_Con1_divError\" style=\"display:block;\"", b.Get("/Invoice/ViewInvoice.aspx?id=999999").Html);
        }

        /// <summary>
        /// Two Data instances give two organizations. One has a draft and a saved invoice, the
        /// other a saved one, so filters can be checked to include and exclude.
        /// </summary>
        [Fact]
        public void ListShowsEditForDraftsAndViewForSavedAndFilters()
        {
            var d = new Data();
            var other = new Data();
            var draft = d.Invoice(false, 1, status: 1);
            var saved = d.Invoice(true, 1, status: 3);
            var elsewhere = other.Invoice(true, 1, status: 3);
            var b = new Browser();
            b.LogIn();
            var p = b.Get("/Invoice/Invoices.aspx");
            Assert.Contains(d.Org.ORGANIZATION_NAME, p.Html);
            // A draft row offers an edit link to EditInvoice, and a saved row offers a view link
            // to ViewInvoice.
            Assert.EndsWith("/Invoice/EditInvoice.aspx?id=" + draft.ID, b.Post(p, null, LinkInRow(p, draft.INVOICE_NUMBER, "lbtnEdit")).Url.PathAndQuery);
            Assert.EndsWith("/Invoice/ViewInvoice.aspx?id=" + saved.ID, b.Post(p, null, LinkInRow(p, saved.INVOICE_NUMBER, "lbtnView")).Url.PathAndQuery);
            Assert.EndsWith("/Invoice/AddNewInvoice.aspx", b.Post(p, null, "btnAddInvoice").Url.AbsolutePath);

            // Several organization ids are posted as one hidden value, each followed by ";".
            var both = d.Org.ID + ";" + other.Org.ID + ";";
            Func<Dictionary<string, string>, Page> search = v => b.Post(p, v, "btnSearch");
            // Both organizations with status 3 match the two saved invoices but not the status 1
            // draft.
            var found = search(new Dictionary<string, string> { ["hdntxtOrgID"] = both, ["ddlStatus"] = "3" });
            Assert.True(found.Has(saved.INVOICE_NUMBER) && found.Has(elsewhere.INVOICE_NUMBER) && !found.Has(draft.INVOICE_NUMBER));
            found = search(new Dictionary<string, string> { ["hdntxtConID"] = other.Con.ID + ";" });
            Assert.True(found.Has(elsewhere.INVOICE_NUMBER) && !found.Has(saved.INVOICE_NUMBER));
            // A created-from date of tomorrow excludes everything made today.
            found = search(new Dictionary<string, string> { ["hdntxtOrgID"] = both, ["dpDateCreatedFrom"] = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") });
            Assert.False(found.Has(saved.INVOICE_NUMBER) || found.Has(elsewhere.INVOICE_NUMBER));
        }

        /// <summary>
        /// A Sales user sees only invoices assigned to them and cannot open or save someone else's.
        /// This still holds after an admin session has used the same list.
        /// </summary>
        [Fact]
        public void NonManagerSeesOnlyTheirOwnInvoices()
        {
            var d = new Data();
            var sales = SalesUser();
            var mine = d.Invoice(false, 1, assignTo: sales.ID);
            var admins = d.Invoice(false, 1);
            var b = new Browser();
            b.LogIn(sales.USER_NAME, "Sales@123");
            var p = b.Get("/Invoice/Invoices.aspx");
            Assert.True(p.Has(mine.INVOICE_NUMBER) && !p.Has(admins.INVOICE_NUMBER));
            // Non-managers get no assign-to filter.
            Assert.DoesNotContain("divAssignTo", p.Html);
            var admin = new Browser();
            admin.LogIn();
            admin.Get("/Invoice/Invoices.aspx");
            // The admin loads the list between the Sales user's page load and search, and the
            // search still hides the admin's invoice.
            Assert.False(b.Post(p, null, "btnSearch").Has(admins.INVOICE_NUMBER));
            var foreign = b.Get("/Invoice/EditInvoice.aspx?id=" + admins.ID);
            Assert.Matches("id=\"ctl00_Con1_divError\" style=\"display:block;\"", foreign.Html);
            // Posting a save on the refused page returns a failure message instead of updating.
            Assert.Contains("ShowMessage('Can not update this invoice !');", b.Post(foreign, new Dictionary<string, string> { ["txtPurchaseOrder"] = "Mine" }, "btnTop_SaveAsDraft").Html);
            // ASSIGNED_TO is still 1 and PURCHASE_ORDER is still empty, which gives "1 " when
            // joined.
            Assert.Equal("1 ", InvoiceService.GetInvoiceByID(admins.ID).ASSIGNED_TO + " " + InvoiceService.GetInvoiceByID(admins.ID).PURCHASE_ORDER);
        }

        [Fact]
        public void ReportShowsTheInvoiceAndPrintWritesItToAPdf()
        {
            var d = new Data();
            var inv = d.Invoice(true, 2);
            var b = new Browser();
            b.LogIn();
            var p = b.Get("/Invoice/InvoiceReport.aspx?InvoiceID=" + inv.ID);
            // The report shows the contact, organization, postal code, office address, mobile, due
            // date, number, line description, formatted total and that total in words.
            foreach (var text in new[] { "Con " + d.Tag, d.Org.ORGANIZATION_NAME, "70000", "1 Main St " + d.Tag, "0901" + d.Tag, "9/1/2027", inv.INVOICE_NUMBER, "Laptop of " + d.Tag, "2,200", "Hai nghìn hai trăm đồng" })
                Assert.Contains(text, System.Net.WebUtility.HtmlDecode(p.Html));
            // Another session prints another invoice at about the same time; each keeps its own.
            var other = new Browser();
            other.LogIn();
            var theirs = other.Get("/Invoice/InvoiceReport.aspx?InvoiceID=" + d.Invoice(true, 1).ID);
            // Both sessions print one after the other. Each must get a PDF of its own invoice.
            p = b.Post(p, null, "print");
            other.Post(theirs, null, "print");
            // The running site's Invoice folder, where the printed files are written.
            var folder = Path.Combine(SiteFixture.Root, ".run", SiteFixture.Port.ToString(), "site", "Invoice");
            // The PDF file name is taken from the src attribute in the printed page's HTML.
            var pdf = PdfText(File.ReadAllBytes(Path.Combine(folder, Regex.Match(p.Html, "src=\"(Print\\w*\\.pdf)\"").Groups[1].Value)));
            Assert.Contains("Invoice Number: " + inv.INVOICE_NUMBER, pdf);
            Assert.Contains("Hai nghìn hai trăm đồng", pdf);
            // No output*.pdf files may be left in the folder after printing.
            Assert.Empty(Directory.GetFiles(folder, "output*.pdf"));
        }

        // The text of a PDF's deflated streams, its <hex> strings read through the ToUnicode ranges of its fonts.
        static string PdfText(byte[] pdf)
        {
            // Latin-1 maps each byte to one char, so regex match positions in the string equal
            // byte offsets into pdf.
            var latin = System.Text.Encoding.GetEncoding("ISO-8859-1");
            // Collects every stream whose dictionary names FlateDecode. The match ends just after
            // the stream keyword and its line break.
            var text = string.Concat(Regex.Matches(latin.GetString(pdf), @"<<([^<>]*FlateDecode[^<>]*)>>\s*stream\r?\n").Cast<Match>().Select(m =>
            {
                // Reads /Length only as a literal number in the dictionary.
                var length = int.Parse(Regex.Match(m.Groups[1].Value, @"/Length (\d+)").Groups[1].Value);
                // Skips the two-byte zlib header that DeflateStream does not read, and takes
                // Length − 2 bytes of raw deflate data.
                using (var z = new DeflateStream(new MemoryStream(pdf, m.Index + m.Length + 2, length - 2), CompressionMode.Decompress))
                    return new StreamReader(z, latin).ReadToEnd();
            }));
            int Hex(string h) => Convert.ToInt32(h, 16);
            var map = new Dictionary<int, char>();
            // Each three-code entry maps a range of glyph codes to consecutive characters. For
            // example, <0003><0005><0041> maps 3, 4 and 5 to the characters 0x41, 0x42 and 0x43.
            foreach (Match r in Regex.Matches(text, "<([0-9A-F]{4})><([0-9A-F]{4})><([0-9A-F]{4})>"))
                for (int g = Hex(r.Groups[1].Value); g <= Hex(r.Groups[2].Value); g++) map[g] = (char)(Hex(r.Groups[3].Value) + g - Hex(r.Groups[1].Value));
            // Rewrites each <hex> Tj as (text) Tj, reading four hex digits per glyph. A code
            // missing from map throws KeyNotFoundException.
            return Regex.Replace(text, @"<([0-9A-F\s]+)>\s*Tj", m =>
            {
                var h = Regex.Replace(m.Groups[1].Value, @"\s", "");
                return "(" + string.Concat(Enumerable.Range(0, h.Length / 4).Select(i => map[Hex(h.Substring(i * 4, 4))])) + ") Tj";
            });
        }
    }
}
