<%@ Page Title="Login" Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Web.Account.Login" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Login</title>
</head>
<body>
    <form id="Form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <h2>Log in</h2>
        <p>User name: <asp:TextBox ID="txtUsername" runat="server" /></p>
        <p>Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btnLogin" runat="server" Text="Log in" OnClick="btnLogin_Click" /></p>
        <p><a href="#" onclick="document.getElementById('<%= Window1.ClientID %>').style.display = 'block'; return false;">Forgot password?</a></p>
        <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
            <Windows>
                <telerik:RadWindow ID="Window1" runat="server">
                    <ContentTemplate>
                        <p>User name: <asp:TextBox ID="txtForgotUserName" runat="server" /></p>
                        <p>E-mail: <asp:TextBox ID="txtEmail" runat="server" /></p>
                        <p><asp:Button ID="btn_submit" runat="server" Text="Send new password" OnClick="btnSubmit_Click" /></p>
                    </ContentTemplate>
                </telerik:RadWindow>
            </Windows>
        </telerik:RadWindowManager>
    </form>
</body>
</html>
