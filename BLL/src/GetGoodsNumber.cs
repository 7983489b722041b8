using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Batches (goods numbers) of a product in a warehouse, as the edition reports them, and the
    /// posted bills that moved a batch.
    /// </summary>
    public class GetGoodsNumber
    {
        public object GetList(string DbName, string EditionName, string KTypeID_, string PTypeID_)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockGoodsNumber(DbName, KTypeID_, PTypeID_);
        }
        /// <summary>
        /// Posted bill lines (Dlyndx Draft 2, not red-struck) of the product in the warehouse whose
        /// batch starts with JobNumber, dated BeginDate to EndDate (either may be blank), in date
        /// order, within the user's product and warehouse rights.
        /// </summary>
        public DataTable GetListTrack(string DbName, string EditionName, string KTypeID_, string PTypeID_, string JobNumber, string BeginDate, string EndDate, string LoginID)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@LoginID", LoginID) };
            string sql = "select a.[Date] BillDate,a.Number BillCode,a.Vchtype BillTypeID,v.name BillName,b.PtypeId PTypeID_,p.FullName PTypeName,b.KtypeId KTypeID_,k.FullName KTypeName,"
                + "c.GoodsNumber,c.ProduceDate,c.ValidDate,sum(c.Qty) Qty"
                + " from Dlyndx a inner join DlyData b on a.Vchcode=b.Vchcode inner join DlyDataDetail c on c.Vchcode=b.Vchcode and c.DlyOrder=b.DlyOrder"
                + " left join PType p on p.TypeID=b.PtypeId left join Stock k on k.TypeID=b.KtypeId left join Vchtype v on v.Vchtype=a.Vchtype"
                + " where a.Draft='2' and a.RedOld='F' and isnull(c.GoodsNumber,'')<>''"
                + DbQuery.Prefix("b.KtypeId", "@K", KTypeID_, parameters) + DbQuery.Prefix("b.PtypeId", "@P", PTypeID_, parameters)
                + DbQuery.Prefix("c.GoodsNumber", "@G", JobNumber, parameters) + DbQuery.Rights("b.PtypeId", "b.KtypeId");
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
            sql += " group by a.[Date],a.Number,a.Vchtype,v.name,b.PtypeId,p.FullName,b.KtypeId,k.FullName,c.GoodsNumber,c.ProduceDate,c.ValidDate order by a.[Date],a.Number";
            return DbQuery.Query(DbName, sql, parameters.ToArray());
        }
    }
}
