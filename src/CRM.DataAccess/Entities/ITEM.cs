/*
 * Serializable header that ITEM_DETAIL lines point to by ITEM_ID, with an optional TOTAL_PRICE.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class ITEM
    {
        public long ID { get; set; }
        public DateTime? DATE_CREATED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public double? TOTAL_PRICE { get; set; }
    }
}
