<%@ Page Title="Edit loyalty" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditLoyalty.aspx.cs" Inherits="Web.Loyalty.EditLoyalty" %>
<asp:Content ID="Content2" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function cancel() { location.href = document.getElementById('<%= hdntxtPrevPage.ClientID %>').value || 'Loyalty.aspx'; return false; }
        </script>
    </telerik:RadCodeBlock>
    <h2>Edit loyalty</h2>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <p><asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" /> <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return cancel();" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Name: <asp:TextBox ID="txtName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtName" ErrorMessage="Name is required" Text="*" /></p>
    <p>Description: <asp:TextBox ID="txtDescription" runat="server" /></p>
    <p>Points to award: <telerik:RadNumericTextBox ID="rntxtPointToAward" runat="server" /></p>
    <p>Exchange rate: <telerik:RadNumericTextBox ID="rntxtExchangeRate" runat="server" /></p>
    <div id="divAssignedTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p><asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" /> <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return cancel();" /></p>
</asp:Content>
