using System;
using System.Data;
using System.Text;
using DBUtility;
namespace DBUtility.PhoneInterface
{
	/// <summary>
	/// Builds and runs the line-level query for a bill on the phone side. Drafts read BakDly and
	/// bakdlydetail. Processed bills read DlyData, DlyDataDetail and DlyA. Orders read BakDlyOrder
	/// and BakDlyOrderDetail.
	/// </summary>
	internal partial class FZSIIV30: BasePhoneInterface
	{	
       
        /// <summary>
        /// IsBusiness picks the bill state and BillTypeID picks the query shape. Amounts and
        /// quantities are returned as text. Bill numbers are reduced to digits and BillTypeID is
        /// quote-escaped before either is spliced into the SQL.
        /// </summary>
        public override System.Data.DataTable GetBusinessBillListReport(string DbName,string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder StrSql = new StringBuilder();

            System.Data.DataTable ds = new System.Data.DataTable();
            // Doubling single quotes lets BillTypeID sit inside a '...' literal, so 2'4 becomes
            // 2''4. The equality checks below see the escaped text. A null type becomes empty,
            // matches none of the named types, and is spliced in as vchtype=''.
            BillTypeID = EscapeSqlText(BillTypeID);
            // BillNumberList is built from the raw input before BillNumberID is overwritten. Each
            // comma-separated part keeps only its digits and is quoted, so "12, 3a4,,x" becomes
            // '12','34'. If no part has a digit, or the input is null, the IN clauses it feeds
            // read "in ( )", which SQL Server rejects.
            string BillNumberList = QuoteBillNumbers(BillNumberID);
            // The cleaned value keeps digits, commas and spaces, so "12, 3a4" becomes "12, 34".
            // Branches that compare vchcode with '=' use this whole string. Only the Woolorder
            // branch and the 36/66 branches take a list of bill numbers.
            BillNumberID = CleanBillNumbers(BillNumberID);
            //升序降序
            string Sqlsql = "";
            // SortID 1 to 6 gives descending then ascending order on quantity, amount and price. A
            // null, blank or other value leaves Sqlsql empty and the rows unordered. Only branches
            // that append Sqlsql honour it.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    // The output columns are built as varchar, so ordering uses the numeric
                    // source values behind them; ascending puts 9 before 10, where text order
                    // would put it after.
                    Sqlsql = " order by abs(e.Qty) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    Sqlsql = " order by abs(e.Qty) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    Sqlsql = " order by abs(e.total) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Sqlsql = " order by abs(e.total) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    Sqlsql = " order by abs(a.Price) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    Sqlsql = " order by abs(a.Price) asc  ";
                }
            }
           
