/*
 * Reads and writes quotes with Dapper. The search and the lookups map rows of quote_detail and
 * quote onto entities. AddNewQuote and UpdateQuote both go through Save, which stores the quote's
 * item through ItemService and then the quote row inside one transaction. Each query method opens
 * and disposes its own connection, so nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class QuoteService
    {
        /// <summary>
        /// These are the only quote columns passed to Db.Insert and Db.Update. id is not among
        /// them, so the key is never written from here.
        /// </summary>
        const string Columns = "date_entered, date_modified, organization_id, assigned_to, item_id, subject, contact_id, quote_stage_id, valid_until, office_address, home_address, office_po_box, home_po_box, office_city, home_city, office_state, home_state, office_postal_code, home_postal_code, office_country, home_country";

        /// <summary>
        /// A filter drops out when its argument is null, when subject is empty, or when a list has
        /// no non-null id left after OfType&lt;long&gt;. So listConID {3, null} keeps contact 3
        /// only, and {null} applies no contact filter. Neither list may be null, since OfType is
        /// called on it. dateFrom is inclusive and dateTo is exclusive. Subject is a
        /// case-insensitive substring match, in which % or _ in the input act as wildcards.
        /// </summary>
        public static List<QUOTE_DETAIL> GetQuoteByCondition(DateTime? dateFrom, DateTime? dateTo, string subject, long? quoteStageID, List<long?> listConID, List<long?> listOrgID, long? assignedToID)
        {
            using (var c = Db.Open())
                return c.Query<QUOTE_DETAIL>(@"SELECT * FROM quote_detail WHERE (@dateFrom::timestamp IS NULL OR date_entered >= @dateFrom) AND (@dateTo::timestamp IS NULL OR date_entered < @dateTo)
                    AND (COALESCE(@subject, '') = '' OR subject ILIKE '%' || @subject || '%')
                    AND (@quoteStageID IS NULL OR quote_stage_id = @quoteStageID)
                    AND (cardinality(@cons) = 0 OR contact_id = ANY(@cons)) AND (cardinality(@orgs) = 0 OR orgid = ANY(@orgs))
                    AND (@assignedToID IS NULL OR assign_to_id = @assignedToID) ORDER BY quoteid",
                    new { dateFrom, dateTo, subject, quoteStageID, cons = listConID.OfType<long>().ToArray(), orgs = listOrgID.OfType<long>().ToArray(), assignedToID }).AsList();
        }

        public static List<QUOTE_STAGE> GetAllQuoteStage()
        {
            using (var c = Db.Open()) return c.Query<QUOTE_STAGE>("SELECT * FROM quote_stage ORDER BY id").AsList();
        }

        public static QUOTE_DETAIL GetQuoteDetailByID(long quoteID, long? assignedToID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<QUOTE_DETAIL>("SELECT * FROM quote_detail WHERE quoteid = @quoteID AND (@assignedToID IS NULL OR assign_to_id = @assignedToID)", new { quoteID, assignedToID });
        }

        public static QUOTE GetQuoteByID(long quoteID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<QUOTE>("SELECT * FROM quote WHERE id = @quoteID", new { quoteID });
        }

        public static int AddNewQuote(QUOTE quote, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Save(quote, item, itemDetails, true);
        }

        public static int UpdateQuote(QUOTE quote, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Save(quote, item, itemDetails, false);
        }

        public static int DeleteQuote(long quoteID)
        {
            return Db.Write("DELETE FROM quote WHERE id = @quoteID", new { quoteID });
        }

        static int Save(QUOTE quote, ITEM item, List<ITEM_DETAIL> itemDetails, bool isNew)
        {
            try
            {
                using (var c = Db.Open())
                using (var t = c.BeginTransaction())
                {
                    // On update the item id comes from the stored quote row, not from any ITEM_ID
                    // the caller set. A new quote starts with none.
                    quote.ITEM_ID = isNew ? null : c.ExecuteScalar<long?>("SELECT item_id FROM quote WHERE id = @ID", quote, t);
                    if (quote.ITEM_ID != null) item.ID = quote.ITEM_ID.Value;
                    ItemService.SaveItem(t, item, itemDetails);
                    // Read back after SaveItem, so the quote row stores the id the item holds at
                    // that point.
                    quote.ITEM_ID = item.ID;
                    if (isNew) quote.ID = Db.Insert(t, "quote", Columns, quote);
                    else if (Db.Update(t, "quote", Columns, quote) == 0) return 0;
                    t.Commit();
                    return 1;
                }
            }
            catch (Exception)
            {
                // An exception in any step above also gives 0, so 1 is returned only after a
                // commit.
                return 0;
            }
        }
    }
}
