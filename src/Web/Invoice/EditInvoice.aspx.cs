/*
 * Backs an invoice edit page that loads one invoice by the "id" query string, fills header fields
 * and lookup combos, and keeps the invoice's product lines in a DataTable stored in ViewState
 * under "Products". The grid reads that table through NeedDataSource and ItemDataBound, and the
 * TextChanged handlers, Delete/Clear commands, add-row button and product-picker close handler all
 * write edits back into it. Each line carries a running stock Balance and CurrentBalance (Balance
 * minus Quantity), chained across rows of the same product in row order, so any change to one row
 * is carried into the later rows of that product. On Save or Save as Draft, the table is rebound
 * into the grid, read back into ITEM_DETAIL records and passed with a rebuilt INVOICE to
 * InvoiceService.UpdateInvoice. Row IDs are kept equal to row positions, because the balance loops
 * index dt.Rows by ID.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System.Globalization;
using Telerik.Web.UI;

namespace Web.Invoice
{
    public class EditInvoice : System.Web.UI.Page
    {
        /// <summary>
        /// Reset to false on every request in Page_Load; only the two save handlers change it
        /// before updateInvoice copies it to SAVED_STATE.
        /// </summary>
        private bool Saved_state = false;
        /// <summary>
        /// Held only for the current request; its value reaches the client through hdntxtPrevPage.
        /// </summary>
        private string prevPage = string.Empty;
        /// <summary>
        /// Raw "id" query-string value, kept in ViewState so updateInvoice can reload the same
        /// invoice on postback.
        /// </summary>
        private string requestEdit { get { return (string)ViewState["requestEdit"]; } set { ViewState["requestEdit"] = value; } }
        /// <summary>
        /// Returns 0 when ViewState has no value, which happens when the page was opened without an
        /// id.
        /// </summary>
        private long InvID { get { return (long?)ViewState["InvID"] ?? 0; } set { ViewState["InvID"] = value; } }
        /// <summary>
        /// Set from the loaded invoice's ITEM_ID but not kept in ViewState, so it is empty again on
        /// each postback.
        /// </summary>
        private string itemID = string.Empty;
        /// <summary>
        /// Next row ID to hand out: set to the row count after loading, incremented by AddRow and
        /// decremented on Delete, so new rows get ID equal to their position.
        /// </summary>
        private int rowIndex { get { return (int?)ViewState["rowIndex"] ?? 0; } set { ViewState["rowIndex"] = value; } }
        /// <summary>
        /// Null means no owner filter; for a user who is neither admin nor manager it holds that
        /// user's ID, and every invoice lookup passes it so only their own invoices are found.
        /// </summary>
        private Nullable<long> assignedToID { get { return (long?)ViewState["assignedToID"]; } set { ViewState["assignedToID"] = value; } }
        /// <summary>
        /// Read from Session on every request; r is that user's role, and both are needed by
        /// updateInvoice to decide who the invoice is assigned to.
        /// </summary>
        private USER user;
        private ROLE r;
        /// <summary>
        /// Row 0 holds each loaded line's product ID and row 1 the invoice's total quantity of that
        /// product, filled by GetItemListDataTable; it is a plain field and is not carried across
        /// postbacks.
        /// </summary>
        private double[,] arr;
        /// <summary>
        /// Number of columns filled in arr; stays 0 in any request where GetItemListDataTable did
        /// not run, so the loops over arr then do nothing.
        /// </summary>
        private int size;

        protected RadCodeBlock RadCodeBlock1;
        protected HiddenField hdntxtPrevPage;
        protected HiddenField hdntxtConName;
        protected HiddenField hdntxtConID;
        protected HiddenField hdntxtOrgName;
        protected HiddenField hdntxtOrgID;
        protected HiddenField hdntxtInvoiceID;
        protected HiddenField hdntxtPrint;
        protected HiddenField hdntxtProductID;
        protected HiddenField hdntxtProductName;
        protected HiddenField hdntxtProductDes;
        protected HiddenField hdntxtProductGST;
        protected HiddenField hdntxtProductImage;
        protected HiddenField hdntxtProductUnitPrice;
        protected HiddenField hdntxtProductBalance;
        protected HiddenField hdntxtCurrentRow;
        protected HtmlGenericControl divContent;
        protected LinkButton btnTop_SaveAsDraft;
        protected LinkButton btnTop_Save;
        protected ValidationSummary ValidationSummary1;
        protected LinkButton btnTop_Cancel;
        protected TextBox txtOrganizationName;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected LinkButton LinkButton1;
        protected LinkButton LinkButton2;
        protected TextBox txtContactName;
        protected LinkButton LinkButton3;
        protected LinkButton LinkButton4;
        protected TextBox txtCustomerNo;
        protected RadComboBox ddlStatus;
        protected RadDatePicker dpInvoiceDate;
        protected RadDatePicker dpDueDate;
        protected TextBox txtPurchaseOrder;
        protected RadNumericTextBox rntxtCommission;
        protected HtmlGenericControl divAssignTo;
        protected RadComboBox ddlAssignedTo;
        protected TextBox txtOfficeAddress;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txtHome;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox txtOfficePOBox;
        protected TextBox txtHomePOBox;
        protected TextBox txtOfficeCity;
        protected TextBox txtHomeCity;
        protected TextBox txtOfficeState;
        protected TextBox txtHomeState;
        protected TextBox txtOfficePostalCode;
        protected TextBox txtHomePostalCode;
        protected TextBox txtOfficeCountry;
        protected TextBox txtHomeCountry;
        protected RadComboBox ddlTermsAndConditions;
        protected TextBox txtTermsAndConditions;
        protected RadComboBox ddlDescriptions;
        protected TextBox txtDescriptions;
        protected HtmlButton btnAddProduct;
        protected HtmlButton btnCloseRadWin;
        protected RadGrid RadGrid1;
        protected LinkButton btnBottom_SaveAsDraft;
        protected LinkButton btnBottom_Save;
        protected LinkButton btnBottom_Cancel;
        protected HtmlGenericControl divError;

        /// <summary>
        /// Every request reloads the session user and role; only the first, non-postback request
        /// fills the combos and loads the invoice, because later requests rely on ViewState.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Saved_state = false;

            // A missing user on the first request only skips the loading below; on a postback it
            // redirects to the login page, and Response.Redirect ends the response there.
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID((long)user.ROLE_ID);
            else if (this.IsPostBack)
                Response.Redirect("~/Account/Login.aspx");

            // Postbacks stop here so that ViewState-held values and the grid table are not
            // overwritten by a fresh load.
            if (this.IsPostBack) return;

            // Starts with no owner filter; the role check below narrows it for ordinary users.
            assignedToID = null;

            // The referrer is absent when the page is opened directly, in which case
            // hdntxtPrevPage keeps its markup value.
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            if (user != null)
            {
                rowIndex = 0;

                // Users who are neither admin nor manager may see only invoices assigned to
                // themselves and cannot reassign them, so the assign-to section is hidden.
                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedToID = user.ID;
                    divAssignTo.Visible = false;
                }

                // Without an id parameter nothing is loaded and the page shows its empty controls.
                requestEdit = Request.QueryString["id"];

                if (requestEdit != null)
                {
                    // A non-numeric id makes Convert.ToInt64 throw a FormatException.
                    InvID = Convert.ToInt64(requestEdit);
                    // The combos must be filled before LoadInvoiceInfo, because it selects the
                    // invoice's stored values by FindItemByValue in these lists.
                    LoadAllUser();
                    LoadAllDescription();
                    LoadAllTAC();
                    LoadInvoiceStatus();
                    // hdntxtPrint starts at "0" and is set to "1" only after a successful draft
                    // save.
                    LoadInvoiceInfo(Convert.ToInt64(requestEdit));
                    hdntxtInvoiceID.Value = requestEdit;
                    hdntxtPrint.Value = "0";
                }
            }

        }

        //Load Invoice Infomation by id
        private void LoadInvoiceInfo(long invoiceID)
        {
            // Passing assignedToID makes the lookup return null for an invoice that belongs to
            // someone else, which leads to the error panel below.
            INVOICE_DETAIL inv = InvoiceService.GetInvoiceDetailByID(invoiceID, assignedToID);
            if (inv != null)
            {
                // Keeps the item ID as text for the rest of this request only.
                itemID = inv.ITEM_ID.ToString();

                //Load Organization
                txtOrganizationName.Text = inv.ORGANIZATION_NAME;
                hdntxtOrgName.Value = inv.ORGANIZATION_NAME;
                hdntxtOrgID.Value = inv.OrgID.ToString();

                //Load Contact
                txtContactName.Text = inv.CONTACT_NAME;
                hdntxtConID.Value = inv.CONTACT_ID.ToString();
                hdntxtConName.Value = inv.CONTACT_NAME;

                //Customer No
                txtCustomerNo.Text = inv.CUSTOMER_NO;
                
                //Invoice Status
                if (inv.STATUS_ID != null)
                    ddlStatus.FindItemByValue(inv.STATUS_ID.ToString()).Selected = true;
                
                //Invoice Date
                dpInvoiceDate.SelectedDate = inv.INVOICE_DATE;
                
                //Due date
                dpDueDate.SelectedDate = inv.DUE_DATE;
                
                //Purchase Order
                txtPurchaseOrder.Text = inv.PURCHASE_ORDER;

                //Sales Commission
                rntxtCommission.Value = inv.SALES_COMMISSION;

                //Assign To
                RadComboBoxItem item = ddlAssignedTo.FindItemByValue(inv.ASSIGN_TO_ID.ToString());
                // A null check is used here because the assigned user may be missing from the user
                // list; ClearSelection stops the first item from staying selected as well.
                if (item != null)
                {
                    ddlAssignedTo.ClearSelection();
                    item.Selected = true;
                }

                //Load Office Information
                txtOfficeAddress.Text = inv.OFFICE_ADDRESS;
                txtHome.Text = inv.HOME_ADDRESS;
                
                txtOfficePOBox.Text = inv.OFFICE_PO_BOX;
                txtHomePOBox.Text = inv.HOME_PO_BOX;

                txtOfficeCity.Text = inv.OFFICE_CITY;
                txtHomeCity.Text = inv.HOME_CITY;

                txtOfficeState.Text = inv.OFFICE_STATE;
                txtHomeState.Text = inv.HOME_STATE;

                txtOfficePostalCode.Text = inv.OFFICE_POSTAL_CODE;
                txtHomePostalCode.Text = inv.HOME_POSTAL_CODE;

                txtOfficeCountry.Text = inv.OFFICE_COUNTRY;
                txtHomeCountry.Text = inv.HOME_COUNTRY;

                //Terms and Conditions
                if (inv.TERMS_CONDITIONS_ID != null)
                {
                    // The stored ID must exist among the items LoadAllTAC added; the description
                    // text is then fetched separately to fill the text box.
                    ddlTermsAndConditions.FindItemByValue(inv.TERMS_CONDITIONS_ID.ToString()).Selected = true;
                    TERMS_AND_CONDITIONS tc = TermsAndConditionsService.GetTACByID(Convert.ToInt64(inv.TERMS_CONDITIONS_ID));
                    txtTermsAndConditions.Text = tc.DESCRIPTION;
                }
                
                //Description
                if (inv.DESCRIPTION_ID != null)
                {
                    // Same pattern as terms and conditions: select the stored item, then copy its
                    // description text into the editable box.
                    ddlDescriptions.FindItemByValue(inv.DESCRIPTION_ID.ToString()).Selected = true;
                    DESCRIPTION_DETAILS des = DescriptionDetailService.GetDescriptionByID(Convert.ToInt64(inv.DESCRIPTION_ID));
                    txtDescriptions.Text = des.DESCRIPTION;
                }

                //Load Product detail
                if (this.ViewState["Products"] == null)
                {
                    // Schema of the grid table; numeric columns are typed double so the balance
                    // and price arithmetic can read them, while ID, ProductID and the text fields
                    // are untyped and stored as strings.
                    DataTable dt = new DataTable();

                    dt.Columns.Add(new DataColumn("ID"));
                    dt.Columns.Add(new DataColumn("ITEM_ID"));
                    dt.Columns.Add(new DataColumn("ITEM_DETAIL_ID"));
                    dt.Columns.Add(new DataColumn("ProductID"));
                    dt.Columns.Add(new DataColumn("ProductName"));
                    dt.Columns.Add(new DataColumn("ProductDescription"));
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


                    // Only done when ViewState has no table yet, so a table built earlier is not
                    // replaced.
                    this.ViewState["Products"] = GetItemListDataTable(inv.ITEM_ID, dt);
                    // GetItemListDataTable already set rowIndex to the list count; this sets the
                    // same value from the filled table.
                    rowIndex = dt.Rows.Count;
                }
            }
            else
            {
                // An invoice not found, or not visible to this user, hides the form and shows the
                // error block.
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        // changed value of Term and Condtion, Description combobox choose
        protected void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Handles both the description and the terms combos; "-1" is the "Select an option"
            // placeholder, and both text boxes are reloaded from their current selections on
            // either change.
            if (ddlDescriptions.SelectedValue != "-1")
            {
                DESCRIPTION_DETAILS descript = DescriptionDetailService.GetDescriptionByID(Convert.ToInt64(ddlDescriptions.SelectedValue));
                txtDescriptions.Text = descript.DESCRIPTION;
            }

            // A change of the description combo also reloads this box, replacing any typed text
            // with the stored description.
            if (ddlTermsAndConditions.SelectedValue != "-1")
            {
                TERMS_AND_CONDITIONS tac = TermsAndConditionsService.GetTACByID(Convert.ToInt64(ddlTermsAndConditions.SelectedValue));
                txtTermsAndConditions.Text = tac.DESCRIPTION;
            }

        }

        // get Item list
        private DataTable GetItemListDataTable(long? itemID, DataTable dt)
        {
            // A null list leaves dt empty and returns it unchanged.
            List<ITEM_DETAILS> list = ItemService.GetListItemDetailByItemID(itemID);

            if (list != null)
            {
                // size and arr are filled only here, and setProductInfo later uses them to find
                // how much of a product this invoice held when it was loaded.
                size = list.Count;
                arr = new double[2, size];
                for (int i = 0; i < size; i++)
                {
                    arr[0, i] = list[i].PRODUCT_ID;
                    arr[1, i] = Convert.ToDouble(list[i].QUANTITY.ToString());
                }

                // Merges duplicate products into the first occurrence: for items A(2), B(1), A(3)
                // the quantity row becomes 5, 1, 0, so only the first A line carries the full
                // invoice quantity of A.
                for (int i = 0; i < size; i++)
                    for (int j = i + 1; j < size; j++)
                    {
                        if (arr[0, i] == arr[0, j])
                        {
                            arr[1, i] += arr[1, j];
                            arr[1, j] = 0;
                        }
                    }

                // Next new row will get ID equal to the number of loaded rows.
                rowIndex = list.Count;

                // Row ID is the list index, which keeps ID equal to row position as the later
                // balance loops need.
                for (int i = 0; i < list.Count; i++)
                {
                    ITEM_DETAILS p = list[i];

                    DataRow dr = dt.NewRow();
                    dr["ID"] = i;
                    dr["ITEM_ID"] = p.ITEM_ID;
                    dr["ITEM_DETAIL_ID"] = p.ITEM_DETAIL_ID;
                    dr["ProductID"] = p.PRODUCT_ID.ToString();
                    dr["ProductDescription"] = p.DESCRIPTION;
                    dr["GST"] = p.GST_PERCENT == null ? 0 : p.GST_PERCENT;
                    dr["ProductName"] = p.PRODUCT_NAME;
                    dr["Quantity"] = p.QUANTITY;
                    // Stored BALANCE presumably excludes what this invoice already took, so adding
                    // the merged quantity back gives stock before this invoice; with BALANCE 10
                    // and A(2), A(3): the first A row gets Balance 15 and CurrentBalance 13.
                    dr["Balance"] = p.BALANCE + arr[1, i];
                    // For a repeated product arr holds 0 here, and updatevalue then replaces both
                    // values from the earlier row.
                    dr["CurrentBalance"] = p.BALANCE + arr[1, i] - p.QUANTITY;

                    // Must run before the row is added, since updatevalue scans only rows 0 to
                    // ID-1; in the example the second A row gets Balance 13 and CurrentBalance 10.
                    dr = updatevalue(dr, dt);

                    dr["Image"] = p.IMAGE;
                    dr["UnitPrice"] = p.UNIT_PRICE;
                    dr["DiscountPrice"] = p.DISCOUNT_PRICE;
                    dr["DiscountPercent"] = p.DISCOUNT_PERCENT;

                    // Percent wins when both discounts are set, and a line with no discount also
                    // defaults to percent mode.
                    if (p.DISCOUNT_PERCENT != 0)
                        dr["DiscountType"] = "Per";
                    else if (p.DISCOUNT_PRICE != 0)
                        dr["DiscountType"] = "Pri";
                    else dr["DiscountType"] = "Per";
                    
                    
                    // Total price is taken from the stored PRICE, not recomputed with
                    // getTotalPrice.
                    dr["TotalPrice"] = p.PRICE;

                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }

        /// <summary>
        /// Chains a row's balance to the nearest earlier row of the same product: that row's
        /// CurrentBalance becomes this row's Balance, and this row's quantity is subtracted from
        /// it.
        /// </summary>
        private DataRow updatevalue(DataRow dr, DataTable dt)
        {
            if (dt != null)
            {
                // Indexes dt.Rows by ID, so it assumes IDs equal row positions; ID 0 skips the
                // loop and leaves the row unchanged.
                for (int i = Convert.ToInt32(dr["ID"].ToString()) - 1; i >= 0; i--)
                {
                    // ProductID is compared as text, so both sides must be written in the same
                    // format.
                    if (dt.Rows[i]["ProductID"].ToString() == dr["ProductID"].ToString())
                    {
                        dr["Balance"] = Convert.ToDouble(dt.Rows[i]["CurrentBalance"]);
                        dr["CurrentBalance"] = Convert.ToDouble(dr["Balance"].ToString()) -
                                               Convert.ToDouble(dr["Quantity"].ToString());
                        break;
                    }
                }
            }

            return dr;
        }

        // Add a new Item When use hit the Add New button
        private DataTable AddRow(DataTable dt)
        {
            // Appends a blank line that uses the "-1" placeholder product until a product is
            // picked through the search window.
            DataRow dr = dt.NewRow();
            // rowIndex equals the row count when IDs are kept in order, so the new row's ID
            // matches its position.
            dr["ID"] = rowIndex;
            dr["ProductID"] = -1;
            dr["ProductDescription"] = "";
            dr["GST"] = 0;
            dr["ProductName"] = "";
            dr["Quantity"] = 0;
            dr["Balance"] = 0;
            dr["CurrentBalance"] = 0;
            // Relative path to the fallback image also used by the Clear command.
            dr["Image"] = "../ProductImages/no_image_for_this_product.gif";
            dr["UnitPrice"] = 0;
            dr["DiscountPrice"] = 0;
            dr["DiscountPercent"] = 0;
            dr["DiscountType"] = "Per";
            dr["TotalPrice"] = 0;
            dt.Rows.Add(dr);
            // Keeps rowIndex one ahead of the last ID handed out.
            rowIndex++;

            return dt;
        }

        // Load all User to AssignTo combobox
        private void LoadAllUser()
        {
            // Cleared first so repeated calls do not duplicate entries; the item text is surname
            // then name, and the value is the user ID.
            ddlAssignedTo.Items.Clear();

            List<USER> list = UserService.ListAll();

            if (list != null)
            {
                foreach (USER item in list)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
                }
            }
        }

        // Load Invoice Status
        private void LoadInvoiceStatus()
        {
            // After binding, a placeholder with value "-1" is inserted at the top; updateInvoice
            // treats "-1" as no status chosen.
            ddlStatus.DataSource = InvoiceService.GetAllInvoiceStatus();
            ddlStatus.DataBind();
            ddlStatus.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        // Load Descriptions
        private void LoadAllDescription()
        {
            // Same bind-then-placeholder pattern; "-1" is skipped by SelectedIndexChanged and
            // updateInvoice.
            ddlDescriptions.DataSource = DescriptionDetailService.GetAllDescriptionDetails();
            ddlDescriptions.DataBind();
            ddlDescriptions.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        //Load All Terms and Conditions
        private void LoadAllTAC()
        {
            // Same bind-then-placeholder pattern used for descriptions and statuses.
            ddlTermsAndConditions.DataSource = TermsAndConditionsService.GetAllTAC();
            ddlTermsAndConditions.DataBind();
            ddlTermsAndConditions.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        // Process gird create for pager and product search button
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            #region Process Page Size
            // Narrows the pager's page-size combo so it fits in the pager row.
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                combo.Width = Unit.Pixel(50);
            }
            #endregion

            #region Process Gird Item
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                LinkButton lbtnSearch = (LinkButton)dataItem.FindControl("lbtnProductSearch");
                LinkButton lbtnClear = (LinkButton)dataItem.FindControl("lbtnProductClear");

                // The search link opens the client-side product window for this row and returns
                // its result, so a false return cancels the postback; the row index later comes
                // back through hdntxtCurrentRow.
                lbtnSearch.OnClientClick = string.Format("return openProductSearchWindow('{0}')", e.Item.ItemIndexHierarchical);
            }
            #endregion
        }

        // update before save
        private int updateInvoice()
        {
            // Repeats the owner-filtered lookup so a user who may not see this invoice gets 0,
            // which the callers report as a failed update.
            if (InvoiceService.GetInvoiceDetailByID(Convert.ToInt64(requestEdit), assignedToID) == null)
                return 0;
            // The stored invoice supplies the fields the form does not edit: ID, DATE_ENTERED and
            // INVOICE_NUMBER.
            INVOICE inv = InvoiceService.GetInvoiceByID(Convert.ToInt64(requestEdit));
            ITEM it = ItemService.GetItemByID(inv.ITEM_ID);

            // When the invoice has no item record, a new ITEM is used so GetItemList can still set
            // its total.
            if (it == null)
                it = new ITEM();

            // A fresh INVOICE is built rather than editing inv, so every field not set below keeps
            // its type default.
            INVOICE i = new INVOICE();

            i.ID = inv.ID;
            DateTime now = DateTime.Now;
            i.DATE_MODIFIED = now;
            i.DATE_ENTERED = inv.DATE_ENTERED;

            i.INVOICE_NUMBER = inv.INVOICE_NUMBER;
            i.CUSTOMER_NO = txtCustomerNo.Text.Trim();
            // Contact and organization IDs come from hidden fields set by the client; an empty
            // value leaves the ID unset.
            if (hdntxtConID.Value != "")
                i.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);
            i.INVOICE_DATE = dpInvoiceDate.SelectedDate;
            i.DUE_DATE = dpDueDate.SelectedDate;
            i.PURCHASE_ORDER = txtPurchaseOrder.Text.Trim();
            i.SALES_COMMISSION = rntxtCommission.Value;
            if (hdntxtOrgID.Value != "")
                i.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            if (ddlStatus.SelectedValue != "-1")
                i.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedValue);

            // Ordinary users are always assigned to themselves regardless of what the hidden combo
            // holds.
            if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                i.ASSIGNED_TO = user.ID;
            else if (ddlAssignedTo.SelectedItem != null)
                i.ASSIGNED_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);

            // True from btn_Save_Click, false from btn_SaveAsDraft_Click or when called otherwise.
            i.SAVED_STATE = Saved_state;

            i.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            i.HOME_ADDRESS = txtHome.Text.Trim();
            i.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            i.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            i.OFFICE_CITY = txtOfficeCity.Text.Trim();
            i.HOME_CITY = txtHomeCity.Text.Trim();
            i.OFFICE_STATE = txtOfficeState.Text.Trim();
            i.HOME_STATE = txtHomeState.Text.Trim();
            i.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            i.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            i.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            i.HOME_COUNTRY = txtHomeCountry.Text.Trim();

            if (ddlDescriptions.SelectedValue != "-1")
                i.DESCRIPTION_ID = Convert.ToInt64(ddlDescriptions.SelectedValue);

            if (ddlTermsAndConditions.SelectedValue != "-1")
                i.TERMS_CONDITIONS_ID = Convert.ToInt64(ddlTermsAndConditions.SelectedValue);


            // Passed by ref so GetItemList can write TOTAL_PRICE into the ITEM that is saved.
            List<ITEM_DETAIL> itemList = GetItemList(ref it);

            it.DATE_MODIFIED = now;

            // The callers treat only a return of 1 as success.
            int result = InvoiceService.UpdateInvoice(i, it, itemList);

            return result;
        }

        // Button save as draft click Event
        protected void btn_SaveAsDraft_Click(object sender, EventArgs e)
        {
            // Marks the invoice as a draft before updateInvoice copies the flag.
            Saved_state = false;

            // Rebinds from the ViewState table, which the TextChanged handlers have already
            // updated earlier in this postback, so the grid shows the edited values.
            RadGrid1.Rebind();
            var re = updateInvoice();
            // On success the client shows a message and goes to Invoices.aspx.
            if (re == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update invoice successful !','Invoices.aspx');");
                // Flags the client that a save has happened.
                hdntxtPrint.Value = "1";
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this invoice !');");
            }
        }

        // Button Save Click Event
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // Marks the invoice as finally saved before updateInvoice copies the flag.
            Saved_state = true;

            RadGrid1.Rebind();
            var re = updateInvoice();
            if (re == 1)
            {
                // InvID holds the value parsed from the "id" query string, so the report opens the
                // invoice that was just updated.
                string url = "InvoiceReport.aspx?InvoiceID=" + InvID.ToString();
                ScriptManager.RegisterStartupScript(this, typeof(string), "Print",
                                                     "radConfirmPrint('Do you want to print it now? !','" + url + "','Invoices.aspx');", true);
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this invoice !');");
            }
        }

        // get List Item before save event run
        private List<ITEM_DETAIL> GetItemList(ref ITEM i)
        {
            // Builds the lines to save from the grid's controls rather than the DataTable, and
            // sums their prices into the item total.
            List<ITEM_DETAIL> list = new List<ITEM_DETAIL>();
            // Paging is turned off and the grid rebound so RadGrid1.Items holds every row, not
            // just the current page; the values read are those ItemDataBound copied from the
            // Products table.
            RadGrid1.AllowPaging = false;
            RadGrid1.Rebind();

            Nullable<double> totalprice = 0;
            // Each grid row yields one ITEM_DETAIL, including placeholder rows whose ProductID is
            // -1.
            foreach (GridDataItem item in RadGrid1.Items)
            {
                RadNumericTextBox rntQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                RadNumericTextBox rntprice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                RadNumericTextBox rntdisPer = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntdisPri = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadButton b = (RadButton)item.FindControl("rbtnPercent");
                RadNumericTextBox gst = (RadNumericTextBox)item.FindControl("rntxtGST");
                RadNumericTextBox rntUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");

                ITEM_DETAIL itemDetail = new ITEM_DETAIL();
                itemDetail.PRODUCT_ID =
                    Convert.ToInt64(item.GetDataKeyValue("ProductID"));
                itemDetail.QUANTITY = rntQuantity.Value;
                itemDetail.PRICE = rntprice.Value;
                // Only the discount of the selected type is kept; the other is saved as 0.
                itemDetail.DISCOUNT_PERCENT = (b.Checked == true) ? rntdisPer.Value : 0;
                itemDetail.DISCOUNT_PRICE = (b.Checked == true) ? 0 : rntdisPri.Value;
                itemDetail.GST = gst.Value;
                itemDetail.UNIT_PRICE = rntUnitPrice.Value;
                // Nullable addition: one row with a null price makes the whole total null.
                totalprice = totalprice + itemDetail.PRICE;

                list.Add(itemDetail);
            }

            // Writes the total into the caller's ITEM through the ref parameter.
            i.TOTAL_PRICE = totalprice;

            // Paging is restored and the grid rebound so the page shows its normal paged view
            // again.
            RadGrid1.AllowPaging = true;
            RadGrid1.Rebind();

            return list;
        }

        // get DataSorce
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Every grid rebind, paging and sorting reads the current Products table, so edits
            // must be written there to survive a rebind.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadGrid1.DataSource = dt;
        }

        // Event when user click to grid item "X" or "Clear" link button
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Null for commands raised from non-data rows; both command branches below rely on a
            // data row.
            GridDataItem item = e.Item as GridDataItem;

            #region Delete an item in the list
            // Delete hands the removed row's quantity back to later rows of the same product and
            // shifts later IDs down by one.
            if (e.CommandName == "Delete")
            {
                DataTable dt = (DataTable)this.ViewState["Products"];

                DataRow dr = null;

                foreach (DataRow d in dt.Rows)
                {
                    // Rows are matched by the ID data key, compared as text.
                    if (d["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        #region recaculateOldBalance
                        if (dt != null)
                        {
                            // Walks rows after the deleted one; with IDs equal to positions,
                            // dt.Rows[i] is the row with ID i.
                            for (int i = Convert.ToInt32(d["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                            {
                                if (dt.Rows[i]["ProductID"].ToString() == d["ProductID"].ToString())
                                {
                                    // Example: deleting a row with Quantity 3 from a later row
                                    // with Balance 10 and Quantity 5 gives Balance 13 and
                                    // CurrentBalance 8.
                                    dt.Rows[i]["Balance"] = Convert.ToDouble(dt.Rows[i]["Balance"]) + Convert.ToDouble(d["Quantity"].ToString());
                                    double p = (Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString()));
                                    // When the new balance does not exceed the quantity,
                                    // CurrentBalance is 0 and Quantity is cut to the balance.
                                    if (p > 0)
                                        dt.Rows[i]["CurrentBalance"] = p;
                                    else
                                    {
                                        dt.Rows[i]["CurrentBalance"] = 0;
                                        dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                    }
                                }
                                // Applies to every later row, not only the same product, so after
                                // the removal each remaining row's ID again equals its position.
                                dt.Rows[i]["ID"] = Convert.ToDouble(dt.Rows[i]["ID"].ToString()) - 1;
                            }

                        }
                        #endregion

                        dr = d;
                        break;
                    }
                }


                // dr stays null when no row matched, and then nothing is removed and rowIndex is
                // unchanged.
                if (dr != null)
                {
                    dt.Rows.Remove(dr);
                    rowIndex--;
                }

                // Commits the edits and the removal before the table is stored back and rebound.
                dt.AcceptChanges();
                this.ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }
            #endregion

            #region Clear a row
            // Clear keeps the row and its ID but returns its quantity to later rows of the same
            // product and resets it to the blank placeholder.
            if (e.CommandName == "Clear")
            {
                DataTable dt = (DataTable)this.ViewState["Products"];

                foreach (DataRow d in dt.Rows)
                {
                    if (d["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        #region recaculateOldBalance
                        if (dt != null)
                        {
                            // Same give-back of this row's quantity as in Delete, but IDs are not
                            // shifted because the row stays.
                            for (int i = Convert.ToInt32(d["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                            {
                                if (dt.Rows[i]["ProductID"].ToString() == d["ProductID"].ToString())
                                {
                                    dt.Rows[i]["Balance"] = Convert.ToDouble(dt.Rows[i]["Balance"]) + Convert.ToDouble(d["Quantity"].ToString());
                                    double p = (Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString()));
                                    if (p > 0)
                                        dt.Rows[i]["CurrentBalance"] = p;
                                    else
                                    {
                                        dt.Rows[i]["CurrentBalance"] = 0;
                                        dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                    }
                                }
                            }

                        }
                        #endregion

                        // Same defaults as AddRow, so a cleared row looks like a freshly added
                        // one.
                        d["ProductID"] = -1;
                        d["ProductDescription"] = "";
                        d["GST"] = 0;
                        d["ProductName"] = "";
                        d["Quantity"] = 0;
                        d["Balance"] = 0;
                        d["CurrentBalance"] = 0;
                        d["Image"] = "../ProductImages/no_image_for_this_product.gif";
                        d["UnitPrice"] = 0;
                        d["DiscountPrice"] = 0;
                        d["DiscountPercent"] = 0;
                        d["DiscountType"] = "Per";
                        d["TotalPrice"] = 0;
                        break;
                    }
                }

                dt.AcceptChanges();
                this.ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }
            #endregion
        }

        // Event when grid Item Data Bind
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Fills each data row's controls from the matching table row, and the footer with the
            // total of every row.
            DataTable dt = (DataTable)this.ViewState["Products"];

            #region Process Gird is Item
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;

                Image image = (Image)dataItem.FindControl("productImage");
                TextBox txtName = (TextBox)dataItem.FindControl("txtProductName");
                TextBox txtDes = (TextBox)dataItem.FindControl("txtProductDescription");
                RadButton b = (RadButton)dataItem.FindControl("rbtnPercent");
                RadNumericTextBox gst = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
                RadNumericTextBox unitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
                RadButton b1 = (RadButton)dataItem.FindControl("rbtnPrice");
                RadNumericTextBox rntQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
                RadNumericTextBox rntBalance = (RadNumericTextBox)dataItem.FindControl("rntxtBalance");
                RadNumericTextBox rntCurrentBalance = (RadNumericTextBox)dataItem.FindControl("rntxtCurrentBalance");
                Panel panelPer = (Panel)dataItem.FindControl("divDiscountPercent");
                Panel panelPri = (Panel)dataItem.FindControl("divDiscountPrice");
                RadNumericTextBox rntPer = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntPri = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                RadNumericTextBox rntTotalPrice = (RadNumericTextBox)dataItem.FindControl("rntxtTotalPrice");

                // Clicking an editable cell reports the row to client script; the same index is
                // later used as hdntxtCurrentRow.
                rntQuantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                rntPer.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                rntPri.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                gst.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                unitPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                // The discount-type buttons pass ItemIndex instead of ItemIndexHierarchical.
                b.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                b1.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");

                // find row in the list to get data
                foreach (DataRow dr in dt.Rows)
                {
                    // Controls are filled from the table row with the same ID data key; a row with
                    // no match keeps its empty controls.
                    if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        image.ImageUrl = dr["Image"].ToString();
                        txtDes.Text = dr["ProductDescription"].ToString();
                        // Formatted with en-US and parsed back with en-US, so a server culture
                        // that uses a comma for decimals does not break the round trip.
                        gst.Value = convertCurrencyToDouble(Convert.ToString(dr["GST"], new CultureInfo("en-US")));
                        unitPrice.Value = convertCurrencyToDouble(Convert.ToString(dr["UnitPrice"], new CultureInfo("en-US")));
                        // Exactly one of the two type buttons is checked for the stored values
                        // "Pri" and "Per".
                        b1.Checked = dr["DiscountType"].ToString() == "Pri" ? true : false;
                        b.Checked = dr["DiscountType"].ToString() == "Per" ? true : false;
                        rntQuantity.Value = Convert.ToDouble(dr["Quantity"].ToString());
                        rntBalance.Value = Convert.ToDouble(dr["Balance"].ToString());
                        rntCurrentBalance.Value = Convert.ToDouble(dr["CurrentBalance"].ToString());
                        rntPri.Value = Convert.ToDouble(dr["DiscountPrice"].ToString());
                        rntPer.Value = Convert.ToDouble(dr["DiscountPercent"].ToString());

                        #region set DiscountType panel
                        // Shows only the input for the active discount type.
                        if (dr["DiscountType"].ToString() == "Per")
                        {
                            panelPer.Style.Add("display", "block");
                            panelPri.Style.Add("display", "none");
                        }
                        else if (dr["DiscountType"].ToString() == "Pri")
                        {
                            panelPer.Style.Add("display", "none");
                            panelPri.Style.Add("display", "block");
                        }
                        #endregion

                        rntTotalPrice.Value = Convert.ToDouble(dr["TotalPrice"].ToString());
                        break;
                    }
                }
            }
            #endregion

            #region Process when item is footer
            else if (e.Item is GridFooterItem)
            {
                // The footer total sums TotalPrice over all table rows, so it covers every page,
                // not just the rows shown.
                Nullable<double> totalp = 0;
                GridFooterItem item = (GridFooterItem)e.Item;

                RadNumericTextBox rntTotalPrice = (item["TotalPrice"].FindControl("rntxtTotalPriceFooter")) as RadNumericTextBox;
                if (rntTotalPrice != null && dt != null)
                {
                    // A null table or missing footer control leaves the footer total unset.
                    foreach (DataRow d in dt.Rows)
                    {
                        totalp = totalp + Convert.ToDouble(d["TotalPrice"].ToString());
                    }

                    rntTotalPrice.Value = totalp;
                }
            }
            #endregion

        }

        //function to recalculation the total price
        private Nullable<double> getTotalPrice(Nullable<double> unitprice, Nullable<double> quantity,
            Nullable<double> discountper, Nullable<double> discountpri, Nullable<double> gst)
        {
            // Price of a line: unit price times quantity, plus GST as a percent, minus either a
            // percent or a fixed discount, floored at 0; any null among unit price, quantity or
            // GST makes the result null.
            Nullable<double> rs = unitprice * quantity;

            // Example: unit price 10 and quantity 3 give 30; GST 10 makes it 33.
            rs = rs + rs * gst / 100;

            // check discount type
            // if Percent is choose
            if (discountper != null && discountper != 0)
            {
                // Percent discount applies to the total including GST: 33 with 10 percent gives
                // 29.7; a percent of 0 or null falls through to the price discount.
                rs = rs - rs * discountper / 100;
            }

            //if price is choose
            else if (discountpri != null)
            {
                // Fixed discount: 33 minus 5 gives 28; a null price discount leaves the total
                // unchanged.
                rs = rs - discountpri;
            }

            // A discount larger than the total gives 0, never a negative price.
            if (rs < 0)
                rs = 0;

            return rs;
        }

        // event store all value into DataTable before the user hit event (like hit remove button, change radio box(disount type),...)
        private DataTable saveallvaluebeforeventfire(DataTable dt)
        {
            // Copies the grid's current input values into the table rows with matching IDs so a
            // following rebind does not lose them.
            foreach (GridDataItem item in RadGrid1.Items)
            {
                TextBox description = (TextBox)item.FindControl("txtProductDescription");
                RadNumericTextBox gst = (RadNumericTextBox)item.FindControl("rntxtGST");
                Image image = (Image)item.FindControl("productImage");
                RadNumericTextBox unitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                RadNumericTextBox quantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                RadNumericTextBox balance = (RadNumericTextBox)item.FindControl("rntxtBalance");
                RadNumericTextBox currentBalance = (RadNumericTextBox)item.FindControl("rntxtCurrentBalance");
                RadNumericTextBox discountPer = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox discountPri = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadNumericTextBox totalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                RadButton discountType = (RadButton)item.FindControl("rbtnPercent");

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        // Empty numeric boxes are stored as 0.
                        dr["Quantity"] = quantity.Value ?? 0;
                        dr["Balance"] = balance.Value ?? 0;
                        dr["CurrentBalance"] = currentBalance.Value ?? 0;
                        // The percent button's state decides the type; the inactive discount is
                        // zeroed so later calculations use only one.
                        dr["DiscountType"] = discountType.Checked ? "Per" : "Pri";
                        dr["DiscountPrice"] = discountType.Checked ? 0 : discountPri.Value ?? 0;
                        dr["DiscountPercent"] = discountType.Checked ? discountPer.Value ?? 0 : 0;
                        // The total is recomputed from the inputs rather than taken from the
                        // total-price box.
                        Nullable<double> totalP = 0;
                        if (discountType.Checked == true)
                            totalP = getTotalPrice(unitPrice.Value, quantity.Value,
                            discountPer.Value, null, gst.Value);
                        else
                            totalP = getTotalPrice(unitPrice.Value, quantity.Value,
                            null, discountPri.Value, gst.Value);

                        // Writes the TotalPrice column through the "Totalprice" name.
                        dr["Totalprice"] = totalP ?? 0;

                        break;
                    }
                }
            }
            return dt;
        }

        // this function use to compare balance and set Current Balance
        private void setProductInfo()
        {
            // hdntxtCurrentRow is an index into the grid's current items, so it refers to a row on
            // the page being shown.
            GridDataItem item = RadGrid1.Items[Convert.ToInt32(hdntxtCurrentRow.Value)];

            DataTable dt = (DataTable)this.ViewState["Products"];

            #region save all value before we do update
            // Captures unsaved input first so the balance steps below start from what the user
            // sees.
            dt = saveallvaluebeforeventfire(dt);
            #endregion

            // The row with the matching ID gets the product picked in the search window; the rest
            // of the loop reworks balances around it.
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    #region recaculateOldBalance
                    if (dt != null)
                    {
                        // Gives this row's quantity back to later rows of the product being
                        // replaced, as in Delete and Clear.
                        for (int i = Convert.ToInt32(dr["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i]["ProductID"].ToString() == dr["ProductID"].ToString())
                            {
                                dt.Rows[i]["Balance"] = Convert.ToDouble(dt.Rows[i]["Balance"]) + Convert.ToDouble(dr["Quantity"].ToString());
                                double p = (Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString()));
                                if (p > 0)
                                    dt.Rows[i]["CurrentBalance"] = p;
                                else
                                {
                                    dt.Rows[i]["CurrentBalance"] = 0;
                                    dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                }
                            }
                        }

                    }
                    #endregion

                    // Product fields come from the hidden fields written by the search window.
                    dr["Image"] = hdntxtProductImage.Value;
                    dr["ProductID"] = hdntxtProductID.Value;
                    dr["ProductName"] = hdntxtProductName.Value;
                    dr["ProductDescription"] = hdntxtProductDes.Value;
                    dr["GST"] = convertCurrencyToDouble(hdntxtProductGST.Value);
                    dr["UnitPrice"] = convertCurrencyToDouble(hdntxtProductUnitPrice.Value);

                    #region setFinalBalance
                    // flag records whether an earlier row of the new product was found to chain
                    // the balance from.
                    bool flag = false;
                    // if there is same productID.
                    if (dt != null)
                    {
                        // An earlier row of the same product supplies Balance through its
                        // CurrentBalance, and the quantity is cut to fit if needed.
                        for (int i = Convert.ToInt32(dr["ID"].ToString()) - 1; i >= 0; i--)
                        {
                            if (dt.Rows[i]["ProductID"].ToString() == dr["ProductID"].ToString())
                            {
                                dr["Balance"] = Convert.ToDouble(dt.Rows[i]["CurrentBalance"]);
                                double p = (Convert.ToDouble(dr["Balance"].ToString()) - Convert.ToDouble(dr["Quantity"].ToString()));
                                if (p > 0)
                                    dr["CurrentBalance"] = p;
                                else
                                {
                                    dr["CurrentBalance"] = 0;
                                    dr["Quantity"] = Convert.ToDouble(dr["Balance"].ToString());
                                }

                                flag = true;
                                break;
                            }
                        }
                    }

                    // tmp also marks whether the product was found in arr.
                    double tmp = 0;
                    if (!flag)
                    {
                        // if it is different productID.
                        for (int i = 0; i < size; i++)
                        {
                            // A product this invoice held when loaded gets its loaded quantity
                            // added back: picked balance 10 plus loaded quantity 4 gives Balance
                            // 14.
                            if (arr[0, i] == Convert.ToDouble(dr["ProductID"].ToString()))
                            {
                                tmp = Convert.ToDouble(hdntxtProductBalance.Value) + arr[1, i];
                                dr["Balance"] = tmp;
                                break;
                            }
                        }
                        // Product not in the loaded invoice: the picked product's balance is used
                        // as is.
                        if (tmp == 0)
                        {
                            tmp = Convert.ToDouble(hdntxtProductBalance.Value);
                            dr["Balance"] = hdntxtProductBalance.Value;
                        }
                        // CurrentBalance here is not floored at 0 and the quantity is not reduced.
                        dr["CurrentBalance"] = Convert.ToDouble(dr["Balance"].ToString()) - Convert.ToDouble(dr["Quantity"].ToString());
                    }
                    #endregion

                    #region recalculationUnitPrice
                    // Recomputes this row's total with both discounts passed; percent wins when it
                    // is nonzero.
                    Nullable<double> totalP = getTotalPrice(Convert.ToDouble(dr["UnitPrice"].ToString()), Convert.ToDouble(dr["Quantity"].ToString()), Convert.ToDouble(dr["DiscountPercent"].ToString()), Convert.ToDouble(dr["DiscountPrice"].ToString()), Convert.ToDouble(dr["GST"].ToString()));
                    dr["Totalprice"] = totalP;
                    #endregion

                    #region recalculateQuantity
                    if (dt != null)
                    {
                        // Takes this row's quantity from later rows of the new product.
                        for (int i = Convert.ToInt32(dr["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i]["ProductID"].ToString() == dr["ProductID"].ToString())
                            {
                                // b is the later row's balance after this row's quantity, c what
                                // remains after its own quantity.
                                double b = Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(dr["Quantity"].ToString());
                                double c = b - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString());
                                // Example: later Balance 10, this Quantity 4, its own Quantity 8
                                // gives b 6 and c -2, so its quantity drops to 6 and its total is
                                // recomputed.
                                if (b > 0)
                                {
                                    dt.Rows[i]["Balance"] = b;
                                    if (c > 0)
                                        dt.Rows[i]["CurrentBalance"] = c;
                                    else
                                    {
                                        dt.Rows[i]["CurrentBalance"] = 0;
                                        dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                        Nullable<double> tmp2 = getTotalPrice(Convert.ToDouble(dt.Rows[i]["UnitPrice"].ToString()), Convert.ToDouble(dt.Rows[i]["Quantity"].ToString()), Convert.ToDouble(dt.Rows[i]["DiscountPercent"].ToString()), Convert.ToDouble(dt.Rows[i]["DiscountPrice"].ToString()), Convert.ToDouble(dt.Rows[i]["GST"].ToString()));
                                        dt.Rows[i]["Totalprice"] = tmp2;
                                    }
                                }
                                else
                                {
                                    // No balance left: the later row is emptied to zero quantity,
                                    // balances and total.
                                    dt.Rows[i]["Balance"] = 0;
                                    dt.Rows[i]["Quantity"] = 0;
                                    dt.Rows[i]["CurrentBalance"] = 0;
                                    dt.Rows[i]["Totalprice"] = 0;
                                }
                            }
                        }
                    }
                    #endregion

                    break;
                }
            }

            // Commits the changes and stores and rebinds the table so the grid shows the new
            // product and balances.
            dt.AcceptChanges();
            this.ViewState["Products"] = dt;
            RadGrid1.DataSource = dt;
            RadGrid1.DataBind();
        }

        // Convert String to a double
        private Nullable<double> convertCurrencyToDouble(string str)
        {
            // Accepts decimal point, thousands separators and a currency symbol in en-US format,
            // for example "$1,234.50" gives 1234.5; a leading minus sign is not among the allowed
            // styles.
            if (str != "")
                return double.Parse(str,
                    NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol,
                    new CultureInfo("en-US"));
            // An empty string gives 0.
            return 0;
        }

        // Button add product click event, use to add a new item to released list.
        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {
            // Adds a blank row to the stored table and rebinds so it appears at once.
            DataTable dt = (DataTable)this.ViewState["Products"];
            dt = AddRow(dt);
            this.ViewState["Products"] = dt;
            RadGrid1.DataSource = dt;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// The TextChanged handlers record one edited value into the matching table row; they
        /// change the ViewState table object in place, which the page saves at the end of the
        /// request, so they need no reassignment.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rntPer = (RadNumericTextBox)sender;
            // The discount box sits one container deeper than the other numeric boxes, inside its
            // discount panel, so three Parent steps reach the grid row.
            GridDataItem item = rntPer.Parent.Parent.Parent as GridDataItem;
            RadButton b = (RadButton)item.FindControl("rbtnPercent");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    // The type is recorded with the value so a later rebind shows the right
                    // discount panel.
                    dr["DiscountType"] = b.Checked ? "Per" : "Pri";
                    dr["DiscountPercent"] = rntPer.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the fixed discount and current type for the row, like the percent handler.
        /// </summary>
        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rntPri = (RadNumericTextBox)sender;
            GridDataItem item = rntPri.Parent.Parent.Parent as GridDataItem;
            RadButton b = (RadButton)item.FindControl("rbtnPercent");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["DiscountType"] = b.Checked ? "Per" : "Pri";
                    dr["DiscountPrice"] = rntPri.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores a manually edited balance for the row.
        /// </summary>
        protected void rntxtBalance_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox txt = (RadNumericTextBox)sender;
            // Two Parent steps reach the grid row for controls placed directly in a cell.
            GridDataItem item = txt.Parent.Parent as GridDataItem;
            RadNumericTextBox rntBalance = (RadNumericTextBox)item.FindControl("rntxtBalance");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["Balance"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores a manually edited current balance for the row.
        /// </summary>
        protected void rntxtCurrentBalance_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox txt = (RadNumericTextBox)sender;
            GridDataItem item = txt.Parent.Parent as GridDataItem;
            RadNumericTextBox rntCBalance = (RadNumericTextBox)item.FindControl("rntxtCurrentBalance");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["CurrentBalance"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores only the quantity; balances and total are recalculated by other steps, not here.
        /// </summary>
        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox txt = (RadNumericTextBox)sender;
            GridDataItem item = txt.Parent.Parent as GridDataItem;
            RadNumericTextBox rntCBalance = (RadNumericTextBox)item.FindControl("rntxtCurrentBalance");
            RadNumericTextBox rntBalance = (RadNumericTextBox)item.FindControl("rntxtBalance");
            RadNumericTextBox totalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["Quantity"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the row's total from the row's inputs, in the same way as getTotalPrice.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox txt = (RadNumericTextBox)sender;
            GridDataItem item = txt.Parent.Parent as GridDataItem;
            RadButton b = (RadButton)item.FindControl("rbtnPercent");
            RadNumericTextBox rntUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
            RadNumericTextBox quantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
            RadNumericTextBox discountPer = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
            RadNumericTextBox discountPri = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
            RadNumericTextBox gst = (RadNumericTextBox)item.FindControl("rntxtGST");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    // Nullable math: an empty unit price, quantity or GST makes rs null, which is
                    // stored as 0.
                    Nullable<double> rs = rntUnitPrice.Value * quantity.Value;
                    Nullable<double> discount = 0;

                    rs = rs + rs * gst.Value / 100;

                    // Unlike getTotalPrice, a checked percent button applies the percent even when
                    // it is 0, and an empty discount makes the result null.
                    if (b.Checked == true)
                    {
                        discount = rs * discountPer.Value / 100;
                    }
                    else
                        discount = discountPri.Value;

                    rs = rs - discount;

                    if (rs < 0)
                        rs = 0;

                    // The total box's own text is ignored; only the computed value is stored.
                    dr["TotalPrice"] = rs ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs when the product search window closes.
        /// </summary>
        protected void btnCloseRadWin_ServerClick(object sender, EventArgs e)
        {
            // An empty product ID means no product was picked, so no row changes.
            if (hdntxtProductID.Value != "")
            {
                setProductInfo();
                // Cleared so a later close without a new pick does not apply the same product
                // again.
                hdntxtProductID.Value = "";
            }
        }

        /// <summary>
        /// Stores the edited GST percent for the row.
        /// </summary>
        protected void rntxtGST_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rnt = (RadNumericTextBox)sender;
            // GST box is nested one level deeper, so three Parent steps reach the grid row.
            GridDataItem item = rnt.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["GST"] = rnt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the edited unit price for the row.
        /// </summary>
        protected void rntxtUnitPrice_TextChanged(object sender, EventArgs e)
        {
            // store value before add the field to new line.
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rnt = (RadNumericTextBox)sender;
            GridDataItem item = rnt.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["UnitPrice"] = rnt.Value ?? 0;
                    break;
                }
            }
        }
    }
}
