/*
 * Serializable user account row. The pages keep an instance in Session["User"] and read ID,
 * ROLE_ID and IS_ADMIN from it. Those pages call .Value on ROLE_ID and IS_ADMIN, so both must be
 * set on a session user.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class USER
    {
        public long ID { get; set; }
        public long? ROLE_ID { get; set; }
        public bool? IS_ADMIN { get; set; }
        public bool? IS_SUPER_USER { get; set; }
        public bool? ACTIVE { get; set; }
        /// <summary>
        /// ACTIVE and DELETED are separate nullable flags, so each can hold its own state
        /// independently of the other.
        /// </summary>
        public bool? DELETED { get; set; }
        /// <summary>
        /// CREATED_BY and MODIFIED_USER_ID hold user ids; MyProfile sets MODIFIED_USER_ID to the
        /// user's own ID on save.
        /// </summary>
        public long? CREATED_BY { get; set; }
        public long? MODIFIED_USER_ID { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public DateTime? PWD_LAST_CHANGED { get; set; }
        public string USER_HASH { get; set; }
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
        /// <summary>
        /// IMAGE holds an app-relative path such as ~/UserImages/noavatar.png, which MyProfile
        /// resolves with Server.MapPath.
        /// </summary>
        public string IMAGE { get; set; }
    }
}
