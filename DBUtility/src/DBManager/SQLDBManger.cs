namespace DBUtility.DBManager
{
    /// <summary>
    /// 按帐套数据库取得 SQL 操作类
    /// </summary>
    public static class SQLDBManger
    {
        public static DbHelperSQL getDbHelper(string DbName)
        {
            DbHelperSQL DB = new DbHelperSQL();
            // A new helper each call; the database keyword comes last, so DbName selects the
            // catalog.
            DB.connectionString = PubConstant.ConnectionString + "; database=" + DbName;
            return DB;
        }
    }
}
