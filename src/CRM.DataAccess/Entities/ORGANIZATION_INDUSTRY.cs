/*
 * Serializable id-and-name pair matched by ORGANIZATION_DETAIL.INDUSTRY_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class ORGANIZATION_INDUSTRY
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
