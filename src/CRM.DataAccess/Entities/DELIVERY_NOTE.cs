/*
 * Serializable header record holding only an id and an optional creation date.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class DELIVERY_NOTE
    {
        public long ID { get; set; }
        public DateTime? DATE_CREATED { get; set; }
    }
}
