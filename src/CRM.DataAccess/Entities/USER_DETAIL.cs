/*
 * Serializable read view of a user for display. It keeps the USER contact and address fields,
 * names the key UserID and adds ROLE_NAME beside ROLE_ID. It leaves out the audit, hash and
 * deletion fields. MyProfile fills its form from this view but saves through a separately fetched
 * USER.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class USER_DETAIL
    {
        public long UserID { get; set; }
        public long? ROLE_ID { get; set; }
        public string ROLE_NAME { get; set; }
        public bool? IS_ADMIN { get; set; }
        public bool? IS_SUPER_USER { get; set; }
        public bool? ACTIVE { get; set; }
        public string USER_NAME { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        public string SUR_NAME { get; set; }
        public string NAME { get; set; }
        public string TITLE { get; set; }
        public string FAX { get; set; }
        public string DEPARTMENT { get; set; }
        public string OTHER_EMAIL { get; set; }
        public string PHONE_OFFICE { get; set; }
        public string PHONE_MOBILE { get; set; }
        public string PHONE_HOME { get; set; }
        public string PHONE_SECONDARY { get; set; }
        public string CRM_EXTENSION { get; set; }
        public string ADDRESS_STREET { get; set; }
        public string ADDRESS_COUNTRY { get; set; }
        public string ADDRESS_CITY { get; set; }
        public string ADDRESS_POSTALCODE { get; set; }
        public string ADDRESS_STATE { get; set; }
        public string IMAGE { get; set; }
    }
}