            // A null or unrecognised IsBusiness falls to default, which hands sql_table a
            // statement of one blank.
            switch (IsBusiness)
            {
               
               case "Wooldraft"://草稿
                    //--进项，退货，出项，退售
                    if (BillTypeID == "218")
                    {
                        // Unit is Unit1 when a.unit is '0' and Unit2 when it is '1'; any other
                        // value gives NULL.
                        StrSql.Append("  select  a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        // Both arms yield the absolute value as decimal(20,8) text, so 5 gives
                        // '5.00000000' and 2.5 gives '2.50000000'. The int cast in the test raises
                        // an arithmetic overflow once the absolute value passes the int range, and
                        // that fails the whole statement. abs drops the sign, so every line shows
                        // positive quantities and amounts.
                        StrSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append(" Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,     ");//扣率
                        // DiscountPrice is Price times Discount/100 without abs, so it keeps
                        // Price's sign. DiscountTotal also multiplies by the detail quantity and
                        // takes abs. For example Price 100, Discount 80 and Qty 3 give Discount
                        // 0.8, DiscountPrice 80 and DiscountTotal 240.
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");//零售价
                        StrSql.Append(" BakDly  ");
                        // The unit join pairs SingleUnit with the UnitNum one higher, so
                        // SingleUnit 0 matches UnitNum 1. Being a left join, a missing unit row
                        // only leaves unitID_ null.
                        StrSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ,  ");
                        StrSql.Append(" bakdlydetail e,size c,color d,  ");
                        // Testing s.TypeID in WHERE drops lines whose warehouse is 99999. It also
                        // drops lines with no Stock match, because a NULL TypeID fails the
                        // comparison. The comma-listed tables act as inner joins, so a line
                        // without matching detail, size, colour or goods rows is left out.
                        StrSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                        StrSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + Sqlsql + "");
                    }
                    // -- 销售
                    else if (BillTypeID == "24")
                    {
                        // The warehouse comes from the bill header: UsedType '1' takes the ktypeid
                        // warehouse, any other value takes KtypeId2.
                        StrSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        StrSql.Append("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        StrSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append("  Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as  Discount,    ");//扣率
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty ) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");//零售价
                        StrSql.Append(" BakDly a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        StrSql.Append(" bakdlydetail e,size c,color d,  ");
                        // The two Stock joins must stay chained to dlyndx l. An ON clause may only
                        // name tables in its own join chain, so moving them after another
                        // comma-listed table breaks the reference to l.
                        StrSql.Append(" ptype b ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        StrSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   ");
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.Vchcode=l.Vchcode " + Sqlsql + "");
                    }
                        //--领用
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        StrSql.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");//金额
                        StrSql.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        // Only account rows with usedtype 1 whose account has the same BranchID
                        // are listed. Total is the only value returned; goods columns come back as
                        // empty strings.
                        StrSql.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from BakDly a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberList + ") and a.vchtype='" + BillTypeID + "' ");
                        StrSql.Append(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID" + Sqlsql.Replace("abs(e.", "abs(a.") + "");
                    }
                    else if (BillTypeID == "4" || BillTypeID == "66" || BillTypeID == "36")
                    {
                        //费用收支
                        StrSql.Append("    select DISTINCT a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                        StrSql.Append("  '' UnitQty,      CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8))  ");
                        StrSql.Append("  as varchar(20))  ELSE Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000)) END AS Price,     CASE WHEN Cast( abs(a.total)    ");
                        StrSql.Append("  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                        StrSql.Append(" as decimal(20,8)) as varchar(2000)) END as Total,      Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as   ");
                        StrSql.Append("   Discount,     CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  ");
                        StrSql.Append("  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as decimal(20,8)) as varchar(2000)) END AS   ");
                        // DiscountTotal in this branch has no quantity factor, so it equals the
                        // absolute DiscountPrice. Price 50 with Discount 90 gives 45.
                        StrSql.Append("    DiscountPrice,      CASE WHEN Cast(abs(a.Price*(a.Discount/100)) as int)= abs(a.Price*(a.Discount/100)) THEN   ");
                        StrSql.Append("    Cast(Cast( abs(a.Price*(a.Discount/100)) as decimal(20,8)) as varchar(2000))     ");
                        StrSql.Append("   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,      ");
                        StrSql.Append("   '' Retailprice,   '0' AS Remark, a.comment  ,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      BakDly    a left join   ");
                        StrSql.Append("     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    ");
                        // DISTINCT together with this GROUP BY merges rows repeated by the joins.
                        // SortID is not applied here.
                        StrSql.Append(" where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "' GROUP by a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname , a.Price,a.total,a.Discount,a.comment ");
                    }
                    else if (BillTypeID == "12")
                    {
                        StrSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        StrSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append("  Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as  Discount,    ");//扣率
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        // UsedType follows the sign of the detail total here: above zero gives 2,
                        // zero or below gives 1.
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 2 else 1 end as UsedType   from     ");//零售价
                        StrSql.Append(" BakDly   ");
                        StrSql.Append(" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                        StrSql.Append(" bakdlydetail e,size c,color d,  ");
                        StrSql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        StrSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        // No Sqlsql is appended in this branch, so SortID has no effect.
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'");
                    }
                    else
                    {
                        StrSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,A.UsedType, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        StrSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append("  Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as  Discount,     ");//扣率
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");//零售价
                        StrSql.Append(" BakDly   ");
                        StrSql.Append(" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                        StrSql.Append(" bakdlydetail e,size c,color d,  ");
                        StrSql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        StrSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + Sqlsql + "");
                    }
                    break;

                case "Woolprocess"://处理中
                    //-- 进项，退货，出项，退售
                    if (BillTypeID == "218")
                    {
                        StrSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        StrSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty)  as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append(" Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,     ");//扣率
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");//零售价
                        StrSql.Append(" DlyData  ");
                        StrSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ,  ");
                        StrSql.Append(" DlyDataDetail e,size c,color d,  ");
                        // Processed bills of this type also require usedtype '1' on the line.
                        StrSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  and a.usedtype='1'    ");
                        StrSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder   ");
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + Sqlsql + "");
                    }
                    // -- 销售
                    else if (BillTypeID == "24")
                    {
                        StrSql.Append("select  a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        StrSql.Append("CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append("  Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,     ");//扣率
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty ) as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as  decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");//零售价
                        StrSql.Append(" DlyData a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        StrSql.Append(" DlyDataDetail e,size c,color d,  ");
                        StrSql.Append(" ptype b, dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        StrSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   and a.Vchcode=l.Vchcode  " + Sqlsql + "");
                    }
                        //-- 领用
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        StrSql.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");//金额
                        StrSql.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        StrSql.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from DlyA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberList + ") and a.vchtype='" + BillTypeID + "' ");
                        // This query always orders by dlyorder, whatever SortID is.
                        StrSql.Append(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID order by a.dlyorder");
                    }
                    else if (BillTypeID == "4" || BillTypeID == "66" || BillTypeID == "36")
                    {
                        StrSql.Append("    select DISTINCT a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                        StrSql.Append("   '' UnitQty,      ");// 数量
                        StrSql.Append("   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                        StrSql.Append("     THEN Cast(Cast(  abs(a.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)  ");
                        StrSql.Append("      as   decimal(20,8)) as varchar(2000)) END as Total, ");//金额
                        StrSql.Append("         ''    Discount,    ''       DiscountPrice,      ");
                        StrSql.Append("         '' DiscountTotal, ");
                        StrSql.Append("                  '' Retailprice,   '0'  AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                        StrSql.Append("   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  ");
                        // UsedType<>'' leaves out rows whose UsedType is empty or NULL.
                        StrSql.Append("   where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.UsedType<>''    ");
                        StrSql.Append("        GROUP by a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname ,a.total,a.comment   ");
                    }
                    else if (BillTypeID == "12")
                    {
                        StrSql.Append("  select DISTINCT a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        StrSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append("  Cast(Cast( (a.Discount/100) as   decimal(20,8)) as varchar(2000))  as  Discount,     ");//扣率
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        // UsedType follows the sign of a.total here: below zero gives 2, zero or
                        // above gives 1.
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when a.total<0 then 2 else 1 end as UsedType  from     ");//零售价
                        StrSql.Append("DlyData  ");
                        StrSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        StrSql.Append(" DlyDataDetail e,size c,color d,  ");
                        StrSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        StrSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        // With DISTINCT, ORDER BY may only name selected columns, so Sqlsql is not
                        // appended in this branch and SortID has no effect.
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'");
                    }
                    else
                    {
                        string sqlstr = "";
                        if (BillTypeID == "17")
                        {
                            // For bill type 17, only lines whose UsedType is an empty string are
                            // read; NULL does not match.
                            sqlstr = " and a.Usedtype='' ";
                        }
                        StrSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        StrSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");// 数量
                        StrSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");//单价
                        StrSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as  decimal(20,8)) as varchar(2000)) END as Total,    ");//金额
                        StrSql.Append("  Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,     ");//扣率
                        StrSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");//折后价
                        StrSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");//折后金额
                        StrSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");//零售价
                        StrSql.Append("DlyData  ");
                        StrSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        StrSql.Append(" DlyDataDetail e,size c,color d,  ");
                        StrSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        StrSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        StrSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'" + sqlstr + "  " + Sqlsql + "");
                    }
                    break;

                // Orders filter with BillNumberList, so several bill numbers can be read at once.
                case "Woolorder":
                    //订单
                    StrSql.Append("    select a.vchcode vchcode,a.DlyOrder OrderID, abs(bdtil.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential,a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size,  a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.vchcode and c.vchtype='" + BillTypeID + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' order by c.DlyOrder),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    StrSql.Append(" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,  ");// 数量
                    StrSql.Append("  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price) as    decimal(20,8)) as varchar(2000)) END AS Price, ");//单价
                    StrSql.Append("  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as  decimal(20,8)) as varchar(2000)) END as Total, ");//金额
                    StrSql.Append("    cast( Discount/100 as decimal(20,8)) Discount,CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice) as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.DiscountPrice) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,");//扣率，折后价
                    StrSql.Append("  CASE WHEN Cast( abs(bdtil.discounttotal)  as int)= abs(bdtil.discounttotal)  THEN Cast(Cast( abs(bdtil.discounttotal)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.discounttotal)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal, ");//折后金额
                    StrSql.Append(" '' AS Retailprice, ");
                    // Remark is ToQty expressed in the line's unit. When unit is 1 or more and
                    // UnitRate is positive, ToQty is divided by UnitRate; otherwise ToQty is kept.
                    // The isnull check on UnitRate keeps a NULL or zero rate away from the
                    // division. For example ToQty 24 with unit 1 and UnitRate 12 gives 2, and with
                    // unit 0 it gives 24.
                    StrSql.Append("  CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0  then a.toqty / a.UnitRate else a.toqty end),'0') )  ");
                    StrSql.Append("  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000)) END AS Remark,  ");
                    StrSql.Append("  a.qty-(CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as  decimal(20,8)) as varchar(2000))   ");
                    StrSql.Append("  ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / ");
                    StrSql.Append("   a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )    ");
                    StrSql.Append("  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ");
                    StrSql.Append("   ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000)) END) AS BarCode,  ");
                    StrSql.Append(" (CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    StrSql.Append(" THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000)) END) AS PassQty   ");
                    // Quantities, totals and sizes come from BakDlyOrderDetail through a left
                    // join. An order line with no detail rows still appears, with those columns
                    // NULL.
                    StrSql.Append(" from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID  left join Stock  s on s.typeid =a.ktypeid ,  ");
                    // Units are matched by name, so wu.FullName must equal b.unit1 exactly or
                    // unitID_ is NULL.
                    StrSql.Append("  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    StrSql.Append("  where a.ptypeid=b.typeId   ");
                    StrSql.Append("  and a.vchcode in (" + BillNumberList + ") and a.vchtype='" + BillTypeID + "'  ");
                    // The GROUP BY lists the selected source columns, so identical rows produced
                    // by the joins collapse into one. Sqlsql comes after it, where ORDER BY is
                    // allowed.
                    StrSql.Append("    group by   bdtil.BargainTotal ,  a.[Convert] , ");
                    StrSql.Append("   a.ptypeid,bdtil.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    StrSql.Append(" ,s.fullname,bdtil.Qty,a.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    StrSql.Append("  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name,a.Qty     " + Sqlsql.Replace("abs(e.", "abs(bdtil."));
                    break;

                default:
                    StrSql.Append(" ");
                    break;
            }
            // ds starts empty and is handed to sql_table; the table returned from that call is
            // what the caller receives.
            ds = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(StrSql.ToString(), ds);
            return ds;
        }

        /// <summary>
        /// Keeps only digits, commas and spaces, in their original order. Null returns null, and
        /// input with none of these returns an empty string.
        /// </summary>
        private static string CleanBillNumbers(string value)
        {
            if (value == null)
            {
                return null;
            }
            StringBuilder cleaned = new StringBuilder();
            foreach (char ch in value)
            {
                if ((ch >= '0' && ch <= '9') || ch == ',' || ch == ' ')
                {
                    cleaned.Append(ch);
                }
            }
            return cleaned.ToString();
        }

        /// <summary>
        /// Turns a comma-separated list into quoted, digit-only items for an IN clause. Parts
        /// without a digit are dropped, so "1,,x,2" gives '1','2'. Null returns null, and no usable
        /// part gives an empty string.
        /// </summary>
        private static string QuoteBillNumbers(string value)
        {
            if (value == null)
            {
                return null;
            }
            StringBuilder list = new StringBuilder();
            // Split keeps the empty parts between adjacent commas; the digit-count check below
            // skips them.
            foreach (string part in value.Split(','))
            {
                StringBuilder digits = new StringBuilder();
                foreach (char ch in part)
                {
                    if (ch >= '0' && ch <= '9')
                    {
                        digits.Append(ch);
                    }
                }
                if (digits.Length == 0)
                {
                    continue;
                }
                // Commas go only between items, never first or last.
                if (list.Length > 0)
                {
                    list.Append(',');
                }
                list.Append('\'').Append(digits.ToString()).Append('\'');
            }
            return list.ToString();
        }
	}
}
