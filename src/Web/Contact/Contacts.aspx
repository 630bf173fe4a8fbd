<%@ Page Title="Contacts" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Contacts.aspx.cs" Inherits="Web.Contact.Contacts" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function openOrganization() {
                return openRadWindow('rwOrganization', '<%= ResolveUrl("~/SearchPopUp/Organization.aspx") %>?flag=true', { id: '<%= hdntxtOrgID.ClientID %>', name: ['<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>'] });
            }
            function clearOrganization() { return clearFields(['<%= hdntxtOrgID.ClientID %>', '<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>']); }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <h2>Contacts</h2>
    <div id="accordion" runat="server">
        <p>Surname: <asp:TextBox ID="txtSurName" runat="server" /> Name: <asp:TextBox ID="txtName" runat="server" /></p>
        <p>Companies: <asp:TextBox ID="txtOrganizationName" runat="server" />
            <asp:LinkButton ID="LinkButton1" runat="server" Text="Choose" OnClientClick="return openOrganization();" />
            <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" OnClientClick="return clearOrganization();" /></p>
        <p>Created from: <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to: <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
        <p>E-mail: <asp:TextBox ID="txtEmail" runat="server" /> Phone: <asp:TextBox ID="txtPhone" runat="server" /></p>
        <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
        <p><button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button></p>
    </div>
    <p>
        <button id="btnAddContact" runat="server" onserverclick="btnAddContact_ServerClick">Add contact</button>
        <button id="lbtnExportToCSV" runat="server" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button>
        <button id="lbtnImport" runat="server" onserverclick="lbtnImport_ServerClick">Import</button>
        E-mail template: <telerik:RadComboBox ID="ddlEmailTemplate" runat="server" DataTextField="TEMPLATE_NAME" DataValueField="ID" />
    </p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="CONTACT_ID,OrgID">
            <GroupByExpressions>
                <telerik:GridGroupByExpression>
                    <SelectFields><telerik:GridGroupByField FieldName="ORGANIZATION_NAME" /></SelectFields>
                    <GroupByFields><telerik:GridGroupByField FieldName="ORGANIZATION_NAME" /></GroupByFields>
                </telerik:GridGroupByExpression>
            </GroupByExpressions>
            <Columns>
                <telerik:GridBoundColumn DataField="SUR_NAME" UniqueName="SUR_NAME" HeaderText="Surname" />
                <telerik:GridBoundColumn DataField="NAME" UniqueName="NAME" HeaderText="Name" />
                <telerik:GridTemplateColumn UniqueName="PRIMARY_EMAIL" HeaderText="E-mail">
                    <ItemTemplate><asp:LinkButton ID="lbtnEmail" runat="server" Text='<%# Eval("PRIMARY_EMAIL") %>' OnClick="sendEmail_Click" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="PHONE_MOBILE" UniqueName="PHONE_MOBILE" HeaderText="Mobile" />
                <telerik:GridBoundColumn DataField="ASSIGN_TO" UniqueName="ASSIGN_TO" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
