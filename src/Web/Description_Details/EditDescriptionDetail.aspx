<%@ Page Title="Edit description detail" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditDescriptionDetail.aspx.cs" Inherits="Web.Description_Details.EditDescriptionDetail" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <h2>Edit description detail</h2>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <div id="divContent" runat="server">
        <p>Name: <asp:TextBox ID="txtDescriptionName" runat="server" /></p>
        <p>Description: <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></p>
        <p><asp:LinkButton ID="btnSave" runat="server" Text="Save" OnClick="btn_Save_Click" />
            <asp:LinkButton ID="btnDelete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" />
            <asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" /></p>
    </div>
    <div id="divError" runat="server" style="display:none">This description detail does not exist.</div>
</asp:Content>
