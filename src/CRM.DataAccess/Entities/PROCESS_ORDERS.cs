/*
 * Serializable per-contact order step with pending and completed flags, a pending date and a
 * full-invoice flag. All are nullable, and none constrains another.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class PROCESS_ORDERS
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? IS_PENDING { get; set; }
        public DateTime? PENDING_DATE { get; set; }
        public bool? IS_COMPLETED { get; set; }
        public bool? FULL_INVOICE_ISSUE { get; set; }
    }
}
