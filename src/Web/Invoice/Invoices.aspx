<%@ Page Title="Invoices" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Invoices.aspx.cs" Inherits="Web.Invoice.Invoices" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function openOrganizations() { return openRadWindow('rwOrganization', '<%= ResolveUrl("~/SearchPopUp/Organization.aspx") %>?flag=true', { id: '<%= hdntxtOrgID.ClientID %>', name: ['<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>'] }); }
            function openContacts() { return openRadWindow('rwContact', '<%= ResolveUrl("~/SearchPopUp/Contact1.aspx") %>?flag=true' + (byId('<%= hdntxtOrgID.ClientID %>').value ? '&OrgID=' + byId('<%= hdntxtOrgID.ClientID %>').value : ''), { id: '<%= hdntxtConID.ClientID %>', name: ['<%= hdntxtConName.ClientID %>', '<%= txtContactName.ClientID %>'] }); }
            function clearOrganizations() { return clearFields(['<%= hdntxtOrgID.ClientID %>', '<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>']); }
            function clearContacts() { return clearFields(['<%= hdntxtConID.ClientID %>', '<%= hdntxtConName.ClientID %>', '<%= txtContactName.ClientID %>']); }
        </script>
    </telerik:RadCodeBlock>
    <h2>Invoices</h2>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtConName" runat="server" />
    <asp:HiddenField ID="hdntxtConID" runat="server" />
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <p>Companies: <asp:TextBox ID="txtOrganizationName" runat="server" ReadOnly="true" />
        <asp:LinkButton ID="LinkButton1" runat="server" Text="Search" OnClientClick="return openOrganizations();" />
        <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" OnClientClick="return clearOrganizations();" /></p>
    <p>Contacts: <asp:TextBox ID="txtContactName" runat="server" ReadOnly="true" />
        <asp:LinkButton ID="LinkButton3" runat="server" Text="Search" OnClientClick="return openContacts();" />
        <asp:LinkButton ID="LinkButton4" runat="server" Text="Clear" OnClientClick="return clearContacts();" /></p>
    <p>Status: <telerik:RadComboBox ID="ddlStatus" runat="server" DataTextField="STATUS_NAME" DataValueField="ID" /></p>
    <p>Created from: <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to: <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
    <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
    <button id="btnAddInvoice" runat="server" onserverclick="btnAddInvoice_ServerClick">Add invoice</button>
    <button id="btnCloseRadWin" runat="server" onserverclick="btnCloseRadWin_ServerClick" style="display:none">Close</button>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCommand="RadGrid1_ItemCommand" OnItemCreated="RadGrid1_ItemCreated" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="InvoiceID,OrgID">
            <GroupByExpressions>
                <telerik:GridGroupByExpression>
                    <SelectFields><telerik:GridGroupByField FieldName="ORGANIZATION_NAME" /></SelectFields>
                    <GroupByFields><telerik:GridGroupByField FieldName="ORGANIZATION_NAME" /></GroupByFields>
                </telerik:GridGroupByExpression>
            </GroupByExpressions>
            <Columns>
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" />
                        <asp:LinkButton ID="lbtnView" runat="server" CommandName="View" Text="View" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="INVOICE_NUMBER" UniqueName="INVOICE_NUMBER" HeaderText="Invoice number" />
                <telerik:GridBoundColumn DataField="CONTACT_NAME" UniqueName="CONTACT_NAME" HeaderText="Contact" />
                <telerik:GridBoundColumn DataField="INVOICE_DATE" UniqueName="INVOICE_DATE" HeaderText="Invoice date" DataFormatString="{0:d}" />
                <telerik:GridBoundColumn DataField="DUE_DATE" UniqueName="DUE_DATE" HeaderText="Due date" DataFormatString="{0:d}" />
                <telerik:GridBoundColumn DataField="ASSIGN_TO" UniqueName="ASSIGN_TO" HeaderText="Assigned to" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
