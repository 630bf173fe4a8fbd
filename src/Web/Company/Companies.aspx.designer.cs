namespace Web.Company
{
    public partial class Companies
    {
        protected global::System.Web.UI.WebControls.TextBox txtCompanyName;
        protected global::System.Web.UI.WebControls.TextBox txtContactNumber;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryEmail;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddCompany;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
