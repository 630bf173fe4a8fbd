namespace Web.Description_Details
{
    public partial class DescriptionDetails
    {
        protected global::System.Web.UI.WebControls.TextBox txtDescriptionName;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddDescription;
        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnExportToCSV;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
