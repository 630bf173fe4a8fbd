/*
 * Drives the company pages through Browser sessions and checks the stored rows through
 * OrganizationService. The tests cover adding with a parent company and cancelling, and editing
 * and deleting. They also open a deleted company and one whose assignee was removed, search the
 * list and press its row buttons, and check that a non-manager only sees and owns his own
 * companies. Most tests have a second session load a page between the first session's load and
 * post, so a save or delete is shown to act on the record its own page loaded. Company names are
 * fixed per test, and the Add helper needs each one to match exactly one stored company.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Xunit;
using static CRM.Tests.Make;

namespace CRM.Tests
{
    /// <summary>
    /// xUnit runs the test classes that share the "site" collection one after another rather than
    /// in parallel.
    /// </summary>
    [Collection("site")]
    public class CompanyTests
    {
        // Adds a company through AddNewCompany as the given browser's user; returns the stored row.
        static ORGANIZATION Add(Browser b, string name, Dictionary<string, string> more = null)
        {
            var p = b.Get("/Company/AddNewCompany.aspx");
            var values = new Dictionary<string, string> { ["txtOrganizationName"] = name };
            // Extra fields are laid over the name, so a "txtOrganizationName" key in more would
            // replace it; a null more posts the name alone.
            foreach (var kv in more ?? new Dictionary<string, string>()) values[kv.Key] = kv.Value;
            p = b.Post(p, values, "btnTop_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Add new company successful !','Companies.aspx');"));
            // The name filter is a case-insensitive "contains" (the "ruleoth" search below finds
            // "RuleOther Co"), so Single throws if another stored company's name contains this
            // one.
            return OrganizationService.GetCompanyByCondition(null, null, null, name, null, null).Single();
        }

        // The grid row (its item id, e.g. "i0") that shows the given text.
        static string Row(Page p, string text)
        {
            // Matches a <tr> whose id ends in "_i" plus digits, then any text not crossing a
            // </tr>, up to a cell whose whole text is the given text; Singleline lets the dot span
            // line breaks. For id="RadGrid1_ctl00__i3" and a cell ">ListTwo Co<" it gives "i3",
            // and with no such row the group value is "".
            return Regex.Match(p.Html, "<tr id=\"[^\"]*_(i\\d+)\"[^>]*>(?:(?!</tr>).)*>" + Regex.Escape(text) + "<", RegexOptions.Singleline).Groups[1].Value;
        }

        [Fact]
        public void AddCompanyWithParentPickedInThePopUpAndCancel()
        {
            var b = new Browser();
            b.LogIn();
            var parent = Add(b, "AddParent Co");

            // The pop-up finds the parent; OK hands its id and name to the opener's hidden fields.
            var pop = b.Get("/SearchPopUp/Organization.aspx?flag=true");
            // The date-to field is posted empty, and the partial name "AddParent" finds "AddParent
            // Co".
            pop = b.Post(pop, new Dictionary<string, string> { ["txtCompanyName"] = "AddParent", ["dpDateCreatedTo"] = "" }, "btnSearch");
            Assert.True(pop.Has(">AddParent Co<"));

            // The parent is set through the hidden id and name fields that the pop-up's OK fills,
            // with the visible Member Of text matching them.
            var org = Add(b, "AddChild Co", new Dictionary<string, string>
            {
                ["hdntxtOrgID"] = parent.ID.ToString(), ["hdntxtOrgName"] = "AddParent Co", ["txtMemberOf"] = "AddParent Co",
                ["txtCompanyWebsite"] = "www.child.example", ["txtContactNumber"] = "555-0100", ["txtPrimaryEmail"] = "info@child.example",
                ["DdlIndustry"] = "2", ["ddlRating"] = "1", ["ddlType"] = "3", ["ddlAssignedTo"] = "1",
                ["txtOfficeCity"] = "Hanoi", ["txtHomeCountry"] = "Vietnam"
            });
            Assert.Equal(parent.ID, org.MEMBER_OF_ORG_ID);
            // The posted dropdown values 2, 1, 3 and 1 come back as industry, rating, type and
            // assignee, in that order.
            Assert.Equal(new long?[] { 2, 1, 3, 1 }, new[] { org.INDUSTRY_ID, org.RATING_ID, org.TYPE_ID, org.ASSIGN_TO });
            Assert.Equal("www.child.example|555-0100|info@child.example|Hanoi|Vietnam",
                string.Join("|", org.COMPANY_WEBSITE, org.CONTACT_NUMBER, org.PRIMARY_EMAIL, org.OFFICE_CITY, org.HOME_COUNTRY));

            var p = b.Get("/Company/AddNewCompany.aspx", "/Company/Companies.aspx");
            // Cancel posts no values and must land on the list page.
            Assert.EndsWith("/Company/Companies.aspx", b.Post(p, null, "btnTop_Cancel").Url.AbsolutePath);
        }

        [Fact]
        public void EditKeepsTheParentSavesAndDeletes()
        {
            var b = new Browser();
            b.LogIn();
            var parent = Add(b, "EditParent Co");
            var org = Add(b, "EditChild Co", new Dictionary<string, string> { ["hdntxtOrgID"] = parent.ID.ToString(), ["ddlRating"] = "2" });

            var p = b.Get("/Company/EditCompany.aspx?id=" + org.ID);
            // Fields are keyed by full names with the ctl00$Con1$ prefix, and the parent's name
            // loads into txtSubsidary.
            Assert.Equal("EditParent Co", p.Fields["ctl00$Con1$txtSubsidary"]);
            // Another user opens the parent meanwhile; the save and the delete still act on this company.
            var other = new Browser();
            other.LogIn();
            other.Get("/Company/EditCompany.aspx?id=" + parent.ID);
            // Only fax and rating change; the other fields go back as the page loaded them, so the
            // parent link must survive the save.
            p = b.Post(p, new Dictionary<string, string> { ["txtFax"] = "777", ["ddlRating"] = "3" }, "btnTop_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Update Company successful !','Companies.aspx');"));
            var saved = OrganizationService.GetOrganizationByID(org.ID);
            Assert.Equal(parent.ID, saved.MEMBER_OF_ORG_ID);
            Assert.Equal("777", saved.FAX);
            Assert.Equal(3, saved.RATING_ID);
            // The update leaves the creation date as it was.
            Assert.Equal(org.DATE_ENTERED, saved.DATE_ENTERED);

            p = b.Get("/Company/EditCompany.aspx?id=" + org.ID);
            other.Get("/Company/EditCompany.aspx?id=" + parent.ID);
            p = b.Post(p, null, "btnBottom_Delete");
            Assert.True(p.Has("ShowMessageAndRedirect('Delete Company successful !','Companies.aspx');"));
            Assert.Null(OrganizationService.GetOrganizationByID(org.ID));

            p = b.Get("/Company/EditCompany.aspx?id=" + org.ID);
            // An id that no longer exists shows the error panel and hides the form instead of
            // failing.
            Assert.Contains("divError\" style=\"display:block;\"", p.Html);
            Assert.Contains("divContent\" style=\"display:none;\"", p.Html);

            // A company whose assigned user was deleted still opens.
            var gone = SalesUser();
            // The company is assigned to a freshly made Sales user who is then deleted, so the
            // edit page must load with an assignee that no longer exists.
            var orphan = Add(b, "EditOrphan Co", new Dictionary<string, string> { ["ddlAssignedTo"] = gone.ID.ToString() });
            UserService.DeleteUser(gone.ID);
            Assert.Equal("EditOrphan Co", b.Get("/Company/EditCompany.aspx?id=" + orphan.ID).Fields["ctl00$Con1$txtOrganizationName"]);
        }

        [Fact]
        public void ListSearchesEditsDeletesAndAdds()
        {
            var b = new Browser();
            b.LogIn();
            Add(b, "ListOne Co", new Dictionary<string, string> { ["txtContactNumber"] = "4411", ["txtPrimaryEmail"] = "one@list.example" });
            var two = Add(b, "ListTwo Co", new Dictionary<string, string> { ["txtContactNumber"] = "4422", ["txtPrimaryEmail"] = "two@list.example" });

            var p = b.Get("/Company/Companies.aspx");
            Assert.True(p.Has("ListOne Co") && p.Has("ListTwo Co") && p.Has("System Administrator"));
            // The name must contain "List" and the number must contain "22": ListOne's 4411 fails
            // and ListTwo's 4422 matches, so only ListTwo shows.
            var found = b.Post(p, new Dictionary<string, string> { ["txtCompanyName"] = "List", ["txtContactNumber"] = "22" }, "btnSearch");
            Assert.True(found.Has("ListTwo Co") && !found.Has("ListOne Co"));
            // This search and the row buttons below post from the unfiltered page p, not from
            // found, so each one starts from the full list.
            found = b.Post(p, new Dictionary<string, string> { ["txtPrimaryEmail"] = "one@list" }, "btnSearch");
            Assert.True(found.Has("ListOne Co") && !found.Has("ListTwo Co"));

            var row = Row(p, "ListTwo Co");
            // For row "i3", idx is "3", which gives button names such as "RadGrid1_i3_lbtnEdit_3".
            var idx = row.Substring(1);
            Assert.EndsWith("/Company/EditCompany.aspx?id=" + two.ID, b.Post(p, null, "RadGrid1_" + row + "_lbtnEdit_" + idx).Url.PathAndQuery);
            var after = b.Post(p, null, "RadGrid1_" + row + "_lbtnDelete_" + idx);
            // The delete redraws the list at once with a ShowMessage script instead of
            // redirecting, so ListTwo must already be gone from it.
            Assert.True(after.Has("ShowMessage('Delete company successful !');") && !after.Has("ListTwo Co") && after.Has("ListOne Co"));
            Assert.EndsWith("/Company/AddNewCompany.aspx", b.Post(p, null, "btnAddCompany").Url.AbsolutePath);
        }

        [Fact]
        public void SearchFiltersAndTheAssigneeRuleForNonManagers()
        {
            var sales = SalesUser();
            var b = new Browser();
            b.LogIn(sales.USER_NAME, "Sales@123");

            // A non-manager has no assignee choice: the company is his, and lists and the pop-up show only his own.
            var p = b.Get("/Company/AddNewCompany.aspx");
            // The assignee dropdown is absent from the form, not just disabled.
            Assert.False(p.Has("ddlAssignedTo"));
            // An administrator opens the page meanwhile; the company is still the Sales user's, created by him.
            var admin = new Browser();
            admin.LogIn();
            admin.Get("/Company/AddNewCompany.aspx");
            Assert.True(b.Post(p, new Dictionary<string, string> { ["txtOrganizationName"] = "RuleOwn Co", ["txtPrimaryEmail"] = "own@rule.example" }, "btnTop_Save").Has("Add new company successful !"));
            var own = OrganizationService.GetCompanyByCondition(null, null, null, "RuleOwn Co", null, null).Single();
            // No assignee is posted, yet both the assignee and the creator come out as the
            // logged-in Sales user.
            Assert.Equal(sales.ID, own.ASSIGN_TO);
            Assert.Equal(sales.ID, own.CREATED_BY);
            var others = Add(admin, "RuleOther Co", new Dictionary<string, string> { ["txtContactNumber"] = "9876", ["ddlAssignedTo"] = "1" });
            // Nor can he open another's company by its id.
            var foreign = b.Get("/Company/EditCompany.aspx?id=" + others.ID);
            // Opening another user's company by its id gives the error panel and none of that
            // company's data.
            Assert.True(foreign.Has("divError\" style=\"display:block;\"") && !foreign.Has("RuleOther Co"));
            var list = b.Get("/Company/Companies.aspx");
            // For him the list also drops its "Assigned to" column.
            Assert.True(list.Has("RuleOwn Co") && !list.Has("RuleOther Co") && !list.Has("Assigned to"));
            var pop = b.Get("/SearchPopUp/Organization.aspx");
            Assert.True(pop.Has("RuleOwn Co") && !pop.Has("RuleOther Co"));

            // The filters of GetCompanyByCondition: date range, assignee, and name, number and e-mail "contains".
            string Names(DateTime? from, DateTime? to, long? assignee, string n, string number, string email) =>
                string.Join(",", OrganizationService.GetCompanyByCondition(from, to, assignee, n, number, email)
                    .Where(o => o.ORGANIZATION_NAME.StartsWith("Rule")).Select(o => o.ORGANIZATION_NAME));
            // Names keeps only companies whose names start with "Rule", so other tests' rows don't
            // count, and joins them in the order the service returns them; empty strings filter
            // nothing, just like null.
            Assert.Equal("RuleOwn Co,RuleOther Co", Names(null, null, null, "", null, ""));
            // A range around now covers both companies. Assignee 1 drops RuleOwn, which belongs to
            // the Sales user, "ruleoth" matches "RuleOther Co" despite the case, and "87" lies
            // inside "9876".
            Assert.Equal("RuleOther Co", Names(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1), 1, "ruleoth", "87", null));
            Assert.Equal("RuleOwn Co", Names(null, null, null, null, null, "OWN@"));
            // A from-date of tomorrow leaves nothing, and below, a to-date of yesterday does the
            // same.
            Assert.Equal("", Names(DateTime.Now.AddDays(1), null, null, null, null, null));
            Assert.Equal("", Names(null, DateTime.Now.AddDays(-1), null, null, null, null));
        }
    }
}
