/*
 * Serializable per-contact payment step: a nullable collected flag, a reason text and a nullable
 * close-case flag.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class PAYMENT_COLLECTIONS
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? PAYMENT_COLLECTION { get; set; }
        public string NO_REASON { get; set; }
        public bool? IS_CLOSE_CASE { get; set; }
    }
}
