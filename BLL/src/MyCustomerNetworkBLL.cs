using System;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// "My customer network" entries and the talks with those customers.
    /// </summary>
    public class MyCustomerNetworkBLL
    {
        /// <summary>
        /// Adds a row to Belrator_MyCustomerNetwork (TypeName goes to its Typeid column).
        /// </summary>
        public int Add(string DbName, Model.MyCustomerNetwork model)
        {
            // TypeName from the model goes into the Typeid column.
            string sql = "insert into Belrator_MyCustomerNetwork(billnumberid,loginid,loginname,customid,Person,customname,Typeid,tel,address,longitude,latitude,deleted,isstop)"
                + " values(@billnumberid,@loginid,@loginname,@customid,@Person,@customname,@Typeid,@tel,@address,@longitude,@latitude,@deleted,@isstop)";
            // Every null becomes "" so that each parameter is supplied. The exceptions are deleted
            // and isstop, which default to "0", so a new entry counts as active and not deleted
            // unless the model says otherwise.
            SqlParameter[] parameters = {
                new SqlParameter("@billnumberid", model.BillNumberID ?? ""),
                new SqlParameter("@loginid", model.LoginID ?? ""),
                new SqlParameter("@loginname", model.LoginName ?? ""),
                new SqlParameter("@customid", model.CustomID ?? ""),
                new SqlParameter("@Person", model.Person ?? ""),
                new SqlParameter("@customname", model.CustomName ?? ""),
                new SqlParameter("@Typeid", model.TypeName ?? ""),
                new SqlParameter("@tel", model.Tel ?? ""),
                new SqlParameter("@address", model.Address ?? ""),
                new SqlParameter("@longitude", model.Longitude ?? ""),
                new SqlParameter("@latitude", model.Latitude ?? ""),
                new SqlParameter("@deleted", model.Deleted ?? "0"),
                new SqlParameter("@isstop", model.Isstop ?? "0") };
            // This returns the affected row count: 1 when the row is written.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters);
        }

        /// <summary>
        /// Adds a row to Belrator_MyCustomerCommunicate.
        /// </summary>
        public int MyCustomerCommunicateAdd(string DbName, Model.MyCustomerCommunicate model)
        {
            // Date is stored as the text given, and a null becomes "". CusName from the model
            // fills CustomName.
            string sql = "insert into Belrator_MyCustomerCommunicate(LoginID,CustomName,tel,Content,Person,Date) values(@LoginID,@CustomName,@tel,@Content,@Person,@Date)";
            SqlParameter[] parameters = {
                new SqlParameter("@LoginID", model.LoginID ?? ""),
                new SqlParameter("@CustomName", model.CusName ?? ""),
                new SqlParameter("@tel", model.Tel ?? ""),
                new SqlParameter("@Content", model.Content ?? ""),
                new SqlParameter("@Person", model.Person ?? ""),
                new SqlParameter("@Date", model.Date ?? "") };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters);
        }
    }
}
