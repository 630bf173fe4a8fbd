/*
 * Lets an administrator or manager create a user account. The first load records the referring
 * page, binds the role list and hides the admin and super-user options from anyone who is not a
 * super user; postbacks only repeat the access check. On save the username is checked for
 * uniqueness. A new USER is then built from the form, with a hashed password and the session user
 * as creator, and given either the uploaded avatar or the shared default image. It is passed to
 * UserService.AddNewUser.
 */
using System;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using CRM.Encryption;

namespace Web.Account
{
    public partial class Register : System.Web.UI.Page
    {
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        private static string defaultImage = "~/UserImages/noavatar.png";
        private USER user;
        private long UserID;
        private ROLE r = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (user.IS_ADMIN.Value || r.IS_MANAGER)
                {
                    // Returning on postback keeps the entered values and avoids rebinding the role
                    // list.
                    if (IsPostBack) return;
                    if (Request.UrlReferrer != null)
                        prevPage = Request.UrlReferrer.ToString();
                    LoadRole();
                    // Only super users may see the admin and super-user checkboxes.
                    if (!user.IS_SUPER_USER.Value)
                    {
                        divIsSuperUser.Visible = false;
                        divIsAdmin.Visible = false;
                    }
                }
                else
                {
                    Response.Redirect("../Home.aspx");
                }
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

        private void LoadRole()
        {
            ddlRole.DataSource = RoleService.GetRoles();
            ddlRole.DataBind();
            ddlRole.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Builds a new USER from the form and returns the result of UserService.AddNewUser;
        /// CREATED_BY and MODIFIED_USER_ID both come from the session user.
        /// </summary>
        private int RegisterNewUser()
        {
            USER u = new USER();
            u.DELETED = false;
            u.CREATED_BY = user.ID;
            u.DATE_ENTERED = DateTime.Now; //  Modified Date
            u.MODIFIED_USER_ID = user.ID;
            u.DATE_MODIFIED = u.DATE_ENTERED; //  Modified Date
            u.PWD_LAST_CHANGED = u.DATE_ENTERED; //  Modified Date
            u.USER_NAME = txtUsername.Text;
            u.PRIMARY_EMAIL = txtPrimaryMail.Text;
            u.SUR_NAME = txtFirstName.Text;
            u.NAME = txtLastName.Text;
            // Only the PasswordHash.Hash result is stored, never the typed text.
            u.USER_HASH = PasswordHash.Hash(txtPassword.Text);
            u.IS_ADMIN = chbIsAdmin.Checked;
            u.ACTIVE = chbIsActive.Checked;
            u.IS_SUPER_USER = chbIsSuperUser.Checked;

            // The placeholder value -1 is stored as ROLE_ID = -1 when no role is chosen.
            if (ddlRole.SelectedValue != "-1")
            {
                u.ROLE_ID = Convert.ToInt64(ddlRole.SelectedValue);
            }
            else
            {
                u.ROLE_ID = -1;
            }
            u.TITLE = txtTitle.Text;
            u.FAX = txtFax.Text;
            u.DEPARTMENT = txtDepartment.Text;
            u.OTHER_EMAIL = txtOtherEmail.Text;
            u.PHONE_OFFICE = txtOfficePhone.Text;
            u.PHONE_MOBILE = txtMobilePhone.Text;
            u.PHONE_HOME = txtHomePhone.Text;
            u.PHONE_SECONDARY = txtSecondaryPhone.Text;
            u.CRM_EXTENSION = txtCRMPhoneEx.Text;
            u.ADDRESS_STREET = txtStreetAddress.Text;
            u.ADDRESS_COUNTRY = txtCountry.Text;
            u.ADDRESS_CITY = txtCity.Text;
            u.ADDRESS_POSTALCODE = txtPostalCode.Text;
            u.ADDRESS_STATE = txtState.Text;
            string old = u.IMAGE;
            // With no upload, the user points at the shared default avatar, the same path that
            // EditUser never deletes.
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                
                // Same naming scheme as EditUser: a formatted timestamp followed by the uploaded
                // file's extension.
                string strFilePath = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(strFilePath));
                u.IMAGE = strFilePath;
            }
            else
                u.IMAGE = defaultImage;
            
            return UserService.AddNewUser(u);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // CheckExist returns 0 for a free username and 1 for a taken one; any other value
            // shows no message at all.
            int resultCheckExist = UserService.CheckExist(txtUsername.Text);
            if (resultCheckExist == 0)
            {
                int resultId = RegisterNewUser();
                if (resultId == 1)
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new user successful !','Users.aspx');");
                }
                else
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new user !');");
            }
            else if(resultCheckExist == 1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Username already exists !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }

        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            // Only changes the preview; with no upload the new user gets the default image anyway,
            // so nothing else needs recording.
            imgprw.Src = defaultImage;
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {

        }
    }
}
