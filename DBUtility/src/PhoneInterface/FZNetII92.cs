using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using DBUtility.DBManager;

using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using Model;
using System.Security.Cryptography;


namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Overrides two FZNetII90 queries. Every filter value is spliced into the SQL text after
    /// SqlText has doubled its quotes.
    /// </summary>
    class FZNetII92 : FZNetII90
    {
        /// <summary>
        /// Doubles each single quote so the value stays inside one '...' literal, e.g. O'Neil
        /// becomes O''Neil. Null comes back as null, which string concatenation then adds as
        /// nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the bill list for State "1" or "2"; any other State gives an empty table. All
        /// text arguments except PtypeID_, LoginID and StypeID_ are trimmed without a null check,
        /// so they must not be null. LoginID and StypeID_ are not read here.
        /// </summary>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_)
        {
            DataTable SumTable = new DataTable();
            StringBuilder sql = new StringBuilder();

            string SelectText = "";
            string WhereText = "";

            // Each filter is added only when its trimmed value is non-empty; an empty value leaves
            // that column unfiltered.
            if (BeginDate.Trim().Length > 0)
            {
                WhereText += "  and  a.date >= '" + SqlText(BeginDate) + "' ";
            }
            if (EndDate.Trim().Length > 0)
            {
                WhereText += "  and  a.date <= '" + SqlText(EndDate) + "' ";
            }
            if (SaveBeginDate.Trim().Length > 0)
            {
                WhereText += "  and  a.accounttime >= '" + SqlText(SaveBeginDate) + "'  ";
            }
            if (SaveEnddate.Trim().Length > 0)
            {
                WhereText += "  and  a.accounttime <= '" + SqlText(SaveEnddate) + "' ";
            }
            if (EtypeID_.Trim().Length > 0)
            {
                // Prefix match: '001' also matches '00101' and '00123'.
                WhereText += "  and  a.EtypeId like '" + SqlText(EtypeID_) + "%' ";
            }
            if (BillCode.Trim().Length > 0)
            {
                // Bill numbers match anywhere in the string, not only at the start.
                WhereText += "  and  a.number like '%" + SqlText(BillCode) + "%' ";
            }
            if (KtypeID_.Trim().Length > 0)
            {
                WhereText += "  and  a.KtypeId like '" + SqlText(KtypeID_) + "%' ";
            }
            if (KtypeID2_.Trim().Length > 0)
            {
                WhereText += "  and  a.KtypeId2 like '" + SqlText(KtypeID2_) + "%' ";
            }
            if (!string.IsNullOrEmpty(PtypeID_) && PtypeID_.Trim().Length > 0)
            {
                WhereText += "  and  b.ptypeid like '" + SqlText(PtypeID_) + "%' ";
            }
            if (State == "1")
            {
                // The detail join returns one row per bill line. Distinct is what reduces this to
                // one row per bill; without it a bill repeats once per line.
                sql.Append("    select distinct (select checkandaccept from branch where branchid=a.branchid) VerifyFlow,a.vchcode,a.vchtype VCHTYPE,VchType.Name vchname, ");
                sql.Append("   a.draft,a.date,a.number,'配货' phname,a.inputno,a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4,a.redold,a.redword,a.acceptstate,a.checkandaccept,a.accounttime,a.branchid as ");
                sql.Append("   bctypeid,Branch.Name stypename, a.branchid2 as bctypeid2,hh.Name stypename2, a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck,abs(a.qty) qty,a.total, ");
                sql.Append("   (select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname, ");
                sql.Append("   (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName, ");
                sql.Append("   (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname, ");
                sql.Append("   (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1, ");
                // For vchtype 230 inputname2 comes from inputno. Otherwise it comes from inputno2
                // when checkandaccept is 1 and from inputno3 when it is 2.
                sql.Append("   (select fullname from employee where (a.vchtype<>230 and ((typeid=a.inputno2 and a.checkandaccept=1)  ");
                sql.Append("   or (typeid=a.inputno3 and a.checkandaccept=2 ))) or (a.vchtype=230 and typeid=a.inputno)) as inputname2, ");
                sql.Append("   (select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,a.dlyvchcode ,(SELECT IfAudit FROM AuditingBill AB ");
                sql.Append("   WHERE exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID ) AND AB.VchCode=a.vchcode AND BillIndexType= '1')  ");
                // Lines come from both dlydata and bakdly, so a bill is found whichever table
                // holds its lines. A bill with no line in either is dropped by the inner join.
                sql.Append("   ifaudit    from dlyndx a inner join (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 ");
                sql.Append(" from dlydata  union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 ");
                sql.Append("  from bakdly) b  on a.vchcode=b.vchcode  left join Branch on Branch.BranchID=a.BranchId left join Branch hh on hh.BranchID=a.BranchId2   ");
                // A bill passes the warehouse test when either of its warehouses is returned by
                // FN_GetStockListOfBranchIni, or when its KtypeId is empty.
                sql.Append("   left join VchType on a.VchType=VchType.VchType  Where 1=1  and a.vchtype in (235,236,230,232,224)  and (exists(select 1 from  ");
                sql.Append("     FN_GetStockListOfBranchIni('00000','','') l where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' )  ");
                // With checkandaccept 1 the checkdate must lie between BeginDate and EndDate;
                // checkandaccept 0 passes without it. Bills with any AuditingBill row are left
                // out.
                sql.Append("       and ((a.checkandaccept=1  and a.checkdate >= '" + SqlText(BeginDate) + "' and a.checkdate <= '" + SqlText(EndDate) + "') ");
                // draft 4 is accepted for all five types; draft 1 is accepted only for 230, 232
                // and 224.
                sql.Append("      or a.checkandaccept=0) and (a.draft =4 or (a.vchtype in (230,232,224) and a.draft=1)) and not exists(select 1 from AuditingBill ab ");
                sql.Append("        where ab.vchcode=a.vchcode) ");
                // The optional filters go last. They are all AND terms, so their position does not
                // change the rows.
                sql.Append(WhereText);
            }
            else if (State == "2")
            {
                sql.Append("  select distinct (select checkandaccept from branch where branchid=a.branchid) VerifyFlow,a.vchcode,a.vchtype VCHTYPE,VchType.Name vchname,  ");
                sql.Append(" a.draft,a.date,a.number,'配货' phname,a.inputno,a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4,a.redold,a.redword,a.acceptstate,a.checkandaccept,a.accounttime,a.branchid as   ");
                sql.Append(" bctypeid,Branch.Name stypename, a.branchid2 as bctypeid2,hh.Name stypename2, a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck,abs(a.qty) qty,a.total,  ");
                sql.Append(" (select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname,  ");
                sql.Append(" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName,  ");
                sql.Append(" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname,  ");
                sql.Append(" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1,  ");
                sql.Append(" (select fullname from employee where (a.vchtype<>230 and ((typeid=a.inputno2 and a.checkandaccept=1)    ");
                sql.Append(" or (typeid=a.inputno3 and a.checkandaccept=2 ))) or (a.vchtype=230 and typeid=a.inputno)) as inputname2,   ");
                sql.Append(" (select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,a.dlyvchcode ,(SELECT IfAudit FROM AuditingBill AB   ");
                sql.Append("  WHERE exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID ) AND AB.VchCode=a.vchcode AND BillIndexType= '1')    ");
                sql.Append("  ifaudit   from dlyndx a  inner join (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6   ");
                sql.Append("      from dlydata  union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6  ");
                sql.Append("      from bakdly) b  on a.vchcode=b.vchcode left join Branch on Branch.BranchID=a.BranchId left join Branch hh on hh.BranchID=a.BranchId2     ");
                sql.Append(" left join VchType on a.VchType=VchType.VchType Where 1=1  and a.vchtype in (  ");
                sql.Append("         235,236,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('00000','','') l where l.ktypeid=a.ktypeid OR    ");
                // Unlike State 1, the range here is on the bill date.
                sql.Append("         l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) and a.date >= '" + SqlText(BeginDate) + "' and a.date <= '" + SqlText(EndDate) + "' and ((a.checkandaccept=1     ");
                sql.Append("       ) or a.checkandaccept=0) and (a.draft =2 and a.CheckAndAccept<>2    ");
                // AND binds tighter than OR. The first term is draft 2 with CheckAndAccept other
                // than 2 and redold 'F'. The bracket admits CheckAndAccept 2 only for vchtype 230.
                sql.Append("       and redold='F' or (a.draft =2 and a.CheckAndAccept=2 and redold='F' and a.vchtype = 230))   ");
                sql.Append(WhereText);
            }
            else
            {
                // 1=2 returns no rows but still yields these column names. The list is shorter
                // than the columns of States 1 and 2.
                sql.Append("      select '' VerifyFlow,'' vchcode,'' VCHTYPE,'' vchname,");
                sql.Append("   '' draft,'' date,'' number,''  phname,'' inputno,'' InputNO1,'' InputNO2,'' InputNO3,'' InputNO4,'' redold,'' redword,'' acceptstate,'' checkandaccept,");
                sql.Append("   '' accounttime,'' bctypeid,'' stypename, '' bctypeid2,'' stypename2,'' ktypeid,'' ktypeid2,'' btypeId,'' summary,'' comment,'' vipcardid,'' ifcheck,");
                sql.Append("  ''qty,'' total,'' bcfullname,'' bcfullname2,'' KTypeName,'' KType2Name ,'' efullname,'' inputname,'' inputname1 from  dlyndx where 1=2  ");
            }
            return SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), SumTable);
        }

        /// <summary>
        /// Sums ttl00+total per leaf account under two fixed typeid prefixes, limited by branch
        /// and, for most users, by account rights. ATypeID_ is not read.
        /// </summary>
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // ANum is passed by ref, so the rights test below uses whatever value getUserPower
            // leaves in it, not necessarily the caller's.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            StringBuilder sql = new StringBuilder();

            int discv = 5;

            string OrderBySql = "";
            // SortID "3" sorts by Total descending and "4" ascending. Null or any other value
            // leaves the order to the server.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                { OrderBySql = " order by cast(Total as DECIMAL(10,2)) desc  "; }
                else if (SortID.ToString().Trim() == "4")
                { OrderBySql = " order by cast(Total as DECIMAL(10,2)) asc  "; }
            }

            string atj = "";
            string rk = "";
            // User "00000", and users whose ANum is "1", get no rights join, so all matching
            // accounts are summed.
            if (UserID == "00000")
            {
            }
            else
            {
                if (ANum == "1")
                {
                    atj = "    ";
                }
                else
                {
                    // The GROUP BY collapses identical rights rows, so an exact duplicate does not
                    // double an account's total.
                    atj = "  left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on A.TypeID=wa.RightID ";
                    // Testing wa.Etypeid in WHERE drops accounts with no rights row for this user,
                    // so the left join acts as an inner join.
                    rk = " and wa.Etypeid='" + SqlText(UserID) + "'  ";
                }
            }

            string s2="";
            // An empty STypeID_ becomes BranchId like '%', which matches every non-null BranchId.
            // STypeID_ must not be null.
            if (STypeID_.ToString().Trim() == "")
            {
                s2 = "  And BranchId like '" + SqlText(STypeID_) + "%'  ";
            }
            else
            {

                // A comma list becomes one bracketed OR group so that it stays a single AND term.
                // For example, "01,02,03" gives And (BranchId like '01%' or BranchId like '02%' or
                // BranchId like '03%' ).
                string[] st = STypeID_.Split(',');
                if (st.Length == 1)
                {
                    s2 = "  And BranchId like '" + SqlText(STypeID_) + "%'  ";
                }
                else
                {
                    for (int ii = 0; ii < st.Length; ii++)
                    {
                        if (ii == 0)
                        { s2 = s2 + "  And (BranchId like '" + SqlText(st[ii]) + "%'  "; }
                        else if (ii == st.Length - 1)
                        {
                            s2 = s2 + "  or BranchId like '" + SqlText(st[ii]) + "%' ) ";
                        }
                        else
                        {
                            s2 = s2 + "  or BranchId like '" + SqlText(st[ii]) + "%'  ";
                        }
                    }
                }
            }

            sql.Append("  Select A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,  ");
            // Both CASE branches produce the same text, so Total is always the sum as
            // decimal(18,2), or 0 when there are no values.
            sql.Append(" Cast( CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0)  ");
            sql.Append("THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            sql.Append("ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            sql.Append("END as decimal(18,2)) as Total From Atype A  " + atj + " where a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' )  " + rk + s2);
            sql.Append("Group By A.TypeID,A.ParID,A.Sonnum,A.FullName " + OrderBySql);

            DataTable dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), dt);
            return dt;
        }



    }
}
