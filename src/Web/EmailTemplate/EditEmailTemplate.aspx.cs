/*
 * Edits an existing email template chosen by the "id" query string. The first request loads the
 * template, fills the text boxes and keeps the loaded entity in ViewState, so the save postback
 * still knows its ID. Saving copies that ID and the current text into a new entity and sends it to
 * the update service, then shows a message or redirects. If no template matches the id, the form
 * is hidden and an error panel is shown instead.
 */
#region Using directives

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.DataAccess.Entities;
using CRM.Business.Services;

#endregion

namespace Web.EmailTemplate
{
    public partial class EditEmailTemplate : System.Web.UI.Page
    {
        private string prevPage = string.Empty;
        /// <summary>
        /// Set only on the first request; on a save postback it stays empty, and the ID comes from
        /// the ViewState-backed property instead.
        /// </summary>
        private string requestEdit = string.Empty;
        /// <summary>
        /// Backed by ViewState so the loaded template survives postbacks; ViewState can only hold
        /// it if EMAIL_TEMPLATE is serializable.
        /// </summary>
        private EMAIL_TEMPLATE emailtemplate { get { return (EMAIL_TEMPLATE)ViewState["emailtemplate"]; } set { ViewState["emailtemplate"] = value; } }
        #region Protected Members
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }

            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;

            }

            requestEdit = Request.QueryString["id"];
            // A missing or blank id leaves the form empty and the stored template null.
            if (requestEdit != null && requestEdit.Trim() != "")
            {
                LoadEmailTemplateDetail();
            }
        }
        #endregion

        #region Other members

        private void LoadEmailTemplateDetail()
        {
            // The id must be a numeric string, since Convert.ToInt64 throws on anything else.
            Int64 id = Convert.ToInt64(requestEdit);

            emailtemplate = EmailTemplateService.GetEmailTemplateByID(id);
            if (emailtemplate != null)
            {
                txtDescription.Text = emailtemplate.DESCRIPTION;
                txtMessage.Text = emailtemplate.MESSAGE;
                txtSubject.Text = emailtemplate.SUBJECT;
                txtTemplateName.Text = emailtemplate.TEMPLATE_NAME;          
            }
            else
            {
                // When no template is found, the edit form is hidden and the error block is shown
                // in its place.
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }
        #endregion
        #region  save
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            EMAIL_TEMPLATE entity = new EMAIL_TEMPLATE();
            // With no loaded template (no id, or none found), the ID falls back to 0 and the
            // update gets a new entity with ID 0.
            entity.ID = emailtemplate?.ID ?? 0;
            entity.DESCRIPTION = txtDescription.Text;
            entity.MESSAGE=txtMessage.Text;
            entity.SUBJECT = txtSubject.Text;
            entity.TEMPLATE_NAME = txtTemplateName.Text;
            int result = EmailTemplateService.UpdateEmailTemplate(entity);
            // Only a result of exactly 1 is treated as success; anything else shows the update
            // error.
            if (result == 1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update email template successful !','EmailTemplates.aspx');");
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this email template !');");
        }
        #endregion
    }
}
