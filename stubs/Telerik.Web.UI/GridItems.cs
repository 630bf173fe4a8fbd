// Stand-in for Telerik's grid items: table rows (naming and data-item containers) that RadGrid builds on bind and rebuilds from ViewState.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridItemType { Item, AlternatingItem, Header, Footer, Pager, GroupHeader }

    public class GridDataItemCollection : List<GridDataItem> { }

    public class GridItem : TableRow, INamingContainer, IDataItemContainer
    {
        internal RadGrid Grid { get; set; }

        public GridItemType ItemType { get; protected set; }

        public int ItemIndex { get; protected set; } = -1;

        public string ItemIndexHierarchical { get { return ItemIndex.ToString(); } }

        public object DataItem { get; set; }

        public int DataItemIndex { get { return ItemIndex; } }

        public int DisplayIndex { get { return ItemIndex; } }

        internal TableCell Cell(GridColumn column) { return Cells[Grid.MasterTableView.Columns.IndexOf(column)]; }

        internal virtual void CreateCells()
        {
            foreach (GridColumn column in Grid.MasterTableView.Columns)
            {
                var cell = new TableCell();
                Cells.Add(cell);
                column.InitCell(cell, this);
            }
        }

        internal virtual void Bind(object row) { DataBind(); }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            if (!(args is CommandEventArgs))
                return false;
            RaiseBubbleEvent(this, new GridCommandEventArgs(this, (CommandEventArgs)args));
            return true;
        }
    }

    public class GridEditableItem : GridItem
    {
        readonly Hashtable keys;

        internal GridEditableItem(int index, Hashtable keys)
        {
            ItemIndex = index;
            ItemType = index % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem;
            this.keys = keys;
        }

        public TableCell this[string columnUniqueName] { get { return Cell(Grid.MasterTableView.GetColumn(columnUniqueName)); } }

        public TableCell this[GridColumn column] { get { return Cell(column); } }

        public object GetDataKeyValue(string keyName) { return keys[keyName]; }

        internal override void Bind(object row)
        {
            DataItem = row;
            foreach (GridColumn column in Grid.MasterTableView.Columns)
                column.BindCell(Cell(column), row);
            foreach (string name in Grid.MasterTableView.ClientDataKeyNames)
                Attributes["data-key-" + name] = Convert.ToString(RadGrid.Eval(row, name));
            DataBind();
        }
    }

    public class GridDataItem : GridEditableItem
    {
        internal GridDataItem(int index, Hashtable keys) : base(index, keys) { }
    }

    public class GridFooterItem : GridItem
    {
        public GridFooterItem() { ItemType = GridItemType.Footer; }

        public TableCell this[string columnUniqueName] { get { return Cell(Grid.MasterTableView.GetColumn(columnUniqueName)); } }
    }

    public class GridGroupHeaderItem : GridItem
    {
        public GridGroupHeaderItem() { ItemType = GridItemType.GroupHeader; }

        public TableCell DataCell { get { return Cells[0]; } }

        public GridItem[] GetChildItems()
        {
            List<GridItem> all = Grid.Controls.Cast<GridItem>().ToList();
            return all.Skip(all.IndexOf(this) + 1).TakeWhile(i => i is GridDataItem).ToArray();
        }

        internal override void CreateCells() { Cells.Add(new TableCell()); }

        internal override void Bind(object row)
        {
            // Only the first group-by expression and its first select field are read, so a grid
            // with several group levels shows one header level here, unlike Telerik, which nests a
            // header for each expression.
            string field = Grid.MasterTableView.GroupByExpressions[0].SelectFields[0].FieldName;
            DataCell.Text = HttpUtility.HtmlEncode(field + ": " + RadGrid.Eval(row, field));
        }
    }

    public class GridPagerItem : GridItem
    {
        public GridPagerItem() { ItemType = GridItemType.Pager; }

        internal override void CreateCells()
        {
            var cell = new TableCell();
            Cells.Add(cell);
            int size = Grid.PageSize;
            int page = Grid.PageIndex + 1;
            cell.Controls.Add(new LinkButton { ID = "Prev", Text = "&lt;", CommandName = "Page", CommandArgument = "Prev" });
            cell.Controls.Add(new LiteralControl(" Page " + page + " of " + Math.Max(1, (Grid.RowCount + size - 1) / size) + " "));
            cell.Controls.Add(new LinkButton { ID = "Next", Text = "&gt;", CommandName = "Page", CommandArgument = "Next" });
            cell.Controls.Add(new LiteralControl(" Page size: "));
            var combo = new RadComboBox { ID = "PageSizeComboBox", AutoPostBack = true };
            foreach (int s in new[] { 10, 20, 50, size }.Distinct().OrderBy(s => s))
                combo.Items.Add(new RadComboBoxItem(s.ToString(), s.ToString()) { Selected = s == size });
            combo.SelectedIndexChanged += (sender, e) => Grid.ChangePageSize(int.Parse(e.Value));
            cell.Controls.Add(combo);
        }

        internal override void Bind(object row) { }
    }
}
