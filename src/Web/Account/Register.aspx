<%@ Page Title="Add user" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="Web.Account.Register" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <h2>Add user</h2>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtImageEntension" runat="server" />
    <p><asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>User name: <asp:TextBox ID="txtUsername" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtUsername" ErrorMessage="User name is required" Text="*" /></p>
    <p>Primary e-mail: <asp:TextBox ID="txtPrimaryMail" runat="server" onchange="checkMail(this, 'txtPrimaryEmailValidate', true)" />
        <asp:TextBox ID="txtPrimaryEmailValidate" runat="server" ClientIDMode="Static" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtPrimaryEmailValidate" ErrorMessage="A valid primary e-mail is required" Text="*" /></p>
    <p>First name: <asp:TextBox ID="txtFirstName" runat="server" />
        Last name: <asp:TextBox ID="txtLastName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtLastName" ErrorMessage="Last name is required" Text="*" /></p>
    <p>Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtPassword" ErrorMessage="Password is required" Text="*" />
        Confirm password: <asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtConfirmPassword" ErrorMessage="Confirm the password" Text="*" />
        <asp:CompareValidator ID="cmpPassword" runat="server" ControlToValidate="txtConfirmPassword" ControlToCompare="txtPassword" ErrorMessage="The passwords differ" Text="*" /></p>
    <p><asp:CheckBox ID="chbIsActive" runat="server" Text="Active" Checked="true" />
        Role: <telerik:RadComboBox ID="ddlRole" runat="server" DataTextField="ROLE_NAME" DataValueField="ID" AppendDataBoundItems="true" /></p>
    <div id="divIsAdmin" runat="server"><asp:CheckBox ID="chbIsAdmin" runat="server" Text="Admin" /></div>
    <div id="divIsSuperUser" runat="server"><asp:CheckBox ID="chbIsSuperUser" runat="server" Text="Super user" /></div>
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
