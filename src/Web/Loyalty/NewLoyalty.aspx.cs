/*
 * Form page that creates a new loyalty record. On the first request it sends users who are neither
 * admin nor manager to the home page, keeps the referring URL in a hidden field and fills the
 * assignee list with admins and managers only. Save copies the form fields into a new entity,
 * stamps both dates with the current time and passes it to the service. A result of 1 shows a
 * success message and goes back to the list page; anything else shows a failure message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Loyalty
{
    public partial class NewLoyalty : System.Web.UI.Page
    {
        /// <summary>
        /// Set only on the first load; the hidden field carries it across postbacks.
        /// </summary>
        private string prevPage = String.Empty;
        private CRM.DataAccess.Entities.USER user;
        private CRM.DataAccess.Entities.ROLE r;
        private Int64? assignedToID;
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (CRM.DataAccess.Entities.USER)Session["User"];
            if (user == null && IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (!IsPostBack)
            {
                assignedToID = null;
                if (user != null)
                {
                    // The role is loaded only on the first request, so r stays unset on postbacks.
                    r = RoleService.GetRoleByID((long)user.ROLE_ID);
                    if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                    {
                        Response.Redirect("../Home.aspx");
                    }
                }
                // The referrer is null when the page is opened directly, leaving the hidden field
                // empty.
                if (Request.UrlReferrer != null)
                {
                    prevPage = Request.UrlReferrer.ToString();
                    this.hdntxtPrevPage.Value = prevPage;
                }
                LoadAllUser();
            }
        }

        private void LoadAllUser()
        {
            this.ddlAssignedTo.Items.Clear();
            List<USER> lstUser = UserService.ListAll();
            if (lstUser != null)
            {
                foreach (USER u in lstUser)
                {
                    // Looks up the role once for each user to decide whether that user can be
                    // listed as an assignee.
                    ROLE r = RoleService.GetRoleByID((long)u.ROLE_ID);
                    if (u.IS_ADMIN.Value == true || r.IS_MANAGER == true)
                    {
                        this.ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                    }
                }
            }
        }

        private int addNewLoyalty()
        {
            CRM.DataAccess.Entities.LOYALTY loy = new CRM.DataAccess.Entities.LOYALTY();
            DateTime currentDateTime = System.DateTime.Now;
            loy.DATE_CREATED = currentDateTime;
            loy.DATE_MODIFIED = currentDateTime;
            loy.NAME = this.txtName.Text;
            loy.DESCRIPTION = this.txtDescription.Text;
            // Only admins set an assignee. A selected value of "-1" leaves the record unassigned.
            if (user.IS_ADMIN.Value == true)
            {
                if (ddlAssignedTo.SelectedValue != "-1")
                {
                    loy.ASSIGN_TO_ID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                    loy.ASSIGN_TO_NAME = ddlAssignedTo.SelectedItem.Text;
                }
                
            }
            // These copy the boxes' nullable values, so an empty box stores null.
            loy.POINTS_TO_AWARD = this.rntxtPointToAward.Value;
            loy.EXCHANGE_RATE = this.rntxtExchangeRate.Value;

            return LoyaltyService.AddNewLoyalty(loy);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int res = addNewLoyalty();
            if (res == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new loyalty successful !','Loyalty.aspx');");
            }
            else RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new loyalty !');");
        }
    }
}
