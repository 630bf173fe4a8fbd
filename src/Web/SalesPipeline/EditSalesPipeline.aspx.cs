/*
 * Code-behind for a five-stage sales pipeline editor: appointment, quotation issue, deposit
 * collection, process order and payment collection. On the first GET, Page_Load reads a ContactID
 * from the query string and calls LoadContactInfo. That fills each stage's controls from the
 * stored contact detail and reveals later stages only while earlier answers are yes. The contact
 * detail and the requested ID are kept in ViewState for the save postback. On save,
 * UpdateSalesPipeline chains the get* builders, each stage depending on the one before, and passes
 * all of them to ContactService.UpdateContact.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CRM.Business;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.SalesPipeline
{
    #region class variables
    public partial class EditSalesPipeline : System.Web.UI.Page
    {
        /// <summary>
        /// Held in ViewState so the query-string ID survives postbacks; the getter yields an empty
        /// string, never null, when nothing was stored.
        /// </summary>
        string requestEdit { get { return (string)ViewState["requestEdit"] ?? string.Empty; } set { ViewState["requestEdit"] = value; } }
        /// <summary>
        /// Step tab anchors and step panels, in step order; they are built only on the first load,
        /// which is the only path that reaches showStep.
        /// </summary>
        List<HtmlAnchor> aStepControls;
        List<HtmlGenericControl> divStepControls;
        /// <summary>
        /// Read from Session on every request, postbacks included, so btnSave_ServerClick can check
        /// it.
        /// </summary>
        USER user;
        /// <summary>
        /// The loaded contact detail is kept in ViewState so UpdateSalesPipeline can reuse its
        /// CONTACT_ID and DATE_ENTERED on the save postback.
        /// </summary>
        CONTACT_DETAIL conDe { get { return (CONTACT_DETAIL)ViewState["conDe"]; } set { ViewState["conDe"] = value; } }
        #endregion
        #region events handlers

        /// <summary>
        /// Init : called when user access the page.
        /// 1. check if user login
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            // Postbacks stop here, so control values posted back by the browser are not
            // overwritten by the stored record.
            if (IsPostBack) return;
            Title = "Edit SalesPipline";
            if (user != null)
            {
                // With no ContactID the page keeps its default markup and nothing is loaded.
                requestEdit = Request.QueryString["ContactID"];
                if (requestEdit != null && requestEdit.Trim() != "")
                {
                    aStepControls = new List<HtmlAnchor>();
                    aStepControls.Add(aStep1);
                    aStepControls.Add(aStep2);
                    aStepControls.Add(aStep3);
                    aStepControls.Add(aStep4);
                    aStepControls.Add(aStep5);

                    divStepControls = new List<HtmlGenericControl>();
                    divStepControls.Add(divStep1);
                    divStepControls.Add(divStep2);
                    divStepControls.Add(divStep3);
                    divStepControls.Add(divStep4);
                    divStepControls.Add(divStep5);
                    // Convert.ToInt64 throws a FormatException on a non-numeric ContactID.
                    LoadContactInfo(Convert.ToInt64(requestEdit));
                    if (conDe != null)
                        Title = conDe.CONTACT_NAME + ": Edit SalesPipline";
                }
            }

        }
        #endregion
        #region methods

        /// <summary>
        /// Marks the tab whose data-step attribute matches as active and shows only the matching
        /// panel. For example, showStep("3") shows divStep3 and hides the other four panels. A
        /// value that matches nothing clears every tab and hides every panel.
        /// </summary>
        private void showStep(string datastep)
        {
            foreach (HtmlAnchor i in aStepControls)
            {
                // The class is set on the anchor's parent, so each anchor is expected to sit
                // inside an HtmlGenericControl.
                if (i.Attributes["data-step"] == datastep)
                    (i.Parent as HtmlGenericControl).Attributes["class"] = "active";
                else
                    (i.Parent as HtmlGenericControl).Attributes["class"] = "";
            }
            foreach (HtmlGenericControl i in divStepControls)
            {
                if (i.Attributes["data-step"] == datastep)
                    i.Style["display"] = "block";
                else
                    i.Style["display"] = "none";
            }
        }

        /// <summary>
        /// Each stage block runs only when the previous stage was answered yes and the stage's own
        /// data exists, and each calls showStep. The furthest stage reached is therefore the one
        /// left open. For example, with APPOINTMENT true, QUOTATION_ISSUE true and
        /// DEPOSIT_COLLECTED null, only steps 1 and 2 are filled and step 2 is shown. If the record
        /// is not found, the error panel replaces the content.
        /// </summary>
        private void LoadContactInfo(long ConID)
        {
            conDe = ContactService.GetContactDetailByID(ConID);
            if (conDe != null)
            {
                txtNotes.Text = conDe.STATUS_NOTE;

                // A null APPOINTMENT counts as no, so the No radio and its reason box are shown.
                rbtnAppointmentYes.Checked = (conDe.APPOINTMENT == true ? true : false);
                rbtnAppointmentNo.Checked = (!rbtnAppointmentYes.Checked ? true : false);
                txtAppointmentNoReason.Text = conDe.NO_APPOINTMENT_REASON;
                divAppointmentNoReason.Style["display"] = (rbtnAppointmentNo.Checked ? "block" : "none");
                btnStep1Next.Style["display"] = (rbtnAppointmentYes.Checked ? "block" : "none");

                showStep("1");
                
                // Quotation issue
                if (conDe.APPOINTMENT == true)
                {
                    // Inside this block APPOINTMENT is true, so the step 2 tab is always made
                    // visible.
                    aStep2.Style["display"] = (conDe.APPOINTMENT != null && conDe.APPOINTMENT.Value == true ? "block" : "none");
                    rbtnQuotationIssueYes.Checked = (conDe.QUOTATION_ISSUE == true ? true : false);
                    rbtnQuotationIssueno.Checked = (!rbtnQuotationIssueYes.Checked ? true : false);
                    btnStep2Next.Style["display"] = (rbtnQuotationIssueYes.Checked ? "block" : "none");
                    // The first item of each dropdown stands for pending or call back, and the
                    // second for rejected or appointment, matching the values getQuotationIssue
                    // reads.
                    ddlQINoReason.Items[0].Selected = (conDe.QUOTATION_ISSUE_IS_PENDING == true ? true : false);
                    ddlQINoReason.Items[1].Selected = (conDe.QUOTATION_ISSUE_IS_REJECTED == true ? true : false);
                    ddlQIPendingReason.Items[0].Selected = (conDe.QUOTATION_ISSUE_IS_CALL_BACK == true ? true : false);
                    ddlQIPendingReason.Items[1].Selected = (conDe.QUOTATION_ISSUE_IS_APPOINTMENT == true ? true : false);
                    txtQIRejectedReason.Text = conDe.QUOTATION_ISSUE_REJECTED_RREASON;
                    divQINoReason.Style["display"] = (!rbtnQuotationIssueYes.Checked ? "block" : "none");
                    divQIPendingReason.Style["display"] = (conDe.QUOTATION_ISSUE_IS_PENDING == true ? "block" : "none");
                    divQIRejectedReason.Style["display"] = (conDe.QUOTATION_ISSUE_IS_REJECTED == true ? "block" : "none");

                    showStep("2");
                }
                // Deposit Collection
                if (conDe.QUOTATION_ISSUE == true && conDe.DEPOSIT_COLLECTED != null)
                {
                    aStep3.Style["display"] = (conDe.QUOTATION_ISSUE.Value == true ? "block" : "none");
                    rbtnDCYes.Checked = (conDe.DEPOSIT_COLLECTED == true ? true : false);
                    rbtnDCNo.Checked = (!rbtnDCYes.Checked ? true : false);
                    txtDCNoReason.Text = conDe.DEPOSIT_COLLECTED_NO_REASON;
                    rntxtAmount.Value = conDe.DEPOSIT_COLLECTED_AMOUNT;
                    rbtnDCDIIYes.Checked = (conDe.DEPOSIT_INVOICE_ISSUE == true ? true : false);
                    if(conDe.DEPOSIT_INVOICE_ISSUE == null)
                    {
                        btnStep3Next.Style["display"] = "block";
                        rbtnDCDIIYes.Checked = true; 
                    }
                    rbtnDCDIINo.Checked = (!rbtnDCDIIYes.Checked ? true : false);
                    txtDCDIINoReason.Text = conDe.NO_DEPOSIT_INVOICE_ISSUE_REASON;

                    divDCNoReason.Style["display"] = (!rbtnDCYes.Checked ? "block" : "none");
                    divDCAmount.Style["display"] = (rbtnDCYes.Checked ? "block" : "none");
                    // The invoice question is shown only for a non-zero amount, the same condition
                    // getDepositCollection uses before it saves invoice fields.
                    divDCDII.Style["display"] = (rntxtAmount.Value == null || rntxtAmount.Value == 0 ? "none": "block");
                    divDCDIINoReason.Style["display"] = (conDe.DEPOSIT_INVOICE_ISSUE == false ? "block" : "none");
                    btnStep3Next.Style["display"] = (rbtnDCDIIYes.Checked ? "block" : "none");

                    showStep("3");
                }
                // Process Order
                if (conDe.DEPOSIT_INVOICE_ISSUE == true && (conDe.PROCESS_ORDER_IS_PENDING != null
                    || conDe.PROCESS_ORDER_IS_COMPLETED != null))
                {
                    // The block only runs when DEPOSIT_INVOICE_ISSUE is true, so the step 4 tab is
                    // always shown here.
                    aStep4.Style["display"] = (conDe.DEPOSIT_INVOICE_ISSUE == true ? "block" : "none");
                    ddlPOStatus.Items[0].Selected = (conDe.PROCESS_ORDER_IS_PENDING == true ? true : false);
                    ddlPOStatus.Items[1].Selected = (conDe.PROCESS_ORDER_IS_COMPLETED == true ? true : false);
                    divPOPendingDate.Style["display"] = (ddlPOStatus.Items[0].Selected ? "block" : "none");
                    dpPOPendingDate.SelectedDate = conDe.PROCESS_ORDER_PENDING_DATE;
                    divPOFullII.Style["display"] = (ddlPOStatus.Items[1].Selected ? "block" : "none");
                    // A null full-invoice answer defaults to Yes.
                    rbtnPOFullIIYes.Checked = (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE == null ? true : (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE == true ? true : false));
                    rbtnPOFullIINo.Checked = (rbtnPOFullIIYes.Checked ? false : true);
                    // Next is offered only when the order is completed and the full invoice was
                    // issued.
                    btnStep4Next.Style["display"] = (ddlPOStatus.Items[1].Selected && rbtnPOFullIIYes.Checked ? "block" : "none");

                    showStep("4");
                }
                // Payment Collection
                if(conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE == true && conDe.PAYMENT_COLLECTION != null)
                {
                    // This block needs a recorded payment answer, so a completed order with no
                    // payment data leaves step 5 hidden.
                    aStep5.Style["display"] = (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE == true ? "block" : "none");
                    rbtnPaidYes.Checked = (conDe.PAYMENT_COLLECTION == true ? true : false);
                    rbtnPaidNo.Checked = (!rbtnPaidYes.Checked ? true : false);
                    divPaidNoReason.Style["display"] = (rbtnPaidNo.Checked ? "block" : "none");
                    txtPaidNoReason.Text = conDe.PAYMENT_COLLECTION_NO_REASON;
                    btnStep5Done.Style["display"] = (rbtnPaidYes.Checked ? "block" : "none");
                    showStep("5");
                }

                // check if the next step were clicked 
                if (aStep2.Style["display"] == "block")
                    hdntxtNextStep1Clicked.Value = "1";
                // A visible tab for step N means Next was already clicked on step N-1. The get*
                // builders test these flags on save before including a stage.
                if (aStep3.Style["display"] == "block")
                    hdntxtNextStep2Clicked.Value = "1";
                if (aStep4.Style["display"] == "block")
                    hdntxtNextStep3Clicked.Value = "1";
                if (aStep5.Style["display"] == "block")
                    hdntxtNextStep4Clicked.Value = "1";
            }
            else { divContent.Style["display"] = "none"; divError.Style["display"] = "block"; }
        }

        /// <summary>
        /// Returns null unless the full invoice was issued and step 4's Next flag is set. A yes
        /// payment also marks the case closed, and the no-reason text is kept only for no.
        /// </summary>
        private PAYMENT_COLLECTIONS getPaymentCollection(bool poFullIIYes)
        {
            PAYMENT_COLLECTIONS objPaymentCollections = null;
            if (poFullIIYes && hdntxtNextStep4Clicked.Value == "1")
            {
                objPaymentCollections = new PAYMENT_COLLECTIONS();
                objPaymentCollections.PAYMENT_COLLECTION = rbtnPaidYes.Checked;
                objPaymentCollections.NO_REASON = (objPaymentCollections.PAYMENT_COLLECTION.Value ? null : txtPaidNoReason.Text.Trim());
                objPaymentCollections.IS_CLOSE_CASE = objPaymentCollections.PAYMENT_COLLECTION;
            }
            return objPaymentCollections;
        }

        /// <summary>
        /// Built only when the deposit invoice was issued and step 3's Next flag is set.
        /// </summary>
        private PROCESS_ORDERS getProcessOrder(bool dcDIIYes)
        {
            PROCESS_ORDERS objProcessOrders = null;
            if (dcDIIYes && hdntxtNextStep3Clicked.Value == "1")
            {
                objProcessOrders = new PROCESS_ORDERS();
                // Value "0" means pending and "1" means completed; any other value leaves both
                // false.
                objProcessOrders.IS_PENDING = (ddlPOStatus.SelectedValue == "0" ? true : false);
                objProcessOrders.PENDING_DATE = (objProcessOrders.IS_PENDING.Value ? dpPOPendingDate.SelectedDate : null);
                objProcessOrders.IS_COMPLETED = (ddlPOStatus.SelectedValue == "1" ? true : false);
                if (objProcessOrders.IS_COMPLETED.Value)
                    objProcessOrders.FULL_INVOICE_ISSUE = rbtnPOFullIIYes.Checked;
            }
            return objProcessOrders;
        }

        /// <summary>
        /// Built only when the quotation was issued and step 2's Next flag is set.
        /// </summary>
        private DEPOSIT_COLLECTIONS getDepositCollection(bool qissYes)
        {
            DEPOSIT_COLLECTIONS objDepositCollections = null;
            if (qissYes && hdntxtNextStep2Clicked.Value == "1")
            {
                objDepositCollections = new DEPOSIT_COLLECTIONS();
                objDepositCollections.DEPOSIT_COLLECTED = rbtnDCYes.Checked;
                objDepositCollections.NO_REASON = (objDepositCollections.DEPOSIT_COLLECTED.Value ? null : txtDCNoReason.Text.Trim());
                objDepositCollections.AMOUNT = (objDepositCollections.DEPOSIT_COLLECTED.Value ? rntxtAmount.Value : null);
                if (objDepositCollections.DEPOSIT_COLLECTED.Value && objDepositCollections.AMOUNT != null && objDepositCollections.AMOUNT != 0)
                {
                    objDepositCollections.DEPOSIT_INVOICE_ISSUE = rbtnDCDIIYes.Checked;
                    objDepositCollections.NO_DEPOSIT_INVOICE_ISSUE_REASON = (objDepositCollections.DEPOSIT_INVOICE_ISSUE.Value ? null : txtDCDIINoReason.Text.Trim());
                }
            }
            return objDepositCollections;
        }

        /// <summary>
        /// Built only when an appointment was made and step 1's Next flag is set. When the
        /// quotation was issued, the pending, rejected and callback fields stay null.
        /// </summary>
        private QUOTATION_ISSUES getQuotationIssue(bool appointment)
        {
            QUOTATION_ISSUES objQuotationIssue = null;
            if (appointment && hdntxtNextStep1Clicked.Value == "1")
            {
                objQuotationIssue = new QUOTATION_ISSUES();
                objQuotationIssue.QUOTATION_ISSUE = rbtnQuotationIssueYes.Checked;
                // Rejected-reason text and pending sub-reasons are saved only for the branch
                // selected, so switching branches drops the other branch's data.
                if (!objQuotationIssue.QUOTATION_ISSUE.Value)
                {
                    objQuotationIssue.IS_PENDING = (ddlQINoReason.SelectedValue == "0" ? true : false);
                    objQuotationIssue.IS_REJECTED = (ddlQINoReason.SelectedValue == "1" ? true : false);
                    if (objQuotationIssue.IS_REJECTED.Value)
                    {
                        objQuotationIssue.REJECTED_REASON = txtQIRejectedReason.Text.Trim();
                    }
                    if (objQuotationIssue.IS_PENDING.Value)
                    {
                        objQuotationIssue.IS_CALL_BACK = (ddlQIPendingReason.SelectedValue == "0" ? true : false);
                        objQuotationIssue.IS_APPOINTMENT = (ddlQIPendingReason.SelectedValue == "1" ? true : false);
                    }
                }
            }
            return objQuotationIssue;
        }

        /// <summary>
        /// Builds the stage objects in order, each only when the one before exists and was answered
        /// yes, and records the furthest one in STATUS_FINAL_STEP. For example, appointment yes,
        /// quotation yes, deposit 500 and invoice no gives "32", because getProcessOrder(false)
        /// returns null. Returns UpdateContact's result, and the caller treats 1 as success.
        /// </summary>
        private int UpdateSalesPipeline()
        {
            // The contact is reloaded from the service, while dates come from the ViewState copy.
            CONTACT con = ContactService.GetContactByID(conDe.CONTACT_ID);
            // The ID is taken from the query-string value kept in ViewState rather than from the
            // loaded record.
            con.ID = Convert.ToInt64(requestEdit);
            DateTime timeModify = DateTime.Now;
            con.DATE_ENTERED = conDe.DATE_ENTERED;
            con.DATE_MODIFIED = timeModify;

            con.STATUS_NOTE = txtNotes.Text;

            APPOINTMENT objAppointmentNew = null;
            QUOTATION_ISSUES objQuotationIssuesNew = null;
            DEPOSIT_COLLECTIONS objDepositCollections = null;
            PROCESS_ORDERS objProcessOrders = null;
            PAYMENT_COLLECTIONS objPaymentCollection = null;
                
                objAppointmentNew = new APPOINTMENT();
                objAppointmentNew.APPOINTMENT1 = rbtnAppointmentYes.Checked;
                objAppointmentNew.NO_REASON = (rbtnAppointmentYes.Checked ? null : txtAppointmentNoReason.Text.Trim());
                // Step 1 is always saved, so the minimum final step is "1".
                con.STATUS_FINAL_STEP = "1";

                objQuotationIssuesNew = getQuotationIssue(objAppointmentNew.APPOINTMENT1.Value);
                if (objQuotationIssuesNew != null) con.STATUS_FINAL_STEP = "2";

                // Each later stage is skipped as soon as an earlier one is null.
                objDepositCollections = (objQuotationIssuesNew != null ? getDepositCollection(objQuotationIssuesNew.QUOTATION_ISSUE.Value) : null);
                if (objDepositCollections != null)
                {
                    // "31" means deposit stage saved without an invoice answer, and "32" means the
                    // invoice answer was recorded.
                    con.STATUS_FINAL_STEP = "31";
                    if (objDepositCollections.DEPOSIT_INVOICE_ISSUE.HasValue)
                        con.STATUS_FINAL_STEP = "32";
                }
                // HasValue is checked first, because the invoice answer is null when no deposit
                // amount was recorded.
                objProcessOrders = (objDepositCollections != null ? getProcessOrder(objDepositCollections.DEPOSIT_INVOICE_ISSUE.HasValue && objDepositCollections.DEPOSIT_INVOICE_ISSUE.Value) : null);
                if (objProcessOrders != null) con.STATUS_FINAL_STEP = "4";
                
                objPaymentCollection = (objProcessOrders != null ? getPaymentCollection(objProcessOrders.FULL_INVOICE_ISSUE.HasValue && objProcessOrders.FULL_INVOICE_ISSUE.Value) : null);
                if (objPaymentCollection != null)
                {
                    con.STATUS_FINAL_STEP = "5";
                }
                // All six objects go to the service in one call, with the later ones possibly
                // null.
                return ContactService.UpdateContact(con, objAppointmentNew, objQuotationIssuesNew, objDepositCollections, objProcessOrders, objPaymentCollection);
        }

        /// <summary>
        /// Events Button save click.
        /// 1. update record when user press
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_ServerClick(object sender, EventArgs e)
        {
            // A missing session user stops the save without any message.
            if (user == null) return;
            int result = UpdateSalesPipeline();
            if (result == 1)
            {
                // The script runs closeWin once, after the AJAX client load event. It then
                // unregisters itself so later partial loads do not call it again.
                string myFunc = "function f(){closeWin(); Sys.Application.remove_load(f);}" +
                "Sys.Application.add_load(f);";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "key", myFunc, true);
            }
            else
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", "alert('Can not update salespipeline !');", true);
        }

        #endregion
    }
}
