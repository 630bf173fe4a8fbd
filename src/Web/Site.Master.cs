/*
 * Master page shared by content pages. On first load it checks for both a forms-authenticated
 * identity and a USER object in session, sends everyone else to the login page, and sets the
 * avatar and the admin-only menu entries from that user. Menu link handlers redirect to account
 * pages. Sign-out clears the session user and the forms ticket.
 */
using System;
using System.Threading;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;
using CRM.Encryption;
using System.Web.Configuration;
using CRM.Business;

namespace Web
{
    public partial class Site : System.Web.UI.MasterPage
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Evaluates data-binding expressions placed in the page head, which are not bound
            // otherwise.
            this.Page.Header.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Avatar and menu settings are applied only on the first request; later postbacks
            // reuse the control state.
            if (IsPostBack)
                return;
            USER user = (USER)Session["User"];

            // Having an authentication cookie is not enough: a missing session user, for example
            // after the session expires, also leads to the login page.
            if ((this.Page.User.Identity.IsAuthenticated) && (user != null))
            {
                #region Administrator Settings

                if (user != null)
                {
                    this.imgAvatar.Attributes["src"] = ResolveUrl(user.IMAGE);
                    // .Value assumes IS_ADMIN is set, while the role check below uses == true,
                    // which treats null as false.
                    this.liManagerUser.Visible = user.IS_ADMIN.Value;
                    hrBelowManagerUsers.Visible = this.liManagerUser.Visible;
                    this.liManagerRole.Visible = user.IS_ADMIN == true;
                    hrBelowManagerRoles.Visible = this.liManagerRole.Visible;
                }

                #endregion
            }
            else
                this.Response.Redirect("~/Account/Login.aspx");
        }

        #region Change menu item layouts

        protected void lbtnMyProfile_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("~/Account/MyProfile.aspx");
        }

        protected void lbtnManagerUsers_Click(object sender, EventArgs e)
        {
            if (this.Page.User.Identity.IsAuthenticated)
            {
                this.Response.Redirect("~/Account/Users.aspx");
            }
        }

        protected void lbtnManagerRoles_Click(object sender, EventArgs e)
        {
            if (this.Page.User.Identity.IsAuthenticated)
            {
                this.Response.Redirect("~/Account/Roles.aspx");
            }
        }

        protected void lbtnSignOut_Click(object sender, EventArgs e)
        {
            if (this.Page.User.Identity.IsAuthenticated)
            {
                Session["User"] = null;

                // Clearing the session user and removing the forms ticket both matter, because
                // Page_Load needs both to let a request through.
                System.Web.Security.FormsAuthentication.SignOut();
            }
            // The redirect happens even for users who are not authenticated.
            this.Response.Redirect("~/Account/Login.aspx");
        }
        #endregion

        protected void RadScriptManager1_AsyncPostBackError(object sender, System.Web.UI.AsyncPostBackErrorEventArgs e)
        {
            // Only reads the message; the error is not logged or shown here.
            string err = e.Exception.Message;
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "InitialPageLoad")
            {
                Thread.Sleep(1000);
                // Panel1 starts hidden and is shown after the one-second delay once the client
                // sends "InitialPageLoad".
                Panel1.Style["display"] = "block";
            }
        }
    }
}
