namespace Web.SearchPopUp
{
    public partial class Contact1
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel2;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::System.Web.UI.WebControls.Panel mainPanel;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.TextBox txtSurName;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryEmail;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;
        protected global::System.Web.UI.WebControls.LinkButton btnOK;
        protected global::System.Web.UI.WebControls.LinkButton btnSearch;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
