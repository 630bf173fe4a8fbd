/*
 * Role editing page for the role whose id is in the query string. The role is loaded on every
 * request, postbacks included, because the save handler writes into that same field. On first load
 * the page runs the admin-or-manager check and then either fills the form or hides the content and
 * shows the error block.
 */
using System;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Account
{
    public partial class EditRole : System.Web.UI.Page
    {
        private ROLE role;

        protected void Page_Load(object sender, EventArgs e)
        {
            long id;
            // A missing or non-numeric id leaves role null, which is what switches the page to the
            // error block below.
            if (long.TryParse(Request.QueryString["id"], out id))
                role = RoleService.GetRoleByID(id);

            if (IsPostBack) return;

            USER user = (USER)Session["User"];
            if (user != null && !user.IS_ADMIN.Value && !RoleService.GetRoleByID(user.ROLE_ID.Value).IS_MANAGER)
                Response.Redirect("../Home.aspx");

            if (role != null)
            {
                txtRoleName.Text = role.ROLE_NAME;
                chbIsActive.Checked = role.ACTIVE;
                chbIsManager.Checked = role.IS_MANAGER;
            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // The duplicate check is skipped when the trimmed name is unchanged, so saving a role
            // without renaming it does not collide with its own name.
            if (txtRoleName.Text.Trim() != role.ROLE_NAME && RoleService.CheckExist(txtRoleName.Text.Trim()) == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Role name already exists !');");
                return;
            }

            role.ROLE_NAME = txtRoleName.Text.Trim();
            role.ACTIVE = chbIsActive.Checked;
            role.IS_MANAGER = chbIsManager.Checked;

            // Only a return of exactly 1 counts as success; any other value keeps the user on the
            // page with an error.
            if (RoleService.UpdateRole(role) == 1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update role successful !','Roles.aspx');");
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update role !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Roles.aspx");
        }
    }
}
