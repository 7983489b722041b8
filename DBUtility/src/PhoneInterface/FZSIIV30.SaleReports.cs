/*
 * Builds and runs the SQL for clothing sales and stock reports, returning each result as a
 * DataTable; GetStockARTotalReport returns an empty table. Each of the other four reports first
 * calls getUserPower to reload the caller's permission flags, passes text arguments through
 * SqlText, and then concatenates sort, zero-quantity, filter and permission fragments into one
 * query string. A permission fragment either leaves a table unrestricted when its flag is "1" or
 * joins a Belrator_*Right table on the user's id. In the category report and both stock reports,
 * the user id "00000" skips these permission checks.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 服装SIIV30
    /// </summary>
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 销售分类汇总表
        /// </summary>
        public override DataTable GetPTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KNum, int NotZreo, string GroupID)
        {
            // PNum, BNum, KNum and ENum, which are tested below, are overwritten from the Employee
            // row of UserId. The passed-in BNum, KNum and ENum only survive when no such row
            // exists.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string Get_TypeID = "";
            getTypeidByLid(DbName, UserId,ref Get_TypeID);
            // Each text value that later lands inside a quoted literal is quoted once here. SortID
            // and GroupID are only compared, and j is an int.
            UserId = SqlText(UserId);
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            KTypeID_ = SqlText(KTypeID_);
            PTypeID_ = SqlText(PTypeID_);
            ETypeID = SqlText(ETypeID);
            BTypeID_ = SqlText(BTypeID_);
            DTypeID_ = SqlText(DTypeID_);
            Get_TypeID = SqlText(Get_TypeID);
            string Sorder = "";
            // SortID "1"–"4" sorts by quantity or amount. A null SortID sorts by the Porder of
            // each row's category. Any other non-null value leaves Sorder empty, so the result has
            // no ORDER BY.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    //销售降序
                    Sorder = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    //销售升序
                    Sorder = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    //降序 金额
                    Sorder = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    //升序 金额
                    Sorder = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
            }
            else
            {
                Sorder = "  ORDER BY (SELECT Porder FROM PType WHERE TypeID = z.PTypeID_)  ";
            }
            //品牌权限
            string ptyperole = "";
            string entype = "";
            string brandsql = "";
            // For "00000", entype and brandsql stay empty and the category list is the whole ptype
            // table.
            if (UserId == "00000")
            {
                ptyperole = " ptype P  ";
            }
            else
            {
                #region 是否控制职员权限
                // When employee control is on, the inner join keeps only documents whose EtypeId
                // is a RightID granted to this user in Belrator_ERight.
                if (ENum == "1")
                {//不控制

                }
                else
                {//控制

                    entype = " inner join Belrator_ERight WE    on WE.RightID=A.EtypeId  and WE.Etypeid='" + UserId + "' ";
                }
                #endregion 
             

                #region 是否控制品牌权限
                if (PNum == "1")
                {//不控制
                    ptyperole = " ptype P  ";
                }
                else
                {//控制
                    // With product control on, rows start from the rights table, so only
                    // categories listed in Belrator_PRight appear.
                    ptyperole = "Belrator_PRight Wp LEFT JOIN  PType P on Wp.RightID=P.typeId and wp.Etypeid='" + UserId + "' ";
                }
                #endregion

                #region 是否控制往来单位权限

                // Same pattern for trading units: documents only count when their BTypeID is
                // listed for this user in Belrator_BRight.
                if (BNum == "1")
                {//不控制

                }
                else
                {//控制

                    brandsql = brandsql + "    inner join Belrator_BRight w on  w.RightID=A.BTypeID   and w.Etypeid='" + UserId + "'";
                }
                #endregion
            }

            string zero = "";
            // Applied to the outer query. It also hides categories that had no sales, because
            // ISNULL turns their missing qty into 0.
            if (NotZreo == 1)//是否数量为0显示
            {
                zero = "  where Qty<>'0'  ";
            }

            string typeflag = "";
            // An empty DTypeID_ or "00000" adds no filter on B.Dtypeid.
            if (!string.IsNullOrEmpty(DTypeID_) && DTypeID_ != "00000")
            {
                typeflag = " and B.Dtypeid ='" + DTypeID_ + "'  ";
            }

            string groupselect = "  ";
            string cond = "  ";
            string join1 = "";
            string join2 = "";
            string groupby = "";
            // GroupID splits each category row further. "1" splits by color, "2" by size and "3"
            // by both. groupselect adds columns to the inner select, cond adds them to its GROUP
            // BY, and join1/join2 fetch the names. groupby exposes them in the outer select. Any
            // other value keeps one row per category.
            if (!string.IsNullOrEmpty(GroupID))
            {
                if (GroupID == "1")//按颜色
                {
                    groupselect = " ,c.ColorID	,DC.Name ColorName";
                    cond = "  ,c.ColorID	,DC.Name ";
                    join1 = "  LEFT  JOIN Color DC ON  c.Colorid=DC.Colorid ";
                    groupby = ",b.Colorid,b.ColorName";
                }
                else if (GroupID == "2")
                {
                    groupselect = " ,c.SizeID ,	DS.Name SizeName ";
                    cond = " ,c.SizeID ,	DS.Name";
                    join2 = " LEFT  JOIN SIZE DS ON  DS.SizeID=c.SizeID ";
                    groupby = "   ,b.SizeID,b.SizeName";
                }
                else if (GroupID == "3")
                {
                    groupselect = " ,c.SizeID,c.ColorID	,DC.Name ColorName ,	DS.Name SizeName ";
                    cond = " ,c.SizeID,c.ColorID	,DC.Name ,	DS.Name";
                    join1 = "  LEFT  JOIN Color DC ON  c.Colorid=DC.Colorid ";
                    join2 = " LEFT  JOIN SIZE DS ON  DS.SizeID=c.SizeID ";
                    groupby = ",B.SizeId,B.SizeName,B.ColorName,B.ColorID ";
                }

            }
            sb = new StringBuilder();
            #region SQL
            sb.AppendLine(" select * from (SELECT  p.TypeID AS PTypeID_,p.ParID as ParID,p.Sonnum as Sonnum, p.UserCode as PTypeCode,p.FullName as PTypeName,p.Unit1 as Unit,  ");
            // Net quantity is sold minus returns of both kinds plus supply sales. For example, Qty
            // 10, TQty 2, BQty 1 and SupplyQty 3 give 10.
            sb.AppendLine(" ISNULL(CAST(qty AS INT ),0) - ISNULL(CAST(Tqty AS INT ),0) - ISNULL(CAST(Bqty AS INT ),0) + ISNULL(CAST(SupplyQty AS INT ), 0) AS qty, ");
            sb.AppendLine(" ISNULL(CAST(SaleMoney AS decimal(18,2)),0) AS Total, ");
            sb.AppendLine(" ISNULL(CAST(CostTotal AS decimal(18,2)),0) AS CostTotal, ");
            sb.AppendLine(" ISNULL(CAST(SaleMoney AS decimal(18,2)),0) - ISNULL(CAST(CostTotal AS decimal(18,2)),0) AS MTotal, ");
            // NULLIF turns a zero net quantity into NULL, so Price becomes NULL instead of raising
            // a divide-by-zero error.
            sb.AppendLine("  CAST(  ISNULL(CAST(SaleMoney AS decimal(18,2)),0)/NULLIF(    ISNULL(CAST(qty AS INT ),0) - ISNULL(CAST(Tqty AS INT ),0)  ");
            sb.AppendLine("  - ISNULL(CAST(Bqty AS INT ),0) + ISNULL(CAST(SupplyQty AS INT ), 0),0)  AS DECIMAL(18,2)) AS Price, ");
            // Gross-margin text. For example, Total 200 and BargainTotal 150 give
            // (200-150)/200*100 = "25.00%". A zero Total gives "0.00%".
            sb.AppendLine(" CAST(CAST(( CASE WHEN ISNULL(Total,0) = 0.00 THEN 0.00 ");
            sb.AppendLine("  ELSE (ISNULL(Total,0) - ISNULL(BargainTotal,0))/ ISNULL(Total,0) END * 100 ) AS NUMERIC(24, 2)) AS VARCHAR(30)) + '%' AS RLrate " + groupby);
            sb.AppendLine(" FROM  " + ptyperole);
          
            sb.AppendLine(" LEFT JOIN (SELECT	DISTINCT SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ") AS ptypeid" + groupselect);
            // Sale lines are stored with negative qty and amounts. The leading minus makes the
            // sums positive, and the ifSupply flag splits ordinary sales from supply sales.
            sb.AppendLine(" , -SUM(CASE WHEN c.qty < 0 AND b.ifSupply = 0 then c.[qty] ELSE 0 end) AS Qty, ");
            // Positive quantities count as returns, split into TQty and BQty by BarTerType 0 or 1.
            sb.AppendLine(" SUM(CASE WHEN ( a.BarTerType = 0) AND c.Qty > 0 THEN c.qty ELSE 0 END) AS TQty, ");
            sb.AppendLine(" SUM(CASE WHEN ( a.BarTerType = 1) AND c.Qty > 0 THEN c.qty ELSE 0 END) AS BQty,	 ");
            sb.AppendLine(" -SUM(CASE WHEN c.qty < 0 AND b.ifSupply = 1 then c.[qty] ELSE 0 end) AS SupplyQty,	 ");
            sb.AppendLine(" -SUM(ISNULL(c.CostTotal, 0)) AS CostTotal, ");
            sb.AppendLine(" -SUM(ISNULL(c.[BargainTotal], 0)) AS SaleMoney, ");
            sb.AppendLine(" -SUM(ISNULL(c.[total], 0)) AS total, ");
            sb.AppendLine(" -SUM(ISNULL(c.bargaintotal, 0)) AS BargainTotal	 ");
            sb.AppendLine(" FROM dbo.DlyNdx a   ");
            sb.AppendLine(" INNER JOIN dbo.DlyData b	ON b.Vchcode = a.Vchcode        ");
            // entype and brandsql add the employee and trading-unit permission joins; join1/join2
            // add the color and size names when GroupID asks for them.
            sb.AppendLine(" INNER JOIN dbo.dlydatadetail c ON b.dlyorder = c.dlyorder  " + entype + brandsql + join1 + join2);
            // Only rows whose warehouse appears in the KtypeId list returned by
            // FN_GetStockListOfBranch for the login's stock TypeID and KTypeID_ pass.
            sb.AppendLine(" INNER JOIN (SELECT  KtypeId FROM  FN_GetStockListOfBranch('" + Get_TypeID+"', '00001', '"+KTypeID_+"') ) Filterk ON b.ktypeId = Filterk.KtypeId  ");
            // The date range is applied to both the index row and the data row, with inclusive
            // bounds.
            sb.AppendLine(" WHERE a.[date] BETWEEN '" + BeginDate + "' AND '" + EndDate + "' ");
            sb.AppendLine(" AND b.[date] BETWEEN '" + BeginDate + "' AND '" + EndDate + "' ");
            sb.AppendLine(" AND b.BillType = 2 AND b.redold = 'F' " + typeflag);
            // The id filters are prefix matches, so an empty id becomes '%' and matches every
            // non-null value.
            sb.AppendLine(" AND a.EtypeId like '" + ETypeID + "%' AND a.KtypeId like  '" + KTypeID_ + "%' ");
            sb.AppendLine(" AND b.KtypeId like '" + KTypeID_ + "%' AND b.EtypeId like '" + ETypeID + "%' ");
            sb.AppendLine(" AND b.BtypeId like '" + BTypeID_ + "%' ");
            // Rows of vchtype 222 or 224 are kept only when usedtype is 1.
            sb.AppendLine(" AND (b.usedtype = 1 OR b.vchtype NOT IN (222, 224)) ");
            sb.AppendLine(" GROUP BY SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ") " + cond + ") b ON p.typeid = b.PtypeID ");
            // Keeps the direct children of PTypeID_, plus PTypeID_ itself when it has no children
            // (Sonnum '0'). Categories without sales still appear through the left join.
            sb.AppendLine(" WHERE  (p.ParID ='" + PTypeID_ + "' Or (p.TypeID='" + PTypeID_ + "'  and p.Sonnum='0')) ) z" + zero + Sorder);
           

            #endregion
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            return dt;
        }

        public override DataTable GetSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum, int NotZreo, string DTypeID)
        {
            // Overwrites the passed-in PNum, BNum and ENum from the Employee row of UserId when
            // one exists. This report has no "00000" bypass.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string jihe = "";
            string inner = "";
            string entype = "";
            string brandsql = "";
            // PT and Bt become table entries in a comma-separated FROM list, so Bt starts with a
            // comma.
            string PT, Bt;
            string bt_ptypeid = string.Empty;//不限制品牌时无条件 限制品牌时加条件
            UserId = SqlText(UserId);
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            KTypeID_ = SqlText(KTypeID_);
            PTypeID_ = SqlText(PTypeID_);
            ETypeID = SqlText(ETypeID);
            BTypeID_ = SqlText(BTypeID_);
            DTypeID = SqlText(DTypeID);
            #region 是否控制品牌权限
            if (PNum == "1")
            {
                //不控制
                PT = " PType p ";
                bt_ptypeid = " ";
            }
            else
            {//控制
                // bt_ptypeid ties each DlyData product to a right row, so only lines for products
                // granted to this user remain.
                PT = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + "'";
                bt_ptypeid = "AND B.PTypeID=w.rightid";
            }
            #endregion

            #region 是否控制往来单位权限
            if (BNum == "1")
            {//不做控制
                Bt = "  ,BType BT";
                brandsql = "";
            }
            else
            {//做控制
                // brandsql in the WHERE clause requires the document's unit to be a granted
                // RightID, which turns the left join into a filter.
                Bt = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + UserId + "' ";
                brandsql = " and A.BTypeID=wb.RightID ";
            }
            #endregion

            string zero = "";
            if (NotZreo == 1)//是否数量为0显示
            {
                // Drops result rows whose summed quantity is zero.
                zero = " where  a.Qty<>'0' ";
            }
            string typeflag = "";
            if (!string.IsNullOrEmpty(DTypeID) && DTypeID != "00000")
            {
                typeflag = " And  A.Dtypeid='" + DTypeID + "'   ";
            }
            sb.Append("SELECT * FROM (  ");
            sb.Append(" Select CONVERT(varchar(10),A.Date,121) AS BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            sb.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            sb.Append(" Cast(SUM(-c.Qty) as decimal(18,2))  as Qty,     ");
            // Average price as text. Zero quantity gives '0', a whole ratio keeps two decimals and
            // any other ratio keeps one. For example, 300/3 gives "100.00" and 250/3 gives "83.3".
            sb.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            // MTotal is the cost sum minus the discount sum. MlRate expresses it as a percentage
            // of the sales total and is 0 when sales are zero.
            sb.Append(" Cast(sum(-c.SaleMoney)  as decimal(18,2)) as Total,-Sum(B.DiscountTotal)+SUM(B.CostTotal) MTotal,CASE WHEN sum(-c.SaleMoney) =0 THEN 0 ELSE  cast((-Sum(B.DiscountTotal)+SUM(B.CostTotal))/(sum(-c.SaleMoney) )*100 as dec(18,2))  end AS  MlRate         ");
            // Uses old-style comma joins, so every join condition lives in the WHERE clause. jihe,
            // inner and entype are never set and add nothing.
            sb.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E," + PT + Bt + "  " + jihe);
            // Only the listed vchtypes count, and only rows with Redold 'F' and Draft '2'.
            sb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' Or A.vchtype='100') and A.Redold='F' and A.Draft='2'    ");
            sb.Append(" and  B.PTypeID=P.TypeID " + typeflag + bt_ptypeid + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + entype);
            // Inner matches on Color and Size drop detail lines whose color or size ids have no
            // entry in those tables.
            sb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + brandsql + "  ");
            sb.Append(" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' ");
            // Prefix LIKE filters; empty ids match every non-null value.
            sb.Append(" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   ");
            sb.Append("  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'    ");
            // Produces one row per trading unit, product, color, size and document date.
            sb.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            sb.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,a.Date,BT.TypeId,BT.UserCode,BT.FullName " + inner);
            // Sorts by product, then color, then size.
            sb.Append("  )a " + zero + " order by PTypeID_,ColorID,SizeID ");
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            return dt;
        }

        public override DataTable GetStockAreaReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string KNum, string LoginID, string CargoID, string ColorID, string SizeID)
        {
            // Only KNum is tested afterwards; it is reloaded from the Employee row of LoginID.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            LoginID = SqlText(LoginID);
            KTypeID_ = SqlText(KTypeID_);
            PTypeID_ = SqlText(PTypeID_);
            string sortcondition = "";
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    //库存量降序
                    sortcondition = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    //库存量升序
                    sortcondition = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    //库存金额降序
                    sortcondition = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    //库存金额升序
                    sortcondition = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    //均价降序
                    sortcondition = " order by cast(Price as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    //均价升序
                    sortcondition = " order by cast(Price as DECIMAL(10,2)) asc  ";
                }
            }
            #region SQL
            string sqlcond = "";
            // Keeps products under the PTypeID_ prefix, both children of matching parents and
            // matching leaf products.
            if (!string.IsNullOrEmpty(PTypeID_))
            {
                sqlcond = sqlcond + " and (P.ParID like '" + PTypeID_ + "%'  Or (P.TypeID like '" + PTypeID_ + "%' and P.sonnum='0')) ";
            }
            if (!string.IsNullOrEmpty(ColorID))
            {
                // SqlInList quotes each comma-separated id for the IN list; numeric ids stay bare.
                sqlcond = sqlcond + " and pc.ColorID in(" + SqlInList(ColorID) + ")";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                sqlcond = sqlcond + " and ps.SizeID in(" + SqlInList(SizeID) + ")";
            }
            //品牌权限
            string kper = "";
            string kab = "";
            string entype = "";
            string brandsql = "";
            // For "00000", no warehouse restriction is added. kper and brandsql stay empty in
            // every branch.
            if (LoginID == "00000")
            {
                kper = "  ";
                entype = "   ";
            }
            else
            {
                #region 是否控制库房权限
                if (KNum == "1")
                {//不控制
                    entype = "     ";
                }
                else
                {//控制
                    entype = "   left join   Belrator_KRight WK  on  Wk.RightID=gs.ktypeid  ";
                    // Placed in the WHERE clause, so the left join to Belrator_KRight acts as a
                    // filter. Only warehouses granted to the login remain.
                    kab = "   and WK.Etypeid='" + LoginID + "'  ";
                }
                
                #endregion
            }
            #endregion

            sb.Append("  Select * from ( ");
            sb.Append("  Select    stock.TypeID  KTypeID_,stock.FullName KTypeName,Cast(sum(gss.total)  as decimal(18,2)) Total,   Cast(sum(gss.Qty)  as decimal(18,2))  Qty, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit,    ");
            // The zero test sums quantities cast to int, while the division uses five decimals.
            // For example, a total of 90 over a quantity of 3 gives 30.
            sb.Append("  CASE WHEN sum(CAST(gss.Qty AS int))=0 THEN '0' ELSE  sum( CAST(gss.Total  as decimal(18,5)) ) /sum(Cast(gss.qty  as decimal(18,5)))end    as Price,   ");
            // RetailPrice as text: two decimals when it is a whole number, otherwise one.
            sb.Append("  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,2)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,1)) as varchar(20)) END  as RetailPrice,   ");
            // AveTotal is stock quantity times retail price, formatted the same way. For example,
            // 4 × 25 gives "100.00".
            sb.Append("  CASE WHEN Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,1)) as varchar(20)) END as  AveTotal     ");

            sb.Append("  From Color c,Size s,PtypeSize ps,  PtypeColor Pc , PType P  " + kper + " ,GoodsStocks gs  " + entype + ", Goodsstockdetail gss ,stock     ");
            // A stock row only counts when its color and size are also registered for that product
            // in PtypeColor and PtypeSize.
            sb.Append("  Where  stock.TypeID=gs.KtypeId AND P.Deleted='0' and gss.orderid=gs.orderid and  ps.SizeID=gss.SizeID and pc.ColorID=gss.ColorID and gs.ptypeid=p.typeid and gs.KTypeID   like '" + KTypeID_ + "%'   " + kab + brandsql);
            sb.Append("  and pc.PtypeID=p.TypeID and ps.PtypeID=p.TypeID and pc.ColorID=c.ColorID and ps.SizeID=s.SizeId  " + sqlcond + "       group by  stock.TypeID   ,stock.FullName  , P.TypeID  ,P.ParID ,P.sonnum  ,p.UserCode  ,P.FullName  ,s.SizeId,c.ColorID,c.Name  ,s.Name  , P.Unit1  ,p.RetailPrice  ) a " + (sortcondition == "" ? " order by  KTypeID_ ,ColorID " : sortcondition));
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            return dt;
        }

        public override DataTable GetStockARTotalReport(string DbName, string stypeid, string KTypeID_, string Loginid)
        {
            // Returns a new table with no columns or rows; all arguments are ignored.
            DataTable dt = new DataTable();
            return dt;
        }

        public override DataTable GetStockMXReport(string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_)
        {
            // Reloads the passed-in PNum and KNum from the Employee row of LoginID when one
            // exists.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            string PTypeflag = "";
            StringBuilder sb = new StringBuilder();
            LoginID = SqlText(LoginID);
            KTypeID_ = SqlText(KTypeID_);
            PTypeID_ = SqlText(PTypeID_);
            ColorID = SqlText(ColorID);
            SizeID = SqlText(SizeID);
            // An empty or "00000" PTypeID_ adds no product filter.
            if (!string.IsNullOrEmpty(PTypeID_) && PTypeID_ != "00000")
            {
                PTypeflag = PTypeflag + " and (P.ParID like '" + PTypeID_ + "%'  Or (P.TypeID like '" + PTypeID_ + "%' and P.sonnum='0')) ";
            }

            // Color and size are single exact ids here, unlike the IN lists in GetStockAreaReport.
            if (!string.IsNullOrEmpty(ColorID))
            {
                PTypeflag = PTypeflag + " and c.colorid='" + ColorID + "' ";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                PTypeflag = PTypeflag + " and s.sizeid='" + SizeID + "' ";
            }
            if (!string.IsNullOrEmpty(KTypeID_))
            {
                PTypeflag = PTypeflag + " and gs.KTypeID   like '" + KTypeID_ + "%'  ";
            }
            //功能权限
            string brand = "";
            string kper = "";
            string kab = "";
            string brandsql = "";
            if (LoginID == "00000")
            {
                brand = "  ";
                kper = "   ";
            }
            else
            {
                // As in GetStockAreaReport, the permission table is left-joined and then filtered
                // on Etypeid in WHERE, so only granted products and warehouses remain.
                if (PNum == "1")
                {//不控制
                    brand = "  ";
                }
                else
                {//控制
                    brand = "   left join   Belrator_PRight Wp  on  Wp.RightID=p.typeid   ";
                    brandsql = " and Wp.Etypeid='" + LoginID + "'  ";
                }
                if (KNum == "1")
                {//不控制
                    kper = "     ";
                }
                else
                {//控制
                    kper = "   left join   Belrator_KRight WK  on  Wk.RightID=gs.ktypeid  ";
                    kab = "   and WK.Etypeid='" + LoginID + "'  ";
                }
            }
            string zero = "";
            if (NotZreo == 1)//是否数量为0显示
            {
                zero = " where a.Qty<>'0'  ";
            }
            sb.Append("  Select * from ( ");
            // ISNULL makes products without stock show Total and Qty as 0 instead of NULL.
            sb.Append("  Select   Cast(sum(ISNULL(gss.total,'0'))  as decimal(18,2)) Total,   Cast(sum(ISNULL(gss.Qty,'0'))  as decimal(18,2))  Qty, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit,    ");
            // Each Total and Qty is cast to one decimal before summing, not the five used in
            // GetStockAreaReport.
            sb.Append("  CASE WHEN sum(CAST(gss.Qty AS int))=0 THEN '0' ELSE  sum( CAST(gss.Total  as decimal(18,1)) ) /sum(Cast(gss.qty  as decimal(18,1)))end    as Price,   ");
            sb.Append("  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,2)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,1)) as varchar(20)) END  as RetailPrice,   ");
            sb.Append("  CASE WHEN Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,1)) as decimal(18,2)) END as  AveTotal     ");

            sb.Append("  From  ptype P " + brand);
            // Colors come from the product's comma-separated coloridlist. Wrapping both sides in
            // commas matches whole ids: for list "1,12", id 1 finds ",1," and id 2 does not match
            // inside ",12,".
            sb.Append(" LEFT JOIN color c ON CHARINDEX(',' + CAST(c.colorid AS VARCHAR) + ',', ',' + p.coloridlist + ',') > 0 ");
            sb.Append(" LEFT JOIN size s ON CHARINDEX(',' + CAST(s.sizeid AS VARCHAR) + ',', ',' + p.sizeidlist + ',') > 0 ");
            // Stock rows whose Ktypeid starts with '00004' are excluded before joining.
            sb.Append(" LEFT JOIN ( SELECT  * FROM    GoodsStocks WHERE   LEFT(Ktypeid, 5) <> '00004') gs ON gs.PtypeID = P.TypeId ");
            // Stock detail joins on both color and size, so each color/size pair of the product
            // gets its own stock figures, or NULL when none exist.
            sb.Append(" LEFT  JOIN goodsStockdetail gss ON gss.orderid = gs.orderid  AND gss.ColorID = c.ColorId  AND gss.SizeID = s.SizeID " + kper);
            // Only leaf products (sonnum 0) that are not deleted are listed.
            sb.Append("  Where  P.Deleted='0'   AND p.sonnum=0  " + PTypeflag + kab + brandsql);
            sb.Append("  group by P.TypeID  ,P.ParID ,P.sonnum  ,p.UserCode  ,P.FullName  ,s.SizeId,c.ColorID,c.Name  ,s.Name  , P.Unit1  ,p.RetailPrice    ");
            sb.Append("  )a  "+zero);
            DataTable dt = new DataTable();
            // This query runs through sql_table with dt passed in, not through Query as the other
            // reports do.
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);

            return dt;
        }
    }
}
