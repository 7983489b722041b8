using System;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using DBUtility.DBManager;
using DBUtility;
using System.Web;

namespace DBUtility.PhoneInterface
{
    internal partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal in the SQL text:
        /// it's becomes it''s. Null comes back as null and concatenates as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // This runs before UserID is escaped, so it gets the raw value. ANum is a parameter
            // passed by ref, so the ANum tested below is whatever getUserPower leaves in it, not
            // necessarily the caller's argument.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);//获取用户权限
            UserID = EscapeSql(UserID);
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string ss = "";
            // "3" sorts Total descending and "4" ascending. Null or any other value leaves the
            // order to the server. The DECIMAL(10,2) cast overflows for totals of 100,000,000 or
            // more.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    ss = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    ss = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
            }
            string UserBRank = "";

            string wherestr = ""; //账户可查分类展开

            // UserID "00000" or ANum "1" adds no rights join, so every account is listed.
            // Otherwise the rights table is left-joined, but the Etypeid test sits in WHERE, so
            // only accounts with a rights row for this user remain. The subquery's GROUP BY
            // collapses identical rights rows, which would otherwise repeat an account and
            // multiply its sum.
            if (UserID == "00000") //本店不验证
            {
            }
            else
            {
                if (ANum == "1")
                {
                    UserBRank = "    ";
                }
                else
                {
                    UserBRank = "  left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on A.TypeID=wa.RightID ";
                    wherestr = " and wa.Etypeid='" + UserID + "'  ";
                }
            }
            strSql.Append("  Select A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,  ");
            // Each row adds ttl00 and total. A NULL in either makes that row NULL, and SUM skips
            // it. ISNULL turns an empty group into 0. A row with ttl00 100 and total -25.5
            // contributes 74.50.
            strSql.Append("  Cast( CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0)  ");
            strSql.Append("  THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            strSql.Append("  ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            // Only leaf accounts (sonnum '0') under the two TypeID prefixes are summed. wherestr
            // begins with " and", so it must stay between these conditions and Group By.
            strSql.Append(" END as decimal(18,2))  as Total From Atype A  " + UserBRank + " where a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' )  " + wherestr);
            strSql.Append("Group By A.TypeID,A.ParID,A.Sonnum,A.FullName " + ss);
            DataTable dt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
        public override DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_, string UserID, ref DataTable dtTotal)
        {
            // Sets the permission fields, ANum among them, that decide below whether the rights
            // join is added.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);//获取用户权限
            UserID = EscapeSql(UserID);
            BeginDate = EscapeSql(BeginDate);
            EndDate = EscapeSql(EndDate);
            STypeID_ = EscapeSql(STypeID_);
            ATypeID_ = EscapeSql(ATypeID_);
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            string ss = "";
            string wherestr = ""; //账户可查分类展开
            string UserBRank = "";
            // UserBRank always starts with DlyA, so it serves as the FROM source in both queries.
            // The rights join follows the table so that wa is visible to wherestr.
            if (UserID == "00000")    //本店不验证
            {
                UserBRank = " DlyA    ";
            }
            else if (ANum == "1")
            {
                UserBRank = " DlyA    ";
            }
            else
            {
                UserBRank = " DlyA   left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on DlyA.atypeid=wa.RightID   ";
                wherestr = "  and wa.Etypeid='" + UserID + "'  ";
            }
            // This is the opening balance: every movement dated strictly before BeginDate, summed
            // into the single-row dtTotal. Only branches returned by FN_GetPowerRangeBCList for
            // this user count.
            strSql.Append(" SELECT ISNULL(SUM(total), 0) total  ");
            strSql.Append(" FROM   " + UserBRank);
            strSql.Append(" WHERE   EXISTS ( SELECT 1 ");
            strSql.Append("  FROM   FN_GetPowerRangeBCList('" + UserID + "', '00001') ");
            strSql.Append("  WHERE  BranchID = dlya.branchid ) ");
            // The test is strictly before BeginDate, while the detail query starts at BeginDate
            // inclusive. The balance plus the listed movements therefore covers each day once.
            strSql.Append("  AND [date] < '" + BeginDate + "' " + wherestr);
            // Prefix match: ATypeID_ "00001" matches "0000100003". An empty ATypeID_ gives
            // LEFT(x,0) = '' and matches every account.
            strSql.Append("  AND LEFT(atypeid,  LEN('" + ATypeID_ + "')) = '" + ATypeID_ + "' ");
            // Fills the caller's dtTotal in place. The builder is then replaced so the detail
            // query starts from empty text.
            SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dtTotal);
            strSql = new System.Text.StringBuilder();
            // Total is split by sign: 30 gives Increase 30 and Reduce 0, and -12 gives Increase 0
            // and Reduce 12.
            strSql.Append(" SELECT dn.BtypeId BtypeID,btype.FullName BfullName, dn.EtypeId EtypeID,Employee.FullName EfullName,   a.TypeID AtypeID, dn.Date,  a.[fullname] AfullName,  da.[vchcode],  da.[vchtype] BillTypeID,VchType.Name BillTypeName, ISNULL(da.[total], 0) AS Total,  CASE WHEN da.total > 0 THEN ISNULL(da.total, 0)  ");
            strSql.Append("   ELSE 0   END AS Increase,  CASE WHEN da.total < 0 THEN ABS(ISNULL(da.total, 0))  ELSE 0 END AS Reduce,  da.[date], ISNULL(dn.[number], '') AS number,  ");
            strSql.Append("  ISNULL(dn.[summary], '') AS comment,  dn.redold,   da.redword   ");
            // The sources are comma-joined and matched in the WHERE below, and the VchType LEFT
            // JOIN binds only to da. deleted <> 1 also drops rows whose deleted is NULL.
            strSql.Append("  FROM    ( SELECT    *   FROM      atype    WHERE     [deleted] <> 1   ) a,   ( SELECT * FROM          " + UserBRank);
            // wherestr goes inside da because the alias wa exists only there. Both date bounds are
            // inclusive.
            strSql.Append("  WHERE      Date<= '" + EndDate + "'   AND Date >= '" + BeginDate + "'  " + wherestr + ") da LEFT JOIN dbo.VchType ON da.VchType=VchType.VchType,");
            strSql.Append(" ( SELECT * FROM      DlyNdx    WHERE     Date <= '" + EndDate + "'   AND Date >= '" + BeginDate + "' ) dn ");
            strSql.Append(" LEFT JOIN dbo.Employee ON Employee.TypeID=dn.EtypeId  LEFT JOIN dbo.Btype ON btype.TypeId=dn.BtypeId  ");
            // The prefix is compared with LIKE here, so % or _ in ATypeID_ act as wildcards.
            strSql.Append(" WHERE   LEFT(da.[atypeId], LEN('" + ATypeID_ + "')) LIKE '" + ATypeID_ + "'   ");
            strSql.Append(" AND da.[vchcode] = dn.[vchcode]    AND a.[typeid] = da.[atypeid]   AND a.BranchID = da.BranchId  ");
            // An empty STypeID_ matches any non-null branch. Branches starting with '00004' are
            // always excluded.
            strSql.Append(" AND a.BranchID LIKE    '" + STypeID_ + "%'   ");
            strSql.Append("        AND a.BranchID NOT LIKE '00004%' ");
            DataTable dt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
        public override DataTable GetBTypeAPTotalReport(string DbName, string STypeID_, string BTypeID_, int j, string CountNub, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            // BNum is a parameter, so the value tested below is whatever getUserPower leaves in
            // it.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = EscapeSql(UserId);
            BTypeID_ = EscapeSql(BTypeID_);
            DataTable dt = new DataTable();
            StringBuilder strSql = new System.Text.StringBuilder();
            string UserBRank = "";
            string left = "";
            string where = "";
            string where11 = "";
            if (BTypeID_ == "00000")
            {
                j = 0;
            }
            if (UserId == "00000")
            {
                UserBRank = " BType B ";
            }
            else
            {
                if (BNum == "1")
                {
                    UserBRank = " BType B ";
                }
                else
                {
                    // Without full customer rights, the rights table drives FROM. Its rows for
                    // other users survive the left join with NULL B columns and are dropped by
                    // B.Deleted='0'. left limits the balance subquery to permitted customers.
                    UserBRank = " Belrator_BRight w left join BType B on w.RightID=b.TypeId  and   w.Etypeid='" + UserId + "' ";
                    where11 = " and w.Etypeid='" + UserId + "' ";
                    left = " INNER join Belrator_BRight W on w.RightID=Br.BtypeID  and   w.Etypeid='" + UserId + "'    ";
                }
            }
            // The incoming j is always replaced. Balances group on the first LEN(BTypeID_)+j
            // characters: with "00001" and j 5, "000010000300002" rolls up to "0000100003", which
            // is matched against B.TypeID.
            if (BTypeID_ == "00000")
            {
                j = 0;
            }
            else
            {
                j = 5;
            }
            // These filters apply to the outer m, so they test the netted columns. "0" hides zero
            // rows, and any other value keeps them.
            string zeroFilter = string.Empty;
            if (isShowAPZero == "0")
            {
                zeroFilter = " and APTotal !=0";
            }
            if (isShowARZero == "0")
            {
                zeroFilter += " And ARTotal!=0";
            }
            strSql.AppendLine("  select * from (  Select B.TypeID as BTypeID_,B.UserType,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, ");
            // UserType '1' gives APTotal = AP - AR with ARTotal 0. Any other type gives ARTotal =
            // AR - AP: AR 500 and AP 120 make 380. A NULL UserType fails both tests and yields 0
            // in both columns.
            strSql.AppendLine("  cast(case when b.UserType!='1' THEN Cast(IsNull(BB.ARTotal,'0')as decimal(18,2))  -Cast(IsNull(BB.APTotal,'0')as decimal(18,2)) ");
            strSql.AppendLine(" ELSE  0 END  as decimal(18,2)) as ARTotal,");
            strSql.AppendLine(" cast( case when b.UserType='1' then  Cast(IsNull(BB.APTotal,'0')as decimal(18,2)) -Cast(IsNull(BB.ARTotal,'0')as decimal(18,2)) ");
            strSql.AppendLine(" ELSE 0 END  as decimal(18,2)) APTotal ");
            strSql.AppendLine(" From   " + UserBRank);
            strSql.AppendLine(" LEFT JOIN    (SELECT SUBSTRING(BTypeID,1,Len('" + BTypeID_ + "')+" + j + ")  AS BtypeID,");
            strSql.AppendLine("  Sum(ARTotal-Deposit) as ARTotal,Sum(APTotal-prepayment) as APTotal");
            strSql.AppendLine(" from BranchBtype Br " + left);
            strSql.AppendLine(" where    Br.BranchID NOT LIKE '00004%'   GROUP BY SUBSTRING(BTypeID,1,Len('" + BTypeID_ + "')+" + j + ")) BB  ON B.TypeID=BB.BTypeID ");
            strSql.AppendLine(" where B.Deleted='0' and (B.ParID='" + BTypeID_ + "'  Or (B.TypeID='" + BTypeID_ + "'  and B.sonnum='0')) ) m where 1=1 " + zeroFilter + "    ORDER BY BTypeID_  ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }
        public override DataTable GetBTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string PNum, string BNum, string DTypeID_, string ENum, int NotZreo)
        {
            // PNum, BNum and ENum are parameters here, so the ref call writes into them and the
            // rights tests use those values.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = EscapeSql(UserId);
            BeginDate = EscapeSql(BeginDate);
            EndDate = EscapeSql(EndDate);
            KTypeID_ = EscapeSql(KTypeID_);
            PTypeID_ = EscapeSql(PTypeID_);
            ETypeID = EscapeSql(ETypeID);
            BTypeID_ = EscapeSql(BTypeID_);
            DTypeID_ = EscapeSql(DTypeID_);
            DataTable dt = new DataTable();
            StringBuilder strSql = new System.Text.StringBuilder();
            string UserBRank = "";

            string left = "";
            string where = "";
            string ss = "";

            // 1/2 sort by Qty, 3/4 by Total, 5/6 by Price, descending first. Anything else leaves
            // the order to the server.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    ss = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    ss = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    ss = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    ss = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    ss = " order by cast(Price as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    ss = " order by cast(Price as DECIMAL(10,2)) asc  ";
                }
            }
            string Rstr = "";
            string wh11 = "";
            // Unlike the AP report, the caller's j is kept except for the root "00000", where it
            // becomes 0.
            if (BTypeID_ == "00000")
            {
                j = 0;
            }
            // where is placed right before the date test, so every value must end in "where" or
            // "and". Product rights, and customer rights when BNum is not "1", are comma-joined
            // and matched there.
            if (UserId == "00000")
            {
                UserBRank = " BType BT ";
                where = "  where";
            }
            else
            {
                if (BNum == "1")
                {
                    UserBRank = " BType BT ";
                }
                else
                {
                    UserBRank = " BType BT  inner join Belrator_BRight W on W.RightID=BT.typeId and w.Etypeid='" + UserId + "' ";
                }
                if (PNum == "1")
                {
                    where = " where ";
                }
                else//有商品权限
                {
                    if (BNum == "1")
                    {
                        where = ", Belrator_PRight Wp  where Wp.RightID=a.typeId and wp.Etypeid='" + UserId + "' and  ";
                    }
                    else//没有商品和客户权限
                    {
                        where = " ,Belrator_BRight w ,Belrator_PRight Wp  where Wp.RightID=a.typeId and D.bTypeID=w.RightID and w.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";
                    }
                }
            }


            string wh1 = "";

            // KTypeID_ must not be null, because ToString is called on it. Empty gives like '%'.
            // "01,02" gives and (d.KTypeID like '01%' or d.KTypeID like '02%'). Items are not
            // trimmed, so "01, 02" looks for ' 02%'.
            if (KTypeID_.ToString().Trim() == "")
            {
                wh1 = " and  d.KTypeID like '" + KTypeID_ + "%'  ";
            }
            else
            {
                string[] tt = KTypeID_.Split(',');
                if (tt.Length == 1)
                {
                    wh1 = " and d.KTypeID like '" + KTypeID_ + "%'  ";
                }
                else
                {
                    for (int i = 0; i < tt.Length; i++)
                    {
                        if (i == 0)
                        {
                            wh1 = wh1 + "  and  (d.KTypeID like '" + tt[i] + "%'  ";
                        }
                        else if (i == tt.Length - 1)
                        {
                            wh1 = wh1 + "  or d.KTypeID like '" + tt[i] + "%' ) ";
                        }
                        else
                        {
                            wh1 = wh1 + "  or d.KTypeID like '" + tt[i] + "%'  ";
                        }

                    }
                }
            }
            string wh00 = "";
            // This filters the outer result, so a customer with no sales (Qty NULL) is hidden as
            // well.
            if (NotZreo == 1)
            {
                wh00 = " where  A.Qty<>'0'  ";
            }
            string wh2 = "";
            // Null, empty or "00000" adds no filter. wh2 ends in "and" because it sits between
            // "and" and the ETypeID test.
            if (!string.IsNullOrEmpty(DTypeID_) && DTypeID_ != "00000")
            {
                wh2 = "D.Dtypeid='" + DTypeID_ + "'  and   ";
            }
            // NULLIF gives a NULL price instead of a divide-by-zero error. Total 250 and Qty 4
            // give 62.50.
            strSql.Append("  SELECT A.*,Cast((a.Total/NULLIF(a.Qty,0)) AS decimal(18,2)) AS price FROM (  ");
            strSql.Append("  Select BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum,    BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit,      ");
            strSql.Append("  SUM(qty) - SUM(Tqty) - SUM(Bqty) + SUM(SupplyQty) as Qty ,     ");
            // MlRate = (Total - cost) / Total * 100, and is NULL when Total is 0. Sales 200 and
            // cost 150 give 25.00.
            strSql.Append("  SUM(SaleMoney) as Total, SUM(SaleMoney) - SUM(CostTotal) AS  MTotal ,cast((SUM(SaleMoney) - SUM(CostTotal))/NULLIF(SUM(SaleMoney),0)*100 as dec(18,2))   AS MlRate  ");
            strSql.Append("  From  " + UserBRank + "    ");
            strSql.Append("  Left Join (    ");
            strSql.Append("  SELECT   SubString(d.bTypeID,1,len('" + BTypeID_ + "')+" + j + ")  Btypeid ,         ");
            // Only lines with negative qty count, negated: qty -10 with ifSupply 0 adds 10.
            strSql.Append("  -SUM(CASE WHEN ifSupply = 0 AND ds.qty < 0 THEN ds.[qty] ELSE 0 END) AS [Qty] ,        ");
            strSql.Append("  SUM(CASE WHEN (d.BarTerType = 0) AND ds.qty > 0 THEN ds.[qty] ELSE 0 END) AS Tqty,       ");
            strSql.Append("  	SUM(CASE WHEN (d.BarTerType = 1) AND ds.qty > 0 THEN ds.[qty] ELSE 0 END) AS BQty,    ");
            strSql.Append("  Cast(SUM(CASE WHEN (d.BarTerType = 1) AND ds.qty > 0 THEN ds.[bargaintotal] ELSE 0 END) AS decimal(18,2))  AS BTotal,       ");
            strSql.Append("  -SUM(CASE WHEN ifSupply = 1 AND ds.qty < 0 THEN ds.[qty] ELSE 0 END) AS SupplyQty ,    ");
            strSql.Append("  -Cast(SUM(ds.CostTotal) AS decimal(18,2)) AS CostTotal ,    ");
            strSql.Append("  -Cast(SUM(ds.[bargaintotal]) AS decimal(18,2)) AS SaleMoney   ");
            strSql.Append("   FROM   dbo.DlyNdx d     ");
            strSql.Append("   	INNER  JOIN Btype AS FilterB ON d.BtypeId = FilterB.TypeId    ");
            strSql.Append("  	INNER  JOIN Employee AS FilterE ON d.EtypeId = FilterE.TypeId   " + Rstr);
            strSql.Append("  	INNER  JOIN VchType AS FilterV ON d.vchtype = FilterV.vchtype   ");
            strSql.Append("  	INNER JOIN DlyData S ON s.Vchcode = d.Vchcode    ");
            strSql.Append("  	INNER  JOIN Stock AS Filterk ON D.ktypeId = Filterk.typeId    ");
            strSql.Append("  	INNER JOIN ptype a ON s.ptypeid = a.typeid  		  ");
            strSql.Append("  	INNER JOIN dlydatadetail ds ON s.dlyorder = ds.dlyorder    " + where);
            strSql.Append("       d.[date] >= '" + BeginDate + "'  AND d.[date] <= '" + EndDate + "'    ");
            // Only BillType 2 with Redold 'F' counts. The inclusive date range applies to both
            // DlyNdx and DlyData.
            strSql.Append("  AND d.BillType = 2  AND d.Redold = 'F'     AND s.[date] >= '" + BeginDate + "'  AND s.[date] <= '" + EndDate + "'    ");
            strSql.Append("     and a.TypeID LIKE  '" + PTypeID_ + "%'    and " + wh2 + " d.ETypeID like  '" + ETypeID + "%' " + wh1);
            // usedtype 1 is required only for vchtype 222 and 224.
            strSql.Append("    AND (s.usedtype = 1 or d.vchtype NOT IN (222, 224))    " + wh11);
            strSql.Append("    group by SubString(d.bTypeID,1,len('" + BTypeID_ + "')+" + j + ")   ");
            strSql.Append("   ) B On BT.TypeID=SubString(B.BTypeID,1,len('" + BTypeID_ + "')+" + j + ")   ");
            // Lists direct children, or the node itself when it is a leaf. The four UserType
            // values and NULL are excluded.
            strSql.Append("  Where  (BT.ParID ='" + BTypeID_ + "' Or (BT.TypeID='" + BTypeID_ + "'  and BT.Sonnum='0')) and bt.usertype!='1' and bt.usertype!='0' and bt.usertype!='6' and bt.usertype!='7'   ");
            strSql.Append("   GROUP BY bt.typeid ,  usertype  ,BT.ParID ,BT.Sonnum,    BT.UserCode ,BT.FullName) A   " + wh00 + ss);
            dt = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
            return dt;
        }
    }
}
