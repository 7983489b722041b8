/*
 * Builds T-SQL report statements as strings and runs each through
 * SQLDBManger.getDbHelper(DbName).sql_table, returning DataTables for five reports: account
 * totals, account detail with an opening balance, stock-location sales, customer
 * receivable/payable balances and per-customer sales. Each report method first calls getUserPower,
 * then doubles quotes in its text inputs with SqlText or SqlTextList. It then joins fragments into
 * one statement: a sort clause, permission joins with an Etypeid filter, and a prefix filter on
 * branch, stock or customer ids. A user id of "00000" skips the permission joins, and a permission
 * flag equal to "1" skips the join for that category.
 */
using System;
using DBUtility;
using System.Data;
using System.Text;
using Model;
using DBUtility.DBManager;
using System.Text.RegularExpressions;
using DBUtility.PhoneInterface;

namespace DBUtility.PhoneInterface
{
    internal partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. Null is returned as null, so callers that call ToString or Split
        /// on the result still need a non-null input.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma-separated id list into a quoted list for an SQL IN clause. For example,
        /// "'01', 0002" becomes "'01','0002'". Null, empty or all-blank input is returned
        /// unchanged, so the caller can test it with IsNullOrWhiteSpace and leave the IN clause
        /// out.
        /// </summary>
        private static string SqlTextList(string value)
        {
            if (value == null || value.Trim() == "")
            {
                return value;
            }
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // An item that is already wrapped in quotes is unwrapped, and its doubled quotes
                // are undone first. This keeps 'O''Neil' from being escaped twice: it becomes
                // O'Neil and then 'O''Neil' again.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                items[i] = "'" + SqlText(item) + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// Returns one row per leaf account under the two fixed account-id prefixes, with Total =
        /// sum(ttl00 + total), filtered by branch and, for restricted users, by account rights.
        /// SortID "3" sorts Total descending and "4" ascending; any other value leaves the order to
        /// the database.
        /// </summary>
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // ANum is both a parameter and a by-ref argument here, so the test on ANum further
            // down sees whatever value getUserPower leaves in it, not necessarily the caller's
            // value.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserID = SqlText(UserID);
            STypeID_ = SqlText(STypeID_);

            StringBuilder sb = new StringBuilder();

            int length = 5;

            string sqlOrder = "";

            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    // Total is produced as varchar(20), so it is cast back to DECIMAL here to sort
                    // by number rather than as text (otherwise "9.00" would sort above "10.00").
                    sqlOrder = " order by cast(Total as DECIMAL(10,2)) desc  ";

                }
                else if (SortID.ToString().Trim() == "4")
                {
                    sqlOrder = " order by cast(Total as DECIMAL(10,2)) asc  ";

                }
            }

            string mcost = "";
            string str5 = "";

            // User "00000" gets no rights join. Any other user with ANum not "1" gets a left join
            // to the grouped account-rights table, and str5 adds a WHERE on wa.Etypeid. That WHERE
            // drops rows with no matching right, so the left join acts as an inner one.
            if (UserID == "00000")
            {
            }
            else
            {


                if (ANum == "1")
                {
                    mcost = "    ";
                }
                else
                {
                    mcost = "  left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on A.TypeID=wa.RightID ";
                    str5 = " and wa.Etypeid='" + UserID + "'  ";

                }
            }

            string sTypeID2 = "";
            DataTable dt;
            // STypeID_ must not be null: SqlText passes null through and ToString would throw. An
            // empty value yields LIKE '%', which matches every non-null BranchID.
            if (STypeID_.ToString().Trim() == "")
            {
                sTypeID2 = "  And a.BranchID like '" + STypeID_ + "%'  ";
            }

            else
            {
                // One id gives a single LIKE. Several ids give a bracketed OR chain. For example,
                // "001,002,003" becomes And (a.BranchID like '001%' or a.BranchID like '002%' or
                // a.BranchID like '003%' ), and only the last branch closes the bracket.
                string[] tsz2 = STypeID_.Split(',');

                if (tsz2.Length == 1)
                {
                    sTypeID2 = "  And a.BranchId like '" + STypeID_ + "%'  ";
                }

                else
                {
                    for (int i = 0; i < tsz2.Length; i++)
                    {
                        if (i == 0)
                        {
                            sTypeID2 = sTypeID2 + "  And (a.BranchID like '" + tsz2[i] + "%'  ";
                        }
                        else if (i == tsz2.Length - 1)
                        {
                            sTypeID2 = sTypeID2 + "  or a.BranchID like '" + tsz2[i] + "%' ) ";

                        }
                        else
                        {
                            sTypeID2 = sTypeID2 + "  or a.BranchID like '" + tsz2[i] + "%'  ";

                        }
                    }
                }
            }

            // Only leaf accounts (sonnum '0') are summed. ISNULL turns an empty group sum into 0
            // before it is formatted as a two-decimal string.
            sb.Append("  Select A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,  ");
            sb.Append("CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0)  ");
            sb.Append("THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            sb.Append("ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            sb.Append("END as Total From Atype A  " + mcost + "  where a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' )   " + sTypeID2 + str5);
            sb.Append("Group By A.TypeID,A.ParID,A.Sonnum,A.FullName " + sqlOrder);
            dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// Reports sales per stock location: either KTypeID_ itself when it is a leaf, or each
        /// direct child of it. Each location gets quantity, average price, total, margin total and
        /// margin rate, summed from voucher lines of the listed voucher types within the date
        /// range. Sort codes 1/2 order by Qty, 3/4 by Total and 5/6 by Price, each first descending
        /// then ascending.
        /// </summary>
        public override DataTable GetKTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate,
                                                    string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum,
                                                    string DTypeID_, string ENum, string KNum, int NotZreo)
        {

            // BNum, KNum and ENum are parameters passed by ref, so the permission tests below read
            // the values getUserPower leaves in them. PNum, ANum and SNum are class members.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = SqlText(UserId);
            STypeID_ = SqlText(STypeID_);
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            KTypeID_ = SqlText(KTypeID_);
            PTypeID_ = SqlText(PTypeID_);
            ETypeID = SqlText(ETypeID);
            BTypeID_ = SqlText(BTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();


            string mcost = "";
            string str5 = "";
            string sqlOrder = "";


            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    sqlOrder = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    sqlOrder = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    sqlOrder = " order by cast(Total as DECIMAL(10,2)) desc  ";

                }
                else if (SortID.ToString().Trim() == "4")
                {
                    sqlOrder = " order by cast(Total as DECIMAL(10,2)) asc  ";

                }
                else if (SortID.ToString().Trim() == "5")
                {
                    sqlOrder = " order by cast(Price as DECIMAL(10,2)) desc  ";

                }
                else if (SortID.ToString().Trim() == "6")
                {
                    sqlOrder = " order by cast(Price as DECIMAL(10,2)) asc  ";

                }
            }

            string sKType = "";


            // For the root id "00000", j becomes 0, so the grouping prefix below is just
            // len('00000') = 5 characters.
            if (KTypeID_ == "00000")
            {
                j = 0;
            }
            string wb = "";
            string mbtype = "";
            string msupply = "";


            // Each restricted category adds a left join to its rights table plus an Etypeid
            // condition in WHERE. Product and customer rights (msupply, mbtype, str5) filter the
            // inner voucher query. Stock rights (wb, sKType) filter the outer stock list.
            if (UserId == "00000")
            {
                mbtype = "   ";
                str5 = "   ";
            }

            else
            {
                if (PNum == "1")
                {
                    mbtype = mbtype + "   ";

                }
                else
                {
                    msupply = msupply + " left join Belrator_PRight W    on W.RightID=b.PtypeId  ";
                    str5 = str5 + " and w.Etypeid='" + UserId + "' ";

                }
                if (BNum == "1")
                {
                    mbtype = mbtype + "";
                }
                else
                {
                    mbtype = mbtype + "  left join Belrator_BRight wb ON  wb.RightID=a.BtypeId  ";
                    str5 = str5 + " and wb.Etypeid='" + UserId + "' ";
                }
                if (KNum == "1")
                {
                    wb = wb + "   ";
                }
                else
                {
                    wb = wb + " left join Belrator_KRight WK    on WK.RightID=stock.typeId  ";
                    sKType = sKType + " and WK.Etypeid='" + UserId + "' ";

                }
            }
            // Same branch-prefix builder as in the account report, applied to b.BranchID of the
            // voucher lines. A null STypeID_ throws at ToString.
            string sTypeID = "";
            if (STypeID_.ToString().Trim() == "")
            {
                sTypeID = "  And b.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] tsz = STypeID_.Split(',');

                if (tsz.Length == 1)
                {
                    sTypeID = "  And b.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    for (int i = 0; i < tsz.Length; i++)
                    {
                        if (i == 0)
                        {
                            sTypeID = sTypeID + "  And (b.BranchID like '" + tsz[i] + "%'  ";
                        }
                        else if (i == tsz.Length - 1)
                        {
                            sTypeID = sTypeID + "  or b.BranchID like '" + tsz[i] + "%' ) ";
                        }
                        else
                        {
                            sTypeID = sTypeID + "  or b.BranchID like '" + tsz[i] + "%'  ";
                        }
                    }
                }
            }


            string Qv不显示零库存 = "";
            // When NotZreo is 1, locations without movement are also dropped, because kk.Qty is
            // NULL for them and NULL <> '0' is not true.
            if (NotZreo == 1)
            {
                Qv不显示零库存 = " and kk.Qty<>'0'  ";
            }


            sb.Append("   SELECT stock.FullName kTypeName,STOCK.UserCode KTypeCode, stock.SonNum Sonnum,stock.ParID ParID, kk.KtypeID KTypeID_,");
            sb.Append(" CAST(kk.Qty AS DECIMAL(10,2)) Qty,CAST(kk.price AS DECIMAL(10,2)) Price,CAST(kk.Total  AS  DECIMAL(10,2) ) Total,");
            sb.Append(" CAST(kk.MTotal AS DECIMAL(10,2) ) MTotal,cast(kk.MTotal/nullif(kk.Total,0)*100 as dec(18,2))   AS MlRate FROM  stock " + wb + " LEFT JOIN (");
            // Each line's stock id is cut to len(KTypeID_)+j characters so it rolls up to the
            // matching row in stock. For example, KTypeID_ "00001" with j = 5 groups by the first
            // 10 characters.
            sb.Append("    Select SubString(B.Ktypeid,1,len('" + KTypeID_ + "')+" + j + ")   AS KtypeID,     -Sum(B.Qty) as Qty,  ");
            // The price is computed before negation, but both sums are unnegated, so it equals
            // Total/Qty. For example, Qty -4 and Tax_total -300 give 75. A zero quantity yields
            // '0' instead of a division error.
            sb.Append(" Case When Sum(B.Qty)<>'0' Then IsNull(Sum(B.Tax_total)/Sum(B.Qty),'0') Else '0' End as Price,  ");
            // Qty and Total are reported as negated sums. MTotal = Total + CostTotal. In the outer
            // SELECT, MlRate = MTotal/Total*100: Total 200 with MTotal 50 gives 25.00, and nullif
            // turns a zero Total into a NULL rate.
            sb.Append("  -Sum(B.Tax_total) as Total,-Sum(B.Tax_total)+SUM(CostTotal) MTotal From Dlyndx A  " + mbtype + " ");
            // Only the six listed voucher types, rows with RedOld 'F' and Draft '2' count. The
            // rights fragments in str5 follow immediately, so they start with "and".
            sb.Append("    ,DlyData B " + msupply + "  where (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24' Or A.vchtype='222' or a.vchtype='224' )");
            sb.Append("    and A.RedOld='F' and A.Draft='2'   " + str5);
            sb.Append(" and A.vchcode=B.vchcode  ");

            sb.Append("   and   a.[date] >='" + BeginDate + "' AND a.[date] <=   '" + EndDate + "'  " + sTypeID);
            sb.Append("    AND a.BtypeId LIKE '" + BTypeID_ + "%' AND b.PtypeId LIKE '" + PTypeID_ + "%' AND b.EtypeId LIKE '" + ETypeID + "%'   ");
            // The kk subquery is left joined to stock on the truncated id, so locations without
            // sales still appear with NULL figures.
            sb.Append("  GROUP BY SubString(B.Ktypeid,1,len('" + KTypeID_ + "')+" + j + ")  )kk ON kk.KtypeID=stock.TypeID ");
            // Keeps KTypeID_ itself only when it is a leaf (sonnum 0), plus its direct children.
            // Ids starting with 99999 are excluded.
            sb.Append(" WHERE  ((stock.typeid ='" + KTypeID_ + "' AND   stock.sonnum = 0 ) OR stock.parid ='" + KTypeID_ + "')  " + sKType);
            sb.Append("  AND (stock.typeid  NOT LIKE '99999%')  " + Qv不显示零库存 + sqlOrder);
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }

        
        /// <summary>
        /// Runs two queries. The first writes the opening balance into dtTotal. The second returns
        /// the detail rows of accounts whose id starts with ATypeID_, between BeginDate and EndDate
        /// inclusive, ordered by date and then AccountTime. A non-empty STypeID_ limits the detail
        /// rows to those branches.
        /// </summary>
        public override DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_,
            string UserID, ref DataTable dtTotal)
        {
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserID = SqlText(UserID);
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            ATypeID_ = SqlText(ATypeID_);
            // The branch list goes into an IN clause, so it is quoted item by item with
            // SqlTextList rather than escaped as one string.
            STypeID_ = SqlTextList(STypeID_);

            DataTable dt = new DataTable();
            int length = 5;
            StringBuilder sb = new StringBuilder();

            string sType = "";
            string mha = "";
            string str5 = "";

            // mha is a FROM fragment used by both queries: plain DlyA, or for a restricted user
            // (ANum not "1") DlyA left joined to grouped account rights. str5 then keeps only rows
            // whose right belongs to UserID.
            if (UserID == "00000")
            {
                mha = " DlyA    ";
            }

            else if (ANum == "1")
            {
                mha = " DlyA    ";
            }
            else
            {
                mha = " DlyA   left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on DlyA.atypeid=wa.RightID    ";
                str5 = "  and wa.Etypeid='" + UserID + "'  ";

            }

            // The opening balance is the sum of total dated strictly before BeginDate, for
            // matching accounts in the branches listed by FN_GetPowerRangeBCList(UserID, '00001').
            // ISNULL makes it 0 when nothing matches.
            sb.Append(" SELECT ISNULL(SUM(total), 0) total  ");
            sb.Append(" FROM   " + mha );
            sb.Append(" WHERE   EXISTS ( SELECT 1 ");
            sb.Append("  FROM   FN_GetPowerRangeBCList('" + UserID + "', '00001') ");
            sb.Append("  WHERE  BranchID = dlya.branchid ) ");
            sb.Append("  AND [date] < '" + BeginDate + "' " + str5);
            // LEFT(atypeid, LEN(id)) = id is a prefix test. With ATypeID_ "00001", every account
            // id starting with 00001 is included.
            sb.Append("  AND LEFT(atypeid,  LEN('" + ATypeID_ + "')) = '" + ATypeID_ + "' ");

            // The result goes into the caller's dtTotal table; the return value of sql_table is
            // not kept here, which is why dtTotal is passed by ref.
            SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dtTotal);
            sb = new StringBuilder();


            sb.Append(" SELECT dn.BtypeId BtypeID,dbo.Btype.FullName BfullName , ISNULL(dn.[summary], '') AS comment , dn.Number Number, dn.EtypeId EtypeID,Employee.FullName EfullName,  da.AtypeId AtypeID, a.[fullname] AfullName, da.[vchcode] Vchcode, da.[vchtype]  ");
            // Increase and Reduce split the signed total. For example, 120 gives Increase 120.00
            // and Reduce 0, while -35.5 gives Increase 0 and Reduce 35.50.
            sb.Append(" BillTypeID,VchType.Name BillTypeName,cast( ISNULL(da.total, 0) AS decimal(10,2)) AS Total, CASE WHEN da.total > 0 THEN cast( ISNULL(da.total, 0) AS decimal(10,2)) ");
            sb.Append("       ELSE 0 END AS Increase,CASE WHEN da.total < 0 THEN ABS(cast( ISNULL(da.total, 0) AS decimal(10,2)))   ELSE 0  END AS Reduce, da.[date], ");
            // Date is AccountTime converted with style 120 into varchar(10), leaving only the
            // yyyy-mm-dd part. da.[date] is still returned alongside it.
            sb.Append("     ISNULL(dn.[number], '') AS number, dn.redold, da.redword,convert(varchar(10),dn.AccountTime,120)  Date ");

            sb.Append("  FROM    ( SELECT * FROM      atype  WHERE     [deleted] <> 1 ) a, ");
            sb.Append("          ( SELECT * FROM      " + mha + "  WHERE     Date <= '" + EndDate + "' AND Date >= '" + BeginDate + "' " + str5);
            sb.Append("                     AND (atypeid='0000299999'  OR  atypeid<>'0000299999') ) da LEFT JOIN dbo.VchType ON da.VchType=VchType.VchType, ");
            // DlyNdx is filtered to the same date range and paired with DlyA through vchcode in
            // the WHERE below. Employee and Btype are left joined, so a missing employee or unit
            // gives NULL names instead of dropping the row.
            sb.Append("         ( SELECT    *  FROM      DlyNdx WHERE     Date <= '" + EndDate + "' AND Date >= '" + BeginDate + "') dn LEFT JOIN  dbo.Employee ON  ");
            sb.Append("         dn.EtypeId=dbo.Employee.TypeId LEFT JOIN btype ON dbo.Btype.TypeId=dn.BtypeId ");
            sb.Append("  WHERE   LEFT(da.[atypeId], LEN('" + ATypeID_ + "')) LIKE '" + ATypeID_ + "' ");
            sb.Append("          AND da.[vchcode] = dn.[vchcode] ");
            sb.Append("         AND a.[typeid] = da.[atypeid] ");
            // Matches each line to its account in the same branch, skips deleted accounts (in the
            // subquery) and skips lines with an empty UsedType.
            sb.Append("         AND a.BranchID = da.BranchId  AND da.UsedType!='' ");

            // A null or blank STypeID_ leaves out the IN filter, so the only branch condition left
            // is that the branch exists in Branch.
            sb.Append("         AND a.BranchID IN (SELECT Branchid FROM dbo.Branch) " + (string.IsNullOrWhiteSpace(STypeID_) ? "" : " AND a.BranchID in (" + STypeID_ + ") "));
            sb.Append(" ORDER BY da.date,dn.AccountTime ");

            dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// Returns receivable and payable balances per customer unit: for a leaf BTypeID_ the unit
        /// itself, otherwise each direct child. Each row has ARTotal = sum(ARTotal - deposit),
        /// APTotal = sum(APTotal - prepayment), and the raw prepayment (YPTotal) and deposit
        /// (YRTotal). For example, ARTotal 1000 with deposit 200 gives 800. Passing "0" for
        /// isShowAPZero or isShowARZero drops rows whose APTotal or ARTotal is zero.
        /// </summary>
        public override DataTable GetBTypeAPTotalReport(string DbName, string STypeID_, string BTypeID_, int j, string CountNub, string UserId, string BNum
            , string isShowAPZero, string isShowARZero)
        {

            // BNum is a by-ref argument, so the rights test below reads the value getUserPower
            // leaves in it.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = SqlText(UserId);
            STypeID_ = SqlText(STypeID_);
            BTypeID_ = SqlText(BTypeID_);
            DataTable dt = new DataTable();

            StringBuilder sb = new StringBuilder();

            string mbtype = "";
            string whereStr = "";
            string str5 = "";
            string str6 = "";

            // whereStr always ends ready for another condition: either just " where ", or a rights
            // join plus "where w.Etypeid=... and". BR.BtypeID Like '%' follows it, so both forms
            // produce a valid WHERE.
            if (UserId == "00000")
            {
                mbtype = " BType B ";
                whereStr = " where ";
            }

            else
            {

                if (BNum == "1")
                {
                    mbtype = " BType B ";
                    whereStr = " where ";
                }
                else
                {
                    // For restricted users the outer unit list starts from the rights table, and
                    // str6 limits it to UserId after the join condition with BB.
                    mbtype = " Belrator_BRight w left join BType B on w.RightID=b.TypeId ";
                    str6 = "  and w.Etypeid='" + UserId + "'    ";

                    whereStr = "  left join Belrator_BRight w on w.RightID=BR.BTypeID  where    w.Etypeid='" + UserId + "' and  ";
                }
            }




            string sTypeID = "";

            // Same prefix builder as elsewhere, applied to BR.BranchId; a null STypeID_ throws at
            // ToString.
            if (STypeID_.ToString().Trim() == "")
            {
                sTypeID = "  And BR.BranchId like '" + STypeID_ + "%'  ";
            }

            else
            {
                string[] tsz = STypeID_.Split(',');

                if (tsz.Length == 1)
                {
                    sTypeID = "  And BR.BranchId like '" + STypeID_ + "%'  ";
                }

                else
                {
                    for (int i = 0; i < tsz.Length; i++)
                    {
                        if (i == 0)
                        {
                            sTypeID = sTypeID + "  And (BR.BranchId like '" + tsz[i] + "%'  ";
                        }
                        else if (i == tsz.Length - 1)
                        {
                            sTypeID = sTypeID + "  or BR.BranchId like '" + tsz[i] + "%' ) ";

                        }
                        else
                        {
                            sTypeID = sTypeID + "  or BR.BranchId like '" + tsz[i] + "%'  ";

                        }
                    }
                }
            }


            string APZero = string.Empty;


            // The filters apply to the outer alias m, whose WHERE starts with 1=1 so either filter
            // can be appended with "and". Rows with NULL totals are also dropped once a filter is
            // on.
            if (isShowAPZero == "0")
            {
                APZero = " and APTotal !=0";
            }

            if (isShowARZero == "0")
            {
                APZero += " And ARTotal!=0";
            }

            sb.Append(" select * from  ( Select distinct B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, ");
            sb.Append("  bb.ArTotal,bb.APTotal  ,YPTotal, YRTotal    ");

            sb.Append(" From " + mbtype + " ,(");
            // Balances roll up to the unit one level down by cutting BtypeID to len(BTypeID_)+j
            // characters. For example, "00001" with j = 5 groups by the first 10 characters.
            sb.Append(" Select SubString(BR.BtypeID,1,Len('" + BTypeID_ + "')+" + j + ") as TypeID,  ");

            sb.Append(" Sum(ARTotal-deposit) as ARTotal,Sum(APTotal-prepayment) as APTotal   ,  Sum(ISNULL(prepayment,0)) as YPTotal,Sum(ISNULL(deposit,0)) as YRTotal       ");
            sb.Append(" From BranchBtype BR " + whereStr + " BR.BtypeID Like '%'      " + sTypeID);

            sb.Append(" Group By SubString(BR.BtypeID,1,Len('" + BTypeID_ + "')+" + j + ") ) BB where BB.TypeID=B.TypeID    " + str6);

            // Keeps only undeleted units that are direct children of BTypeID_, or BTypeID_ itself
            // when it is a leaf. The inner DISTINCT removes rows duplicated by the rights join.
            sb.Append(" and B.Deleted='0' and (B.ParID='" + BTypeID_ + "'  Or (B.TypeID='" + BTypeID_ + "'  and B.sonnum='0'))   ) m where 1=1 " + APZero);
            dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;

        }

        /// <summary>
        /// Reports sales per customer unit in the branch given by the first five characters of
        /// STypeID_. It merges four bill families: sales, retail, CommStockBill lines of voucher
        /// type 172, and SendBill lines of types 222 and 224. Each part is summed per bTypeID and
        /// then summed again in t. Units with no sales are kept through a left join and show zero
        /// totals. The sort codes match the stock report.
        /// </summary>
        public override DataTable GetBTypeSaleReport(string DbName, string SortID, string STypeID_,
            string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string PNum, string BNum,
            string DTypeID_, string ENum, int NotZreo)
        {

            // PNum and BNum are both parameters passed by ref, so the permission branches below
            // test the values getUserPower leaves in them.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = SqlText(UserId);
            STypeID_ = SqlText(STypeID_);
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            KTypeID_ = SqlText(KTypeID_);
            PTypeID_ = SqlText(PTypeID_);
            ETypeID = SqlText(ETypeID);
            BTypeID_ = SqlText(BTypeID_);
            DTypeID_ = SqlText(DTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();

            string mbtype = "";
            string msupply = "";
            string mha = "";
            string str5 = "";
            string sqlOrder = "";

            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    sqlOrder = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    sqlOrder = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    sqlOrder = " order by cast(Total as DECIMAL(10,2)) desc  ";

                }
                else if (SortID.ToString().Trim() == "4")
                {
                    sqlOrder = " order by cast(Total as DECIMAL(10,2)) asc  ";

                }
                else if (SortID.ToString().Trim() == "5")
                {
                    sqlOrder = " order by cast(Price as DECIMAL(10,2)) desc  ";

                }
                else if (SortID.ToString().Trim() == "6")
                {
                    sqlOrder = " order by cast(Price as DECIMAL(10,2)) asc  ";

                }
            }

            string sKType = "";
            // Root "00000" resets j and, further down, leaves btype2 empty, so no customer-prefix
            // filter is applied.
            if (BTypeID_ == "00000")
            {
                j = 0;
            }


            // str5 always adds PType P to each inner FROM, even for user "00000", because every
            // inner WHERE joins p.TypeID=s.PtypeId. Restricted users also get the rights tables in
            // the same comma join.
            if (UserId == "00000")
            {
                mbtype = " BType BT ";
                str5 = "  ,PType P   ";
            }

            else
            {
                if (BNum == "1")
                {
                    mbtype = " BType BT ";
                }
                else
                {
                    mbtype = " BType BT  left join Belrator_BRight W on W.RightID=BT.typeId  ";
                    sKType = sKType + "   and w.Etypeid='" + UserId + "' ";

                }
                if (PNum == "1")
                {
                    str5 = "  ,PType P   ";
                }
                else
                {
                    // mha holds the join predicates for the comma-joined rights tables. It ends in
                    // "and", so the p.TypeID condition that always follows it keeps the WHERE
                    // valid. The order dtypeid + mha + p-condition relies on each fragment ending
                    // that way.
                    if (BNum == "1")
                    {
                        str5 = " ,Belrator_PRight Wp,PType P   ";
                        mha = mha + "   Wp.RightID=P.typeId   and wp.Etypeid='" + UserId + "' and ";
                    }
                    else
                    {
                        str5 = " ,Belrator_BRight w ,Belrator_PRight Wp,PType P   ";
                        mha = mha + "   Wp.RightID=P.typeId  and  w.RightID=s.BtypeId     and w.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";
                    }
                }


            }

            string sKTypeID = "";

            // Same prefix builder, applied to the stock id s.KTypeID; a null KTypeID_ throws at
            // ToString.
            if (KTypeID_.ToString().Trim() == "")
            {
                sKTypeID = "  And s.KTypeID like '" + KTypeID_ + "%'  ";
            }

            else
            {
                string[] tsz = KTypeID_.Split(',');

                if (tsz.Length == 1)
                {
                    sKTypeID = "  And s.KTypeID like '" + KTypeID_ + "%'  ";
                }

                else
                {
                    for (int i = 0; i < tsz.Length; i++)
                    {
                        if (i == 0)
                        {
                            sKTypeID = sKTypeID + "  And (s.KTypeID like '" + tsz[i] + "%'  ";
                        }
                        else if (i == tsz.Length - 1)
                        {
                            sKTypeID = sKTypeID + "  or s.KTypeID like '" + tsz[i] + "%' ) ";

                        }
                        else
                        {
                            sKTypeID = sKTypeID + "  or s.KTypeID like '" + tsz[i] + "%'  ";

                        }
                    }
                }
            }

            string sTypeID = "";

            if (STypeID_.ToString().Trim() == "")
            {
                sTypeID = "  And s.BranchId like '" + STypeID_ + "%'  ";
            }

            else
            {
                string[] tsz = STypeID_.Split(',');

                if (tsz.Length == 1)
                {
                    sTypeID = "  And s.BranchId like '" + STypeID_ + "%'  ";
                }

                else
                {
                    for (int i = 0; i < tsz.Length; i++)
                    {
                        if (i == 0)
                        {
                            sTypeID = sTypeID + "  And (s.BranchId like '" + tsz[i] + "%'  ";
                        }
                        else if (i == tsz.Length - 1)
                        {
                            sTypeID = sTypeID + "  or s.BranchId like '" + tsz[i] + "%' ) ";

                        }
                        else
                        {
                            sTypeID = sTypeID + "  or s.BranchId like '" + tsz[i] + "%'  ";

                        }
                    }
                }
            }



            // With NotZreo 1, units without any sales are also dropped, because B.Qty is NULL for
            // them and NULL <> '0' is not true.
            string querv不显示零库存 = "";
            if (NotZreo == 1)
            {
                querv不显示零库存 = " and B.Qty<>'0'  ";
            }

            string btype2 = "";
            if (BTypeID_.ToString().Trim() == "00000")
            {


            }

            else
            {
                btype2 = " and s.BtypeId like '" + BTypeID_ + "%' ";


            }
            string dtypeid = "";
            // A department filter applies only when DTypeID_ is set and not "00000". It is an
            // exact match on the bill header ST.
            if (!string.IsNullOrEmpty(DTypeID_) && DTypeID_ != "00000")
            {
                dtypeid = "ST.Dtypeid='" + DTypeID_ + "'  and   ";
            }




            sb.Append("        Select BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum,    BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit,     ");


            sb.Append(" cast(CASE WHEN Cast(ISNULL(B.Qty,0) as int)=ISNULL(B.Qty,0) THEN Cast(Cast(ISNULL(B.Qty,0) as decimal(18,2)) as varchar(20))  ");
            sb.Append(" ELSE Cast(Cast(ISNULL(B.Qty,0) as decimal(18,2)) as varchar(20)) END as decimal(18,2)) Qty ,    ");

            // Average price = bargaintotal / Qty, for example 300 over 4 gives 75. nullif turns a
            // zero quantity into NULL, which IsNull then reports as '0'.
            sb.Append("   Case When B.bargaintotal<>0 Then IsNull(B.bargaintotal/nullif(B.Qty,0),'0') Else '0' End as Price, ");


            // MTotal = bargaintotal + CostTotal, and MlRate is that sum as a percentage of
            // bargaintotal. A zero bargaintotal gives a NULL rate through nullif.
            sb.Append(" ISNULL(B.bargaintotal,0) Total,ISNULL((bargaintotal + CostTotal),0) AS MTotal,cast((bargaintotal + CostTotal)/nullif(B.bargaintotal,0)*100 as dec(18,2))   AS MlRate  From   " + mbtype);
            sb.Append("   Left Join  (  ");
            sb.Append(" SELECT bTypeID,SUM(qty) Qty,SUM(bargaintotal) bargaintotal,SUM(taxtotal) taxtotal,SUM(tax_total) tax_total,SUM(total) total, ");
            sb.Append(" SUM(CostTotal) CostTotal  FROM ( ");
            // Qty, bargaintotal and total are negated in each part, while taxtotal, tax_total and
            // CostTotal keep their stored sign. The outer SUMs in t then add the four parts per
            // unit.
            sb.Append(" SELECT  s.bTypeID,SUM(-ds.qty) Qty,SUM(-ds.bargaintotal) bargaintotal,SUM(ds.taxtotal) taxtotal,SUM(ds.tax_total) tax_total,SUM(-ds.total) total, ");
            sb.Append(" SUM(ds.CostTotal) CostTotal  ");
            sb.Append(" FROM   SaleBill  ST INNER JOIN   SaleBillData S   ON ST.Vchcode=s.Vchcode  INNER JOIN Salebilldatadetail ds ");
            sb.Append(" ON s.dlyorder = ds.dlyorder AND s.vchcode = ds.vchcode  " + str5);
            sb.Append("  WHERE   " + dtypeid + mha + "   p.TypeID=s.PtypeId  AND S.[date] between '" + BeginDate + "' and '" + EndDate + "'  ");
            sb.Append(" AND s.redold = 'F'  AND s.Draft=2    " + btype2 + " and  s.ETypeID like  '" + ETypeID + "%'   and s.pTypeID LIKE  '" + PTypeID_ + "%'   ");
            sb.Append(" AND s.Dtypeid LIKE '%' " + sKTypeID + sTypeID);
            sb.Append(" GROUP BY  s.bTypeID ");
            // UNION ALL keeps identical rows from different bill families, so a unit with equal
            // figures in two families is not collapsed before the outer GROUP BY.
            sb.Append(" UNION ALL ");

            sb.Append(" SELECT s.bTypeID,SUM(-ds.qty) Qty,SUM(-ds.bargaintotal) bargaintotal,SUM(ds.taxtotal) taxtotal,SUM(ds.tax_total) tax_total,SUM(-ds.total) total, ");
            sb.Append(" SUM(ds.CostTotal) CostTotal  ");
            sb.Append(" FROM   RetailBill  ST  INNER Join    RetailBillData S  ON ST.Vchcode=s.Vchcode   INNER JOIN  Retailbilldatadetail ds ");
            sb.Append(" ON s.dlyorder = ds.dlyorder AND s.vchcode = ds.vchcode " + str5);
            sb.Append(" WHERE   " + dtypeid + mha + "   p.TypeID=s.PtypeId  AND S.[date] between '" + BeginDate + "' and '" + EndDate + "'  ");
            sb.Append(" AND s.redold = 'F'  AND s.Draft=2    " + btype2 + " and  s.ETypeID like  '" + ETypeID + "%'   and s.pTypeID LIKE  '" + PTypeID_ + "%'  ");
            sb.Append(" AND s.Dtypeid LIKE  '%' " + sKTypeID + sTypeID);
            sb.Append(" GROUP BY  s.bTypeID ");
            sb.Append(" UNION ALL ");
            sb.Append(" SELECT  s.bTypeID,SUM(-ds.qty) Qty,SUM(-ds.bargaintotal) bargaintotal,SUM(ds.taxtotal) taxtotal,SUM(ds.tax_total) tax_total,SUM(-ds.total) total, ");
            sb.Append(" SUM(ds.CostTotal) CostTotal  ");
            sb.Append("  FROM   CommStockBill ST  INNER Join   dbo.CommStockBillData S    ON ST.Vchcode=s.Vchcode     INNER JOIN dbo.CommStockBillDataDetail ds ");
            sb.Append(" ON s.dlyorder = ds.dlyorder AND s.vchcode = ds.vchcode ");
            sb.Append(" \tLEFT JOIN dbo.CommStockBillData b ON s.OrdDlyorder=b.DlyOrder and s.OrdVchcode=b.vchcode ");
            sb.Append("  LEFT JOIN dbo.IniCommStockBillData c ON s.OrdDlyorder=c.DlyOrder and s.OrdVchcode=c.vchcode " + str5);
            sb.Append(" WHERE    " + dtypeid + mha + "   p.TypeID=s.PtypeId  AND S.[date] between '" + BeginDate + "' and '" + EndDate + "'  ");
            sb.Append(" AND s.redold = 'F'  AND s.Draft=2   " + btype2 + "  and  s.ETypeID like  '" + ETypeID + "%'   and s.pTypeID LIKE  '" + PTypeID_ + "%'  ");
            // Only CommStockBill lines of voucher type 172 are counted.
            sb.Append(" AND s.Vchtype = 172 ");
            sb.Append(" AND s.Dtypeid LIKE  '%'  " + sKTypeID + sTypeID);
            sb.Append(" GROUP BY  s.bTypeID ");
            sb.Append(" UNION ALL ");
            sb.Append(" SELECT s.bTypeID,SUM(-ds.qty) Qty,SUM(-ds.bargaintotal) bargaintotal,SUM(ds.taxtotal) taxtotal,SUM(ds.tax_total) tax_total,SUM(-ds.total) total, ");
            sb.Append(" SUM(ds.CostTotal) CostTotal  ");
            sb.Append(" FROM   SendBill ST INNER Join   SendBillData S   ON ST.Vchcode=s.Vchcode   INNER JOIN Sendbilldatadetail ds ");
            sb.Append(" ON s.dlyorder = ds.dlyorder AND s.vchcode = ds.vchcode " + str5);
            sb.Append(" WHERE  " + dtypeid + mha + "     p.TypeID=s.PtypeId  AND  S.[date] between '" + BeginDate + "' and '" + EndDate + "'  ");
            sb.Append(" AND s.redold = 'F'  AND s.Draft=2    " + btype2 + "   and s.pTypeID LIKE  '" + PTypeID_ + "%'  ");
            // Only SendBill lines of voucher types 222 and 224 are counted, and this part has no
            // ETypeID condition.
            sb.Append(" AND s.vchtype IN(222,224) ");
            sb.Append(" AND s.Dtypeid LIKE  '%' " + sKTypeID + sTypeID);
            sb.Append(" GROUP BY  s.bTypeID ");
            sb.Append(" ) t GROUP BY t.BtypeId ");
            sb.Append(" ) B On BT.TypeID=B.BTypeID  ");
            
            // Only units whose BranchID equals the first five characters of STypeID_ are listed.
            // For example, "00012,00013" gives "00012". Units with usertype 0, 1, 6 or 7 are
            // skipped, and the rights filter sKType and the sort clause come last.
            sb.Append(" Where     LEFT('" + STypeID_ + "' ,5)=bt.BranchID AND bt.usertype!='1' and bt.usertype!='0' and bt.usertype!='6' and bt.usertype!='7' " + querv不显示零库存 + sKType + sqlOrder);
            dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }


    }
}
