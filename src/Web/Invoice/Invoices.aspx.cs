/*
 * Lists invoices in a grid, filtered by created-date range, status, contacts, organizations and
 * assignee. The first load sets the range to start on day 1 of the month three months back and end
 * today. Users who are neither admin nor manager are limited to their own invoices and have the
 * assignee filter hidden. The result list lives in ViewState, so NeedDataSource and row creation
 * reuse it on postbacks without querying again, and only a search replaces it. Search rebuilds the
 * filters from the controls and from hidden fields holding semicolon-separated IDs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Invoice
{
    public partial class Invoices : System.Web.UI.Page
    {
        /// <summary>
        /// Reloaded from session on every request, because PreRender reads it on postbacks too.
        /// </summary>
        private USER user;
        /// <summary>
        /// Kept in ViewState, so INVOICE_DETAIL must be serializable.
        /// </summary>
        private List<INVOICE_DETAIL> invoiceDetails { get { return (List<INVOICE_DETAIL>)ViewState["invoiceDetails"]; } set { ViewState["invoiceDetails"] = value; } }
        /// <summary>
        /// Null means any assignee; kept in ViewState so a restricted user's own ID survives
        /// postbacks.
        /// </summary>
        private long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }
        private ROLE r;
        /// <summary>
        /// Built fresh for each query and not kept between requests.
        /// </summary>
        private List<long?> ListOrgID;
        private List<long?> ListConID;

        /// <summary>
        /// The user and role load before the IsPostBack check so every request has them. A postback
        /// without a session user is sent to the login page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (IsPostBack) return;
            assignedtoID = null;
            if (user != null)
            {
                //gan trang 3 thang gan nhat
                var endDate = DateTime.Now;
                // Example: in month 5, startDate falls in month 2, so the range begins on day 1 of
                // month 2.
                var startDate = endDate.AddMonths(-3);
                dpDateCreatedFrom.SelectedDate = new DateTime(startDate.Year, startDate.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;

                if (!(user.IS_ADMIN.Value || r.IS_MANAGER))
                {
                    assignedtoID = user.ID;
                    divAssignTo.Visible = false;
                }
                ListOrgID = new List<long?>();
                ListConID = new List<long?>();
                // Adding 24 hours moves the upper bound a day past the picked value. On this first
                // load the picker holds the current time, so the bound is the same time tomorrow.
                invoiceDetails = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), null, ListConID, ListOrgID, assignedtoID);
                RadGrid1.DataSource = invoiceDetails;
                RadGrid1.DataBind();

                ddlStatus.DataSource = InvoiceService.GetAllInvoiceStatus();
                ddlStatus.DataBind();
                // "-1" is the no-filter value that btnSearch checks for.
                ddlStatus.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));

                LoadAllUser(ddlAssignedTo);
                if (ddlAssignedTo.Items.Count > 0)
                    ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));

                //current filters, saved in Viewstate 
                this.ViewState["CurrentStatusFilter"] = "-1";
                this.ViewState["CurrentAssignToFilter"] = "-1"; 
            }
        }
        /// <summary>
        /// Returns an empty list instead of null, so binding and the loop in ItemCreated can
        /// iterate without a null check.
        /// </summary>
        private List<INVOICE_DETAIL> getDataSource(DateTime? dateFrom, DateTime? dateTo, long? status_ID, List<long?> ListConID, List<long?> ListOrgID, long? assignUser_ID)
        {
            var listIN = InvoiceService.GetInvoiceByCondition(dateFrom, dateTo, status_ID, ListConID, ListOrgID, assignUser_ID);
            if (listIN == null)
            {
                listIN = new List<INVOICE_DETAIL>();
            }
            return listIN;
        }

        /// <summary>
        /// Rebinds from the cached list, so paging and sorting show only what the last search
        /// returned.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = invoiceDetails;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            long? ddlstatus = null;
            if (ddlStatus.SelectedValue != "-1") ddlstatus = Convert.ToInt64(ddlStatus.SelectedValue);
            // The dropdown is read only when visible, so restricted users keep their own ID from
            // ViewState.
            if (divAssignTo.Visible)
            {
                var v = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                // -1 becomes null, meaning any assignee.
                assignedtoID = v == -1 ? new long?() : v;
            }
            ListOrgID = new List<long?>();
            ListConID = new List<long?>();
            string[] arr;
            string str = hdntxtConID.Value;
            // Example: "12;;7;" splits into "12", "", "7", ""; the empty entries are skipped,
            // giving 12 and 7.
            arr = str.Split(';');
            foreach(var item in arr)
            {
                if (item != "")
                {
                    ListConID.Add(Convert.ToInt64(item));
                }
            }
            str = hdntxtOrgID.Value;
            arr = str.Split(';');
            foreach (var item in arr)
            {
                if (item != "")
                {
                    ListOrgID.Add(Convert.ToInt64(item));
                }
            }
            invoiceDetails = getDataSource(
                            dpDateCreatedFrom.SelectedDate, 
                            dpDateCreatedTo.SelectedDate?.AddHours(24), 
                            ddlstatus,
                            ListConID,
                            ListOrgID,
                            assignedtoID);


            RadGrid1.DataSource = invoiceDetails;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            // Only Edit and View are handled here; any other command does nothing in this handler.
            switch (e.CommandName.ToString())
            {
                case "Edit":
                    {
                        Response.Redirect("EditInvoice.aspx?id=" + item.GetDataKeyValue("InvoiceID").ToString());
                        break;
                    }
                case "View":
                    {
                        Response.Redirect("ViewInvoice.aspx?id=" + item.GetDataKeyValue("InvoiceID").ToString());
                        break;
                    }
            }
        }

        /// <summary>
        /// Clears the combo first so repeated calls don't duplicate entries. Each item shows
        /// surname then name and has the user ID as its value.
        /// </summary>
        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            ddlAssignedTo.Items.Clear();
            var list = UserService.ListAll();
            if (list != null)
            {
                foreach (var item in list)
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
                RadComboBox pageSizeComboBox = (RadComboBox)pager.FindControl("PageSizeComboBox");
                pageSizeComboBox.Width = Unit.Pixel(50);
            }
            // View starts hidden, and Edit gives way to View when the cached list holds this
            // InvoiceID with SAVED_STATE true. This is a linear scan for each row.
            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = (GridDataItem)e.Item;

                LinkButton btnEdit = (LinkButton)dataBoundItem.FindControl("lbtnEdit");
                LinkButton btnView = (LinkButton)dataBoundItem.FindControl("lbtnView");
                btnView.Visible = false;
                var invoiceID = Convert.ToInt64(dataBoundItem.GetDataKeyValue("InvoiceID"));
                foreach (var item in invoiceDetails)
                {
                    if (item.InvoiceID == invoiceID && item.SAVED_STATE == true)
                    {
                        btnEdit.Visible = false;
                        btnView.Visible = true;
                        break;
                    }
                }
            }
        }

        protected void btnAddInvoice_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewInvoice.aspx");
        }


        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            //if user is neither admin nor manager hide the assign to column
            if (!(user.IS_ADMIN.Value || r.IS_MANAGER))
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                RadGrid1.MasterTableView.GetColumn("INVOICE_NUMBER").ItemStyle.Width = Unit.Percentage(15);
                RadGrid1.MasterTableView.GetColumn("INVOICE_NUMBER").HeaderStyle.Width = Unit.Percentage(15);
                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").HeaderStyle.Width = Unit.Percentage(20);
            }

            //show only the organization name in the group header
            foreach (GridItem item in RadGrid1.MasterTableView.GetItems(GridItemType.GroupHeader))
            {
                GridGroupHeaderItem outerHeader = (GridGroupHeaderItem)item;
                GridDataItem innerItem = outerHeader.GetChildItems()[0] as GridDataItem;
                var orgID = innerItem.GetDataKeyValue("OrgID");
                var orgName = outerHeader.DataCell.Text;
                Label lblGroupHeader = new Label();
                lblGroupHeader.ID = "lblGroupHeader";
                lblGroupHeader.Text = orgID == null ? "NULL" : orgName.Replace("ORGANIZATION_NAME: ","");
                lblGroupHeader.ForeColor = System.Drawing.Color.Blue;
                outerHeader.DataCell.Controls.Clear();
                outerHeader.DataCell.Controls.Add(lblGroupHeader);
            }
        }

        protected void btnCloseRadWin_ServerClick(object sender, EventArgs e)
        {

        }
    }
}
