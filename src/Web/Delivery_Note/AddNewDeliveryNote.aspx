<%@ Page Title="Add delivery note" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewDeliveryNote.aspx.cs" Inherits="Web.Delivery_Note.AddNewDeliveryNote" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <h2>Add delivery note</h2>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" ShowFooter="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCommand="RadGrid1_ItemCommand" OnItemDataBound="RadGrid1_ItemDataBound">
        <MasterTableView ShowFooter="true">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="Product" HeaderText="Product">
                    <ItemTemplate><asp:TextBox ID="txtProduct" runat="server" Text='<%# Eval("ProductName") %>' /></ItemTemplate>
                    <FooterTemplate><asp:LinkButton ID="lbtnAddRow" runat="server" CommandName="Insert" Text="Add line" /></FooterTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Description" HeaderText="Description">
                    <ItemTemplate><asp:TextBox ID="txtProductDescription" runat="server" Text='<%# Eval("ProductDescription") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Quantity" HeaderText="Quantity">
                    <ItemTemplate><asp:TextBox ID="txtQuantity" runat="server" Text='<%# Eval("Quantity") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Remove" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <p><asp:LinkButton ID="btnSave" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" /></p>
</asp:Content>
