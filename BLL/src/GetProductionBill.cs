using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Production bills: the bills (Dlyndx) of the type the edition stores its production bill
    /// (SCZZBill) under, with their lines from DlyData (posted) or BakDly (drafts). An edition that
    /// has no production bill type has none to list.
    /// </summary>
    public class GetProductionBill
    {
        private const string Lines = "(select Vchcode,DlyOrder,PtypeId,KtypeId,UsedType,Qty,Price,Total,Comment from DlyData"
            + " union all select Vchcode,DlyOrder,PtypeId,KtypeId,UsedType,Qty,Price,Total,Comment from BakDly)";

        /// <summary>
        /// The edition's production bills, newest first, one page of CountNub: dated BeginDate to
        /// EndDate and with a number containing BillCode and a comment containing Comment (each
        /// when given), having a line within the user's rights of a product under PTypeID_ whose
        /// barcode is ScanBar (when given), and a line of a product under WTypeID_, the processed
        /// element (when given).
        /// </summary>
        public object GetWeiBTypeVisitListBll(string DbName, string EditionName, string CountNub, string LoginID, string BeginDate, string EndDate, string BillCode, string WTypeID_, string PTypeID_, string ScanBar, string Comment)
        {
            string vchtype = DBUtility.Billtype.GetBillTypeid("SCZZBill", EditionName);
            if (vchtype == "")
            {
                return new DataTable();
            }
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@Vchtype", vchtype), DbQuery.Param("@LoginID", LoginID) };
            string line = " and exists(select 1 from " + Lines + " b left join PType p on p.TypeID=b.PtypeId where b.Vchcode=a.Vchcode"
                + DbQuery.Prefix("b.PtypeId", "@P", PTypeID_, parameters) + DbQuery.Rights("b.PtypeId", "b.KtypeId");
            if (!string.IsNullOrEmpty(ScanBar))
            {
                line += " and p.BarCode=@ScanBar";
                parameters.Add(DbQuery.Param("@ScanBar", ScanBar));
            }
            string sql = "select a.Vchcode BillID,a.Vchtype BillTypeID,v.name BillName,a.Number BillCode,CONVERT(varchar(10),a.[Date],121) BillDate,a.Draft,"
                + "a.BtypeId BTypeID_,c.FullName BTypeName,a.EtypeId ETypeID_,e.FullName ETypeName,a.KtypeId KTypeID_,k.FullName KTypeName,a.Qty SumQty,a.Total SumTotal,"
                + "ISNULL(a.Summary,'') Explain,ISNULL(a.Comment,'') Comment"
                + " from Dlyndx a left join Vchtype v on v.Vchtype=a.Vchtype left join btype c on c.TypeID=a.BtypeId left join employee e on e.TypeID=a.EtypeId left join Stock k on k.TypeID=a.KtypeId"
                + " where a.Vchtype=@Vchtype and a.RedOld='F'" + line + ")";
            string element = DbQuery.Prefix("w.PtypeId", "@W", WTypeID_, parameters);
            if (element != "")
            {
                sql += " and exists(select 1 from " + Lines + " w where w.Vchcode=a.Vchcode" + element + ")";
            }
            if (!string.IsNullOrEmpty(BeginDate))
            {
                sql += " and a.[Date]>=@BeginDate";
                parameters.Add(DbQuery.Param("@BeginDate", BeginDate));
            }
            if (!string.IsNullOrEmpty(EndDate))
            {
                sql += " and a.[Date]<=@EndDate";
                parameters.Add(DbQuery.Param("@EndDate", EndDate));
            }
            if (!string.IsNullOrEmpty(BillCode))
            {
                sql += " and a.Number like '%'+@BillCode+'%'";
                parameters.Add(DbQuery.Param("@BillCode", BillCode));
            }
            if (!string.IsNullOrEmpty(Comment))
            {
                sql += " and a.Comment like '%'+@Comment+'%'";
                parameters.Add(DbQuery.Param("@Comment", Comment));
            }
            sql += " order by a.[Date] desc,a.Vchcode desc";
            return PageData.Page(DbQuery.Query(DbName, sql, parameters.ToArray()), CountNub);
        }

        /// <summary>
        /// The lines of the production bill BillID that the user may see, in line order.
        /// </summary>
        public object GetProductionBillDetailBll(string DbName, string EditionName, string LoginID, string BillID)
        {
            string vchtype = DBUtility.Billtype.GetBillTypeid("SCZZBill", EditionName);
            if (vchtype == "")
            {
                return new DataTable();
            }
            string sql = "select b.Vchcode BillID,b.DlyOrder,b.UsedType,b.PtypeId PTypeID_,p.UserCode PTypeCode,p.FullName PTypeName,p.Standard PStandard,p.Type PType,p.BarCode,p.Unit1 Unit,"
                + "b.KtypeId KTypeID_,k.FullName KTypeName,b.Qty,b.Price,b.Total,ISNULL(b.Comment,'') Comment"
                + " from Dlyndx a inner join " + Lines + " b on b.Vchcode=a.Vchcode left join PType p on p.TypeID=b.PtypeId left join Stock k on k.TypeID=b.KtypeId"
                + " where a.Vchcode=@BillID and a.Vchtype=@Vchtype" + DbQuery.Rights("b.PtypeId", "b.KtypeId") + " order by b.DlyOrder";
            return DbQuery.Query(DbName, sql, DbQuery.Param("@BillID", BillID), DbQuery.Param("@Vchtype", vchtype), DbQuery.Param("@LoginID", LoginID));
        }
    }
}
