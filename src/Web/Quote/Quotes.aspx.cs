/*
 * Code-behind for a quote search page whose grid lists quote details filtered by creation date
 * range, subject, stage, contacts, organizations and assignee. The first GET sets the default
 * range, runs the query through getDataSource, binds the grid and fills the stage and assignee
 * combos. The result list is kept in ViewState as quoteDetails, so NeedDataSource can rebind on
 * paging and the delete command can drop a row without querying again. Searches rebuild the
 * contact and organization ID lists from semicolon-separated hidden fields. The session user and
 * role, loaded on every request, decide whether the assignee filter and column are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;
using CRM.Business.Services;

namespace Web.Quote
{
    public partial class Quotes : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in ViewState so searches on postbacks still see the filter. Users who are neither
        /// admin nor manager are fixed to their own ID here on first load.
        /// </summary>
        private System.Nullable<long> assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }
        private USER user;
        private List<QUOTE_DETAIL> quoteDetails { get { return (List<QUOTE_DETAIL>)ViewState["quoteDetails"]; } set { ViewState["quoteDetails"] = value; } }
        private ROLE r;
        /// <summary>
        /// These two lists are not persisted; they are rebuilt before each query.
        /// </summary>
        private List<System.Nullable<long>> ListOrgID;
        private List<System.Nullable<long>> ListConID;

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (IsPostBack)
                return;
            assignedtoID = null;
            if (user != null)
            {
                // The range starts on day 1 of the month three months back, and AddMonths rolls
                // the year over. For example, month 2 gives month 11 of the previous year.
                dpDateCreatedFrom.SelectedDate = new DateTime(
                    DateTime.Now.AddMonths(-3).Year,
                    DateTime.Now.AddMonths(-3).Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                if (!(user.IS_ADMIN.Value == true || r.IS_MANAGER == true))
                {
                    assignedtoID = user.ID;
                    divAssignedTo.Visible = false;
                }
                ListOrgID = new List<long?>();
                ListConID = new List<long?>();
                
                //FirstTimeLoadDataSource
                quoteDetails = getDataSource(dpDateCreatedFrom.SelectedDate,dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", null, ListConID, ListOrgID, assignedtoID);
                RadGrid1.DataSource = quoteDetails;
                RadGrid1.DataBind();
                
                ddlQuoteStage.DataSource = QuoteService.GetAllQuoteStage();
                ddlQuoteStage.DataBind();
                ddlQuoteStage.Items.Insert(0, new RadComboBoxItem("Select an option", "-1")); 
                //Assigned to
                LoadAllUser(ddlAssignedTo);
                // The "-1" placeholder is inserted after LoadAllUser, because LoadAllUser clears
                // the items first.
                ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
            }
        }

        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            ddlAssignedTo.Items.Clear();
            List<USER> allUser = UserService.ListAll();
            if (allUser != null)
            {
                foreach (USER u in allUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }

        /// <summary>
        /// Turns a null service result into an empty list, so callers and the grid never see null.
        /// </summary>
        private List<QUOTE_DETAIL> getDataSource(System.Nullable<DateTime> dateFrom, System.Nullable<DateTime> dateTo, string subject, System.Nullable<long> quoteStage_ID, 
            List<System.Nullable<long>> ListConID, List<System.Nullable<long>> ListOrgID, System.Nullable<long> assignUser_ID)
        {
            List<QUOTE_DETAIL> details = QuoteService.GetQuoteByCondition(dateFrom, dateTo, subject, quoteStage_ID, ListConID, ListOrgID, assignUser_ID);
            if (details == null)
            {
                details = new List<QUOTE_DETAIL>();
            }
            return details;
        }

        /// <summary>
        /// Rebinds from the cached list instead of querying again.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = quoteDetails;
        }

        protected void RadGrid1_ItemCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    Response.Redirect("EditQuote.aspx?id="+ item.GetDataKeyValue("QuoteID").ToString());
                    break;
                case "Delete":
                    long quoteID = Convert.ToInt64(item.GetDataKeyValue("QuoteID").ToString());
                    int valid = QuoteService.DeleteQuote(quoteID);
                    if(valid == 1)
                    {
                        // Keeps the cached list in step with the database after a successful
                        // delete, so the next NeedDataSource does not show the removed quote.
                        quoteDetails.Remove(quoteDetails.Where(x => x.QuoteID == quoteID).FirstOrDefault());
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete quote successful !');");
                    }
                    else
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete quote !');");
                    break;
            }
        }

        

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            System.Nullable<long> quoteStageID = null;
            if (ddlQuoteStage.SelectedValue != "-1")
                quoteStageID = Convert.ToInt64(ddlQuoteStage.SelectedValue);
            // The assignee combo is read only when it is visible. Otherwise assignedtoID keeps the
            // user's own ID from ViewState.
            if (divAssignedTo.Visible == true)
            {
                System.Nullable<long> _assignID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedtoID = _assignID != -1 ? _assignID : null;
            }
            ListOrgID = new List<long?>();
            ListConID = new List<long?>();
            string value = hdntxtConID.Value;
            // Empty pieces are skipped, so "12;7;" yields 12 and 7, and an empty field yields an
            // empty list. A piece that is not numeric makes Convert.ToInt64 throw.
            string[] values = value.Split(';');
            foreach (string con_id in values)
            {
                if (con_id != "")
                {
                    ListConID.Add(Convert.ToInt64(con_id));
                }
            }
            value = hdntxtOrgID.Value;
            values = value.Split(';');
            foreach (string org_id in values)
            {
                if (org_id != "")
                {
                    ListOrgID.Add(Convert.ToInt64(org_id));
                }
            }
            // The null-conditional passes a null end date through unchanged, which leaves the
            // upper bound empty instead of throwing.
            quoteDetails = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate?.AddHours(24), txtSubject.Text.Trim(), quoteStageID, ListConID, ListOrgID, assignedtoID);
            RadGrid1.DataSource = quoteDetails;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox PageSizeComboBox = (RadComboBox)pager.FindControl("PageSizeComboBox");
                // Narrows the pager's page-size combo to 50 pixels.
                PageSizeComboBox.Width = Unit.Pixel(50);
            }
        }

        protected void btnAddQuote_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewQuote.aspx");
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Without admin or manager rights the assignee column is hidden, and the organization
            // and contact columns are widened to use its space.
            if (!(user.IS_ADMIN.Value == true || r.IS_MANAGER == true))
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").ItemStyle.Width = Unit.Percentage(18);
                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").HeaderStyle.Width = Unit.Percentage(18);
                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").ItemStyle.Width = Unit.Percentage(17);
                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").HeaderStyle.Width = Unit.Percentage(17);
            }

            //customize group header item
            foreach (GridItem groupItem in RadGrid1.MasterTableView.GetItems(GridItemType.GroupHeader))
            {
                GridGroupHeaderItem header = (GridGroupHeaderItem)groupItem;
                // The organization key is read from the group's first data row. A null key shows
                // the label "NULL"; otherwise the "ORGANIZATION_NAME: " prefix is removed from the
                // header text.
                GridDataItem dataItem = header.GetChildItems()[0] as GridDataItem;
                object value = dataItem.GetDataKeyValue("OrgID");
                string cellText = header.DataCell.Text;
                System.Web.UI.WebControls.Label lbl = new System.Web.UI.WebControls.Label();
                lbl.ID = "lblGroupHeader";
                lbl.Text = value == null ? "NULL" : cellText.Replace("ORGANIZATION_NAME: ", "");
                lbl.ForeColor = System.Drawing.Color.Blue;
                // The cell's controls are cleared before the blue label is added, so the label
                // replaces the default header content.
                header.DataCell.Controls.Clear();
                header.DataCell.Controls.Add(lbl);
            }
        }
    }
}
