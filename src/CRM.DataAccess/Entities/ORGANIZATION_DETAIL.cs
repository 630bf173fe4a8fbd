/*
 * Serializable organisation view with no id of its own. It pairs a parent organisation's name
 * (MEMBER_OF) with that organisation's id, holds industry, rating and type as nullable ids, and
 * keeps office and home address parts as strings. Because there is no key, this object alone does
 * not say which organisation row it describes.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class ORGANIZATION_DETAIL
    {
        public string MEMBER_OF { get; set; }
        public long? MEMBER_OF_ORG_ID { get; set; }
        public long? ASSIGN_TO_ID { get; set; }
        public string ORGANIZATION_NAME { get; set; }
        public string COMPANY_WEBSITE { get; set; }
        public string CONTACT_NUMBER { get; set; }
        public string TICKER_SYMBOL { get; set; }
        public string FAX { get; set; }
        public string PHONE_SECONDARY { get; set; }
        /// <summary>
        /// EMPLOYEE is a string, so a head count is held as text, not as a number.
        /// </summary>
        public string EMPLOYEE { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        public string SECONDARY_EMAIL { get; set; }
        public string OWNERSHIP { get; set; }
        public long? INDUSTRY_ID { get; set; }
        public long? RATING_ID { get; set; }
        public long? TYPE_ID { get; set; }
        public string COMPANY_REGISTRATION_NUMBER { get; set; }
        public string OFFICE_ADDRESS { get; set; }
        public string HOME_ADDRESS { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string OFFICE_CITY { get; set; }
        public string HOME_CITY { get; set; }
        public string OFFICE_STATE { get; set; }
        public string HOME_STATE { get; set; }
        /// <summary>
        /// The postal-code naming matches INVOICE and QUOTE_DETAIL, not the ZIP fields of CONTACT.
        /// </summary>
        public string OFFICE_POSTAL_CODE { get; set; }
        public string HOME_POSTAL_CODE { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string HOME_COUNTRY { get; set; }
    }
}
