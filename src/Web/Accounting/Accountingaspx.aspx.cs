/*
 * Defines a page whose load handler runs no code.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Web.Accounting
{
    public partial class Accountingaspx : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
