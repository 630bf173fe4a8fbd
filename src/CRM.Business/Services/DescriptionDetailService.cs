/*
 * Searches, reads, checks and writes description_details rows. Writes go through Db helpers that
 * return 1 for success and 0 for failure rather than throwing.
 */
using System;
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class DescriptionDetailService
    {
        /// <summary>
        /// Used for both insert and update, so UpdateDescription also overwrites date_created with
        /// the entity's value.
        /// </summary>
        const string Columns = "date_created, description_name, description";

        /// <summary>
        /// Both date bounds are inclusive. descriptionName matches any part of the name, ignoring
        /// case, and a null or empty name turns that filter off.
        /// </summary>
        public static List<DESCRIPTION_DETAILS> GetDescriptionByCondition(DateTime? dateFrom, DateTime? dateTo, string descriptionName)
        {
            using (var c = Db.Open())
                return c.Query<DESCRIPTION_DETAILS>(@"SELECT * FROM description_details WHERE (@dateFrom::timestamp IS NULL OR date_created >= @dateFrom)
                    AND (@dateTo::timestamp IS NULL OR date_created <= @dateTo) AND (COALESCE(@descriptionName, '') = '' OR description_name ILIKE '%' || @descriptionName || '%') ORDER BY id",
                    new { dateFrom, dateTo, descriptionName }).AsList();
        }

        public static DESCRIPTION_DETAILS GetDescriptionByID(long descriptionID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<DESCRIPTION_DETAILS>("SELECT * FROM description_details WHERE id = @descriptionID", new { descriptionID });
        }

        public static List<DESCRIPTION_DETAILS> GetAllDescriptionDetails()
        {
            using (var c = Db.Open()) return c.Query<DESCRIPTION_DETAILS>("SELECT * FROM description_details ORDER BY id").AsList();
        }

        /// <summary>
        /// Compares the name exactly and case-sensitively, returning 1 when a row has it and 0
        /// otherwise.
        /// </summary>
        public static int CheckExist(string descriptionName)
        {
            using (var c = Db.Open()) return c.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM description_details WHERE description_name = @descriptionName)", new { descriptionName }) ? 1 : 0;
        }

        public static int AddNewDescription(DESCRIPTION_DETAILS description)
        {
            // On success the new id is written back to description.ID.
            return Db.Insert("description_details", Columns, description);
        }

        public static int UpdateDescription(DESCRIPTION_DETAILS description)
        {
            return Db.Update("description_details", Columns, description);
        }

        public static int DeleteDescription(long descriptionID)
        {
            return Db.Write("DELETE FROM description_details WHERE id = @descriptionID", new { descriptionID });
        }
    }
}
