/*
 * Lets a user build a delivery note as an editable grid of product lines, save it, and then return
 * to the page they came from. The working rows live in a DataTable kept in ViewState under
 * "Products", and NeedDataSource binds the grid from it. Each grid command first rebuilds a fresh
 * table from the grid's text boxes, so typed values survive before rows are added or removed. Save
 * reads the same text boxes, keeps the rows that have a product name, and passes them with a new
 * note header to DeliveryNoteService.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Delivery_Note
{
    public partial class AddNewDeliveryNote : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the referrer URL captured on the first request, kept in ViewState because on
        /// postbacks the referrer is this page itself; it reads as an empty string when nothing was
        /// stored.
        /// </summary>
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            // Seeds the grid with a three-column table holding one blank row, so the page opens
            // with a single empty line to fill in.
            if (ViewState["Products"] == null)
            {
                DataTable dtTemp = new DataTable();
                dtTemp.Columns.Add(new DataColumn("ProductName"));
                dtTemp.Columns.Add(new DataColumn("ProductDescription"));
                dtTemp.Columns.Add(new DataColumn("Quantity"));

                ViewState["Products"] = AddRow(dtTemp);

            }
        }

        /// <summary>
        /// Appends one row with empty strings in every column and returns the same table instance,
        /// which lets callers chain it on a table they just built.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow dr = dt.NewRow();

            //Initialise the RowGrid values to be added when user given a
            //request to ADD new row.
            dr["ProductName"] = "";
            dr["ProductDescription"] = "";
            dr["Quantity"] = "";
            dt.Rows.Add(dr);
            return dt;
        }

        #region "Control Buttons Listeners"

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            List<DELIVERY_NOTE_DETAIL> details = new List<DELIVERY_NOTE_DETAIL>();
            // GetAllRow reads the current text box values rather than ViewState, so edits made
            // since the last bind are included.
            foreach (DataRow dr in GetAllRow().Rows)
            {
                // Rows whose product name is blank or whitespace are skipped, and the kept values
                // are saved untrimmed, with Quantity still a string; if every row is blank the
                // service is still called, with an empty detail list.
                if (dr["ProductName"].ToString().Trim() != "")
                    details.Add(new DELIVERY_NOTE_DETAIL { PRODUCT_NAME = dr["ProductName"].ToString(), PRODUCT_DESCRIPTION = dr["ProductDescription"].ToString(), QUANTITY = dr["Quantity"].ToString() });
            }
            // Only a result of exactly 1 counts as success, and any other value shows the failure
            // message; the back URL is JavaScript-encoded because it is placed inside a quoted
            // script argument.
            int result = DeliveryNoteService.AddNewDeliveryNote(new DELIVERY_NOTE { DATE_CREATED = DateTime.Now }, details);
            if (result == 1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new delivery note successful !','" + HttpUtility.JavaScriptStringEncode(prevPage) + "');");
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new delivery note !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }

        #endregion

        #region "Table Grid RadGrid1 Events"

        protected void RadGrid1_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = ViewState["Products"];
        }

        /// <summary>
        /// Rebuilds the table from the text boxes in each grid row, in display order, using the
        /// same three columns as the seeded table; every row's template must contain txtProduct,
        /// txtProductDescription and txtQuantity, since the casts and .Text reads assume all three
        /// exist.
        /// </summary>
        private DataTable GetAllRow()
        {
            DataTable dtCurrentTable = new DataTable();

            dtCurrentTable.Columns.Add(new DataColumn("ProductName"));
            dtCurrentTable.Columns.Add(new DataColumn("ProductDescription"));
            dtCurrentTable.Columns.Add(new DataColumn("Quantity"));

            for (int i = 0; i < RadGrid1.MasterTableView.Items.Count; i++)
            {
                TextBox txtProduct = (TextBox)RadGrid1.MasterTableView.Items[i].FindControl("txtProduct");
                TextBox txtProductDescription = (TextBox)RadGrid1.MasterTableView.Items[i].FindControl("txtProductDescription");
                TextBox txtQuantity = (TextBox)RadGrid1.MasterTableView.Items[i].FindControl("txtQuantity");

                DataRow dr = dtCurrentTable.NewRow();

                dr["ProductName"] = txtProduct.Text;
                dr["ProductDescription"] = txtProductDescription.Text;
                dr["Quantity"] = txtQuantity.Text;

                dtCurrentTable.Rows.Add(dr);
            }
            return dtCurrentTable;
        }


        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;

            // Insert keeps every typed row and adds one blank row at the end, so two filled rows
            // become three with the last one empty; the result is stored back in ViewState before
            // the grid is rebound.
            if (e.CommandName == "Insert")
            {
                DataTable dtCurrentTable = GetAllRow();

                dtCurrentTable = AddRow(dtCurrentTable);
                ViewState["Products"] = dtCurrentTable;
                RadGrid1.DataSource = dtCurrentTable;
                RadGrid1.DataBind();
            }
            else if (e.CommandName == "Delete")
            {
                DataTable dtCurrentTable = GetAllRow();
                TextBox txtProduct = (TextBox)item.FindControl("txtProduct");
                DataRow dataRow = null;
                // The row to delete is found by matching its product name text, not its position,
                // so with two rows of the same name the first match is removed; if nothing
                // matches, the table is stored and rebound unchanged.
                foreach (DataRow row in dtCurrentTable.Rows)
                {
                    if (row["ProductName"].ToString() == txtProduct.Text)
                    {
                        dataRow = row;
                        break;
                    }
                }
                if (dataRow != null)
                    dtCurrentTable.Rows.Remove(dataRow);

                ViewState["Products"] = dtCurrentTable;
                RadGrid1.DataSource = dtCurrentTable;
                RadGrid1.DataBind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                TextBox txtProduct = (TextBox)item.FindControl("txtProduct");
                TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
                TextBox txtQuantity = (TextBox)item.FindControl("txtQuantity");
                if (txtProduct != null)
                {
                }
            }
        }

        #endregion
    }
}
