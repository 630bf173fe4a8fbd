<%@ Page Title="Import contacts" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="ImportFromExcelFile.aspx.cs" Inherits="Web.Contact.ImportFromExcelFile" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <h2>Import contacts</h2>
    <p>An .xlsx file whose first row names the contact fields (SUR_NAME, NAME, PRIMARY_EMAIL, PHONE_MOBILE, ...), one contact a row.</p>
    <p><telerik:RadAsyncUpload ID="AsyncUpload1" runat="server" /></p>
    <p><button id="btnImport" runat="server" onserverclick="btnImport_ServerClick">Import</button> <a href="Contacts.aspx">Back</a></p>
</asp:Content>
