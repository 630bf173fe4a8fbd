namespace Web.Account
{
    public partial class AddNewRole
    {
        protected global::System.Web.UI.WebControls.TextBox txtRoleName;
        protected global::System.Web.UI.WebControls.CheckBox chbIsActive;
        protected global::System.Web.UI.WebControls.CheckBox chbIsManager;
    }
}
