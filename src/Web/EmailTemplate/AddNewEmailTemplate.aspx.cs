/*
 * Creates an email template from four text boxes. On the first request the page puts the referring
 * URL into a hidden field. Saving builds a new entity from the current text and hands it to the
 * template service. The page then queues a client script: a success message with a redirect to the
 * template list, or an error message.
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
    public partial class AddNewEmailTemplate : System.Web.UI.Page
    {
        /// <summary>
        /// An instance field, so it is reset on every request; only the hidden field carries the
        /// referrer beyond the first response.
        /// </summary>
        private string prevPage = string.Empty;
        #region Protected Members

        protected void Page_Load(object sender, EventArgs e)
        {
            // On a postback the referrer would be this page itself, so returning early keeps the
            // first recorded referrer in the hidden field.
            if (IsPostBack)
            {
                return;
            }

            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
        }
        #endregion
        #region save
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                EMAIL_TEMPLATE emailtemplate = new EMAIL_TEMPLATE();
                emailtemplate.DESCRIPTION = txtDescription.Text;
                emailtemplate.MESSAGE = txtMessage.Text;
                emailtemplate.SUBJECT = txtSubject.Text;
                emailtemplate.TEMPLATE_NAME = txtTemplateName.Text;
                int result = EmailTemplateService.addNewEmailTemplate(emailtemplate);
                // Only a return value of exactly 1 counts as success; any other number shows the
                // same error as an exception.
                if (result == 1)
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Create new email template successful !','EmailTemplates.aspx');");
                }
                else
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not create email template !');");
            }
            catch
            {
                // Any exception from building or saving the entity ends here, so a failure looks
                // the same to the user as a rejected insert.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not create email template !');");
            }
        }
        #endregion
    }
}
