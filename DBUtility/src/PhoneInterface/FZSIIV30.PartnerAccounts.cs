/*
 * Builds and runs the read queries behind partner-related bill, sales and balance reports for one
 * database chosen by name, and returns each result as a DataTable. Most methods assemble T-SQL
 * text with a StringBuilder and pass it to the helper from SQLDBManger.getDbHelper(DbName). Two
 * methods instead fill a dictionary of named arguments and call a stored procedure through that
 * helper. The report methods first call getUserPower with the permission flags by reference. They
 * then read PNum and BNum to decide whether product and customer rows are limited, through
 * Belrator_PRight and Belrator_BRight, to rows whose Etypeid equals the operator; quantity and
 * money columns come back as strings formatted inside SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles each single quote so that a value placed between quotes in the SQL text stays
        /// one literal, e.g. a'b becomes a''b. Null comes back as null, and C# string concatenation
        /// turns that into the empty literal ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the lines of one bill: each DlyDataDetail row joined to its DlyData row,
        /// product, color and size, and to an optional pack. Many columns are passed through
        /// unchanged or filled with constants.
        /// </summary>
        public override DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {
            // This empty table is handed to sql_table along with the SQL, and the method returns
            // the table that call returns.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            sb.Append("   SELECT a.DlyOrder,a.Vchcode, a.PtypeId PtypeId,p.UserCode pusercode,p.FullName pfullname,b.ColorId ColorID,Color.Name colorname, ");
            // The order* aliases return detail fields already selected (phrows, dlyorder, ColorId,
            // sizeid) a second time under other names.
            sb.Append(" size.SizeId SizeId,size.Name sizename,b.phrows as orderPhrows,b.dlyorder as orderDlyorder,b.ColorId as orderColorid,b.sizeid as orderSizeid ");
            sb.Append("  ,a.BillType,a.VchType,a.BranchID,a.AtypeId,a.BtypeId,a.EtypeId,a.KtypeId,a.Dtypeid,   ");
            sb.Append("   a.CostMode,b.ColorId,a.Discount,a.VipCardID,a.VipDiscount,     ");
            sb.Append("   a.DiscountPrice  as DiscountPrice, a.TaxPrice  as TaxPrice, a.Price  as Price, b.Qty  as Qty, ");
            sb.Append("  a.retailprice  as retailprice,   a.JoinCostPrice  as JoinCostPrice,  b.CostTotal,b.Total,b.TaxTotal,b.Tax_Total,b.BargainTotal,b.DiscountTotal,     ");
            sb.Append("  a.Tax,a.[Date],a.UsedType,a.Period,a.Unit,b.[Convert],   b.JoinCostTotal,a.MarketDiscount, ");
            sb.Append("   a.MarketDiscount1,b.SaleMoney,convert(int,a.IfSupply) as IfSupply,a.Comment,     ");
            sb.Append("   a.dlyorder as roworder,a.SaleMode,a.CustValue1,a.CustValue2,a.CustValue3,a.CustValue4,a.CustValue5,a.CustValue6,opid,     ");
            // Left-pads the color id to five characters by prefixing zeros and keeping the
            // rightmost five, e.g. ColorId 12 gives '00012'; PSTYPEID does the same for the size
            // id.
            sb.Append("  right('00000'+cast(b.ColorId as varchar),5) as PCTYPEID,  ");
            sb.Append("   right('00000'+cast(b.SIZEid as varchar),5)  as PSTYPEID,   ");
            // SysBar and MutiBar here, and zhsl further down, are blank VARCHAR(50) columns, while
            // RecPrice, RowColor and qty2 are zeros. RetailTotal is the retail price times the
            // line quantity, e.g. 20 × 3 gives 60.
            sb.Append("  CAST(' 'AS VARCHAR(50)) as SysBar,   CAST(' 'AS VARCHAR(50)) as MutiBar,  b.SaleMoney as ExactMoney,(a.retailprice*b.Qty) as RetailTotal,' ' as CostType,0.00 as RecPrice,0 as RowColor,     ");
            // The constant test '2' = '3' is never true, so Assist1 always comes from
            // dbo.GetptypeuniquecodeStr for the line's dlyorder and size.
            sb.Append("    case when '2' = '3' then  CAST(''AS VARCHAR(50)) else  dbo.GetptypeuniquecodeStr(b.dlyorder,b.sizeid) end as Assist1,      ");
            sb.Append("  pmm.usercode as PackCode,pmm.PMName as PackName,cast(pmm.qty as varchar) AS PackZS,a.packqty,pmm.pmid, pmd.qty as pmqty,packrate, ");
            // Inverts the first unit rate and rounds to six places, e.g. UnitRate1 4 gives 0.25
            // and UnitRate1 3 gives 0.333333.
            sb.Append("   round(1/UnitRate1,6)  as hsl,     ");
            // SingleUnit is passed through only when the voucher type appears in the vt subquery;
            // otherwise the column is 0.
            sb.Append("      case when vt.vchtype is null then 0 else p.SingleUnit end as SingleUnit, 1 as UseBaseUnit,   ");
            sb.Append("    p.unit1  as unit1,        p.unit2  as unit2,p.sizegroupid as psgid,'100.00' as cxzk     ");
            sb.Append("     ,CAST(' 'AS VARCHAR(50)) as zhsl,0.00 as qty2   FROM dlydatadetail b inner join dlydata a on a.dlyorder = b.dlyorder ");
            sb.Append("  inner join ptype p on a.ptypeid = p.typeid      ");
            // vt lists, once each, the voucher types that have a vchcon row with display 1, self 1
            // and columnno 13, 14, 15 or 16. Because AND binds tighter than OR, each OR branch
            // repeats the display and self tests. The left join keeps lines whose type is absent
            // from vt.
            sb.Append("   left join ( select distinct vchtype from vchcon where display = 1 and self = 1 and columnno = 13 ");
            sb.Append("   or display = 1  and self = 1 and columnno = 14  or display = 1 and self = 1 and columnno = ");
            sb.Append("   15 or display = 1 and self = 1 and columnno = 16 ");
            sb.Append("    ) vt on a.vchtype = vt.vchtype ");
            // Left joins keep lines that have no pack. pmdetail is matched on both the pack id and
            // the line's size, so pmqty is that size's pack quantity, or null when there is none.
            sb.Append("  left join pmmain pmm on a.packcode = pmm.pmid     ");
            sb.Append("    left join pmdetail pmd on pmm.pmid = pmd.pmid and b.sizeid = pmd.pstypeid   ");
            sb.Append("   left join Color on Color.ColorID=b.ColorID left join size on size.SizeId=b.SizeID   ");
            // The voucher code is the only caller value in this query and is escaped before it is
            // quoted. Only lines with a positive quantity and Usedtype '3' are returned.
            sb.Append("  WHERE a.vchcode = '" + EscapeSqlLiteral(Vchcode) + "'  and  b.Qty >0   and a.Usedtype='3'    ");

            DataTable Dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return Dt;
        }

        /// <param name="LoginID">操作员编号</param>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID,string StypeID_)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
           

            string sqlstring = "";
            string sqlstring2 = "";

            if (BeginDate.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.date >= '" + BeginDate + "' ";
            }
            if (EndDate.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.date <= '" + EndDate + "' ";
            }
            if (SaveBeginDate.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.accounttime >= ''  ";
            }
            if (SaveEnddate.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.accounttime <= '' ";
            }
            if (EtypeID_.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.EtypeId like '" + EtypeID_ + "%' ";
            }
            if (BillCode.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.number like '%" + BillCode + "%' ";
            }
            if (KtypeID_.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.KtypeId like '" + KtypeID_ + "%' ";
            }
            if (KtypeID2_.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  a.KtypeId2 like '" + KtypeID2_ + "%' ";
            }
            if (KtypeID2_.Trim().Length != 0)
            {
                sqlstring2 = sqlstring2 + "  and  b.PtypeID_ like '" + KtypeID2_ + "%' ";
            }
            // Builds the named arguments for pr_belratorFZGetBillCourse_CS. BeginDate, EndDate,
            // State, BillCode, KtypeID_, PtypeID_, EtypeID_ and SaveBeginDate are passed as given,
            // StypeID_ goes in as BranchId, and every other key except saveenddate gets a fixed
            // value.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["BillCenterType"] = "3";
            dic["vchtype"] = "0";
            dic["begindate"] = BeginDate;
            dic["enddate"] = EndDate;
            dic["BranchId"] = StypeID_;
            dic["Ktypeid"] = KtypeID_;
            dic["Btypeid"] = "";
            dic["BillState"] = State;
            dic["Ptypeid"] = PtypeID_;
            dic["Etypeid"] = EtypeID_;
            dic["InputNo"] = "";
            dic["Atypeid"] = "";
            dic["number"] = BillCode;
            dic["summary"] = "";
            dic["Comment"] = "";
            dic["CustField"] = "";
            dic["InputNo2"] = "";
            dic["InputNo3"] = "";
            dic["InputNo4"] = "";
            dic["InputNo5"] = "";
            dic["PHID"] = "0";
            dic["ExpandId"] = "-1";
            dic["CurrOperatorID"] = "00000";
            dic["AuditStatus"] = "100";
            dic["dlyndxcomment"] = "";
            dic["savebegindate"] = SaveBeginDate;
            // With no save end date given, a far date leaves the range open.
            dic["saveenddate"] = SaveEnddate.Trim().Length != 0 ? SaveEnddate : "9999-12-12";
            dic["accounttime"] = "";
            // The procedure is run through sql_table_erpfzyaohuo, and the table it returns, not
            // dt, is what the caller receives.
            DataTable Dt = SQLDBManger.getDbHelper(DbName).sql_table_erpfzyaohuo("pr_belratorFZGetBillCourse_CS",dt,dic);
            return Dt;
            
        }

        /// <param name="UserId">操作员编号</param>
        public override DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // Builds a sales detail grouped per bill, date, customer, product, color and size.
            // getUserPower runs before any flag is read; PNum, BNum and ENum go in by reference,
            // so the checks below see their values as they stand after this call.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();


            // Rows are ordered by color id only, so the order within one color is left to the
            // database.
            string order = " order by d.colorid ";
            string strpower = "";
            string strpower2 = "";
            string pn = "";
            string bn = "";
            string en = "";
            string EtypeIDPower = string.Empty;
            // With PNum "1", no product rights join or filter is added. Otherwise Belrator_PRight
            // is left joined on the product id, and the WHERE requires its Etypeid to equal
            // UserId. A left-joined row with no match has a null Etypeid, so that test drops
            // products for which the operator has no rights row.
            if (PNum == "1")
            {
                strpower = "   ";
                pn = " ";
            }
            else
            {
                strpower = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                pn = " and w.Etypeid='" + EscapeSqlLiteral(UserId) + "'  ";
            }
            // Same rule for customers through Belrator_BRight and BNum.
            if (BNum == "1")
            {
                strpower2 = "   ";
                bn = "";
            }
            else
            {
                strpower2 = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                bn = " and wb.Etypeid='" + EscapeSqlLiteral(UserId) + "'";
            }

            string stypeidid = "";
            // Builds the branch filter as prefix matches. An empty or single value gives one LIKE;
            // empty gives like '%', which keeps any non-null BranchID. A comma list is wrapped in
            // parentheses and joined with OR, e.g. "01,02,03" yields And (a.BranchID like '01%' or
            // a.BranchID like '02%' or a.BranchID like '03%' ).
            if (STypeID_.ToString().Trim() == "")
            {
                stypeidid = "  And a.BranchID like '" + EscapeSqlLiteral(STypeID_) + "%'  ";
            }
            else
            {
                string[] dd = STypeID_.Split(',');
                if (dd.Length == 1)
                {
                    stypeidid = "  And a.BranchID like '" + EscapeSqlLiteral(STypeID_) + "%'  ";
                }
                else
                {
                    for (int i = 0; i < dd.Length; i++)
                    {
                        if (i == 0)
                        {
                            stypeidid += "  And (a.BranchID like '" + EscapeSqlLiteral(dd[i]) + "%'  ";

                        }
                        else if (i == dd.Length - 1)
                        {
                            stypeidid += "  or a.BranchID like '" + EscapeSqlLiteral(dd[i]) + "%' ) ";
                        }
                        else
                        {
                            stypeidid += "  or a.BranchID like '" + EscapeSqlLiteral(dd[i]) + "%'  ";
                        }
                    }
                }
            }
            sb.Append(" Select  a.number BillCode,p.unit1,bt.usercode busercode,bt.fullname bfullname,a.date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,e.sizeid SizeID,e.name Size, d.colorid ColorID,d.name ColorName,    ");
            sb.Append("   '' Type,    ");
            // Quantities are negated before summing, e.g. detail rows of -3 and -2 give 5. Whole
            // results are shown with two decimals and other results with one, e.g. 5 gives '5.00'
            // and 2.75 gives '2.8'.
            sb.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            sb.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");
            // Price is the negated money total divided by the negated quantity total from DlyData,
            // and is '0' when that quantity sums to zero. For example, money -300 over quantity -4
            // gives 75, shown as '75.00'.
            sb.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            sb.Append(" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            sb.Append(" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            sb.Append(" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");
            // Comma joins are mixed with the rights joins. Each rights join string is placed right
            // after the table its ON clause names (P or BT), because an ON clause can only refer
            // to tables in its own join chain.
            sb.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E,PType p " + strpower + " ,BType BT  " + strpower2 + "");
            // Keeps only the listed voucher types with Redold 'F' and Draft '2'. This is the only
            // sales query here that includes type '100'.
            sb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224'  Or A.vchtype='100') and A.Redold='F' and A.Draft='2'    ");
            // pn and bn carry the rights filters chosen above, and EtypeIDPower stays empty.
            sb.Append(" and  B.PTypeID=P.TypeID    AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + pn + bn + EtypeIDPower);
            sb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID   ");
            // Both date bounds are inclusive, and stypeidid appends the branch filter built above.
            sb.Append(" and A.Date>= '" + EscapeSqlLiteral(BeginDate) + "' and A.Date<='" + EscapeSqlLiteral(EndDate) + "' " + stypeidid);
            // Product, customer, stock and employee ids are prefix matches. An empty value matches
            // any non-null id, and a shorter code also matches every longer code that starts with
            // it, e.g. '00001' matches '0000100002'.
            sb.Append(" and P.TypeID LIKE '" + EscapeSqlLiteral(PTypeID_) + "%'  and BT.TypeID  Like  '" + EscapeSqlLiteral(BTypeID_) + "%'   ");
            sb.Append("  And A.KTypeID like '" + EscapeSqlLiteral(KTypeID_) + "%' and A.ETypeID like  '" + EscapeSqlLiteral(ETypeID) + "%'    ");
            // The grouping includes the bill number and date, so each row is one product, color
            // and size within one bill.
            sb.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName,a.number ,e.sizeid,p.unit1,d.colorid,e.name,a.date,d.name,bt.usercode,bt.fullname ");
            sb.Append("  " + order);

            DataTable Dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return Dt;
        }

        public override DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // Uses the same permission flow and filters as GetFZSaleDetailReport, with three
            // differences: no branch filter, no voucher type '100', and RedWord instead of Redold.
            // Rows are grouped by product only.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string order = "";
            ENum = "1";
            string strpower = "";
            string strpower2 = "";
            string pn;
            string bn = "";
            string EtypeIDPower = string.Empty;
            if (PNum == "1")
            {
                strpower = "   ";
                pn = " ";
            }
            else
            {
                strpower = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                pn = " and w.Etypeid='" + EscapeSqlLiteral(UserId) + "'  ";
            }
            if (BNum == "1")
            {
                strpower2 = "   ";
                bn = "";
            }
            else
            {
                strpower2 = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                bn = " and wb.Etypeid='" + EscapeSqlLiteral(UserId) + "'";
            }

            // Every column except the product fields and Qty is an empty string, which keeps the
            // column set of GetFZSaleDetailReport. Qty is summed over all colors, sizes and bills
            // of the product.
            sb.Append(" Select '' BillCode,'' unit1,'' busercode,'' bfullname,'' date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,'' SizeID,'' Size, '' ColorID,'' ColorName,    ");
            sb.Append("   '' Type,    ");
            sb.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            sb.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty, '' Price ,'' Total     ");
            sb.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E,PType p " + strpower + " ,BType BT  " + strpower2 + "");
            sb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            sb.Append(" and  B.PTypeID=P.TypeID    AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + pn + bn + EtypeIDPower);
            sb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID   ");
            sb.Append(" and A.Date>= '" + EscapeSqlLiteral(BeginDate) + "' and A.Date<='" + EscapeSqlLiteral(EndDate) + "' ");
            sb.Append(" and P.TypeID LIKE '" + EscapeSqlLiteral(PTypeID_) + "%'  and BT.TypeID  Like  '" + EscapeSqlLiteral(BTypeID_) + "%'   ");
            sb.Append("  And A.KTypeID like '" + EscapeSqlLiteral(KTypeID_) + "%' and A.ETypeID like  '" + EscapeSqlLiteral(ETypeID) + "%'    ");
            // order stays empty, so the row order is left to the database.
            sb.Append("   GROUP BY  P.TypeID,P.UserCode,P.FullName  ");
            sb.Append("  " + order);

            DataTable Dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return Dt;
        }


        /// <summary>
        /// Returns each customer row that has Deleted '0' and Sonnum '0', with its receivable and
        /// payable balances. These come from branchbtype rows outside branches whose id starts with
        /// '00004', netted against each other and formatted as text.
        /// </summary>
        public override DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            // BNum goes to getUserPower by reference, and the rights choice below reads it after
            // this call.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string bn = "";
            string bn2 = "";
            string yhje = "";
            string zero = "";
            if (BTypeID_ == "00000")
            {
                j = 0;
            }
            if (UserId == "00001")
            {
                bn = " BType B ";
                bn2 = " where ";
            }
            // With BNum "1", the outer source is BType alone and the inner branchbtype query gets
            // just a WHERE. Otherwise the outer source starts from Belrator_BRight left joined to
            // BType for the operator. The inner query then adds Belrator_BRight as a comma join
            // that needs a rights row for the customer id and the operator, and bn2 ends in "and"
            // so the EXISTS test appended later completes the condition.
            if (BNum == "1")
            {
                bn = " BType B ";
                bn2 = " where ";
            }
            else
            {
                bn = "Belrator_BRight w left join BType B on w.RightID=b.TypeId and w.Etypeid='" + EscapeSqlLiteral(UserId) + "' ";

                bn2 = " ,Belrator_BRight w where  w.RightID=a.BTypeID and w.Etypeid='" + EscapeSqlLiteral(UserId) + "' and  ";
            }

            // Ids longer than five characters also restrict the outer rows to that exact TypeID.
            // For example, '00001' adds no such filter, while '0000100002' returns only that one
            // row.
            if (BTypeID_.Length > 5)
            {
                zero = " AND b.TypeID='" + EscapeSqlLiteral(BTypeID_) + "' ";
            }

            // A missing balance from the left join makes the first test unknown, so the ELSE
            // branch applies and IsNull turns the null into '0.00'. Whole and non-whole values
            // both end up with two decimals.
            sb.Append("    Select B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName,  CASE WHEN Cast(BB.ARTotal as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))    ");
            sb.Append(" ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,2)) as varchar(20)) END as ARTotal ,  ");
            sb.Append(" CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,2)) as varchar(20))   ");
            sb.Append(" ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,2)) as varchar(20)) END  as APTotal  ");
            sb.Append(" From  " + bn + " left join ( ");
            sb.Append(" SELECT  br.btypeid,ArTotal,ApTotal ");
            sb.Append("\tFROM  \t( \tSELECT a.TypeID btypeid,");
            sb.Append(" SUM(ISNULL(ArTotal, 0)) ArTotal, ");
            sb.Append(" SUM(ISNULL(ApTotal, 0)) ApTotal ");
            // The outer id list comes from dbo.FN_GetPowerRangeBTree, and the branchbtype rows are
            // limited by dbo.FN_GetPowerRangeBList, both called with BTypeID_. The netted balances
            // are then summed again per type id, with nulls counted as 0.
            sb.Append(" FROM    (SELECT typeid  FROM dbo.FN_GetPowerRangeBTree('00000', '" + EscapeSqlLiteral(BTypeID_) + "', '1,2,3,4,5,6,7')  ) a ");
            sb.Append(" LEFT JOIN  (\tSELECT btypeid, ");
            // Nets the two sums per customer so that at most one side is non-zero. For example,
            // ArTotal 500 and ApTotal 200 give ARTotal 300 and APTotal 0, 200 and 500 give 0 and
            // 300, and equal totals give 0 and 0.
            sb.Append(" \tCASE WHEN ArTotal >= ApTotal THEN ArTotal - ApTotal ELSE 0 END AS ARTotal, ");
            sb.Append("  CASE WHEN ArTotal < ApTotal THEN APTotal - ARTotal ELSE 0 END AS APTotal  ");
            sb.Append(" FROM  (\t\tselect sum(ArTotal) as ArTotal ,sum(ApTotal) as Aptotal,btypeid from branchbtype a " + bn2);
            sb.Append("  EXISTS(SELECT 1 FROM (SELECT typeid FROM dbo.FN_GetPowerRangeBList('00000', '" + EscapeSqlLiteral(BTypeID_) + "', '1,2,3,4,5,6,7')) b WHERE a.btypeid = b.typeid)  ");  //判断这个btype是否为权限的btype
            sb.Append(" AND a.branchid NOT LIKE '00004%' ");
            sb.Append(" group by btypeid ");
            sb.Append("  ) a  ) b  \tON a.TypeID =  b.BTypeID  ");
            sb.Append("WHERE   a.typeid NOT IN ( '00006', '00007' ) ");//不统计临时往来单位
            sb.Append("\tGROUP BY a.TypeID  ");
            sb.Append(" ) br where 1=1 ");
            sb.Append(" )bb on BB.btypeid=B.TypeID    ");
            sb.Append(" where B.Deleted='0' and B.sonnum='0'" + zero);
            sb.Append("  ORDER BY b.TypeID ");


            DataTable Dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return Dt;

        }


        /// <summary>
        /// Runs two stored procedures for one customer id and branch. FZGetCurrentTotal, through
        /// sql_table_fzye, fills dtTotal for the caller. FZMXZBGetAllList_CS, through
        /// sql_table_erpfz, supplies the returned rows.
        /// </summary>
        public override DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["szSelect"] = "Btype";
            dic["szAtypeid"] = "0000100005";
            dic["szPtypeid"] = "";
            dic["szBtypeid"] = BTypeID_;
            dic["szEtypeid"] = "";
            dic["szKtypeid"] = "";
            // The total query gets starttime as its Enddate, while the list query below gets both
            // starttime and endtime.
            dic["Enddate"] = starttime;
            dic["dQty"] = "";
            dic["dTotal"] = "";
            dic["BranchId"] = STypeID_;
            dic["OperatorId"] = "00000";
            dic["IsStop"] = 0;
            dic["includeYS"] = 0;
            dic["includeYF"] = 0;
            dic["ViewAllStock"] = 0;
            // The incoming dtTotal is handed over as the table argument, and Copy then gives
            // dtTotal a separate table holding the structure and data that the call returned.
            dtTotal = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal,dic).Copy();
            DataTable dt = new DataTable();
            Dictionary<string, object> dic2 = new Dictionary<string, object>();
            dic2["cMode"] = "BK";
            dic2["szAtypeId"] = "0000100005";
            dic2["szPtypeId"] = "";
            dic2["szBtypeId"] = BTypeID_;
            dic2["szEtypeId"] = "";
            dic2["szKtypeId"] = "";
            dic2["szPeriod"] = "";
            dic2["szBeginData"] = starttime;
            dic2["szEndData"] = endtime;
            dic2["ifjs"] = "0";
            dic2["ifstop"] = "";
            dic2["ifdraft"] = "";
            dic2["ifpost"] = "";
            dic2["SaleTraitname"] = "";
            dic2["deptid"] = "";
            dic2["CustType"] = "";
            dic2["Branchid"] = STypeID_;
            dic2["OperatorId"] = "00000";
            dic2["IncludeYSYF"] = "1";
            dic2["attrib"] = "-1";//当多个往来单位时，设置为 -1  当时一个时，传btype的rowid
            dic2["attribTypeid"] = "-1";//当多个往来单位时，设置为 -1  当时一个时，传btype的typeid
            dic2["showDetail"] = "0";
            dic2["IncludeOAP"] = "";
            dic2["AtypeIDRecList"] = "";
            dic2["ViewAllStock"] = "7276192";
            dt = SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt, dic2);
            // When the first cell of the first row is "B", the method returns a new empty table
            // instead of the procedure's rows. A result with no rows is returned as it is.
            if(dt.Rows.Count>0)
            {
                if(dt.Rows[0][0].ToString()=="B")
                {
                    dt = new DataTable();
                }
            }
            return dt;
        }


        /// <param name="UserId">操作员编号</param>
        public override DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // Sums sales per customer, product, color and size over the same voucher types as
            // GetFZSaleDetaillxReport. Here each rights table is the left side of its join, and
            // the WHERE also ties the product and customer ids to the rights rows.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string strpower = "";
            string strpower2 = "";
            string strpower3;
            string strpower4 = "";
            string EtypeIDPower = string.Empty;
            // With PNum other than "1", P is reached only through this operator's Belrator_PRight
            // rows, and strpower3 adds B.PTypeID = w.rightid. Rights rows for other operators get
            // a null P and so fail B.PTypeID=P.TypeID.
            if (PNum == "1")
            {
                strpower = " PType p ";
                strpower3 = " ";
            }
            else
            {
                strpower = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + EscapeSqlLiteral(UserId) + "'";
                strpower3 = "AND B.PTypeID=w.rightid";
            }
            // Customers follow the same pattern. strpower2 starts with a comma because it follows
            // the product source in the FROM list, and strpower4 ties A.BTypeID to the rights row.
            if (BNum == "1")
            {
                strpower2 = "  ,BType BT";
                strpower4 = "";
            }
            else
            {
                strpower2 = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + EscapeSqlLiteral(UserId) + "' ";
                strpower4 = " and A.BTypeID=wb.RightID ";
            }
            // BillDate and Type are blank constants; the rows are not split by bill.
            sb.Append(" Select '' BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            sb.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            sb.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            sb.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");
            // Price and Total use the same negation, zero-quantity guard and formatting as in
            // GetFZSaleDetailReport.
            sb.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            sb.Append(" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            sb.Append(" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            sb.Append(" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");
            sb.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E," + strpower + strpower2 + "  ");
            sb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            sb.Append(" and  B.PTypeID=P.TypeID " + strpower3 + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            sb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + strpower4 + "  ");
            sb.Append(" and A.Date>= '" + EscapeSqlLiteral(BeginDate) + "' and A.Date<='" + EscapeSqlLiteral(EndDate) + "' ");
            sb.Append(" and P.TypeID LIKE '" + EscapeSqlLiteral(PTypeID_) + "%'  and BT.TypeID  Like  '" + EscapeSqlLiteral(BTypeID_) + "%'   ");
            sb.Append("  And A.KTypeID like '" + EscapeSqlLiteral(KTypeID_) + "%' and A.ETypeID like  '" + EscapeSqlLiteral(ETypeID) + "%'    ");
            sb.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            // Rows are ordered by cast(Qty as DECIMAL(10,2)) descending, so the largest quantities
            // come first.
            sb.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,  BT.TypeId,BT.UserCode,BT.FullName order by cast(Qty as DECIMAL(10,2)) desc ");
            // The helper's result is assigned back to dt, and that table is returned.
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }

    }
}
