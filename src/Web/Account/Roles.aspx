<%@ Page Title="Roles" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Roles.aspx.cs" Inherits="Web.Account.Roles" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>Roles</h2>
    <div id="accordion" runat="server">
        <p>Role name: <asp:TextBox ID="txtRoleName" runat="server" /></p>
        <p>Active:
            <telerik:RadButton ID="RadButton1" runat="server" ToggleType="Radio" GroupName="grpActive" Text="Yes" />
            <telerik:RadButton ID="RadButton2" runat="server" ToggleType="Radio" GroupName="grpActive" Text="No" />
            <telerik:RadButton ID="RadButton3" runat="server" ToggleType="Radio" GroupName="grpActive" Text="All" Checked="true" />
            Manager:
            <telerik:RadButton ID="RadButton4" runat="server" ToggleType="Radio" GroupName="grpManager" Text="Yes" />
            <telerik:RadButton ID="RadButton5" runat="server" ToggleType="Radio" GroupName="grpManager" Text="No" />
            <telerik:RadButton ID="RadButton6" runat="server" ToggleType="Radio" GroupName="grpManager" Text="All" Checked="true" /></p>
        <p><button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
            <button id="btnAddRole" runat="server" onserverclick="btnAddRole_ServerClick">Add role</button>
            <button id="lbtnExportToCSV" runat="server" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button></p>
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn DataField="ID" UniqueName="ID" HeaderText="ID" Display="false" />
                <telerik:GridBoundColumn DataField="ROLE_NAME" UniqueName="ROLE_NAME" HeaderText="Role name" />
                <telerik:GridTemplateColumn UniqueName="ACTIVE" HeaderText="Active">
                    <ItemTemplate><asp:CheckBox ID="chbActive" runat="server" Checked='<%# Eval("ACTIVE") %>' AutoPostBack="true" OnCheckedChanged="chbActive_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="IS_MANAGER" HeaderText="Manager">
                    <ItemTemplate><asp:CheckBox ID="chbIsManager" runat="server" Checked='<%# Eval("IS_MANAGER") %>' AutoPostBack="true" OnCheckedChanged="chbIsManager_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
