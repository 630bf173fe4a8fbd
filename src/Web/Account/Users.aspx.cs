/*
 * Lists users in a RadGrid for admins or users whose role is a manager role. It supports search,
 * delete, per-row role choice, active and admin toggles, a mailto link built from an email
 * template, and CSV export. Each fetched list passes through LoadListUser, which hides the
 * signed-in user and, for non-super users, super users and admins too, before it is cached in
 * ViewState as UserDetails. NeedDataSource rebinds from that cache. ItemDataBound fills each row's
 * role combo unless the check flag is set, which only the export handler does.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;
using CRM.Encryption;

namespace Web.Account
{
    public partial class Users : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in ViewState so paging, sorting and deletes work from the last filtered list
        /// without querying again.
        /// </summary>
        private List<USER_DETAIL> UserDetails { get { return (List<USER_DETAIL>)ViewState["UserDetails"]; } set { ViewState["UserDetails"] = value; } }
        private USER user;
        /// <summary>
        /// Not kept across requests, so it starts false on every postback; the export handler sets
        /// it to make ItemDataBound skip the role combos for that request.
        /// </summary>
        private bool check;
        private ROLE r;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Assigned to the field, not a local, because LoadListUser and RadGrid1_PreRender read
            // it later in the same request.
            user = (USER)Session["User"];
            if (user != null)
            {

                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (user.IS_ADMIN.Value || r.IS_MANAGER)
                {
                    // Postbacks rely on ViewState for the grid and combos, so the queries below
                    // run only on first load.
                    if (IsPostBack) return;
                    check = false;
                    // Empty strings and null filters fetch users with no limit on those fields.
                    List<USER_DETAIL> lUser = bindGrid("", null, "", "", null);
                    LoadRole();
                    LoadEmailTemplate();
                    UserDetails = LoadListUser(lUser);
                    RadGrid1.DataSource = UserDetails;
                    RadGrid1.DataBind();
                }
                else
                {
                    Response.Redirect("../Home.aspx");
                }

            }
            else if (IsPostBack)
            {
                Response.Redirect("Login.aspx");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Please login before continue !','Login.aspx');");
            }
        }
        /// <summary>
        /// Filters a fetched list by the viewer's rights. For example, a super user viewing users A
        /// (self), B (admin) and C gets B and C; any other viewer gets only C, and would also lose
        /// any super user.
        /// </summary>
        public List<USER_DETAIL> LoadListUser(List<USER_DETAIL> uds)
        {
            List<USER_DETAIL> lstUser = new List<USER_DETAIL>();
            if (user.IS_SUPER_USER.Value == true)
            {
                for (int i = 0; i < uds.Count; i++)
                {
                    if (user.ID != uds[i].UserID)

                        lstUser.Add(uds[i]);
                }
            }
            else
            {
                for (int i = 0; i < uds.Count; i++)
                {
                    if (user.ID != uds[i].UserID && uds[i].IS_SUPER_USER == false && uds[i].IS_ADMIN == false)
                        lstUser.Add(uds[i]);
                }
            }
            return lstUser;
        }
        private void LoadEmailTemplate()
        {
            ddlEmailTemplate.DataSource = EmailTemplateService.GetEmailTemplateByCondition("", "", "");
            ddlEmailTemplate.DataBind();
            // None, with value -1, is placed first so a mailto can be built without a template.
            ddlEmailTemplate.Items.Insert(0, new RadComboBoxItem("None", "-1"));
        }

        private void LoadRole()
        {
            ddlRole.DataSource = RoleService.GetRoles();
            ddlRole.DataBind();
            // The -1 placeholder means no role filter in btnSearch.
            ddlRole.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }
        private List<USER_DETAIL> bindGrid(string UserName, bool? isAdmin, string primaryemail, string officephone, long? RoleID)
        {
            List<USER_DETAIL> lUser = UserService.GetUserByCondition(UserName, isAdmin, primaryemail, officephone, RoleID);
            if (lUser == null)
            {
                lUser = new List<USER_DETAIL>();
            }
            return lUser;
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            //Check super admin
            if (!user.IS_SUPER_USER.Value)
            {
                // Non-super users never see the IS_ADMIN column, in line with LoadListUser hiding
                // admins from them.
                RadGrid1.MasterTableView.GetColumn("IS_ADMIN").Visible = false;
            }
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;


            switch (e.CommandName)
            {
                case "Edit":
                    Response.Redirect("EditUser.aspx?id=" + item["UserID"].Text);
                    break;
                case "Delete":
                    long userID = Convert.ToInt64(item["UserID"].Text);
                    // The avatar URL is read from the row's image control before the delete call.
                    System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)item["GridImageColumn"].Controls[0];
                    string currentimg = img.ImageUrl;

                    int delete = UserService.DeleteUser(userID);
                    if (delete == 1)
                    {


                        // Removing the row from the cached list keeps later rebinds from showing
                        // the deleted user.
                        UserDetails.Remove(UserDetails.Where(x => x.UserID == userID).FirstOrDefault());
                        // The shared default avatar is kept; any other image is deleted from disk
                        // by mapping its app-relative URL to a file path.
                        if (currentimg != "~/UserImages/noavatar.png")
                            System.IO.File.Delete(Server.MapPath(currentimg));
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete user successful !');");
                    }
                    else
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this user !');");
                    }
                    break;
            }
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = UserDetails;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {

            // Same three-way mapping as the role page: a later checked button wins, and with none
            // checked the filter stays false.
            bool? isAdmin = false;
            if (RadButton1.Checked)
                isAdmin = true;
            if (RadButton2.Checked)
                isAdmin = false;
            if (RadButton3.Checked)
                isAdmin = null;
            long? roleID = null;
            // -1 is the placeholder item, meaning all roles.
            if (ddlRole.SelectedValue != "-1")
                roleID = Convert.ToInt64(ddlRole.SelectedValue);
            List<USER_DETAIL> lUser = bindGrid(txtUserName.Text.Trim(), isAdmin,
                txtEmail.Text.Trim(),
                txtPhone.Text.Trim(), roleID);

            // Search results go through the same rights filter as the first load before they are
            // cached.
            UserDetails = LoadListUser(lUser);
            RadGrid1.DataSource = UserDetails;
            RadGrid1.DataBind();
        }

        protected void btnAddUser_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("Register.aspx");
        }

        protected void sendEmail_Click(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.LinkButton lb = sender as System.Web.UI.WebControls.LinkButton;

            EMAIL_TEMPLATE eMAIL_TEMPLATE = new EMAIL_TEMPLATE();
            eMAIL_TEMPLATE.SUBJECT = " ";
            eMAIL_TEMPLATE.MESSAGE = " ";
            // The selected template ID, -1 for None, is looked up; if nothing comes back, the
            // single-space subject and body stay in place.
            var email = EmailTemplateService.GetEmailTemplateByID(Convert.ToInt64(ddlEmailTemplate.SelectedValue.ToString()));
            if (email != null)
            {
                eMAIL_TEMPLATE = email;

            }
            string mail = lb.Text;
            // Only the body has spaces turned into %20 and CRLF breaks into %0A. The whole mailto
            // URL is then encoded as a JavaScript string so quotes are escaped inside the literal,
            // and the parent window navigates to it.
            var script = "parent.location='" + HttpUtility.JavaScriptStringEncode("mailto:" + mail + "?Subject=" + eMAIL_TEMPLATE.SUBJECT + "&Body=" + eMAIL_TEMPLATE.MESSAGE.Replace(" ", "%20").Replace("\r\n", "%0A")) + "';";
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", script, true);
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox pageSizeCombo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                // Narrows the pager's page-size combo to 50 pixels.
                pageSizeCombo.Width = System.Web.UI.WebControls.Unit.Pixel(50);
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                // Skipped when the export handler has set check, so export binding leaves the role
                // combos unfilled.
                if (check == false)
                {
                    check = false;
                    GridDataItem gr = e.Item as GridDataItem;
                    RadComboBox _ddl = (RadComboBox)gr.FindControl("ddlRoleName");
                    // Roles are fetched once for each data row, and the -1 placeholder is then put
                    // first.
                    _ddl.DataSource = RoleService.GetRoles();
                    _ddl.DataBind();
                    _ddl.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
                    // Selects the row's own role by its ROLE_ID data key; if no item matches, the
                    // combo keeps its default selection.
                    RadComboBoxItem item = _ddl.FindItemByValue(gr.GetDataKeyValue("ROLE_ID").ToString());
                    if (item != null)
                    {
                        _ddl.ClearSelection();
                        item.Selected = true;
                    }
                }
            }
        }

        protected void ddlRoleName_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            RadComboBox _ddl = sender as RadComboBox;
            // The combo sits in a cell inside the row, so two Parent steps reach the GridDataItem.
            GridDataItem gr = (sender as RadComboBox).Parent.Parent as GridDataItem;

            USER u = new USER();


            long userid = (long)gr.GetDataKeyValue("UserID");
            u = UserService.GetUserByID(userid);
            // e.Value is the chosen item's value, parsed as the new role ID.
            u.ROLE_ID = Convert.ToInt64(e.Value);
            int i = UserService.UpdateUser(u);
            if (i != 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update role for this user !');");
            }
        }

        protected void chbActive_CheckedChanged(object sender, EventArgs e)
        {
            var cb = (System.Web.UI.WebControls.CheckBox)sender;
            var checkValue = cb.Checked;
            var item = (GridDataItem)cb.NamingContainer;


            long userid = (long)item.GetDataKeyValue("UserID");
            // Loads the user fresh and saves with only ACTIVE changed; the cached UserDetails list
            // is left as it was.
            USER u = UserService.GetUserByID(userid);
            u.ACTIVE = checkValue;
            int i = UserService.UpdateUser(u);
            if (i != 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update status for this user !');");
            }

        }

        protected void chbIsAdmin_CheckedChanged(object sender, EventArgs e)
        {
            var cb = (System.Web.UI.WebControls.CheckBox)sender;
            var checkValue = cb.Checked;
            var item = (GridDataItem)cb.NamingContainer;


            long userid = (long)item.GetDataKeyValue("UserID");

            USER u = UserService.GetUserByID(userid);
            u.IS_ADMIN = checkValue;
            int i = UserService.UpdateUser(u);
            if (i != 1)
            {
                // On a failed save the checkbox is flipped back so it shows the stored state
                // again.
                cb.Checked = cb.Checked ? false : true;
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update access right for this user !');");
            }

        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // Set before the export binds, so ItemDataBound leaves the role combos unfilled.
            check = true;
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
           
            DateTime time = DateTime.Now;
            // The date parts are joined without padding, the same as on the role page.
            RadGrid1.ExportSettings.FileName = "Users_" + time.Year+time.Month+time.Day;
            // Hides the action and image columns, and swaps the combo-based ROLE_NAME column for
            // the plain-text ROLE_NAME_TO_EXPORT so the file holds role names.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.GetColumn("GridImageColumn").Display = false;
            RadGrid1.MasterTableView.GetColumn("ROLE_NAME").Visible = false;
            RadGrid1.MasterTableView.GetColumn("ROLE_NAME_TO_EXPORT").Display = true;
            RadGrid1.MasterTableView.ExportToCSV();
        }
    }
}
