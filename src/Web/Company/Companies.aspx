<%@ Page Title="Companies" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Companies.aspx.cs" Inherits="Web.Company.Companies" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <h2>Companies</h2>
    <p>Company name: <asp:TextBox ID="txtCompanyName" runat="server" />
        Contact number: <asp:TextBox ID="txtContactNumber" runat="server" />
        E-mail: <asp:TextBox ID="txtPrimaryEmail" runat="server" /></p>
    <p>Created from: <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to: <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
    <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
    <button id="btnAddCompany" runat="server" onserverclick="btnAddCompany_ServerClick">Add company</button>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete this company?');" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="ASSIGN_TO" UniqueName="ASSIGN_TO" HeaderText="Assigned to" />
                <telerik:GridBoundColumn DataField="ORGANIZATION_NAME" UniqueName="ORGANIZATION_NAME" HeaderText="Company name" />
                <telerik:GridBoundColumn DataField="CONTACT_NUMBER" UniqueName="CONTACT_NUMBER" HeaderText="Contact number" />
                <telerik:GridBoundColumn DataField="PRIMARY_EMAIL" UniqueName="PRIMARY_EMAIL" HeaderText="E-mail" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
