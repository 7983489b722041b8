using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Stock, balance and sales reports of the phone: the edition builds each report and the
    /// paged ones are cut to the page CountNub asks for.
    /// </summary>
    public class GetStockReport
    {
        public DataTable GetList(string EditionName, string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int Count, string LoginID, string CountNub, int NotZreo)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockReport(DbName, SortID, KTypeID_, PTypeID_, STypeID_, Count, LoginID, NotZreo), CountNub);
        }

        public DataTable GetStockARTotalReport(string EditionName, string DbName, string STypeID_, string KTypeID_, string LoginID)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockARTotalReport(DbName, STypeID_, KTypeID_, LoginID);
        }

        public DataTable GetSaleTotalReport(string EditionName, string DbName, string STypeID_, string BeginDate, string EndDate)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetSaleTotalReport(DbName, STypeID_, BeginDate, EndDate);
        }

        public DataTable GetLinearList(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int Count, string CountNub, string LoginID, string DbName, int NotZreo)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetLinearList(EditionName, SortID, KTypeID_, PTypeID_, STypeID_, Count, LoginID, DbName, NotZreo), CountNub);
        }

        /// <summary>
        /// The edition reads the user's warehouse rights itself, so no KNum is passed on.
        /// </summary>
        public DataTable GetStockAreaReport(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string CountNub, string LoginID, string DbName, string CargoID, string ColorID, string SizeID)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockAreaReport(DbName, SortID, KTypeID_, PTypeID_, STypeID_, "", LoginID, CargoID, ColorID, SizeID), CountNub);
        }
        /// <summary>
        /// The edition's receivables of the customers (page CountNub as Table0) with its totals
        /// (Table1). The editions hold one receivable list, the clothing one, so both web methods
        /// read it.
        /// </summary>
        public DataSet GetReceivableList(string EditionName, string STypeID_, string BeginDate, string EndDate, string BTypeID_, string CountNub, string DbName)
        {
            return GetReceivableListfz(EditionName, STypeID_, BeginDate, EndDate, BTypeID_, CountNub, DbName);
        }

        public DataSet GetReceivableListfz(string EditionName, string STypeID_, string BeginDate, string EndDate, string BTypeID_, string CountNub, string DbName)
        {
            DataTable dtTotal = new DataTable();
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetReceivableListfz(DbName, STypeID_, BeginDate, EndDate, BTypeID_, ref dtTotal);
            return DbQuery.Set(PageData.Page(dt, CountNub), dtTotal);
        }

        /// <summary>
        /// The payables, as GetReceivableList.
        /// </summary>
        public DataSet GetPayableListReport(string EditionName, string STypeID_, string BeginDate, string EndDate, string BTypeID_, string CountNub, string DbName)
        {
            return GetPayableListfz(EditionName, STypeID_, BeginDate, EndDate, BTypeID_, CountNub, DbName);
        }

        public DataSet GetPayableListfz(string EditionName, string STypeID_, string BeginDate, string EndDate, string BTypeID_, string CountNub, string DbName)
        {
            DataTable dtTotal = new DataTable();
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetPayableListfz(DbName, STypeID_, BeginDate, EndDate, BTypeID_, ref dtTotal);
            return DbQuery.Set(PageData.Page(dt, CountNub), dtTotal);
        }

        /// <summary>
        /// Balances of the customers; isAccessory is the BNum flag the edition reads.
        /// </summary>
        public DataTable GetBTypeAPTotalReport(string EditionName, string STypeID_, string BTypeID_, int radAccessory_, string CountNub, string LoginID, string isAccessory, string DbName, string isShowAPZero, string isShowARZero)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetBTypeAPTotalReport(DbName, STypeID_, BTypeID_, radAccessory_, CountNub, LoginID, isAccessory, isShowAPZero, isShowARZero), CountNub);
        }

        /// <summary>
        /// The edition reads the user's customer rights itself, so no BNum is passed on.
        /// </summary>
        public DataTable GetBTypeAPTotalLinerReport(string EditionName, string STypeID_, string BTypeID_, int radAccessory_, string CountNub, string LoginID, string DbName, string isShowAPZero, string isShowARZero)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetBTypeAPTotalLinerReport(DbName, STypeID_, BTypeID_, radAccessory_, LoginID, "", isShowAPZero, isShowARZero), CountNub);
        }

        /// <summary>
        /// Customers of the employee's visit plan for the day that were visited (signed in at).
        /// </summary>
        public DataTable GetXuyifang(string EditionName, string LoginID, string Date, string CountNub, string DbName)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetXuyifang(LoginID, Date, DbName), CountNub);
        }

        /// <summary>
        /// Customers of the employee's visit plan for the day that were not visited.
        /// </summary>
        public DataTable GetWeifang(string EditionName, string LoginID, string Date, string CountNub, string DbName)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetWeifang(LoginID, Date, DbName), CountNub);
        }

        /// <summary>
        /// Stock of one warehouse by product, colour and size, as the edition's stock spread
        /// reports it for the warehouse and cargo place.
        /// </summary>
        public DataTable GetStockCargoReport(string EditionName, string DbName, string KTypeID_, string CountNub, string LoginID, string CargoID)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockAreaReport(DbName, "", KTypeID_, "", "", "", LoginID, CargoID, "", ""), CountNub);
        }

        /// <summary>
        /// Stock ledger: every posted bill line (Dlyndx Draft 2, not red-struck) that moved stock
        /// between BeginDate and EndDate, incoming and outgoing apart, newest first when SortID is
        /// "1", within the user's product and warehouse rights.
        /// </summary>
        public DataTable GetStockDetailReport(string EditionName, string DbName, string SortID, string BeginDate, string EndDate, string PTypeID_, string BTypeID_, string ETypeID_, string KTypeID_, string STypeID_, string CountNub, string LoginID)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@BeginDate", BeginDate), DbQuery.Param("@EndDate", EndDate), DbQuery.Param("@LoginID", LoginID) };
            string sql = "select a.[Date] BillDate,a.Number BillCode,a.Vchtype BillTypeID,v.name BillName,b.PtypeId PTypeID_,p.FullName PTypeName,p.UserCode PTypeCode,"
                + "b.KtypeId KTypeID_,k.FullName KTypeName,bt.FullName BTypeName,e.FullName ETypeName,"
                + "case when b.Qty>0 then b.Qty else 0 end InQty,case when b.Qty<0 then -b.Qty else 0 end OutQty,b.Price,b.Total"
                + " from Dlyndx a inner join DlyData b on a.Vchcode=b.Vchcode left join PType p on p.TypeID=b.PtypeId left join Stock k on k.TypeID=b.KtypeId"
                + " left join BType bt on bt.TypeID=a.BtypeId left join Employee e on e.TypeID=a.EtypeId left join Vchtype v on v.Vchtype=a.Vchtype"
                + " where a.Draft='2' and a.RedOld='F' and b.Qty<>0 and a.[Date]>=@BeginDate and a.[Date]<=@EndDate"
                + DbQuery.Prefix("b.PtypeId", "@P", PTypeID_, parameters) + DbQuery.Prefix("a.BtypeId", "@B", BTypeID_, parameters)
                + DbQuery.Prefix("a.EtypeId", "@E", ETypeID_, parameters) + DbQuery.Prefix("b.KtypeId", "@K", KTypeID_, parameters)
                + DbQuery.Prefix("k.BranchId", "@S", STypeID_, parameters) + DbQuery.Rights("b.PtypeId", "b.KtypeId")
                + " order by a.[Date]" + (SortID == "1" ? " desc" : "") + ",a.Number";
            return PageData.Page(DbQuery.Query(DbName, sql, parameters.ToArray()), CountNub);
        }

        /// <summary>
        /// Stock spread for a dealer: stock of each warehouse and product that Belrator_DealersPRight
        /// grants the dealer LoginID, by quantity (SortID "1" most, "2" least) or else by product.
        /// </summary>
        public DataTable GetDelarsList(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string CountNub, string LoginID, string DbName)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@LoginID", LoginID) };
            string sql = "select g.KtypeId KTypeID_,s.FullName KTypeName,g.PtypeId PTypeID_,p.FullName PTypeName,p.UserCode PTypeCode,p.Unit1 Unit,"
                + "cast(sum(g.Qty) as decimal(18,2)) Qty,cast(isnull(p.RetailPrice,0) as decimal(18,2)) RetailPrice"
                + " from GoodsStocks g inner join Stock s on s.TypeID=g.KtypeId inner join PType p on p.TypeID=g.PtypeId and p.Deleted=0"
                + " inner join Belrator_DealersPRight w on w.RightID=g.PtypeId and w.Etypeid=@LoginID where 1=1"
                + DbQuery.Prefix("g.KtypeId", "@K", KTypeID_, parameters) + DbQuery.Prefix("g.PtypeId", "@P", PTypeID_, parameters)
                + DbQuery.Prefix("s.BranchId", "@S", STypeID_, parameters)
                + " group by g.KtypeId,s.FullName,g.PtypeId,p.FullName,p.UserCode,p.Unit1,p.RetailPrice having sum(g.Qty)<>0"
                + (SortID == "1" ? " order by Qty desc" : SortID == "2" ? " order by Qty" : " order by PTypeCode,KTypeID_");
            return PageData.Page(DbQuery.Query(DbName, sql, parameters.ToArray()), CountNub);
        }

        /// <summary>
        /// Virtual stock by product class: stock, plus what open purchase orders (type 7) still
        /// bring, less what open sales orders (type 8) still take. The classes are the first Count
        /// characters of the product ids under PTypeID_ ("00000": the whole tree).
        /// </summary>
        public DataTable GetXNStockReport(string EditionName, string DbName, string SortID, string STypeID_, string KTypeID_, string PTypeID_, int Count, string CountNub, string LoginID)
        {
            return PageData.Page(XNStock(DbName, SortID, STypeID_, KTypeID_, PTypeID_, Count, LoginID), CountNub);
        }

        /// <summary>
        /// Virtual stock of each warehouse and product, as GetXNStockReport counts it.
        /// </summary>
        public DataTable GetXNStockAreaReport(string EditionName, string SortID, string STypeID_, string KTypeID_, string PTypeID_, string CountNub, string LoginID, string DbName)
        {
            return PageData.Page(XNStock(DbName, SortID, STypeID_, KTypeID_, PTypeID_, 0, LoginID), CountNub);
        }

        /// <summary>
        /// Count 0 gives one row per warehouse and product; otherwise one row per product class.
        /// </summary>
        internal static string XNStockSql(string SortID, string STypeID_, string KTypeID_, string PTypeID_, int Count, List<SqlParameter> parameters)
        {
            string where = DbQuery.Prefix("x.KtypeId", "@K", KTypeID_, parameters) + DbQuery.Prefix("s.BranchId", "@S", STypeID_, parameters)
                + (PTypeID_ == "00000" ? "" : DbQuery.Prefix("x.PtypeId", "@P", PTypeID_, parameters)) + DbQuery.Rights("x.PtypeId", "x.KtypeId");
            string key = "x.PtypeId";
            string k = ",t.KTypeID_,k.FullName KTypeName";
            if (Count > 0)
            {
                parameters.Add(DbQuery.Param("@Count", Count));
                key = "substring(x.PtypeId,1,@Count)";
                k = "";
            }
            return "select t.PTypeID_,p.FullName PTypeName,p.UserCode PTypeCode,p.SonNum Sonnum" + k + ",cast(sum(t.Qty) as decimal(18,2)) Qty,"
                + "cast(sum(t.BuyQty) as decimal(18,2)) BuyOrderQty,cast(sum(t.SaleQty) as decimal(18,2)) SaleOrderQty,cast(sum(t.Qty+t.BuyQty-t.SaleQty) as decimal(18,2)) XNQty from ("
                + "select " + key + " PTypeID_,x.KtypeId KTypeID_,x.Qty,0 BuyQty,0 SaleQty from GoodsStocks x inner join Stock s on s.TypeID=x.KtypeId where 1=1" + where
                + " union all select " + key + ",x.KtypeId,0,case when dx.VchType=7 then x.Qty-x.ToQty else 0 end,case when dx.VchType=8 then x.Qty-x.ToQty else 0 end"
                + " from BakDlyOrder x inner join DlyNdxOrder dx on dx.Vchcode=x.Vchcode inner join Stock s on s.TypeID=x.KtypeId"
                + " where (dx.VchType=7 or dx.VchType=8) and dx.IsOver=0 and x.Qty>x.ToQty" + where
                + ") t left join PType p on p.TypeID=t.PTypeID_" + (Count > 0 ? "" : " left join Stock k on k.TypeID=t.KTypeID_")
                + " group by t.PTypeID_,p.FullName,p.UserCode,p.SonNum" + (Count > 0 ? "" : ",t.KTypeID_,k.FullName")
                + (SortID == "1" ? " order by XNQty desc" : SortID == "2" ? " order by XNQty" : " order by PTypeCode");
        }

        private static DataTable XNStock(string DbName, string SortID, string STypeID_, string KTypeID_, string PTypeID_, int Count, string LoginID)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@LoginID", LoginID) };
            string sql = XNStockSql(SortID, STypeID_, KTypeID_, PTypeID_, Count, parameters);
            return DbQuery.Query(DbName, sql, parameters.ToArray());
        }
    }
}
