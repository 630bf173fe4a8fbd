/*
 * Serializable id-and-name pair, one entry of the list matched by CONTACT.STATUS_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class CONTACT_STATUS
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
