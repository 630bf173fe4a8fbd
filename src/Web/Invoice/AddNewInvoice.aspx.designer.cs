namespace Web.Invoice
{
    public partial class AddNewInvoice
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtConName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtConID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtInvoiceID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrint;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductDes;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductGST;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductImage;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductUnitPrice;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtProductBalance;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtCurrentRow;
        protected global::System.Web.UI.WebControls.LinkButton lbtnPrint;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_SaveAsDraft;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Save;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Cancel;
        protected global::System.Web.UI.WebControls.TextBox txtOrganizationName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.TextBox txtContactName;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton3;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton4;
        protected global::System.Web.UI.WebControls.TextBox txtCustomerNo;
        protected global::Telerik.Web.UI.RadComboBox ddlStatus;
        protected global::Telerik.Web.UI.RadDatePicker dpInvoiceDate;
        protected global::Telerik.Web.UI.RadDatePicker dpDueDate;
        protected global::System.Web.UI.WebControls.TextBox txtPurchaseOrder;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtCommission;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeAddress;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtHomeAddress;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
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
        protected global::Telerik.Web.UI.RadComboBox ddlTermsAndConditions;
        protected global::System.Web.UI.WebControls.TextBox txtTermsAndConditions;
        protected global::Telerik.Web.UI.RadComboBox ddlDescriptions;
        protected global::System.Web.UI.WebControls.TextBox txtDescriptions;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddProduct;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnCloseRadWin;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_SaveAsDraft;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Save;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Cancel;
    }
}
