/*
 * Edits one existing quote and its product lines. On the first request it reads the quote id from
 * the query string, fills the user and stage lists, copies the stored quote into the form and
 * builds a DataTable of product lines kept in ViewState["Products"]. The grid binds only from that
 * table, and every edit, add, clear, delete and product pick finds its row by the ID column,
 * changes it and rebinds. Saving rebinds the grid without paging, turns every row into an
 * ITEM_DETAIL, sums the line totals into the item and hands quote, item and lines to
 * QuoteService.UpdateQuote. Users who are neither admin nor manager pass their own ID as
 * assignedToID to every quote lookup.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System.Data;
using Telerik.Web.UI;
using CRM.Encryption;
using System.Globalization;

namespace Web.Quote
{
    public partial class EditQuote : System.Web.UI.Page
    {
        /// <summary>
        /// Set only on the first request, from the referrer. It is not kept in ViewState, so its
        /// value reaches later requests only through hdntxtPrevPage.
        /// </summary>
        private string prevPage = string.Empty;
        /// <summary>
        /// The quote id from the query string is kept in ViewState so that save and delete
        /// postbacks, which no longer read the query string, still know which quote they act on.
        /// </summary>
        private string requestEdit { get { return (string)ViewState["requestEdit"]; } set { ViewState["requestEdit"] = value; } }
        /// <summary>
        /// ITEM_ID of the loaded quote, held as a string. The delete handler converts it back to a
        /// long.
        /// </summary>
        private string itemID { get { return (string)ViewState["itemID"]; } set { ViewState["itemID"] = value; } }
        /// <summary>
        /// user and r are not persisted. Page_Load sets them again on every request from the
        /// session and the role service.
        /// </summary>
        private USER user;
        private ROLE r;
        /// <summary>
        /// Null for admins and managers. Otherwise it holds the signed-in user's ID and is passed
        /// to every GetQuoteDetailByID call on this page.
        /// </summary>
        private long? assignedToID { get { return (long?)ViewState["assignedToID"]; } set { ViewState["assignedToID"] = value; } }
        /// <summary>
        /// Next value for the ID column of an added row, or 0 when ViewState has none. Three loaded
        /// rows get IDs 0, 1 and 2, leaving rowIndex at 3, so the next added row gets ID 3. Only
        /// loading and AddRow change it, so a deleted row's ID is not handed out again.
        /// </summary>
        private int rowIndex { get { return (int?)ViewState["rowIndex"] ?? 0; } set { ViewState["rowIndex"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            // Later code reads r.IS_MANAGER, so the role is looked up whenever a session user
            // exists.
            if (user != null)
                r = RoleService.GetRoleByID((long)user.ROLE_ID);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            // From here on the code runs only on the first request. Postbacks get requestEdit,
            // assignedToID, rowIndex and the product table from ViewState. Without a session user,
            // a postback goes to the login page, while a first request renders the form without
            // loading any data.
            if (IsPostBack)
                return;
            assignedToID = null;
            if (user != null)
            {
                if (Request.UrlReferrer != null)
                {
                    prevPage = Request.UrlReferrer.ToString();
                    hdntxtPrevPage.Value = prevPage;
                }
                // Such users are bound to their own ID and never see the assigned-to selector.
                // updateQuote applies the same test again when it chooses ASSIGNED_TO.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }
                requestEdit = Request.QueryString["id"];
                // Both lists must be filled before LoadQuoteInfo runs, because it selects the
                // stored stage and assignee by looking up values in them.
                if (requestEdit != null)
                {
                    LoadAllUser();
                    LoadQuoteStage();
                    LoadQuoteInfo(Convert.ToInt64(requestEdit));
                }
            }        
        }

        /// <summary>
        /// Loads the quote through the assignedToID filter and copies its fields into the form. It
        /// then builds the product table once. When no quote comes back, the form is hidden and the
        /// error block is shown.
        /// </summary>
        private void LoadQuoteInfo(long quoteID)
        {
            QUOTE_DETAIL quote = QuoteService.GetQuoteDetailByID(quoteID, assignedToID);
            if (quote != null)
            {
                //Id Item
                itemID = quote.ITEM_ID.ToString();

                //Subject
                txtSubject.Text = quote.SUBJECT;

                //Contact
                txtContactName.Text = quote.CONTACT_NAME;
                // The hidden contact id is what updateQuote saves. If it is left empty, CONTACT_ID
                // is not set on the saved quote.
                hdntxtConID.Value = quote.CONTACT_ID.ToString();
                hdntxtConName.Value = quote.CONTACT_NAME;

                //Quote Stage
                RadComboBoxItem itemQuoteStage = ddlQuoteStage.Items.FindItemByValue(quote.QUOTE_STAGE_ID.ToString());
                // The selection changes only when the stored stage value is in the list. Otherwise
                // the combo keeps the selection DataBind gave it.
                if (itemQuoteStage != null)
                {
                    ddlQuoteStage.ClearSelection();
                    itemQuoteStage.Selected = true;
                }

                //Valid Until
                dpValidUntil.SelectedDate = quote.VALID_UNTIL;

                //Organization
                txtOrganizationName.Text = quote.ORGANIZATION_NAME;
                hdntxtOrgName.Value = quote.ORGANIZATION_NAME;
                // updateQuote reads this hidden id back into ORGANIZATION_ID, and skips it when it
                // is empty.
                hdntxtOrgID.Value = quote.OrgID.ToString();

                //Assigned to
                RadComboBoxItem itemAssignedTo = ddlAssignedTo.Items.FindItemByValue(quote.ASSIGN_TO_ID.ToString());
                // Same rule as the stage: an assignee missing from the user list leaves the
                // combo's selection unchanged.
                if (itemAssignedTo != null)
                {
                    ddlAssignedTo.ClearSelection();
                    itemAssignedTo.Selected = true;
                }
                //Address
                txtOfficeAddress.Text = quote.OFFICE_ADDRESS;
                txtHomeAddress.Text = quote.HOME_ADDRESS;
                txtOfficePOBox.Text = quote.OFFICE_PO_BOX;
                txtHomePOBox.Text = quote.HOME_PO_BOX;
                txtOfficeCity.Text = quote.OFFICE_CITY;
                txtHomeCity.Text = quote.HOME_CITY;
                txtOfficeState.Text = quote.OFFICE_STATE;
                txtHomeState.Text = quote.HOME_STATE;
                txtOfficePostalCode.Text = quote.OFFICE_POSTAL_CODE;
                txtHomePostalCode.Text = quote.HOME_POSTAL_CODE;
                txtOfficeCountry.Text = quote.OFFICE_COUNTRY;
                txtHomeCountry.Text = quote.HOME_COUNTRY;
                // The schema built here must match the columns read by AddRow, the Clear command,
                // ItemDataBound and saveallvaluebeforeventfire. Columns without a type are
                // strings, which is why IDs are compared through ToString everywhere.
                if (this.ViewState["Products"] == null)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn("ID"));
                    dt.Columns.Add(new DataColumn("ITEM_ID"));
                    dt.Columns.Add(new DataColumn("ITEM_DETAIL_ID"));
                    dt.Columns.Add(new DataColumn("ProductID"));
                    dt.Columns.Add(new DataColumn("ProductName"));
                    dt.Columns.Add(new DataColumn("ProductDescription"));
                    dt.Columns.Add(new DataColumn("GST", typeof(double)));
                    dt.Columns.Add(new DataColumn("Quantity", typeof(double)));
                    dt.Columns.Add(new DataColumn("Image"));
                    dt.Columns.Add(new DataColumn("UnitPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountPercent", typeof(double)));
                    dt.Columns.Add(new DataColumn("TotalPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountType"));
                    // Stored in ViewState, the table goes out with the page and comes back on each
                    // postback. The handlers change this one instance in place.
                    this.ViewState["Products"] = GetItemListDataTable(quote.ITEM_ID, dt);
                    // Matches the count GetItemListDataTable set: the number of loaded lines, or 0
                    // when the service returned null.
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
        /// Turns each stored line into a row. The ID column is the line's position in the list and
        /// works as the grid key. The database key is kept separately in ITEM_DETAIL_ID.
        /// </summary>
        private DataTable GetItemListDataTable(long? itemID,DataTable dt)
        {
            List<ITEM_DETAILS> itemDetails = ItemService.GetListItemDetailByItemID(itemID);
            if (itemDetails != null)
            {
                rowIndex = itemDetails.Count;
                for (int i = 0;i<itemDetails.Count;i++)
                {
                    ITEM_DETAILS item = itemDetails[i];
                    DataRow dr = dt.NewRow();
                    dr["ID"] = i;
                    dr["ITEM_ID"] = item.ITEM_ID;
                    dr["ITEM_DETAIL_ID"] = item.ITEM_DETAIL_ID;
                    dr["ProductID"] = item.PRODUCT_ID.ToString();
                    dr["ProductDescription"] = item.DESCRIPTION;
                    // A missing GST percent is stored as 0, so the double column and the later
                    // arithmetic never meet DBNull for GST.
                    dr["GST"] = item.GST_PERCENT == null ? 0 : item.GST_PERCENT;
                    dr["ProductName"] = item.PRODUCT_NAME;
                    dr["Quantity"] = item.QUANTITY;
                    dr["Image"] = item.IMAGE;
                    dr["UnitPrice"] = item.UNIT_PRICE;
                    dr["DiscountPrice"] = item.DISCOUNT_PRICE;
                    dr["DiscountPercent"] = item.DISCOUNT_PERCENT;
                    // Percent wins when it is nonzero, price is used when only it is nonzero, and
                    // percent is the default when both are zero. For example, percent 0 and price
                    // 5 gives "Pri", and both 0 gives "Per".
                    if (item.DISCOUNT_PERCENT != 0)
                        dr["DiscountType"] = "Per";
                    else
                        if (item.DISCOUNT_PRICE != 0)
                            dr["DiscountType"] = "Pri";
                        else
                            dr["DiscountType"] = "Per";
                    // The stored PRICE is used as it is, not recomputed from quantity, unit price,
                    // GST and discount.
                    dr["TotalPrice"] = item.PRICE;
                    dt.Rows.Add(dr);
                }               
            }
            return dt;
        }

        #region load
        /// <summary>
        /// Each entry shows surname then name and carries the user ID as a string. That string is
        /// the form LoadQuoteInfo and updateQuote match and convert.
        /// </summary>
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> listUser = UserService.ListAll();
            if (listUser != null)
                foreach (var item in listUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
                }
        }

        private void LoadQuoteStage()
        {
            ddlQuoteStage.DataSource = QuoteService.GetAllQuoteStage();
            ddlQuoteStage.DataBind();
        }
        #endregion
        /// <summary>
        /// Appends a blank line using the same defaults the Clear command writes. It takes rowIndex
        /// as the row's ID and then increments it, so keys stay unique within the table.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = rowIndex;
            // A blank or cleared row carries ProductID -1. GetItemList reads this value from the
            // data key and saves it unchanged.
            dr["ProductID"] = -1;
            dr["ProductDescription"] = "";
            dr["GST"] = 0;
            dr["ProductName"] = "";
            dr["Quantity"] = 0;
            dr["Image"] = "../ProductImages/no_image_for_this_product.gif";
            dr["UnitPrice"] = 0;
            dr["DiscountPrice"] = 0;
            dr["DiscountPercent"] = 0;
            dr["DiscountType"] = "Per";
            dr["TotalPrice"] = 0;
            dt.Rows.Add(dr);
            rowIndex++;
            return dt;
        }

        #region addnew,update
        /// <summary>
        /// Returns 0 without saving when the quote is not found under assignedToID. Otherwise it
        /// returns whatever UpdateQuote returns, and btn_Save_Click treats only 1 as success.
        /// </summary>
        private int updateQuote()
        {
            if (QuoteService.GetQuoteDetailByID(Convert.ToInt64(requestEdit), assignedToID) == null)
                return 0;
            QUOTE quote = QuoteService.GetQuoteByID(Convert.ToInt64(requestEdit));
            // When no item is found, a new ITEM is used, so TOTAL_PRICE and DATE_MODIFIED still
            // have an object to receive them.
            ITEM item = ItemService.GetItemByID(quote.ITEM_ID);
            if (item == null)
                item = new ITEM();
            // A fresh QUOTE is filled instead of the loaded one. Only ID and DATE_ENTERED come
            // from the stored record, and every other field comes from the form.
            QUOTE theQuote = new QUOTE();
            theQuote.ID = quote.ID;

            // One timestamp is shared by the quote's and the item's DATE_MODIFIED.
            DateTime now = DateTime.Now;
            theQuote.DATE_MODIFIED = now;
            theQuote.DATE_ENTERED = quote.DATE_ENTERED;
            theQuote.SUBJECT = txtSubject.Text;
            if (hdntxtConID.Value != "")
                theQuote.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);
            theQuote.QUOTE_STAGE_ID = Convert.ToInt64(ddlQuoteStage.SelectedValue);
            theQuote.VALID_UNTIL = dpValidUntil.SelectedDate;
            if (hdntxtOrgID.Value != "")
                theQuote.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            //assigned to
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                // For these users the hidden selector is ignored, and the quote stays assigned to
                // them.
                theQuote.ASSIGNED_TO = user.ID;
            }
            else
            {
                // With nothing selected, an admin or manager saves the quote as unassigned.
                if (ddlAssignedTo.SelectedItem == null)
                    theQuote.ASSIGNED_TO = null;
                else
                    theQuote.ASSIGNED_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }
            //Address
            theQuote.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            theQuote.HOME_ADDRESS = txtHomeAddress.Text.Trim();
            theQuote.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            theQuote.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            theQuote.OFFICE_CITY = txtOfficeCity.Text.Trim();
            theQuote.HOME_CITY = txtHomeCity.Text.Trim();
            theQuote.OFFICE_STATE = txtOfficeState.Text.Trim();
            theQuote.HOME_STATE = txtHomeState.Text.Trim();
            theQuote.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            theQuote.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            theQuote.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            theQuote.HOME_COUNTRY = txtHomeCountry.Text.Trim();
            //Item Detail
            List<ITEM_DETAIL> items = GetItemList(ref item);
            item.DATE_MODIFIED = now;
            // The item carries the summed total set by GetItemList, and items holds one detail per
            // grid row.
            return QuoteService.UpdateQuote(theQuote, item, items);
        }

        #endregion
        /// <summary>
        /// Builds one ITEM_DETAIL per grid row and adds their PRICE values into i.TOTAL_PRICE.
        /// Paging is switched off first, so that RadGrid1.Items holds every row and not just the
        /// visible page.
        /// </summary>
        private List<ITEM_DETAIL> GetItemList(ref ITEM i)
        {
            List<ITEM_DETAIL> items = new List<ITEM_DETAIL>();
            // Rebind pulls rows from the ViewState table through NeedDataSource and refills the
            // controls in ItemDataBound. The values read below therefore come from that table, and
            // edits reach it through the TextChanged handlers, which run before the click event.
            RadGrid1.AllowPaging = false;
            RadGrid1.Rebind();
            // Nullable addition: a single line with a null price makes the sum null. For example,
            // 10 + null gives null.
            double? TotalPrice = 0;
            //Item Detail
            foreach (GridDataItem item in RadGrid1.Items)
            {
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                RadNumericTextBox rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
                RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");

                ITEM_DETAIL itemDetail = new ITEM_DETAIL();
                itemDetail.PRODUCT_ID = Convert.ToInt64(item.GetDataKeyValue("ProductID"));
                itemDetail.QUANTITY = rntxtQuantity.Value;
                itemDetail.PRICE = rntxtTotalPrice.Value;
                // Only the discount kind chosen by the radio button is kept, and the other is
                // saved as 0. For example, a row with percent selected saves DISCOUNT_PRICE 0 even
                // if the price box holds 5.
                itemDetail.DISCOUNT_PERCENT = rbtnPercent.Checked ? rntxtDiscountPercent.Value : 0;
                itemDetail.DISCOUNT_PRICE = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value;
                itemDetail.GST = rntxtGST.Value;
                itemDetail.UNIT_PRICE = rntxtUnitPrice.Value;
                TotalPrice = TotalPrice + itemDetail.PRICE;
                items.Add(itemDetail);
            }

            i.TOTAL_PRICE = TotalPrice;
            // Paging is restored and the grid rebound, so the page renders paged again after the
            // full read.
            RadGrid1.AllowPaging = true;
            RadGrid1.Rebind();
            return items;
        }

        /// <summary>
        /// A result of 1 shows the success script and then redirects to the quote list. Any other
        /// result shows the failure message. Both scripts run on the client through the current
        /// RadAjaxManager.
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int x = updateQuote();
            if (x == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update quote successful !','Quotes.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update quote !');");
        }

        #region tablebound
        /// <summary>
        /// Rebind and paging get their data here, so the ViewState table is the grid's only data
        /// source.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadGrid1.DataSource = dt;
        }

        /// <summary>
        /// Delete and Clear both find their row by comparing the table's ID column with the grid
        /// item's ID data key as strings.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem editedItem = e.Item as GridDataItem;
            //delete
            if (e.CommandName == "Delete")
            {
                DataTable table = (DataTable)this.ViewState["Products"];
                DataRow removeRow = null;
                foreach (DataRow dr in table.Rows)
                {
                    if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                    {
                        removeRow = dr;
                        break;
                    }
                }

                if (removeRow != null)
                {
                    // The row is removed from the table, not marked deleted, so a later save sends
                    // only the remaining rows.
                    table.Rows.Remove(removeRow);
                }
                RadGrid1.DataSource = table;
                RadGrid1.DataBind();
            }
            //clear
            if (e.CommandName == "Clear")
            {
                DataTable dt = (DataTable)this.ViewState["Products"];
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                    {
                        // Clear keeps the row and its ID but resets every value to the blank
                        // defaults used by AddRow.
                        dr["ProductID"] = -1;
                        dr["ProductDescription"] = "";
                        dr["GST"] = 0;
                        dr["ProductName"] = "";
                        dr["Quantity"] = 0;
                        dr["Image"] = "../ProductImages/no_image_for_this_product.gif";
                        dr["UnitPrice"] = 0;
                        dr["DiscountPrice"] = 0;
                        dr["DiscountPercent"] = 0;
                        dr["DiscountType"] = "Per";
                        dr["TotalPrice"] = 0;
                        break;
                    }
                }
                // AcceptChanges commits the edited row state. The same instance is written back to
                // ViewState and bound.
                dt.AcceptChanges();
                this.ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// Narrows the pager's page-size combo and wires each data row's product search link to the
        /// client-side search window.
        /// </summary>
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem _pager = (GridPagerItem)e.Item;
                RadComboBox combo = ((RadComboBox)_pager.FindControl("PageSizeComboBox"));
                combo.Width = Unit.Pixel(50);
            }
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                LinkButton lbtnProductSearch = (LinkButton)item.FindControl("lbtnProductSearch");
                LinkButton lbtnProductClear = (LinkButton)item.FindControl("lbtnProductClear");
                // The row's hierarchical index goes to the client function, so the picker window
                // knows which row it was opened for.
                lbtnProductSearch.OnClientClick = string.Format("return openProductSearchWindow('{0}')", e.Item.ItemIndexHierarchical);
            }                    
        }

        /// <summary>
        /// Data rows take their values from the table row with the same ID. The footer adds
        /// TotalPrice over every row in the table, not just the current page.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];            
            //dataitem
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (e.Item as GridDataItem);
                Image productImage = ((Image)item.FindControl("productImage"));
                TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
                RadNumericTextBox rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
                RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
                RadButton rbtnPrice = (RadButton)item.FindControl("rbtnPrice");
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                Panel divDiscountPercent = (Panel)item.FindControl("divDiscountPercent");
                Panel divDiscountPrice = (Panel)item.FindControl("divDiscountPrice");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                // Each editable control calls the client-side Select with this row's ItemIndex
                // when it is clicked.
                rntxtQuantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPercent.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtGST.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtUnitPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rbtnPercent.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rbtnPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        productImage.ImageUrl = dr["Image"].ToString();
                        txtProductDescription.Text = dr["ProductDescription"].ToString();
                        // GST and unit price are written in en-US format and parsed back with
                        // en-US rules, so the decimal point means the same thing whatever the
                        // server's culture. For example, 12.5 becomes "12.5" and then 12.5 again.
                        rntxtGST.Value = convertCurrencyToDouble(Convert.ToString(dr["GST"], new CultureInfo("en-US")));
                        rntxtUnitPrice.Value = convertCurrencyToDouble(Convert.ToString(dr["UnitPrice"], new CultureInfo("en-US")));
                        // A row of type "Per" checks only the percent button, and a row of type
                        // "Pri" checks only the price button.
                        rbtnPrice.Checked = dr["DiscountType"].ToString() == "Pri" ? true : false;
                        rbtnPercent.Checked = dr["DiscountType"].ToString() == "Per" ? true : false;
                        rntxtQuantity.Value = Convert.ToDouble(dr["Quantity"].ToString());
                        rntxtDiscountPrice.Value = Convert.ToDouble(dr["DiscountPrice"].ToString());
                        rntxtDiscountPercent.Value = Convert.ToDouble(dr["DiscountPercent"].ToString());
                        // Only the input that matches the discount type is displayed. The other is
                        // hidden with display none.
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
                
            }//footer
            else if (e.Item is GridFooterItem)
            {
                // Starts at 0, so an empty table shows a total of 0.
                double? Total = 0;
                GridFooterItem footerItem = (GridFooterItem)e.Item;
                RadNumericTextBox txtTotalPrice = (footerItem["TotalPrice"].FindControl("rntxtTotalPriceFooter") as RadNumericTextBox);
                if (txtTotalPrice != null && dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        Total += Convert.ToDouble(dr["TotalPrice"].ToString()); 
                    }
                    txtTotalPrice.Value = Total;
                }
            }
        }
        #endregion
        /// <summary>
        /// Multiplies unit price by quantity and adds GST as a percent of that. It then takes off
        /// the percent discount if it is nonzero, or else the fixed discount, and a negative result
        /// becomes 0. For example, 100 × 2 = 200, plus 10% GST gives 220, and a 5% discount gives
        /// 209. A fixed discount of 250 on 220 gives -30, which becomes 0.
        /// </summary>
        private double? getTotalPrice(double? unitprice, double? quantity, double? discountper, double? discountpri, double? gst)
        {
            // With nullable arithmetic, a null unit price, quantity or GST makes the whole result
            // null.
            double? TotalPrice = unitprice * quantity;
            double? gstPrice = TotalPrice * gst / 100;
            TotalPrice = TotalPrice + gstPrice;
            if (discountper != null && discountper != 0)
            {
                double? disPrice = TotalPrice * discountper / 100;
                TotalPrice = TotalPrice - disPrice;
            }
            else
                if (discountpri != null)
                {
                    TotalPrice = TotalPrice - discountpri;
                }
            // A comparison with null is false, so a null total is returned as null. Callers turn
            // it into 0 with ??.
            if (TotalPrice < 0)
                TotalPrice = 0;
            return TotalPrice;
        }

        #region saveallvaluebeforeventfire

        //save all textbox before post back because of databound
        private DataTable saveallvaluebeforeventfire(DataTable dt)
        {
            // Only rows currently in RadGrid1.Items are copied. For each one it writes the control
            // values into the matching table row and recomputes its total, so that a later
            // DataBind does not overwrite what was typed.
            foreach (GridDataItem item in RadGrid1.Items)
            {
                TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
                RadNumericTextBox rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
                Image productImage = ((Image)item.FindControl("productImage"));
                RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
                
                foreach (DataRow dr in dt.Rows)
                {
                    
                    if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        dr["UnitPrice"] = rntxtUnitPrice.Value ?? 0;
                        dr["GST"] = rntxtGST.Value ?? 0;
                        dr["Quantity"] = rntxtQuantity.Value ?? 0;
                        dr["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                        // Only the selected discount kind keeps its value, and the other is stored
                        // as 0. This is the same rule GetItemList applies when saving.
                        dr["DiscountPrice"] = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value ?? 0;
                        dr["DiscountPercent"] = rbtnPercent.Checked ? rntxtDiscountPercent.Value ?? 0 : 0;
                        // The discount kind that is not selected is passed as null, so
                        // getTotalPrice can only apply the selected one. With percent selected but
                        // set to 0, getTotalPrice falls through to the null price, and no discount
                        // is applied.
                        double? TotalPrice = rbtnPercent.Checked ? getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value, rntxtDiscountPercent.Value, null, rntxtGST.Value) : getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value, null, rntxtDiscountPrice.Value, rntxtGST.Value);                                              
                        // DataRow lookup falls back to a case-insensitive column match, so
                        // "Totalprice" writes the TotalPrice column.
                        dr["Totalprice"] = TotalPrice ?? 0;
                        break;
                    }
                }
            }
            return dt;
        }
        #endregion

        #region set product

        /// <summary>
        /// Takes the grid row at the index held in hdntxtCurrentRow and saves every row's typed
        /// values. It then writes the picked product from the hidden fields into that row,
        /// recomputes its total and rebinds.
        /// </summary>
        private void setProductInfo()
        {
            // The index counts into the items currently rendered by the grid, not into the table.
            GridDataItem item = RadGrid1.Items[Convert.ToInt32(hdntxtCurrentRow.Value)];
            //dataitem
            DataTable dt = (DataTable)this.ViewState["Products"];
            //save all data
            dt = saveallvaluebeforeventfire(dt);
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["Image"] = hdntxtProductImage.Value;
                    dr["ProductID"] = hdntxtProductID.Value;
                    dr["ProductName"] = hdntxtProductName.Value;
                    dr["ProductDescription"] = hdntxtProductDes.Value;
                    // en-US parsing accepts a "$" sign and thousands separators in the picked
                    // values. For example, "$1,250.50" becomes 1250.5.
                    dr["GST"] = convertCurrencyToDouble(hdntxtProductGST.Value);
                    dr["UnitPrice"] = convertCurrencyToDouble(hdntxtProductUnitPrice.Value);

                    // Both discounts are passed. The save step zeroed the kind that is not
                    // selected, so getTotalPrice applies the chosen one.
                    double? total = getTotalPrice(Convert.ToDouble(dr["UnitPrice"].ToString()), Convert.ToDouble(dr["Quantity"].ToString()), Convert.ToDouble(dr["DiscountPercent"].ToString()), Convert.ToDouble(dr["DiscountPrice"].ToString()), Convert.ToDouble(dr["GST"].ToString()));                   
                    dr["Totalprice"] = total;
                    break;
                }
            }
            dt.AcceptChanges();
            this.ViewState["Products"] = dt;
            RadGrid1.DataSource = dt;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// The row is appended to the ViewState table, which is then stored again and rebound, so
        /// the new line shows at once.
        /// </summary>
        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {            
            DataTable dt = (DataTable)this.ViewState["Products"];
            dt = AddRow(dt);
            this.ViewState["Products"] = dt;
            RadGrid1.DataSource = dt;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// An empty product id means nothing was picked, and the row stays as it is. The id is
        /// cleared after use, so closing the window again does not reapply the same product.
        /// </summary>
        protected void btnCloseRadWin_ServerClick(object sender, EventArgs e)
        {
            if(hdntxtProductID.Value != "")
            {
                setProductInfo();
                hdntxtProductID.Value = "";
            }            
        }
        #endregion
        #region Event Change
        /// <summary>
        /// Records the new percent and the current discount type in the matching row. It does not
        /// recompute the total or rebind. Three Parent steps reach the GridDataItem, and that depth
        /// must match the control nesting in the row template.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox txtDiscountPercent = sender as RadNumericTextBox;
            GridDataItem editedItem = txtDiscountPercent.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)editedItem.FindControl("rbtnPercent");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                {
                    dr["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    dr["DiscountPercent"] = txtDiscountPercent.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the percent handler, but for the fixed discount amount.
        /// </summary>
        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox txtDiscountPrice = sender as RadNumericTextBox;
            GridDataItem editedItem = txtDiscountPrice.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)editedItem.FindControl("rbtnPercent");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                {
                    dr["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    dr["DiscountPrice"] = txtDiscountPrice.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Only two Parent steps are used here, unlike the discount and GST handlers. The depth
        /// follows where each control sits in the row template.
        /// </summary>
        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rntxtQuantity = sender as RadNumericTextBox;
            GridDataItem editedItem = rntxtQuantity.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                {
                    dr["Quantity"] = rntxtQuantity.Value ?? 0;
                    break;
                }
            }
        }

        protected void rntxtGST_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rntxtGST = sender as RadNumericTextBox;
            GridDataItem editedItem = rntxtGST.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                {
                    dr["GST"] = rntxtGST.Value ?? 0;
                    break;
                }
            }
        }

        protected void rntxtUnitPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rntxtUnitPrice = sender as RadNumericTextBox;
            GridDataItem editedItem = rntxtUnitPrice.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                {
                    dr["UnitPrice"] = rntxtUnitPrice.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the row total from the row's current controls, using the same formula as
        /// getTotalPrice with the discount kind taken from the radio button. The value typed into
        /// the total box itself is not used.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadNumericTextBox rntxtTotalPrice = sender as RadNumericTextBox;
            GridDataItem editedItem = rntxtTotalPrice.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)editedItem.FindControl("rbtnPercent");
            RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)editedItem.FindControl("rntxtUnitPrice");
            RadNumericTextBox rntxtQuantity = (RadNumericTextBox)editedItem.FindControl("rntxtQuantity");
            RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)editedItem.FindControl("rntxtDiscountPercent");
            RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)editedItem.FindControl("rntxtDiscountPrice");
            RadNumericTextBox rntxtGST = (RadNumericTextBox)editedItem.FindControl("rntxtGST");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == editedItem.GetDataKeyValue("ID").ToString())
                {
                    double? TotalPrice = 0, discountPrice = 0;
                    TotalPrice = rntxtUnitPrice.Value * rntxtQuantity.Value;
                    double? gstPrice = TotalPrice * rntxtGST.Value / 100;
                    TotalPrice = TotalPrice + gstPrice;
                    if (rbtnPercent.Checked)
                    {
                        discountPrice = TotalPrice * rntxtDiscountPercent.Value / 100;
                    }
                    else
                        discountPrice = rntxtDiscountPrice.Value;
                    // A null discount makes the total null, and the ?? below stores 0. For
                    // example, 100 × 1 with GST 0 and no discount price entered stores 0.
                    TotalPrice = TotalPrice - discountPrice;
                    if (TotalPrice < 0)
                        TotalPrice = 0;
                    dr["TotalPrice"] = TotalPrice ?? 0;
                    break;
                }
            }
        }

        #endregion
        /// <summary>
        /// An empty string gives 0. Anything else is parsed with en-US rules that allow a decimal
        /// point, thousands separators and a currency symbol. These styles do not allow a sign, so
        /// "-5" makes Parse throw.
        /// </summary>
        private double? convertCurrencyToDouble(string str)
        {
            if (str != "")
                return double.Parse(str, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, new CultureInfo("en-US"));
            else
                return 0;
        }

        #region Delete
        /// <summary>
        /// The quote is deleted only when it can be found under assignedToID, and the item is
        /// deleted by the stored itemID. The success message appears only when both calls return 1.
        /// </summary>
        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            int x = QuoteService.GetQuoteDetailByID(Convert.ToInt64(requestEdit), assignedToID) == null ? 0 : QuoteService.DeleteQuote(Convert.ToInt64(requestEdit));
            int i = ItemService.DeleteItem(Convert.ToInt64(itemID));
            if (x == 1 && i==1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete quote successful !','Quotes.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete quote !');");
        }
        #endregion
    }
}
