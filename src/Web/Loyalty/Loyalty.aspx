<%@ Page Title="Loyalty" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Loyalty.aspx.cs" Inherits="Web.Loyalty.Loyalty" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <h2>Loyalty</h2>
    </telerik:RadCodeBlock>
    <p>Name: <asp:TextBox ID="txtLoyaltyName" runat="server" /></p>
    <p>Points to award: <telerik:RadNumericTextBox ID="rntxtPointToAward" runat="server" /></p>
    <p>Exchange rate: <telerik:RadNumericTextBox ID="rntxtExchangeRate" runat="server" /></p>
    <p>Created from: <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to: <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
    <div id="divAssignedTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p><button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button></p>
    <div id="divAddLoyalty" runat="server"><button id="btnAddLoyalty" runat="server" onserverclick="btnAddLoyalty_ServerClick">Add loyalty</button></div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnPreRender="RadGrid1_PreRender" OnItemCommand="RadGrid1_ItemCommand" OnItemCreated="RadGrid1_ItemCreated">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn DataField="NAME" UniqueName="NAME" HeaderText="Name" />
                <telerik:GridBoundColumn DataField="DESCRIPTION" UniqueName="DESCRIPTION" HeaderText="Description" />
                <telerik:GridBoundColumn DataField="ASSIGN_TO_NAME" UniqueName="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
