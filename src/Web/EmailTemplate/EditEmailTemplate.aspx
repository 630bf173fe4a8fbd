<%@ Page Title="Edit e-mail template" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditEmailTemplate.aspx.cs" Inherits="Web.EmailTemplate.EditEmailTemplate" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>Edit e-mail template</h2>
    <div id="divError" runat="server" style="display:none">This e-mail template does not exist.</div>
    <div id="divContent" runat="server">
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <p><asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="location.href='EmailTemplates.aspx'; return false;" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Name: <asp:TextBox ID="txtTemplateName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTemplateName" ErrorMessage="Name is required" Text="*" /></p>
    <p>Description: <asp:TextBox ID="txtDescription" runat="server" /></p>
    <p>Subject: <asp:TextBox ID="txtSubject" runat="server" /></p>
    <p>Message:<br /><asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="10" Columns="60" /></p>
    <p><asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="location.href='EmailTemplates.aspx'; return false;" /></p>
    </div>
</asp:Content>
