namespace Web.Contact
{
    public partial class ImportFromExcelFile
    {
        protected global::Telerik.Web.UI.RadAsyncUpload AsyncUpload1;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnImport;
    }
}
