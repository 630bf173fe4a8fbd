/*
 * Lists email templates in a Telerik grid, filtered by template name, subject and description. The
 * result list is kept in ViewState as "emails", so NeedDataSource can rebind the grid without
 * querying again. A search replaces that list and a successful delete removes the matching entry.
 * Edit and add commands move to separate pages.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace Web.EmailTemplate
{
    public partial class EmailTemplates : System.Web.UI.Page
    {
        private List<EMAIL_TEMPLATE> emails { get { return (List<EMAIL_TEMPLATE>)ViewState["emails"]; } set { ViewState["emails"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            // Passes empty strings for all three filters on the first load.
            emails = getListEmailTemplate("", "", "");

            RadGrid1.DataSource = emails;
            RadGrid1.DataBind();
        }

        private List<EMAIL_TEMPLATE> getListEmailTemplate(string templateName, string subject, string description)
        {
            // A null result becomes an empty list, so binding and removal never work on null.
            var list = EmailTemplateService.GetEmailTemplateByCondition(templateName, subject, description);
            if (list == null)
            {
                list = new List<EMAIL_TEMPLATE>();
            }
            return list;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            emails = getListEmailTemplate(txtTemplateName.Text.Trim(), txtSubject.Text.Trim(), txtDescription.Text.Trim());

            RadGrid1.DataSource = emails;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = emails;
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                // Narrows the pager's page-size drop-down to 50 pixels.
                RadComboBox combo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                combo.Width = Unit.Pixel(50);
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    // GetDataKeyValue needs "ID" among the grid's data key names, and that key,
                    // not a visible cell, identifies the template.
                    Response.Redirect("EditEmailTemplate.aspx?id=" + item.GetDataKeyValue("ID").ToString());
                    break;

                case "Delete":

                    long emailID = Convert.ToInt64(item.GetDataKeyValue("ID").ToString());

                    // Only a result of 1 counts as a successful delete.
                    int result = EmailTemplateService.DeleteEmailTemplate(emailID);
                    if (result == 1)
                    {
                        // Drops the deleted template from the cached list so any later rebind
                        // through NeedDataSource no longer shows it; FirstOrDefault yields null if
                        // the template was not cached, and removing null from the list changes
                        // nothing.
                        EMAIL_TEMPLATE dt_remove = emails.Where(x => x.ID == emailID).FirstOrDefault();
                        emails.Remove(dt_remove);
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete email template successful !');");
                    }
                    else
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this email template !');");
                    }

                    break;

                default:
                    return;
            }
        }

        protected void btnAddEmailTemplate_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewEmailTemplate.aspx");
        }
    }
}
