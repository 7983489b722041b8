/*
 * Reads right rows (Etypeid, RightID, RState, xiwamaxtime) from five related right tables on the
 * database that DbName selects. Each method builds one fixed SELECT and runs it through the helper
 * that SQLDBManger.getDbHelper returns. No state is kept between calls, so the methods can be
 * called in any order.
 */
using System.Text;
using System.Data;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    public class DbBelrator_PRight
    {
        #region  BasicMethod

        public DataSet GetCYList(string DbName, string typeid)
        {
            string strWhere = "";
            StringBuilder strSql = new StringBuilder();
            // The where 1=1 prefix lets further conditions be appended with and. Because strWhere
            // is empty here, every distinct row of the table comes back.
            strSql.Append("select distinct Etypeid,RightID,RState,xiwamaxtime FROM Belrator_PRight where 1=1 " + strWhere);
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        #endregion  BasicMethod


 
        public DataSet GetCYkTYPEList(string DbName, string typeid)
        {
            string strWhere = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select distinct Etypeid,RightID,RState,xiwamaxtime FROM Belrator_KRight where 1=1 " + strWhere);
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        public DataSet GetCYeTYPEList(string DbName, string typeid)
        {
            string strWhere = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select distinct Etypeid,RightID,RState,xiwamaxtime FROM Belrator_eRight where 1=1 " + strWhere);
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        public DataSet GetCYATYPEList(string DbName, string typeid)
        {
            string strWhere = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select distinct Etypeid,RightID,RState,xiwamaxtime FROM Belrator_ARight where 1=1 " + strWhere);
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        public DataSet GetCYsTYPEList(string DbName, string typeid)
        {
            string strWhere = "";
            StringBuilder strSql = new StringBuilder();
            // Grouping by all four selected columns gives the same rows as distinct alone: one row
            // per unique combination of the four values.
            strSql.Append("SELECT distinct Etypeid,RightID,RState,xiwamaxtime FROM Belrator_SRight GROUP BY Etypeid,RightID,RState,xiwamaxtime ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
    }
}
