/*
 * Creates a new description detail from a name and text entered on the page, after asking
 * DescriptionDetailService whether the trimmed name already exists. Save inserts only when that
 * check returns 0 and then sends the user to the description list, while Cancel returns to the
 * referring page stored in ViewState on the first load.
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
    public partial class AddNewDescriptionDetail : System.Web.UI.Page
    {
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            if (Request.UrlReferrer != null)
                prevPage = Request.UrlReferrer.ToString();
        }

        /// <summary>
        /// Trims both fields, stamps the creation time with the server's current local time, and
        /// returns the service's result code unchanged.
        /// </summary>
        private int addNewDescription()
        {
            DESCRIPTION_DETAILS dd = new DESCRIPTION_DETAILS();
            DateTime date = DateTime.Now;
            dd.DATE_CREATED = date;
            dd.DESCRIPTION = txtDescription.Text.Trim();
            dd.DESCRIPTION_NAME = txtDescriptionName.Text.Trim();

            int result = DescriptionDetailService.AddNewDescription(dd);
            return result;
        }

        #region "Control Buttons Listeners"

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int existed = DescriptionDetailService.CheckExist(txtDescriptionName.Text.Trim());
            // Only 0 leads to an insert and only 1 to the duplicate message; any other code adds
            // no script, so the user sees no message at all.
            if (existed == 0)
            {
                int result = addNewDescription();
                if (result == 1)
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new Description Detail successful !','DescriptionDetails.aspx');");
                }
                else
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new Description Detail !');");
            }
            else if (existed == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Description Name already exists !');");
            }
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }

        #endregion

        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {

        }
    }
}
