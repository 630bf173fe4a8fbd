/*
 * Builds and runs the PostgreSQL statements the services share. From a table name and a column
 * list it produces INSERT and UPDATE text whose parameters are the upper-case column names, which
 * Dapper fills from the entity's properties. The overloads that own their connection catch every
 * exception and return 1 or 0. The transaction overloads let exceptions reach the caller, so it
 * can abandon the transaction.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using Dapper;
using Npgsql;

namespace CRM.DataAccess
{
    public static class Db
    {
        /// <summary>
        /// Opens a new connection from the "CRM" connection string; the caller owns it and must
        /// dispose it.
        /// </summary>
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
                    var id = c.ExecuteScalar<long>(InsertSql(table, columns), entity);
                    // The id from RETURNING is copied into the entity's ID property, which every
                    // inserted entity must have.
                    entity.GetType().GetProperty("ID").SetValue(entity, id);
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static int Update(string table, string columns, object entity, string more = "")
        {
            return Write(UpdateSql(table, columns, more), entity);
        }

        // The same, inside a transaction: Insert returns the new id, Update the rows changed; more adds SET items.
        public static long Insert(IDbTransaction t, string table, string columns, object entity)
        {
            return t.Connection.ExecuteScalar<long>(InsertSql(table, columns), entity, t);
        }

        public static int Update(IDbTransaction t, string table, string columns, object entity, string more = "")
        {
            return t.Connection.Execute(UpdateSql(table, columns, more), entity, t);
        }

        static string InsertSql(string table, string columns)
        {
            return "INSERT INTO " + table + " (" + columns + ") VALUES (" + List(columns, "@{0}") + ") RETURNING id";
        }

        static string UpdateSql(string table, string columns, string more)
        {
            // more is appended straight after the SET list, so it must begin with ", ". The row is
            // chosen by the entity's ID.
            return "UPDATE " + table + " SET " + List(columns, "{0} = @{0}") + more + " WHERE id = @ID";
        }

        static string List(string columns, string format)
        {
            // For example, "name, description" with "{0} = @{0}" gives "NAME = @NAME, DESCRIPTION
            // = @DESCRIPTION", and PostgreSQL folds the unquoted column names back to lower case.
            return string.Join(", ", columns.Split(',').Select(x => string.Format(format, x.Trim().ToUpperInvariant())));
        }
    }
}
