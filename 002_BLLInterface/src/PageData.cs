using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Paging and parameterised reads shared by the business classes.
    /// </summary>
    internal static class PageData
    {
        /// <summary>
        /// Returns the page CountNub of dt the way GetApproved pages: page 1 is rows 0 to 17,
        /// page n is rows 20n-22 to 20n-3. A CountNub that is not a number counts as page 1.
        /// </summary>
        public static DataTable Page(DataTable dt, string CountNub)
        {
            int conpage;
            if (!int.TryParse(CountNub, out conpage) || conpage < 1)
            {
                conpage = 1;
            }
            int begin;
            int end;
            if (conpage == 1)
            {
                begin = 0;
                end = 2 * 10 - 2;
            }
            else
            {
                begin = 20 * (conpage - 1) - 1 - 1;
                end = 20 * conpage - 1 - 1;
            }
            DataTable page = dt.Clone();
            if (end > dt.Rows.Count)
            {
                end = dt.Rows.Count;
            }
            for (int i = begin; i < end; i++)
            {
                page.ImportRow(dt.Rows[i]);
            }
            return page;
        }

        /// <summary>
        /// Puts a page and the edition's side tables (totals and the like) into one set, named
        /// Table0, Table1, … in the order given.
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
        /// Runs a select with parameters against the account-set database DbName.
        /// </summary>
        public static DataTable Query(string DbName, string sql, params SqlParameter[] parameters)
        {
            DataTable dt = new DataTable();
            using (SqlConnection connection = new SqlConnection(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).connectionString))
            using (SqlDataAdapter da = new SqlDataAdapter(sql, connection))
            {
                da.SelectCommand.Parameters.AddRange(parameters);
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// " and (column like @branch0+'%' or ...)" for the comma list of branch ids STypeID_,
        /// adding one parameter per id; "" when the list is empty.
        /// </summary>
        public static string Branches(string column, string STypeID_, List<SqlParameter> parameters)
        {
            List<string> terms = new List<string>();
            foreach (string id in (STypeID_ ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (id.Trim() == "")
                {
                    continue;
                }
                string name = "@branch" + terms.Count;
                parameters.Add(new SqlParameter(name, id.Trim()));
                terms.Add(column + " like " + name + "+'%'");
            }
            return terms.Count == 0 ? "" : " and (" + string.Join(" or ", terms.ToArray()) + ")";
        }
    }
}
