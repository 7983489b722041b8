/*
 * Builds and runs the SQL that returns header rows of bills, with the source tables chosen by the
 * IsBusiness state string and the column layout chosen by BillTypeID. For the draft and audited
 * states, a first query collects the bill's account lines into three comma-joined strings. The
 * second query then repeats those strings as literal columns on every row. Draft and order queries
 * match bill codes through an IN list built by ToSqlInList, while audited queries compare against
 * the whole BillNumberID text. SortID can append an ORDER BY on the text columns SumQty or
 * SumTotal, and every query runs through the helper that getDbHelper returns for DbName.
 */
using System;
using System.Text;
using System.Data;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 电话滚动提醒数据库层FZSIIV80
    /// </summary>
    internal partial class FZSIIV80 : FZSIIV30
    {
        /// <summary>
        /// 获得审核业务单据详细信息
        /// </summary>
        /// <param name="DbName">连接到的数据库名</param>
        /// <param name="SortID">1为数量从大到小，2为数量从小到大，3为金额从大到小，4为金额从小到大</param>
        /// <param name="IsBusiness">判断单据是草稿类型还是审核后类型</param>
        /// <param name="BillTypeID">单据类型</param>
        /// <param name="BillNumberID">单据编号</param>
        /// <returns>返回单据详细列表</returns>
        public override DataTable GetBusinessBillReport(string DbName,string SortID,string IsBusiness,string BillTypeID,string BillNumberID)
        {
            // Holds the main query. Each state and type branch below appends one complete
            // statement to it, and the switch lets only one branch run per call.
            StringBuilder strSql = new StringBuilder();

            // Both identifiers pass through EscapeSqlLiteral before any use, because every later
            // query embeds them inside single-quoted literals. The escaped BillNumberID is also
            // the text that ToSqlInList splits on commas.
            BillTypeID = EscapeSqlLiteral(BillTypeID);
            BillNumberID = EscapeSqlLiteral(BillNumberID);
            // With BillNumberID "V1,V2" this gives 'V1','V2', which the draft and order queries
            // use as an IN list; a single code gives one quoted item.
            string BillNumberList = ToSqlInList(BillNumberID);

            // Blank by default: a null SortID, or any value other than 1 to 4, leaves the rows in
            // whatever order the database returns them.
            string OrderByType = "  ";

            if (SortID!= null)
            {
                // SortID is already a string, so only the Trim matters here; " 2 " still selects
                // the ascending quantity order.
                if (SortID.ToString().Trim()== "1")
                {
                    // SumQty and SumTotal come back as varchar, so they are cast to DECIMAL(20,8)
                    // for a numeric order; sorted as text, "9.00000000" would come after
                    // "10.00000000" in ascending order.
                    OrderByType = " order by cast(SumQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    OrderByType = " order by cast(SumQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    // The amount sorts use SumTotal, which is Preferential plus Total in the draft
                    // and audited queries and the absolute summed line total in the order query.
                    OrderByType = " order by cast(SumTotal as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    OrderByType = " order by cast(SumTotal as DECIMAL(20,8)) asc  ";
                }
            }

            // BZ holds the line table that the account query reads: BakDly for drafts and DlyA for
            // audited bills. It stays empty for every other state, and that skips the account
            // query.
            string BZ = "";
            //为草稿
            if (IsBusiness == "Wooldraft")
            {
                BZ = " BakDly ";
            }
            //已审核
            else if (IsBusiness == "Woolprocess")
            {
                BZ = " DlyA ";
            }

            // Default line filter for the account query keeps UsedType 1 and 2 lines. The trailing
            // "and" lets it sit directly before the remaining conditions.
            string UsedType = " (UsedType=1 Or UsedType=2)  and ";

            // Bill type 36 narrows the account query to UsedType 2 lines only.
            if (BillTypeID == "36")
            {
                UsedType = " UsedType='2' and ";
            }

            // Lists the distinct accounts on the bill with their absolute line totals and full
            // names. The Vchcode test is part of the LEFT JOIN condition, so lines from other
            // bills get no Atype match. The WHERE test on b.TypeID is not true for their null b
            // columns, so those lines are dropped. Zero totals and the listed fixed account IDs
            // are excluded. Only BZ and UsedType are concatenated into the format string;
            // BillNumberID enters through {0}.
            string SQL = string.Format("SELECT  DISTINCT a.AtypeId,Cast(ABS(a.Total) as decimal(20,8)) Total,b.FullName FROM " + BZ + " a LEFT JOIN dbo.Atype b on a.AtypeId=b.TypeID  AND  a.Vchcode='{0}' WHERE  " + UsedType + " b.TypeID!='0000100001' and a.AtypeId<>'0000200001' and a.Total<>'0' AND AtypeId<>'0000100005' AND AtypeId<>'0000300001'  AND AtypeId<>'0000400001'  AND AtypeId<>'000030000200004' ", BillNumberID);

            // Starts empty so that, when the query is skipped, the loop below finds no rows.
            DataTable dt = new DataTable();
            // Woolorder and unknown states have an empty BZ, so no account query runs and the
            // three lists below remain empty strings.
            if (BZ.Length > 0)
                dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(SQL.ToString(), dt);

            // Each list gets one item per account row, each followed by a comma, so two rows give
            // "A1,A2," with a trailing comma. The three lists stay aligned by position: item n of
            // each describes the same row.
            string PayMoneyAccount = string.Empty;
            string atyeptotal = string.Empty;
            string FullName = string.Empty;

            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each item is escaped because the finished lists are placed inside
                    // single-quoted literal columns of the main query.
                    PayMoneyAccount = PayMoneyAccount + EscapeSqlLiteral(dt.Rows[i]["AtypeId"].ToString()) + ",";
                    atyeptotal = atyeptotal + EscapeSqlLiteral(dt.Rows[i]["Total"].ToString()) + ",";
                    FullName = FullName + EscapeSqlLiteral(dt.Rows[i]["fullname"].ToString()) + ",";
                }
            }

            // Chooses the main statement. Wooldraft reads draft bills (draft ='1') from Dlyndx,
            // Woolprocess reads audited bills (draft ='2') from Dlyndx, and Woolorder reads
            // DlyNdxOrder. In the first two states, BillTypeID then picks the stock column layout.
            switch (IsBusiness)
            {
                case "Wooldraft"://为草稿
                    // All draft variants share the same amount columns and the kk join on BakDly.
                    // They differ in the sign of the quantity and in which stock columns they
                    // return.
                    switch (BillTypeID)
                    {
                        // Retail layout selects no BillType, second-stock or kk.atyeptotal
                        // columns, only the main stock taken from ktypeid.
                        case "11"://零售单
                            // The three account lists, BillTypeID and BillNumberID are returned as
                            // constant columns, so every row carries the same values whichever
                            // bill it belongs to.
                            strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + PayMoneyAccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + FullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                            // BillDate uses style 121 cut to varchar(10), which keeps only the
                            // year-month-day part of the date.
                            strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                            // Both CASE arms produce decimal(20,8) text, so an absolute quantity
                            // of 3 becomes "3.00000000" and -2.5 becomes "2.50000000".
                            strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,  ");
                            // SumTotal is the amount before discount. With Preferential 10 and
                            // Total 90 it gives "100.00000000", while BillTotal shows 90 alone and
                            // FreeTotal shows 10.
                            strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                            strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                            strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,  ");
                            // ReTotal is a.AtypeTotal, formatted the same way as the other
                            // amounts.
                            strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))  ");
                            strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal   ");
                            // Every lookup is a LEFT JOIN, so a bill with no matching branch,
                            // department, unit, stock or employee still appears. The ISNULL
                            // columns fall back to an empty string in that case.
                            strSql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                            strSql.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                            // kk lists, per bill, the distinct UsedType 2 lines of BakDly with
                            // their account code and name. A bill with two such lines matches two
                            // kk rows and therefore appears twice in the result.
                            strSql.Append("  left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                            strSql.Append("  UsedType='2')gg ");
                            // "UserCode is not null" sits in the join condition, so a line whose
                            // account has no UserCode is kept with null UserCode and FullName
                            // instead of being dropped.
                            strSql.Append(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                            strSql.Append("  on kk.Vchcode=a.Vchcode");
                            // Draft bills are matched against the whole IN list and must have
                            // draft ='1', RedWord 'F' and the requested VchType. OrderByType,
                            // which may be blank, is appended last.
                            strSql.Append(" where a.vchcode in(" + BillNumberList + ")  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByType);
                            break;
                        // Wholesale layout adds BillType and the second stock from ktypeid2,
                        // returned as kTypeID2_ and KTypeName2.
                        case "12"://批发单
                            strSql.Append(" select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + PayMoneyAccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + FullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                            strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                            // Unlike the other draft layouts, this one keeps the sign of the
                            // quantity, so -4 is returned as "-4.00000000".
                            strSql.Append(" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                            strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                            strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,  ");
                            strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))  ");
                            strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal   ");
                            strSql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                            strSql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                            strSql.Append("  left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                            strSql.Append("  UsedType='2')gg ");
                            strSql.Append(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                            strSql.Append("  on kk.Vchcode=a.Vchcode");
                            strSql.Append(" where a.vchcode in(" + BillNumberList + ")  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByType);
                            break;
                        // Return bills share one layout in which the two stock joins are swapped:
                        // d2 reads ktypeid and d reads ktypeid2. As a result, kTypeID_ and
                        // KTypeName report ktypeid2, and kTypeID2_ reports ktypeid.
                        case "17"://采购退货单
                        case "24"://销售退货单
                            strSql.Append(" select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + PayMoneyAccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + FullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                            strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                            strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                            strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                            strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,  ");
                            strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))  ");
                            strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal   ");
                            strSql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                            strSql.Append("  left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                            strSql.Append("  left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                            strSql.Append("  UsedType='2')gg ");
                            strSql.Append(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                            strSql.Append("  on kk.Vchcode=a.Vchcode");
                            strSql.Append(" where a.vchcode in(" + BillNumberList + ")  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByType);
                            break;
                        // Any other draft type uses the wholesale joins (d2 on ktypeid2, d on
                        // ktypeid) but returns the absolute quantity.
                        default:
                            strSql.Append(" select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + PayMoneyAccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + FullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                            strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                            strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                            strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                            strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,  ");
                            strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))  ");
                            strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal   ");
                            strSql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                            strSql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                            strSql.Append("  left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                            strSql.Append("  UsedType='2')gg ");
                            strSql.Append(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                            strSql.Append("  on kk.Vchcode=a.Vchcode");
                            strSql.Append(" where a.vchcode in(" + BillNumberList + ")  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByType);
                            break;
                    }
                    break;
                // Audited variants build kk from DlyA instead of BakDly and require draft ='2'.
                case "Woolprocess"://已审核
                    switch (BillTypeID)
                    {
                        // Same retail layout as for drafts, except that it also selects
                        // kk.atyeptotal.
                        case "11"://零售单
                            strSql.Append(" select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + PayMoneyAccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + FullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                            strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                            strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                            strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                            strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,  ");
                            strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))  ");
                            strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal   ");
                            strSql.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID  left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                            strSql.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid ");
                            // kk is built here from DlyA UsedType 2 lines rather than from BakDly,
                            // with the same grouping as in the draft queries.
                            strSql.Append("   left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  DlyA where ");
                            strSql.Append("   UsedType='2')gg ");
                            strSql.Append("  left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk   ");
                            strSql.Append("  on kk.Vchcode=a.Vchcode ");
                            // In this state vchcode is compared with the whole escaped
                            // BillNumberID rather than with the IN list.
                            strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByType);

                            break;
                        // Return bills keep the usual joins (d2 on ktypeid2, d on ktypeid) but
                        // swap the aliases. kTypeID_ and KTypeName therefore come from ktypeid2,
                        // while kTypeID2_ and KTypeName2 come from ktypeid.
                        case "17"://采购退货单
                        case "24"://销售退货单

                            strSql.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID, d2.TypeID kTypeID_,d2.FullName KTypeName,'" + PayMoneyAccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + FullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                            strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                            strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,  ");
                            // In this layout a whole-number SumTotal is formatted as
                            // decimal(18,2), so 150 becomes "150.00". A value of 150.5 takes the
                            // other arm and becomes "150.50000000".
                            strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(18,2)) as varchar(20))  ");
                            strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                            strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,  ");
                            strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))  ");
                            strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal   ");
                            strSql.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                            strSql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid ");
                            strSql.Append("   left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  DlyA where ");
                            strSql.Append("   UsedType='2')gg ");
                            strSql.Append("  left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk   ");
                            strSql.Append("  on kk.Vchcode=a.Vchcode ");
                            strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByType);
                            break;
                        // Any other audited type returns ktypeid2 as kTypeID2_ and ktypeid as
                        // kTypeID_, with the same two-decimal SumTotal for whole amounts.
                        default:
                            strSql.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID, d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + PayMoneyAccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + FullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                            strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                            strSql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(18,2)) as varchar(20))  ");
                            strSql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,  ");
                            strSql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                            strSql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,  ");
                            strSql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))  ");
                            strSql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal   ");
                            strSql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                            strSql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid ");
                            strSql.Append("   left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  DlyA where ");
                            strSql.Append("   UsedType='2')gg ");
                            strSql.Append("  left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk   ");
                            strSql.Append("  on kk.Vchcode=a.Vchcode ");
                            strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByType);
                            break;
                    }
                    break;
                // Order bills take their header from DlyNdxOrder and their totals from aggregated
                // BakDlyOrder lines instead of Dlyndx columns. The account lists built above are
                // not used in this branch.
                case "Woolorder"://未审核
                    // BillID here is each row's own Vchcode, whereas the other states echo the
                    // BillNumberID argument.
                    strSql.Append("    select  '" + BillTypeID + "' BillTypeID,a.todate,  a.BranchId STypeID,branch.Name STypeName,a.Vchcode BillID,a.VchType BillType, a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_,e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    // For VchType 211 the two stock roles are swapped. kTypeID_ and KTypeName come
                    // from ktypeid2 (via s2), and kTypeID2_ and KTypeName2 come from ktypeid (via
                    // d). Every other type reports ktypeid first.
                    strSql.Append("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    strSql.Append("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    strSql.Append(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    strSql.Append(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                    // PayMoneyAccount is the account of the first UsedType 2 line of the same bill.
                    // If there is none, PayMoneyAccount is null.
                    strSql.Append(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' order by c.dlyorder ) as PayMoneyAccount,  ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,    ");

                    // g holds the summed quantity and total of all of the order's lines. The
                    // absolute value is taken, so a summed quantity of -6 shows as "6.00000000".
                    strSql.Append("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    strSql.Append("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                    // FreeTotal is the absolute YouHui from h. An order with no lines on that
                    // account has no h row, so its FreeTotal and BillTotal come out null.
                    strSql.Append("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    // BillTotal is the absolute line total minus the absolute discount: with a
                    // Total of -500 and a YouHui of 20 it gives "480.00000000". ReTotal, below,
                    // repeats the SumTotal value.
                    strSql.Append("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    strSql.Append("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal    ");

                    // Each lookup is a LEFT JOIN, so orders with no matching branch, department,
                    // employee, unit or stock still appear.
                    strSql.Append("  from DlyNdxOrder a  left join Branch on Branch.BranchID=a.BranchId  ");
                    strSql.Append("  left join Department e on a.Dtypeid=e.typeid    ");
                    // s2 and d2 both join ktypeid2, and e2 and f2 both join InputNo; CheckName
                    // comes from e2.
                    strSql.Append("  left join employee b on a.etypeid=b.typeId   left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo ");
                    strSql.Append("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo  ");
                    strSql.Append("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId left join ");

                    // g, h and i are limited to the same IN list as the outer WHERE, so each
                    // aggregates only the requested orders, producing one row per Vchcode.
                    strSql.Append("   (select Vchcode,SUM(Qty) AS qty, SUM(Total) AS Total FROM    ");
                    strSql.Append("  BakDlyOrder     ");
                    // Because g is a LEFT JOIN, an order with no BakDlyOrder lines gets null
                    // SumQty and SumTotal.
                    strSql.Append("   where Vchcode in(" + BillNumberList + ")  GROUP BY Vchcode ) g ON g.Vchcode=a.Vchcode LEFT JOIN   ");
                    // h sums qty*(1-Discount) over the lines on account 0000100001 and negates the
                    // result. One line with qty 200 and Discount 0.9 gives -20, which FreeTotal
                    // then shows as 20.
                    strSql.Append("  (select Vchcode,-SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberList + ")  GROUP BY Vchcode ) h ON  h.Vchcode=a.Vchcode  ");
                    strSql.Append("  left join (select  Vchcode,SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder   ");
                    strSql.Append("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberList + ")  GROUP BY Vchcode ) i   ON i.Vchcode=a.Vchcode");
                    strSql.Append("  where      ");
                    // Order bills are filtered only by code list and VchType; no draft or RedWord
                    // test applies to DlyNdxOrder.
                    strSql.Append("  a.vchcode in(" + BillNumberList + ")  and vchtype='" + BillTypeID + "'   " + OrderByType);
                    break;
                default:
                    // Any other IsBusiness value leaves the command text as a single space.
                    strSql.Append(" ");
                    break;
            }

            DataTable addt = new DataTable();

            // The main query runs against the same DbName as the account query. Its table, not the
            // account rows in dt, is what the caller receives.
            addt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), addt);
            return addt;
        }

        // value is a comma-separated list whose quotes are already doubled
        private static string ToSqlInList(string value)
        {
            // A null value is treated as empty, which still produces one item, so the result is
            // never an empty IN list: both null and "" give ''.
            string[] items = (value ?? string.Empty).Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is trimmed and wrapped in quotes with no further escaping, since the
                // caller passes text that is already escaped. " V1 , V2" becomes 'V1','V2', and a
                // trailing comma adds an empty '' item.
                items[i] = "'" + items[i].Trim() + "'";
            }
            // Items are joined with commas and no spaces, ready to place inside "in(...)".
            return string.Join(",", items);
        }
    }
}
