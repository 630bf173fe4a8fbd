namespace Web.Delivery_Note
{
    public partial class AddNewDeliveryNote
    {
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.WebControls.LinkButton btnSave;
        protected global::System.Web.UI.WebControls.LinkButton btnCancel;
    }
}
