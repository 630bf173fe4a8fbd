/*
 * Tests the sales pipeline page, its step editor and ContactService.GetSalesPipeline. Contacts are
 * created at a chosen last step with the answers that step implies. Reading the page back checks
 * the group each contact lands in, the step and Yes/No filters, the mailto link built from an
 * email template, the editor's save, and a Sales user's limit to their own contacts. Rows are
 * found by the ">SURNAME P<" text, since every contact made here has NAME "P".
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
    public class PipelineTests
    {
        const string Page = "/SalesPipeline/SalesPipeline.aspx";

        // A contact whose last step is the given one ("1", "2", "31"), every answer up to it Yes but the last, which is `last`.
        static CONTACT Contact(string name, string step, bool last = true, long assignee = 1)
        {
            // Step "1" gets only an appointment, "2" adds a quotation, and "31" adds a deposit;
            // steps not reached stay null. For example, step "2" with last false gives appointment
            // true and quotation false.
            var c = new CONTACT { SUR_NAME = name, NAME = "P", PRIMARY_EMAIL = name + "@ex.com", ASSIGNED_USER_ID = assignee, STATUS_ID = 1, STATUS_FINAL_STEP = step, STATUS_NOTE = name + " note", DATE_ENTERED = DateTime.Now };
            var a = new APPOINTMENT { APPOINTMENT1 = step == "1" ? last : true };
            var q = step == "1" ? null : new QUOTATION_ISSUES { QUOTATION_ISSUE = step == "2" ? last : true };
            var d = step == "31" ? new DEPOSIT_COLLECTIONS { DEPOSIT_COLLECTED = last } : null;
            Assert.Equal(1, ContactService.AddNewContact(c, a, q, d, null, null));
            return c;
        }

        // The group header text above the row of the named contact.
        static string GroupOf(Page p, string name)
        {
            // Finds the contact's row text and fails with the name if it is not on the page.
            var at = p.Html.IndexOf(">" + name + " P<");
            Assert.True(at > 0, name + " not listed");
            // The group is the last header that comes before that row in the HTML.
            return Regex.Matches(p.Html.Substring(0, at), "lblGroupHeader\"[^>]*>([^<]*)<").Cast<Match>().Last().Groups[1].Value;
        }

        [Fact]
        public void PipelineGroupsContactsByLastStepAndFilters()
        {
            // Four contacts at three steps; PlQuoteNo has No at the quotation step.
            Contact("PlAppt", "1"); Contact("PlQuote", "2"); Contact("PlQuoteNo", "2", false); Contact("PlDeposit", "31");
            var b = new Browser(); b.LogIn();
            var p = b.Get(Page);
            Assert.Equal("Appointment", GroupOf(p, "PlAppt"));
            Assert.Equal("Quotation Issue", GroupOf(p, "PlQuote"));
            Assert.Equal("Deposit Collected", GroupOf(p, "PlDeposit"));

            // Step 2 keeps both quotation contacts whatever their answer.
            var step2 = b.Post(p, new Dictionary<string, string> { ["ddlStatus"] = "2" }, "btnSearch");
            Assert.True(step2.Has(">PlQuote P<") && step2.Has(">PlQuoteNo P<"));
            Assert.False(step2.Has(">PlAppt P<") || step2.Has(">PlDeposit P<"));

            // The radio group set to No narrows the list to contacts that answered No at that
            // step.
            var no = b.Post(step2, new Dictionary<string, string> { ["ctl00$Con1$grpValue"] = "ctl00$Con1$rbtnNo" }, "btnSearch");
            Assert.True(no.Has(">PlQuoteNo P<"));
            Assert.False(no.Has(">PlQuote P<"));
        }

        [Fact]
        public void EmailsAContactWithTheChosenTemplate()
        {
            Contact("PlMail", "1");
            var t = new EMAIL_TEMPLATE { TEMPLATE_NAME = "PlTemplate", SUBJECT = "Pipeline hello", MESSAGE = "See you" };
            Assert.Equal(1, EmailTemplateService.addNewEmailTemplate(t));
            var b = new Browser(); b.LogIn();
            var p = b.Get(Page);
            // The postback target is taken from the email link whose text is the address. &#39; is
            // the HTML-encoded quote around it.
            var link = Regex.Match(p.Html, "__doPostBack\\(&#39;([^&]*lbtnEmail)&#39;[^>]*>PlMail@ex.com<").Groups[1].Value;
            // Posts with __EVENTTARGET set directly, as the link's script would, together with the
            // chosen template.
            p = b.Post(p, new Dictionary<string, string> { ["ddlEmailTemplate"] = t.ID.ToString(), ["__EVENTTARGET"] = link });
            // The response opens a mailto with the template's subject and body URL-encoded, spaces
            // as %20.
            Assert.True(p.Has("parent.location='mailto:PlMail@ex.com?Subject=Pipeline%20hello") && p.Has("Body=See%20you';"));
        }

        [Fact]
        public void StepEditorSavesTheStepsAndThePipelineShowsThem()
        {
            var c = Contact("PlEdit", "2");
            var b = new Browser(); b.LogIn();
            var e = b.Get("/SalesPipeline/EditSalesPipeline.aspx?ContactID=" + c.ID);
            // For an existing contact the editor shows the note and keeps the error block hidden.
            Assert.True(e.Has("PlEdit note") && e.Has("id=\"divError\" style=\"display:none\""));
            // Another user opens another contact meanwhile; the save still goes to this one.
            var other = new Browser(); other.LogIn();
            other.Get("/SalesPipeline/EditSalesPipeline.aspx?ContactID=" + Contact("PlOther", "1").ID);
            // The user clicks Next on the quotation step, answers the deposit step and saves.
            e.Fields["grpDC"] = "rbtnDCYes"; e.Fields["grpDCDII"] = "rbtnDCDIIYes";
            // hdntxtNextStep2Clicked "1" records that Next was clicked on the quotation step. The
            // amount of 250 goes with the deposit answer.
            e = b.Post(e, new Dictionary<string, string> { ["txtNotes"] = "PlEdit deposit paid", ["hdntxtNextStep2Clicked"] = "1", ["rntxtAmount"] = "250" }, "btnSave");
            // A successful save answers with the script that closes the editor window.
            Assert.True(e.Has("function f(){closeWin();"));
            var d = ContactService.GetContactDetailByID(c.ID);
            Assert.Equal(250, d.DEPOSIT_COLLECTED_AMOUNT);
            var p = b.Get(Page);
            // With deposit collected and deposit invoice both Yes, the contact moves to the
            // Deposit Invoice Issue group.
            Assert.Equal("Deposit Invoice Issue", GroupOf(p, "PlEdit"));
            Assert.True(p.Has("PlEdit deposit paid"));

            // A deposit collected and no deposit invoice answer yet: Yes is chosen and its Next shown.
            e = b.Get("/SalesPipeline/EditSalesPipeline.aspx?ContactID=" + Contact("PlNoInvoice", "31").ID);
            Assert.True(e.Fields["grpDCDII"] == "rbtnDCDIIYes" && Regex.IsMatch(e.Html, "id=\"btnStep3Next\"[^>]*style=\"display:block;\""));

            var missing = b.Get("/SalesPipeline/EditSalesPipeline.aspx?ContactID=999999");
            // An unknown contact shows the error and hides the editor's content.
            Assert.True(missing.Has("id=\"divError\" style=\"display:block;\"") && missing.Has("id=\"divContent\" style=\"display:none;\""));
        }

        [Fact]
        public void NonManagerSeesOnlyOwnPipelineAlsoAfterSearch()
        {
            var u = SalesUser();
            Contact("PlMine", "1", true, u.ID); Contact("PlTheirs", "1");
            var b = new Browser(); b.LogIn(u.USER_NAME, "Sales@123");
            var p = b.Get(Page);
            Assert.True(p.Has(">PlMine P<") && !p.Has(">PlTheirs P<"));
            Assert.False(p.Has("ddlAssignedTo") || p.Has("Assigned to"));
            // An admin session loads the page in between, and the Sales user's search must still
            // show only their own contacts.
            var admin = new Browser(); admin.LogIn(); admin.Get(Page);
            p = b.Post(p, null, "btnSearch");
            Assert.True(p.Has(">PlMine P<") && !p.Has(">PlTheirs P<"));
        }

        [Fact]
        public void ServiceFiltersByAssigneeStepAndTheAnswerAtTheLastStep()
        {
            var yes = Contact("PlSvcYes", "31", true, 1);
            var no = Contact("PlSvcNo", "31", false, 1);
            // Returns the contact ids GetSalesPipeline gives for an assignee, a step and an
            // answer; a null answer means no filter on it.
            List<long> Ids(long? assignee, string step, bool? value) => ContactService.GetSalesPipeline(assignee, step, value).Select(x => x.CONTACT_ID).ToList();
            Assert.Contains(yes.ID, Ids(1, "31", true));
            // Both contacts are at step "31" with the same assignee, so only the answer keeps
            // PlSvcNo out.
            Assert.DoesNotContain(no.ID, Ids(1, "31", true));
        }
    }
}
