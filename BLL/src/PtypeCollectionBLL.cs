using System;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Users' favourite products (Belrator_PtypeCollection).
    /// </summary>
    public class PtypeCollectionBLL
    {
        /// <summary>
        /// Removes all favourites of user userid.
        /// </summary>
        public void DeleteBelrator_PtypeCollection(string DbName, string EditionName, string userid)
        {
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from Belrator_PtypeCollection where LoginId=@LoginId",
                new SqlParameter[] { new SqlParameter("@LoginId", userid ?? "") });
        }

        /// <summary>
        /// Adds one favourite.
        /// </summary>
        public bool AddBelrator_PtypeCollection(string DbName, string EditionName, Model.Belrator_PtypeCollectionEntity model)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("insert into Belrator_PtypeCollection(nub,LoginId,Ptypeid_,Createdate) values(@nub,@LoginId,@Ptypeid_,@Createdate)",
                new SqlParameter[] {
                    new SqlParameter("@nub", model.Nub ?? ""),
                    new SqlParameter("@LoginId", model.LoginId ?? ""),
                    new SqlParameter("@Ptypeid_", model.Ptypeid_ ?? ""),
                    new SqlParameter("@Createdate", model.Createdate ?? "") }) > 0;
        }

        /// <summary>
        /// The favourites matching strWhere, a condition the caller builds with its values
        /// already quoted.
        /// </summary>
        public DataTable GetPtypeCollection(string DbName, string EditionName, string strWhere)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("select nub,LoginId,Ptypeid_,Createdate from Belrator_PtypeCollection where " + strWhere).Tables[0];
        }
    }
}
