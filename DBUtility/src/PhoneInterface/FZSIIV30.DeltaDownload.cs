using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using DBUtility.DBManager;
using System.Data.SqlClient;
using System.Web;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// Builds three result sets over the same rights and date filters: account names into
        /// atypeDt, per-warehouse daily takings by account into dts, and the returned per-warehouse
        /// daily purchase and sale totals.
        /// </summary>
        public override DataTable GetListFZ(string DbName, string editionname, string stypeid, string StartTime, string EndTime, string type, string LoginID, ref DataTable atypeDt, ref DataTable dts)
        {
            string binance = "";
            string bin = "";
            //获取具有控制权限的操作员数据

            getUserPower(DbName,  LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            string squarenum = "";
            if (PNum == "1")
            {
                binance = "  ";
            }
            else
            {
                // binance and squarenum always grow together because squarenum filters on the wb
                // and wk aliases that only binance joins in.
                binance = "   inner join Belrator_PRight wb on wb.RightID=a.PtypeId   ";
                squarenum = " and wb.Etypeid='" + EscapeSqlText(LoginID) + "'   ";
            }
            if (KNum == "1")
            {

            }
            else
            {
                binance = binance + "    inner join Belrator_kRight wk on wk.RightID=a.ktypeId ";
                squarenum = squarenum + "  and wk.Etypeid='" + EscapeSqlText(LoginID) + "'  ";
            }

            if (type == "1")
            {
               
                // Both branches build the same date range; the bounds are compared as text
                // literals, so they must be in a form SQL Server can convert for a.Date.
                bin = " AND a.Date>='" + EscapeSqlText(StartTime) + "' AND a.DATE<='" + EscapeSqlText(EndTime) + "'";
            
            }
            else
            {
                bin = " AND a.Date>='" + EscapeSqlText(StartTime) + "' AND a.DATE<='" + EscapeSqlText(EndTime) + "'";
            }

            // An empty stypeid skips the branch filter, while a null one reaches SqlInList and
            // throws NullReferenceException there.
            if (stypeid != "")
            {
                bin = bin + " and a.branchid in(" + SqlInList(stypeid) + ") ";
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT p.AtypeId,a.FullName FROM  ");
             sb.Append(" (select  b.KtypeId  ,a.date,a.AtypeId, a.BranchId, ");
             // Each bucket tests the comment prefix, so a row whose comment starts with zfbpay_ or
             // wxpay_ counts only in zfbSum or wxSum and never in xjSum or yhSum.
             sb.Append(" (case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100003%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as xjSum, ");
             sb.Append("	(case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as yhSum,   ");
             // djqSum and czkSum leave out the return rows that ReturndjqSum and ReturnczkSum
             // count, and czkSum carries the opposite sign of a.total.
             sb.Append(" (case when a.atypeid = '000040000300006' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end ) as djqSum, ");
             sb.Append("  -(case when a.atypeid = '0000299999' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end	) as czkSum,   ");
             sb.Append("  (case when   (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as zfbSum,   ");
             sb.Append(" (case when  (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_' then a.total else 0 end ) as wxSum  , ");
             sb.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100003%'and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnxjSum, ");
             sb.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnyhSum, ");
             sb.Append(" -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid = '000040000300006' then a.total else 0 end ) as ReturndjqSum, ");
             // Unlike the other return buckets, ReturnczkSum keeps the sign of a.total.
             sb.Append(" 	(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )   and a.atypeid = '0000299999' then a.total else 0 end ) as ReturnczkSum, ");
             sb.Append(" 	-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))   and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as ReturnzfbSum, ");
             sb.Append(" 	-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))    and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_'  then a.total else 0 end ) as ReturnwxSum ");
             sb.Append(" from dlya a   join dlyndx b on a.vchcode =b.vchcode " + binance);
        sb.Append("      where  a.iscarriage = 0    " + bin + squarenum);
        sb.Append(" and exists(select 1  from dbo.Employee FilterE  where b.EtypeId = FilterE.TypeId)    ");
        // Rows count only if the employee and voucher type still exist and the row has a
        // warehouse.
        sb.Append(" AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!='' ) p  ");
            sb.Append(" INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID  ");
            // Lists only accounts with at least one non-zero bucket, once per account and name.
            sb.Append(" WHERE    p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0 ");
sb.Append("   OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0   ");
            sb.Append(" group by p.AtypeId,a.FullName "); 
	

            atypeDt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), atypeDt);

            sb = new StringBuilder();
          
            // total is the first non-zero net bucket in the order xj, yh, djq, czk, zfb, wx; an
            // account with net xj 100 and net wx 50 gives 100, and all zeros give NULL.
            sb.Append("	SELECT p.KtypeId,p.Date,p.AtypeId,a.FullName,  CASE WHEN SUM(xjSum-ReturnxjSum) <>0 THEN SUM(xjSum-ReturnxjSum)     ");
            sb.Append("	WHEN SUM(yhSum-ReturnyhSum) <>0 THEN SUM(yhSum-ReturnyhSum)     ");
            sb.Append("	WHEN SUM(djqSum-ReturndjqSum) <>0 THEN SUM(djqSum-ReturndjqSum)     ");
            sb.Append("	WHEN SUM(czkSum-ReturnczkSum) <>0 THEN SUM(czkSum-ReturnczkSum)     ");
            sb.Append("	WHEN SUM(zfbSum-ReturnzfbSum) <>0 THEN SUM(zfbSum-ReturnzfbSum)    ");
            sb.Append("	WHEN SUM(wxSum-ReturnwxSum) <>0 THEN SUM(wxSum-ReturnwxSum) END  AS total     ");
            sb.Append("	FROM (select  b.KtypeId  ,a.date,a.AtypeId, a.BranchId,    ");
            sb.Append("	(case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100003%' and left(a.comment,7) <> 'zfbpay_'   ");
            sb.Append("	  and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as xjSum,    ");
            sb.Append("	(case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as yhSum,   ");
            sb.Append(" (case when a.atypeid = '000040000300006' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end ) as djqSum, ");
            sb.Append("  -(case when a.atypeid = '0000299999' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end	) as czkSum,   ");
            sb.Append("  (case when   (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as zfbSum,   ");
            sb.Append(" (case when  (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_' then a.total else 0 end ) as wxSum  , ");
            sb.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100003%'and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnxjSum, ");
            sb.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnyhSum, ");
            sb.Append(" -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid = '000040000300006' then a.total else 0 end ) as ReturndjqSum, ");
            sb.Append(" 	(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )   and a.atypeid = '0000299999' then a.total else 0 end ) as ReturnczkSum, ");
            sb.Append(" 	-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))   and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as ReturnzfbSum, ");
            sb.Append(" 	-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))    and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_'  then a.total else 0 end ) as ReturnwxSum ");
            sb.Append(" from dlya a  join dlyndx b on a.vchcode =b.vchcode  " + binance);
            sb.Append("      where  a.iscarriage = 0  " + bin + squarenum);
            sb.Append(" and exists(select 1  from dbo.Employee FilterE  where b.EtypeId = FilterE.TypeId)    ");
            sb.Append(" AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!=''  ) p  ");
            sb.Append(" INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID  ");
            sb.Append(" WHERE    p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0 ");
            sb.Append("   OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0   ");
            // One row per date, warehouse and account, so dts can be laid against the accounts in
            // atypeDt.
            sb.Append(" 	group by p.date ,p.KtypeId ,p.AtypeId,a.FullName ");
            
            dts = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dts);

            sb = new StringBuilder();

            sb.Append("   SELECT A.Date BillDate,A.KtypeId KtypeID,stock.FullName KtypeName  ,SUM(abs(A.SALEQYT)) saleqty ,SUM(abs(A.SALETOTAL)) saletotal,  ");
            sb.Append(" SUM(abs(A.JINQYT)) purchaseqty,SUM(abs(A.JINTOTAL)) purchasetotal,sum(abs(A.saletuiqty)) saletuiqty,sum(abs(a.saletuitotal)) saletuitotal, ");
            sb.Append(" sum(abs(A.purtuiqty))  purchasetuiqty,sum(abs(a.purtuitotal))  purchasetuitotal, ");
            // abs is taken before subtracting, so signs in the data do not matter: sales 500 and
            // returns -80 give TrueTotal 420.
            sb.Append(" SUM(abs(A.SALETOTAL))-sum(abs(A.saletuitotal))  TrueTotal ");
            sb.Append(" From ");
            sb.Append(" ( ");
            // Each UNION branch fills one pair of columns and writes '0' into the rest, so the
            // outer SUM adds a single real figure per column.
            sb.Append(" SELECT DATE,KtypeId,SUM(Qty) JINQYT,SUM(Tax_total) JINTOTAL,'0' SALEQYT,'0' SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal  FROM ");
            // DlyData is aliased a in every branch because binance, bin and squarenum all refer to
            // a.
            sb.Append("  DlyData a " + binance + "  WHERE  (Vchtype='34'  or (Vchtype='6' and Usedtype='1' ))      " + bin + squarenum);
            sb.Append(" GROUP BY  DATE,KtypeId ");
            sb.Append(" UNION ");
            sb.Append(" SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL,SUM(Qty) SALEQYT,SUM(BargainTotal) SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal ");
            sb.Append(" FROM DlyData a " + binance + " WHERE (Vchtype='11'      OR (vchtype='24'   and Usedtype='2'  )   or Vchtype='12'     )        " + bin + squarenum);
            sb.Append(" GROUP BY  DATE,KtypeId ");
            sb.Append(" UNION ");
            sb.Append(" SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,SUM(Qty) saletuiqty, SUM(Tax_total) saletuitotal ,'0' purtuiqty, '0' purtuitotal ");
            sb.Append(" FROM DlyData a " + binance + " WHERE ( (Vchtype='24' and Usedtype='1' )    or Vchtype='45'        )        " + squarenum + bin);
            
            sb.Append(" GROUP BY  DATE,KtypeId ");
            sb.Append(" UNION ");
            sb.Append(" SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,'0' saletuiqty,  '0' saletuitotal ,SUM(Qty) purtuiqty, SUM(Tax_total) purtuitotal");
            sb.Append(" FROM DlyData a " + binance + " WHERE (Vchtype='6' and Usedtype<>'1')      " + bin + squarenum);
            sb.Append(" GROUP BY  DATE,KtypeId ");
            // The left join keeps warehouses missing from stock, with a null KtypeName.
            sb.Append(" ) A  left join stock on stock.typeid=A.KtypeId Group BY A.Date,A.KtypeId,stock.FullName ");
            DataTable ktypedt = new DataTable();
            ktypedt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), ktypedt);
            return ktypedt;




        }

        /// <summary>
        /// Returns the new customer's typeid, "-1" when the insert procedure hands back Parid, or
        /// an empty string when it returns no rows.
        /// </summary>
        public override string  AddBtype(string DbName, string editionname, string Parid, string UserCode, string FullName, string TelAndAddress, string LinkMan1, string LinkMobile1, string LinkTel1, string LinkComment1,
                string pricetype, string ETypeID, string UpdateReason, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string loginid, string GatherBTypeID,
            string NamePY,string STypeID)
        {
            Dictionary<string, object> dct = new Dictionary<string, object>();
            DataTable dt = new DataTable();
            dct["FullName"] = FullName;
            dct["UserCode"] = UserCode;
            dct["Name"] = FullName;
            // NamePy is stored as an empty string rather than null.
            if (string.IsNullOrEmpty(NamePY)) NamePY = "";
            dct["NamePy"] = NamePY;
            dct["Address"] = TelAndAddress;
            dct["Tel1"] = LinkTel1;
            dct["Tel2"] = LinkMobile1;
            dct["netAddress"] = string.Empty;
            dct["Email"] = string.Empty;
            dct["FaxNo"] = string.Empty;
            dct["PostCode"] = string.Empty;
            dct["Person"] = LinkMan1;
            dct["Bank"] = string.Empty;
            dct["Account"] = string.Empty;
            dct["BarterRate"] = "0";		//整单折数
            dct["BarterTerm"] = "0";		//折让天数
            dct["usertype"] =  "0";		//客户类型
            dct["discount"] = "1";
            dct["CanChang"] = string.Empty;
            dct["IniChang"] = "0";
            dct["TaxNo"] = "";			//税号
            dct["Comment"] = LinkComment1;
            dct["PriceChoose"] = "0";
            dct["LimitBrow"] = 0;
            dct["MarketDiscount"] = 0;
            dct["CheckAndAccept"] = 0;
            dct["ArUp"] = 0;
            dct["ApUp"] = 0;
            dct["ifSubstitute"] = 0;
            dct["DiscountChoose"] = 0;
            // "RetailPrice" is stored as LSSJ1; GetBTypeCYList maps LSSJ1 back to RetailPrice for
            // the client.
            if (pricetype == "RetailPrice")
            {
                pricetype = "LSSJ1";
            }
            dct["BuyPricetype"] = pricetype;
            dct["SalePriceid"] = string.Empty;
            dct["discountid"] = string.Empty;
            dct["MarketDiscountID"] = string.Empty;
            dct["TaxRate"] = 17d;
            dct["BranchID"] = "00001";
            dct["OpID"] = 0;//操作员ID
            dct["Days"] = 0;
            dct["InRate"] = 100;
            dct["OutRate"] = 100;
            dct["MaxDays"] = 0;
            dct["RateFlag"] = 0;
            dct["CatchSMsg"] = 0;
            dct["Custom1"] = "";
            dct["Custom2"] = "";
            dct["Custom3"] = "";
            dct["Custom4"] = "";
            dct["Custom5"] = "";
            dct["Stop"] = 0;
            dct["Birthday"] = "";
            dct["BirthType"] = "2";

            string typeid = "";
            // The new typeid is not taken from the procedure result; it is looked up by usercode
            // and fullname below.
            dt = SQLDBManger.getDbHelper(DbName).sql_table_fz("FzInsertB", dt, dct, Parid).Copy();
            if (dt.Rows.Count > 0)
            {
                // A first cell equal to Parid skips every follow-up step below.
                if (dt.Rows[0][0].ToString() == Parid )
                {
                    typeid = "-1";
                 
                }
                else
                { 
                    // If several customers share this usercode and fullname, the lookup decides
                    // which typeid is used.
                    typeid = SQLDBManger.getDbHelper(DbName).sqltoname("select typeid from btype where usercode='" + EscapeSqlText(UserCode) + "' and fullname='" + EscapeSqlText(FullName) + "' ", 0);
                }
            }
            // Failures here are swallowed, so the typeid is returned even if the location or route
            // was not saved.
            try
            {
                if (typeid == "-1")
                {
                    
                }
                else
                {

                    // The update check and update go through the interface for editionname, while
                    // the insert uses this instance.
                    BasePhoneInterface iv30 = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);
                    if (iv30.UpdateCustomerifexists(DbName, typeid))
                    {
                        if (iv30.UpdateCustomerupdate(DbName, typeid, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, FullName, LinkMobile1, pricetype))
                        {

                        }
                    }
                    else
                    {
                        if (UpdateCustomerinsertdatashenhe(DbName, "", typeid, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, loginid, FullName, LinkMobile1))
                        {
                        }
                    }
                    // A null Longitude throws here and is swallowed by the catch, skipping the
                    // location and route steps.
                    if (Longitude.ToString() != "")
                    {
                        savedata(DbName, typeid, Longitude, Latitude);
                    }

                    if (!string.IsNullOrEmpty(LineID))
                    {
                        insertnewbtypeid(DbName, typeid, LineID, loginid);
                    }
                }
            }
            catch
            {
            }
            return typeid;

        }

        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID)
        {
            DataTable Dt = new DataTable();
            // Quotes are doubled before commas become quote separators: "A1,B2" becomes 'A1','B2'.
            PTypeID = EscapeSqlText(PTypeID).Replace(",", "','");
            PTypeID = "'" + PTypeID + "'";
            #region 获取价格跟踪表行的数据
            // The left join gives one row per unit, and a product with no unit row still appears
            // with a null UnitID_.
            string sql = "SELECT WPU.UnitID_ ,cast( buydiscount as decimal(18,2)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount, BtypeID AS BTypeID_,PtypeID AS PTypeID_,   "
            + "Cast(Cast(ISNULL(costprice,'0') as decimal(18,2)) as varchar(20))  as CostPrice,  "
             + "Cast(Cast(ISNULL(saleprice,'0') as decimal(18,2)) as varchar(20))  AS SalePrice  "
            + "FROM  PriceTrace left join Belrator_PTypeUnits WPU on PriceTrace.PtypeID=WPU.PTypeID_ where BtypeID='" + EscapeSqlText(BTypeID) + "' and  PtypeID in("
             + PTypeID + ") ";
            return SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), Dt);
            #endregion


        }

        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            // Reports true for every caller without reading the database.
            return true;
        }

        /// <summary>
        /// Returns the first picture as Base64, or "-1" when there is none or the query fails.
        /// </summary>
        public override string images(string DbName,string ptypeid)
        {
            string sql = "";
            sql = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + EscapeSqlText(ptypeid) + "'";
            DataTable dt = new DataTable();

            string url = "";
            try
            {

                SQLDBManger.getDbHelper(DbName).sql_table(sql, dt);
            }
            catch (Exception)
            {

            }
            if (dt.Rows.Count > 0)
            {
                // A DBNull Graph value makes this cast throw InvalidCastException.
                byte[] pic = (byte[])dt.Rows[0]["Graph"];//将第一行Graph数据赋值于二进制数组pic    
                url = Convert.ToBase64String(pic); //二进制转换成base64字符串

                return url;
            }
            else
            { return "-1"; }
        }

        public override DataTable GetPTypeCYList(string DbName, string strWhere )
        {
            #region 更新商品表的maxnumber大于零才更新单位表的单位价格
            try
            {
                IDataParameter[] sp = new SqlParameter[2]{     
           new SqlParameter("@SysType", "1"),
           new SqlParameter("@IxveRixMaxNum", strWhere)};

                bool IsSuccess = SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", sp);
            }
            catch { }
            #endregion
            StringBuilder sbrows = new StringBuilder();
            sbrows.Append(" Select DISTINCT p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard,  ");
            sbrows.Append(" p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,  ");
            sbrows.Append(" RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,wp.obligate2 AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag IxveRixMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid ,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan  From  PType p LEFT join dbo.Belrator_PType wp  ");
            // The client sends the highest updatetag it already holds; strictly greater means rows
            // at that tag are not sent again.
            sbrows.Append(" ON p.TypeID =wp.TypeID_  LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId where TypeID<>'00000' and stop='0' and deleted='0' AND p.updatetag>" + SqlNumber(strWhere));

            return SQLDBManger.getDbHelper(DbName).Query(sbrows.ToString()).Tables[0];
        }

        public override DataTable GetBelratorLatitudeCYList(string DbName, string strWhere )
        {
            StringBuilder sb = new StringBuilder();
            // The WHERE on BType columns drops locations whose customer is missing, as an inner
            // join would.
            sb.Append(" select btypeid,Longitude,Latitude,xiwamaxtime from  Belrator_Latitude a  left join  BType b ON a.Btypeid=b.typeId WHERE TypeID<>'00000' and deleted='0' and b.xiwamaxnumber>" + SqlNumber(strWhere));
            DataTable dt = new DataTable();

            return SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
        }

        public override DataTable GetBTypeCYList(string DbName, string strWhere )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount,");
            sb.Append(" Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient ");
            // ZT comes from the typeid prefix: 00001 gives '2', 00002 gives '1', anything else
            // '3'.
            sb.Append(" ,'' Address ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX ,Address,b.updatetag IxveRixMaxNumber,b.ARWarnUp ARLimit ");
            sb.Append("  From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and deleted='0' and stop='0'    and b.updatetag>" + SqlNumber(strWhere));
            // The grouping collapses rows repeated by the BtypeDistribute join, leaving one row
            // per customer and distinct price type.
            sb.Append("    group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account  ");
            sb.Append("  ,Bank,faxno,Email,NamePy ,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag,b.ARWarnUp ");

            return SQLDBManger.getDbHelper(DbName).Query(sb.ToString()).Tables[0];
        }

        /// <summary>
        /// strWhere is ignored; every call returns all active dealers except SysType 8.
        /// </summary>
        public override DataTable GetCYListDealers(string DbName, string strWhere )
        {
            DataTable dt = new DataTable();
            string sbset = "";
             sbset = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";


            return SQLDBManger.getDbHelper(DbName).sql_table(sbset.ToString(), dt);
        }

        /// <summary>
        /// strWhere is ignored; the whole relation table is sent each time.
        /// </summary>
        public override DataTable GetSizeGroupRelationCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder sbrows3 = new StringBuilder();
            sbrows3.Append("   select sizegroupid,sizeid,rec  from SizeGroupRelation");
            return SQLDBManger.getDbHelper(DbName).sql_table(sbrows3.ToString(), dt);
        }

        public override DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder sbrows3 = new StringBuilder();
            sbrows3.Append("  select sizegroupid,name,remark,  updatetag xiwamaxnumber from sizegroup where updatetag>"+SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(sbrows3.ToString(), dt);
        }

        public override DataTable GetColorCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder sbrows3 = new StringBuilder();
             sbrows3.Append("  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber From Color where updatetag>" + SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(sbrows3.ToString(), dt);
        }

        public override DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder sbrows3 = new StringBuilder();
            sbrows3.Append("  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,updatetag xiwamaxnumber  From SIZE where updatetag>" + SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(sbrows3.ToString(), dt);
        }

        public override DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder sbrows3 = new StringBuilder();
            sbrows3.Append(" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,  ");
            sbrows3.Append(" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  ");
            // Inner joins omit barcodes whose product has no unit row or whose colour or size is
            // missing, and give one row per barcode per unit.
            sbrows3.Append(" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            sbrows3.Append(" where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            sbrows3.Append(" and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SqlNumber(strWhere));
              return SQLDBManger.getDbHelper(DbName).sql_table(sbrows3.ToString(), dt);
        }

        public override DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder sbrows3 = new StringBuilder();
            // All units of a changed product are sent, not just changed units.
            sbrows3.Append(" Select  PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits  where  PTypeID_ in (select TypeID from  ptype where ptype.TypeID=Belrator_PTypeUnits.PTypeID_ and   ptype.updatetag>" + SqlNumber(strWhere)+")");
            return SQLDBManger.getDbHelper(DbName).sql_table(sbrows3.ToString(), dt);
        }

        /// <summary>
        /// Only valid inside single-quoted SQL literals; null becomes an empty string.
        /// </summary>
        private static string EscapeSqlText(string text)
        {
            return text == null ? "" : text.Replace("'", "''");
        }

        /// <summary>
        /// Throws ArgumentException for null, blank or non-numeric text, and otherwise returns the
        /// trimmed text as typed, so "1e3" is sent as 1e3 and "1,000" is rejected.
        /// </summary>
        private static string SqlNumber(string text)
        {
            decimal value;
            string number = text == null ? "" : text.Trim();
            if (!decimal.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new ArgumentException("Invalid number: " + text);
            }
            return number;
        }

        /// <summary>
        /// Builds a SQL IN list: "1,'a''b',x" gives 1,'a''b','x'. Quoted items are unquoted,
        /// unescaped and escaped again, numbers pass bare, and an empty item from ",," becomes ''.
        /// </summary>
        private static string SqlInList(string list)
        {
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                decimal value;
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                    items[i] = "'" + EscapeSqlText(item) + "'";
                }
                else if (decimal.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    items[i] = item;
                }
                else
                {
                    items[i] = "'" + EscapeSqlText(item) + "'";
                }
            }
            return string.Join(",", items);
        }
    }
}
