// Stand-in for Telerik's RadGrid: a plain HTML table with server-side paging, grouping, footer, item commands and CSV export.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public delegate void GridNeedDataSourceEventHandler(object sender, GridNeedDataSourceEventArgs e);

    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

    public delegate void GridCommandEventHandler(object sender, GridCommandEventArgs e);

    [ParseChildren(true)]
    public class RadGrid : WebControl, INamingContainer
    {
        int binds;

        public RadGrid() { MasterTableView = new GridTableView(this); }

        public object DataSource { get; set; }

        /// <summary>
        /// Defaults to false and is never read, so no columns are built from the data. In Telerik
        /// it defaults to true and adds a column for each data field.
        /// </summary>
        public bool AutoGenerateColumns { get; set; }

        public bool AllowPaging { get; set; }

        public bool ShowFooter { get; set; }

        public int PageSize
        {
            get { return (int?)ViewState["PageSize"] ?? 10; }
            set { ViewState["PageSize"] = value; }
        }

        public bool AllowMultiRowSelection
        {
            get { return (bool?)ViewState["Multi"] ?? false; }
            set { ViewState["Multi"] = value; }
        }

        internal int PageIndex
        {
            get { return (int?)ViewState["PageIndex"] ?? 0; }
            set { ViewState["PageIndex"] = value; }
        }

        internal bool Exporting { get; set; }

        internal int RowCount { get { return (int?)ViewState["Count"] ?? 0; } }

        /// <summary>
        /// Only stored. The stub renders no client script, so none of these settings change
        /// behaviour, unlike Telerik, where they drive client-side selection.
        /// </summary>
        public GridClientSettings ClientSettings { get; } = new GridClientSettings();

        public GridExportSettings ExportSettings { get; } = new GridExportSettings();

        public GridTableView MasterTableView { get; }

        public GridDataItemCollection Items { get; } = new GridDataItemCollection();

        public event GridNeedDataSourceEventHandler NeedDataSource;

        public event GridItemEventHandler ItemCreated;

        public event GridItemEventHandler ItemDataBound;

        public event GridCommandEventHandler ItemCommand;

        public void Rebind()
        {
            DataSource = null;
            DataBind();
        }

        public override void DataBind()
        {
            if (DataSource == null && NeedDataSource != null)
                NeedDataSource(this, new GridNeedDataSourceEventArgs());
            binds++;
            var listSource = DataSource as IListSource;
            var data = listSource != null ? listSource.GetList() : DataSource as IEnumerable;
            CreateItems((data ?? new object[0]).Cast<object>().ToList());
        }

        internal static object Eval(object row, string field)
        {
            object value = DataBinder.Eval(row, field);
            return value is DBNull ? null : value;
        }

        void CreateItems(List<object> rows)
        {
            Controls.Clear();
            Items.Clear();
            GridTableView view = MasterTableView;
            // Rows are grouped and sorted by the first field of the first expression only. Telerik
            // groups by every expression in turn.
            string field = view.GroupByExpressions.Count > 0 ? view.GroupByExpressions[0].GroupByFields[0].FieldName : null;
            string kinds;
            object[] keys;
            if (rows != null)
            {
                if (field != null)
                    rows = rows.OrderBy(r => Eval(r, field), Comparer<object>.Default).ToList();
                ViewState["Count"] = rows.Count;
                if (AllowPaging)
                {
                    PageIndex = Math.Max(0, Math.Min(PageIndex, (rows.Count - 1) / PageSize));
                    rows = rows.Skip(PageIndex * PageSize).Take(PageSize).ToList();
                }
                var sb = new StringBuilder();
                object last = this;
                foreach (object row in rows)
                {
                    if (field != null && !Equals(Eval(row, field), last))
                    {
                        last = Eval(row, field);
                        sb.Append('G');
                    }
                    sb.Append('D');
                }
                if (ShowFooter || view.ShowFooter)
                    sb.Append('F');
                if (AllowPaging)
                    sb.Append('P');
                ViewState["Kinds"] = kinds = sb.ToString();
                ViewState["Keys"] = keys = rows.Select(r =>
                {
                    var h = new Hashtable();
                    foreach (string name in view.DataKeyNames)
                        h[name] = Eval(r, name);
                    return (object)h;
                }).ToArray();
            }
            else
            {
                kinds = (string)ViewState["Kinds"];
                keys = (object[])ViewState["Keys"];
            }
            int d = 0;
            for (int p = 0; p < kinds.Length; p++)
            {
                GridItem item = kinds[p] == 'G' ? new GridGroupHeaderItem()
                    : kinds[p] == 'D' ? new GridDataItem(d, (Hashtable)keys[d])
                    : kinds[p] == 'F' ? (GridItem)new GridFooterItem() : new GridPagerItem();
                item.ID = "i" + p;
                item.Grid = this;
                Controls.Add(item);
                if (item is GridDataItem)
                    Items.Add((GridDataItem)item);
                item.CreateCells();
                if (ItemCreated != null)
                    ItemCreated(this, new GridItemEventArgs(item));
                if (rows != null)
                {
                    item.Bind(d < rows.Count ? rows[d] : null);
                    if (ItemDataBound != null)
                        ItemDataBound(this, new GridItemEventArgs(item));
                }
                if (item is GridDataItem)
                    d++;
            }
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            if (ViewState["Kinds"] != null)
                CreateItems(null);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack && ViewState["Kinds"] == null)
                Rebind();
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var e = args as GridCommandEventArgs;
            if (e == null)
                return false;
            // Telerik rebinds on its own after Insert, Update and Delete when NeedDataSource is
            // used. This stub rebinds after Delete only, and only when no ItemCommand handler has
            // already bound, which it detects by the change in binds.
            int n = binds;
            if (ItemCommand != null)
                ItemCommand(this, e);
            if (e.CommandName == "Page")
            {
                // Any argument other than "Next" moves one page back. Telerik's Page command also
                // accepts "First", "Last" and page numbers.
                PageIndex = Math.Max(0, PageIndex + ((string)e.CommandArgument == "Next" ? 1 : -1));
                Rebind();
            }
            else if (e.CommandName == "Delete" && binds == n)
                Rebind();
            return true;
        }

        internal void ChangePageSize(int size)
        {
            PageSize = size;
            PageIndex = 0;
            Rebind();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Exporting)
                MasterTableView.WriteCsv();
            IList<GridColumn> cols = MasterTableView.Columns;
            foreach (GridItem item in Controls)
                if (item is GridEditableItem || item is GridFooterItem)
                    for (int i = 0; i < cols.Count; i++)
                        item.Cells[i].Visible = cols[i].Visible;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            IList<GridColumn> cols = MasterTableView.Columns;
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            foreach (GridColumn col in cols.Where(c => c.Visible))
            {
                col.HeaderStyle.AddAttributesToRender(writer);
                if (!col.Display)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.WriteEncodedText(col.HeaderText ?? "");
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            foreach (GridItem item in Controls)
            {
                if (item is GridEditableItem || item is GridFooterItem)
                    for (int i = 0; i < cols.Count; i++)
                    {
                        item.Cells[i].MergeStyle(cols[i].ItemStyle);
                        if (!cols[i].Display)
                            item.Cells[i].Style[HtmlTextWriterStyle.Display] = "none";
                    }
                else
                    item.Cells[0].ColumnSpan = cols.Count(c => c.Visible);
                item.RenderControl(writer);
            }
            writer.RenderEndTag();
        }
    }

    public class GridClientSettings
    {
        public GridClientSelectingSettings Selecting { get; } = new GridClientSelectingSettings();
    }

    public class GridClientSelectingSettings
    {
        public bool UseClientSelectColumnOnly { get; set; }
    }

    public class GridExportSettings
    {
        public string FileName { get; set; } = "RadGridExport";

        public bool IgnorePaging { get; set; }

        public bool OpenInNewWindow { get; set; }

        public bool UseItemStyles { get; set; }
    }

    public class GridNeedDataSourceEventArgs : EventArgs { }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }

        public GridItem Item { get; private set; }
    }

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, CommandEventArgs e) : base(e) { Item = item; }

        public GridItem Item { get; private set; }
    }
}
