/*
 * Serializable loyalty programme record with name, description, an assignee held as both id and
 * name, and nullable points-to-award and exchange-rate numbers.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class LOYALTY
    {
        public long ID { get; set; }
        public DateTime? DATE_CREATED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public string NAME { get; set; }
        public string DESCRIPTION { get; set; }
        public long? ASSIGN_TO_ID { get; set; }
        public string ASSIGN_TO_NAME { get; set; }
        public double? POINTS_TO_AWARD { get; set; }
        public double? EXCHANGE_RATE { get; set; }
    }
}
