/*
 * Serves the page that creates a company record for the signed-in user. On the first GET,
 * Page_Load reads the user from session and looks up their role. It hides the assign-to section
 * for users who are neither admins nor managers, and fills the industry, rating, type and user
 * combo boxes. On a postback, Save turns the form fields into a new ORGANIZATION, mapping
 * placeholders and blank hidden values to null, and passes it to
 * OrganizationService.AddNewOrganization. The integer result decides which client script is
 * queued, and the referring URL is kept in view state so Cancel can return there.
 */
using System;
using System.Web.UI.HtmlControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Company
{
    public partial class AddNewCompany : System.Web.UI.Page
    {
        /// <summary>
        /// Re-read from session on every request; it and r are plain fields, so nothing from them
        /// carries over between requests.
        /// </summary>
        private USER user;
        private Nullable<long> assignedToID = null;
        /// <summary>
        /// Stored in view state so the referrer captured on the first load survives postbacks; it
        /// reads as empty until set.
        /// </summary>
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        private ROLE r;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lay userid
            user = (USER)Session["User"];
            // A postback with no session user is sent to the login page, and Response.Redirect
            // ends the request there, so the save code never runs without a user. A first load
            // with no user falls through and leaves the combos unfilled.
            if (user != null) r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack) Response.Redirect("~/Account/Login.aspx");
            // Controls keep their items and values through view state, so the combos are bound
            // once, on the first GET only.
            if (IsPostBack)
                return;

            // Lay prev page
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            // Check di romg
            assignedToID = null;
            if (user != null)
            {
                // Users who are neither admins nor managers may only create companies for
                // themselves, so the choice is hidden; addNewOrganization repeats the same test
                // when it picks ASSIGN_TO.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    // Hide Phan Assign to
                    divAssignedTo.Visible = false;
                }

                // CLient LostFocus
                txtCompanyWebsite.Attributes.Add("onblur", "CheckNull();");
                txtPrimaryEmail.Attributes.Add("onblur", "CheckNull();");
                txtSecondaryEmail.Attributes.Add("onblur", "CheckNull();");

                // Lay cac combobox value
                LoadOrgIndustry();
                LoadOrgRating();
                LoadOrgType();
                LoadAllUser();
            }
        }
        // Load Control
        private void LoadOrgType()
        {
            ddlType.DataSource = OrganizationService.GetOrganizationType();
            ddlType.DataBind();
            // Inserted after DataBind so the binding does not remove it; "-1" is the sentinel that
            // addNewOrganization turns into a null ID.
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

            // With a null list the combo stays empty, so SelectedItem is null and an admin or
            // manager saves with ASSIGN_TO null.
            if (resultList == null) return;
            foreach (var item in resultList)
            {
                // The text is surname, a space, then name; the value is the user ID as text, which
                // Convert.ToInt64 parses back on save.
                ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
            }
        }

        // Save du lieu
        private int addNewOrganization()
        {
            ORGANIZATION org = new ORGANIZATION();

            // add gia tri tren form sau do return

            var now = DateTime.Now;
            // Both timestamps get the same instant, so a new record starts with entered equal to
            // modified.
            org.CREATED_BY = user.ID;
            org.DATE_ENTERED = now;
            org.DATE_MODIFIED = now;
            org.ORGANIZATION_NAME = txtOrganizationName.Text;
            org.COMPANY_WEBSITE = txtCompanyWebsite.Text;
            org.CONTACT_NUMBER = txtContactNumber.Text;
            org.TICKER_SYMBOL = txtTickerSymbol.Text;
            org.FAX = txtFax.Text;
            // Xet MemberOf null or not
            if (hdntxtOrgID.Value != "")
                org.MEMBER_OF_ORG_ID = Convert.ToInt64(hdntxtOrgID.Value);
            else org.MEMBER_OF_ORG_ID = null;

            // The parent company ID came from hdntxtOrgID just above: an empty value gives null,
            // and a value such as "42" gives 42.
            org.PHONE_SECONDARY = txtSecondaryPhone.Text;
            org.EMPLOYEE = txtEmployees.Text;
            org.PRIMARY_EMAIL = txtPrimaryEmail.Text;
            org.SECONDARY_EMAIL = txtSecondaryEmail.Text;
            org.OWNERSHIP = txtOwnership.Text;
            // Check null cac combobox
            if (DdlIndustry.SelectedValue != "-1") org.INDUSTRY_ID = Convert.ToInt64(DdlIndustry.SelectedValue);
            else org.INDUSTRY_ID = null;

            // As with industry above, the placeholder's "-1" becomes null, and any other value,
            // such as "3", becomes RATING_ID 3.
            if (ddlRating.SelectedValue != "-1") org.RATING_ID = Convert.ToInt64(ddlRating.SelectedValue);
            else org.RATING_ID = null;

            if (ddlType.SelectedValue != "-1") org.TYPE_ID = Convert.ToInt64(ddlType.SelectedValue);
            else org.TYPE_ID = null;
            // The role test from Page_Load is repeated with the role re-read on this request.
            // Non-admin, non-manager users are assigned to themselves. Others get the combo's
            // selection, or null when nothing is selected.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                org.ASSIGN_TO = user.ID;
            else
            {
                if (ddlAssignedTo.SelectedItem == null) org.ASSIGN_TO = null;
                else org.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }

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


            // The service's integer result goes straight back to btn_Save_Click, which treats 1 as
            // success.
            return OrganizationService.AddNewOrganization(org);
        }

        //Event button 
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // prevPage comes from view state; it is empty if the first load had no referrer.
            Response.Redirect(prevPage);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            var resultAdded = addNewOrganization();
            // Only a result of exactly 1 counts as success. The message and the move to
            // Companies.aspx run in the browser through scripts queued on the Ajax manager.
            if (resultAdded == 1)
            {
                // Add xong chuyen qua trang di
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new company successful !','Companies.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new company !');");
        }
    }
}
