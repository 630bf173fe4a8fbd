<%@ Page Title="E-mail templates" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EmailTemplates.aspx.cs" Inherits="Web.EmailTemplate.EmailTemplates" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <h2>E-mail templates</h2>
    <p>Name: <asp:TextBox ID="txtTemplateName" runat="server" />
        Subject: <asp:TextBox ID="txtSubject" runat="server" />
        Description: <asp:TextBox ID="txtDescription" runat="server" /></p>
    <p><button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
        <button id="btnAddEmailTemplate" runat="server" onserverclick="btnAddEmailTemplate_ServerClick">Add e-mail template</button></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn DataField="TEMPLATE_NAME" UniqueName="TEMPLATE_NAME" HeaderText="Name" />
                <telerik:GridBoundColumn DataField="SUBJECT" UniqueName="SUBJECT" HeaderText="Subject" />
                <telerik:GridBoundColumn DataField="DESCRIPTION" UniqueName="DESCRIPTION" HeaderText="Description" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
