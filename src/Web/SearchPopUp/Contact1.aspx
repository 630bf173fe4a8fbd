<%@ Page Title="Contacts" Language="C#" AutoEventWireup="true" CodeBehind="Contact1.aspx.cs" Inherits="Web.SearchPopUp.Contact1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Choose contacts</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel2" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
        <telerik:RadCodeBlock ID="RadCodeBlock" runat="server">
            <script type="text/javascript">
                // Hands the ticked contacts (ids and names joined with ';') back to the opener.
                function returnContacts() {
                    var ids = [], names = [];
                    document.querySelectorAll('#<%= RadGrid1.ClientID %> .rgSelect:checked').forEach(function (box) {
                        var row = box.closest('tr');
                        ids.push(row.getAttribute('data-key-CONTACT_ID'));
                        names.push(row.getAttribute('data-key-CONTACT_NAME'));
                    });
                    window.opener.popupReturn({ id: ids.join(';'), name: names.join(';') });
                    window.close();
                    return false;
                }
            </script>
        </telerik:RadCodeBlock>
        <asp:Panel ID="mainPanel" runat="server">
            <asp:Panel ID="Panel1" runat="server">
                <p>Surname: <asp:TextBox ID="txtSurName" runat="server" /> Name: <asp:TextBox ID="txtName" runat="server" /></p>
                <p>E-mail: <asp:TextBox ID="txtPrimaryEmail" runat="server" /></p>
                <p>Created from: <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to: <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
                <p>
                    <asp:LinkButton ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_ServerClick" />
                    <asp:LinkButton ID="btnOK" runat="server" Text="OK" OnClientClick="return returnContacts();" />
                </p>
                <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource">
                    <MasterTableView DataKeyNames="CONTACT_ID" ClientDataKeyNames="CONTACT_ID,CONTACT_NAME">
                        <Columns>
                            <telerik:GridClientSelectColumn UniqueName="Select" />
                            <telerik:GridBoundColumn DataField="CONTACT_NAME" UniqueName="CONTACT_NAME" HeaderText="Contact" />
                            <telerik:GridBoundColumn DataField="ORGANIZATION_NAME" UniqueName="ORGANIZATION_NAME" HeaderText="Company" />
                            <telerik:GridBoundColumn DataField="PRIMARY_EMAIL" UniqueName="PRIMARY_EMAIL" HeaderText="E-mail" />
                        </Columns>
                    </MasterTableView>
                </telerik:RadGrid>
            </asp:Panel>
        </asp:Panel>
    </form>
</body>
</html>
