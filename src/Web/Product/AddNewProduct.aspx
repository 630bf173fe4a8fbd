<%@ Page Title="Add new product" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewProduct.aspx.cs" Inherits="Web.Product.AddNewProduct" %>
<script runat="server">
    // The manager is the master's: hand its AjaxRequest (sent when the supplier pop-up closes) on to this page's handler.
    protected void Page_Init(object sender, EventArgs e) { Telerik.Web.UI.RadAjaxManager.GetCurrent(Page).AjaxRequest += RadAjaxManager1_AjaxRequest; }
</script>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtImageEntension" runat="server" />
    <asp:HiddenField ID="hdntxtSupName" runat="server" />
    <asp:HiddenField ID="hdntxtSupID" runat="server" />
    <h2>Add new product</h2>
    <p><asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Product name: <asp:TextBox ID="txtProductName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtProductName" ErrorMessage="Product name is required" Text="*" /></p>
    <p><telerik:RadButton ID="chbProductActive" runat="server" ToggleType="CheckBox" Text="Active" Checked="true" /></p>
    <p>Serial no: <asp:TextBox ID="txtSerialNo" runat="server" /></p>
    <p>Sales start date: <telerik:RadDatePicker ID="dpSalesStartDate" runat="server" /></p>
    <p>Sales end date: <telerik:RadDatePicker ID="dpSalesEndDate" runat="server" /></p>
    <p>Supplier: <telerik:RadComboBox ID="ddlSupplier" runat="server" DataTextField="NAME" DataValueField="ID" />
        <asp:LinkButton ID="lbtnAddSupplier" runat="server" Text="Add supplier" OnClientClick="return openRadWindow('rwAddSupplier', 'AddNewSupplier.aspx');" /></p>
    <p>Category: <asp:TextBox ID="txtProductCategory" runat="server" /></p>
    <p>Support start date: <telerik:RadDatePicker ID="dpSupportStartDate" runat="server" /></p>
    <p>Support expiry date: <telerik:RadDatePicker ID="dpSupportExpiryDate" runat="server" /></p>
    <p>Website: <asp:TextBox ID="txtWebsite" runat="server" />
        <asp:TextBox ID="txtComWebsiteURL" runat="server" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtComWebsiteURL" ValidationGroup="Website" ErrorMessage="Website is empty" Text="*" /></p>
    <p>Unit price: <telerik:RadNumericTextBox ID="rntxtUnitprice" runat="server" /></p>
    <p>Commission rate: <telerik:RadNumericTextBox ID="rntxtCommissionRate" runat="server" /></p>
    <div><telerik:RadButton ID="chbGST" runat="server" ToggleType="CheckBox" Text="GST" />
        <asp:Panel ID="panelGST" runat="server" style="display:none">GST %: <telerik:RadNumericTextBox ID="rntxtGST" runat="server" /></asp:Panel></div>
    <div><telerik:RadButton ID="chbSales" runat="server" ToggleType="CheckBox" Text="Sales" />
        <asp:Panel ID="panelSales" runat="server" style="display:none">Sales %: <telerik:RadNumericTextBox ID="rntxtSales" runat="server" /></asp:Panel></div>
    <div><telerik:RadButton ID="chbService" runat="server" ToggleType="CheckBox" Text="Service" />
        <asp:Panel ID="panelService" runat="server" style="display:none">Service %: <telerik:RadNumericTextBox ID="rntxtService" runat="server" /></asp:Panel></div>
    <p>Usage unit: <telerik:RadComboBox ID="ddlUsageUnit" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Quantity in demand: <telerik:RadNumericTextBox ID="rntxtQtyInDemand" runat="server" /></p>
    <p>Quantity in stock: <telerik:RadNumericTextBox ID="rntxtQuantity" runat="server" /></p>
    <p>Reorder level: <telerik:RadNumericTextBox ID="rntxtReorderLevel" runat="server" /></p>
    <div id="divAssignedTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p>Description: <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></p>
    <p>Image: <img id="imgprw" runat="server" alt="product" width="100" />
        <asp:LinkButton ID="lbtnDeleteImage" runat="server" Text="Remove image" OnClick="DeleteImage_Click" CausesValidation="false" />
        <telerik:RadAsyncUpload ID="AsyncUpload1" runat="server" /></p>
    <p><asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function CheckNull() { byId('<%= txtComWebsiteURL.ClientID %>').value = byId('<%= txtWebsite.ClientID %>').value; }
            // Each percentage box shows while its toggle is ticked.
            [['<%= chbGST.ClientID %>', '<%= panelGST.ClientID %>'], ['<%= chbSales.ClientID %>', '<%= panelSales.ClientID %>'], ['<%= chbService.ClientID %>', '<%= panelService.ClientID %>']].forEach(function (p) {
                var show = function () { byId(p[1]).style.display = byId(p[0]).checked ? 'block' : 'none'; };
                byId(p[0]).onclick = show; show();
            });
        </script>
    </telerik:RadCodeBlock>
</asp:Content>
