namespace Web.Description_Details
{
    public partial class AddNewDescriptionDetail
    {
        protected global::System.Web.UI.WebControls.TextBox txtDescriptionName;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.LinkButton btnSave;
        protected global::System.Web.UI.WebControls.LinkButton btnCancel;
    }
}
