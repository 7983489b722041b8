/*
 * Holds the shared base for the phone report classes: abstract report methods that return
 * DataTables, plus helpers that subclasses call before building SQL. SqlText prepares text for a
 * quoted SQL literal. getUserPower loads an employee's permission flags. getTypeidByLid maps a
 * login to a STOCK TypeID. The report overrides call the helpers first and then test the flags and
 * ids they return while assembling their queries.
 */
using System;
using System.Data;
namespace DBUtility.PhoneInterface
{
    public abstract partial class BasePhoneInterface
    {
        public abstract DataTable GetPTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string PNum, string BNum, string DTypeID, string ENum, string KNum, int NotZreo, string GroupID);
        public abstract DataTable GetStockAreaReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string KNum, string LoginID, string CargoID, string ColorID, string SizeID);
        public abstract DataTable GetStockARTotalReport(string DbName, string stypeid, string KTypeID_, string Loginid);
        public abstract DataTable GetStockMXReport(string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int flag, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_);
        public abstract DataTable GetSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum, int NotZreo, string DTypeID);
        /// <summary>
        /// Returns null for null; otherwise doubles each single quote so the value can sit inside
        /// '...'. For example, O'Neil becomes O''Neil.
        /// </summary>
        protected static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Only the first matching Employee row is read. When no row matches, all six ref arguments
        /// keep the caller's values. ToString turns a DBNull column into an empty string, which
        /// then fails any == "1" test in the callers.
        /// </summary>
        public void getUserPower(string DbName,string Etypeid,ref string PNum,ref string BNum,ref string KNum,ref string ANum,ref string SNum,ref string ENum){ 
              string sql="select PNum,BNum,KNum,ANum,SNum,ENum From Employee Where ETypeID='"+SqlText(Etypeid)+"'";
              DataTable dt=DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
              if(dt.Rows.Count>0){
                PNum=dt.Rows[0]["PNum"].ToString();
                BNum=dt.Rows[0]["BNum"].ToString();
                KNum=dt.Rows[0]["KNum"].ToString();
                ANum=dt.Rows[0]["ANum"].ToString();
                SNum=dt.Rows[0]["SNum"].ToString();
                ENum=dt.Rows[0]["ENum"].ToString();
              }
        }
        /// <summary>
        /// Takes the first STOCK row whose LinkCode equals LoginID. With no match, the result falls
        /// back to "00001".
        /// </summary>
        public void getTypeidByLid(string DbName,string LoginID,ref string Get_TypeID) {
            string sql="Select TypeID From STOCK Where LinkCode='"+SqlText(LoginID)+"'";
            DataTable dt=DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];  
            if(dt.Rows.Count>0){
                Get_TypeID=dt.Rows[0]["TypeID"].ToString();
            }
            else
            {
                Get_TypeID = "00001";
            }
        }

    }
}
