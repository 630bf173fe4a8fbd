<%@ Page Title="My profile" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="MyProfile.aspx.cs" Inherits="Web.Account.MyProfile" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <h2>My profile</h2>
    <p><asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>User name: <asp:Label ID="lblUsername" runat="server" /></p>
    <p>Primary e-mail: <asp:TextBox ID="txtPrimaryMail" runat="server" onchange="checkMail(this, 'txtPrimaryEmailValidate', true)" />
        <asp:TextBox ID="txtPrimaryEmailValidate" runat="server" ClientIDMode="Static" Text="ok" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtPrimaryEmailValidate" ErrorMessage="A valid primary e-mail is required" Text="*" /></p>
    <p>First name: <asp:TextBox ID="txtFirstName" runat="server" />
        Last name: <asp:TextBox ID="txtLastName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtLastName" ErrorMessage="Last name is required" Text="*" /></p>
    <p>Title: <asp:TextBox ID="txtTitle" runat="server" />
        Fax: <asp:TextBox ID="txtFax" runat="server" />
        Department: <asp:TextBox ID="txtDepartment" runat="server" /></p>
    <p>Other e-mail: <asp:TextBox ID="txtOtherEmail" runat="server" onchange="checkMail(this, 'txtSecondaryEmailValidate', false)" />
        <asp:TextBox ID="txtSecondaryEmailValidate" runat="server" ClientIDMode="Static" Text="ok" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtSecondaryEmailValidate" ErrorMessage="The other e-mail is not valid" Text="*" /></p>
    <p>Office phone: <asp:TextBox ID="txtOfficePhone" runat="server" />
        CRM extension: <asp:TextBox ID="txtCRMPhoneEx" runat="server" />
        Mobile: <asp:TextBox ID="txtMobilePhone" runat="server" />
        Secondary phone: <asp:TextBox ID="txtSecondaryPhone" runat="server" />
        Home phone: <asp:TextBox ID="txtHomePhone" runat="server" /></p>
    <p>Street: <asp:TextBox ID="txtStreetAddress" runat="server" />
        Country: <asp:TextBox ID="txtCountry" runat="server" />
        City: <asp:TextBox ID="txtCity" runat="server" />
        Postal code: <asp:TextBox ID="txtPostalCode" runat="server" />
        State: <asp:TextBox ID="txtState" runat="server" /></p>
    <p>Avatar: <img id="imgprw" runat="server" src="~/UserImages/noavatar.png" width="64" height="64" alt="avatar" />
        <asp:LinkButton ID="lbtnDeleteImage" runat="server" Text="Remove image" OnClick="DeleteImage_Click" CausesValidation="false" />
        <telerik:RadAsyncUpload ID="AsyncUpload1" runat="server" /></p>
    <p><asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
</asp:Content>
