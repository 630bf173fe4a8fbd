<%@ Page Title="Quotes" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Quotes.aspx.cs" Inherits="Web.Quote.Quotes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function openOrganization() { return openRadWindow('rwOrganization', '<%= ResolveUrl("~/SearchPopUp/Organization.aspx") %>?flag=true', { id: '<%= hdntxtOrgID.ClientID %>', name: ['<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>'] }); }
            function openContact() { var org = byId('<%= hdntxtOrgID.ClientID %>').value; return openRadWindow('rwContact', '<%= ResolveUrl("~/SearchPopUp/Contact1.aspx") %>?flag=true' + (org ? '&OrgID=' + org : ''), { id: '<%= hdntxtConID.ClientID %>', name: ['<%= hdntxtConName.ClientID %>', '<%= txtContactName.ClientID %>'] }); }
            function clearOrganization() { return clearFields(['<%= hdntxtOrgID.ClientID %>', '<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>']); }
            function clearContact() { return clearFields(['<%= hdntxtConID.ClientID %>', '<%= hdntxtConName.ClientID %>', '<%= txtContactName.ClientID %>']); }
        </script>
    </telerik:RadCodeBlock>
    <h2>Quotes</h2>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtConName" runat="server" />
    <asp:HiddenField ID="hdntxtConID" runat="server" />
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <p>Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
    <p>Subject: <asp:TextBox ID="txtSubject" runat="server" />
        Stage: <telerik:RadComboBox ID="ddlQuoteStage" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Companies: <asp:TextBox ID="txtOrganizationName" runat="server" />
        <asp:LinkButton ID="LinkButton1" runat="server" Text="Search" OnClientClick="return openOrganization();" />
        <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" OnClientClick="return clearOrganization();" /></p>
    <p>Contacts: <asp:TextBox ID="txtContactName" runat="server" />
        <asp:LinkButton ID="LinkButton3" runat="server" Text="Search" OnClientClick="return openContact();" />
        <asp:LinkButton ID="LinkButton4" runat="server" Text="Clear" OnClientClick="return clearContact();" /></p>
    <div id="divAssignedTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p><button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
        <button id="btnAddQuote" runat="server" onserverclick="btnAddQuote_ServerClick">Add quote</button></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="QuoteID,OrgID">
            <GroupByExpressions>
                <telerik:GridGroupByExpression>
                    <SelectFields><telerik:GridGroupByField FieldName="ORGANIZATION_NAME" /></SelectFields>
                    <GroupByFields><telerik:GridGroupByField FieldName="ORGANIZATION_NAME" /></GroupByFields>
                </telerik:GridGroupByExpression>
            </GroupByExpressions>
            <Columns>
                <telerik:GridBoundColumn DataField="SUBJECT" UniqueName="SUBJECT" HeaderText="Subject" />
                <telerik:GridBoundColumn DataField="ORGANIZATION_NAME" UniqueName="ORGANIZATION_NAME" HeaderText="Company" />
                <telerik:GridBoundColumn DataField="CONTACT_NAME" UniqueName="CONTACT_NAME" HeaderText="Contact" />
                <telerik:GridBoundColumn DataField="VALID_UNTIL" UniqueName="VALID_UNTIL" HeaderText="Valid until" DataFormatString="{0:yyyy-MM-dd}" />
                <telerik:GridBoundColumn DataField="ASSIGN_TO" UniqueName="ASSIGN_TO" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete this quote?');" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
