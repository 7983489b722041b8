using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// Book stock for a clothing stock-take.
    /// </summary>
    public class GetStockPDState
    {
        /// <summary>
        /// Book stock of the warehouse at Time by product, colour and size: today's stock
        /// (GoodsStocks, Goodsstockdetail) less what posted bills dated after Time moved.
        /// </summary>
        public DataTable StockPDState(string DbName, string EditionName, string KTypeID_, string Time)
        {
            string sql = "select t.PTypeID_,p.FullName PTypeName,p.UserCode PTypeCode,t.ColorID,c.Name ColorName,t.SizeID,s.Name SizeName,cast(sum(t.Qty) as decimal(18,2)) Qty from ("
                + "select g.PtypeId PTypeID_,d.ColorID,d.SizeID,d.Qty from GoodsStocks g inner join Goodsstockdetail d on d.OrderId=g.OrderId where g.KtypeId=@KTypeID"
                + " union all select b.PtypeId,d.ColorID,d.SizeID,-d.Qty from Dlyndx a inner join DlyData b on a.Vchcode=b.Vchcode"
                + " inner join DlyDataDetail d on d.Vchcode=b.Vchcode and d.DlyOrder=b.DlyOrder where a.Draft='2' and b.KtypeId=@KTypeID and a.[Date]>@Time"
                + ") t left join PType p on p.TypeID=t.PTypeID_ left join Color c on c.ColorID=t.ColorID left join Size s on s.SizeId=t.SizeID"
                + " group by t.PTypeID_,p.FullName,p.UserCode,t.ColorID,c.Name,t.SizeID,s.Name having sum(t.Qty)<>0 order by p.UserCode,t.ColorID,t.SizeID";
            return DbQuery.Query(DbName, sql, DbQuery.Param("@KTypeID", KTypeID_), DbQuery.Param("@Time", Time));
        }
    }
}
