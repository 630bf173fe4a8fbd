/*
 * Searches, lists and writes loyalty rows. Every filter that is null or empty is skipped, and
 * writes return 1 or 0 through the Db helpers.
 */
using System;
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class LoyaltyService
    {
        const string Columns = "date_created, date_modified, name, description, assign_to_id, assign_to_name, points_to_award, exchange_rate";

        /// <summary>
        /// Both dates are inclusive, and name matches any part of the name, ignoring case.
        /// pointsToAward and exchangeRate must equal the stored value exactly.
        /// </summary>
        public static List<LOYALTY> GetLoyaltyByCondition(DateTime? dateFrom, DateTime? dateTo, string name, double? pointsToAward, double? exchangeRate, long? assignedToID)
        {
            using (var c = Db.Open())
                return c.Query<LOYALTY>(@"SELECT * FROM loyalty WHERE (@dateFrom::timestamp IS NULL OR date_created >= @dateFrom)
                    AND (@dateTo::timestamp IS NULL OR date_created <= @dateTo) AND (COALESCE(@name, '') = '' OR name ILIKE '%' || @name || '%')
                    AND (@pointsToAward IS NULL OR points_to_award = @pointsToAward) AND (@exchangeRate IS NULL OR exchange_rate = @exchangeRate)
                    AND (@assignedToID IS NULL OR assign_to_id = @assignedToID) ORDER BY id",
                    new { dateFrom, dateTo, name, pointsToAward, exchangeRate, assignedToID }).AsList();
        }

        public static LOYALTY GetLoyaltyByID(long loyaltyID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<LOYALTY>("SELECT * FROM loyalty WHERE id = @loyaltyID", new { loyaltyID });
        }

        /// <summary>
        /// A null assignedToID returns every row; otherwise only rows with that assign_to_id are
        /// returned.
        /// </summary>
        public static List<LOYALTY> ListAll(long? assignedToID)
        {
            using (var c = Db.Open()) return c.Query<LOYALTY>("SELECT * FROM loyalty WHERE @assignedToID IS NULL OR assign_to_id = @assignedToID ORDER BY id", new { assignedToID }).AsList();
        }

        public static int AddNewLoyalty(LOYALTY loyalty)
        {
            // Writes assign_to_id and assign_to_name as given, and sets loyalty.ID on success.
            return Db.Insert("loyalty", Columns, loyalty);
        }

        public static int UpdateLoyalty(LOYALTY loyalty)
        {
            // date_created is overwritten from the entity. assign_to_id and assign_to_name keep
            // their stored values when the entity's are null, so an update can leave the
            // assignment as it is.
            return Db.Update("loyalty", "date_created, date_modified, name, description, points_to_award, exchange_rate", loyalty,
                ", assign_to_id = COALESCE(@ASSIGN_TO_ID, assign_to_id), assign_to_name = COALESCE(@ASSIGN_TO_NAME, assign_to_name)");
        }

        public static int DeleteLoyalty(long loyaltyID)
        {
            return Db.Write("DELETE FROM loyalty WHERE id = @loyaltyID", new { loyaltyID });
        }
    }
}
