using System;
using System.Data;
using System.Linq;
using System.Text;
using DBUtility;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    public class RalmevelBtype
    {
        #region 往来单位下载

        /// <summary>
        /// 单位使用权限表
        /// </summary>
        /// <returns></returns>
        public DataSet Belrator_DealersSRightDealers(string DbName, string typeid)
        {
            string sql1 = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM Belrator_DealersSRight where 1=1 " + sql1);

            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// <summary>
        /// 单位使用权限表
        /// </summary>
        /// <returns></returns>
        public DataSet BelratorDealersARightDealers(string DbName, string typeid)
        {
            string sql1 = "";
            StringBuilder strSql = new StringBuilder();
            // Distinct drops rows that repeat across all four selected columns.
            strSql.Append("select distinct Etypeid,RightID,RState,xiwamaxtime FROM Belrator_DealersARight where 1=1 " + sql1);
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// <summary>
        /// 获取往来单位权限表
        /// </summary>
        /// <returns></returns>
        public DataSet BelratorDealersPRightGetCYList(string DbName, string typeid)
        {
            string sql1 = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select distinct Etypeid,RightID,RState,xiwamaxtime FROM Belrator_DealersPRight where 1=1 " + sql1);

            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());

        }

        /// <summary>
        /// 获取系统资料表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataSet GetBelrator_DealersSysdataListDealers(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // SysValues comes back as the column SysValue.
            strSql.Append(" Select SysID,TypeClass,SysValues SysValue,ValueType, TypeName,FullName,TypeValues,Comment,xiwamaxtime  From Belrator_DealersSysdata    ");

            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// <summary>
        /// 单位级次权限
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataSet BelratorDealersUserlimitGetCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // strWhere is used as the lower bound on xiwamaxtime, not as a where clause. A null
            // value makes SqlEscape return null, which concatenates as empty, giving
            // xiwamaxtime>''.
            strSql.Append("Select * From  Belrator_DealersUserlimit where  xiwamaxtime>'" + SqlEscape(strWhere) + "'");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());

        }

        /// <summary>
        /// 获取系统资料表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataSet GetBelratorSysdataCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" Select SysID,TypeClass,SysValues SysValue,ValueType, TypeName,FullName,TypeValues,Comment,xiwamaxtime  From Belrator_Sysdata    ");

            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataSet GebelratorusertCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // SysType is returned under the column name SysID, so readers of the result must use
            // SysID. Rows with SysType '8' are never returned.
            strSql.Append(" Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime    From Belrator_User Where     SysType<>'8' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// <summary>
        /// 获取商品单位信息
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataSet GetBelratorUnitsCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // strWhere is used as the xiwamaxtime lower bound. Matching rows need a strictly later
            // value.
            strSql.Append(" Select  NUM,UNITID_,USERCODE,FULLNAME,COMMENT,XIWAMAXTIME FROM Belrator_Units WHERE   xiwamaxtime>'" + SqlEscape(strWhere) + "'  ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }



        /// <summary>
        /// 获取Btype仓库
        /// </summary>
        /// <param name="xiwamaxtime"></param>
        /// <returns></returns>
        public DataSet GetAllCYLodeList(string DbName, string xiwamaxtime)
        {
            string strWhere = "";
            // Trim throws on a null argument. An empty or all-blank value adds no filter, so every
            // row of the table is returned.
            if (xiwamaxtime.Trim() != "")
            {
                // Strictly greater than, so rows whose xiwamaxtime equals the passed value are
                // left out of the result.
                strWhere = " and xiwamaxtime>'" + SqlEscape(xiwamaxtime) + "' ";
            }
            // The constant 1=1 lets the optional " and ..." clause be appended as it is, whether
            // or not it is present.
            string strWhere1 = " select Num,UserCode,FullName,Comment,ETypeId,Date,xiwamaxtime from belrator_btypelode where 1=1 " + strWhere;
            return SQLDBManger.getDbHelper(DbName).Query(strWhere1.ToString());
        }


        /// <summary>
        /// 获取客户自编码
        /// </summary>
        /// <param name="xiwamaxtime"></param>
        /// <returns></returns>
        public DataSet GetAllCYCusLodeList(string DbName, string xiwamaxtime)
        {
            string strWhere = "";
            if (xiwamaxtime.Trim() != "")
            {
                // Strictly greater than, so rows whose xiwamaxtime equals the passed value are
                // left out of the result.
                strWhere = " and xiwamaxtime>'" + SqlEscape(xiwamaxtime) + "' ";
            }

            string strWhere1 = " select Num,Btypeid,Lodeid,MonSignNum,loginid, xiwamaxtime,Deleted from Belrator_BtypeCusLode where 1=1 " + strWhere;
            return SQLDBManger.getDbHelper(DbName).Query(strWhere1.ToString());
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one SQL string literal, e.g. O'Brien
        /// becomes O''Brien. A null input comes back as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }



        #endregion

        #region 往来单位业务权限下载
        /// <summary>
        /// 获取往来单位权限表
        /// </summary>
        /// <returns></returns>
        public DataSet GetwltbrightCYList(string DbName, string typeid)
        {
            string sql1 = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select distinct Etypeid,RightID,RState,xiwamaxtime  FROM Belrator_BRight  where 1=1 " + sql1);

            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());

        }
        #endregion
    }
}
