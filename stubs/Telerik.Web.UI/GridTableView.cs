// Stand-in for Telerik's GridTableView, grid columns and group-by expressions (the RadGrid markup and the calls the CRM makes).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class GridTableView
    {
        readonly RadGrid grid;

        internal GridTableView(RadGrid grid) { this.grid = grid; }

        public string[] DataKeyNames { get; set; } = new string[0];

        public string[] ClientDataKeyNames { get; set; } = new string[0];

        public bool ShowFooter { get; set; }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public GridGroupByExpressionCollection GroupByExpressions { get; } = new GridGroupByExpressionCollection();

        public GridDataItemCollection Items { get { return grid.Items; } }

        public GridColumn GetColumn(string uniqueName) { return Columns.FirstOrDefault(c => c.UniqueName == uniqueName); }

        public GridItem[] GetItems(GridItemType itemType) { return grid.Controls.Cast<GridItem>().Where(i => i.ItemType == itemType).ToArray(); }

        public void ExportToCSV() { grid.Exporting = true; }

        internal void WriteCsv()
        {
            if (grid.ExportSettings.IgnorePaging)
            {
                grid.AllowPaging = false;
                grid.Rebind();
            }
            List<GridColumn> cols = Columns.Where(c => c.Visible && c.Display && !(c is GridClientSelectColumn)).ToList();
            var csv = new StringBuilder();
            csv.Append(string.Join(",", cols.Select(c => Quote(c.HeaderText)))).Append("\r\n");
            foreach (GridDataItem item in Items)
                csv.Append(string.Join(",", cols.Select(c => Quote(Text(item[c]))))).Append("\r\n");
            HttpResponse response = grid.Page.Response;
            response.Clear();
            response.ContentType = "text/csv";
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + grid.ExportSettings.FileName + ".csv\"");
            response.Write(csv.ToString());
            response.End();
        }

        static string Quote(string value) { return "\"" + (value ?? "").Replace("\"", "\"\"") + "\""; }

        static string Text(Control control)
        {
            if (control is ICheckBoxControl)
                return ((ICheckBoxControl)control).Checked.ToString();
            if (control.HasControls())
                return string.Join(" ", control.Controls.Cast<Control>().Select(Text).Where(t => t.Length > 0));
            string text = control is TableCell ? ((TableCell)control).Text : control is ITextControl ? ((ITextControl)control).Text
                : control is IButtonControl ? ((IButtonControl)control).Text : "";
            return HttpUtility.HtmlDecode(text).Trim();
        }
    }

    public class GridColumnCollection : List<GridColumn> { }

    public abstract class GridColumn
    {
        string uniqueName;

        public string UniqueName
        {
            get { return uniqueName ?? (this is GridBoundColumn ? ((GridBoundColumn)this).DataField : null); }
            set { uniqueName = value; }
        }

        public string HeaderText { get; set; }

        public bool Visible { get; set; } = true;

        public bool Display { get; set; } = true;

        public TableItemStyle ItemStyle { get; } = new TableItemStyle();

        public TableItemStyle HeaderStyle { get; } = new TableItemStyle();

        internal virtual void InitCell(TableCell cell, GridItem item) { }

        internal virtual void BindCell(TableCell cell, object row) { }
    }

    public class GridBoundColumn : GridColumn
    {
        public string DataField { get; set; }

        public string DataFormatString { get; set; }

        internal override void BindCell(TableCell cell, object row)
        {
            // The value is always HTML-encoded here, whereas Telerik's GridBoundColumn encodes
            // only when its HtmlEncode property is set, which is off by default.
            cell.Text = HttpUtility.HtmlEncode(DataBinder.Eval(row, DataField, DataFormatString ?? ""));
        }
    }

    public class GridTemplateColumn : GridColumn
    {
        [TemplateContainer(typeof(GridItem))]
        public ITemplate ItemTemplate { get; set; }

        [TemplateContainer(typeof(GridItem))]
        public ITemplate FooterTemplate { get; set; }

        internal override void InitCell(TableCell cell, GridItem item)
        {
            ITemplate template = item is GridFooterItem ? FooterTemplate : ItemTemplate;
            if (template != null)
                template.InstantiateIn(cell);
        }
    }

    public class GridImageColumn : GridColumn
    {
        public string[] DataImageUrlFields { get; set; } = new string[0];

        public string ImageUrl { get; set; }

        internal override void InitCell(TableCell cell, GridItem item)
        {
            if (item is GridDataItem)
                cell.Controls.Add(new Image());
        }

        internal override void BindCell(TableCell cell, object row)
        {
            // Only the first of DataImageUrlFields is read and used as the URL as it stands.
            // Telerik formats all listed fields through DataImageUrlFormatString, which this stub
            // lacks.
            string url = DataImageUrlFields.Length > 0 ? System.Convert.ToString(RadGrid.Eval(row, DataImageUrlFields[0])) : "";
            ((Image)cell.Controls[0]).ImageUrl = url != "" ? url : ImageUrl;
        }
    }

    public class GridClientSelectColumn : GridColumn
    {
        internal override void InitCell(TableCell cell, GridItem item)
        {
            if (item is GridDataItem)
                cell.Controls.Add(new LiteralControl("<input type=\"" + (item.Grid.AllowMultiRowSelection ? "checkbox" : "radio")
                    + "\" name=\"" + item.Grid.UniqueID + "$Select\" class=\"rgSelect\" />"));
        }
    }

    public class GridGroupByExpressionCollection : List<GridGroupByExpression> { }

    public class GridGroupByExpression
    {
        public GridGroupByFieldList SelectFields { get; } = new GridGroupByFieldList();

        public GridGroupByFieldList GroupByFields { get; } = new GridGroupByFieldList();
    }

    public class GridGroupByFieldList : List<GridGroupByField> { }

    public class GridGroupByField
    {
        public string FieldName { get; set; }
    }
}
