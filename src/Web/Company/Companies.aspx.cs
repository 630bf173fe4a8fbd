/*
 * Company search page. Each request reads the session user and role. Users who are neither admin
 * nor manager get their own id fixed as the assignee filter, and the picker is hidden from them;
 * others choose an assignee from a list of all users. First load fills that list, sets the
 * created-date range from day 1 of the month three months back through now, and binds the grid.
 * Later binds come from the search button or the grid's NeedDataSource, and both run the same form
 * search. Before rendering, assignee ids in the grid are replaced by user names.
 */
using System;
using System.Collections.Generic;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Company
{
    public partial class Companies : System.Web.UI.Page
    {
        private USER user;
        private ROLE r;
        /// <summary>
        /// Null means no assignee filter. It is fixed in Page_Load for non-managers or taken from
        /// the picker in searchFromForm.
        /// </summary>
        private Nullable<long> assignedToID = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user == null) return;
            // The role check runs before the postback return because divAssignTo's visibility, set
            // here, decides how searchFromForm builds the filter on every request.
            r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                assignedToID = user.ID;
                divAssignTo.Visible = false;
            }
            if (IsPostBack) return;

            LoadAllUser();
            DateTime dtFirstMonth = DateTime.Now.AddMonths(-3);
            // For a current date in month m, the range starts on day 1 of month m-3; AddMonths
            // rolls back into the previous year when needed.
            dpDateCreatedFrom.SelectedDate = new DateTime(dtFirstMonth.Year, dtFirstMonth.Month, 1);
            dpDateCreatedTo.SelectedDate = DateTime.Now;
            RadGrid1.DataSource = searchFromForm();
            RadGrid1.DataBind();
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
            // The placeholder with value -1 is inserted at index 0 after the users are added, and
            // searchFromForm reads -1 as no filter.
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        // Search by the form: created-date range, name, contact number, e-mail and (managers only) assignee
        private List<ORGANIZATION> searchFromForm()
        {
            if (user == null) return new List<ORGANIZATION>();
            if (divAssignTo.Visible)
            {
                // Picker value -1 clears the filter; any other value filters by that user id.
                long tmpAssignTo = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedToID = tmpAssignTo == -1 ? (long?)null : tmpAssignTo;
            }
            DateTime? dateTo = dpDateCreatedTo.SelectedDate;
            // Adding 24 hours takes a midnight To date to the next midnight, so rows created
            // during the chosen day still match.
            if (dateTo != null) dateTo = dateTo.Value.AddHours(24);
            // A null result from the service becomes an empty list, so the grid binds with no rows
            // instead of null.
            return OrganizationService.GetCompanyByCondition(dpDateCreatedFrom.SelectedDate, dateTo, assignedToID,
                txtCompanyName.Text.Trim(), txtContactNumber.Text.Trim(), txtPrimaryEmail.Text.Trim()) ?? new List<ORGANIZATION>();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = searchFromForm();
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            RadGrid1.DataSource = searchFromForm();
            RadGrid1.DataBind();
        }

        protected void btnAddCompany_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewCompany.aspx");
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            // Both commands use the row's ID data key. Edit navigates away with it, and Delete
            // removes by it, treating exactly 1 as success.
            GridDataItem item = e.Item as GridDataItem;
            if (e.CommandName == "Edit")
                Response.Redirect("EditCompany.aspx?id=" + item.GetDataKeyValue("ID"));
            else if (e.CommandName == "Delete")
            {
                if (OrganizationService.DeleteOrganization(Convert.ToInt64(item.GetDataKeyValue("ID"))) == 1)
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete company successful !');");
                else
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete company !');");
            }
        }

        // Managers see the assignee column, with user names in place of the ids
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            GridColumn assignedtoColumn = RadGrid1.MasterTableView.GetColumn("ASSIGN_TO");
            assignedtoColumn.Visible = divAssignTo.Visible;
            foreach (GridDataItem item in RadGrid1.Items)
            {
                // The cell text must equal a picker value, that is a user id as text; ids with no
                // matching user keep showing the raw id.
                RadComboBoxItem radItem = ddlAssignedTo.FindItemByValue(item[assignedtoColumn].Text);
                if (radItem != null) item[assignedtoColumn].Text = radItem.Text;
            }
        }
    }
}
