/*
 * Serializable per-contact deposit step: a nullable collected flag with its reason, a nullable
 * amount, and a second flag-and-reason pair for the deposit invoice.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class DEPOSIT_COLLECTIONS
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? DEPOSIT_COLLECTED { get; set; }
        public string NO_REASON { get; set; }
        public double? AMOUNT { get; set; }
        public bool? DEPOSIT_INVOICE_ISSUE { get; set; }
        public string NO_DEPOSIT_INVOICE_ISSUE_REASON { get; set; }
    }
}
