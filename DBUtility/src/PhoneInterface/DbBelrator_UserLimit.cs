namespace DBUtility.PhoneInterface
{
    using DBUtility.DBManager;
    using System;
    using System.Data;
    using System.Text;

    public class DbBelrator_UserLimit
    {

        /// <summary>
        /// Returns belrator_userlimit rows whose xiwamaxtime is later than strWhere. strWhere is a
        /// value, not a clause. Null is sent as an empty string and single quotes are doubled.
        /// </summary>
        public DataSet GetCYList(string DbName, string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Select * From  belrator_userlimit where 1=1  and xiwamaxtime>'" + (strWhere ?? string.Empty).Replace("'", "''") + "'");
            return SQLDBManger.getDbHelper(DbName).Query(builder.ToString());
        }

        public DataSet GetPriceCYList(string DbName, string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Select LoginId,xiwamaxtime,PriceType From  Belrator_UserPriceLimit where  xiwamaxtime>'" + (strWhere ?? string.Empty).Replace("'", "''") + "'");
            return SQLDBManger.getDbHelper(DbName).Query(builder.ToString());
        }
    }
}
