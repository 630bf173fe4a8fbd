namespace Web.Account
{
    public partial class Users
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl accordion;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.TextBox txtPhone;

        protected global::Telerik.Web.UI.RadButton RadButton1;

        protected global::Telerik.Web.UI.RadButton RadButton2;

        protected global::Telerik.Web.UI.RadButton RadButton3;

        protected global::System.Web.UI.WebControls.TextBox txtEmail;

        protected global::Telerik.Web.UI.RadComboBox ddlRole;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddUser;

        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnExportToCSV;

        protected global::Telerik.Web.UI.RadComboBox ddlEmailTemplate;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
