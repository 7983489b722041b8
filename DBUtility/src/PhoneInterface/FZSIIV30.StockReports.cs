using System;
using System.Linq;
using System.Text;
using System.Data;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// Builds the body of a SQL IN list from a comma-separated string. Each item is trimmed,
        /// stripped of one pair of enclosing quotes, escaped and re-quoted. For example, "01, '02'"
        /// becomes "'01','02'". An empty string produces a single empty literal, and a quote that
        /// contains a comma is still split at that comma.
        /// </summary>
        private static string ToSqlInList(string value)
        {
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Undoing the doubled quotes restores the raw item, so already quoted input is
                    // not wrapped or escaped a second time.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                items[i] = "'" + EscapeSqlLiteral(item) + "'";
            }
            return string.Join(",", items);
        }

        public override DataTable  GetStockReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int j, string UserId, int NotZreo)
        {
            // Rights are looked up with UserId as passed, before escaping. The flags are written
            // into shared fields that the branches below read.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = EscapeSqlLiteral(UserId);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            DataTable dt = new DataTable();
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();

            string table1="";
            string table2="";
            string ttable2 = "";
            if (PTypeID_ == "00000")
            {
                // With j at 0, the rollup length equals the length of "00000", so stock is grouped
                // under the five-character top-level IDs.
                j=0;
            }
            if (UserId=="00000")
            {
               table1 = " PType P ";
               // Every table2 form ends in "where" or "and", so where_type must come directly
               // after it to complete the condition.
               table2 = " GoodsStocks GS  left join PType  p on p.TypeID=gs.PtypeId  where ";
            }
            else
            {
                if (PNum=="1")
                {
                    table1 = " PType P ";
                }
                else
                {
                    table1 = " Belrator_PRight W left join PType P on W.RightID=P.typeId  ";
                    // Applied after P.Deleted in the outer WHERE, so only products listed for this
                    // user remain when the user lacks full product rights.
                    ttable2 = " and w.Etypeid='" + UserId + "' ";
                }
                if (KNum=="1")
                {
                    table2 = " GoodsStocks GS  left join PType  p on p.TypeID=gs.PtypeId  where ";
                }
                else
                {
                    if (PNum=="1")
                    {
                        table2 = "  Belrator_KRight WK , GoodsStocks GS  left join PType  p on p.TypeID=gs.PtypeId  where wK.RightID=GS.KtypeId and wK.Etypeid='" + UserId + "' and ";
                    }
                    else
                    {
                        table2 = "  Belrator_KRight WK , GoodsStocks GS  left join PType  p on p.TypeID=gs.PtypeId ,Belrator_PRight wp where wK.RightID=GS.KtypeId and GS.PtypeId=wp.RightID and wK.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";
                    }
                }
            }
            string In_STID = "";
            if (STypeID_.ToString().Trim()=="")
            {
                // With no branch given, only branches whose ID starts with 00001 are included.
                In_STID = "  And st.BranchID like '00001%'  ";
            }
            else
            {
                string[] Str = STypeID_.Split(',');

                if (Str.Length == 1)
                {
                    In_STID = "  And st.BranchID like '" + STypeID_ + "%'  ";
                }
                else 
                {
                    // Several branch IDs become one parenthesised OR group of prefix matches. The
                    // first item opens the parenthesis and the last one closes it. For example,
                    // "01,02" gives (st.BranchID like '01%' or st.BranchID like '02%').
                    for (int i = 0; i < Str.Length; i++)
                    {
                        if (i == 0)
                        {
                            In_STID = In_STID + "  And (st.BranchID like '" + Str[i] + "%'  ";
                        }
                        else if (i == Str.Length - 1)
                        {
                            In_STID = In_STID + "  or st.BranchID like '" + Str[i] + "%' ) ";
                        }
                        else
                        {
                            In_STID = In_STID+ "  or st.BranchID like '" + Str[i] + "%'  ";
                        }
                    }
                }

            }


            string In_PType = "";
            string PLenID_ = PTypeID_.Split(',')[0];
            if (PTypeID_.ToString().Trim() == "")
            {
                // An empty PTypeID_ produces the pattern '%', which matches every row with a
                // non-null ParID or TypeID.
                In_PType = "   and (P.ParID like '" + PTypeID_ + "%'  Or (P.TypeID like '" + PTypeID_ + "%' and P.sonnum='0'))   ";
            }
            else
            {
                string[] Str = PTypeID_.Split(',');

                if (Str.Length == 1)
                {
                     // This keeps products whose parent ID starts with the given ID, plus leaf
                     // products (sonnum '0') whose own ID starts with it.
                     In_PType = "   and (P.ParID like '" + PTypeID_ + "%'  Or (P.TypeID like '" + PTypeID_ + "%' and P.sonnum='0'))   ";
                }
                else 
                {
                    for (int i = 0; i < Str.Length; i++)
                    {
                        if (i == 0)
                        {
                            In_PType = In_PType + "     and ((P.ParID like '" + Str[i] + "%'  Or (P.TypeID like '" + Str[i] + "%' and P.sonnum='0'))     ";
                        }
                        else if (i == Str.Length - 1)
                        {
                            In_PType = In_PType + "  or (P.ParID like '" + Str[i] + "%'  Or (P.TypeID like '" + Str[i] + "%' and P.sonnum='0')))    ";
                        }
                        else
                        {
                            In_PType = In_PType + "  or (P.ParID like '" + Str[i] + "%'  Or (P.TypeID like '" + Str[i] + "%' and P.sonnum='0'))     ";
                        }
                    }
                }

            }

            string where_type = "";
            if ( KTypeID_.ToString().Trim() == "")
            {
                // An empty KTypeID_ produces '%', which matches every warehouse with a non-null
                // ID.
                where_type="   GS.KTypeID like '" + KTypeID_ + "%'  ";
            }
            else
            {
                string[] Str = KTypeID_.Split(',');
                if (Str.Length == 1)
                {
                    where_type = "  GS.KTypeID like '" + KTypeID_ + "%'  ";
                }
                else 
                {
                    for (int i = 0; i < Str.Length; i++)
                    {
                        if (i == 0)
                        {
                            where_type = where_type + "    (GS.KTypeID like '" + Str[i] + "%'  ";
                        }
                        else if (i == Str.Length - 1)
                        {
                            where_type = where_type + "  or GS.KTypeID like '" + Str[i] + "%' ) ";
                        }
                        else
                        {
                            where_type = where_type + "  or GS.KTypeID like '" + Str[i] + "%'  ";
                        }
                    }
                }

            }

                string BHSQL = "";
            // BHSQL is appended twice. Inside the subquery it drops zero-quantity stock rows
            // before summing. In the outer query it tests the summed Qty, and a NULL sum from a
            // product with no stock also fails that test.
            if ((NotZreo == 1))
            {
                BHSQL = " and GS.Qty<>'0'  ";
            }
              sbSql.Append("   Select P.UserCode AS PTypeCode,P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.BarCode,P.FullName as PTypeName, P.Unit1 as  Unit, ");
            // Qty keeps whole numbers and rounds other values to one decimal, then returns the
            // result as decimal(18,2). For example, 4 becomes 4.00 and 3.46 becomes 3.50.
            sbSql.Append("  cast( CASE WHEN Cast(IsNull(GS.Qty,'0') as int)=IsNull(GS.Qty,'0') THEN Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,2)) as varchar(20))   ");
            sbSql.Append("  ELSE Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,1)) as varchar(20)) END as decimal(18,2)) Qty,      ");
            sbSql.Append(" P.Unit2 as  Unit1, ");
            // A zero UnitRate1 yields '0' instead of dividing by zero. Otherwise the quantity is
            // shown in the second unit using the same whole or one-decimal rule as Qty.
            sbSql.Append(" CASE WHEN p.UnitRate1=0 THEN '0' WHEN Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as int)=IsNull(GS.Qty*(1/p.UnitRate1),'0') THEN Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,2)) as varchar(20))   ");
            sbSql.Append(" ELSE Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,1)) as varchar(20)) END as Qty1,      ");
            sbSql.Append("  CASE WHEN Cast(IsNull(GS.Price,'0') as int)=IsNull(GS.Price,'0') THEN Cast(Cast(IsNull(GS.Price,'0') as decimal(18,2)) as varchar(20))    ");
            sbSql.Append("   ELSE Cast(Cast(IsNull(GS.Price,'0') as decimal(18,2)) as varchar(20)) END  as Price,");
            sbSql.Append("   cast( CASE WHEN Cast(IsNull(GS.Total,'0')  as int)=IsNull(GS.Total,'0')  THEN Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,2)) as varchar(20))     ");
            sbSql.Append("  ELSE Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,2)) as varchar(20)) END as   decimal(18,2)) Total , ");
            // RetailPrice is the retail total per unit held. A zero quantity returns the retail
            // total itself, which avoids dividing by zero.
            sbSql.Append("    Cast(IsNull(GS.RetailTotal,'0')  as decimal(18,2))  AveTotal,case when GS.Qty='0' then  Cast(gs.Retailtotal as decimal(18,2)) else Cast(gs.Retailtotal/GS.Qty as decimal(18,2)) end  RetailPrice ");
            sbSql.Append("  From "+table1+"  Left Join  ");
            // The subquery rolls stock up to ancestor IDs of length len(first PTypeID_) + j. For
            // example, PTypeID_ "00001" with j = 5 groups every GS.PTypeID by its first 10
            // characters, and those 10-character keys are then joined to P.TypeID. Only the first
            // listed ID sets the length, so several IDs of different lengths share one cut.
            sbSql.Append(" ( Select SubString(GS.PTypeID,1,len('"+PLenID_+"')+"+j+") as PTypeID,ISnull(Sum(GS.Qty),'0') as Qty,     ");
            sbSql.Append(" Case When Sum(GS.Qty)<>0 Then ISnull(Sum(Total)/Sum(GS.Qty),'0') Else '0' End as Price,    ");
            // RetailTotal is retail price times quantity summed at high precision and rounded to
            // whole units. For example, 2.5 × 3 = 7.5 becomes 8. Price is the weighted average
            // Sum(Total)/Sum(Qty), such as 30/4 = 7.5, and is '0' when the quantities net to zero.
            sbSql.Append(" ISnull(Sum(Total),'0') as Total, ROUND(CONVERT(NUMERIC(24,10),SUM(CONVERT(NUMERIC(24,10),p.retailprice)*CONVERT(NUMERIC(24,10),Qty))),0) AS RetailTotal  From stock st, " + table2 + where_type + "      and gs.ktypeid=st.typeid            "+In_STID+BHSQL);
            sbSql.Append("  Group By SubString(GS.PTypeID,1,len('" + PLenID_ + "')+" + j + ")   )GS On SubString(GS.PTypeID,1,len('" + PLenID_ + "')+" + j + ")=P.TypeID  Where  P.Deleted='0'    "+ttable2);
            // Grouping on every selected source column merges the duplicate rows that the rights
            // joins can produce.
            sbSql.Append(In_PType +BHSQL+ "  group by    P.UserCode,P.TypeID,P.ParID,P.sonnum ,p.BarCode,P.FullName ,P.Unit1, p.Unit2,GS.Qty ,p.UnitRate1 , GS.Price , GS.Total, GS.RetailTotal   order by P.TypeID   ");
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), dt);
            return dt;

        }
        public override DataTable GetVipCard(string DbName, string VipCardCode, string VipCardName, string VipCardPhone, string BeginDate, string EndDate, string STypeID_, string CardType, string CardZT)
        {
            VipCardCode = EscapeSqlLiteral(VipCardCode);
            VipCardName = EscapeSqlLiteral(VipCardName);
            VipCardPhone = EscapeSqlLiteral(VipCardPhone);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            CardType = EscapeSqlLiteral(CardType);
            CardZT = EscapeSqlLiteral(CardZT);
            DataTable MyDT = new DataTable();
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string WhereStr = string.Empty;//条件
            if (VipCardCode.Trim().Length != 0)//判断会员卡编号
            {
                // The card-code text is matched against both the card number and the holder's
                // phone.
                WhereStr = WhereStr + "AND ( ISNULL(VS.CardNo,'') like '%" + VipCardCode + "%' or   Vs.HolderTel like '%" + VipCardCode + "%' ) ";
            }
            if (VipCardName.Trim().Length != 0)//判断会员卡名称
            {
                WhereStr = WhereStr + "AND ISNULL(VS.HolderName,'') like  '%" + VipCardName + "%' ";
            }
            if (VipCardPhone.Trim().Length != 0)//判断持卡人电话
            {
                WhereStr = WhereStr + "AND Vs.HolderTel like '%" + VipCardPhone + "%' ";
            }
            if (BeginDate.Trim().Length != 0)//判断开卡起始日期
            {
                WhereStr = WhereStr + "AND vs.HandOutDate >= '" + BeginDate + "' ";
            }
            if (EndDate.Trim().Length != 0)//判断开卡结束日期
            {
                WhereStr = WhereStr + "AND vs.HandOutDate <= '" + EndDate + "' ";
            }
            if (CardZT.Trim().Length != 0)//判断会员卡状态
            {
                WhereStr = WhereStr + "AND vs.CardState= '" + CardZT + "' ";
            }
            if (CardType.Trim().Length != 0)//判断会员卡类型
            {
                WhereStr = WhereStr + "AND  vs.CardTypeID= '" + CardType + "' ";
            }
            // STypeID_ is not escaped here, so it must not be null; calling Trim on null throws.
            if (STypeID_.Trim().Length != 0)//判断门店
            {
                WhereStr = WhereStr + " AND  vt.BranchID in  (" + ToSqlInList(STypeID_) + ") ";
            }

            // When the card type is '2', the discount comes from pricetypeid/100; otherwise it
            // comes from Discount/100. For example, 95 gives 0.9500.
            sbSql.Append("  SELECT   CASE WHEN vt.TYPE='2' THEN     CAST(CAST(   vt.pricetypeid AS DECIMAL(10,4))/100 AS DECIMAL(10,4))   ELSE  CAST(vt.Discount/100 AS DECIMAL(10,4))  END  Discount , vs.HandOutDate CardActivateDate,VS.Birthday Birthday,VS.HolderTel VipCardPhone,VT.Discount Discount,VT.BranchID  STypeID_,  Branch.FullName STypeName, cast(vs.UndoIntegral as Float) as UndoIntegral,vs.SaveMoney,vs.CardNo AS VipCardCode,vs.CardID,vt.Name AS TypeName, vs.HolderName AS BName,   ");
            sbSql.Append("  '启用' AS Deleted,'' FullName,Cast(Cast( vs.AllIntegral as decimal(18,2)) as varchar(20))   AS LjJf,  vs.CardState,   ");
            // Whole-number totals are shown without decimals and others with two. For example, 120
            // gives "120" and 120.5 gives "120.50".
            sbSql.Append("  CASE WHEN Cast( vs.AllConsume as int)= vs.AllConsume THEN Cast(Cast(vs.AllConsume as decimal(18,0)) as varchar(20))  ");
            sbSql.Append("  ELSE Cast(Cast( vs.AllConsume as decimal(18,2)) as varchar(20)) END AS LjTotal,ISNULL(VS.Comment,'') AS Comment,'' BeginMoney,'' BeginCent    ");
            sbSql.Append("  FROM VipCardTypes VT left join Branch on Branch.BranchID=vt.BranchID,VipCards VS   ");
            sbSql.Append("  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0' ");
            sbSql.Append(" " + WhereStr + "  ");//拼条件
            MyDT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), MyDT);
            return MyDT;
        }

        public override DataTable GetVipCardBirthday(string DbName, string STypeID_, string BeginDate, string EndDate)
        {
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            DataTable MyDT = new DataTable();
            string WhereStr = "";
            string SQLStr = string.Empty;
            if (BeginDate.Trim().Length != 0)//判断起始日期
            {
                // For a Birthday stored as yyyy-MM-dd, characters 6 onward give MM-dd, so the year
                // is ignored. The bounds are compared as text and must use the same zero-padded
                // MM-dd form.
                WhereStr = WhereStr + "    and substring(Birthday,6,11)>='" + BeginDate + "' ";
            }
            if (EndDate.Trim().Length != 0)//判断结束日期
            {
                WhereStr = WhereStr + "    and substring(Birthday,6,11)<='" + EndDate + "' ";
            }
            if (STypeID_.Trim().Length != 0)//判断发卡门店
            {
                // This filters on the department that issued the card, not on the card type's
                // branch.
                WhereStr = WhereStr + "  and VipCards.HandOutDept in ( " + ToSqlInList(STypeID_) + ") ";
            }

            SQLStr = " select CardNo VipCardCode,HandOutDate CardActivateDate,HolderName VipCardName,HolderTel VipCardPhone,  CardTypeID CardType,CardState CardState,HolderAdd CardholderAddress,HolderID CardholderID,Birthday Birthday, Holderwork CardholderOrganization   from VipCards  left join  VipCardTypes on vipcards.CardTypeID =VipCardTypes.OrderID     where 1=1  " + WhereStr;

            MyDT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(SQLStr.ToString(), MyDT);
            return MyDT;
        }

        public override DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone)
        {
            VipCardCode = EscapeSqlLiteral(VipCardCode);
            VipCardName = EscapeSqlLiteral(VipCardName);
            VipCardPhone = EscapeSqlLiteral(VipCardPhone);
            CardType = EscapeSqlLiteral(CardType);
            StratDate = EscapeSqlLiteral(StratDate);
            EndDate = EscapeSqlLiteral(EndDate);

            DataTable MyDT = new DataTable();
            string SQLStr = "";
            string WhereSql = "";
            // Empty filters add nothing, so with no filters every bill carrying a card (vipCardID
            // > 0) is returned.
            if (!string.IsNullOrEmpty(VipCardCode))
            {
                WhereSql = WhereSql + " and d.cardno like '%" + VipCardCode + "%' ";
            }
            if (!string.IsNullOrEmpty(VipCardName))
            {
                WhereSql = WhereSql + " and d.HolderName like '%" + VipCardName + "%'  ";
            }
            if (!string.IsNullOrEmpty(VipCardPhone))
            {
                WhereSql = WhereSql + " and d.HolderTel like '%" + VipCardPhone + "%'  ";
            }
            if (!string.IsNullOrEmpty(CardType))
            {
                WhereSql = WhereSql + " and d.CardTypeID='" + CardType + "'  ";
            }
            // The date filter applies only when both bounds are given, and a single bound is
            // ignored. Style 20 cut to 10 characters gives yyyy-mm-dd, so BETWEEN includes both
            // end days.
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))
            {
                WhereSql = WhereSql + " and CONVERT(varchar(10), b.Date, 20)  between '" + StratDate.ToString() + "' and '" + EndDate.ToString() + "' ";
            }

            // Four branches are combined with UNION ALL. Three read Dlyndx for vchtype 11, 12 and
            // 45, and the last reads POS retail bills with BillTypeID fixed at 0. The POS branch
            // renames "Date" to "BillDate" in the whole filter text, so any later filter that
            // contains "Date" is also rewritten there.
            SQLStr = "  select b.vchcode BillID,b.VchType BillTypeID,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID  where  b.vchtype='11' and  b.vipCardID>0 " + WhereSql + "  UNION ALL   select b.vchcode BillID,b.VchType BillTypeID,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID  where  b.vchtype='12' and  b.vipCardID>0 " + WhereSql + "  UNION ALL   select b.vchcode BillID,b.VchType BillTypeID,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID  where  b.vchtype='45' and  b.vipCardID>0 " + WhereSql + "  UNION ALL  select b.vchcode BillID,0 BillTypeID,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.BillDate,121) as BillDate,    'POS小票销售单' as BillName,b.vchnumber as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,''as comment    from PosRetailBill b    left join VipCards d on b.vipcardid=d.cardid  left join VipCardTypes bb on d.CardTypeID=bb.OrderID   join (select sum(qty)as qty,sum(retailtotal) as total,vchcode from PosRetailBillDetail group by vchcode) f on b.vchcode=f.vchcode  where 1=1 and  b.vipCardID>0 " + WhereSql.Replace("Date", "BillDate");//拼条件
            MyDT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(SQLStr.ToString(), MyDT);
            return MyDT;
        }

        public override DataTable GetVipCardRecharge(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate)
        {
            VipCardCode = EscapeSqlLiteral(VipCardCode);
            StratDate = EscapeSqlLiteral(StratDate);
            EndDate = EscapeSqlLiteral(EndDate);
            DataTable MyDT = new DataTable();
            string SQLStr = "";
            string WhereSql = "";
            if (!string.IsNullOrEmpty(VipCardCode))
            {
                WhereSql = WhereSql + " and a.cardno like '%" + VipCardCode + "%' ";
            }
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))
            {
                // As in the consumption query, both dates are required and are compared as
                // yyyy-mm-dd text, inclusive of both days.
                WhereSql = WhereSql + " and CONVERT(varchar(10), b.filltime, 20)  between '" + StratDate.ToString() + "' and '" + EndDate.ToString() + "' ";
            }
            // Only FillType '1' rows are returned, for cards whose state is not 0. The inner join
            // to Employee drops fills whose EtypeId has no employee row. The amount is rounded to
            // a whole number, and the balance is floored.
            SQLStr = " SELECT CAST(b.money as numeric(10,0)) cztotal,CONVERT(varchar(10),b.FillTime,121) as billdate,a.cardno,'' as CardType,floor(a.savemoney) as total,b.comment  FROM VipCards a join CardFillList b on a.CardID=b.CardId  join Employee c on b.EtypeId=c.TypeId where  b.FillType='1' and a.cardstate!=0 " + WhereSql;//拼条件
            MyDT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(SQLStr.ToString(), MyDT);
            return MyDT;
        }

        public override DataTable GetLinearList(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int j, string UserId, string DbName, int NotZreo)
        {
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = EscapeSqlLiteral(UserId);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            DataTable dt = new DataTable();
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();

            string table1 = "";
            string table2 = "";
            string ttable = "";
            if (PTypeID_ == "00000")
            {
                j = 0;

            }
            else if (PTypeID_.Length > 5)
            {
                // IDs longer than five characters restrict the result to leaf products under that
                // prefix.
                ttable = " and (  (P.TypeID like '" + PTypeID_ + "%' and P.sonnum='0'))  ";
            }
            if (UserId == "00001")
            {
                table1 = " PType P ";
                table2 = " GoodsStocks GS where ";
            }
            else
            {
                if (PNum == "1")
                {
                    table1 = " PType P ";
                }
                else
                {
                    // The user condition sits in the join's ON clause here, not in the WHERE.
                    table1 = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + "' ";
                }
                if (KNum == "1")
                {
                    table2 = " GoodsStocks GS where ";
                }
                else
                {
                    if (PNum == "1")
                    {
                        table2 = "  Belrator_KRight W , GoodsStocks GS where w.RightID=GS.KtypeId and w.Etypeid='" + UserId + "' and ";
                    }
                    else
                    {
                        table2 = "  Belrator_KRight W , GoodsStocks GS,Belrator_PRight wp where w.RightID=GS.KtypeId and GS.PtypeId=wp.RightID and w.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";
                    }
                }

            }
            string BHSQL = "";
            if ((NotZreo == 1))
            {
                BHSQL = " and GS.Qty<>'0'  ";
            }
            sbSql.Append("   Select P.UserCode AS PTypeCode,P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.BarCode,P.FullName as PTypeName, P.Unit1 as  Unit, ");
            sbSql.Append(" cast( CASE WHEN Cast(IsNull(GS.Qty,'0') as int)=IsNull(GS.Qty,'0') THEN Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,2)) as varchar(20))   ");
            sbSql.Append("  ELSE Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,1)) as varchar(20)) END as decimal(18,2)) Qty,      ");
            sbSql.Append(" P.Unit2 as  Unit1, ");
            sbSql.Append(" CASE WHEN p.UnitRate1=0 THEN '0'  WHEN Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as int)=IsNull(GS.Qty*(1/p.UnitRate1),'0') THEN Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,2)) as varchar(20))   ");
            sbSql.Append(" ELSE Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,1)) as varchar(20)) END as Qty1,      ");
            sbSql.Append("  CASE WHEN Cast(IsNull(GS.Price,'0') as int)=IsNull(GS.Price,'0') THEN Cast(Cast(IsNull(GS.Price,'0') as decimal(18,2)) as varchar(20))    ");
            sbSql.Append("   ELSE Cast(Cast(IsNull(GS.Price,'0') as decimal(18,1)) as varchar(20)) END  as Price,");
            sbSql.Append("   cast( CASE WHEN Cast(IsNull(GS.Total,'0')  as int)=IsNull(GS.Total,'0')  THEN Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,2)) as varchar(20))     ");
            sbSql.Append("  ELSE Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,1)) as varchar(20)) END as decimal(18,2))Total , ");
            sbSql.Append("  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0') THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,2)) as varchar(20))   ");
            sbSql.Append("   ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,1)) as varchar(20)) END  as RetailPrice, ");
            sbSql.Append(" cast(  CASE WHEN Cast(IsNull(GS.Qty*p.RetailPrice ,'0') as int)=IsNull(GS.Qty*p.RetailPrice ,'0') THEN Cast(Cast(IsNull(GS.Qty*p.RetailPrice ,'0') as decimal(18,2)) as varchar(20))    ");
            sbSql.Append("  ELSE Cast(Cast(IsNull(GS.Qty*p.RetailPrice ,'0') as decimal(18,1)) as varchar(20)) END as decimal(18,2)) AveTotal     ");
            sbSql.Append("  From " + table1 + "  Left Join  ");
            sbSql.Append(" ( Select  GS.PTypeID  as PTypeID,ISnull(Sum(GS.Qty),'0') as Qty,     ");
            sbSql.Append(" Case When Sum(GS.Qty)<>0 Then ISnull(Sum(Total)/Sum(GS.Qty),'0') Else '0' End as Price,    ");
            // A comma list of branches becomes an OR chain of prefix matches. For example, "01,02"
            // gives (st.BranchID LIKE '01%' or st.BranchID LIKE '02%'). A blank value falls back
            // to prefix 00001. Zero-quantity stock rows are always excluded here, whatever NotZreo
            // is.
            sbSql.Append(" ISnull(Sum(Total),'0') as Total  From stock st, " + table2 + " GS.Qty<>0 and GS.KTypeID Like   '" + KTypeID_ + "%'  and gs.ktypeid=st.typeid  AND (st.BranchID LIKE '" + (string.IsNullOrWhiteSpace(STypeID_) ? "00001" : STypeID_.Replace(",", "%' or st.BranchID LIKE '")) + "%')       ");
            // Only leaf products are listed, and products with no matching stock come back with
            // NULL stock columns unless BHSQL removes them.
            sbSql.Append("  Group By  GS.PTypeID    )GS On  GS.PTypeID =P.TypeID  Where  P.Deleted='0'  and P.sonnum='0'  " + ttable + BHSQL);


            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), dt);
        }

        public override System.Data.DataTable GetPhotoList(string DbName, string bdate, string edate, string imagetype, string userid, string btypeid, string sortid)
        {
            bdate = EscapeSqlLiteral(bdate);
            edate = EscapeSqlLiteral(edate);
            imagetype = EscapeSqlLiteral(imagetype);
            userid = EscapeSqlLiteral(userid);
            btypeid = EscapeSqlLiteral(btypeid);
            DataTable dt = new DataTable();
            string sqlstr = "";
            string sql1 = "";
            string sql2 = "";
            if (bdate.Trim()!="")
            {
                // In SQL Server, SUBSTRING with start 0 and length 11 returns the first 10
                // characters, so for a yyyy-MM-dd… billdate the bounds compare by day and include
                // both ends.
                sql2 = " and substring(u.billdate,0,11) >= '" + bdate + "' ";
            }
            if (edate.Trim()!="")
            {
                sql2 = sql2 + " and substring(u.billdate,0,11) <= '" + edate + "' ";
            }
            if (btypeid.Trim()!="")
            {
                sql2 = sql2 + " and u.Btypeid='" + btypeid + "' ";
            }
            if (userid.Trim()!="")
            {
               sql2= sql2+ " and u.etypeid ='" + userid + "' ";
            }
            if (imagetype.Trim()!="")
            {
                // A condition on l in the WHERE drops bills that have no image rows of that type,
                // even though l is left-joined.
                sql1 = " and l.ImageTypeID='" + imagetype + "' ";
            }
             // Only active, undeleted users supply a login name; any other user gives NULL for
             // fullname. Grouping collapses the duplicates produced by the image-list join,
             // leaving one row per bill and image type.
             sqlstr = "  select u.BillId,u.GPS,l.ImageTypeID,U.address,u.billdate Times,dbo.FN_UpLoadImageGroup(u.BillId,l.ImageTypeID) ImgIn,Belrator_ImageType.Typename"
                       + ", u.Btypeid,u.billdate billdate,u.DeviceID,u.etypeid ,u.COMMENT, btype .fullname cusname,e.LoginName fullname,l.num from Belrator_UpLoadImage u"
                       + " left join (  select BillId,count(*) num,ImageTypeID,Times,ImgIn from Belrator_UpLoadImage_list group by BillId,ImageTypeID,Times,ImgIn)l on l.BillId=u.BillId "
                       + " left join btype on btype.typeid=u.Btypeid " 
                       + " left join Belrator_ImageType on Belrator_ImageType.TypelId=l.ImageTypeID"
                + " left join belrator_user e on e.loginid =u.etypeid and e.deleted!='1'   and e.isstop!='1' where 1=1 " + sql1 + sql2 + "  and u.deleted!='1' "
                    + " GROUP BY u.BillId,u.GPS,Belrator_ImageType.Typename,l.ImageTypeID,U.address,  u.Btypeid,u.billdate ,u.DeviceID,u.etypeid ,u.COMMENT,btype .fullname ,e.LoginName ,l.num "
                    + " order by u.billdate  " ;

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sqlstr, dt);
        
         }
    }
}
