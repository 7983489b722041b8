using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        #region 汇总部分

        /// <summary>
        /// 商品分级销售统计
        /// </summary>
        /// <param name="DbName">账套</param>
        /// <param name="SortID">排序方式</param>
        /// <param name="STypeID_">门店</param>
        /// <param name="BeginDate">起始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="KTypeID_">仓库</param>
        /// <param name="PTypeID_">大类</param>
        /// <param name="ETypeID">营业员</param>
        /// <param name="BTypeID_">往来单位</param>
        /// <param name="j">分级</param>
        /// <param name="UserId">操作员</param>
        /// <param name="Num">可查看大类厂家</param>
        /// <param name="BNum">往来单位权限</param>
        /// <param name="DTypeID_">部门</param>
        /// <param name="ENum">营业员权限</param>
        /// <param name="KNum">仓库权限</param>
        /// <param name="NotZreo">非零过滤</param>
        /// <param name="GroupID">分组方式</param>
        /// <returns>数据表</returns>
        #region 分级统计

        public override DataTable GetPTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate,
            string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum,
             string DTypeID_, string ENum, string KNum, int NotZreo, string GroupID)
        {
            // BNum, KNum and ENum here are this method's own parameters, so getUserPower can
            // replace the values the caller passed. PNum is taken from the instance.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = EscapeSqlLiteral(UserId);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            DTypeID_ = EscapeSqlLiteral(DTypeID_);
            DataTable dt = new DataTable();
            StringBuilder str = new StringBuilder();
            // Empty SortID orders by PTypeID_. "1" to "4" sort by Qty or Total. Any other value
            // leaves no ORDER BY. Values of 100,000,000 or more overflow DECIMAL(10,2) and fail
            // the query.
            string strOrderBy = "";
            //排序方式
            if (!string.IsNullOrEmpty(SortID))
            {
                if (SortID.ToString().Trim() == "1")
                {
                    strOrderBy = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    strOrderBy = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    strOrderBy = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    strOrderBy = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
            }
            else
            {
                strOrderBy = "  ORDER BY   PTypeID_  ";
            }

            // User "00000" gets the plain ptype table and no right joins, because Wetemp and
            // Wbtemp stay empty.
            string RTypetempID = "";
            string Wetemp = "";
            string Wbtemp = "";
            //查询权限
            if (UserId == "00000")
            {
                RTypetempID = " ptype B  ";
                Wetemp = "";
            }
            else
            {
                //加营业员权限条件
                if (ENum == "1")
                {
                    Wetemp = "";
                }
                else
                {
                    // These inner joins are appended right after ") T". They drop rows whose
                    // salesman or unit is not in this user's right list before the WHERE runs, so
                    // they must stay in that position.
                    Wetemp = " inner join Belrator_ERight WE    on WE.RightID=T.EtypeId  and WE.Etypeid='" + UserId + "' ";
                }
                //加大类权限条件
                if (PNum == "1")
                {
                    RTypetempID = " ptype B  ";
                }
                else
                {
                    // Whichever branch runs, the product table must be exposed as alias B, because
                    // the outer SELECT, WHERE and GROUP BY read b.TypeID, b.ParID and the other b
                    // columns.
                    RTypetempID = "Belrator_PRight Wp LEFT JOIN  PType B on Wp.RightID=B.typeId and wp.Etypeid='" + UserId + "' ";
                }
                //加往来单位权限条件
                if (BNum == "1")
                {
                    Wbtemp = "";
                }
                else
                {
                    Wbtemp = Wbtemp + "    inner join Belrator_BRight w on  w.RightID=T.BTypeID   and w.Etypeid='" + UserId + "'";
                }
            }

            // Branch and warehouse lists are built the same way. A comma list becomes a bracketed
            // OR of prefix matches, an empty piece matches everything, and a null value throws at
            // ToString().
            string BranchTempID = "";
            //门店
            if (STypeID_.ToString().Trim() == "")
            {
                BranchTempID = "  And T.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] Str = STypeID_.Split(',');
                if (Str.Length == 1)
                {
                    BranchTempID = "  And T.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    for (int i = 0; i < Str.Length; i++)
                    {
                        if (i == 0)
                        {
                            BranchTempID = BranchTempID + "  And (T.BranchID like '" + Str[i] + "%'  ";
                        }
                        else if (i == Str.Length - 1)
                        {
                            BranchTempID = BranchTempID + "  or T.BranchID like '" + Str[i] + "%' ) ";
                        }
                        else
                        {
                            BranchTempID = BranchTempID + "  or T.BranchID like '" + Str[i] + "%'  ";
                        }
                    }
                }
            }
            //仓库
            string tstr1 = "";
            if (KTypeID_.ToString().Trim() == "")
            {
                tstr1 = "  And T.KTypeID  like '" + KTypeID_ + "%'  ";
            }
            else
            {
                string[] Str = KTypeID_.Split(',');
                if (Str.Length == 1)
                {
                    tstr1 = "  And T.KTypeID  like '" + KTypeID_ + "%'  ";
                }
                else
                {
                    for (int i = 0; i < Str.Length; i++)
                    {
                        if (i == 0)
                        {
                            tstr1 = tstr1 + "  And (T.KTypeID  like '" + Str[i] + "%'  ";
                        }
                        else if (i == Str.Length - 1)
                        {
                            tstr1 = tstr1 + "  or T.KTypeID  like '" + Str[i] + "%' ) ";
                        }
                        else
                        {
                            tstr1 = tstr1 + "  or T.KTypeID  like '" + Str[i] + "%'  ";
                        }
                    }
                }
            }
            //非零过滤
            string strNotZero = "";
            if (NotZreo == 1)
            {
                strNotZero = " where Qty<>'0'  ";
            }
            //加配货条件
            string strDtypeWert = "";
            // An empty value or "00000" means no department filter.
            if (!string.IsNullOrEmpty(DTypeID_) && DTypeID_ != "00000")
            {
                strDtypeWert = "   and T.Dtypeid ='" + DTypeID_ + "' ";
            }
            //分组信息
            string groupstr = " ,b.Colorid,b.SizeID";
            // The inner selects read colour, size and amounts through the detail alias b, which is
            // supplied by the strdetail joins.
            string strdetail = "";
            string strdetail1 = "";
            string strdetail2 = "";
            string strdetail3 = "";
            string strdetail5 = "";

            string strdetail8 = "";
            string strdetail9 = "";
            string strdetail10 = "";
            string strdetail11 = "";
            string strdetail12 = "";
            // strdetail5 adds the grouping column to the middle select, and strdetail8 carries it
            // through every GROUP BY level. strdetail9 and strdetail11 join the name tables,
            // strdetail12 selects the names, and strdetail10 groups by them. A GroupID other than
            // "1" to "3" joins the detail tables but adds no grouping columns.
            if (!string.IsNullOrEmpty(GroupID))
            {
                strdetail = " LEFT JOIN SaleBillDataDetail B ON s.DlyOrder=b.DlyOrder ";
                strdetail1 = " LEFT JOIN CommStockBillDataDetail B ON s.DlyOrder=b.DlyOrder ";
                strdetail2 = " LEFT JOIN SendbilldataDetail B ON s.DlyOrder=b.DlyOrder ";
                strdetail3 = " LEFT JOIN RetailBillDataDetail  B ON s.DlyOrder=b.DlyOrder ";

                if (GroupID == "1")//颜色组
                {
                    strdetail5 = " ,a.Colorid ";
                    strdetail8 = " ,Colorid ";
                    strdetail11 = "  LEFT  JOIN Color C ON  c.Colorid=p.Colorid ";
                    strdetail12 = ",p.Colorid,C.Name ColorName";
                    strdetail10 = ",p.Colorid,C.Name";
                }
                else if (GroupID == "2")//尺码组
                {
                    strdetail5 = " ,a.SizeID";
                    strdetail8 = " ,SizeID";
                    strdetail9 = " LEFT  JOIN SIZE S ON  s.SizeID=p.SizeID ";
                    strdetail12 = ",p.SizeID,S.Name SizeName";
                    strdetail10 = ",p.SizeID,S.Name";
                }
                else if (GroupID == "3")//颜色尺码
                {
                    strdetail5 = " ,a.Colorid,a.SizeID";
                    strdetail8 = " ,Colorid,SizeID";
                    strdetail11 = "  LEFT  JOIN Color C ON  c.Colorid=p.Colorid ";
                    strdetail9 = " LEFT  JOIN SIZE S ON  s.SizeID=p.SizeID ";
                    strdetail12 = ",P.SizeId,S.Name SizeName,C.Name ColorName,P.ColorID ";
                    strdetail10 = ",p.Colorid,p.SizeID,S.Name,C.Name";
                }
            }

            str = new StringBuilder();
            str.AppendLine(" select * from (");
            str.AppendLine(" SELECT   b.TypeID AS PTypeID_,b.ParID as ParID,b.Sonnum as Sonnum, b.UserCode as PTypeCode,b.FullName as PTypeName,b.Unit1 as Unit, ");

            // Net quantity = sales − returns − BQty + supply. Signs are flipped further in, so
            // each term arrives positive. For example, sale rows of −5 give 5, a return of 2 gives
            // Tqty 2, and a supply row of −1 gives 1, so qty = 5 − 2 − 0 + 1 = 4. CAST AS INT
            // drops any fractional part.
            str.AppendLine("  SUM(CAST(qty AS INT )) - SUM(CAST(Tqty AS INT )) - SUM(CAST(Bqty AS INT )) + SUM(ISNULL(CAST(SupplyQty AS INT ), 0)) AS qty, ");
            str.AppendLine("SUM(CAST(SaleMoney  AS decimal(18,2) ) )AS Total ,  SUM(CAST(CostTotal  AS decimal(18,2) )) AS CostTotal,  ");
            // Price = Total / net qty, e.g. 100.00 / 4 = 25.00. NULLIF makes a zero net qty give a
            // NULL price instead of an error.
            str.AppendLine(" CASt (SUM(CAST(SaleMoney  AS decimal(18,2) ) )/  NULLIF(SUM(CAST(qty AS INT )) - SUM(CAST(Tqty AS INT )) - SUM(CAST(Bqty AS INT )) + SUM(ISNULL(CAST(SupplyQty AS INT ), 0)), 0) AS decimal(18,2) ) AS price,  ");
            // RLrate = (Total − BargainTotal) / Total × 100 as text with '%'. For example, Total
            // 200 and BargainTotal 150 give "25.00%". A zero Total gives "0.00%".
            str.AppendLine(" CAST(CAST(( CASE WHEN SUM(Total) = 0.00 THEN 0.00 ");
            str.AppendLine("  ELSE ( SUM(Total) - SUM(BargainTotal) ) ");
            str.AppendLine("   / SUM(Total) ");
            str.AppendLine("  END * 100 ) AS NUMERIC(24, 2)) AS VARCHAR(30)) + '%' AS RLrate , ");
            str.AppendLine("  SUM(CAST(SaleMoney  AS decimal(18,2) )) - SUM(CAST(CostTotal  AS decimal(18,2) )) AS MTotal " + strdetail12);
            str.AppendLine("   FROM    " + RTypetempID + " LEFT JOIN   ( SELECT     Salebill.ptypeid typeid, ISNULL([Qty], 0) AS [Qty], ");
            str.AppendLine("   ISNULL([SaleMoney], 0) AS [SaleMoney], ISNULL(Total, 0) AS Total, ISNULL([taxtotal], 0) AS Taxtotal,    ");
            str.AppendLine("   ISNULL(BargainTotal, 0) AS BargainTotal, ");
            str.AppendLine("  ISNULL(Tqty, 0) AS Tqty, ISNULL(TTotal, 0) AS TTotal, ISNULL(STotal, 0) AS STotal, ISNULL(CostTotal, 0) AS CostTotal, ISNULL(BQty, 0) AS BQty, ");
            str.AppendLine(" ISNULL(BTotal, 0) AS BTotal, ISNULL(SupplyQty, 0) AS SupplyQty   " + strdetail8);
            // Truncates product codes to len(PTypeID_)+j characters, so rows roll up to the child
            // level that is joined to b.typeid further down.
            str.AppendLine("    FROM     ( SELECT  SUBSTRING(ptypeid, 1, len('" + PTypeID_ + "')+" + j + ") ptypeid, ");
            str.AppendLine("   SUM(ISNULL(-qty, 0)) qty, SUM(ISNULL(-STotal, 0)) STotal, ");
            str.AppendLine("    SUM(ISNULL(tqty, 0)) tqty, SUM(ISNULL(TTotal, 0)) TTotal, SUM(ISNULL(-salemoney, 0)) salemoney, ");
            str.AppendLine("   SUM(ISNULL(-taxtotal, 0)) taxtotal,   SUM(ISNULL(-Total, 0)) Total, ");
            str.AppendLine("   SUM(ISNULL(-BargainTotal, 0)) BargainTotal, SUM(ISNULL(-CostTotal, 0)) AS CostTotal, SUM(ISNULL(BQty, 0)) AS BQty, ");
            str.AppendLine("   SUM(ISNULL(BTotal, 0)) AS BTotal, SUM(ISNULL(-SupplyQty, 0)) AS SupplyQty  " + strdetail8);
            str.AppendLine("   FROM    ( SELECT    Ptypeid,           --销售数量(不包括补货) ");
            str.AppendLine("    SUM(ISNULL([Qty], 0)) AS [Qty], ");
            str.AppendLine("    SUM(ISNULL(STotal, 0)) AS STotal, ");
            str.AppendLine("    0 AS [TQty], 0 AS TTotal, 0 AS BQty, 0 AS BTotal, 0 AS SupplyQty,   ");
            str.AppendLine("    SUM(ISNULL(CostTotal, 0)) AS CostTotal, SUM(ISNULL(SaleMoney, 0)) AS SaleMoney, ");
            str.AppendLine("    SUM(ISNULL(Taxtotal, 0)) AS Taxtotal,   ");
            str.AppendLine("   SUM(ISNULL(total, 0)) AS total, SUM(ISNULL(BargainTotal, 0)) AS BargainTotal " + strdetail8);
            str.AppendLine("   FROM        (SELECT    a.BtypeId" + strdetail5 + ",a.EtypeId,a.KtypeId,a.Dtypeid,a.BranchId,a.Ptypeid,  (a.[qty]) AS [Qty],  a.[BargainTotal] AS STotal,  (a.[qty]) AS [TQty],  (a.[BargainTotal]) AS TTotal,  0 AS BQty,  0 AS BTotal,  (a.[qty]) AS SupplyQty,   ");
            str.AppendLine("   CASE WHEN ''='CKCB' THEN a.qty*b.price ELSE (a.CostTotal) END AS CostTotal,  (a.[BargainTotal]) AS SaleMoney,  (a.[taxtotal]) AS Taxtotal,   ");
            str.AppendLine("  (a.[total]) AS total,  (a.bargaintotal) AS BargainTotal,  IfSupply,  a.vchtype  FROM       ");
            // DISTINCT drops rows that are equal in every listed column, so identical detail lines
            // of one bill count only once.
            str.AppendLine(" ( SELECT DISTINCT   s.Vchcode, s.BtypeId " + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice  FROM salebilldata S  " + strdetail);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'    ");
            str.AppendLine("  UNION ALL  ");
            // For CommStockBillData, cost is the referenced row's CostPrice times quantity. When
            // that price is NULL it falls back to IniCommStockBillData. NUMERIC(24,10) keeps
            // precision in the product.
            str.AppendLine("  SELECT DISTINCT  s.Vchcode,  s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,CAST(CASE WHEN cc.CostPrice IS NULL THEN ee.CostPrice ELSE cc.costprice END  ");
            str.AppendLine("  AS NUMERIC(24,10))*CAST(b.Qty AS NUMERIC(24,10)) AS costtotal,b.taxtotal, b.total,s.retailprice  FROM dbo.CommStockBillData S    ");
            str.AppendLine("  LEFT JOIN CommStockBillData cc ON s.OrdDlyorder=cc.DlyOrder and s.OrdVchcode=cc.vchcode  LEFT JOIN dbo.IniCommStockBillData ee ON s.OrdDlyorder=ee.DlyOrder and s.OrdVchcode=ee.vchcode  " + strdetail1);
            str.AppendLine("   WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F' AND s.Vchtype = 172   ");
            str.AppendLine("  UNION ALL   ");
            str.AppendLine("  SELECT DISTINCT   s.Vchcode, s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice  FROM Sendbilldata S   " + strdetail2);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.vchtype IN(222, 224,232,234)  AND s.redold = 'F'   ");
            str.AppendLine("  UNION ALL   ");
            str.AppendLine("  SELECT DISTINCT  s.Vchcode,  s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice  FROM Retailbilldata S   " + strdetail3);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'   ");
            str.AppendLine("  ) a   ");
            // Branch ids starting with "00001" look up the CKCB price row stored under an empty
            // branch id.
            str.AppendLine("  left JOIN  ( SELECT ptypeid,price,branchid FROM ptypeprice WHERE PriceTypeId='CKCB'    ) b ON a.ptypeid=b.ptypeid AND b.branchid=(CASE WHEN LEFT(a.branchid,5)='00001' THEN '' ELSE a.branchid END)   ");
            str.AppendLine("  ) T " + Wbtemp + Wetemp);
            // The three branches split rows by sign. Sales are qty < 0 with ifSupply 0, supply is
            // qty < 0 with ifSupply 1, and returns are qty > 0. Rows with qty 0 fall into none of
            // them.
            str.AppendLine("  WHERE     qty < 0 AND ifSupply = 0   AND  " + "t.BTypeID LIKE '" + BTypeID_ + "%' AND t.EtypeId LIKE '" + ETypeID + "%' " + strDtypeWert + BranchTempID + tstr1);
            str.AppendLine("  GROUP BY  ptypeid, vchtype " + strdetail8);
            str.AppendLine("  UNION ALL ");
            str.AppendLine("  SELECT    Ptypeid, --     补货数量 ");
            str.AppendLine("  0 AS [Qty], 0 AS STotal, 0 AS [TQty], 0 AS TTotal, 0 AS BQty, 0 AS BTotal, ");
            str.AppendLine("  SUM(ISNULL(SupplyQty, 0)) AS SupplyQty, SUM(ISNULL(CostTotal, 0)) AS CostTotal, ");
            str.AppendLine("  SUM(ISNULL(SaleMoney, 0)) AS SaleMoney, SUM(ISNULL(Taxtotal, 0)) AS Taxtotal, ");
            str.AppendLine("  SUM(ISNULL(total, 0)) AS total, SUM(ISNULL(BargainTotal, 0)) AS BargainTotal " + strdetail8);
            str.AppendLine("  FROM        (SELECT   a.BtypeId" + strdetail5 + ",a.EtypeId,a.KtypeId,a.Dtypeid,a.BranchId, a.Ptypeid,  (a.[qty]) AS [Qty],  a.[BargainTotal] AS STotal,  (a.[qty]) AS [TQty],  (a.[BargainTotal]) AS TTotal,  0 AS BQty,  0 AS BTotal,  (a.[qty]) AS SupplyQty,  ");
            str.AppendLine("  CASE WHEN ''='CKCB' THEN a.qty*b.price ELSE (a.CostTotal) END AS CostTotal,  (a.[BargainTotal]) AS SaleMoney,  (a.[taxtotal]) AS Taxtotal,   ");
            str.AppendLine("  (a.[total]) AS total,  (a.bargaintotal) AS BargainTotal,  IfSupply,  a.vchtype  FROM       ");
            str.AppendLine(" ( SELECT DISTINCT  s.Vchcode, s.BtypeId " + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   FROM salebilldata S  " + strdetail);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'    ");
            str.AppendLine("  UNION ALL  ");
            str.AppendLine("  SELECT DISTINCT  s.Vchcode, s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,CAST(CASE WHEN cc.CostPrice IS NULL THEN ee.CostPrice ELSE cc.costprice END  ");
            str.AppendLine("  AS NUMERIC(24,10))*CAST(b.Qty AS NUMERIC(24,10)) AS costtotal,b.taxtotal, b.total,s.retailprice  FROM dbo.CommStockBillData S    ");
            str.AppendLine("  LEFT JOIN CommStockBillData cc ON s.OrdDlyorder=cc.DlyOrder and s.OrdVchcode=cc.vchcode  LEFT JOIN dbo.IniCommStockBillData ee ON s.OrdDlyorder=ee.DlyOrder and s.OrdVchcode=ee.vchcode  " + strdetail1);
            str.AppendLine("   WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F' AND s.Vchtype = 172   ");
            str.AppendLine("  UNION ALL   ");
            str.AppendLine("  SELECT DISTINCT  s.Vchcode, s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   FROM Sendbilldata S   " + strdetail2);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.vchtype IN(222, 224,232,234)  AND s.redold = 'F'   ");
            str.AppendLine("  UNION ALL   ");
            str.AppendLine("  SELECT DISTINCT  s.Vchcode, s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   FROM Retailbilldata S   " + strdetail3);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'   ");
            str.AppendLine("  ) a ");
            str.AppendLine("  left JOIN  ( SELECT ptypeid,price,branchid FROM ptypeprice WHERE PriceTypeId='CKCB'    ) b ON a.ptypeid=b.ptypeid  ");
            str.AppendLine(" AND b.branchid=(CASE WHEN LEFT(a.branchid,5)='00001' THEN '' ELSE a.branchid END)   ");
            str.AppendLine("  ) T " + Wbtemp + Wetemp);
            str.AppendLine("  WHERE     qty < 0 AND ifSupply = 1    AND  " + "t.BTypeID LIKE '" + BTypeID_ + "%' AND t.EtypeId LIKE '" + ETypeID + "%' " + strDtypeWert + BranchTempID + tstr1);
            str.AppendLine("  GROUP BY  ptypeid, vchtype " + strdetail8);
            str.AppendLine("  UNION ALL ");
            str.AppendLine("  SELECT    Ptypeid,  --退货数量 ");
            str.AppendLine("   0 AS [Qty], 0 AS STOtal, ");
            str.AppendLine("   SUM(ISNULL([TQty], 0)) AS [TQty],  SUM(ISNULL(TTotal, 0)) AS TTotal, ");
            str.AppendLine("   0 AS BQty, 0 AS BTotal, 0 AS SupplyQty,   ");
            str.AppendLine("   SUM(ISNULL(CostTotal, 0)) AS CostTotal, SUM(ISNULL(SaleMoney, 0)) AS SaleMoney, ");
            str.AppendLine("    SUM(ISNULL(Taxtotal, 0)) AS Taxtotal,   ");
            str.AppendLine("     SUM(ISNULL(total, 0)) AS total, SUM(ISNULL(BargainTotal, 0)) AS BargainTotal " + strdetail8);
            str.AppendLine("    FROM        (SELECT    a.BtypeId" + strdetail5 + ",a.EtypeId,a.KtypeId,a.Dtypeid,a.BranchId,a.Ptypeid,  (a.[qty]) AS [Qty],  a.[BargainTotal] AS STotal,   ");
            str.AppendLine("   (a.[qty]) AS [TQty],  (a.[BargainTotal]) AS TTotal,  0 AS BQty,  0 AS BTotal,  (a.[qty]) AS SupplyQty,  ");
            str.AppendLine(" CASE WHEN ''='CKCB' THEN a.qty*b.price ELSE (a.CostTotal) END AS CostTotal,  (a.[BargainTotal]) AS SaleMoney,  (a.[taxtotal]) AS Taxtotal,   ");
            str.AppendLine("  (a.[total]) AS total,  (a.bargaintotal) AS BargainTotal,  IfSupply,  a.vchtype  FROM       ");
            str.AppendLine("  ( SELECT DISTINCT  s.Vchcode, s.BtypeId " + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   FROM salebilldata S  " + strdetail);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'    ");
            str.AppendLine("  UNION ALL  ");
            str.AppendLine("  SELECT DISTINCT  s.Vchcode, s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,CAST(CASE WHEN cc.CostPrice IS NULL THEN ee.CostPrice ELSE cc.costprice END  ");
            str.AppendLine("  AS NUMERIC(24,10))*CAST(b.Qty AS NUMERIC(24,10)) AS costtotal,b.taxtotal, b.total,s.retailprice  FROM dbo.CommStockBillData S    ");
            str.AppendLine("  LEFT JOIN CommStockBillData cc ON s.OrdDlyorder=cc.DlyOrder and s.OrdVchcode=cc.vchcode  LEFT JOIN dbo.IniCommStockBillData ee ON s.OrdDlyorder=ee.DlyOrder and s.OrdVchcode=ee.vchcode  " + strdetail1);
            str.AppendLine("   WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F' AND s.Vchtype = 172   ");
            str.AppendLine("  UNION ALL   ");
            str.AppendLine("  SELECT DISTINCT  s.Vchcode, s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   FROM Sendbilldata S   " + strdetail2);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.vchtype IN(222, 224,232,234)  AND s.redold = 'F'   ");
            str.AppendLine("  UNION ALL   ");
            str.AppendLine("  SELECT DISTINCT  s.Vchcode, s.BtypeId" + groupstr + ",s.EtypeId,s.KtypeId,Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply, b.qty,b.bargaintotal,b.costtotal,b.taxtotal,b.total,s.retailprice   FROM Retailbilldata S   " + strdetail3);
            str.AppendLine("  WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + "' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'   ");
            str.AppendLine("  ) a ");
            str.AppendLine("   left JOIN  ( SELECT ptypeid,price,branchid FROM ptypeprice WHERE PriceTypeId='CKCB'    ) b ON a.ptypeid=b.ptypeid  ");
            str.AppendLine("   ) T " + Wbtemp + Wetemp);
            str.AppendLine("  WHERE     qty > 0    AND  " + "t.BTypeID LIKE '" + BTypeID_ + "%' AND t.EtypeId LIKE '" + ETypeID + "%' " + BranchTempID + tstr1 + " GROUP BY  ptypeid, vchtype " + strdetail8);
            str.AppendLine(" ) C    ");
            // Rolls the sale, supply and return rows up to the truncated child code.
            str.AppendLine(" GROUP BY SUBSTRING(ptypeid, 1,len('" + PTypeID_ + "')+" + j + ")   " + strdetail8);
            str.AppendLine("  ) Salebill  ");
            str.AppendLine("  ) p ON p.typeid=b.typeid  " + strdetail11 + strdetail9);
            // Same rule as the purchase report: direct children of PTypeID_, or PTypeID_ itself
            // when it has no children.
            str.AppendLine(" WHERE (b.ParID ='" + PTypeID_ + "' Or (b.TypeID='" + PTypeID_ + "'  and b.Sonnum='0'))");
            str.AppendLine(" GROUP BY b.TypeID,b.ParID ,b.Sonnum , b.UserCode ,b.FullName,b.Unit1 " + strdetail10);
            // The outer "select * from ( ) z" lets the non-zero filter and ORDER BY refer to the
            // output aliases Qty, Total and PTypeID_.
            str.AppendLine(" ) z " + strNotZero + strOrderBy);
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(str.ToString()).Tables[0];
            return dt;
        }

        /// <summary>
        /// 销售明细销售
        /// </summary>
        /// <param name="DbName">账套</param>
        /// <param name="SortID">排序方式</param>
        /// <param name="STypeID_">门店</param>
        /// <param name="BeginDate">起始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="KTypeID_">仓库</param>
        /// <param name="PTypeID_">类型</param>
        /// <param name="ETypeID">营业员</param>
        /// <param name="BTypeID_">往来单位</param>
        /// <param name="UserId">操作员</param>
        /// <param name="PNum">大类权限</param>
        /// <param name="BNum">往来单位权限</param>
        /// <param name="ENum">营业员权限</param>
        /// <param name="NotZreo">非零过滤</param>
        /// <param name="DTypeID">营业部</param>
        /// <returns>数据表</returns>
        public override DataTable GetSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate,
                string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum,
                string ENum, int NotZreo, string DTypeID)
        {
            //getUserPower
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // PNum, BNum and ENum are parameters here and are passed by reference, so the branches
            // below read whatever getUserPower leaves in them, not what the caller sent.
            UserId = EscapeSqlLiteral(UserId);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            DTypeID = EscapeSqlLiteral(DTypeID);
            DataTable dt = new DataTable();
            StringBuilder str = new StringBuilder();

            string strorderby = "";
            string strselect = "";
            string strfrom = "";
            string strwhere = "";
            string strRight = "";
            string strPTypetemp = "";
            string strBTypetemp = "";
            string strKTypetemp = "";

            string temp1 = "";
            string temp5 = string.Empty;

            // temp5 collects the Etypeid conditions for W and wb and goes into the WHERE, because
            // these join ON clauses carry no user filter. Without it, right rows of every user
            // would join, and one line would repeat once per user holding that right.
            if (UserId == "00000")
            {
                strselect = " PType P ";
                strRight = " ,BType BT ";
            }
            else
            {
                if (PNum == "1")
                {
                    strselect = " PType P ";

                    strPTypetemp = " ";

                }
                else
                {
                    strselect = " Belrator_PRight W left join PType P on W.RightID=P.typeId";
                    strPTypetemp = "AND B.PTypeID=w.rightid ";
                    temp5 = "  and w.Etypeid='" + UserId + "'";

                }

                if (BNum == "1")
                {
                    strRight = " ,BType BT ";
                    strBTypetemp = "";

                }
                else
                {
                    strRight = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID  ";
                    strBTypetemp = " and A.BTypeID=wb.RightID";
                    temp5 = temp5 + " and wb.Etypeid='" + UserId + "' ";

                }

                if (KNum == "1")//不按仓库权限过滤
                {
                    temp1 = "   ";
                    strKTypetemp = "";
                }
                else
                {
                    // The wK.Etypeid condition sits in the WHERE, so lines whose warehouse has no
                    // matching right row are dropped, just as an inner join would drop them.
                    temp1 = "  LEFT JOIN Belrator_KRight wK  ON  A.KtypeId=wK.RightID  ";
                    strKTypetemp = strKTypetemp + " and wK.Etypeid='" + UserId + "' ";
                }

            }

            //非零过滤
            string strNotZero = "";
            if (NotZreo == 1)
            {
                strNotZero = " where  a.Qty<>'0' ";
            }

            //部门
            string strDtypeWert = string.Empty;
            if (!string.IsNullOrEmpty(DTypeID) && DTypeID != "00000")
            {
                strDtypeWert = " And  A.Dtypeid='" + DTypeID + "'   ";

            }

            str.Append("SELECT * FROM (  ");
            str.Append(" Select CONVERT(varchar(10),A.Date,121) AS BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            str.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            // Quantities and money are negated so the stored values come out positive, e.g. −3
            // gives 3.00.
            str.Append(" Cast(SUM(-c.Qty) as decimal(18,2))  as Qty,     ");
            // Zero quantity gives '0'. Otherwise whole prices show two decimals and the rest one,
            // e.g. 40 gives "40.00" and 12.35 gives "12.4".
            str.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/NULLIF(sum(-B.qty),0) as int)=sum(-B.SaleMoney)/NULLIF(sum(-B.qty),0) THEN Cast(Cast(sum(-B.SaleMoney)/NULLIF(sum(-B.qty),0) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/NULLIF(sum(-B.qty),0) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            // MTotal = −ΣDiscountTotal + ΣCostTotal. MlRate = MTotal / Σ(−SaleMoney) × 100. For
            // example, 40 / 120 × 100 gives 33.33. A zero money sum gives a NULL rate through
            // NULLIF.
            str.Append(" Cast(sum(-c.SaleMoney)  as decimal(18,2)) as Total ,-Sum(B.DiscountTotal)+SUM(B.CostTotal) MTotal ,cast((-Sum(B.DiscountTotal)+SUM(B.CostTotal))/(NULLIF(sum(-c.SaleMoney),0) )*100 as dec(18,2))   AS MlRate       ");
            str.Append(" From Dlyndx A " + temp1 + ",DlyData B,DlyDataDetail C,Color D,Size E ," + strselect + strRight + "  " + strfrom);
            str.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224'  Or A.vchtype='100') and A.Redold='F' and A.Draft='2'    " + strwhere);
            str.Append(" and  B.PTypeID=P.TypeID " + strDtypeWert + strKTypetemp + strPTypetemp + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            str.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + strBTypetemp);
            str.Append(" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' ");
            str.Append(" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   " + temp5);
            // BranchId is an exact match here, while the other codes are prefix matches.
            str.Append("  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%' and A.BranchId='" + STypeID_ + "'   ");
            // Grouping uses the full A.Date value, while BillDate shows only its first 10
            // characters in style 121 (yyyy-mm-dd).
            str.Append(" GROUP BY  A.Date,BT.TypeId ,BT.UserCode ,BT.FullName ,P.TypeID,P.UserCode,P.FullName, ");
            str.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name " + strorderby);

            // The wrapper lets the non-zero filter use the alias Qty. Rows are always ordered by
            // product, colour and size.
            str.Append("  )a " + strNotZero + " order by PTypeID_,ColorID,SizeID ");




            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(str.ToString()).Tables[0];

            return dt;
        }
        #endregion
        #endregion
    }
}
