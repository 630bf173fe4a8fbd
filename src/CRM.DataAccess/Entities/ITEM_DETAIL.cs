/*
 * Serializable priced line under an ITEM, keyed by ITEM_ID, with quantity, prices, discount and
 * GST as nullable doubles.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class ITEM_DETAIL
    {
        public long ID { get; set; }
        public long ITEM_ID { get; set; }
        public long? PRODUCT_ID { get; set; }
        public double? QUANTITY { get; set; }
        public double? PRICE { get; set; }
        public double? UNIT_PRICE { get; set; }
        /// <summary>
        /// Discount is held both as a percent and as a price, and nothing here keeps the two
        /// consistent.
        /// </summary>
        public double? DISCOUNT_PERCENT { get; set; }
        public double? DISCOUNT_PRICE { get; set; }
        public double? GST { get; set; }
    }
}
