/*
 * Serializable row shape for a contact. ID is a required long. Optional links (organisation,
 * assignee, loyalty, salutation, lead source, status) are nullable long ids, dates are nullable
 * DateTime, and everything else is a string. The class only holds values: it does not check that
 * ids match existing rows or that date ranges are ordered.
 */
using System;

namespace CRM.DataAccess.Entities
{
    [Serializable]
    public class CONTACT
    {
        public long ID { get; set; }
        /// <summary>
        /// Each nullable id stays null when no link is set, so readers must test HasValue before
        /// using .Value. ID is a plain long and reads 0 on a new object.
        /// </summary>
        public long? ORGANIZATION_ID { get; set; }
        public long? ASSIGNED_USER_ID { get; set; }
        public long? LOYALTY_ID { get; set; }
        /// <summary>
        /// POINTS is a double, so totals may be fractional and sums can carry floating-point
        /// rounding.
        /// </summary>
        public double? POINTS { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public long? SALUTATION_ID { get; set; }
        public string SUR_NAME { get; set; }
        public string NAME { get; set; }
        public string PHONE_OFFICE { get; set; }
        public string PHONE_MOBILE { get; set; }
        public long? LEAD_SOURCE_ID { get; set; }
        public string PHONE_HOME { get; set; }
        public string DESIGNATION { get; set; }
        public string PHONE_SECONDARY { get; set; }
        public string DEPARTMENT { get; set; }
        public string FAX { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        public DateTime? DATE_OF_BIRTH { get; set; }
        public long? STATUS_ID { get; set; }
        public long? LOYALTY_STARTER_ID { get; set; }
        public string LOYALTY_NAME { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        /// <summary>
        /// The support window is two independent nullable dates: either end may be missing, and no
        /// order between them is kept here.
        /// </summary>
        public DateTime? SUPPORT_START_DATE { get; set; }
        public DateTime? SUPPORT_END_DATE { get; set; }
        /// <summary>
        /// Address parts come in office/home pairs (street, PO box, city, state, zip, country),
        /// each a separate string.
        /// </summary>
        public string OFFICE_STREET { get; set; }
        public string HOME_STREET { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string OFFICE_CITY { get; set; }
        public string HOME_CITY { get; set; }
        public string OFFICE_STATE { get; set; }
        public string HOME_STATE { get; set; }
        public string OFFICE_ZIP { get; set; }
        public string HOME_ZIP { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public string STATUS_FINAL_STEP { get; set; }
        public string STATUS_NOTE { get; set; }
    }
}
