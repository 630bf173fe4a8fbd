/*
 * Shows one loyalty record for editing to admins and managers and saves changes through
 * LoyaltyService. On the first request Page_Load reads the session user and role, takes the id
 * from the query string, fills the assignee list with admin and manager users, and only then loads
 * the record. That order matters because the stored assignee can only be selected once the list
 * exists. The loaded record is kept in ViewState so the save postback can reuse its ID and
 * creation date. Save builds a fresh LOYALTY from the form and reports the outcome through a
 * client script.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Loyalty
{
    public partial class EditLoyalty : System.Web.UI.Page
    {
        #region Members
        /// <summary>
        /// Kept in ViewState because page fields are rebuilt on every request. updateLoyalty reads
        /// it on the save postback and returns 0 when it is null, for example after a failed load.
        /// </summary>
        private LOYALTY loy { get { return (LOYALTY)ViewState["loy"]; } set { ViewState["loy"] = value; } }
        /// <summary>
        /// Read from Session at the start of every request in Page_Load; it is null when no one is
        /// signed in.
        /// </summary>
        private USER user;
        /// <summary>
        /// Set only on the first request and copied into hdntxtPrevPage, because this field does
        /// not survive postbacks.
        /// </summary>
        private string prevPage = string.Empty;
        /// <summary>
        /// Raw id text from the query string, set on the first request and parsed by
        /// LoadLoyaltyInfo.
        /// </summary>
        private string requestEdit = string.Empty;
        private long? assignedToID = null;
        private ROLE r;
        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            // A missing user on a postback sends the browser to the login page. On a first request
            // with no user, nothing is loaded and the form stays empty.
            if (user == null && IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (!IsPostBack)
            {
                assignedToID = null;

                if (Request.UrlReferrer != null)
                {
                    prevPage = Request.UrlReferrer.ToString();
                    hdntxtPrevPage.Value = prevPage;
                }
                if (user != null)
                {
                    r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                    // Only admins, or users whose role is a manager role, may edit; everyone else
                    // is redirected home.
                    if (user.IS_ADMIN.Value || r.IS_MANAGER)
                    {
                        r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                        requestEdit = Request.QueryString["id"].Trim();
                        // The user list is filled before the record is loaded so that
                        // LoadLoyaltyInfo can find and select the stored assignee in it.
                        LoadAllUser();
                        LoadLoyaltyInfo();
                    }
                    else
                    {
                        Response.Redirect("../Home.aspx");
                    }
                    
                }
            }
        }

        /// <summary>
        /// Rebuilds the assignee list from admin and manager users only, with one role lookup per
        /// user. Each item shows surname then name and carries the user ID as its value.
        /// </summary>
        private void LoadAllUser()
        {
            // Xóa items cu, cho Load Property
            ddlAssignedTo.Items.Clear();

            List<USER> users = CRM.Business.Services.UserService.ListAll();
            if (users != null)
            {
                foreach (USER u in users)
                {
                    ROLE role = RoleService.GetRoleByID(u.ROLE_ID.Value);
                    if (u.IS_ADMIN.Value || role.IS_MANAGER)
                    {
                        ddlAssignedTo.Items.Add(new Telerik.Web.UI.RadComboBoxItem
                        (u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                    }
                }
            }
        }

        private void LoadLoyaltyInfo()
        {
            try
            {
                // Any exception here, such as a non-numeric id, lands in the catch and shows a
                // client message instead of an error page.
                loy = LoyaltyService.GetLoyaltyByID(Convert.ToInt64(requestEdit));
                txtName.Text = loy.NAME;
                txtDescription.Text = loy.DESCRIPTION;
                rntxtPointToAward.Value = loy.POINTS_TO_AWARD;
                rntxtExchangeRate.Value = loy.EXCHANGE_RATE;

                // When the stored assignee is not among the listed admins and managers, the
                // current selection is left unchanged.
                RadComboBoxItem item = ddlAssignedTo.FindItemByValue(loy.ASSIGN_TO_ID.ToString());
                if (item != null)
                {
                    ddlAssignedTo.ClearSelection();
                    item.Selected = true;
                }
            }
            catch
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Can not load this loyalty !');");
            }
        }

        private int updateLoyalty()
        {            
            if (loy == null)
                return 0;
            // A new object is built rather than changing the stored one, so only the fields set
            // below are sent to UpdateLoyalty. ASSIGN_TO_ID and ASSIGN_TO_NAME keep their defaults
            // unless an admin picks someone.
            LOYALTY lyEdit = new LOYALTY();
            lyEdit.ID = loy.ID;

            //Update Date Modify
            DateTime dateNow = DateTime.Now;
            lyEdit.DATE_MODIFIED = dateNow;
            lyEdit.DATE_CREATED = loy.DATE_CREATED;

            lyEdit.NAME = txtName.Text;
            lyEdit.DESCRIPTION = txtDescription.Text;
            lyEdit.POINTS_TO_AWARD = rntxtPointToAward.Value;
            lyEdit.EXCHANGE_RATE = rntxtExchangeRate.Value;

            //Assigned Name

            if (user.IS_ADMIN.Value)
            {
                // Only admins can set the assignee here, and a selected value of -1 leaves it
                // unset.
                if (ddlAssignedTo.SelectedValue != "-1")
                {
                    lyEdit.ASSIGN_TO_ID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                    lyEdit.ASSIGN_TO_NAME = ddlAssignedTo.SelectedItem.Text;
                }
            }


            // The service result is passed through unchanged; btn_Save_Click treats 1 as success
            // and any other value as failure.
            return LoyaltyService.UpdateLoyalty(lyEdit);
        }


        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = updateLoyalty();
            if (result == 1)
            {
                // On success the client shows the message and then goes to the loyalty list.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessageAndRedirect('Update loyalty successful !','Loyalty.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Can not update loyalty !');");
        }
        #endregion
    }
}
