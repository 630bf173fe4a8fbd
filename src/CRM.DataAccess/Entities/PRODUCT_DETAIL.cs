/*
 * Serializable list view of a product. It holds ASSIGN_TO as a display string, where PRODUCT holds
 * it as a nullable long id.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class PRODUCT_DETAIL
    {
        public long ID { get; set; }
        public string PRODUCT_NAME { get; set; }
        public string SERIAL_NO { get; set; }
        public string IMAGE { get; set; }
        public double? UNIT_PRICE { get; set; }
        public string DESCRIPTION { get; set; }
        public double? GST_PERCENT { get; set; }
        public double? BALANCE { get; set; }
        public string ASSIGN_TO { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
    }
}
