using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Lines of the phone's bills, kept in Belrator_BillIndex_List.
    /// </summary>
    public class Belrator_BillIndex_List
    {
        public int Add(string EditionName, string DbName, Model.Belrator_BillIndex_List belrator_BillIndex_List)
        {
            return DbQuery.Insert(DbName, "Belrator_BillIndex_List", belrator_BillIndex_List);
        }

        public bool Exists(string DbName, string sndex)
        {
            // True when the bill has at least one line.
            return DbQuery.Exists(DbName, "select top 1 BillNumberID from Belrator_BillIndex_List where BillNumberID=@BillNumberID", DbQuery.Param("@BillNumberID", sndex));
        }

        public bool Delete(string DbName, string sndex)
        {
            // Removes every line of the bill; true when at least one was removed.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from Belrator_BillIndex_List where BillNumberID=@BillNumberID", new SqlParameter[] { DbQuery.Param("@BillNumberID", sndex) }) > 0;
        }
    }
}
