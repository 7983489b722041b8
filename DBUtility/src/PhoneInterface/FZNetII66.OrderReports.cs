using DBUtility.DBManager;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 内网II服务器（66服务器） 客户端API接口控制器
    /// </summary>
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null is returned as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 客户往来汇总表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="STypeID_"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="j"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public override DataTable GetDealersBTypeAPTotalLinearReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId)
        {
            // Values are escaped before they are concatenated into quoted literals. BNum is read
            // as already set on the instance; this method does not call getUserPower.
            STypeID_ = EscapeSqlText(STypeID_);
            BTypeID_ = EscapeSqlText(BTypeID_);
            UserId = EscapeSqlText(UserId);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string sTab = "";
            string sWhere = "";
            // UserId "00000" or BNum "1" reads the whole BType table. Any other user is limited to
            // rows in Belrator_DealersBRight for that user. sWhere always ends in "where" or "and"
            // so that the predicate appended after it can follow directly.
            if (UserId == "00000")
            {
                sTab = " BType B ";
                sWhere = " where ";
            }
            else if (BNum == "1")
            {
                sTab = " BType B ";
                sWhere = " where ";
            }
            else
            {
                sTab = " Belrator_DealersBRight w left join BType B on w.RightID=b.TypeId and w.Etypeid='" + UserId + "' ";
                sWhere = " ,Belrator_DealersBRight w where  w.RightID=BR.BTypeID and w.Etypeid='" + UserId + "' and  ";
            }
            string sWhere2 = string.Empty;
            // An empty branch code becomes like '%', which matches every non-null BranchId.
            if (STypeID_.ToString().Trim() == "")
            {
                sWhere2 = "  And BR.BranchId like '" + STypeID_ + "%'  ";
            }
            else
            {
                // A comma list becomes ORed prefix matches in one bracket, e.g. "01,02" gives And
                // (BR.BranchId like '01%' or BR.BranchId like '02%' ). A single value is handled
                // separately because the closing bracket is only written for the last element when
                // there are several.
                string[] s = STypeID_.Split(',');
                if (s.Length == 1)
                {
                    sWhere2 = "  And BR.BranchId like '" + STypeID_ + "%'  ";
                }
                else
                {
                    for (int k = 0; k < s.Length; k++)
                    {
                        if (k == 0)
                        {
                            sWhere2 = sWhere2 + "  And (BR.BranchId like '" + s[k] + "%'  ";
                        }
                        else if (k == s.Length - 1)
                        {
                            sWhere2 = sWhere2 + "  or BR.BranchId like '" + s[k] + "%' ) ";
                        }
                        else
                        {
                            sWhere2 = sWhere2 + "  or BR.BranchId like '" + s[k] + "%'  ";
                        }
                    }
                }
            }
            // "00000" is cleared, so the final filter matches rows whose ParID or TypeID is the
            // empty string.
            if (BTypeID_ == "00000")
            {
                BTypeID_ = "";
            }
            // Both amounts are returned as varchar(20) text with two decimals, e.g. 12.5 becomes
            // "12.50". UserType '2' shows AR minus AP, and UserType '1' shows AP minus AR.
            sb.Append("  Select B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, ");
            sb.Append(" case when b.UserType='2' then  Cast(Cast(((IsNull(bb.ArTotal, 0)) - (IsNull(BB.ApTotal, 0)) ) as decimal(18,2)) as varchar(20))   else ");
            sb.Append(" CASE WHEN Cast(BB.ARTotal-(case when Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))='0.00' then BB.APTotal end) as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))   ");
            sb.Append(" ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,2)) as varchar(20)) END  end  as ARTotal , ");
            sb.Append("  case when b.UserType='1' then     Cast(Cast(((IsNull(bb.APTotal, 0)) - (IsNull(BB.ARTotal, 0))) as decimal(18,2)) as varchar(20))   else ");
            sb.Append("  CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,2)) as varchar(20))  ");
            sb.Append("   ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,2)) as varchar(20)) END  end APTotal  ");
            sb.Append(" From " + sTab + " ,(");
            // Receivables are reduced by deposit00 before they are summed per customer.
            sb.Append(" Select  BR.BtypeID  as TypeID,Sum(ARTotal-deposit00) as ARTotal,Sum(APTotal) as APTotal    ");
            sb.Append(" From BranchBtype BR " + sWhere + " BR.BtypeID Like '%'      " + sWhere2);
            sb.Append(" Group By  BR.BtypeID  ) BB where BB.TypeID=B.TypeID    ");
            // Returns the direct children of BTypeID_, or BTypeID_ itself when it is a leaf
            // (sonnum '0').
            sb.Append(" and B.Deleted='0' and (B.ParID='" + BTypeID_ + "'  Or (B.TypeID='" + BTypeID_ + "'  and B.sonnum='0'))   ");
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// 获取计划拜访
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="ename"></param>
        /// <param name="bdate"></param>
        /// <param name="edate"></param>
        /// <returns></returns>
        public override DataTable JsonGetGuihua(string DbName,string ename, string bdate, string edate)
        {
            ename = EscapeSqlText(ename);
            bdate = EscapeSqlText(bdate);
            edate = EscapeSqlText(edate);
            DataTable dt = new DataTable();
            // Dates are compared as text on the first 11 characters of s.Time, so bdate and edate
            // must use the same text format for the comparison to order correctly. Customers that
            // appear in any active plan list are excluded.
            string sql = @" select distinct  S.EmployeeID,s.Address QiandaoAddress,s.Time QiandaoDate,S.BtypeID,SUBSTRING(s.Time,1,11) datetime,btype.fullname fullname,btype.Area address,CUSlode.lodeid ,TYPEE.FullName lodename,TYPEE.ETypeId lodeloginid,uu.LoginName lodeLOGINname    from Belrator_Signing s  left join btype on btype.typeid =s.BtypeID     LEFT JOIN Belrator_BtypeCusLode CUSlode   ON  CUSlode.BTYPEID=btype.typeid and CUSlode.LoginID=s.EmployeeID      left join(select * from Belrator_user where deleted='0' and isstop='0' )uu on uu.LoginID =CUSlode.LoginID LEFT JOIN Belrator_BtypeLode TYPEE   ON TYPEE.Num=CUSlode.lodeid      where  S.BtypeID!=''  and s.EndTime!=''  and  s.obligate2!='1' and btype.deleted!='1' AND S.BtypeID NOT IN    (select distinct l.customerid billdate  from Belrator_EmBaiCusPlan_list l,Belrator_EmBaiCusPlan p  where     l.billid=p.billid and p.deleted!='1' and p.isstop!='1'   ) and s.EmployeeID='" + ename + "' and SUBSTRING(s.Time,1,11)>='" + bdate + "' and SUBSTRING(s.Time,1,11)<='" + edate + "'";
            dt = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            return dt;
        }

        /// <summary>
        /// 查询预购订单货号汇总表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="LoginID"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="JHBeginDate"></param>
        /// <param name="JHEndDate"></param>
        /// <param name="STypeID_"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="ETypeID_"></param>
        /// <param name="PTypeID_"></param>
        /// <param name="CountNub"></param>
        /// <param name="NotZreo"></param>
        /// <param name="j"></param>
        /// <param name="SumDt"></param>
        /// <returns></returns>
        public override DataTable GetSaleOrderPTypeSumReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            // Runs before escaping, so it receives the raw LoginID. It fills PNum, BNum, KNum and
            // the other rights flags; a value of "1" skips the matching rights table join below.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = EscapeSqlText(LoginID);
            BeginDate = EscapeSqlText(BeginDate);
            EndDate = EscapeSqlText(EndDate);
            JHBeginDate = EscapeSqlText(JHBeginDate);
            JHEndDate = EscapeSqlText(JHEndDate);
            STypeID_ = EscapeSqlText(STypeID_);
            KTypeID_ = EscapeSqlText(KTypeID_);
            BTypeID_ = EscapeSqlText(BTypeID_);
            ETypeID_ = EscapeSqlText(ETypeID_);
            PTypeID_ = EscapeSqlText(PTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string stab1 = "";
            string stab2 = "";
            string stab3 = "";
            string where4 = "";
            string sWhere = "";
            string sWhere2 = "";
            // stab2 and where4 must end in "where" or "and", because the text appended after them
            // starts directly with a predicate.
            if (PNum == "1" && BNum == "1")
            {
                stab1 = " PType P ";
                stab2 = " where ";
                where4 = " where ";
            }
            else//权限限入查询
            {
                if (PNum == "1")
                {
                    stab1 = " PType P ";
                }
                else
                {
                    stab1 = " PType P left join Belrator_PRight W   on W.RightID=P.typeId  ";
                    // Appended after the final WHERE, this filter keeps only products in the
                    // user's rights rows, which makes the left join act like an inner join.
                    sWhere2 = " and w.Etypeid='" + LoginID + "' ";
                }
                if (BNum == "1")
                {
                    stab2 = " where ";
                }
                else
                {
                    if (PNum == "1")
                    {
                        stab2 = " ,Belrator_BRight w where w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and ";
                        
                    }
                    else
                    {
                        // KNum "1" drops the warehouse rights table. The other branch refers to
                        // dx.KtypeId, so it only works after the dlyndxorder join.
                        if (KNum == "1")
                        {
                            stab2 = " ,Belrator_PRight wp,Belrator_BRight w where wp.RightID=d.PTypeID and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";

                        }
                        else
                        {
                            stab2 = " ,Belrator_PRight wp,Belrator_BRight w,Belrator_kRight wk where wp.RightID=d.PTypeID and wk.RightID=dx.KtypeId  and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wk.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";
                        }
                    }
                }

                if (PNum == "1")
                {
                    where4 = " where ";
                }
                else              
                    if (KNum == "1")
                    {
                        // Refers to alias g, which is the GoodsStocks table in the stock subquery.
                        where4 = "   ,Belrator_PRight wp where wp.RightID=g.PTypeID    and wp.Etypeid='" + LoginID + "' and  ";   
                    }
                    else
                    {
                        where4 = "   ,Belrator_PRight wp,Belrator_kRight w  where wp.RightID=g.PTypeID  and w.RightID=g.KtypeId and w.Etypeid='" + LoginID + "'    and wp.Etypeid='" + LoginID + "' and  ";   
 
                    }
            }

            // The JH dates filter on dx.ToDate. The order date range further down filters dx.Date
            // with an inclusive BETWEEN.
            if (!string.IsNullOrEmpty(JHBeginDate))
            {
                sWhere += " AND dx.ToDate >= '" + JHBeginDate + "' ";
            }
            if (!string.IsNullOrEmpty(JHEndDate))
            {
                sWhere += " AND dx.ToDate <= '" + JHEndDate + "' ";
            }
            if (!string.IsNullOrEmpty(ETypeID_))
            {
                sWhere += " AND d.EtypeId LIKE '" + ETypeID_ + "%' ";
            }
            if (!string.IsNullOrEmpty(BTypeID_))
            {
                sWhere += " AND d.BtypeId LIKE '" + BTypeID_ + "%' ";
            }
            // stab3 is a LEFT JOIN and is placed before stab2. stab2 begins with comma-joined
            // tables and a WHERE, so the order of the two cannot be swapped.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                stab3 += " left join Branch b ON d.BranchId=b.BranchId  ";
                sWhere += "   AND  (b.ParID LIKE '" + STypeID_ + "%' Or (b.BranchId LIKE '" + STypeID_ + "%' and b.sonnum='0'))  ";
            }

            sb.Append(" SELECT " +
                      "  p.typeid AS ptypeid,p.SonNum,d.qty1 OrderQty,d.qty2 OrderToQty,d.Total OrderTotal, " +
                      " d.qty1 - d.qty2 AS qty3,G.qty AS Stockqty,CosTTotal StockTotal, " +
                      " cast((case d.qty1 when 0 then 0 else d.qty2/d.qty1 end)*100 as dec(18,2)) CompleteRate,p.Unit1 Unit,p.FullName PFullName,p.UserCode PUserCode " +
                      " FROM  " + stab1);

            // Product codes are cut to len(PTypeID_)+j characters to roll details up one level.
            // For example, PTypeID_ "00001" with j 5 keeps 10 characters, so "0000100002003"
            // becomes "0000100002". j is placed into the SQL as a number.
            sb.Append("   left JOIN ( SELECT  SUBSTRING(Ptypeid,1,len('" + PTypeID_ + "')+" + j + ") AS PtypeID,SUM(qty1) AS qty1, " + "  SUM(qty2) AS qty2,SUM(total) AS total "+
                      "   FROM    ( SELECT  d.ptypeid,SUM(d.Qty) AS [Qty1], "+
	                  "SUM(CASE dx.isover WHEN 0 THEN d.Toqty  ELSE ( CASE WHEN d.qty < d.toqty THEN d.toqty ELSE "+
		              "CASE WHEN 0 = 1 then d.qty ELSE d.toqty END "+
	                  " END )  END ) AS qty2, "+
	                  " SUM(d.bargaintotal) AS total,dx.vchtype "+
                      "  FROM    BakDlyOrder d JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode " + stab3 + stab2 +
                      "    dx.VchType=8 AND   dx.Date BETWEEN '" + BeginDate + "' AND '" + EndDate + "' " + sWhere +

                      " GROUP BY d.ptypeid,dx.VchType) T "+
                      "  GROUP BY SUBSTRING(Ptypeid,1,len('"+PTypeID_+"')+"+j+")  ) d ON d.ptypeid = p.typeid  ");

            sb.Append(" LEFT JOIN ( SELECT  SUBSTRING(ptypeid, 1, len('" + PTypeID_ + "')+" + j + ") AS ptypeid, ");
          
            sb.Append("    SUM(Qty) qty,  SUM(Total) AS CostTotal  FROM    GoodsStocks g,stock s "+ where4);
                        
            sb.Append("       g.ktypeid = s.typeid ");
            // An empty warehouse code skips the filter. Otherwise the filter matches the children
            // of that warehouse, or the warehouse itself when it is a leaf.
            if (KTypeID_ != "" )
            {
                sb.Append("AND (s.ParID like '" + KTypeID_ + "%' Or (s.TypeID like '" + KTypeID_ + "%' and s.sonnum='0'))       ");
            }
            if (STypeID_ != "")
            {
                sb.Append(" AND s.BranchID like '" + STypeID_ + "%'   ");
            }
            sb.Append("   AND EXISTS ( SELECT   1  FROM     Stock FilterK WHERE    s.typeid = Filterk.TypeID )    ");
            
            sb.Append("   AND EXISTS ( SELECT 1FROM   dbo.Ptype FilterP  WHERE  g.PtypeId = FilterP.TypeId ) ");
            
            sb.Append("   GROUP BY SUBSTRING(ptypeid, 1, len('" + PTypeID_ + "')+" + j + ") ");
            
            // Lists the direct children of PTypeID_, or PTypeID_ itself when it is a leaf.
            sb.Append("    ) G ON p.Typeid = G.Ptypeid  WHERE  P.Deleted='0' and (P.ParID ='" + PTypeID_ + "' Or (P.TypeID='" + PTypeID_ + "' and P.sonnum='0'))   " + sWhere2);

            // Rows with no orders have a NULL qty1 from the left join, so they are dropped here as
            // well.
            if (NotZreo == 1)
            {
                sb.Append("    AND  d.qty1>0  ");
            }

            dt = SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
            // Wraps the exact row query as a derived table so that the totals always match the
            // rows returned. It must be built after every filter has been appended.
            string summSql = string.Format(@"SELECT SUM(OrderQty)sumOrderQty, SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty   FROM(
                                                                        {0} ) M", sb.ToString());
            SumDt = SQLDBManger.getDbHelper(DbName).Query(summSql.ToString()).Tables[0];
            return dt;
        }

        /// <summary>
        /// 预购订单查询预购明细记录表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="LoginID"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="JHBeginDate"></param>
        /// <param name="JHEndDate"></param>
        /// <param name="STypeID_"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="ETypeID_"></param>
        /// <param name="PTypeID_"></param>
        /// <param name="CountNub"></param>
        /// <param name="NotZreo"></param>
        /// <returns></returns>
        public override DataTable GetSaleOrderPTypeDetailReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = EscapeSqlText(LoginID);
            BeginDate = EscapeSqlText(BeginDate);
            EndDate = EscapeSqlText(EndDate);
            JHBeginDate = EscapeSqlText(JHBeginDate);
            JHEndDate = EscapeSqlText(JHEndDate);
            STypeID_ = EscapeSqlText(STypeID_);
            KTypeID_ = EscapeSqlText(KTypeID_);
            BTypeID_ = EscapeSqlText(BTypeID_);
            ETypeID_ = EscapeSqlText(ETypeID_);
            PTypeID_ = EscapeSqlText(PTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string sTab = "";
            string sWhere = "";
            string sWhere2 = "";
            string sWhere3 = "";
            string sWhere4 = "";
            // Same rights layout as the summary report. sWhere must end in "where" or "and"
            // because the text appended after it starts directly with "dx.VchType".
            if (PNum == "1" && BNum == "1")
            {
                sTab = " PType Pa ";
                sWhere = " where ";
            }
            else
            {
                if (PNum == "1")
                {
                    sTab = " PType Pa ";
                }
                else
                {
                    // W is the left table, so only products that have rights rows are listed.
                    // sWhere4 restricts those rows to LoginID.
                    sTab = " Belrator_PRight W left join PType Pa on W.RightID=Pa.typeId ";
                    sWhere4 = " and w.Etypeid='" + LoginID + "'";
                }
                if (BNum == "1")
                {
                    sWhere = " where ";
                }
                else
                {
                    if (PNum == "1")
                    {
                        sWhere = " ,Belrator_BRight w where w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and ";
                    }
                    else
                    {
                        if (KNum == "1")
                        {
                            sWhere = " ,Belrator_PRight wp,Belrator_BRight w where wp.RightID=d.PTypeID and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";

                        }
                        else
                        {
                            sWhere = " ,Belrator_PRight wp,Belrator_BRight w ,Belrator_KRight wK where wp.RightID=d.PTypeID   AND wK.RightID=dX.KtypeId and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wK.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";
 
                        }
                    }
                }
            }

            // sWhere2 is set separately from the block above, so it is filled even when both PNum
            // and BNum are "1".
            if (PNum == "1")
            {
                sWhere2 = " WHERE  ";
            }
            else
                if (KNum == "1")
                {
                    sWhere2 = "   ,Belrator_PRight wp where wp.RightID=g.PTypeID    and wp.Etypeid='" + LoginID + "' and  ";
                }
                else
                {
                    sWhere2 = "   ,Belrator_PRight wp,Belrator_kRight w  where wp.RightID=g.PTypeID  and w.RightID=g.KtypeId and w.Etypeid='" + LoginID + "'    and wp.Etypeid='" + LoginID + "' and  ";
 
                }

            if (!string.IsNullOrEmpty(JHBeginDate))
            {
                sWhere3 += " AND dx.ToDate >= '" + JHBeginDate + "' ";
            }
            if (!string.IsNullOrEmpty(JHEndDate))
            {
                sWhere3 += " AND dx.ToDate <= '" + JHEndDate + "' ";
            }
            if (!string.IsNullOrEmpty(ETypeID_))
            {
                sWhere3 += " AND d.EtypeId LIKE '" + ETypeID_ + "%' ";
            }

            sb.Append(" SELECT p.ptypeid AS ptypeid, ");
            sb.Append("  ISNULL(qty1, 0) AS  OrderQty, ");
            sb.Append("  ISNULL(qty2, 0) AS  OrderToQty, ");
            sb.Append("  ISNULL(total, 0) AS  OrderTotal, ");
            sb.Append(" ISNULL(d.qty1 - d.qty2, 0) AS qty3, ");
            sb.Append(" ISNULL(G.qty, 0) AS Stockqty, ");
            sb.Append("  CosTTotal StockTotal,   G.qty,p.Unit,p.PFullName,p.PUserCode,   ");

            sb.Append(" s.SizeId,s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode, ");
            sb.Append("  cast((case d.qty1 when 0 then 0 else d.qty2/d.qty1 end)*100 as dec(18,2)) CompleteRate ");

            // Lists every color and size combination of leaf products (SonNum 0), excluding
            // '00000'. Order and stock figures are attached per combination.
            sb.Append("  FROM    ( SELECT    typeid ptypeid,   ps.sizeid,pc.colorid,porder,pa.Unit1 Unit,pa.FullName PFullName,pa.UserCode PUserCode  ");
            sb.Append("  FROM   " + sTab);
            sb.Append(" LEFT JOIN PtypeColor pc ON pa.typeid = pc.ptypeid  ");
            sb.Append("   LEFT JOIN PtypeSize ps ON pa.typeid = ps.ptypeid ");

            sb.Append("    WHERE pa.Deleted=0 AND pa.SonNum=0  AND pa.typeid <> '00000' " + sWhere4);
            // "00000" means no product filter. Any other code prefix-matches ParID or TypeID.
            if (PTypeID_ != "00000")
            {
                sb.Append("   AND  (Pa.ParID  LIKE '" + PTypeID_ + "%' Or Pa.TypeID LIKE '" + PTypeID_ + "%' )   ");
            }

            sb.Append("   ) p ");
            sb.Append("  LEFT JOIN ( SELECT  Ptypeid, SUM(qty1) AS qty1, SUM(qty2) AS qty2, ");
            sb.Append("    SUM(total) AS total, sizeid, colorid ");
            sb.Append("  FROM    ( SELECT  d.ptypeid, SUM(dd.Qty) AS Qty1, ");
            sb.Append("	SUM(CASE dx.isover WHEN 0 THEN dd.Toqty  ");
            sb.Append("	ELSE  ");
            sb.Append("	( CASE WHEN dd.qty < dd.toqty THEN dd.toqty ELSE  ");
            sb.Append("	CASE WHEN 0 = 1 then dd.qty ELSE dd.toqty END  ");
            sb.Append(" END )  END ) AS qty2,              ");
            // Total is 0 whenever the summed quantity is 0.
            sb.Append(" CASE SUM(dd.qty) WHEN 0 THEN 0 ELSE SUM(dd.bargaintotal) END AS total, ");
            sb.Append(" dd.sizeid, dd.colorid, dx.vchtype ");
            sb.Append(" FROM    BakDlyOrder d JOIN ");
            sb.Append("	bakdlyOrderDetail dd ON d.DlyOrder = dd.DlyOrder ");
            sb.Append("	JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode " + sWhere);
            // An empty BTypeID_ becomes LIKE '%', which matches every non-null BtypeId.
            sb.Append("    dx.VchType=8 AND   dx.BtypeId LIKE '" + BTypeID_ + "%' AND dx.Date BETWEEN '" + BeginDate + "' AND '" + EndDate + "'  " + sWhere3);

            if (STypeID_ != "")
            {
                sb.Append(" AND d.BranchID like '" + STypeID_ + "%'   ");
            }
            sb.Append(" GROUP BY d.ptypeid,dx.vchtype,dd.sizeid,dd.colorid ) t ");
            sb.Append("  GROUP BY ptypeid,  sizeid, colorid ");
            sb.Append("  ) d ON d.ptypeid = p.ptypeid ");
            // Order rows join on product, size and color together, so a detail with a different
            // size or color does not land on the row.
            sb.Append("   AND d.sizeid = p.sizeid " +
                      "  AND d.colorid = p.colorid ");

            sb.Append("   LEFT JOIN ( SELECT  g.ptypeid, SUM(gd.Qty) qty, SUM(gd.Total) AS CostTotal, sizeid, colorid ");

            sb.Append("   FROM    GoodsStocks g,  dbo.Goodsstockdetail gd, stock s " + sWhere2);

            sb.Append("       g.ktypeid = s.typeid AND gd.OrderId=g.OrderId  ");
            if (KTypeID_ != "")
            {
                sb.Append("   AND (s.ParID like '" + KTypeID_ + "%' Or (s.TypeID like '" + KTypeID_ + "%' and s.sonnum='0'))       ");
            }
            if (STypeID_ != "")
            {
                sb.Append(" AND s.BranchID like '" + STypeID_ + "%'   ");
            }
            sb.Append("  GROUP BY g.ptypeid,  sizeid, colorid ");

            sb.Append("   ) G ON p.ptypeid = g.ptypeid AND p.sizeid = g.sizeid AND p.colorid = g.colorid ");
            sb.Append("  LEFT JOIN Color c ON c.ColorId = p.ColorId ");
            sb.Append(" 	LEFT JOIN Size s ON s.SizeID = p.SizeID	 ");
            // LIKE '%' is true for any non-null value, so combinations without a size or color row
            // drop out here.
            sb.Append(" WHERE   CAST(p.sizeid AS VARCHAR(4)) LIKE '%' ");
            sb.Append("   AND CAST(p.colorid AS VARCHAR(4)) LIKE '%' ");


            if (NotZreo == 1)
            {
                sb.Append("    AND  qty1>0  ");
            }
            // The summary is built before ORDER BY is appended. SQL Server rejects ORDER BY inside
            // a derived table unless TOP is also used.
            string summSql = string.Format(@"SELECT SUM(OrderQty)sumOrderQty, SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty   FROM(
                                                                        {0} ) M", sb.ToString());
            SumDt = SQLDBManger.getDbHelper(DbName).Query(summSql.ToString()).Tables[0];

            sb.Append(" ORDER BY p.ptypeid,p.colorid, p.sizeid ");
           
            dt = SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
   

            return dt;
        }

        /// <summary>
        ///  获取客户库存统计表(正装使用)
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="LoginID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="PTypeID_"></param>
        /// <param name="j"></param>
        /// <param name="kdt"></param>
        /// <param name="dts"></param>
        /// <returns></returns>
        public override DataTable GetFZStockAreaReportList(string DbName, string LoginID, string STypeID_, string KTypeID_,
                            string PTypeID_, int j, ref System.Data.DataTable kdt, ref System.Data.DataTable dts)
        {
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = EscapeSqlText(LoginID);
            STypeID_ = EscapeSqlText(STypeID_);
            KTypeID_ = EscapeSqlText(KTypeID_);
            PTypeID_ = EscapeSqlText(PTypeID_);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string stab1 = "";
            string sWhere = "";
            string sWhere2 = "";

            string sWhere4 = "";

            //获取客户库存统计表
            if (!string.IsNullOrEmpty(PTypeID_) && PTypeID_ != "00000")
            {
                sWhere4 = " and   p.ParID  like '" + PTypeID_ + "%' ";
            }
            if (PNum == "1")
            {
                stab1 = "INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 ";
            }
            else
            {
                stab1 = " INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 INNER JOIN   Belrator_PRight W on W.RightID=P.typeId and  w.Etypeid='" + LoginID + "'  ";
            }
            if (KNum == "1")
            {
                sWhere += "  ";
            }
            else
            {
                stab1 += " INNER JOIN   Belrator_kRight wk on wk.RightID=a.ktypeId  and  wk.Etypeid='" + LoginID + "'  ";
            }
            // An empty warehouse code becomes like '%', which matches every non-null KTypeID.
            if (KTypeID_.ToString().Trim() == "")
            {
                sWhere = "   And A.KTypeID like  '" + KTypeID_ + "%'  ";
            }
            else
            {
                // Builds ORed prefix matches, e.g. "01,02" gives and (A.KTypeID Like '01%' or
                // A.KTypeID like '02%' ).
                string[] s = KTypeID_.Split(',');
                for (int k = 0; k < s.Length; k++)
                {
                    if (k == 0)
                    {
                        sWhere = sWhere + "  and (A.KTypeID Like  '" + s[k] + "%' ";
                    }
                    else if (k == s.Length - 1)
                    {
                        sWhere = sWhere + "  or A.KTypeID like '" + s[k] + "%' ) ";
                    }
                    else
                    {
                        sWhere = sWhere + "  or A.KTypeID like '" + s[k] + "%'  ";
                    }
                }
                // With one element only the opening branch runs, so the bracket is closed here:
                // "01" gives and (A.KTypeID Like '01%' ).
                if (s.Length == 1) sWhere += " ) ";
            }
            if (STypeID_.ToString().Trim() == "")
            {
                sWhere2 = "   and s.Branchid like  '" + STypeID_ + "%'  ";
            }
            else
            {
                // A value without a comma becomes a plain prefix match with no brackets.
                if (!STypeID_.Contains(","))
                {
                    sWhere2 = "   and s.Branchid like  '" + STypeID_ + "%'  ";
                }
                else
                {
                    string[] s = STypeID_.Split(',');
                    for (int k = 0; k < s.Length; k++)
                    {
                        if (k == 0)
                        {
                            sWhere2 = sWhere2 + "  And ( s.Branchid like '" + s[k] + "%'  ";
                        }
                        else if (k == s.Length - 1)
                        {
                            sWhere2 = sWhere2 + "  or s.Branchid like '" + s[k] + "%' ) ";
                        }
                        else
                        {
                            sWhere2 = sWhere2 + "  or s.Branchid like '" + s[k] + "%'  ";
                        }
                    }
                    if (s.Length == 1) sWhere2 += " ) ";
                }
            }

            sb.Append("  SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName ");
            // First query: the warehouses that have at least one nonzero detail line under the
            // same filters as the other two queries. The result goes to dts.
            sb.Append("  FROM  stock s left JOIN GoodsStocks a  ON s.TypeID=a.KtypeId   INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId   " + stab1);
            sb.Append("  WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)  AND c.Qty<>'0'  ");

            sb.Append("      " + sWhere4 + sWhere + sWhere2);

            dts = SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];

            sb = new StringBuilder();
            // Second query, into kdt: quantity and total per product group and warehouse. The
            // outer WHERE drops groups whose quantities sum to zero.
            sb.Append("   SELECT * FROM ( ");
                sb.Append(" SELECT    SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_ , a.ktypeid KTypeID_,s.FullName KTypeName,SUM(ISNULL(c.Qty, 0)) AS Qty, SUM(ISNULL(c.total, 0)) total  ");
                sb.Append(" 	FROM    GoodsStocks a  ");
                sb.Append(" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
                sb.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + stab1); 
                sb.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   " + sWhere4 + sWhere + sWhere2);
                sb.Append("	GROUP BY "+
                          "	 SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + "), a.ktypeid,s.FullName  ) a WHERE a.Qty<>'0'  ");
            kdt = SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];

            sb = new StringBuilder();
            // Third query, the returned table: totals per product group, with Qty rounded to 2
            // decimals and total to 1.
            sb.Append("   SELECT PTypeID_,p.SonNum,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode FROM  ");

            sb.Append(" (SELECT SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_, CAST(SUM(ISNULL(c.Qty, 0))  AS decimal(18,2)) Qty, CAST(SUM(ISNULL(c.total, 0)) as  decimal(18,1)) total  ");
            sb.Append(" FROM    GoodsStocks a   ");
            sb.Append(" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            sb.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + stab1);
            sb.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   " + sWhere4 + sWhere + sWhere2);
            sb.Append(" GROUP by SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ")   ) p1 ");
            
            // The left join adds SonNum, name and code for each truncated group code. These come
            // back NULL when the code is not a ptype row.
            sb.Append("		LEFT JOIN  ptype p ON p1.PTypeID_=p.TypeID AND p.Deleted=0  WHERE  qty<>'0'  order by PTypeID_ ");

            dt = SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];


            return dt;

        }

    }
}
