/*
 * Serializable invoice row. It holds dates, and links to organisation, assignee, item, contact,
 * status, description and terms as nullable long ids. It also keeps its own office and home
 * address parts, separate from the contact and organisation address fields.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class INVOICE
    {
        public long ID { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public long? ORGANIZATION_ID { get; set; }
        public long? ASSIGNED_TO { get; set; }
        /// <summary>
        /// ITEM_ID links to an ITEM, whose ITEM_DETAIL rows share that id in their ITEM_ID.
        /// </summary>
        public long? ITEM_ID { get; set; }
        public string INVOICE_NUMBER { get; set; }
        public string CUSTOMER_NO { get; set; }
        public long? CONTACT_ID { get; set; }
        /// <summary>
        /// SAVED_STATE is a nullable bool, so null, false and true are three distinct states.
        /// </summary>
        public bool? SAVED_STATE { get; set; }
        public DateTime? INVOICE_DATE { get; set; }
        public DateTime? DUE_DATE { get; set; }
        public string PURCHASE_ORDER { get; set; }
        public double? SALES_COMMISSION { get; set; }
        public long? STATUS_ID { get; set; }
        public string OFFICE_ADDRESS { get; set; }
        public string HOME_ADDRESS { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string OFFICE_CITY { get; set; }
        public string HOME_CITY { get; set; }
        public string OFFICE_STATE { get; set; }
        public string HOME_STATE { get; set; }
        /// <summary>
        /// Postal codes are named POSTAL_CODE here but ZIP on CONTACT, so code copying between the
        /// two must map the names by hand.
        /// </summary>
        public string OFFICE_POSTAL_CODE { get; set; }
        public string HOME_POSTAL_CODE { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public long? DESCRIPTION_ID { get; set; }
        public long? TERMS_CONDITIONS_ID { get; set; }
    }
}
