namespace Web.Description_Details
{
    public partial class EditDescriptionDetail
    {
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.WebControls.TextBox txtDescriptionName;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.LinkButton btnSave;
        protected global::System.Web.UI.WebControls.LinkButton btnDelete;
        protected global::System.Web.UI.WebControls.LinkButton btnCancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
    }
}
