/*
 * Lists contacts in a Telerik grid, filtered by creation date, surname, name, organization, email,
 * phone and assignee, and lets the user edit, delete, email, export or import them. Each request
 * reads the signed-in user from session and looks up their role. That role decides whether the
 * search is pinned to the user's own ID and whether the assignee filter, export button and
 * assignee column show. The current result list is kept in view state, so search, delete and the
 * grid's NeedDataSource all share one list across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Threading;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;



namespace Web.Contact
{
    public partial class Contacts : System.Web.UI.Page
    {
        USER user;//L? ngu?i ??ng nh?p
        /// <summary>
        /// Kept in view state, so the grid can rebind on paging or sorting through NeedDataSource
        /// without querying the service again.
        /// </summary>
        List<CONTACT_DETAIL> contactDetails { get { return (List<CONTACT_DETAIL>)ViewState["contactDetails"]; } set { ViewState["contactDetails"] = value; } }
        ROLE r;
        /// <summary>
        /// Rebuilt on each request that searches; it is not persisted between postbacks.
        /// </summary>
        List<long?> ListOrgID = null;
        /// <summary>
        /// Null means no assignee filter; for users who are neither admin nor manager it is set to
        /// their own ID on first load, and search never changes it because the selector is hidden.
        /// </summary>
        long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }//Assignid trong so?n ki**m t??ng ??ng v??i userid
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no session user, a first GET renders without binding data, while any postback
            // is sent to the login page.
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            // Postbacks stop here so the filters and the view-state list keep their posted values
            // instead of being reset.
            if (IsPostBack)
                return;
            assignedtoID = null;
            if (user != null)
            {
                // Start of the default range is day 1 of the month three months back; in month 5
                // it becomes day 1 of month 2.
                dpDateCreatedFrom.SelectedDate = new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                LoadAllUser();
                LoadEmailTemplate();
                // Restricted users only ever see contacts assigned to them, and lose the assignee
                // selector and CSV export.
                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedtoID = user.ID;
                    divAssignTo.Visible = false;
                    lbtnExportToCSV.Visible = false;
                }
                ListOrgID = new List<long?>();
                // The upper bound is pushed 24 hours later, so a date picked at midnight covers
                // the whole of that day.
                contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", "", ListOrgID, "", "", assignedtoID);
                RadGrid1.DataSource = contactDetails;
                RadGrid1.DataBind();
            }
        }
    

        private void LoadEmailTemplate()
        {
            ddlEmailTemplate.DataSource = EmailTemplateService.GetEmailTemplateByCondition("", "", "");
            ddlEmailTemplate.DataBind();
            // The "None" entry has value -1; sendEmail looks that up, and when no template comes
            // back it falls back to blank subject and body.
            ddlEmailTemplate.Items.Insert(0, new RadComboBoxItem("None", "-1"));
        }

        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> results = UserService.ListAll();
            if (results != null)
            {
                foreach (var item in results)
                {                   
                    // Shown as surname, a space, then name; the value is the user ID as a string.
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME+" "+item.NAME, item.ID.ToString()));
                    
                }
            }        
            // The -1 placeholder is turned into a null filter by btnSearch_ServerClick.
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }
        
    
        private List<CONTACT_DETAIL> getDatasource(DateTime? dateFrom, DateTime? dateTo, string surname, string name, List<long?> ListOrgID, string primaryemail, string officephone,long? assignid)
        {
            List<CONTACT_DETAIL> results = ContactService.GetContactByCondition(dateFrom, dateTo, surname, name, ListOrgID, primaryemail, officephone,assignid);
            // A null from the service becomes an empty list, so the grid and view state never hold
            // null.
            if (results == null) results = new List<CONTACT_DETAIL>();
            return results;
        }
        protected void RadGrid1_ItemCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            GridDataItem item= e.Item as GridDataItem;
            if (e.CommandName == "Edit")
            {
                  // Response.Redirect ends the response here, so the Delete branch below is never
                  // reached for an Edit command.
                  Response.Redirect("EditContact.aspx?id=" + item.GetDataKeyValue("CONTACT_ID").ToString());
               
            }
        
            if (e.CommandName == "Delete")
            {
                long contactID = Convert.ToInt64(item.GetDataKeyValue("CONTACT_ID").ToString());
                // Only a return value of exactly 1 counts as success.
                int result = ContactService.DeleteContact(contactID);
                if (result == 1)
                {
                    // The deleted row is dropped from the cached list so the next NeedDataSource
                    // rebind no longer shows it; if no row matches, Remove(null) simply returns
                    // false.
                    contactDetails.Remove(contactDetails.Where(x => x.CONTACT_ID == contactID).FirstOrDefault());
                    // Feedback is sent as a call to the client-side ShowMessage function, run
                    // after the AJAX response.
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Delete contact successful !');");
                }
                else
                {

                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Can not delete contact !');");
                }
            }
           
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Serves the cached list rather than querying, so it reflects the last search and any
            // deletes since.
            RadGrid1.DataSource = contactDetails;
        }
        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            if (divAssignTo.Visible == true)
            {
                // Only admins and managers see the selector; -1 means all assignees, and any other
                // value is parsed as a user ID.
                assignedtoID = Convert.ToInt64(ddlAssignedTo.SelectedValue)==-1 ? (long?)null : Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }
            ListOrgID = new List<long?>();
            string OrgID = hdntxtOrgID.Value;
            // The hidden field holds organization IDs separated by semicolons; empty pieces are
            // skipped, so "3;7;" gives [3, 7] and an empty field gives an empty list, which the
            // service receives as the organization filter.
            string[] SplitOrgID = OrgID.Split(';');
            foreach (string id in SplitOrgID)
            {
                if (id != "")
                {
                    ListOrgID.Add(Convert.ToInt64(id));
                }
            }
            // Unlike Page_Load, a cleared To date gives a null upper bound through ?.; text
            // filters are trimmed.
            contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate?.AddHours(24), txtSurName.Text.Trim(), txtName.Text.Trim(), ListOrgID, txtEmail.Text.Trim(), txtPhone.Text.Trim(), assignedtoID);
            RadGrid1.DataSource = contactDetails;
            RadGrid1.DataBind();
            Thread.Sleep(1000);
        }
        protected void btnAddContact_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewContact.aspx");
        }
        protected void sendEmail_Click(object sender, EventArgs e)
        {
            LinkButton btn = sender as LinkButton;
            // Defaults with single-space subject and body, used when the selected template, such
            // as "None", is not found.
            EMAIL_TEMPLATE template = new EMAIL_TEMPLATE();
            template.SUBJECT =" ";
            template.MESSAGE = " ";
            EMAIL_TEMPLATE selectedTemplate = EmailTemplateService.GetEmailTemplateByID(Convert.ToInt64(ddlEmailTemplate.SelectedValue.ToString()));
            if (selectedTemplate != null)
            {
                template = selectedTemplate;
            }
            // The clicked link's text is the recipient address.
            string email = btn.Text;
            // Each value is JavaScript-string encoded so quotes and line breaks stay inside the
            // quoted literal; the script points the parent window at a mailto URL.
            var script = @"parent.location='mailto:"+HttpUtility.JavaScriptStringEncode(email)+"?Subject="+HttpUtility.JavaScriptStringEncode(template.SUBJECT)+"&Body="+HttpUtility.JavaScriptStringEncode(template.MESSAGE)+"';";
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", script, true);
        }
        /// <summary>
        /// Unlike the parameterless overload, this fills the given combo without a placeholder
        /// item.
        /// </summary>
        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            ddlAssignedTo.Items.Clear();
            List<USER> results = UserService.ListAll();
            if (results != null)
            {
                foreach (var item in results)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
                }
            }
        }
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                // The pager's page-size combo is narrowed to 50 pixels.
                RadComboBox pageSizeCombo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                pageSizeCombo.Width = Unit.Pixel(50);
            }
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Same role test as Page_Load; hiding the assignee column gives its width to the
            // surname and name columns, 20% each.
            if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                RadGrid1.MasterTableView.GetColumn("SUR_NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("SUR_NAME").HeaderStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("NAME").HeaderStyle.Width = Unit.Percentage(20);
            }
            foreach (GridItem item in RadGrid1.MasterTableView.GetItems(GridItemType.GroupHeader))
            {
                GridGroupHeaderItem headerItem = (GridGroupHeaderItem)item;
                // The organization key is read from the group's first data row; a null key shows
                // "NULL", otherwise the "ORGANIZATION_NAME: " prefix is stripped from the default
                // header text.
                GridDataItem dataitem = headerItem.GetChildItems()[0] as GridDataItem;
                object OrgID = dataitem.GetDataKeyValue("OrgID");
                string OrgName = headerItem.DataCell.Text;
                Label newLabel = new Label();
                newLabel.ID = "lblGroupHeader";
                newLabel.Text = OrgID == null ? "NULL" : OrgName.Replace("ORGANIZATION_NAME: ", "");
                newLabel.ForeColor = System.Drawing.Color.Blue;
                headerItem.DataCell.Controls.Clear();
                // The header's default content is replaced by a single blue label.
                headerItem.DataCell.Controls.Add(newLabel);
            }
           
        }
        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // IgnorePaging exports every cached row, not only the current page.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
            // Year, month and day are joined without zero padding, so a month or day below 10 adds
            // one digit instead of two.
            RadGrid1.ExportSettings.FileName = "Contacts_" + DateTime.Now.Year+""+DateTime.Now.Month+""+DateTime.Now.Day;
            // The TOOLS column is hidden so it is left out of the CSV.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();
        }
        protected void lbtnImport_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("ImportFromExcelFile.aspx");
        }

    }
}
