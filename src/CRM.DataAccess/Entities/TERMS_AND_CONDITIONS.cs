/*
 * Serializable named terms text with an optional creation date, matched by
 * INVOICE.TERMS_CONDITIONS_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class TERMS_AND_CONDITIONS
    {
        public long ID { get; set; }
        public DateTime? DATE_CREATED { get; set; }
        public string NAME { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
