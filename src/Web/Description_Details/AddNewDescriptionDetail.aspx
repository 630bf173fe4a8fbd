<%@ Page Title="Add description detail" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewDescriptionDetail.aspx.cs" Inherits="Web.Description_Details.AddNewDescriptionDetail" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <h2>Add description detail</h2>
    <p>Name: <asp:TextBox ID="txtDescriptionName" runat="server" /></p>
    <p>Description: <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></p>
    <p><asp:LinkButton ID="btnSave" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" /></p>
</asp:Content>
