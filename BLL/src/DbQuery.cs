using System;
using System.Collections.Generic;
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
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql, parameters).Tables[0];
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
        /// A page and the edition's side tables (totals and the like) in one set, named Table0,
        /// Table1, … in the order given.
        /// </summary>
        public static DataSet Set(params DataTable[] tables)
        {
            DataSet ds = new DataSet();
            for (int i = 0; i < tables.Length; i++)
            {
                DataTable dt = (tables[i] ?? new DataTable()).Copy();
                dt.TableName = "Table" + i;
                ds.Tables.Add(dt);
            }
            return ds;
        }

        /// <summary>
        /// " and (col like @name0+'%' or col like @name1+'%' …)" for the comma-separated ids in
        /// value, as the editions match ids by their start; their parameters go into parameters.
        /// A blank value gives "" (every row).
        /// </summary>
        public static string Prefix(string col, string name, string value, List<SqlParameter> parameters)
        {
            if (string.IsNullOrEmpty(value) || value.Trim() == "")
            {
                return "";
            }
            string[] ids = value.Split(',');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < ids.Length; i++)
            {
                sb.Append(i == 0 ? " and (" : " or ");
                sb.Append(col + " like " + name + i + "+'%'");
                parameters.Add(Param(name + i, ids[i].Trim()));
            }
            return sb.Append(")").ToString();
        }

        /// <summary>
        /// Keeps the products in ptypeCol and the warehouses in ktypeCol (null: no warehouse
        /// check) that @LoginID may see: login "00000" and employees whose PNum (KNum) is "1" see
        /// all, the others what Belrator_PRight (Belrator_KRight) grants them.
        /// </summary>
        public static string Rights(string ptypeCol, string ktypeCol)
        {
            string all = " and (@LoginID='00000' or exists(select 1 from Employee where TypeID=@LoginID and {0}='1') or exists(select 1 from {1} where Etypeid=@LoginID and RightID={2}))";
            string sql = string.Format(all, "PNum", "Belrator_PRight", ptypeCol);
            return ktypeCol == null ? sql : sql + string.Format(all, "KNum", "Belrator_KRight", ktypeCol);
        }

        public static SqlParameter Param(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }
    }
}
