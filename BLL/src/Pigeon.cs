using System;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Phones bound for push messages (Belrator_Pigeon, one row per device IMIE).
    /// </summary>
    public class Pigeon
    {
        /// <summary>
        /// True when the device is already bound.
        /// </summary>
        public bool Exists(string DbName, Model.Pigeon pigeon)
        {
            return DbQuery.Query(DbName, "select count(*) from Belrator_Pigeon where IMIE=@IMIE", new SqlParameter("@IMIE", pigeon.IMIE ?? "")).Rows[0][0].ToString() != "0";
        }

        /// <summary>
        /// Binds a new device.
        /// </summary>
        public bool AddPigeon(string DbName, Model.Pigeon pigeon)
        {
            return DbQuery.Insert(DbName, "Belrator_Pigeon", pigeon) > 0;
        }

        /// <summary>
        /// Rebinds a known device to the keys and user given.
        /// </summary>
        public bool Update(string DbName, Model.Pigeon pigeon)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("update Belrator_Pigeon set AccessId=@AccessId,SecretKey=@SecretKey,DeviceToken=@DeviceToken,LoginId=@LoginId,LoginName=@LoginName,TAG=@TAG,Logindate=@Logindate where IMIE=@IMIE", Parameters(pigeon)) > 0;
        }

        private static SqlParameter[] Parameters(Model.Pigeon pigeon)
        {
            return new SqlParameter[] {
                new SqlParameter("@IMIE", pigeon.IMIE ?? ""),
                new SqlParameter("@AccessId", pigeon.AccessId ?? ""),
                new SqlParameter("@SecretKey", pigeon.SecretKey ?? ""),
                new SqlParameter("@DeviceToken", pigeon.DeviceToken ?? ""),
                new SqlParameter("@LoginId", pigeon.LoginId ?? ""),
                new SqlParameter("@LoginName", pigeon.LoginName ?? ""),
                new SqlParameter("@TAG", pigeon.TAG ?? ""),
                new SqlParameter("@Logindate", pigeon.Logindate ?? "") };
        }
    }
}
