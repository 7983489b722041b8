/*
 * Serves a mobile ERP interface over SQL Server. Each public method overrides a virtual member of
 * FZSIIV30, takes an account-set name (DbName), gets a helper from
 * DBManager.SQLDBManger.getDbHelper(DbName) and returns a DataTable, a string or a flag. Most
 * readers build T-SQL text by concatenation: text values go through SqlQuote and sync thresholds
 * through SqlNumber, and incremental readers return only rows whose updatetag is above the
 * caller's threshold. Several report methods first call getUserPower with the permission flags
 * PNum, BNum, KNum, ANum, SNum and ENum, then join the Belrator_*Right tables for each flag that
 * is not "1". Other methods pass key/value dictionaries to stored procedures, while InsertVipCard,
 * UpdatePtypeFZ and Belrator_PriceType_BasicInfoData_FillSqlite run multi-step write sequences in
 * which later steps rely on the rows earlier steps wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// ERP移动端接口二次开发 一Mac授权
    /// </summary>
    class FZBANV55 : DBUtility.PhoneInterface.FZSIIV30
    {
        #region 授权处理

        /// <summary>
        /// 网上订货获取价格体系
        /// </summary>
        /// <param name="DbName">帐套</param>
        /// <param name="PTypeID">商品编码)</param>
        /// <param name="BTypeID">客户编码</param>
        /// <param name="STYPEID">门店编码</param>
        /// <returns></returns>
        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID)
        {
            DataTable dt = new DataTable();
            // Quoting has to happen before the comma expansion, because the expansion adds quote
            // characters that SqlQuote would otherwise double. Example: PTypeID "A,B" is unchanged
            // by quoting, becomes "A','B" after the Replace and "'A','B'" after wrapping, which
            // gives IN('A','B'). A single id "A" becomes "'A'".
            PTypeID = SqlQuote(PTypeID);
            BTypeID = SqlQuote(BTypeID);
            PTypeID = PTypeID.Replace(",", "','");
            PTypeID = "'" + PTypeID + "'";
            // Joins each price-trace row to every unit row of its product, so a product with three
            // unit rows returns three rows per customer price. Cost and sale prices are rounded to
            // two places and returned as text, with a missing price shown as 0.00. The buy
            // discount is rounded to two places and the sale discount to four.
            string sbSql = @"SELECT WPU.UnitID_ ,cast( buydiscount as decimal(18,2)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount, BtypeID AS BTypeID_,PtypeID AS PTypeID_,
   Cast(Cast(ISNULL(costprice,'0') as decimal(18,2)) as varchar(20))  as CostPrice,
  Cast(Cast(ISNULL(saleprice,'0') as decimal(18,2)) as varchar(20))  AS SalePrice
  FROM  PriceTrace ,Belrator_PTypeUnits WPU where PriceTrace.PtypeID=WPU.PTypeID_ and BtypeID='" + BTypeID + "' and  PtypeID in(" + PTypeID + ") ";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), dt);
        }

        /// <summary>
        /// Answers true for every account set and employee without touching the database, so this
        /// variant never reports a negative result.
        /// </summary>
        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            return true;
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="DbName">帐套</param>
        /// <param name="ptypeid">商品编码</param>
        /// <returns></returns>
        public override string images(string DbName, string ptypeid)
        {
            string sql = "";
            // The product id is quoted into the literal. Only the first returned row is read
            // below.
            sql = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + SqlQuote(ptypeid) + "'";
            DataTable dt = new DataTable();
            string s_base64 = "";
            // Any query failure is swallowed and leaves dt with no rows, so a failed read and a
            // product without a picture both end in "-1".
            try
            {
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql, dt);
            }
            catch (Exception)
            {
            }
            if (dt.Rows.Count > 0)
            {
                // Graph holds binary image data. It is cast to a byte array and returned as base64
                // text, so a 3-byte image becomes a 4-character string.
                byte[] bt = (byte[])dt.Rows[0]["Graph"];
                s_base64 = Convert.ToBase64String(bt);
                return s_base64;
            }
            else
            {
                return "-1";
            }
        }

        /// <summary>
        /// 获取经销商
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public override DataTable GetCYListDealers(string DbName, string strWhere)
        {
            //经销商登录
            DataTable dt = new DataTable();
            string strsql = "";
            // Lists dealer logins that are neither stopped nor deleted, leaving out SysType 8. The
            // left join keeps a login whose Btypeid has no BType row, with a null Btypename.
            // BTypePriceType is always an empty string, and the login user id and name are renamed
            // ETypeID_ and EFullName for the caller.
            strsql = @" Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }

        public override DataTable GetSizeGroupRelationCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Returns the whole size-group relation table on every call with no updatetag
            // threshold, so the caller always gets every group-to-size pair.
            strSql.Append("   select sizegroupid,sizeid,rec  from SizeGroupRelation");
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        public override DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Incremental read: only groups whose updatetag is above the threshold come back.
            // updatetag is also returned as xiwamaxnumber, so the largest value in one result can
            // serve as the next threshold. SqlNumber normalizes the threshold, so " 120 " becomes
            // 120. Text that is not a number throws before any query runs.
            strSql.Append("  select sizegroupid,name,remark,  updatetag xiwamaxnumber from sizegroup where updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        public override DataTable GetColorCYList(string DbName, string strWhere)
        {

            // Uses the same threshold scheme as the size groups: colors whose updatetag is above
            // strWhere, with Name, Remark and UpdateTag renamed for the client.
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            //增量处理
            strSql.Append("  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber From Color where updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        public override DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Sizes use the same updatetag threshold, returned as xiwamaxnumber next to the
            // renamed name and remark columns.
            strSql.Append("  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,updatetag xiwamaxnumber  From SIZE where updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// 商品尺码颜色条形码
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public override DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            //商品条码表
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Returns one row per PtypeBar barcode, with color and size names and bar codes looked
            // up by id. Every unit row of the product in Belrator_PTypeUnits joins in, so a
            // product with two unit rows returns each barcode twice, once per UnitID_. The
            // threshold is compared with the product's updatetag, not the barcode's, and stopped
            // or deleted products are left out.
            strSql.Append(" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,  ");
            strSql.Append(" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  ");
            strSql.Append(" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            strSql.Append(" where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            strSql.Append(" and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// 商品多单位
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public override DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            //多单位关联表
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Returns every unit row whose product's updatetag is above the threshold; the
            // correlated subquery ties each unit row to its own product. This reader goes through
            // Query(...).Tables[0], so the table is the first one of the returned DataSet rather
            // than the passed-in dt.
            strSql.Append(" Select  PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits  where  PTypeID_ in (select TypeID from  ptype where ptype.TypeID=Belrator_PTypeUnits.PTypeID_ and   ptype.updatetag>" + SqlNumber(strWhere) + ")");
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 获取订单详情
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="Vchcode"></param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {
            // Returns the lines of one voucher, each detail row (dlydatadetail) joined to its
            // dlydata line by dlyorder and to the product. Only lines with a positive quantity and
            // Usedtype '3' are returned, so an unknown Vchcode gives an empty table.
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Color and size are left joins, so a detail row whose color or size id has no master
            // row still appears, with a null name. The order-prefixed columns repeat the detail
            // row's own keys under a second set of names.
            strSql.Append(@"   SELECT a.DlyOrder,a.Vchcode, a.PtypeId PtypeId,p.UserCode pusercode,p.FullName pfullname,b.ColorId ColorID,Color.Name colorname, ");
            // PCTYPEID and PSTYPEID left-pad the color and size ids to five characters: color 7
            // gives '00007', and an id with more than five digits keeps only its last five. hsl is
            // the reciprocal of UnitRate1 rounded to six places, so a rate of 4 gives 0.25.
            // SingleUnit is 0 for voucher types absent from vt, otherwise the product's own value.
            // The '2' = '3' test is false, so Assist1 always comes from dbo.GetptypeuniquecodeStr.
            strSql.Append(@" size.SizeId SizeId,size.Name sizename,b.phrows as orderPhrows,b.dlyorder as orderDlyorder,b.ColorId as orderColorid,b.sizeid as orderSizeid 
  ,a.BillType,a.VchType,a.BranchID,a.AtypeId,a.BtypeId,a.EtypeId,a.KtypeId,a.Dtypeid,   
   a.CostMode,b.ColorId,a.Discount,a.VipCardID,a.VipDiscount,     
   a.DiscountPrice  as DiscountPrice, a.TaxPrice  as TaxPrice, a.Price  as Price, b.Qty  as Qty, 
  a.retailprice  as retailprice,   a.JoinCostPrice  as JoinCostPrice,  b.CostTotal,b.Total,b.TaxTotal,b.Tax_Total,b.BargainTotal,b.DiscountTotal,     
  a.Tax,a.[Date],a.UsedType,a.Period,a.Unit,b.[Convert],   b.JoinCostTotal,a.MarketDiscount, 
   a.MarketDiscount1,b.SaleMoney,convert(int,a.IfSupply) as IfSupply,a.Comment,     
   a.dlyorder as roworder,a.SaleMode,a.CustValue1,a.CustValue2,a.CustValue3,a.CustValue4,a.CustValue5,a.CustValue6,opid,     
  right('00000'+cast(b.ColorId as varchar),5) as PCTYPEID,  
   right('00000'+cast(b.SIZEid as varchar),5)  as PSTYPEID,   
  CAST(' 'AS VARCHAR(50)) as SysBar,   CAST(' 'AS VARCHAR(50)) as MutiBar,  b.SaleMoney as ExactMoney,(a.retailprice*b.Qty) as RetailTotal,' ' as CostType,0.00 as RecPrice,0 as RowColor,     
    case when '2' = '3' then  CAST(''AS VARCHAR(50)) else  dbo.GetptypeuniquecodeStr(b.dlyorder,b.sizeid) end as Assist1,      
  pmm.usercode as PackCode,pmm.PMName as PackName,cast(pmm.qty as varchar) AS PackZS,a.packqty,pmm.pmid, pmd.qty as pmqty,packrate, 
   round(1/UnitRate1,6)  as hsl,     
      case when vt.vchtype is null then 0 else p.SingleUnit end as SingleUnit, 1 as UseBaseUnit,   
    p.unit1  as unit1,        p.unit2  as unit2,p.sizegroupid as psgid,'100.00' as cxzk     
     ,CAST(' 'AS VARCHAR(50)) as zhsl,0.00 as qty2   FROM dlydatadetail b inner join dlydata a on a.dlyorder = b.dlyorder 
  inner join ptype p on a.ptypeid = p.typeid      
   left join ( select distinct vchtype from vchcon where display = 1 and self = 1 and columnno = 13 
   or display = 1  and self = 1 and columnno = 14  or display = 1 and self = 1 and columnno = 
   15 or display = 1 and self = 1 and columnno = 16 
    ) vt on a.vchtype = vt.vchtype 
  left join pmmain pmm on a.packcode = pmm.pmid     
    left join pmdetail pmd on pmm.pmid = pmd.pmid and b.sizeid = pmd.pstypeid   
   left join Color on Color.ColorID=b.ColorID left join size on size.SizeId=b.SizeID   
  WHERE a.vchcode = '" + SqlQuote(Vchcode) + "'  and  b.Qty >0   and a.Usedtype='3'    ");
            // vt holds the distinct voucher types that have a vchcon column 13 to 16 with display
            // = 1 and self = 1. The pack columns come from the pmmain row named by the line's
            // packcode and, through pmdetail, from the pack quantity for this size. Both are left
            // joins, so lines without a pack carry nulls.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// 获取订单生单
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">截止日期</param>
        /// <param name="State">状态 100是所有</param>
        /// <param name="EtypeID_">经手人id</param>
        /// <param name="BillCode">查询单号</param>
        /// <param name="KtypeID_">调出仓库id</param>
        /// <param name="KtypeID2_">调入仓库id</param>
        /// <param name="PtypeID_">商品id</param>
        /// <param name="SaveBeginDate">列表过滤保存日期开始时间</param>
        /// <param name="SaveEnddate">列表过滤保存日期结束时间</param>
        /// <param name="LoginID">登陆ID</param>
        /// <param name="StypeID_">门店ID</param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_)
        {
            DataTable dt = new DataTable();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string sqlBm = "";
            string sqlWhere = "";
            //日期区间-日期
            if (BeginDate.Trim().Length != 0)
                sqlWhere += "  and  a.date >= '" + BeginDate + "' ";
            if (EndDate.Trim().Length != 0)
                sqlWhere += "  and  a.date <= '" + EndDate + "' ";
            //日期区间-保存日期
            if (SaveBeginDate.Trim().Length != 0)
                sqlWhere += "  and  a.accounttime >= ''  ";
            if (SaveEnddate.Trim().Length != 0)
                sqlWhere += "  and  a.accounttime <= '' ";
            //经手人
            if (EtypeID_.Trim().Length != 0)
                sqlWhere += "  and  a.EtypeId like '" + EtypeID_ + "%' ";
            //单号
            if (BillCode.Trim().Length != 0)
                sqlWhere += "  and  a.number like '%" + BillCode + "%' ";
            //调出仓库
            if (KtypeID_.Trim().Length != 0)
                sqlWhere += "  and  a.KtypeId like '" + KtypeID_ + "%' ";
            //调入仓库
            if (KtypeID2_.Trim().Length != 0)
                sqlWhere += "  and  a.KtypeId2 like '" + KtypeID2_ + "%' ";
            //物料
            if (KtypeID2_.Trim().Length != 0)
                sqlWhere += "  and  b.PtypeID_ like '" + KtypeID2_ + "%' ";

            // The filters are handed by name to the stored procedure pr_belratorFZGetBillCourse_CS
            // through sql_table_erpfzyaohuo. Each dictionary key pairs with the value given here.
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // BillCenterType, vchtype, PHID, ExpandId, AuditStatus and the operator id "00000" are
            // fixed for this list. Keys with empty strings are passed as blanks rather than left
            // out of the dictionary.
            parameters["BillCenterType"] = "3";
            parameters["vchtype"] = "0";
            parameters["begindate"] = BeginDate;
            parameters["enddate"] = EndDate;
            parameters["BranchId"] = StypeID_;
            parameters["Ktypeid"] = KtypeID_;
            parameters["Btypeid"] = "";
            parameters["BillState"] = State;
            parameters["Ptypeid"] = PtypeID_;
            parameters["Etypeid"] = EtypeID_;
            parameters["InputNo"] = "";
            parameters["Atypeid"] = "";
            parameters["number"] = BillCode;
            parameters["summary"] = "";
            parameters["Comment"] = "";
            parameters["CustField"] = "";
            parameters["InputNo2"] = "";
            parameters["InputNo3"] = "";
            parameters["InputNo4"] = "";
            parameters["InputNo5"] = "";
            parameters["PHID"] = "0";
            parameters["ExpandId"] = "-1";
            parameters["CurrOperatorID"] = "00000";
            parameters["AuditStatus"] = "100";
            parameters["dlyndxcomment"] = "";
            parameters["savebegindate"] = SaveBeginDate;
            // A blank save end date is replaced by a far-future date, which leaves the save-date
            // range open at its upper end. A blank save begin date is passed on as an empty
            // string.
            parameters["saveenddate"] = SaveEnddate.Trim().Length != 0 ? SaveEnddate : "9999-12-12";
            parameters["accounttime"] = "";

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfzyaohuo("pr_belratorFZGetBillCourse_CS", dt, parameters);
        }

        public override DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // PNum, BNum and ENum are this method's parameters, while KNum, ANum and SNum are
            // fields. All six go by ref, so getUserPower can replace the permission flags before
            // the branches below read PNum and BNum.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // Every text value embedded in a literal has its single quotes doubled; for example,
            // O'Neil becomes O''Neil.
            STypeID_ = SqlQuote(STypeID_);
            BeginDate = SqlQuote(BeginDate);
            EndDate = SqlQuote(EndDate);
            KTypeID_ = SqlQuote(KTypeID_);
            PTypeID_ = SqlQuote(PTypeID_);
            ETypeID = SqlQuote(ETypeID);
            BTypeID_ = SqlQuote(BTypeID_);
            UserId = SqlQuote(UserId);

            //获取数据
            DataTable dt = new DataTable();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            // Rows come back ordered by color id.
            string wOrder = " order by d.colorid ";
            string st2, st4, trdqx, join2, nst;
            nst = string.Empty;

            // PNum "1" adds no product filter. Any other value left-joins Belrator_PRight on the
            // product and adds a WHERE test on w.Etypeid. That test rejects the nulls produced by
            // a missing rights row, so only products granted to UserId remain.
            if (PNum == "1")
            {
                st2 = "   ";
                trdqx = " ";
            }
            else
            {
                st2 = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                trdqx = " and w.Etypeid='" + UserId + "'  ";
            }

            // BNum applies the same rule to customers through Belrator_BRight: "1" adds nothing,
            // and any other value keeps only customers granted to UserId.
            if (BNum == "1")
            {
                st4 = "   ";
                join2 = "";
            }
            else
            {
                st4 = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                join2 = " and wb.Etypeid='" + UserId + "'";
            }
            string wHrBranch = "";
            // Builds the branch filter. An empty STypeID_ becomes LIKE '%', which matches any
            // non-null branch, and a single id becomes a prefix test. A list such as
            // "00001,00002,00003" becomes And (a.BranchID like '00001%' or a.BranchID like
            // '00002%' or a.BranchID like '00003%' ), with the parenthesis opened on the first id
            // and closed on the last.
            if (STypeID_.ToString().Trim() == "")
            {
                wHrBranch = "  And a.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] b = STypeID_.Split(',');
                if (b.Length == 1)
                {
                    wHrBranch = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    for (int k = 0; k < b.Length; k++)
                    {
                        if (k == 0)
                        {
                            wHrBranch += "  And (a.BranchID like '" + b[k] + "%'  ";
                        }
                        else if (k == b.Length - 1)
                        {
                            wHrBranch += "  or a.BranchID like '" + b[k] + "%' ) ";
                        }
                        else
                        {
                            wHrBranch += "  or a.BranchID like '" + b[k] + "%'  ";
                        }
                    }
                }
            }

            #region 拼加表表头查询
            //单据日期,销售数量。销售金额。
            strSql.Append(@" Select  a.number BillCode,p.unit1,bt.usercode busercode,bt.fullname bfullname,a.date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,e.sizeid SizeID,e.name Size, d.colorid ColorID,d.name ColorName,    ");
            strSql.Append("   '' Type,    ");
            // Quantities are summed with the sign flipped, so rows stored as negative report as
            // positive. A whole sum is shown with two decimals and any other sum with one,
            // rounded: 3 gives '3.00' and 2.75 gives '2.8'. Price and Total follow the same rule.
            // Price is money over quantity from the DlyData columns, and it is '0' when that
            // quantity sums to zero, which also prevents the division.
            strSql.Append(@" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            strSql.Append(@" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");
            strSql.Append(@" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            strSql.Append(@" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            strSql.Append(@" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            strSql.Append(@" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");
            // st2 and st4 are blank or the permission joins chosen above. All other tables are
            // joined by conditions in the WHERE clause.
            strSql.Append(@" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E,PType p " + st2 + " ,BType BT  " + st4 + "");
            // Only rows of the listed voucher types with Redold 'F' and Draft '2' count. The date
            // range, branch filter and prefix tests on product, customer, warehouse and employee
            // are added below.
            strSql.Append(@" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224'  Or A.vchtype='100') and A.Redold='F' and A.Draft='2'    ");
            strSql.Append(@" and  B.PTypeID=P.TypeID    AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + trdqx + "" + join2 + "" + nst + "");
            strSql.Append(@" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID   ");
            strSql.Append(@" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' " + wHrBranch + "");
            strSql.Append(@" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   ");
            strSql.Append(@"  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'    ");
            // Groups the sale lines by bill, product, unit, color, size, date and customer, so
            // each output row is one product color and size on one bill.
            strSql.Append(@" GROUP BY  P.TypeID,P.UserCode,P.FullName,a.number ,e.sizeid,p.unit1,d.colorid,e.name,a.date,d.name,bt.usercode,bt.fullname ");
            strSql.Append(@"  " + wOrder + "");

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            #endregion
        }

        public override DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // getUserPower can rewrite PNum, BNum and ENum (parameters) and KNum, ANum and SNum
            // (fields) before PNum and BNum choose the joins.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BeginDate = SqlQuote(BeginDate);
            EndDate = SqlQuote(EndDate);
            KTypeID_ = SqlQuote(KTypeID_);
            PTypeID_ = SqlQuote(PTypeID_);
            ETypeID = SqlQuote(ETypeID);
            BTypeID_ = SqlQuote(BTypeID_);
            UserId = SqlQuote(UserId);

            //获取数据
            DataTable dt = new DataTable();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            string wOrder = "";

            ENum = "1";
            string st2, st4, trdqx, join2, nst;
            nst = string.Empty;

            if (PNum == "1")
            {
                st2 = "   ";
                trdqx = " ";
            }
            else
            {
                st2 = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                trdqx = " and w.Etypeid='" + UserId + "'  ";
            }

            if (BNum == "1")
            {
                st4 = "   ";
                join2 = "";
            }
            else
            {
                st4 = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                join2 = " and wb.Etypeid='" + UserId + "'";
            }

            #region 拼加表表头查询
            //单据日期,销售数量。销售金额。
            strSql.Append(@" Select '' BillCode,'' unit1,'' busercode,'' bfullname,'' date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,'' SizeID,'' Size, '' ColorID,'' ColorName,    ");
            strSql.Append("   '' Type,    ");
            strSql.Append(@" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            // Only the quantity is computed; Price and Total are empty strings.
            strSql.Append(@" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty, '' Price ,'' Total     ");
            strSql.Append(@" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E,PType p " + st2 + " ,BType BT  " + st4 + "");
            // This list tests RedWord instead of Redold and does not include voucher type 100.
            strSql.Append(@" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            strSql.Append(@" and  B.PTypeID=P.TypeID    AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + trdqx + "" + join2 + "" + nst + "");
            strSql.Append(@" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID   ");
            strSql.Append(@" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' ");
            strSql.Append(@" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   ");
            strSql.Append(@"  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'    ");
            // Uses the same filters as GetFZSaleDetailReport but groups by product only and has no
            // branch filter. The bill, unit, customer, size and color columns are empty strings,
            // so the table keeps the detail report's column names.
            strSql.Append(@"   GROUP BY  P.TypeID,P.UserCode,P.FullName  ");
            strSql.Append(@"  " + wOrder + "");

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            #endregion

        }

        /// <summary>
        /// 汇总供应商统计报表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="STypeID_"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="j"></param>
        /// <param name="UserId"></param>
        /// <param name="BNum"></param>
        /// <returns></returns>
        public override DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            // PNum, KNum, ANum, SNum and ENum are fields here, and only BNum is a parameter.
            // getUserPower can rewrite BNum before the branch below uses it.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BTypeID_ = SqlQuote(BTypeID_);
            UserId = SqlQuote(UserId);
            //获取数据
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string st = "", st2 = "", st3 = "";
            string wHrBtype = "";

            if (BTypeID_ == "00000") j = 0;
            if (UserId == "00001")
            {
                st = " BType B ";
                st2 = " where ";
            }
            //btype权限没使用
            if (BNum == "1")
            {
                // With BNum "1", the customer list is the plain BType table and the balance
                // subquery reads every BranchBtype row.
                st = " BType B ";
                st2 = "  ";
            }
            else
            {
                // Otherwise the list starts from Belrator_BRight and joins BType for rights of
                // UserId. Because the user test sits in the ON clause, rights rows of other users
                // give null BType columns, which the later B.Deleted='0' test drops. st2 and st3
                // add the same rights table to the subquery, so balances are summed only for
                // granted customers.
                st = "Belrator_BRight w left join BType B on w.RightID=b.TypeId and w.Etypeid='" + UserId + "' ";
                st2 = " ,Belrator_BRight w    ";
                st3 = " w.RightID=BR.BTypeID and w.Etypeid='" + UserId + "' and  ";
            }

            // An id longer than five characters narrows the list to that one customer. A
            // five-character id such as '00000' leaves every customer in.
            if (BTypeID_.Length > 5)
            {

                wHrBtype += " AND b.TypeID='" + BTypeID_ + "' ";
            }
            // Receivable is ArTotal plus prepayment and payable is ApTotal, summed per customer
            // over BranchBtype rows whose branch does not start with 00004. A customer without
            // balances has null totals: the CASE test on null is not true, so the ELSE branch
            // turns them into 0.00. A whole 150 shows as 150.00, and 12.345 rounds to 12.35.
            strSql.Append(@"    Select B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, 
                                    cast ( CASE WHEN Cast(BB.ARTotal as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))    
                                    ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,2)) as varchar(20)) END as decimal(18,2)) as ARTotal ,  
                                    Cast( CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,2)) as varchar(20))   
                                    ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,2)) as varchar(20)) END  as decimal(18,2)) as APTotal  
                                    From  " + st + @" left join  (SELECT  BtypeID,   
                                    SUM(ArTotal+prepayment) AS ArTotal,SUM(ApTotal) AS ApTotal from BranchBtype Br " + st2 + @"  where  " + st3 + @"  Br.BranchID NOT LIKE '00004%'   
                                    GROUP BY BTypeID )bb on BB.btypeid=B.TypeID    
                                    where B.Deleted='0'  " + wHrBtype + @"  
                                    ORDER BY b.TypeID ");

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// 销售明细列表  不分页
        /// </summary>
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
            // getUserPower can rewrite the permission flags passed by ref before PNum and BNum
            // pick the joins below.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BeginDate = SqlQuote(BeginDate);
            EndDate = SqlQuote(EndDate);
            KTypeID_ = SqlQuote(KTypeID_);
            PTypeID_ = SqlQuote(PTypeID_);
            ETypeID = SqlQuote(ETypeID);
            BTypeID_ = SqlQuote(BTypeID_);
            UserId = SqlQuote(UserId);

            //获取数据
            DataTable dt = new DataTable();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            string wOrder = "";
            string st, st2, nst, trdqx;
            nst = string.Empty;
            // PNum "1" reads PType directly. Otherwise the FROM list starts at Belrator_PRight
            // with PType joined for the rights of UserId, and trdqx ties each sale line's product
            // to a granted right.
            if (PNum == "1")
            {
                st = " PType p ";
                trdqx = " ";
            }
            else
            {
                st = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + "'";
                trdqx = "AND B.PTypeID=w.rightid";
            }


            // BNum "1" reads BType directly. Otherwise Belrator_BRight is added with BType joined
            // for UserId, and nst ties each bill's customer to a granted right.
            if (BNum == "1")
            {
                st2 = "  ,BType BT";
                nst = "";
            }
            else
            {
                st2 = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + UserId + "' ";
                nst = " and A.BTypeID=wb.RightID ";
            }

            #region 拼加表表头查询
            //单据日期,销售数量。销售金额。
            strSql.Append(@" Select '' BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            // Returns one row per customer, product, unit, color and size over the date range,
            // with the same sign flip and number formatting as GetFZSaleDetailReport. BillDate and
            // Type are empty strings.
            strSql.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            strSql.Append(@" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            strSql.Append(@" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");
            strSql.Append(@" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            strSql.Append(@" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            strSql.Append(@" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            strSql.Append(@" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");
            // st and st2 complete a comma-separated FROM list. That is why st2 starts with a
            // comma, while st follows the comma written after Size E.
            strSql.Append(@" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E," + st + st2 + "  ");
            strSql.Append(@" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            strSql.Append(@" and  B.PTypeID=P.TypeID " + trdqx + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            strSql.Append(@" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + nst + "  ");
            strSql.Append(@" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' ");
            strSql.Append(@" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   ");
            strSql.Append(@"  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'    ");
            strSql.Append(@" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            // The GROUP BY includes the customer, so the same product, color and size appears once
            // per customer. The ORDER BY casts Qty to DECIMAL(10,2) and sorts descending.
            strSql.Append(@" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,  BT.TypeId,BT.UserCode,BT.FullName order by cast(Qty as DECIMAL(10,2)) desc ");
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            return dt;
            #endregion
        }

        public override DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            //获取合计
            Dictionary<string, object> parameters2 = new Dictionary<string, object>();
            // The first call asks FZGetCurrentTotal, through sql_table_fzye, for totals of one
            // fixed account id, filtered to BTypeID_ and the branch STypeID_, with starttime
            // passed as its Enddate. The returned table is copied with Copy, so the caller's
            // dtTotal receives a new table detached from the one the helper returned.
            parameters2["szSelect"] = "Btype";
            parameters2["szAtypeid"] = "0000100005";
            parameters2["szPtypeid"] = "";
            parameters2["szBtypeid"] = BTypeID_;
            parameters2["szEtypeid"] = "";
            parameters2["szKtypeid"] = "";
            parameters2["Enddate"] = starttime;
            parameters2["dQty"] = "";
            parameters2["dTotal"] = "";
            parameters2["BranchId"] = STypeID_;
            parameters2["OperatorId"] = "00000";
            parameters2["IsStop"] = 0;
            parameters2["includeYS"] = 0;
            parameters2["includeYF"] = 0;
            parameters2["ViewAllStock"] = 0;
            //获取合计
            dtTotal = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, parameters2).Copy();
            DataTable dt1 = new DataTable();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The second call lists entries between starttime and endtime from FZMXZBGetAllList_CS
            // through sql_table_erpfz. It uses mode BK, the same account id, customer and branch,
            // and operator 00000.
            parameters["cMode"] = "BK";
            parameters["szAtypeId"] = "0000100005";
            parameters["szPtypeId"] = "";
            parameters["szBtypeId"] = BTypeID_;
            parameters["szEtypeId"] = "";
            parameters["szKtypeId"] = "";
            parameters["szPeriod"] = "";
            parameters["szBeginData"] = starttime;
            parameters["szEndData"] = endtime;
            parameters["ifjs"] = "0";
            parameters["ifstop"] = "";
            parameters["ifdraft"] = "";
            parameters["ifpost"] = "";
            parameters["SaleTraitname"] = "";
            parameters["deptid"] = "";
            parameters["CustType"] = "";
            parameters["Branchid"] = STypeID_;
            parameters["OperatorId"] = "00000";
            parameters["IncludeYSYF"] = "1";
            parameters["attrib"] = "-1";
            parameters["attribTypeid"] = "-1";
            parameters["showDetail"] = "0";
            parameters["IncludeOAP"] = "";
            parameters["AtypeIDRecList"] = "";
            parameters["ViewAllStock"] = "7276192";
            dt1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt1, parameters);
            // If the first cell of the first row is "B", the procedure's result is replaced by an
            // empty table, so the caller sees no entries. An empty result is returned as it is.
            if (dt1.Rows.Count > 0)
            {
                if (dt1.Rows[0][0].ToString() == "B")
                {
                    dt1 = new DataTable();
                }
            }
            return dt1;
        }
        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            //获取合计
            Dictionary<string, object> parameters2 = new Dictionary<string, object>();
            // Runs the same two-call sequence as GetReceivableListfz with a different fixed
            // account id: totals go into dtTotal first, then the list for the date range is read.
            parameters2["szSelect"] = "Btype";
            parameters2["szAtypeid"] = "0000200001";
            parameters2["szPtypeid"] = "";
            parameters2["szBtypeid"] = BTypeID_;
            parameters2["szEtypeid"] = "";
            parameters2["szKtypeid"] = "";
            parameters2["Enddate"] = starttime;
            parameters2["dQty"] = "";
            parameters2["dTotal"] = "";
            parameters2["BranchId"] = STypeID_;
            parameters2["OperatorId"] = "00000";
            parameters2["IsStop"] = 0;
            parameters2["includeYS"] = 0;
            parameters2["includeYF"] = 0;
            parameters2["ViewAllStock"] = 0;
            //获取合计
            dtTotal = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, parameters2).Copy();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["cMode"] = "BK";
            parameters["szAtypeId"] = "0000200001";
            parameters["szPtypeId"] = "";
            parameters["szBtypeId"] = BTypeID_;
            parameters["szEtypeId"] = "";
            parameters["szKtypeId"] = "";
            parameters["szPeriod"] = "";
            parameters["szBeginData"] = starttime;
            parameters["szEndData"] = endtime;
            parameters["ifjs"] = "0";
            parameters["ifstop"] = "";
            parameters["ifdraft"] = "";
            parameters["ifpost"] = "";
            parameters["SaleTraitname"] = "";
            parameters["deptid"] = "";
            parameters["CustType"] = "";
            parameters["Branchid"] = STypeID_;
            parameters["OperatorId"] = "00000";
            parameters["IncludeYSYF"] = "1";
            parameters["attrib"] = "-1";
            parameters["attribTypeid"] = "-1";
            parameters["showDetail"] = "0";
            parameters["IncludeOAP"] = "";
            parameters["AtypeIDRecList"] = "";
            parameters["ViewAllStock"] = "7276192";
            DataTable dt = new DataTable();
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt, parameters);
            // As in GetReceivableListfz, a first cell of "B" turns the result into an empty table.
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() == "B")
                {
                    dt = new DataTable();
                }
            }
            return dt;
        }
        public override DataTable GetXuyifang(string ename, string edate, string DbName)
        {
            // Both inputs are quoted before they are embedded. A blank employee id leaves both
            // employee filters out, so visits of every employee on that day are listed.
            ename = SqlQuote(ename);
            edate = SqlQuote(edate);
            DataTable dt = new DataTable();
            string str = "";
            string etidin = "";
            string etidin1 = "";
            if (ename.Trim() != "")
            {
                etidin = " and a.ETypeid='" + ename + "'  ";
                etidin1 = " and  EmployeeID ='" + ename + "' ";
            }
            // Finds visited customers. Plan entries (Belrator_EmBaiCusPlan and its list) whose
            // bill date starts with the given day are matched with sign-ins (Belrator_Signing) of
            // the same employee and customer, and the sign-in's first 11 characters must equal the
            // plan's BillDate. Sign-ins without a customer are skipped. The outer GROUP BY keeps
            // one row per employee, customer and date, and the left join to btype adds name, area,
            // comment and contact text.
            str = @"      select ff.*,btype.fullname fullname,btype .Area address,BTYPE.comment COMMENT,Btype.TelAndAddress from ( SELECT a.etypeid,b.BtypeID,a.BillDate FROM (SELECT a.etypeid, b.Customerid,a.BillDate FROM Belrator_EmBaiCusPlan a,   Belrator_EmBaiCusPlan_list b WHERE a.billid=b.billid and SUBSTRING(a.billdate,1,11) ='" + edate + "' " + etidin + ") a,  (SELECT  EmployeeID,BtypeID,COUNT(*) Num,SUBSTRING(Time,1,11) datetime FROM Belrator_Signing WHERE BtypeID!='' and   SUBSTRING(Time,1,11) ='" + edate + "' " + etidin1 + "  group BY EmployeeID,BtypeID,SUBSTRING(Time,1,11) ) b    WHERE a.ETypeid=b.EmployeeID AND a.Customerid=b.BtypeID and b.datetime=a.BillDate  GROUP BY a.etypeid,a.BillDate,b.BtypeID)ff left join    btype on btype.typeid =ff.BtypeID  ";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dt);
        }

        /// <summary>
        /// 店铺销售分析操作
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
        /// <param name="j"></param>
        /// <param name="UserId"></param>
        /// <param name="Num"></param>
        /// <param name="BNum"></param>
        /// <param name="DTypeID_"></param>
        /// <param name="ENum"></param>
        /// <param name="KNum"></param>
        /// <param name="NotZreo"></param>
        /// <returns></returns>
        public override DataTable GetKTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KNum, int NotZreo)
        {

            // PNum is a field here, since this method's parameter is named Num, while BNum, KNum
            // and ENum are parameters. getUserPower can rewrite all of them before the permission
            // branches read them.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            STypeID_ = SqlQuote(STypeID_);
            BeginDate = SqlQuote(BeginDate);
            EndDate = SqlQuote(EndDate);
            KTypeID_ = SqlQuote(KTypeID_);
            PTypeID_ = SqlQuote(PTypeID_);
            ETypeID = SqlQuote(ETypeID);
            BTypeID_ = SqlQuote(BTypeID_);
            UserId = SqlQuote(UserId);

            //获取数据
            DataTable dt = new DataTable();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string st4, tryqx, wOrder;
            st4 = "";
            tryqx = "";
            wOrder = "";
            // SortID 1 to 6 orders by quantity, total or price, each first descending and then
            // ascending. A null or any other value leaves the warehouse rows without an ORDER BY.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    wOrder = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    wOrder = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    wOrder = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    wOrder = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    wOrder = " order by cast(Price as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    wOrder = " order by cast(Price as DECIMAL(10,2)) asc  ";
                }
            }
            string sb, sb1;
            sb = "";
            sb1 = "";
            // Passing the root id '00000' forces j to 0, so sales are grouped by the first five
            // characters of their warehouse id. Otherwise j comes from the caller.
            if (KTypeID_ == "00000") j = 0;
            string wHrKtype, wHrKtype1;
            wHrKtype = "";
            wHrKtype1 = "";
            // User '00000' gets no permission joins. For any other user, each flag that is not "1"
            // adds a left join to its rights table plus an Etypeid test: products and customers of
            // the sale lines through st4 and tryqx, warehouses of the sale lines through sb and
            // sb1, and the listed stock rows through wHrKtype and wHrKtype1.
            if (UserId == "00000")
            {
                st4 = "   ";
                tryqx = "  ";
            }
            else
            {
                if (PNum == "1")
                {
                    st4 += "  ";
                }
                else
                {
                    st4 += " left join  Belrator_PRight W   on W.RightID=s.PtypeId ";
                    tryqx += "  and w.Etypeid='" + UserId + "'";
                }
                if (BNum == "1")
                {
                    st4 += "   ";
                }
                else
                {

                    st4 += "  left join Belrator_BRight wb on wb.RightID=s.BtypeId    ";
                    tryqx += "  and wb.Etypeid='" + UserId + "'";
                }
                if (KNum == "1")
                {

                    wHrKtype += "   ";
                    sb = "      ";
                }
                else
                {
                    wHrKtype += " left join Belrator_KRight WK    on WK.RightID=stock.typeId  ";
                    wHrKtype1 += " and WK.Etypeid='" + UserId + "' ";
                    sb = "  left join  Belrator_KRight WKk   on WKk.RightID=s.ktypeId  ";
                    sb1 = " and WKk.Etypeid='" + UserId + "' ";
                }
            }

            // Builds the branch filter the same way as GetFZSaleDetailReport, tested here against
            // the Branch row joined to each sale line.
            string wHrBranch1 = "";
            if (STypeID_.ToString().Trim() == "")
            {
                wHrBranch1 = "  And a.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] b = STypeID_.Split(',');
                if (b.Length == 1)
                {
                    wHrBranch1 = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    for (int k = 0; k < b.Length; k++)
                    {
                        if (k == 0)
                        {
                            wHrBranch1 += "  And (a.BranchID like '" + b[k] + "%'  ";
                        }
                        else if (k == b.Length - 1)
                        {
                            wHrBranch1 += "  or a.BranchID like '" + b[k] + "%' ) ";
                        }
                        else
                        {
                            wHrBranch1 += "  or a.BranchID like '" + b[k] + "%'  ";
                        }
                    }
                }
            }
            string wHrZero = "";
            // NotZreo 1 keeps only warehouses with a non-zero quantity. A warehouse without sales
            // in the range has a null kk.Qty, for which <> is not true, so it is dropped as well.
            if (NotZreo == 1)
            {
                wHrZero = " and kk.Qty<>'0'  ";
            }
            #region 拼加表表头查询
            //仓库，数量，金额。卡片

            strSql.Append(@"  SELECT stock.FullName kTypeName,STOCK.UserCode KTypeCode, stock.SonNum Sonnum,stock.ParID ParID, kk.KtypeID KTypeID_,kk.price Price,");
            // MTotal is total minus cost, and MlRate is that margin as a percentage of total:
            // total 200 and cost 150 give 50.00 and 25.00. A zero total makes NULLIF return null,
            // so MlRate is null and no division by zero happens.
            strSql.Append(@" CAST(kk.Qty AS DECIMAL(10,2)) Qty,CAST(kk.Total  AS  DECIMAL(10,2) ) Total,CAST(kk.Total-kk.CostTotal AS DECIMAL(10,2) ) MTotal,cast((kk.Total-kk.CostTotal)/NULLIF(kk.Total,0)*100 as dec(18,2))   AS MlRate FROM  stock " + wHrKtype + " LEFT JOIN (");
            // The subquery sums sales per warehouse prefix of length len(KTypeID_)+j. With
            // KTypeID_ '00001' and j 5, a sale in warehouse '000010000200003' is counted under
            // '0000100002' and joins the stock row with that id. price is the tax-inclusive total
            // over quantity, and it is '0' when the quantity sums to zero.
            strSql.Append(@" SELECT  SubString(S.Ktypeid,1,len('" + KTypeID_ + "')+" + j + ")   AS KtypeID,SUM(-S.[Qty]) AS [Qty] ,CASE WHEN SUM(-S.[Qty])='0' THEN '0' ELSE CAST(SUM(-S.[Tax_Total])/SUM(-S.[Qty]) AS DECIMAL(10,2)) END price, SUM(-S.[Tax_Total]) AS [Total],SUM(-S.total) AS ZQTotal ,");
            strSql.Append(@"    SUM(-S.[Tax_Total]) AS [Tax_Total] , SUM(-S.[TaxTotal]) AS [TaxTotal] ,SUM(-S.[CostTotal]) AS [CostTotal] , SUM(-s.Total) AS [BeginDiscountTotal]  ");
            strSql.Append(@" FROM    DlyData S   " + sb + "");
            strSql.Append(@" INNER JOIN dbo.Ptype FilterP ON s.PtypeId = FilterP.TypeId");
            strSql.Append(@" INNER JOIN dbo.Btype FilterB ON s.BtypeId = FilterB.TypeId");
            strSql.Append(@" INNER JOIN dbo.Employee FilterE ON s.EtypeId = FilterE.TypeId");
            strSql.Append(@" INNER JOIN dbo.Stock FilterK ON s.ktypeId = Filterk.typeId");
            strSql.Append(@"  INNER JOIN dbo.VchType FilterV ON s.vchtype = FilterV.vchtype");
            strSql.Append(@"  LEFT JOIN dbo.Branch a ON a.BranchID=s.BranchID " + st4 + "");
            strSql.Append(@"    WHERE   s.[date] >='" + BeginDate + "' AND s.[date] <=   '" + EndDate + "'  " + tryqx + sb1 + "");
            strSql.Append(@"     AND s.BtypeId LIKE '" + BTypeID_ + "%' AND s.PtypeId LIKE '" + PTypeID_ + "%' AND s.EtypeId LIKE '" + ETypeID + "%'   " + wHrBranch1 + "");
            // Only lines with Redold 'F' and one of the listed voucher types count, and warehouses
            // starting with 00004 are left out. Types 222 and 224 count only when usedtype is '1'.
            strSql.Append(@"    AND s.Redold = 'F' AND FilterK.TypeID NOT LIKE '00004%' AND s.vchtype IN (11,12,24,45,100,222,224) ");
            strSql.Append(@" AND (  s.Vchtype NOT IN (222, 224)  OR usedtype = '1' ) ");
            strSql.Append(@" GROUP BY SubString(S.Ktypeid,1,len('" + KTypeID_ + "')+" + j + ")  )kk ON kk.KtypeID=stock.TypeID  ");
            // The listed warehouses are KTypeID_ itself when it has no children, plus its direct
            // children. Sales grouped under a prefix with no such stock row do not appear, while
            // listed warehouses without sales appear with null figures.
            strSql.Append(@" WHERE  ((stock.typeid = '" + KTypeID_ + "' AND   stock.sonnum = 0 ) OR stock.parid = '" + KTypeID_ + "')  " + wHrKtype1 + "");
            strSql.Append(@" AND     (stock.typeid NOT LIKE '00004%')  AND (stock.typeid  NOT LIKE '99999%') " + wHrZero + wOrder + "");

            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            return dt;

            #endregion

        }
        public override DataTable GetWeifang(string ename, string edate, string DbName)
        {
            ename = SqlQuote(ename);
            edate = SqlQuote(edate);
            DataTable dt = new DataTable();
            string str = "";
            string etidin = "";
            string etidin1 = "";
            string etidin2 = "";
            // A blank employee id leaves all three employee filters empty, so the lists cover
            // every employee.
            if (ename.Trim() != "")
            {
                etidin = " and aa.ETypeid ='" + ename + "' ";
                etidin2 = " and EmployeeID ='" + ename + "' ";
                etidin1 = " and  EmployeeID ='" + ename + "' ";
            }

            // First reads the day's sign-ins that name a customer, to decide which form of the
            // main query to run.
            string sql = " select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + edate + "'  " + etidin2 + "  and btypeid!='' ";
            DataTable dt1 = new DataTable();
            dt1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), dt1);
            if (dt1.Rows.Count > 0)
            {
                if (dt1.Rows[0][0].ToString() != "")
                {
                    // Unvisited customers are those on the employee's plan for the day, matched by
                    // exact BillDate, that are not among the day's sign-ins naming a customer.
                    // Names and contact columns come from btype through a left join. The GROUP BY
                    // collapses the repeated rows that the extra join to Belrator_Signing
                    // produces.
                    str = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid " + etidin + "  and aa.BillDate='" + edate + "'   and b.Customerid not in (select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + edate + "'  " + etidin1 + " and btypeid!='')  group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID left join Belrator_Signing s  on s.EmployeeID=c.ETypeid and SUBSTRING(s.[Time],1,11)='" + edate + "' group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";
                }
                else
                {
                    str = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid " + etidin + " and aa.BillDate='" + edate + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID  group by c.Customerid,c.ETypeid,g.FullName ,g.area ,g.comment,g.TelAndAddress ";
                }
            }
            else
            {
                // With no sign-ins that day, every planned customer counts as unvisited, so the
                // exclusion subquery is left out.
                str = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid  " + etidin + " and aa.BillDate='" + edate + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID    group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";
            }

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dt);
        }

        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            // row holds the latest ExecuteSql result. A negative value at a checked step ends the
            // method with false, and the steps already run stay in place.
            int row = -1;
            bool result = false;
            {
                result = false;

                #region 客户
                System.Text.StringBuilder Sqlite_SqlStr = new System.Text.StringBuilder();

                // Rebuilds Belrator_PriceType from PriceType, skipping types M and K. ZDSJ and
                // LSSJ1 are given new codes, with LSSJ1 becoming RetailPrice of type
                // DefaultSalePrice. Every row is marked as a sale price, and isDiscount is '1'
                // only for type D.
                Sqlite_SqlStr.Append(" Delete From Belrator_PriceType;");
                Sqlite_SqlStr.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount )");
                Sqlite_SqlStr.Append(" Select CASE WHEN PriceTypeID ='ZDSJ' THEN '88881' WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END , CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END,'Sale' as SaleOrBuy, ");
                Sqlite_SqlStr.Append("  PriceName as FullName,DisplayName as Comment,CASE WHEN type='D' THEN '1' ELSE '0' END  ");
                Sqlite_SqlStr.Append(" From PriceType where type!='M'  AND  type!='K' ");
                row = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());
                if (row < 0)
                {
                    return result;
                }

                //上行提交，下行开始
                Sqlite_SqlStr.Length = 0;
                // Copies the code written above into PriceTypeID and sets the name of the
                // RetailPrice row to its code.
                Sqlite_SqlStr.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
                Sqlite_SqlStr.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
                row = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());
                if (row < 0)
                {
                    return result;
                }
                //上行提交，下行开始
                Sqlite_SqlStr.Length = 0;
                // Pulls the display name from PriceType wherever PriceTypeID equals a PriceType
                // id. A recoded row is updated only if PriceType also has a row with its new code.
                Sqlite_SqlStr.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
                row = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());

                if (row < 0)
                {
                    return result;
                }
                Sqlite_SqlStr = new System.Text.StringBuilder();
                // Resets the price list of login '00000' to every row of Belrator_PriceType,
                // ordered by id. Unlike the steps around it, the outcome of this batch does not
                // affect the returned value.
                Sqlite_SqlStr.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
                Sqlite_SqlStr.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
                Sqlite_SqlStr.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());

                Sqlite_SqlStr.Length = 0;
                // Appends customers and employees whose TypeID is not yet present, so rows copied
                // earlier are not updated. The customer root '00000' and deleted rows are skipped,
                // and employees are limited to leaf rows plus the root.
                Sqlite_SqlStr.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
                Sqlite_SqlStr.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
                Sqlite_SqlStr.Append("  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
                Sqlite_SqlStr.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.typeid) and a.deleted='0'  and( a.sonnum='0' or a.typeid='00000');  ");
                row = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());
                if (row < 0)
                {
                    return result;
                }
                //上行提交，下行开始
                Sqlite_SqlStr.Length = 0;
                // Appends missing products the same way, trimming barcodes and skipping the root
                // and stopped or deleted products.
                Sqlite_SqlStr.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
                Sqlite_SqlStr.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
                row = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());
                if (row < 0)
                {
                    return result;
                }

                Sqlite_SqlStr = new System.Text.StringBuilder();

                // Adds each distinct trimmed Unit1 name not already in Belrator_Units, with a new
                // GUID as id and the current time as text. The GROUP BY makes a name shared by
                // many products produce a single row.
                Sqlite_SqlStr.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
                Sqlite_SqlStr.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
                Sqlite_SqlStr.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
                Sqlite_SqlStr.Append(" (Select Distinct FullName From Belrator_Units)");
                Sqlite_SqlStr.Append(" Group By LTrim(RTrim(Unit1));");

                row = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());
                if (row < 0)
                {
                    return result;
                }
                //上行提交，下行开始
                Sqlite_SqlStr.Length = 0;
                // Repeats the insert for Unit2. Because it runs after the Unit1 insert, a name
                // used both as a first and a second unit is added only once.
                Sqlite_SqlStr.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
                Sqlite_SqlStr.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
                Sqlite_SqlStr.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
                Sqlite_SqlStr.Append(" (Select Distinct FullName From Belrator_Units)");
                Sqlite_SqlStr.Append(" Group By LTrim(RTrim(Unit2));");
                row = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());
                if (row < 0)
                {
                    return result;
                }
                //添加时间
                Sqlite_SqlStr.Length = 0;
                // Stamps the current time on unit rows whose xiwamaxtime is still empty. Its
                // outcome does not affect the returned value.
                Sqlite_SqlStr.Append(" update Belrator_Units set  xiwamaxtime='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where xiwamaxtime=''  ");
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Sqlite_SqlStr.ToString());

                // Runs pr_Belrator_Updateunitsprice with SysType 1 and XiWaMaxNum 0. Exceptions
                // are ignored. Its result is overwritten by the first fill when typeid is "2" and
                // is not returned otherwise, so the method's answer never depends on it.
                try
                {
                    //调用存储过程刷新商品-多单位表
                    IDataParameter[] paras = { new SqlParameter("@SysType", "1"), new SqlParameter("@XiWaMaxNum", "0") };
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", paras);
                }
                catch
                { }
                // The copy to the target given by connectstr runs only for typeid "2". Any other
                // value returns true once the checked steps above succeeded. Each block below
                // passes the ERP helper, a query, a target table name, connectstr and EditionName
                // to SQLiteFill.SQLiteDataFill, and the first false result returns false, with
                // earlier targets left filled.
                if (typeid == "2")
                {
                    {
                        //商品分类
                        string sb = "";
                        // Selects account rows under four account prefixes of one branch. Parents
                        // 00001 and 00002 are remapped to '00000', so those accounts hang from the
                        // root. Type marks two specific account ids as '2' and '1' and all others
                        // as '0'.
                        sb = @" Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0' and BranchID='0000100001'";
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "AType", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //费用项目
                        sb = @" Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber  From AType  Where (ParID='0000400003') and Deleted='0' and BranchID='0000100001'  ORDER BY TypeID;";
                        // Expense items are the direct children of one account, re-parented to
                        // '00000' and ordered by id.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "FeiYong", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //商品同步
                        sb = @" Select TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)) as BarCode,FullName,Standard, Type,Area,NamePy,Unit1,'0' as UseLifeDay,'' as PerMitNo,ColorIdList,SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3, RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,ptype.Comment,Porder RowIndex, IssueDate, updatetag XiWaMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid,ptype.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan  From PType LEFT JOIN BarCodePlan ON  PType.FormatID=BarCodePlan.PlanId   where TypeID<>'00000' and stop='0' and deleted='0'";
                        // Sends products with the PlanDetail of their barcode plan from
                        // BarCodePlan through FormatID; a product without a plan gets a null
                        // BarPlan. Preprice1 to 3 and MinSalePrice are sent as '0', BuyPrice comes
                        // from recprice, and btypeid1 is exported as BTypeID_.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "PType", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        #region 尺码与颜色

                        //尺码表
                        sb = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag XiWaMaxNumber ,'0' tag  From SIZE";
                        // Sizes, size groups, their relation rows and colors are each sent in
                        // full, with tag '0' where the target has that column.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "SIZE", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //尺码组
                        sb = " select sizegroupid,name,remark,  updatetag XiWaMaxNumber,'0' tag  from sizegroup";
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "sizegroup", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //尺码组关联表
                        sb = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "SizeGroupRelation", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //颜色表
                        sb = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag XiWaMaxNumber,'0' tag From Color";
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "Color", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        #endregion

                        //条码表
                        sb = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                        // Barcodes come from two sources joined by UNION ALL: full barcodes in
                        // PtypeBar with SysRow Pri, and extra codes in MultiBarList with SysRow
                        // Pri+1. Only unit rows with UnitNum '1' join, so each barcode appears
                        // once per such unit row instead of once per unit.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "PTypeBarCode", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //往来单位
                        sb = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,'' Address ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX ,Address,b.updatetag XiWaMaxNumber,'' ETypeID   ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%'OR TypeId LIKE '00007%')  and deleted='0' and stop='0'     group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account    ,Bank,faxno,Email,NamePy ,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag, bb.DiscountTypeId,b.ARWarnUp ";
                        // Sends customers under four id prefixes that are neither deleted nor
                        // stopped. ZT is '2' for 00001, '1' for 00002 and '3' for the rest, and
                        // price type LSSJ1 is renamed RetailPrice to match the recoding in
                        // Belrator_PriceType above. The GROUP BY folds identical rows produced by
                        // the BtypeDistribute join.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "BType", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //职员
                        sb = " Select '00001' as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,0 ROWINDEX,updatetag XiWaMaxNumber From Employee where deleted='0' and stop='0'   ";
                        // Sends employees that are neither deleted nor stopped. The root '00000'
                        // gets IsEmployee '0' and every other row '1'.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "Employee", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //仓库
                        sb = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag XiWaMaxNumber From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                        // Sends warehouses that are not deleted, except ids '00000' and '99999'.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "Stock", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //部门
                        sb = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag XiWaMaxNumber From Department where deleted='0' and TypeID!='00000' ";
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "Department", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //库存
                        sb = " Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                        // Sends stock balances, one row per detail line of GoodsStocks joined by
                        // OrderID. Lot and date columns are sent empty.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "GoodsStocks", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //商品多单位关联表
                        sb = " Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits";
                        // Sends the unit rows of Belrator_PTypeUnits in full.
                        result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "PTypeUnit", connectstr, EditionName);
                        if (!result)
                        {
                            return false;
                        }

                        //上行提交，下行开始
                        {
                            //门店表
                            sb = "Select '' as BranchType,BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,  '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag XiWaMaxNumber From Branch where BranchID!='00000' and Deleted='0';";
                            // Sends branches other than '00000' that are not deleted, under the
                            // target name SType.
                            result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "SType", connectstr, EditionName);
                            if (!result)
                            {
                                return false;
                            }

                            //会员类别表
                            sb = "SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1' ";
                            // Sends card types with IsStop '1'. Discount, price and points columns
                            // are sent as empty strings.
                            result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "Belrator_VipCardType", connectstr, EditionName);
                            if (!result)
                            {
                                return false;
                            }

                            //会员表
                            sb = "SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                            // Sends VIP cards joined to their card type, skipping cards marked
                            // deleted. Birthday, make date and valid date are converted with style
                            // 120 into yyyy-mm-dd hh:mi:ss text.
                            result = SQLiteFill.SQLiteDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), sb, "Belrator_VipCardInfo", connectstr, EditionName);
                            if (!result)
                            {
                                return false;
                            }
                        }
                    }
                }
                #endregion
            }
            // Reached only when every checked step succeeded and, for typeid "2", every fill
            // returned true.
            return true;
        }



        /// <summary>
        /// 门店销售分析财务分析报表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="ATypeID_"></param>
        /// <param name="ANum"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // ANum is this method's parameter, while PNum, BNum, KNum, SNum and ENum are fields.
            // getUserPower can rewrite ANum before the rights branch reads it.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserID = SqlQuote(UserID);

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            //科目
            int j = 5;

            string wOrder = "";
            // SortID 3 and 4 order by total, descending or ascending. Other values leave the order
            // unset.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    wOrder = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    wOrder = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
            }
            string st1, trdqx;
            st1 = "";
            trdqx = "";
            // User '00000' sees every account. For other users, an ANum other than "1" left-joins
            // the distinct rights rows of Belrator_ARight and keeps only accounts granted to
            // UserID.
            if (UserID == "00000")
            {
            }
            else
            {
                if (ANum == "1")
                {
                    st1 = "    ";
                }
                else
                {
                    st1 = "  left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on A.TypeID=wa.RightID ";
                    trdqx = " and wa.Etypeid='" + UserID + "'  ";
                }
            }

            #region 拼加表表头查询

            //通过带出的科目判断科目权限
            strSql.Append(@"  Select A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,  ");
            // Total is ttl00 plus total, summed per leaf account under the two listed prefixes. A
            // null sum is shown as 0.00, and the result is rounded to two places.
            strSql.Append(@" cast (CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0)  ");
            strSql.Append(@"THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            strSql.Append(@"ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            strSql.Append(@"END as decimal(18,2)) Total From Atype A  " + st1 + " where a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' )  " + trdqx + "");
            strSql.Append(@"Group By A.TypeID,A.ParID,A.Sonnum,A.FullName " + wOrder + "");

            DataTable dt = new DataTable();
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            #endregion


        }

        /// <summary>
        /// 门店销售分析财务分析报表的详情
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="STypeID_"></param>
        /// <param name="ATypeID_"></param>
        /// <param name="UserID"></param>
        /// <param name="dtTotal"></param>
        /// <returns></returns>
        public override DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_, string UserID, ref DataTable dtTotal)
        {
            // getUserPower can rewrite ANum, a field here, before the branch below decides whether
            // account rights apply.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BeginDate = SqlQuote(BeginDate);
            EndDate = SqlQuote(EndDate);
            STypeID_ = SqlQuote(STypeID_);
            ATypeID_ = SqlQuote(ATypeID_);
            UserID = SqlQuote(UserID);

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            //科目
            int j = 5;

            string wHrBranch = "";
            string st3, st4;
            st3 = "";
            st4 = "";
            // st3 is DlyA alone for user '00000' or when ANum is "1". Otherwise it joins the
            // account rights, and st4 keeps only accounts granted to UserID.
            if (UserID == "00000")
            {
                st3 = " DlyA    ";
            }


            else if (ANum == "1")
            {
                st3 = " DlyA    ";
            }
            else
            {
                st3 = " DlyA   left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on DlyA.atypeid=wa.RightID   ";
                st4 = "  and wa.Etypeid='" + UserID + "'  ";
            }


            #region 拼加表表头查询
            //--期初余额
            strSql.Append(@" SELECT ISNULL(SUM(total), 0) total  ");
            // The opening balance sums entries dated before BeginDate on accounts whose id starts
            // with ATypeID_, in branches returned by FN_GetPowerRangeBCList for UserID. It is
            // written into the caller's dtTotal and is not narrowed by STypeID_.
            strSql.Append(@" FROM   " + st3 + "");
            strSql.Append(@" WHERE   EXISTS ( SELECT 1 ");
            strSql.Append(@"  FROM   FN_GetPowerRangeBCList('" + UserID + "', '00001') ");
            strSql.Append(@"  WHERE  BranchID = dlya.branchid ) ");
            strSql.Append(@"  AND [date] < '" + BeginDate + "' " + st4 + "  ");
            // LEFT(atypeid, LEN(x)) = x is a prefix test: '00001' matches '0000100003' but not
            // '0000200001'.
            strSql.Append(@"  AND LEFT(atypeid,  LEN('" + ATypeID_ + "')) = '" + ATypeID_ + "' ");
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dtTotal);
            //--明细
            strSql = new System.Text.StringBuilder();
            // Increase and Reduce split each amount by its sign: 45.5 gives Increase 45.50 and
            // Reduce 0, and -30 gives Increase 0 and Reduce 30.00. Total keeps the signed value,
            // with null shown as 0.
            strSql.Append(@" SELECT dn.BtypeId BtypeID,btype.FullName BfullName, dn.EtypeId EtypeID,Employee.FullName EfullName,   a.TypeID AtypeID, dn.Date,  a.[fullname] AfullName,  da.[vchcode],  da.[vchtype] BillTypeID,VchType.Name BillTypeName, ISNULL(da.[total], 0) AS Total,cast(  CASE WHEN da.total > 0 THEN ISNULL(da.total, 0)  ");
            strSql.Append(@"   ELSE 0   END as decimal(18,2)) AS Increase, cast ( CASE WHEN da.total < 0 THEN ABS(ISNULL(da.total, 0))  ELSE 0 END  as decimal(18,2)) AS Reduce,  da.[date], ISNULL(dn.[number], '') AS number,  ");
            strSql.Append(@"  ISNULL(dn.[summary], '') AS comment,  dn.redold,   da.redword   ");
            strSql.Append(@"  FROM    ( SELECT    *   FROM      atype    WHERE     [deleted] <> 1   ) a,   ( SELECT * FROM          " + st3 + "");
            strSql.Append(@"  WHERE      Date<= '" + EndDate + "'   AND Date >= '" + BeginDate + "'  " + st4 + ") da LEFT JOIN dbo.VchType ON da.VchType=VchType.VchType,");
            // Entries and bill headers are both limited to the date range and matched on vchcode.
            // The account join also requires the same branch, which must start with STypeID_ and
            // must not start with 00004.
            strSql.Append(@" ( SELECT * FROM      DlyNdx    WHERE     Date <= '" + EndDate + "'   AND Date >= '" + BeginDate + "' ) dn ");
            strSql.Append(@" LEFT JOIN dbo.Employee ON Employee.TypeID=dn.EtypeId  LEFT JOIN dbo.Btype ON btype.TypeId=dn.BtypeId  ");
            strSql.Append(@" WHERE   LEFT(da.[atypeId], LEN('" + ATypeID_ + "')) LIKE '" + ATypeID_ + "'   ");
            strSql.Append(@" AND da.[vchcode] = dn.[vchcode]    AND a.[typeid] = da.[atypeid]   AND a.BranchID = da.BranchId  ");
            strSql.Append(@" AND a.BranchID LIKE    '" + STypeID_ + "%'   ");
            strSql.Append(@"        AND a.BranchID NOT LIKE '00004%'");
            DataTable dt = new DataTable();
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            #endregion
        }
        public override DataTable GetPhotoList(string DbName, string bdate, string edate, string imagetype, string userid, string btypeid, string sortid)
        {
            bdate = SqlQuote(bdate);
            edate = SqlQuote(edate);
            imagetype = SqlQuote(imagetype);
            userid = SqlQuote(userid);
            btypeid = SqlQuote(btypeid);
            DataTable dt = new DataTable();
            string str = "";
            string type = "";
            string userIdwherw = "";
            string sort = "";
            if (sortid.Trim() == "1")
            {
                sort = "  order by  u.billdate desc  ";
            }
            else if (sortid.Trim() == "1")
            {
                sort = "  order by  l.ImageTypeID    ";
            }
            else if (sortid.Trim() == "3")
            {
                sort = "  order by  u.Btypeid   ";
            }

            //日期
            if (bdate.Trim() != "")
            {
                // In SQL Server, substring with start 0 and length 11 returns the first 10
                // characters, so the bounds are compared against the first 10 characters of
                // billdate.
                userIdwherw = " and substring(u.billdate,0,11) >= '" + bdate + "' ";
            }
            if (edate.Trim() != "")
            {
                userIdwherw = userIdwherw + " and substring(u.billdate,0,11) <= '" + edate + "' ";
            }
            if (btypeid.Trim() != "")
            {
                userIdwherw = userIdwherw + " and u.Btypeid='" + btypeid + "' ";
            }
            if (userid.Trim() != "")
            {
                userIdwherw = userIdwherw + " and u.etypeid ='" + userid + "' ";
            }
            //图片类型
            if (imagetype.Trim() != "")
            {
                type = " and l.ImageTypeID='" + imagetype + "' ";
            }
            // where 1=1 lets each optional filter begin with and. The l subquery counts list
            // images per bill, image type, time and ImgIn, and ImgIn in the output comes from
            // dbo.FN_UpLoadImageGroup. The uploader's LoginName comes from belrator_user only when
            // that login is neither deleted nor stopped. Deleted uploads are left out, and rows
            // are ordered by bill date.
            str = @"  select u.BillId,u.GPS,l.ImageTypeID,U.address,u.billdate Times,dbo.FN_UpLoadImageGroup(u.BillId,l.ImageTypeID) ImgIn,Belrator_ImageType.Typename, u.Btypeid,u.billdate billdate,u.DeviceID,u.etypeid ,u.COMMENT, btype .fullname cusname,e.LoginName fullname,l.num from Belrator_UpLoadImage u left join (  select BillId,count(*) num,ImageTypeID,Times,ImgIn from Belrator_UpLoadImage_list group by BillId,ImageTypeID,Times,ImgIn)l on l.BillId=u.BillId  left join btype on btype.typeid=u.Btypeid  left join Belrator_ImageType on Belrator_ImageType.TypelId=l.ImageTypeID left join belrator_user e on e.loginid =u.etypeid and e.deleted!='1'   and e.isstop!='1' where 1=1 " + type + userIdwherw + "  and u.deleted!='1'  GROUP BY u.BillId,u.GPS,Belrator_ImageType.Typename,l.ImageTypeID,U.address,  u.Btypeid,u.billdate ,u.DeviceID,u.etypeid ,u.COMMENT,btype .fullname ,e.LoginName ,l.num  order by u.billdate  "; return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dt);
        }

        /// <summary>
        /// 新增会员
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="back">会员资料</param>
        /// <returns></returns>
        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            // Everything runs inside one try, so any exception, including Graph text that is not
            // valid base64, ends in "-1".
            try
            {

                #region  新增会员

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                Dictionary<string, object> parameters1 = new Dictionary<string, object>();
                DataTable dt = new DataTable();
                // CardId '0' is passed together with the holder's details, and the first cell of
                // the procedure's result is read as the card id below.
                parameters["CardId"] = "0";
                parameters["HolderName"] = back.Person;
                parameters["HolderTel"] = back.Mobile;
                parameters["Birthday"] = back.Birthday;
                parameters["HolderID"] = back.IDCard;
                // The hand-out and make dates are today's date as yyyy-MM-dd. The card starts in
                // state 1 with a far-future valid date, and its counters and custom fields start
                // at zero or blank.
                parameters["HandOutDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                parameters["Email"] = back.Email;
                parameters["sex"] = back.SexType;
                parameters["HolderAdd"] = back.Address;
                parameters["Holderwork"] = back.Company;
                parameters["Comment"] = back.Comment;
                parameters["AllConsume"] = "0";
                parameters["AllIntegral"] = "0";
                parameters["LJXFJFJE"] = "0";
                parameters["isover"] = "0";
                // The password is stored as returned by FZSIIV30.SysPassWord(back.PWD, 1), and
                // HolderPY is derived from the holder name by GetChineseSpell.Convert.
                parameters["PassWord"] = DBUtility.PhoneInterface.FZSIIV30.SysPassWord(back.PWD, 1);
                parameters["Custom1"] = "";
                parameters["Custom2"] = "";
                parameters["Custom3"] = "";
                parameters["Custom4"] = "";
                parameters["Custom5"] = "";
                parameters["BranchID"] = back.STypeID;
                parameters["CardNo"] = back.CardNO;
                parameters["Typeid"] = back.CardTypeID;
                parameters["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                parameters["State"] = "1";
                parameters["validDate"] = "2099-12-31";
                parameters["HolderPY"] = DBUtility.GetChineseSpell.Convert(back.Person);
                parameters["UndoIntegral"] = "0";
                parameters["BirthType"] = "0";
                parameters["etypeid"] = "";
                parameters["momname"] = "";
                parameters["expectbornday"] = "";
                parameters["babyname"] = "";
                parameters["babybirthday"] = "";
                parameters["babyBirthType"] = "2";
                parameters["babysex"] = back.SexType;
                parameters["paperdiaper"] = "";
                parameters["Milkpowder1"] = "";
                parameters["Milkpowder2"] = "";
                parameters["Milkpowder3"] = "";
                parameters["Milkpowder4"] = "";
                parameters["RecommendVipID"] = "0";
                parameters["operatorid"] = "";
                parameters["opbranchid"] = "";
                parameters["opsiteid"] = "0";
                parameters["AllowdibsMoney"] = "0";
                parameters["jfold"] = "0";
                parameters["jfnew"] = "0";
                // A failed procedure call is swallowed and leaves dt empty, which sends control to
                // the lookup by card number below.
                try
                {
                    dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", dt, parameters).Copy();
                }
                catch
                {
                }
                string cardid = "";
                if (dt.Rows.Count > 0)
                {
                    cardid = dt.Rows[0][0].ToString().Trim();
                    // With a non-empty card id and a picture, the base64 text is decoded and
                    // inserted into VIPGraph as the @image parameter through Write.
                    if (cardid != "" && !string.IsNullOrEmpty(back.Graph))
                    {
                        byte[] barr = Convert.FromBase64String(back.Graph);
                        string str = "  insert into VIPGraph(CardID,Graph) values('" + SqlQuote(cardid) + "',@image ) ";
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Write(str, barr);
                    }
                }
                else
                {
                    // When the procedure returned no row, the card is looked up by CardNo and
                    // HolderName. A match reuses its CardID and stores the picture for it;
                    // otherwise cardid stays empty.
                    string sql = "  select CardID from VipCards where CardNo='" + SqlQuote(back.CardNO) + "' and HolderName='" + SqlQuote(back.Person) + "' ";
                    DataTable ddd = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (ddd.Rows.Count > 0)
                    {
                        cardid = ddd.Rows[0][0].ToString();
                        if (!string.IsNullOrEmpty(back.Graph))
                        {
                            byte[] barr = Convert.FromBase64String(back.Graph);
                            // Reading the stream back through BinaryReader yields the same bytes
                            // as the decoded array.
                            System.IO.MemoryStream vehiclePhotoStream = new System.IO.MemoryStream(barr);
                            System.IO.BinaryReader vehiclePhotoreader = new System.IO.BinaryReader(vehiclePhotoStream);
                            barr = vehiclePhotoreader.ReadBytes(Convert.ToInt32(vehiclePhotoStream.Length));
                            string str = "  insert into VIPGraph(CardID,Graph) values('" + cardid + "',@image ) ";
                            int i = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Write(str, barr);
                        }
                    }
                    else
                    {
                        cardid = "";
                    }
                }
                // An empty card id from either path is answered with the card-number-exists
                // message instead of an id.
                if (cardid.Trim() == "")
                {
                    return "卡号已存在！";
                }
                dt.Dispose();
                return cardid;
                #endregion

            }
            catch
            {           //返回-1 数据接收异常
            }

            return "-1";
        }
        /// <summary>
        /// 获取供应商业务单据报表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="IsBusiness"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="ETypeID_"></param>
        /// <param name="ETypeID2_"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="DTypeID_"></param>
        /// <param name="BillCode"></param>
        /// <param name="BillType"></param>
        /// <param name="Comment"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="JHBeginDate"></param>
        /// <param name="JHEndDate"></param>
        /// <param name="ZT"></param>
        /// <param name="DJTQ"></param>
        /// <param name="UserID"></param>
        /// <param name="PTypeID_"></param>
        /// <returns></returns>
        public override DataTable GetDealersBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {

            // getUserPower runs first; its results for BNum, KNum and ENum are then replaced just
            // below.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BTypeID_ = SqlQuote(BTypeID_);
            ETypeID_ = SqlQuote(ETypeID_);
            ETypeID2_ = SqlQuote(ETypeID2_);
            KTypeID_ = SqlQuote(KTypeID_);
            DTypeID_ = SqlQuote(DTypeID_);
            BillCode = SqlQuote(BillCode);
            BillType = SqlQuote(BillType);
            Comment = SqlQuote(Comment);
            BeginDate = SqlQuote(BeginDate);
            EndDate = SqlQuote(EndDate);
            // Forcing the customer, warehouse and employee flags to "1" means the plain joins
            // below always apply, whatever getUserPower returned for them.
            BNum = "1";
            KNum = "1";
            ENum = "1";
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string wHrOrder = "";
            // SortID 3 and 4 order by total and 5 by bill date, descending. wHrOrder is appended
            // only in the non-order branch.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    wHrOrder = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    wHrOrder = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    wHrOrder = " order by BillDate   desc  ";
                }
            }
            string st2, stk;
            st2 = "";
            stk = "";
            DataTable dt;
            // Woolorder takes the order-bill path and returns its own table. Every other
            // IsBusiness value goes to the voucher path below.
            if (IsBusiness == "Woolorder")
            {
                string tblname = "asaa";
                string join2, wconn;
                join2 = "";
                wconn = "";
                if (BillType != "")
                {
                    wconn = " and a.vchtype = '" + BillType + "'";
                }
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    tblname = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    tblname = "1";
                }
                else
                {
                    tblname = "xxwwqqttyy";
                }
                if (DJTQ == "0")
                {
                    join2 = " and a.InputNo='" + ETypeID2_ + "' ";
                }

                string join3, jksk;
                join3 = "";
                jksk = "";
                if (BNum == "1")
                {
                    join3 = "  ";
                }
                #region 拼加表表头查询

                // Lists order bills: DlyNdxOrder headers with the sum of discounttotal from their
                // BakDlyOrder lines. They are filtered by customer, warehouse, employee and
                // department prefixes, a bill number containing BillCode, and a summary starting
                // with Comment. The g join needs an employee row for InputNo, so a bill without
                // one is not listed.
                strSql.Append("    select a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121)  ");
                strSql.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                strSql.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                strSql.Append("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strSql.Append("   a.comment as Summary,  ");
                // Total is rounded to two places and returned as text.
                strSql.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( b.Total ");
                strSql.Append("  as decimal(18,2)) as varchar(20)) END as Total  ");
                strSql.Append("  from (select b.Vchcode,SUM(b.discounttotal)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                strSql.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + st2 + " left join  btype c on  a.btypeid=c.typeId  left join Stock d on  d.typeid=a.ktypeId  " + join3 + " left join employee f on  f.typeid=a.etypeid left join Department DE ");
                strSql.Append("    on a.Dtypeid=DE.TypeId  ");
                strSql.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                strSql.Append("  like '" + BTypeID_ + "%'   " + stk + jksk);
                strSql.Append("  and a.ktypeid like '" + KTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%'  AND a.Dtypeid like '" + DTypeID_ + "%'   ");
                strSql.Append("  and a.Number like '%" + BillCode + "%'   and a.summary like  '" + Comment + "%'   ");
                #endregion
                dt = new DataTable();
                return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            }
            else
            {
                string tblname = "asaa";
                string wconn = "";
                string join2 = "";
                string stkleftjoin = "";
                string join3 = "";
                string join4 = "";
                string jzwstyle = "";

                if (BillType != "")
                {
                    wconn = " and a.vchtype = '" + BillType + "'";
                }
                // Woolprocess reads headers with draft '2' and Wooldraft reads headers with draft
                // '1'. Any other mode keeps the fallback literal as the draft value.
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    tblname = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    tblname = "1";
                }
                else
                {
                    tblname = "xxwwqqttyy";
                }
                // DJTQ "0" restricts bills to those whose InputNo is ETypeID2_.
                if (DJTQ == "0")
                {
                    join2 = " and a.InputNo='" + ETypeID2_ + "' ";
                }

                //左连接往来单位
                if (BNum == "1")
                {
                    // BNum and KNum are always "1" at this point, so join4 and stkleftjoin always
                    // add the btype and Stock joins that supply the c and d columns.
                    join4 = " left join  btype c on a.btypeid=c.typeId";
                    join3 = "";
                }

                //左连接仓库
                if (KNum == "1")
                {
                    stkleftjoin = " left join Stock d on a.ktypeid=d.typeId ";
                    jzwstyle = "";
                }

                #region 拼加表表头查询
                // Three selects are combined with UNION ALL inside SELECT * FROM (...) AA, so the
                // ORDER BY in wHrOrder sorts the combined rows by their output names.
                strSql.Append(@" SELECT * FROM( ");
                // First part: voucher types 4, 45, 34, 6, 12 and 24 with customer columns. kk adds
                // one row per voucher, account and amount from BakDly lines with UsedType '3', so
                // a bill appears once per distinct account and amount.
                strSql.Append(@" select kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,  a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append(@" c.usercode BTypeCode,c.fullname BTypeName,B.usercode ETypeCode,B.fullname ETypeName,d.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(@" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(@" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append(@"  from Dlyndx a " + stkleftjoin + " left join employee f on f.typeid=a.InputNo  ");
                strSql.Append(@" left join  ");
                strSql.Append(@" employee b on a.etypeid=b.typeId  " + st2 + "  LEFT join VchType v on a.VchType=v.Vchtype    left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='3')gg left join Atype  ");
                strSql.Append(@" on  Atype.TypeID=AtypeId  ");
                strSql.Append(@" and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk ");
                strSql.Append(@"   on kk.Vchcode=a.Vchcode   left join Department DE on a.Dtypeid=DE.typeId  " + join4);
                strSql.Append(@" where draft='" + tblname + "'  and a.btypeid like '" + BTypeID_ + "%'   " + join3 + jzwstyle + stk);
                strSql.Append(@" and a.etypeid like '" + ETypeID_ + "%' " + join2 + " and a.ktypeid like '" + KTypeID_ + "%'   ");
                // BillCode is matched as a prefix of vchcode, and Comment may appear anywhere in
                // the comment.
                strSql.Append(@" and a.vchcode like '" + BillCode + "%' " + wconn + " and a.Comment like '%" + Comment + "%' ");
                strSql.Append(@" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' and ( a.VchType='4' or a.VchType='45' or a.VchType='34' or a.VchType='6' or a.VchType='12' or a.VchType='24' ) union all");
                // Second part: voucher types 17, 222, 223, 218 and 234, with blank customer
                // columns and the handler taken from the InputNo employee.
                strSql.Append(@" select kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,  a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append(@" '' BTypeCode,'' BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode,DE.usercode DTypeCode,DE.fullname DTypeName,  ");
                strSql.Append(@" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(@" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append(@"  from Dlyndx a " + stkleftjoin + " left join employee f on f.typeid=a.InputNo  ");
                strSql.Append(@" left join  ");
                strSql.Append(@" employee b on a.etypeid=b.typeId   " + st2 + "  LEFT join VchType v on a.VchType=v.Vchtype left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='3')gg left join Atype   ");
                strSql.Append(@"   on  Atype.TypeID=AtypeId  ");
                strSql.Append(@"   and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk ");
                strSql.Append(@"     on kk.Vchcode=a.Vchcode   ");
                strSql.Append(@" where draft='" + tblname + "'  and a.btypeid like '" + BTypeID_ + "%'   " + jzwstyle + stk);
                strSql.Append(@" and a.etypeid like '" + ETypeID_ + "%' " + join2 + " and a.ktypeid like '" + KTypeID_ + "%'   ");
                strSql.Append(@" and a.vchcode like '" + BillCode + "%' " + wconn + " and a.Comment like '%" + Comment + "%' ");
                strSql.Append(@" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' and ( a.VchType='17'   or a.VchType='222'or a.VchType='223' or a.VchType='218' or a.VchType='234') ");

                // Third part: voucher type 11, with account amounts taken from BakDly lines with
                // UsedType '2'.
                strSql.Append(@" union all select kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,  a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append(@" c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(@" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(@" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append(@"  from Dlyndx a " + stkleftjoin + " left join employee f on f.typeid=a.InputNo  ");
                strSql.Append(@" left join  ");
                strSql.Append(@" employee b on a.etypeid=b.typeId  " + st2 + "  LEFT join VchType v on a.VchType=v.Vchtype    left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='2')gg left join Atype  ");
                strSql.Append(@" on  Atype.TypeID=AtypeId  ");
                strSql.Append(@" and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk ");
                strSql.Append(@"   on kk.Vchcode=a.Vchcode   left join Department DE on a.Dtypeid=DE.typeId  " + join4);
                strSql.Append(@" where draft='" + tblname + "'  and a.btypeid like '" + BTypeID_ + "%'   " + join3 + jzwstyle + stk);
                strSql.Append(@" and a.etypeid like '" + ETypeID_ + "%' " + join2 + " and a.ktypeid like '" + KTypeID_ + "%'   ");
                strSql.Append(@" and a.vchcode like '" + BillCode + "%' " + wconn + " and a.Comment like '%" + Comment + "%' ");
                strSql.Append(@" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' and (a.VchType='11' ) ");
                strSql.Append(@" )AA  " + wHrOrder + "  ");
                #endregion
                dt = new DataTable();
            }
            // Only the voucher path reaches this return, since the order path returned earlier.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        public override string UpdatePtypeFZ(string DbName, string BelratorValue)
        {
            // aa holds the outcome. Apart from the early message returns, it ends as "FAI" when a
            // caught failure set it and as "SUC" otherwise.
            string aa = "";

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            DataTable dt = new DataTable();

            // The JSON text is deserialized with Newtonsoft.Json into UpdatePFZ. Malformed JSON
            // throws here, before the outer try.
            Model.JsonClass.UpdatePFZ namejLB = (Model.JsonClass.UpdatePFZ)Newtonsoft.Json.JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdatePFZ));

            Dictionary<string, object> parameters1 = new Dictionary<string, object>();
            try
            {
                #region MyRegion
                // Rejects a UserCode that another product already uses.
                string sql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlQuote(namejLB.UserCode) + "' and TypeID!='" + SqlQuote(namejLB.PTypeID_) + "' ";
                DataTable dt1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (int.Parse(dt1.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }



                string IssueDate = "";
                string StopDate = "";
                // Reads the product's current IssueDate, so FzUpdateP receives it unchanged.
                sql = " SELECT * FROM ptype WHERE TypeID='" + SqlQuote(namejLB.PTypeID_) + "' ";
                dt1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dt1.Rows.Count > 0)
                {
                    IssueDate = dt1.Rows[0]["IssueDate"].ToString();
                    StopDate = dt1.Rows[0]["StopDate"].ToString();
                }
                // Rejects a non-empty barcode that another product already has. An empty barcode
                // skips the check.
                sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlQuote(namejLB.Barcode) + "' and TypeID!='" + SqlQuote(namejLB.PTypeID_) + "'  ";
                dt1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (namejLB.Barcode.ToString() != "" && int.Parse(dt1.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }

                // UserCode, FullName and BarCode are each written with SqlParameter only when
                // non-empty, so blank values leave the stored column as it was.
                if (namejLB.UserCode.ToString() != "")
                {
                    sql = " UPDATE ptype SET UserCode=@UserCode   WHERE TypeID=@TypeID ";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@UserCode", namejLB.UserCode), new SqlParameter("@TypeID", namejLB.PTypeID_ ?? "") });
                }

                if (namejLB.FullName.ToString() != "")
                {
                    sql = " UPDATE ptype SET FullName=@FullName   WHERE TypeID=@TypeID ";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@FullName", namejLB.FullName), new SqlParameter("@TypeID", namejLB.PTypeID_ ?? "") });
                }

                if (namejLB.Barcode.ToString() != "")
                {
                    sql = " UPDATE ptype SET BarCode=@BarCode   WHERE TypeID=@TypeID ";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@BarCode", namejLB.Barcode), new SqlParameter("@TypeID", namejLB.PTypeID_ ?? "") });
                }



                #region 获取唯一标识
                // Sets the product's UpdateTag to the tag that XW_GetUpdateTag returns for base
                // type Ptype. UpdateTag is the column the incremental readers compare with their
                // threshold. Any failure here is ignored.
                try
                {
                    parameters1 = new Dictionary<string, object>();
                    parameters1["BaseType"] = "Ptype";
                    parameters1["UpdateTag"] = "";

                    DataTable dt2 = new DataTable();
                    dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", dt2, parameters1).Copy();

                    sql = "   UPDATE ptype SET UpdateTag='" + dt2.Rows[0][0].ToString() + "' WHERE TypeId='" + SqlQuote(namejLB.PTypeID_) + "';  ";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                catch
                { }
                #endregion

                #region 条码方案与尺码颜色
                DataTable FormatIDdt;
                string FormatID = "";
                // FormatID is the barcode plan whose PlanDetail equals BarPlan. No match, or an
                // empty id, falls back to plan 1.
                FormatIDdt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlQuote(namejLB.BarPlan) + "'").Tables[0];
                if (FormatIDdt.Rows.Count > 0)
                {
                    if (FormatIDdt.Rows[0][0].ToString() != "")
                    {
                        FormatID = FormatIDdt.Rows[0][0].ToString();
                    }
                    else
                    {
                        FormatID = "1";
                    }

                }
                else
                {
                    FormatID = "1";
                }


                string sizegroupid = "2";

                // colorgroupid comes out "1" in every branch. FzUpdateP below takes the size group
                // from namejLB.Sizegroupid.
                string colorgroupid;
                //颜色选择与尺码选择如果颜色或尺码为空均为非多色组或非多尺码组
                if (namejLB.ColorIdList.Length == 0)
                {
                    if (namejLB.SizeIdList.Length == 0)
                    {
                        colorgroupid = "1";
                        sizegroupid = "2";
                    }
                    else
                    {
                        colorgroupid = "1";
                        sizegroupid = "2";
                    }
                }
                else
                {
                    if (namejLB.SizeIdList.Length == 0)
                    {
                        colorgroupid = "1";
                        sizegroupid = "1";
                    }
                    else
                    {
                        colorgroupid = "1";
                        sizegroupid = "2";
                    }
                }




                string cspz = "0";

                // Blank color and size lists are replaced by "1" before cspz is chosen and before
                // they are written. Both "1" gives cspz 3, colors "1" alone gives 2, sizes "1"
                // alone gives 1, and two real lists leave 0. Example: colors "" and sizes "5,6"
                // become "1" and "5,6", so cspz is 2.
                if (namejLB.ColorIdList.ToString().Trim() == "")
                {
                    namejLB.ColorIdList = "1";
                }
                if (namejLB.SizeIdList.ToString().Trim() == "")
                {
                    namejLB.SizeIdList = "1";
                }

                if (namejLB.ColorIdList == "1")
                {
                    if (namejLB.SizeIdList == "1")
                    {
                        cspz = "3";
                    }
                    else
                    {
                        cspz = "2";
                    }
                }
                else
                {
                    if (namejLB.SizeIdList == "1")
                    {
                        cspz = "1";
                    }
                }
                #endregion

                #region 写入ptype表数据
                try
                {
                    // All product fields go to FzUpdateP through sql_table_fzBanUpdate in a single
                    // call. Blank retail and minimum prices are sent as 0, and IssueDate keeps the
                    // value read above.
                    parameters["typeId"] = namejLB.PTypeID_;
                    parameters["dbname"] = "PTYPE";  //添加ERP系统表名
                    parameters["FullName"] = namejLB.FullName;  //货品名称
                    parameters["Name"] = namejLB.NamePy;  //助记符                
                    parameters["UserCode"] = namejLB.UserCode; //货号               
                    parameters["Standard"] = namejLB.Standard; //规格型号
                    parameters["Type"] = namejLB.Type; //系列
                    parameters["Area"] = namejLB.Area; //产地
                    parameters["Unit1"] = namejLB.Unit1; //大包装单位 
                    parameters["Unit2"] = namejLB.Unit2; //小包装单位
                    parameters["UnitRate1"] = "1";  //大小包装比例为1
                    parameters["UnitRate2"] = namejLB.UnitRate2; //大小包装比例
                    parameters["preprice1"] = namejLB.SalePrice1;
                    parameters["preprice2"] = namejLB.SalePrice2;
                    parameters["preprice3"] = namejLB.SalePrice3;
                    parameters["preprice4"] = namejLB.SalePrice4;
                    parameters["retailprice"] = namejLB.RetailPrice == "" ? "0" : namejLB.RetailPrice; //默认售价
                    parameters["minprice"] = namejLB.LowSalePrice == "" ? "0" : namejLB.LowSalePrice;  //商品保本价
                    parameters["LifeMonth"] = 1;//保质期月
                    parameters["LifeDay"] = 1;//保质期天
                    parameters["CostMode"] = 0;  // 成本计算方式
                    parameters["Comment"] = namejLB.Comment;
                    parameters["namepy"] = namejLB.NamePy;
                    parameters["Barcode"] = namejLB.Barcode;  //自有编码
                    parameters["sizegroupid"] = namejLB.Sizegroupid;
                    parameters["colorgroupid"] = colorgroupid;
                    parameters["breakwarn"] = 0;
                    parameters["cspz"] = cspz;  //开单时使用的匹配尺码方式1颜色为多颜色2尺码为多尺码3颜色尺码都是多尺码
                    parameters["material"] = 0;
                    parameters["season"] = 0;
                    parameters["category"] = 0;
                    parameters["year"] = 0;
                    parameters["FORMATID"] = FormatID;
                    parameters["trade"] = 1;
                    parameters["stop"] = 0;   //是否停用
                    parameters["discount"] = 0;
                    parameters["discount1"] = 0;
                    parameters["discount2"] = 0;
                    parameters["discount3"] = 0;
                    parameters["changechild"] = 0;
                    parameters["StopDate"] = "2050-12-31";
                    parameters["ColorIdList"] = namejLB.ColorIdList;  //颜色值为1时该商品颜色数据就为空
                    parameters["SizeIdList"] = namejLB.SizeIdList;  //尺码值为1时该商品尺码数据就为空
                    parameters["iPa1"] = 0;
                    parameters["iPa2"] = 0;
                    parameters["iPa3"] = 0;
                    parameters["iPa4"] = 0;
                    parameters["IssueDate"] = IssueDate;  //发行日期
                    parameters["Custom1"] = "";
                    parameters["Custom2"] = "";
                    parameters["Custom3"] = "";
                    parameters["Custom4"] = "";
                    parameters["Custom5"] = "";
                    parameters["btypeid"] = namejLB.BTypeID_;
                    parameters["changerule"] = 3;  //换货规则
                    parameters["singleunit"] = 0;  //大包装
                    parameters["BuyUnit"] = 1;
                    parameters["SaleUnit"] = 1;
                    parameters["PhUnit"] = 1;
                    parameters["GoodsUnit"] = 1;
                    parameters["AttributeId1"] = 0;
                    parameters["AttributeId2"] = 0;
                    parameters["AttributeId3"] = 0;
                    parameters["AttributeId4"] = 0;
                    parameters["AttributeId5"] = 0;
                    parameters["AttributeId6"] = 0;
                    parameters["AttributeId7"] = 0;
                    parameters["AttributeId8"] = 0;
                    parameters["IsDeleteUniq"] = 0;
                    parameters["UseDays"] = "0";
                    parameters["downWarn"] = "0";
                    parameters["DZT"] = "0";

                    dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzBanUpdate("FzUpdateP", dt, parameters).Copy();

                    // btypeid1 is written by its own UPDATE after the procedure. A failure
                    // anywhere in this block returns "FAI" at once, so colors, sizes, prices and
                    // pictures below are not touched.
                    sql = "update ptype set btypeid1='" + SqlQuote(namejLB.BTypeID_) + "' where TypeID='" + SqlQuote(namejLB.PTypeID_) + "'";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);

                }
                catch
                {
                    return "FAI";
                }
                //添加erp自有条码 与erp的条码不一致则需要更改erp条码
                string sqlfe = "select typeid from ptype where usercode='" + SqlQuote(namejLB.UserCode) + "' and fullname='" + SqlQuote(namejLB.FullName) + "' ";
                // The product is looked up again by UserCode and FullName, and the rest runs only
                // when exactly one product matches. Its TypeID is the target of the color, size
                // and picture rows, while the price writes use PTypeID_.
                DataTable dtTpid = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sqlfe).Tables[0];
                if (dtTpid.Rows.Count == 1)
                {
                    {


                        // Counts other products whose BarCode equals the found TypeID. A count
                        // above zero sets aa to "BarCodeRepeat". Otherwise GeneratePtypeBar builds
                        // barcodes from the plan, cspz and the color and size lists, and its
                        // failures are ignored.
                        sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlQuote(dtTpid.Rows[0][0].ToString()) + "' and TypeID!='" + SqlQuote(namejLB.PTypeID_) + "'  ";
                        dt1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                        if (int.Parse(dt1.Rows[0][0].ToString()) > 0)
                        {
                            aa = "BarCodeRepeat";
                        }
                        else
                        {
                            #region 重新生成条码
                            try
                            {
                                parameters = new Dictionary<string, object>();
                                parameters["Formatid"] = FormatID;
                                parameters["PtypeID"] = dtTpid.Rows[0][0].ToString();
                                parameters["cspz"] = cspz;
                                parameters["Barcode"] = namejLB.Barcode;
                                parameters["ColorIdList"] = namejLB.ColorIdList.ToString() == "" ? "1" : namejLB.ColorIdList.ToString();
                                parameters["SizeIdList"] = namejLB.SizeIdList == "" ? "1" : namejLB.SizeIdList.ToString();
                                parameters["AttributeId1"] = "0";
                                parameters["AttributeId2"] = "0";
                                parameters["AttributeId3"] = "0";
                                parameters["AttributeId4"] = "0";
                                parameters["AttributeId5"] = "0";
                                parameters["AttributeId6"] = "0";
                                parameters["AttributeId7"] = "0";
                                parameters["AttributeId8"] = "0";
                                parameters["Btypeid"] = "";
                                parameters["mode"] = "";
                                parameters["Standard"] = "";
                                parameters["type"] = "";
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", parameters);
                            }
                            catch
                            {
                            }
                            #endregion
                        }



                        #region   写入颜色
                        try
                        {

                            // Each color id in the comma list removes the row pairing it with
                            // PTypeID_ and inserts a row pairing it with the found TypeID, so
                            // "3,7" gives two delete/insert pairs and a single id runs once.
                            // Because blank lists were replaced by "1", this always runs with at
                            // least one id.
                            if (namejLB.ColorIdList.Trim().Length > 0)
                            {
                                if (namejLB.ColorIdList.Contains(","))
                                {
                                    string[] ss = namejLB.ColorIdList.Split(',');
                                    for (int i = 0; i < ss.Length; i++)
                                    {
                                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId=@PtypeId and ColorId=@ColorId ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( @NewPtypeId,@ColorId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", namejLB.PTypeID_ ?? ""), new SqlParameter("@ColorId", ss[i].ToString()), new SqlParameter("@NewPtypeId", dtTpid.Rows[0][0].ToString()) });
                                    }
                                }
                                else
                                {
                                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeColor where PtypeId=@PtypeId and ColorId=@ColorId ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( @NewPtypeId,@ColorId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", namejLB.PTypeID_ ?? ""), new SqlParameter("@ColorId", namejLB.ColorIdList), new SqlParameter("@NewPtypeId", dtTpid.Rows[0][0].ToString()) });
                                }

                            }
                        }
                        catch
                        { }
                        #endregion

                        #region 写入尺码
                        try
                        {
                            // Sizes follow the same delete/insert pattern with PtypeSize, one pair
                            // per id in the comma list.
                            if (namejLB.SizeIdList.Trim().Length > 0)
                            {
                                if (namejLB.SizeIdList.Contains(","))
                                {
                                    string[] ss = namejLB.SizeIdList.Split(',');
                                    for (int i = 0; i < ss.Length; i++)
                                    {
                                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeSize where PtypeId=@PtypeId and SizeId=@SizeId ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( @NewPtypeId,@SizeId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", namejLB.PTypeID_ ?? ""), new SqlParameter("@SizeId", ss[i].ToString()), new SqlParameter("@NewPtypeId", dtTpid.Rows[0][0].ToString()) });
                                    }
                                }
                                else
                                {
                                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeSize where PtypeId=@PtypeId and SizeId=@SizeId ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( @NewPtypeId,@SizeId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", namejLB.PTypeID_ ?? ""), new SqlParameter("@SizeId", namejLB.SizeIdList), new SqlParameter("@NewPtypeId", dtTpid.Rows[0][0].ToString()) });
                                }
                            }
                        }
                        catch
                        { }

                        #endregion

                        #region 写入价格
                        {
                            try
                            {
                                // Base prices are deleted first, then each non-empty price is
                                // written under its own price type: LSSJ1 for retail, YSSJ1 to
                                // YSSJ6 for SalePrice1 to SalePrice6, and YSCGJ1 for BuyPrice1. An
                                // exception stops the remaining writes and sets aa to "FAI".
                                parameters = new Dictionary<string, object>();
                                //删除基础价格
                                parameters["ptypeid"] = namejLB.PTypeID_;
                                bool b1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", parameters); 

                                if (namejLB.RetailPrice != "")
                                {

                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "LSSJ1";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.RetailPrice;
                                    bool b2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                                if (namejLB.SalePrice1 != "")
                                {
                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "YSSJ1";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.SalePrice1;
                                    bool b3 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                                if (namejLB.SalePrice2 != "")
                                {
                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "YSSJ2";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.SalePrice2;
                                    bool b4 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                                if (namejLB.SalePrice3 != "")
                                {
                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "YSSJ3";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.SalePrice3;
                                    bool b5 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                                if (namejLB.SalePrice4 != "")
                                {
                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "YSSJ4";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.SalePrice4;
                                    bool b6 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                                if (namejLB.SalePrice5 != "")
                                {
                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "YSSJ5";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.SalePrice5;
                                    bool b7 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                                if (namejLB.SalePrice6 != "")
                                {
                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "YSSJ6";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.SalePrice6;
                                    bool b8 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                                if (namejLB.BuyPrice1 != "")
                                {
                                    parameters = new Dictionary<string, object>();
                                    parameters["priceTypeid"] = "YSCGJ1";
                                    parameters["Ptypeid"] = namejLB.PTypeID_;
                                    parameters["price"] = namejLB.BuyPrice1;
                                    bool b9 =  DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", parameters); ;
                                }
                            }
                            catch
                            {
                                aa= "FAI";
                            }
                        }
                        #endregion

                        #region 写入图片
                        // A non-empty Img is decoded, loaded as a bitmap and saved under
                        // UserData/ptype in the application folder, which is created if needed.
                        // The file is then read back, so the stored bytes are those of the saved
                        // file rather than the uploaded text.
                        if (namejLB.Img != "")
                        {
                            try
                            {

                                byte[] imgbyte = Convert.FromBase64String(namejLB.Img);
                                MemoryStream ms = new MemoryStream(imgbyte);

                                System.Drawing.Bitmap m_Image = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(ms);
                                string str = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                                if (!System.IO.Directory.Exists(str))
                                {
                                    System.IO.Directory.CreateDirectory(str);
                                }
                                // The file name is FullName plus UserCode with every character
                                // that is invalid in file names removed: "Tee/Red" and "A1" give
                                // "TeeRedA1".
                                string imgName = string.Concat((namejLB.FullName + namejLB.UserCode).Split(Path.GetInvalidFileNameChars())).Replace("\\", "");
                                string s1 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + imgName + ".jpg";
                                string sTruePath = "UserData/ptype/" + imgName + ".jpg";

                                // The bitmap is disposed after saving, and the file is then opened
                                // again to read its bytes into bt.
                                m_Image.Save(System.Web.HttpContext.Current.Server.MapPath(sTruePath));
                                m_Image.Dispose();
                                FileStream fr = new FileStream(s1, FileMode.Open);
                                byte[] bt = new byte[fr.Length];
                                BinaryReader br = new BinaryReader(fr);
                                bt = br.ReadBytes(Convert.ToInt32(fr.Length));
                                fr.Close();

                                #region  写入商品图片表
                                try
                                {
                                    // Belrator_PtypeImage keeps slot NubCount 1 per product: an
                                    // existing row has its Image replaced, and otherwise a row is
                                    // inserted with the current time. Failures here are ignored.
                                    string sq = "select * from Belrator_PtypeImage where ptypeid_='" + dtTpid.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                                    DataTable dfg = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sq).Tables[0];
                                    if (dfg.Rows.Count > 0)
                                    {
                                        sq = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dtTpid.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                                    }
                                    else
                                        sq = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dtTpid.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Write(sq, bt);
                                }
                                catch
                                {

                                }
                                #endregion
                            }
                            catch (Exception)
                            {

                            }

                            #region 写入商品图形表
                            // PTypeGraph gets a row for the found TypeID, and its Graph is then
                            // set to the decoded upload. Both statements share one try, and a
                            // failure in either is ignored.
                            try
                            {
                                byte[] b = Convert.FromBase64String(namejLB.Img);
                                SqlParameter[] p ={new SqlParameter("@image", b)};
                                sql = "insert into PTypeGraph (PTypeID)  values ('" + dtTpid.Rows[0][0].ToString() + "') ";
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                                sql = " update    PTypeGraph  set PTypeID='" + dtTpid.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dtTpid.Rows[0][0].ToString() + "'";
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, p);
                            }
                            catch
                            {
                            }
                            #endregion

                        }
                        #endregion

                    }

                }
                #endregion

                #endregion

            }
            catch
            {
                aa= "FAI";
            }
            // Anything other than "FAI" is turned into "SUC" before returning, so the caller sees
            // SUC, FAI or one of the early messages.
            if (aa != "FAI")
            {
                aa = "SUC";
            }
            return aa;

        }

        /// <summary>
        /// Doubles each single quote, so the value can sit inside a T-SQL string literal and be
        /// read back as written: O'Neil becomes O''Neil. A null input returns null, which C# string
        /// concatenation then treats as empty.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses with NumberStyles.Float under the invariant culture and prints the number back,
        /// so only a signed decimal number can reach the SQL: " 120 " gives "120", "1e3" gives
        /// "1000", and "12.50" stays "12.50". Empty or non-numeric text throws FormatException,
        /// null throws ArgumentNullException and out-of-range values throw OverflowException, so in
        /// each of these cases the query is never built.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
