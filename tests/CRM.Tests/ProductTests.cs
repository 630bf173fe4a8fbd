/*
 * Drives the product pages of the running site through Browser sessions and checks the results
 * both in the returned HTML and through ProductService. Each test seeds its own rows with
 * NewProduct under a Unique name, so assertions on names only match rows that test made, even
 * though all tests share one site and database. Pages are chained: each Post starts from the Page
 * an earlier Get or Post returned, so its form fields and the same Browser's session carry over.
 * Tests with images first write a file into the site's ProductImages folder and later check
 * whether it was removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// <summary>
    /// Joining the "site" collection makes xUnit create one SiteFixture for every class in it and
    /// run those classes one after another rather than in parallel.
    /// </summary>
    [Collection("site")]
    public class ProductTests
    {
        /// <summary>
        /// Saves a product with fixed stock figures (20 in, 5 out, balance 15) and percentages 10,
        /// 5 and 2, which later asserts compare against; assignTo defaults to user id 1 and image
        /// to the shared default file. The Equal(1, ...) stops the test at a failed insert; callers
        /// read the returned entity's ID afterwards.
        /// </summary>
        static PRODUCT NewProduct(string name, long? assignTo = 1, double price = 10, string image = "~/ProductImages/no_image_for_this_product.gif")
        {
            var p = new PRODUCT { PRODUCT_NAME = name, SERIAL_NO = "SN-" + name, DATE_ENTERED = DateTime.Now, UNIT_PRICE = price, ASSIGN_TO = assignTo,
                DESCRIPTION = "About " + name, GST_PERCENT = 10, SALES_PERCENT = 5, SERVICE_PERCENT = 2, QTY_IN_STOCK = 20, QTY_OUT_STOCK = 5, BALANCE = 15, IMAGE = image };
            Assert.Equal(1, ProductService.AddNewProduct(p));
            return p;
        }

        /// <summary>
        /// Looks a product up by name with every other filter empty, then reloads each hit by ID
        /// for the full entity. The name filter matches name parts (the filter test finds name +
        /// "A" and name + "Old" by name), so SingleOrDefault throws if a longer name with the same
        /// start exists and answers null if nothing matches.
        /// </summary>
        static PRODUCT Find(string name) => ProductService.GetProductByCondition(null, null, name, "", null, null)
            .Select(d => ProductService.GetProductByID(d.ID)).SingleOrDefault();

        [Fact]
        public void ProductListSearchesExportsAndDeletesWithItsImage()
        {
            // The path mirrors the site's copy under .run/<port>/site: Substring(2) drops the
            // leading "~/" of the virtual path, so the product's IMAGE and the file on disk name
            // the same place.
            string name = Unique("List"), image = "~/ProductImages/" + name + ".gif", file = Path.Combine(SiteFixture.Root, ".run", SiteFixture.Port.ToString(), "site", image.Substring(2));
            File.WriteAllText(file, "gif");
            var mine = NewProduct(name + "A", price: 77.5, image: image);
            NewProduct(name + "B");
            var b = new Browser(); b.LogIn();
            var p = b.Get("/Product/Products.aspx");
            Assert.True(p.Has(name + "A") && p.Has(name + "B") && p.Has(name + ".gif"));
            // B shares the name start but keeps the default price 10, so only A, at 77.5, matches
            // both filters.
            p = b.Post(p, new Dictionary<string, string> { ["txtProductName"] = name, ["txtUnitPrice"] = "77.5", ["dpDateCreatedTo"] = "" }, "btnSearch");
            Assert.True(p.Has(name + "A") && !p.Has(name + "B"));
            // The export posts from the filtered page, so the CSV holds A's quoted name, and the
            // word Tools from the page must not reach it.
            var csv = b.Post(p, null, "lbtnExportToCSV");
            Assert.Contains("\"" + name + "A\"", csv.Html);
            Assert.DoesNotContain("Tools", csv.Html);
            // After the search only A's row is on the page, so the first delete link's
            // __doPostBack target is A's; decoding turns entity-encoded quotes into the ' the
            // pattern looks for.
            var target = Regex.Match(WebUtility.HtmlDecode(p.Html), "__doPostBack\\('([^']*lbtnDelete)'").Groups[1].Value;
            p = b.Post(p, new Dictionary<string, string> { ["__EVENTTARGET"] = target });
            Assert.True(p.Has("ShowMessage('Delete product successful !')") && !p.Has(name + "A"));
            Assert.Null(ProductService.GetProductByID(mine.ID));
            // Deleting removes the product's own image file but must leave the shared default
            // image, which other products such as B still point at.
            Assert.False(File.Exists(file));
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(file), "no_image_for_this_product.gif")));
        }

        [Fact]
        public void NonManagerSeesOnlyOwnProductsWithoutExport()
        {
            string name = Unique("Own");
            var u = SalesUser();
            // One product is assigned to the sales user and one to user 1; the sales session must
            // list only the first and hide the CSV export and the assign-to filter.
            NewProduct(name + "Mine", u.ID);
            NewProduct(name + "Admin");
            var b = new Browser(); b.LogIn(u.USER_NAME, "Sales@123");
            var p = b.Get("/Product/Products.aspx");
            Assert.True(p.Has(name + "Mine") && !p.Has(name + "Admin"));
            Assert.False(p.Has("lbtnExportToCSV") || p.Has("divAssignTo"));
            // The add page is fetched before an admin opens the same pages in another session, and
            // the later posts from the sales session must still act as the sales user.
            var add = b.Get("/Product/AddNewProduct.aspx");
            var admin = new Browser(); admin.LogIn();
            admin.Get("/Product/Products.aspx"); admin.Get("/Product/AddNewProduct.aspx");
            // A price that is not a number is posted; the search still answers with the user's own
            // products instead of failing.
            p = b.Post(p, new Dictionary<string, string> { ["txtUnitPrice"] = "abc" }, "btnSearch");
            Assert.True(p.Has(name + "Mine") && !p.Has(name + "Admin"));
            // Only a name is posted, and the saved product must come out assigned to the sales
            // user who created it.
            b.Post(add, new Dictionary<string, string> { ["txtProductName"] = name + "New" }, "btnTop_Save");
            Assert.Equal(u.ID, Find(name + "New").ASSIGN_TO);
        }

        [Fact]
        public void AddProductKeepsTickedPercentagesQuantityAndDefaults()
        {
            string name = Unique("Add");
            var b = new Browser(); b.LogIn();
            var p = b.Get("/Product/AddNewProduct.aspx");
            // A fresh add page shows a date seven days from today and the default image before
            // anything is posted.
            Assert.True(p.Has(DateTime.Today.AddDays(7).ToString("yyyy-MM-dd")) && p.Has("no_image_for_this_product.gif"));
            // GST and Sales are ticked but Service is not, so its 3 is dropped and SERVICE_PERCENT
            // is stored null; the single quantity of 20 fills both stock in and balance.
            p = b.Post(p, new Dictionary<string, string> { ["txtProductName"] = name, ["txtSerialNo"] = "PN-" + name, ["rntxtUnitprice"] = "12.5",
                ["chbGST"] = "on", ["rntxtGST"] = "10", ["chbSales"] = "on", ["rntxtSales"] = "5", ["rntxtService"] = "3", ["ddlUsageUnit"] = "2",
                ["ddlSupplier"] = "1", ["rntxtQuantity"] = "20", ["txtDescription"] = "Two boxes" }, "btnTop_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Add new product successful !','Products.aspx')"));
            var saved = Find(name);
            Assert.Equal(new double?[] { 12.5, 10, 5, null, 20, 20 }, new[] { saved.UNIT_PRICE, saved.GST_PERCENT, saved.SALES_PERCENT, saved.SERVICE_PERCENT, saved.QTY_IN_STOCK, saved.BALANCE });
            Assert.Equal(2, saved.USAGE_UNIT_ID);
            Assert.Equal(DateTime.Today.AddDays(30), saved.SUPPORT_EXPIRY_DATE);
            Assert.Equal("~/ProductImages/no_image_for_this_product.gif", saved.IMAGE);
            // A second product from a fresh page with only a name: drop-downs stay on their first
            // option and boxes unticked, which must store null manufacturer, sales percentage and
            // usage unit. It is made only after Find(name), which would otherwise also match name
            // + "B" and throw.
            b.Post(b.Get("/Product/AddNewProduct.aspx"), new Dictionary<string, string> { ["txtProductName"] = name + "B" }, "btnTop_Save");
            saved = Find(name + "B");
            Assert.True(saved.MANUFACTURER_ID == null && saved.SALES_PERCENT == null && saved.USAGE_UNIT_ID == null);
        }

        [Fact]
        public void SupplierPopUpSavesItsFieldsAndTheProductPageReloadsTheList()
        {
            string name = Unique("Supplier");
            var b = new Browser(); b.LogIn();
            // The product page is loaded before the supplier exists, so a later reload from it can
            // show the new supplier arriving.
            var product = b.Get("/Product/AddNewProduct.aspx");
            var s = b.Get("/Product/AddNewSupplier.aspx");
            // Saving the pop-up with no fields must answer with the failure alert.
            Assert.True(b.Post(s, null, "btnSave").Has("alert('Can not add new product !')"));
            Assert.True(b.Post(s, new Dictionary<string, string> { ["txtName"] = name, ["txtWebsite"] = "http://s.example", ["txtPrimaryEmail"] = "s@s.example" }, "btnSave")
                .Has("alert('Added new product successful !')"));
            // The supplier is read back from the product manufacturers, whose ID the product
            // page's drop-down uses as option value.
            var saved = ProductService.GetProductManufacturer().Single(m => m.NAME == name);
            Assert.Equal("http://s.example s@s.example", saved.WEBSITE + " " + saved.PRIMARY_EMAIL);
            Assert.False(product.Has(name));
            // Posting the RadAjaxManager's event with argument ReloadSupplier re-renders the old
            // page's drop-down from the stored list.
            product = b.Post(product, new Dictionary<string, string> { ["__EVENTTARGET"] = "ctl00$RadAjaxManager1", ["__EVENTARGUMENT"] = "ReloadSupplier" });
            Assert.True(product.Has("<option value=\"" + saved.ID + "\">" + name + "</option>"));
        }

        [Fact]
        public void EditProductKeepsPercentagesUpdatesBalanceRemovesImageAndDeletes()
        {
            string name = Unique("Edit"), image = "~/ProductImages/" + name + ".gif", file = Path.Combine(SiteFixture.Root, ".run", SiteFixture.Port.ToString(), "site", image.Substring(2));
            File.WriteAllText(file, "gif");
            var made = NewProduct(name, image: image);
            var b = new Browser(); b.LogIn();
            var p = b.Get("/Product/EditProduct.aspx?id=" + made.ID);
            Assert.True(p.Has(name + ".gif"));
            // A second admin session opens another product's edit page in between; b's later posts
            // must still update the product b opened.
            var other = new Browser(); other.LogIn();
            other.Get("/Product/EditProduct.aspx?id=" + NewProduct(name + "Other").ID);
            p = b.Post(p, new Dictionary<string, string> { ["__EVENTTARGET"] = "ctl00$RadAjaxManager1", ["__EVENTARGUMENT"] = "ReloadSupplier" });
            Assert.True(p.Has("General supplier"));
            // The image is removed with its own link, and the save then posts from the page that
            // link returned.
            p = b.Post(p, null, "lbtnDeleteImage");
            p = b.Post(p, new Dictionary<string, string> { ["rntxtQuantity"] = "25", ["txtProductName"] = name + "X" }, "btnTop_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Update product successful !','Products.aspx')"));
            var saved = ProductService.GetProductByID(made.ID);
            // The percentages loaded on the page survive unchanged at 10, 5 and 2. Balance takes
            // the posted 25 and stock in becomes 30, which agrees with both 25 plus the 5 out of
            // stock and 20 plus the rise of 10 in balance.
            Assert.Equal(new double?[] { 10, 5, 2, 30, 25 }, new[] { saved.GST_PERCENT, saved.SALES_PERCENT, saved.SERVICE_PERCENT, saved.QTY_IN_STOCK, saved.BALANCE });
            Assert.Equal(name + "X", saved.PRODUCT_NAME);
            Assert.Equal("~/ProductImages/no_image_for_this_product.gif", saved.IMAGE);
            Assert.False(File.Exists(file));
            p = b.Post(b.Get("/Product/EditProduct.aspx?id=" + made.ID), null, "btnBottom_Delete");
            Assert.True(p.Has("ShowMessageAndRedirect('Delete product successful !','Products.aspx')"));
            // Reopening the deleted id shows the error block: the split takes the text after the
            // first "divError" up to the end of that tag, which must carry display:block.
            Assert.Contains("display:block", b.Get("/Product/EditProduct.aspx?id=" + made.ID).Html.Split(new[] { "divError" }, StringSplitOptions.None)[1].Split('>')[0]);
        }

        [Fact]
        public void ProductPopUpSearchesAndCarriesTheHandBackValues()
        {
            string name = Unique("Pick");
            var made = NewProduct(name + "A", price: 33);
            NewProduct(name + "B");
            var b = new Browser(); b.LogIn();
            var p = b.Get("/SearchPopUp/Product.aspx");
            // Name part and price 33 keep A; B has the default price 10.
            p = b.Post(p, new Dictionary<string, string> { ["txtProductName"] = name, ["txtUnitPrice"] = "33" }, "btnSearch");
            Assert.True(p.Has(name + "A") && !p.Has(name + "B"));
            // An unreadable price does not filter, so B, which matches only the name, appears
            // again.
            Assert.True(b.Post(p, new Dictionary<string, string> { ["txtUnitPrice"] = "abc" }, "btnSearch").Has(name + "B"));
            // An empty end date still lists A, so blanking it does not hide products made today.
            Assert.True(b.Post(p, new Dictionary<string, string> { ["dpDateCreatedTo"] = "" }, "btnSearch").Has(name + "A"));
        }

        [Fact]
        public void ProductConditionFiltersByDateNamePartPriceAndAssignee()
        {
            string name = Unique("Filter");
            var a = NewProduct(name + "A", 1, 40);
            var old = NewProduct(name + "Old", null, 40);
            // The UPDATE backdates old by six months, putting it outside a three-month window
            // while a stays inside.
            Db.Write("UPDATE product SET date_entered = now() - interval '6 months' WHERE id = @ID", old);
            // Ids always ends the window a day ahead so products made today fall inside it, and
            // keeps the IDs in the order the service lists them.
            List<long> Ids(DateTime? from, string n, string part, double? price, long? assignee) =>
                ProductService.GetProductByCondition(from, DateTime.Now.AddDays(1), n, part, price, assignee).Select(d => d.ID).ToList();
            Assert.Equal(new[] { a.ID }, Ids(DateTime.Now.AddMonths(-3), name, "", null, null));
            // Price matches exactly: 40 finds both, a before old as they were made, while 41 finds
            // none.
            Assert.Equal(new[] { a.ID, old.ID }, Ids(null, name, "", 40, null));
            // With an empty name the part filter alone reads SERIAL_NO and ignores case: lowercase
            // "sn-…old" finds the serial "SN-…Old".
            Assert.Equal(new[] { old.ID }, Ids(null, "", "sn-" + name + "old", null, null));
            Assert.Empty(Ids(null, name, "", 41, null));
            // Assignee 1 keeps a and drops old, whose ASSIGN_TO is null.
            Assert.Equal(new[] { a.ID }, Ids(null, name, "", null, 1));
        }
    }
}
