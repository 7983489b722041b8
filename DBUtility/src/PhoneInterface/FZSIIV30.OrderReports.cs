using Model;
using System;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using DBUtility;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    internal partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 报表——配色销售统计查询
        /// </summary>
        public override DataTable GetSaleOrderPTypeSumReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            // The rights flags are read first, from the login ID as passed in. A flag of "1" means
            // the matching rights table is not joined. Every string is escaped before it is
            // concatenated into a quoted SQL literal below.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = EscapeSqlLiteral(LoginID);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            JHBeginDate = EscapeSqlLiteral(JHBeginDate);
            JHEndDate = EscapeSqlLiteral(JHEndDate);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            ETypeID_ = EscapeSqlLiteral(ETypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string sSonPtype = "";
            string pStr = "";
            string BranID = "";
            string where = "";
            string wheres = "";
            string pWhere1 = "";
            // Login "00000" always gets the full product list whatever its PNum. Its other flags
            // still shape pStr and BranID below.
            if (LoginID == "00000")
            {
                sSonPtype = " PType P ";
            }
            else
            {
                if (PNum == "1")
                {
                    sSonPtype = " PType P ";
                }
                else
                {
                    sSonPtype = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + LoginID + "' ";
                    pWhere1 = " and w.Etypeid='" + LoginID + "' ";
                }
            }
            // pStr always ends with " where " or a trailing " and ", so the text appended after it
            // must begin with a bare predicate (dx.VchType=8 here).
            if (BNum == "1")
            {
                pStr = " where ";
            }
            else
            {
                if (PNum == "1")
                {
                    pStr = " ,Belrator_BRight w where w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and ";
                }
                else
                {
                    pStr = " ,Belrator_PRight wp,Belrator_BRight w where wp.RightID=d.PTypeID and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";
                }
            }
            // When PNum is "1", BranID joins no rights tables at all. Store rights (KNum)
            // therefore limit the stock side only for users whose product rights are also limited.
            if (PNum == "1")
            {
                BranID = " where ";
            }
            else
            {
                if (KNum == "1")
                {
                    BranID = "   ,Belrator_PRight wp where wp.RightID=g.PTypeID    and wp.Etypeid='" + LoginID + "' and  ";
                }
                else
                {
                    BranID = "   ,Belrator_PRight wp,Belrator_kRight w  where wp.RightID=g.PTypeID  and w.RightID=g.KtypeId and w.Etypeid='" + LoginID + "'    and wp.Etypeid='" + LoginID + "' and  ";
                }
            }
            if (!string.IsNullOrEmpty(JHBeginDate))
            {
                wheres += " AND dx.ToDate >= '" + JHBeginDate + "' ";
            }

            if (!string.IsNullOrEmpty(JHEndDate))
            {
                wheres += " AND dx.ToDate <= '" + JHEndDate + "' ";
            }

            if (!string.IsNullOrEmpty(ETypeID_))
            {
                wheres += " AND d.EtypeId = '" + ETypeID_ + "' ";
            }

            if (!string.IsNullOrEmpty(BTypeID_))
            {
                wheres += " AND d.BtypeId = '" + BTypeID_ + "' ";
            }

            // The Branch join goes into where, which is placed before pStr, because pStr opens the
            // comma list and the WHERE clause of the same FROM. The filter keeps branches whose
            // parent id begins with the prefix, plus leaf branches whose own id begins with it.
            if (!string.IsNullOrEmpty(STypeID_))//默认是该部门及其子部门
            {
                where += " left join Branch b ON d.BranchId=b.BranchId  ";
                wheres += "   AND  (b.ParID LIKE '" + STypeID_ + "%' Or (b.BranchId LIKE '" + STypeID_ + "%' and b.sonnum='0'))  ";
            }
            #region SQL语句
            sb.Append(" SELECT  p.typeid AS ptypeid,p.SonNum,d.qty1 OrderQty,d.qty2 OrderToQty,d.Total OrderTotal, ");
            sb.Append("    d.qty1 - d.qty2 AS qty3,G.qty AS Stockqty,CosTTotal StockTotal, ");
            // The zero test keeps CompleteRate from dividing by zero. A product with no orders has
            // a null qty1, which falls to the ELSE branch and yields null. With decimal
            // quantities, 50 delivered of 200 ordered gives 25.00.
            sb.Append("    cast((case d.qty1 when 0 then 0 else d.qty2/d.qty1 end)*100 as dec(18,2)) CompleteRate,p.Unit1 Unit,p.FullName PFullName,p.UserCode PUserCode ");
            sb.Append(" FROM   " + sSonPtype);
            sb.Append("    left JOIN ( SELECT  SUBSTRING(Ptypeid,1,len('" + PTypeID_ + "')+" + j + ") AS PtypeID,SUM(qty1) AS qty1, ");
            sb.Append("    SUM(qty2) AS qty2,SUM(total) AS total ");
            sb.Append("    FROM    ( SELECT  d.ptypeid,SUM(d.Qty) AS [Qty1], ");
            sb.Append(" SUM(CASE dx.isover WHEN 0 THEN d.Toqty  ELSE  ( CASE WHEN d.qty < d.toqty THEN d.toqty ELSE  ");
            sb.Append(" CASE WHEN 0 = 1 then d.qty ELSE d.toqty END  END )  END ) AS qty2, ");
            sb.Append(" SUM(d.bargaintotal) AS total,dx.vchtype ");
            sb.Append("  FROM    BakDlyOrder d JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode " + where + pStr);
            // VchType=8 limits the report to one voucher type. BETWEEN includes both BeginDate and
            // EndDate.
            sb.Append("      dx.VchType=8 AND   dx.Date BETWEEN '" + BeginDate + "' AND '" + EndDate + "'  " + wheres);
            sb.Append(" GROUP BY d.ptypeid,dx.VchType) T   GROUP BY SUBSTRING(Ptypeid,1,len('" + PTypeID_ + "')+" + j + ")   ) d ON d.ptypeid = p.typeid  ");
            sb.Append("  LEFT JOIN ( SELECT  SUBSTRING(ptypeid, 1, len('" + PTypeID_ + "')+" + j + ") AS ptypeid, ");
            sb.Append("  SUM(Qty) qty, SUM(Total) AS CostTotal ");
            // Stores whose id starts with 00004 are left out of stock figures. The other stock
            // queries apply the same test.
            sb.Append("  FROM    GoodsStocks g,stock s " + BranID + "      g.ktypeid = s.typeid  AND Ktypeid NOT LIKE '00004%'   ");
            if (KTypeID_ != "")
            {
                sb.Append("  AND (s.ParID like '" + KTypeID_ + "%' Or (s.TypeID like '" + KTypeID_ + "%' and s.sonnum='0'))       ");
            }
            sb.Append(" AND EXISTS ( SELECT   1  FROM     Stock FilterK  WHERE    s.typeid = Filterk.TypeID )    ");
            sb.Append("  AND EXISTS ( SELECT 1  FROM   dbo.Ptype FilterP  WHERE  g.PtypeId = FilterP.TypeId ) ");
            sb.Append("   GROUP BY SUBSTRING(ptypeid, 1, len('" + PTypeID_ + "')+" + j + ") ");
            // This lists the direct children of PTypeID_, or PTypeID_ itself when it is a leaf, so
            // each row lines up with the ids produced by the SUBSTRING roll-up.
            sb.Append("    ) G ON p.Typeid = G.Ptypeid  WHERE  P.Deleted='0' and (P.ParID ='" + PTypeID_ + "' Or (P.TypeID='" + PTypeID_ + "' and P.sonnum='0'))   " + pWhere1);
            // This filter sits in the outer WHERE on a left-joined column, so products with no
            // orders (null qty1) are dropped along with the zero ones.
            if (NotZreo == 1)
            {
                sb.Append("    AND  d.qty1>0  ");
            }

            #endregion

            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            // The totals query wraps the finished report text as derived table M. It must be built
            // after every filter, including NotZreo, has been appended, and the SUM list must
            // match the report's column aliases.
            string sumSql = string.Format(@"SELECT SUM(OrderQty)sumOrderQty, SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty   FROM(
                                                                        {0} ) M", sb.ToString());
            SumDt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sumSql.ToString()).Tables[0];
            return dt;
        }
        /// <summary>
        /// 报表——配色销售统计详细查询
        /// </summary>
        public override DataTable GetSaleOrderPTypeDetailReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            // Same rights flags as the sum report. A flag of "1" skips the matching rights join.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = EscapeSqlLiteral(LoginID);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            JHBeginDate = EscapeSqlLiteral(JHBeginDate);
            JHEndDate = EscapeSqlLiteral(JHEndDate);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            ETypeID_ = EscapeSqlLiteral(ETypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string sSonPtype = "";
            string pStr = "";
            string where = "";
            string wheres = "";
            string BranID = "";
            string pWhere1 = "";
            if (LoginID == "00000")
            {
                sSonPtype = " PType Pa ";
                pStr = " where ";
            }
            else
            {
                if (PNum == "1")
                {
                    sSonPtype = " PType Pa ";
                }
                else
                {
                    sSonPtype = " Belrator_PRight W left join PType Pa on W.RightID=Pa.typeId  ";
                    pWhere1 = " and w.Etypeid='" + LoginID + "'";
                }
            }
            if (BNum == "1")
            {
                pStr = " where ";
            }
            else
            {
                if (PNum == "1")
                {
                    pStr = " ,Belrator_BRight w where w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and ";
                }
                else
                {
                    if (KNum == "1")
                    {
                        pStr = " ,Belrator_PRight wp,Belrator_BRight w where wp.RightID=d.PTypeID and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";
                    }
                    else
                    {
                        // With KNum not "1", the order header's store (dx.KtypeId) must also be in
                        // the user's store rights.
                        pStr = " ,Belrator_PRight wp,Belrator_BRight w ,Belrator_KRight wK where wp.RightID=d.PTypeID   AND wK.RightID=dX.KtypeId and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wK.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";
                    }
                }
            }
            if (PNum == "1")
            {
                BranID = " WHERE  ";
            }
            else
            {
                if (KNum == "1")
                {
                    BranID = "   ,Belrator_PRight wp where wp.RightID=g.PTypeID    and wp.Etypeid='" + LoginID + "' and  ";
                }
                else
                {
                    BranID = "   ,Belrator_PRight wp,Belrator_kRight w  where wp.RightID=g.PTypeID  and w.RightID=g.KtypeId and w.Etypeid='" + LoginID + "'    and wp.Etypeid='" + LoginID + "' and  ";
                }
            }
            if (!string.IsNullOrEmpty(JHBeginDate))
            {
                wheres += " AND dx.ToDate >= '" + JHBeginDate + "' ";
            }

            if (!string.IsNullOrEmpty(JHEndDate))
            {
                wheres += " AND dx.ToDate <= '" + JHEndDate + "' ";
            }

            if (!string.IsNullOrEmpty(ETypeID_))
            {
                wheres += " AND d.EtypeId = '" + ETypeID_ + "' ";
            }

            if (!string.IsNullOrEmpty(STypeID_))//默认是该部门及其子部门
            {
                where += " left join Branch b ON d.BranchId=b.BranchId  ";
                wheres += "   AND  (b.ParID LIKE '" + STypeID_ + "%' Or (b.BranchId LIKE '" + STypeID_ + "%' and b.sonnum='0'))  ";
            }
            #region SQL语句
            sb.Append(" SELECT  p.ptypeid AS ptypeid, ");
            sb.Append("  ISNULL(qty1, 0) AS  OrderQty, ");
            sb.Append("  ISNULL(qty2, 0) AS  OrderToQty, ");
            sb.Append("  ISNULL(total, 0) AS  OrderTotal, ");
            sb.Append(" ISNULL(d.qty1 - d.qty2, 0) AS qty3, ");
            sb.Append(" ISNULL(G.qty, 0) AS Stockqty, ");
            sb.Append("  CosTTotal StockTotal,   G.qty,p.Unit,p.PFullName,p.PUserCode,   ");
            sb.Append(" s.SizeId,s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode, ");
            sb.Append("  cast((case d.qty1 when 0 then 0 else d.qty2/d.qty1 end)*100 as dec(18,2)) CompleteRate ");
            // Derived table p pairs every color with every size of each leaf product. A product
            // with 3 colors and 4 sizes yields 12 rows, even when none of them was ordered or
            // stocked.
            sb.Append("  FROM    ( SELECT    typeid ptypeid,   ps.sizeid,pc.colorid,porder,pa.Unit1 Unit,pa.FullName PFullName,pa.UserCode PUserCode  ");
            sb.Append("  FROM   " + sSonPtype);
            sb.Append(" LEFT JOIN PtypeColor pc ON pa.typeid = pc.ptypeid  ");
            sb.Append("   LEFT JOIN PtypeSize ps ON pa.typeid = ps.ptypeid ");
            // Only leaf, non-deleted products are listed, and the root id "00000" is left out.
            sb.Append("    WHERE pa.Deleted=0 AND pa.SonNum=0  AND pa.typeid <> '00000' " + pWhere1);
            // PTypeID_ "00000" selects the whole tree, so no prefix filter is added.
            if (PTypeID_ != "00000")
            {
                sb.Append("   AND  (Pa.ParID  LIKE '" + PTypeID_ + "%' Or Pa.TypeID LIKE '" + PTypeID_ + "%' )   ");
            }
            sb.Append("   ) p ");
            sb.Append("  left JOIN ( SELECT  Ptypeid, SUM(qty1) AS qty1, SUM(qty2) AS qty2, ");
            sb.Append("    SUM(total) AS total, sizeid, colorid ");
            sb.Append("  FROM    ( SELECT  d.ptypeid, SUM(dd.Qty) AS Qty1, ");
            sb.Append(" \tSUM(CASE dx.isover WHEN 0 THEN dd.Toqty  ");
            sb.Append(" \tELSE  ");
            sb.Append(" \t( CASE WHEN dd.qty < dd.toqty THEN dd.toqty ELSE  ");
            sb.Append(" \tCASE WHEN 0 = 1 then dd.qty ELSE dd.toqty END  ");
            sb.Append(" END )  END ) AS qty2,               ");
            // A group whose quantities sum to zero reports a total of 0, whatever bargaintotal
            // holds.
            sb.Append(" CASE SUM(dd.qty) WHEN 0 THEN 0 ELSE SUM(dd.bargaintotal) END AS total, ");
            sb.Append(" dd.sizeid, dd.colorid, dx.vchtype ");
            sb.Append(" FROM    BakDlyOrder d JOIN ");
            sb.Append(" \tbakdlyOrderDetail dd ON d.DlyOrder = dd.DlyOrder ");
            // Although dx is left-joined, it is filtered in the WHERE clause, so lines without a
            // matching header are dropped.
            sb.Append(" \tleft JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode " + where + pStr);
            // The customer here is a prefix match on the header, unlike the equality on d.BtypeId
            // in the sum report. An empty BTypeID_ gives LIKE '%' and keeps every non-null
            // customer.
            sb.Append("    dx.VchType=8 AND dx.BtypeId LIKE '" + BTypeID_ + "%'  AND   dx.Date BETWEEN '" + BeginDate + "' AND '" + EndDate + "' " + wheres);
            sb.Append(" GROUP BY d.ptypeid,dx.vchtype,dd.sizeid,dd.colorid ) t ");
            sb.Append("  GROUP BY ptypeid,  sizeid, colorid ");
            sb.Append("  ) d ON d.ptypeid = p.ptypeid ");
            // Orders attach only when ptypeid, sizeid and colorid all match. A missing size or
            // color leaves the order numbers null.
            sb.Append("   AND d.sizeid = p.sizeid  AND d.colorid = p.colorid ");
            sb.Append("   LEFT JOIN ( SELECT  ptypeid, SUM(gd.Qty) qty, SUM(gd.Total) AS CostTotal, sizeid, colorid ");
            sb.Append("   FROM    GoodsStocks g,  dbo.Goodsstockdetail gd, stock s " + BranID);
            sb.Append("       g.ktypeid = s.typeid AND gd.OrderId=g.OrderId  ");
            if (KTypeID_ != "")
            {
                sb.Append("   AND (s.ParID like '" + KTypeID_ + "%' Or (s.TypeID like '" + KTypeID_ + "%' and s.sonnum='0'))       ");
            }
            sb.Append("   AND Ktypeid NOT LIKE '00004%' ");
            sb.Append("  GROUP BY ptypeid,  sizeid, colorid ");
            sb.Append("   ) G ON p.ptypeid = g.ptypeid   AND p.sizeid = g.sizeid  AND p.colorid = g.colorid ");
            sb.Append("  LEFT JOIN Color c ON c.ColorId = p.ColorId ");
            sb.Append(" \tLEFT JOIN Size s ON s.SizeID = p.SizeID\t ");
            // LIKE '%' on a null id is not true. These two lines drop products that have no color
            // row or no size row, so such products never appear in this report.
            sb.Append(" WHERE   CAST(p.sizeid AS VARCHAR(4)) LIKE '%' ");
            sb.Append("   AND CAST(p.colorid AS VARCHAR(4)) LIKE '%' ");

            #endregion

            if (NotZreo == 1)
            {
                sb.Append("    AND  qty1>0  ");
            }

            string sumSql = string.Format(@"SELECT SUM(OrderQty)sumOrderQty, SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty   FROM(
                                                                        {0} ) M", sb.ToString());
            SumDt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sumSql.ToString()).Tables[0];
            // ORDER BY is added only after sumSql has been built from the same text, because SQL
            // Server rejects ORDER BY inside a derived table unless TOP or similar is present.
            sb.Append(" ORDER BY p.ptypeid,p.colorid, p.sizeid ");
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            return dt;
        }
        #region
        /// <summary>仓存统计——仓存统计</summary>
        public override DataTable GetFZStockAreaReportList(string DbName, string LoginID, string STypeID_, string KTypeID_, string PTypeID_, int j, ref DataTable kdt, ref DataTable dts)
        {
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = EscapeSqlLiteral(LoginID);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string sSonPtype = "", pwhere = "", kwhere = "", swhere = "";
            if (PNum == "1")
            {
                sSonPtype = "INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 ";
            }
            else
            {
                // The inner joins drop deleted products. Without full product rights, they also
                // drop products missing from the user's right list.
                sSonPtype = " INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 INNER JOIN   Belrator_PRight W on W.RightID=P.typeId and  w.Etypeid='" + LoginID + "'  ";
            }
            // KNum "1" adds no store rights join.
            if (KNum == "1")
            {
            }
            else
            {
                sSonPtype = sSonPtype + " INNER JOIN  Belrator_kRight Wk on Wk.RightID=a.KtypeId and Wk.Etypeid='" + LoginID + "'  ";
            }
            if (PTypeID_ != "00000")
            {
                pwhere = " AND (p.ParID LIKE '" + PTypeID_ + "%'\tOR (p.TypeID LIKE '" + PTypeID_ + "%' AND p.SonNum=0)) ";
            }
            // A blank KTypeID_ becomes a LIKE on the value plus '%', so an empty string keeps
            // every store.
            if (KTypeID_.ToString().Trim() == "")
            {
                kwhere = "   And A.KTypeID like  '" + KTypeID_ + "%'  ";
            }
            else
            {
                string[] BTypeID__ = KTypeID_.Split(',');
                for (int i = 0; i < BTypeID__.Length; i++)
                {
                    if (i == 0)
                    {
                        kwhere += "  and (A.KTypeID Like  '" + BTypeID__[i] + "%' ";
                    }
                    else if (i == (BTypeID__.Length - 1))
                    {
                        kwhere += "  or A.KTypeID like '" + BTypeID__[i] + "%' ) ";
                    }
                    else
                    {
                        kwhere += "  or A.KTypeID like '" + BTypeID__[i] + "%'  ";
                    }
                }
                if (BTypeID__.Length == 1)
                    kwhere += " ) ";
            }
            if (STypeID_.ToString().Trim() == "")
            {
                swhere = "   and s.Branchid like  '" + STypeID_ + "%'  ";
            }
            else
            {
                if (!STypeID_.Contains(",")) { swhere = "   and s.Branchid like  '" + STypeID_ + "%'  "; }
                else
                {
                    // A branch list is OR'd the same way: "01,02" gives And ( s.Branchid like
                    // '01%' or s.Branchid like '02%' ).
                    string[] BTypeID__ = STypeID_.Split(',');
                    for (int i = 0; i < BTypeID__.Length; i++)
                    {
                        if (i == 0)
                        {
                            swhere += "  And ( s.Branchid like '" + BTypeID__[i] + "%'  ";
                        }
                        else if (i == (BTypeID__.Length - 1))
                        {
                            swhere += "  or s.Branchid like '" + BTypeID__[i] + "%' ) ";
                        }
                        else
                        {
                            swhere += "  or s.Branchid like '" + BTypeID__[i] + "%'  ";
                        }
                    }
                    if (BTypeID__.Length == 1)
                        swhere += " ) ";
                }
            }
            //仓库数量
            sb.Append("  SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName ");
            // dts is the distinct list of stores holding stock under the same filters as the grids
            // below. The WHERE clause references a, so the left join keeps only stores that have
            // GoodsStocks rows.
            sb.Append("  FROM  stock s left JOIN GoodsStocks a  ON s.TypeID=a.KtypeId    " + sSonPtype);
            // EXISTS keeps only stock rows whose store and product are still in the master tables.
            sb.Append("  WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   ");
            sb.Append("  AND a.Ktypeid NOT LIKE '00004%'     " + pwhere + kwhere + swhere);
            dts = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            // All three result sets use the same sSonPtype, pwhere, kwhere and swhere, so their
            // stores and products line up.
            sb = new StringBuilder();
            // kdt holds one cell per rolled product id and store, using the same SUBSTRING roll-up
            // as dt below. ISNULL counts null detail quantities as 0.
            sb.Append(" SELECT    SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_ , a.ktypeid KTypeID_,s.FullName KTypeName,SUM(ISNULL(c.Qty, 0)) AS Qty, SUM(ISNULL(c.total, 0)) total  ");
            sb.Append(" \tFROM    GoodsStocks a  ");
            sb.Append(" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            sb.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + sSonPtype);
            sb.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)  AND a.Ktypeid NOT LIKE '00004%'  " + pwhere + kwhere + swhere);
            sb.Append(" \tGROUP BY \t SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + "), a.ktypeid,s.FullName  order by SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ")  ");
            kdt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            //商品
            sb = new StringBuilder();
            sb.Append("   SELECT PTypeID_,p.SonNum,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode FROM  ");
            // Quantities and totals are rounded to two decimals.
            sb.Append(" (SELECT SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_, CAST(SUM(ISNULL(c.Qty, 0)) AS decimal(18,2)) Qty, CAST( SUM(ISNULL(c.total, 0)) AS decimal(18,2)) total  ");
            sb.Append(" FROM    GoodsStocks a   ");
            sb.Append(" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            sb.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + sSonPtype);
            sb.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)    AND a.Ktypeid NOT LIKE '00004%' " + pwhere + kwhere + swhere);
            sb.Append(" GROUP by SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ")   ) p1 ");
            // The LEFT JOIN keeps a rolled id even when no non-deleted ptype row has that id. Its
            // name columns are then null.
            sb.Append(" \t\tLEFT JOIN  ptype p ON p1.PTypeID_=p.TypeID AND p.Deleted=0 order by PTypeID_ ");
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            return dt;
        }
        #endregion
        #region
        /// <summary>仓存统计——仓存统计明细</summary>
        public override DataTable GetFZStockAreaDetailReportList(string DbName, string LoginID, string STypeID_, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, ref DataTable kdt, ref DataTable dts)
        {
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = EscapeSqlLiteral(LoginID);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ColorID = EscapeSqlLiteral(ColorID);
            SizeID = EscapeSqlLiteral(SizeID);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string sSonPtype = "", pwhere = "", kwhere = "";
            string swhere = "";
            if (PNum == "1")
            {
                sSonPtype = "INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 ";
            }
            else
            {
                sSonPtype = " INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 INNER JOIN   Belrator_PRight W on W.RightID=P.typeId and  w.Etypeid='" + LoginID + "'  ";
            }
            if (PTypeID_ != "00000")
            {
                pwhere = " AND (p.ParID LIKE '" + PTypeID_ + "%'\tOR (p.TypeID LIKE '" + PTypeID_ + "%' AND p.SonNum=0)) ";
            }
            if (KNum == "1")
            {
            }
            else
            {
                sSonPtype = sSonPtype + " INNER JOIN  Belrator_kRight Wk on Wk.RightID=a.KtypeId  and Wk.Etypeid='" + LoginID + "'  ";
            }
            if (KTypeID_.ToString().Trim() == "")
            {
                kwhere = "   And A.KTypeID like  '" + KTypeID_ + "%'  ";
            }
            else
            {
                string[] BTypeID__ = KTypeID_.Split(',');
                for (int i = 0; i < BTypeID__.Length; i++)
                {
                    if (i == 0)
                    {
                        kwhere += "  and (A.KTypeID Like  '" + BTypeID__[i] + "%' ";
                    }
                    else if (i == (BTypeID__.Length - 1))
                    {
                        kwhere += "  or A.KTypeID like '" + BTypeID__[i] + "%' ) ";
                    }
                    else
                    {
                        kwhere += "  or A.KTypeID like '" + BTypeID__[i] + "%'  ";
                    }
                }
                if (BTypeID__.Length == 1)
                    kwhere += " ) ";
            }
            if (STypeID_.ToString().Trim() == "")
            {
                swhere = "   and s.Branchid like  '" + STypeID_ + "%'  ";
            }
            else
            {
                if (!STypeID_.Contains(",")) { swhere = "   and s.Branchid like  '" + STypeID_ + "%'  "; }
                else
                {
                    string[] BTypeID__ = STypeID_.Split(',');
                    for (int i = 0; i < BTypeID__.Length; i++)
                    {
                        if (i == 0)
                        {
                            swhere += "  And ( s.Branchid like '" + BTypeID__[i] + "%'  ";
                        }
                        else if (i == (BTypeID__.Length - 1))
                        {
                            swhere += "  or s.Branchid like '" + BTypeID__[i] + "%' ) ";
                        }
                        else
                        {
                            swhere += "  or s.Branchid like '" + BTypeID__[i] + "%'  ";
                        }
                    }
                    if (BTypeID__.Length == 1)
                        swhere += " ) ";
                }
            }
            // The color and size filters go into swhere, so they apply to all three queries. The
            // column names are unqualified, so each query must join only one table that has
            // ColorID and SizeID.
            if (ColorID != "" && ColorID != null)
            {
                swhere += " and ColorID = '" + ColorID + "' ";
            }
            if (SizeID != "" && SizeID != null)
            {
                swhere += " and SizeID = '" + SizeID + "' ";
            }
            //仓库数量
            sb.Append("  SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName ");
            sb.Append("  FROM  stock s left JOIN GoodsStocks a  ON s.TypeID=a.KtypeId    left JOIN Goodsstockdetail g  ON a.OrderId = g.OrderId   " + sSonPtype);
            sb.Append("  WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   ");
            sb.Append("  AND a.Ktypeid NOT LIKE '00004%'     " + pwhere + kwhere + swhere);
            dts = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            sb = new StringBuilder();
            // Unlike the summary report, these SUMs have no ISNULL, so a group whose quantities
            // are all null returns null.
            sb.Append(" SELECT    Ptypeid PTypeID_, a.ktypeid KTypeID_,s.FullName KTypeName,SUM(c.Qty) AS Qty, SUM(c.total) total , sizeid, colorid ");
            sb.Append(" \tFROM    GoodsStocks a  ");
            sb.Append("     INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            sb.Append(" \tINNER JOIN stock s ON s.TypeID=a.KtypeId  " + sSonPtype);
            sb.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) ");
            sb.Append(pwhere + kwhere + swhere);
            sb.Append(" GROUP BY \tPtypeid, a.ktypeid,s.FullName , sizeid, colorid ORDER BY ptypeid, sizeid, colorid\t ");
            kdt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            //商品
            sb = new StringBuilder();
            sb.Append("   SELECT ptypeid PTypeID_ ,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode  ");
            sb.Append(" ,s.SizeId,s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode");
            sb.Append(" FROM  ");
            sb.Append(" (SELECT ptypeid, CAST(SUM(c.Qty) AS decimal(18,2))  qty,CAST( SUM(c.Total) AS decimal(18,2))  Total , sizeid, colorid ");
            sb.Append(" \tFROM    GoodsStocks a  ");
            sb.Append(" \tINNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId ");
            sb.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId " + sSonPtype);
            sb.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) ");
            sb.Append(pwhere + kwhere + swhere);
            sb.Append("  AND Ktypeid NOT LIKE '00004%' ");
            sb.Append("  GROUP BY ptypeid,  sizeid, colorid\t\t) p1  ");
            // The name lookup accepts only leaf, non-deleted products. Other ids keep null names
            // but still appear.
            sb.Append("  LEFT JOIN \tptype p ON p1.ptypeid=p.TypeID AND p.Deleted=0 AND p.SonNum=0 ");
            sb.Append("  LEFT JOIN Color c ON c.ColorID=p1.colorid ");
            sb.Append("   LEFT JOIN Size s ON s.SizeId =p1.sizeid ");
            sb.Append("  ORDER BY p1.ptypeid,p1.colorid, p1.sizeid\t\t ");
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            return dt;
        }

        #endregion

        /// <summary>
        /// 商品信息
        /// </summary>
        /// <param name="UserCode">商品编码</param>
        /// <param name="FullName">商品品名</param>
        /// <param name="Stand">型号</param>
        /// <param name="Type">类别</param>
        public override DataTable GetPtypeList(string DBName, string loginid, string Parid, string UserCode, string FullName, string PY, string Stand, string Type)
        {
            loginid = EscapeSqlLiteral(loginid);
            Parid = EscapeSqlLiteral(Parid);
            UserCode = EscapeSqlLiteral(UserCode);
            FullName = EscapeSqlLiteral(FullName);
            Stand = EscapeSqlLiteral(Stand);
            Type = EscapeSqlLiteral(Type);
            string isSystemSetting = "";
            string RightID = "";
            string loginuser = "";
            // When no UserPower row exists, isSystemSetting stays empty and product rights are not
            // applied below.
            string query = @"select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(query).Tables[0];
            if (dt != null && dt.Rows.Count != 0)
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    isSystemSetting = "1";
                }
                else
                {
                    isSystemSetting = "0";
                }
            }
            // A right on root "00000" in RState '2' lets the user see every product, even when
            // rights are enforced.
            query = "select * from Belrator_PRight where Etypeid='" + loginid + "'  and rightid='00000' and RState='2';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(query).Tables[0];
            if (dt != null && dt.Rows.Count != 0)
            {
                RightID = "1";
            }
            else
            {
                RightID = "0";
            }

            // A user with systype "1" bypasses product rights. A missing user row leaves loginuser
            // empty, which does not bypass them.
            query = "select * from belrator_user where loginid='" + loginid + "';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(query).Tables[0];
            if (dt != null && dt.Rows.Count != 0)
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    loginuser = "1";
                }
                else
                {
                    loginuser = "0";
                }
            }
            string sql = "";
            string where = " 1=1 ";
            // This lists the children of Parid, or Parid itself when it is a leaf. Parid "110"
            // clears the filter and returns all products.
            if (!string.IsNullOrEmpty(Parid))
            {
                where += " and (a.ParID ='" + Parid + "' Or (a.typeid='" + Parid + "' and a.sonnum='0')) ";
                if (Parid == "110")
                {
                    where = " 1=1 ";
                }
            }
            // A non-empty UserCode replaces the Parid filter and searches leaf products only.
            // FullName, Stand and Type are used only in this branch. An empty one gives LIKE '%%',
            // which matches every non-null value of its column.
            if (!string.IsNullOrEmpty(UserCode.Trim()))
            {
                where = " 1=1 ";
                where += " and a.sonnum='0' and (a.usercode like'%" + UserCode + "%' or a.fullname like '%" + FullName + "%' or a.standard like '%" + Stand + "%' or a.type like '%" + Type + "%' ) ";
            }

            if (isSystemSetting == "1" && loginuser != "1")
            {
                if (RightID == "1")
                {
                    sql = "select typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a  where deleted=0 and " + where + ";";
                }
                else
                {
                    // Restricted users see only products with a right row in state '1' or '2'.
                    sql = "select typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a join Belrator_PRight b on a.typeid=b.RightID where deleted=0 and " + where + " and b.Etypeid='" + loginid + "' and (b.RState='2' or b.RState='1');";
                }
            }
            else
            {
                sql = "select typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a  where deleted=0 and " + where + ";";
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }


    }
}
