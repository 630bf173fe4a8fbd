using System.Web.UI;

namespace Web
{
    // Mono indents a multi-line TextBox's text with the writer's tabs, which the browser posts back on every save:
    // Web.config maps TextBox onto this one, which renders without them.
    public class UnindentedTextBox : System.Web.UI.WebControls.TextBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            int indent = writer.Indent;
            writer.Indent = 0;
            // Restores the writer's indent so controls rendered after this one keep their
            // indentation.
            base.Render(writer);
            writer.Indent = indent;
        }
    }
}
