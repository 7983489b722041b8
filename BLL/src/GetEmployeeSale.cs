using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Sales per salesperson (GetInfoList.GetEmployeeSaleReport), from the sale lines the other
    /// sale reports count (DlyData: sale voucher types, not red-reversed, 222/224 only when used).
    /// </summary>
    public class GetEmployeeSale
    {
        /// <summary>
        /// One page of quantity, amount and gross profit per salesperson group: the salespeople
        /// under ETypeID_ grouped j (radAccessory_) characters below it; for the root "00000"
        /// with j 0, the top-level salespeople. PTypeID_, BTypeID_ and KTypeID_ narrow by prefix
        /// when given and not "00000". PNum..ENum are the rights flags used when the user has
        /// no Employee row ("1": unrestricted); user "00000" is never restricted.
        /// SortID 1/2 quantity desc/asc, 3/4 amount desc/asc, otherwise by salesperson.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string PTypeID_, string ETypeID_, string BTypeID_, string KTypeID_, string CountNub, string LoginID, int radAccessory_, string PNum, string BNum, string KNum, string ENum, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            string ANum = "1";
            string SNum = "1";
            phoneinterfaceversion.getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            List<SqlParameter> parameters = new List<SqlParameter> {
                new SqlParameter("@ETypeID", string.IsNullOrEmpty(ETypeID_) ? "00000" : ETypeID_),
                new SqlParameter("@j", radAccessory_),
                new SqlParameter("@BeginDate", BeginDate ?? ""),
                new SqlParameter("@EndDate", EndDate ?? ""),
                new SqlParameter("@PTypeID", PTypeID_ ?? ""),
                new SqlParameter("@BTypeID", BTypeID_ ?? ""),
                new SqlParameter("@KTypeID", KTypeID_ ?? ""),
                new SqlParameter("@LoginID", LoginID ?? ""),
                new SqlParameter("@PNum", PNum ?? ""),
                new SqlParameter("@BNum", BNum ?? ""),
                new SqlParameter("@KNum", KNum ?? ""),
                new SqlParameter("@ENum", ENum ?? "") };
            string sql = "select t.ETypeID,e.FullName EFullName,t.Qty,t.Total,t.MTotal from ("
                + " select LEFT(S.EtypeId,LEN(@ETypeID)+@j) ETypeID,CAST(SUM(-S.Qty) AS DECIMAL(18,2)) Qty,CAST(SUM(-S.Tax_Total) AS DECIMAL(18,2)) Total,CAST(SUM(-S.Total)-SUM(-S.CostTotal) AS DECIMAL(18,2)) MTotal"
                + " from DlyData S where S.[date]>=@BeginDate and S.[date]<=@EndDate and S.Redold='F' and S.vchtype IN (11,12,24,45,100,222,224) and (S.Vchtype NOT IN (222,224) OR S.usedtype='1')"
                + " and (@ETypeID='00000' or S.EtypeId like @ETypeID+'%')"
                + " and (@PTypeID in ('','00000') or S.PtypeId like @PTypeID+'%') and (@BTypeID in ('','00000') or S.BtypeId like @BTypeID+'%') and (@KTypeID in ('','00000') or S.KtypeId like @KTypeID+'%')"
                + DbQuery.Prefix("S.BranchID", "@branch", STypeID_, parameters)
                + Right("PNum", "Belrator_PRight", "S.PtypeId") + Right("BNum", "Belrator_BRight", "S.BtypeId") + Right("KNum", "Belrator_KRight", "S.KtypeId") + Right("ENum", "Belrator_ERight", "S.EtypeId")
                + " group by LEFT(S.EtypeId,LEN(@ETypeID)+@j)) t left join employee e on e.typeid=t.ETypeID" + Order(SortID);
            DataTable dt = DbQuery.Query(DbName, sql, parameters.ToArray());
            return PageData.Page(dt, CountNub);
        }

        /// <summary>
        /// Lines the user may see for one kind of record: all when the flag is "1" or the user is
        /// "00000", otherwise those whose record the user holds a right to in the table.
        /// </summary>
        private static string Right(string flag, string table, string column)
        {
            return " and (@" + flag + "='1' or @LoginID='00000' or exists(select 1 from " + table + " r where r.Etypeid=@LoginID and r.RightID=" + column + "))";
        }

        private static string Order(string SortID)
        {
            switch ((SortID ?? "").Trim())
            {
                case "1": return " order by t.Qty desc";
                case "2": return " order by t.Qty asc";
                case "3": return " order by t.Total desc";
                case "4": return " order by t.Total asc";
                default: return " order by t.ETypeID";
            }
        }
    }
}
