namespace Web.Account
{
    public partial class Roles
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl accordion;

        protected global::System.Web.UI.WebControls.TextBox txtRoleName;

        protected global::Telerik.Web.UI.RadButton RadButton1;

        protected global::Telerik.Web.UI.RadButton RadButton2;

        protected global::Telerik.Web.UI.RadButton RadButton3;

        protected global::Telerik.Web.UI.RadButton RadButton4;

        protected global::Telerik.Web.UI.RadButton RadButton5;

        protected global::Telerik.Web.UI.RadButton RadButton6;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddRole;

        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnExportToCSV;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
