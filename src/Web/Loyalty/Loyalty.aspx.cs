/*
 * Shows loyalty records in a Telerik grid, filtered by a creation date range, name, points to
 * award, exchange rate and, for admins and managers, the assigned user. The first request sets
 * default dates, fills the assignee list and loads the records. The result list and the chosen
 * assignee are kept in ViewState, so grid rebinding and deletes on later postbacks reuse the
 * cached list instead of querying again. Users who are neither admin nor manager lose the assignee
 * filter, the add button and two grid columns. Edit redirects to the edit page. Delete calls the
 * service and then drops the row from the cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Loyalty
{
    public partial class Loyalty : System.Web.UI.Page
    {
        /// <summary>
        /// Read from the session on every request and not persisted, so each handler sees the value
        /// set by the current Page_Load.
        /// </summary>
        private USER user = null;
        /// <summary>
        /// Backed by ViewState, so the list survives postbacks; this needs the LOYALTY entities to
        /// be serializable.
        /// </summary>
        private List<CRM.DataAccess.Entities.LOYALTY> loyals { get { return (List<CRM.DataAccess.Entities.LOYALTY>)ViewState["loyals"]; } set { ViewState["loyals"] = value; } }
        private CRM.DataAccess.Entities.ROLE r;
        /// <summary>
        /// Null means no assignee filter; it stays null for users who cannot see the filter.
        /// </summary>
        private Int64? assignedtoID { get { return (Int64?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (CRM.DataAccess.Entities.USER)Session["User"];
            // The role is looked up only when a session user exists. A missing user sends a
            // postback to the login page.
            if (user != null)
                r = RoleService.GetRoleByID((long)user.ROLE_ID);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (!IsPostBack)
            {
                assignedtoID = null;
                if (user != null)
                {
                    DateTime dateTime = System.DateTime.Now;
                    DateTime dtAdd3Month = dateTime.AddMonths(-3);
                    // The start is the first day of the month three months back; if the current
                    // month is 5, the start is day 1 of month 2.
                    this.dpDateCreatedFrom.SelectedDate = new DateTime(dtAdd3Month.Year, dtAdd3Month.Month, 1);
                    this.dpDateCreatedTo.SelectedDate = System.DateTime.Now;

                    LoadAllUser();
                    if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                    {
                        divAssignedTo.Visible = false;
                        divAddLoyalty.Visible = false;
                    }
                    // Adding 24 hours moves the upper bound a day past the chosen value, so
                    // records from that day are still included.
                    loyals = getDataSource(this.dpDateCreatedFrom.SelectedDate
                                    , this.dpDateCreatedTo.SelectedDate.Value.AddHours(24)
                                    , this.txtLoyaltyName.Text.Trim()
                                    , this.rntxtPointToAward.Value
                                    , this.rntxtExchangeRate.Value, assignedtoID);
                    RadGrid1.DataSource = loyals;
                    RadGrid1.DataBind();
                }
            }
            return;
        }

        private List<CRM.DataAccess.Entities.LOYALTY> getDataSource(DateTime? dateFrom
                        , DateTime? dateTo
                        , string name
                        , double? pointToAward
                        , double? exchangeRate
                        , Int64? assignedtoID)
        {
            // A zero in either numeric box becomes null, so zero means no filter rather than
            // matching zero; 2.5 passes through unchanged.
            double? pPointToaward = (pointToAward == 0 ? null : pointToAward);
            double? pExchangeRate = (exchangeRate == 0 ? null : exchangeRate);

            List<LOYALTY> lstLoyalty = LoyaltyService.GetLoyaltyByCondition(dateFrom, dateTo, name, pPointToaward, pExchangeRate, assignedtoID);

            // A null result becomes an empty list, so the grid binds cleanly and later Remove
            // calls have a list to work on.
            if (lstLoyalty == null)
            {
                lstLoyalty = new List<LOYALTY>();
            }
            return lstLoyalty;
        }

        private void LoadAllUser()
        {
            this.ddlAssignedTo.Items.Clear();
            List<USER> lstUser = UserService.ListAll();
            if (lstUser != null)
            {
                foreach (USER u in lstUser)
                {
                    this.ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
            // Inserted at index 0 after the users are added, so the placeholder is first;
            // btnSearch turns its "-1" into a null filter.
            this.ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        protected void btnAddLoyalty_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("NewLoyalty.aspx");
        }

        /// <summary>
        /// Runs when the grid needs data again, for example on paging, and rebinds from the cached
        /// list without a service call.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            this.RadGrid1.DataSource = loyals;
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Hides the assignee and tools columns for users who are neither admin nor manager,
            // and widens the name and description columns to take the space.
            if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
            {
                this.RadGrid1.MasterTableView.GetColumn("ASSIGN_TO_NAME").Visible = false;
                this.RadGrid1.MasterTableView.GetColumn("TOOLS").Visible = false;
                this.RadGrid1.MasterTableView.GetColumn("NAME").ItemStyle.Width = Unit.Percentage(25);
                this.RadGrid1.MasterTableView.GetColumn("NAME").HeaderStyle.Width = Unit.Percentage(25);
                this.RadGrid1.MasterTableView.GetColumn("DESCRIPTION").ItemStyle.Width = Unit.Percentage(30);
                this.RadGrid1.MasterTableView.GetColumn("DESCRIPTION").HeaderStyle.Width = Unit.Percentage(30);
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    Response.Redirect("EditLoyalty.aspx?id=" + item.GetDataKeyValue("ID").ToString());
                    break;
                case "Delete":
                    Int64 loID = Convert.ToInt64(item.GetDataKeyValue("ID").ToString());
                    int res = LoyaltyService.DeleteLoyalty(loID);
                    // A result of 1 counts as success. The getter returns the list object held in
                    // ViewState, so removing the entry from it changes what later postbacks see.
                    if (res == 1)
                    {
                        loyals.Remove(loyals.Where(x => x.ID == loID).FirstOrDefault());
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete loyalty successful !');");
                    }
                    else RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete loyalty !');");
                    break;
            }
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pagerItem = (GridPagerItem)e.Item;
                // Narrows the page-size combo in the pager to 50 pixels.
                RadComboBox PageSizeCombo = (RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                PageSizeCombo.Width = Unit.Pixel(50);
            }
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // The dropdown is read only when visible; otherwise the stored assignedtoID (null
            // since the first load) is kept.
            if (divAssignedTo.Visible == true)
            {
                Int64? intassignedtoID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedtoID = (intassignedtoID != -1 ? intassignedtoID : null);
            }

            loyals = getDataSource(this.dpDateCreatedFrom.SelectedDate
                                  , this.dpDateCreatedTo.SelectedDate?.AddHours(24)
                                  , this.txtLoyaltyName.Text.Trim()
                                  , this.rntxtPointToAward.Value
                                  , this.rntxtExchangeRate.Value, assignedtoID);
            RadGrid1.DataSource = loyals;
            RadGrid1.DataBind();
        }
    }
}
