<%@ Page Title="Edit invoice" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditInvoice.aspx.cs" Inherits="Web.Invoice.EditInvoice" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function Select(i) { byId('<%= hdntxtCurrentRow.ClientID %>').value = i; }
            function openProductSearchWindow(i) {
                Select(i);
                return openRadWindow('rwProduct', '<%= ResolveUrl("~/SearchPopUp/Product.aspx") %>', { id: '<%= hdntxtProductID.ClientID %>', name: '<%= hdntxtProductName.ClientID %>',
                    des: '<%= hdntxtProductDes.ClientID %>', gst: '<%= hdntxtProductGST.ClientID %>', image: '<%= hdntxtProductImage.ClientID %>',
                    unitPrice: '<%= hdntxtProductUnitPrice.ClientID %>', balance: '<%= hdntxtProductBalance.ClientID %>', click: '<%= btnCloseRadWin.ClientID %>' });
            }
            function openOrganization() { return openRadWindow('rwOrganization', '<%= ResolveUrl("~/SearchPopUp/Organization.aspx") %>', { id: '<%= hdntxtOrgID.ClientID %>', name: ['<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>'] }); }
            function openContact() { var org = byId('<%= hdntxtOrgID.ClientID %>').value; return openRadWindow('rwContact', '<%= ResolveUrl("~/SearchPopUp/Contact1.aspx") %>' + (org ? '?OrgID=' + org : ''), { id: '<%= hdntxtConID.ClientID %>', name: ['<%= hdntxtConName.ClientID %>', '<%= txtContactName.ClientID %>'] }); }
            function clearOrganization() { return clearFields(['<%= hdntxtOrgID.ClientID %>', '<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>']); }
            function clearContact() { return clearFields(['<%= hdntxtConID.ClientID %>', '<%= hdntxtConName.ClientID %>', '<%= txtContactName.ClientID %>']); }
        </script>
    </telerik:RadCodeBlock>
    <div id="divContent" runat="server">
    <h2>Edit invoice</h2>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtConName" runat="server" />
    <asp:HiddenField ID="hdntxtConID" runat="server" />
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <asp:HiddenField ID="hdntxtInvoiceID" runat="server" />
    <asp:HiddenField ID="hdntxtPrint" runat="server" />
    <asp:HiddenField ID="hdntxtProductID" runat="server" />
    <asp:HiddenField ID="hdntxtProductName" runat="server" />
    <asp:HiddenField ID="hdntxtProductDes" runat="server" />
    <asp:HiddenField ID="hdntxtProductGST" runat="server" />
    <asp:HiddenField ID="hdntxtProductImage" runat="server" />
    <asp:HiddenField ID="hdntxtProductUnitPrice" runat="server" />
    <asp:HiddenField ID="hdntxtProductBalance" runat="server" />
    <asp:HiddenField ID="hdntxtCurrentRow" runat="server" />
    <p><asp:LinkButton ID="btnTop_SaveAsDraft" runat="server" Text="Save as draft" OnClick="btn_SaveAsDraft_Click" />
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="location.href='Invoices.aspx'; return false;" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Company: <asp:TextBox ID="txtOrganizationName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtOrganizationName" ErrorMessage="Please choose a company." Text="*" />
        <asp:LinkButton ID="LinkButton1" runat="server" Text="Search" CausesValidation="false" OnClientClick="return openOrganization();" />
        <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" CausesValidation="false" OnClientClick="return clearOrganization();" /></p>
    <p>Contact: <asp:TextBox ID="txtContactName" runat="server" />
        <asp:LinkButton ID="LinkButton3" runat="server" Text="Search" CausesValidation="false" OnClientClick="return openContact();" />
        <asp:LinkButton ID="LinkButton4" runat="server" Text="Clear" CausesValidation="false" OnClientClick="return clearContact();" /></p>
    <p>Customer number: <asp:TextBox ID="txtCustomerNo" runat="server" />
        Status: <telerik:RadComboBox ID="ddlStatus" runat="server" DataTextField="STATUS_NAME" DataValueField="ID" /></p>
    <p>Invoice date: <telerik:RadDatePicker ID="dpInvoiceDate" runat="server" />
        Due date: <telerik:RadDatePicker ID="dpDueDate" runat="server" /></p>
    <p>Purchase order: <asp:TextBox ID="txtPurchaseOrder" runat="server" />
        Sales commission: <telerik:RadNumericTextBox ID="rntxtCommission" runat="server" /></p>
    <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p>Office address: <asp:TextBox ID="txtOfficeAddress" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOfficeAddress" ErrorMessage="Please enter the office address." Text="*" />
        Home address: <asp:TextBox ID="txtHome" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtHome" ErrorMessage="Please enter the home address." Text="*" /></p>
    <p>PO box: <asp:TextBox ID="txtOfficePOBox" runat="server" /> / <asp:TextBox ID="txtHomePOBox" runat="server" /></p>
    <p>City: <asp:TextBox ID="txtOfficeCity" runat="server" /> / <asp:TextBox ID="txtHomeCity" runat="server" /></p>
    <p>State: <asp:TextBox ID="txtOfficeState" runat="server" /> / <asp:TextBox ID="txtHomeState" runat="server" /></p>
    <p>Postal code: <asp:TextBox ID="txtOfficePostalCode" runat="server" /> / <asp:TextBox ID="txtHomePostalCode" runat="server" /></p>
    <p>Country: <asp:TextBox ID="txtOfficeCountry" runat="server" /> / <asp:TextBox ID="txtHomeCountry" runat="server" /></p>
    <p>Terms and conditions: <telerik:RadComboBox ID="ddlTermsAndConditions" runat="server" DataTextField="NAME" DataValueField="ID" AutoPostBack="true" OnSelectedIndexChanged="SelectedIndexChanged" />
        <br /><asp:TextBox ID="txtTermsAndConditions" runat="server" /></p>
    <p>Description: <telerik:RadComboBox ID="ddlDescriptions" runat="server" DataTextField="DESCRIPTION_NAME" DataValueField="ID" AutoPostBack="true" OnSelectedIndexChanged="SelectedIndexChanged" />
        <br /><asp:TextBox ID="txtDescriptions" runat="server" /></p>
    <button id="btnAddProduct" runat="server" causesvalidation="false" onserverclick="btnAddProduct_ServerClick">Add product</button>
    <button id="btnCloseRadWin" runat="server" causesvalidation="false" onserverclick="btnCloseRadWin_ServerClick" style="display:none">Close</button>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" ShowFooter="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand">
        <MasterTableView DataKeyNames="ID,ProductID" ShowFooter="true">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="Product" HeaderText="Product">
                    <ItemTemplate>
                        <asp:Image ID="productImage" runat="server" Width="40" />
                        <asp:TextBox ID="txtProductName" runat="server" ReadOnly="true" Text='<%# Eval("ProductName") %>' />
                        <asp:LinkButton ID="lbtnProductSearch" runat="server" Text="Search" />
                        <asp:LinkButton ID="lbtnProductClear" runat="server" CommandName="Clear" Text="Clear" CausesValidation="false" />
                        <br /><asp:TextBox ID="txtProductDescription" runat="server" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Quantity" HeaderText="Quantity">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtQuantity" runat="server" AutoPostBack="true" OnTextChanged="rntxtQuantity_TextChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Balance" HeaderText="In stock">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtBalance" runat="server" AutoPostBack="true" OnTextChanged="rntxtBalance_TextChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="CurrentBalance" HeaderText="Left after">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtCurrentBalance" runat="server" AutoPostBack="true" OnTextChanged="rntxtCurrentBalance_TextChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="UnitPrice" HeaderText="Unit price">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtUnitPrice" runat="server" AutoPostBack="true" OnTextChanged="rntxtUnitPrice_TextChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="GST" HeaderText="GST %">
                    <ItemTemplate><asp:Panel ID="divGST" runat="server"><telerik:RadNumericTextBox ID="rntxtGST" runat="server" AutoPostBack="true" OnTextChanged="rntxtGST_TextChanged" /></asp:Panel></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Discount" HeaderText="Discount">
                    <ItemTemplate>
                        <telerik:RadButton ID="rbtnPercent" runat="server" ToggleType="Radio" GroupName="Discount" Text="%" />
                        <telerik:RadButton ID="rbtnPrice" runat="server" ToggleType="Radio" GroupName="Discount" Text="Amount" />
                        <asp:Panel ID="divDiscountPercent" runat="server"><telerik:RadNumericTextBox ID="rntxtDiscountPercent" runat="server" AutoPostBack="true" OnTextChanged="rntxtDiscountPercent_TextChanged" /></asp:Panel>
                        <asp:Panel ID="divDiscountPrice" runat="server"><telerik:RadNumericTextBox ID="rntxtDiscountPrice" runat="server" AutoPostBack="true" OnTextChanged="rntxtDiscountPrice_TextChanged" /></asp:Panel>
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TotalPrice" HeaderText="Total">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtTotalPrice" runat="server" AutoPostBack="true" OnTextChanged="rntxtTotalPrice_TextChanged" /></ItemTemplate>
                    <FooterTemplate>Total: <telerik:RadNumericTextBox ID="rntxtTotalPriceFooter" runat="server" ReadOnly="true" /></FooterTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Delete" HeaderText="">
                    <ItemTemplate><asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <p><asp:LinkButton ID="btnBottom_SaveAsDraft" runat="server" Text="Save as draft" OnClick="btn_SaveAsDraft_Click" />
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="location.href='Invoices.aspx'; return false;" /></p>
    </div>
    <div id="divError" runat="server" style="display:none">This invoice does not exist or is not yours. <a href="Invoices.aspx">Back to invoices</a></div>
</asp:Content>
