/*
 * Home page code-behind that sends the browser back to Home.aspx on the first non-postback load
 * after the application starts. A static flag, shared by every user and request, makes that
 * redirect happen only once.
 */
using System;

namespace Web
{
    public partial class Home : System.Web.UI.Page
    {
        private static bool firstLoad = true;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            if (firstLoad)
            {
                firstLoad = false;
                Response.Redirect("Home.aspx");
            }

        }
    }
}
