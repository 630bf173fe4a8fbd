/*
 * Searches invoices and saves each one together with the item that holds its product lines,
 * keeping product stock figures in step with those lines. Save runs in one transaction. It first
 * takes back the stock effect of the item's stored lines, lets ItemService rewrite the item and
 * its lines, applies the new lines' effect and then writes the invoice row. A failure at any point
 * returns 0, and nothing is kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class InvoiceService
    {
        const string Columns = "date_entered, date_modified, organization_id, assigned_to, item_id, invoice_number, customer_no, contact_id, saved_state, invoice_date, due_date, purchase_order, sales_commission, status_id, office_address, home_address, office_po_box, home_po_box, office_city, home_city, office_state, home_state, office_postal_code, home_postal_code, office_country, home_country, description_id, terms_conditions_id";

        /// <summary>
        /// Dates include dateFrom and exclude dateTo. Null entries in either id list are dropped,
        /// and an empty resulting list switches that filter off.
        /// </summary>
        public static List<INVOICE_DETAIL> GetInvoiceByCondition(DateTime? dateFrom, DateTime? dateTo, long? statusID, List<long?> listConID, List<long?> listOrgID, long? assignedToID)
        {
            using (var c = Db.Open())
                return c.Query<INVOICE_DETAIL>(@"SELECT * FROM invoice_detail WHERE (@dateFrom::timestamp IS NULL OR date_entered >= @dateFrom) AND (@dateTo::timestamp IS NULL OR date_entered < @dateTo)
                    AND (@statusID IS NULL OR status_id = @statusID)
                    AND (cardinality(@cons) = 0 OR contact_id = ANY(@cons)) AND (cardinality(@orgs) = 0 OR orgid = ANY(@orgs))
                    AND (@assignedToID IS NULL OR assign_to_id = @assignedToID) ORDER BY invoiceid",
                    new { dateFrom, dateTo, statusID, cons = listConID.OfType<long>().ToArray(), orgs = listOrgID.OfType<long>().ToArray(), assignedToID }).AsList();
        }

        public static List<INVOICE_STATUS> GetAllInvoiceStatus()
        {
            using (var c = Db.Open()) return c.Query<INVOICE_STATUS>("SELECT * FROM invoice_status ORDER BY id").AsList();
        }

        public static INVOICE_STATUS GetInvoiceStatusByID(long? statusID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<INVOICE_STATUS>("SELECT * FROM invoice_status WHERE id = @statusID", new { statusID });
        }

        /// <summary>
        /// When assignedToID is set, an invoice assigned to someone else comes back as null, just
        /// like a missing one.
        /// </summary>
        public static INVOICE_DETAIL GetInvoiceDetailByID(long invoiceID, long? assignedToID)
        {
            using (var c = Db.Open())
                return c.QueryFirstOrDefault<INVOICE_DETAIL>("SELECT * FROM invoice_detail WHERE invoiceid = @invoiceID AND (@assignedToID IS NULL OR assign_to_id = @assignedToID)", new { invoiceID, assignedToID });
        }

        public static INVOICE GetInvoiceByID(long invoiceID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<INVOICE>("SELECT * FROM invoice WHERE id = @invoiceID", new { invoiceID });
        }

        public static int AddNewInvoice(INVOICE invoice, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Save(invoice, item, itemDetails, true);
        }

        public static int UpdateInvoice(INVOICE invoice, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Save(invoice, item, itemDetails, false);
        }

        static int Save(INVOICE invoice, ITEM item, List<ITEM_DETAIL> itemDetails, bool isNew)
        {
            try
            {
                using (var c = Db.Open())
                using (var t = c.BeginTransaction())
                {
                    // An update reuses the item already linked to the stored invoice, so its lines
                    // are replaced rather than a second item being created.
                    invoice.ITEM_ID = isNew ? null : c.ExecuteScalar<long?>("SELECT item_id FROM invoice WHERE id = @ID", invoice, t);
                    if (invoice.ITEM_ID != null) item.ID = invoice.ITEM_ID.Value;
                    // Must run before SaveItem deletes the old lines, because Stock reads them
                    // from item_detail.
                    Stock(t, item.ID, -1);
                    ItemService.SaveItem(t, item, itemDetails);
                    Stock(t, item.ID, 1);
                    invoice.ITEM_ID = item.ID;
                    if (isNew) invoice.ID = Db.Insert(t, "invoice", Columns, invoice);
                    else if (Db.Update(t, "invoice", Columns, invoice) == 0) return 0;
                    t.Commit();
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Adds sign times each product's total quantity on the item to qty_out_stock and subtracts
        /// the same amount from balance, counting null as 0. For example, changing one product from
        /// 2 units to 3 runs with -1 (balance +2, qty_out_stock -2) and then with +1 (balance -3,
        /// qty_out_stock +3), for a net -1 and +1.
        /// </summary>
        static void Stock(IDbTransaction t, long itemID, int sign)
        {
            t.Connection.Execute(@"UPDATE product p SET balance = COALESCE(balance, 0) - @sign * d.q, qty_out_stock = COALESCE(qty_out_stock, 0) + @sign * d.q
                FROM (SELECT product_id, SUM(COALESCE(quantity, 0)) q FROM item_detail WHERE item_id = @itemID GROUP BY product_id) d WHERE p.id = d.product_id", new { itemID, sign }, t);
        }
    }
}
