<%@ Page Title="Sales pipeline" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="SalesPipeline.aspx.cs" Inherits="Web.SalesPipeline.SalesPipeline" %>
<asp:Content ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock runat="server">
        <script type="text/javascript">
            function editPipeline(id) {
                return openRadWindow('rwEditSalesPipeline', '<%= ResolveUrl("~/SalesPipeline/EditSalesPipeline.aspx") %>?ContactID=' + id, { click: '<%= btnSearch.ClientID %>' });
            }
        </script>
    </telerik:RadCodeBlock>
    <h2>Sales pipeline</h2>
    <div id="divAssignTo" runat="server">Assigned to: <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <div>Step:
        <telerik:RadComboBox ID="ddlStatus" runat="server">
            <Items>
                <telerik:RadComboBoxItem Text="All" Value="0" />
                <telerik:RadComboBoxItem Text="Appointment" Value="1" />
                <telerik:RadComboBoxItem Text="Quotation Issue" Value="2" />
                <telerik:RadComboBoxItem Text="Deposit Collected" Value="31" />
                <telerik:RadComboBoxItem Text="Deposit Invoice Issue" Value="32" />
                <telerik:RadComboBoxItem Text="Full Invoice Issue" Value="4" />
                <telerik:RadComboBoxItem Text="Payment Collection" Value="5" />
            </Items>
        </telerik:RadComboBox>
    </div>
    <div id="divrbtnSelect" runat="server">
        <telerik:RadButton ID="rbtnYes" runat="server" ToggleType="Radio" GroupName="grpValue" Text="Yes" />
        <telerik:RadButton ID="rbtnNo" runat="server" ToggleType="Radio" GroupName="grpValue" Text="No" />
        <telerik:RadButton ID="rbtnAll" runat="server" ToggleType="Radio" GroupName="grpValue" Text="All" Checked="true" />
    </div>
    <button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
    <div>E-mail template: <telerik:RadComboBox ID="ddlEmailTemplate" runat="server" DataTextField="TEMPLATE_NAME" DataValueField="ID" /></div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="50"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="STATUS_FINAL_STEP,CONTACT_ID">
            <GroupByExpressions>
                <telerik:GridGroupByExpression>
                    <SelectFields><telerik:GridGroupByField FieldName="STATUS_FINAL_STEP" /></SelectFields>
                    <GroupByFields><telerik:GridGroupByField FieldName="STATUS_FINAL_STEP" /></GroupByFields>
                </telerik:GridGroupByExpression>
            </GroupByExpressions>
            <Columns>
                <telerik:GridBoundColumn DataField="CONTACT_NAME" UniqueName="CONTACT_NAME" HeaderText="Contact" />
                <telerik:GridTemplateColumn UniqueName="PRIMARY_EMAIL" HeaderText="E-mail">
                    <ItemTemplate><asp:LinkButton ID="lbtnEmail" runat="server" Text='<%# Eval("PRIMARY_EMAIL") %>' OnClick="sendEmail_Click" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="STATUS_NOTE" UniqueName="STATUS_NOTE" HeaderText="Status note" />
                <telerik:GridBoundColumn DataField="ASSIGN_TO" UniqueName="ASSIGN_TO" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="EDIT" HeaderText="Steps">
                    <ItemTemplate><a href="#" onclick="return editPipeline(<%# Eval("CONTACT_ID") %>);">Edit steps</a></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
