/*
 * Lists roles in a RadGrid for signed-in admins or users whose own role is a manager role, with
 * search, delete, inline toggles for the active and manager flags, and CSV export. Page_Load
 * fetches the full list only on the first request and caches it in ViewState through lRole.
 * NeedDataSource rebinds from that cache, so searches and deletes must update lRole to change what
 * the grid shows. Checkbox toggles reload the role from RoleService and save it, leaving the cache
 * alone. Results reach the browser as ShowMessage script calls queued on the RadAjaxManager.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;

namespace Web.Account
{
    public partial class Roles : System.Web.UI.Page
    {
        /// <summary>
        /// Stored in ViewState so the list survives postbacks; it is the only list NeedDataSource
        /// binds from, and it is null until Page_Load or a search assigns it.
        /// </summary>
        private List<ROLE> lRole { get { return (List<ROLE>)ViewState["lRole"]; } set { ViewState["lRole"] = value; } }
        private USER user;
        /// <summary>
        /// Role of the signed-in user, looked up on each load to decide access.
        /// </summary>
        private ROLE r;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Reads the signed-in user from session; this local, not the field, is what the checks
            // below use.
            USER user = (USER)Session["User"];
            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                // Only admins, or users whose role has IS_MANAGER set, get past here; anyone else
                // is sent to the home page.
                if (user.IS_ADMIN.Value || r.IS_MANAGER)
                {
                    // On postbacks the grid rebuilds from the ViewState list through
                    // NeedDataSource, so the unfiltered query runs only on first load.
                    if (IsPostBack) return;
                    // An empty name and null flags ask for roles with no filter on those fields.
                    lRole = bindGrid("", null, null);
                    RadGrid1.DataSource = lRole;
                    RadGrid1.DataBind();
                }
                else
                {
                    Response.Redirect("../Home.aspx");
                }

            }
            else if (IsPostBack)
            {
                // Without a session user, a postback is redirected on the server at once.
                Response.Redirect("Login.aspx");
            }
            else
            {
                // A first visit without a session user gets a client script that shows the message
                // and then moves to the login page.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Please login before continue !','Login.aspx');");
            }
        }
        private List<ROLE> bindGrid(string RoleName, bool? isActive, bool? isManager)
        {
            List<ROLE> lRole = RoleService.GetRoleByCondition(RoleName, isActive, isManager);
            // A null result from the service becomes an empty list, so the grid is never bound to
            // null.
            if (lRole == null)
            {
                lRole = new List<ROLE>();
            }
            return lRole;
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;


            switch (e.CommandName)
            {
                case "Edit":
                    Response.Redirect("EditRole.aspx?id=" + item["ID"].Text);
                    break;
                case "Delete":

                    // The role ID is read from the rendered ID cell text, so that text must parse
                    // as a long.
                    long roleID = Convert.ToInt64(item["ID"].Text);
                    int delete = RoleService.DeleteRole(roleID);
                    // Only a result of exactly 1 counts as success; any other count shows the
                    // failure message.
                    if (delete == 1)
                    {
                        //remove from the current data source
                        lRole.Remove(lRole.Where(x => x.ID == roleID).FirstOrDefault());
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete role successful !');");
                    }
                    else
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this role !');");
                    }
                    break;
            }


        }

        /// <summary>
        /// Binds the cached ViewState list, so paging and sorting show the last search result
        /// without querying again.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = lRole;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // The radio buttons map to a three-way filter: true, false, or null for no filter. The
            // checks run in order, so a later checked button wins. If no button is checked, the
            // filter stays false.
            bool? isActive = false;
            bool? isManager = false;
            if (RadButton1.Checked)
                isActive = true;
            if (RadButton2.Checked)
                isActive = false;
            if (RadButton3.Checked)
                isActive = null;

            if (RadButton4.Checked)
                isManager = true;
            if (RadButton5.Checked)
                isManager = false;
            if (RadButton6.Checked)
                isManager = null;
            // The search result replaces the cached list, so later paging keeps the filtered rows.
            lRole = bindGrid(txtRoleName.Text.Trim(), isActive, isManager);
            RadGrid1.DataSource = lRole;
            RadGrid1.DataBind();
        }

        protected void btnAddRole_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewRole.aspx");
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            // Only pager rows carry the page-size combo, which is narrowed to 50 pixels.
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox pageSizeCombo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                pageSizeCombo.Width = System.Web.UI.WebControls.Unit.Pixel(50);
            }
        }

        protected void chbActive_CheckedChanged(object sender, EventArgs e)
        {
            var cb = (System.Web.UI.WebControls.CheckBox)sender;
            var checkValue = cb.Checked;
            var item = (GridDataItem)cb.NamingContainer;


            // Uses the grid's data key rather than cell text, so ID must be among the grid's data
            // key names.
            long roleID = (long)item.GetDataKeyValue("ID");
            // Reloads the role from the service so the save carries every other field as stored,
            // changing only ACTIVE.
            ROLE role = RoleService.GetRoleByID(roleID);
            role.ACTIVE = checkValue;
            int i = RoleService.UpdateRole(role);
            if (i != 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update status for this Role !');");
            }


        }

        protected void chbIsManager_CheckedChanged(object sender, EventArgs e)
        {
            // Records whether the save returned anything other than 1, which decides whether the
            // message below is sent.
            bool isFailed = false;
            var cb = (System.Web.UI.WebControls.CheckBox)sender;
            var checkValue = cb.Checked;
            var item = (GridDataItem)cb.NamingContainer;


            long roleID = (long)item.GetDataKeyValue("ID");
            ROLE role = RoleService.GetRoleByID(roleID);
            role.IS_MANAGER = checkValue;
            int i = RoleService.UpdateRole(role);
            if (i != 1)
            {
                isFailed = true;
            }
            if (isFailed == true)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update is manager status for this role !');");

        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // IgnorePaging writes all rows rather than the current page, and the TOOLS action
            // column is hidden so it is left out of the file.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
            DateTime time = DateTime.Now;
            // The date parts are joined without zero padding, so month 3 and day 15 append as 315.
            RadGrid1.ExportSettings.FileName = "Roles_" + time.Year + time.Month + time.Day;
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();
            // Rebinds the grid from the cached list after the export.
            RadGrid1.Rebind();
        }
    }
}
