/*
 * Reads, searches and writes roles. Writes return 1 or 0 through the Db helpers, and a role still
 * held by a user is not deleted.
 */
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class RoleService
    {
        const string Columns = "role_name, active, is_manager";

        public static ROLE GetRoleByID(long roleID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<ROLE>("SELECT * FROM role WHERE id = @roleID", new { roleID });
        }

        public static List<ROLE> GetRoles()
        {
            using (var c = Db.Open()) return c.Query<ROLE>("SELECT * FROM role ORDER BY id").AsList();
        }

        /// <summary>
        /// roleName matches any part of the name, ignoring case. isActive and isManager are skipped
        /// when null and must match exactly otherwise.
        /// </summary>
        public static List<ROLE> GetRoleByCondition(string roleName, bool? isActive, bool? isManager)
        {
            using (var c = Db.Open())
                return c.Query<ROLE>(@"SELECT * FROM role WHERE (COALESCE(@roleName, '') = '' OR role_name ILIKE '%' || @roleName || '%')
                    AND (@isActive IS NULL OR active = @isActive) AND (@isManager IS NULL OR is_manager = @isManager) ORDER BY id",
                    new { roleName, isActive, isManager }).AsList();
        }

        public static int CheckExist(string roleName)
        {
            // The name comparison is exact and case-sensitive, and the method returns 1 when a
            // match is found.
            using (var c = Db.Open()) return c.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM role WHERE role_name = @roleName)", new { roleName }) ? 1 : 0;
        }

        public static int AddNewRole(ROLE role)
        {
            return Db.Insert("role", Columns, role);
        }

        public static int UpdateRole(ROLE role)
        {
            return Db.Update("role", Columns, role);
        }

        public static int DeleteRole(long roleID)
        {
            // The NOT EXISTS check leaves the row untouched while any user has this role_id, so
            // the method returns 0 in that case.
            return Db.Write("DELETE FROM role WHERE id = @roleID AND NOT EXISTS (SELECT 1 FROM users WHERE role_id = @roleID)", new { roleID });
        }
    }
}
