using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// The members every edition overrides, the permission flags that getUserPower fills, and the
    /// jobs that all editions share: bill approval (AuditingBill), sale summaries (DlyData), batch
    /// stock (GoodsStocks), report rights (Belrator_UserLimit) and the customer change requests
    /// that the phone uploads (Belrator_UpdateCustomer, Belrator_Latitude, Belrator_BtypeCusLode).
    /// </summary>
    public abstract partial class BasePhoneInterface
    {
        /// <summary>
        /// Permission flags of the last getUserPower call: "1" limits the report to the rows in
        /// the user's Belrator_?Right table, anything else shows all rows.
        /// </summary>
        public string PNum = "0";
        /// <summary>
        /// The same rule holds for the other report dimensions; several report methods take these
        /// as their PNum, BNum, KNum, ANum or ENum arguments. The values stay on this instance, "0"
        /// until getUserPower runs.
        /// </summary>
        public string BNum = "0";
        public string KNum = "0";
        public string ANum = "0";
        public string SNum = "0";
        public string ENum = "0";

        /// <summary>
        /// Edition-specific members: every concrete edition class must implement all of these.
        /// </summary>
        public abstract string AddBtype(string DbName, string editionname, string Parid, string UserCode, string FullName, string TelAndAddress, string LinkMan1, string LinkMobile1, string LinkTel1, string LinkComment1, string pricetype, string ETypeID, string UpdateReason, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string loginid, string GatherBTypeID, string NamePY, string STypeID);
        public abstract bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName);
        public abstract DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_, string UserID, ref DataTable dtTotal);
        public abstract DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID);
        public abstract DataTable GetBelratorLatitudeCYList(string DbName, string strWhere);
        public abstract DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero);
        public abstract DataTable GetBTypeAPTotalReport(string DbName, string STypeID_, string BTypeID_, int j, string CountNub, string UserId, string BNum, string isShowAPZero, string isShowARZero);
        public abstract DataTable GetBTypeCYList(string DbName, string strWhere);
        public abstract DataTable GetBTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string PNum, string BNum, string DTypeID_, string ENum, int NotZreo);
        public abstract DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID);
        public abstract DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID);
        public abstract DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_);
        public abstract DataTable GetColorCYList(string DbName, string strWhere);
        public abstract DataTable GetCustomerList(string DBName, string loginid, string parid, string usercode, string fullname, string tel, string py);
        public abstract DataTable GetCYListDealers(string DbName, string strWhere);
        public abstract DataTable GetDealersBTypeAPTotalLinearReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId);
        public abstract DataTable GetDealersBTypeAPTotalReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId);
        public abstract DataTable GetDealersBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_);
        public abstract DataTable GetDepartmentList(string DBName, string loginid, string Parid);
        public abstract DataTable GetEmployeeList(string DBName, string loginid, string parid);
        public abstract DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_);
        public abstract DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode);
        public abstract DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum);
        public abstract DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum);
        public abstract DataTable GetFZStockAreaDetailReportList(string DbName, string LoginID, string STypeID_, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, ref DataTable kdt, ref DataTable dts);
        public abstract DataTable GetFZStockAreaReportList(string DbName, string LoginID, string STypeID_, string KTypeID_, string PTypeID_, int j, ref DataTable kdt, ref DataTable dts);
        public abstract DataTable GetFZVipCardConsumptionDetail(string DBName, string LoginID, string BillType, string BillID);
        public abstract DataTable GetGetBillCodeFromGrasp(string DbName, string LoginID, string nWork, string BillType, string oldBillCode, string BillDate);
        public abstract bool GetIfAudit(string DbName, string ETypeID_);
        public abstract DataTable GetKTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KNum, int NotZreo);
        public abstract DataTable GetLinearList(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int j, string UserId, string DbName, int NotZreo);
        public abstract DataSet GetListBySignType(string DbName, string strWhere, string SignType);
        public abstract DataTable GetListFZ(string DbName, string editionname, string stypeid, string StartTime, string EndTime, string type, string LoginID, ref DataTable atypeDt, ref DataTable dts);
        public abstract DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal);
        public abstract DataTable GetPhotoList(string DbName, string bdate, string edate, string imagetype, string userid, string btypeid, string sortid);
        public abstract DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID);
        public abstract DataTable GetProcurementDetailStat(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId);
        public abstract DataTable GetProcurementGoodsStat(string DbName, string BeginDate, string EndDate, string PTypeID_, string BTypeID_, string ETypeID, string KTypeID_, string STypeID_, string DTypeID_, int j, string UserId);
        public abstract DataTable GetProcurementSupplierStat(string DbName, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string DTypeID_, int j, string UserId);
        public abstract DataTable GetPTypeBarCodeCYList(string DbName, string strWhere);
        public abstract DataTable GetPTypeCYList(string DbName, string strWhere);
        public abstract DataTable GetPtypeList(string DBName, string loginid, string Parid, string UserCode, string FullName, string PY, string Stand, string Type);
        public abstract DataTable GetPTypeUnitCYList(string DbName, string strWhere);
        public abstract DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal);
        public abstract DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum);
        public abstract DataTable GetSaleOrderPTypeDetailReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt);
        public abstract DataTable GetSaleOrderPTypeSumReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt);
        public abstract DataTable GetSIZECYList(string DbName, string strWhere);
        public abstract DataTable GetSizeGroupCYList(string DbName, string strWhere);
        public abstract DataTable GetSizeGroupRelationCYList(string DbName, string strWhere);
        public abstract DataTable GetStockList(string DBName, string loginid, string parid);
        public abstract DataTable GetStockReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int j, string UserId, int NotZreo);
        public abstract DataTable GetSTypeList(string DBName, string loginid, string parid);
        public abstract DataTable GetVipCard(string DbName, string VipCardCode, string VipCardName, string VipCardPhone, string BeginDate, string EndDate, string STypeID_, string CardType, string CardZT);
        public abstract DataTable GetVipCardBirthday(string DbName, string STypeID_, string BeginDate, string EndDate);
        public abstract DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone);
        public abstract DataTable GetVipCardRecharge(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate);
        public abstract DataTable GetWeifang(string ename, string edate, string DbName);
        public abstract DataTable GetXuyifang(string ename, string edate, string DbName);
        public abstract bool ifDataTrue(string DbName, string billnumberid, string BillTypeID);
        public abstract bool IfEXistsBillcode(string DbName, string billnumberid, string billtypeid);
        public abstract bool ifoverExists(string DbName, string billtypeid, string vchcode);
        public abstract bool ifusedExists(string DbName, string billtypeid, string vchcode);
        public abstract bool ifztExists(string DbName, string billtypeid, string vchcode);
        public abstract string images(string DbName, string ptypeid);
        public abstract string InsertPtype(string DbName, string BelratorValue);
        public abstract string InsertVipCard(string DbName, Model.InsertVip back);
        public abstract DataTable JsonGetGuihua(string DbName, string ename, string bdate, string edate);
        public abstract string UpdatePtype(string DbName, string BelratorValue);
        public abstract string UpdatePtypeFZ(string DbName, string BelratorValue);

        /// <summary>
        /// Only FZSIIV80 has the card recharge procedure; every other edition answers "false".
        /// </summary>
        public virtual string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode)
        {
            // The string "false", not a bool; callers read the text.
            return "false";
        }

        #region 审核
        /// <summary>
        /// Audit history of one bill (AuditingBill rows of the bill, newest first): BillDate,
        /// Audstate ("1" passed, "-1" refused, "0" waiting), ETypeid and FullName of the auditor,
        /// AudExp.
        /// </summary>
        public virtual DataTable GetBillDateorPerson(string DbName, string STypeID_, string BillTypeID, string Etypeid, string Billid)
        {
            StringBuilder strSql = new StringBuilder();
            // Style 120 fits "yyyy-mm-dd hh:mi:ss" into 19 characters; IfAudit is cast to text so
            // the phone receives "1", "-1" or "0". Only rows with BillIndexType '1' count.
            strSql.Append(" select CONVERT(varchar(19),AB.AuditDate,120) BillDate,cast(AB.IfAudit as varchar(10)) Audstate,isnull(AB.ETypeID,'') ETypeid,isnull(e.FullName,'') FullName,isnull(AB.AudExplain,'') AudExp ");
            // Left join: an auditor who is missing from employee still gives a row, with FullName
            // ''.
            strSql.Append(" from AuditingBill AB left join employee e on AB.ETypeID=e.TypeId ");
            strSql.Append(" where AB.VchCode=@VchCode and AB.BillIndexType='1' order by AB.AuditDate desc ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString(), new SqlParameter("@VchCode", Billid ?? "")).Tables[0];
        }

        /// <summary>
        /// The bill's own date and the employee who made it (FullName, and EFullName for the
        /// editions that read that column).
        /// </summary>
        public virtual DataTable GetSplit(string DbName, string STYPEID_, string OperatorId, string BillNumberId, string BillIndexType, string jj)
        {
            StringBuilder strSql = new StringBuilder();
            // varchar(10) cuts style 121 to "yyyy-mm-dd". FullName and EFullName carry the same
            // value, so either column name works.
            strSql.Append(" select CONVERT(varchar(10),a.date,121) BillDate,isnull(e.fullname,'') FullName,isnull(e.fullname,'') EFullName ");
            strSql.Append(" from dlyndx a left join employee e on a.etypeid=e.TypeId where a.vchcode=@vchcode ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@vchcode", BillNumberId ?? ""));
            // The voucher type filter applies only when BillIndexType is given; otherwise every
            // voucher with that code is returned.
            if (!string.IsNullOrEmpty(BillIndexType))
            {
                strSql.Append(" and a.vchtype=@vchtype ");
                parameters.Add(new SqlParameter("@vchtype", BillIndexType));
            }
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString(), parameters.ToArray()).Tables[0];
        }

        /// <summary>
        /// Reason and state text of the bill's audit rows.
        /// </summary>
        public virtual DataTable IsAndits(string DbName, string STypeID_, string OperatorId, string BillNumberId, string BillTypeID)
        {
            StringBuilder strSql = new StringBuilder();
            // Audit states other than 0, 1 and -1 show as ''.
            strSql.Append(" select isnull(AB.AudExplain,'') Reason, CASE AB.IfAudit WHEN 0 THEN '待审核' WHEN 1 THEN '审核通过' WHEN -1 THEN '审核未通过' ELSE '' END Auditing ");
            strSql.Append(" from AuditingBill AB where AB.VchCode=@VchCode and AB.BillIndexType='1' order by AB.AuditDate desc ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString(), new SqlParameter("@VchCode", BillNumberId ?? "")).Tables[0];
        }

        /// <summary>
        /// Records the auditor's decision on a waiting bill: AudStat "1" passes it, any other value
        /// refuses it. False when the bill has no waiting audit row.
        /// </summary>
        public virtual bool GetReview(string DbName, string STypeID_, string OperatorId, string nBillID, string AudStat, string AudExplain, string BillIndexType, string strReturnBillCode)
        {
            // "IfAudit=0" limits the change to waiting rows, so a second decision on the same bill
            // updates nothing and returns false. AuditDate comes from the database server clock.
            string sql = " update AuditingBill set IfAudit=@IfAudit,ETypeID=@ETypeID,AudExplain=@AudExplain,AuditDate=getdate() where VchCode=@VchCode and BillIndexType='1' and IfAudit=0 ";
            SqlParameter[] parameters = {
                new SqlParameter("@IfAudit", (AudStat ?? "").Trim() == "1" ? 1 : -1),
                new SqlParameter("@ETypeID", OperatorId ?? ""),
                new SqlParameter("@AudExplain", AudExplain ?? ""),
                new SqlParameter("@VchCode", nBillID ?? "") };
            // True when at least one row changed; several waiting rows of one bill would all
            // receive the same decision.
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters) > 0;
        }

        /// <summary>
        /// Reverses the audit (the inverse of GetReview): the bill's audited row goes back to
        /// waiting, by the operator. False when the bill has no audited row.
        /// </summary>
        public virtual bool IsAudit(string DbName, string STypeID_, string OperatorId, string BillNumberId, string BillTypeID)
        {
            // AudExplain is kept, and ETypeID becomes the operator who reversed the audit. A bill
            // that is already waiting is not changed and gives false.
            string sql = " update AuditingBill set IfAudit=0,ETypeID=@ETypeID,AuditDate=getdate() where VchCode=@VchCode and BillIndexType='1' and IfAudit<>0 ";
            SqlParameter[] parameters = {
                new SqlParameter("@ETypeID", OperatorId ?? ""),
                new SqlParameter("@VchCode", BillNumberId ?? "") };
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters) > 0;
        }

        /// <summary>
        /// Bills waiting for audit (IfAudit 0), or in the state AudState names when it is given.
        /// </summary>
        public virtual DataTable IsNoApproved(string DbName, string STypeID_, string EditionName, string OperatorId, string StartDate, string EndDate, string BillCode, string BillTypeID, string Comment, string AudState)
        {
            // noState is fixed SQL text; a non-empty AudState replaces it, so this list can also
            // show passed or refused bills.
            return GetAuditBillList(DbName, STypeID_, StartDate, EndDate, BillCode, BillTypeID, Comment, " and AB.IfAudit=0 ", AudState);
        }

        /// <summary>
        /// Bills whose audit is done (passed or refused), or in the state IfAudit names when it is
        /// given.
        /// </summary>
        public virtual DataTable IsApproved(string DbName, string STypeID_, string OperatorId, string StartDate, string EndDate, string BillCode, string BillTypeID, string Comment, string IfAudit)
        {
            // Likewise, a non-empty IfAudit replaces the "<>0" filter.
            return GetAuditBillList(DbName, STypeID_, StartDate, EndDate, BillCode, BillTypeID, Comment, " and AB.IfAudit<>0 ", IfAudit);
        }

        /// <summary>
        /// Bills with an audit row, in the columns the approval lists read. Empty filters are left
        /// out; STypeID_ is a comma list of branch prefixes. IfAudit, when given, is the audit state
        /// to list; otherwise the constant filter noState applies.
        /// </summary>
        private DataTable GetAuditBillList(string DbName, string STypeID_, string StartDate, string EndDate, string BillCode, string BillTypeID, string Comment, string noState, string IfAudit)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The caller's state value is bound as @IfAudit; only the constant noState text is
            // inlined into the SQL.
            string state = noState;
            if (!string.IsNullOrEmpty(IfAudit))
            {
                state = " and AB.IfAudit=@IfAudit ";
                parameters.Add(new SqlParameter("@IfAudit", IfAudit));
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select a.vchcode BillNumberID,CONVERT(varchar(10),a.date,121) BillDate,a.number BillCode,a.vchtype BillType,v.name BillTypeName,a.total Totalmoney, ");
            strSql.Append(" isnull(a.summary,'') comment,isnull(AB.AudExplain,'') explain,isnull(e.fullname,'') Efullname,isnull(ck.fullname,'') CheckeName,a.etypeid ETypeId, ");
            strSql.Append(" a.btypeid Btypeid,a.btypeid DealBTypeId,isnull(b.fullname,'') BType,cast(AB.IfAudit as varchar(10)) AudType,'1' BillIndexType,'' AuditingStep ");
            // Inner join: a bill without a BillIndexType '1' audit row is never listed, and a bill
            // with several such rows appears once per row. BillIndexType and AuditingStep are
            // constants that keep the columns the lists expect.
            strSql.Append(" from dlyndx a inner join AuditingBill AB on AB.VchCode=a.vchcode and AB.BillIndexType='1' left join vchtype v on a.vchtype=v.vchtype ");
            // "1=1" lets every later filter start with " and ".
            strSql.Append(" left join employee e on a.etypeid=e.TypeId left join employee ck on AB.ETypeID=ck.TypeId left join btype b on a.btypeid=b.typeid where 1=1 " + state);
            if (!string.IsNullOrEmpty(StartDate))
            {
                strSql.Append(" and a.date>=@StartDate ");
                parameters.Add(new SqlParameter("@StartDate", StartDate));
            }
            if (!string.IsNullOrEmpty(EndDate))
            {
                strSql.Append(" and a.date<=@EndDate ");
                parameters.Add(new SqlParameter("@EndDate", EndDate));
            }
            if (!string.IsNullOrEmpty(BillCode))
            {
                // The text is bound, but % and _ typed into it still act as LIKE wildcards. The
                // same holds for Comment.
                strSql.Append(" and a.number like '%' + @BillCode + '%' ");
                parameters.Add(new SqlParameter("@BillCode", BillCode));
            }
            if (!string.IsNullOrEmpty(BillTypeID))
            {
                strSql.Append(" and a.vchtype=@BillTypeID ");
                parameters.Add(new SqlParameter("@BillTypeID", BillTypeID));
            }
            if (!string.IsNullOrEmpty(Comment))
            {
                strSql.Append(" and a.summary like '%' + @Comment + '%' ");
                parameters.Add(new SqlParameter("@Comment", Comment));
            }
            // The branch parameters are named @STypeID0, @STypeID1 and so on, distinct from the
            // names above.
            strSql.Append(BranchLike("a.BranchID", STypeID_, parameters));
            strSql.Append(" order by a.date desc ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString(), parameters.ToArray()).Tables[0];
        }
        #endregion

        #region 销售
        /// <summary>
        /// Sales of the current month, one row per day (Date), with the figures Cmode names (comma
        /// list of TotalAmount, SuccessOrderNumber, MaobiProfit, JinxiaoProfit; unknown names are
        /// skipped, an empty Cmode gives all four). Operatorid limits the lines to one employee.
        /// </summary>
        public virtual DataTable GetSaleInfo(string DbName, string StypeId, string Cmode, string Operatorid)
        {
            StringBuilder fields = new StringBuilder();
            // A name listed twice adds its column twice; a Cmode of only unknown names leaves just
            // the Date column.
            foreach (string item in (string.IsNullOrEmpty(Cmode) ? "TotalAmount,SuccessOrderNumber,MaobiProfit,JinxiaoProfit" : Cmode).Split(','))
            {
                switch (item.Trim())
                {
                    case "TotalAmount":
                        // Lines are summed negated: lines of -100 and -50 give 150.
                        fields.Append(",CAST(SUM(-S.Tax_Total) AS DECIMAL(18,2)) TotalAmount");
                        break;
                    case "SuccessOrderNumber":
                        fields.Append(",COUNT(DISTINCT S.Vchcode) SuccessOrderNumber");
                        break;
                    case "MaobiProfit":
                        // Profit on the amount before tax, against cost: Total -100 and CostTotal
                        // -60 give 40. JinxiaoProfit uses Tax_Total instead: -113 and -60 give 53.
                        fields.Append(",CAST(SUM(-S.Total)-SUM(-S.CostTotal) AS DECIMAL(18,2)) MaobiProfit");
                        break;
                    case "JinxiaoProfit":
                        fields.Append(",CAST(SUM(-S.Tax_Total)-SUM(-S.CostTotal) AS DECIMAL(18,2)) JinxiaoProfit");
                        break;
                }
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            // From the first of the current month to today, by the web server's clock, passed as
            // date text.
            string where = SaleLineWhere(StypeId, DateTime.Now.ToString("yyyy-MM-01"), DateTime.Now.ToString("yyyy-MM-dd"), parameters);
            if (!string.IsNullOrEmpty(Operatorid))
            {
                where = where + " AND S.EtypeId=@EtypeId ";
                parameters.Add(new SqlParameter("@EtypeId", Operatorid));
            }
            // The day text is the group key, so days without sales have no row.
            string sql = " SELECT CONVERT(varchar(10),S.[date],121) Date" + fields + " FROM DlyData S " + where + " GROUP BY CONVERT(varchar(10),S.[date],121) ORDER BY Date ";
            return SQLDBManger.getDbHelper(DbName).Query(sql, parameters.ToArray()).Tables[0];
        }

        /// <summary>
        /// Sales per day between the two dates: quantity, amount and gross profit (MTotal).
        /// </summary>
        public virtual DataTable GetSaleTotalReport(string DbName, string stypeid, string BeginDate, string EndDate)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // MTotal is the same figure as MaobiProfit in GetSaleInfo.
            string sql = " SELECT CONVERT(varchar(10),S.[date],121) BillDate,CAST(SUM(-S.Qty) AS DECIMAL(18,2)) Qty,CAST(SUM(-S.Tax_Total) AS DECIMAL(18,2)) Total,CAST(SUM(-S.Total)-SUM(-S.CostTotal) AS DECIMAL(18,2)) MTotal FROM DlyData S "
                + SaleLineWhere(stypeid, BeginDate, EndDate, parameters) + " GROUP BY CONVERT(varchar(10),S.[date],121) ORDER BY BillDate ";
            return SQLDBManger.getDbHelper(DbName).Query(sql, parameters.ToArray()).Tables[0];
        }

        /// <summary>
        /// The sale lines the sale reports count (see GetKTypeSaleReport): the sale voucher types,
        /// not red-reversed, 222/224 only when used, in the date range and branches. The values go
        /// into parameters (@BeginDate, @EndDate and the branch prefixes).
        /// </summary>
        private static string SaleLineWhere(string STypeID_, string BeginDate, string EndDate, List<SqlParameter> parameters)
        {
            parameters.Add(new SqlParameter("@BeginDate", BeginDate ?? ""));
            parameters.Add(new SqlParameter("@EndDate", EndDate ?? ""));
            // Red-reversed lines (Redold other than 'F') are excluded; voucher types 222 and 224
            // count only when usedtype is '1'. Null dates are sent as ''.
            return " WHERE S.[date]>=@BeginDate AND S.[date]<=@EndDate AND S.Redold='F' AND S.vchtype IN (11,12,24,45,100,222,224) "
                + " AND (S.Vchtype NOT IN (222,224) OR S.usedtype='1') " + BranchLike("S.BranchID", STypeID_, parameters);
        }

        /// <summary>
        /// " and (col like @STypeID0 + '%' or col like @STypeID1 + '%')" for a comma list of branch
        /// ids, each id added to parameters; "" when empty.
        /// </summary>
        protected static string BranchLike(string column, string STypeID_, List<SqlParameter> parameters)
        {
            // Null, empty or whitespace-only input adds no filter and no parameters.
            if (string.IsNullOrEmpty(STypeID_) || STypeID_.Trim() == "")
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            // Example: "01,02" gives " and (col like @STypeID0 + '%' or col like @STypeID1 + '%')
            // ". Each id is a prefix, so "01" also matches "0101"; an empty item, as in a trailing
            // comma, matches every branch.
            string[] ids = STypeID_.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                sb.Append(sb.Length == 0 ? " and (" : " or ");
                sb.Append(column + " like @STypeID" + i + " + '%'");
                // The parameter names are fixed, so one query can hold only one BranchLike filter.
                parameters.Add(new SqlParameter("@STypeID" + i, ids[i].Trim()));
            }
            return sb.Append(") ").ToString();
        }
        #endregion

        /// <summary>
        /// Stock of one product in the warehouse KTypeID_ (and its sub-warehouses), per batch
        /// (GoodsOrder).
        /// </summary>
        public virtual object GetStockGoodsNumber(string DbName, string KTypeID_, string PTypeID_)
        {
            // Prefix match: KTypeID_ "01" also counts warehouse "0101", and an empty KTypeID_
            // counts every warehouse. The result has one row per warehouse and batch.
            string sql = " Select KTypeID as KTypeID_,PTypeID as PTypeID_,GoodsOrder,CAST(SUM(Qty) AS DECIMAL(18,2)) Qty,CAST(SUM(Total) AS DECIMAL(18,2)) Total From GoodsStocks "
                + " where KTypeID like @KTypeID + '%' and PTypeID=@PTypeID group by KTypeID,PTypeID,GoodsOrder order by KTypeID,GoodsOrder ";
            return SQLDBManger.getDbHelper(DbName).Query(sql, new SqlParameter("@KTypeID", KTypeID_ ?? ""), new SqlParameter("@PTypeID", PTypeID_ ?? "")).Tables[0];
        }

        /// <summary>
        /// The rights of the login YZM (Belrator_UserLimit.TypeID_) in the right group
        /// UserLimitType (Sort); all groups when UserLimitType is empty.
        /// </summary>
        public virtual object GetListWeChat(string DbName, string UserLimitType, string YZM)
        {
            // A null YZM is sent as '' and matches only rows whose TypeID_ is ''.
            string sql = " Select Sort,SortName,LimitType,LimitName,LimitValue From Belrator_UserLimit where TypeID_=@TypeID_ ";
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@TypeID_", YZM ?? ""));
            if (!string.IsNullOrEmpty(UserLimitType))
            {
                sql = sql + " and Sort=@Sort ";
                parameters.Add(new SqlParameter("@Sort", UserLimitType));
            }
            return SQLDBManger.getDbHelper(DbName).Query(sql + " order by Sort,LimitType ", parameters.ToArray()).Tables[0];
        }

        #region 客户修改上报
        /// <summary>
        /// True when the customer already has a change request in Belrator_UpdateCustomer.
        /// </summary>
        public bool UpdateCustomerifexists(string DbName, string BTypeid)
        {
            string sql = " select count(*) from Belrator_UpdateCustomer where Btypeid=@Btypeid ";
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query(sql, new SqlParameter("@Btypeid", BTypeid ?? "")).Tables[0];
            // count(*) always returns one row; the row check only guards the read.
            return dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) > 0;
        }

        /// <summary>
        /// Replaces the customer's change request with the new values and sets it back to
        /// unchecked and not uploaded, as the back office's SaveModifyBtype does.
        /// </summary>
        public bool UpdateCustomerupdate(string DbName, string BTypeid, string loginid, string TelAndAddress, string TelAndAddress2, string UpdateReason, string LinkMan1, string LinkMobile1, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string FullName, string LinkMobile1b, string pricetype)
        {
            // Overwrites every field of all rows for this customer. Checkid is not in the SET
            // list, so the reviewer already on the row stays. False when the customer has no
            // request row yet.
            string sql = " update Belrator_UpdateCustomer set loginid=@loginid,OldAddress=@OldAddress,NewAddress=@NewAddress,UpdateReason=@UpdateReason,Person=@Person,Mobile=@Mobile,Phone=@Phone,"
                + "Image1=@Image1,Image2=@Image2,Image3=@Image3,Longitude=@Longitude,Latitude=@Latitude,Distance=@Distance,LineID=@LineID,BtypeName=@BtypeName,date=@date,Checkzt='0',Uploadzt='0' where Btypeid=@Btypeid ";
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, UpdateCustomerParameters("", BTypeid, loginid, TelAndAddress, TelAndAddress2, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, FullName, LinkMobile1b)) > 0;
        }

        /// <summary>
        /// Adds a change request for the customer, waiting for the back office to check it
        /// (Checkzt '0'). Checkid is the reviewer given (empty when nobody is named yet).
        /// </summary>
        protected bool UpdateCustomerinsertdatashenhe(string DbName, string Checkid, string BTypeid, string loginid, string TelAndAddress, string TelAndAddress2, string UpdateReason, string LinkMan1, string LinkMobile1, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string loginid2, string FullName, string LinkMobile1b)
        {
            string sql = " insert into Belrator_UpdateCustomer(Btypeid,loginid,Checkid,OldAddress,NewAddress,UpdateReason,Person,Mobile,Phone,Image1,Image2,Image3,Longitude,Latitude,Distance,LineID,BtypeName,date,Checkzt,Uploadzt) "
                + " values(@Btypeid,@loginid,@Checkid,@OldAddress,@NewAddress,@UpdateReason,@Person,@Mobile,@Phone,@Image1,@Image2,@Image3,@Longitude,@Latitude,@Distance,@LineID,@BtypeName,@date,'0','0') ";
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, UpdateCustomerParameters(Checkid, BTypeid, loginid, TelAndAddress, TelAndAddress2, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, FullName, LinkMobile1b)) > 0;
        }

        private static SqlParameter[] UpdateCustomerParameters(string Checkid, string BTypeid, string loginid, string TelAndAddress, string TelAndAddress2, string UpdateReason, string LinkMan1, string LinkMobile1, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string FullName, string LinkMobile1b)
        {
            // One list serves both the insert and the update. Nulls become "", so these columns
            // never get NULL from here. TelAndAddress goes to OldAddress, TelAndAddress2 to
            // NewAddress and LinkMobile1b to Phone. date is the day, as text, from the web server
            // clock.
            return new SqlParameter[] {
                new SqlParameter("@Btypeid", BTypeid ?? ""), new SqlParameter("@loginid", loginid ?? ""), new SqlParameter("@Checkid", Checkid ?? ""),
                new SqlParameter("@OldAddress", TelAndAddress ?? ""), new SqlParameter("@NewAddress", TelAndAddress2 ?? ""), new SqlParameter("@UpdateReason", UpdateReason ?? ""),
                new SqlParameter("@Person", LinkMan1 ?? ""), new SqlParameter("@Mobile", LinkMobile1 ?? ""), new SqlParameter("@Phone", LinkMobile1b ?? ""),
                new SqlParameter("@Image1", Image1 ?? ""), new SqlParameter("@Image2", Image2 ?? ""), new SqlParameter("@Image3", Image3 ?? ""),
                new SqlParameter("@Longitude", Longitude ?? ""), new SqlParameter("@Latitude", Latitude ?? ""), new SqlParameter("@Distance", Distance ?? ""),
                new SqlParameter("@LineID", LineID ?? ""), new SqlParameter("@BtypeName", FullName ?? ""), new SqlParameter("@date", DateTime.Now.ToString("yyyy-MM-dd")) };
        }

        /// <summary>
        /// Stores the customer's position in Belrator_Latitude (updated when a row exists).
        /// </summary>
        protected void savedata(string DbName, string BTypeid, string Longitude, string Latitude)
        {
            // The existence check and the write run as one batch in a single round trip.
            // xiwamaxtime is the web server's time as text.
            string sql = " if exists(select 1 from Belrator_Latitude where btypeid=@btypeid) "
                + " update Belrator_Latitude set Longitude=@Longitude,Latitude=@Latitude,xiwamaxtime=@xiwamaxtime where btypeid=@btypeid "
                + " else insert into Belrator_Latitude(btypeid,Longitude,Latitude,xiwamaxtime) values(@btypeid,@Longitude,@Latitude,@xiwamaxtime) ";
            SqlParameter[] parameters = {
                new SqlParameter("@btypeid", BTypeid ?? ""), new SqlParameter("@Longitude", Longitude ?? ""),
                new SqlParameter("@Latitude", Latitude ?? ""), new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            // The affected row count is ignored.
            SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters);
        }

        /// <summary>
        /// Puts the customer on the visit route LineID of the login, unless it is already there.
        /// </summary>
        protected void insertnewbtypeid(string DbName, string BTypeid, string LineID, string loginid)
        {
            // Only rows with deleted '0' count, so a deleted entry for the same route and login
            // does not stop a new row from being added.
            string sql = " if not exists(select 1 from Belrator_BtypeCusLode where btypeid=@btypeid and lodeid=@lodeid and loginid=@loginid and deleted='0') "
                + " insert into Belrator_BtypeCusLode(btypeid,lodeid,loginid,monsignnum,deleted,xiwamaxtime) values(@btypeid,@lodeid,@loginid,'0','0',@xiwamaxtime) ";
            SqlParameter[] parameters = {
                new SqlParameter("@btypeid", BTypeid ?? ""), new SqlParameter("@lodeid", LineID ?? ""),
                new SqlParameter("@loginid", loginid ?? ""), new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters);
        }
        #endregion
    }
}
