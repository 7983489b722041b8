using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    internal partial class FZNetII66 : BasePhoneInterface
    {
        private static string SafeSql(string value)
        {
            // Doubling single quotes keeps the value inside a T-SQL string literal. Null stays
            // null, and concatenating null in C# adds nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the body of an IN list from comma-separated ids, quoted or not: "01, '02'" gives
        /// "'01','02'". Input must not be null, and an empty string yields one empty id, "''".
        /// </summary>
        private static string SqlInList(string values)
        {
            string[] items = values.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Only one surrounding pair of quotes is stripped. A lone quote (length 1) is kept
                // and escaped.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items[i] = "'" + SafeSql(item) + "'";
            }
            return string.Join(",", items);
        }

        public override DataTable GetStockAreaReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string KNum, string LoginID, string CargoID, string ColorID, string SizeID)
        {
            // getUserPower fills the rights values by ref, so the KNum passed in is replaced.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            StringBuilder builder = new StringBuilder();
            string orderby = "";
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    orderby = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    orderby = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    orderby = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    orderby = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    orderby = " order by cast(Price as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    orderby = " order by cast(Price as DECIMAL(10,2)) asc  ";
                }
            }
            //产品条件
            string ptypeid = "";
            if (!string.IsNullOrEmpty(PTypeID_))
            {
                // Matches rows whose parent id starts with PTypeID_, plus rows with no children
                // (sonnum '0') whose own id starts with it.
                ptypeid += " and (P.ParID like '" + SafeSql(PTypeID_) + "%'  Or (P.TypeID like '" + SafeSql(PTypeID_) + "%' and P.sonnum='0')) ";
            }
            if (!string.IsNullOrEmpty(ColorID))
            {
                ptypeid += " and c.colorid in (" + SqlInList(ColorID) + ") ";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                ptypeid += " and s.sizeid in (" + SqlInList(SizeID) + ") ";
            }
            //库存权限查看
            string Wps = "";
            string Wpss = "";
            string Wkss = "";
            string valueWhere = "";
            // Login "00000" skips both rights joins and sees every product and warehouse. For
            // other logins, a PNum or KNum of "1", as set by getUserPower, skips only that one
            // join.
            if (LoginID == "00000")
            {
                Wps = "  ";
                Wpss = "   ";
            }
            else
            {
                if (PNum == "1")
                {
                    Wps = "  ";
                }
                else
                {
                    Wps = "   left join   Belrator_PRight Wp  on  Wp.RightID=gs.ptypeid   ";
                    // A WHERE test on a left-joined rights table drops rows with no matching
                    // right, so only products granted to this login remain.
                    valueWhere = " and Wp.Etypeid='" + SafeSql(LoginID) + "'  ";
                }
                if (KNum == "1")
                {
                    Wpss = "     ";
                }
                else
                {
                    Wpss = "   left join   Belrator_KRight WK  on  Wk.RightID=gs.ktypeid  ";
                    Wkss = "   and WK.Etypeid='" + SafeSql(LoginID) + "'  ";
                }
            }
            //指定仓库
            string ktype = "";

            // KTypeID_ must not be null. A blank value means any warehouse, since like '%' matches
            // every non-null id.
            if (KTypeID_.Trim() == "")
            {
                ktype = "  and gs.KTypeID   like '%'    ";
            }
            else
            {
                ktype = "  and gs.KTypeID   in (" + SqlInList(KTypeID_) + ")   ";
            }

          
            builder.Append("  Select * from ( ");
            builder.Append("  Select stock.TypeID  KTypeID_,stock.FullName KTypeName, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit,    ");
            // Whole quantities are shown with 2 decimals and others with 5, as text: 3 becomes
            // "3.00" and 2.5 becomes "2.50000".
            builder.Append("  CASE WHEN Cast(IsNull(sum(gss.Qty),'0') as int)=IsNull(sum(gss.Qty),'0') THEN Cast(Cast(IsNull(sum(gss.Qty),'0') as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty),'0') as decimal(18,5)) as varchar(20)) END as Qty,    ");
            // Price is the average cost, the sum of totals over the sum of quantities. When the
            // integer-cast quantities sum to zero, '0' is returned instead of dividing.
            builder.Append("  CASE WHEN sum(CAST( gss.Qty  AS int))=0 THEN '0' ELSE  sum( CAST(gss.Total  as decimal(18,5)) ) /sum(Cast(gss.qty  as decimal(18,5)))end    as Price,       ");
            builder.Append("  CASE WHEN Cast(IsNull(sum(gss.Total),'0')  as int)=IsNull(sum(gss.Total),'0')   THEN Cast(Cast(IsNull(sum(gss.Total),'0')  as decimal(18,5)) as varchar(20))   ELSE Cast(Cast(IsNull(sum(gss.Total),'0')  as decimal(18,5)) as varchar(20)) END as Total ,      ");
            // Whole retail prices keep 2 decimals and others keep 1: 59 becomes "59.00" and 59.95
            // becomes "60.0".
            builder.Append("  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,2)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,1)) as varchar(20)) END  as RetailPrice,   ");
            builder.Append("  CASE WHEN Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,1)) as varchar(20)) END as  AveTotal     ");
            // The rights joins sit right after gs because their ON clauses use gs, and an ON in a
            // comma-separated FROM can only see tables in its own join chain.
            builder.Append("  From Color c,Size s,PtypeSize ps,  PtypeColor Pc , PType P ,stock  ,GoodsStocks gs " + Wps + Wpss + ", Goodsstockdetail gss  ");
            builder.Append("  Where  P.Deleted='0' and gss.orderid=gs.orderid AND gs.KtypeId=stock.TypeID   and  ps.SizeID=gss.SizeID and pc.ColorID=gss.ColorID and gs.ptypeid=p.typeid  " + ktype + Wkss + valueWhere);
            // Rows are ordered by SortID, else by warehouse, then colour, with one row for each
            // warehouse, product, colour and size.
            builder.Append("  and pc.PtypeID=p.TypeID and ps.PtypeID=p.TypeID and pc.ColorID=c.ColorID and ps.SizeID=s.SizeId " + ptypeid + "   group by stock.TypeID ,stock.FullName, P.TypeID  ,P.ParID ,P.sonnum  ,p.UserCode  ,P.FullName  ,s.SizeId,c.ColorID,c.Name  ,s.Name  , P.Unit1   , p.RetailPrice  ) a " + (orderby == "" ? " order by  KTypeID_ ,ColorID  " : orderby));

            return SQLDBManger.getDbHelper(DbName).Query(builder.ToString()).Tables[0];
        }

        public override DataTable GetStockARTotalReport(string DbName, string stypeid, string KTypeID_, string Loginid)
        {
            DataTable DT = new DataTable();
            return DT;
        }

        public override DataTable GetStockMXReport(string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_)
        {
            // PNum and KNum passed in are replaced by the login's rights.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            //产品条件
            string ptypeid = "";
            // "00000" is the root product id and means no product filter.
            if (!string.IsNullOrEmpty(PTypeID_)&&PTypeID_!="00000")
            {
                ptypeid += " and (P.ParID like '" + SafeSql(PTypeID_) + "%'  Or (P.TypeID like '" + SafeSql(PTypeID_) + "%' and P.sonnum='0')) ";
            }
            if (!string.IsNullOrEmpty(ColorID))
            {
                ptypeid += " and c.colorid='" + SafeSql(ColorID) + "' ";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                ptypeid += " and s.sizeid='" + SafeSql(SizeID) + "' ";
            }      
            if (!string.IsNullOrEmpty(KTypeID_) && !KTypeID_.Contains(","))
            {
                ptypeid += " and gs.KTypeID   like '" + SafeSql(KTypeID_) + "%'  ";
            }
            //库存权限查看
            string Wps = "";
            string Wpss = "";
            string Wkss = "";
            string valueWhere = "";
            if (LoginID == "00000")
            {
                Wps = "  ";
                Wpss = "   ";
            }
            else
            {
                if (PNum == "1")
                {
                    Wps = "  ";
                }
                else
                {
                    Wps = "   left join   Belrator_PRight Wp  on  Wp.RightID=p.typeid   ";
                    valueWhere = " and Wp.Etypeid='" + SafeSql(LoginID) + "'  ";
                }
                if (KNum == "1")
                {
                    Wpss = "     ";
                }
                else
                {
                    Wpss = "   left join   Belrator_KRight WK  on  Wk.RightID=gs.ktypeid  ";
                    Wkss = "   and WK.Etypeid='" + SafeSql(LoginID) + "'  ";
                }
            }
            //是否查看0库存
            string qtyq = "";
            // NotZreo 1 hides rows whose summed quantity is zero.
            if (NotZreo == 1)
            {
                qtyq = " where a.Qty<>'0'  ";
            }
            //指定仓库
            string ktype = "";
            // Several warehouses are ORed as prefixes inside one bracket: "01,02" gives
            // (GS.KTypeID like '01%' or GS.KTypeID like '02%'). A blank KTypeID_ gives like '%',
            // meaning any warehouse; null throws.
            if (KTypeID_.ToString().Trim() == "")
            {
                ktype = "  AND GS.KTypeID like '" + SafeSql(KTypeID_) + "%'  ";
            }
            else
            {
                String[] ry;
                ry = KTypeID_.Split(',');
                if (ry.Length == 1)
                {
                    ktype = "  AND GS.KTypeID like '" + SafeSql(KTypeID_) + "%'  ";
                }
                else
                {
                    for (int i = 0; i < ry.Length; i++)
                    {
                        if (i == 0)
                        {
                            ktype += "    AND (GS.KTypeID like '" + SafeSql(ry[i]) + "%'  ";      
                        }
                        else if (i == (ry.Length - 1))
                        {
                            ktype += "  or GS.KTypeID like '" + SafeSql(ry[i]) + "%' ) ";                          
                        }
                        else
                        {
                            ktype += "  or GS.KTypeID like '" + SafeSql(ry[i]) + "%'  ";           
                        }
                    }

                }
            }
            //指定门店
            string stype = "";
            if (STypeID_.ToString().Trim() == "")
            {
                stype = "   AND  stock.BranchID like '" + SafeSql(STypeID_) + "%'  ";
            }
            else
            {
                String[] ry;
                ry = STypeID_.Split(',');
                if (ry.Length == 1)
                {
                    stype = "  AND stock.BranchID like '" + SafeSql(STypeID_) + "%'  ";
                }
                else
                {
                    for (int i = 0; i < ry.Length; i++)
                    {
                        if (i == 0)
                        {
                            stype += "  AND  (stock.BranchID like '" + SafeSql(ry[i]) + "%'  ";
                        }
                        else if (i == (ry.Length - 1))
                        {
                            stype += "  or stock.BranchID like '" + SafeSql(ry[i]) + "%' ) ";
                        }
                        else
                        {
                            stype += "  or stock.BranchID like '" + SafeSql(ry[i]) + "%'  ";
                        }
                    }

                }
            }
            StringBuilder builder = new StringBuilder();          
            // The grouped query is wrapped so the zero-stock filter can use the Qty alias, which
            // the inner WHERE cannot see.
            builder.Append("  Select * from ( ");
            builder.Append("  Select    Cast(sum(ISNULL(gss.total,'0'))  as decimal(18,2)) Total,   Cast(sum(ISNULL(gss.Qty,'0'))  as decimal(18,2))  Qty, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit,    ");
            builder.Append("  CASE WHEN sum(CAST(gss.Qty AS int))=0 THEN '0' ELSE  sum( CAST(gss.Total  as decimal(18,1)) ) /sum(Cast(gss.qty  as decimal(18,1)))end    as Price,   ");
            builder.Append("  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,2)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,1)) as varchar(20)) END  as RetailPrice,   ");
            builder.Append("  CASE WHEN Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,1)) as decimal(18,2)) END as  AveTotal     ");
            builder.Append("  From  ptype P " + Wps);
            // Both sides are wrapped in commas so an id matches only a whole list entry. For
            // coloridlist "3,12", ",3,12," contains ",12," but not ",1,".
            builder.Append(" LEFT JOIN color c ON CHARINDEX(',' + CAST(c.colorid AS VARCHAR) + ',', ',' + p.coloridlist + ',') > 0 ");
            builder.Append(" LEFT JOIN size s ON CHARINDEX(',' + CAST(s.sizeid AS VARCHAR) + ',', ',' + p.sizeidlist + ',') > 0 ");
            builder.Append(" LEFT JOIN GoodsStocks gs ON gs.PtypeID = P.TypeId LEFT JOIN stock ON stock.TypeID=gs.ktypeid  ");
            // Matching gss on colour and size gives one row for each product, listed colour and
            // listed size, even with no stock; such rows sum to 0.
            builder.Append(" LEFT  JOIN goodsStockdetail gss ON gss.orderid = gs.orderid  AND gss.ColorID = c.ColorId  AND gss.SizeID = s.SizeID " + Wpss);         
            builder.Append("  Where  P.Deleted='0'   " + ptypeid + Wkss + valueWhere + ktype + stype);
            builder.Append("  group by P.TypeID  ,P.ParID ,P.sonnum  ,p.UserCode  ,P.FullName  ,s.SizeId,c.ColorID,c.Name  ,s.Name  , P.Unit1  ,p.RetailPrice    ");
            builder.Append("  )a  " + qtyq);

          DataTable DT = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(builder.ToString(),DT);
        }

        public override DataTable GetStockReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int j, string UserId, int NotZreo)
        {
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable DT = new DataTable();
            StringBuilder builder = new StringBuilder();
            string orderby = "";
            //排序
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    orderby = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    orderby = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    orderby = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    orderby = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    orderby = " order by cast(Price as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    orderby = " order by cast(Price as DECIMAL(10,2)) asc  ";
                }
                else
                {
                    orderby = " order by  PTypeCode ";
                }
            }
            //库存权限查看
            string k1 = "";
            string k = "";
            string m = "";
            string valueWhere = "";
            // For the root id "00000" no extra characters are kept, so stock groups by the first
            // five characters.
            if (PTypeID_ == "00000")
                j = 0;

            if (UserId == "00000")
            {
                k1 = " PType P  ";
                m = "  left join PType  p on p.TypeID=gs.PtypeId    ";
            }
            else
            {
                if (PNum == "1")
                {
                    k1 = " PType P ";
                    m = "  left join PType P on p.TypeID=gs.PtypeId  ";
                }
                else
                {
                    k1 = "  PType P left join Belrator_PRight Wp   on Wp.RightID=P.typeId  ";
                    k = "  and Wp.Etypeid='" + SafeSql(UserId) + "'  ";
                    // Product rights are checked twice: on the outer product list (Wp, through k)
                    // and on the stock rows before summing (Wpp, through valueWhere).
                    m = " left join PType P on p.TypeID=gs.PtypeId  left join  Belrator_PRight Wpp   on Wpp.RightID=gs.PtypeId ";
                    valueWhere = " and Wpp.Etypeid='" + SafeSql(UserId) + "'  ";
                }
                if (KNum != "1")
                {
                    m += " left join  Belrator_KRight Wk   on Wk.RightID=gs.ktypeId ";
                    valueWhere = valueWhere + " and Wk.Etypeid='" + SafeSql(UserId) + "'  ";
                }
            }

            //STypeID指定门店
            string stypeid = "";
            if (STypeID_.ToString().Trim() == "")
            {
                stypeid = "  And st.BranchID like '" + SafeSql(STypeID_) + "%'  ";
            }
            else
            {
                String[] ry;
                ry = STypeID_.Split(',');
                if (ry.Length == 1)
                {
                    stypeid = "  And st.BranchID like '" + SafeSql(STypeID_) + "%'  ";
                }
                else
                {
                    for (int i = 0; i < ry.Length; i++)
                    {
                        if (i == 0)
                        {
                            stypeid += "  And (st.BranchID like '" + SafeSql(ry[i]) + "%'  ";
                        }
                        else if (i == (ry.Length - 1))
                        {
                            stypeid += "  or st.BranchID like '" + SafeSql(ry[i]) + "%' ) ";
                        }
                        else
                        {
                            stypeid += "  or st.BranchID like '" + SafeSql(ry[i]) + "%'  ";
                        }
                    }

                }
            }
            //指定分类ID
            string ptypeid = "";
            string PLenID_ = PTypeID_.Split(',')[0];
            if (PTypeID_.ToString().Trim() == "")
            {
                ptypeid = "   and (P.ParID like '" + SafeSql(PTypeID_) + "%'  Or (P.TypeID like '" + SafeSql(PTypeID_) + "%' and P.sonnum='0'))   ";
            }
            else
            {
                String[] ry;
                ry = PTypeID_.Split(',');
                if (ry.Length == 1)
                {
                    ptypeid = "   and (P.ParID like '" + SafeSql(PTypeID_) + "%'  Or (P.TypeID like '" + SafeSql(PTypeID_) + "%' and P.sonnum='0'))   ";
                }
                else
                {
                    for (int i = 0; i < ry.Length; i++)
                    {
                        if (i == 0)
                        {
                            ptypeid += "     and ((P.ParID like '" + SafeSql(ry[i]) + "%'  Or (P.TypeID like '" + SafeSql(ry[i]) + "%' and P.sonnum='0'))     ";
                        }
                        else if (i == (ry.Length - 1))
                        {
                            ptypeid += "  or (P.ParID like '" + SafeSql(ry[i]) + "%'  Or (P.TypeID like '" + SafeSql(ry[i]) + "%' and P.sonnum='0')))    ";
                        }
                        else
                        {
                            ptypeid += "  or (P.ParID like '" + SafeSql(ry[i]) + "%'  Or (P.TypeID like '" + SafeSql(ry[i]) + "%' and P.sonnum='0'))     ";
                        }
                    }

                }
            }
            //指定仓库
            string ktype = "";

            // Same prefix scheme as the other lists, with no leading "and" because this text
            // follows "where" directly.
            if (KTypeID_.ToString().Trim() == "")
            {
                ktype = "   GS.KTypeID like '" + SafeSql(KTypeID_) + "%'  ";
            }
            else
            {
                String[] ry;
                ry = KTypeID_.Split(',');
                if (ry.Length == 1)
                {
                    ktype = "  GS.KTypeID like '" + SafeSql(KTypeID_) + "%'  ";
                }
                else
                {
                    for (int i = 0; i < ry.Length; i++)
                    {
                        if (i == 0)
                        {
                            ktype += "    (GS.KTypeID like '" + SafeSql(ry[i]) + "%'  ";
                        }
                        else if (i == (ry.Length - 1))
                        {
                            ktype += "  or GS.KTypeID like '" + SafeSql(ry[i]) + "%' ) ";
                        }
                        else
                        {
                            ktype += "  or GS.KTypeID like '" + SafeSql(ry[i]) + "%'  ";
                        }
                    }

                }
            }
            //是否过滤0库存
            string NotZreoSql = "";
            // The same test runs on each stock row in the subquery and on the summed quantity
            // outside. Outside, it also drops products with no stock at all, since a NULL Qty
            // fails <>.
            if (NotZreo == 1)
            {
                NotZreoSql = " and GS.Qty<>'0'  ";
            }

            builder.Append("   Select P.UserCode AS PTypeCode,P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName, P.Unit1 as  Unit, ");

            builder.Append("  cast( CASE WHEN Cast(IsNull(GS.Qty,'0') as int)=IsNull(GS.Qty,'0') THEN Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,2)) as varchar(20))   ");
            builder.Append("  ELSE Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,1)) as varchar(20)) END as decimal(18,2)) Qty,      ");

            builder.Append("  P.Unit2 as  Unit1, ");

            // The second-unit quantity is Qty divided by UnitRate1: 24 at rate 12 gives "2.00". A
            // rate whose integer part is 0 yields '0'.
            builder.Append("  CASE WHEN Cast(p.UnitRate1 AS INT)=0 THEN '0' ELSE   CASE WHEN Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as int)=IsNull(GS.Qty*(1/p.UnitRate1),'0') THEN Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,2)) as varchar(20))   ");
            builder.Append("  ELSE Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,1)) as varchar(20)) END end as Qty1,      ");

            builder.Append("  CASE WHEN Cast(IsNull(GS.Price,'0') as int)=IsNull(GS.Price,'0') THEN Cast(Cast(IsNull(GS.Price,'0') as decimal(18,2)) as varchar(20))    ");
            builder.Append("   ELSE Cast(Cast(IsNull(GS.Price,'0') as decimal(18,2)) as varchar(20)) END  as Price,");

            builder.Append("   cast( CASE WHEN Cast(IsNull(GS.Total,'0')  as int)=IsNull(GS.Total,'0')  THEN Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,2)) as varchar(20))     ");
            builder.Append("  ELSE Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,2)) as varchar(20)) END as  decimal(18,2)) Total , ");

            // Retail price is worked back as retail total over quantity. With zero quantity, the
            // total itself is returned instead of dividing.
            builder.Append("    Cast(IsNull(GS.RetailTotal,'0')  as decimal(18,2))  AveTotal,case when GS.Qty='0' then  Cast(gs.Retailtotal as decimal(18,2)) else Cast(gs.Retailtotal/GS.Qty as decimal(18,2)) end  RetailPrice ");

            builder.Append("  From " + k1 + "  Left Join  ");
            // Stock is rolled up to the first len(PLenID_)+j characters of the product id and
            // joined back to P.TypeID, so each row is the product or category at that id length.
            // For PTypeID_ "00001" or "00001,00002" and j 5, ids are cut to 10 characters.
            builder.Append(" ( Select SubString(GS.PTypeID,1,len('" + SafeSql(PLenID_) + "')+" + j + ") as PTypeID,ISnull(Sum((GS.Qty)),'0') as Qty,     ");
            builder.Append(" Case When Sum(GS.Qty)<>0 Then ISnull(Sum(Total)/Sum(GS.Qty),'0') Else '0' End as Price,    ");
            // Retail value is summed at NUMERIC(24,10), then rounded to a whole number.
            builder.Append(" ISnull(Sum(Total),'0') as Total, ROUND(CONVERT(NUMERIC(24,10),SUM(CONVERT(NUMERIC(24,10),p.retailprice)*CONVERT(NUMERIC(24,10),Qty))),0) AS RetailTotal  ");
            // ktype has no leading "and" because it comes straight after "where"; every clause
            // after it brings its own "and". The joins in m follow GS directly because their ON
            // clauses use gs, and an ON in a comma-separated FROM can only see tables in its own
            // join chain.
            builder.Append("  From stock st ," + "GoodsStocks GS " + m + "      where " + ktype + "     and  p.TypeID=gs.PtypeId and gs.ktypeid=st.typeid  " + stypeid + valueWhere + NotZreoSql);
            builder.Append("  Group By SubString(GS.PTypeID,1,len('" + SafeSql(PLenID_) + "')+" + j + ")   )GS On SubString(GS.PTypeID,1,len('" + SafeSql(PLenID_) + "')+" + j + ")=P.TypeID");
            // The row with id "00000" is left out of the results.
            builder.Append("  Where  P.Deleted='0'  " + k + "  AND p.TypeID<>'00000'   ");
            builder.Append(ptypeid + NotZreoSql + "   order by P.TypeID    ");
            return SQLDBManger.getDbHelper(DbName).sql_table(builder.ToString(), DT);
        }

        public override DataTable GetVipCard(string DbName, string VipCardCode, string VipCardName, string VipCardPhone, string BeginDate, string EndDate, string STypeID_, string CardType, string CardZT)
        {
            DataTable DT = new DataTable();
            StringBuilder builder = new StringBuilder();
            string valus = string.Empty;
            // Every filter string must be non-null; blank ones are skipped.
            if (VipCardCode.Trim().Length != 0)
            {
                // The card code box also matches the holder's phone number.
                valus = valus + "AND ( ISNULL(VS.CardNo,'') like '%" + SafeSql(VipCardCode) + "%' or   Vs.HolderTel like '%" + SafeSql(VipCardCode) + "%' ) ";
            }
            if (VipCardName.Trim().Length != 0)
            {
                valus = valus + "AND ISNULL(VS.HolderName,'') like '%" + SafeSql(VipCardName) + "%' ";
            }
            if (VipCardPhone.Trim().Length != 0)
            {
                valus = valus + "AND Vs.HolderTel like '%" + SafeSql(VipCardPhone) + "%' ";
            }
            if (BeginDate.Trim().Length != 0)
            {
                valus = valus + "AND vs.HandOutDate >= '" + SafeSql(BeginDate) + "' ";
            }
            if (EndDate.Trim().Length != 0)
            {
                valus = valus + "AND vs.HandOutDate <= '" + SafeSql(EndDate) + "' ";
            }
            if (CardZT.Trim().Length != 0)
            {
                valus = valus + "AND vs.CardState= '" + SafeSql(CardZT) + "' ";
            }
            if (CardType.Trim().Length != 0)
            {
                valus = valus + "AND  vs.CardTypeID= '" + SafeSql(CardType) + "' ";
            }
            if (STypeID_.Trim().Length != 0)
            {
                valus = valus + "AND  VS.HandOutDept in  (" + SqlInList(STypeID_) + ") ";
            }

            // Discount is stored as a percentage and scaled to a fraction, so 95 becomes 0.9500.
            // Card types with TYPE '2' take the value from pricetypeid instead.
            builder.Append("  SELECT    CASE WHEN vt.TYPE='2' THEN     CAST(CAST(   vt.pricetypeid AS DECIMAL(10,4))/100 AS DECIMAL(10,4))   ELSE  CAST(vt.Discount/100 AS DECIMAL(10,4))  END  Discount, vs.HandOutDate CardActivateDate,VS.Birthday Birthday,VS.HolderTel VipCardPhone,Vs.HandOutDept STypeID_,  Branch.FullName STypeName, cast(vs.UndoIntegral as Float) as UndoIntegral,vs.SaveMoney,vs.CardNo AS VipCardCode,vs.CardID,vt.Name AS TypeName, vs.HolderName AS BName,   ");
            builder.Append("  '启用' AS Deleted,'' FullName,Cast(Cast( vs.AllIntegral as decimal(18,2)) as varchar(20))   AS LjJf,  vs.CardState,   ");
            // Whole amounts show no decimals and others show two.
            builder.Append("  CASE WHEN Cast( vs.LJXFJFJE as int)= vs.LJXFJFJE THEN Cast(Cast(vs.LJXFJFJE as decimal(18,0)) as varchar(20))  ");
            builder.Append("  ELSE Cast(Cast( vs.LJXFJFJE as decimal(18,2)) as varchar(20)) END AS LjTotal,ISNULL(VS.Comment,'') AS Comment,'' BeginMoney,'' BeginCent    ");

            builder.Append("  FROM VipCardTypes VT  ");
            builder.Append("  left join VipCards VS on VT.OrderID=VS.CardTypeID ");
            builder.Append("  left join Branch on Branch.BranchID=VS.HandOutDept ");
            // Filtering on VS.Deleted drops card types that have no cards, so the left join acts
            // as an inner join.
            builder.Append("  WHERE VS.Deleted='0' ");
            builder.Append(" " + valus + "  ");
            return SQLDBManger.getDbHelper(DbName).sql_table(builder.ToString(), DT);
        }

        public override DataTable GetVipCardBirthday(string DbName, string STypeID_, string BeginDate, string EndDate)
        {
            DataTable DT = new DataTable();
            string wherevalue = "";
            string sql = string.Empty;
            if (BeginDate.Trim().Length != 0)
            {
                // Birthday is compared as text from its sixth character on. For a yyyy-MM-dd value
                // that is "MM-dd", so bounds like "03-01" work, and a range across year end, such
                // as "12-20" to "01-10", matches nothing.
                wherevalue = wherevalue + "    and substring(Birthday,6,11)>='" + SafeSql(BeginDate) + "' ";
            }
            if (EndDate.Trim().Length != 0)
            {
                wherevalue = wherevalue + "    and substring(Birthday,6,11)<='" + SafeSql(EndDate) + "' ";
            }
            if (STypeID_.Trim().Length != 0)
            {
                wherevalue = wherevalue + "  and VipCards.HandOutDept in ( " + SqlInList(STypeID_) + ") ";
            }
            // "where 1=1" lets every optional filter begin with "and".
            sql = " select CardNo VipCardCode,HandOutDate CardActivateDate,HolderName VipCardName,HolderTel VipCardPhone,  CardTypeID CardType,CardState CardState,HolderAdd CardholderAddress,HolderID CardholderID,Birthday Birthday, Holderwork CardholderOrganization   from VipCards  left join  VipCardTypes on vipcards.CardTypeID =VipCardTypes.OrderID     where 1=1  " + wherevalue;
            return SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), DT);
        }

        public override DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone)
        {
            DataTable DT = new DataTable();
            string sql = string.Empty;
            string valueWhere = "";
            if (!string.IsNullOrEmpty(VipCardCode))
            {
                valueWhere += " and d.cardno like '%" + SafeSql(VipCardCode) + "%' ";
            }
            if (!string.IsNullOrEmpty(VipCardName))
            {
                valueWhere += " and d.HolderName like '%" + SafeSql(VipCardName) + "%'  ";
            }
            if (!string.IsNullOrEmpty(VipCardPhone))
            {
                valueWhere += " and d.HolderTel like '%" + SafeSql(VipCardPhone) + "%'  ";
            }
            if (!string.IsNullOrEmpty(CardType))
            {
                valueWhere += " and d.CardTypeID='" + SafeSql(CardType) + "'  ";
            }
            // The date range applies only when both ends are given. Both ends are inclusive and
            // are compared as yyyy-mm-dd text.
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))
            {
                valueWhere += " and CONVERT(varchar(10), b.Date, 20)  between '" + SafeSql(StratDate.ToString()) + "' and '" + SafeSql(EndDate.ToString()) + "' ";
            }

            // Bills of voucher type 11 and 12 are listed under the same filters, and abs shows
            // both with a positive quantity and total. Only bills tied to a card (vipCardID > 0)
            // that have detail lines in dlydata appear.
            sql = "  select  b.Vchcode BillID,b.VchType BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid left join VipCardTypes bb on d.CardTypeID=bb.OrderID  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype  where  b.vchtype='11' and  b.vipCardID>0 " + valueWhere + "  UNION ALL   select b.Vchcode BillID,b.VchType BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,  b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid  left join VipCardTypes bb on d.CardTypeID=bb.OrderID  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype  where  b.vchtype='12' and  b.vipCardID>0 " + valueWhere;

            return SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), DT);
        }

        public override DataTable GetVipCardRecharge(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate)
        {
            DataTable DT = new DataTable();
            string sql = string.Empty;
            string valueWhere = "";
            if (!string.IsNullOrEmpty(VipCardCode))
            {
                valueWhere += " and a.cardno like '%" + SafeSql(VipCardCode) + "%' ";
            }
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))
            {
                valueWhere += " and CONVERT(varchar(10), b.filltime, 20)  between '" + SafeSql(StratDate.ToString()) + "' and '" + SafeSql(EndDate.ToString()) + "' ";
            }
            // Only fills of type '1' on cards whose state is not 0 are listed. The inner join to
            // Employee also drops fills with no matching employee. Fill amounts are rounded to
            // whole numbers and the balance is floored.
            sql = " SELECT CAST(b.money as numeric(10,0)) cztotal,CONVERT(varchar(10),b.FillTime,121) as billdate,a.cardno,'' as CardType,floor(a.savemoney) as total,b.comment  FROM VipCards a join CardFillList b on a.CardID=b.CardId  join Employee c on b.EtypeId=c.TypeId where  b.FillType='1' and a.cardstate!=0 " + valueWhere;
            return SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), DT);
        }
    }
}
