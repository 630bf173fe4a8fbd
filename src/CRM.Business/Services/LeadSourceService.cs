/*
 * Returns every lead source ordered by id, read on its own connection, for use as a lookup list.
 */
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class LeadSourceService
    {
        public static List<LEAD_SOURCE> GetAllLeadSource()
        {
            using (var c = Db.Open()) return c.Query<LEAD_SOURCE>("SELECT * FROM lead_source ORDER BY id").AsList();
        }
    }
}
