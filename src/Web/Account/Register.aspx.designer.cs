namespace Web.Account
{
    public partial class Register
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtImageEntension;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Save;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Cancel;
        protected global::System.Web.UI.WebControls.TextBox txtUsername;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryMail;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryEmailValidate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.TextBox txtConfirmPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.CompareValidator cmpPassword;
        protected global::System.Web.UI.WebControls.CheckBox chbIsActive;
        protected global::Telerik.Web.UI.RadComboBox ddlRole;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divIsAdmin;
        protected global::System.Web.UI.WebControls.CheckBox chbIsAdmin;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divIsSuperUser;
        protected global::System.Web.UI.WebControls.CheckBox chbIsSuperUser;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtFax;
        protected global::System.Web.UI.WebControls.TextBox txtDepartment;
        protected global::System.Web.UI.WebControls.TextBox txtOtherEmail;
        protected global::System.Web.UI.WebControls.TextBox txtSecondaryEmailValidate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.TextBox txtOfficePhone;
        protected global::System.Web.UI.WebControls.TextBox txtCRMPhoneEx;
        protected global::System.Web.UI.WebControls.TextBox txtMobilePhone;
        protected global::System.Web.UI.WebControls.TextBox txtSecondaryPhone;
        protected global::System.Web.UI.WebControls.TextBox txtHomePhone;
        protected global::System.Web.UI.WebControls.TextBox txtStreetAddress;
        protected global::System.Web.UI.WebControls.TextBox txtCountry;
        protected global::System.Web.UI.WebControls.TextBox txtPostalCode;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgprw;
        protected global::System.Web.UI.WebControls.LinkButton lbtnDeleteImage;
        protected global::Telerik.Web.UI.RadAsyncUpload AsyncUpload1;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Save;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Cancel;
    }
}
