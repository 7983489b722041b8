/*
 * Builds and runs one SQL Server query that lists the lines of one or more bills for a report,
 * overriding the FZSIIV30 version for FZSIIV80. IsBusiness picks the table family: BakDly with
 * bakdlydetail for Wooldraft, DlyData with DlyDataDetail (or DlyA) for Woolprocess, and
 * BakDlyOrder with BakDlyOrderDetail for Woolorder. Within a family, BillTypeID picks the query
 * shape and SortID picks the ordering. Before any SQL is built, BillNumberID is checked against a
 * digits-commas-whitespace pattern and quotes in BillTypeID are doubled. The finished text goes to
 * the helper returned by SQLDBManger.getDbHelper(DbName), and most quantity and amount columns
 * come back as varchar.
 */
using System;
using System.Data;
using System.Text;
using DBUtility;
using DBUtility.DBManager;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    ///T+V8.0
    /// </summary>
    partial class FZSIIV80 : FZSIIV30
    {
        #region 根据业务员提取业务单据列表（全部业务单据包括单据编号）(报表查询) 业务员单据查询报表
        /// <summary>
        /// 根据业务员提取业务单据列表（全部业务单据包括单据编号）(报表查询) 业务员单据查询报表
        /// </summary>
        /// <param name="DbName">连接的账套的名称</param>
        /// <param name="SortID">排序类型。1：数量 降序；2：数量 升序;3：金额 降序 4：金额 升序 5：单价 降序 6：单价 升序 </param>
        /// <param name="UsedType">单据类型 单据类型,1采购 2零售 3批发 4汇总批发 5批发折让 6退货 7汇总退货 8退货折让 9自购  </param>
        /// <param name="IsBusiness">Wooldraft，Woolprocess,Woolorder</param>
        /// <param name="BillTypeID">单据类型ID，信函等出货则简写I,采购入库则简写B,零售开票则简写R  </param>
        /// <param name="BillNumberID">单据编号</param>
        /// <returns>DataTable 返回单据列表（包含单据编号属性）</returns> 
        public override System.Data.DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            // The builder collects the chosen query. If no case appends anything useful, it holds
            // only a single space.
            StringBuilder strSql = new StringBuilder();
            // This empty table is returned as it stands when validation fails. On the normal path
            // it is also passed to sql_table.
            DataTable dt = new DataTable();

            // BillNumberID is placed into the SQL text unquoted, so it may hold only digits,
            // whitespace and commas. "101,102" passes, while "101-A" returns the empty table
            // without touching the database. A null BillNumberID skips this check.
            if (BillNumberID != null && !Regex.IsMatch(BillNumberID, @"^[\d\s,]*$"))
            {
                // The caller gets a table with no columns and no rows, not an exception.
                return dt;
            }
            // A null BillTypeID is left as null. C# concatenation turns it into an empty string,
            // so the query compares vchtype with ''. Null also matches none of the type checks
            // below, so the catch-all branches apply.
            if (BillTypeID != null)
            {
                // Each single quote is doubled so the value stays inside the '...' literal it is
                // placed in. For example, ab'c becomes ab''c.
                BillTypeID = BillTypeID.Replace("'", "''");
            }

            //排序条件
            string sortCondition = " order by a.phrows,a.dlyorder   ";
            // With SortID null, the default order by a.phrows, a.dlyorder is kept.
            if (SortID != null)
            {
                // The select emits these values as varchar, so each sort uses the numeric value
                // behind the column. A text sort would put "10.00000000" before "9.00000000". Trim
                // lets " 1 " match too. Any value other than 1 to 6 keeps the default row order.
                if (SortID.ToString().Trim() == "1")
                {
                    // abs ranks returns and sales by size alone. Quantities -5, 3 and 1 sort
                    // descending as 5, 3, 1, which is the same ordering the abs(e.Qty) output
                    // column shows.
                    sortCondition = " order by abs(e.Qty) desc ";
                }

                // This is the ascending form of sort 1. Rows with equal absolute quantity have no
                // defined order among themselves.
                if (SortID.ToString().Trim() == "2")
                {
                    sortCondition = " order by abs(e.Qty) asc  ";
                }

                // Amount sorting uses e.total, the total of the colour and size detail row, not
                // the total of the bill line in a.
                if (SortID.ToString().Trim() == "3")
                {
                    // In the 36/66 Wooldraft branch this clause is rewritten from abs(e. to
                    // abs(a.), because that query has no e table.
                    sortCondition = " order by abs(e.total) desc  ";
                }

                if (SortID.ToString().Trim() == "4")
                {
                    sortCondition = " order by abs(e.total) asc  ";
                }

                if (SortID.ToString().Trim() == "5")
                {
                    // Price comes from the bill line a, so every colour and size row of one line
                    // shares the same price and sorts together.
                    sortCondition = " order by abs(a.Price) desc  ";
                }

                if (SortID.ToString().Trim() == "6")
                {
                    sortCondition = " order by abs(a.Price) asc  ";
                }
            }

            // A null IsBusiness, or any value other than the three names, matches no case and
            // falls to default.
            switch (IsBusiness)
            {
                // Wooldraft reads the BakDly lines and their bakdlydetail rows. Bill numbers go
                // into an IN list, so several bills can be listed in one call.
                case "Wooldraft":
                    // Branch for vchtype 218. Its query adds UsedType and restricts rows to
                    // warehouses other than the fixed id in the where clause.
                    if (BillTypeID == "218")
                    {
                        //批发
                        strSql.Append("  select a.DlyOrder DlyOrder, a.vchcode  Vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId, b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        // UnitQty is the absolute detail quantity as decimal(20,8) text. A stored
                        // -3 comes back as "3.00000000", so the sign is dropped.
                        strSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        // Price is the line's unit price, made positive and formatted like
                        // UnitQty. For example, 12.5 becomes "12.50000000".
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        // Total is the absolute total of the colour and size detail row, not of
                        // the whole bill line.
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        // Discount is a.Discount divided by 100 and emitted at eight decimals, so
                        // a stored rate of 85 in a decimal column becomes "0.85000000".
                        strSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        // DiscountPrice is Price times Discount/100 without abs, so it keeps the
                        // price's sign. A price of 200 at 85 gives "170.00000000".
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        // DiscountTotal multiplies the discounted price by the detail row's
                        // quantity and takes the absolute value. A price of 200 at 85 with qty -3
                        // gives |170 × -3| = "510.00000000".
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        // Remark is the fixed text '0', BarCode is taken from ptype.Type, and the
                        // colour and size ids and names come from the color and size tables joined
                        // below.
                        strSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.Append(" BakDly   ");
                        // The unit row is matched on UnitNum = SingleUnit + 1, so a line with
                        // SingleUnit 0 picks the unit whose UnitNum is 1. With no match, unitID_
                        // is null.
                        strSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        // The detail, size, color and ptype tables are comma-joined and tied
                        // together in the where clause. A row is emitted only when its colour,
                        // size and product all exist.
                        strSql.Append(" bakdlydetail e,size c,color d,  ");
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                        // Joining on DlyOrder produces one output row per detail row. A line with
                        // three size rows appears three times, with the line-level columns
                        // repeated.
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        // For bill numbers "101,102" this produces "a.vchcode in(101,102)". The
                        // sort clause comes last because it must follow the where clause.
                        strSql.Append("and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + sortCondition + "");
                    }
                    // Branch for vchtype 24. The warehouse code and name come from the bill header
                    // in dlyndx instead of from the line.
                    if (BillTypeID == "24")
                    {
                        //仓库要货单
                        strSql.Append("  select a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        // When UsedType is '1' the warehouse is the header's ktypeid (alias s).
                        // Otherwise it is KtypeId2 (alias stock), so two joins to Stock are
                        // needed.
                        strSql.Append("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        // No Stock join is made on the line here, because this query takes the
                        // warehouse only from the header l.
                        strSql.Append(" BakDly a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strSql.Append(" bakdlydetail e,size c,color d,  ");
                        // Each left join after dlyndx l binds to l, so header rows without a
                        // matching warehouse still produce output with null codes.
                        strSql.Append(" ptype b ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   ");
                        // a.Vchcode = l.Vchcode ties each line to its own header row. Without it,
                        // every header would pair with every line.
                        strSql.Append("and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'  and a.Vchcode=l.Vchcode " + sortCondition + "");
                    }
                    else if (BillTypeID == "4")
                    {
                        //汇总批发单
                        strSql.Append("    select a.DlyOrder DlyOrder,a.vchcode Vchcode,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                        // A whole-number price uses decimal(18,2), while a fractional one uses
                        // eight decimals. So 12 comes back as "12.00" and 12.5 as "12.50000000".
                        strSql.Append("  '' UnitQty,      CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(18,2))  ");
                        strSql.Append("  as varchar(20))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,     CASE WHEN Cast( abs(a.total)    ");
                        strSql.Append("  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                        strSql.Append("  as decimal(20,8)) as varchar(2000)) END as Total,      Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as   ");
                        strSql.Append("   Discount,     CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  ");
                        strSql.Append("    as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS   ");
                        // Without a quantity, DiscountTotal here is just the absolute discounted
                        // price. A price of 200 at 85 gives "170.00000000".
                        strSql.Append("    DiscountPrice,      CASE WHEN Cast(abs(a.Price*(a.Discount/100)) as int)= abs(a.Price*(a.Discount/100)) THEN   ");
                        strSql.Append("    Cast(Cast( abs(a.Price*(a.Discount/100))  as decimal(20,8)) as varchar(2000))     ");
                        strSql.Append("   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,      ");
                        // a.comment is returned only by this shape and the 36/66 shapes.
                        strSql.Append("   '' Retailprice,    '0'  AS Remark, a.comment  ,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      BakDly    a left join   ");
                        strSql.Append("     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    ");
                        // GROUP BY over every selected source column collapses identical rows. No
                        // sort clause is appended, so SortID has no effect for this type.
                        strSql.Append(" where a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'  GROUP by a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname , a.Price,a.total,a.Discount,a.comment ");
                    }
                    else if (BillTypeID == "12" || BillTypeID == "100")
                    {
                        //零售退货 修改20110705
                        strSql.Append("  select a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        // UsedType is derived from the sign of the detail total. A total of 50
                        // gives 2, while -50 or 0 gives 1.
                        strSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 2 else 1 end as UsedType  from     ");
                        strSql.Append(" BakDly   ");
                        strSql.Append(" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                        strSql.Append(" bakdlydetail e,size c,color d,  ");
                        strSql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        // This query uses the same IN list and sort clause as the generic branch.
                        strSql.Append("and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + sortCondition + "");
                    }
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        // The line number is returned as OrderID, not DlyOrder, and Total is
                        // formatted as decimal(22,8) in a varchar(200).
                        strSql.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strSql.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from BakDly a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                        // Since this query has no detail alias e, sort clauses 1 to 4 are
                        // rewritten: " order by abs(e.Qty) desc " becomes " order by abs(a.Qty)
                        // desc ". The price sorts and the default order pass through unchanged.
                        strSql.Append(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID" + sortCondition.Replace("abs(e.", "abs(a.") + "");
                    }
                    else
                    {
                        //其它类型的单据
                        strSql.Append("  select a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,A.UsedType, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.Append(" BakDly   ");
                        // Unlike the 218 branch, no warehouse filter is applied in this query.
                        strSql.Append(" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                        strSql.Append(" bakdlydetail e,size c,color d,  ");
                        strSql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        // Any BillTypeID not matched above, including null, ends up compared
                        // literally in vchtype.
                        strSql.Append("and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + sortCondition + "");
                    }
                    break;
                // Woolprocess reads DlyData and DlyDataDetail, or DlyA for account-style types.
                // Most of its shapes compare vchcode with a single quoted value rather than an IN
                // list.
                case "Woolprocess":
                    // Branch for vchtype 218 in the DlyData family. It also requires usedtype '1'.
                    if (BillTypeID == "218")
                    {
                        //批发
                        strSql.Append(" select a.DlyOrder DlyOrder,a.vchcode Vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.Append(" DlyData  ");
                        strSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ,  ");
                        strSql.Append(" DlyDataDetail e,size c,color d,  ");
                        // Rows must have usedtype '1' and a warehouse other than the fixed id, so
                        // a line without a warehouse match is dropped.
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  and a.usedtype='1'    ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder   ");
                        // BillNumberID is quoted here: "101" yields "a.vchcode='101'".
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + sortCondition + "");
                    }
                    // Branch for vchtype 24, which resolves the warehouse from the dlyndx header
                    // the same way as in the Wooldraft family.
                    if (BillTypeID == "24")
                    {
                        //仓库要货单
                        strSql.Append("select  a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append("CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice, '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.Append(" DlyData a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strSql.Append(" DlyDataDetail e,size c,color d,  ");
                        // The joins to Stock hang off dlyndx l. The alias s is defined there, and
                        // the select list refers to it.
                        strSql.Append(" ptype b, dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        // a.Vchcode = l.Vchcode links each line to its header, and the sort clause
                        // is appended last.
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   and a.Vchcode=l.Vchcode  " + sortCondition + "");
                    }
                    else if (BillTypeID == "4")
                    {
                        // Product columns are filled from Atype, and unit, price, discount and
                        // colour/size columns are blank, so the column names match the other
                        // shapes.
                        strSql.Append("    select  a.DlyOrder DlyOrder,a.vchcode Vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                        strSql.Append("   '' UnitQty,      ");
                        strSql.Append("   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                        strSql.Append("     THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.Append("       as decimal(20,8)) as varchar(2000)) END as Total, ");
                        strSql.Append("         ''    Discount,    ''       DiscountPrice,      ");
                        strSql.Append("         '' DiscountTotal, ");
                        strSql.Append("                  '' Retailprice,   '0'  AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                        strSql.Append("   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  ");
                        // Lines with an empty UsedType are excluded here.
                        strSql.Append("   where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.UsedType<>''     ");
                        // GROUP BY collapses duplicate account rows. No sort clause is appended,
                        // so SortID has no effect for this type.
                        strSql.Append("     GROUP by a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname ,a.total,a.comment ");
                    }
                    else if (BillTypeID == "12" || BillTypeID == "100")
                    {
                        //零售退货 修改20110705
                        strSql.Append("  select a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        // The UsedType rule here is the opposite of the Wooldraft one: a detail
                        // total of -50 gives 2, while 50 or 0 gives 1.
                        strSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total<0 then 2 else 1 end as UsedType  from     ");
                        strSql.Append("DlyData  ");
                        strSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strSql.Append(" DlyDataDetail e,size c,color d,  ");
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        // This query uses the same quoted single-value comparison and sort clause
                        // as the other DlyData product shapes.
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "' " + sortCondition + "");
                    }
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        strSql.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strSql.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice, '0' AS Remark,'' BarCode from DlyA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                        // The order is fixed to dlyorder, so SortID is ignored for these types in
                        // this family.
                        strSql.Append(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID order by a.dlyorder");
                    }
                    else
                    {
                        //其它类型的单据
                        string tmplateCondition = "";
                        // For vchtype 17, only lines whose Usedtype is the empty string are kept.
                        if (BillTypeID == "17")
                        {
                            tmplateCondition = " and a.Usedtype='' ";
                        }
                        // This catch-all DlyData product query returns the stored UsedType of each
                        // line.
                        strSql.Append("  select a.DlyOrder DlyOrder,a.vchcode Vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        strSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.Append("DlyData  ");
                        strSql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strSql.Append(" DlyDataDetail e,size c,color d,  ");
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        // The extra condition must come before sortCondition, because an order by
                        // cannot be followed by more where terms.
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'" + tmplateCondition + "  " + sortCondition + "");
                    }
                    break;
                // Woolorder reads order lines from BakDlyOrder and their size rows from
                // BakDlyOrderDetail, taking bill numbers as an IN list.
                case "Woolorder":
                    // PayMoneyAccount is the name of the account on a usedtype '2' row of the same
                    // bill, leaving out one fixed account id. isnull turns no match into ''. The
                    // unit id is found by matching the unit name in Belrator_Units to ptype.unit1.
                    strSql.Append("    select abs(bdtil.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential,a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size,  a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' order by c.dlyorder ),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    strSql.Append(" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,  ");
                    strSql.Append("  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price, ");
                    strSql.Append("  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000)) END as Total, ");
                    // Here the discount is made positive before formatting, unlike the other
                    // families.
                    strSql.Append("  CASE WHEN Cast( abs(a.Discount/100) as int)= abs(a.Discount/100) THEN Cast(Cast(abs(a.Discount/100)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS Discount, ");
                    // DiscountPrice is read from the stored column rather than computed from price
                    // and discount.
                    strSql.Append("  CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,");
                    strSql.Append("  CASE WHEN Cast( abs(bdtil.discounttotal)  as int)= abs(bdtil.discounttotal)  THEN Cast(Cast( abs(bdtil.discounttotal)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.discounttotal)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal, ");
                    // Remark carries the already-processed quantity. When unit is at least 1 and
                    // the rate is positive, toqty is divided by UnitRate, so toqty 24 at rate 12
                    // gives 2.00. Otherwise 24 gives 24.00. A null rate counts as 0 through
                    // isnull.
                    strSql.Append(" '' AS Retailprice,   case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 THEN  ");
                    strSql.Append("   CAST(ABS(bdtil.toqty) /    a.UnitRate as decimal(18,2))  else  CAST( ABS(bdtil.toqty) as decimal(18,2)) END Remark, ");
                    strSql.Append("  case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 THEN  ");
                    // BarCode carries the outstanding quantity. With a rate the whole difference
                    // is divided by it. For qty 36, toqty 24 and rate 12 this gives
                    // (36 - 24) / 12 = 1.00. Without a rate it gives 36 - 24 = 12.00.
                    strSql.Append("   CAST((ABS(bdtil.qty)-ABS(bdtil.toqty))  /    a.UnitRate as decimal(18,2)) else  CAST(ABS(bdtil.qty)-ABS(bdtil.toqty) as decimal(18,2))  END BarCode ");
                    // The colour comes from the order line, while the size comes from the detail
                    // row. With no detail row, size and detail-based columns are null but the line
                    // still appears.
                    strSql.Append(" from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID  left join Stock  s on s.typeid =a.ktypeid ,  ");
                    // The unit is matched by name: a ptype with unit1 equal to a Belrator_Units
                    // FullName gets that row's UnitID_, or null when none match.
                    strSql.Append("  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    strSql.Append("  where a.ptypeid=b.typeId   ");
                    // vchtype also feeds the PayMoneyAccount subquery, so both must agree on the
                    // same BillTypeID.
                    strSql.Append("  and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'  ");
                    // Grouping on every selected source column merges rows that the joins would
                    // otherwise duplicate.
                    strSql.Append("    group by   bdtil.BargainTotal ,  a.[Convert] , ");
                    strSql.Append("   a.ptypeid,bdtil.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    strSql.Append(" ,s.fullname,bdtil.Qty,bdtil.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    // The order is fixed to dlyorder, and sortCondition is not used in this case.
                    strSql.Append("  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name,a.Qty     order by a.dlyorder    ");
                    break;
                default:
                    // An unknown IsBusiness leaves only a space as the query text, and that text
                    // is still passed on for execution.
                    strSql.Append(" ");
                    break;
            }

            // getDbHelper picks the helper for the account set named by DbName. Its sql_table
            // receives the query text and the empty table, and its return value becomes the
            // result.
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            // The returned rows follow whichever query shape was built, so callers must expect
            // different column sets for different bill types.
            return dt;
        }
        #endregion
    }


}
