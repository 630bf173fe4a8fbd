/*
 * Serializable id-and-name pair matched by CONTACT.SALUTATION_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class SALUTATION
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
