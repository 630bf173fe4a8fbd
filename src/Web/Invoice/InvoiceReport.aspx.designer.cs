namespace Web.Invoice
{
    public partial class InvoiceReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.Button print;

        protected global::System.Web.UI.WebControls.Button btnCancel;

        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;

        protected global::System.Web.UI.WebControls.ObjectDataSource ObjectDataSource1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl frmPrint;
    }
}
