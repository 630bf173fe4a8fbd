namespace Web.EmailTemplate
{
    public partial class EmailTemplates
    {
        protected global::System.Web.UI.WebControls.TextBox txtTemplateName;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
