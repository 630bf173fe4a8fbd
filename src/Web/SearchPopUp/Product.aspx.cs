/*
 * Serves a popup search page that lists product details in a Telerik grid, filtered by creation
 * date range, product name, part number, unit price and assignee. Page_Load rebuilds the session
 * user, role and assignee restriction on every request. The first load fills default dates and
 * binds the grid, and searches or grid rebinds go through searchFromForm and getDataSource. Users
 * who are neither admin nor manager see only products assigned to them and do not get the assignee
 * picker.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.SqlClient;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.SearchPopUp
{
    public partial class Product : System.Web.UI.Page
    {
        private USER user;
        private Nullable<long> assignedtoID = null;
        private List<PRODUCT_DETAIL> products;
        private ROLE r;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Recomputed on every request because fields are lost between postbacks; users who are
            // neither admin nor manager are pinned to their own ID.
            assignedtoID = null;
            user = (USER)Session["User"];
            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedtoID = user.ID;
                }
            }
            if (IsPostBack) return;
            if (user != null)
            {
                DateTime dtNow = DateTime.Now;
                DateTime dtFirstMonth = dtNow.AddMonths(-3);
                // First day of the month three months back; from month 5, the range starts on day
                // 1 of month 2.
                dpDateCreatedFrom.SelectedDate = new DateTime(dtFirstMonth.Year, dtFirstMonth.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    divAssignTo.Visible = false;
                }
                LoadAllUser();
                // The first query leaves name, part number and price unfiltered, and the To date
                // is pushed 24 hours later so the whole current day is covered.
                products = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", "", null, assignedtoID);
                RadGrid1.DataSource = products;
                RadGrid1.DataBind();
            }
        }
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> lstUser = UserService.ListAll();
            if (lstUser != null)
            {
                foreach (USER u in lstUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
            // The -1 entry at the top is the no-filter choice that searchFromForm maps to null.
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }
        private List<PRODUCT_DETAIL> getDataSource(DateTime? dateFrom, DateTime? dateTo, string productName, string partNumber, double? unitPrice, Nullable<long> assignedtoID)
        {
            List<PRODUCT_DETAIL> dt = ProductService.GetProductByCondition(dateFrom, dateTo, productName, partNumber, unitPrice, assignedtoID);
            if (dt == null)
            {
                dt = new List<PRODUCT_DETAIL>();
            }
            return dt;
        }
        private List<PRODUCT_DETAIL> searchFromForm()
        {
            if (user == null) return new List<PRODUCT_DETAIL>();
            double? unitPrice = null;
            // Blank or non-numeric input leaves unitPrice null, which is passed on as no price
            // filter; "12.5" gives 12.5.
            if (double.TryParse(txtUnitPrice.Text.Trim(), out double price)) unitPrice = price;
            // Only admins and managers may override the assignee; other users keep their own ID
            // from Page_Load.
            if (user.IS_ADMIN.Value || r.IS_MANAGER)
            {
                Nullable<long> tmpAssignTo = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                if (tmpAssignTo == -1)
                    assignedtoID = null;
                else
                    assignedtoID = tmpAssignTo;
            }
            return getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate?.AddHours(24), txtProductName.Text.Trim(), txtPartNumber.Text.Trim(), unitPrice, assignedtoID);
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Avoids a second query when this request has already searched.
            if (products == null) products = searchFromForm();
            RadGrid1.DataSource = products;
        }
        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            products = searchFromForm();
            RadGrid1.DataSource = products;
            RadGrid1.DataBind();
        }
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pagerItem = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                // Narrows the pager's page-size dropdown to 50 pixels.
                combo.Width = Unit.Pixel(50);
            }
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "InitialPageLoad")
            {
                // Delays the AJAX response by one second before the panel is shown.
                System.Threading.Thread.Sleep(1000);
                Panel1.Style["display"] = "block";
            }
        }
    }
}
