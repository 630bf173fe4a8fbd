/*
 * Serializable e-mail template: an id plus name, subject, description and message body, all plain
 * strings.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class EMAIL_TEMPLATE
    {
        public long ID { get; set; }
        public string TEMPLATE_NAME { get; set; }
        public string SUBJECT { get; set; }
        public string DESCRIPTION { get; set; }
        public string MESSAGE { get; set; }
    }
}
