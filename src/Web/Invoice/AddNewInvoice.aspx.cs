/*
 * Builds a new invoice from a header form and an editable product grid, then passes both to
 * InvoiceService.AddNewInvoice. The line items live in a DataTable stored in ViewState under
 * "Products". RadGrid1 binds to it through NeedDataSource, ItemDataBound copies each row into the
 * template controls, and the TextChanged handlers and saveallvaluebeforeventfire write edited
 * values back. Rows for the same product are chained: a later row's Balance starts from an earlier
 * row's CurrentBalance, so Delete, Clear and product selection walk forward through the table to
 * give back or deduct quantities. Saving reads the grid controls in GetItemList, sums the line
 * prices into the ITEM total and records draft or final through Saved_state.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Configuration;
using System.Data;
using CRM.Business;
using CRM.DataAccess.Entities;
using System.Globalization;
using CRM.Business.Services;

namespace Web.Invoice
{
    public partial class AddNewInvoice : System.Web.UI.Page
    {
        /// <summary>
        /// Referrer captured on the first GET; a field does not outlive the request, so the value
        /// that survives postbacks is the copy in hdntxtPrevPage.
        /// </summary>
        string prevPage = string.Empty;
        Nullable<long> assignedtoID = null;
        /// <summary>
        /// Signed-in user read from Session["User"] on every request; addNewInvoice dereferences it
        /// and r without checks, so both must be set before a save handler runs.
        /// </summary>
        private USER user = null;
        /// <summary>
        /// Role fetched by user.ROLE_ID; its IS_MANAGER flag, together with user.IS_ADMIN, decides
        /// whether the assignee can be picked or is forced to the current user.
        /// </summary>
        private ROLE r = null;
        /// <summary>
        /// Next ID to give a new grid row, kept in ViewState so it survives postbacks, reading 0
        /// when unset. AddRow increments it and Delete decrements it while renumbering later rows,
        /// so IDs stay equal to row positions 0..n-1. The forward and backward loops that index
        /// ProductTable.Rows by ID depend on this.
        /// </summary>
        private int rowIndex { get { return (int?)ViewState["rowIndex"] ?? 0; } set { ViewState["rowIndex"] = value; } }
        /// <summary>
        /// Running total filled by ItemDataBound as data rows bind and written into the footer box;
        /// the page object is new on each request, so it starts at 0 each time.
        /// </summary>
        Nullable<double> sum = 0;
        /// <summary>
        /// False for a draft, true for a final save; the button handlers set it before
        /// addNewInvoice copies it into SAVED_STATE.
        /// </summary>
        bool Saved_state = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Reset on every request so a value can only come from the button handler that runs
            // later in the same request.
            Saved_state = false;
            // With no session user, a first GET renders without the setup below, while a postback
            // is redirected to the login page.
            user = (CRM.DataAccess.Entities.USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            // The rest runs only on the first GET; postbacks rely on ViewState for the product
            // table and rowIndex, and on control state for the combos.
            if (IsPostBack) return;

            assignedtoID = null;

            //Cac thao tac xu ly tra ve gia tri pre page
            if (Request.UrlReferrer != null)
            {
                // The referrer can be absent, for example when the page is opened directly, in
                // which case the hidden field keeps its default.
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            if (user != null)
            {
                //Khoi tao lai index
                rowIndex = 0;
                // This key is separate from "Products", which holds the grid table checked just
                // below.
                ViewState["Product"] = null;

                // Ordinary users cannot choose an assignee: the picker is hidden and addNewInvoice
                // applies the same admin-or-manager test to assign the invoice to them.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    ddlAssignedTo.Visible = false;
                    divAssignTo.Visible = false;
                    assignedtoID = user.ID;
                }

                //VIEW STATE
                if (ViewState["Products"] == null)
                {
                    // The numeric columns are typed Double so they hold numbers, while ID,
                    // ProductID, ProductName, ProductDescription, Image and DiscountType get the
                    // default string type. This is why rows are matched by comparing ToString()
                    // values and why ProductID can take the hidden field's text directly.
                    DataTable ProductTable = new DataTable();
                    ProductTable.Columns.Add(new DataColumn("ID"));
                    ProductTable.Columns.Add(new DataColumn("ProductID"));
                    ProductTable.Columns.Add(new DataColumn("ProductName"));
                    ProductTable.Columns.Add(new DataColumn("ProductDescription"));
                    ProductTable.Columns.Add(new DataColumn("GST", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("Quantity", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("Balance", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("CurrentBalance", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("Image"));
                    ProductTable.Columns.Add(new DataColumn("UnitPrice", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("DiscountPrice", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("DiscountPercent", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("TotalPrice", System.Type.GetType("System.Double")));
                    ProductTable.Columns.Add(new DataColumn("DiscountType"));
                    // The table starts with one blank row, so the grid always shows an editable
                    // line on first load.
                    ViewState["Products"] = AddRow(ProductTable);
                }

                // The combos are filled only on the first GET; their items persist through
                // postbacks in control state.
                LoadAllUser();
                LoadAllTAC();
                LoadInvoiceStatus();
                LoadAllDescription();

                // Starts the print flag at "0" for the page's client script.
                hdntxtPrint.Value = "0";
            }
        }

        /// <summary>
        /// Appends a blank line: ProductID -1, a placeholder image, percent discount mode and zero
        /// amounts. It uses rowIndex as the ID and then increments it. Example: with rows 0 and 1
        /// present, rowIndex is 2, so the new row gets ID 2 and rowIndex becomes 3.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow ProductRow = dt.NewRow();
            ProductRow["ID"] = rowIndex;
            ProductRow["ProductID"] = -1;
            ProductRow["ProductDescription"] = "";
            ProductRow["GST"] = 0;
            ProductRow["ProductName"] = "";
            ProductRow["Quantity"] = 0;
            ProductRow["Balance"] = 0;
            ProductRow["CurrentBalance"] = 0;
            ProductRow["Image"] = "../ProductImages/no_image_for_this_product.gif";
            ProductRow["UnitPrice"] = 0;
            ProductRow["DiscountPrice"] = 0;
            ProductRow["DiscountPercent"] = 0;
            ProductRow["DiscountType"] = "Per";
            ProductRow["TotalPrice"] = 0;
            dt.Rows.Add(ProductRow);
            rowIndex++;
            return dt;
        }

        /// <summary>
        /// Copies the header form into a new INVOICE, collects the line items through GetItemList
        /// and calls the service. It returns the service's code, where 1 is treated as success;
        /// only then is Invoice.ID, which the service must have filled, written to hdntxtInvoiceID
        /// for the print link.
        /// </summary>
        private int addNewInvoice()
        {
            DateTime time = DateTime.Now;
            CRM.DataAccess.Entities.INVOICE Invoice = new CRM.DataAccess.Entities.INVOICE();
            string invoicenumberFormat = ConfigurationManager.AppSettings["InvoiceNumberFormat"];
            // The number is the configured prefix followed by hour, minute and millisecond, with
            // no padding. Example: with prefix "INV" at 9:05 and 7 ms, this gives "INV957".
            Invoice.INVOICE_NUMBER = invoicenumberFormat + time.Hour + time.Minute + time.Millisecond;
            Invoice.CUSTOMER_NO = txtCustomerNo.Text.Trim();
            // An empty hidden field leaves CONTACT_ID unset; any other text must parse as a long,
            // or Convert throws.
            if (hdntxtConID.Value != "") Invoice.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);
            Invoice.SAVED_STATE = Saved_state;
            Invoice.INVOICE_DATE = dpInvoiceDate.SelectedDate;
            Invoice.DUE_DATE = dpDueDate.SelectedDate;
            // When no due date is picked, it falls back to the current time, the same instant used
            // for the entry and modified stamps.
            if (!Invoice.DUE_DATE.HasValue) Invoice.DUE_DATE = time;
            Invoice.DATE_ENTERED = time;
            Invoice.DATE_MODIFIED = time;
            Invoice.PURCHASE_ORDER = txtPurchaseOrder.Text.Trim();
            Invoice.SALES_COMMISSION = rntxtCommission.Value;
            if (hdntxtOrgID.Value != "") Invoice.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            // "-1" is the placeholder item that LoadInvoiceStatus inserts, so picking it leaves
            // STATUS_ID unset; the description and terms combos below follow the same rule.
            if (ddlStatus.SelectedValue != "-1") Invoice.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedValue);
            // The same admin-or-manager test as in Page_Load, re-evaluated here so the assignee
            // never comes from the hidden picker for ordinary users.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                Invoice.ASSIGNED_TO = user.ID;
            else
            {
                // With nothing selected in the picker, the invoice is saved unassigned.
                if (ddlAssignedTo.SelectedItem == null) Invoice.ASSIGNED_TO = null;
                else
                    Invoice.ASSIGNED_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }

            Invoice.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            Invoice.HOME_ADDRESS = txtHomeAddress.Text.Trim();
            Invoice.OFFICE_CITY = txtOfficeCity.Text.Trim();
            Invoice.HOME_CITY = txtHomeCity.Text.Trim();
            Invoice.OFFICE_STATE = txtOfficeState.Text.Trim();
            Invoice.HOME_STATE = txtHomeState.Text.Trim();
            Invoice.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            Invoice.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            Invoice.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            Invoice.HOME_COUNTRY = txtHomeCountry.Text.Trim();
            Invoice.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            Invoice.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            if (ddlDescriptions.SelectedValue != "-1") Invoice.DESCRIPTION_ID = Convert.ToInt64(ddlDescriptions.SelectedValue);
            if (ddlTermsAndConditions.SelectedValue != "-1") Invoice.TERMS_CONDITIONS_ID = Convert.ToInt64(ddlTermsAndConditions.SelectedValue);

            // The ITEM is passed by ref so that GetItemList can set its TOTAL_PRICE to the sum of
            // the line prices.
            CRM.DataAccess.Entities.ITEM Item = new CRM.DataAccess.Entities.ITEM();
            Item.DATE_CREATED = time;
            List<CRM.DataAccess.Entities.ITEM_DETAIL> itemdetaillst = GetItemList(ref Item);

            // The invoice, the item header and the detail list are saved together in one call.
            int ret = CRM.Business.Services.InvoiceService.AddNewInvoice(Invoice, Item, itemdetaillst);

            if (ret == 1)
            {
                hdntxtInvoiceID.Value = Invoice.ID.ToString();
            }
            return ret;
        }

        /// <summary>
        /// Fills the description and terms text boxes from the chosen records. Both combos are
        /// checked whichever one raised the event, and a combo left on the "-1" placeholder leaves
        /// its text box unchanged.
        /// </summary>
        protected void SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlDescriptions.SelectedValue != "-1")
            {
                DESCRIPTION_DETAILS desc = CRM.Business.Services.DescriptionDetailService.GetDescriptionByID(Convert.ToInt64(ddlDescriptions.SelectedValue));
                txtDescriptions.Text = desc.DESCRIPTION;
            }

            if (ddlTermsAndConditions.SelectedValue != "-1")
            {
                TERMS_AND_CONDITIONS tac = CRM.Business.Services.TermsAndConditionsService.GetTACByID(Convert.ToInt64(ddlTermsAndConditions.SelectedValue));
                txtTermsAndConditions.Text = tac.DESCRIPTION;
            }
        }

        /// <summary>
        /// Saves with SAVED_STATE false. On success, the client shows a message and then goes to
        /// the invoice list; otherwise an error message is shown.
        /// </summary>
        protected void btn_SaveAsDraft_Click(object sender, EventArgs e)
        {
            Saved_state = false;
            // Rebinds from the ViewState table before addNewInvoice reads the grid.
            RadGrid1.Rebind();
            int ret = addNewInvoice();
            if (ret == 1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new Invoice successful !','Invoices.aspx');");
            else RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new invoice !');");
        }

        /// <summary>
        /// Saves with SAVED_STATE true and, on success, asks on the client whether to open the
        /// invoice report, using the ID that addNewInvoice stored in hdntxtInvoiceID.
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            Saved_state = true;
            RadGrid1.Rebind();
            int ret = addNewInvoice();
            if (ret == 1)
            {
                // The report link is built from the hidden field because the INVOICE object stays
                // local to addNewInvoice.
                string url = "InvoiceReport.aspx?InvoiceID=" + hdntxtInvoiceID.Value;
                // The confirm script receives the report URL and the list page as its two targets.
                ScriptManager.RegisterStartupScript(this, typeof(string), "Print", "radConfirmPrint('Do you want to print it now? !','" + url + "','Invoices.aspx');", true);
            }
            else RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new invoice !');");
        }

        //Ham xu ly lay danh sach cac sp
        private List<CRM.DataAccess.Entities.ITEM_DETAIL> GetItemList(ref CRM.DataAccess.Entities.ITEM i)
        {
            // Builds the detail list from the grid's controls rather than from the ViewState
            // table. Paging is switched off and the grid rebound so Items holds every row, not
            // just the current page; paging is restored and the grid rebound before returning.
            List<CRM.DataAccess.Entities.ITEM_DETAIL> item_detaillst = new List<ITEM_DETAIL>();
            RadGrid1.AllowPaging = false;
            RadGrid1.Rebind();
            // A local total that hides the field of the same name. An empty total box gives a null
            // PRICE, and nullable addition then makes the whole sum null.
            double? sum = 0;
            foreach (GridDataItem items in RadGrid1.Items)
            {
                RadNumericTextBox product_quantity = (RadNumericTextBox)items.FindControl("rntxtQuantity");
                RadNumericTextBox product_totalprice = (RadNumericTextBox)items.FindControl("rntxtTotalPrice");
                RadNumericTextBox product_discountper = (RadNumericTextBox)items.FindControl("rntxtDiscountPercent");
                RadNumericTextBox product_discountpri = (RadNumericTextBox)items.FindControl("rntxtDiscountPrice");
                RadNumericTextBox product_gst = (RadNumericTextBox)items.FindControl("rntxtGST");
                RadNumericTextBox product_unitprice = (RadNumericTextBox)items.FindControl("rntxtUnitPrice");
                RadButton rbtnPercent = (RadButton)items.FindControl("rbtnPercent");

                ITEM_DETAIL item_detail = new ITEM_DETAIL();
                // Blank lines that never had a product chosen still keep ProductID -1 from AddRow
                // and are added to the list with that ID.
                item_detail.PRODUCT_ID = Convert.ToInt64(items.GetDataKeyValue("ProductID"));
                item_detail.QUANTITY = product_quantity.Value;
                item_detail.PRICE = product_totalprice.Value;
                // Only the discount kind selected by the percent toggle is kept; the other is
                // stored as 0. Example: in price mode with 5 entered, DISCOUNT_PERCENT is 0 and
                // DISCOUNT_PRICE is 5.
                item_detail.DISCOUNT_PERCENT = rbtnPercent.Checked ? product_discountper.Value : 0;
                item_detail.DISCOUNT_PRICE = rbtnPercent.Checked ? 0 : product_discountpri.Value;
                item_detail.GST = product_gst.Value;
                item_detail.UNIT_PRICE = product_unitprice.Value;
                sum = sum + item_detail.PRICE;
                item_detaillst.Add(item_detail);
            }
            // Writes the line total back through the ref parameter; with no grid rows it stays 0.
            i.TOTAL_PRICE = sum;
            RadGrid1.AllowPaging = true;
            RadGrid1.Rebind();
            return item_detaillst;
        }

        /// <summary>
        /// The grid always binds to the ViewState table, so every Rebind shows its current state.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadGrid1.DataSource = ProductTable;
        }

        /// <summary>
        /// Handles the Delete and Clear row commands. Both give back the row's quantity to later
        /// rows of the same product and then persist the table and rebind.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem gdi = e.Item as GridDataItem;
            // Each later row with the same product gets the deleted quantity added to its Balance,
            // and its CurrentBalance is recomputed. Example: the deleted row has Quantity 3, and a
            // later row has Balance 5 and Quantity 4; it becomes Balance 8 and CurrentBalance 4.
            // If the balance is not enough, Quantity is capped to Balance.
            if (e.CommandName == "Delete")
            {
                DataTable ProductTable = (DataTable)ViewState["Products"];
                DataRow deleteRow = null;
                foreach (DataRow item in ProductTable.Rows)
                {
                    if (item["ID"].ToString() == gdi.GetDataKeyValue("ID").ToString())
                    {
                        //Lay thong tin can update cho cac sp khac
                        if (ProductTable != null)
                        {
                            // The loop starts at ID+1 and treats the ID as a row position, which
                            // holds only while IDs equal positions.
                            for (int i = Convert.ToInt32(item["ID"].ToString()) + 1; i < ProductTable.Rows.Count; i++)
                            {
                                if (ProductTable.Rows[i]["ProductID"].ToString() == item["ProductID"].ToString())
                                {
                                    ProductTable.Rows[i]["Balance"] = Convert.ToDouble(ProductTable.Rows[i]["Balance"]) + Convert.ToDouble(item["Quantity"].ToString());
                                    double tmp = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString()) - Convert.ToDouble(ProductTable.Rows[i]["Quantity"].ToString());
                                    if (tmp > 0)
                                        ProductTable.Rows[i]["CurrentBalance"] = tmp;
                                    else
                                    {
                                        ProductTable.Rows[i]["CurrentBalance"] = 0;
                                        ProductTable.Rows[i]["Quantity"] = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString());
                                    }
                                }
                                // Every later row is renumbered, whether or not it shares the
                                // product, so IDs keep matching positions once the row is removed.
                                ProductTable.Rows[i]["ID"] = Convert.ToDouble(ProductTable.Rows[i]["ID"].ToString()) - 1;
                            }
                        }
                        // The row is removed after the loop, because removing it inside the
                        // foreach would change the collection being enumerated.
                        deleteRow = item;
                        break;
                    }
                }
                if (deleteRow != null)
                {
                    ProductTable.Rows.Remove(deleteRow);
                    // Keeps the next new ID equal to the row count after the removal.
                    rowIndex--;
                }
                // Commits the edits and writes the table back to ViewState before rebinding, so
                // the next postback starts from this state.
                ProductTable.AcceptChanges();
                ViewState["Products"] = ProductTable;
                RadGrid1.DataSource = ProductTable;
                RadGrid1.DataBind();
            }
            // Clear gives back the quantity the same way Delete does, but keeps the row and its ID
            // and resets its fields to AddRow's defaults, so no renumbering is needed.
            if (e.CommandName == "Clear")
            {
                DataTable ProductTable = (DataTable)ViewState["Products"];
                foreach (DataRow item in ProductTable.Rows)
                {
                    if (item["ID"].ToString() == gdi.GetDataKeyValue("ID").ToString())
                    {
                        if (ProductTable != null)
                        {
                            for (int i = Convert.ToInt32(item["ID"].ToString()) + 1; i < ProductTable.Rows.Count; i++)
                            {
                                if (ProductTable.Rows[i]["ProductID"].ToString() == item["ProductID"].ToString())
                                {
                                    ProductTable.Rows[i]["Balance"] = Convert.ToDouble(ProductTable.Rows[i]["Balance"]) + Convert.ToDouble(item["Quantity"].ToString());
                                    double tmp = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString()) - Convert.ToDouble(ProductTable.Rows[i]["Quantity"].ToString());
                                    if (tmp > 0)
                                        ProductTable.Rows[i]["CurrentBalance"] = tmp;
                                    else
                                    {
                                        ProductTable.Rows[i]["CurrentBalance"] = 0;
                                        ProductTable.Rows[i]["Quantity"] = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString());
                                    }
                                }
                            }
                        }
                        // Resetting ProductID to -1 unlinks the row from its product, so later
                        // chain walks no longer match it.
                        item["ProductID"] = -1;
                        item["ProductDescription"] = "";
                        item["GST"] = 0;
                        item["ProductName"] = "";
                        item["Quantity"] = 0;
                        item["Balance"] = 0;
                        item["CurrentBalance"] = 0;
                        item["Image"] = "../ProductImages/no_image_for_this_product.gif";
                        item["UnitPrice"] = 0;
                        item["DiscountPrice"] = 0;
                        item["DiscountPercent"] = 0;
                        item["DiscountType"] = "Per";
                        item["TotalPrice"] = 0;
                        break;
                    }
                }
                ProductTable.AcceptChanges();
                ViewState["Products"] = ProductTable;
                RadGrid1.DataSource = ProductTable;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// Fills each data row's template controls from the table row with the same ID and sets
        /// which discount panel is visible. The footer then shows the sum of the line totals
        /// gathered from the data rows bound before it.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                Image image = (Image)dataItem.FindControl("productImage");
                TextBox product_Des = (TextBox)dataItem.FindControl("txtProductDescription");
                RadNumericTextBox product_GST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
                RadNumericTextBox product_unitprice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
                RadButton percent = (RadButton)dataItem.FindControl("rbtnPercent");
                RadButton price = (RadButton)dataItem.FindControl("rbtnPrice");
                RadNumericTextBox product_quantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
                RadNumericTextBox product_balance = (RadNumericTextBox)dataItem.FindControl("rntxtBalance");
                RadNumericTextBox product_currentbalance = (RadNumericTextBox)dataItem.FindControl("rntxtCurrentBalance");
                Panel divper = (Panel)dataItem.FindControl("divDiscountPercent");
                Panel divpri = (Panel)dataItem.FindControl("divDiscountPrice");
                RadNumericTextBox product_discountper = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                RadNumericTextBox product_discountpri = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                RadNumericTextBox product_totalprice = (RadNumericTextBox)dataItem.FindControl("rntxtTotalPrice");

                // Each editable box passes its row's item index to the client Select function when
                // clicked.
                product_quantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                product_discountper.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                product_discountpri.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                product_GST.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                product_unitprice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");

                foreach (DataRow item in ProductTable.Rows)
                {
                    if (item["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        image.ImageUrl = item["Image"].ToString();
                        product_Des.Text = item["ProductDescription"].ToString();
                        // GST and unit price are formatted and re-parsed under en-US, so the
                        // decimal point round-trips the same way whatever the server culture.
                        // Example: 12.5 gives "12.5", which parses back to 12.5.
                        product_GST.Value = convertCurrencyToDouble(Convert.ToString(item["GST"], new CultureInfo("en-US")));
                        product_unitprice.Value = convertCurrencyToDouble(Convert.ToString(item["UnitPrice"], new CultureInfo("en-US")));
                        // The stored "Pri" or "Per" code sets the two discount toggles; any other
                        // value leaves both unchecked.
                        price.Checked = item["DiscountType"].ToString() == "Pri" ? true : false;
                        percent.Checked = item["DiscountType"].ToString() == "Per" ? true : false;
                        product_quantity.Value = Convert.ToDouble(item["Quantity"].ToString());
                        product_balance.Value = Convert.ToDouble(item["Balance"].ToString());
                        product_currentbalance.Value = Convert.ToDouble(item["CurrentBalance"].ToString());
                        product_discountpri.Value = Convert.ToDouble(item["DiscountPrice"].ToString());
                        product_discountper.Value = Convert.ToDouble(item["DiscountPercent"].ToString());
                        // Only the panel for the active discount kind is displayed. A DiscountType
                        // that is neither code adds no display style to either panel.
                        if (item["DiscountType"].ToString() == "Per")
                        {
                            divper.Style.Add("display", "block");
                            divpri.Style.Add("display", "none");
                        }
                        else if (item["DiscountType"].ToString() == "Pri")
                        {
                            divper.Style.Add("display", "none");
                            divpri.Style.Add("display", "block");
                        }
                        product_totalprice.Value = Convert.ToDouble(item["TotalPrice"].ToString());
                        // A null total box value would make the running sum null through nullable
                        // addition.
                        sum = sum + product_totalprice.Value;
                        break;
                    }
                }
            }
            else if (e.Item is GridFooterItem)
            {
                // The footer is bound after the data rows, so sum already holds their totals here.
                GridFooterItem gfi = (GridFooterItem)e.Item;
                (gfi["TotalPrice"].FindControl("rntxtTotalPriceFooter") as RadNumericTextBox).Value = sum;
            }
        }

        /// <summary>
        /// Computes unit price times quantity, adds GST as a percentage, then applies one discount:
        /// the percent if it is non-null and non-zero, otherwise the fixed price. The result is
        /// floored at 0. Example: 10 × 3 = 30, plus 10% GST = 33; a 20% discount gives 26.4, or a
        /// price discount of 5 gives 28. A null unit price, quantity or GST makes the result null.
        /// </summary>
        private Nullable<double> getTotalPrice(Nullable<double> unitprice, Nullable<double> quantity, Nullable<double> discountper, Nullable<double> discountpri, Nullable<double> gst)
        {
            Nullable<double> totalprice = unitprice * quantity;
            totalprice = totalprice + (totalprice * gst) / 100;
            if (discountper != null && discountper != 0)
                totalprice = totalprice - (totalprice * discountper) / 100;
            else
                if (discountpri != null)
                    totalprice = totalprice - discountpri;
            if (totalprice < 0) totalprice = 0;
            return totalprice;
        }

        /// <summary>
        /// Copies every visible row's control values into the matching table row and recomputes its
        /// total, so edits not yet stored by a TextChanged handler survive the rebind done by
        /// setProductInfo. Empty boxes are stored as 0.
        /// </summary>
        private DataTable saveallvaluebeforeventfire(DataTable dt)
        {
            foreach (GridDataItem items in RadGrid1.Items)
            {
                TextBox product_Des = (TextBox)items.FindControl("txtProductDescription");
                RadNumericTextBox product_GST = (RadNumericTextBox)items.FindControl("rntxtGST");
                Image productImage = (Image)items.FindControl("productImage");
                RadNumericTextBox product_unitprice = (RadNumericTextBox)items.FindControl("rntxtUnitPrice");
                RadNumericTextBox product_quantity = (RadNumericTextBox)items.FindControl("rntxtQuantity");
                RadNumericTextBox product_balance = (RadNumericTextBox)items.FindControl("rntxtBalance");
                RadNumericTextBox product_currentbalance = (RadNumericTextBox)items.FindControl("rntxtCurrentBalance");
                RadNumericTextBox product_discountper = (RadNumericTextBox)items.FindControl("rntxtDiscountPercent");
                RadNumericTextBox product_discountpri = (RadNumericTextBox)items.FindControl("rntxtDiscountPrice");
                RadNumericTextBox product_totalprice = (RadNumericTextBox)items.FindControl("rntxtTotalPrice");
                RadButton percent = (RadButton)items.FindControl("rbtnPercent");
                foreach (DataRow item in dt.Rows)
                {
                    if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                    {
                        item["UnitPrice"] = product_unitprice.Value ?? 0;
                        item["GST"] = product_GST.Value ?? 0;
                        item["Quantity"] = product_quantity.Value ?? 0;
                        item["Balance"] = product_balance.Value ?? 0;
                        item["CurrentBalance"] = product_currentbalance.Value ?? 0;
                        // The unused discount is zeroed, so later getTotalPrice calls that receive
                        // both discount values apply only the active one.
                        item["DiscountType"] = percent.Checked ? "Per" : "Pri";
                        item["DiscountPrice"] = percent.Checked ? 0 : product_discountpri.Value ?? 0;
                        item["DiscountPercent"] = percent.Checked ? product_discountper.Value ?? 0 : 0;
                        Nullable<double> tp = new Nullable<double>(0);
                        // Only the active discount is passed, with null for the other, so
                        // getTotalPrice cannot pick the wrong kind.
                        if (percent.Checked)
                            tp = getTotalPrice(product_unitprice.Value, product_quantity.Value, product_discountper.Value, null, product_GST.Value);
                        else
                            tp = getTotalPrice(product_unitprice.Value, product_quantity.Value, null, product_discountpri.Value, product_GST.Value);
                        // "Totalprice" reaches the TotalPrice column because DataTable column
                        // lookup by name falls back to a case-insensitive match.
                        item["Totalprice"] = tp ?? 0;
                        break;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Applies the product chosen in the search window, whose details arrive in the hidden
        /// fields, to the row at index hdntxtCurrentRow. It first saves all control values, gives
        /// the row's old quantity back to later rows of the old product, and writes the new product
        /// fields. It then takes the balance from the nearest earlier row of the same product, or
        /// from hdntxtProductBalance, and deducts the quantity from later rows of the new product.
        /// </summary>
        private void setProductInfo()
        {
            // The index is into the grid's current Items; it must parse as an integer within
            // range, or this line throws.
            GridDataItem items = RadGrid1.Items[Convert.ToInt32(hdntxtCurrentRow.Value)];
            DataTable ProductTable = (DataTable)ViewState["Products"];
            ProductTable = saveallvaluebeforeventfire(ProductTable);
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    //Lay gia tri current balance may row truc ve day
                    for (int i = Convert.ToInt32(item["ID"].ToString()) + 1; i < ProductTable.Rows.Count; i++)
                    {
                        if (ProductTable.Rows[i]["ProductID"].ToString() == item["ProductID"].ToString())
                        {
                            ProductTable.Rows[i]["Balance"] = Convert.ToDouble(ProductTable.Rows[i]["Balance"]) + Convert.ToDouble(item["Quantity"].ToString());
                            double tmp = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString()) - Convert.ToDouble(ProductTable.Rows[i]["Quantity"].ToString());
                            if (tmp > 0)
                                ProductTable.Rows[i]["CurrentBalance"] = tmp;
                            else
                            {
                                ProductTable.Rows[i]["CurrentBalance"] = 0;
                                ProductTable.Rows[i]["Quantity"] = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString());
                            }
                        }
                    }

                    //Update thong tin nhu binh thuong
                    item["Image"] = hdntxtProductImage.Value;
                    // The new product's fields come from the hidden fields the search window
                    // filled; GST and unit price are parsed as en-US currency text.
                    item["ProductID"] = hdntxtProductID.Value;
                    item["ProductName"] = hdntxtProductName.Value;
                    item["ProductDescription"] = hdntxtProductDes.Value;
                    item["GST"] = convertCurrencyToDouble(hdntxtProductGST.Value);
                    item["UnitPrice"] = convertCurrencyToDouble(hdntxtProductUnitPrice.Value);
                    //Lay thong tin cua balance va current balance cua rows phia tren

                    bool found = false;
                    if (ProductTable != null)
                    {
                        // Walks backwards to the nearest earlier row with the same product, whose
                        // CurrentBalance is the stock left for this row.
                        for (int i = Convert.ToInt32(item["ID"].ToString()) - 1; i >= 0; i--)
                        {
                            if (ProductTable.Rows[i]["ProductID"].ToString() == item["ProductID"].ToString())
                            {
                                item["Balance"] = Convert.ToDouble(ProductTable.Rows[i]["CurrentBalance"]);
                                // Example: the earlier row has CurrentBalance 6 and this row has
                                // Quantity 8; tmp is -2, so CurrentBalance becomes 0 and Quantity
                                // is capped to 6.
                                double tmp = Convert.ToDouble(item["Balance"].ToString()) - Convert.ToDouble(item["Quantity"].ToString());
                                if (tmp > 0)
                                {
                                    item["CurrentBalance"] = tmp;
                                }
                                else
                                {
                                    item["CurrentBalance"] = 0;
                                    item["Quantity"] = Convert.ToDouble(item["Balance"].ToString());
                                }
                                found = true;
                                break;
                            }
                        }
                    }
                    // For the first row of this product, stock comes from the window's balance
                    // field. Example: Balance 10 and Quantity 4 give CurrentBalance 6; Quantity 12
                    // would be capped to 10.
                    if (!found)
                    {
                        item["Balance"] = Convert.ToDouble(hdntxtProductBalance.Value);
                        if (Convert.ToDouble(item["Quantity"].ToString()) > Convert.ToDouble(item["Balance"].ToString()))
                        {
                            item["Quantity"] = Convert.ToDouble(item["Balance"].ToString());
                            item["CurrentBalance"] = 0;
                        }
                        else
                        {
                            item["CurrentBalance"] = Convert.ToDouble(item["Balance"].ToString()) - Convert.ToDouble(item["Quantity"].ToString());
                        }
                    }

                    // Both discount values are passed; saveallvaluebeforeventfire has already
                    // zeroed the inactive one, so getTotalPrice applies the intended one.
                    Nullable<double> tp = getTotalPrice(Convert.ToDouble(item["UnitPrice"].ToString()), Convert.ToDouble(item["Quantity"].ToString()), Convert.ToDouble(item["DiscountPercent"].ToString()), Convert.ToDouble(item["DiscountPrice"].ToString()), Convert.ToDouble(item["GST"].ToString()));
                    item["Totalprice"] = tp;
                    if (ProductTable != null)
                    {
                        // Deducts this row's quantity from each later row of the same product.
                        // Example: a later row with Balance 10 and Quantity 8, when this row takes
                        // 4, gets tmp1 6 and tmp2 -2, so it becomes Balance 6, CurrentBalance 0
                        // and Quantity 6, and its total is recomputed. If tmp1 is not positive,
                        // that row is zeroed entirely.
                        for (int i = Convert.ToInt32(item["ID"].ToString()) + 1; i < ProductTable.Rows.Count; i++)
                        {
                            if (ProductTable.Rows[i]["ProductID"].ToString() == item["ProductID"].ToString())
                            {
                                double tmp1 = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString()) - Convert.ToDouble(item["Quantity"].ToString());
                                double tmp2 = tmp1 - Convert.ToDouble(ProductTable.Rows[i]["Quantity"].ToString());
                                if (tmp1 > 0)
                                {
                                    ProductTable.Rows[i]["Balance"] = tmp1;
                                    if (tmp2 > 0)
                                        ProductTable.Rows[i]["CurrentBalance"] = tmp2;
                                    else
                                    {
                                        ProductTable.Rows[i]["CurrentBalance"] = 0;
                                        ProductTable.Rows[i]["Quantity"] = Convert.ToDouble(ProductTable.Rows[i]["Balance"].ToString());
                                        Nullable<double> tmptp = getTotalPrice(Convert.ToDouble(ProductTable.Rows[i]["UnitPrice"].ToString()), Convert.ToDouble(ProductTable.Rows[i]["Quantity"].ToString()), Convert.ToDouble(ProductTable.Rows[i]["DiscountPercent"].ToString()), Convert.ToDouble(ProductTable.Rows[i]["DiscountPrice"].ToString()), Convert.ToDouble(ProductTable.Rows[i]["GST"].ToString()));
                                        ProductTable.Rows[i]["Totalprice"] = tmptp;
                                    }
                                }
                                else
                                {
                                    ProductTable.Rows[i]["Balance"] = 0;
                                    ProductTable.Rows[i]["Quantity"] = 0;
                                    ProductTable.Rows[i]["CurrentBalance"] = 0;
                                    ProductTable.Rows[i]["Totalprice"] = 0;
                                }
                            }
                        }
                    }
                    break;
                }
            }
            // As with the row commands, the table is committed, stored and rebound so the grid and
            // ViewState agree.
            ProductTable.AcceptChanges();
            ViewState["Products"] = ProductTable;
            RadGrid1.DataSource = ProductTable;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// An empty string gives 0. Otherwise the text is parsed under en-US, allowing a currency
        /// symbol, thousands separators and a decimal point. Example: "$1,234.50" gives 1234.5. No
        /// sign or surrounding whitespace is allowed, so "-5" throws FormatException.
        /// </summary>
        private Nullable<double> convertCurrencyToDouble(string str)
        {
            if (str != "") return double.Parse(str, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, new CultureInfo("en-US"));
            else return 0;
        }

        /// <summary>
        /// Appends a blank line and rebinds. Values typed into other rows are not copied into the
        /// table here.
        /// </summary>
        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            ProductTable = AddRow(ProductTable);
            ViewState["Products"] = ProductTable;
            RadGrid1.DataSource = ProductTable;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// The grid item is three Parent hops up, one more than for the quantity and balance boxes,
        /// which ties this handler to the box's nesting in the template. It stores the discount
        /// mode and percent only; the total is left for rntxtTotalPrice_TextChanged or a later save
        /// step.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent.Parent as GridDataItem;
            RadButton percent = (RadButton)items.FindControl("rbtnPercent");
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    item["DiscountType"] = percent.Checked ? "Per" : "Pri";
                    item["DiscountPercent"] = rntb.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// The same three-hop lookup as the percent handler; it stores the mode and the fixed
        /// discount amount for the row with the same ID.
        /// </summary>
        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent.Parent as GridDataItem;
            RadButton percent = (RadButton)items.FindControl("rbtnPercent");
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    item["DiscountType"] = percent.Checked ? "Per" : "Pri";
                    item["DiscountPrice"] = rntb.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the typed balance for the matching row; other rows of the same product are not
        /// adjusted here.
        /// </summary>
        protected void rntxtBalance_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent as GridDataItem;
            RadNumericTextBox product_balance = (RadNumericTextBox)items.FindControl("rntxtBalance");
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    item["Balance"] = rntb.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the typed current balance for the matching row, with an empty box stored as 0.
        /// </summary>
        protected void rntxtCurrentBalance_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent as GridDataItem;
            RadNumericTextBox product_currentbalance = (RadNumericTextBox)items.FindControl("rntxtCurrentBalance");
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    item["CurrentBalance"] = rntb.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Only Quantity is stored; the chained balances of other rows are recalculated only by
        /// setProductInfo, Delete and Clear.
        /// </summary>
        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent as GridDataItem;
            RadNumericTextBox product_currentbalance = (RadNumericTextBox)items.FindControl("rntxtCurrentBalance");
            RadNumericTextBox product_balance = (RadNumericTextBox)items.FindControl("rntxtBalance");
            RadNumericTextBox product_totalprice = (RadNumericTextBox)items.FindControl("rntxtTotalPrice");
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    item["Quantity"] = rntb.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the row total from the row's controls rather than from the changed value.
        /// Unlike getTotalPrice, the percent toggle picks the discount kind even when the percent
        /// is 0. Example: unit price 10, quantity 3 and GST 10% in percent mode at 0% give 33. A
        /// null operand makes the total null, which is then stored as 0.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent as GridDataItem;
            RadButton percent = (RadButton)items.FindControl("rbtnPercent");
            RadNumericTextBox product_unitprice = (RadNumericTextBox)items.FindControl("rntxtUnitPrice");
            RadNumericTextBox product_quantity = (RadNumericTextBox)items.FindControl("rntxtQuantity");
            RadNumericTextBox product_balance = (RadNumericTextBox)items.FindControl("rntxtBalance");
            RadNumericTextBox product_discountper = (RadNumericTextBox)items.FindControl("rntxtDiscountPercent");
            RadNumericTextBox product_discountpri = (RadNumericTextBox)items.FindControl("rntxtDiscountPrice");
            RadNumericTextBox product_gst = (RadNumericTextBox)items.FindControl("rntxtGST");
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    Nullable<double> totalprice = product_unitprice.Value * product_quantity.Value;
                    Nullable<double> discountprice = new Nullable<double>(0);
                    totalprice = totalprice + (totalprice * product_gst.Value) / 100;
                    if (percent.Checked)
                    {
                        discountprice = (totalprice * product_discountper.Value) / 100;
                    }
                    else
                        discountprice = product_discountpri.Value;
                    totalprice = totalprice - discountprice;
                    if (totalprice < 0) totalprice = 0;
                    item["TotalPrice"] = totalprice ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Lists each user as "SUR_NAME NAME" with the ID as the value; a null list leaves the
        /// picker empty. No "-1" placeholder is added here.
        /// </summary>
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> userlst = UserService.ListAll();
            if (userlst != null)
            {
                foreach (USER u in userlst)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }

        /// <summary>
        /// The "-1" placeholder is inserted after DataBind so binding does not replace it, and
        /// addNewInvoice reads "-1" as no selection; the description and terms loaders below do the
        /// same.
        /// </summary>
        private void LoadInvoiceStatus()
        {
            ddlStatus.DataSource = InvoiceService.GetAllInvoiceStatus();
            ddlStatus.DataBind();
            ddlStatus.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadAllDescription()
        {
            ddlDescriptions.DataSource = DescriptionDetailService.GetAllDescriptionDetails();
            ddlDescriptions.DataBind();
            ddlDescriptions.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadAllTAC()
        {
            ddlTermsAndConditions.DataSource = TermsAndConditionsService.GetAllTAC();
            ddlTermsAndConditions.DataBind();
            ddlTermsAndConditions.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        #region CALL JAVASCRIPT WINDOW SEARCH

        /// <summary>
        /// Runs on every request, including postbacks, so the search link's client handler is set
        /// again each time the grid's items are created.
        /// </summary>
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                // find the template's  RadComboBox and set its width
                RadComboBox PageSizeCombo = (RadComboBox)e.Item.FindControl("PageSizeComboBox");
                // Narrows the page-size combo in the pager template to 50 pixels.
                PageSizeCombo.Width = Unit.Pixel(50);
            }
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                LinkButton lbtnProductSearch = (LinkButton)item.FindControl("lbtnProductSearch");
                LinkButton lbtnProductClear = (LinkButton)item.FindControl("lbtnProductClear");
                // The client function receives the row's hierarchical index, and returning its
                // result lets it cancel the postback.
                lbtnProductSearch.OnClientClick = String.Format("return openProductSearchWindow('{0}')", e.Item.ItemIndexHierarchical);
            }
        }

        #endregion CALL JAVASCRIPT WINDOW SEARCH

        /// <summary>
        /// Applies a product only when the search window has filled hdntxtProductID; clearing it
        /// afterwards makes a later close without a new choice do nothing.
        /// </summary>
        protected void btnCloseRadWin_ServerClick(object sender, EventArgs e)
        {
            if (hdntxtProductID.Value != "")
            {
                setProductInfo();
                hdntxtProductID.Value = "";
            }
        }

        /// <summary>
        /// Uses three Parent hops like the discount boxes; it stores only GST, leaving the total
        /// unchanged until it is recomputed elsewhere.
        /// </summary>
        protected void rntxtGST_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    item["GST"] = rntb.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Uses two Parent hops like the quantity box; it stores only the unit price for the
        /// matching row.
        /// </summary>
        protected void rntxtUnitPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable ProductTable = (DataTable)ViewState["Products"];
            RadNumericTextBox rntb = sender as RadNumericTextBox;
            GridDataItem items = rntb.Parent.Parent as GridDataItem;
            foreach (DataRow item in ProductTable.Rows)
            {
                if (item["ID"].ToString() == items.GetDataKeyValue("ID").ToString())
                {
                    item["UnitPrice"] = rntb.Value ?? 0;
                    break;
                }
            }
        }
    }
}
