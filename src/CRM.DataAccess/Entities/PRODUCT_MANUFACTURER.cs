/*
 * Serializable manufacturer with id, name, website and e-mail, matched by PRODUCT.MANUFACTURER_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class PRODUCT_MANUFACTURER
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string WEBSITE { get; set; }
        public string PRIMARY_EMAIL { get; set; }
    }
}
