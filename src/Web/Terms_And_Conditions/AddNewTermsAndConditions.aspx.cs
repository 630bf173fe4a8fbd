/*
 * Form for creating a terms-and-conditions record. Saving first checks whether the trimmed name
 * already exists, inserts only when the check returns 0, and reports the outcome through client
 * script that shows a message, redirecting to the list on success. Cancel goes back to the page
 * that linked here.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
namespace Web.Terms_And_Conditions
{
    public partial class AddNewTermsAndConditions : System.Web.UI.Page
    {
        /// <summary>
        /// Falls back to an empty string when no referrer was captured.
        /// </summary>
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;
            // Captured on the first load only and kept in ViewState, so Cancel still returns to
            // the original referrer after postbacks.
            if (Request.UrlReferrer != null)
                prevPage = Request.UrlReferrer.ToString();
        }
        private int addNewTAC()
        {
            TERMS_AND_CONDITIONS tac = new TERMS_AND_CONDITIONS();
            DateTime now = DateTime.Now;
            tac.DATE_CREATED = now;
            tac.DESCRIPTION = txtDescription.Text.Trim();
            tac.NAME = txtTACName.Text.Trim();
            // Passes on the service result, where 1 means the insert succeeded.
            return TermsAndConditionsService.AddNewTAC(tac);
        }
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // 0 means the name is free and 1 means it is taken; any other value produces no
            // message at all.
            int existed = TermsAndConditionsService.CheckExist(txtTACName.Text.Trim());
            if (existed == 0)
            {
                int result = addNewTAC();
                if (result == 1)
                {
                    Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new TAC successful !','TermsAndConditions.aspx');");
                }
                else
                    Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new TAC !');");
            }
            else if (existed == 1)
            {
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('TAC Name already exists !');");
            }
        }
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Uses the referrer stored on first load, which is empty when the browser sent none.
            Response.Redirect(prevPage);
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
        }
    }
}
