<%@ Page Title="Users" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Users.aspx.cs" Inherits="Web.Account.Users" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>Users</h2>
    <div id="accordion" runat="server">
        <p>User name: <asp:TextBox ID="txtUserName" runat="server" />
            Phone: <asp:TextBox ID="txtPhone" runat="server" />
            E-mail: <asp:TextBox ID="txtEmail" runat="server" /></p>
        <p>Role: <telerik:RadComboBox ID="ddlRole" runat="server" DataTextField="ROLE_NAME" DataValueField="ID" AppendDataBoundItems="true" />
            Admin:
            <telerik:RadButton ID="RadButton1" runat="server" ToggleType="Radio" GroupName="grpAdmin" Text="Yes" />
            <telerik:RadButton ID="RadButton2" runat="server" ToggleType="Radio" GroupName="grpAdmin" Text="No" />
            <telerik:RadButton ID="RadButton3" runat="server" ToggleType="Radio" GroupName="grpAdmin" Text="All" Checked="true" /></p>
        <p><button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
            <button id="btnAddUser" runat="server" onserverclick="btnAddUser_ServerClick">Add user</button>
            <button id="lbtnExportToCSV" runat="server" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button></p>
    </div>
    <p>E-mail template: <telerik:RadComboBox ID="ddlEmailTemplate" runat="server" DataTextField="TEMPLATE_NAME" DataValueField="ID" AppendDataBoundItems="true" /></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemDataBound="RadGrid1_ItemDataBound"
        OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="UserID,ROLE_ID">
            <Columns>
                <telerik:GridBoundColumn DataField="UserID" UniqueName="UserID" HeaderText="ID" Display="false" />
                <telerik:GridImageColumn DataImageUrlFields="IMAGE" UniqueName="GridImageColumn" HeaderText="Avatar" />
                <telerik:GridBoundColumn DataField="USER_NAME" UniqueName="USER_NAME" HeaderText="User name" />
                <telerik:GridBoundColumn DataField="SUR_NAME" UniqueName="SUR_NAME" HeaderText="First name" />
                <telerik:GridBoundColumn DataField="NAME" UniqueName="NAME" HeaderText="Last name" />
                <telerik:GridTemplateColumn UniqueName="PRIMARY_EMAIL" HeaderText="E-mail">
                    <ItemTemplate><asp:LinkButton ID="sendEmail" runat="server" Text='<%# Eval("PRIMARY_EMAIL") %>' OnClick="sendEmail_Click" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="PHONE_OFFICE" UniqueName="PHONE_OFFICE" HeaderText="Office phone" />
                <telerik:GridTemplateColumn UniqueName="ROLE_NAME" HeaderText="Role">
                    <ItemTemplate><telerik:RadComboBox ID="ddlRoleName" runat="server" DataTextField="ROLE_NAME" DataValueField="ID" AutoPostBack="true" OnSelectedIndexChanged="ddlRoleName_SelectedIndexChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="ROLE_NAME" UniqueName="ROLE_NAME_TO_EXPORT" HeaderText="Role" Display="false" />
                <telerik:GridTemplateColumn UniqueName="ACTIVE" HeaderText="Active">
                    <ItemTemplate><asp:CheckBox ID="chbActive" runat="server" Checked='<%# Eval("ACTIVE") %>' AutoPostBack="true" OnCheckedChanged="chbActive_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="IS_ADMIN" HeaderText="Admin">
                    <ItemTemplate><asp:CheckBox ID="chbIsAdmin" runat="server" Checked='<%# Eval("IS_ADMIN") %>' AutoPostBack="true" OnCheckedChanged="chbIsAdmin_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
