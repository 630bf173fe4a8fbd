<%@ Page Title="Edit SalesPipline" Language="C#" AutoEventWireup="true" CodeBehind="EditSalesPipeline.aspx.cs" Inherits="Web.SalesPipeline.EditSalesPipeline" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Edit SalesPipline</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
            <script type="text/javascript">
                function byId(id) { return document.getElementById(id); }
                function show(id, on) { byId(id).style.display = on ? 'block' : 'none'; }
                function showStep(n) { for (var i = 1; i <= 5; i++) show('divStep' + i, i == n); return false; }
                var hdnNext = ['', '<%= hdntxtNextStep1Clicked.ClientID %>', '<%= hdntxtNextStep2Clicked.ClientID %>', '<%= hdntxtNextStep3Clicked.ClientID %>', '<%= hdntxtNextStep4Clicked.ClientID %>'];
                function nextStep(n) { byId(hdnNext[n]).value = '1'; show('aStep' + (n + 1), true); return showStep(n + 1); }
                function closeWin() { if (window.opener && window.opener.popupReturn) window.opener.popupReturn({}); window.close(); }
            </script>
        </telerik:RadCodeBlock>
        <asp:HiddenField ID="hdntxtNextStep1Clicked" runat="server" />
        <asp:HiddenField ID="hdntxtNextStep2Clicked" runat="server" />
        <asp:HiddenField ID="hdntxtNextStep3Clicked" runat="server" />
        <asp:HiddenField ID="hdntxtNextStep4Clicked" runat="server" />
        <div id="divContent" runat="server">
            <p>Status note: <asp:TextBox ID="txtNotes" runat="server" TextMode="MultiLine" /></p>
            <ul>
                <li id="liStep1" runat="server"><a id="aStep1" runat="server" data-step="1" href="#" onclick="return showStep(1);">Appointment</a></li>
                <li id="liStep2" runat="server"><a id="aStep2" runat="server" data-step="2" href="#" onclick="return showStep(2);" style="display:none">Quotation issue</a></li>
                <li id="liStep3" runat="server"><a id="aStep3" runat="server" data-step="3" href="#" onclick="return showStep(3);" style="display:none">Deposit collection</a></li>
                <li id="liStep4" runat="server"><a id="aStep4" runat="server" data-step="4" href="#" onclick="return showStep(4);" style="display:none">Process order</a></li>
                <li id="liStep5" runat="server"><a id="aStep5" runat="server" data-step="5" href="#" onclick="return showStep(5);" style="display:none">Payment collection</a></li>
            </ul>
            <div id="divStep1" runat="server" data-step="1">
                <p>Appointment:
                    <telerik:RadButton ID="rbtnAppointmentYes" runat="server" ToggleType="Radio" GroupName="grpAppointment" Text="Yes" onclick="show('btnStep1Next', true); show('divAppointmentNoReason', false);" />
                    <telerik:RadButton ID="rbtnAppointmentNo" runat="server" ToggleType="Radio" GroupName="grpAppointment" Text="No" onclick="show('btnStep1Next', false); show('divAppointmentNoReason', true);" /></p>
                <div id="divAppointmentNoReason" runat="server" style="display:none">Reason: <asp:TextBox ID="txtAppointmentNoReason" runat="server" /></div>
                <button id="btnStep1Next" runat="server" type="button" onclick="return nextStep(1);" style="display:none">Next</button>
            </div>
            <div id="divStep2" runat="server" data-step="2" style="display:none">
                <p>Quotation issued:
                    <telerik:RadButton ID="rbtnQuotationIssueYes" runat="server" ToggleType="Radio" GroupName="grpQuotationIssue" Text="Yes" onclick="show('btnStep2Next', true); show('divQINoReason', false);" />
                    <telerik:RadButton ID="rbtnQuotationIssueno" runat="server" ToggleType="Radio" GroupName="grpQuotationIssue" Text="No" onclick="show('btnStep2Next', false); show('divQINoReason', true);" /></p>
                <button id="btnStep2Next" runat="server" type="button" onclick="return nextStep(2);" style="display:none">Next</button>
                <div id="divQINoReason" runat="server" style="display:none">Why not:
                    <telerik:RadComboBox ID="ddlQINoReason" runat="server" onchange="show('divQIPendingReason', this.value == '0'); show('divQIRejectedReason', this.value == '1');">
                        <Items><telerik:RadComboBoxItem Text="Pending" Value="0" /><telerik:RadComboBoxItem Text="Rejected" Value="1" /></Items>
                    </telerik:RadComboBox>
                    <div id="divQIPendingReason" runat="server" style="display:none">Pending for:
                        <telerik:RadComboBox ID="ddlQIPendingReason" runat="server">
                            <Items><telerik:RadComboBoxItem Text="Call back" Value="0" /><telerik:RadComboBoxItem Text="Appointment" Value="1" /></Items>
                        </telerik:RadComboBox>
                    </div>
                    <div id="divQIRejectedReason" runat="server" style="display:none">Rejected because: <asp:TextBox ID="txtQIRejectedReason" runat="server" /></div>
                </div>
            </div>
            <div id="divStep3" runat="server" data-step="3" style="display:none">
                <p>Deposit collected:
                    <telerik:RadButton ID="rbtnDCYes" runat="server" ToggleType="Radio" GroupName="grpDC" Text="Yes" onclick="show('divDCAmount', true); show('divDCNoReason', false);" />
                    <telerik:RadButton ID="rbtnDCNo" runat="server" ToggleType="Radio" GroupName="grpDC" Text="No" onclick="show('divDCAmount', false); show('divDCDII', false); show('divDCNoReason', true);" /></p>
                <div id="divDCNoReason" runat="server" style="display:none">Reason: <asp:TextBox ID="txtDCNoReason" runat="server" /></div>
                <div id="divDCAmount" runat="server" style="display:none">Amount: <telerik:RadNumericTextBox ID="rntxtAmount" runat="server" onchange="show('divDCDII', this.value != '' && this.value != '0');" /></div>
                <div id="divDCDII" runat="server" style="display:none">Deposit invoice issued:
                    <telerik:RadButton ID="rbtnDCDIIYes" runat="server" ToggleType="Radio" GroupName="grpDCDII" Text="Yes" onclick="show('btnStep3Next', true); show('divDCDIINoReason', false);" />
                    <telerik:RadButton ID="rbtnDCDIINo" runat="server" ToggleType="Radio" GroupName="grpDCDII" Text="No" onclick="show('btnStep3Next', false); show('divDCDIINoReason', true);" />
                    <button id="btnStep3Next" runat="server" type="button" onclick="return nextStep(3);" style="display:none">Next</button>
                    <div id="divDCDIINoReason" runat="server" style="display:none">Reason: <asp:TextBox ID="txtDCDIINoReason" runat="server" /></div>
                </div>
            </div>
            <div id="divStep4" runat="server" data-step="4" style="display:none">
                <p>Order:
                    <telerik:RadComboBox ID="ddlPOStatus" runat="server" onchange="show('divPOPendingDate', this.value == '0'); show('divPOFullII', this.value == '1');">
                        <Items><telerik:RadComboBoxItem Text="Pending" Value="0" /><telerik:RadComboBoxItem Text="Completed" Value="1" /></Items>
                    </telerik:RadComboBox></p>
                <div id="divPOPendingDate" runat="server" style="display:none">Pending until: <telerik:RadDatePicker ID="dpPOPendingDate" runat="server" /></div>
                <div id="divPOFullII" runat="server" style="display:none">Full invoice issued:
                    <telerik:RadButton ID="rbtnPOFullIIYes" runat="server" ToggleType="Radio" GroupName="grpPOFullII" Text="Yes" onclick="show('btnStep4Next', true);" />
                    <telerik:RadButton ID="rbtnPOFullIINo" runat="server" ToggleType="Radio" GroupName="grpPOFullII" Text="No" onclick="show('btnStep4Next', false);" />
                    <button id="btnStep4Next" runat="server" type="button" onclick="return nextStep(4);" style="display:none">Next</button>
                </div>
            </div>
            <div id="divStep5" runat="server" data-step="5" style="display:none">
                <p>Paid:
                    <telerik:RadButton ID="rbtnPaidYes" runat="server" ToggleType="Radio" GroupName="grpPaid" Text="Yes" onclick="show('btnStep5Done', true); show('divPaidNoReason', false);" />
                    <telerik:RadButton ID="rbtnPaidNo" runat="server" ToggleType="Radio" GroupName="grpPaid" Text="No" onclick="show('btnStep5Done', false); show('divPaidNoReason', true);" /></p>
                <div id="divPaidNoReason" runat="server" style="display:none">Reason: <asp:TextBox ID="txtPaidNoReason" runat="server" /></div>
                <asp:LinkButton ID="btnStep5Done" runat="server" Text="Done" OnClientClick="byId('btnSave').click(); return false;" style="display:none" />
            </div>
            <button id="btnSave" runat="server" type="button" onserverclick="btnSave_ServerClick">Save</button>
        </div>
        <div id="divError" runat="server" style="display:none">This contact does not exist.</div>
    </form>
</body>
</html>
