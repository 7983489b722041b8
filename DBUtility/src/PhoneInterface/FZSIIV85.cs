/*
 * Totals expense accounts for one database: each leaf Atype account under two fixed type-id
 * prefixes gets ttl00 plus total summed into a Total column, optionally sorted by that total.
 * Unless the user id is "00000" or the power value is "1", accounts are limited to those with a
 * Belrator_ARight row for the user.
 */
using System;
using System.Data;
using System.Text;
using DBUtility.DBManager;
using System.Data.SqlClient;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 商城接口
    /// </summary>
    internal class FZSIIV85 : FZSIIV30
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原值</param>
        /// <returns></returns>
        private static string SqlSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 已实现

        /// <summary>
        /// 费用统计
        /// </summary>
        /// <param name="DbName">连接数据</param>
        /// <param name="SortID">排序</param>
        /// <param name="STypeID_">部门</param>
        /// <param name="ATypeID_">费用</param>
        /// <param name="ANum">查询参数</param>
        /// <param name="UserID">用户名</param>
        /// <returns></returns>
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // ANum here is the method parameter, which hides any field of that name. The caller's
            // ANum is therefore replaced by whatever getUserPower writes before it is tested
            // below.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            StringBuilder strSql = new StringBuilder();
            string StrSort = "";
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    StrSort = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    StrSort = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
            }
            string StrAtypeTable2 = "";
            string StrAtypetest1 = "";
            // User "00000" and a power value of "1" both leave the account list unrestricted.
            if (UserID == "00000")
            {

            }
            else
            {
                if (ANum == "1")
                {
                    StrAtypeTable2 = "    ";
                }
                else
                {
                    // Because the where clause requires wa.Etypeid to equal the user, this left
                    // join keeps only accounts that have a rights row for that user.
                    StrAtypeTable2 = "  left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on A.TypeID=wa.RightID ";
                    StrAtypetest1 = " and wa.Etypeid='" + SqlSafe(UserID) + "'  ";
                }
            }

            strSql.Append("  Select A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,  ");
            // Total is the sum of ttl00 plus total, with 0 when null, returned as decimal(18,2).
            strSql.Append("  Cast( CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0)  ");
            strSql.Append("  THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            strSql.Append("  ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            // Only leaf accounts, where sonnum is '0', under the two type-id prefixes are listed.
            strSql.Append("END as decimal(18,2)) as Total From Atype A  " + StrAtypeTable2 + " where a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' )  " + StrAtypetest1 + "");
            strSql.Append("Group By A.TypeID,A.ParID,A.Sonnum,A.FullName " + StrSort);
            DataTable dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            return dt;
        }
        #endregion
    }
}
