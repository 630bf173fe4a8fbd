/*
 * Returns every salutation row, ordered by id, as a list read on its own connection.
 */
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class SalutationService
    {
        public static List<SALUTATION> GetAllSalutation()
        {
            using (var c = Db.Open()) return c.Query<SALUTATION>("SELECT * FROM salutation ORDER BY id").AsList();
        }
    }
}
