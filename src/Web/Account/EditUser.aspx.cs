/*
 * Lets an administrator or manager edit another user's account. On the first request it checks the
 * session user, stores the referring page and the query-string id in ViewState, binds the role
 * list and fills the form from the stored user detail. Postbacks skip that loading but still rerun
 * the access check. Saving rebuilds the USER record from the form, replaces or resets the avatar
 * file, and reports the service result through a client script. UserID, prevPage and clickdelete
 * live in ViewState so they survive between postbacks, while the other fields are rebuilt on each
 * request.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Account
{
    public partial class EditUser : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in ViewState because a new page instance is created for every request; it reads 0
        /// when no id was ever taken from the query string.
        /// </summary>
        private long UserID { get { return (long?)ViewState["UserID"] ?? 0; } set { ViewState["UserID"] = value; } }
        private USER user;
        private USER usersession;
        private ROLE r = null;
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        private static string defaultImage = "~/UserImages/noavatar.png";
        /// <summary>
        /// Set by DeleteImage_Click and read by UpdateUser on a later postback, so a delete click
        /// only takes effect when the user saves.
        /// </summary>
        private bool clickdelete { get { return (bool?)ViewState["clickdelete"] ?? false; } set { ViewState["clickdelete"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            usersession = (USER)Session["User"];

            if (usersession != null)
            {
                r = RoleService.GetRoleByID(usersession.ROLE_ID.Value);

                // This access check runs on every request, postbacks included, because it comes
                // before the early return below.
                if (usersession.IS_ADMIN.Value || r.IS_MANAGER)
                {
                    // On postback the form keeps the user's edits through view state; reloading
                    // here would overwrite them with the stored values.
                    if (IsPostBack)
                        return;

                    clickdelete = false;

                    if (Request.UrlReferrer != null)
                    {
                        prevPage = Request.UrlReferrer.ToString();
                        hdntxtPrevPage.Value = prevPage;
                    }

                    string id = Request.QueryString["id"];

                    if (id != null)
                    {
                        UserID = Convert.ToInt64(id);
                        user = UserService.GetUserByID(UserID);
                        // Roles must be bound before LoadDataUserEdit, which selects the user's
                        // role by searching the combo items.
                        LoadRole();
                        LoadDataUserEdit();

                        // Only super users see the admin checkbox section; for everyone else it is
                        // hidden.
                        if(!usersession.IS_SUPER_USER.Value)
                        {
                            divIsAdmin.Visible = false;
                        }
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

        /// <summary>
        /// Fills the form from the USER_DETAIL for UserID; when no detail is found, the form is
        /// hidden and the error block is shown instead.
        /// </summary>
        private void LoadDataUserEdit()
        {
            USER_DETAIL u = UserService.GetUserDetailByID(UserID);

            if (u != null)
            {
                txtUsername.Text = u.USER_NAME;
                txtPrimaryMail.Text = u.PRIMARY_EMAIL;
                txtFirstName.Text = u.SUR_NAME;
                txtLastName.Text = u.NAME;
                chbIsAdmin.Checked = u.IS_ADMIN.Value;
                chbIsActive.Checked = u.ACTIVE.Value;
                // If the stored role id is not among the bound items, the placeholder item stays
                // selected.
                RadComboBoxItem role = ddlRole.FindItemByValue(u.ROLE_ID.ToString());

                if (role != null)
                {
                    ddlRole.ClearSelection();
                    role.Selected = true;
                }

                txtTitle.Text = u.TITLE;
                txtFax.Text = u.FAX;
                txtDepartment.Text = u.DEPARTMENT;
                txtOtherEmail.Text = u.OTHER_EMAIL;
                txtOfficePhone.Text = u.PHONE_OFFICE;
                txtCRMPhoneEx.Text = u.CRM_EXTENSION;
                txtMobilePhone.Text = u.PHONE_MOBILE;
                txtHomePhone.Text = u.PHONE_HOME;
                txtSecondaryPhone.Text = u.PHONE_SECONDARY;
                txtStreetAddress.Text = u.ADDRESS_STREET;
                txtCountry.Text = u.ADDRESS_COUNTRY;
                txtCity.Text = u.ADDRESS_CITY;
                txtPostalCode.Text = u.ADDRESS_POSTALCODE;
                txtState.Text = u.ADDRESS_STATE;
                imgprw.Src = u.IMAGE;
            }
            else
            {
                // Toggles CSS display instead of Visible, so both blocks are still rendered and
                // only one is shown.
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        private void LoadRole()
        {
            ddlRole.DataSource = RoleService.GetRoles();
            ddlRole.DataBind();
            ddlRole.Items.Insert(0, new Telerik.Web.UI.RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Reloads the user by UserID, copies every form field onto it and passes it to
        /// UserService.UpdateUser, returning that result unchanged.
        /// </summary>
        private int UpdateUser()
        {
            USER u = UserService.GetUserByID(UserID);

            u.CREATED_BY = 1;
            // The current time is read once and copied into the three date fields, so all three
            // hold the same value.
            u.DATE_ENTERED = DateTime.Now; //  Modified Date
            u.MODIFIED_USER_ID = usersession.ID;
            u.DATE_MODIFIED = u.DATE_ENTERED; //  Modified Date
            u.PWD_LAST_CHANGED = u.DATE_ENTERED; //  Modified Date
            u.USER_NAME = txtUsername.Text;
            u.PRIMARY_EMAIL = txtPrimaryMail.Text;
            u.SUR_NAME = txtFirstName.Text;
            u.NAME = txtLastName.Text;
            u.ACTIVE = chbIsActive.Checked;
            u.IS_ADMIN = chbIsAdmin.Checked;

            // The placeholder item has value -1, so leaving no role chosen stores ROLE_ID = -1.
            if (ddlRole.SelectedValue != "-1")
            {
                u.ROLE_ID = Convert.ToInt64(ddlRole.SelectedValue);
            }
            else
                u.ROLE_ID = -1;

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

            // A new upload takes precedence over a delete click. The old file is removed unless it
            // is the default avatar, which Register gives to every user created without an upload,
            // so other users still point at it.
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                if(old != defaultImage)
                    File.Delete(Server.MapPath(u.IMAGE));

                // The file name is the current time formatted as day, month, two-digit year,
                // 12-hour hour, minutes, seconds, AM/PM designator and milliseconds, followed by
                // the uploaded file's extension.
                string strFilePath = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(strFilePath));
                u.IMAGE = strFilePath;
            }
            else
            {
                // Without an upload, the image is reset only if the delete link was clicked
                // earlier in this page's lifetime.
                if (clickdelete && old != defaultImage)
                {
                    File.Delete(Server.MapPath(u.IMAGE));
                    u.IMAGE = defaultImage;
                }
            }
            return UserService.UpdateUser(u);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // UpdateUser returns 1 on success; any other value shows the failure message.
            int resultId = UpdateUser();

            if (resultId == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update user successful !','Users.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update user !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // prevPage holds the referrer captured on the first load.
            Response.Redirect(prevPage);
        }


        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            USER u = UserService.GetUserByID(UserID);

            // Deletes by the UserID kept in ViewState; a result of 1 means success.
            int resultId = UserService.DeleteUser(UserID);

            if (resultId == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete user successful !','Users.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete user !');");
        }

        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            // Only previews the default avatar and sets the flag; the file and the record change
            // when Save runs UpdateUser.
            imgprw.Src = defaultImage;
            clickdelete = true;
        }
    }
}
