/*
 * Code-behind for a page that creates a product record from form input. On the first GET it
 * remembers the referring page and fills the date pickers and the user, usage-unit and supplier
 * combo boxes. On a save postback, addNewProduct copies every form control into a PRODUCT entity,
 * saves any uploaded image under ~/ProductImages, and passes the entity to
 * ProductService.AddNewProduct. The session USER and their ROLE are loaded on every request, and
 * both the first-load setup and the save step use them to decide whether the assignee can be
 * chosen.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.DataAccess.Entities;
using CRM.Business.Services;

namespace Web.Product
{
    public partial class AddNewProduct : System.Web.UI.Page
    {
        private System.Nullable<long> assignedToID = null;
        /// <summary>
        /// Kept in ViewState so it outlives postbacks, which lets Cancel return to the page that
        /// first opened this form; it reads as an empty string when no referrer was recorded.
        /// </summary>
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        private CRM.DataAccess.Entities.PRODUCT product = new CRM.DataAccess.Entities.PRODUCT();
        private USER user;
        private ROLE r;
        /// <summary>
        /// Shown in the preview on first load and stored as IMAGE whenever no file was uploaded.
        /// </summary>
        private static string defaultImage = "~/ProductImages/no_image_for_this_product.gif";

        /// <summary>
        /// On postbacks only the user and role are reloaded, because the controls keep their state.
        /// A postback without a session user is redirected to login.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            if (IsPostBack)
                return;
            assignedToID = null;
            product = new CRM.DataAccess.Entities.PRODUCT();
            // UrlReferrer is null when the browser sends no Referer header, so prevPage then stays
            // empty.
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
            if (user != null)
            {
                // Users who are neither admin nor manager may only create products for themselves,
                // so the assignee selector is hidden; addNewProduct applies the same test when it
                // sets ASSIGN_TO.
                if (!(user.IS_ADMIN.Value == true || r.IS_MANAGER == true))
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }
                txtWebsite.Attributes.Add("onblur", "CheckNull();");
                //Start, due date 
                dpSalesStartDate.SelectedDate = DateTime.Now;
                // Each default range is counted from the moment of the first load: sales run 7
                // days and support runs 30 days.
                dpSalesEndDate.SelectedDate = DateTime.Now.AddDays(7);
                dpSupportStartDate.SelectedDate = DateTime.Now;
                dpSupportExpiryDate.SelectedDate = DateTime.Now.AddDays(30);
                //Assigned To User
                LoadAllUser();
                //Usage Unit
                LoadUsageUnit();
                //Supplier
                LoadSupplier();
                imgprw.Src = defaultImage;
            }
        }

        /// <summary>
        /// Each item shows surname then name and carries the user ID as its value, which
        /// addNewProduct parses back to a long.
        /// </summary>
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> allUser = UserService.ListAll();
            if (allUser != null)
            {
                foreach (USER u in allUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME+ " " + u.NAME, u.ID.ToString()));
                }
            }
        }

        private void LoadUsageUnit()
        {
            ddlUsageUnit.DataSource = ProductService.GetProductUsageUnit();
            ddlUsageUnit.DataBind();
            // The "-1" placeholder is added after binding so it sits first; addNewProduct treats
            // "-1" as no selection.
            ddlUsageUnit.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadSupplier()
        {
            ddlSupplier.DataSource = ProductService.GetProductManufacturer();
            ddlSupplier.DataBind();
            
            // The same "-1" sentinel here means no manufacturer is set.
            ddlSupplier.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Builds the entity in the order of the form and returns the service's status code;
        /// btn_Save_Click treats only 1 as success. DATE_ENTERED and DATE_MODIFIED share one
        /// timestamp so they match exactly.
        /// </summary>
        private int addNewProduct()
        {
            DateTime datenow = DateTime.Now;
            product.DATE_ENTERED = datenow;
            product.DATE_MODIFIED = datenow;
            product.PRODUCT_NAME = txtProductName.Text.Trim();
            product.PRODUCT_ACTIVE = chbProductActive.Checked;
            product.SERIAL_NO = txtSerialNo.Text.Trim();
            product.SALES_START_DATE = dpSalesStartDate.SelectedDate;
            if (ddlSupplier.SelectedValue != "-1")
                product.MANUFACTURER_ID = Convert.ToInt64(ddlSupplier.SelectedValue);
            product.PRODUCT_CATEGORY = txtProductCategory.Text.Trim();
            product.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;
            product.SALES_END_DATE = dpSalesEndDate.SelectedDate;
            product.SUPPORT_EXPIRY_DATE = dpSupportExpiryDate.SelectedDate;
            product.WEBSITE = txtWebsite.Text.Trim();
            product.UNIT_PRICE = rntxtUnitprice.Value;
            product.COMMISSION_RATE = rntxtCommissionRate.Value;
            // GST defaults to 0 and is only taken from its box when the checkbox is on. Sales and
            // service percents are left unset when their boxes are off.
            product.GST_PERCENT = 0;
            if (chbGST.Checked)
                product.GST_PERCENT = rntxtGST.Value;
            if (chbSales.Checked)
                product.SALES_PERCENT = rntxtSales.Value;
            if (chbService.Checked)
                product.SERVICE_PERCENT = rntxtService.Value;
            if (ddlUsageUnit.SelectedValue != "-1")
                product.USAGE_UNIT_ID = Convert.ToInt64(ddlUsageUnit.SelectedValue);
            // A new product starts with nothing out of stock, so the balance equals the quantity
            // entered.
            product.QTY_OUT_STOCK = 0;
            product.QTY_IN_STOCK = rntxtQuantity.Value;
            product.BALANCE = rntxtQuantity.Value;
            product.REORDER_LEVEL = rntxtReorderLevel.Value;
            if (!(user.IS_ADMIN.Value == true || r.IS_MANAGER == true))
            {
                product.ASSIGN_TO = user.ID;
            }
            else
            {
                // For admins and managers, having no selected combo item leaves the product
                // unassigned.
                if (ddlAssignedTo.SelectedItem == null) product.ASSIGN_TO = null;
                else product.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }
            product.QTY_IN_DEMAND = rntxtQtyInDemand.Value;
            product.DESCRIPTION = txtDescription.Text.Trim();
            if (AsyncUpload1.UploadedFiles.Count > 0)//New upload image
            {
                // The name is built from the current time in day, month, two-digit year, 12-hour
                // hour, minute, second, AM/PM and millisecond order, plus the uploaded file's
                // extension. It is stored in app-relative form and mapped to a disk path only for
                // SaveAs.
                string picname = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + (AsyncUpload1.UploadedFiles[0].GetExtension());

                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(picname));
                product.IMAGE = picname;
            }
            else //User did not upload image. so set to default.
            {
                product.IMAGE = defaultImage;
            }
            return ProductService.AddNewProduct(product);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int valid = addNewProduct();
            // Both outcomes are sent as client scripts through the AJAX manager. The success
            // script also sends the browser to Products.aspx.
            if (valid == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new product successful !','Products.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new product !');");
        }

        /// <summary>
        /// Rebinds the supplier list during an AJAX request, so a supplier added meanwhile can
        /// appear without reloading the whole page.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            LoadSupplier();
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Goes back to the referrer saved on first load.
            Response.Redirect(prevPage);
        }


        protected void DeleteImage_Click(object sender, EventArgs args)
        {
            // Only resets the preview image. addNewProduct picks the stored image from
            // AsyncUpload1's uploaded files, not from this preview.
            imgprw.Src = defaultImage;

        }

    }
}
