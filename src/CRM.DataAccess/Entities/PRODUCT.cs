/*
 * Serializable product row. It holds catalogue text, sales and support date ranges, pricing
 * percentages and stock counters. Manufacturer, usage unit and assignee are nullable long ids.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class PRODUCT
    {
        public long ID { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public string PRODUCT_NAME { get; set; }
        public bool? PRODUCT_ACTIVE { get; set; }
        public string SERIAL_NO { get; set; }
        /// <summary>
        /// Sales and support ranges are separate nullable dates; starts and ends are not checked
        /// against each other here.
        /// </summary>
        public DateTime? SALES_START_DATE { get; set; }
        public long? MANUFACTURER_ID { get; set; }
        public string PRODUCT_CATEGORY { get; set; }
        public DateTime? SUPPORT_START_DATE { get; set; }
        public DateTime? SALES_END_DATE { get; set; }
        public DateTime? SUPPORT_EXPIRY_DATE { get; set; }
        public string WEBSITE { get; set; }
        public double? UNIT_PRICE { get; set; }
        public double? COMMISSION_RATE { get; set; }
        public double? GST_PERCENT { get; set; }
        public double? SALES_PERCENT { get; set; }
        public double? SERVICE_PERCENT { get; set; }
        public long? USAGE_UNIT_ID { get; set; }
        /// <summary>
        /// The stock figures (out, in, balance, reorder level, demand) are independent doubles.
        /// BALANCE is stored, not derived from the others, in this class.
        /// </summary>
        public double? QTY_OUT_STOCK { get; set; }
        public double? QTY_IN_STOCK { get; set; }
        public double? BALANCE { get; set; }
        public double? REORDER_LEVEL { get; set; }
        public long? ASSIGN_TO { get; set; }
        public double? QTY_IN_DEMAND { get; set; }
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// IMAGE is a string, so the picture is referenced by text rather than held as bytes.
        /// </summary>
        public string IMAGE { get; set; }
    }
}
