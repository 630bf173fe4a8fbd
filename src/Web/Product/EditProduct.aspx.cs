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
        private static PRODUCT proDe;
        private static string prevPage = string.Empty;
        private static long ProID;
        private static USER user;
        private static ROLE r;
        private static long? assignedToID = null;
        private static string defaultImage = "~/ProductImages/no_image_for_this_product.gif";
        private static bool clickdelete = false;
        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Request.UrlReferrer != null)
                {
                    EditProduct.prevPage = Request.UrlReferrer.ToString();
                    hdntxtPrevPage.Value = EditProduct.prevPage;
                }

                EditProduct.assignedToID = null;

                EditProduct.user = (USER)Session["User"];
                if (EditProduct.user != null)
                {
                    r = RoleService.GetRoleByID(EditProduct.user.ROLE_ID.Value);
                    if (!EditProduct.user.IS_ADMIN.Value && !r.IS_MANAGER)
                    {
                        EditProduct.assignedToID = EditProduct.user.ID;
                        divAssignedTo.Visible = false;
                    }
                    
                    string request = Request.QueryString["id"];
                    if (request != null)
                    {
                        EditProduct.ProID = Convert.ToInt64(request);
                        LoadAllUser();
                        LoadSupplier();
                        LoadUsageUnit();
                        LoadDataProductEdit();
                        clickdelete = false;
                    }
                }
            }
        }

        private void LoadDataProductEdit()
        {
            EditProduct.proDe = ProductService.GetProductByID(EditProduct.ProID);
            if (EditProduct.proDe != null)
            {
                txtProductName.Text = EditProduct.proDe.PRODUCT_NAME;
                if (EditProduct.proDe.PRODUCT_ACTIVE == true)
                    chbProductActive.Checked = true;
                else
                    chbProductActive.Checked = false;

                txtSerialNo.Text = EditProduct.proDe.SERIAL_NO;
                dpSalesStartDate.SelectedDate = EditProduct.proDe.SALES_START_DATE;

                if (EditProduct.proDe.MANUFACTURER_ID != null)
                    ddlSupplier.FindItemByValue(EditProduct.proDe.MANUFACTURER_ID.ToString()).Selected = true;

                txtProductCategory.Text = EditProduct.proDe.PRODUCT_CATEGORY;
                dpSupportStartDate.SelectedDate = EditProduct.proDe.SUPPORT_START_DATE;
                dpSalesEndDate.SelectedDate = EditProduct.proDe.SALES_END_DATE;
                dpSupportExpiryDate.SelectedDate = EditProduct.proDe.SUPPORT_EXPIRY_DATE;
                txtWebsite.Text = EditProduct.proDe.WEBSITE;
                rntxtUnitprice.Value = EditProduct.proDe.UNIT_PRICE;
                rntxtCommissionRate.Value = EditProduct.proDe.COMMISSION_RATE;
                if (EditProduct.proDe.GST_PERCENT != null)
                {
                    panelGST.Style.Add("display", "block");
                    chbGST.Checked = true;
                    rntxtGST.Value = EditProduct.proDe.GST_PERCENT;
                }
                if (EditProduct.proDe.SALES_PERCENT != null)
                {
                    panelSales.Style.Add("display", "block");
                    chbSales.Checked = true;
                    rntxtSales.Value = EditProduct.proDe.SALES_PERCENT;
                }
                if (EditProduct.proDe.SERVICE_PERCENT != null)
                {
                    panelService.Style.Add("display", "block");
                    chbService.Checked = true;
                    rntxtService.Value = EditProduct.proDe.SERVICE_PERCENT;
                }
               
                if (EditProduct.proDe.ASSIGN_TO != null)
                    ddlAssignedTo.FindItemByValue(EditProduct.proDe.ASSIGN_TO.ToString()).Selected = true;

                if (EditProduct.proDe.USAGE_UNIT_ID != null)
                    ddlUsageUnit.FindItemByValue(EditProduct.proDe.USAGE_UNIT_ID.ToString()).Selected = true;

                rntxtQuantity.Value = EditProduct.proDe.BALANCE;
                rntxtReorderLevel.Value = EditProduct.proDe.REORDER_LEVEL;
                rntxtQtyInDemand.Value = EditProduct.proDe.QTY_IN_DEMAND;
                txtDescription.Text = EditProduct.proDe.DESCRIPTION;
                imgprw.Src = EditProduct.proDe.IMAGE;
            }
            else
            {
                //Hide 
                this.divContent.Style["display"] = "none";
                this.divError.Style["display"] = "block";
            }
        }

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

        private void LoadSupplier()
        {
            ddlSupplier.DataSource = ProductService.GetProductManufacturer();
            ddlSupplier.DataBind();
        }

        private int updateProduct()
        {
            DateTime dateNow = DateTime.Now;

            EditProduct.proDe.DATE_ENTERED = dateNow;
            EditProduct.proDe.DATE_MODIFIED = dateNow; 
                        
            EditProduct.proDe.PRODUCT_NAME = txtProductName.Text.Trim();
            EditProduct.proDe.PRODUCT_ACTIVE = chbProductActive.Checked;
            EditProduct.proDe.SERIAL_NO = txtSerialNo.Text.Trim();
            EditProduct.proDe.SALES_START_DATE = dpSalesStartDate.SelectedDate;

            if (ddlSupplier.SelectedValue != "-1")
                EditProduct.proDe.MANUFACTURER_ID = Convert.ToInt64(ddlSupplier.SelectedValue);

            EditProduct.proDe.PRODUCT_CATEGORY = txtProductCategory.Text.Trim();
            EditProduct.proDe.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;
            EditProduct.proDe.SALES_END_DATE = dpSalesEndDate.SelectedDate;
            EditProduct.proDe.SUPPORT_EXPIRY_DATE = dpSupportExpiryDate.SelectedDate;
            EditProduct.proDe.WEBSITE = txtWebsite.Text.Trim();
            EditProduct.proDe.UNIT_PRICE = rntxtUnitprice.Value;            
            EditProduct.proDe.COMMISSION_RATE = rntxtCommissionRate.Value;

            if (chbGST.Checked) EditProduct.proDe.GST_PERCENT = rntxtGST.Value;
            if (chbSales.Checked) EditProduct.proDe.SALES_PERCENT = rntxtSales.Value;
            if (chbService.Checked) EditProduct.proDe.SERVICE_PERCENT = rntxtService.Value;

            if (ddlUsageUnit.SelectedValue != "-1")
                EditProduct.proDe.USAGE_UNIT_ID = Convert.ToInt64(ddlUsageUnit.SelectedValue);

            EditProduct.proDe.QTY_IN_STOCK = EditProduct.proDe.QTY_IN_STOCK + rntxtQuantity.Value - EditProduct.proDe.BALANCE;
            EditProduct.proDe.BALANCE = rntxtQuantity.Value;
            EditProduct.proDe.REORDER_LEVEL = rntxtReorderLevel.Value;            

            //Assigned Name
            if (!EditProduct.user.IS_ADMIN.Value && !r.IS_MANAGER)
                EditProduct.proDe.ASSIGN_TO = EditProduct.user.ID;
            else
            {                
                if (ddlAssignedTo.SelectedItem == null)
                {                    
                    EditProduct.proDe.ASSIGN_TO = null;                  
                }
                else
                {
                    EditProduct.proDe.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                   
                }
            }            

            EditProduct.proDe.QTY_IN_DEMAND = rntxtQtyInDemand.Value;
            EditProduct.proDe.DESCRIPTION = txtDescription.Text.Trim();

            #region Procduct Image
            string imageDB = EditProduct.proDe.IMAGE;
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                if (imageDB != EditProduct.defaultImage)                                    
                    System.IO.File.Delete(Server.MapPath(EditProduct.proDe.IMAGE));

                //Luu
                string pathuploadToDB = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(pathuploadToDB));   
                EditProduct.proDe.IMAGE = pathuploadToDB;
            }
            else
            {
                if (clickdelete)
                {
                    if (imageDB != EditProduct.defaultImage)
                    {
                        System.IO.File.Delete(Server.MapPath(EditProduct.proDe.IMAGE));
                        EditProduct.proDe.IMAGE = EditProduct.defaultImage;
                    }   
                }
            }
            #endregion

            return ProductService.UpdateProduct(EditProduct.proDe); 
        }

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            int result = ProductService.DeleteProduct(EditProduct.ProID);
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

        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            LoadSupplier();
            if (EditProduct.proDe.MANUFACTURER_ID != null)
            ddlSupplier.FindItemByValue(EditProduct.proDe.MANUFACTURER_ID.ToString()).Selected = true;           
        }
        #endregion

        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            imgprw.Src = EditProduct.defaultImage;
            clickdelete = true;            
        }
    }
}
