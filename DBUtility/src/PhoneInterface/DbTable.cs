/*
 * Creates a SQLite database file at the given path and then builds one image table,
 * Belrator_PtypeImage, inside it, returning false if either step fails.
 */
using System.Text;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 创建表的相关语句
    /// </summary>
    public static partial class DbTable
    {
        /// <summary>
        /// 创建表 图片
        /// </summary>
        public static bool CreateSqliteDbPic(string SqliteFileData)
        {
            bool x = false;
            int t = -1;
            x = DbHelperSQLite.CreateFile(SqliteFileData);
            // From here on the parameter holds a connection string rather than the bare file path,
            // so CreateFile must run before this reassignment.
            SqliteFileData = "Data Source=" + SqliteFileData;
            if (!x)
                return false;
            StringBuilder sb = new StringBuilder();
            t = -1;
            #region 订单图片
            sb.Length = 0;
            sb.Append(" CREATE TABLE Belrator_PtypeImage( ");
            sb.Append(" [Nub]  [integer] PRIMARY KEY autoincRement, ");
            sb.Append(" [PtypeID_]  [varchar] (3000) default '' , ");
            sb.Append(" [NubCount]  [varchar] (3000) default '' , ");
            sb.Append(" [xiwamaxtime]  [varchar] (100) default '' , ");
            sb.Append(" [tag]  [varchar] (100) default '0' , ");
            sb.Append(" [Image] varchar(8000)");
            sb.Append(" );");
            t = DbHelperSQLite.ExecuteLSql(sb.ToString(), SqliteFileData);
            // A negative result from ExecuteLSql counts as failure; zero or above counts as
            // success.
            if (t < 0)
                return false;
            #endregion

            // x is always true at this point, because a false value returned earlier.
            return x;
        }
    }
}
