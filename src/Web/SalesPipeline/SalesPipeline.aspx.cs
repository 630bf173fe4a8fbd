/*
 * Shows a sales pipeline grid of contact details that can be filtered by assignee, final status
 * step and a yes/no/all choice, and opens a mailto link built from a chosen email template. On the
 * first request Page_Load reads the session user. It pins users who are neither admin nor manager
 * to their own ID and hides the assignee filter for them, then fills the dropdowns and binds the
 * grid. The assignee ID and the last query result are kept in ViewState, so
 * RadGrid1_NeedDataSource can rebind on later postbacks and btnSearch_ServerClick replaces the
 * stored list. RadGrid1_PreRender relabels group headers by status code and adjusts columns for
 * restricted users.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using CRM.Encryption;
using CRM.Business;
using Telerik.Web.UI;

namespace Web.SalesPipeline
{
    public partial class SalesPipeline : System.Web.UI.Page
    {
        /// <summary>
        /// Null means no assignee filter. It is kept in ViewState so the value chosen on the first
        /// load or by a search survives postbacks.
        /// </summary>
        Nullable<long> assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }
        /// <summary>
        /// The last query result, returned by RadGrid1_NeedDataSource whenever the grid asks for
        /// data.
        /// </summary>
        List<CONTACT_DETAIL> contactDetails { get { return (List<CONTACT_DETAIL>)ViewState["contactDetails"]; } set { ViewState["contactDetails"] = value; } }

        /// <summary>
        /// Both are set on every request in Page_Load and read again in RadGrid1_PreRender.
        /// </summary>
        ROLE r;
        USER user;

        protected void Page_Load(object sender, EventArgs e)
        {
            // With no session user, a postback is redirected to login, while a first request
            // renders without loading any data.
            user = (USER) Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            // Everything below runs only on the initial request.
            if (IsPostBack) return;
            assignedtoID = null;
            if (user != null)
            {
                // For example, an admin keeps a null filter and sees the assignee dropdown, while
                // a plain user is limited to their own ID.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedtoID = user.ID;
                    divAssignTo.Visible = false;
                }

               
                LoadAllUser(ddlAssignedTo);
                LoadEmailTemplate();

                // The status and flag filters are passed as null, so the first list is filtered
                // only by assignee.
                contactDetails = getDatasource(assignedtoID, null, null);
                RadGrid1.DataBind();


            }
           
        }
        private void LoadEmailTemplate()
        {
            ddlEmailTemplate.DataSource = EmailTemplateService.GetEmailTemplateByCondition("", "", "");
            ddlEmailTemplate.DataBind();
            // Inserted after DataBind so "None" (-1) stays first and is not cleared by binding.
            ddlEmailTemplate.Items.Insert(0, new RadComboBoxItem("None", "-1"));
        }
        protected void sendEmail_Click(object sender, EventArgs e)
        {
            LinkButton lk = sender as LinkButton;
            EMAIL_TEMPLATE etm = new EMAIL_TEMPLATE();
            etm.SUBJECT = " ";
            etm.MESSAGE = " ";

            // Convert.ToInt64 throws if the selected value is not numeric. When the lookup returns
            // null, the blank template with single-space subject and body is kept.
            EMAIL_TEMPLATE selectedTemplate = EmailTemplateService.GetEmailTemplateByID(Convert.ToInt64(ddlEmailTemplate.SelectedValue.ToString()));
            if (selectedTemplate != null)
            {
                etm = selectedTemplate;
            }

            // The clicked link's text is used as the recipient address.
            string m_eMail = lk.Text;
            // CRLF is turned into LF before escaping, so "Hi\r\nBye" becomes "Hi%0ABye" in the
            // body.
            string m_sMailto = "mailto:" + m_eMail + "?Subject=" + Uri.EscapeDataString(etm.SUBJECT ?? "") + "&Body=" + Uri.EscapeDataString(etm.MESSAGE.Replace("\r\n", "\n"));
            // JavaScriptStringEncode escapes quotes, so the URL can sit inside the single-quoted
            // literal; setting parent.location opens the mail client.
            string m_sScript = "parent.location='" + HttpUtility.JavaScriptStringEncode(m_sMailto) + "';";
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "", m_sScript, true);        

           
         }
    
        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {

            ddlAssignedTo.Items.Clear();
            List<CRM.DataAccess.Entities.USER> users = UserService.ListAll();
            if (users != null)
            {
                foreach (USER u in users)
                {
                    // Item text is "SUR_NAME NAME" and the value is the user ID.
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));

                }
                // "All" (-1) is added only when the list is not null; btnSearch_ServerClick maps
                // -1 back to a null filter.
                ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("All", "-1"));
            }
        }
        private List<CONTACT_DETAIL> getDatasource(Nullable<long> assignid, string finalStep, Nullable<bool> value)
        {

            List<CONTACT_DETAIL> contactDetails = ContactService.GetSalesPipeline(assignid, finalStep, value);
            // A null result becomes an empty list, so the grid binds no rows instead of a null
            // source.
            if(contactDetails==null) contactDetails = new List<CONTACT_DETAIL>();

            return contactDetails;

        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = contactDetails;
          
        }
        private Nullable<bool> getNewBoolValue(bool value)
        {
            // Maps false to null and leaves true unchanged.
            if (!value) return null;
            else
                return value;
        }
        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            string finalstep;

            Nullable<bool> value;
            value = null;
            // Status "0" means no status filter.
            finalstep = ddlStatus.SelectedValue == "0" ? null : ddlStatus.SelectedValue;
            // All gives null; otherwise rbtnYes.Checked yields true, or false when No is chosen.
            value = rbtnAll.Checked == true ? null : (Nullable<bool>)rbtnYes.Checked;
            // The div stays hidden for restricted users, so the ID set on their first load is
            // kept.
            if (divAssignTo.Visible == true)
            {
            var assignedto = Convert.ToInt64(ddlAssignedTo.SelectedValue) == -1 ? null : (Nullable<long>)Convert.ToInt64(ddlAssignedTo.SelectedValue);
            assignedtoID = assignedto;
            }
            contactDetails = getDatasource(assignedtoID, finalstep, value);
              RadGrid1.DataSource= contactDetails;
              RadGrid1.DataBind();

        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Uses the same restricted-user test as Page_Load. It hides the assignee column and
            // sets email to 20% and note to 30%.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                RadGrid1.MasterTableView.GetColumn("PRIMARY_EMAIL").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("PRIMARY_EMAIL").HeaderStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("STATUS_NOTE").ItemStyle.Width = Unit.Percentage(30);
                RadGrid1.MasterTableView.GetColumn("STATUS_NOTE").HeaderStyle.Width = Unit.Percentage(30);
            }

            // Each group header is relabelled from the STATUS_FINAL_STEP key of its first child
            // row. For example, "31" becomes "Deposit Collected" and any unlisted code becomes
            // "NULL".
            foreach (GridItem item in RadGrid1.MasterTableView.GetItems(GridItemType.GroupHeader))
            {
                GridGroupHeaderItem header = (GridGroupHeaderItem)item;

                GridDataItem dataItem = header.GetChildItems()[0] as GridDataItem;
                String  textValue = dataItem.GetDataKeyValue("STATUS_FINAL_STEP").ToString().Trim();
                string cellText = header.DataCell.Text;
                String strValue = string.Empty;

                switch (textValue)
                {
                    case "1":
                        strValue = "Appointment";
                        break;
                    case "2":
                        strValue = "Quotation Issue";
                        break;

                    case "31":
                        strValue = "Deposit Collected";
                        break;
                    case "32":
                        strValue = "Deposit Invoice Issue";
                        break;
                    case "4":
                        strValue = "Full Invoice Issue";
                        break;

                    case "5":
                        strValue = "Payment Collection";
                        break;
                    default:
                        strValue = "NULL";
                        break;
                }

                Label headerLabel = new Label();
                headerLabel.ID = "lblGroupHeader";
                headerLabel.Text = strValue;
                headerLabel.ForeColor = System.Drawing.Color.Blue;
                // Clearing the cell's controls removes the default header text before the label is
                // added.
                header.DataCell.Controls.Clear();
                header.DataCell.Controls.Add(headerLabel);
              
                // The header's own text colour is white, while the added label stays blue.
                header.ForeColor = Color.White;
            }
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pagerItem = (GridPagerItem)e.Item;
                // Finds the pager's page-size combo by the ID "PageSizeComboBox" and narrows it to
                // 50 pixels.
                RadComboBox pageSizeComboBox = (RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                pageSizeComboBox.Width = Unit.Pixel(50);            
            }
        }

      
    }
}
