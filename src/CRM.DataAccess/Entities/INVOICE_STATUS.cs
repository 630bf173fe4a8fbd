/*
 * Serializable id-and-name pair matched by INVOICE.STATUS_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class INVOICE_STATUS
    {
        public long ID { get; set; }
        public string STATUS_NAME { get; set; }
    }
}
