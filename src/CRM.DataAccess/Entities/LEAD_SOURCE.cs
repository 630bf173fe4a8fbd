/*
 * Serializable id-and-name pair matched by CONTACT.LEAD_SOURCE_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class LEAD_SOURCE
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
