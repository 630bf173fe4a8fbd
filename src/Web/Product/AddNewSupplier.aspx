<%@ Page Title="Add new supplier" Language="C#" AutoEventWireup="true" CodeBehind="AddNewSupplier.aspx.cs" Inherits="Web.Product.AddNewSupplier" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Add new supplier</title>
    <telerik:RadCodeBlock ID="RadCodeBlock" runat="server">
        <script type="text/javascript">
            // Closing the pop-up makes the product page reload its supplier list (its RadAjaxManager1_AjaxRequest).
            function closeAndReload() { if (window.opener && window.opener.ajaxRequest) window.opener.ajaxRequest('ReloadSupplier'); window.close(); }
        </script>
    </telerik:RadCodeBlock>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Add new supplier</h2>
        <p>Name: <asp:TextBox ID="txtName" runat="server" /></p>
        <p>Website: <asp:TextBox ID="txtWebsite" runat="server" /></p>
        <p>E-mail: <asp:TextBox ID="txtPrimaryEmail" runat="server" /></p>
        <p><button id="btnSave" runat="server" onserverclick="btnSave_ServerClick">Save</button>
            <button type="button" onclick="closeAndReload();">Close</button></p>
    </form>
</body>
</html>
