namespace Web.Invoice
{
    public partial class ViewInvoice
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtInvoiceID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrint;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtCurrentRow;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Print;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Cancel;
        protected global::System.Web.UI.WebControls.TextBox txtOrganizationName;
        protected global::System.Web.UI.WebControls.TextBox txtContactName;
        protected global::System.Web.UI.WebControls.TextBox txtCustomerNo;
        protected global::System.Web.UI.WebControls.TextBox txtStatus;
        protected global::System.Web.UI.WebControls.TextBox txtInvoiceDate;
        protected global::System.Web.UI.WebControls.TextBox txtDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtPurchaseOrder;
        protected global::System.Web.UI.WebControls.TextBox txtSalesCommission;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;
        protected global::System.Web.UI.WebControls.TextBox txtAssignedTo;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeAddress;
        protected global::System.Web.UI.WebControls.TextBox txtHomeAddress;
        protected global::System.Web.UI.WebControls.TextBox txtOfficePOBox;
        protected global::System.Web.UI.WebControls.TextBox txtHomePOBox;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeCity;
        protected global::System.Web.UI.WebControls.TextBox txtHomeCity;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeState;
        protected global::System.Web.UI.WebControls.TextBox txtHomeState;
        protected global::System.Web.UI.WebControls.TextBox txtOfficePostalCode;
        protected global::System.Web.UI.WebControls.TextBox txtHomePostalCode;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeCountry;
        protected global::System.Web.UI.WebControls.TextBox txtHomeCountry;
        protected global::System.Web.UI.WebControls.TextBox txtTermsAndConditions;
        protected global::System.Web.UI.WebControls.TextBox txtDescriptions;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Print;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Cancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
    }
}
