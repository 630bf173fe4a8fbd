/*
 * An ASP.NET Web Forms page that edits an existing contact, chosen by the "id" query string, and
 * walks it through a five-step sales pipeline: appointment, quotation, deposit, process order and
 * payment. On the first GET, Page_Load fills the drop-downs. LoadContactInfo then copies the
 * stored CONTACT_DETAIL into the controls and reveals and activates the furthest step already
 * reached. The referrer, id, original organization and loaded detail are kept in ViewState so
 * postbacks can use them. On save, UpdateContact builds a CONTACT and one record per reached step
 * through the get* helpers, each gated by the previous step's answer and a hidden "next clicked"
 * field. It then adds a new contact if the organization changed, or updates the existing one, and
 * reports the result through client scripts queued on the RadAjaxManager.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;

namespace Web.Contact
{
    public partial class EditContact : System.Web.UI.Page
    {
        /// <summary>
        /// Plain field that starts false on every request. UpdateContact sets it when the
        /// organization differs, and btn_Save_Click reads it in that same request to choose its
        /// message.
        /// </summary>
        private bool Checkchangecompany = false;
        /// <summary>
        /// Returns an empty string when no referrer was captured on the first load, because the
        /// ViewState entry is then never written.
        /// </summary>
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Holds the raw "id" query value from the first load, so Save and Delete postbacks still
        /// know which contact they act on.
        /// </summary>
        private string requestEdit { get { return (string)ViewState["requestEdit"] ?? string.Empty; } set { ViewState["requestEdit"] = value; } }
        /// <summary>
        /// String form of the organization id as it was loaded. UpdateContact compares it as text
        /// with the submitted ORGANIZATION_ID to detect a company change.
        /// </summary>
        private string oldOrgID { get { return (string)ViewState["oldOrgID"] ?? string.Empty; } set { ViewState["oldOrgID"] = value; } }
        /// <summary>
        /// Built only on the first-load path, just before LoadContactInfo, and not persisted, so
        /// these lists are null on postbacks; showStep depends on them.
        /// </summary>
        private List<HtmlAnchor> aStepControls;
        private List<HtmlGenericControl> divStepControls;
        private USER user;
        /// <summary>
        /// Kept in ViewState so a save postback can reuse the loaded DATE_ENTERED. Storing it there
        /// requires the entity to be serializable.
        /// </summary>
        private CONTACT_DETAIL conDe { get { return (CONTACT_DETAIL)ViewState["conDe"]; } set { ViewState["conDe"] = value; } }
        private ROLE r;
        protected void Page_Load(object sender, EventArgs e)
        {
            // User and role are resolved on every request, before the postback early return,
            // because UpdateContact needs both for its admin and manager checks on save.
            user = (USER)Session["User"];
            if (user != null) r = RoleService.GetRoleByID((long)user.ROLE_ID);
            else if (IsPostBack) Response.Redirect("~/Account/Login.aspx");
            // Everything below runs only on the first GET; after that the control values travel in
            // ViewState.
            if (IsPostBack)
                return;

            // Hooks the page's client-side CheckNull function to the primary email box's blur
            // event.
            txtPrimaryEmail.Attributes.Add("onblur", "CheckNull();");

            if (Request.UrlReferrer != null)
            {
                // Captured once so btn_Cancel_Click can return to it later. It is also mirrored
                // into a hidden field so the markup can read it.
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            if (user != null)
            {
                Checkchangecompany = false;

                requestEdit = Request.QueryString["id"];
                if (requestEdit != null && requestEdit.Trim() != "")
                {
                    // Anchors and panels are listed for steps 1 to 5. showStep matches them by
                    // their data-step attribute, not by their position in the list.
                    aStepControls = new List<HtmlAnchor>();
                    aStepControls.Add(aStep1);
                    aStepControls.Add(aStep2);
                    aStepControls.Add(aStep3);
                    aStepControls.Add(aStep4);
                    aStepControls.Add(aStep5);

                    divStepControls = new List<HtmlGenericControl>();
                    divStepControls.Add(divStep1);
                    divStepControls.Add(divStep2);
                    divStepControls.Add(divStep3);
                    divStepControls.Add(divStep4);
                    divStepControls.Add(divStep5);

                    // The lists must be bound before LoadContactInfo, which selects items by
                    // value. A stored value with no matching item leaves that combo's selection as
                    // it was.
                    LoadLoyalty();
                    LoadSalutationType();
                    LoadAllUser();
                    LoadStatus();
                    LoadLeadSource();

                    // Convert.ToInt64 throws on an id that is not numeric.
                    LoadContactInfo(Convert.ToInt64(requestEdit));
                }
            }
        }

        private void LoadLoyalty()
        {
            // A null id asks LoyaltyService for the unfiltered list. Users who are neither admin
            // nor manager get only the list for their own id, and the assign-to panel is hidden
            // from them.
            long? uID = null;

            if (!(bool)user.IS_ADMIN && !r.IS_MANAGER)
            {
                uID = user.ID;
                divAssignTo.Visible = false;
            }

            ddlStarterLoyalty.DataSource = LoyaltyService.ListAll(uID);
            ddlStarterLoyalty.DataBind();
            // The placeholder is inserted after DataBind so binding does not remove it.
            // UpdateContact treats "-1" as no loyalty chosen.
            ddlStarterLoyalty.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Marks the tab whose anchor carries the given data-step as active, through the anchor's
        /// parent class, and shows only the matching panel. Each anchor's parent must be an
        /// HtmlGenericControl. When called several times in a row, the last call decides the
        /// visible step.
        /// </summary>
        private void showStep(string datastep)
        {
            foreach (HtmlAnchor c in aStepControls)
            {
                if (c.Attributes["data-step"] == datastep)
                    (c.Parent as HtmlGenericControl).Attributes["class"] = "active";
                else (c.Parent as HtmlGenericControl).Attributes["class"] = "";
            }

            foreach (HtmlGenericControl c in divStepControls)
            {
                if (c.Attributes["data-step"] == datastep)
                    c.Style["display"] = "block";
                else c.Style["display"] = "none";
            }
        }

        private void LoadContactInfo(long ConID)
        {
            // A null result leaves the edit form hidden and shows the error panel instead.
            conDe = ContactService.GetContactDetailByID(ConID);
            if (conDe != null)
            {
                RadComboBoxItem rsal = ddlSalutationType.FindItemByValue(conDe.SALUTATION_ID.ToString());
                if (rsal != null)
                    rsal.Selected = true;

                txtSurname.Text = conDe.SUR_NAME;
                txtLastName.Text = conDe.NAME;

                RadComboBoxItem rsta = ddlStatus.FindItemByValue(conDe.STATUS_ID.ToString());
                if (rsta != null)
                {
                    // Clearing the selection first leaves only the stored item selected.
                    ddlStatus.ClearSelection();
                    rsta.Selected = true;
                }

                RadComboBoxItem rass = ddlAssignedTo.FindItemByValue(conDe.ASSIGN_TO_ID.ToString());
                if (rass != null)
                {
                    ddlAssignedTo.ClearSelection();
                    rass.Selected = true;
                }

                RadComboBoxItem rstarter = ddlStarterLoyalty.FindItemByValue(conDe.LOYALTY_STARTER_ID.ToString());
                if (rstarter != null)
                {
                    ddlStarterLoyalty.ClearSelection();
                    rstarter.Selected = true;
                }

                txtCurrentLoyalty.Text = conDe.LOYALTY_NAME;
                txtOfficePhone.Text = conDe.PHONE_OFFICE;
                txtOrganizationName.Text = conDe.ORGANIZATION_NAME;
                hdntxtOrgName.Value = conDe.ORGANIZATION_NAME;
                // UpdateContact reads the organization id from this hidden field, not from the
                // text box. oldOrgID keeps the loaded value for the change check.
                hdntxtOrgID.Value = conDe.OrgID.ToString();
                oldOrgID = conDe.OrgID.ToString();
                txtMobilePhone.Text = conDe.PHONE_MOBILE;
                RadComboBoxItem rlead = ddlLeadSource.FindItemByValue(conDe.LEAD_SOURCE_ID.ToString());
                if (rlead != null)
                    rlead.Selected = true;
                txtHomePhone.Text = conDe.PHONE_HOME;
                txtDesignation.Text = conDe.DESIGNATION;
                txtSecondaryPhone.Text = conDe.PHONE_SECONDARY;
                txtDepartment.Text = conDe.DEPARTMENT;
                txtFax.Text = conDe.FAX;
                txtPrimaryEmail.Text = conDe.PRIMARY_EMAIL;
                dpDateOfBirth.SelectedDate = conDe.DATE_OF_BIRTH;
                dpSupportStartDate.SelectedDate = conDe.SUPPORT_START_DATE;
                dbSupportEndDate.SelectedDate = conDe.SUPPORT_END_DATE;
                txtOfficeStreet.Text = conDe.OFFICE_STREET;
                txtHomeStreet.Text = conDe.HOME_STREET;
                txtOfficePOBox.Text = conDe.OFFICE_PO_BOX;
                txtHomePOBox.Text = conDe.HOME_PO_BOX;
                txtOfficeCity.Text = conDe.OFFICE_CITY;
                txtHomeCity.Text = conDe.HOME_CITY;
                txtOfficeState.Text = conDe.OFFICE_STATE;
                txtHomeState.Text = conDe.HOME_STATE;
                txtOfficeZip.Text = conDe.OFFICE_ZIP;
                txtHomeZip.Text = conDe.HOME_ZIP;
                txtOfficeCountry.Text = conDe.OFFICE_COUNTRY;
                txtHomeCountry.Text = conDe.HOME_COUNTRY;

                // Status id 1 is the only status that opens the pipeline; UpdateContact makes the
                // same check against the string "1".
                if (conDe.STATUS_ID == 1)
                {
                    divContactedProcess.Style["display"] = "block";

                    // APPOINTMENT is nullable, so both null and false select "No".
                    rbtnAppointmentYes.Checked = (conDe.APPOINTMENT == true) ? true : false;
                    rbtnAppointmentNo.Checked = !rbtnAppointmentYes.Checked ? true : false;

                    txtAppointmentNoReason.Text = conDe.NO_APPOINTMENT_REASON;

                    divAppointmentNoReason.Style["display"] = rbtnAppointmentNo.Checked ? "block" : "none";
                    btnStep1Next.Style["display"] = rbtnAppointmentYes.Checked ? "block" : "none";

                    // Each later block that applies reveals its tab and calls showStep again, so
                    // the furthest step ends up active. For example, appointment true, quotation
                    // true and deposit null reveal steps 1 and 2, and step 2 is active.
                    showStep("1");

                    // Step 2 is restored only when the appointment was made and a quotation answer
                    // exists. Inside this block the tab condition is always true.
                    if (conDe.APPOINTMENT == true && conDe.QUOTATION_ISSUE != null)
                    {
                        aStep2.Style["display"] = (conDe.APPOINTMENT == true) ? "block" : "none";

                        rbtnQuotationIssueYes.Checked = (conDe.QUOTATION_ISSUE == true) ? true : false;
                        rbtnQuotationIssueno.Checked = !rbtnQuotationIssueYes.Checked ? true : false;

                        btnStep2Next.Style["display"] = rbtnQuotationIssueYes.Checked ? "block" : "none";

                        // Item 0 means pending and item 1 means rejected, matching the "0" and "1"
                        // SelectedValue checks in getQuotationIssue.
                        ddlQINoReason.Items[0].Selected = (conDe.QUOTATION_ISSUE_IS_PENDING == true) ? true : false;
                        ddlQINoReason.Items[1].Selected = (conDe.QUOTATION_ISSUE_IS_REJECTED == true) ? true : false;

                        ddlQIPendingReason.Items[0].Selected = (conDe.QUOTATION_ISSUE_IS_CALL_BACK == true) ? true : false;
                        ddlQIPendingReason.Items[1].Selected = (conDe.QUOTATION_ISSUE_IS_APPOINTMENT == true) ? true : false;

                        txtQIRejectedReason.Text = conDe.QUOTATION_ISSUE_REJECTED_RREASON;

                        divQINoReason.Style["display"] = !rbtnQuotationIssueYes.Checked ? "block" : "none";
                        divQIPendingReason.Style["display"] = (conDe.QUOTATION_ISSUE_IS_PENDING == true) ? "block" : "none";
                        divQIRejectedReason.Style["display"] = (conDe.QUOTATION_ISSUE_IS_REJECTED == true) ? "block" : "none";

                        showStep("2");
                    }

                    // Step 3 is restored only when the quotation was issued and a deposit answer
                    // exists.
                    if (conDe.QUOTATION_ISSUE == true && conDe.DEPOSIT_COLLECTED != null)
                    {
                        aStep3.Style["display"] = (conDe.QUOTATION_ISSUE == true) ? "block" : "none";

                        rbtnDCYes.Checked = (conDe.DEPOSIT_COLLECTED == true) ? true : false;
                        rbtnDCNo.Checked = !rbtnDCYes.Checked ? true : false;

                        txtDCNoReason.Text = conDe.DEPOSIT_COLLECTED_NO_REASON;
                        rntxtAmount.Value = conDe.DEPOSIT_COLLECTED_AMOUNT;

                        rbtnDCDIIYes.Checked = (conDe.DEPOSIT_INVOICE_ISSUE == true) ? true : false;

                        // A deposit invoice answer that was never given defaults the radio to
                        // "Yes".
                        if (conDe.DEPOSIT_INVOICE_ISSUE == null)
                        {
                            btnStep3Next.Style["display"] = "block";
                            rbtnDCDIIYes.Checked = true;
                        }

                        rbtnDCDIINo.Checked = !rbtnDCDIIYes.Checked ? true : false;

                        txtDCDIINoReason.Text = conDe.NO_DEPOSIT_INVOICE_ISSUE_REASON;

                        divDCNoReason.Style["display"] = !rbtnDCYes.Checked ? "block" : "none";
                        divDCAmount.Style["display"] = rbtnDCYes.Checked ? "block" : "none";
                        // The invoice question shows only for a non-zero amount. An amount of 0 or
                        // none hides it, as getDepositCollection skips it in the same cases.
                        divDCDII.Style["display"] = (rntxtAmount.Value != null && rntxtAmount.Value != 0) ? "block" : "none";
                        divDCDIINoReason.Style["display"] = (conDe.DEPOSIT_INVOICE_ISSUE == false) ? "block" : "none";
                        btnStep3Next.Style["display"] = rbtnDCDIIYes.Checked ? "block" : "none";

                        showStep("3");

                    }

                    // Step 4 needs the deposit invoice issued, plus either the pending or the
                    // completed flag recorded.
                    if (conDe.DEPOSIT_INVOICE_ISSUE == true && (conDe.PROCESS_ORDER_IS_PENDING != null || conDe.PROCESS_ORDER_IS_COMPLETED != null))
                    {
                        aStep4.Style["display"] = ((bool)conDe.DEPOSIT_INVOICE_ISSUE == true) ? "block" : "none";

                        ddlPOStatus.Items[0].Selected = (conDe.PROCESS_ORDER_IS_PENDING == true) ? true : false;
                        ddlPOStatus.Items[1].Selected = (conDe.PROCESS_ORDER_IS_COMPLETED == true) ? true : false;

                        divPOPendingDate.Style["display"] = (ddlPOStatus.Items[0].Selected) ? "block" : "none";
                        dpPOPendingDate.SelectedDate = conDe.PROCESS_ORDER_PENDING_DATE;

                        divPOFullII.Style["display"] = ddlPOStatus.Items[1].Selected ? "block" : "none";

                        // A full invoice answer that was never given is shown as "Yes".
                        rbtnPOFullIIYes.Checked = (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE == null || (bool)conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE) ? true : false;
                        rbtnPOFullIINo.Checked = !rbtnPOFullIIYes.Checked ? true : false;

                        btnStep4Next.Style["display"] = (ddlPOStatus.Items[1].Selected && rbtnPOFullIIYes.Checked) ? "block" : "none";

                        showStep("4");
                    }

                    // Step 5 needs the full invoice issued and a payment answer recorded.
                    if (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE == true && conDe.PAYMENT_COLLECTION != null)
                    {
                        aStep5.Style["display"] = ((bool)conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE == true) ? "block" : "none";

                        rbtnPaidYes.Checked = ((bool)conDe.PAYMENT_COLLECTION == true) ? true : false;
                        rbtnPaidNo.Checked = !rbtnPaidYes.Checked ? true : false;

                        divPaidNoReason.Style["display"] = rbtnPaidNo.Checked ? "block" : "none";
                        txtPaidNoReason.Text = conDe.PAYMENT_COLLECTION_NO_REASON;

                        btnStep5Done.Style["display"] = rbtnPaidYes.Checked ? "block" : "none";

                        showStep("5");

                    }

                    // Sets the hidden "next clicked" flag for each step whose following tab is
                    // visible. The get* helpers require these flags on save, so a reloaded contact
                    // would lose its later steps without them. For example, a visible aStep3 sets
                    // NextStep2Clicked to "1", which lets getDepositCollection build its record.
                    if (aStep2.Style["display"] == "block")
                        hdntxtNextStep1Clicked.Value = "1";

                    if (aStep3.Style["display"] == "block")
                        hdntxtNextStep2Clicked.Value = "1";

                    if (aStep4.Style["display"] == "block")
                        hdntxtNextStep3Clicked.Value = "1";

                    if (aStep5.Style["display"] == "block")
                        hdntxtNextStep4Clicked.Value = "1";
                }

            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        private void LoadAllUser()
        {
            // Cleared before filling, then each user is added with the text "SUR_NAME NAME" and
            // the value ID. A null list leaves the combo empty.
            ddlAssignedTo.Items.Clear();
            List<USER> lstUser = UserService.ListAll();
            if (lstUser != null)
            {
                foreach (USER u in lstUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }

        private void LoadLeadSource()
        {
            // Bound as-is with no placeholder, so the first item is selected by default.
            ddlLeadSource.DataSource = LeadSourceService.GetAllLeadSource();
            ddlLeadSource.DataBind();
        }

        private void LoadSalutationType()
        {
            ddlSalutationType.DataSource = SalutationService.GetAllSalutation();
            ddlSalutationType.DataBind();
        }

        private void LoadStatus()
        {
            ddlStatus.DataSource = ContactService.GetAllContactStatus();
            ddlStatus.DataBind();
        }

        /// <summary>
        /// Rebuilds the contact from the controls and returns the service's result, which
        /// btn_Save_Click treats as success only when it equals 1. The step records are built in
        /// pipeline order, and each is attempted only if the one before it was built.
        /// </summary>
        private int UpdateContact()
        {

            CONTACT c = new CONTACT();
            // Convert.ToInt64 throws if the selected value is not numeric.
            c.SALUTATION_ID = Convert.ToInt64(ddlSalutationType.SelectedItem.Value);
            c.SUR_NAME = txtSurname.Text.Trim();
            c.NAME = txtLastName.Text.Trim();
            c.PHONE_OFFICE = txtOfficePhone.Text.Trim();
            // An empty hidden organization id saves the contact with no organization.
            if(hdntxtOrgID.Value == "") 
                c.ORGANIZATION_ID = null;
            else
                c.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            c.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedValue);
            c.PHONE_MOBILE = txtMobilePhone.Text.Trim();
            c.LEAD_SOURCE_ID = Convert.ToInt64(ddlLeadSource.SelectedItem.Value);
            c.PHONE_HOME = txtHomePhone.Text.Trim();
            c.DESIGNATION = txtDesignation.Text.Trim();
            c.PHONE_SECONDARY = txtSecondaryPhone.Text.Trim();
            c.DEPARTMENT = txtDepartment.Text.Trim();
            c.FAX = txtFax.Text.Trim();
            c.PRIMARY_EMAIL = txtPrimaryEmail.Text.Trim();
            c.DATE_OF_BIRTH = dpDateOfBirth.SelectedDate;
            // Users who are neither admin nor manager are always assigned to themselves, whatever
            // the hidden combo holds.
            if (!((bool)user.IS_ADMIN || r.IS_MANAGER))
                c.ASSIGNED_USER_ID = user.ID;
            else
            {
                if (ddlAssignedTo.SelectedItem == null)
                    c.ASSIGNED_USER_ID = null;
                else
                    c.ASSIGNED_USER_ID = Convert.ToInt64(ddlAssignedTo.SelectedItem.Value);
            }
            // With the "-1" placeholder selected, the loyalty fields are left unset.
            if (ddlStarterLoyalty.SelectedValue != "-1")
            {
                c.LOYALTY_STARTER_ID = Convert.ToInt64(ddlStarterLoyalty.SelectedValue);
                c.LOYALTY_NAME = ddlStarterLoyalty.SelectedItem.Text;
            }

            DateTime now = DateTime.Now;
            // Keeps the original entry date from the ViewState copy and refreshes only the
            // modified time.
            c.DATE_ENTERED = conDe.DATE_ENTERED;
            c.DATE_MODIFIED = now;

            c.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;
            c.SUPPORT_END_DATE = dbSupportEndDate.SelectedDate;

            c.OFFICE_STREET = txtOfficeStreet.Text.Trim();
            c.HOME_STREET = txtHomeStreet.Text.Trim();
            c.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            c.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            c.OFFICE_CITY = txtOfficeCity.Text.Trim();
            c.HOME_CITY = txtHomeCity.Text.Trim();
            c.OFFICE_STATE = txtOfficeState.Text.Trim();
            c.HOME_STATE = txtHomeState.Text.Trim();
            c.OFFICE_ZIP = txtOfficeZip.Text.Trim();
            c.HOME_ZIP = txtHomeZip.Text.Trim();
            c.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            c.HOME_COUNTRY = txtHomeCountry.Text.Trim();

            APPOINTMENT a = null;
            QUOTATION_ISSUES qi = null;
            DEPOSIT_COLLECTIONS dc = null;
            PROCESS_ORDERS po = null;
            PAYMENT_COLLECTIONS pc = null;

            // STATUS_FINAL_STEP records the furthest step built: "1", "2", "31" for a deposit
            // without an invoice answer, "32" for one with it, then "4" and "5". For example,
            // appointment yes, quotation yes and a deposit of 500 with invoice yes, but step 3's
            // next not clicked, gives "32".
            if (ddlStatus.SelectedValue == "1")
            {
                //1
                a = new APPOINTMENT();
                a.APPOINTMENT1 = rbtnAppointmentYes.Checked;
                a.NO_REASON = rbtnAppointmentYes.Checked ? null : txtAppointmentNoReason.Text.Trim();
                c.STATUS_FINAL_STEP = "1";

                //2
                qi = getQuotationIssue((bool)a.APPOINTMENT1);
                if (qi != null)
                    c.STATUS_FINAL_STEP = "2";

                //3
                dc = (qi != null) ? getDepositCollection((bool)qi.QUOTATION_ISSUE) : null;
                if (dc != null)
                {
                    c.STATUS_FINAL_STEP = "31";
                    if (dc.DEPOSIT_INVOICE_ISSUE != null)
                        c.STATUS_FINAL_STEP = "32";
                }

                //4
                po = (dc != null) ? getProcessOrder((dc.DEPOSIT_INVOICE_ISSUE != null && (bool)dc.DEPOSIT_INVOICE_ISSUE)) : null;
                if (po != null)
                    c.STATUS_FINAL_STEP = "4";

                //5
                pc = (po != null) ? getPaymentCollection((po.FULL_INVOICE_ISSUE != null && (bool)po.FULL_INVOICE_ISSUE)) : null;
                if (pc != null)
                    c.STATUS_FINAL_STEP = "5";
            }


            // A changed organization makes the save create a new contact with no ID set. Otherwise
            // the existing ID from requestEdit is updated.
            if (c.ORGANIZATION_ID.ToString() != oldOrgID)
            {
                Checkchangecompany = true;
                return ContactService.AddNewContact(c, a, qi, dc, po, pc);
            }
            else
            {
                c.ID = Convert.ToInt64(requestEdit);
                return ContactService.UpdateContact(c, a, qi, dc, po, pc);
            }
        }

        /// <summary>
        /// Returns null unless the full invoice was issued and step 4's next was clicked.
        /// IS_CLOSE_CASE mirrors whether payment was collected, and the no-payment reason is kept
        /// only when it was not.
        /// </summary>
        private PAYMENT_COLLECTIONS getPaymentCollection(bool poFullIIYes)
        {
            PAYMENT_COLLECTIONS pc = null;

            if (poFullIIYes && hdntxtNextStep4Clicked.Value == "1")
            {
                //5
                pc = new PAYMENT_COLLECTIONS();

                pc.PAYMENT_COLLECTION = rbtnPaidYes.Checked;
                pc.NO_REASON = (pc.PAYMENT_COLLECTION == true) ? null : txtPaidNoReason.Text.Trim();

                pc.IS_CLOSE_CASE = pc.PAYMENT_COLLECTION;
            }

            return pc;
        }

        /// <summary>
        /// Returns null unless the deposit invoice was issued and step 3's next was clicked. Status
        /// "0" means pending and keeps the date; "1" means completed and records the full invoice
        /// answer. Any other value leaves both flags false.
        /// </summary>
        private PROCESS_ORDERS getProcessOrder(bool dcDIIYes)
        {
            PROCESS_ORDERS po = null;

            if (dcDIIYes && hdntxtNextStep3Clicked.Value == "1")
            {
                //4
                po = new PROCESS_ORDERS();

                po.IS_PENDING = ddlPOStatus.SelectedValue == "0";
                po.PENDING_DATE = (po.IS_PENDING == true) ? dpPOPendingDate.SelectedDate : null;
                po.IS_COMPLETED = ddlPOStatus.SelectedValue == "1";

                if (po.IS_COMPLETED == true)
                    po.FULL_INVOICE_ISSUE = rbtnPOFullIIYes.Checked;
            }

            return po;
        }

        /// <summary>
        /// Returns null unless the quotation was issued and step 2's next was clicked. The amount
        /// is kept only when a deposit was collected. The invoice question is recorded only for an
        /// amount that is non-null and non-zero; for example, an amount of 0 leaves
        /// DEPOSIT_INVOICE_ISSUE null, which yields final step "31" and blocks step 4.
        /// </summary>
        private DEPOSIT_COLLECTIONS getDepositCollection(bool qissYes)
        {
            DEPOSIT_COLLECTIONS dc = null;

            if (qissYes && hdntxtNextStep2Clicked.Value == "1")
            {
                //3
                dc = new DEPOSIT_COLLECTIONS();

                dc.DEPOSIT_COLLECTED = rbtnDCYes.Checked;
                dc.NO_REASON = (bool)dc.DEPOSIT_COLLECTED ? null : txtDCNoReason.Text.Trim();
                dc.AMOUNT = ((bool)dc.DEPOSIT_COLLECTED) ? rntxtAmount.Value : null;

                if ((bool)dc.DEPOSIT_COLLECTED && dc.AMOUNT != null && dc.AMOUNT != 0)
                {
                    dc.DEPOSIT_INVOICE_ISSUE = rbtnDCDIIYes.Checked;
                    dc.NO_DEPOSIT_INVOICE_ISSUE_REASON = (bool)dc.DEPOSIT_INVOICE_ISSUE ? null : txtDCDIINoReason.Text.Trim();
                }

            }

            return dc;
        }

        /// <summary>
        /// Returns null unless an appointment was made and step 1's next was clicked. Only a "No"
        /// quotation answer records whether it is pending or rejected. A pending one also records
        /// whether the cause is a call-back or an appointment.
        /// </summary>
        private QUOTATION_ISSUES getQuotationIssue(bool appointment)
        {
            QUOTATION_ISSUES qi = null;

            if (appointment && hdntxtNextStep1Clicked.Value == "1")
            {
                //2
                qi = new QUOTATION_ISSUES();
                qi.QUOTATION_ISSUE = rbtnQuotationIssueYes.Checked;
                if (qi.QUOTATION_ISSUE == false)
                {
                    qi.IS_PENDING = ddlQINoReason.SelectedValue == "0";
                    qi.IS_REJECTED = ddlQINoReason.SelectedValue == "1";
                    if ((bool)qi.IS_REJECTED)
                    {
                        qi.REJECTED_REASON = txtQIRejectedReason.Text.Trim();
                    }
                    if ((bool)qi.IS_PENDING)
                    {
                        qi.IS_CALL_BACK = ddlQIPendingReason.SelectedValue == "0";
                        qi.IS_APPOINTMENT = ddlQIPendingReason.SelectedValue == "1";
                    }
                }
            }

            return qi;
        }

        /// <summary>
        /// UpdateContact runs first because it sets Checkchangecompany, which then picks between
        /// the add and update messages.
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = UpdateContact();
            if (result == 1)
            {
                if (Checkchangecompany)
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Company has changed! Add new Contact successful!','Contacts.aspx');");
                else
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update contact successful !','Contacts.aspx');");
            }
            else
            {
                if (Checkchangecompany)
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new contact !');");
                else
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this contact !');");
            }
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Goes back to the referrer stored on the first load.
            Response.Redirect(prevPage);
        }

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            // Uses the id kept in ViewState. A result of 1 counts as success and redirects to the
            // contact list.
            int result = ContactService.DeleteContact(Convert.ToInt64(requestEdit));
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete contact successful !','Contacts.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete contact !');");
        }
    }
}
