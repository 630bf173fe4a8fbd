/*
 * Serves a popup search page that lists organizations in a Telerik grid, filtered by creation date
 * range, name, contact number, primary email and assignee. Page_Load rebuilds the session user,
 * role and assignee restriction on every request, before any event handler runs. The first load
 * sets a default date window and binds the grid, while later searches and grid rebinds go through
 * searchFromForm and getDataSource. Users who are neither admin nor manager only get organizations
 * assigned to them, and the assignee picker and column are hidden from them.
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
    public partial class Organization : System.Web.UI.Page
    {
        private USER user;
        /// <summary>
        /// Assignee filter passed to the service; null means results are not restricted by
        /// assignee.
        /// </summary>
        private Nullable<long> assignedToID = null;
        /// <summary>
        /// Result kept for the current request, so NeedDataSource does not query again once a
        /// search or the first load has filled it.
        /// </summary>
        private List<ORGANIZATION> orgs;
        private ROLE r;
        /// <summary>
        /// Holds the raw flag query value; only the exact string "true" turns on multi-row
        /// selection.
        /// </summary>
        private string Flag = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Reset and recomputed on every request, postbacks included, because page fields do
            // not survive between requests and the search handlers depend on this restriction.
            assignedToID = null;
            user = (USER)Session["User"];
            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                }
            }
            // Defaults and the initial bind happen only on the first request; postbacks rebind
            // through the event handlers instead.
            if (IsPostBack) return;
            if (user != null)
            {
                RadGrid1.ClientSettings.Selecting.UseClientSelectColumnOnly = true;

                Flag = Request.QueryString["flag"];
                if (Flag != null && Flag.Trim() != "")
                {
                    if (Flag == "true") RadGrid1.AllowMultiRowSelection = true;
                }

                LoadAllUser();
                DateTime dtNow = DateTime.Now;
                // Example: on day 15 of month 5, three months back lands in month 2, so the From
                // date becomes day 1 of month 2.
                DateTime dtFirstMonth = dtNow.AddMonths(-3);
                dpDateCreatedFrom.SelectedDate = new DateTime(dtFirstMonth.Year, dtFirstMonth.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    divAssignTo.Visible = false;
                }
                // Adding 24 hours moves the upper bound a day later, so records created during the
                // chosen end day fall inside the range.
                orgs = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), assignedToID, "", "", "");
                RadGrid1.DataSource = orgs;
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
            // The -1 entry at index 0 means no assignee filter; searchFromForm turns it into null.
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }
        private List<ORGANIZATION> getDataSource(DateTime? dateFrom, DateTime? dateTo, Nullable<long> assignedToID, string orgname, string conNumber, string primaryemail)
        {
            List<ORGANIZATION> dt = OrganizationService.GetCompanyByCondition(dateFrom, dateTo, assignedToID, orgname, conNumber, primaryemail);
            // A null from the service becomes an empty list, so the grid binds to no rows instead
            // of failing.
            if (dt == null)
            {
                dt = new List<ORGANIZATION>();
            }
            return dt;
        }
        private List<ORGANIZATION> searchFromForm()
        {
            if (user == null) return new List<ORGANIZATION>();
            // Only admins and managers may pick an assignee; other users keep their own ID from
            // Page_Load, so they cannot widen the search.
            if (user.IS_ADMIN.Value || r.IS_MANAGER)
            {
                Nullable<long> tmpAssignTo = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                if (tmpAssignTo == -1)
                    assignedToID = null;
                else
                    assignedToID = tmpAssignTo;
            }
            // The null-conditional operator keeps an empty To date as null instead of throwing.
            return getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate?.AddHours(24), assignedToID, txtCompanyName.Text.Trim(), txtContactNumber.Text.Trim(), txtPrimaryEmail.Text.Trim());
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Reuses the list if this request already searched; otherwise it re-runs the form
            // filters, as on paging or sorting postbacks.
            if (orgs == null) orgs = searchFromForm();
            RadGrid1.DataSource = orgs;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            orgs = searchFromForm();
            RadGrid1.DataSource = orgs;
            RadGrid1.DataBind();
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "InitialPageLoad")
            {
                // Holds the AJAX response for one second before the panel is shown.
                System.Threading.Thread.Sleep(1000);
                Panel1.Style["display"] = "block";
            }
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Reset to visible first, because the branch below decides its visibility for the
            // current user.
            RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = true;
            if (user == null) return;
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                // Hiding the assignee column frees width, so the name and website columns are each
                // set to 25 percent.
                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").ItemStyle.Width = Unit.Percentage(25);
                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").HeaderStyle.Width = Unit.Percentage(25);
                RadGrid1.MasterTableView.GetColumn("COMPANY_WEBSITE").ItemStyle.Width = Unit.Percentage(25);
                RadGrid1.MasterTableView.GetColumn("COMPANY_WEBSITE").HeaderStyle.Width = Unit.Percentage(25);
            }
            else
            {
                GridColumn assignedtoColumn = RadGrid1.MasterTableView.GetColumn("ASSIGN_TO");
                if (assignedtoColumn != null)
                {
                    foreach (GridDataItem item in RadGrid1.Items)
                    {
                        // The cell holds a user ID; it is matched against the combo's values and
                        // replaced by that user's display name, and unmatched cells keep the raw
                        // text.
                        RadComboBoxItem radItem = ddlAssignedTo.FindItemByValue(item[assignedtoColumn].Text);
                        if (radItem != null) item[assignedtoColumn].Text = radItem.Text;
                    }
                }
            }
        }
    }
}
