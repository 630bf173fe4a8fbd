namespace Web.Contact
{
    public partial class Contacts
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgID;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl accordion;
        protected global::System.Web.UI.WebControls.TextBox txtSurName;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtOrganizationName;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtPhone;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddContact;
        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnExportToCSV;
        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnImport;
        protected global::Telerik.Web.UI.RadComboBox ddlEmailTemplate;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
