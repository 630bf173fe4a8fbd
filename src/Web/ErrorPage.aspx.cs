/*
 * Code-behind for the error page; its load handler does nothing on any request.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
namespace Web
{
    public partial class ErrorPage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
