<%@ Page Title="Edit contact" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditContact.aspx.cs" Inherits="Web.Contact.EditContact" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <!-- #include file="ContactScript.inc" -->
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtNextStep1Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtNextStep2Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtNextStep3Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtNextStep4Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <asp:HiddenField ID="hdntxtContactName" runat="server" />
    <asp:HiddenField ID="hdntxtContactID" runat="server" />
    <asp:HiddenField ID="hdntxtError" runat="server" />
    <div id="divContent" runat="server">
    <h2>Edit contact</h2>
    <p>
        <asp:LinkButton ID="btnTop_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" />
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" />
    </p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Salutation: <telerik:RadComboBox ID="ddlSalutationType" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Surname: <asp:TextBox ID="txtSurname" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtSurname" ErrorMessage="Surname is required" Text="*" /></p>
    <p>Name: <asp:TextBox ID="txtLastName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtLastName" ErrorMessage="Name is required" Text="*" /></p>
    <p>Date of birth: <telerik:RadDatePicker ID="dpDateOfBirth" runat="server" /></p>
    <p>Primary e-mail: <asp:TextBox ID="txtPrimaryEmail" runat="server" />
        <asp:TextBox ID="txtPrimaryEmailValidate" runat="server" style="display:none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtPrimaryEmailValidate" ErrorMessage="Primary e-mail is required" Text="*" /></p>
    <p>Office phone: <asp:TextBox ID="txtOfficePhone" runat="server" /></p>
    <p>Company: <asp:TextBox ID="txtOrganizationName" runat="server" /> <a href="#" onclick="return openOrganization();">Choose</a></p>
    <p>Mobile phone: <asp:TextBox ID="txtMobilePhone" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtMobilePhone" ErrorMessage="Mobile phone is required" Text="*" /></p>
    <p>Lead source: <telerik:RadComboBox ID="ddlLeadSource" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Home phone: <asp:TextBox ID="txtHomePhone" runat="server" /></p>
    <p>Designation: <asp:TextBox ID="txtDesignation" runat="server" /></p>
    <p>Secondary phone: <asp:TextBox ID="txtSecondaryPhone" runat="server" /></p>
    <p>Department: <asp:TextBox ID="txtDepartment" runat="server" /></p>
    <p>Fax: <asp:TextBox ID="txtFax" runat="server" /></p>
    <p>Starter loyalty: <telerik:RadComboBox ID="ddlStarterLoyalty" runat="server" DataTextField="NAME" DataValueField="ID" />
        Current loyalty: <asp:TextBox ID="txtCurrentLoyalty" runat="server" ReadOnly="true" /></p>
    <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p>Status: <telerik:RadComboBox ID="ddlStatus" runat="server" DataTextField="NAME" DataValueField="ID" onchange="refresh()" /></p>
    <div id="divContactedProcess" runat="server" style="display:none">
        <ul>
            <li id="liStep1" runat="server"><a id="aStep1" runat="server" href="#" data-step="1" onclick="return showStep(1);">1. Appointment</a></li>
            <li id="liStep2" runat="server"><a id="aStep2" runat="server" href="#" data-step="2" onclick="return showStep(2);" style="display:none">2. Quotation issue</a></li>
            <li id="liStep3" runat="server"><a id="aStep3" runat="server" href="#" data-step="3" onclick="return showStep(3);" style="display:none">3. Deposit</a></li>
            <li id="liStep4" runat="server"><a id="aStep4" runat="server" href="#" data-step="4" onclick="return showStep(4);" style="display:none">4. Process order</a></li>
            <li id="liStep5" runat="server"><a id="aStep5" runat="server" href="#" data-step="5" onclick="return showStep(5);" style="display:none">5. Payment</a></li>
        </ul>
        <div id="divStep1" runat="server" data-step="1">
            Appointment made?
            <telerik:RadButton ID="rbtnAppointmentYes" runat="server" ToggleType="Radio" GroupName="grpAppointment" Text="Yes" onclick="refresh()" />
            <telerik:RadButton ID="rbtnAppointmentNo" runat="server" ToggleType="Radio" GroupName="grpAppointment" Text="No" onclick="refresh()" />
            <button id="btnStep1Next" runat="server" type="button" onclick="nextStep(1)">Next</button>
            <div id="divAppointmentNoReason" runat="server">Reason: <asp:TextBox ID="txtAppointmentNoReason" runat="server" /></div>
        </div>
        <div id="divStep2" runat="server" data-step="2" style="display:none">
            Quotation issued?
            <telerik:RadButton ID="rbtnQuotationIssueYes" runat="server" ToggleType="Radio" GroupName="grpQuotationIssue" Text="Yes" onclick="refresh()" />
            <telerik:RadButton ID="rbtnQuotationIssueno" runat="server" ToggleType="Radio" GroupName="grpQuotationIssue" Text="No" onclick="refresh()" />
            <button id="btnStep2Next" runat="server" type="button" onclick="nextStep(2)">Next</button>
            <div id="divQINoReason" runat="server">Why not:
                <telerik:RadComboBox ID="ddlQINoReason" runat="server" onchange="refresh()">
                    <Items><telerik:RadComboBoxItem Text="Pending" Value="0" /><telerik:RadComboBoxItem Text="Rejected" Value="1" /></Items>
                </telerik:RadComboBox>
            </div>
            <div id="divQIPendingReason" runat="server">Pending for:
                <telerik:RadComboBox ID="ddlQIPendingReason" runat="server">
                    <Items><telerik:RadComboBoxItem Text="Call back" Value="0" /><telerik:RadComboBoxItem Text="Appointment" Value="1" /></Items>
                </telerik:RadComboBox>
            </div>
            <div id="divQIRejectedReason" runat="server">Rejected because: <asp:TextBox ID="txtQIRejectedReason" runat="server" /></div>
        </div>
        <div id="divStep3" runat="server" data-step="3" style="display:none">
            Deposit collected?
            <telerik:RadButton ID="rbtnDCYes" runat="server" ToggleType="Radio" GroupName="grpDC" Text="Yes" onclick="refresh()" />
            <telerik:RadButton ID="rbtnDCNo" runat="server" ToggleType="Radio" GroupName="grpDC" Text="No" onclick="refresh()" />
            <div id="divDCNoReason" runat="server">Reason: <asp:TextBox ID="txtDCNoReason" runat="server" /></div>
            <div id="divDCAmount" runat="server">Amount: <telerik:RadNumericTextBox ID="rntxtAmount" runat="server" onchange="refresh()" /></div>
            <div id="divDCDII" runat="server">Deposit invoice issued?
                <telerik:RadButton ID="rbtnDCDIIYes" runat="server" ToggleType="Radio" GroupName="grpDCDII" Text="Yes" onclick="refresh()" />
                <telerik:RadButton ID="rbtnDCDIINo" runat="server" ToggleType="Radio" GroupName="grpDCDII" Text="No" onclick="refresh()" />
            </div>
            <button id="btnStep3Next" runat="server" type="button" onclick="nextStep(3)">Next</button>
            <div id="divDCDIINoReason" runat="server">Reason: <asp:TextBox ID="txtDCDIINoReason" runat="server" /></div>
        </div>
        <div id="divStep4" runat="server" data-step="4" style="display:none">
            Order:
            <telerik:RadComboBox ID="ddlPOStatus" runat="server" onchange="refresh()">
                <Items><telerik:RadComboBoxItem Text="Pending" Value="0" /><telerik:RadComboBoxItem Text="Completed" Value="1" /></Items>
            </telerik:RadComboBox>
            <div id="divPOPendingDate" runat="server">Pending until: <telerik:RadDatePicker ID="dpPOPendingDate" runat="server" /></div>
            <div id="divPOFullII" runat="server">Full invoice issued?
                <telerik:RadButton ID="rbtnPOFullIIYes" runat="server" ToggleType="Radio" GroupName="grpPOFullII" Text="Yes" onclick="refresh()" />
                <telerik:RadButton ID="rbtnPOFullIINo" runat="server" ToggleType="Radio" GroupName="grpPOFullII" Text="No" onclick="refresh()" />
            </div>
            <button id="btnStep4Next" runat="server" type="button" onclick="nextStep(4)">Next</button>
        </div>
        <div id="divStep5" runat="server" data-step="5" style="display:none">
            Paid?
            <telerik:RadButton ID="rbtnPaidYes" runat="server" ToggleType="Radio" GroupName="grpPaid" Text="Yes" onclick="refresh()" />
            <telerik:RadButton ID="rbtnPaidNo" runat="server" ToggleType="Radio" GroupName="grpPaid" Text="No" onclick="refresh()" />
            <div id="divPaidNoReason" runat="server">Reason: <asp:TextBox ID="txtPaidNoReason" runat="server" /></div>
            <asp:LinkButton ID="btnStep5Done" runat="server" Text="Done" OnClientClick="return false;" />
        </div>
    </div>
    <p>Support start: <telerik:RadDatePicker ID="dpSupportStartDate" runat="server" /> end: <telerik:RadDatePicker ID="dbSupportEndDate" runat="server" /></p>
    <p>Office street: <asp:TextBox ID="txtOfficeStreet" runat="server" /> Home street: <asp:TextBox ID="txtHomeStreet" runat="server" /></p>
    <p>Office PO box: <asp:TextBox ID="txtOfficePOBox" runat="server" /> Home PO box: <asp:TextBox ID="txtHomePOBox" runat="server" /></p>
    <p>Office city: <asp:TextBox ID="txtOfficeCity" runat="server" /> Home city: <asp:TextBox ID="txtHomeCity" runat="server" /></p>
    <p>Office state: <asp:TextBox ID="txtOfficeState" runat="server" /> Home state: <asp:TextBox ID="txtHomeState" runat="server" /></p>
    <p>Office zip: <asp:TextBox ID="txtOfficeZip" runat="server" /> Home zip: <asp:TextBox ID="txtHomeZip" runat="server" /></p>
    <p>Office country: <asp:TextBox ID="txtOfficeCountry" runat="server" /> Home country: <asp:TextBox ID="txtHomeCountry" runat="server" /></p>
    <p>
        <asp:LinkButton ID="btnBottom_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" />
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" />
    </p>
    </div>
    <div id="divError" runat="server" style="display:none">This contact does not exist.</div>
</asp:Content>
