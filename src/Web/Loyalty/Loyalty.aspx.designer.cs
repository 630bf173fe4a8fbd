namespace Web.Loyalty
{
    public partial class Loyalty
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.TextBox txtLoyaltyName;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtPointToAward;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtExchangeRate;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;
        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignedTo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAddLoyalty;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddLoyalty;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
