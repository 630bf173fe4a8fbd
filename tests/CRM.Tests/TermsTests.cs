/*
 * Drives the terms and conditions, description detail, delivery note and email template pages over
 * HTTP with a signed-in Browser, then checks the stored rows through the business services or a
 * direct database query. Records are seeded either by posting the add pages or by calling the
 * services directly. Every name carries the class-wide Run suffix, so lookups and the final "none
 * left" checks only see this run's rows. Several tests open a second session between steps, to
 * show that a page's later postback still acts on its own session's record or search result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CRM.Business.Services;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;
using Xunit;
using static CRM.Tests.Make;

namespace CRM.Tests
{
    // Terms and conditions, description details and the delivery note, through their pages; then the rules they rest on.
    [Collection("site")]
    public class TermsTests
    {
        static readonly string Run = Unique("");

        // Posts a LinkButton that validators turn into WebForm_DoPostBackWithOptions (its target is the control's name).
        static Page Click(Browser b, Page p, string id, Dictionary<string, string> values = null)
        {
            // The caller's dictionary is reused and gains the event target entry, so a dictionary
            // passed in is changed by the call.
            var v = values ?? new Dictionary<string, string>();
            v["__EVENTTARGET"] = "ctl00$Con1$" + id;
            return b.Post(p, v);
        }


        /// <summary>
        /// Always loads a fresh copy of the list page before posting the name box with btnSearch,
        /// so any earlier search in this session is replaced.
        /// </summary>
        static Page Search(Browser b, string list, string nameBox, string name)
        {
            return b.Post(b.Get(list), new Dictionary<string, string> { [nameBox] = name }, "btnSearch");
        }

        // A second signed-in session, to show that pages keep each session's record and list apart.
        static Browser LoggedIn()
        {
            var b = new Browser(); b.LogIn();
            return b;
        }

        static readonly Dictionary<string, string> NoEndDate = new Dictionary<string, string> { ["dpDateCreatedTo"] = "" };

        /// <summary>
        /// The second save with the same name must be refused. The export and the no-end-date
        /// search post b's own result page after another session has searched for a name that
        /// matches nothing, so they must still see b's row.
        /// </summary>
        [Fact]
        public void TermsAreAddedOnceListedSearchedExportedAndCancelled()
        {
            var b = new Browser(); b.LogIn();
            string name = "TacAdd" + Run, add = "/Terms_And_Conditions/AddNewTermsAndConditions.aspx";
            var p = Click(b, b.Get(add), "btnTop_Save", new Dictionary<string, string> { ["txtTACName"] = name, ["txtDescription"] = "Pay in 30 days" });
            Assert.True(p.Has("Add new TAC successful !"));
            p = Click(b, b.Get(add), "btnTop_Save", new Dictionary<string, string> { ["txtTACName"] = name, ["txtDescription"] = "again" });
            Assert.True(p.Has("TAC Name already exists !"));

            Assert.True(b.Get("/Terms_And_Conditions/TermsAndConditions.aspx").Has(name));
            p = Search(b, "/Terms_And_Conditions/TermsAndConditions.aspx", "txtTACName", name);
            Assert.True(p.Has("Pay in 30 days"));
            // Search result from a second session; it must not replace what b's page exports or
            // searches next.
            Search(LoggedIn(), "/Terms_And_Conditions/TermsAndConditions.aspx", "txtTACName", "none" + Run);
            Assert.Contains(name, b.Post(p, clicked: "lbtnExportToCSV").Html);
            Assert.True(b.Post(p, NoEndDate, "btnSearch").Has("Pay in 30 days"));

            // Cancel is expected to go to the path passed as the second argument to Get.
            p = Click(b, b.Get(add, "/Terms_And_Conditions/TermsAndConditions.aspx"), "btnTop_Cancel");
            Assert.EndsWith("/Terms_And_Conditions/TermsAndConditions.aspx", p.Url.AbsolutePath);
        }

        /// <summary>
        /// Two rows are seeded through the service. The edit page is reached from the first result
        /// row, while another session opens the second row's edit page. The save and delete that
        /// follow must hit only TacEd1.
        /// </summary>
        [Fact]
        public void TermsAreEditedAndDeletedFromTheListAndTheEditPage()
        {
            var b = new Browser(); b.LogIn();
            string list = "/Terms_And_Conditions/TermsAndConditions.aspx";
            foreach (var n in new[] { "TacEd1", "TacEd2" })
                TermsAndConditionsService.AddNewTAC(new TERMS_AND_CONDITIONS { NAME = n + Run, DESCRIPTION = "d", DATE_CREATED = DateTime.Now });

            // lbtnEdit_0 is the edit link in the first grid row, which is the only row, because
            // the search matched just TacEd1 plus Run.
            var p = b.Post(Search(b, list, "txtTACName", "TacEd1" + Run), clicked: "lbtnEdit_0");
            Assert.Contains("EditTermsAndConditions.aspx", p.Url.AbsolutePath);
            LoggedIn().Get("/Terms_And_Conditions/EditTermsAndConditions.aspx?id=" + TermsAndConditionsService.GetTACByCondition(null, null, "TacEd2" + Run).Single().ID);
            p = Click(b, p, "btnTop_Save", new Dictionary<string, string> { ["txtTACName"] = "TacEd1New" + Run });
            Assert.True(p.Has("Update TAC successful !"));
            Assert.Single(TermsAndConditionsService.GetTACByCondition(null, null, "TacEd2" + Run));
            // Deletes the record that was renamed on this edit page.
            p = Click(b, p, "btnTop_Delete");
            Assert.True(p.Has("Delete TAC successful !"));

            // Second path: deleting from the list's first row. The page must report success and no
            // longer show the name in a cell.
            p = b.Post(Search(b, list, "txtTACName", "TacEd2" + Run), clicked: "lbtnDelete_0");
            Assert.True(p.Has("Delete TAC successful !") && !p.Has("<td>TacEd2" + Run));
            // The prefix search also finds TacEd rows from other runs, so only names ending in
            // this run's suffix are checked.
            Assert.DoesNotContain(TermsAndConditionsService.GetTACByCondition(null, null, "TacEd"), t => t.NAME.EndsWith(Run));
        }

        [Fact]
        public void DescriptionsAreAddedOnceListedSearchedExportedAndCancelled()
        {
            var b = new Browser(); b.LogIn();
            string name = "DdAdd" + Run, add = "/Description_Details/AddNewDescriptionDetail.aspx", list = "/Description_Details/DescriptionDetails.aspx";
            // The add page is reached through the list's btnAddDescription button rather than by
            // URL, to check the button's redirect.
            var p = b.Post(b.Post(b.Get(list), clicked: "btnAddDescription"), new Dictionary<string, string> { ["txtDescriptionName"] = name, ["txtDescription"] = "Blue box" }, "btnSave");
            Assert.True(p.Has("Add new Description Detail successful !"));
            p = b.Post(b.Get(add), new Dictionary<string, string> { ["txtDescriptionName"] = name, ["txtDescription"] = "again" }, "btnSave");
            Assert.True(p.Has("Description Name already exists !"));

            Assert.True(b.Get(list).Has(name));
            p = Search(b, list, "txtDescriptionName", name);
            Assert.True(p.Has("Blue box"));
            Search(LoggedIn(), list, "txtDescriptionName", "none" + Run);
            Assert.Contains(name, b.Post(p, clicked: "lbtnExportToCSV").Html);
            Assert.True(b.Post(p, NoEndDate, "btnSearch").Has("Blue box"));

            // Cancel is expected to return to the list, the second argument given to Get.
            Assert.EndsWith(list, b.Post(b.Get(add, list), clicked: "btnCancel").Url.AbsolutePath);
        }

        [Fact]
        public void DescriptionsAreEditedAndDeletedFromTheListAndTheEditPage()
        {
            var b = new Browser(); b.LogIn();
            string list = "/Description_Details/DescriptionDetails.aspx";
            foreach (var n in new[] { "DdEd1", "DdEd2" })
                DescriptionDetailService.AddNewDescription(new DESCRIPTION_DETAILS { DESCRIPTION_NAME = n + Run, DESCRIPTION = "d", DATE_CREATED = DateTime.Now });

            // Same steps as the terms test, but the description pages use plain btnSave and
            // btnDelete buttons instead of Click's event target.
            var p = b.Post(Search(b, list, "txtDescriptionName", "DdEd1" + Run), clicked: "lbtnEdit_0");
            Assert.Contains("EditDescriptionDetail.aspx", p.Url.AbsolutePath);
            LoggedIn().Get("/Description_Details/EditDescriptionDetail.aspx?id=" + DescriptionDetailService.GetDescriptionByCondition(null, null, "DdEd2" + Run).Single().ID);
            p = b.Post(p, new Dictionary<string, string> { ["txtDescriptionName"] = "DdEd1New" + Run }, "btnSave");
            Assert.True(p.Has("Update Description successful !"));
            Assert.Single(DescriptionDetailService.GetDescriptionByCondition(null, null, "DdEd2" + Run));
            Assert.True(b.Post(p, clicked: "btnDelete").Has("Delete Description successful !"));

            p = b.Post(Search(b, list, "txtDescriptionName", "DdEd2" + Run), clicked: "lbtnDelete_0");
            Assert.True(p.Has("Delete Description successful !") && !p.Has("<td>DdEd2" + Run));
            Assert.DoesNotContain(DescriptionDetailService.GetDescriptionByCondition(null, null, "DdEd"), d => d.DESCRIPTION_NAME.EndsWith(Run));
        }

        /// <summary>
        /// Returns the full posted names of every input whose name ends in "$" plus id, in page
        /// order, so index n is the control in the nth detail row. The id goes into the pattern
        /// unescaped, so it must be plain text.
        /// </summary>
        static List<string> Names(Page p, string id)
        {
            return Regex.Matches(p.Html, "name=\"([^\"]*\\$" + id + ")\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void DeliveryNoteLinesAreAddedTypedRemovedAndSaved()
        {
            var b = new Browser(); b.LogIn();
            string add = "/Delivery_Note/AddNewDeliveryNote.aspx";
            var p = b.Get(add, "/Home.aspx");
            // A new note starts with exactly one detail row.
            Assert.Single(Names(p, "txtProduct"));
            p = b.Post(p, new Dictionary<string, string> { [Names(p, "txtProduct")[0]] = "Chair", [Names(p, "txtProductDescription")[0]] = "Oak", [Names(p, "txtQuantity")[0]] = "4" }, "lbtnAddRow");
            p = b.Post(p, new Dictionary<string, string> { [Names(p, "txtProduct")[1]] = "Table", [Names(p, "txtQuantity")[1]] = "1" }, "lbtnAddRow");
            // Two add-row posts starting from one row give three rows: Chair, Table and an empty
            // one.
            Assert.Equal(3, Names(p, "txtProduct").Count);
            Assert.True(p.Has("value=\"Chair\"") && p.Has("value=\"Oak\"") && p.Has("value=\"Table\""));

            // "Lamp" is typed into the third row in the same post that deletes the first row, so
            // the typed value must survive the removal.
            p = b.Post(p, new Dictionary<string, string> { [Names(p, "txtProduct")[2]] = "Lamp" }, "lbtnDelete_0");
            Assert.Equal(2, Names(p, "txtProduct").Count);
            Assert.True(!p.Has("value=\"Chair\"") && p.Has("value=\"Table\"") && p.Has("value=\"Lamp\""));

            // A fresh empty row is added before saving; the query below finds only two stored
            // lines, so that row is dropped.
            p = b.Post(b.Post(p, clicked: "lbtnAddRow"), clicked: "btnSave");
            // The success script redirects to the return path given when the page was loaded,
            // prefixed with the test site's host and port.
            Assert.True(p.Has("ShowMessageAndRedirect('Add new delivery note successful !','http://127.0.0.1:" + SiteFixture.Port + "/Home.aspx')"));
            using (var c = Db.Open())
                Assert.Equal(new[] { "Table  1", "Lamp  " }, c.Query<string>("SELECT concat_ws(' ', product_name, product_description, quantity) FROM delivery_note_detail WHERE delivery_note_id = (SELECT max(id) FROM delivery_note) ORDER BY id"));

            Assert.EndsWith("/Home.aspx", b.Post(b.Get(add, "/Home.aspx"), clicked: "btnCancel").Url.AbsolutePath);
            Assert.True(b.Post(b.Get(add, "/Home.aspx?by=O'Brien"), clicked: "btnSave").Has("/Home.aspx?by=O\\u0027Brien')"));
        }

        /// <summary>
        /// Each session opens its own template. Saving in b must rename only the template b opened,
        /// and deleting b's first result row must use b's search rather than the other session's
        /// narrower one.
        /// </summary>
        [Fact]
        public void EmailTemplatesAreEditedAndDeletedInTheirOwnSession()
        {
            var b = LoggedIn();
            var other = LoggedIn();
            string tag = "Et" + Run;
            var ids = new[] { "1", "2", "3" }.Select(n =>
            {
                var t = new EMAIL_TEMPLATE { TEMPLATE_NAME = tag + n, SUBJECT = "S", DESCRIPTION = "D", MESSAGE = "M" };
                EmailTemplateService.addNewEmailTemplate(t);
                // The ID is read after the add call, so the service is expected to fill it in on
                // the entity passed to it.
                return t.ID;
            }).ToArray();
            var p = b.Get("/EmailTemplate/EditEmailTemplate.aspx?id=" + ids[0]);
            other.Get("/EmailTemplate/EditEmailTemplate.aspx?id=" + ids[1]);
            Assert.True(b.Post(p, new Dictionary<string, string> { ["txtTemplateName"] = tag + "1x" }, "btnTop_Save").Has("Update email template successful !"));
            // Only the first template was renamed; the one open in the other session keeps its
            // name.
            Assert.Equal(new[] { tag + "1x", tag + "2" }, ids.Take(2).Select(id => EmailTemplateService.GetEmailTemplateByID(id).TEMPLATE_NAME));

            p = Search(b, "/EmailTemplate/EmailTemplates.aspx", "txtTemplateName", tag);
            Search(other, "/EmailTemplate/EmailTemplates.aspx", "txtTemplateName", tag + "3");
            // Row 0 of b's search is the renamed template; the next line expects the other two to
            // remain listed.
            p = b.Post(p, clicked: "lbtnDelete_0");
            Assert.True(p.Has("Delete email template successful !") && !p.Has(">" + tag + "1x<") && p.Has(">" + tag + "2<") && p.Has(">" + tag + "3<"));
        }

        /// <summary>
        /// The service calls take a from date, a to date and a name fragment, and either date may
        /// be null to leave that side open. One record is dated 2001-03-15 and one is dated now.
        /// For example, the range 2001-03-14 to 2001-03-16 returns only the old one, and the
        /// fragment tag+"N" matches only the New name.
        /// </summary>
        [Fact]
        public void ListsFilterByCreatedDateRangeAndName()
        {
            DateTime old = new DateTime(2001, 3, 15), now = DateTime.Now;
            string tag = "Filter" + Run;
            TermsAndConditionsService.AddNewTAC(new TERMS_AND_CONDITIONS { NAME = tag + "Old", DATE_CREATED = old });
            TermsAndConditionsService.AddNewTAC(new TERMS_AND_CONDITIONS { NAME = tag + "New", DATE_CREATED = now });
            DescriptionDetailService.AddNewDescription(new DESCRIPTION_DETAILS { DESCRIPTION_NAME = tag + "Old", DATE_CREATED = old });
            DescriptionDetailService.AddNewDescription(new DESCRIPTION_DETAILS { DESCRIPTION_NAME = tag + "New", DATE_CREATED = now });

            Assert.Equal(new[] { tag + "Old" }, TermsAndConditionsService.GetTACByCondition(old.AddDays(-1), old.AddDays(1), tag).Select(t => t.NAME));
            Assert.Equal(new[] { tag + "New" }, TermsAndConditionsService.GetTACByCondition(now.AddDays(-1), null, tag).Select(t => t.NAME));
            Assert.Equal(new[] { tag + "Old", tag + "New" }, TermsAndConditionsService.GetTACByCondition(null, null, tag).Select(t => t.NAME));
            Assert.Equal(new[] { tag + "Old" }, DescriptionDetailService.GetDescriptionByCondition(null, old.AddDays(1), tag).Select(d => d.DESCRIPTION_NAME));
            Assert.Equal(new[] { tag + "New" }, DescriptionDetailService.GetDescriptionByCondition(old.AddDays(1), now.AddDays(1), tag).Select(d => d.DESCRIPTION_NAME));
            Assert.Equal(new[] { tag + "New" }, DescriptionDetailService.GetDescriptionByCondition(null, null, tag + "N").Select(d => d.DESCRIPTION_NAME));
        }

        /// <summary>
        /// A name already used by a description detail can still be saved as a terms name, so the
        /// duplicate check only looks at terms.
        /// </summary>
        [Fact]
        public void TermsNamesAreCheckedAgainstTermsOnly()
        {
            var b = new Browser(); b.LogIn();
            string shared = "Shared" + Run;
            DescriptionDetailService.AddNewDescription(new DESCRIPTION_DETAILS { DESCRIPTION_NAME = shared, DATE_CREATED = DateTime.Now });
            var p = Click(b, b.Get("/Terms_And_Conditions/AddNewTermsAndConditions.aspx"), "btnTop_Save", new Dictionary<string, string> { ["txtTACName"] = shared });
            Assert.True(p.Has("Add new TAC successful !"));
        }
    }
}
