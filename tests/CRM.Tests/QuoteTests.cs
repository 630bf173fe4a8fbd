/*
 * Exercises the quote pages end to end: the add and edit forms with their grid of product lines,
 * the grouped quote list with its filters, and what users who are not managers may see and change.
 * Organizations, contacts, products and quotes are seeded through the services, and the pages are
 * driven by Browser posts that act like the page scripts: Pick stands in for the product pop-up,
 * Type for a box posting back, and Target for a link found after a row's text. Results are checked
 * both in posted-back fields and through QuoteService and ItemService, down to each stored line's
 * quantity, discounts and price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using CRM.Business.Services;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Xunit;
using static CRM.Tests.Make;

namespace CRM.Tests
{
    [Collection("site")]
    public class QuoteTests
    {
        /// <summary>
        /// Builds the full posted name of a control in grid row i, e.g. Row(1, "rntxtQuantity")
        /// gives "ctl00$Con1$RadGrid1$i1$rntxtQuantity".
        /// </summary>
        static string Row(int i, string id) => "ctl00$Con1$RadGrid1$i" + i + "$" + id;

        static ORGANIZATION Org(string name)
        {
            var o = new ORGANIZATION { ORGANIZATION_NAME = name, DATE_ENTERED = DateTime.Now, ASSIGN_TO = 1 };
            Assert.Equal(1, OrganizationService.AddNewOrganization(o));
            return o;
        }

        static CONTACT Contact(string name, ORGANIZATION o)
        {
            var c = new CONTACT { SUR_NAME = "Mr", NAME = name, ORGANIZATION_ID = o.ID, ASSIGNED_USER_ID = 1, DATE_ENTERED = DateTime.Now };
            Assert.Equal(1, ContactService.AddNewContact(c, null, null, null, null, null));
            return c;
        }

        static PRODUCT Product(string name, double price, double gst)
        {
            // Price and GST are the figures line totals are worked from, e.g. 100 at 10% GST for
            // the W products.
            var p = new PRODUCT { PRODUCT_NAME = name, DESCRIPTION = "About " + name, UNIT_PRICE = price, GST_PERCENT = gst, BALANCE = 9, ASSIGN_TO = 1,
                DATE_ENTERED = DateTime.Now, IMAGE = "~/ProductImages/no_image_for_this_product.gif" };
            Assert.Equal(1, ProductService.AddNewProduct(p));
            return p;
        }

        /// <summary>
        /// The item's TOTAL_PRICE is the sum of the given line prices, so a quote with no lines
        /// gets an item totalling 0; org and contact may be null for quotes without them.
        /// </summary>
        static QUOTE Quote(string subject, ORGANIZATION o, CONTACT c, long? assignee, long stage, params ITEM_DETAIL[] lines)
        {
            var q = new QUOTE { SUBJECT = subject, ORGANIZATION_ID = o?.ID, CONTACT_ID = c?.ID, ASSIGNED_TO = assignee, QUOTE_STAGE_ID = stage, DATE_ENTERED = DateTime.Now };
            Assert.Equal(1, QuoteService.AddNewQuote(q, new ITEM { DATE_CREATED = DateTime.Now, TOTAL_PRICE = lines.Sum(l => l.PRICE) }, lines.ToList()));
            return q;
        }

        /// <summary>
        /// The line copies the product's unit price and GST with no discount, but PRICE is taken as
        /// given rather than worked out: Line(w, 2, 220) states 2 × 100 plus 10% GST itself.
        /// </summary>
        static ITEM_DETAIL Line(PRODUCT p, double quantity, double price) =>
            new ITEM_DETAIL { PRODUCT_ID = p.ID, QUANTITY = quantity, UNIT_PRICE = p.UNIT_PRICE, GST = p.GST_PERCENT, DISCOUNT_PERCENT = 0, DISCOUNT_PRICE = 0, PRICE = price };

        /// <summary>
        /// Flattens each stored line to "product quantity discount% discountAmount price", so a
        /// whole item compares as one list.
        /// </summary>
        static List<string> Lines(long? itemID) => ItemService.GetListItemDetailByItemID(itemID)
            .Select(l => l.PRODUCT_ID + " " + l.QUANTITY + " " + l.DISCOUNT_PERCENT + " " + l.DISCOUNT_PRICE + " " + l.PRICE).ToList();

        // The product pop-up's choice for a line, as its script hands it back and clicks btnCloseRadWin.
        static Page Pick(Browser b, Page p, int row, PRODUCT pr) => b.Post(p, new Dictionary<string, string> { ["hdntxtCurrentRow"] = row.ToString(),
            ["hdntxtProductID"] = pr.ID.ToString(), ["hdntxtProductName"] = pr.PRODUCT_NAME, ["hdntxtProductDes"] = pr.DESCRIPTION,
            ["hdntxtProductGST"] = pr.GST_PERCENT.ToString(), ["hdntxtProductImage"] = pr.IMAGE, ["hdntxtProductUnitPrice"] = pr.UNIT_PRICE.ToString() }, "btnCloseRadWin");

        // A line's boxes as typed (the page script also writes the line total it works out), posted back by the box the user left.
        static Page Type(Browser b, Page p, int row, string left, Dictionary<string, string> boxes)
        {
            var values = boxes.ToDictionary(kv => Row(row, kv.Key), kv => kv.Value);
            values["__EVENTTARGET"] = Row(row, left);
            return b.Post(p, values);
        }

        /// <summary>
        /// Reads each row's total box, then the footer total, which the grid names with the index
        /// after the last row: Totals(p, 3) reads i0, i1 and i2 and the footer under i3. The Fields
        /// indexer throws if a name is absent, so rows must match the grid.
        /// </summary>
        static string[] Totals(Page p, int rows) => Enumerable.Range(0, rows).Select(i => p.Fields[Row(i, "rntxtTotalPrice")]).Concat(new[] { p.Fields[Row(rows, "rntxtTotalPriceFooter")] }).ToArray();

        /// <summary>
        /// Finds the first __doPostBack link whose target ends with button after the first place
        /// rowText appears (lazy match across lines) and raises it; rowText's first occurrence must
        /// lie in the intended row.
        /// </summary>
        static Page Target(Browser b, Page p, string rowText, string button) => b.Post(p, new Dictionary<string, string> { ["__EVENTTARGET"] =
            Regex.Match(WebUtility.HtmlDecode(p.Html), Regex.Escape(rowText) + ".*?__doPostBack\\('([^']*" + button + ")'", RegexOptions.Singleline).Groups[1].Value });

        [Fact]
        public void AddQuoteWorksItsLinesAndSaves()
        {
            string s = Unique("Add");
            var o = Org(s + "Co");
            var c = Contact(s, o);
            var w = Product(s + "W", 100, 10);
            var g = Product(s + "G", 40, 0);
            var b = new Browser(); b.LogIn();
            // btnAddQuote leads to the add page; the Url is the one the HttpClient ended on after
            // following the redirect.
            var p = b.Post(b.Get("/Quote/Quotes.aspx"), null, "btnAddQuote");
            Assert.EndsWith("/Quote/AddNewQuote.aspx", p.Url.AbsolutePath);
            p = Pick(b, p, 0, w);
            Assert.Equal("About " + s + "W", p.Fields[Row(0, "txtProductDescription")]);
            // Row 0: 2 × 100 = 200, less 10% is 180, plus 10% GST is 198.
            p = Type(b, p, 0, "rntxtDiscountPercent", new Dictionary<string, string> { ["rntxtQuantity"] = "2", ["rntxtDiscountPercent"] = "10", ["rntxtTotalPrice"] = "198" });
            p = Pick(b, b.Post(p, null, "btnAddProduct"), 1, g);
            // An amount discount; the total the script wrote is off and the server works it out again.
            p = Type(b, p, 1, "rntxtDiscountPrice", new Dictionary<string, string> { ["rntxtQuantity"] = "3", ["Discount"] = Row(1, "rbtnPrice"), ["rntxtDiscountPrice"] = "20", ["rntxtTotalPrice"] = "1" });
            // Picking g again into row 1 must not undo the quantity and amount discount already
            // set: the totals still show 100 for it, 3 × 40 − 20 with no GST.
            p = Pick(b, p, 1, g);
            p = b.Post(p, null, "btnAddProduct");
            // Row 2 is still empty and totals 0; the footer sums the rows, 198 + 100 = 298.
            Assert.Equal(new[] { "198", "100", "0", "298" }, Totals(p, 3));
            p = Pick(b, p, 2, w);
            // Clearing row 2's product empties its description; with its quantity then blanked,
            // the row adds nothing and is not stored.
            p = b.Post(p, new Dictionary<string, string> { ["__EVENTTARGET"] = Row(2, "lbtnProductClear") });
            Assert.Equal("", p.Fields[Row(2, "txtProductDescription")]);
            p = Type(b, p, 2, "rntxtQuantity", new Dictionary<string, string> { ["rntxtQuantity"] = "" });
            // A fourth row is added and deleted again, and the totals are unchanged.
            p = b.Post(b.Post(p, null, "btnAddProduct"), new Dictionary<string, string> { ["__EVENTTARGET"] = Row(3, "lbtnDelete") });
            Assert.Equal(new[] { "198", "100", "0", "298" }, Totals(p, 3));
            // A sales session opens its own add page here; the admin's form must still save
            // unaffected.
            var sales = new Browser(); sales.LogIn(SalesUser().USER_NAME, "Sales@123"); sales.Get("/Quote/AddNewQuote.aspx");
            p = b.Post(p, new Dictionary<string, string> { ["txtSubject"] = s, ["hdntxtOrgID"] = o.ID.ToString(), ["hdntxtOrgName"] = o.ORGANIZATION_NAME,
                ["txtOrganizationName"] = o.ORGANIZATION_NAME, ["hdntxtConID"] = c.ID.ToString(), ["txtContactName"] = "Mr " + s, ["ddlQuoteStage"] = "3", ["ddlAssignedTo"] = "1",
                ["dpValidUntil"] = "2027-03-01", ["txtOfficeCity"] = "Hanoi" }, "btnBottom_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Add new quote successful !','Quotes.aspx')"));
            // The quote is found by its unique subject with every other filter empty.
            var q = QuoteService.GetQuoteByCondition(null, null, s, null, new List<long?>(), new List<long?>(), null).Single();
            Assert.Equal(o.ID + " " + c.ID + " 3 Hanoi 2027-03-01 1", q.OrgID + " " + q.CONTACT_ID + " " + q.QUOTE_STAGE_ID + " " + q.OFFICE_CITY + " " + q.VALID_UNTIL?.ToString("yyyy-MM-dd") + " " + q.ASSIGN_TO_ID);
            // Only the two filled rows are stored, the blank row saving no line; the
            // amount-discount line keeps 0% and 20 off.
            Assert.Equal(new[] { w.ID + " 2 10 0 198", g.ID + " 3 0 20 100" }, Lines(q.ITEM_ID));
            Assert.Equal(298, ItemService.GetItemByID(q.ITEM_ID).TOTAL_PRICE);
        }

        [Fact]
        public void EditQuoteLoadsSavesItsLinesAndDeletes()
        {
            string s = Unique("Edit");
            var o = Org(s + "Co");
            var w = Product(s + "W", 100, 10);
            // Seeded with one line for 2 of w priced 220 (200 plus 10% GST), stage 2, assigned to
            // user 1.
            var q = Quote(s, o, Contact(s, o), 1, 2, Line(w, 2, 220));
            var b = new Browser(); b.LogIn();
            var p = b.Post(b.Get("/Quote/Quotes.aspx"), new Dictionary<string, string> { ["txtSubject"] = s }, "btnSearch");
            // The edit link is found in the row holding subject s, after a search that puts that
            // row on the page.
            p = Target(b, p, s, "lbtnEdit");
            Assert.Equal("/Quote/EditQuote.aspx?id=" + q.ID, p.Url.PathAndQuery);
            Assert.Equal(o.ORGANIZATION_NAME + " " + o.ID, p.Fields["ctl00$Con1$hdntxtOrgName"] + " " + p.Fields["ctl00$Con1$hdntxtOrgID"]);
            Assert.Equal(new[] { "220", "220" }, Totals(p, 1));
            // Quantity 4 doubles the line: 400 plus 10% GST is 440.
            p = Type(b, p, 0, "rntxtQuantity", new Dictionary<string, string> { ["rntxtQuantity"] = "4", ["rntxtTotalPrice"] = "440" });
            p = b.Post(p, new Dictionary<string, string> { ["txtSubject"] = s + "X" }, "btnTop_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Update quote successful !','Quotes.aspx')"));
            var saved = QuoteService.GetQuoteDetailByID(q.ID, null);
            // The save keeps the quote's existing item, so ITEM_ID is unchanged and its one line
            // now reads quantity 4 and price 440.
            Assert.Equal(s + "X " + o.ID + " " + q.ITEM_ID, saved.SUBJECT + " " + saved.OrgID + " " + saved.ITEM_ID);
            Assert.Equal(new[] { w.ID + " 4 0 0 440" }, Lines(q.ITEM_ID));
            Assert.Equal(440, ItemService.GetItemByID(q.ITEM_ID).TOTAL_PRICE);
            var sales = new Browser(); sales.LogIn(SalesUser().USER_NAME, "Sales@123");
            // A sales user opening a quote assigned to user 1 gets an empty form and the error
            // block; saving and deleting from it are refused, and the stored subject and assignee
            // stay as the admin left them.
            var foreign = sales.Get("/Quote/EditQuote.aspx?id=" + q.ID);
            Assert.True(foreign.Fields["ctl00$Con1$txtSubject"] == "" && foreign.Has("divError\" style=\"display:block"));
            Assert.True(sales.Post(foreign, new Dictionary<string, string> { ["txtSubject"] = "Mine" }, "btnTop_Save").Has("ShowMessage('Can not update quote !')"));
            Assert.True(sales.Post(foreign, null, "btnBottom_Delete").Has("ShowMessage('Can not delete quote !')"));
            Assert.Equal(s + "X 1", QuoteService.GetQuoteByID(q.ID).SUBJECT + " " + QuoteService.GetQuoteByID(q.ID).ASSIGNED_TO);
            // Deleting as admin removes the quote together with its item and every item line.
            p = b.Post(b.Get("/Quote/EditQuote.aspx?id=" + q.ID), null, "btnBottom_Delete");
            Assert.True(p.Has("ShowMessageAndRedirect('Delete quote successful !','Quotes.aspx')"));
            Assert.Null(QuoteService.GetQuoteByID(q.ID));
            Assert.Null(ItemService.GetItemByID(q.ITEM_ID));
            Assert.Empty(Lines(q.ITEM_ID));
            // Splitting on divError followed by a quote lands just after the element's id
            // attribute, and the rest of that tag must set display:block.
            Assert.Contains("display:block", b.Get("/Quote/EditQuote.aspx?id=" + q.ID).Html.Split(new[] { "divError\"" }, StringSplitOptions.None)[1].Split('>')[0]);
        }

        [Fact]
        public void QuoteListGroupsSearchesDeletesAndShowsNonManagersTheirOwn()
        {
            string s = Unique("List");
            var u = SalesUser();
            ORGANIZATION a = Org(s + "A"), z = Org(s + "Z");
            CONTACT ca = Contact(s + "a", a), cz = Contact(s + "z", z);
            // One has org a, contact ca, user 1, stage 1 and a line; Two has org z, contact cz,
            // the sales user and stage 2; Three differs from Two only in its assignee, which the
            // sales list checks at the end.
            var one = Quote(s + "One", a, ca, 1, 1, Line(Product(s + "W", 5, 0), 1, 5));
            Quote(s + "Two", z, cz, u.ID, 2);
            Quote(s + "Three", z, cz, 1, 2);
            var b = new Browser(); b.LogIn();
            var p = b.Get("/Quote/Quotes.aspx");
            // The list groups quotes under a header span carrying each organization's name.
            Assert.True(p.Has(">" + s + "A</span>") && p.Has(">" + s + "Z</span>") && p.Has(s + "One") && p.Has(s + "Two"));
            // Search posts from whatever page p holds after the previous search, first resetting
            // subject, organization, contact, stage and assignee to no filter (-1 in the
            // drop-downs matches any), then applying the name/value pairs given.
            Page Search(params string[] pairs)
            {
                var v = new Dictionary<string, string> { ["txtSubject"] = s, ["hdntxtOrgID"] = "", ["hdntxtConID"] = "", ["ddlQuoteStage"] = "-1", ["ddlAssignedTo"] = "-1" };
                for (int i = 0; i < pairs.Length; i += 2) v[pairs[i]] = pairs[i + 1];
                return b.Post(p, v, "btnSearch");
            }
            // Organization IDs are posted as one semicolon-separated list; with contact cz One
            // drops out, its contact being ca.
            p = Search("hdntxtOrgID", a.ID + ";" + z.ID, "hdntxtConID", cz.ID.ToString());
            Assert.True(!p.Has(s + "One") && p.Has(s + "Two"));
            p = Search("ddlQuoteStage", "1");
            Assert.True(p.Has(s + "One") && !p.Has(s + "Two"));
            p = Search("ddlAssignedTo", u.ID.ToString());
            Assert.True(!p.Has(s + "One") && p.Has(s + "Two"));
            // An empty end date still lists One.
            Assert.True(Search("dpDateCreatedTo", "").Has(s + "One"));
            // The delete link is the first one after One's subject on a page listing all three.
            p = Target(b, Search(), s + "One", "lbtnDelete");
            Assert.True(p.Has("ShowMessage('Delete quote successful !')") && !p.Has(s + "One") && p.Has(s + "Two"));
            var sales = new Browser(); sales.LogIn(u.USER_NAME, "Sales@123");
            p = sales.Get("/Quote/Quotes.aspx");
            Assert.True(p.Has(s + "Two") && !p.Has("divAssignedTo"));
            // The admin visits the list in between; the sales search that follows must still be
            // scoped to the sales user.
            b.Get("/Quote/Quotes.aspx");
            p = sales.Post(p, new Dictionary<string, string> { ["txtSubject"] = "" }, "btnSearch");
            // Even with the subject filter cleared, Three, assigned to user 1, stays hidden, and
            // no Assigned to column is shown.
            Assert.True(p.Has(s + "Two") && !p.Has(s + "Three") && !p.Has(">Assigned to</th>"));
        }

        [Fact]
        public void QuoteConditionFiltersByDateAndDeletingNoItemAnswersZero()
        {
            string s = Unique("Rule");
            // Quotes without organization or contact, both at user 1 and stage 1, told apart only
            // by date.
            var old = Quote(s + "Old", null, null, 1, 1);
            Quote(s + "Now", null, null, 1, 1);
            Db.Write("UPDATE quote SET date_entered = now() - interval '6 months' WHERE id = @ID", old);
            // The subject is searched in lower case, so this filter ignores case and matches both
            // quotes; the date window alone separates them.
            List<string> Find(DateTime? from, DateTime? to) => QuoteService.GetQuoteByCondition(from, to, s.ToLower(), null, new List<long?>(), new List<long?>(), null).Select(q => q.SUBJECT).ToList();
            Assert.Equal(new[] { s + "Now" }, Find(DateTime.Today.AddMonths(-3), DateTime.Today.AddDays(1)));
            // With no start and the end three months back, only the backdated quote is left.
            Assert.Equal(new[] { s + "Old" }, Find(null, DateTime.Today.AddMonths(-3)));
            // Deleting an item id that does not exist answers 0 rows rather than throwing.
            Assert.Equal(0, ItemService.DeleteItem(-1));
        }
    }
}
