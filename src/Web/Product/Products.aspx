<%@ Page Title="Products" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Products.aspx.cs" Inherits="Web.Product.Products" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <h2>Products</h2>
    </telerik:RadCodeBlock>
    <p>Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
    <p>Name: <asp:TextBox ID="txtProductName" runat="server" /> Part number: <asp:TextBox ID="txtPartNumber" runat="server" /> Unit price: <asp:TextBox ID="txtUnitPrice" runat="server" /></p>
    <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p><button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
        <button id="btnAddProduct" runat="server" onserverclick="btnAddProduct_ServerClick">Add product</button>
        <button id="lbtnExportToCSV" runat="server" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn DataField="ID" UniqueName="ID" HeaderText="ID" Display="false" />
                <telerik:GridImageColumn DataImageUrlFields="IMAGE" UniqueName="GridImageColumn" HeaderText="Image" />
                <telerik:GridBoundColumn DataField="PRODUCT_NAME" UniqueName="PRODUCT_NAME" HeaderText="Product name" />
                <telerik:GridBoundColumn DataField="SERIAL_NO" UniqueName="SERIAL_NO" HeaderText="Serial no" />
                <telerik:GridBoundColumn DataField="ASSIGN_TO" UniqueName="ASSIGN_TO" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete this product?');" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
