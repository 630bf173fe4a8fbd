/*
 * Searches, reads, checks and writes terms and conditions rows, using the Db helpers that return 1
 * for success and 0 for failure.
 */
using System;
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class TermsAndConditionsService
    {
        /// <summary>
        /// Shared by insert and update, so an update also replaces date_created.
        /// </summary>
        const string Columns = "date_created, name, description";

        /// <summary>
        /// Both date bounds are inclusive. name matches any part of the name, ignoring case, and is
        /// skipped when null or empty.
        /// </summary>
        public static List<TERMS_AND_CONDITIONS> GetTACByCondition(DateTime? dateFrom, DateTime? dateTo, string name)
        {
            using (var c = Db.Open())
                return c.Query<TERMS_AND_CONDITIONS>(@"SELECT * FROM terms_and_conditions WHERE (@dateFrom::timestamp IS NULL OR date_created >= @dateFrom)
                    AND (@dateTo::timestamp IS NULL OR date_created <= @dateTo) AND (COALESCE(@name, '') = '' OR name ILIKE '%' || @name || '%') ORDER BY id",
                    new { dateFrom, dateTo, name }).AsList();
        }

        public static TERMS_AND_CONDITIONS GetTACByID(long tacID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<TERMS_AND_CONDITIONS>("SELECT * FROM terms_and_conditions WHERE id = @tacID", new { tacID });
        }

        public static List<TERMS_AND_CONDITIONS> GetAllTAC()
        {
            using (var c = Db.Open()) return c.Query<TERMS_AND_CONDITIONS>("SELECT * FROM terms_and_conditions ORDER BY id").AsList();
        }

        public static int CheckExist(string name)
        {
            // Returns 1 when a row has exactly this name, compared case-sensitively, and 0
            // otherwise.
            using (var c = Db.Open()) return c.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM terms_and_conditions WHERE name = @name)", new { name }) ? 1 : 0;
        }

        public static int AddNewTAC(TERMS_AND_CONDITIONS tac)
        {
            // On success tac.ID holds the new id.
            return Db.Insert("terms_and_conditions", Columns, tac);
        }

        public static int UpdateTAC(TERMS_AND_CONDITIONS tac)
        {
            // Returns 0 when no row has tac.ID or the statement fails.
            return Db.Update("terms_and_conditions", Columns, tac);
        }

        public static int DeleteTAC(long tacID)
        {
            return Db.Write("DELETE FROM terms_and_conditions WHERE id = @tacID", new { tacID });
        }
    }
}
