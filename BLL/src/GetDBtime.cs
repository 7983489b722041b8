using System;

namespace BLL.Interface
{
    /// <summary>
    /// When the phone's offline package (DB package) was last built: the DbDateTimer value that
    /// DBUtility's UpdateRalmevelDatabases writes to Belrator_Sysdata.
    /// </summary>
    public class GetDBtime
    {
        public string GetTimes(string DbName)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sqltoname("select typevalues from Belrator_Sysdata where typename='DbDateTimer'", 0);
        }

        /// <summary>
        /// The same for the dealers' package, from Belrator_DealersSysdata.
        /// </summary>
        public string GetTimesDealers(string DbName)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sqltoname("select TypeValues from Belrator_DealersSysdata where TypeName='DbDateTimer'", 0);
        }
    }
}
