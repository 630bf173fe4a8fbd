<%@ Page Title="Accounting" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Accountingaspx.aspx.cs" Inherits="Web.Accounting.Accountingaspx" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <h2>Accounting</h2>
</asp:Content>
