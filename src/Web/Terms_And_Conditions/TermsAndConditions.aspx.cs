/*
 * List page for terms-and-conditions records. It searches by created-date range and name, caches
 * the results in ViewState for grid rebinds, and handles edit, delete and CSV export from the
 * grid. The first load needs a session user; without one it only shows a message and redirects to
 * login. Grid commands read the record ID from the row's ID column.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Web.Terms_And_Conditions
{
    public partial class TermsAndConditions : System.Web.UI.Page
    {
        /// <summary>
        /// Cached result list that NeedDataSource and the delete handler use between postbacks.
        /// </summary>
        private List<TERMS_AND_CONDITIONS> TACs { get { return (List<TERMS_AND_CONDITIONS>)ViewState["TACs"]; } set { ViewState["TACs"] = value; } }
        private USER user = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            //Checking Auto Postback
            if (IsPostBack)
                return;
            // Read after the postback check, so user stays null on postbacks; only the first load
            // uses it.
            user = (USER)Session["User"];
            if (user != null)
            {
                DateTime now = DateTime.Now;
                DateTime past = now.AddMonths(-3);
                // Defaults to the first day of the month three months earlier: a load in month 5
                // gives the 1st of month 2.
                dpDateCreatedFrom.SelectedDate = new DateTime(past.Year, past.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                // Adding 24 hours moves the upper bound past the end date, so records created on
                // that day are included.
                TACs = bindGrid(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "");
                RadGrid1.DataSource = TACs;
                RadGrid1.DataBind();
            }
            else
            {
                // The grid is never bound in this branch; client script shows the message and then
                // goes to the login page.
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Please login before continue !','" + ResolveUrl("~/Account/Login.aspx") + "');");
            }
        }
        private List<TERMS_AND_CONDITIONS> bindGrid(DateTime? dateFrom, DateTime? dateTo, string tacName)
        {
            // A null service result becomes an empty list so the grid and the cache never hold
            // null.
            List<TERMS_AND_CONDITIONS> temp = TermsAndConditionsService.GetTACByCondition(dateFrom, dateTo, tacName);
            if (temp == null)
            {
                temp = new List<TERMS_AND_CONDITIONS>();
            }
            return temp;
        }
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            // Rebinds from the cache instead of querying again.
            RadGrid1.DataSource = TACs;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // A cleared end date passes null as the upper bound because of ?.
            TACs = bindGrid(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate?.AddHours(24), txtTACName.Text.Trim());
            RadGrid1.DataSource = TACs;
            RadGrid1.DataBind();
        }
        protected void RadGrid1_ItemCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            // The "as" cast gives null for items that are not data rows, which would throw at
            // dataItem["ID"].
            Telerik.Web.UI.GridDataItem dataItem = e.Item as Telerik.Web.UI.GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    {
                        Response.Redirect("EditTermsAndConditions.aspx?id=" + dataItem["ID"].Text);
                        break;
                    }
                case "Delete":
                    {
                        long tacID = Convert.ToInt64(dataItem["ID"].Text);
                        int result = TermsAndConditionsService.DeleteTAC(tacID);
                        if (result == 1)
                        {
                            // Removing the row from the cache makes the next rebind leave it out
                            // without querying again; if no match is found, Remove(null) just
                            // returns false.
                            TACs.Remove(TACs.Where(x => x.ID == tacID).FirstOrDefault());
                            Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete TAC successful !');");
                        }
                        else
                            Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this TAC !');");
                        break;
                    }
            }
        }

        protected void btnAddDescription_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewTermsAndConditions.aspx");
        }

        protected void RadGrid1_ItemCreated(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {

            // Narrows the page-size dropdown in the grid pager to 50 pixels.
            if (e.Item is Telerik.Web.UI.GridPagerItem)
            {
                Telerik.Web.UI.GridPagerItem pagerItem = (Telerik.Web.UI.GridPagerItem)e.Item;
                Telerik.Web.UI.RadComboBox pageSizeComboBox = (Telerik.Web.UI.RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                pageSizeComboBox.Width = System.Web.UI.WebControls.Unit.Pixel(50);
            }
        }
        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // IgnorePaging exports every cached row, not just the visible page.
            this.RadGrid1.ExportSettings.IgnorePaging = true;
            this.RadGrid1.ExportSettings.OpenInNewWindow = true;
            this.RadGrid1.ExportSettings.UseItemStyles = true;
            DateTime date = DateTime.Now;
            // Month and day are not zero-padded, so month 1 day 12 and month 11 day 2 both end in
            // "112".
            RadGrid1.ExportSettings.FileName = "Terms And Conditions" + date.Year + date.Month + date.Day;
            // Hides the action column so it is left out of the CSV.
            this.RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            this.RadGrid1.MasterTableView.ExportToCSV();
            // Rebinds so the grid shows normally again after the export changed its settings.
            this.RadGrid1.Rebind();
        }
    }
}
