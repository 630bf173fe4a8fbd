/*
 * Edits or deletes one description detail chosen by the id in the query string. The first request
 * loads the record through DescriptionDetailService and keeps it, its id and the referring URL in
 * ViewState. Save copies the trimmed form fields onto that stored object and sends it to the
 * service, while Delete removes the record by the stored id. A result of 1 sends the user back to
 * the description list, and any other value shows an error message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Description_Details
{
    public partial class EditDescriptionDetail : System.Web.UI.Page
    {
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        private DESCRIPTION_DETAILS dd { get { return (DESCRIPTION_DETAILS)ViewState["dd"]; } set { ViewState["dd"] = value; } }
        /// <summary>
        /// Reads as 0 until an id has been parsed from the query string.
        /// </summary>
        private long ddID { get { return (long?)ViewState["ddID"] ?? 0; } set { ViewState["ddID"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            string id = Request.QueryString["id"];
            if (id != null)
            {
                // Convert.ToInt64 throws on a non-numeric id; when there is no id parameter,
                // nothing is loaded and the stored record stays null.
                ddID = Convert.ToInt64(id);
                LoadDataDescriptionEdit();
            }
        }


        private void LoadDataDescriptionEdit()
        {
            // Kept in ViewState so that Save on a later postback updates this same object without
            // reading it again.
            dd = DescriptionDetailService.GetDescriptionByID(ddID);
            if (dd != null)
            {
                txtDescription.Text = dd.DESCRIPTION;
                txtDescriptionName.Text = dd.DESCRIPTION_NAME;
            }
            else
            {
                // An unknown id hides the form and shows the error block instead.
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        private int updateDescription()
        {
            // Returns 0 when no record was loaded, which Save reports as a failed update.
            if (dd == null)
                return 0;
            dd.DESCRIPTION_NAME = txtDescriptionName.Text.Trim();
            dd.DESCRIPTION = txtDescription.Text.Trim();

            int result = DescriptionDetailService.UpdateDescription(dd);
            return result;
        }

        #region "Control Buttons Listeners"

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = updateDescription();

            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update Description successful !','DescriptionDetails.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this Description !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            DESCRIPTION_DETAILS dd = DescriptionDetailService.GetDescriptionByID(ddID);

            // Deletes by the stored id, which is 0 when the page was opened without one.
            int result = DescriptionDetailService.DeleteDescription(ddID);
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete Description successful !','DescriptionDetails.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this Description !');");
            }
        }

        #endregion

    }
}
