using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EVTAVIA.Tests")]

namespace BLL.Interface
{
    /// <summary>
    /// Parameterised reads and writes against the account set's database, on the connection that
    /// SQLDBManger.getDbHelper builds for DbName.
    /// </summary>
    internal static class DbQuery
    {
        /// <summary>
        /// Runs a SELECT with parameters and returns its first table.
        /// </summary>
        public static DataTable Query(string DbName, string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).connectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Runs a stored procedure and returns the table it selects.
        /// </summary>
        public static DataTable Procedure(string DbName, string procName, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).connectionString))
            using (SqlCommand cmd = new SqlCommand(procName, conn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// True when the SELECT returns at least one row.
        /// </summary>
        public static bool Exists(string DbName, string sql, params SqlParameter[] parameters)
        {
            return Query(DbName, sql, parameters).Rows.Count > 0;
        }

        /// <summary>
        /// Inserts one row into table: one column per public string property of entity, named as
        /// the property, each value a parameter (null is stored as NULL). Returns the rows written.
        /// </summary>
        public static int Insert(string DbName, string table, object entity)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(InsertSql(table, entity), InsertParameters(entity));
        }

        /// <summary>
        /// The INSERT statement Insert runs.
        /// </summary>
        public static string InsertSql(string table, object entity)
        {
            StringBuilder cols = new StringBuilder();
            StringBuilder vals = new StringBuilder();
            foreach (PropertyInfo pi in Columns(entity))
            {
                if (cols.Length > 0)
                {
                    cols.Append(",");
                    vals.Append(",");
                }
                cols.Append("[" + pi.Name + "]");
                vals.Append("@" + pi.Name);
            }
            return "insert into " + table + "(" + cols + ") values (" + vals + ")";
        }

        /// <summary>
        /// The parameters of InsertSql, in the same order.
        /// </summary>
        public static SqlParameter[] InsertParameters(object entity)
        {
            PropertyInfo[] props = Columns(entity);
            SqlParameter[] parameters = new SqlParameter[props.Length];
            for (int i = 0; i < props.Length; i++)
            {
                parameters[i] = new SqlParameter("@" + props[i].Name, SqlDbType.NVarChar) { Value = (object)props[i].GetValue(entity, null) ?? DBNull.Value };
            }
            return parameters;
        }

        private static PropertyInfo[] Columns(object entity)
        {
            return Array.FindAll(entity.GetType().GetProperties(), p => p.PropertyType == typeof(string));
        }

        /// <summary>
        /// One page of a result: CountNub is the page number (from 1) and a page holds 20 rows, as
        /// GetApproved counts its pages. A blank or non-numeric CountNub gives the first page.
        /// </summary>
        public static DataTable Page(DataTable dt, string CountNub)
        {
            int page;
            if (!int.TryParse(CountNub, out page) || page < 1)
            {
                page = 1;
            }
            DataTable result = dt.Clone();
            for (int i = 20 * (page - 1); i < dt.Rows.Count && i < 20 * page; i++)
            {
                result.ImportRow(dt.Rows[i]);
            }
            return result;
        }

        public static SqlParameter Param(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }
    }
}
