/*
 * Role creation page. On first load it sends users who are neither admin nor manager to the home
 * page. On save it rejects a name already in use, builds a ROLE from the form and reports the
 * outcome through a client script message.
 */
using System;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Account
{
    public partial class AddNewRole : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The access check runs only on the first request; postbacks skip it.
            if (IsPostBack) return;

            USER user = (USER)Session["User"];
            // With no session user the check is skipped and the page loads. For a session user,
            // IS_ADMIN and ROLE_ID must be set, or .Value throws.
            if (user != null && !user.IS_ADMIN.Value && !RoleService.GetRoleByID(user.ROLE_ID.Value).IS_MANAGER)
                Response.Redirect("../Home.aspx");
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // A CheckExist result of 1 means the name is taken. The name is trimmed the same way
            // here and when it is stored.
            if (RoleService.CheckExist(txtRoleName.Text.Trim()) == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Role name already exists !');");
                return;
            }

            ROLE role = new ROLE();
            role.ROLE_NAME = txtRoleName.Text.Trim();
            role.ACTIVE = chbIsActive.Checked;
            role.IS_MANAGER = chbIsManager.Checked;

            // Only a return of exactly 1 counts as success; any other value shows the failure
            // message.
            if (RoleService.AddNewRole(role) == 1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new role successful !','Roles.aspx');");
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new role !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Roles.aspx");
        }
    }
}
