/*
 * Builds and runs SQL Server queries for the phone interface: a sales summary grouped by
 * warehouse, a payable list, planned-versus-signed customer visits, and a refresh of base data
 * that is then copied into SQLite. Each method builds SQL text by joining caller values, passed
 * through SqlText, into string literals. It then runs the text through the helper that
 * DBManager.SQLDBManger.getDbHelper returns for DbName. The sales report calls getUserPower first,
 * and the flags it returns decide which Belrator_*Right joins and Etypeid filters are added. The
 * refresh method runs its steps in a fixed order, with the server-side Belrator_* updates before
 * any SQLite copy, and returns false as soon as a checked step fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;

using Model;
using DBUtility;
using DBUtility.PhoneInterface;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        #region 通用营销分析
        /// <summary>
        /// Returns one row for KTypeID_ itself when it has no children, or one row per direct child
        /// otherwise. Each row carries quantity, sales total, average price, margin and margin
        /// rate, summed from DlyData over the date range. Sales are matched to a warehouse row by
        /// cutting each sale's Ktypeid to len(KTypeID_)+j characters. The caller's BNum, KNum and
        /// ENum values do not survive the getUserPower call.
        /// </summary>
        public override DataTable GetKTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KNum, int NotZreo)
        {
            // PNum, ANum and SNum are not declared in this method, so getUserPower writes them
            // back to outer members. BNum, KNum and ENum are parameters passed by ref, so their
            // incoming values are replaced before any check below reads them.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable Table = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            // tableUserRight collects joins on the DlyData rows (alias s), and customUserRight
            // collects the matching WHERE conditions. The two are appended at different points of
            // the inner query, so they must be built together.
            string tableUserRight = "";
            string customUserRight = "";
            string sSortSql = "";
            //排序 针对金额 及数量处理
            if (SortID != null)
            {
                // Any SortID outside 1 to 6 leaves sSortSql empty, so the rows keep no set order.
                switch (SortID.ToString().Trim())
                {
                    case "1":
                        // Qty, Total and Price here are the aliases of the outer select, so the
                        // sort applies to the per-warehouse totals and not to individual sale
                        // lines.
                        sSortSql = " order by cast(Qty as DECIMAL(18,2)) desc ";
                        break;
                    case "2":
                        sSortSql = " order by cast(Qty as DECIMAL(18,2)) asc  ";
                        break;
                    case "3":
                        sSortSql = " order by cast(Total as DECIMAL(18,2)) desc  ";
                        break;
                    case "4":
                        sSortSql = " order by cast(Total as DECIMAL(18,2)) asc  ";
                        break;
                    case "5":
                        sSortSql = " order by cast(Price as DECIMAL(18,2)) desc  ";
                        break;
                    case "6":
                        sSortSql = " order by cast(Price as DECIMAL(18,2)) asc  ";
                        break;
                }
            }

             string ParIDSql = "";
            string ParIDSqlR = "";
            // For the root id "00000", j is forced to 0, so sales are grouped by their first 5
            // characters. For example, Ktypeid "0000100002" becomes "00001", which matches the
            // stock row "00001" whose ParID is "00000".
            if (KTypeID_ == "00000")
            {
                j = 0;
            }
            string KSql = "";
            string KSqlR = "";
            // User "00000" gets no permission joins or filters at all. For other users, a flag of
            // "1" means unrestricted; any other value adds a left join to the matching
            // Belrator_*Right table plus a filter on that user's Etypeid.
            if (UserId == "00000")
            {
                tableUserRight = "   ";
                customUserRight = "  ";
            }
            else
            {
                // The goods right joins Belrator_PRight on s.PtypeId. Only the exact string "1"
                // skips it, so any other value, null included, restricts the rows.
                if (PNum  == "1")
                {
                    tableUserRight += "  ";
                }
                else
                {
                    tableUserRight += " left join  Belrator_PRight W   on W.RightID=s.PtypeId ";
                    customUserRight += "  and w.Etypeid='" + SqlText(UserId) + "'";
                }
                if (BNum == "1")
                {
                    tableUserRight += "   ";
                }
                else
                {
                    tableUserRight += "  left join Belrator_BRight wb on wb.RightID=s.BtypeId    ";
                    customUserRight += "  and wb.Etypeid='" + SqlText(UserId) + "'";
                }
                // Warehouse rights need two joins with different aliases. WK filters the listed
                // stock rows in the outer query, and WKk filters the DlyData rows in the grouped
                // subquery. Both are needed to hide both the row and its figures.
                if (KNum == "1")
                {
                    KSql += "   ";
                    ParIDSql  = "      ";
                }
                else
                {
                    KSql += " left join Belrator_KRight WK    on WK.RightID=stock.typeId  ";
                    KSqlR = KSqlR + " and WK.Etypeid='" + SqlText(UserId) + "' ";
                    ParIDSql  = "  left join  Belrator_KRight WKk   on WKk.RightID=s.ktypeId  ";
                    ParIDSqlR = " and WKk.Etypeid='" + SqlText(UserId) + "' ";
                }
            }
            string tempBranchType_ = "";
          
            // A blank STypeID_ still produces one LIKE built from its value followed by %. Because
            // Branch is left-joined but filtered in WHERE, sale lines whose BranchID has no Branch
            // row fail this LIKE and are dropped.
            if (STypeID_.ToString().Trim() == "")
            {
                tempBranchType_ = "  And a.BranchID like '" + SqlText(STypeID_) + "%'  ";
            }
            else
            {
                // Several comma-separated branch prefixes are ORed inside one pair of parentheses.
                // For example, "01,02,03" gives And (a.BranchID like '01%' or a.BranchID like
                // '02%' or a.BranchID like '03%' ). A single prefix takes the same path as a blank
                // value.
                string[] arryBranchType_ = STypeID_.Split(',');
               if (arryBranchType_.Length == 1)
                {
                    tempBranchType_ = "  And a.BranchID like '" + SqlText(STypeID_) + "%'  ";
                }
                else
                {
                     for (int i = 0; i < arryBranchType_.Length; i++)
                            {
                                if (i == 0)
                                    tempBranchType_ = tempBranchType_ + "  And (a.BranchID like '" + SqlText(arryBranchType_[i]) + "%'  ";
                                else if (i == (arryBranchType_.Length - 1))
                                    tempBranchType_ = tempBranchType_ + "  or a.BranchID like '" + SqlText(arryBranchType_[i]) + "%' ) ";
                                else
                                    tempBranchType_ = tempBranchType_ + "  or a.BranchID like '" + SqlText(arryBranchType_[i]) + "%'  ";
                            }
                }
             }

            string NotZreoSql = "";

            // Under SQL null rules, kk.Qty<>'0' is not true when kk.Qty is null. So besides
            // zero-quantity warehouses, this also drops warehouses with no matching sales at all,
            // which the left join would otherwise keep.
            if(NotZreo ==1 )
            {
                
                NotZreoSql = " and kk.Qty<>'0'  ";
            }
   
            // The outer query starts from stock and left-joins the grouped sales. Warehouses with
            // no sales in range still appear, with null figures, unless NotZreo removes them.
            strSql.Append("  SELECT stock.FullName kTypeName,STOCK.UserCode KTypeCode, stock.SonNum Sonnum,stock.ParID ParID, kk.KtypeID KTypeID_,kk.price Price,");
            // MlRate divides by kk.Total. When a group's Total is 0 the rate is null.
            strSql.Append(" CAST(kk.Qty AS DECIMAL(18,2)) Qty,CAST(kk.Total  AS  DECIMAL(18,2) ) Total,CAST(kk.Total-kk.CostTotal AS DECIMAL(18,2) ) MTotal,cast((kk.Total-kk.CostTotal)/NULLIF(kk.Total,0)*100 as dec(18,2))   AS MlRate FROM  stock " + KSql + " LEFT JOIN (");
            // Every amount is negated before summing, so the report shows the opposite sign of
            // what DlyData stores. Price is Tax_Total over Qty, guarded against a zero quantity.
            // For example, Qty 4 and Tax_Total 100 give 25.00.
            strSql.Append(" SELECT  SubString(S.Ktypeid,1,len('" + SqlText(KTypeID_) + "')+" + j + ")   AS KtypeID,SUM(-S.[Qty]) AS [Qty] ,CASE WHEN SUM(-S.[Qty])='0' THEN '0' ELSE CAST(SUM(-S.[Tax_Total])/SUM(-S.[Qty]) AS DECIMAL(18,2)) END price, SUM(-S.[Tax_Total]) AS [Total],SUM(-S.total) AS ZQTotal ,");
            strSql.Append("    SUM(-S.[Tax_Total]) AS [Tax_Total] , SUM(-S.[TaxTotal]) AS [TaxTotal] ,SUM(-S.[CostTotal]) AS [CostTotal] , SUM(-s.Total) AS [BeginDiscountTotal]  ");
            // ParIDSql has to follow the DlyData alias directly, because its WKk join refers to
            // s.ktypeId.
            strSql.Append(" FROM    DlyData S   " + ParIDSql);

            // These inner joins drop any sale line whose goods, unit, employee, warehouse or
            // voucher type has no row in its base table.
            strSql.Append(" INNER JOIN dbo.Ptype FilterP ON s.PtypeId = FilterP.TypeId");
            strSql.Append(" INNER JOIN dbo.Btype FilterB ON s.BtypeId = FilterB.TypeId");
            strSql.Append(" INNER JOIN dbo.Employee FilterE ON s.EtypeId = FilterE.TypeId");
            strSql.Append(" INNER JOIN dbo.Stock FilterK ON s.ktypeId = Filterk.typeId");
            strSql.Append("  INNER JOIN dbo.VchType FilterV ON s.vchtype = FilterV.vchtype");

            strSql.Append("  LEFT JOIN dbo.Branch a ON a.BranchID=s.BranchID " + tableUserRight);
            // Both date bounds are inclusive. The permission conditions are ANDed in here, so they
            // only take effect when the matching joins were added above.
            strSql.Append("    WHERE   s.[date] >='" + SqlText(BeginDate) + "' AND s.[date] <=   '" + SqlText(EndDate) + "'  " + customUserRight + ParIDSqlR);
            strSql.Append("     AND s.BtypeId LIKE '" + SqlText(BTypeID_) + "%' AND s.PtypeId LIKE '" + SqlText(PTypeID_) + "%' AND s.EtypeId LIKE '" + SqlText(ETypeID) + "%'   " + tempBranchType_);
            // Only lines with Redold 'F' and the listed voucher types count, and warehouses under
            // 00004 are left out. The next line further limits types 222 and 224 to lines with
            // usedtype '1'.
            strSql.Append("    AND s.Redold = 'F' AND FilterK.TypeID NOT LIKE '00004%' AND s.vchtype IN (11,12,24,45,100,222,224) ");
            strSql.Append(" AND (  s.Vchtype NOT IN (222, 224)  OR usedtype = '1' ) ");
            // The GROUP BY expression must match the one in the select list exactly, because
            // kk.KtypeID is then joined to stock.TypeID.
            strSql.Append(" GROUP BY SubString(S.Ktypeid,1,len('" + SqlText(KTypeID_) + "')+" + j + ")  )kk ON kk.KtypeID=stock.TypeID  ");
            // A leaf warehouse matches itself. Any other id lists its direct children, which
            // receive the sales of their whole subtree through the prefix grouping.
            strSql.Append(" WHERE  ((stock.typeid = '" + SqlText(KTypeID_) + "' AND   stock.sonnum = 0 ) OR stock.parid = '" + SqlText(KTypeID_) + "')  " + KSqlR);
            // The sort clause has to come last, after every WHERE condition, including the
            // optional zero-quantity filter.
            strSql.Append(" AND     (stock.typeid NOT LIKE '00004%')  AND (stock.typeid  NOT LIKE '99999%') " + NotZreoSql + sSortSql);
          
            Table = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), Table);
            return Table;
        }
        #endregion
        #region 资金管理
        /// <summary>
        /// Fills dtTotal with the current balance from FZGetCurrentTotal and returns the detail
        /// list from FZMXZBGetAllList_CS. Both use the same account id, unit and branch.
        /// </summary>
        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {

            // Enddate receives starttime, the start of the requested range. The detail call below
            // gets both starttime and endtime.
            Dictionary<string, object> totaldic = new Dictionary<string, object>();
            totaldic.Add("szSelect", "Btype" );
            totaldic.Add("szAtypeid", "0000200001");
            totaldic.Add("szPtypeid", "");
            totaldic.Add("szBtypeid", BTypeID_);
            totaldic.Add("szEtypeid", "");
            totaldic.Add("szKtypeid", "");
            totaldic.Add("Enddate", starttime);
            totaldic.Add("dQty", "");
            totaldic.Add("dTotal", "");
            totaldic.Add("BranchId", STypeID_);
            totaldic.Add("OperatorId", "00000");
            totaldic.Add("IsStop", 0);
            totaldic.Add("includeYS", 0);
            totaldic.Add("includeYF", 0);
            totaldic.Add("ViewAllStock", 0);

            // Copy gives the caller a table of its own, separate from the one the helper returned.
            dtTotal = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, totaldic).Copy();



            Dictionary<string, object> Predic = new Dictionary<string, object>();
            Predic.Add("cMode", "BK");   //查询类型：KC，C，D，W，S ,KP ,F
            Predic.Add("szAtypeId", "0000200001");       //默认为空,为空相当于是查全部
            Predic.Add("szPtypeId", "");       //默认为空,为空相当于是查全部
            Predic.Add("szBtypeId", BTypeID_);       //默认为空,为空相当于是查全部
            Predic.Add("szEtypeId", "");       //默认为空,为空相当于是查全部
            Predic.Add("szKtypeId", "");       //默认为空,为空相当于是查全部
            Predic.Add("szPeriod", "");       //默认为空,为空相当于是查全部
            Predic.Add("szBeginData", starttime);       //默认为空,为空相当于是查全部
            Predic.Add("szEndData", endtime);      //默认为空,为空相当于是查全部
            Predic.Add("ifjs", "0");       //默认为空,为空相当于是查全部
            Predic.Add("ifstop", "");       //默认为空,为空相当于是查全部
            Predic.Add("ifdraft", "");       //默认为空,为空相当于是查全部
            Predic.Add("ifpost", "");       //默认为空,为空相当于是查全部
            Predic.Add("SaleTraitname", "");       //默认为空,为空相当于是查全部
            Predic.Add("deptid", "");       //默认为空,为空相当于是查全部
            Predic.Add("CustType", "");       //客户类型(0本单位 1往来客户) 为空相当于查全部，暂时不用 
            Predic.Add("Branchid", STypeID_);       //分店
            Predic.Add("OperatorId", "00000");  //当前操作人
            Predic.Add("IncludeYSYF", "1");      //是否包多应收应付
            Predic.Add("attrib", "-1");       //进行归类
            Predic.Add("attribTypeid", "-1");
            Predic.Add("showDetail", "0"); //是否显明细
            Predic.Add("IncludeOAP", "");
            Predic.Add("AtypeIDRecList", "");
            Predic.Add("ViewAllStock","7276192");
            DataTable Table = new DataTable();
            Table = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", Table, Predic);

            // When the procedure signals no data by putting "B" in the first cell, the caller
            // receives a table with no columns as well as no rows. Code reading this result has to
            // check the row count, not column names.
            if (Table.Rows.Count > 0)
            {
                if (Table.Rows[0][0].ToString() == "B")
                {
                    //没有应付数据
                    Table = new DataTable();
                }
            }

            return Table;

        }
        #endregion
        #region 拜访管理
        /// <summary>
        /// Lists the customers each employee both planned and signed in at on the given day, with
        /// the customer's name, area, comment and contact text. When ename is blank, every employee
        /// is included.
        /// </summary>
        public override DataTable GetXuyifang(string ename, string edate, string DbName)
        {
            DataTable Table = new DataTable();
            string sql = "";
            string where = "";
            string employeeid = "";
            // Two filters are built because the plan subquery names the employee a.ETypeid, while
            // the sign-in subquery names it EmployeeID.
            if (ename.Trim() != "")
            {
                where = " and a.ETypeid='" + SqlText(ename) + "'  ";
                employeeid = " and  EmployeeID ='" + SqlText(ename) + "' ";
            }
            // Plans are matched on the first 11 characters of billdate, and sign-ins on the first
            // 11 characters of Time. A plan row pairs with a sign-in only when the employee, the
            // customer and that day text all agree. The final GROUP BY leaves one row per
            // employee, day and customer, however many sign-ins there were. Btype is left-joined,
            // so a customer id missing from Btype still appears, with null details.
            sql = "      select ff.*,btype.fullname fullname,btype .Area address,BTYPE.comment COMMENT,Btype.TelAndAddress from ( SELECT a.etypeid,b.BtypeID,a.BillDate FROM (SELECT a.etypeid, b.Customerid,a.BillDate FROM Belrator_EmBaiCusPlan a,   Belrator_EmBaiCusPlan_list b WHERE a.billid=b.billid and SUBSTRING(a.billdate,1,11) ='" + SqlText(edate) + "' " + where + ") a,  (SELECT  EmployeeID,BtypeID,COUNT(*) Num,SUBSTRING(Time,1,11) datetime FROM Belrator_Signing WHERE BtypeID!='' and   SUBSTRING(Time,1,11) ='" + SqlText(edate) + "' " + employeeid + "  group BY EmployeeID,BtypeID,SUBSTRING(Time,1,11) ) b    WHERE a.ETypeid=b.EmployeeID AND a.Customerid=b.BtypeID and b.datetime=a.BillDate  GROUP BY a.etypeid,a.BillDate,b.BtypeID)ff left join    btype on btype.typeid =ff.BtypeID  ";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), Table);
        }

        /// <summary>
        /// Lists the customers planned for the given day that have no sign-in that day, or every
        /// planned customer when the day has no sign-ins. Here the plan's BillDate must equal edate
        /// exactly, not just its first 11 characters.
        /// </summary>
        public override DataTable GetWeifang(string ename, string edate, string DbName)
        {
            DataTable Table = new DataTable();
            string sql = "";
            string where = "";
            string employeeid = "";
            string employeeid2 = "";
            if (ename.Trim() != "")
            {
                where = " and aa.ETypeid ='" + SqlText(ename) + "' ";
                employeeid2 = " and EmployeeID ='" + SqlText(ename) + "' ";
                employeeid = " and  EmployeeID ='" + SqlText(ename) + "' ";
            }

            // A probe query that checks whether any sign-in with a customer id exists for that
            // day, and for that employee when one is given. Its result decides which of the three
            // queries below runs.
            string sql3 = " select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + SqlText(edate) + "'  " + employeeid2 + "  and btypeid!='' ";
            DataTable tablenum = new DataTable();
            tablenum = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql3.ToString(), tablenum);
            if (tablenum.Rows.Count > 0)
            {
                // Only the first row's value is checked. A non-blank value selects the query that
                // removes already-visited customers.
                if (tablenum.Rows[0][0].ToString() != "")
                {
                    // When sign-ins exist, planned customers without one are listed. The extra
                    // left join to Belrator_Signing matches only that day's sign-ins and keeps
                    // employees who made none.
                    sql = "      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid " + where + "  and aa.BillDate='" + SqlText(edate) + "'   and b.Customerid not in (select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + SqlText(edate) + "'  " + employeeid + " and btypeid!='')  group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID left join Belrator_Signing s  on s.EmployeeID=c.ETypeid and SUBSTRING(s.[Time],1,11)='" + SqlText(edate) + "' group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";
                }
                else
                {
                    // Without usable sign-ins, nothing is removed, so every customer planned for
                    // that day is returned.
                    sql = "      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid " + where + " and aa.BillDate='" + SqlText(edate) + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID  group by c.Customerid,c.ETypeid,g.FullName ,g.area ,g.comment,g.TelAndAddress ";
                }

            }
            else
            {
                sql = "      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid  " + where + " and aa.BillDate='" + SqlText(edate) + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID    group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";
            }



            // Whichever branch ran, the query is run against the DbName database, and its table is
            // returned directly.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), Table);

        }
        #endregion

        #region 设置:检查更新前初始化基础资料

        /// <summary>
        /// 设置:检查更新前初始化基础资料
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="connectstr"></param>
        /// <param name="typeid"></param>
        /// <param name="EditionName"></param>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            // TurnValue stays false until the unit-price procedure sets it, so each early return
            // below reports false.
            int Result = -1;
            bool TurnValue = false;
            System.Text.StringBuilder strSql_Delete = new System.Text.StringBuilder(); //Insert
            // Belrator_PriceType is rebuilt from scratch. Price types of type M or K, and CKCB,
            // are left out. ZDSJ is stored as '88881', and LSSJ1 is stored as 'RetailPrice' with
            // Type 'DefaultSalePrice'. Every row is marked as Sale.
            strSql_Delete.Append(" Delete From Belrator_PriceType;");
            strSql_Delete.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment)");
            strSql_Delete.Append(" Select  "); 
            strSql_Delete.Append("  CASE WHEN PriceTypeID ='ZDSJ' THEN '88881' WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END , CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END,'Sale' as SaleOrBuy, ");
            strSql_Delete.Append("  PriceName as FullName,DisplayName as Comment ");
            strSql_Delete.Append(" From PriceType where type!='M'  AND  type!='K'  AND PriceTypeID!='CKCB' ");

            // A negative result from ExecuteSql counts as failure and ends the method before any
            // later step.
            Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString());          //删除数据   
            if (Result < 0)
                return TurnValue;
            strSql_Delete.Length = 0;
            // PriceTypeID takes the mapped code, so later steps match price types by 'RetailPrice'
            // or '88881', not by the source ids.
            strSql_Delete.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            strSql_Delete.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");

            Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString());
            if (Result < 0)
                return TurnValue;
            strSql_Delete.Length = 0;
            // Only rows whose mapped code still equals a source PriceTypeID match this join. For
            // example, the 'RetailPrice' row finds no PriceType 'RetailPrice' and keeps the
            // PriceName given at insert.
            strSql_Delete.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString());
            if (Result < 0)
                return TurnValue;

            strSql_Delete.Length = 0;
            // Customers are only added, never updated. A Btype row already in Belrator_Customer,
            // matched by TypeID_, keeps its old values. The root '00000' and deleted rows are
            // skipped.
            strSql_Delete.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            strSql_Delete.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");

            Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString());
            if (Result < 0)
                return TurnValue;

            strSql_Delete.Length = 0;
            // Goods follow the same add-only rule and also skip stopped items. Barcodes are
            // trimmed on both sides, and UseLifeDay and PerMitNo are given fixed values.
            strSql_Delete.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            strSql_Delete.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString());
            if (Result < 0)
                return TurnValue;
            //更新权限表
            strSql_Delete = new System.Text.StringBuilder();
            // User '00000' gets every price type, in PriceTypeID order. The ExecuteSql result is
            // not checked here, so a failure does not stop the method.
            strSql_Delete.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            strSql_Delete.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            strSql_Delete.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
         
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString()); 


            #region  提取计价单位到计价单位表

            strSql_Delete = new System.Text.StringBuilder();
            strSql_Delete.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // Units are taken from both Unit1 and Unit2 after trimming. The NOT IN against
            // existing names and the GROUP BY together add each new name once. Because SQL NOT IN
            // returns nothing when the subquery yields a null, a null FullName already in
            // Belrator_Units would stop any new units being added.
            strSql_Delete.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql_Delete.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            strSql_Delete.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql_Delete.Append(" Group By LTrim(RTrim(Unit1));");

            Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString());
            if (Result < 0)
                return TurnValue;

            // Unit2 names go in after the Unit1 insert has run, so a name already added from Unit1
            // is caught by the NOT IN and is not inserted twice.
            strSql_Delete.Length = 0;
            strSql_Delete.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            strSql_Delete.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql_Delete.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            strSql_Delete.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql_Delete.Append(" Group By LTrim(RTrim(Unit2));");

            Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql_Delete.ToString());
            if (Result < 0)
                return TurnValue;

            // The procedure runs with @SysType '1' and @IxveRixMaxNum '0'. Any exception is
            // swallowed and the method goes on to the next step.
            try
            {
                IDataParameter[] parameters = new IDataParameter[2];
                parameters[0] = new System.Data.SqlClient.SqlParameter("@SysType", "1");
                parameters[1] = new System.Data.SqlClient.SqlParameter("@IxveRixMaxNum", "0");
                Dictionary<String, Object> parms = new Dictionary<String, Object>();
                TurnValue = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", parameters);
            }
            catch { }
            #endregion

            // Only typeid "2" copies data to SQLite. Any other value returns true once the
            // server-side steps have succeeded.
            if (typeid == "2")
            {
                string sqlItem = "";
                bool running = false;

                #region 检查更新 客户作业员主类 表
                // Accounts under the listed prefixes in branch '0000100001' are copied. A ParID of
                // '00001' or '00002' becomes '00000', so those accounts sit at the top level of
                // the copy. Type is '2' for 0000100888, '1' for 0000200888 and '0' for the rest.
                sqlItem = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0' and BranchID='0000100001'";
                // SQLiteDataFill runs the query through the server helper and writes the rows into
                // the named SQLite table. On false, the method stops, and tables filled before
                // this point stay as they are.
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "AType", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }

                // Expense items are the direct children of '0000400003'. Their parent becomes
                // '00000' in the copy, and they are ordered by TypeID.
                sqlItem = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber  From AType  Where (ParID='0000400003') and Deleted='0' and BranchID='0000100001'  ORDER BY TypeID;";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "FeiYong", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }


                #endregion

                #region 检查更新 商品 表
                // Goods are copied with prices and image names, the image coming from
                // Belrator_PType through the left join, so goods missing there get a null
                // Imagestr.
                sqlItem = " Select p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard,  p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,  RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,wp.obligate2 AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag IxveRixMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid ,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan  From  PType p LEFT join dbo.Belrator_PType wp  ON p.TypeID =wp.TypeID_  LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId where TypeID<>'00000' and stop='0' and deleted='0'";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "PType", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 尺码 表
                // The size, size group and color copies send a blank IxveRixMaxNumber and carry
                // UpdateTag under the name tag.
                sqlItem = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,'' IxveRixMaxNumber,UpdateTag  tag  From SIZE";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "SIZE", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }

                sqlItem = " select sizegroupid,name,remark, '' IxveRixMaxNumber,UpdateTag  tag from sizegroup";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "sizegroup", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }

                // SizeGroupRelation is copied in full, with no deleted or stop filter.
                sqlItem = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "SizeGroupRelation", connectstr, EditionName);      
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 颜色 表
                sqlItem = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,'' IxveRixMaxNumber,UpdateTag  tag From Color";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "Color", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 尺码颜色 表
                // Barcodes come from PtypeBar and MultiBarList through UNION ALL. The second
                // source gets SysRow Pri+1. Both halves are comma joins, so a barcode appears only
                // when its color, its size and a Belrator_PTypeUnits row with UnitNum '1' all
                // exist.
                sqlItem = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' "
                       + "UNION ALL "
                       + "select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,"
                       + "e.UnitID_, c.BarCode as ColorBar,"
                       + "b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment "
                       + " from PType A,MultiBarList B,Color c,Size d,"
                       + "Belrator_PTypeUnits e "
                       + " where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID "
                       + " and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "PTypeBarCode", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 客户 表
                // Only units under prefixes 00001, 00002, 00006 and 00007 are copied. LSSJ1 is
                // renamed 'RetailPrice' to match the price type mapping above. ZT is '2' for
                // 00001, '1' for 00002 and '3' otherwise. A unit with several BtypeDistribute rows
                // is copied once per row, and one with none gets DiscountType '0'.
                sqlItem = " Select b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE  '3' END AS ZT ,0 ROWINDEX,Address,b.updatetag IxveRixMaxNumber,'' ETypeID  ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%'OR TypeId LIKE '00007%') and deleted='0' and stop='0'   ";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "BType", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion


                #region 检查更新 员工 表
                // The root employee '00000' is not excluded here. It is marked IsEmployee '0', and
                // every other employee is marked '1'.
                sqlItem = " Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,updatetag IxveRixMaxNumber, 0 RowIndex From Employee where deleted='0' and stop='0'    ";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "Employee", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 仓库 表
                // Warehouses '00000' and '99999' are left out, and stopped warehouses are not
                // filtered.
                sqlItem = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber,0 RowIndex,BRANCHTYPE From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "Stock", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 部门表
                sqlItem = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber,0 ROWINDEX From Department where deleted='0' and TypeID!='00000' ";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "Department", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 库存表
                // Stock levels are copied without any filter. Color, size, batch and date fields
                // are sent blank, and IsPrivateAdd is '0'.
                sqlItem = "Select KTypeID as KTypeID_,PTypeID as PTypeID_,Qty,Price,Total,'' as ColorID,'' as SizeID,'' as GoodsNumber,'' ProduceDate,'' as ValidDate,''as InOutFactoryDate, GoodsOrder,'0' as IsPrivateAdd From GoodsStocks ";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "GoodsStocks", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 产品计量单位表
                // Unit conversions are read from Belrator_PTypeUnits and written to the SQLite
                // table PTypeUnit.
                sqlItem = "Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "PTypeUnit", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }
                #endregion

                #region 检查更新 分店 表
                // Branches go into the SQLite table SType. The root '00000' and deleted branches
                // are skipped, and Type, TypeName, Person and MoPhone are sent blank.
                sqlItem = "Select BranchType as BranchType,BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,  '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag IxveRixMaxNumber From Branch where BranchID!='00000' and Deleted='0';";
                running = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sqlItem, "SType", connectstr, EditionName);
                if (!running)
                {
                    return false;
                }

                #endregion

              
            
            }
            // Reached only when every checked step has succeeded. The value the unit-price
            // procedure set in TurnValue is not returned here.
            return true;

        }

        #endregion

    }
}
