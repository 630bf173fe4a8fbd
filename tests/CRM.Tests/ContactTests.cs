/*
 * Exercises the contact pages and ContactService. The tests add a contact through the five-step
 * form, edit it, change its company and delete it, and use the list's search, mail, export and row
 * links. They also cover the non-manager limit, the contact pop-up, Excel import and the service's
 * search filters. Org and Contact write rows straight through the services, while Add and AllSteps
 * prepare the add form for Browser posts. Each test names its rows from Unique and looks them up
 * by that surname with Find. As in the company tests, a second session loads pages between the
 * first session's load and post.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Xunit;
using static CRM.Tests.Make;

namespace CRM.Tests
{
    [Collection("site")]
    public class ContactTests
    {
        /// <summary>
        /// Radio groups are posted under their full names with this prefix, and their values are
        /// the full names of the chosen buttons; the other fields here are posted by short id.
        /// </summary>
        const string P = "ctl00$Con1$";

        /// <summary>
        /// Filters by surname alone: no dates, an empty company list, empty e-mail and phone, and
        /// no assignee.
        /// </summary>
        static List<CONTACT_DETAIL> Find(string surname) => ContactService.GetContactByCondition(null, null, surname, "", new List<long?>(), "", "", null);

        static long Org(string name)
        {
            var o = new ORGANIZATION { ORGANIZATION_NAME = name, DATE_ENTERED = DateTime.Now, CREATED_BY = 1 };
            // The ID is read after the call because AddNewOrganization fills it in.
            OrganizationService.AddNewOrganization(o);
            return o.ID;
        }

        static long Contact(string surname, long? orgID, long userID = 1, string email = "")
        {
            // The mobile and office phones are "09" and "08" plus the surname, which the phone
            // filter test searches for; the final step is stored as "2".
            var c = new CONTACT { SUR_NAME = surname, NAME = "N" + surname, ORGANIZATION_ID = orgID, ASSIGNED_USER_ID = userID, PRIMARY_EMAIL = email, PHONE_MOBILE = "09" + surname, PHONE_OFFICE = "08" + surname,
                SALUTATION_ID = 1, LEAD_SOURCE_ID = 1, STATUS_ID = 1, STATUS_FINAL_STEP = "2", DATE_ENTERED = DateTime.Now, DATE_MODIFIED = DateTime.Now };
            // The service returns 1 here on success; the appointment and quotation answers are
            // Yes, and the last three arguments are null.
            Assert.Equal(1, ContactService.AddNewContact(c, new APPOINTMENT { APPOINTMENT1 = true }, new QUOTATION_ISSUES { QUOTATION_ISSUE = true }, null, null, null));
            return c.ID;
        }

        // The client id of a grid row's link, found by a text of that row.
        static string RowLink(Page p, string rowText, string id) =>
            System.Text.RegularExpressions.Regex.Match(p.Html.Substring(p.Html.LastIndexOf("<tr", p.Html.IndexOf(rowText))), "id=\"([^\"]*_" + id + "_\\d+)\"").Groups[1].Value;

        // The AddNewContact form with its radio groups (posted only once a choice is made) made postable.
        static Page Add(Browser b, Dictionary<string, string> values)
        {
            var p = b.Get("/Contact/AddNewContact.aspx");
            // Unchecked radio groups are not in the loaded form, so an empty entry is made for
            // each group named in values, and the Post that follows fills in the chosen buttons.
            foreach (var k in values.Keys.Where(k => k.StartsWith(P + "grp")))
                p.Fields[k] = "";
            return p;
        }

        // The answers of all five steps, each step's Next pressed, the payment not made.
        static Dictionary<string, string> AllSteps(string surname) => new Dictionary<string, string>
        {
            ["txtSurname"] = surname, ["txtLastName"] = "Lan", ["txtPrimaryEmail"] = surname + "@x.com", ["txtMobilePhone"] = "0901", ["ddlSalutationType"] = "2", ["ddlLeadSource"] = "3",
            ["ddlStatus"] = "1", [P + "grpAppointment"] = P + "rbtnAppointmentYes", ["hdntxtNextStep1Clicked"] = "1",
            [P + "grpQuotationIssue"] = P + "rbtnQuotationIssueYes", ["hdntxtNextStep2Clicked"] = "1",
            [P + "grpDC"] = P + "rbtnDCYes", ["rntxtAmount"] = "500", [P + "grpDCDII"] = P + "rbtnDCDIIYes", ["hdntxtNextStep3Clicked"] = "1",
            ["ddlPOStatus"] = "1", [P + "grpPOFullII"] = P + "rbtnPOFullIIYes", ["hdntxtNextStep4Clicked"] = "1",
            [P + "grpPaid"] = P + "rbtnPaidNo", ["txtPaidNoReason"] = "next month",
        };

        [Fact]
        public void AddsContactWithCompanyAndTheFiveStepsOrCancels()
        {
            var b = new Browser();
            b.LogIn();
            string s = Unique("Add");
            long org = Org("Org" + s);
            var values = AllSteps(s);
            values["hdntxtOrgID"] = org.ToString();
            values["hdntxtOrgName"] = "Org" + s;
            // The values are posted over the form Add prepared, and the company is set through the
            // hidden id and name fields.
            var r = b.Post(Add(b, values), values, "btnTop_Save");
            Assert.True(r.Has("ShowMessageAndRedirect('Add new contact successful !','Contacts.aspx');"));
            // Cancel from a fresh add form posts nothing and returns to Contacts.aspx.
            Assert.EndsWith("/Contact/Contacts.aspx", b.Post(b.Get("/Contact/AddNewContact.aspx", "/Contact/Contacts.aspx"), null, "btnTop_Cancel").Url.AbsolutePath);
            var c = Find(s).Single();
            // The expected values are the company, salutation 2, lead source 3, final step 5 after
            // all five Next presses, and deposit 500. After those come full invoice True, payment
            // False with its reason, and no loyalty, whose null joins as empty.
            Assert.Equal(org + "|2|3|5|500|True|False|next month|", string.Join("|", c.OrgID, c.SALUTATION_ID, c.LEAD_SOURCE_ID, c.STATUS_FINAL_STEP,
                c.DEPOSIT_COLLECTED_AMOUNT, c.PROCESS_ORDER_FULL_INVOICE_ISSUE, c.PAYMENT_COLLECTION, c.PAYMENT_COLLECTION_NO_REASON, c.LOYALTY_STARTER_ID));

            // The session ends while the form is open: the save adds nothing and leads to the login.
            var open = b.Get("/Contact/AddNewContact.aspx");
            b.LoseSession();
            // Once the session is lost, Save redirects to the login page.
            Assert.EndsWith("/Account/Login.aspx", b.Post(open, new Dictionary<string, string> { ["txtSurname"] = s + "Lost" }, "btnTop_Save").Url.AbsolutePath);
            Assert.Empty(Find(s + "Lost"));
        }

        [Fact]
        public void EachStepRecordsOnlyTheAnswersGiven()
        {
            var b = new Browser();
            b.LogIn();
            string s = Unique("Step");
            var noAppointment = AllSteps(s + "a");
            // Step 1 is answered No, with a reason.
            noAppointment[P + "grpAppointment"] = P + "rbtnAppointmentNo";
            noAppointment["txtAppointmentNoReason"] = "busy";
            var quotePending = AllSteps(s + "b");
            // The quotation is answered no, with no-reason "0" and pending reason "1".
            quotePending[P + "grpQuotationIssue"] = P + "rbtnQuotationIssueno";
            quotePending["ddlQINoReason"] = "0";
            quotePending["ddlQIPendingReason"] = "1";
            var noNext = AllSteps(s + "c");
            // Step 2's Next flag is cleared while the answers of the later steps are still posted.
            noNext["hdntxtNextStep2Clicked"] = "";
            var loyalty = new LOYALTY { NAME = "Gold" + s };
            LoyaltyService.AddNewLoyalty(loyalty);
            var notContacted = AllSteps(s + "d");
            // Status 2, with a loyalty chosen.
            notContacted["ddlStatus"] = "2";
            notContacted["ddlLoyalty"] = loyalty.ID.ToString();
            foreach (var v in new[] { noAppointment, quotePending, noNext, notContacted })
                Assert.True(b.Post(Add(b, v), v, "btnBottom_Save").Has("Add new contact successful !"));

            var a = Find(s + "a").Single();
            // A No at step 1 stops the process there: the final step is 1 and there is no
            // quotation answer, whose null joins as empty.
            Assert.Equal("1|False|busy|", string.Join("|", a.STATUS_FINAL_STEP, a.APPOINTMENT, a.NO_APPOINTMENT_REASON, a.QUOTATION_ISSUE));
            var q = Find(s + "b").Single();
            // A quotation no with pending reason 1 is stored as pending and as appointment, not
            // call-back, at final step 2 with no deposit answer.
            Assert.Equal("2|False|True|True|False|", string.Join("|", q.STATUS_FINAL_STEP, q.QUOTATION_ISSUE, q.QUOTATION_ISSUE_IS_PENDING, q.QUOTATION_ISSUE_IS_APPOINTMENT,
                q.QUOTATION_ISSUE_IS_CALL_BACK, q.DEPOSIT_COLLECTED));
            var n = Find(s + "c").Single();
            // Without step 2's Next the final step stays 2, and the deposit answer posted for step
            // 3 is not stored.
            Assert.Equal("2|", n.STATUS_FINAL_STEP + "|" + n.DEPOSIT_COLLECTED);
            var d = Find(s + "d").Single();
            // Status 2 records none of the steps but keeps the loyalty, whose name comes back with
            // the row.
            Assert.Equal("||" + loyalty.ID + "|Gold" + s, string.Join("|", d.STATUS_FINAL_STEP, d.APPOINTMENT, d.LOYALTY_STARTER_ID, d.LOYALTY_NAME));
        }

        [Fact]
        public void EditLoadsSavesMovesToAnotherCompanyAndDeletes()
        {
            var b = new Browser();
            b.LogIn();
            string s = Unique("Edit");
            long org = Org("Org" + s), other = Org("Other" + s);
            long id = Contact(s, org);
            var p = b.Get("/Contact/EditContact.aspx?id=" + id);
            // The surname is shown in a value attribute and the company's name appears on the
            // page.
            Assert.True(p.Has("value=\"" + s + "\"") && p.Has("Org" + s));
            // A stored QUOTATION_ISSUE of true loads the Yes button as chosen.
            Assert.Equal(P + "rbtnQuotationIssueYes", p.Fields[P + "grpQuotationIssue"]);

            // Another user opens another contact meanwhile; the save and the delete still act on this one.
            var otherUser = new Browser();
            otherUser.LogIn();
            string otherPage = "/Contact/EditContact.aspx?id=" + Contact(Unique("Else"), other);
            otherUser.Get(otherPage);
            var r = b.Post(p, new Dictionary<string, string> { ["txtLastName"] = "Changed" }, "btnTop_Save");
            Assert.True(r.Has("ShowMessageAndRedirect('Update contact successful !','Contacts.aspx');"));
            var c = Find(s).Single();
            // txtLastName is stored in NAME, and the quotation answer, which was not posted again,
            // is kept.
            Assert.Equal("Changed", c.NAME);
            Assert.True(c.QUOTATION_ISSUE);

            p = b.Get("/Contact/EditContact.aspx?id=" + id);
            // Only the hidden company fields change before this save.
            r = b.Post(p, new Dictionary<string, string> { ["hdntxtOrgID"] = other.ToString(), ["hdntxtOrgName"] = "Other" + s }, "btnBottom_Save");
            Assert.True(r.Has("ShowMessageAndRedirect('Company has changed! Add new Contact successful!','Contacts.aspx');"));
            // Find now gives two rows, the old company then the new one, so the change adds a
            // contact under the new company and keeps the old one.
            Assert.Equal(new long?[] { org, other }, Find(s).Select(x => x.OrgID).ToArray());

            p = b.Get("/Contact/EditContact.aspx?id=" + id);
            otherUser.Get(otherPage);
            r = b.Post(p, null, "btnTop_Delete");
            Assert.True(r.Has("ShowMessageAndRedirect('Delete contact successful !','Contacts.aspx');"));
            // The delete removes only the row with this id, and the copy under the other company
            // remains.
            Assert.Equal(new long?[] { other }, Find(s).Select(x => x.OrgID).ToArray());

            p = b.Get("/Contact/EditContact.aspx?id=" + id);
            // The deleted id loads with the form hidden and the error shown.
            Assert.Matches("id=\"[^\"]*divContent\" style=\"display:none;\"", p.Html);
            Assert.Matches("id=\"[^\"]*divError\" style=\"display:block;\"", p.Html);

            // No salutation nor lead source, a deposit collected and no deposit invoice answer yet: the page shows, Yes chosen and its Next shown.
            var bare = new CONTACT { SUR_NAME = Unique("Bare"), ORGANIZATION_ID = other, STATUS_ID = 1, ASSIGNED_USER_ID = 1, DATE_ENTERED = DateTime.Now };
            ContactService.AddNewContact(bare, new APPOINTMENT { APPOINTMENT1 = true }, new QUOTATION_ISSUES { QUOTATION_ISSUE = true }, new DEPOSIT_COLLECTIONS { DEPOSIT_COLLECTED = true, AMOUNT = 250 }, null, null);
            p = b.Get("/Contact/EditContact.aspx?id=" + bare.ID);
            Assert.Equal(P + "rbtnDCDIIYes", p.Fields[P + "grpDCDII"]);
            Assert.Matches("id=\"[^\"]*btnStep3Next\"[^>]*style=\"display:block;\"", p.Html);
        }

        [Fact]
        public void ListGroupsByCompanySearchesEditsDeletesMailsAndExports()
        {
            var b = new Browser();
            b.LogIn();
            string s = Unique("List");
            long orgA = Org("A" + s), orgB = Org("B" + s);
            // Only the first contact has an e-mail, which RowLink uses to pick its row.
            long a1 = Contact(s + "1", orgA, email: s + "1@x.com");
            Contact(s + "2", orgA);
            Contact(s + "3", orgB);
            // This contact has no company, so the company filter below leaves it out.
            Contact(s + "4", null);
            EmailTemplateService.addNewEmailTemplate(new EMAIL_TEMPLATE { TEMPLATE_NAME = "T" + s, SUBJECT = "Hello " + s, MESSAGE = "Body" });
            // The template's ID is read back by its name.
            long template = EmailTemplateService.GetEmailTemplateByCondition("T" + s, "", "").Single().ID;

            var list = b.Get("/Contact/Contacts.aspx");
            // Company names appear as group headers in spans, and the company-less contact is
            // listed too.
            Assert.True(list.Has(">A" + s + "</span>") && list.Has(">B" + s + "</span>") && list.Has(s + "4"));

            // Two companies are posted in the hidden id field, joined by ";".
            var found = b.Post(list, new Dictionary<string, string> { ["txtSurName"] = s, ["hdntxtOrgID"] = orgA + ";" + orgB, ["ddlAssignedTo"] = "1" }, "btnSearch");
            Assert.True(found.Has(s + "1") && found.Has(s + "2") && found.Has(s + "3") && !found.Has(s + "4"));

            // The e-mail link, with a template chosen, answers with a script that opens a mailto:
            // address carrying the template's subject and message.
            var mail = b.Post(found, new Dictionary<string, string> { ["ddlEmailTemplate"] = template.ToString() }, RowLink(found, s + "1@x.com", "lbtnEmail"));
            Assert.True(mail.Has("parent.location='mailto:" + s + "1@x.com?Subject=Hello " + s + "&Body=Body';"));
            // Only the path is compared here, so the query the edit link adds is not checked.
            Assert.EndsWith("/Contact/EditContact.aspx", b.Post(found, null, RowLink(found, s + "1@x.com", "lbtnEdit")).Url.AbsolutePath);

            // The CSV export holds the surname in double quotes.
            Assert.Contains("\"" + s + "1\"", b.Post(found, clicked: "lbtnExportToCSV").Html);

            // This search covers company A only, with the date-to field cleared.
            found = b.Post(list, new Dictionary<string, string> { ["txtSurName"] = s, ["hdntxtOrgID"] = orgA.ToString(), ["dpDateCreatedTo"] = "" }, "btnSearch");
            var deleted = b.Post(found, null, RowLink(found, s + "1@x.com", "lbtnDelete"));
            Assert.True(deleted.Has("ShowMessage('Delete contact successful !');"));
            Assert.Null(ContactService.GetContactByID(a1));
            // The trailing "<" matches s + "1" only where it ends an element's text.
            Assert.True(deleted.Has(s + "2") && !deleted.Has(s + "1<"));

            Assert.EndsWith("/Contact/AddNewContact.aspx", b.Post(list, null, "btnAddContact").Url.AbsolutePath);
            Assert.EndsWith("/Contact/ImportFromExcelFile.aspx", b.Post(list, null, "lbtnImport").Url.AbsolutePath);
        }

        [Fact]
        public void NonManagerSeesAndPicksOnlyOwnContacts()
        {
            var user = SalesUser();
            string s = Unique("Own");
            long org = Org("Org" + s);
            // One contact goes to the Sales user and one to user 1, both in the same company.
            Contact(s + "mine", org, user.ID);
            Contact(s + "theirs", org, 1);
            var b = new Browser();
            b.LogIn(user.USER_NAME, "Sales@123");
            var list = b.Get("/Contact/Contacts.aspx");
            Assert.True(list.Has(s + "mine") && !list.Has(s + "theirs"));
            // A non-manager gets neither the export link nor the assignee block.
            Assert.False(list.Has("Export to CSV") || list.Has("divAssignTo"));
            var admin = new Browser();
            admin.LogIn();
            admin.Get("/Contact/Contacts.aspx");
            // A surname search still leaves out the other user's contact.
            Assert.False(b.Post(list, new Dictionary<string, string> { ["txtSurName"] = s }, "btnSearch").Has(s + "theirs"));
            var popup = b.Get("/SearchPopUp/Contact1.aspx?OrgID=" + org);
            Assert.True(popup.Has(s + "mine") && !popup.Has(s + "theirs"));
            var values = AllSteps(s + "new");
            // No assignee is posted, and status 2 records no steps; the saved contact is still
            // assigned to the Sales user.
            values["ddlStatus"] = "2";
            var form = Add(b, values);
            admin.Get("/Contact/AddNewContact.aspx");
            Assert.True(b.Post(form, values, "btnTop_Save").Has("Add new contact successful !"));
            Assert.Equal(user.ID, Find(s + "new").Single().ASSIGN_TO_ID);
        }

        [Fact]
        public void PopUpFindsContactsOfTheGivenCompaniesForOneOrManyChoices()
        {
            var b = new Browser();
            b.LogIn();
            string s = Unique("Pop");
            long orgA = Org("A" + s), orgB = Org("B" + s);
            Contact(s + "1", orgA, email: "one" + s + "@x.com");
            Contact(s + "2", orgA);
            Contact(s + "3", orgB);
            long orgZ = Org("Z" + s);
            // Nine contacts in company Z take the list past its first page, so p8 only shows after
            // Next.
            for (int i = 0; i < 9; i++)
                Contact(s + "p" + i, orgZ);
            // With flag=true and OrgID "A;Z" the pop-up offers many choices and is limited to
            // those two companies.
            var multi = b.Get("/SearchPopUp/Contact1.aspx?flag=true&OrgID=" + orgA + ";" + orgZ);
            Assert.True(multi.Has(s + "1") && multi.Has(s + "2") && !multi.Has(s + "3") && !multi.Has(s + "p8"));
            // A Sales user opens the pop-up meanwhile; paging and searching keep this user's list and filters.
            var sales = new Browser();
            sales.LogIn(SalesUser().USER_NAME, "Sales@123");
            sales.Get("/SearchPopUp/Contact1.aspx");
            Assert.True(b.Post(multi, null, "Next").Has(s + "p8"));
            // The e-mail search narrows the list to the contact whose address contains "one" plus
            // s.
            var found = b.Post(multi, new Dictionary<string, string> { ["txtPrimaryEmail"] = "one" + s, ["dpDateCreatedTo"] = "" }, "btnSearch");
            Assert.True(found.Has(s + "1") && !found.Has(s + "2"));
            // Without an OrgID the pop-up is not limited to any company, so company B's contact
            // shows.
            var single = b.Get("/SearchPopUp/Contact1.aspx");
            Assert.True(single.Has(s + "3"));
        }

        [Fact]
        public void ImportAddsTheUsableRowsAsOwnContactsAndCountsTheOthers()
        {
            var b = new Browser();
            b.LogIn();
            string s = Unique("Imp");
            // A header row comes first, then four rows. The first has assignee 7 and points 100,
            // the second a birth date, the third no surname or name, and the fourth an unreadable
            // date and no e-mail. Shorter rows simply write fewer cells.
            var xlsx = Xlsx(new[] { "SUR_NAME", "NAME", "PRIMARY_EMAIL", "PHONE_MOBILE", "DATE_OF_BIRTH", "ASSIGNED_USER_ID", "POINTS" },
                new[] { s, "One", "one@" + s, "0911", "", "7", "100" },
                new[] { s, "Two", "two@" + s, "0912", "1990-05-04" },
                new[] { "", "", "nobody@" + s, "", "" },
                new[] { s, "Bad", "", "", "not a date" });
            // The first two rows are added and the last two are skipped.
            Assert.Contains("ShowMessageAndRedirect('2 contact(s) added, 2 row(s) skipped !','Contacts.aspx');", Import(b, xlsx, "c.xlsx"));
            var added = Find(s).OrderBy(c => c.NAME).ToList();
            Assert.Equal(new[] { "One", "Two" }, added.Select(c => c.NAME));
            Assert.Equal(new DateTime(1990, 5, 4), added[1].DATE_OF_BIRTH);
            // Both are assigned to user 1, the importer, whatever the sheet's 7 says, and get a
            // salutation and an entry date filled in.
            Assert.True(added.All(c => c.ASSIGN_TO_ID == 1 && c.SALUTATION_ID != null && c.DATE_ENTERED != null));
            // The sheet's POINTS of 100 is not taken, so the stored value is 0.
            Assert.True(ContactService.GetContactByID(added[0].CONTACT_ID).POINTS == 0);
            Assert.True(b.Get("/Contact/EditContact.aspx?id=" + added[0].CONTACT_ID).Has("value=\"one@" + s + "\""));
            // The file name's extension is checked before the content, and then a .xlsx name with
            // unreadable bytes gets its own message.
            Assert.Contains("ShowMessage('Please choose an .xlsx file !');", Import(b, new byte[] { 1, 2 }, "c.txt"));
            Assert.Contains("ShowMessage('Can not read this file !');", Import(b, new byte[] { 1, 2 }, "c.xlsx"));
        }

        /// <summary>
        /// Posts Import with the bytes and name attached to the upload control AsyncUpload1.
        /// </summary>
        static string Import(Browser b, byte[] file, string fileName) =>
            b.Post(b.Get("/Contact/ImportFromExcelFile.aspx"), null, "btnImport", upload: "AsyncUpload1", file: file, fileName: fileName).Html;

        // A one-sheet .xlsx with inline strings: the workbook parts ExcelDataReader reads, zipped.
        static byte[] Xlsx(params string[][] rows)
        {
            // The relationships namespace serves both the sheet's r:id and the worksheet
            // relationship type.
            const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // Rows are numbered from 1 and columns lettered from 'A', which holds up to 26
            // columns. An empty value writes no cell, and SecurityElement.Escape escapes XML's
            // special characters. For example, "Two" in rows[2], column 2, becomes <c r="B3"
            // t="inlineStr"><is><t>Two</t></is></c>.
            var parts = new Dictionary<string, string>
            {
                ["xl/workbook.xml"] = "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"Contacts\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
                ["xl/_rels/workbook.xml.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
                ["xl/worksheets/sheet1.xml"] = "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                    + string.Concat(rows.Select((r, i) => "<row r=\"" + (i + 1) + "\">" + string.Concat(r.Select((v, j) => v == "" ? "" : "<c r=\"" + (char)('A' + j) + (i + 1) + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(v) + "</t></is></c>")) + "</row>"))
                    + "</sheetData></worksheet>",
            };
            var ms = new MemoryStream();
            // leaveOpen keeps ms usable after the archive is disposed; disposing writes the zip's
            // central directory, so ToArray must come after the using block ends.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var part in parts)
                    using (var w = new StreamWriter(zip.CreateEntry(part.Key).Open()))
                        w.Write(part.Value);
            return ms.ToArray();
        }

        [Fact]
        public void SearchFiltersByDateEmailPhoneAndAssignee()
        {
            string s = Unique("Flt");
            long orgA = Org("A" + s), orgB = Org("B" + s);
            var user = SalesUser();
            // a has an e-mail and company A under user 1, bb has company B under the Sales user,
            // and c has no company under user 1.
            long a = Contact(s + "a", orgA, 1, "a@" + s), bb = Contact(s + "b", orgB, user.ID), c = Contact(s + "c", null, 1);
            List<long> Ids(DateTime? from, DateTime? to, List<long?> orgs, string email, string phone, long? assignee) =>
                ContactService.GetContactByCondition(from, to, s, "", orgs, email, phone, assignee).Select(x => x.CONTACT_ID).OrderBy(x => x).ToList();
            var none = new List<long?>();
            // All three were entered within a day of now; Ids sorts them by ID.
            Assert.Equal(new[] { a, bb, c }, Ids(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1), none, "", "", null));
            Assert.Empty(Ids(DateTime.Now.AddDays(1), null, none, "", "", null));
            // A to-date of yesterday matches nothing; null e-mail and phone filter nothing, like
            // "".
            Assert.Empty(Ids(null, DateTime.Now.AddDays(-1), none, null, null, null));
            // "A@" matches "a@" plus s, so the e-mail filter ignores case.
            Assert.Equal(new[] { a }, Ids(null, null, none, "A@" + s, "", null));
            // "08" plus s plus "c" is c's office phone, so the phone filter also searches office
            // numbers.
            Assert.Equal(new[] { c }, Ids(null, null, none, "", "08" + s + "c", null));
            // The assignee filter keeps only bb, the Sales user's contact.
            Assert.Equal(new[] { bb }, Ids(null, null, none, "", "", user.ID));
        }
    }
}
