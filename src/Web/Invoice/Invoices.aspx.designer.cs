namespace Web.Invoice
{
    public partial class Invoices
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;

        protected global::System.Web.UI.WebControls.HiddenField hdntxtConName;

        protected global::System.Web.UI.WebControls.HiddenField hdntxtConID;

        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgName;

        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgID;

        protected global::System.Web.UI.WebControls.TextBox txtOrganizationName;

        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;

        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;

        protected global::System.Web.UI.WebControls.TextBox txtContactName;

        protected global::System.Web.UI.WebControls.LinkButton LinkButton3;

        protected global::System.Web.UI.WebControls.LinkButton LinkButton4;

        protected global::Telerik.Web.UI.RadComboBox ddlStatus;

        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;

        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;

        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddInvoice;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnCloseRadWin;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
