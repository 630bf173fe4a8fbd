/*
 * Serializable id-and-name pair matched by PRODUCT.USAGE_UNIT_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class PRODUCT_USAGE_UNIT
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
