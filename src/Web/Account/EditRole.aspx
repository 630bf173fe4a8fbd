<%@ Page Title="Edit role" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditRole.aspx.cs" Inherits="Web.Account.EditRole" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <h2>Edit role</h2>
    <div id="divError" runat="server" style="display:none">This role does not exist.</div>
    <div id="divContent" runat="server">
    <p><asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Role name: <asp:TextBox ID="txtRoleName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtRoleName" ErrorMessage="Role name is required" Text="*" /></p>
    <p><asp:CheckBox ID="chbIsActive" runat="server" Text="Active" />
        <asp:CheckBox ID="chbIsManager" runat="server" Text="Manager" /></p>
    <p><asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    </div>
</asp:Content>
