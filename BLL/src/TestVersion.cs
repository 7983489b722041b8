using System;

namespace BLL.Interface
{
    /// <summary>
    /// The account set's edition type (Belrator_Sysdata EditionType), which the phone checks
    /// its own version against.
    /// </summary>
    public class TestVersion
    {
        public string GetList(string DbName)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sqltoname("SELECT TypeValues FROM dbo.Belrator_Sysdata WHERE TypeName='EditionType' ", 0);
        }
    }
}
