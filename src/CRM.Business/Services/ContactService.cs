/*
 * Reads and writes contacts in PostgreSQL through Dapper, together with the five sales-step
 * records attached to each contact. Every search filter that is null or empty becomes a condition
 * that always holds, so callers pass only what the user filled in. AddNewContact and UpdateContact
 * both go through Save, which writes the contact and replaces each step row inside one
 * transaction, returning 1 on success and 0 on any failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class ContactService
    {
        const string Columns = "organization_id, assigned_user_id, date_modified, salutation_id, sur_name, name, phone_office, phone_mobile, lead_source_id, phone_home, designation, phone_secondary, department, fax, primary_email, date_of_birth, status_id, loyalty_starter_id, loyalty_name, date_entered, support_start_date, support_end_date, office_street, home_street, office_po_box, home_po_box, office_city, home_city, office_state, home_state, office_zip, home_zip, office_country, home_country, status_final_step";

        /// <summary>
        /// Row i pairs a step table with its insert columns. The row order must match the order of
        /// the step arguments that AddNewContact and UpdateContact pass to Save: appointment,
        /// quotation issue, deposit collection, process order, payment collection.
        /// </summary>
        static readonly string[,] Steps =
        {
            { "appointment", "contact_id, appointment1, no_reason" },
            { "quotation_issues", "contact_id, quotation_issue, is_pending, is_rejected, rejected_reason, is_call_back, is_appointment" },
            { "deposit_collections", "contact_id, deposit_collected, no_reason, amount, deposit_invoice_issue, no_deposit_invoice_issue_reason" },
            { "process_orders", "contact_id, is_pending, pending_date, is_completed, full_invoice_issue" },
            { "payment_collections", "contact_id, payment_collection, no_reason, is_close_case" }
        };

        /// <summary>
        /// Text filters match any part of the value, ignoring case, and the date range includes
        /// dateFrom but excludes dateTo. Null entries in listOrgID are dropped, so { 3, null, 7 }
        /// filters on organizations 3 and 7, and a list holding only nulls turns the organization
        /// filter off.
        /// </summary>
        public static List<CONTACT_DETAIL> GetContactByCondition(DateTime? dateFrom, DateTime? dateTo, string surName, string name, List<long?> listOrgID, string primaryEmail, string officePhone, long? assignedToID)
        {
            using (var c = Db.Open())
                return c.Query<CONTACT_DETAIL>(@"SELECT * FROM contact_detail WHERE (@dateFrom::timestamp IS NULL OR date_entered >= @dateFrom) AND (@dateTo::timestamp IS NULL OR date_entered < @dateTo)
                    AND (COALESCE(@surName, '') = '' OR sur_name ILIKE '%' || @surName || '%')
                    AND (COALESCE(@name, '') = '' OR name ILIKE '%' || @name || '%')
                    AND (cardinality(@orgs) = 0 OR orgid = ANY(@orgs))
                    AND (COALESCE(@primaryEmail, '') = '' OR primary_email ILIKE '%' || @primaryEmail || '%')
                    AND (COALESCE(@officePhone, '') = '' OR phone_office ILIKE '%' || @officePhone || '%')
                    AND (@assignedToID IS NULL OR assign_to_id = @assignedToID) ORDER BY contact_id",
                    new { dateFrom, dateTo, surName, name, orgs = listOrgID.OfType<long>().ToArray(), primaryEmail, officePhone, assignedToID }).AsList();
        }

        public static List<CONTACT_DETAIL> GetContactByConditionForPopUpWindow(DateTime? dateFrom, DateTime? dateTo, string surName, string name, List<long?> listOrgID, string primaryEmail, string officePhone, long? assignedToID)
        {
            return GetContactByCondition(dateFrom, dateTo, surName, name, listOrgID, primaryEmail, officePhone, assignedToID);
        }

        /// <summary>
        /// finalStep picks one step code, and value is compared with the boolean column that
        /// belongs to each row's step. For example, code '31' with value false keeps contacts whose
        /// deposit_collected is false or null, because a null flag and a code missing from the CASE
        /// both count as false.
        /// </summary>
        public static List<CONTACT_DETAIL> GetSalesPipeline(long? assignedToID, string finalStep, bool? value)
        {
            using (var c = Db.Open())
                return c.Query<CONTACT_DETAIL>(@"SELECT * FROM contact_detail WHERE status_final_step IS NOT NULL
                    AND (@assignedToID IS NULL OR assign_to_id = @assignedToID)
                    AND (COALESCE(@finalStep, '') = '' OR status_final_step = @finalStep)
                    AND (@value IS NULL OR COALESCE(CASE status_final_step WHEN '1' THEN appointment WHEN '2' THEN quotation_issue
                        WHEN '31' THEN deposit_collected WHEN '32' THEN deposit_invoice_issue WHEN '4' THEN process_order_full_invoice_issue
                        WHEN '5' THEN payment_collection END, false) = @value) ORDER BY status_final_step, contact_id",
                    new { assignedToID, finalStep, value }).AsList();
        }

        public static CONTACT_DETAIL GetContactDetailByID(long contactID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<CONTACT_DETAIL>("SELECT * FROM contact_detail WHERE contact_id = @contactID", new { contactID });
        }

        public static CONTACT GetContactByID(long contactID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<CONTACT>("SELECT * FROM contact WHERE id = @contactID", new { contactID });
        }

        public static List<CONTACT_STATUS> GetAllContactStatus()
        {
            using (var c = Db.Open()) return c.Query<CONTACT_STATUS>("SELECT * FROM contact_status ORDER BY id").AsList();
        }

        public static int AddNewContact(CONTACT contact, APPOINTMENT appointment, QUOTATION_ISSUES quotationIssue, DEPOSIT_COLLECTIONS depositCollection, PROCESS_ORDERS processOrder, PAYMENT_COLLECTIONS paymentCollection)
        {
            return Save(contact, true, appointment, quotationIssue, depositCollection, processOrder, paymentCollection);
        }

        public static int UpdateContact(CONTACT contact, APPOINTMENT appointment, QUOTATION_ISSUES quotationIssue, DEPOSIT_COLLECTIONS depositCollection, PROCESS_ORDERS processOrder, PAYMENT_COLLECTIONS paymentCollection)
        {
            return Save(contact, false, appointment, quotationIssue, depositCollection, processOrder, paymentCollection);
        }

        /// <summary>
        /// Returns 1 when a row was removed, and 0 when none matched or the statement failed.
        /// </summary>
        public static int DeleteContact(long contactID)
        {
            return Db.Write("DELETE FROM contact WHERE id = @contactID", new { contactID });
        }

        static int Save(CONTACT contact, bool isNew, params object[] steps)
        {
            try
            {
                using (var c = Db.Open())
                using (var t = c.BeginTransaction())
                {
                    // An insert stores the new id on the contact so the step rows can refer to it.
                    // An update that matches no row returns 0 before Commit, so the transaction is
                    // discarded when it is disposed.
                    if (isNew) contact.ID = Db.Insert(t, "contact", Columns + ", status_note, points, loyalty_id", contact);
                    else if (Db.Update(t, "contact", Columns, contact, ", status_note = COALESCE(@STATUS_NOTE, status_note), points = COALESCE(@POINTS, points), loyalty_id = COALESCE(@LOYALTY_ID, loyalty_id)") == 0) return 0;
                    for (int i = 0; i < steps.Length; i++)
                    {
                        // Existing rows for the step are always removed first. A null argument
                        // therefore clears that step, and a non-null one replaces it instead of
                        // adding a second row.
                        c.Execute("DELETE FROM " + Steps[i, 0] + " WHERE contact_id = @ID", contact, t);
                        if (steps[i] == null) continue;
                        // Each step object needs a CONTACT_ID property, which is set by reflection
                        // because the steps arrive as plain objects.
                        steps[i].GetType().GetProperty("CONTACT_ID").SetValue(steps[i], contact.ID);
                        Db.Insert(t, Steps[i, 0], Steps[i, 1], steps[i]);
                    }
                    t.Commit();
                    return 1;
                }
            }
            catch (Exception)
            {
                // Any failure, including one from a step insert, ends here before Commit, so
                // nothing from the save is kept.
                return 0;
            }
        }
    }
}
