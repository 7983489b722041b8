/*
 * Serves incremental reads for promotion, customer-type, visit-plan, branch, favourites,
 * user-right and GPS tables. Most methods take a timestamp string and return only rows whose
 * xiwamaxtime is greater than it, so passing the largest xiwamaxtime already held returns only
 * newer rows. Each method builds one SELECT, puts its text argument through SqlText, and runs the
 * query on the helper that DbName selects. GetCYList returns the whole auto-sign table without any
 * filter, and the GPS method compares a numeric xiwamaxnumber on BType instead of a timestamp. No
 * state is kept between calls.
 */
using System.Text;
using System.Data;
using System.Globalization;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 数据访问类:Belrator_PromoBtype
    /// </summary>
    public class DbBelrator_PromoBtype
    {
        /// <summary>
        /// Doubles every single quote so the value stays inside the surrounding '...' literal, for
        /// example a'b becomes a''b. A null argument becomes an empty string instead of throwing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #region  BasicMethod

        /// <summary>
        /// Returns every row of belrator_autosignset with no filter.
        /// </summary>
        public DataSet GetCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT num,billnumberid,signbegindate,signenddate,signweeks,loginname,loginid,xiwamaxtime FROM belrator_autosignset    ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        public DataSet GetBelratorPromoEtypeCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // Rows must satisfy both conditions: type '0' and a later xiwamaxtime. The comparison
            // is against a quoted string, so the database converts or compares the argument as
            // text.
            strSql.Append("select nub,billnumberid,etypeid,xiwamaxtime from Belrator_PromoEtype  WHERE type='0' and xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        public DataSet GetBelratorPromoPtypeCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select nub,billnumberid,price,unitid,unitname,comment,ptypeid,qty,xiwamaxtime from Belrator_PromoPtype  WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        public DataSet GetBelratorPromoRuleCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select Nub,BillNumberID,billcode,PromoName,PromoType,Loginid,CreateDate,StartDate,EndDate,PromoDays,PromoDayDetail,StartTime,EndTime,PromoPtypeQty,Commet,deleted,isstop,xiwamaxtime  from Belrator_PromoRule  WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        public DataSet GetBelratorPromoRulelistCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select Nub,BillNumberID,PromoPrice,BuyCoditionQty,GiftId,GiftUsercode,GiftFullname,GiftQty,Commet,unitname,unitid,xiwamaxtime  from Belrator_PromoRule_list   WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        public DataSet GetBelratorPromoStockCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // Like the promo etype query, this returns only type '0' rows that are newer than the
            // given xiwamaxtime.
            strSql.Append(" select Nub,BillNumberID,KtypeID,xiwamaxtime  from Belrator_PromoStock WHERE type='0' and xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        #region 客户类型
        public DataSet GetBelratorCustomerSetTypeCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select TypeId_,fullname,TypeImage,comment,deleted,obligate1,xiwamaxtime From Belrator_CustomerSetType   WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// 获取客户关系类型
        public DataSet GetBelratorCustomerUnionTypeCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select BTypeid,TypeID,comment,obligate1,xiwamaxtime From Belrator_CustomerUnionType   WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        #endregion

        #region 拜访计划
        /// <summary>
        /// The typeid argument serves as the lower xiwamaxtime bound, the same role strWhere plays
        /// in the other methods.
        /// </summary>
        public DataSet GetBelratorEmBaiCusPlanCYList(string DbName, string typeid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT NUM,BillId,ETypeid,Name,ETypeName,BillDate,comment,deleted,isstop,xiwamaxtime FROM Belrator_EmBaiCusPlan where xiwamaxtime>'" + SqlText(typeid) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        public DataSet GetBelratorEmBaiCusPlanlistCYList(string DbName, string typeid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select NUM,BillId,Customerid,CustomerName,comment,deleted,isstop,image,xiwamaxtime from Belrator_EmBaiCusPlan_list where xiwamaxtime>'" + SqlText(typeid) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        #endregion
        #region 分店
        public DataSet GetBelratorPtypeClassCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select nub,classname,classtype,comment,deleted,isstop,xiwamaxtime from  Belrator_PtypeClass   WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        /// 获取收藏夹表
        public DataSet GetPtypeCollectionCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select nub,LoginId,Ptypeid_,Createdate,xiwamaxtime from Belrator_PtypeCollection   WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        #endregion
        #region 权限
        #region   登陆人权限
        public DataSet GetBelratorUserRightCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // Returns user-right rows newer than the given xiwamaxtime, using the same quoting as
            // the other timestamp filters.
            strSql.Append("Select Num,LoginID,RightID,xiwamaxtime   From Belrator_UserRight   WHERE xiwamaxtime>'" + SqlText(strWhere) + "' ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        #endregion
        #endregion

        #region  GPS定位
        public DataSet GetBelratorLatitudeCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // The argument must be integer text. Surrounding blanks are trimmed, so " 42 " parses
            // to 42. A null argument throws at Trim, non-numeric text throws FormatException, and
            // values outside the long range throw OverflowException. Parsing first means only the
            // formatted number reaches the SQL text.
            long maxNumber = long.Parse(strWhere.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            // Continuing the example, the query ends in b.xiwamaxnumber>42. The WHERE tests BType
            // columns, so Latitude rows without a matching BType have null there and are dropped.
            strSql.Append(" select btypeid,Longitude,Latitude,xiwamaxtime from  Belrator_Latitude a  left join  BType b ON a.Btypeid=b.typeId WHERE TypeID<>'00000' and deleted='0' and b.xiwamaxnumber>" + maxNumber.ToString(CultureInfo.InvariantCulture));
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }
        #endregion
        #endregion
    }
}
