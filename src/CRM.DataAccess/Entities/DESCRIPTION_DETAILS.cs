/*
 * Serializable named text block with an id and optional creation date, matched by
 * INVOICE.DESCRIPTION_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class DESCRIPTION_DETAILS
    {
        public long ID { get; set; }
        public DateTime? DATE_CREATED { get; set; }
        public string DESCRIPTION_NAME { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
