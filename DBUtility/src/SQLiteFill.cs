using System;
using System.Data;
using System.Data.SQLite;
using System.Text;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EVTAVIA.Tests")]

namespace DBUtility
{
    /// <summary>
    /// 将服务器中指定SQL语句的数据复制到 SQLite 数据库的表中
    /// </summary>
    public static class SQLiteFill
    {
        /// <summary>
        /// 在 source 上执行 sql，结果按列名写入 SQLite 库（connectstr）的 tableName 表；成功返回 true
        /// </summary>
        public static bool SQLiteDataFill(DbHelperSQL source, string sql, string tableName, string connectstr, string EditionName)
        {
            try
            {
                DataTable dt = source.Query(sql).Tables[0];
                return FillTable(dt, tableName, connectstr);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 商品图片：源数据的 ImagesAddress 列（图片字节）以 Base64 文本写入 SQLite 表的 Image 列
        /// </summary>
        public static bool SQLitePicDataFill(DbHelperSQL source, string sql, string tableName, string connectstr)
        {
            try
            {
                DataTable dt = source.Query(sql).Tables[0];
                return FillTable(ImagesToText(dt), tableName, connectstr);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// ImagesAddress 的字节转为 Image 列的 Base64 文本，并去掉 ImagesAddress 列
        /// </summary>
        internal static DataTable ImagesToText(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                byte[] image = row["ImagesAddress"] as byte[];
                // A NULL picture is not a byte[], so it is stored as an empty string rather than
                // NULL.
                row["Image"] = image == null ? "" : Convert.ToBase64String(image);
            }
            // Both ImagesAddress and Image must be in the result; a missing one throws, and the
            // caller returns false.
            dt.Columns.Remove("ImagesAddress");
            return dt;
        }

        /// <summary>
        /// dt 的所有行在一个事务中插入 SQLite 表 tableName（列名与 dt 相同）；表中没有的列
        /// （如查询中重复、被数据适配器改名为 ROWINDEX1、Address1 的列）先从 dt 中去掉
        /// </summary>
        internal static bool FillTable(DataTable dt, string tableName, string connectstr)
        {
            DataTable info = new DataTable();
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter("PRAGMA table_info([" + tableName + "])", connectstr))
            {
                adapter.Fill(info);
            }
            // Walks backward so that RemoveAt does not shift the columns still to be checked.
            for (int i = dt.Columns.Count - 1; i >= 0; i--)
            {
                if (info.Select("name = '" + dt.Columns[i].ColumnName + "'").Length == 0)
                {
                    dt.Columns.RemoveAt(i);
                }
            }
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (i > 0)
                {
                    columns.Append(",");
                    values.Append(",");
                }
                columns.Append("[" + dt.Columns[i].ColumnName + "]");
                // Parameters are positional: @p0 is column 0, @p1 column 1, and so on. This keeps
                // cmd.Parameters[i] and row[i] on the same column.
                values.Append("@p" + i);
            }
            string sql = "insert into [" + tableName + "] (" + columns + ") values (" + values + ")";

            using (SQLiteConnection connection = new SQLiteConnection(connectstr))
            {
                connection.Open();
                // All rows go in under one transaction. A failing row throws before Commit, and
                // disposing the uncommitted transaction rolls back, so the table gets every row or
                // none.
                using (SQLiteTransaction tran = connection.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection, tran))
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // The parameters are created once and only their values change for each
                        // row.
                        cmd.Parameters.Add(new SQLiteParameter("@p" + i));
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            cmd.Parameters[i].Value = row[i];
                        }
                        cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
            }
            // A dt with no rows inserts nothing and returns true. If every column was removed, the
            // insert has an empty column list and fails on the first row; callers catch that and
            // return false.
            return true;
        }
    }
}
