using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;

namespace DBUtility.PhoneInterface
{
    internal partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Builds one T-SQL query for the lines of one document and runs it against the database
        /// named by DbName. IsBusiness picks the table family: Wooldraft reads BakDly/bakdlydetail
        /// (MoneyBillA for type 4), Woolprocess reads DlyData/DlyDataDetail (DlyA for type 4), and
        /// Woolorder reads BakDlyOrder/BakDlyOrderDetail. BillTypeID then picks the query shape
        /// within that family. Numeric columns come back as text, so callers must parse them.
        /// </summary>
        public override DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            var stringBuilder = new StringBuilder();
            var dataTable = new DataTable();
            var str = "";
            // Doubling single quotes keeps the value inside the '...' literal it is spliced into,
            // so A'1 becomes A''1. A null argument stays null and concatenates as empty text,
            // which makes the filter vchcode=''.
            var billNumber = BillNumberID == null ? null : BillNumberID.Replace("'", "''");
            var billType = BillTypeID == null ? null : BillTypeID.Replace("'", "''");
            // The IN-list form is read only by the Woolorder query. The other queries compare
            // against the single billNumber.
            var billNumberList = QuoteBillNumberList(BillNumberID);
            // The detail table is aliased bdtil in the Woolorder query and e in the others.
            var detail = IsBusiness == "Woolorder" ? "bdtil" : "e";
            // SortID 1 to 6 choose the column and direction, and Trim lets " 3 " match. A null
            // SortID or any other value leaves str empty, so no ORDER BY is added and the rows
            // come back in no set order.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    // UnitQty, Total and Price are select aliases built as varchar, so the rows
                    // are ordered by the numeric expressions behind them. Compared as text,
                    // "10.00000000" would sort before "9.00000000".
                    str = " order by abs(" + detail + ".Qty) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    str = " order by abs(" + detail + ".Qty) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    str = " order by abs(" + detail + ".total) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    str = " order by abs(" + detail + ".total) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    str = " order by abs(a.Price) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    str = " order by abs(a.Price) asc  ";
                }
            }

            // A switch on a null string goes to default, like any unlisted IsBusiness value.
            switch (IsBusiness)
            {
                case "Wooldraft":
                    if (BillTypeID == "218")
                    {
                        // All shapes share one column list, so the client can read any of them by
                        // the same names. Unit is Unit1 for unit '0' and Unit2 for '1'; any other
                        // unit value gives NULL.
                        stringBuilder.Append(
                            "  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential, a.UsedType, b.TypeID PTypeId, b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        // Both CASE branches yield abs(Qty) as decimal(20,8) text. For example, 3
                        // comes back as '3.00000000' and -2.5 as '2.50000000', because abs drops
                        // the sign.
                        stringBuilder.Append(
                            "   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        // For a decimal Discount of 95 this yields '0.95000000'. The same /100
                        // factor feeds DiscountPrice and DiscountTotal.
                        stringBuilder.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        // DiscountPrice is Price × Discount/100, and abs is not applied to the
                        // selected value, so a negative Price gives a negative DiscountPrice. For
                        // example, Price 200 at Discount 95 gives 190.
                        stringBuilder.Append(
                            " CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        // DiscountTotal multiplies by the detail Qty rather than using the line
                        // total. For example, 190 × Qty 3 = 570, reported without sign.
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        // In the BakDly and DlyData shapes Remark is the constant '0'. Woolorder
                        // fills Remark with a quantity instead.
                        stringBuilder.Append(
                            "  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(200))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" BakDly   ");
                        // The left join to Stock binds only to a, because the comma ends that join
                        // group. Its ON clause cannot refer to e, c, d, b or wpu.
                        stringBuilder.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                        // size and color are inner joins, so a detail row whose SizeID or ColorID
                        // has no match is dropped.
                        stringBuilder.Append(" bakdlydetail e,size c,color d,  ");
                        // Although Stock is left joined, this test discards lines with no Stock
                        // row, because NULL <> '99999' is not true. It also removes warehouse
                        // '99999' itself.
                        stringBuilder.Append(" ptype b,Belrator_PTypeUnits wpu  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                        // There is one output row per detail row of each line, joined by DlyOrder.
                        // The unit row is matched one-based: SingleUnit 0 picks UnitNum 1 and
                        // SingleUnit 1 picks UnitNum 2. A line with no such unit row is dropped.
                        stringBuilder.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ");
                        // str is appended last because ORDER BY has to end the statement.
                        stringBuilder.Append("and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'   " + str);
                        break;
                    }

                    // Type 24 takes the warehouse from dlyndx rather than from the line. UsedType
                    // '1' shows the ktypeid warehouse, and any other value shows the KtypeId2
                    // warehouse.
                    if (BillTypeID == "24")
                    {
                        stringBuilder.Append(
                            "  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        stringBuilder.Append(
                            "   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        stringBuilder.Append(
                            "   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(abs(a.Price)*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            "  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" bakdly a,  ");
                        stringBuilder.Append(" bakdlydetail e,size c,color d,  ");
                        // Both left joins bind to dlyndx l only. Their ON clauses may refer to l,
                        // but not to the comma-listed tables before it.
                        stringBuilder.Append(
                            " ptype b,Belrator_PTypeUnits wpu  ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        stringBuilder.Append(
                            " and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ");
                        // a.Vchcode=l.Vchcode ties the dlyndx row to the same document as the
                        // lines.
                        stringBuilder.Append(
                            "and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'  and a.Vchcode=l.Vchcode " + str);
                    }
                    else if (BillTypeID == "4")
                    {
                        // Type 4 lists accounts instead of goods: PTypeId, PTypeCode and PTypeName
                        // come from Atype. Goods-only columns are blank strings so the column
                        // names match the other shapes.
                        stringBuilder.Append(
                            "    select   a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                        stringBuilder.Append("  '' UnitQty,       ");
                        stringBuilder.Append("  '' Price,     CASE WHEN Cast( abs(a.total)    ");
                        stringBuilder.Append(
                            "  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                        stringBuilder.Append("  as decimal(20,8)) as varchar(2000)) END as Total,        ");
                        stringBuilder.Append("  ''  Discount,      ");
                        stringBuilder.Append("   '' DiscountPrice,        ");
                        stringBuilder.Append("  '' DiscountTotal,      ");
                        stringBuilder.Append(
                            "   '' Retailprice,  '0' AS Remark, a.comment,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      MoneyBillA    a left join   ");
                        stringBuilder.Append("     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    ");
                        // GROUP BY collapses rows with the same line, account, warehouse, total and
                        // comment into one row. str is not appended here, so SortID has no effect
                        // for this type.
                        stringBuilder.Append(
                            "where a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'   GROUP by a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,   s.fullname,a.Total,a.Comment,a.DlyOrder,a.vchcode,a.UsedType     ");
                    }
                    else if (BillTypeID == "34" || BillTypeID == "6")
                    {
                        // Types 34 and 6 take the warehouse from the line's own ktypeid and apply
                        // no '99999' filter.
                        stringBuilder.Append(
                            " select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" bakdly   ");
                        stringBuilder.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                        stringBuilder.Append(" bakdlydetail e,size c,color d,  ");
                        stringBuilder.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        stringBuilder.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                        stringBuilder.Append("and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'   " + str);
                    }
                    else if (BillTypeID == "11" || BillTypeID == "24")
                    {
                        stringBuilder.Append(
                            " select  a.DlyOrder DlyOrder,a.vchcode vchcode, abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" BakDly   ");
                        stringBuilder.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                        stringBuilder.Append(" bakdlydetail e,size c,color d,  ");
                        stringBuilder.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        stringBuilder.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                        stringBuilder.Append("and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'   " + str);
                    }
                    else if (BillTypeID == "12")
                    {
                        stringBuilder.Append(
                            " select   a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" BakDly   ");
                        stringBuilder.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                        stringBuilder.Append(" bakdlydetail e,size c,color d,  ");
                        stringBuilder.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        stringBuilder.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                        stringBuilder.Append("and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'   " + str);
                    }
                    else
                    {
                        // Any other type lists the goods lines of this document from BakDly, with
                        // their colour/size detail.
                        stringBuilder.Append(
                            " select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" BakDly   ");
                        stringBuilder.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                        stringBuilder.Append(" bakdlydetail e,size c,color d,  ");
                        stringBuilder.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        stringBuilder.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                        stringBuilder.Append("and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'   " + str);
                    }

                    break;
                // Woolprocess reads DlyData and DlyDataDetail (DlyA for type 4). Each shape keeps
                // the column names of the Wooldraft shapes.
                case "Woolprocess":
                    if (BillTypeID == "218")
                    {
                        stringBuilder.Append(
                            " select   a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,e.ColorID ColorID,d.Name Color,e.SizeID SizeID,c.Name Size,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,  wpu.unitid_ as unitID_, ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" DlyData  ");
                        stringBuilder.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                        stringBuilder.Append(" DlyDataDetail e,size c,color d,  ");
                        stringBuilder.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'     ");
                        stringBuilder.Append(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ");
                        stringBuilder.Append("and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'   " + str);
                        // Leaving the switch here keeps the type checks below from appending a
                        // second statement for type 218.
                        break;
                    }

                    // UsedType '1' selects the s warehouse and any other value selects stock. Both
                    // are joined through the DlyData row l of the same document.
                    if (BillTypeID == "24")
                    {
                        stringBuilder.Append(
                            "  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        stringBuilder.Append(
                            "   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        stringBuilder.Append(
                            "   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append(
                            "  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            "  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,      '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" DlyData a,  ");
                        stringBuilder.Append(" DlyDataDetail e,size c,color d,  ");
                        stringBuilder.Append(
                            " ptype b,Belrator_PTypeUnits wpu  ,DlyData l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        stringBuilder.Append(
                            " and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ");
                        stringBuilder.Append(
                            "and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'  and a.Vchcode=l.Vchcode ");
                        // Every non-aggregated select column must appear in this list for SQL
                        // Server to accept the grouping.
                        stringBuilder.Append("  group by a.DlyOrder, a.vchcode, a.BargainTotal, a.[Convert], a.UsedType,s.usercode, stock.usercode ,s.fullname,stock.fullname , b.TypeID  ,b.usercode  ,b.fullname , b.unit1, a.unit  , b.Unit2  ,wpu.unitid_  ,    ");
                        stringBuilder.Append(" e.Qty ,a.Price,    e.total, a.Discount,  ");
                        stringBuilder.Append(
                            "  b.retailprice,a.comment  ,b.Type , d.colorid ,d.name ,c.sizeid ,c.name  " + str);
                    }
                    else if (BillTypeID == "4")
                    {
                        // Type 4 lists account rows from DlyA, using the same blank goods columns
                        // as the Wooldraft type 4 shape.
                        stringBuilder.Append(
                            "    select a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                        stringBuilder.Append(
                            "   '' UnitQty,      ");
                        stringBuilder.Append(
                            "   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                        stringBuilder.Append(
                            "     THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)  ");
                        stringBuilder.Append(
                            "       as decimal(20,8)) as varchar(2000)) END as Total, ");
                        stringBuilder.Append(
                            "         ''    Discount,    ''       DiscountPrice,      ");
                        stringBuilder.Append(
                            "         '' DiscountTotal, ");
                        stringBuilder.Append(
                            "                  '' Retailprice,  '0'    AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                        stringBuilder.Append(
                            "   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  ");
                        // UsedType<>'' also drops rows whose UsedType is NULL.
                        stringBuilder.Append(
                            "   where a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "'  and a.UsedType<>''    GROUP by a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,  ");
                        stringBuilder.Append(
                            "      s.fullname,a.Total,a.Comment,a.DlyOrder,a.vchcode  ");
                    }
                    else
                    {
                        // str2 is an extra WHERE condition. It stays empty, and adds nothing, for
                        // every type except 17.
                        var str2 = "";
                        // Type 17 lists only lines with an empty UsedType. A NULL UsedType fails
                        // this test too.
                        if (BillTypeID == "17")
                        {
                            str2 = " and a.Usedtype='' ";
                        }

                        stringBuilder.Append(
                            " select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,  ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        stringBuilder.Append(
                            " Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        stringBuilder.Append(
                            " CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*e.Qty as int)= abs(a.Price)*(a.Discount/100)*e.Qty THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*e.Qty  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*e.Qty  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        stringBuilder.Append(
                            " CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        stringBuilder.Append(" DlyData  ");
                        stringBuilder.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                        stringBuilder.Append(" DlyDataDetail e,size c,color d,  ");
                        stringBuilder.Append(
                            " ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        stringBuilder.Append(
                            " and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ");
                        // str2 belongs to the WHERE clause, so it must come before the ORDER BY in
                        // str.
                        stringBuilder.Append(
                            " and a.vchcode='" + billNumber + "' and a.vchtype='" + billType + "' " + str2 + "  " + str);
                    }

                    break;
                case "Woolorder":
                    // Woolorder accepts several bill numbers through the billNumberList IN list.
                    // PayMoneyAccount is the account of the first usedtype '2' line of the row's
                    // own bill, excluding that one atypeid; if there is none, the column is ''.
                    stringBuilder.Append(
                        "    select  abs(bdtil.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential, a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size, a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + billType + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' order by c.dlyorder ),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    stringBuilder.Append(
                        " CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,  ");
                    stringBuilder.Append(
                        "  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price, ");
                    stringBuilder.Append(
                        "  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000)) END as Total, ");
                    stringBuilder.Append(
                        "  cast( Discount/100 as decimal(20,8)) Discount,CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,");
                    // DiscountTotal is rounded to two places, unlike the other money columns. For
                    // example, DiscountPrice 12.345 × Qty 3 = 37.035 gives 37.04.
                    stringBuilder.Append("   Cast( abs(a.DiscountPrice*bdtil.Qty)  as decimal(18,2)) DiscountTotal,  ");
                    stringBuilder.Append("  '' AS Retailprice, ");
                    // Remark holds ToQty in the line's unit: toqty / UnitRate when unit >= 1 and
                    // UnitRate > 0, otherwise toqty itself. The UnitRate > 0 test keeps the
                    // division away from zero, and a NULL result becomes 0. For example, ToQty 24
                    // with unit 1 and UnitRate 12 gives 2.
                    stringBuilder.Append(
                        "  CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0  then a.toqty / a.UnitRate else a.toqty end),'0') )  ");
                    stringBuilder.Append(
                        "  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END AS Remark,  ");
                    // BarCode is abs(ToQty) minus the Remark value, with the text branches
                    // converted to decimal for the subtraction. ToQty 24 with UnitRate 12 gives 24
                    // - 2 = 22. With unit 0 it gives 24 - 24 = 0.
                    stringBuilder.Append(
                        " (CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    stringBuilder.Append(
                        "  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END) AS BarCode,  ");
                    // PassQty repeats the BarCode expression, so the two must be edited together.
                    stringBuilder.Append(
                        " (CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    stringBuilder.Append(
                        " THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END) AS PassQty   ");
                    // The left joins keep order lines that have no detail, colour, size or
                    // warehouse row, and such rows carry NULL Qty and Total. These joins bind to a
                    // only, ahead of the comma.
                    stringBuilder.Append(
                        " from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID   left join Stock  s on s.typeid =a.ktypeid ,  ");
                    // The unit ID is looked up by name, matching wu.FullName to b.unit1. Two units
                    // sharing that name give two rows per line.
                    stringBuilder.Append(
                        "  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    stringBuilder.Append(
                        "  where a.ptypeid=b.typeId    ");
                    // The IN list comes from QuoteBillNumberList. An empty or null list leaves "in
                    // ()", which SQL Server does not parse.
                    stringBuilder.Append(
                        "  and a.vchcode in (" + billNumberList + ") and a.vchtype='" + billType + "'  ");
                    // Every non-aggregated select column has to be listed here, or SQL Server
                    // rejects the query. Identical rows collapse into one.
                    stringBuilder.Append(
                        "    group by  bdtil.BargainTotal  ,  a.[Convert]  ,   ");
                    stringBuilder.Append(
                        "   a.ptypeid,bdtil.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    stringBuilder.Append(
                        " ,s.fullname,bdtil.Qty,a.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    stringBuilder.Append(
                        "  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment  ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name    " + str);
                    break;
                default:
                    // This leaves a command text of a single space.
                    stringBuilder.Append(" ");
                    break;
            }

            var dbName = DbName;
            var str3 = stringBuilder.ToString();
            var dataTable2 = dataTable;
            // The empty DataTable is passed along, and the table that sql_table returns is what
            // this method returns.
            dataTable = DBManager.SQLDBManger.getDbHelper(dbName).sql_table(str3, dataTable2);
            return dataTable;
        }

        /// <summary>
        /// Turns a comma-separated list of bill numbers into quoted SQL literals for an IN clause.
        /// For example, A1, 'B''2',C3 becomes 'A1','B''2','C3'. Items are trimmed, and an empty
        /// item becomes ''.
        /// </summary>
        private static string QuoteBillNumberList(string billNumbers)
        {
            // null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(billNumbers))
            {
                return billNumbers;
            }

            return string.Join(",", billNumbers.Split(',').Select(item =>
            {
                var value = item.Trim();
                // An item already wrapped in quotes is unwrapped and its doubled quotes undone, so
                // re-quoting gives 'A1' rather than '''A1'''. A lone ' is too short to unwrap and
                // becomes ''''.
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }

                // Every quote inside the value is doubled, so the value cannot end the literal
                // early.
                return "'" + value.Replace("'", "''") + "'";
            }).ToArray());
        }
    }
}
