/*
 * Shows one invoice read-only, with its line items in a grid. The first request reads the
 * logged-in user from session. A user who is neither admin nor manager is limited to invoices
 * assigned to them. The page then fills the header fields and builds a DataTable of line items,
 * which it keeps in ViewState["Products"]. While that table is built, quantities of a repeated
 * product are merged, so each later row's balance continues from the previous row of the same
 * product. The grid binds from that table; each data row then copies its matching table row into
 * its controls, and the footer sums the line totals.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;
using CRM.DataAccess.Entities;
using CRM.Business.Services;

#endregion

namespace Web.Invoice
{
    public partial class ViewInvoice : System.Web.UI.Page
    {
        #region Protected Members

        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything below runs on the first request only; postbacks rebind the grid from the
            // table already in ViewState.
            if (IsPostBack)
            {
                return;
            }

            // Null means the invoice lookup is not limited to one assignee.
            assignedToID = null;

            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            user = (USER)Session["User"];

            // With no user in session nothing is loaded, so the fields stay empty and the grid
            // gets no table.
            if (user != null)
            {
                rowIndex = 0;
                r = RoleService.GetRoleByID((Int64)user.ROLE_ID);
                // Users who are neither admin nor manager see only invoices assigned to
                // themselves, and the assign-to section is hidden from them.
                if (!(bool)user.IS_ADMIN && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignTo.Visible = false;
                }

                requestEdit = Request.QueryString["id"];
                // Any present id value is converted, so it must be numeric.
                if (requestEdit != null)
                {
                    InvID = Convert.ToInt64(requestEdit);
                    LoadInvoiceInfo(Convert.ToInt64(requestEdit));
                    hdntxtInvoiceID.Value = requestEdit;
                    hdntxtPrint.Value = "0";
                }
            }
        }

        private void LoadInvoiceInfo(Int64 invoiceID)
        {
            // The service receives the assignee restriction, so a restricted user asking for
            // someone else's invoice gets the not-found path.
            INVOICE_DETAIL invoice = InvoiceService.GetInvoiceDetailByID(invoiceID, assignedToID);

            if (invoice != null)
            {
                itemID = invoice.ITEM_ID.ToString();

                txtOrganizationName.Text = invoice.ORGANIZATION_NAME;
                txtContactName.Text = invoice.CONTACT_NAME;
                txtCustomerNo.Text = invoice.CUSTOMER_NO;

                // Each optional lookup leaves its text box empty when the key is null or the
                // lookup returns nothing.
                if (invoice.STATUS_ID != null)
                {
                    INVOICE_STATUS status = InvoiceService.GetInvoiceStatusByID(invoice.STATUS_ID);
                    if (status != null)
                        txtStatus.Text = status.STATUS_NAME;
                }

                txtInvoiceDate.Text = invoice.INVOICE_DATE.ToString();
                txtDueDate.Text = invoice.DUE_DATE.ToString();
                txtPurchaseOrder.Text = invoice.PURCHASE_ORDER;
                txtSalesCommission.Text = invoice.SALES_COMMISSION.ToString();
                txtAssignedTo.Text = invoice.ASSIGN_TO;
                txtOfficeAddress.Text = invoice.OFFICE_ADDRESS;
                txtHomeAddress.Text = invoice.HOME_ADDRESS;
                txtOfficePOBox.Text = invoice.OFFICE_PO_BOX;
                txtHomePOBox.Text = invoice.HOME_PO_BOX;
                txtOfficeCity.Text = invoice.OFFICE_CITY;
                txtHomeCity.Text = invoice.HOME_CITY;
                txtOfficeState.Text = invoice.OFFICE_STATE;
                txtHomeState.Text = invoice.HOME_STATE;
                txtOfficePostalCode.Text = invoice.OFFICE_POSTAL_CODE;
                txtHomePostalCode.Text = invoice.HOME_POSTAL_CODE;
                txtOfficeCountry.Text = invoice.OFFICE_COUNTRY;
                txtHomeCountry.Text = invoice.HOME_COUNTRY;

                if (invoice.TERMS_CONDITIONS_ID != null)
                {
                    TERMS_AND_CONDITIONS termsandconditions = TermsAndConditionsService.GetTACByID(
                        Convert.ToInt64(invoice.TERMS_CONDITIONS_ID));
                    if (termsandconditions != null)
                        txtTermsAndConditions.Text = termsandconditions.DESCRIPTION;
                }

                if (invoice.DESCRIPTION_ID != null)
                {
                    DESCRIPTION_DETAILS descriptondetails = DescriptionDetailService.GetDescriptionByID(
                        Convert.ToInt64(invoice.DESCRIPTION_ID));
                    if (descriptondetails != null)
                        txtDescriptions.Text = descriptondetails.DESCRIPTION;
                }

                // The table is built only when ViewState holds none, so an existing table is not
                // rebuilt.
                if (ViewState["Products"] == null)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn("ID"));
                    dt.Columns.Add(new DataColumn("ITEM_ID"));
                    dt.Columns.Add(new DataColumn("ITEM_DETAIL_ID"));
                    dt.Columns.Add(new DataColumn("ProductID"));
                    dt.Columns.Add(new DataColumn("ProductName"));
                    dt.Columns.Add(new DataColumn("ProductDescription"));
                    // Numeric columns are typed as double so that they can be summed and converted
                    // later; the other columns hold strings.
                    dt.Columns.Add(new DataColumn("GST", typeof(double)));
                    dt.Columns.Add(new DataColumn("Quantity", typeof(double)));
                    dt.Columns.Add(new DataColumn("Balance", typeof(double)));
                    dt.Columns.Add(new DataColumn("CurrentBalance", typeof(double)));
                    dt.Columns.Add(new DataColumn("Image"));
                    dt.Columns.Add(new DataColumn("UnitPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountPercent", typeof(double)));
                    dt.Columns.Add(new DataColumn("TotalPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountType"));
                    // GetItemListDataTable appends rows to dt and returns the same table, so
                    // dt.Rows.Count below is the number of line items.
                    ViewState["Products"] = GetItemListDataTable(invoice.ITEM_ID, dt);
                    rowIndex = dt.Rows.Count;
                }
            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        /// <summary>
        /// Loads the item details for the invoice's item ID and appends one row per detail,
        /// computing running balances for repeated products. The passed table is returned unchanged
        /// when the service returns null.
        /// </summary>
        private DataTable GetItemListDataTable(long? itemID, DataTable dt)
        {
            List<ITEM_DETAILS> itemdetails = ItemService.GetListItemDetailByItemID(itemID);
            if (itemdetails != null)
            {
                size = itemdetails.Count;
                // Column i holds detail i: row 0 is its product ID and row 1 its quantity.
                arr = new double[2, size];
                for (int i = 0; i < size; i++)
                {
                    arr[0, i] = itemdetails[i].PRODUCT_ID;
                    arr[1, i] = Convert.ToDouble((itemdetails[i].QUANTITY).ToString());
                }

                // Pairwise merge: the first occurrence of each product gathers the quantities of
                // all its later occurrences, which are set to 0. Example: products [5,7,5] with
                // quantities [2,1,3] become [5,1,0].
                for (int i = 0; i < size; i++)
                {
                    for (int j = i + 1; j < size; j++)
                    {
                        if (arr[0, i] == arr[0, j])
                        {
                            arr[1, i] += arr[1, j];
                            arr[1, j] = 0;
                        }
                    }
                }

                rowIndex = itemdetails.Count;
                for (int i = 0; i < itemdetails.Count; i++)
                {
                    ITEM_DETAILS item = itemdetails[i];
                    DataRow dr = dt.NewRow();
                    // The row ID equals its index in dt; updatevalue and the grid's data key both
                    // rely on this.
                    dr["ID"] = i;
                    dr["ITEM_ID"] = item.ITEM_ID;
                    dr["ITEM_DETAIL_ID"] = item.ITEM_DETAIL_ID;
                    dr["ProductID"] = item.PRODUCT_ID.ToString();
                    dr["ProductDescription"] = item.DESCRIPTION;
                    // A null GST is stored as 0.
                    dr["GST"] = (item.GST_PERCENT != null ? item.GST_PERCENT : 0);
                    dr["ProductName"] = item.PRODUCT_NAME;
                    dr["Quantity"] = item.QUANTITY;
                    // The first row of a product gets the stored balance plus its merged quantity;
                    // later duplicates add 0. Example: BALANCE 10 and merged quantity 5 give
                    // Balance 15, and a row quantity of 2 gives CurrentBalance 13.
                    dr["Balance"] = item.BALANCE + arr[1, i];
                    dr["CurrentBalance"] = item.BALANCE + arr[1, i] - item.QUANTITY;
                    // For a later row of the same product, this replaces both balances with a
                    // running value. Continuing the example, the third row (product 5, quantity 3)
                    // gets Balance 13 and CurrentBalance 10.
                    dr = updatevalue(dr, dt);
                    dr["Image"] = item.IMAGE;
                    dr["UnitPrice"] = item.UNIT_PRICE;
                    dr["DiscountPrice"] = item.DISCOUNT_PRICE;
                    dr["DiscountPercent"] = item.DISCOUNT_PERCENT;
                    // A nonzero percent means "Per", a nonzero price with zero percent means
                    // "Pri", and both zero fall back to "Per".
                    dr["DiscountType"] = (item.DISCOUNT_PERCENT != 0
                                             ? "Per"
                                             : item.DISCOUNT_PRICE != 0 ? "Pri" : "Per");
                    // The total is the stored PRICE; it is not recomputed here.
                    dr["TotalPrice"] = item.PRICE;
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// For each grid data row, scans the table for the row whose ID matches the item's "ID"
        /// data key and copies its values into the template controls. For the footer, it sums every
        /// TotalPrice.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                var productImage = (Image)dataItem.FindControl("productImage");
                var productName = (TextBox)dataItem.FindControl("txtProductName");
                var productDescription = (TextBox)dataItem.FindControl("txtProductDescription");
                var rbtnPercent = (RadButton)dataItem.FindControl("rbtnPercent");
                var rntxtGST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
                var rntxtUnitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
                var rbtnPrice = (RadButton)dataItem.FindControl("rbtnPrice");
                var rntxtQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
                var rntxtBalance = (RadNumericTextBox)dataItem.FindControl("rntxtBalance");
                var rntxtCurrentBalance = (RadNumericTextBox)dataItem.FindControl("rntxtCurrentBalance");
                var divDiscountPercent = (Panel)dataItem.FindControl("divDiscountPercent");
                var divDiscountPrice = (Panel)dataItem.FindControl("divDiscountPrice");
                var rntxtDiscountPercent = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                var rntxtDiscountPrice = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                var rntxtTotalPrice = (RadNumericTextBox)dataItem.FindControl("rntxtTotalPrice");
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        productImage.ImageUrl = dr["Image"].ToString();
                        productDescription.Text = dr["ProductDescription"].ToString();
                        // Values are formatted and parsed with the same en-US culture, so decimal
                        // separators agree whatever the server culture is.
                        rntxtGST.Value = convertCurrencyToDouble(Convert.ToString(dr["GST"], new CultureInfo("en-US")));
                        rntxtUnitPrice.Value = convertCurrencyToDouble(Convert.ToString(dr["UnitPrice"], new CultureInfo("en-US")));
                        // The builder only writes "Per" or "Pri", so exactly one of the two
                        // buttons ends up checked.
                        rbtnPrice.Checked = "Pri" == dr["DiscountType"].ToString();
                        rbtnPercent.Checked = "Per" == dr["DiscountType"].ToString();
                        rntxtQuantity.Value = Convert.ToDouble(dr["Quantity"].ToString());
                        rntxtBalance.Value = Convert.ToDouble(dr["Balance"].ToString());
                        rntxtCurrentBalance.Value = Convert.ToDouble(dr["CurrentBalance"].ToString());
                        rntxtDiscountPrice.Value = Convert.ToDouble(dr["DiscountPrice"].ToString());
                        rntxtDiscountPercent.Value = Convert.ToDouble(dr["DiscountPercent"].ToString());
                        // Only the panel for the active discount type is displayed.
                        if (dr["DiscountType"].ToString() == "Per")
                        {
                            divDiscountPercent.Style.Add("display", "block");
                            divDiscountPrice.Style.Add("display", "none");
                        }
                        else if (dr["DiscountType"].ToString() == "Pri")
                        {
                            divDiscountPercent.Style.Add("display", "none");
                            divDiscountPrice.Style.Add("display", "block");
                        }

                        rntxtTotalPrice.Value = Convert.ToDouble(dr["TotalPrice"].ToString());
                        break;
                    }
                }
            }
            else if (e.Item is GridFooterItem)
            {
                double? sum = 0;
                GridFooterItem footeritem = (GridFooterItem)e.Item;
                RadNumericTextBox tprice = footeritem["TotalPrice"].FindControl("rntxtTotalPriceFooter") as RadNumericTextBox;
                // With no footer box or no table, the footer total is left unset. Example: row
                // totals 12.5 and 7.5 give 20.
                if (tprice != null && dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                        sum += Convert.ToDouble((dr["TotalPrice"]).ToString());
                    tprice.Value = sum;
                }
            }
        }

        /// <summary>
        /// An empty string gives 0. Other input is parsed as en-US, allowing a decimal point,
        /// thousands separators and a currency symbol, so "$1,234.50" gives 1234.5. A leading sign
        /// is not among the allowed styles, so negative text throws.
        /// </summary>
        private double? convertCurrencyToDouble(string str)
        {
            if (str != "")
                return double.Parse(str, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
                                         NumberStyles.AllowCurrencySymbol, new CultureInfo("en-US"));
            return 0;
        }

        /// <summary>
        /// Multiplies price by quantity, adds the GST percentage, then applies a percent discount
        /// if present, otherwise a fixed one, and clamps to 0. Example: 10 × 3 = 30, plus 10% GST
        /// is 33, less 10% is 29.7. A null unit price, quantity or GST makes the result null.
        /// </summary>
        private double? getTotalPrice(double? unitprice, double? quantity, double? discountper, double? discountpri, double? gst)
        {
            double? total = (unitprice * quantity);
            total = total + (total * gst / 100);
            if (discountper != null)//get % amount
                total = total - (total * discountper / 100);
            else if (discountpri != null)//get $ amount
                total = total - discountpri;
            if (total < 0)
                total = 0;
            return total;
        }

        /// <summary>
        /// Scans backwards from the row just before dr's ID for the nearest earlier row with the
        /// same ProductID. That row's CurrentBalance becomes dr's Balance, and dr's own quantity is
        /// subtracted from it. With no match, dr is returned unchanged. This relies on earlier rows
        /// already sitting in dt at indexes equal to their IDs.
        /// </summary>
        private DataRow updatevalue(DataRow dr, DataTable dt)
        {
            if (dt != null)
            {
                for (int i = Convert.ToInt32(dr["ID"].ToString()) - 1; i >= 0; i--)
                {
                    if (dt.Rows[i]["ProductID"].ToString() == dr["ProductID"].ToString())
                    {
                        dr["Balance"] = Convert.ToDouble(dt.Rows[i]["CurrentBalance"]);

                        dr["CurrentBalance"] = (Convert.ToDouble(dr["Balance"].ToString()) -
                                                 Convert.ToDouble(dr["Quantity"].ToString()));
                        break;
                    }
                }
            }
            return dr;
        }

        /// <summary>
        /// Narrows the page-size dropdown in the grid pager to 50 pixels.
        /// </summary>
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem gridPage = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)gridPage.FindControl("PageSizeComboBox");
                combo.Width = Unit.Pixel(50);
            }
        }

        /// <summary>
        /// The grid always binds to the ViewState table, so paging and rebinding never call the
        /// services again.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadGrid1.DataSource = dt;
        }
        #endregion

        #region Class Members

        private long? assignedToID = null;
        private string prevPage = string.Empty;
        private USER user;
        /// <summary>
        /// Scratch matrix of product IDs and merged quantities, filled and read only inside
        /// GetItemListDataTable.
        /// </summary>
        double[,] arr;
        Int32 size;
        /// <summary>
        /// Set to the number of line-item rows once the table is built.
        /// </summary>
        Int32 rowIndex = 0;
        private string requestEdit = string.Empty;
        private string itemID = string.Empty;
        private ROLE r;
        private Int64 InvID;

        #endregion
    }
}
