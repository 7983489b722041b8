/*
 * Builds and runs SQL Server queries and stored-procedure calls that return DataTables for several
 * features: an order-bill list and its detail lines, a partner balance report, partner sales
 * detail, receivable and payable ledgers, and the visited and unvisited customers for a
 * salesperson's day. Most methods build SQL text by concatenation, and every caller value put into
 * that text passes through EscapeSqlValue first. Each statement runs through
 * SQLDBManger.getDbHelper(DbName), so DbName chooses the database for each call. The report
 * methods that honour permissions first call getUserPower, which can replace the permission flags
 * before they choose join and filter fragments. The receivable and payable methods call two stored
 * procedures in order: the first fills the ref dtTotal and the second returns the ledger rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using Newtonsoft.Json;
using DBUtility;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles each single quote so that the value can sit inside a '...' SQL literal; for
        /// example O'Neil becomes O''Neil. A null input returns null, and concatenating null adds
        /// nothing, so the literal becomes ''. Only quotes are changed, so % and _ stay LIKE
        /// wildcards wherever the value is used with like.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 取订货单查询列表
        /// <summary>
        /// 取订货单查询列表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="State"></param>
        /// <param name="EtypeID_"></param>
        /// <param name="BillCode"></param>
        /// <param name="KtypeID_"></param>
        /// <param name="KtypeID2_"></param>
        /// <param name="PtypeID_"></param>
        /// <param name="SaveBeginDate"></param>
        /// <param name="SaveEnddate"></param>
        /// <param name="LoginID"></param>
        /// <param name="StypeID_"></param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_)
        {
            // dlyndxWhere collects optional filter fragments, each starting with "and", so they
            // can follow the "Where 1=1" of either State branch. The fallback branch ignores them.
            DataTable DT = new DataTable();
            StringBuilder StrB = new StringBuilder();
            string dlyndxWhere = "";

            // A filter is added only when its text is not blank. Trim is called directly, so this
            // parameter and the others tested this way must not be null. Both date bounds are
            // inclusive and are compared as literals.
            if (BeginDate.Trim().Length != 0)
            {
                dlyndxWhere = dlyndxWhere + "  and  a.date >= '" + EscapeSqlValue(BeginDate) + "' ";
            }

            if (EndDate.Trim().Length != 0)
            {
                dlyndxWhere = dlyndxWhere + "  and  a.date <= '" + EscapeSqlValue(EndDate) + "' ";
            }
            
            // Filters on account time use the same pattern as the bill date, so either end of the
            // range can be left blank to leave it open.
            if (SaveBeginDate.Trim().Length != 0)
            {
                dlyndxWhere = dlyndxWhere + "  and  a.accounttime >= '" + EscapeSqlValue(SaveBeginDate) + "'  ";
            }

            if (SaveEnddate.Trim().Length != 0)
            {
                dlyndxWhere = dlyndxWhere + "  and  a.accounttime <= '" + EscapeSqlValue(SaveEnddate) + "' ";
            }

            // The ID is used as a prefix: "001" matches every EtypeId that starts with 001. The
            // KtypeId and KtypeId2 filters below work the same way.
            if (EtypeID_.Trim().Length != 0)
            {
                dlyndxWhere = dlyndxWhere + "  and  a.EtypeId like '" + EscapeSqlValue(EtypeID_) + "%' ";
            }

            if (BillCode.Trim().Length != 0)
            {
                // The bill number is matched anywhere in a.number because of the % on both sides,
                // so "12" matches "A-0123".
                dlyndxWhere = dlyndxWhere + "  and  a.number like '%" + EscapeSqlValue(BillCode) + "%' ";

            }

            if (KtypeID_.Trim().Length != 0)
            {

                dlyndxWhere = dlyndxWhere + "  and  a.KtypeId like '" + EscapeSqlValue(KtypeID_) + "%' ";
            }

            if (KtypeID2_.Trim().Length != 0)
            {
                dlyndxWhere = dlyndxWhere + "  and  a.KtypeId2 like '" + EscapeSqlValue(KtypeID2_) + "%' ";
            }

            // Unlike the filters above, IsNullOrWhiteSpace accepts a null PtypeID_. The filter is
            // applied to b, the detail lines, so a bill is kept when any one of its lines has a
            // matching ptypeid.
            if (!string.IsNullOrWhiteSpace(PtypeID_))
            {
                dlyndxWhere = dlyndxWhere + "  and  b.ptypeid like '" + EscapeSqlValue(PtypeID_) + "%' ";
            }

            // State "1" keeps bills with draft 4, and also bills of vchtype 230, 232 or 224 with
            // draft 1. The exists clause keeps a bill when its ktypeid or ktypeid2 appears in
            // FN_GetStockListOfBranchIni('00000','',''), or when KtypeId is empty.
            if (State == "1")
            {
                StrB.Append(" select distinct a.VerifyFlow,a.vchcode,a.vchtype VCHTYPE,a.draft,'配货' phname,a.date,a.number,a.inputno,a.redold,a.redword,a.acceptstate,a.checkandaccept, ");
                StrB.Append(" a.accounttime,a.branchid as bctypeid,a.branchid2 as bctypeid2,a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck, a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4, ");
                StrB.Append(" a.qty,a.total,(select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname, ");
                StrB.Append(" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName, ");
                StrB.Append(" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname, ");
                StrB.Append(" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1, ");
                // inputname2 takes the employee from inputno when vchtype is 230, and otherwise
                // from inputno2 or inputno3.
                StrB.Append(" (select fullname from employee where (a.vchtype<>230 and (typeid=a.inputno2 or typeid=a.inputno3)) or (a.vchtype=230 and typeid=a.inputno))  ");
                StrB.Append(" as inputname2,(select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,Branch.Name stypename  from dlyndx a left join Branch on Branch.BranchID=a.BranchId  inner join  ");
                // b is the union all of dlydata and bakdly lines. The inner join drops headers
                // that have no line in either table. Because a header joins once per line, select
                // distinct folds the repeated header rows back into one.
                StrB.Append(" (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from dlydata   ");
                StrB.Append(" union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from bakdly) b   ");
                StrB.Append(" on a.vchcode=b.vchcode Where 1=1  and a.vchtype in (212,218,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('00000','','') l  ");
                StrB.Append(" where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) " + dlyndxWhere + " ");
                StrB.Append("  and (a.draft =4 or (a.vchtype in (230,232,224) and a.draft=1)) ");//红字通知单
            }
            else if (State == "2")
            {
                // State "2" returns the same columns as State "1" but adds a.vchtype=224. Its
                // first alternative keeps rows with draft 2, CheckAndAccept not equal to 2 and
                // redold 'F'.
                StrB.Append("  select distinct a.VerifyFlow,a.vchcode,a.vchtype VCHTYPE,a.draft,'配货' phname,a.date,a.number,a.inputno,a.redold,a.redword,a.acceptstate, ");
                StrB.Append(" a.checkandaccept,a.accounttime,a.branchid as bctypeid,a.branchid2 as bctypeid2,a.ktypeid,a.ktypeid2,a.btypeId,a.summary, a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4, ");
                StrB.Append(" a.comment,a.vipcardid,a.ifcheck,a.qty,a.total, ");
                StrB.Append(" (select name from vchtype where vchtype=a.vchtype) as vchname, ");
                StrB.Append(" (select fullname from branch where branchid=a.branchid) as bcfullname,(select fullname from branch where branchid=a.branchid2)  ");
                StrB.Append(" as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName,(select fullname from stock where typeid=a.ktypeid2)  ");
                StrB.Append(" as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname,(select fullname from employee where typeid=a.inputno)  ");
                StrB.Append(" as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1,(select fullname from employee where (a.vchtype<>230  ");
                StrB.Append(" and (typeid=a.inputno2 or typeid=a.inputno3)) or (a.vchtype=230 and typeid=a.inputno)) as inputname2,(select fullname from employee  ");
                StrB.Append(" where typeid=a.inputno4) as inputname4,'' as billstate,Branch.Name stypename  from dlyndx a left join Branch on Branch.BranchID=a.BranchId   ");
                StrB.Append(" inner join (select atypeid,vchcode,ptypeid,comment,custvalue1, ");
                StrB.Append(" custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from dlydata  ");
                StrB.Append("  union all select atypeId,vchcode,ptypeid,comment,custvalue1, ");
                StrB.Append(" custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from bakdly) b  on a.vchcode=b.vchcode Where 1=1   ");
                StrB.Append(" and a.vchtype in (212,218,230,232,224)   ");
                StrB.Append(" and (exists(select 1 from FN_GetStockListOfBranchIni('00000','','') l where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' )  ");
                StrB.Append(" and a.vchtype=224 " + dlyndxWhere + "  and (a.draft =2 and a.CheckAndAccept<>2 and redold='F' or (a.draft =2 and a.CheckAndAccept=2  ");
                StrB.Append(" and redold='F' and a.vchtype = 230))  ");//审核转入库的红字不必传入
            }
            else
            {
                // Any State other than "1" or "2", including null, returns a table with column
                // names but no rows, because "where 1=2" matches nothing. Every column is an empty
                // string.
                StrB.Append("      select '' VerifyFlow,'' vchcode,'' VCHTYPE,'' vchname,");
                StrB.Append("   '' draft,'' date,'' number,''  phname,'' inputno,'' InputNO1,'' InputNO2,'' InputNO3,'' InputNO4,'' redold,'' redword,'' acceptstate,'' checkandaccept,");
                StrB.Append("   '' accounttime,'' bctypeid,'' stypename, '' bctypeid2,'' stypename2,'' ktypeid,'' ktypeid2,'' btypeId,'' summary,'' comment,'' vipcardid,'' ifcheck,");
                StrB.Append("  ''qty,'' total,'' bcfullname,'' bcfullname2,'' KTypeName,'' KType2Name ,'' efullname,'' inputname,'' inputname1 from  dlyndx where 1=2  ");
            }

            // The helper for DbName runs the assembled text, and its result table is returned.
            return SQLDBManger.getDbHelper(DbName).sql_table(StrB.ToString(), DT);
        }
        #endregion


        #region 单据查询明细
        /// <summary>
        /// 单据查询明细
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="Vchcode"></param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {
            // Returns one row per color and size detail line of one SendBillData bill. M joins the
            // bill lines to their detail, product, color, size and package rows, and negates the
            // detail quantities. N gives, for the same bill, the joincostprice and accepted
            // quantity keyed by phrows, colorid and sizeid. z repeats the whole-bill retail and
            // quantity totals on every row.
            DataTable DT = new DataTable();
            StringBuilder StrB = new StringBuilder();
            StrB.Append("     select z.sumretailtotal,z.SumQty,m.Vchcode,  M.DlyOrder,M.phrows,M.usedtype,M.ifsupply,M.comment,M.custvalue1,M.custvalue2,M.custvalue3,M.custvalue4,M.custvalue5,");
            StrB.Append("   M.custvalue6,N.costmode,100 as discount,0 as tax, 100 as vipdiscount, M.opid, M.ptypesingleunit,M.singleunit,abs(M.qty) Qty ,0 [convert],");
            // bargaintotal, total, tax_total, discounttotal, salemoney and joincosttotal all come
            // from round(N.joincostprice * M.qty, 2). Because M.qty is -l.qty, a stored qty of -3
            // at price 12.5 gives 37.5. Discount, tax and vipdiscount are the fixed values 100, 0
            // and 100.
            StrB.Append("   round(N.joincostprice * M.qty,2) as bargaintotal,M.duqty,round(N.joincostprice * M.qty,2) as total,N.joincostprice as discountprice,");
            StrB.Append("   0 as taxtotal, round(N.joincostprice * M.qty,2) as tax_total ,round(N.joincostprice * M.qty,2) as discounttotal, ");
            StrB.Append("  round(N.joincostprice * M.qty,2) as salemoney,round(N.joincostprice * M.qty,2) as joincosttotal,N.joincostprice as joincostpricebak ");
            StrB.Append("   ,M.retailprice, round(M.retailprice*abs(M.qty),2) as retailtotal,M.sizegroupid,M.typeid PtypeId,M.usercode pusercode,M.fullname pfullname,M.standard,");
            StrB.Append("  M.type,M.area,M.unit1,M.unit2,M.unitrate,M.coloridlist,M.sizeidlist,M.usegoodnumber,M.usegoodvaliddate,M.userule,");
            StrB.Append("  M.validday,M.goodsnumber,M.producedate,M.validdate,M.numberorder ,M.colorid ColorID,M.cid,M.colorname colorname,M.sizeid SizeId,M.sid,");
            StrB.Append("  M.sizename sizename,M.ordvchcode,M.orddlyorder,M.ntfvchcode,M.ntfdlyorder,M.packqty,M.packid,M.packusercode,M.packname ,");
            // acceptqty is N's detail qty, with 0 when there is no match. accepttotal is
            // round(acceptqty * joincostprice, 2); for example 4 × 9.99 gives 39.96.
            StrB.Append("  N.joincostprice,N.joincostprice as price,isnull(N.acceptqty,0) acceptqty,round(isnull(N.acceptqty,0)*joincostprice,2)");
            StrB.Append("   accepttotal, abs(isnull(N.qty, 0)) as qty,0 as diffqty from(select b.dlyorder,b.Vchcode,b.phrows,b.usedtype,b.ifsupply,b.comment,");
            StrB.Append("   b.custvalue1,b.custvalue2,b.custvalue3,b.custvalue4,b.custvalue5,b.custvalue6 ,b.discount, b.tax, b.vipdiscount, ");
            StrB.Append("  b.opid, p.singleunit as ptypesingleunit,b.singleunit,-l.qty qty,b.retailprice,-l.duqty duqty,p.sizegroupid,p.typeid,");
            StrB.Append("  p.usercode,p.fullname,p.standard,p.type,p.area,p.duunit,p.unit1,p.unit2,p.unitrate1 as unitrate,p.coloridlist,p.sizeidlist,");
            StrB.Append("  case p.usegoodnumber when 0 then 0 else 1 end usegoodnumber,case p.usegoodvaliddate when 0 then 0 else 1 end usegoodvaliddate,");
            StrB.Append("   case when p.goodsnumberruleid>0 then 1 else 0 end userule,p.validday,l.goodsnumber,l.producedate,l.validdate,l.numberorder ,");
            StrB.Append("  l.colorid,l.colorid as cid,c.name as colorname ,l.sizeid,l.sizeid as sid,s.name as sizename ,b.ordvchcode,l.orddlyorder");
            StrB.Append("   ,b.ntfvchcode,l.ntfdlyorder,b.packqty,b.packcode as packid,d.usercode as packusercode,d.pmname as packname from SendBillData b");
            StrB.Append("    left join SendBillDataDetail l on b.dlyorder=l.dlyorder left join ptype p on b.ptypeid=p.typeid left join ");
            StrB.Append("   color c on l.colorid=c.colorid left join size s on l.sizeid=s.sizeid left join pmmain d on b.packcode=d.pmid  ");
            // Vchcode filters both the line and the detail tables. Because l.vchcode is tested in
            // WHERE, lines without detail rows are dropped, so the left join behaves like an inner
            // join.
            StrB.Append("   where b.vchcode='" + EscapeSqlValue(Vchcode) + "' and l.vchcode='" + EscapeSqlValue(Vchcode) + "'  ) M left join ");
            StrB.Append("   (select b1.dlyorder,b1.phrows, l1.colorid,l1.sizeid,b1.joincostprice,b1.costmode,l1.qty qty,l1.qty acceptqty,l1.bargaintotal  ");
            StrB.Append("   accepttotal from SendBillData b1,SendBillDataDetail l1 where b1.vchcode='" + EscapeSqlValue(Vchcode) + "' and l1.vchcode='" + EscapeSqlValue(Vchcode) + "' ");
            // N is matched to M on line order (phrows) plus color and size, so each detail cell
            // takes the price from its own line.
            StrB.Append("   and b1.dlyorder=l1.dlyorder) N  on N.phrows=M.phrows and N.colorid=M.colorid and N.sizeid=M.sizeid     ");
            StrB.Append("  LEFT JOIN ");
            // z sums over the whole bill. For two lines, 3 at retail 20 and 2 at retail 15,
            // sumretailtotal is 90 and SumQty is 5.
            StrB.Append("  (select b.vchcode, SUM(round(b.retailprice * abs(l.qty), 2)) as sumretailtotal, SUM(ABS(l.Qty)) SumQty  from SendBillData b");
            StrB.Append("  left  join SendBillDataDetail l on b.dlyorder = l.dlyorder where b.vchcode = '" + EscapeSqlValue(Vchcode) + "'  and l.vchcode = '" + EscapeSqlValue(Vchcode) + "'    GROUP BY b.Vchcode");
            StrB.Append("  ) z ON z.Vchcode = m.Vchcode ");
            // Rows come out in line order, then by color and then by size.
            StrB.Append("  Order by M.dlyorder,  M.colorid,M.sizeid ");
            return SQLDBManger.getDbHelper(DbName).sql_table(StrB.ToString(), DT);
        }
        #endregion


        #region 商业报表相关方法

        /// <summary>
        /// 往来账款统计表
        /// </summary>
        /// <param name="DbName">数据库名称</param>
        /// <param name="STypeID_">门店Id</param>
        /// <param name="BTypeID_">往来单位Id</param>
        /// <param name="j">参数</param>
        /// <param name="UserId">登录人</param>
        /// <param name="BNum">权限类型</param>
        /// <param name="isShowAPZero">应付账款余额为0是否显示 0=为0不显示</param>
        /// <param name="isShowARZero">应收账款余额为0是否显示 0=为0不显示</param>
        /// <returns></returns>
        public override DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            // getUserPower can overwrite the BNum argument and the class-level flags, so the
            // permission branch below uses the refreshed values, not the ones the caller passed.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            DataTable DT = new DataTable();
            StringBuilder StrB = new StringBuilder();
            string strBtype = "";  //往来单位基本权限
            string strBtypeRight = "";//往来单位结合数据权限

            //往来单位权限
            if (UserId == "00000")
            {
                strBtype = " BType B ";
                strBtypeRight = " where ";
            }
            // With BNum "1", BType is read directly and the BranchBtype subquery gets a plain
            // where. Otherwise BType is joined to Belrator_BRight rows for UserId, and the
            // subquery adds the same rights table. Both strBtypeRight values end where the
            // following "BR.BtypeID Like '%'" completes the condition.
            if (BNum == "1")
            {
                strBtype = " BType B ";
                strBtypeRight = " where ";
            }
            else
            {
                strBtype = " Belrator_BRight w left join BType B on w.RightID=b.TypeId and w.Etypeid='" + EscapeSqlValue(UserId) + "' ";
                strBtypeRight = " ,Belrator_BRight w where  w.RightID=BR.BTypeID and w.Etypeid='" + EscapeSqlValue(UserId) + "' and  ";
            }
      

            string StrBranchId = "";
            string StrBTypeID_ = "";

            // STypeID_ must not be null. When it is blank, the filter becomes like '%', which
            // allows every non-null BranchId.
            if (STypeID_.ToString().Trim() == "")
            {
                StrBranchId = "  And BR.BranchId like '" + EscapeSqlValue(STypeID_) + "%'  ";
            }
            else
            {
                // A comma-separated list turns into a bracketed OR of prefix matches. For example
                // "01,02,03" gives And (BR.BranchId like '01%' or ... like '02%' or ... like '03%'
                // ). A single value gives one prefix match.
                string[] szSql = STypeID_.Split(new char[] { ',' });
                if (szSql.Length == 1)
                {
                    StrBranchId = "  And BR.BranchId like '" + EscapeSqlValue(STypeID_) + "%'  ";
                }
                else
                {
                    // The first item opens the bracket and the last item closes it. Items are not
                    // trimmed, so "01, 02" searches for the prefix " 02".
                    for (int i = 0; i < szSql.Length; i++)
                    {
                        if (i == 0)
                        {
                            StrBranchId = StrBranchId + "  And (BR.BranchId like '" + EscapeSqlValue(szSql[i]) + "%'  ";
                        }
                        else if (i == szSql.Length - 1)
                        {
                            StrBranchId = StrBranchId + "  or BR.BranchId like '" + EscapeSqlValue(szSql[i]) + "%' ) ";
                        }
                        else
                        {
                            StrBranchId = StrBranchId + "  or BR.BranchId like '" + EscapeSqlValue(szSql[i]) + "%'  ";
                        }
                    }
                }
            }



            // "00000" clears the partner filter. An ID longer than 5 characters becomes an exact
            // TypeID match. Any other value of 5 characters or fewer adds no partner filter.
            if (BTypeID_ == "00000")
            {
                BTypeID_ = "";
            }
            else if (BTypeID_.Length > 5)
            {
                StrBTypeID_ = " AND b.TypeID='" + EscapeSqlValue(BTypeID_) + "' ";  //往来单位
            }

            string strZhekou = string.Empty;

            // Each flag set to "0" hides rows whose total on that side is zero. When both flags
            // are "0", a row needs a non-zero APTotal and a non-zero ARTotal. The filter is
            // applied to the outer alias z, after aggregation.
            if (isShowAPZero == "0")
            {

                strZhekou = " and APTotal !=0";
            }

            if (isShowARZero == "0")
            {
                strZhekou += " And ARTotal!=0";
            }

            // The inner query sums BranchBtype per partner. ARTotal is ARTotal minus deposit00, so
            // branch rows of 100/20 and 50/0 give 130. The sums are joined to BType rows with
            // Deleted '0'.
            StrB.Append(" select * from ( Select B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, ");
            StrB.Append(" bb.ArTotal,bb.APTotal  ");
            StrB.Append(" From " + strBtype + " ,(");
            StrB.Append(" Select  BR.BtypeID  as TypeID,Sum(ARTotal-deposit00) as ARTotal,Sum(APTotal) as APTotal    ");
            StrB.Append(" From BranchBtype BR " + strBtypeRight + " BR.BtypeID Like '%'      " + StrBranchId);
            StrB.Append(" Group By  BR.BtypeID  ) BB where BB.TypeID=B.TypeID    ");
            StrB.Append(" and B.Deleted='0'   " + StrBTypeID_ + ") z where 1=1 " + strZhekou);

            return SQLDBManger.getDbHelper(DbName).sql_table(StrB.ToString(), DT);
        }




        /// <summary>
        /// 返回往来单位的应收帐款信息客户
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="STypeID_"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="dtTotal"></param>
        /// <returns></returns>
        public override DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            // The first procedure call receives starttime as its Enddate, so the total it returns
            // is requested up to the start of the range and not its end.
            Dictionary<string, object> _paras = new Dictionary<string, object>();
            _paras["szSelect"] = "Btype";
            _paras["szAtypeid"] = "";
            _paras["szPtypeid"] = "";
            _paras["szBtypeid"] = BTypeID_;
            _paras["szEtypeid"] = "";
            _paras["szKtypeid"] = "";
            _paras["Enddate"] = starttime;
            _paras["dQty"] = "";
            _paras["dTotal"] = "";
            _paras["BranchId"] = STypeID_;


            // OperatorId is fixed at "00000", and the stop and include flags are fixed at 0,
            // whatever the caller passes.
            _paras["OperatorId"] = "00000";
            _paras["IsStop"] = 0;
            _paras["includeYS"] = 0;
            _paras["includeYF"] = 0;
            _paras["containsWayQty"] = 0;


           // Copy gives the ref dtTotal a separate table, replacing the one the caller supplied.
           dtTotal= SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal_btype", dtTotal, _paras).Copy();

            DataTable DT = new DataTable();

            Dictionary<string, object> _param = new Dictionary<string, object>();
            // The ledger call uses mode "BK" with a fixed account ID and the full starttime to
            // endtime range. Branchid is passed through as given.
            _param["cMode"] = "BK";
            _param["szAtypeId"] = "0000100005";
            _param["szPtypeId"] = "";
            _param["szBtypeId"] = BTypeID_;
            _param["szEtypeId"] = "";
            _param["szKtypeId"] = "";
            _param["szPeriod"] = "";
            _param["szBeginData"] = starttime;
            _param["szEndData"] = endtime;
            _param["ifjs"] = "0";  //是否往来管理



            _param["ifstop"] = "";
            _param["ifdraft"] = "";
            _param["ifpost"] = "";
            _param["SaleTraitname"] = "";
            _param["deptid"] = "";
            _param["CustType"] = "";
            _param["Branchid"] = STypeID_;


            _param["OperatorId"] = "00000";
            _param["IncludeYSYF"] = "1";
            _param["attrib"] = "-1";
            _param["attribTypeid"] = "-1";
            DT = SQLDBManger.getDbHelper(DbName).sql_table_erpfzNET("FZMXZBGetAllList_CS", DT, _param);
            // When the first cell of the first row is "B", the result is replaced by an empty
            // table with no columns. The caller then gets no rows, just as when the procedure
            // returns none.
            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0][0].ToString() == "B")
                {
                    DT = new DataTable();

                }
            }

            return DT;
        }

        /// <summary>
        /// 返回往来单位的进货销售明细信息
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="PTypeID_"></param>
        /// <param name="ETypeID"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="UserId"></param>
        /// <param name="PNum"></param>
        /// <param name="BNum"></param>
        /// <param name="ENum"></param>
        /// <returns></returns>
        public override DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // getUserPower can overwrite the PNum, BNum and ENum arguments before they choose the
            // rights joins below.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable DT = new DataTable();
            StringBuilder StrB = new StringBuilder();
            string strTypeID = "";

            //商品权限
            string strPtype = "";      //商品基本权限
            string strBtype = "";     //往来单位基本权限 

            string strSPtype = "";     //商品结合数据权限

            string strSBtypeWhere = "";      //往来单位结合数据权限
            // With PNum "1", products come straight from PType. Otherwise PType is joined through
            // Belrator_PRight for UserId, and strSPtype ties each line's PTypeID to a granted
            // right.
            if (PNum == "1")
            {
                strPtype = " PType P ";
                strSPtype = " ";
            }
            else
            {
                strPtype = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + EscapeSqlValue(UserId) + "'";
                strSPtype = "AND B.PTypeID=w.rightid ";
            }




            // strBtype starts with a comma because it follows strPtype in the FROM list. The
            // rights variant keeps only partners that Belrator_BRight grants to UserId.
            if (BNum == "1")
            {


                strBtype = " ,BType BT ";
                strSBtypeWhere = "";
            }
            else
            {
                strBtype = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + EscapeSqlValue(UserId) + "' ";
                strSBtypeWhere = " and A.BTypeID=wb.RightID";
            }

            StrB.Append(" Select  A.Date billdate,BT.TypeID BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            StrB.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            // Quantities are returned as text. A whole sum is cast to decimal(18,2) and a
            // fractional sum to decimal(18,1). For example 5 becomes "5.00" and 2.75 becomes
            // "2.8".
            StrB.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            StrB.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");
            // Price is the line SaleMoney sum divided by the line qty sum, taken from B, and is
            // '0' when that qty sum is 0. The Qty and Total columns use the detail table C
            // instead. The formatting rule is the same: 45/3 gives "15.00".
            StrB.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            StrB.Append(" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            StrB.Append(" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            StrB.Append(" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");

            StrB.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E ," + strPtype + strBtype + "  ");


            // Only the listed vchtypes are kept, with RedWord 'F' and Draft '2'. The date range is
            // inclusive. Product, partner, stock and employee IDs are prefix matches, so an empty
            // value matches any ID, while BranchId must match exactly.
            StrB.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            StrB.Append(" and  B.PTypeID=P.TypeID " + strSPtype + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            StrB.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + strSBtypeWhere);
            StrB.Append(" and A.Date>= '" + EscapeSqlValue(BeginDate) + "' and A.Date<='" + EscapeSqlValue(EndDate) + "' ");
            StrB.Append(" and P.TypeID LIKE '" + EscapeSqlValue(PTypeID_) + "%'  and BT.TypeID  Like  '" + EscapeSqlValue(BTypeID_) + "%'   ");
            StrB.Append("  And A.KTypeID like '" + EscapeSqlValue(KTypeID_) + "%' and A.ETypeID like  '" + EscapeSqlValue(ETypeID) + "%' and A.BranchId='" + EscapeSqlValue(STypeID_) + "'   ");

            // There is one output row for each date, partner, product, color and size combination.
            StrB.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            StrB.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,A.Date, BT.TypeID,BT.UserCode ,BT.FullName  " + strTypeID);

            DT = SQLDBManger.getDbHelper(DbName).sql_table(StrB.ToString(), DT);
            return DT;
        }



        /// <summary>
        /// 返回往来单位的应付帐款信息供应商
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="STypeID_"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="dtTotal"></param>
        /// <returns></returns>
        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {

            // Works like GetReceivableListfz, except that a fixed account ID is sent to both
            // procedures. The opening total's sign is also reversed.
            Dictionary<string, object> _paras = new Dictionary<string, object>();
            _paras["szSelect"] = "Btype";
            _paras["szAtypeid"] = "0000200001";
            _paras["szPtypeid"] = "";
            _paras["szBtypeid"] = BTypeID_;
            _paras["szEtypeid"] = "";
            _paras["szKtypeid"] = "";
            _paras["Enddate"] = starttime;
            _paras["dQty"] = "";
            _paras["dTotal"] = "";
            _paras["BranchId"] = STypeID_;


            _paras["OperatorId"] = "00000";
            _paras["IsStop"] = 0;
            _paras["includeYS"] = 0;
            _paras["includeYF"] = 0;
            _paras["containsWayQty"] = 0;
            dtTotal = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal_btype", dtTotal, _paras).Copy();

            // Rows[0] is read without a count check, so the procedure must return at least one
            // row.
            if (dtTotal != null && dtTotal.Rows[0][0] != null)
            {
                // The first cell is replaced with the text of its negated double; "350.5" becomes
                // "-350.5".
                dtTotal.Rows[0][0] = (0 - Convert.ToDouble(dtTotal.Rows[0][0])).ToString();
            }

            Dictionary<string, object> _param = new Dictionary<string, object>();
            _param["cMode"] = "BK";
            _param["szAtypeId"] = "0000200001";
            _param["szPtypeId"] = "";
            _param["szBtypeId"] = BTypeID_;
            _param["szEtypeId"] = "";
            _param["szKtypeId"] = "";
            _param["szPeriod"] = "";
            _param["szBeginData"] = starttime;
            _param["szEndData"] = endtime;
            _param["ifjs"] = "0";  //是否往来管理



            _param["ifstop"] = "";
            _param["ifdraft"] = "";
            _param["ifpost"] = "";
            _param["SaleTraitname"] = "";
            _param["deptid"] = "";
            _param["CustType"] = "";
            _param["Branchid"] = STypeID_;


            _param["OperatorId"] = "00000";
            _param["IncludeYSYF"] = "1";
            _param["attrib"] = "-1";
            _param["attribTypeid"] = "-1";
            DataTable DT = new DataTable();
            DT = SQLDBManger.getDbHelper(DbName).sql_table_erpfzNET("FZMXZBGetAllList_CS", DT, _param);
            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0][0].ToString() == "B")
                {
                    DT = new DataTable();

                }
            }

            return DT;
        }

        #endregion



        /// <summary>
        /// 查询已访问客户列表
        /// </summary>
        /// <param name="ename"></param>
        /// <param name="edate"></param>
        /// <param name="DbName"></param>
        /// <returns></returns>
        public override DataTable GetXuyifang(string ename, string edate, string DbName)
        {
            // Returns planned customers for the day that also have a signing record by the same
            // employee on the same day, with the partner's name, area, comment and contact details
            // added. The day is matched against the first 11 characters of billdate and Time, so
            // edate must use that exact text form. A plan counts only when its full BillDate
            // equals the 11-character signing date.
            DataTable dt = new DataTable();
            string strSql = "";
            string str = "";
            string strSign = "";
            // A blank ename drops both employee filters, so all employees are included. A null
            // ename throws on Trim.
            if (ename.Trim() != "")
            {
                str = " and a.ETypeid='" + EscapeSqlValue(ename) + "'  ";

                strSign = " and  EmployeeID ='" + EscapeSqlValue(ename) + "' ";
            }
            strSql = @"      select ff.*,btype.fullname fullname,btype .Area address,BTYPE.comment COMMENT,Btype.TelAndAddress from ( SELECT a.etypeid,b.BtypeID,a.BillDate FROM
 (SELECT a.etypeid, b.Customerid,a.BillDate FROM Belrator_EmBaiCusPlan a,   Belrator_EmBaiCusPlan_list b
 WHERE a.billid=b.billid and SUBSTRING(a.billdate,1,11) ='" + EscapeSqlValue(edate) + "' " +str+") a,  (SELECT  EmployeeID,BtypeID,COUNT(*) Num,SUBSTRING(Time,1,11) datetime" +
" FROM Belrator_Signing WHERE BtypeID!='' and   SUBSTRING(Time,1,11) ='" + EscapeSqlValue(edate) + "' "+ strSign +"  group BY EmployeeID,BtypeID,SUBSTRING(Time,1,11) ) b "+
   " WHERE a.ETypeid=b.EmployeeID AND a.Customerid=b.BtypeID and b.datetime=a.BillDate  GROUP BY a.etypeid,a.BillDate,b.BtypeID)ff left join "+
   "btype on btype.typeid =ff.BtypeID  ";
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }


        /// <summary>
        /// 查询未访问客户列表
        /// </summary>
        /// <param name="ename"></param>
        /// <param name="edate"></param>
        /// <param name="DbName"></param>
        /// <returns></returns>
        public override DataTable GetWeifang(string ename, string edate, string DbName)
        {
            // Returns customers planned for edate that have no signing that day. The signing query
            // runs first, and its result decides whether any exclusion is applied.
            DataTable dt = new DataTable();
            string strSql = "";
            string str = "";
            string strSign = "";
            string str2 = "";
            if (ename.Trim() != "")
            {
                str = " and aa.ETypeid ='" + EscapeSqlValue(ename) + "' ";

                str2 = " and EmployeeID ='" + EscapeSqlValue(ename) + "' ";
                strSign = " and  EmployeeID ='" + EscapeSqlValue(ename) + "' ";
            }

            string strSqlBtype = " select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + EscapeSqlValue(edate) + "'  " + str2 + "  and btypeid!='' ";
            DataTable dtBtype = new DataTable();
            dtBtype = SQLDBManger.getDbHelper(DbName).sql_table(strSqlBtype.ToString(), dtBtype);
            // When signings exist, planned customers whose ID appears among that day's signings
            // are removed with not in. The extra join to Belrator_Signing repeats rows, and the
            // group by collapses those repeats.
            if (dtBtype.Rows.Count > 0)
            {
                if (dtBtype.Rows[0][0].ToString() != "")
                {

                    strSql = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b
  WHERE aa.billid=b.billid " + str + "  and aa.BillDate='" + EscapeSqlValue(edate) + "'   and b.Customerid not in (select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + EscapeSqlValue(edate) + "'  " + strSign + " and btypeid!='')  group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID left join Belrator_Signing s  on s.EmployeeID=c.ETypeid and SUBSTRING(s.[Time],1,11)='" + EscapeSqlValue(edate) + "' group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";

                }
                else
                {
                    // With no usable signing rows, every planned customer for edate is returned.
                    // Here BillDate is compared to edate in full, not by its first 11 characters.
                    strSql = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b
 WHERE aa.billid=b.billid " + str + " and aa.BillDate='" + EscapeSqlValue(edate) + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID  group by c.Customerid,c.ETypeid,g.FullName ,g.area ,g.comment,g.TelAndAddress ";

                }

            }
            else
            {
                strSql = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b
WHERE aa.billid=b.billid  " + str + " and aa.BillDate='" + EscapeSqlValue(edate) + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID    group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";
            }
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
    }
}
