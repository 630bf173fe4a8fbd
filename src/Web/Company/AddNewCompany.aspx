<%@ Page Title="Add new company" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewCompany.aspx.cs" Inherits="Web.Company.AddNewCompany" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function CheckNull() {
                var ok = function (id, re) { var v = byId(id).value; return v == '' || re.test(v) ? 'ok' : ''; };
                var mail = /^[^@\s]+@[^@\s]+\.[^@\s]+$/;
                byId('<%= txtComWebsiteURL.ClientID %>').value = ok('<%= txtCompanyWebsite.ClientID %>', /^(https?:\/\/)?[\w-]+(\.[\w-]+)+\S*$/);
                byId('<%= txtPrimaryEmailValidate.ClientID %>').value = ok('<%= txtPrimaryEmail.ClientID %>', mail);
                byId('<%= txtSecondaryEmailValidate.ClientID %>').value = ok('<%= txtSecondaryEmail.ClientID %>', mail);
            }
            function copyAddress(from, to) {
                var p = '<%= txtOfficeAddress.ClientID %>'.replace('OfficeAddress', '');
                ['Address', 'POBox', 'City', 'State', 'PostalCode', 'Country'].forEach(function (s) { byId(p + to + s).value = byId(p + from + s).value; });
            }
            function openOrganization() {
                return openRadWindow('rwOrganization', '<%= ResolveUrl("~/SearchPopUp/Organization.aspx") %>', { id: '<%= hdntxtOrgID.ClientID %>', name: ['<%= hdntxtOrgName.ClientID %>', '<%= txtMemberOf.ClientID %>'] });
            }
            function clearOrganization() { return clearFields(['<%= hdntxtOrgID.ClientID %>', '<%= hdntxtOrgName.ClientID %>', '<%= txtMemberOf.ClientID %>']); }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <h2>Add new company</h2>
    <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
    <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Company name: <asp:TextBox ID="txtOrganizationName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOrganizationName" ErrorMessage="Company name is required" Text="*" /></p>
    <p>Website: <asp:TextBox ID="txtCompanyWebsite" runat="server" />
        <asp:TextBox ID="txtComWebsiteURL" runat="server" Text="ok" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtComWebsiteURL" ErrorMessage="Website is not valid" Text="*" /></p>
    <p>Contact number: <asp:TextBox ID="txtContactNumber" runat="server" /></p>
    <p>Ticker symbol: <asp:TextBox ID="txtTickerSymbol" runat="server" /></p>
    <p>Fax: <asp:TextBox ID="txtFax" runat="server" /></p>
    <p>Member of: <asp:TextBox ID="txtMemberOf" runat="server" />
        <asp:LinkButton ID="LinkButton1" runat="server" Text="Choose" OnClientClick="return openOrganization();" CausesValidation="false" />
        <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" OnClientClick="return clearOrganization();" CausesValidation="false" /></p>
    <p>Secondary phone: <asp:TextBox ID="txtSecondaryPhone" runat="server" /></p>
    <p>Employees: <asp:TextBox ID="txtEmployees" runat="server" /></p>
    <p>Primary e-mail: <asp:TextBox ID="txtPrimaryEmail" runat="server" />
        <asp:TextBox ID="txtPrimaryEmailValidate" runat="server" Text="ok" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtPrimaryEmailValidate" ErrorMessage="Primary e-mail is not valid" Text="*" /></p>
    <p>Secondary e-mail: <asp:TextBox ID="txtSecondaryEmail" runat="server" />
        <asp:TextBox ID="txtSecondaryEmailValidate" runat="server" Text="ok" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtSecondaryEmailValidate" ErrorMessage="Secondary e-mail is not valid" Text="*" /></p>
    <p>Ownership: <asp:TextBox ID="txtOwnership" runat="server" /></p>
    <p>Industry: <telerik:RadComboBox ID="DdlIndustry" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Rating: <telerik:RadComboBox ID="ddlRating" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Type: <telerik:RadComboBox ID="ddlType" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Registration number: <asp:TextBox ID="txtCompanyRegistrationNumber" runat="server" /></p>
    <div id="divAssignedTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <table>
        <tr><th>Office address <span id="txtCopyHomeAddress" runat="server" onclick="copyAddress('Home', 'Office')">(copy home address)</span></th>
            <th>Home address <span id="txtCopyOfficeAddress" runat="server" onclick="copyAddress('Office', 'Home')">(copy office address)</span></th></tr>
        <tr><td>Address: <asp:TextBox ID="txtOfficeAddress" runat="server" /></td><td>Address: <asp:TextBox ID="txtHomeAddress" runat="server" /></td></tr>
        <tr><td>PO box: <asp:TextBox ID="txtOfficePOBox" runat="server" /></td><td>PO box: <asp:TextBox ID="txtHomePOBox" runat="server" /></td></tr>
        <tr><td>City: <asp:TextBox ID="txtOfficeCity" runat="server" /></td><td>City: <asp:TextBox ID="txtHomeCity" runat="server" /></td></tr>
        <tr><td>State: <asp:TextBox ID="txtOfficeState" runat="server" /></td><td>State: <asp:TextBox ID="txtHomeState" runat="server" /></td></tr>
        <tr><td>Postal code: <asp:TextBox ID="txtOfficePostalCode" runat="server" /></td><td>Postal code: <asp:TextBox ID="txtHomePostalCode" runat="server" /></td></tr>
        <tr><td>Country: <asp:TextBox ID="txtOfficeCountry" runat="server" /></td><td>Country: <asp:TextBox ID="txtHomeCountry" runat="server" /></td></tr>
    </table>
    <button id="btnBottom_Save" runat="server" onserverclick="btn_Save_Click">Save</button>
    <button id="btnBottom_Cancel" runat="server" onserverclick="btn_Cancel_Click" causesvalidation="false">Cancel</button>
</asp:Content>
