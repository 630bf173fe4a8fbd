namespace Web
{
    public partial class Home
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
    }
}
