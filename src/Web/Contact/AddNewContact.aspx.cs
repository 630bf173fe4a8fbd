/*
 * Builds a new contact from the form and hands it to ContactService together with up to five
 * pipeline records: appointment, quotation issue, deposit collection, process order and payment
 * collection. Page_Load takes the user from session, looks up the role, and binds the drop-downs
 * only on the first request. Each pipeline helper builds its record only when the previous stage
 * was answered yes and that step's hidden flag equals "1", so the chain ends at the first null.
 * Save reports the result through client script, and Cancel goes back to the referrer kept in
 * ViewState.
 */
using System;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Contact
{
    public partial class AddNewContact : System.Web.UI.Page
    {
        #region Declaration
        /// <summary>
        /// Kept in ViewState so the referrer captured on the first request is still there on later
        /// postbacks; reads as an empty string if never set.
        /// </summary>
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        private USER user;
        private ROLE r;
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null) r = RoleService.GetRoleByID((long)user.ROLE_ID);
            else if (IsPostBack) Response.Redirect("~/Account/Login.aspx");
            // Lists are bound only once, so postbacks keep the user's selections instead of
            // rebinding them.
            if (IsPostBack) return;
            this.txtPrimaryEmail.Attributes.Add("onblur", "CheckNull();");
            if (Request.UrlReferrer != null)
            {
                // Captured only on the first request, so this is the page before this one, not
                // this page after a postback.
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
            if (user == null) return;
            this.LoadLoyalty();
            LoadStatus();
            LoadSalutationType();
            LoadLeadSource();
            this.LoadAllUser();
            this.LoadStatus();
        }
        #region Add New Contact

        private void LoadLoyalty()
        {
            long? CreatedByID = null;
            // Users who are neither admin nor manager see only loyalty records they created, and
            // the assign-to section is hidden; both flags are evaluated here.
            if (!(bool)user.IS_ADMIN & !r.IS_MANAGER)
            {
                CreatedByID = user.ID;
                divAssignTo.Visible = false;                
            }

            ddlLoyalty.DataSource = LoyaltyService.ListAll(CreatedByID);
            ddlLoyalty.DataBind();
        }

        private void LoadAllUser()
        {
            this.ddlAssignedTo.Items.Clear();
            var data = UserService.ListAll();
            if (data != null)
                foreach (var u in data)
                    this.ddlAssignedTo.Items.Add(new Telerik.Web.UI.RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
        }
        private void LoadLeadSource()
        {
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

        private int addNewContact()
        {
            CONTACT c = new CONTACT();
            c.SALUTATION_ID = Convert.ToInt64(ddlSalutationType.SelectedItem.Value);
            c.SUR_NAME = txtSurname.Text.Trim();
            c.NAME = txtLastName.Text.Trim();
            c.PHONE_OFFICE = txtOfficePhone.Text.Trim();

            // An empty hidden organization ID leaves the contact without an organization;
            // otherwise it is parsed as a long.
            if (hdntxtOrgID.Value == "")
                c.ORGANIZATION_ID = null;
            else c.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);

            c.PHONE_MOBILE = txtMobilePhone.Text.Trim();
            c.LEAD_SOURCE_ID = Convert.ToInt64(ddlLeadSource.SelectedItem.Value);
            c.PHONE_HOME = txtHomePhone.Text.Trim();
            c.DESIGNATION = txtDesignation.Text.Trim();
            c.PHONE_SECONDARY = txtSecondaryPhone.Text.Trim();
            c.DEPARTMENT = txtDepartment.Text.Trim();
            c.FAX = txtFax.Text.Trim();
            c.PRIMARY_EMAIL = txtPrimaryEmail.Text.Trim();
            c.DATE_OF_BIRTH = this.dpDateOfBirth.SelectedDate;
            c.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedItem.Value);
            // Same rule as LoadLoyalty: ordinary users are always assigned to themselves, since
            // their assign-to combo is hidden.
            if ((!(bool)user.IS_ADMIN)&!r.IS_MANAGER)
                c.ASSIGNED_USER_ID = user.ID;
            else
            {
                if (this.ddlAssignedTo.SelectedItem == null)
                    c.ASSIGNED_USER_ID = null;
                else c.ASSIGNED_USER_ID = Convert.ToInt64(ddlAssignedTo.SelectedItem.Value);                       
            }
            // A selected value of "-1" leaves all loyalty fields unset; otherwise the loyalty ID
            // is also stored as the starter ID and its display text is copied.
            if (this.ddlLoyalty.SelectedValue != "-1")
            {
                c.LOYALTY_ID = Convert.ToInt64(ddlLoyalty.SelectedValue);
                c.LOYALTY_STARTER_ID = c.LOYALTY_ID;
                c.LOYALTY_NAME = ddlLoyalty.SelectedItem.Text;
            }
            c.POINTS = 0;
            // One timestamp is used for both entered and modified, so the two are equal on a new
            // contact.
            var d = DateTime.Now;
            c.DATE_ENTERED = d;
            c.DATE_MODIFIED = d;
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
            
            // Pipeline records are built only for status value "1"; any other status sends all
            // five as null.
            if (ddlStatus.SelectedValue == "1")
            {
                a = new APPOINTMENT();
                a.APPOINTMENT1 = this.rbtnAppointmentYes.Checked;
                a.NO_REASON = this.rbtnAppointmentYes.Checked ? null : txtAppointmentNoReason.Text.Trim();

                // STATUS_FINAL_STEP moves forward with each stage built. Example: appointment yes,
                // quotation yes, deposit 500 with invoice yes, but step 3 not clicked, so the
                // process order is null and the value ends at "32".
                c.STATUS_FINAL_STEP = "1";
                qi = this.getQuotationIssue(a.APPOINTMENT1.Value);

                if (qi != null)
                    c.STATUS_FINAL_STEP = "2";

                dc = qi != null ? this.getDepositCollection(qi.QUOTATION_ISSUE.Value) : null;

                if (dc != null)
                {
                    c.STATUS_FINAL_STEP = "31";
                    // DEPOSIT_INVOICE_ISSUE has a value only when a deposit was collected with a
                    // nonzero amount, so "32" is set even when the answer is no.
                    if (dc.DEPOSIT_INVOICE_ISSUE.HasValue)
                        c.STATUS_FINAL_STEP = "32";
                }

                // Passes true only when the deposit invoice was answered yes, so a no or an
                // unanswered question stops the chain here.
                po = dc != null ? this.getProcessOrder(dc.DEPOSIT_INVOICE_ISSUE.HasValue && dc.DEPOSIT_INVOICE_ISSUE.Value) : null;

                if (po != null)
                    c.STATUS_FINAL_STEP = "4";

                pc = po != null ? this.getPaymentCollection(po.FULL_INVOICE_ISSUE.HasValue && po.FULL_INVOICE_ISSUE.Value) : null;

                if (pc != null)
                    c.STATUS_FINAL_STEP = "5";
            }

            // btn_Save_Click treats a return value of 1 as success.
            return ContactService.AddNewContact(c, a, qi, dc, po, pc);
        }

        #endregion

        #region AddNewCall Helper
        private PAYMENT_COLLECTIONS getPaymentCollection(bool poFullIIYes)
        {
            PAYMENT_COLLECTIONS pc = null;
            // Needs a yes on the full invoice and the step 4 flag; IS_CLOSE_CASE copies whether
            // payment was collected.
            if (poFullIIYes && hdntxtNextStep4Clicked.Value == "1")
            {
                pc = new PAYMENT_COLLECTIONS();
                pc.PAYMENT_COLLECTION = this.rbtnPaidYes.Checked;
                pc.NO_REASON = pc.PAYMENT_COLLECTION.Value ? null : txtPaidNoReason.Text.Trim();

                pc.IS_CLOSE_CASE = pc.PAYMENT_COLLECTION;
            }
            return pc;
        }

        private PROCESS_ORDERS getProcessOrder(bool dcDIIYes)
        {
            PROCESS_ORDERS po = null;
            if (dcDIIYes && hdntxtNextStep3Clicked.Value == "1")
            {
                po = new PROCESS_ORDERS();
                // Status "0" means pending, and the pending date is kept; "1" means completed. Any
                // other value leaves both false and FULL_INVOICE_ISSUE unset, so no payment
                // collection follows.
                po.IS_PENDING = ddlPOStatus.SelectedValue == "0" ? true : false;
                po.PENDING_DATE = !po.IS_PENDING.Value ? (DateTime?)null : this.dpPOPendingDate.SelectedDate;
                po.IS_COMPLETED = ddlPOStatus.SelectedValue == "1" ? true : false;
                if (po.IS_COMPLETED.Value)
                    po.FULL_INVOICE_ISSUE = this.rbtnPOFullIIYes.Checked;
            }
            return po;
        }

        private DEPOSIT_COLLECTIONS getDepositCollection(bool qissYes)
        {
            DEPOSIT_COLLECTIONS dc = null;
            if (qissYes && hdntxtNextStep2Clicked.Value == "1")
            {
                dc = new DEPOSIT_COLLECTIONS();
                dc.DEPOSIT_COLLECTED = this.rbtnDCYes.Checked;
                dc.NO_REASON = dc.DEPOSIT_COLLECTED.Value ? null : txtDCNoReason.Text.Trim();
                // The amount is null when nothing was collected; otherwise it takes the numeric
                // box's value, which may itself be null.
                dc.AMOUNT = !dc.DEPOSIT_COLLECTED.Value ? (double?)null : this.rntxtAmount.Value;
                // The invoice question applies only to a collected, nonzero deposit. A collected
                // amount of 0 leaves DEPOSIT_INVOICE_ISSUE null, so the step stays "31" and no
                // process order is built.
                if (dc.DEPOSIT_COLLECTED.Value & dc.AMOUNT != null && dc.AMOUNT.Value != 0)
                {
                    dc.DEPOSIT_INVOICE_ISSUE = this.rbtnDCDIIYes.Checked;

                    dc.NO_DEPOSIT_INVOICE_ISSUE_REASON = dc.DEPOSIT_INVOICE_ISSUE.Value ? null : txtDCDIINoReason.Text.Trim();
                }
            }
            return dc;
        }

        private QUOTATION_ISSUES getQuotationIssue(bool appointment)
        {
            QUOTATION_ISSUES qi = null;
            if (appointment && hdntxtNextStep1Clicked.Value == "1")
            {
                qi = new QUOTATION_ISSUES();
                qi.QUOTATION_ISSUE = rbtnQuotationIssueYes.Checked;
                // A no still returns a record, so the step becomes "2", but getDepositCollection
                // then gets false and stops. ddlQINoReason picks pending ("0") or rejected ("1"),
                // and pending is split into call back or appointment.
                if (!qi.QUOTATION_ISSUE.Value)
                {
                    qi.IS_PENDING = ddlQINoReason.SelectedValue == "0" ? true : false;
                    qi.IS_REJECTED = ddlQINoReason.SelectedValue == "1" ? true : false;
                    if (qi.IS_REJECTED.Value)
                    {
                        qi.REJECTED_REASON = txtQIRejectedReason.Text.Trim();                        
                    }
                    if (qi.IS_PENDING.Value)
                    {
                        qi.IS_CALL_BACK = ddlQIPendingReason.SelectedValue == "0" ? true : false;
                        qi.IS_APPOINTMENT = ddlQIPendingReason.SelectedValue == "1" ? true : false;
                    }
                }
            }
            return qi;
        }
        #endregion
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int success = this.addNewContact();
            if (success == 1)
            {
                // Both scripts are added to the RadAjaxManager response and run in the browser; on
                // success the browser is sent to Contacts.aspx.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new contact successful !','Contacts.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new contact !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Uses the referrer saved on the first request, or an empty string if none was sent.
            Response.Redirect(prevPage);
        }
    }
}
