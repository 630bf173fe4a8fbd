/*
 * Serializable per-contact quotation step: an issued flag, then nullable pending, rejected,
 * call-back and appointment outcomes, plus a rejection reason.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class QUOTATION_ISSUES
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? QUOTATION_ISSUE { get; set; }
        public bool? IS_PENDING { get; set; }
        public bool? IS_REJECTED { get; set; }
        public string REJECTED_REASON { get; set; }
        public bool? IS_CALL_BACK { get; set; }
        public bool? IS_APPOINTMENT { get; set; }
    }
}
