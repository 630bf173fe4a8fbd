using System;
using System.Configuration;
using System.Linq;
using Dapper;
using Npgsql;

namespace CRM.DataAccess
{
    public static class Db
    {
        public static NpgsqlConnection Open()
        {
            var c = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CRM"].ConnectionString);
            c.Open();
            return c;
        }

        public static int Write(string sql, object param)
        {
            try
            {
                using (var c = Open()) return c.Execute(sql, param) > 0 ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static int Insert(string table, string columns, object entity)
        {
            try
            {
                using (var c = Open())
                {
                    var id = c.ExecuteScalar<long>("INSERT INTO " + table + " (" + columns + ") VALUES (" + List(columns, "@{0}") + ") RETURNING id", entity);
                    entity.GetType().GetProperty("ID").SetValue(entity, id);
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static int Update(string table, string columns, object entity)
        {
            return Write("UPDATE " + table + " SET " + List(columns, "{0} = @{0}") + " WHERE id = @ID", entity);
        }

        static string List(string columns, string format)
        {
            return string.Join(", ", columns.Split(',').Select(x => string.Format(format, x.Trim().ToUpperInvariant())));
        }
    }
}
