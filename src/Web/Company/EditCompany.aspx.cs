/*
 * Serves the page that edits or deletes one company, chosen by the id query-string value. On the
 * first GET, Page_Load reads the session user and role and fills the user, industry, rating and
 * type combos. Only then does it load the record, so the stored IDs can be selected in those
 * lists. A user who is neither admin nor manager sees the record only if it is assigned to them;
 * otherwise an error panel replaces the form. OrgID and the referrer live in view state, so Save,
 * Delete and Cancel on later postbacks act on what the first load set.
 */
using System;
using System.Web.UI.HtmlControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Edit
{
    public partial class EditCompany : System.Web.UI.Page
    {
        private USER user;
        /// <summary>
        /// Kept in view state so postbacks know which record to update or delete. It reads 0 when
        /// never set or after access was refused.
        /// </summary>
        private long OrgID { get { return (long?)ViewState["OrgID"] ?? 0; } set { ViewState["OrgID"] = value; } }
        private Nullable<long> assignedToID = null;
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        private ROLE r;
        /// <summary>
        /// A fresh instance on each request; UpdateOrganization fills it field by field before
        /// sending it to the service.
        /// </summary>
        ORGANIZATION org = new ORGANIZATION();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lay userid
            user = (USER)Session["User"];
            // As on the add page, a postback without a session user is redirected to login, which
            // ends the request; a first load without a user leaves the form empty.
            if (user != null) r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack) Response.Redirect("~/Account/Login.aspx");
            if (IsPostBack)
                return;

            // Set to the user's own ID below for restricted users. LoadDataOrganizationEdit reads
            // it during this same request, since a plain field does not survive a postback.
            assignedToID = null;
            // Lay prev page
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
            if (user != null)
            {
                // Neither admin nor manager: the assignee section is hidden and the record must
                // belong to this user.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    // Hide Phan Assign to
                    divAssignTo.Visible = false;
                }
                // Lay org id
                string id_org = Request.QueryString["id"];

                // Without an id the combos stay unbound and the form stays empty; a non-numeric id
                // makes Convert.ToInt64 throw a FormatException.
                if (id_org != null)
                {
                    OrgID = Convert.ToInt64(id_org);
                    // Load cac combobox assign to, rating, type, industry
                    LoadAllUser();
                    LoadOrgIndustry();
                    LoadOrgRating();
                    LoadOrgType();
                    // Must run after the combo loads, because it selects items by value in the
                    // bound lists.
                    LoadDataOrganizationEdit();

                }
            }
        }

        // Load Controls + Data
        private void LoadDataOrganizationEdit()
        {
            // Tracing the access rule: a restricted user with ID 5 who opens a company whose
            // ASSIGN_TO_ID is 9 gets the error panel. Admins and managers have assignedToID null
            // and see any company found. A missing record also takes the error path.
            ORGANIZATION_DETAIL resultListOrg = OrganizationService.GetOrganizationDetailByID(OrgID);

            // A non-manager edits only the companies assigned to him.
            if (resultListOrg != null && (assignedToID == null || resultListOrg.ASSIGN_TO_ID == assignedToID))
            {
                txtOrganizationName.Text = resultListOrg.ORGANIZATION_NAME;
                txtCompanyWebsite.Text = resultListOrg.COMPANY_WEBSITE;
                txtContactNumber.Text = resultListOrg.CONTACT_NUMBER;
                txtTickerSymbol.Text = resultListOrg.TICKER_SYMBOL;
                txtFax.Text = resultListOrg.FAX;
                txtSubsidary.Text = resultListOrg.MEMBER_OF;
                // A null parent ID gives an empty string here, which UpdateOrganization maps back
                // to a null MEMBER_OF_ORG_ID.
                hdntxtOrgID.Value = resultListOrg.MEMBER_OF_ORG_ID.ToString();
                hdntxtOrgName.Value = resultListOrg.MEMBER_OF;
                txtSecondaryPhone.Text = resultListOrg.PHONE_SECONDARY;
                txtEmployees.Text = resultListOrg.EMPLOYEE;
                txtPrimaryEmail.Text = resultListOrg.PRIMARY_EMAIL;
                txtSecondaryEmail.Text = resultListOrg.SECONDARY_EMAIL;
                txtOwnership.Text = resultListOrg.OWNERSHIP;
                // Industry, rating and type use the FindItemByValue result without a check, so
                // they rely on the stored ID being among the bound items. The assign-to lookup
                // below does check, so an assignee missing from the list just leaves the combo's
                // default selection.
                if (resultListOrg.INDUSTRY_ID != null)
                    DdlIndustry.FindItemByValue(resultListOrg.INDUSTRY_ID.ToString()).Selected = true;
                if (resultListOrg.RATING_ID != null)
                    ddlRating.FindItemByValue(resultListOrg.RATING_ID.ToString()).Selected = true;
                if (resultListOrg.TYPE_ID != null)
                    ddlType.FindItemByValue(resultListOrg.TYPE_ID.ToString()).Selected = true;
                if (resultListOrg.ASSIGN_TO_ID != null && ddlAssignedTo.FindItemByValue(resultListOrg.ASSIGN_TO_ID.ToString()) != null)
                    ddlAssignedTo.FindItemByValue(resultListOrg.ASSIGN_TO_ID.ToString()).Selected = true;
                txtCompanyRegistrationNumber.Text = resultListOrg.COMPANY_REGISTRATION_NUMBER;
                txtOfficeAddress.Text = resultListOrg.OFFICE_ADDRESS;
                txtHomeAddress.Text = resultListOrg.HOME_ADDRESS;
                txtOfficePOBox.Text = resultListOrg.OFFICE_PO_BOX;
                txtHomePOBox.Text = resultListOrg.HOME_PO_BOX;
                txtOfficeCity.Text = resultListOrg.OFFICE_CITY;
                txtHomeCity.Text = resultListOrg.HOME_CITY;
                txtOfficeState.Text = resultListOrg.OFFICE_STATE;
                txtHomeState.Text = resultListOrg.HOME_STATE;
                txtOfficePostalCode.Text = resultListOrg.OFFICE_POSTAL_CODE;
                txtHomePostalCode.Text = resultListOrg.HOME_POSTAL_CODE;
                txtOfficeCountry.Text = resultListOrg.OFFICE_COUNTRY;
                txtHomeCountry.Text = resultListOrg.HOME_COUNTRY;
            }

            else
            {
                // With OrgID at 0, a later save or delete postback targets ID 0 rather than the
                // refused company.
                OrgID = 0;
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        private void LoadOrgType()
        {
            ddlType.DataSource = OrganizationService.GetOrganizationType();
            ddlType.DataBind();
            // The placeholder is added after DataBind so the binding does not clear it; its "-1"
            // value maps to a null ID on save.
            ddlType.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadOrgRating()
        {
            ddlRating.DataSource = OrganizationService.GetOrganizationRating();
            ddlRating.DataBind();
            ddlRating.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadOrgIndustry()
        {
            DdlIndustry.DataSource = OrganizationService.GetOrganizationIndustry();
            DdlIndustry.DataBind();
            DdlIndustry.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            var resultList = UserService.ListAll();

            // A null list leaves the combo empty after the Clear above.
            if (resultList == null) return;
            foreach (var item in resultList)
            {
                ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
            }
        }

        // Save du lieu
        private int UpdateOrganization()
        {

            // The ID comes from view state, so the record updated is the one loaded on the first
            // GET, whatever the query string says now.
            org.ID = OrgID;

            // Each save stamps DATE_ENTERED and DATE_MODIFIED with the same current time.
            var now = DateTime.Now;
            org.CREATED_BY = 1;
            org.DATE_ENTERED = now;
            org.DATE_MODIFIED = now;

            org.ORGANIZATION_NAME = txtOrganizationName.Text;
            org.COMPANY_WEBSITE = txtCompanyWebsite.Text;
            org.CONTACT_NUMBER = txtContactNumber.Text;
            org.TICKER_SYMBOL = txtTickerSymbol.Text;
            org.FAX = txtFax.Text;
            // An empty hidden value means no parent company and becomes null; otherwise it is
            // parsed, so "42" becomes 42.
            if (hdntxtOrgID.Value != "")
                org.MEMBER_OF_ORG_ID = Convert.ToInt64(hdntxtOrgID.Value);
            else org.MEMBER_OF_ORG_ID = null;

            org.PHONE_SECONDARY = txtSecondaryPhone.Text;
            org.EMPLOYEE = txtEmployees.Text;
            org.PRIMARY_EMAIL = txtPrimaryEmail.Text;
            org.SECONDARY_EMAIL = txtSecondaryEmail.Text;
            org.OWNERSHIP = txtOwnership.Text;
            // The "-1" placeholder becomes null, and any other selected value is parsed as the ID;
            // rating and type below follow the same rule.
            if (DdlIndustry.SelectedValue != "-1") org.INDUSTRY_ID = Convert.ToInt64(DdlIndustry.SelectedValue);
            else org.INDUSTRY_ID = null;

            if (ddlRating.SelectedValue != "-1") org.RATING_ID = Convert.ToInt64(ddlRating.SelectedValue);
            else org.RATING_ID = null;

            if (ddlType.SelectedValue != "-1") org.TYPE_ID = Convert.ToInt64(ddlType.SelectedValue);
            else org.TYPE_ID = null;
            // There is no role test or null branch here, unlike the add page: the assignee always
            // comes from the combo, so its selected value must parse as a number.
            org.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);

            org.COMPANY_REGISTRATION_NUMBER = txtCompanyRegistrationNumber.Text;


            org.OFFICE_ADDRESS = txtOfficeAddress.Text;
            org.HOME_ADDRESS = txtHomeAddress.Text;
            org.OFFICE_PO_BOX = txtOfficePOBox.Text;
            org.HOME_PO_BOX = txtHomePOBox.Text;
            org.OFFICE_CITY = txtOfficeCity.Text;
            org.HOME_CITY = txtHomeCity.Text;
            org.OFFICE_STATE = txtOfficeState.Text;
            org.HOME_STATE = txtHomeState.Text;
            org.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text;
            org.HOME_POSTAL_CODE = txtHomePostalCode.Text;
            org.OFFICE_COUNTRY = txtOfficeCountry.Text;
            org.HOME_COUNTRY = txtHomeCountry.Text;

            // The integer result goes back to btn_Save_Click, where 1 means success.
            return OrganizationService.UpdateOrganization(org);
        }

        //Event button 
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Returns to the referrer captured on the first load; the value is empty when the page
            // was opened without one.
            Response.Redirect(prevPage);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            var resultUpdated = UpdateOrganization();
            // Only exactly 1 counts as success. The browser shows the message and moves to
            // Companies.aspx through scripts queued on the Ajax manager.
            if (resultUpdated == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update Company successful !','Companies.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update Company !');");
        }

        /// <summary>
        /// Deletes by the view-state OrgID, so it acts on the company loaded at the first GET, or
        /// on ID 0 if access was refused. As with save, a result of 1 means success.
        /// </summary>
        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            org = OrganizationService.GetOrganizationByID(OrgID);
            // Xoa Organization
            var resultDeleted = OrganizationService.DeleteOrganization(OrgID);
            if (resultDeleted == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete Company successful !','Companies.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete Company !');");
        }
    }
}
