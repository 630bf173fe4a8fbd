<%@ Page Title="Products" Language="C#" AutoEventWireup="true" CodeBehind="Product.aspx.cs" Inherits="Web.SearchPopUp.Product" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Choose a product</title>
    <telerik:RadCodeBlock ID="RadCodeBlock" runat="server">
        <script type="text/javascript">
            // Hands the ticked row's product back to the opener's hdntxtProduct* fields (the opener clicks its btnCloseRadWin).
            function chooseProduct() {
                var c = document.querySelector('.rgSelect:checked');
                if (!c) { alert('Please choose a product.'); return; }
                var row = c.closest('tr'), k = function (n) { return row.getAttribute('data-key-' + n); };
                window.opener.popupReturn({ id: k('ID'), name: k('PRODUCT_NAME'), des: k('DESCRIPTION'), gst: k('GST_PERCENT'), image: k('IMAGE'), unitPrice: k('UNIT_PRICE'), balance: k('BALANCE') });
                window.close();
            }
        </script>
    </telerik:RadCodeBlock>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel2" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
        <asp:Panel ID="mainPanel" runat="server">
            <asp:Panel ID="Panel1" runat="server">
                <p>Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
                <p>Name: <asp:TextBox ID="txtProductName" runat="server" /> Part number: <asp:TextBox ID="txtPartNumber" runat="server" /> Unit price: <asp:TextBox ID="txtUnitPrice" runat="server" /></p>
                <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
                <p><asp:LinkButton ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_ServerClick" />
                    <button type="button" onclick="chooseProduct();">Choose</button></p>
                <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" AllowMultiRowSelection="false"
                    OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated">
                    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID,PRODUCT_NAME,DESCRIPTION,GST_PERCENT,IMAGE,UNIT_PRICE,BALANCE">
                        <Columns>
                            <telerik:GridClientSelectColumn UniqueName="Select" />
                            <telerik:GridImageColumn DataImageUrlFields="IMAGE" UniqueName="GridImageColumn" HeaderText="Image" />
                            <telerik:GridBoundColumn DataField="PRODUCT_NAME" UniqueName="PRODUCT_NAME" HeaderText="Product name" />
                            <telerik:GridBoundColumn DataField="SERIAL_NO" UniqueName="SERIAL_NO" HeaderText="Serial no" />
                            <telerik:GridBoundColumn DataField="UNIT_PRICE" UniqueName="UNIT_PRICE" HeaderText="Unit price" />
                            <telerik:GridBoundColumn DataField="BALANCE" UniqueName="BALANCE" HeaderText="Balance" />
                        </Columns>
                    </MasterTableView>
                </telerik:RadGrid>
            </asp:Panel>
        </asp:Panel>
    </form>
</body>
</html>
