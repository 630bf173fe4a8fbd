<%@ Page Title="View invoice" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="ViewInvoice.aspx.cs" Inherits="Web.Invoice.ViewInvoice" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function printInvoice() { return openRadWindow('rwInvoiceReport', '<%= ResolveUrl("~/Invoice/InvoiceReport.aspx") %>?InvoiceID=' + byId('<%= hdntxtInvoiceID.ClientID %>').value); }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtInvoiceID" runat="server" />
    <asp:HiddenField ID="hdntxtPrint" runat="server" />
    <asp:HiddenField ID="hdntxtProductID" runat="server" />
    <asp:HiddenField ID="hdntxtProductName" runat="server" />
    <asp:HiddenField ID="hdntxtCurrentRow" runat="server" />
    <div id="divContent" runat="server">
    <h2>Invoice</h2>
    <p><asp:LinkButton ID="btnTop_Print" runat="server" Text="Print" OnClientClick="return printInvoice();" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClientClick="location.href='Invoices.aspx'; return false;" /></p>
    <p>Company: <asp:TextBox ID="txtOrganizationName" runat="server" ReadOnly="true" /> Contact: <asp:TextBox ID="txtContactName" runat="server" ReadOnly="true" /></p>
    <p>Customer number: <asp:TextBox ID="txtCustomerNo" runat="server" ReadOnly="true" /> Status: <asp:TextBox ID="txtStatus" runat="server" ReadOnly="true" /></p>
    <p>Invoice date: <asp:TextBox ID="txtInvoiceDate" runat="server" ReadOnly="true" /> Due date: <asp:TextBox ID="txtDueDate" runat="server" ReadOnly="true" /></p>
    <p>Purchase order: <asp:TextBox ID="txtPurchaseOrder" runat="server" ReadOnly="true" /> Sales commission: <asp:TextBox ID="txtSalesCommission" runat="server" ReadOnly="true" /></p>
    <div id="divAssignTo" runat="server">Assigned to: <asp:TextBox ID="txtAssignedTo" runat="server" ReadOnly="true" /></div>
    <p>Office address: <asp:TextBox ID="txtOfficeAddress" runat="server" ReadOnly="true" /> Home address: <asp:TextBox ID="txtHomeAddress" runat="server" ReadOnly="true" /></p>
    <p>PO box: <asp:TextBox ID="txtOfficePOBox" runat="server" ReadOnly="true" /> / <asp:TextBox ID="txtHomePOBox" runat="server" ReadOnly="true" /></p>
    <p>City: <asp:TextBox ID="txtOfficeCity" runat="server" ReadOnly="true" /> / <asp:TextBox ID="txtHomeCity" runat="server" ReadOnly="true" /></p>
    <p>State: <asp:TextBox ID="txtOfficeState" runat="server" ReadOnly="true" /> / <asp:TextBox ID="txtHomeState" runat="server" ReadOnly="true" /></p>
    <p>Postal code: <asp:TextBox ID="txtOfficePostalCode" runat="server" ReadOnly="true" /> / <asp:TextBox ID="txtHomePostalCode" runat="server" ReadOnly="true" /></p>
    <p>Country: <asp:TextBox ID="txtOfficeCountry" runat="server" ReadOnly="true" /> / <asp:TextBox ID="txtHomeCountry" runat="server" ReadOnly="true" /></p>
    <p>Terms and conditions: <asp:TextBox ID="txtTermsAndConditions" runat="server" ReadOnly="true" /></p>
    <p>Description: <asp:TextBox ID="txtDescriptions" runat="server" ReadOnly="true" /></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" ShowFooter="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnItemDataBound="RadGrid1_ItemDataBound">
        <MasterTableView DataKeyNames="ID,ProductID" ShowFooter="true">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="Product" HeaderText="Product">
                    <ItemTemplate>
                        <asp:Image ID="productImage" runat="server" Width="40" />
                        <asp:TextBox ID="txtProductName" runat="server" ReadOnly="true" Text='<%# Eval("ProductName") %>' />
                        <br /><asp:TextBox ID="txtProductDescription" runat="server" ReadOnly="true" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Quantity" HeaderText="Quantity">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtQuantity" runat="server" ReadOnly="true" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Balance" HeaderText="In stock">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtBalance" runat="server" ReadOnly="true" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="CurrentBalance" HeaderText="Left after">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtCurrentBalance" runat="server" ReadOnly="true" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="UnitPrice" HeaderText="Unit price">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtUnitPrice" runat="server" ReadOnly="true" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="GST" HeaderText="GST %">
                    <ItemTemplate><asp:Panel ID="divGST" runat="server"><telerik:RadNumericTextBox ID="rntxtGST" runat="server" ReadOnly="true" /></asp:Panel></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Discount" HeaderText="Discount">
                    <ItemTemplate>
                        <telerik:RadButton ID="rbtnPercent" runat="server" ToggleType="Radio" GroupName="Discount" Text="%" Enabled="false" />
                        <telerik:RadButton ID="rbtnPrice" runat="server" ToggleType="Radio" GroupName="Discount" Text="Amount" Enabled="false" />
                        <asp:Panel ID="divDiscountPercent" runat="server"><telerik:RadNumericTextBox ID="rntxtDiscountPercent" runat="server" ReadOnly="true" /></asp:Panel>
                        <asp:Panel ID="divDiscountPrice" runat="server"><telerik:RadNumericTextBox ID="rntxtDiscountPrice" runat="server" ReadOnly="true" /></asp:Panel>
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TotalPrice" HeaderText="Total">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtTotalPrice" runat="server" ReadOnly="true" /></ItemTemplate>
                    <FooterTemplate>Total: <telerik:RadNumericTextBox ID="rntxtTotalPriceFooter" runat="server" ReadOnly="true" /></FooterTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <p><asp:LinkButton ID="btnBottom_Print" runat="server" Text="Print" OnClientClick="return printInvoice();" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClientClick="location.href='Invoices.aspx'; return false;" /></p>
    </div>
    <div id="divError" runat="server" style="display:none">This invoice does not exist or is not yours. <a href="Invoices.aspx">Back to invoices</a></div>
</asp:Content>
