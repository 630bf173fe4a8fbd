/*
 * Lists products in a grid filtered by creation date, name, part number, unit price and assignee,
 * and handles edit, delete and CSV export. On the first request the date range defaults to the
 * first day of the month three months back through today. Users who are neither admin nor manager
 * are limited to their own products and lose the assignee filter, the export button and, at
 * render, the assignee column. The result list is kept in ViewState so RadGrid1_NeedDataSource can
 * rebind for paging and sorting without a new query. The search and delete handlers update that
 * same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System.IO;

namespace Web.Product
{
    public partial class Products : System.Web.UI.Page
    {
        #region Members
        private USER user;
        /// <summary>
        /// Assignee filter kept across postbacks; null means no filter. For other users it stays
        /// fixed at their own ID, because the search handler only overwrites it while the picker is
        /// visible.
        /// </summary>
        private long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }
        /// <summary>
        /// Current result set; the grid rebinds from it instead of querying again.
        /// </summary>
        private List<PRODUCT_DETAIL> products { get { return (List<PRODUCT_DETAIL>)ViewState["products"]; } set { ViewState["products"] = value; } }
        private ROLE r;
        #endregion

        #region Event
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (!IsPostBack)
            {
                assignedtoID = null;
                if (user != null)
                {
                    DateTime dateNow = DateTime.Now;
                    // The start is the 1st of the month three months back; for example, any day in
                    // month 5 gives the 1st of month 2.
                    DateTime beforeThreeMonth = dateNow.AddMonths(-3);
                    this.dpDateCreatedFrom.SelectedDate = new DateTime(beforeThreeMonth.Year, beforeThreeMonth.Month, 1);
                    this.dpDateCreatedTo.SelectedDate = DateTime.Now;
                            
                    if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                    {
                        assignedtoID = user.ID;
                        this.divAssignTo.Visible = false;
                        this.lbtnExportToCSV.Visible = false;
                    }
                    LoadAllUser();
                    // The end date is moved 24 hours forward so that records from the whole end
                    // day fall inside the range when the picker holds a date at midnight.
                    products = this.getDataSource(this.dpDateCreatedFrom.SelectedDate, this.dpDateCreatedTo.SelectedDate.Value.AddHours(24),
                    "", "", null, assignedtoID);

                    this.RadGrid1.DataSource = products;
                    this.RadGrid1.DataBind();
                }
            }
        }

        private void LoadAllUser()
        {
            // Xóa items cu, cho Load Property
            ddlAssignedTo.Items.Clear();

            List<USER> users = CRM.Business.Services.UserService.ListAll();
            if (users != null)
            {
                foreach (USER u in users)
                {
                    ddlAssignedTo.Items.Add(new Telerik.Web.UI.RadComboBoxItem
                    (u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }

            // The placeholder at index 0 carries -1, which the search handler turns into no
            // assignee filter.
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private List<CRM.DataAccess.Entities.PRODUCT_DETAIL> getDataSource(DateTime? dateFrom, DateTime? dateTo,
         string productName,string partNumber, double? unitPrice, long? assignedtoID)
        {
            List<CRM.DataAccess.Entities.PRODUCT_DETAIL> ls = CRM.Business.Services.ProductService.GetProductByCondition(dateFrom,
                dateTo, productName, partNumber, unitPrice, assignedtoID);

            // A null from the service becomes an empty list, so the grid and ViewState always get
            // a list.
            if (ls == null)
            {
                ls = new List<PRODUCT_DETAIL>();
            }
            return ls;
        }

        /// <summary>
        /// Supplies the stored list when the grid asks for data, for example on paging or sorting,
        /// so no new query runs.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            this.RadGrid1.DataSource = products;
        }
                

        #endregion

        #region Events

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            double? unitPrice = null;
            // Text that does not parse as a number, including empty text, means no price filter.
            if (double.TryParse(txtUnitPrice.Text.Trim(), out double price))
                unitPrice = price;

            // The filter is taken from the picker only while the picker is shown (admins and
            // managers). A value of -1 becomes null, meaning all assignees.
            if (divAssignTo.Visible)
            {
                long? temp = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedtoID = (temp == -1 ? null : temp);
            }

            // The null-conditional operator keeps the end bound null, instead of throwing, when
            // the picker is empty.
            products = this.getDataSource(this.dpDateCreatedFrom.SelectedDate, this.dpDateCreatedTo.SelectedDate?.AddHours(24),
                this.txtProductName.Text.Trim(), txtPartNumber.Text.Trim() ,unitPrice, assignedtoID);

            this.RadGrid1.DataSource = products;
            this.RadGrid1.DataBind();
        }

        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewProduct.aspx");
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pagerItem = (GridPagerItem)e.Item;
                RadComboBox combobox = (RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                // Narrows the pager's page-size combo box to 50 pixels.
                combobox.Width = Unit.Pixel(50);
            }
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;

            switch (e.CommandName)
            {
                case "Edit":
                    // Edit navigates to the edit page using the row's ID cell text.
                    Response.Redirect("EditProduct.aspx?id=" + item["ID"].Text);
                    break;
                case "Delete":
                    long productID = Convert.ToInt64(item["ID"].Text);
                    // The image URL is read from the row before the delete call, so the file can
                    // be removed once the delete succeeds.
                    System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)item["GridImageColumn"].Controls[0];
                    string imgURL = img.ImageUrl;
                    int result = CRM.Business.Services.ProductService.DeleteProduct(productID);
                    if (result == 1)
                    {
                        // The deleted row is also dropped from the stored list, so the next rebind
                        // from NeedDataSource no longer shows it.
                        PRODUCT_DETAIL pro = products.Where(x => x.ID == productID).FirstOrDefault();
                        products.Remove(pro);
                        // The shared placeholder image is never deleted.
                        if (imgURL != "~/ProductImages/no_image_for_this_product.gif")
                        System.IO.File.Delete(Server.MapPath(imgURL));
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Delete product successful !');");
                    }
                    else
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Can not delete this product !');");
                    break;                    
                default:
                    break;
            }
        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // The export covers every page of the stored results; the TOOLS column is hidden so it
            // is left out of the CSV.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;

            DateTime dateNow = DateTime.Now;
            // Year, month and day are appended as plain numbers without zero padding, so month 3
            // and day 7 give the year followed by 37.
            RadGrid1.ExportSettings.FileName = "Products_" + dateNow.Year + dateNow.Month + dateNow.Day;           
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();
        }
        #endregion

        /// <summary>
        /// Runs before each render. For users who are neither admin nor manager, it hides the
        /// assignee column and widens the name and serial columns to 20% each.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            //Nếu Account không phải admin và không phải manager sẽ ko thấy được cột Assigned To
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                //Tăng kích thước ô của cột cho vừa form
                RadGrid1.MasterTableView.GetColumn("PRODUCT_NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("PRODUCT_NAME").HeaderStyle.Width = Unit.Percentage(20);

                RadGrid1.MasterTableView.GetColumn("SERIAL_NO").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("SERIAL_NO").HeaderStyle.Width = Unit.Percentage(20);
            }
        }
    }
}
