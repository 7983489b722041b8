using System;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Phone users' login and password change against Belrator_User.
    /// </summary>
    public class LoginIF
    {
        /// <summary>
        /// Whether an active user LoginID has the password PassWord.
        /// </summary>
        public bool GetLogin(string DbName, string LoginID, string PassWord)
        {
            DataTable dt = DbQuery.Query(DbName, "select LoginID from Belrator_User where LoginID=@LoginID and PassWord=@PassWord and IsStop='0' and Deleted='0'",
                new SqlParameter("@LoginID", LoginID ?? ""), new SqlParameter("@PassWord", PassWord ?? ""));
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Sets NewPassWord when OldPassWord is right: "true", otherwise "false".
        /// </summary>
        public string UpdatePassword(string DbName, string LoginID, string OldPassWord, string NewPassWord)
        {
            if (!GetLogin(DbName, LoginID, OldPassWord))
            {
                return "false";
            }
            int rows = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("update Belrator_User set PassWord=@NewPassWord where LoginID=@LoginID",
                new SqlParameter[] { new SqlParameter("@NewPassWord", NewPassWord ?? ""), new SqlParameter("@LoginID", LoginID) });
            return rows > 0 ? "true" : "false";
        }
    }
}
