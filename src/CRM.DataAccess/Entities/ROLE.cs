/*
 * Serializable role with a name and two plain bool flags; the role and company pages read
 * IS_MANAGER to decide access.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class ROLE
    {
        public long ID { get; set; }
        public string ROLE_NAME { get; set; }
        public bool ACTIVE { get; set; }
        public bool IS_MANAGER { get; set; }
    }
}
