/*
 * Serializable flattened view of a contact. It repeats the contact's own columns and adds display
 * strings next to their ids. It then carries the nullable flags, reasons, amounts and dates whose
 * names match the APPOINTMENT, QUOTATION_ISSUES, DEPOSIT_COLLECTIONS, PROCESS_ORDERS and
 * PAYMENT_COLLECTIONS records. It holds copies only, so changing an instance does not change any
 * of those records by itself.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class CONTACT_DETAIL
    {
        /// <summary>
        /// CONTACT_ID takes the place of CONTACT.ID and is a plain long, so it reads 0 rather than
        /// null when unset.
        /// </summary>
        public long CONTACT_ID { get; set; }
        /// <summary>
        /// Ids sit beside their display names (OrgID with ORGANIZATION_NAME, ASSIGN_TO_ID with
        /// ASSIGN_TO), so a grid can show the name while keeping the key.
        /// </summary>
        public long? OrgID { get; set; }
        public string ORGANIZATION_NAME { get; set; }
        public string CONTACT_NAME { get; set; }
        public long? ASSIGN_TO_ID { get; set; }
        public string ASSIGN_TO { get; set; }
        public long? SALUTATION_ID { get; set; }
        public string SUR_NAME { get; set; }
        public string NAME { get; set; }
        public string PHONE_OFFICE { get; set; }
        public string PHONE_MOBILE { get; set; }
        public long? LEAD_SOURCE_ID { get; set; }
        public string PHONE_HOME { get; set; }
        public string DESIGNATION { get; set; }
        public string PHONE_SECONDARY { get; set; }
        public string DEPARTMENT { get; set; }
        public string FAX { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        public DateTime? DATE_OF_BIRTH { get; set; }
        public long? STATUS_ID { get; set; }
        public long? LOYALTY_STARTER_ID { get; set; }
        public string LOYALTY_NAME { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? SUPPORT_START_DATE { get; set; }
        public DateTime? SUPPORT_END_DATE { get; set; }
        public string OFFICE_STREET { get; set; }
        public string HOME_STREET { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string OFFICE_CITY { get; set; }
        public string HOME_CITY { get; set; }
        public string OFFICE_STATE { get; set; }
        public string HOME_STATE { get; set; }
        public string OFFICE_ZIP { get; set; }
        public string HOME_ZIP { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public string STATUS_FINAL_STEP { get; set; }
        public string STATUS_NOTE { get; set; }
        /// <summary>
        /// From here on the fields mirror the step records by name. Each bool? has three states, so
        /// null (no answer) must be told apart from false.
        /// </summary>
        public bool? APPOINTMENT { get; set; }
        public string NO_APPOINTMENT_REASON { get; set; }
        public bool? QUOTATION_ISSUE { get; set; }
        public bool? QUOTATION_ISSUE_IS_PENDING { get; set; }
        public bool? QUOTATION_ISSUE_IS_REJECTED { get; set; }
        public bool? QUOTATION_ISSUE_IS_CALL_BACK { get; set; }
        public bool? QUOTATION_ISSUE_IS_APPOINTMENT { get; set; }
        public string QUOTATION_ISSUE_REJECTED_RREASON { get; set; }
        public bool? DEPOSIT_COLLECTED { get; set; }
        public string DEPOSIT_COLLECTED_NO_REASON { get; set; }
        /// <summary>
        /// The deposit amount is a nullable double, so money is held as binary floating point here.
        /// </summary>
        public double? DEPOSIT_COLLECTED_AMOUNT { get; set; }
        public bool? DEPOSIT_INVOICE_ISSUE { get; set; }
        public string NO_DEPOSIT_INVOICE_ISSUE_REASON { get; set; }
        public bool? PROCESS_ORDER_IS_PENDING { get; set; }
        public bool? PROCESS_ORDER_IS_COMPLETED { get; set; }
        /// <summary>
        /// The pending date is nullable and independent of the pending and completed flags; nothing
        /// here keeps them in step.
        /// </summary>
        public DateTime? PROCESS_ORDER_PENDING_DATE { get; set; }
        public bool? PROCESS_ORDER_FULL_INVOICE_ISSUE { get; set; }
        public bool? PAYMENT_COLLECTION { get; set; }
        public string PAYMENT_COLLECTION_NO_REASON { get; set; }
    }
}
