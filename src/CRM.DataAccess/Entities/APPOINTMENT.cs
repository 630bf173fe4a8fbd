/*
 * Serializable record tying a nullable yes/no answer and a free-text reason to a contact id.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class APPOINTMENT
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? APPOINTMENT1 { get; set; }
        public string NO_REASON { get; set; }
    }
}
