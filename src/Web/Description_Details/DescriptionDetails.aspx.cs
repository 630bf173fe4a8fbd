/*
 * Lists description details in a Telerik grid, filtered by a creation-date range and a name, for a
 * logged-in user whose USER object is in session. The current result list is kept in ViewState as
 * "dds", so NeedDataSource can rebind for paging and sorting without querying again. A search
 * replaces that list and a successful delete removes the item from it. Edit and add move to other
 * pages, and the export writes every row to CSV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Description_Details
{
    public partial class DescriptionDetails : System.Web.UI.Page
    {
        /// <summary>
        /// Set on the first load and on each search; it stays null if the first load found no user
        /// in session.
        /// </summary>
        private List<DESCRIPTION_DETAILS> dds { get { return (List<DESCRIPTION_DETAILS>)ViewState["dds"]; } set { ViewState["dds"] = value; } }
        private USER user;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            // The session check runs on the first request only, because postbacks return before
            // reaching it.
            user = (USER)Session["User"];

            if (user != null)
            {
                DateTime date_now = DateTime.Now;
                // The default range starts on the first day of the month three months back, so any
                // date in May starts the range on 1 February, and it ends at now plus 24 hours.
                DateTime last3months = date_now.AddMonths(-3);

                dpDateCreatedFrom.SelectedDate = new DateTime(last3months.Year, last3months.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;

                dds = bindGrid(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "");

                RadGrid1.DataSource = dds;
                RadGrid1.DataBind();
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Please login before continue !','" + ResolveUrl("~/Account/Login.aspx") + "');");
            }
        }

        private List<DESCRIPTION_DETAILS> bindGrid(DateTime? dateFrom, DateTime? dateTo, string DescriptionName)
        {
            var list = DescriptionDetailService.GetDescriptionByCondition(dateFrom, dateTo,DescriptionName);
            // A null result from the service becomes an empty list, so binding and later removals
            // never work on null.
            if (list == null)
            {
                list = new List<DESCRIPTION_DETAILS>();
            }
            return list;
        }


        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = dds;
        }

        #region Control Button Listeners

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // When the To picker is empty, the ?. operator passes null instead of throwing, and
            // the 24 hours are added only when a date is picked.
            dds = bindGrid(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate?.AddHours(24), txtDescriptionName.Text.Trim());

            RadGrid1.DataSource = dds;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    // Reads the ID from the grid cell of the column named ID, so that column must
                    // be present in the grid.
                    Response.Redirect("EditDescriptionDetail.aspx?id=" + item["ID"].Text);
                    break;

                case "Delete":

                    long ddID = Convert.ToInt64(item["ID"].Text);

                    int result = DescriptionDetailService.DeleteDescription(ddID);
                    if (result == 1)
                    {
                        // Removing the item from the cached list keeps any later rebind through
                        // NeedDataSource from showing the deleted row.
                        DESCRIPTION_DETAILS dd_remove = dds.Where(x => x.ID == ddID).FirstOrDefault();
                        dds.Remove(dd_remove);
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete Description successful !');");
                    }
                    else
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this Description !');");
                    }
                    break;

                default:
                    return;
            }
        }

        protected void btnAddDescription_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewDescriptionDetail.aspx");
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            // Narrows the pager's page-size drop-down to 50 pixels.
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                combo.Width = Unit.Pixel(50);
            }
        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // IgnorePaging exports every row of the cached list, not just the current page.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;

            DateTime date_now = DateTime.Now;
            // Joins the year, month and day without separators or zero padding.
            RadGrid1.ExportSettings.FileName = "Description Details" + date_now.Year + date_now.Month + date_now.Day;

            // Hides the TOOLS column so it is left out of the CSV; the grid is rebound after the
            // export.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;

            RadGrid1.MasterTableView.ExportToCSV();
            RadGrid1.Rebind();
        }

        #endregion
    }
}
