/*
 * Serializable delivery-note line keyed to its note by DELIVERY_NOTE_ID, with product text and a
 * string QUANTITY.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class DELIVERY_NOTE_DETAIL
    {
        public long ID { get; set; }
        public long DELIVERY_NOTE_ID { get; set; }
        public string PRODUCT_NAME { get; set; }
        public string PRODUCT_DESCRIPTION { get; set; }
        public string QUANTITY { get; set; }
    }
}
