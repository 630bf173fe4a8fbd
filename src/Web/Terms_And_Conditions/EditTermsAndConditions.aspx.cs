/*
 * Edit page for one terms-and-conditions record, chosen by the id query parameter. The first load
 * fetches the record into ViewState and fills the form, or shows an error block if it is not
 * found. Save changes that stored entity and sends it back to the service. Delete removes the
 * record by the stored ID, and each action reports its result through client script.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
namespace Web.Terms_And_Conditions
{
    public partial class EditTermsAndConditions : System.Web.UI.Page
    {
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Keeping the loaded entity in ViewState lets Save update the same object after a
        /// postback; it requires the entity type to be serializable.
        /// </summary>
        private TERMS_AND_CONDITIONS TAC { get { return (TERMS_AND_CONDITIONS)ViewState["TAC"]; } set { ViewState["TAC"] = value; } }
        /// <summary>
        /// Reads as 0 when no id was loaded.
        /// </summary>
        private long tacID { get { return (long?)ViewState["tacID"] ?? 0; } set { ViewState["tacID"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                // Mirrors the referrer into a hidden field so client script can read it as well.
                hdntxtPrevPage.Value = prevPage;
            }
            var id = Request.QueryString["id"];
            if (id != null)
            {
                // A non-numeric id makes Convert.ToInt64 throw; with no id at all, nothing is
                // loaded, TAC stays null and Save reports failure.
                tacID = Convert.ToInt64(id);
                LoadDataTACEdit();
            }
        }
        private void LoadDataTACEdit()
        {
            TAC = TermsAndConditionsService.GetTACByID(tacID);
            if (TAC != null)
            {
                txtDescription.Text = TAC.DESCRIPTION;
                txtTACName.Text = TAC.NAME;
            }
            else
            {
                // Hides the form and shows the error block when no record has this ID.
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }
        private int updateTAC()
        {
            // 0 is the failure code, which makes btn_Save_Click show the "Can not update" message.
            if (TAC == null)
                return 0;
            TAC.NAME = txtTACName.Text.Trim();
            TAC.DESCRIPTION = txtDescription.Text.Trim();
            return TermsAndConditionsService.UpdateTAC(TAC);
        }
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = updateTAC();
            if (result == 1)
            {
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update TAC successful !','TermsAndConditions.aspx');");
            }
            else
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this TAC !');");
        }
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }
        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            var temp = TermsAndConditionsService.GetTACByID(tacID);
            // Deletes by the ID kept in ViewState, which is 0 if the page opened without an id.
            int result = TermsAndConditionsService.DeleteTAC(tacID);
            if (result == 1)
            {
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete TAC successful !','TermsAndConditions.aspx');");
            }
            else
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this TAC !');");
        }
    }
}
