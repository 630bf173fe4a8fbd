<%@ Page Title="Terms and conditions" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="TermsAndConditions.aspx.cs" Inherits="Web.Terms_And_Conditions.TermsAndConditions" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <h2>Terms and conditions</h2>
    </telerik:RadCodeBlock>
    <p>Name: <asp:TextBox ID="txtTACName" runat="server" />
        Created from: <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
        to: <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
        <button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button></p>
    <p><button id="btnAddDescription" runat="server" onserverclick="btnAddDescription_ServerClick">Add terms and conditions</button>
        <button id="lbtnExportToCSV" runat="server" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCommand="RadGrid1_ItemCommand" OnItemCreated="RadGrid1_ItemCreated">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn DataField="ID" UniqueName="ID" HeaderText="ID" />
                <telerik:GridBoundColumn DataField="NAME" UniqueName="NAME" HeaderText="Name" />
                <telerik:GridBoundColumn DataField="DESCRIPTION" UniqueName="DESCRIPTION" HeaderText="Description" />
                <telerik:GridBoundColumn DataField="DATE_CREATED" UniqueName="DATE_CREATED" HeaderText="Date created" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
