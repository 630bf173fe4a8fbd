<%@ Page Title="Companies" Language="C#" AutoEventWireup="true" CodeBehind="Organization.aspx.cs" Inherits="Web.SearchPopUp.Organization" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Choose companies</title>
    <telerik:RadCodeBlock ID="RadCodeBlock" runat="server">
        <script type="text/javascript">
            // Hands the ticked companies (ids and names, ';'-joined) back to the page that opened this window.
            function returnToParent() {
                var ids = [], names = [];
                [].forEach.call(document.querySelectorAll('#<%= RadGrid1.ClientID %> .rgSelect:checked'), function (c) {
                    var row = c.parentNode.parentNode;
                    ids.push(row.getAttribute('data-key-ID'));
                    names.push(row.getAttribute('data-key-ORGANIZATION_NAME'));
                });
                if (ids.length == 0) { alert('Please choose a company !'); return false; }
                window.opener.popupReturn({ id: ids.join(';'), name: names.join(';') });
                window.close();
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel2" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
        <asp:Panel ID="mainPanel" runat="server">
            <asp:Panel ID="Panel1" runat="server">
                <p>Company name: <asp:TextBox ID="txtCompanyName" runat="server" /></p>
                <p>Contact number: <asp:TextBox ID="txtContactNumber" runat="server" /></p>
                <p>Primary e-mail: <asp:TextBox ID="txtPrimaryEmail" runat="server" /></p>
                <p>Created from: <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" /> to: <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
                <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
                <asp:LinkButton ID="btnOK" runat="server" Text="OK" OnClientClick="return returnToParent();" />
                <asp:LinkButton ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_ServerClick" />
                <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
                    OnNeedDataSource="RadGrid1_NeedDataSource" OnPreRender="RadGrid1_PreRender">
                    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID,ORGANIZATION_NAME">
                        <Columns>
                            <telerik:GridClientSelectColumn UniqueName="Select" />
                            <telerik:GridBoundColumn DataField="ASSIGN_TO" UniqueName="ASSIGN_TO" HeaderText="Assigned to" />
                            <telerik:GridBoundColumn DataField="ORGANIZATION_NAME" UniqueName="ORGANIZATION_NAME" HeaderText="Company name" />
                            <telerik:GridBoundColumn DataField="COMPANY_WEBSITE" UniqueName="COMPANY_WEBSITE" HeaderText="Website" />
                        </Columns>
                    </MasterTableView>
                </telerik:RadGrid>
            </asp:Panel>
        </asp:Panel>
    </form>
</body>
</html>
