/*
 * Serializable id-and-name pair matched by QUOTE_DETAIL.QUOTE_STAGE_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class QUOTE_STAGE
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
