/*
 * Code-behind for a small form that creates a PRODUCT_MANUFACTURER from a name, website and
 * primary email, saves it through ProductService.AddNewSupplier, and reports the result with a
 * browser alert.
 */
using System.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Product
{
    public partial class AddNewSupplier : Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        private int addNewSupplier()
        {
            PRODUCT_MANUFACTURER supplier = new PRODUCT_MANUFACTURER();            
            supplier.NAME = txtName.Text.Trim();
            supplier.WEBSITE = txtWebsite.Text.Trim();
            supplier.PRIMARY_EMAIL = txtPrimaryEmail.Text.Trim();
            // The returned status is interpreted by btnSave_ServerClick, where only 1 counts as
            // success.
            return ProductService.AddNewSupplier(supplier);
        }

        protected void btnSave_ServerClick(object sender, System.EventArgs e)
        {
            int valid = addNewSupplier();
            // Both branches register under the same script key, so each response carries at most
            // one alert.
            if (valid == 1)
            {
                string strScript = "Added new product successful !";
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + strScript + "');", true);
            }
            else
            {
                string strScript = "Can not add new product !";
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + strScript + "');", true);
            }
        }
    }
}
