using DBUtility.DBManager;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Returns the header row or rows for one bill. Wooldraft and Woolprocess read Dlyndx with
        /// draft '1' or '2'. Woolorder reads DlyNdxOrder, with totals aggregated from BakDlyOrder.
        /// </summary>
        public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder strSql = new StringBuilder();

            string orderStr = "";
            // A null SortID, or any value other than "1" to "4", leaves orderStr empty, so no
            // ORDER BY is added. The cast is needed because SumQty and SumTotal are produced as
            // text, and a text sort puts '10.00000000' before '9.00000000'.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    orderStr = " order by cast(SumQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    orderStr = " order by cast(SumQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    orderStr = " order by cast(SumTotal as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    orderStr = " order by cast(SumTotal as DECIMAL(20,8)) asc  ";
                }
            }

            string billIds = QuoteBillNumberList(BillNumberID);
            BillNumberID = SqlText(BillNumberID);
            BillTypeID = SqlText(BillTypeID);
            switch (IsBusiness)
            {
                case "Wooldraft":

                    strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VipCardID,VipCards.CardNo, a.BranchId STypeID,branch.Name STypeName , c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.summary,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                    strSql.Append(" ISNULL(a.Comment,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                    // Either branch yields text with eight decimal places, so 12 becomes
                    // '12.00000000'. Cast(... as int) raises an arithmetic overflow error in SQL
                    // Server for values outside the int range, which fails the whole query.
                    strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    // SumTotal is Preferential plus Total. For example, Preferential 5 and Total
                    // 95 give '100.00000000'.
                    strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                    strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");

                    strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                    strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                    // The left joins keep the bill even when the card, branch, department or other
                    // lookups have no row. ISNULL turns missing names into '', but Branch.Name and
                    // CardNo can still be NULL.
                    strSql.Append(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                    strSql.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                    strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + orderStr);

                    break;
                case "Woolprocess":

                    strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VipCardID,VipCards.CardNo, a.BranchId STypeID,branch.Name STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.summary,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                    strSql.Append(" ISNULL(a.Comment,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                    strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                    strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");

                    strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                    strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                    strSql.Append(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID  left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                    strSql.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                    // This is the same query as the Wooldraft branch except for draft ='2'.
                    strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + orderStr);
                    break;
                case "Woolorder":
                    strSql.Append("    select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.todate, a.BranchId STypeID,branch.Name STypeName,a.Vchcode BillID,a.VchType BillType,a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_, e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    // For VchType '211' the two stock columns swap roles. kTypeID_ and KTypeName
                    // come from KtypeId2 and s2, while kTypeID2_ and KTypeName2 come from KtypeId
                    // and d.
                    strSql.Append("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");

                    strSql.Append("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    strSql.Append(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    strSql.Append(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");

                    // This picks the account name of the first BakDly row by DlyOrder with
                    // usedtype '2'. It is NULL when no such row exists.
                    strSql.Append(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' order by c.DlyOrder ) as PayMoneyAccount, ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");
                    strSql.Append("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                    strSql.Append("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(20))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                    strSql.Append("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                    // BillTotal is abs(Total) minus abs(YouHui). For example, Total 500 and YouHui
                    // -10 give 490.
                    strSql.Append("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                    strSql.Append("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");
                    strSql.Append("  from DlyNdxOrder a    left join Branch on Branch.BranchID=a.BranchId ");
                    strSql.Append("  left join Department e on a.Dtypeid=e.typeid     ");
                    strSql.Append("  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");
                    strSql.Append("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                    // The trailing comma cross-joins the derived tables g, h and i. Each is an
                    // aggregate without GROUP BY, so each returns exactly one row and the header
                    // rows are not multiplied. When a voucher has no matching detail lines, SUM
                    // returns NULL and the money and quantity columns come back NULL.
                    strSql.Append("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId ,  ");
                    strSql.Append("   (select SUM(Qty) AS qty, SUM(Total) AS Total FROM     ");
                    strSql.Append("  BakDlyOrder       ");
                    // g sums the detail lines of every voucher in billIds. When several vouchers
                    // are listed, every header row carries the same combined totals.
                    strSql.Append("   where Vchcode in(" + billIds + ")) g,    ");
                    // YouHui is the negated sum of qty*(1-Discount) over lines of that account.
                    // For example, qty 100 at Discount 0.9 gives -10, which FreeTotal shows as 10.
                    strSql.Append("  (select -SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + billIds + ")) h,   ");
                    strSql.Append("  (select SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                    strSql.Append("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + billIds + ") ) i    ");
                    strSql.Append("  where       ");
                    strSql.Append("  a.vchcode in(" + billIds + ")  and vchtype='" + BillTypeID + "'   " + orderStr);
                    break;

                default:

                    // Any other IsBusiness leaves the command text as a single space.
                    strSql.Append(" ");
                    break;
            }

            DataTable dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// Lists bills matching the filters. Woolorder reads DlyNdxOrder, Woolprocess and Wooldraft
        /// read dlyndx, and any other IsBusiness leaves the command text empty. Most filters are
        /// LIKE prefix matches, so an empty argument matches every non-null value.
        /// </summary>
        public override DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            StringBuilder strSql = new StringBuilder();
            // Every argument that is concatenated into the SQL first goes through SqlText. SortID,
            // IsBusiness and DJTQ are only compared in C#. Any new argument placed into the SQL
            // text needs the same call.
            STypeID_ = SqlText(STypeID_);
            BTypeID_ = SqlText(BTypeID_);
            ETypeID_ = SqlText(ETypeID_);
            ETypeID2_ = SqlText(ETypeID2_);
            KTypeID_ = SqlText(KTypeID_);
            DTypeID_ = SqlText(DTypeID_);
            BillCode = SqlText(BillCode);
            BillType = SqlText(BillType);
            Comment = SqlText(Comment);
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            JHBeginDate = SqlText(JHBeginDate);
            JHEndDate = SqlText(JHEndDate);
            ZT = SqlText(ZT);
            UserID = SqlText(UserID);
            PTypeID_ = SqlText(PTypeID_);

            string orderStr = "";
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    orderStr = " order by cast(Total as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    orderStr = " order by cast(Total as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    orderStr = " order by BillDate   desc  ";
                }
            }

            string JHB = "";
            string JHE = "";
            ENum = "1";
            if (IsBusiness == "Woolorder")
            {
                string BTypeID = "";

                #region

                if (!string.IsNullOrEmpty(BillType))
                {
                    BTypeID = " and  a.vchtype='" + BillType + "' ";
                }

                string ZT_ = "";

                if (!string.IsNullOrEmpty(ZT))
                {
                    ZT_ = " and a.IsOver='" + ZT + "' ";
                }

                // The planned-date range on todate applies only when both bounds are given. A
                // single bound is ignored.
                if (JHBeginDate != "" && JHEndDate != "")
                {
                    ZT_ = ZT_ + " and a.todate>='" + JHBeginDate + "' and a.todate<='" + JHEndDate + "'";
                }

                string hh = "";
                // An empty STypeID_ becomes like '%', which matches every non-null BranchID. One
                // value is a prefix match. A comma list becomes an OR group, so "01,02,03" gives
                // And (a.BranchID like '01%' or ... like '03%' ). The parenthesis only balances
                // because this path needs at least two elements. A trailing comma adds an empty
                // element, and that element matches every branch.
                if (STypeID_.ToString().Trim() == "")
                {
                    hh = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    string[] chb = STypeID_.Split(',');
                    if (chb.Length == 1)
                    {
                        hh = "  And a.BranchID like '" + STypeID_ + "%'  ";
                    }
                    else
                    {
                        for (int i = 0; i < chb.Length; i++)
                        {
                            if (i == 0)
                            {
                                hh += "  And (a.BranchID like '" + chb[i] + "%'  ";
                            }
                            else if (i == chb.Length - 1)
                            {
                                hh += "  or a.BranchID like '" + chb[i] + "%' ) ";
                            }
                            else
                            {
                                hh += "  or a.BranchID like '" + chb[i] + "%'  ";
                            }
                        }
                    }
                }

                string typegroup = "asaa";
                string table = "";
                string BillType_ = "";
                string startinvalid = "";

                if (BillType != "")
                {
                    BillType_ = " and a.vchtype = '" + BillType + "'";
                }
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    typegroup = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    typegroup = "1";
                }
                else
                {
                    typegroup = "xxwwqqttyy";
                }

                string childTable = "";
                // A DJTQ of "0" restricts the list to bills whose InputNo equals ETypeID2_.
                if (DJTQ == "0")
                {
                    childTable = " and a.InputNo='" + ETypeID2_ + "' ";
                }

                //关联权限表..

                string BRight = "";
                string KRight = "";
                // A UserID of "00000" adds no rights joins. For other users, BRight is an inner
                // join, so only btypes with a Belrator_BRight row for that user remain. A BNum of
                // "1" skips that join.
                if (UserID == "00000")
                {
                }
                else
                {
                    if (BNum == "1")
                    { BRight = "  "; }
                    else
                    { BRight = BRight + "   inner join Belrator_BRight wb on c.typeid=wb.RightID   and wb.Etypeid='" + UserID + "' "; }

                    if (KNum == "1")
                    { KRight += " left join Stock d on a.ktypeid=d.typeId "; }
                    else
                    { KRight = KRight + "   left join Belrator_KRight k on dd.typeid=k.RightID   and k.Etypeid='" + UserID + "' "; }

                }

                string BRight1 = "";
                string KRight1 = "";
                string PRight1 = "";
                string PRight = "";
                // A product filter limits the list to vouchers that have a detail line whose
                // PtypeId starts with PTypeID_. The subquery repeats the header filters and
                // accepts only VchType 7 or 8.
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    if (UserID == "00000")
                    {
                        BRight1 = "  ";
                        PRight1 = "   ";
                    }
                    else
                    {
                        if (BNum == "1")
                        { BRight1 = "  "; }
                        else
                        {
                            BRight1 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID    and wb.Etypeid='" + UserID + "' ";

                            if (KNum == "1")
                            { }
                            else
                            { BRight1 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID  left join Belrator_KRight k on a.ktypeid=k.RightID   and wb.Etypeid='" + UserID + "'   and k.Etypeid='" + UserID + "'  "; }
                        }

                        if (PNum == "1")
                        { PRight1 = "  "; }
                        else
                        { PRight1 = " left join Belrator_pRight kk on b.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + "' "; }
                    }

                    PRight = " and  a.vchcode in (   select a.Vchcode from BakDlyOrder b " + PRight1 + ",DlyNdxOrder a   " + table + BRight1 + " where a.Vchcode=b.Vchcode and b.PtypeId like '" + PTypeID_ + "%'   and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  (a.VchType='8'  or  a.VchType='7' )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'    " + BTypeID + " and a.comment like '" + Comment + "%'  and a.Date>='" + BeginDate + "' " + JHB + "  and a.Date<='" + EndDate + "'  " + startinvalid + "   group by a.Vchcode) ";
                }


                strSql.Append("    select   a.todate, a.IsOver,a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) billdate ");
                strSql.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                strSql.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(dd.usercode,'') as KTypeCode,   ");
                strSql.Append("   isnull(dd.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strSql.Append("   a.comment as Summary,  ");
                // Total is returned as text with eight decimal places, like the other amount
                // columns.
                strSql.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( b.Total ");
                strSql.Append("  as decimal(20,8)) as varchar(2000)) END as Total  ");
                strSql.Append("  from (select b.Vchcode,SUM(b.DiscountPrice*b.Qty)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                strSql.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + table + " left join  btype c on  a.btypeid=c.typeId  left join Stock dd on  dd.typeid=a.ktypeId  " + BRight + KRight + " left join employee f on  f.typeid=a.etypeid left join Department DE ");

                strSql.Append("    on a.Dtypeid=DE.TypeId  ");

                // g and e are comma joins filtered here. A bill whose InputNo has no employee row,
                // or whose vchtype has no Vchtype row, is dropped from the result.
                strSql.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                strSql.Append("  like '" + BTypeID_ + "%'   " + BTypeID + JHE + startinvalid + hh + childTable);
                strSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'    and a.ktypeid like '" + KTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%'  AND a.Dtypeid like '" + DTypeID_ + "%'   " + PRight);
                strSql.Append("  and a.Number like '%" + BillCode + "%'   and a.comment like  '" + Comment + "%'   " + ZT_);
                #endregion
            }
            else
            {
                #region
                string Table1 = "";
                string Table2 = "";
                string Table = "";
                string Table4 = "";
                string BillType_ = "";
                string JHB3 = "";
                string JHE3 = "";
                string table = "";

                if (BillType != "")
                {
                    BillType_ = " and a.vchtype = '" + BillType + "'";
                }

                string spusedtype = "";

                string startinvalid = "";
                string gsqx = "";
                string stt = "";

                if (STypeID_.ToString().Trim() == "")
                {
                    stt = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    string[] chb = STypeID_.Split(',');
                    if (chb.Length == 1)
                    {
                        stt = "  And a.BranchID like '" + STypeID_ + "%'  ";
                    }
                    else
                    {
                        for (int i = 0; i < chb.Length; i++)
                        {
                            if (i == 0)
                            {
                                stt += "  And (a.BranchID like '" + chb[i] + "%'  ";
                            }
                            else if (i == chb.Length - 1)
                            {
                                stt += "  or a.BranchID like '" + chb[i] + "%' ) ";
                            }
                            else
                            {
                                stt += "  or a.BranchID like '" + chb[i] + "%'  ";
                            }
                        }
                    }

                }

                if (DJTQ == "0")
                {
                    gsqx = " and a.InputNo='" + ETypeID2_ + "' ";
                }

                //关联权限表..

                string BRight = "";
                // Every branch below must keep "left join btype c". The select reads c.usercode
                // and c.fullname, so a BRight without that join would make the query fail.
                if (UserID == "00000")
                {
                    BRight = " left join  btype c on a.btypeid=c.typeId";
                }
                else
                {
                    if (BNum == "1")
                    { BRight = " left join  btype c on a.btypeid=c.typeId";
                    Table1 = "";}
                    else
                    { BRight = " left join  btype c on a.btypeid=c.typeId  inner join Belrator_BRight wb on c.typeid=wb.RightID  and wb.Etypeid='" + UserID + "' "; }
                }
                string BRight1 = "";
                string PRight = "";
                string ETypeID = "";
                string PTypeID = "";
                string KRight1 = "";
                // With a product filter, PRight joins the detail table, either DlyData for
                // Woolprocess or BakDly otherwise. This produces one row per detail line, and the
                // select distinct below folds those rows back to one per bill.
                if (PTypeID_.ToString() != "")
                {
                    if (UserID == "00000")
                    {
                        BRight = " left join  btype c on a.btypeid=c.typeId";
                        PRight = "   ";
                    }
                    else
                    {
                        if (BNum == "1")
                        { BRight = " left join  btype c on a.btypeid=c.typeId  ";
                        Table1 = "";
                        }
                        else
                        {
                            BRight = " left join  btype c on a.btypeid=c.typeId  inner join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'  ";

                            if (KNum == "1")
                            { }
                            else
                            { BRight = " left join  btype c on a.btypeid=c.typeId  inner join Belrator_BRight wb on a.btypeid=wb.RightID  and wb.Etypeid='" + UserID + "'  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + "'  "; }
                        }

                        if (PNum == "1")
                        { PRight = "  ";
                        Table = "";
                        }
                        else
                        { PRight = " left join " + (IsBusiness.Trim() == "Woolprocess" ? "DlyData" : "BakDly") + " b on a.vchcode=b.vchcode left join Belrator_pRight kk on b.PtypeId=kk.RightID   and kk.Etypeid='" + UserID + "' "; }
                    }
                }
                #endregion

                if (IsBusiness.Trim() == "Woolprocess")
                {
                   strSql.Append(" select distinct a.vchcode BillNumberID,a.vchtype BillTypeID,  ");
                    strSql.Append(" v.name as BillType,a.vchcode,a.draft,CONVERT(varchar(10),a.date,121) BillDate  ");
                    strSql.Append(" ,a.number BillCode,a.InputNo, '' as BTypeCode,c.fullname as BTypeName,isnull(e1.fullname,'') as ETypeName,  ");
                    strSql.Append(" a.account, a.redword,a.AcceptState,a.checkandaccept, isnull(e1.usercode,'') as ETypeCode,  ");
                    // The voucher card id is left-padded to ten characters. For example, 123
                    // becomes '0000000123'. Longer values keep only their rightmost ten
                    // characters, and a NULL vipcardid gives NULL.
                    strSql.Append(" a.ktypeid,isnull(k2.fullname,'') as KType2Name,a.etypeid,a.redold,right('0000000000'+cast(a.vipcardid as varchar),10) as vctypeid,  ");
                    // For vchtype 212, 218, 222 and 234, BcTypeId is taken from BranchId2 instead
                    // of BranchId.
                    strSql.Append("  a.qty,CASE WHEN a.vchtype in (212,218,222,234) THEN a.BranchId2 ELSE a.BranchId END as BcTypeId,  ");
                    // Vchtype 170 and 125 always report a Total of 0.
                    strSql.Append("  a.BtypeId    , a.comment as Summary ,a.summary Comment,     case when a.vchtype=170 then 0 when a.vchtype=125 then 0 else a.Total    ");
                    strSql.Append("  end as Total,a.PrintNum,AccountTime,e.fullname as inputname , e1.fullname as inputname1, '' AS inputname2,  ");
                    strSql.Append("  '' AS inputname3, '' AS inputname4,'' AS inputname5, a.vipcardid,a.ifcheck,\tc.usercode BTypeCode,c.fullname BTypeName,  ");
                    strSql.Append("  k2.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName,  k2.fullname KTypeName,c.fullname UserName,  ");
                    // The subquery must return at most one row, or SQL Server raises an error.
                    // When it returns no row or a value other than 0, 1 or -1, the ELSE label is
                    // used.
                    strSql.Append("  CASE (SELECT IfAudit FROM AuditingBill AB WHERE  exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID )   ");
                    strSql.Append("  AND AB.VchCode=a.vchcode AND BillIndexType= '1')  WHEN 0 THEN '待审核' WHEN 1 THEN '审核通过' WHEN -1 THEN '审核未通过' ELSE '原始单据'   ");
                    strSql.Append("  END AS auditFlag   from dlyndx a  " + PRight + " left join vchtype v on a.vchtype=v.vchtype   ");
                    strSql.Append("  left join Stock k2 on a.KTypeId=k2.TypeId   ");
                    
                    strSql.Append(" left join Department DE on a.Dtypeid=DE.typeId    ");
                    strSql.Append("  left join employee e on a.inputno=e.TypeId  " + JHB3 + "  ");
                    strSql.Append("  left join employee e1 on a.etypeid=e1.TypeId  " + BRight + " ");
                    // Woolprocess lists draft '2' bills and excludes any with RedOld or RedWord
                    // other than 'F'.
                    strSql.Append(" where draft='2'  and a.btypeid like '" + BTypeID_ + "%' and RedOld ='F' and RedWord  ='F' " + Table1 + JHE + startinvalid);
                    strSql.Append(" and a.etypeid like '" + ETypeID_ + "%' " + gsqx + " and a.ktypeid like '" + KTypeID_ + "%' " + stt);
                    // Comment is a contains match here, while the Woolorder path uses a prefix
                    // match.
                    strSql.Append(" and a.number like '%" + BillCode + "%' " + BillType_ + " and a.Comment like '%" + Comment + "%' ");
                    strSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' " + spusedtype);
                    strSql.Append(" ORDER BY accounttime");
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                  strSql.Append(" select distinct a.vchcode BillNumberID,a.vchtype BillTypeID,  ");
                    strSql.Append(" v.name as BillType,a.vchcode,a.draft,CONVERT(varchar(10),a.date,121) BillDate  ");
                    strSql.Append(" ,a.number BillCode,a.InputNo, '' as BTypeCode,c.fullname as BTypeName,isnull(e1.fullname,'') as ETypeName,  ");
                    strSql.Append(" a.account, a.redword,a.AcceptState,a.checkandaccept, isnull(e1.usercode,'') as ETypeCode,  ");
                    strSql.Append(" a.ktypeid,isnull(k2.fullname,'') as KType2Name,a.etypeid,a.redold,right('0000000000'+cast(a.vipcardid as varchar),10) as vctypeid,  ");
                    strSql.Append("  a.qty,CASE WHEN a.vchtype in (212,218,222,234) THEN a.BranchId2 ELSE a.BranchId END as BcTypeId,  ");
                    strSql.Append("  a.BtypeId,  a.comment as Summary ,a.summary Comment, case when a.vchtype=170 then 0 when a.vchtype=125 then 0 else a.Total    ");
                    strSql.Append("  end as Total,a.PrintNum,AccountTime,e.fullname as inputname , e1.fullname as inputname1, '' AS inputname2,  ");
                    strSql.Append("  '' AS inputname3, '' AS inputname4,'' AS inputname5, a.vipcardid,a.ifcheck,\tc.usercode BTypeCode,c.fullname BTypeName,  ");
                    strSql.Append("  k2.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName,  k2.fullname KTypeName,e.fullname UserName,  ");
                    strSql.Append("  CASE (SELECT IfAudit FROM AuditingBill AB WHERE  exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID )   ");
                    strSql.Append("  AND AB.VchCode=a.vchcode AND BillIndexType= '1')  WHEN 0 THEN '待审核' WHEN 1 THEN '审核通过' WHEN -1 THEN '审核未通过' ELSE '原始单据'   ");
                    strSql.Append("  END AS auditFlag   from dlyndx a " + PRight + " left join vchtype v on a.vchtype=v.vchtype   ");
                    strSql.Append(" left join Department DE on a.Dtypeid=DE.typeId    ");
                    strSql.Append(" left join Stock k2 on a.KTypeId=k2.TypeId   ");
                    
                    strSql.Append(" left join employee e on a.inputno=e.TypeId  " + JHB3 + " ");
                    strSql.Append(" left join employee e1 on a.etypeid=e1.TypeId   ");
                    // Wooldraft lists bills whose draft is 1 or 10.
                    strSql.Append(" " + BRight + " where  a.draft in(1,10)   and a.btypeid like '" + BTypeID_ + "%'   " + Table1 + JHE + startinvalid);
                    strSql.Append(" and a.etypeid like '" + ETypeID_ + "%' " + gsqx + " and a.ktypeid like '" + KTypeID_ + "%' " + stt);
                    strSql.Append(" and a.number like '%" + BillCode + "%' " + BillType_ + " and a.Comment like '%" + Comment + "%' ");
                    strSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' " + spusedtype);
                    strSql.Append("  ORDER BY accounttime");
                }
            }

            DataTable ds = new DataTable();
            ds = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];

            return ds;

        }
    }
}
