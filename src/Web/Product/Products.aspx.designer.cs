namespace Web.Product
{
    public partial class Products
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.TextBox txtProductName;
        protected global::System.Web.UI.WebControls.TextBox txtPartNumber;
        protected global::System.Web.UI.WebControls.TextBox txtUnitPrice;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddProduct;
        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnExportToCSV;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
