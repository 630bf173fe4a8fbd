/*
 * Tests the loyalty pages and LoyaltyService. It covers searching by name, points, rate, assignee
 * and creation dates, going to add and edit, deleting with a guard for programmes a contact uses,
 * saving new and edited records, a Sales user's limited view, and service rules on ownership and
 * the stored assignee. Records are added through Add with unique names, so list checks see only
 * this test's rows. Several tests open a second session between loading a page and posting it, and
 * the first session's post must still act on its own page.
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
    [Collection("site")]
    public class LoyaltyTests
    {
        /// <summary>
        /// Defaults give 1 point, rate 1 and assignee 1 named "System Administrator". A null
        /// assignee stores no name, and created defaults to now.
        /// </summary>
        static LOYALTY Add(string name, double points = 1, double rate = 1, long? assignTo = 1, DateTime? created = null)
        {
            var l = new LOYALTY { NAME = name, DESCRIPTION = "about " + name, POINTS_TO_AWARD = points, EXCHANGE_RATE = rate,
                ASSIGN_TO_ID = assignTo, ASSIGN_TO_NAME = assignTo == null ? null : "System Administrator", DATE_CREATED = created ?? DateTime.Now };
            // AddNewLoyalty must return 1, and l then carries the new ID the tests use for links
            // and lookups.
            Assert.Equal(1, LoyaltyService.AddNewLoyalty(l));
            return l;
        }

        // The names in the grid's data rows.
        static List<string> Rows(Page p) =>
            Regex.Matches(p.Html, "<tr id=\"[^\"]*RadGrid1_i\\d+\">\\s*<td[^>]*>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();

        // The element id of a tool link (lbtnEdit / lbtnDelete) in the row of the given name.
        static string Tool(Page p, string name, string tool)
        {
            // The name goes into the pattern as is, so it must not contain regex characters. The
            // match runs from the row's first cell to its closing tag.
            var row = Regex.Match(p.Html, "<tr[^>]*>\\s*<td[^>]*>" + name + "</td>.*?</tr>", RegexOptions.Singleline).Value;
            // Tool ids end in _lbtnEdit_ or _lbtnDelete_ followed by a number, which this pattern
            // requires.
            return Regex.Match(row, "id=\"([^\"]*_" + tool + "_\\d+)\"").Groups[1].Value;
        }

        // Another session: a Sales user who has searched the list for nothing.
        static Browser SalesSearch()
        {
            var b = new Browser();
            b.LogIn(SalesUser().USER_NAME, "Sales@123");
            b.Post(b.Get("/Loyalty/Loyalty.aspx"), new Dictionary<string, string> { ["txtLoyaltyName"] = "none" }, "btnSearch");
            return b;
        }

        [Fact]
        public void ListSearchesByDateNamePointsRateAndAssignee()
        {
            // A unique prefix shared by the three records lets a name search return exactly them.
            var prefix = Unique("LoyS");
            Add(prefix + "A", 7, 1.25, 1);
            Add(prefix + "B", 9, 3, null);
            // C is backdated far outside the default range, so only an explicit date range finds
            // it.
            Add(prefix + "C", 7, 1.25, 1, new DateTime(2001, 5, 5));
            var b = new Browser();
            Assert.Contains("/Loyalty/Loyalty.aspx\">Loyalty</a>", b.LogIn().Html);
            var p = b.Get("/Loyalty/Loyalty.aspx");

            p = b.Post(p, new Dictionary<string, string> { ["txtLoyaltyName"] = prefix }, "btnSearch");
            // The name search alone leaves out backdated C, so with no dates given the list
            // applies a default creation-date window.
            Assert.Equal(new[] { prefix + "A", prefix + "B" }, Rows(p));
            // The name stays in the posted form, so criteria add up. Points 7 leaves A, with C
            // still out of the date window.
            p = b.Post(p, new Dictionary<string, string> { ["rntxtPointToAward"] = "7" }, "btnSearch");
            Assert.Equal(new[] { prefix + "A" }, Rows(p));
            // Points "0" turns that filter off, and rate 3 leaves B.
            p = b.Post(p, new Dictionary<string, string> { ["rntxtPointToAward"] = "0", ["rntxtExchangeRate"] = "3" }, "btnSearch");
            Assert.Equal(new[] { prefix + "B" }, Rows(p));
            // Rate "0" turns that filter off, and assignee 1 leaves A because B has no assignee.
            p = b.Post(p, new Dictionary<string, string> { ["rntxtExchangeRate"] = "0", ["ddlAssignedTo"] = "1" }, "btnSearch");
            Assert.Equal(new[] { prefix + "A" }, Rows(p));
            // Assignee -1 means any. A date range around C's creation finds C alone.
            p = b.Post(p, new Dictionary<string, string> { ["ddlAssignedTo"] = "-1", ["dpDateCreatedFrom"] = "2001-05-01", ["dpDateCreatedTo"] = "2001-05-31" }, "btnSearch");
            Assert.Equal(new[] { prefix + "C" }, Rows(p));
            // Only the upper bound is cleared and the lower one stays, so A, B and C all match.
            p = b.Post(p, new Dictionary<string, string> { ["dpDateCreatedTo"] = "" }, "btnSearch");
            Assert.Equal(new[] { prefix + "A", prefix + "B", prefix + "C" }, Rows(p));
        }

        [Fact]
        public void ListGoesToAddAndEditAndDeletes()
        {
            var name = Unique("LoyD");
            var l = Add(name);
            var used = Add(name + "Used");
            // A contact using the "Used" programme should block its deletion later.
            Assert.Equal(1, ContactService.AddNewContact(new CONTACT { NAME = name, LOYALTY_ID = used.ID, ASSIGNED_USER_ID = 1, DATE_ENTERED = DateTime.Now }, null, null, null, null, null));
            var b = new Browser();
            b.LogIn();
            var list = b.Post(b.Get("/Loyalty/Loyalty.aspx"), new Dictionary<string, string> { ["txtLoyaltyName"] = name }, "btnSearch");
            Assert.EndsWith("/Loyalty/NewLoyalty.aspx", b.Post(list, clicked: "btnAddLoyalty").Url.AbsolutePath);
            Assert.EndsWith("/Loyalty/EditLoyalty.aspx?id=" + l.ID, b.Post(list, clicked: Tool(list, name, "lbtnEdit")).Url.PathAndQuery);

            // A Sales session searches in between, yet the admin's delete still re-lists by the
            // admin's own name search.
            SalesSearch();
            var p = b.Post(list, clicked: Tool(list, name, "lbtnDelete"));
            Assert.True(p.Has("ShowMessage('Delete loyalty successful !')"));
            // After deleting, the list shows only the remaining record, and edit tools stay
            // visible.
            Assert.Equal(new[] { name + "Used" }, Rows(p));
            Assert.True(p.Has("lbtnEdit"));
            Assert.Null(LoyaltyService.GetLoyaltyByID(l.ID));

            // The programme linked to a contact is refused and stays stored.
            p = b.Post(p, clicked: Tool(p, name + "Used", "lbtnDelete"));
            Assert.True(p.Has("ShowMessage('Can not delete loyalty !')"));
            Assert.NotNull(LoyaltyService.GetLoyaltyByID(used.ID));
        }

        [Fact]
        public void NewLoyaltyIsSavedWithItsAssignee()
        {
            var name = Unique("LoyN");
            var b = new Browser();
            b.LogIn();
            var p = b.Get("/Loyalty/NewLoyalty.aspx");
            // Another Sales session opens the same page between the admin's load and post.
            SalesSearch().Get("/Loyalty/NewLoyalty.aspx");
            p = b.Post(p, new Dictionary<string, string> { ["txtName"] = name, ["txtDescription"] = "new one", ["rntxtPointToAward"] = "12.5", ["rntxtExchangeRate"] = "0.5", ["ddlAssignedTo"] = "1" }, "btnTop_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Add new loyalty successful !','Loyalty.aspx')"));
            // Exactly one record must match the name, so the save happened once.
            var saved = LoyaltyService.GetLoyaltyByCondition(null, null, name, null, null, null).Single();
            // The assignee name is stored from id 1 even though only the id was posted.
            Assert.Equal(("new one", 12.5, 0.5, 1L, "System Administrator"), (saved.DESCRIPTION, saved.POINTS_TO_AWARD.Value, saved.EXCHANGE_RATE.Value, saved.ASSIGN_TO_ID.Value, saved.ASSIGN_TO_NAME));
        }

        [Fact]
        public void EditLoyaltyLoadsAndSaves()
        {
            var l = Add(Unique("LoyE"), 4, 2);
            var b = new Browser();
            b.LogIn();
            var p = b.Get("/Loyalty/EditLoyalty.aspx?id=" + l.ID);
            Assert.Equal(l.NAME, p.Fields[p.Name("txtName")]);
            // The points field shows 4 without decimals.
            Assert.Equal("4", p.Fields[p.Name("rntxtPointToAward")]);
            var other = new Browser();
            other.LogIn();
            // A second admin session opens a different record before the first one saves.
            other.Get("/Loyalty/EditLoyalty.aspx?id=" + Add(Unique("LoyE")).ID);
            p = b.Post(p, new Dictionary<string, string> { ["txtName"] = l.NAME + "X", ["rntxtExchangeRate"] = "6" }, "btnBottom_Save");
            Assert.True(p.Has("ShowMessageAndRedirect('Update loyalty successful !','Loyalty.aspx')"));
            var saved = LoyaltyService.GetLoyaltyByID(l.ID);
            // Points and assignee keep their loaded values; only name and rate change.
            Assert.Equal((l.NAME + "X", 4.0, 6.0, 1L), (saved.NAME, saved.POINTS_TO_AWARD.Value, saved.EXCHANGE_RATE.Value, saved.ASSIGN_TO_ID.Value));
        }

        [Fact]
        public void NonManagerSeesTheListWithoutToolsAndCannotAddOrEdit()
        {
            var user = SalesUser();
            var l = Add(Unique("LoyM"));
            var b = new Browser();
            b.LogIn(user.USER_NAME, "Sales@123");
            var p = b.Get("/Loyalty/Loyalty.aspx");
            p = b.Post(p, new Dictionary<string, string> { ["txtLoyaltyName"] = l.NAME }, "btnSearch");
            Assert.Equal(new[] { l.NAME }, Rows(p));
            // The Sales view hides the add button, the assignee filter, edit tools and assignee
            // names.
            Assert.False(p.Has("btnAddLoyalty") || p.Has("ddlAssignedTo") || p.Has("lbtnEdit") || p.Has("System Administrator"));
            // Opening add or edit directly sends a Sales user to Home.
            Assert.EndsWith("/Home.aspx", b.Get("/Loyalty/NewLoyalty.aspx").Url.AbsolutePath);
            Assert.EndsWith("/Home.aspx", b.Get("/Loyalty/EditLoyalty.aspx?id=" + l.ID).Url.AbsolutePath);
        }

        [Fact]
        public void ServiceKeepsOwnRecordsAndTheStoredAssignee()
        {
            var mine = Add(Unique("LoyO"), assignTo: 1);
            var nobody = Add(Unique("LoyO"), assignTo: null);
            // ListAll(1) holds records assigned to user 1 and leaves out unassigned ones.
            Assert.Contains(mine.ID, LoyaltyService.ListAll(1).Select(x => x.ID));
            Assert.DoesNotContain(nobody.ID, LoyaltyService.ListAll(1).Select(x => x.ID));

            // A manager who is not an admin saves with no assignee: the stored one stays.
            Assert.Equal(1, LoyaltyService.UpdateLoyalty(new LOYALTY { ID = mine.ID, NAME = mine.NAME + "2", DATE_CREATED = mine.DATE_CREATED }));
            Assert.Equal((mine.NAME + "2", 1L), (LoyaltyService.GetLoyaltyByID(mine.ID).NAME, LoyaltyService.GetLoyaltyByID(mine.ID).ASSIGN_TO_ID.Value));
            // Updating an id that does not exist returns 0.
            Assert.Equal(0, LoyaltyService.UpdateLoyalty(new LOYALTY { ID = -1, NAME = "none" }));
        }
    }
}
