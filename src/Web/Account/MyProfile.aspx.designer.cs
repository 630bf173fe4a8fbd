namespace Web.Account
{
    public partial class MyProfile
    {
        protected global::System.Web.UI.WebControls.Label lblUsername;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryMail;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtFax;
        protected global::System.Web.UI.WebControls.TextBox txtDepartment;
        protected global::System.Web.UI.WebControls.TextBox txtOtherEmail;
        protected global::System.Web.UI.WebControls.TextBox txtOfficePhone;
        protected global::System.Web.UI.WebControls.TextBox txtCRMPhoneEx;
        protected global::System.Web.UI.WebControls.TextBox txtMobilePhone;
        protected global::System.Web.UI.WebControls.TextBox txtSecondaryPhone;
        protected global::System.Web.UI.WebControls.TextBox txtHomePhone;
        protected global::System.Web.UI.WebControls.TextBox txtStreetAddress;
        protected global::System.Web.UI.WebControls.TextBox txtCountry;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.WebControls.TextBox txtPostalCode;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgprw;
        protected global::Telerik.Web.UI.RadAsyncUpload AsyncUpload1;
    }
}
