/*
 * Profile page for the signed-in user. First load fills the form from a USER_DETAIL. Save copies
 * the form onto a freshly fetched USER, settles the avatar, stores the user and refreshes
 * Session["User"]. An upload gets a time-stamped name under ~/UserImages; otherwise an earlier
 * click on delete resets it to the default; otherwise it stays. The replaced file is removed from
 * disk only after the update returns 1.
 */
using System;
using System.IO;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Account
{
    public partial class MyProfile : System.Web.UI.Page
    {
        /// <summary>
        /// Shared default avatar path; the save handler never deletes it from disk.
        /// </summary>
        private const string defaultImage = "~/UserImages/noavatar.png";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack) return;

            USER user = (USER)Session["User"];
            // Without a session user the form is left empty.
            if (user == null) return;

            USER_DETAIL u = UserService.GetUserDetailByID(user.ID);
            lblUsername.Text = u.USER_NAME;
            txtPrimaryMail.Text = u.PRIMARY_EMAIL;
            txtFirstName.Text = u.SUR_NAME;
            txtLastName.Text = u.NAME;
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

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // Starts from the stored USER rather than the session copy, so fields the form does
            // not edit keep their stored values.
            USER u = UserService.GetUserByID(((USER)Session["User"]).ID);
            u.DATE_MODIFIED = DateTime.Now;
            // The user is recorded as their own modifier.
            u.MODIFIED_USER_ID = u.ID;
            u.PRIMARY_EMAIL = txtPrimaryMail.Text;
            u.SUR_NAME = txtFirstName.Text;
            u.NAME = txtLastName.Text;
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
            // An upload takes priority over a pending delete; ViewState["DeleteImage"] only
            // matters when nothing was uploaded.
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                // The file name is the current time in ddMMyyhhmmssttfff form plus the upload's
                // extension. Because hh is a 12-hour clock, tt (AM/PM) keeps morning and afternoon
                // names apart, and fff adds milliseconds.
                u.IMAGE = "~/UserImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(u.IMAGE));
            }
            else if (ViewState["DeleteImage"] != null)
                u.IMAGE = defaultImage;

            if (UserService.UpdateUser(u) == 1)
            {
                // Deletes only when the path changed, was not the default and was not empty. If
                // ~/UserImages/a.png is replaced by the default, a.png is deleted; if the default
                // is replaced by an upload, nothing is deleted.
                if (old != u.IMAGE && old != defaultImage && !string.IsNullOrEmpty(old))
                    File.Delete(Server.MapPath(old));
                // The session now holds the updated USER, so later requests see the new values.
                Session["User"] = u;
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update profile successful !','MyProfile.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update profile !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("../Home.aspx");
        }

        /// <summary>
        /// Only records the request in ViewState and previews the default; nothing changes on disk
        /// or in the database until Save.
        /// </summary>
        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            imgprw.Src = defaultImage;
            ViewState["DeleteImage"] = true;
        }
    }
}
