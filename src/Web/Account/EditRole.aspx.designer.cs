namespace Web.Account
{
    public partial class EditRole
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
        protected global::System.Web.UI.WebControls.TextBox txtRoleName;
        protected global::System.Web.UI.WebControls.CheckBox chbIsActive;
        protected global::System.Web.UI.WebControls.CheckBox chbIsManager;
    }
}
