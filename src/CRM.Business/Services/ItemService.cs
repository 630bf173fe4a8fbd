/*
 * Reads items and their lines, and saves them for InvoiceService inside the caller's transaction,
 * so the stock updates around the save see a consistent set of lines.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class ItemService
    {
        public static List<ITEM_DETAILS> GetListItemDetailByItemID(long? itemID)
        {
            using (var c = Db.Open()) return c.Query<ITEM_DETAILS>("SELECT * FROM item_details WHERE item_id = @itemID ORDER BY item_detail_id", new { itemID }).AsList();
        }

        public static ITEM GetItemByID(long? itemID)
        {
            // Returns null when itemID is null or matches no row.
            using (var c = Db.Open()) return c.QueryFirstOrDefault<ITEM>("SELECT * FROM item WHERE id = @itemID", new { itemID });
        }

        public static int DeleteItem(long itemID)
        {
            return Db.Write("DELETE FROM item WHERE id = @itemID", new { itemID });
        }

        /// <summary>
        /// An ID of 0 means a new item; otherwise only date_modified and total_price are updated.
        /// All stored lines are then deleted and the given ones inserted, skipping any line without
        /// a positive PRODUCT_ID.
        /// </summary>
        internal static void SaveItem(IDbTransaction t, ITEM item, List<ITEM_DETAIL> lines)
        {
            if (item.ID == 0) item.ID = Db.Insert(t, "item", "date_created, date_modified, total_price", item);
            else Db.Update(t, "item", "date_modified, total_price", item);
            t.Connection.Execute("DELETE FROM item_detail WHERE item_id = @ID", item, t);
            foreach (var d in lines.Where(x => x.PRODUCT_ID > 0))
            {
                d.ITEM_ID = item.ID;
                Db.Insert(t, "item_detail", "item_id, product_id, quantity, price, unit_price, discount_percent, discount_price, gst", d);
            }
        }
    }
}
