using System;
using System.Data.SQLite;

namespace DBUtility
{
    /// <summary>
    /// SQLite 数据访问（手机离线数据包）
    /// </summary>
    public static class DbHelperSQLite
    {
        /// <summary>
        /// 新建（或清空）SQLite 数据库文件，成功返回 true
        /// </summary>
        public static bool CreateFile(string path)
        {
            try
            {
                // Replaces any existing file at path with an empty database; any failure, whatever
                // its cause, gives false.
                SQLiteConnection.CreateFile(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数；出错返回 -1
        /// </summary>
        /// <param name="connectionString">"Data Source=文件路径"</param>
        public static int ExecuteLSql(string sql, string connectionString)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    connection.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (SQLiteException)
            {
                // Only SQLite errors become -1; other exception types still propagate.
                return -1;
            }
        }
    }
}
