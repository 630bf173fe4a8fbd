/*
 * Serializable joined view of an item line and its product. The line ids are nullable, so a row
 * can describe a product that has no line yet. PRODUCT_ID is a plain long and so always carries a
 * value.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class ITEM_DETAILS
    {
        public long? ITEM_DETAIL_ID { get; set; }
        public long? ITEM_ID { get; set; }
        public long PRODUCT_ID { get; set; }
        public string PRODUCT_NAME { get; set; }
        public string DESCRIPTION { get; set; }
        public string IMAGE { get; set; }
        public double? BALANCE { get; set; }
        public double? GST_PERCENT { get; set; }
        public double? QUANTITY { get; set; }
        public double? PRICE { get; set; }
        public double? UNIT_PRICE { get; set; }
        public double? DISCOUNT_PERCENT { get; set; }
        public double? DISCOUNT_PRICE { get; set; }
    }
}
