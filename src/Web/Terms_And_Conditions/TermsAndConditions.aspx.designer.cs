namespace Web.Terms_And_Conditions
{
    public partial class TermsAndConditions
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.TextBox txtTACName;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddDescription;
        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnExportToCSV;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
