using System;
using System.Linq;
using System.Text;
using System.Data;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 业务查询/看过账单据明细
        /// </summary>
        public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            // Single quotes are doubled because both values are pasted into SQL literals below.
            // For Woolorder, QuoteBillNumberList relies on this escaping having already been done.
            if (BillNumberID != null)
            {
                BillNumberID = BillNumberID.Replace("'", "''");
            }
            if (BillTypeID != null)
            {
                BillTypeID = BillTypeID.Replace("'", "''");
            }

            StringBuilder sbPrintStringByNumber = new StringBuilder();
            string PaiXuString = "";
            // Only SortID 1 to 4 add an ORDER BY. The computed SumQty or SumTotal text is cast
            // back to decimal so that ordering is numeric rather than by text. Any other value,
            // including null, leaves the order unspecified.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")//排序
                {
                    PaiXuString = " order by cast(SumQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    PaiXuString = " order by cast(SumQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    PaiXuString = " order by cast(SumTotal as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    PaiXuString = " order by cast(SumTotal as DECIMAL(20,8)) asc  ";
                }
            }
            //取得账单回款信息 及付款信息
            string UserTypeString = "  (UsedType=1 Or UsedType=2)  and ";
            if (BillTypeID == "36")//如果是代客户收款之类的单，回款账户即为付款账户，两个账户金额一样
            {
                UserTypeString = " UsedType='2' and ";
            }
            string TableName = "";
            // Woolprocess bills read their account lines from dlya; every other mode reads BakDly.
            if (IsBusiness == "Woolprocess")
            {
                TableName = "dlya";
            }
            else
            {
                TableName = "BakDly";
            }
            // Accounts 0000100001 and 000030000200004 are left out of the payment list. DISTINCT
            // merges lines that share the same account and absolute total.
            string SQLPayAccount = string.Format("SELECT  DISTINCT a.AtypeId,ABS(Cast(a.Total as decimal(20,8))) Total,b.FullName FROM " + TableName + " a LEFT JOIN dbo.Atype b on a.AtypeId=b.TypeID  AND  a.Vchcode='{0}' WHERE   " + UserTypeString + "  b.TypeID!='0000100001'  AND AtypeId<>'000030000200004' ", BillNumberID);
            DataTable tablePayAccount = new DataTable();
            tablePayAccount = SQLDBManger.getDbHelper(DbName).sql_table(SQLPayAccount, tablePayAccount);
            //回款账户以及回款账户合计合并成字符串
            string paymoneyaccount = string.Empty;
            string atyeptotal = string.Empty;
            string fullname = string.Empty;
            // Each of the three lists gets a trailing comma and they stay aligned by position; for
            // example, accounts A and B give "A,B,". Names have their quotes doubled because the
            // strings are embedded as SQL literals in the header query.
            if (tablePayAccount.Rows.Count > 0)
            {
                for (int i = 0; i < tablePayAccount.Rows.Count; i++)
                {
                    paymoneyaccount += tablePayAccount.Rows[i]["AtypeId"].ToString() + ",";
                    atyeptotal += tablePayAccount.Rows[i]["Total"].ToString() + ",";
                    fullname += tablePayAccount.Rows[i]["fullname"].ToString().Replace("'", "''") + ",";
                }
            }
            switch (IsBusiness)
            {
                #region 销售草稿
                // Wooldraft reads draft '1' headers and Woolprocess reads draft '2'. Both also
                // require RedWord 'F' and a VchType equal to BillTypeID.
                case "Wooldraft":
                    //零售单
                    if (BillTypeID == "11")
                    {
                        sbPrintStringByNumber.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        // SumTotal is Preferential plus Total; for example, Total 90 and
                        // Preferential 10 give 100. Every amount passes through decimal(20,8) to
                        // text on both CASE branches, so 100 comes back as 100.00000000.
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a    LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    //账单查看/采购、批发、调拨类
                    else if (BillTypeID == "12")//批发退货单
                    {
                        // Type 12 keeps the sign of qty in SumQty, while the other branches use
                        // abs.
                        sbPrintStringByNumber.Append(" select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a    LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")//采购单 、采购退货单
                    {
                        // For types 17 and 24, kTypeID_/KTypeName come from ktypeid2 and
                        // kTypeID2_/KTypeName2 come from ktypeid. The transfer query below maps
                        // them the other way round.
                        sbPrintStringByNumber.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append("  left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    else //调拨
                    {
                        // Any BillTypeID other than 11, 12, 17 or 24 falls into this transfer
                        // query.
                        sbPrintStringByNumber.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    break;
                #endregion
                #region 销售加工零售草稿
                case "Woolprocess":
                    //零售单
                    if (BillTypeID == "11")
                    {
                        // Same columns as the Wooldraft retail query, but only draft '2' rows
                        // match.
                        sbPrintStringByNumber.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID  left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    else if (BillTypeID == "12")//批发退货单
                    {
                        // Unlike in Wooldraft, type 12 here also returns the second-stock columns
                        // from ktypeid2.
                        sbPrintStringByNumber.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")//采购单 、采购退货单
                    {
                        // d2 (ktypeid2) supplies kTypeID_ and d (ktypeid) supplies kTypeID2_. This
                        // gives the same mapping as the Wooldraft purchase query.
                        sbPrintStringByNumber.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,d2.TypeID kTypeID_,d2.FullName KTypeName,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    else//调拨单
                    {
                        sbPrintStringByNumber.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + paymoneyaccount + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + fullname + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        sbPrintStringByNumber.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        sbPrintStringByNumber.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        sbPrintStringByNumber.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        sbPrintStringByNumber.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        sbPrintStringByNumber.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        sbPrintStringByNumber.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        sbPrintStringByNumber.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + PaiXuString);
                    }
                    break;

                #endregion
                #region 单据查询/订单草稿
                case "Woolorder":
                    // BillNumberID may hold several comma-separated bill codes here. The quoted
                    // list feeds every IN clause below, while the BillID column still echoes the
                    // raw text.
                    string BillNumberList = QuoteBillNumberList(BillNumberID);
                    sbPrintStringByNumber.Append("    select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.todate,  a.BranchId STypeID,branch.Name STypeName,a.Vchcode BillID,a.VchType BillType, a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_,e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    // For VchType 211 the two stock pairs swap: kTypeID_ comes from KtypeId2 and
                    // kTypeID2_ from KtypeId.
                    sbPrintStringByNumber.Append("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    sbPrintStringByNumber.Append("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    sbPrintStringByNumber.Append(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    sbPrintStringByNumber.Append(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                    // The payment account is the first usedtype 2 line in BakDly by DlyOrder. It
                    // is null when there is no such line.
                    sbPrintStringByNumber.Append(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' order by c.DlyOrder ) as PayMoneyAccount,  ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");

                    sbPrintStringByNumber.Append("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                    sbPrintStringByNumber.Append("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                    sbPrintStringByNumber.Append("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                    // BillTotal is abs(g.Total) minus abs(h.YouHui); for example, a total of -500
                    // and a YouHui of 20 give 480.
                    sbPrintStringByNumber.Append("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                    sbPrintStringByNumber.Append("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");
                    sbPrintStringByNumber.Append("  from DlyNdxOrder a  left join Branch on Branch.BranchID=a.BranchId   ");
                    sbPrintStringByNumber.Append("  left join Department e on a.Dtypeid=e.typeid     ");
                    sbPrintStringByNumber.Append("  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");
                    sbPrintStringByNumber.Append("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                    sbPrintStringByNumber.Append("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId ,  ");
                    // g and h are one-row aggregates joined to every header row. With several bill
                    // codes, each header carries totals summed across all of them. h only counts
                    // lines on account 0000100001; when there are none, YouHui is null, so
                    // FreeTotal and BillTotal are null too.
                    sbPrintStringByNumber.Append("   (select SUM(Qty) AS qty, SUM(Total) AS Total FROM     ");
                    sbPrintStringByNumber.Append("  BakDlyOrder      ");
                    sbPrintStringByNumber.Append("   where Vchcode in(" + BillNumberList + ")) g,    ");
                    sbPrintStringByNumber.Append("  (select -SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberList + ")) h,   ");
                    sbPrintStringByNumber.Append("  (select SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                    sbPrintStringByNumber.Append("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberList + ") ) i    ");
                    sbPrintStringByNumber.Append("  where       ");
                    sbPrintStringByNumber.Append("  a.vchcode in(" + BillNumberList + ")  and vchtype='" + BillTypeID + "'   " + PaiXuString);
                    break;
                #endregion
                // Any other IsBusiness value runs a query text of a single space.
                default:
                    sbPrintStringByNumber.Append(" ");
                    break;
            }

            DataTable table = new DataTable();
            table = SQLDBManger.getDbHelper(DbName).sql_table(sbPrintStringByNumber.ToString(), table);
            return table;

        }

        /// <summary>
        /// 将逗号分隔的单据编号转换为带引号的列表(单引号已转义)
        /// </summary>
        private static string QuoteBillNumberList(string billNumbers)
        {
            // A null input gives one empty literal, so the IN clause still parses. The input is
            // expected to have its quotes doubled already, since this method adds no escaping.
            // Example: "A, B" becomes 'A','B', and an empty entry such as the one in "A,,B"
            // becomes ''.
            if (billNumbers == null)
            {
                return "''";
            }
            return string.Join(",", billNumbers.Split(',').Select(v => "'" + v.Trim() + "'").ToArray());
        }
    }
}
