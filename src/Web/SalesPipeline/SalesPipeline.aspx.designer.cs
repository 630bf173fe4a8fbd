namespace Web.SalesPipeline
{
    public partial class SalesPipeline
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;

        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;

        protected global::Telerik.Web.UI.RadComboBox ddlStatus;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrbtnSelect;

        protected global::Telerik.Web.UI.RadButton rbtnYes;

        protected global::Telerik.Web.UI.RadButton rbtnNo;

        protected global::Telerik.Web.UI.RadButton rbtnAll;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;

        protected global::Telerik.Web.UI.RadComboBox ddlEmailTemplate;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
