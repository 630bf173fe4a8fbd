/*
 * Serializable flattened quote view. It holds organisation, contact and assignee ids beside their
 * display names, plus the linked item id, stage, subject, valid-until date, and office and home
 * address parts.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class QUOTE_DETAIL
    {
        /// <summary>
        /// QuoteID is the only non-nullable field, so a new object reads 0 here until it is set.
        /// </summary>
        public long QuoteID { get; set; }
        public long? OrgID { get; set; }
        public string ORGANIZATION_NAME { get; set; }
        public string CONTACT_NAME { get; set; }
        public long? ASSIGN_TO_ID { get; set; }
        public string ASSIGN_TO { get; set; }
        public long? ITEM_ID { get; set; }
        public string SUBJECT { get; set; }
        public long? CONTACT_ID { get; set; }
        public long? QUOTE_STAGE_ID { get; set; }
        public DateTime? VALID_UNTIL { get; set; }
        public string OFFICE_ADDRESS { get; set; }
        public string HOME_ADDRESS { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string OFFICE_CITY { get; set; }
        public string HOME_CITY { get; set; }
        public string OFFICE_STATE { get; set; }
        public string HOME_STATE { get; set; }
        public string OFFICE_POSTAL_CODE { get; set; }
        public string HOME_POSTAL_CODE { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string HOME_COUNTRY { get; set; }
    }
}
