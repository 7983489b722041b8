using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Expense report: account lines (dlya) of the bills (DlyNdx) in a date range, per account.
    /// </summary>
    public class GetCostReport
    {
        /// <summary>
        /// One page of the amount per leaf account under ATypeID_ (all accounts when empty), of
        /// salesperson ETypeID_ when given and not "00000", in the branches STypeID_, not
        /// red-reversed, largest first. A user other than "00000" whose account flag (ANum)
        /// is not "1" sees only the accounts granted in Belrator_ARight.
        /// </summary>
        public DataTable GetList(string DbName, string EditionName, string STypeID_, string BeginDate, string EndDate, string ETypeID_, string ATypeID_, string CountNub, string LoginID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            string PNum = "1", BNum = "1", KNum = "1", ANum = "1", SNum = "1", ENum = "1";
            phoneinterfaceversion.getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            List<SqlParameter> parameters = new List<SqlParameter> {
                new SqlParameter("@BeginDate", BeginDate ?? ""),
                new SqlParameter("@EndDate", EndDate ?? ""),
                new SqlParameter("@ATypeID", ATypeID_ ?? ""),
                new SqlParameter("@ETypeID", ETypeID_ ?? ""),
                new SqlParameter("@LoginID", LoginID ?? ""),
                new SqlParameter("@ANum", ANum ?? "") };
            string sql = "select a.TypeID ATypeID_,a.FullName ATypeName,CAST(SUM(ISNULL(da.total,0)) AS DECIMAL(18,2)) Total"
                + " from dlya da inner join DlyNdx dn on dn.vchcode=da.vchcode inner join atype a on a.typeid=da.atypeid"
                + " where a.deleted<>1 and a.sonnum='0' and da.[date]>=@BeginDate and da.[date]<=@EndDate and dn.redold='F'"
                + " and LEFT(da.atypeid,LEN(@ATypeID))=@ATypeID and (@ETypeID in ('','00000') or dn.EtypeId=@ETypeID)"
                + " and (@ANum='1' or @LoginID='00000' or exists(select 1 from Belrator_ARight r where r.Etypeid=@LoginID and r.RightID=a.TypeID))"
                + DbQuery.Prefix("da.BranchID", "@branch", STypeID_, parameters)
                + " group by a.TypeID,a.FullName order by Total desc";
            return PageData.Page(DbQuery.Query(DbName, sql, parameters.ToArray()), CountNub);
        }
    }
}
