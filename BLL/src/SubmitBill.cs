using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Turns a stored phone bill (Belrator_BillIndex) into a bill of the account set and posts it,
    /// through the account set's procedures.
    /// </summary>
    public class SubmitBill
    {
        /// <summary>
        /// Runs pr_Belrator_SubmitBill for the stored bill; true when the procedure ran.
        /// </summary>
        public bool IsSubmitBill(string DbName, string acctbillID, string BillyID, string EditionName, string BillImage)
        {
            IDataParameter[] parameters = {
                DbQuery.Param("@BillNumberID", acctbillID),
                DbQuery.Param("@BillType", BillyID),
                DbQuery.Param("@EditionName", EditionName),
                DbQuery.Param("@BillImage", BillImage)
            };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_SubmitBill", parameters);
        }

        /// <summary>
        /// Vchcode of the latest header of the bill ("" when it has none yet).
        /// </summary>
        public string GerVchcodeById(string DbName, string acctbillID)
        {
            DataTable dt = DbQuery.Query(DbName, "select top 1 Vchcode from Belrator_BillIndex where BillNumberID=@BillNumberID order by Num desc", DbQuery.Param("@BillNumberID", acctbillID));
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString().Trim() : "";
        }

        /// <summary>
        /// Posts the bill with this Vchcode. The row answered holds a code (negative on failure)
        /// and a message.
        /// </summary>
        public DataTable Posting(string DbName, string Vchcode)
        {
            return DbQuery.Procedure(DbName, "pr_Belrator_PostBill", DbQuery.Param("@Vchcode", Vchcode));
        }

        /// <summary>
        /// Posting of a stored bill by its phone id.
        /// </summary>
        public DataTable HHPosting(string DbName, string BillNumberID, string EditionName)
        {
            return Posting(DbName, GerVchcodeById(DbName, BillNumberID));
        }

        /// <summary>
        /// Audits the bills of this user type that wait for it.
        /// </summary>
        public bool IsAuditingBill(string DbName, string userTypeID, string PostType, string isAudit)
        {
            IDataParameter[] parameters = {
                DbQuery.Param("@UserTypeID", userTypeID),
                DbQuery.Param("@PostType", PostType),
                DbQuery.Param("@IsAudit", isAudit)
            };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_AuditingBill", parameters);
        }

        /// <summary>
        /// Accepts the delivery of the order: runs pr_Belrator_FZAcceptBill and marks the stored
        /// bill done (State "3"), which Belrator_BillIndex.Ifyanhuobyvchcode then reports.
        /// </summary>
        public bool FZPosting(string DbName, string STypeID_, string OrderCode, string ETypeID_, string UserTypeID, string EditionName, string BillNumberID)
        {
            IDataParameter[] parameters = {
                DbQuery.Param("@STypeID", STypeID_),
                DbQuery.Param("@OrderCode", OrderCode),
                DbQuery.Param("@ETypeID", ETypeID_),
                DbQuery.Param("@UserTypeID", UserTypeID),
                DbQuery.Param("@BillNumberID", BillNumberID)
            };
            if (!DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_FZAcceptBill", parameters))
            {
                return false;
            }
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("update Belrator_BillIndex set State='3' where BillNumberID=@BillNumberID", new SqlParameter[] { DbQuery.Param("@BillNumberID", BillNumberID) });
            return true;
        }

        /// <summary>
        /// A stock check may be submitted only for a warehouse of the account set.
        /// </summary>
        public bool fzGetDaata(string DbName, string KTypeID_)
        {
            return DbQuery.Exists(DbName, "select top 1 TypeID from STOCK where TypeID=@KTypeID", DbQuery.Param("@KTypeID", KTypeID_));
        }

        public bool GetDaata(string DbName, string KTypeID_)
        {
            return fzGetDaata(DbName, KTypeID_);
        }

        /// <summary>
        /// A cargo check needs its cargo place as well as a warehouse of the account set.
        /// </summary>
        public bool GetCargoCheckDaata(string DbName, string KTypeID_, string CargoID)
        {
            return !string.IsNullOrEmpty(CargoID) && fzGetDaata(DbName, KTypeID_);
        }
    }
}
