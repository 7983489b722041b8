using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Notes on customers (Belrator_BTypeNote): State '0' pending, '1' done.
    /// </summary>
    public class Belrator_BTypeNoteBLL
    {
        /// <summary>
        /// Adds a pending note of LoginID on customer BTypeID_ (Comment is its title).
        /// </summary>
        public List<Model.JsonClass.ReturnList> InsertData(string DbName, string EditionName, string LoginID, string BTypeID_, string Content, string Comment)
        {
            string sql = "insert into Belrator_BTypeNote(NoteID,LoginID,BTypeID,Content,Comment,NoteDate,State,FinishID,FinishDate,FinishComment)"
                + " values(@NoteID,@LoginID,@BTypeID,@Content,@Comment,@NoteDate,'0','','','')";
            int rows = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, new SqlParameter[] {
                new SqlParameter("@NoteID", Guid.NewGuid().ToString("N")),
                new SqlParameter("@LoginID", LoginID ?? ""),
                new SqlParameter("@BTypeID", BTypeID_ ?? ""),
                new SqlParameter("@Content", Content ?? ""),
                new SqlParameter("@Comment", Comment ?? ""),
                new SqlParameter("@NoteDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) });
            return Result(rows);
        }

        /// <summary>
        /// Marks a pending note done by LoginID, with Comment as the closing remark.
        /// </summary>
        public List<Model.JsonClass.ReturnList> FinishData(string DbName, string EditionName, string LoginID, string NoteID, string Comment)
        {
            string sql = "update Belrator_BTypeNote set State='1',FinishID=@FinishID,FinishDate=@FinishDate,FinishComment=@FinishComment where NoteID=@NoteID and State='0'";
            int rows = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, new SqlParameter[] {
                new SqlParameter("@FinishID", LoginID ?? ""),
                new SqlParameter("@FinishDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                new SqlParameter("@FinishComment", Comment ?? ""),
                new SqlParameter("@NoteID", NoteID ?? "") });
            return Result(rows);
        }

        /// <summary>
        /// Notes written from BeginDate to EndDate, of writer UserID and customer BTypeID_ when
        /// given, in State ("-1" or empty for all), newest first.
        /// </summary>
        public DataTable GetBelrator_BTypeNote(string DbName, string EditionName, string LoginID, string BTypeID_, string BeginDate, string EndDate, string State, string UserID)
        {
            string sql = "select n.NoteID,n.LoginID,u.LoginName,n.BTypeID BTypeID_,b.FullName BTypeName,n.Content,n.Comment,n.NoteDate,n.State,n.FinishID,n.FinishDate,n.FinishComment"
                + " from Belrator_BTypeNote n left join btype b on b.typeid=n.BTypeID left join Belrator_User u on u.LoginID=n.LoginID"
                + " where SUBSTRING(n.NoteDate,1,10)>=@BeginDate and SUBSTRING(n.NoteDate,1,10)<=@EndDate"
                + " and (@UserID='' or n.LoginID=@UserID) and (@BTypeID='' or n.BTypeID=@BTypeID) and (@State='' or @State='-1' or n.State=@State) order by n.NoteDate desc";
            return DbQuery.Query(DbName, sql,
                new SqlParameter("@BeginDate", BeginDate ?? ""),
                new SqlParameter("@EndDate", EndDate ?? ""),
                new SqlParameter("@UserID", UserID ?? ""),
                new SqlParameter("@BTypeID", BTypeID_ ?? ""),
                new SqlParameter("@State", State ?? ""));
        }

        /// <summary>
        /// Success "1" when a row was written, else "0", as the attendance replies do.
        /// </summary>
        private static List<Model.JsonClass.ReturnList> Result(int rows)
        {
            return new List<Model.JsonClass.ReturnList> { new Model.JsonClass.ReturnList { Success = rows > 0 ? "1" : "0", MsgType = "", Detail = "" } };
        }
    }
}
