using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Bill headers the phone submits, kept in Belrator_BillIndex (one column per property of
    /// Model.Belrator_BillIndex) until the edition's procedures turn them into bills; customer
    /// card bills (type 521) are kept in Belrator_CusCard.
    /// </summary>
    public class Belrator_BillIndex
    {
        public int Add(string DbName, Model.Belrator_BillIndex belrator_BillIndex, string EditionName)
        {
            return DbQuery.Insert(DbName, "Belrator_BillIndex", belrator_BillIndex);
        }

        public bool Exists(string DbName, string sndex)
        {
            return DbQuery.Exists(DbName, "select top 1 BillNumberID from Belrator_BillIndex where BillNumberID=@BillNumberID", DbQuery.Param("@BillNumberID", sndex));
        }

        public bool Delete(string DbName, string sndex)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from Belrator_BillIndex where BillNumberID=@BillNumberID", new SqlParameter[] { DbQuery.Param("@BillNumberID", sndex) }) > 0;
        }

        /// <summary>
        /// State of the latest header of the bill ("3" once it has been turned into a bill), or ""
        /// when there is none.
        /// </summary>
        public string gETsTATE(string DbName, string sndex)
        {
            DataTable dt = DbQuery.Query(DbName, "select top 1 State from Belrator_BillIndex where BillNumberID=@BillNumberID order by Num desc", DbQuery.Param("@BillNumberID", sndex));
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString().Trim() : "";
        }

        public bool Btypecardexists(string DbName, string BTypeID_)
        {
            return DbQuery.Exists(DbName, "select top 1 BillNumberID from Belrator_CusCard where BTypeID_=@BTypeID_", DbQuery.Param("@BTypeID_", BTypeID_));
        }

        /// <summary>
        /// Removes the customer's card bill, lines first. True when a header was removed.
        /// </summary>
        public bool BtypecardDelete(string DbName, string BTypeID_)
        {
            string sql = "delete from Belrator_CusCard_list where BillNumberID in (select BillNumberID from Belrator_CusCard where BTypeID_=@BTypeID_);"
                + "delete from Belrator_CusCard where BTypeID_=@BTypeID_";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, new SqlParameter[] { DbQuery.Param("@BTypeID_", BTypeID_) }) > 0;
        }

        /// <summary>
        /// The lines of the customer's card bill, as stored.
        /// </summary>
        public DataTable GetBtypecard(string DbName, string BTypeID_)
        {
            return DbQuery.Query(DbName, "select l.* from Belrator_CusCard c inner join Belrator_CusCard_list l on l.BillNumberID=c.BillNumberID where c.BTypeID_=@BTypeID_", DbQuery.Param("@BTypeID_", BTypeID_));
        }

        /// <summary>
        /// Department of the employee, for bills sent without one.
        /// </summary>
        public string GetDtypeId(string DbName, string ETypeID_)
        {
            DataTable dt = DbQuery.Query(DbName, "select top 1 DTypeID from Employee where TypeID=@ETypeID", DbQuery.Param("@ETypeID", ETypeID_));
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString().Trim() : "";
        }

        /// <summary>
        /// True when an acceptance of the order has already been turned into a bill (State "3").
        /// </summary>
        public bool Ifyanhuobyvchcode(string DbName, string OrderCode)
        {
            return DbQuery.Exists(DbName, "select top 1 BillNumberID from Belrator_BillIndex where OrderCode=@OrderCode and State='3'", DbQuery.Param("@OrderCode", OrderCode));
        }

        /// <summary>
        /// Stores the header and its lines in one transaction. Returns the rows written, or 0 when
        /// any insert fails (then nothing is kept).
        /// </summary>
        public int Insert_BillIndex(string DbName, Model.Belrator_BillIndex obj, List<Model.Belrator_BillIndex_List> dtb, string EditionName)
        {
            using (SqlConnection conn = new SqlConnection(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).connectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    int rows = Run(conn, tran, "Belrator_BillIndex", obj);
                    foreach (Model.Belrator_BillIndex_List line in dtb)
                    {
                        rows += Run(conn, tran, "Belrator_BillIndex_List", line);
                    }
                    tran.Commit();
                    return rows;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return 0;
                }
            }
        }

        private static int Run(SqlConnection conn, SqlTransaction tran, string table, object entity)
        {
            using (SqlCommand cmd = new SqlCommand(DbQuery.InsertSql(table, entity), conn, tran))
            {
                cmd.Parameters.AddRange(DbQuery.InsertParameters(entity));
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Stores the picture sent with the bill.
        /// </summary>
        public void UpdateBill(string DbName, string BillNumberID, byte[] BillByte)
        {
            SqlParameter image = new SqlParameter("@BillByte", SqlDbType.Image) { Value = BillByte };
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("update Belrator_BillIndex set BillByte=@BillByte where BillNumberID=@BillNumberID", new SqlParameter[] { image, DbQuery.Param("@BillNumberID", BillNumberID) });
        }
    }
}
