namespace Web
{
    public partial class Site
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder headContent;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlForm mainForm;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow rwProduct;
        protected global::Telerik.Web.UI.RadWindow rwInvoiceReport;
        protected global::Telerik.Web.UI.RadWindow rwEditSalesPipeline;
        protected global::Telerik.Web.UI.RadWindow rwAddSupplier;
        protected global::Telerik.Web.UI.RadWindow rwOrganization;
        protected global::Telerik.Web.UI.RadWindow rwContact;
        protected global::Telerik.Web.UI.RadWindow rwResetPassword;
        protected global::Telerik.Web.UI.RadWindow AlertWindow;
        protected global::System.Web.UI.WebControls.Label lblAlert;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divYesNo;
        protected global::Telerik.Web.UI.RadButton btnYes;
        protected global::Telerik.Web.UI.RadButton btnNo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divOK;
        protected global::Telerik.Web.UI.RadButton btnOK;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel2;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menu;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aUsername;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl imgAvatar;
        protected global::System.Web.UI.WebControls.LinkButton lbtnMyProfile;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liManagerUser;
        protected global::System.Web.UI.WebControls.LinkButton lbtnManagerUsers;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl hrBelowManagerUsers;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liManagerRole;
        protected global::System.Web.UI.WebControls.LinkButton lbtnManagerRoles;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl hrBelowManagerRoles;
        protected global::System.Web.UI.WebControls.LinkButton lbtnSignOut;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl body;
        protected global::System.Web.UI.WebControls.Panel mainPanel;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder Con1;
        protected global::System.Web.UI.WebControls.HyperLink Hyperlink2;
    }
}
