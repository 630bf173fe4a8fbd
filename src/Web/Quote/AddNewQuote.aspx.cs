/*
 * Runs a page for entering a new quote: header fields, an assigned user and a grid of product
 * lines whose editable state lives in a DataTable kept in ViewState under "Products". Each grid
 * row is tied to a table row by its "ID" column, which comes from the ever-increasing rowIndex
 * counter. Grid and text-box handlers copy edits back into the table, and binding pushes table
 * values back into the row controls. Saving turns the rows into ITEM_DETAIL records, sums their
 * totals into an ITEM and hands both, with the QUOTE, to QuoteService.AddNewQuote.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using Telerik.Web.UI;
using System.Globalization;


namespace Web.Quote
{
    public partial class AddNewQuote : Page
    {
        /// <summary>
        /// Referring URL, captured only on the first load and copied into hdntxtPrevPage so it
        /// survives postbacks.
        /// </summary>
        private string prevPage = string.Empty;
        /// <summary>
        /// Session user, fetched again on every request because addNewQuote relies on it and on its
        /// role.
        /// </summary>
        private USER user;
        private long? assignedToID = new long?();
        /// <summary>
        /// Role of the session user, used with IS_ADMIN to decide who may choose the assignee.
        /// </summary>
        private ROLE r;
        /// <summary>
        /// Next row ID, kept in ViewState so it keeps counting across postbacks; IDs are never
        /// reused after deletes, so "ID" stays unique within the table.
        /// </summary>
        private int rowIndex { get { return (int?)ViewState["rowIndex"] ?? 0; } set { ViewState["rowIndex"] = value; } }
        /// <summary>
        /// Without a session user a postback is sent to the login page, while a first load simply
        /// skips setup; the role is read before the IsPostBack return because the save handler
        /// needs it on postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (IsPostBack) return;
            // Only the first request builds the table and fills the combo boxes; later requests
            // rely on ViewState and control state.
            assignedToID = null;
            if (user != null)
            {
                if (Request.UrlReferrer != null)
                {
                    prevPage = Request.UrlReferrer.ToString();
                    hdntxtPrevPage.Value = prevPage;
                }
                // Users who are neither admin nor manager cannot pick an assignee, so the combo is
                // hidden and addNewQuote assigns the quote to them.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }
                // Numeric columns are typed as double so total arithmetic and ItemDataBound
                // conversions work on numbers; the remaining columns hold strings.
                if (this.ViewState["Products"] == null)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn("ID"));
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
                    // The grid starts with one empty product line (ID 0).
                    this.ViewState["Products"] = AddRow(dt);
                }
                LoadQuoteStage();
                LoadAllUser();
            }
        }

        /// <summary>
        /// Appends a placeholder line: ProductID -1 marks "no product chosen", prices are zero, the
        /// discount type defaults to percent ("Per") and the image is the no-image picture;
        /// rowIndex is then advanced so the next row gets a new ID.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow row = dt.NewRow();
            row["ID"] = rowIndex;
            row["ProductID"] = -1;
            row["ProductDescription"] = "";
            row["GST"] = 0;
            row["ProductName"] = "";
            row["Quantity"] = 0;
            row["Image"] = "../ProductImages/no_image_for_this_product.gif";
            row["UnitPrice"] = 0;
            row["DiscountPrice"] = 0;
            row["DiscountPercent"] = 0;
            row["DiscountType"] = "Per";
            row["TotalPrice"] = 0;

            dt.Rows.Add(row);
            rowIndex++;
            return dt;
        }

        /// <summary>
        /// Each combo item shows "surname name" and carries the user ID as its value, which
        /// addNewQuote parses back to a long; a null list leaves the combo empty.
        /// </summary>
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> l = UserService.ListAll();
            if (l != null)
            {
                foreach (USER u in l)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }


        private void LoadQuoteStage()
        {
            ddlQuoteStage.DataSource = QuoteService.GetAllQuoteStage();
            ddlQuoteStage.DataBind();
        }

        /// <summary>
        /// Builds the QUOTE from the form, then the ITEM and its detail lines from the grid; the
        /// value QuoteService.AddNewQuote returns is passed through, and btn_Save_Click treats 1 as
        /// success.
        /// </summary>
        private int addNewQuote()
        {
            QUOTE q = new QUOTE();

            // A single timestamp is shared by the quote's entered and modified dates and the
            // item's creation date.
            DateTime currentTime = System.DateTime.Now;
            q.DATE_ENTERED = currentTime;
            q.DATE_MODIFIED = currentTime;

            q.SUBJECT = txtSubject.Text;
            // Contact and organization IDs come from hidden fields filled on the client; an empty
            // value leaves the foreign key unset instead of failing in Convert.ToInt64.
            if (hdntxtConID.Value != "")
                q.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);
            q.QUOTE_STAGE_ID = Convert.ToInt64(ddlQuoteStage.SelectedValue);
            q.VALID_UNTIL = dpValidUntil.SelectedDate;
            if (hdntxtOrgID.Value != "")
                q.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);

            // Ordinary users are always assigned to themselves whatever the combo holds; admins
            // and managers get the selected user, or null when nothing is selected.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                q.ASSIGNED_TO = user.ID;
            else
            {
                if (ddlAssignedTo.SelectedItem == null)
                    q.ASSIGNED_TO = null;
                else
                    q.ASSIGNED_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }

            q.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            q.HOME_ADDRESS = txtHomeAddress.Text.Trim();
            q.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            q.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            q.OFFICE_CITY = txtOfficeCity.Text.Trim();
            q.HOME_CITY = txtHomeCity.Text.Trim();
            q.OFFICE_STATE = txtOfficeState.Text.Trim();
            q.HOME_STATE = txtHomeState.Text.Trim();
            q.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            q.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            q.HOME_COUNTRY = txtHomeCountry.Text.Trim();
            q.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();

            ITEM i = new ITEM();
            i.DATE_CREATED = currentTime;
            List<ITEM_DETAIL> item_list = GetItemList(ref i);

            return QuoteService.AddNewQuote(q, i, item_list);
        }

        /// <summary>
        /// Converts every grid line into an ITEM_DETAIL and writes the sum of their PRICE values
        /// into i.TOTAL_PRICE; values are read from the row controls, which a rebind has just
        /// filled from the ViewState table.
        /// </summary>
        private List<ITEM_DETAIL> GetItemList(ref ITEM i)
        {
            List<ITEM_DETAIL> result = new List<ITEM_DETAIL>();

            // With paging on, RadGrid1.Items holds only the current page; turning it off and
            // rebinding (NeedDataSource supplies the table) puts every line in Items, and paging
            // is restored afterwards.
            RadGrid1.AllowPaging = false;
            RadGrid1.Rebind();

            double? totalprice = 0;
            foreach (GridDataItem item in RadGrid1.Items)
            {
                ITEM_DETAIL d = new ITEM_DETAIL();
                RadNumericTextBox txtquantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                RadNumericTextBox txtgst = (RadNumericTextBox)item.FindControl("rntxtGST");
                RadNumericTextBox txtunitprice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                RadNumericTextBox txttotalprice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                RadNumericTextBox txtdiscountper = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox txtdiscountpri = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadButton rbtnPer = (RadButton)item.FindControl("rbtnPercent");


                d.PRODUCT_ID = Convert.ToInt64(item.GetDataKeyValue("ProductID"));
                d.QUANTITY = txtquantity.Value;
                d.PRICE = txttotalprice.Value;
                // Only the active discount kind is stored: a percent discount saves DISCOUNT_PRICE
                // as 0 and a price discount saves DISCOUNT_PERCENT as 0.
                d.DISCOUNT_PERCENT = (rbtnPer.Checked) ? txtdiscountper.Value : 0;
                d.DISCOUNT_PRICE = (rbtnPer.Checked) ? 0 : txtdiscountpri.Value;
                d.GST = txtgst.Value;
                d.UNIT_PRICE = txtunitprice.Value;
                // Nullable addition: one line with an empty total makes the whole running sum
                // null.
                totalprice = totalprice + d.PRICE;
                result.Add(d);
            }

            i.TOTAL_PRICE = totalprice;

            RadGrid1.AllowPaging = true;
            RadGrid1.Rebind();
            return result;
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int returnValue = addNewQuote();
            // Success and failure are reported by client scripts queued on the Telerik AJAX
            // manager, so the page does not perform a server redirect itself.
            if (returnValue == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new quote successful !','Quotes.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new quote !');");
        }

        /// <summary>
        /// The grid always binds to the ViewState table, so any table change shows on the next
        /// rebind.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            RadGrid1.DataSource = dt;
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            // Narrows the page-size combo in the pager to 50 pixels.
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox pageSizeCombo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                pageSizeCombo.Width = Unit.Pixel(50);
            }

            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                LinkButton lbtnSearch = (LinkButton)dataItem.FindControl("lbtnProductSearch");
                LinkButton btnCancel = (LinkButton)dataItem.FindControl("lbtnProductClear");
                // The product search link opens the client search window for this row and returns
                // that function's result, so a false return stops the postback.
                lbtnSearch.OnClientClick = string.Format("return openProductSearchWindow('{0}')", e.Item.ItemIndexHierarchical);
            }
        }

        /// <summary>
        /// Both commands find the table row whose "ID" matches the clicked item's data key; the
        /// table is the same object held in ViewState, so changes made here persist without
        /// reassigning it.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem dataItem = e.Item as GridDataItem;

            if (e.CommandName == "Delete")
            {
                DataTable dt = (DataTable)this.ViewState["Products"];
                DataRow _dataRow = null;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        _dataRow = dr;
                        break;
                    }
                }
                // If no matching row is found the table is left unchanged and simply rebound.
                if (_dataRow != null)
                    dt.Rows.Remove(_dataRow);
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }

            // Resets the matching line to the same placeholder values AddRow uses, keeping its ID
            // so the grid row stays linked to it.
            if (e.CommandName == "Clear")
            {
                DataTable dt = (DataTable)this.ViewState["Products"];
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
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
                // Commits pending edits so every row is in the Unchanged state before the table
                // goes back into ViewState.
                dt.AcceptChanges();

                this.ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }
        }
        /// <summary>
        /// Running total of line totals built up while data items bind, written into the footer and
        /// reset to 0 there; the footer is bound after the data items, so it sees the full sum.
        /// </summary>
        private double? sum = 0;
        /// <summary>
        /// Fills each row's controls from its matching table row and wires the client Select call,
        /// passing the row's item index, to the editable inputs.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                Image productImage = (Image)dataItem.FindControl("productImage");
                TextBox txtProductDescription = (TextBox)dataItem.FindControl("txtProductDescription");
                RadNumericTextBox txtGST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
                RadNumericTextBox txtUnitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
                RadButton rbtnper = (RadButton)dataItem.FindControl("rbtnPercent");
                RadButton rbtnpri = (RadButton)dataItem.FindControl("rbtnPrice");
                RadNumericTextBox txtQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");

                Panel divPer = (Panel)dataItem.FindControl("divDiscountPercent");
                Panel divPri = (Panel)dataItem.FindControl("divDiscountPrice");
                RadNumericTextBox txtPer = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                RadNumericTextBox txtPri = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                RadNumericTextBox txtTotalPrice = (RadNumericTextBox)dataItem.FindControl("rntxtTotalPrice");
                txtQuantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                txtPer.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                txtPri.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                txtGST.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                txtUnitPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rbtnper.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rbtnpri.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        productImage.ImageUrl = dr["Image"].ToString();
                        txtProductDescription.Text = dr["ProductDescription"].ToString();
                        // GST and unit price are formatted with en-US and parsed back with en-US
                        // in convertCurrencyToDouble, so the round trip keeps the same decimal
                        // separator whatever the server culture is.
                        txtGST.Value = convertCurrencyToDouble(Convert.ToString(dr["GST"], new CultureInfo("en-US")));
                        txtUnitPrice.Value = convertCurrencyToDouble(Convert.ToString(dr["UnitPrice"], new CultureInfo("en-US")));
                        // "Pri" means a fixed discount amount and "Per" a percentage; the matching
                        // radio is checked and only that discount panel is displayed.
                        rbtnpri.Checked = (dr["DiscountType"].ToString() == "Pri" ? true : false);
                        rbtnper.Checked = (dr["DiscountType"].ToString() == "Per" ? true : false);
                        txtQuantity.Value = Convert.ToDouble(dr["Quantity"].ToString());
                        txtPri.Value = Convert.ToDouble(dr["DiscountPrice"].ToString());
                        txtPer.Value = Convert.ToDouble(dr["DiscountPercent"].ToString());
                        if (dr["DiscountType"].ToString() == "Per")
                        {
                            divPer.Style.Add("display", "block");
                            divPri.Style.Add("display", "none");
                        }
                        else if (dr["DiscountType"].ToString() == "Pri")
                        {
                            divPer.Style.Add("display", "none");
                            divPri.Style.Add("display", "block");
                        }
                        txtTotalPrice.Value = Convert.ToDouble(dr["TotalPrice"].ToString());
                        // Adds the value just set on the total box, so the footer shows the sum of
                        // the displayed line totals.
                        sum = sum + txtTotalPrice.Value;
                        break;
                    }
                }
            }
            else if (e.Item is GridFooterItem)
            {
                GridFooterItem item = (GridFooterItem)e.Item;
                RadNumericTextBox txt = item["TotalPrice"].FindControl("rntxtTotalPriceFooter") as RadNumericTextBox;
                txt.Value = sum;
                sum = 0;
            }
        }

        /// <summary>
        /// Line total = unit price × quantity, plus GST as a percentage, minus either a percentage
        /// or a fixed discount, clamped at 0; for example 10 × 3 = 30, +10% GST = 33, then a 10%
        /// discount gives 29.7, or a fixed 5 gives 28.
        /// </summary>
        private double? getTotalPrice(double? unitprice, double? quantity, double? discountper, double? discountpri, double? gst)
        {
            double? totalprice = unitprice * quantity;
            totalprice = totalprice + totalprice * gst / 100;

            // A non-zero percent takes priority; a percent of 0 or null falls through to the fixed
            // amount, so callers pass 0 or null for the unused kind.
            if (discountper != null && discountper != 0)
            {
                totalprice = totalprice - totalprice * discountper / 100;
            }
            else if (discountpri != null)
            {
                totalprice = totalprice - discountpri;
            }



            // A null input makes the result null, and the comparison with 0 is then false, so null
            // is returned; callers apply ?? 0 where needed.
            if (totalprice < 0) totalprice = 0;

            return totalprice;
        }

        /// <summary>
        /// Copies what the user has typed in the visible row controls into the table before it is
        /// rebound, so edits not yet posted through TextChanged are not overwritten by older table
        /// values; only rows on the current page are copied.
        /// </summary>
        private DataTable saveallvaluebeforeventfire(DataTable dt)
        {
            foreach (GridDataItem item in RadGrid1.Items)
            {
                TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
                RadNumericTextBox txtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
                Image productImage = (Image)item.FindControl("productImage");
                RadNumericTextBox txtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                RadNumericTextBox txtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                RadNumericTextBox txtPer = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox txtPri = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadNumericTextBox txtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                RadButton rbtnper = (RadButton)item.FindControl("rbtnPercent");

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        dr["UnitPrice"] = txtUnitPrice.Value ?? 0;
                        dr["GST"] = txtGST.Value ?? 0;
                        dr["Quantity"] = txtQuantity.Value ?? 0;
                        // The unchecked discount kind is zeroed and the total is recomputed with
                        // null for that kind, so getTotalPrice applies only the selected discount.
                        dr["DiscountType"] = (rbtnper.Checked) ? "Per" : "Pri";
                        dr["DiscountPrice"] = (rbtnper.Checked) ? 0 : txtPri.Value ?? 0;
                        dr["DiscountPercent"] = (rbtnper.Checked) ? txtPer.Value ?? 0 : 0;
                        double? totaltmp = (rbtnper.Checked) ? getTotalPrice(txtUnitPrice.Value, txtQuantity.Value, txtPer.Value, null, txtGST.Value) : getTotalPrice(txtUnitPrice.Value, txtQuantity.Value, null, txtPri.Value, txtGST.Value);
                        // "Totalprice" resolves to the TotalPrice column because DataRow
                        // column-name lookup falls back to a case-insensitive match.
                        dr["Totalprice"] = totaltmp ?? 0;
                        break;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Applies the product chosen in the search window to the row whose grid index is in
        /// hdntxtCurrentRow; product data arrives as hidden-field strings, and GST and price may
        /// include currency symbols and thousands separators.
        /// </summary>
        private void setProductInfo()
        {
            // hdntxtCurrentRow is used as an index into RadGrid1.Items, that is, a position on the
            // current page, and this row is then matched to the table by its ID data key.
            GridDataItem dataItem = RadGrid1.Items[Convert.ToInt32(hdntxtCurrentRow.Value)];
            DataTable dt = (DataTable)this.ViewState["Products"];
            // The current control values are saved first so the recomputed total uses the latest
            // quantity and discount.
            dt = saveallvaluebeforeventfire(dt);
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    dr["Image"] = hdntxtProductImage.Value;
                    dr["ProductID"] = hdntxtProductID.Value;
                    dr["ProductName"] = hdntxtProductName.Value;
                    dr["ProductDescription"] = hdntxtProductDes.Value;
                    dr["GST"] = convertCurrencyToDouble(hdntxtProductGST.Value);
                    dr["UnitPrice"] = convertCurrencyToDouble(hdntxtProductUnitPrice.Value);
                    // saveallvaluebeforeventfire has already zeroed the unused discount kind, so
                    // passing both fields lets getTotalPrice pick the active one; with a 0 percent
                    // the fixed amount applies.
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
        /// Adds one empty product line and rebinds; the new row gets the next rowIndex value as its
        /// ID.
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
        /// An empty product ID means the window closed without a selection, so nothing changes;
        /// clearing it afterwards stops a later close from applying the same product again.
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
        /// Records the new percent and syncs the discount type from the radio, but leaves
        /// TotalPrice as it is; the control is reached by climbing parents up to its grid row.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];

            RadNumericTextBox txt = sender as RadNumericTextBox;
            GridDataItem dataItem = txt.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnper = (RadButton)dataItem.FindControl("rbtnPercent");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    dr["DiscountType"] = (rbtnper.Checked) ? "Per" : "Pri";
                    dr["DiscountPercent"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the percent handler, for the fixed discount amount; an empty box is stored as 0.
        /// </summary>
        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];

            RadNumericTextBox txt = sender as RadNumericTextBox;
            GridDataItem dataItem = txt.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnper = (RadButton)dataItem.FindControl("rbtnPercent");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    dr["DiscountType"] = (rbtnper.Checked) ? "Per" : "Pri";
                    dr["DiscountPrice"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Parses en-US numbers that may carry a currency symbol, thousands separators and a
        /// decimal point, e.g. "$1,234.50" gives 1234.5; an empty string gives 0, and a leading
        /// minus sign is not among the allowed styles, so double.Parse throws FormatException for
        /// it.
        /// </summary>
        private double? convertCurrencyToDouble(string str)
        {
            if (str != "")
                return double.Parse(str, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, new CultureInfo("en-US"));
            else
                return 0;
        }

        /// <summary>
        /// Only the Quantity column changes; the parent chain here is one level shorter than in the
        /// GST and discount handlers, matching how this box sits in the row.
        /// </summary>
        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];

            RadNumericTextBox txt = sender as RadNumericTextBox;
            GridDataItem dataItem = txt.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    dr["Quantity"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the new GST percentage, or 0 when the box is empty; TotalPrice is left as it is.
        /// </summary>
        protected void rntxtGST_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];

            RadNumericTextBox txt = sender as RadNumericTextBox;
            GridDataItem dataItem = txt.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    dr["GST"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the new unit price, or 0 when the box is empty; TotalPrice is left as it is.
        /// </summary>
        protected void rntxtUnitPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];

            RadNumericTextBox txt = sender as RadNumericTextBox;
            GridDataItem dataItem = txt.Parent.Parent as GridDataItem;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    dr["UnitPrice"] = txt.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the stored line total from the row's current controls instead of taking the
        /// typed value, using the same order as getTotalPrice: GST is added before the discount is
        /// taken off.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.ViewState["Products"];

            RadNumericTextBox txt = sender as RadNumericTextBox;
            GridDataItem dataItem = txt.Parent.Parent as GridDataItem;
            RadButton rbtnper = (RadButton)dataItem.FindControl("rbtnPercent");
            RadNumericTextBox txtUnitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
            RadNumericTextBox txtQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
            RadNumericTextBox txtPer = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
            RadNumericTextBox txtPri = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
            RadNumericTextBox txtGST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    double? total = txtUnitPrice.Value * txtQuantity.Value;
                    double? discount = 0;
                    total = total + total * txtGST.Value / 100;
                    // For example, price 10, quantity 3 and GST 10 give 33; a checked percent
                    // radio with 10 subtracts 3.3 to give 29.7, otherwise the fixed amount is
                    // subtracted, and a negative result becomes 0.
                    if (rbtnper.Checked == true)
                    {
                        discount = total * txtPer.Value / 100;
                    }
                    else
                    {
                        discount = txtPri.Value;
                    }
                    total = total - discount;
                    if (total < 0) total = 0;
                    dr["TotalPrice"] = total ?? 0;
                    break;
                }
            }
        }

    }

}
