namespace DBUtility.PhoneInterface
{
    public static partial class DbTable
    {
        /// <summary>
        /// 创建数据包文件: the empty SQLite file of the phone's offline package. Its tables take the
        /// columns of the queries that fill them (SQLiteFill.SQLiteDataFill), because those columns
        /// differ from edition to edition; only the picture package has a fixed table
        /// (CreateSqliteDbPic).
        /// </summary>
        public static bool CreateSqliteDb(string SqliteFileData)
        {
            return DbHelperSQLite.CreateFile(SqliteFileData);
        }
    }
}
