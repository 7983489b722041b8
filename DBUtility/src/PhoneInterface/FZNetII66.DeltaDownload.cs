using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        public override DataTable GetListFZ(string DbName, string editionname, string stypeid, string StartTime, string EndTime, string type, string LoginID, ref DataTable atypeDt, ref DataTable dts)
        {
            // getUserPower receives LoginID before the quotes are doubled. Escaping happens
            // afterwards and only serves the literals built in this method.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // Single quotes are doubled so the values stay inside the quoted SQL literals. A null
            // becomes the empty string.
            LoginID = (LoginID ?? "").Replace("'", "''");
            StartTime = (StartTime ?? "").Replace("'", "''");
            EndTime = (EndTime ?? "").Replace("'", "''");
            // This overrides whatever getUserPower wrote into ENum.
            ENum = "1"; //回款页面
            string jointr = "";
            string wherestr = "";
            string TimeWhere = "";
            // A right value of "1" means no restriction. Otherwise the join against the rights
            // table, together with the Etypeid condition in wherestr, keeps only rows whose id is
            // granted to this login. Both fragments are pasted into every query below after alias
            // "a", so each of those queries must expose a.PtypeId, a.ktypeId and a.btypeId.
            if (PNum == "1")
            {
                jointr += "  ";
            }
            else
            {
                jointr = "  left join Belrator_PRight wp on wp.RightID=a.PtypeId    ";
                wherestr = " and wp.Etypeid='" + LoginID + "'   ";
            }
            if (KNum == "1")
            {
                jointr += "  ";
            }
            else
            {
                jointr += "  left join Belrator_kRight wk on wk.RightID=a.ktypeId     ";
                wherestr += " and wk.Etypeid='" + LoginID + "'   ";
            }
            if (BNum == "1")
            {
                jointr += "  ";
            }
            else
            {
                jointr += "  left join Belrator_bRight wb on wb.RightID=a.btypeId     ";
                wherestr += " and wb.Etypeid='" + LoginID + "'   ";
            }
            if (type == "1")
            { //回款日期
                TimeWhere = " AND a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + "'";
            }
            else
            {
                TimeWhere = " AND a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + "'";
            }

            // Only an empty string skips the branch filter. A null reaches QuotedIdList, where
            // Split throws.
            if (stypeid != "")
            {
                TimeWhere = TimeWhere + " and a.branchid in(" + QuotedIdList(stypeid) + ") ";
            }

            StringBuilder strsql = new StringBuilder();          
            // This query returns only the distinct accounts (AtypeId, FullName) that have a
            // nonzero amount in the period. It is returned to the caller through atypeDt.
            strsql.Append(" SELECT p.AtypeId,a.FullName FROM  ");
            // Each dlya row lands in at most one of the sale columns and one of the return
            // columns. Vchtype 12 counts as a sale when b.total >= 0 and as a return otherwise.
            // The cash and bank columns exclude comments starting 'zfbpay_' or 'wxpay_', and those
            // rows go to the zfb/wx columns instead, so no amount is counted twice. djqSum and
            // czkSum leave out the return rows that ReturndjqSum and ReturnczkSum count.
            strsql.Append(" (select  b.KtypeId  ,a.date,a.AtypeId, a.BranchId, ");
            //现金
            strsql.Append(" (case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100003%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as xjSum, ");
            //银行
            strsql.Append("	(case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as yhSum,   ");
            //代金券
            strsql.Append(" (case when a.atypeid = '000040000300006' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end ) as djqSum, ");
            //储值卡
            strsql.Append("  -(case when a.atypeid = '0000299999' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end \t) as czkSum,   ");
            //支付宝
            strsql.Append("  (case when   (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as zfbSum,   ");
            //微信
            strsql.Append(" (case when  (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_' then a.total else 0 end ) as wxSum  , ");
            //销售退货
            //现金
            strsql.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100003%'and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnxjSum, ");
            //银行
            strsql.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnyhSum, ");
            //代金券
            strsql.Append(" -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid = '000040000300006' then a.total else 0 end ) as ReturndjqSum, ");
            //储值卡
            strsql.Append(" \t(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )   and a.atypeid = '0000299999' then a.total else 0 end ) as ReturnczkSum, ");
            //支付宝
            strsql.Append(" \t-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))   and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as ReturnzfbSum, ");
            //微信
            strsql.Append(" \t-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))    and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_'  then a.total else 0 end ) as ReturnwxSum ");

            strsql.Append(" from dlya a   join dlyndx b on a.vchcode =b.vchcode " + jointr);
            strsql.Append("      where  1=1    " + TimeWhere + wherestr);
            strsql.Append(" and exists(select 1  from dbo.Employee FilterE  where b.EtypeId = FilterE.TypeId)    ");
            strsql.Append(" AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!='' ) p  ");
            strsql.Append(" INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID  ");
            strsql.Append("   WHERE    p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0 ");
            strsql.Append("   OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0   ");
            strsql.Append(" group by p.AtypeId,a.FullName ");
            atypeDt = SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), atypeDt);
            strsql = new StringBuilder();
            // The CASE returns the first nonzero net column in the order listed. For example,
            // xjSum 100 and ReturnxjSum 30 give 70. When every net is zero, total is NULL.
            strsql.Append("\tSELECT p.KtypeId,p.Date,p.AtypeId,a.FullName,  CASE WHEN SUM(xjSum-ReturnxjSum) <>0 THEN SUM(xjSum-ReturnxjSum)     ");
            strsql.Append("\tWHEN SUM(yhSum-ReturnyhSum) <>0 THEN SUM(yhSum-ReturnyhSum)     ");
            strsql.Append("\tWHEN SUM(djqSum-ReturndjqSum) <>0 THEN SUM(djqSum-ReturndjqSum)     ");
            strsql.Append("\tWHEN SUM(czkSum-ReturnczkSum) <>0 THEN SUM(czkSum-ReturnczkSum)     ");
            strsql.Append("\tWHEN SUM(zfbSum-ReturnzfbSum) <>0 THEN SUM(zfbSum-ReturnzfbSum)    ");
            strsql.Append("\tWHEN SUM(wxSum-ReturnwxSum) <>0 THEN SUM(wxSum-ReturnwxSum) END  AS total     ");

            strsql.Append("\tFROM (select  b.KtypeId  ,a.date,a.AtypeId, a.BranchId,    ");
            //现金
            strsql.Append("\t(case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100003%' and left(a.comment,7) <> 'zfbpay_'   ");
            strsql.Append("\t  and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as xjSum,    ");
            //银行
            strsql.Append("\t(case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as yhSum,   ");
            //代金券
            strsql.Append(" (case when a.atypeid = '000040000300006' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end ) as djqSum, ");
            //储值卡
            strsql.Append("  -(case when a.atypeid = '0000299999' and not (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) then a.total else 0 end \t) as czkSum,   ");
            //支付宝
            strsql.Append("  (case when   (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as zfbSum,   ");
            //微信
            strsql.Append(" (case when  (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_' then a.total else 0 end ) as wxSum  , ");
            //销售退货
            //现金
            strsql.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100003%'and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnxjSum, ");
            //银行
            strsql.Append("  -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnyhSum, ");
            //代金券
            strsql.Append(" -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid = '000040000300006' then a.total else 0 end ) as ReturndjqSum, ");
            //储值卡
            strsql.Append(" \t(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )   and a.atypeid = '0000299999' then a.total else 0 end ) as ReturnczkSum, ");
            //支付宝
            strsql.Append(" \t-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))   and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as ReturnzfbSum, ");
            //微信
            strsql.Append(" \t-(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))    and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_'  then a.total else 0 end ) as ReturnwxSum ");

            strsql.Append(" from dlya a  join dlyndx b on a.vchcode =b.vchcode  " + jointr);
            strsql.Append("      where  1=1  " + TimeWhere + wherestr);
            strsql.Append(" and exists(select 1  from dbo.Employee FilterE  where b.EtypeId = FilterE.TypeId)    ");
            strsql.Append(" AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!=''  ) p  ");
            strsql.Append(" INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID  ");
            strsql.Append("   WHERE    p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0 ");
            strsql.Append("   OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0   ");
            // This query produces one row per date, store and account. It is returned through dts.
            // The method's own return value is the sales/purchase summary built next.
            strsql.Append(" \tgroup by p.date ,p.KtypeId ,p.AtypeId,a.FullName ");

            dts = SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dts);

            //销售
            strsql = new StringBuilder();
            // abs() is applied before SUM, so the sign stored in DlyData does not matter. Returns
            // are reported as positive amounts. TrueTotal is sales minus sale returns, so
            // saletotal 500 and saletuitotal 80 give 420.
            strsql.Append("   SELECT A.Date BillDate,A.KtypeId KtypeID,stock.FullName KtypeName  ,SUM(abs(A.SALEQYT)) saleqty ,SUM(abs(A.SALETOTAL)) saletotal,  ");
            strsql.Append(" SUM(abs(A.JINQYT)) purchaseqty,SUM(abs(A.JINTOTAL)) purchasetotal,sum(abs(A.saletuiqty)) saletuiqty,sum(abs(a.saletuitotal)) saletuitotal, ");
            strsql.Append(" sum(abs(A.purtuiqty))  purchasetuiqty,sum(abs(a.purtuitotal))  purchasetuitotal, ");
            strsql.Append(" SUM(abs(A.SALETOTAL))-sum(abs(A.saletuitotal))  TrueTotal ");
            strsql.Append(" From ");
            strsql.Append(" ( ");
            // When UNION combines these '0' literals with the numeric SUM columns, they convert to
            // numeric. That lets the outer abs() and SUM() accept them.
            strsql.Append(" SELECT DATE,KtypeId,SUM(Qty) JINQYT,SUM(Tax_total) JINTOTAL,'0' SALEQYT,'0' SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal  FROM ");
            strsql.Append("  DlyData a "+ jointr+"  WHERE  (Vchtype='34'  or (Vchtype='6' and Usedtype='1' ))      "+ TimeWhere + wherestr);
            strsql.Append(" GROUP BY  DATE,KtypeId ");
            // UNION removes duplicates, but each branch fills a different pair of columns. Two
            // rows can only be identical when both pairs are zero, so merging them never changes a
            // sum.
            strsql.Append(" UNION ");
            strsql.Append(" SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL,SUM(Qty) SALEQYT,SUM(Tax_total) SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal ");
            strsql.Append(" FROM DlyData a "+jointr+" WHERE (Vchtype='11'      OR (vchtype='24'   and Usedtype='2'  )   or Vchtype='12'     )        " +TimeWhere+ wherestr);
            strsql.Append(" GROUP BY  DATE,KtypeId ");
            strsql.Append(" UNION ");
            strsql.Append(" SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,SUM(Qty) saletuiqty, SUM(Tax_total) saletuitotal ,'0' purtuiqty, '0' purtuitotal ");
            // wherestr and TimeWhere both start with " and", so their order here does not change
            // the query.
            strsql.Append(" FROM DlyData a " + jointr + " WHERE ( (Vchtype='24' and Usedtype='1' )    or Vchtype='45'        )        " + wherestr + TimeWhere);
            strsql.Append(" GROUP BY  DATE,KtypeId ");
            strsql.Append(" UNION ");
            strsql.Append(" SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,'0' saletuiqty,  '0' saletuitotal ,SUM(Qty) purtuiqty, SUM(Tax_total) purtuitotal");
            strsql.Append(" FROM DlyData a " + jointr + " WHERE (Vchtype='6' and Usedtype<>'1')      " + TimeWhere + wherestr);
            strsql.Append(" GROUP BY  DATE,KtypeId ");
            // The left join keeps stores that have no stock row, with a NULL KtypeName.
            strsql.Append(" ) A  left join stock on stock.typeid=A.KtypeId Group BY A.Date,A.KtypeId,stock.FullName ");
            DataTable dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
            return dt;
         }

        public override string AddBtype(string DbName, string editionname, string Parid, string UserCode, string FullName, string TelAndAddress, string LinkMan1, string LinkMobile1, string LinkTel1, string LinkComment1, string pricetype, string ETypeID, string UpdateReason, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string loginid, string GatherBTypeID, string NamePY, string STypeID)
        {

            Dictionary<string, object> param = new Dictionary<string, object>();
            DataTable dtq = new DataTable();

            param["FullName"] = FullName;
            param["UserCode"] = UserCode;
            param["Name"] = FullName;
            param["NamePy"] = NamePY;
            param["Address"] = TelAndAddress;
            param["Tel1"] = LinkTel1;
            param["Tel2"] = LinkMobile1;
            param["netAddress"] = string.Empty;
            param["Email"] = string.Empty;
            param["FaxNo"] = string.Empty;
            param["PostCode"] = string.Empty;
            param["Person"] = LinkMan1;
            param["Bank"] = string.Empty;
            param["Account"] = string.Empty;
            param["BarterRate"] = "0";
            param["BarterTerm"] = "0";
            param["usertype"] = "0";
            param["discount"] = "1";
            param["CanChang"] = string.Empty;

            param["IniChang"] = "0";
            param["TaxNo"] = "";
            param["Comment"] = LinkComment1;
            param["PriceChoose"] = "0";
            param["LimitBrow"] = 0;
            param["MarketDiscount"] = 0;
            param["CheckAndAccept"] = 0;
            param["ArUp"] = 0;
            param["ApUp"] = 0;
            param["ifSubstitute"] = 0;
            param["DiscountChoose"] = 0;

            // "RetailPrice" is stored as LSSJ1. GetBTypeCYList maps LSSJ1 back to RetailPrice, so
            // the two must stay in step.
            if ((pricetype) == "RetailPrice")
            {
                pricetype = "LSSJ1";
            }

            param["BuyPricetype"] = pricetype; //价格类型
            param["SalePriceid"] = string.Empty;
            param["discountid"] = string.Empty;
            param["MarketDiscountID"] = string.Empty;
            param["TaxRate"] = 0.00;
            param["BranchID"] = STypeID;
            param["OpID"] = 0; //操作员
            param["Days"] = 0;
            param["InRate"] = 100;
            param["OutRate"] = 100;
            param["RateFlag"] = 0;
            param["Custom1"] = "";
            param["Custom2"] = "";
            param["Custom3"] = "";
            param["Custom4"] = "";
            param["Custom5"] = "";
            param["Stop"] = 0;
            string BTypeid = "";
            // FzInsertB receives every key in param plus Parid. The result is copied so later use
            // does not depend on the helper's table.
            dtq = SQLDBManger.getDbHelper(DbName).sql_table_fz("FzInsertB", dtq, param, Parid).Copy();
            if (dtq.Rows.Count > 0)
            {
                // When the first cell echoes Parid, the insert is treated as failed and "-1" is
                // returned. Otherwise the new id is read back by matching UserCode and FullName.
                // An empty result leaves BTypeid as "", which still enters the block below.
                if (dtq.Rows[0][0].ToString() == Parid)
                {
                    BTypeid = "-1";
                }
                else 
                {
                    BTypeid = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sqltoname("select typeid from btype where usercode='" + (UserCode ?? "").Replace("'", "''") + "' and fullname='" + (FullName ?? "").Replace("'", "''") + "' ", 0);
                }
                
            }
            // Any exception in these follow-up steps is swallowed, and the id is returned
            // regardless. A null Longitude throws at ToString and so also skips the LineID step.
            try
            {
                if (BTypeid != "-1")
                {
                    BasePhoneInterface phoneEntry = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);
                    // An existing record is updated through the edition-specific interface.
                    // Otherwise a new record is inserted through this instance.
                    if (phoneEntry.UpdateCustomerifexists(DbName, BTypeid))
                    {
                        if (phoneEntry.UpdateCustomerupdate(DbName, BTypeid, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, FullName, LinkMobile1, pricetype))
                        {
                        }
                    }
                    else
                    {
                        if (UpdateCustomerinsertdatashenhe(DbName, "", BTypeid, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, loginid, FullName, LinkMobile1))
                        {
                        }
                    }

                    if (Longitude.ToString() != "")
                    {
                        savedata(DbName, BTypeid, Longitude, Latitude);
                    }
                    if (!string.IsNullOrEmpty(LineID))
                    {
                        insertnewbtypeid(DbName, BTypeid, LineID, loginid);
                    }
                }
            }
            catch
            {
            }

            // The return value is "-1" on a signalled failure, or otherwise the looked-up id,
            // which may be "".
            return BTypeid;
        }

        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID)
        {
            DataTable dt = new DataTable();
            // Quotes are doubled before commas are turned into "','". Doing it the other way round
            // would double the quotes just inserted. For example, P1,P2 becomes 'P1','P2'. A null
            // PTypeID throws here.
            PTypeID = PTypeID.Replace("'", "''").Replace(",", "','");
            PTypeID = "'" + PTypeID + "'";
            // The left join gives one row per unit of each product, with SalePrice scaled by that
            // unit's UnitRate. A product with no unit row gets a NULL product, which ISNULL turns
            // into '0'.
            string strsql = "  SELECT WPU.UnitID_, BtypeID AS BTypeID_,PtypeID AS PTypeID_ ,cast( buydiscount as decimal(18,2)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount,   Cast(Cast(ISNULL(costprice,'0') as decimal(18,2)) as varchar(20))  as CostPrice,   Cast(Cast(ISNULL(saleprice*WPU.UnitRate,'0') as decimal(18,2)) as varchar(20))  AS SalePrice  FROM  PriceTrace  LEFT JOIN Belrator_PTypeUnits WPU ON  PriceTrace.Ptypeid=WPU.PTypeID_ WHERE    BtypeID='"
                + (BTypeID ?? "").Replace("'", "''") + "' and  PtypeID in(" + PTypeID + ") ";
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }

        /// <summary>
        /// This always returns true, whatever the arguments.
        /// </summary>
        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            return true;
        }

        public override string images(string DbName, string ptypeid)
        {
            string sqlstr = "";
            sqlstr = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + (ptypeid ?? "").Replace("'", "''") + "'";
            DataTable dt = new DataTable();
            string strbase64 = "";
            try
            {

                // A failed query leaves dt empty, so the caller gets "-1" just as when no image
                // exists. Only the first row is used. A DBNull Graph fails the byte[] cast outside
                // the try.
                SQLDBManger.getDbHelper(DbName).sql_table(sqlstr, dt);
            }
            catch (Exception)
            {
            }
            if (dt.Rows.Count > 0)
            {
                byte[] bitdate = (byte[])dt.Rows[0]["Graph"];
                strbase64 = Convert.ToBase64String(bitdate);

                return strbase64;
            }
            else
            {
                return "-1";
            }
        }

        public override DataTable GetPTypeCYList(string DbName, string strWhere)
        {
            try
            {
                // The unit-price procedure runs before the read so the returned rows reflect it.
                // Its result and any exception are ignored. It receives strWhere unparsed, while
                // the SELECT uses the parsed value.
                IDataParameter[] parameters = new IDataParameter[2];
                parameters[0] = new SqlParameter("@SysType", "1");
                parameters[1] = new SqlParameter("@IxveRixMaxNum", strWhere);
                bool isSuccess = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", parameters);
            }
            catch
            {
            }

            StringBuilder strsql = new StringBuilder();
            strsql.Append(" Select DISTINCT p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard,  ");
            strsql.Append(" p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,  ");
            strsql.Append(" RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,wp.obligate2 AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag IxveRixMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid ,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan  From  PType p LEFT join dbo.Belrator_PType wp  ");
            // The sync contract returns only rows whose updatetag exceeds the caller's mark.
            // updatetag is returned as IxveRixMaxNumber so the device can send it back as the next
            // mark.
            strsql.Append(" ON p.TypeID =wp.TypeID_  LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId where TypeID<>'00000' and stop='0' and deleted='0' AND p.updatetag>" + SyncMarkValue(strWhere) + "");
            DataTable dt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }

        public override DataTable GetBelratorLatitudeCYList(string DbName, string strWhere)
        {
            StringBuilder strsql = new StringBuilder();
            // This filters on b.xiwamaxnumber rather than updatetag. The WHERE on b's columns
            // drops latitude rows with no BType match.
            strsql.Append(" select btypeid,Longitude,Latitude,xiwamaxtime from  Belrator_Latitude a  left join  BType b ON a.Btypeid=b.typeId WHERE TypeID<>'00000' and deleted='0' and b.xiwamaxnumber>" + SyncMarkValue(strWhere) + "");
            DataTable dt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);

        }

        public override DataTable GetBTypeCYList(string DbName, string strWhere)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append("  Select b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount,");
            strsql.Append("  Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient ");
            // ZT is derived from the typeid prefix: 00001 gives '2', 00002 gives '1', and anything
            // else gives '3'.
            strsql.Append("  ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE  '3' END AS ZT ,0 ROWINDEX,Address,b.updatetag IxveRixMaxNumber,'' ETypeID,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%' ");

            //客户销售类型设置，客户、供应商筛选条件加客户编码分类至xiwamaxnumber大于maxnum
            strsql.Append("  OR TypeId LIKE '00006%'OR TypeId LIKE '00007%') and deleted='0' and stop='0'  AND b.updatetag>  " + SyncMarkValue(strWhere) + "");
            DataTable dt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }

        /// <summary>
        /// strWhere is ignored, so the full dealer list is returned on every call.
        /// GetSizeGroupRelationCYList behaves the same way.
        /// </summary>
        public override DataTable GetCYListDealers(string DbName, string strWhere)
        {
            DataTable dqx = new DataTable();
            string str = "";
            str = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            return SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dqx);
        }

        public override DataTable GetSizeGroupRelationCYList(string DbName, string strWhere)
        {
            DataTable dqx = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append("   select sizegroupid,sizeid,rec  from SizeGroupRelation");
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dqx);
        }

        public override DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable dqx = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append("  select sizegroupid,name,remark,  updatetag xiwamaxnumber from sizegroup where updatetag>" + SyncMarkValue(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dqx);
        }

        public override DataTable GetColorCYList(string DbName, string strWhere)
        {
            DataTable dqx = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append("  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber From Color where updatetag>" + SyncMarkValue(strWhere) + "");
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dqx);

        }

        public override DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable dqx = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append("  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,  updatetag xiwamaxnumber From SIZE where updatetag>" + SyncMarkValue(strWhere) + "");
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dqx);
        }

        public override DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            DataTable dqx = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append("  select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, ");
            strsql.Append(" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment");
            // The comma joins act as inner joins. A barcode appears once per unit row of its
            // product, and barcodes lacking a product unit, colour or size row are left out.
            strsql.Append(" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            strsql.Append(" where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            strsql.Append(" and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SyncMarkValue(strWhere) + "");
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dqx);
        }

        public override DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            DataTable dqx = new DataTable();
            StringBuilder strsql = new StringBuilder();
            // Units are selected by their product's updatetag. A change to a product therefore
            // resends all of its units.
            strsql.Append(" Select  PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits  where  PTypeID_ in (select TypeID from  ptype where ptype.TypeID=Belrator_PTypeUnits.PTypeID_ and   ptype.updatetag>" + SyncMarkValue(strWhere) + ")");
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dqx);
        }

        /// <summary>
        /// long.Parse lets only an integer reach the SQL text; " 1200 " becomes "1200". Null,
        /// empty, non-numeric or out-of-range input throws instead of building a query.
        /// </summary>
        private static string SyncMarkValue(string strWhere)
        {
            return long.Parse(strWhere.Trim()).ToString();
        }

        /// <summary>
        /// The input is split on commas and empty entries are dropped. Each id is trimmed of spaces
        /// and surrounding single quotes, and inner quotes are doubled. For example, "S1, 'S2',,"
        /// gives "'S1','S2'". Input with no ids gives "", which leaves "in()" in the caller's SQL.
        /// </summary>
        private static string QuotedIdList(string ids)
        {
            return string.Join(",", ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => "'" + s.Trim().Trim('\'').Replace("'", "''") + "'"));
        }
    }
}
