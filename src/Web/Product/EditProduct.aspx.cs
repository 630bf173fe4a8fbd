/*
 * Loads one product by the id in the query string, lets the user edit its fields, stock, assignee
 * and image, and saves or deletes it through ProductService. On the first request Page_Load reads
 * the session user and role and hides the assignee picker for users who are neither admin nor
 * manager. It then fills the user, supplier and usage-unit lists before LoadDataProductEdit
 * selects the stored values in them. The loaded product, its ID and a pending-image-delete flag
 * live in ViewState so the save, delete and AJAX postbacks can reach them. Saving writes the form
 * back onto the stored product, replaces or removes the image file on disk, and reports the result
 * through a client script.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Product
{
    public partial class EditProduct : System.Web.UI.Page
    {
        #region Members
        /// <summary>
        /// The product as loaded on the first request. updateProduct changes this same object and
        /// sends it back, so fields the form does not show keep their stored values.
        /// </summary>
        private PRODUCT proDe { get { return (PRODUCT)ViewState["proDe"]; } set { ViewState["proDe"] = value; } }
        private string prevPage = string.Empty;
        /// <summary>
        /// Product ID from the query string; it reads as 0 when ViewState holds nothing.
        /// </summary>
        private long ProID { get { return (long?)ViewState["ProID"] ?? 0; } set { ViewState["ProID"] = value; } }
        private USER user;
        private ROLE r;
        private long? assignedToID = null;
        /// <summary>
        /// Virtual path of the placeholder image. Every delete path on this page skips a file at
        /// this path.
        /// </summary>
        private static string defaultImage = "~/ProductImages/no_image_for_this_product.gif";
        /// <summary>
        /// Set by DeleteImage_Click and kept in ViewState until the Save postback reads it. A new
        /// upload takes precedence over it.
        /// </summary>
        private bool clickdelete { get { return (bool?)ViewState["clickdelete"] ?? false; } set { ViewState["clickdelete"] = value; } }
        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // The role is looked up on every request because r is a plain field that updateProduct
            // needs on the save postback.
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (!IsPostBack)
            {
                if (Request.UrlReferrer != null)
                {
                    prevPage = Request.UrlReferrer.ToString();
                    hdntxtPrevPage.Value = prevPage;
                }

                assignedToID = null;

                if (user != null)
                {
                    // Users who are neither admin nor manager get their own ID as assignee and no
                    // picker. updateProduct applies the same rule on save.
                    if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                    {
                        assignedToID = user.ID;
                        divAssignedTo.Visible = false;
                    }
                    
                    string request = Request.QueryString["id"];
                    // Without an id in the query string, nothing is loaded and the lists stay
                    // empty.
                    if (request != null)
                    {
                        ProID = Convert.ToInt64(request);
                        LoadAllUser();
                        LoadSupplier();
                        LoadUsageUnit();
                        // The three lists must be filled first, since LoadDataProductEdit selects
                        // the stored supplier, assignee and usage unit by value among their items.
                        LoadDataProductEdit();
                        clickdelete = false;
                    }
                }
            }
        }

        private void LoadDataProductEdit()
        {
            proDe = ProductService.GetProductByID(ProID);
            // A null result hides the edit form and shows the error block instead.
            if (proDe != null)
            {
                txtProductName.Text = proDe.PRODUCT_NAME;
                if (proDe.PRODUCT_ACTIVE == true)
                    chbProductActive.Checked = true;
                else
                    chbProductActive.Checked = false;

                txtSerialNo.Text = proDe.SERIAL_NO;
                dpSalesStartDate.SelectedDate = proDe.SALES_START_DATE;

                // The stored supplier is selected by its ID text among the items bound by
                // LoadSupplier.
                if (proDe.MANUFACTURER_ID != null)
                    ddlSupplier.FindItemByValue(proDe.MANUFACTURER_ID.ToString()).Selected = true;

                txtProductCategory.Text = proDe.PRODUCT_CATEGORY;
                dpSupportStartDate.SelectedDate = proDe.SUPPORT_START_DATE;
                dpSalesEndDate.SelectedDate = proDe.SALES_END_DATE;
                dpSupportExpiryDate.SelectedDate = proDe.SUPPORT_EXPIRY_DATE;
                txtWebsite.Text = proDe.WEBSITE;
                rntxtUnitprice.Value = proDe.UNIT_PRICE;
                rntxtCommissionRate.Value = proDe.COMMISSION_RATE;
                // Each optional percentage has its panel shown and its box ticked only when a
                // value is stored; otherwise the panel keeps its markup style.
                if (proDe.GST_PERCENT != null)
                {
                    panelGST.Style.Add("display", "block");
                    chbGST.Checked = true;
                    rntxtGST.Value = proDe.GST_PERCENT;
                }
                if (proDe.SALES_PERCENT != null)
                {
                    panelSales.Style.Add("display", "block");
                    chbSales.Checked = true;
                    rntxtSales.Value = proDe.SALES_PERCENT;
                }
                if (proDe.SERVICE_PERCENT != null)
                {
                    panelService.Style.Add("display", "block");
                    chbService.Checked = true;
                    rntxtService.Value = proDe.SERVICE_PERCENT;
                }
               
                if (proDe.ASSIGN_TO != null)
                    ddlAssignedTo.FindItemByValue(proDe.ASSIGN_TO.ToString()).Selected = true;

                if (proDe.USAGE_UNIT_ID != null)
                    ddlUsageUnit.FindItemByValue(proDe.USAGE_UNIT_ID.ToString()).Selected = true;

                // The quantity box shows BALANCE. On save, updateProduct uses the change in this
                // box to adjust QTY_IN_STOCK.
                rntxtQuantity.Value = proDe.BALANCE;
                rntxtReorderLevel.Value = proDe.REORDER_LEVEL;
                rntxtQtyInDemand.Value = proDe.QTY_IN_DEMAND;
                txtDescription.Text = proDe.DESCRIPTION;
                imgprw.Src = proDe.IMAGE;
            }
            else
            {
                //Hide 
                this.divContent.Style["display"] = "none";
                this.divError.Style["display"] = "block";
            }
        }

        /// <summary>
        /// Lists every user with no role filter. Each item shows surname then name and carries the
        /// user ID as its value.
        /// </summary>
        private void LoadAllUser()
        {
            // Xóa items cu, cho Load Property
            ddlAssignedTo.Items.Clear();

            List<USER> users = CRM.Business.Services.UserService.ListAll();           
            if (users != null)
            {
                foreach (USER u in users)
                {
                    ddlAssignedTo.Items.Add(new Telerik.Web.UI.RadComboBoxItem
                    (u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }

        private void LoadUsageUnit()
        {
            ddlUsageUnit.DataSource = ProductService.GetProductUsageUnit();
            ddlUsageUnit.DataBind();
        }

        /// <summary>
        /// Called on the first request and again on every AJAX request, so the list reflects the
        /// service's current data.
        /// </summary>
        private void LoadSupplier()
        {
            ddlSupplier.DataSource = ProductService.GetProductManufacturer();
            ddlSupplier.DataBind();
        }

        private int updateProduct()
        {
            DateTime dateNow = DateTime.Now;

            // DATE_ENTERED and DATE_MODIFIED both get the same save time.
            proDe.DATE_ENTERED = dateNow;
            proDe.DATE_MODIFIED = dateNow; 
                        
            proDe.PRODUCT_NAME = txtProductName.Text.Trim();
            proDe.PRODUCT_ACTIVE = chbProductActive.Checked;
            proDe.SERIAL_NO = txtSerialNo.Text.Trim();
            proDe.SALES_START_DATE = dpSalesStartDate.SelectedDate;

            // A selected value of -1 leaves the stored supplier as it was. The usage unit below
            // follows the same rule.
            if (ddlSupplier.SelectedValue != "-1")
                proDe.MANUFACTURER_ID = Convert.ToInt64(ddlSupplier.SelectedValue);

            proDe.PRODUCT_CATEGORY = txtProductCategory.Text.Trim();
            proDe.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;
            proDe.SALES_END_DATE = dpSalesEndDate.SelectedDate;
            proDe.SUPPORT_EXPIRY_DATE = dpSupportExpiryDate.SelectedDate;
            proDe.WEBSITE = txtWebsite.Text.Trim();
            proDe.UNIT_PRICE = rntxtUnitprice.Value;            
            proDe.COMMISSION_RATE = rntxtCommissionRate.Value;

            // An unticked box leaves the stored percentage unchanged rather than clearing it.
            if (chbGST.Checked) proDe.GST_PERCENT = rntxtGST.Value;
            if (chbSales.Checked) proDe.SALES_PERCENT = rntxtSales.Value;
            if (chbService.Checked) proDe.SERVICE_PERCENT = rntxtService.Value;

            if (ddlUsageUnit.SelectedValue != "-1")
                proDe.USAGE_UNIT_ID = Convert.ToInt64(ddlUsageUnit.SelectedValue);

            // Stock moves by the change in balance. With QTY_IN_STOCK 50, stored BALANCE 10 and a
            // new quantity of 15, stock becomes 50 + 15 - 10 = 55 and BALANCE becomes 15. A null
            // in any operand makes the result null.
            proDe.QTY_IN_STOCK = proDe.QTY_IN_STOCK + rntxtQuantity.Value - proDe.BALANCE;
            proDe.BALANCE = rntxtQuantity.Value;
            proDe.REORDER_LEVEL = rntxtReorderLevel.Value;            

            //Assigned Name
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                proDe.ASSIGN_TO = user.ID;
            else
            {                
                // Admins and managers may clear the assignee: with no selected item it is saved as
                // null.
                if (ddlAssignedTo.SelectedItem == null)
                {                    
                    proDe.ASSIGN_TO = null;                  
                }
                else
                {
                    proDe.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                   
                }
            }            

            proDe.QTY_IN_DEMAND = rntxtQtyInDemand.Value;
            proDe.DESCRIPTION = txtDescription.Text.Trim();

            #region Procduct Image
            // The path stored before this save; it decides whether the old file on disk may be
            // deleted.
            string imageDB = proDe.IMAGE;
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                // A new upload deletes the old file unless the old path is the placeholder, which
                // is kept.
                if (imageDB != EditProduct.defaultImage)                                    
                    System.IO.File.Delete(Server.MapPath(proDe.IMAGE));

                //Luu
                string pathuploadToDB = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();
                // The file name is the current time as day, month, two-digit year, 12-hour hour,
                // minutes, seconds, AM/PM marker and milliseconds, followed by the upload's
                // extension.
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(pathuploadToDB));   
                proDe.IMAGE = pathuploadToDB;
            }
            else
            {
                // With no upload, a pending delete removes the old file and stores the placeholder
                // path. If the image already is the placeholder, nothing changes.
                if (clickdelete)
                {
                    if (imageDB != EditProduct.defaultImage)
                    {
                        System.IO.File.Delete(Server.MapPath(proDe.IMAGE));
                        proDe.IMAGE = EditProduct.defaultImage;
                    }   
                }
            }
            #endregion

            // Returns the service result; btn_Save_Click treats 1 as success.
            return ProductService.UpdateProduct(proDe); 
        }

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            // Uses the ID kept in ViewState, so it works on a postback without reloading the
            // product; 1 counts as success.
            int result = ProductService.DeleteProduct(ProID);
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessageAndRedirect('Delete product successful !','Products.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Can not delete product !');");
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = updateProduct();
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessageAndRedirect('Update product successful !','Products.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add(@"ShowMessage('Can not update product !');");
        }

        /// <summary>
        /// Rebinds the supplier list on any AJAX request, then reselects the stored supplier,
        /// because DataBind replaces the items and their selection.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            LoadSupplier();
            if (proDe.MANUFACTURER_ID != null)
            ddlSupplier.FindItemByValue(proDe.MANUFACTURER_ID.ToString()).Selected = true;           
        }
        #endregion

        /// <summary>
        /// Only previews the placeholder and sets the flag; the file itself is handled when Save
        /// runs updateProduct.
        /// </summary>
        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            imgprw.Src = EditProduct.defaultImage;
            clickdelete = true;            
        }
    }
}
