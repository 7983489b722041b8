using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using DBUtility.DBManager;
using DBUtility;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {

        #region  采购明细统计
        ///<summary>
        ///采购明细统计
        ///</summary>
        public override System.Data.DataTable GetProcurementDetailStat(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate,
            string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId)
        {
            // A null argument stays null through EscapeSqlLiteral, and C# concatenates null as an
            // empty string. So an omitted filter becomes '' in the SQL, and in a LIKE '...%'
            // prefix test that matches every non-null code. SortID is not escaped because it is
            // only compared and never concatenated. PNum and BNum are read as they stand on the
            // instance; this method does not refresh them.
            UserId = EscapeSqlLiteral(UserId);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string OrderBy = "";
            // Only "1" to "6" choose an order. Null or any other value leaves OrderBy empty, so
            // row order is not fixed. Qty, Total and Price leave the SELECT as varchar, so they
            // are cast back to DECIMAL(10,2) to sort by number rather than text ("10.00" would
            // sort before "9.00" as text). A value of 100,000,000 or more does not fit
            // DECIMAL(10,2) and fails the query.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    OrderBy = " order by cast(Qty as DECIMAL(10,2)) desc ";//--按数量反序
                }
                if (SortID.ToString().Trim() == "2")
                {
                    OrderBy = " order by cast(Qty as DECIMAL(10,2))  asc  ";//--按数量正序
                }
                if (SortID.ToString().Trim() == "3")
                {
                    OrderBy = " order by cast(Total as DECIMAL(10,2)) desc  ";//--按金额反序
                }
                if (SortID.ToString().Trim() == "4")
                {
                    OrderBy = " order by cast(Total as DECIMAL(10,2)) asc  ";//--按金额正序
                }
                if (SortID.ToString().Trim() == "5")
                {
                    OrderBy = " order by cast(Price as DECIMAL(10,2)) desc  ";//--按价格反序
                }
                if (SortID.ToString().Trim() == "6")
                {
                    OrderBy = " order by cast(Price as DECIMAL(10,2)) asc  ";//--按价格正序
                }
            }
            string CkUserID = "";
            string Temp = "";
            string PTypeTable;
            string BTypeWhere;
            string BTypeTable;
            string BTypeTableWhere;
            // PNum "1" reads every product. Otherwise the rows start from this user's
            // Belrator_PRight entries, and BTypeWhere ties each line's product to one of those
            // rights.
            if (PNum == "1")
            {
                PTypeTable = " PType P ";
                BTypeWhere = " ";
            }
            else
            {
                PTypeTable = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + "'";
                BTypeWhere = "AND B.PTypeID=w.rightid ";
            }
            // BNum "1" reads every unit. Otherwise BTypeTableWhere limits A.BTypeID to this user's
            // Belrator_BRight entries.
            if (BNum == "1")
            {
                BTypeTable = " ,BType BT ";
                BTypeTableWhere = "";
            }
            else
            {
                BTypeTable = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + UserId + "' ";
                BTypeTableWhere = " and A.BTypeID=wb.RightID";
            }

            sb.Append(" Select P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            sb.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            // Whole sums are shown with two decimals, others rounded to one. For example, 12 gives
            // "12.00" and 12.35 gives "12.4". The column is varchar(20).
            sb.Append(" CASE WHEN Cast(SUM(c.Qty)  as int)=SUM(c.Qty)    THEN Cast(Cast(SUM(c.Qty) as decimal(18,2)) as varchar(20))    ");
            sb.Append(" ELSE Cast(Cast(SUM(c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");

            // A zero quantity sum returns '0' instead of dividing.
            sb.Append(" case when sum(b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(B.qty) as int)=sum(B.SaleMoney)/sum(B.qty) THEN Cast(Cast(sum(B.SaleMoney)/sum(B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(B.SaleMoney)/sum(B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");

            sb.Append(" CASE WHEN Cast(sum(c.SaleMoney) as int)=sum(c.SaleMoney)    ");
            sb.Append(" THEN Cast(Cast(sum(c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            sb.Append(" ELSE Cast(Cast(sum(c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");

            // Comma-separated FROM list: PTypeTable has no leading comma, while BTypeTable
            // supplies its own. All join conditions live in the WHERE below.
            sb.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E ," + PTypeTable + BTypeTable + "  " + CkUserID);

            sb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='6' Or A.vchtype='7' Or A.vchtype='34'  ) and A.RedWord='F' and A.Draft='2'    " + Temp);
            sb.Append(" and  B.PTypeID=P.TypeID " + BTypeWhere + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            sb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + BTypeTableWhere);
            // Both date bounds are inclusive and are compared as string literals.
            sb.Append(" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' ");
            sb.Append(" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   ");
            // BranchId is an exact match here, unlike the LIKE prefix filters, so an empty
            // STypeID_ matches only an empty BranchId.
            sb.Append("  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%' and A.BranchId='" + STypeID_ + "'   ");

            sb.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            sb.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name " + OrderBy);
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);


            return dt;
        }
        #endregion

        #region 采购商品统计
        ///<summary> 
        ///采购商品统计
        ///</summary> 
        public override System.Data.DataTable GetProcurementGoodsStat(string DbName, string BeginDate, string EndDate, string PTypeID_, string BTypeID_,
            string ETypeID, string KTypeID_, string STypeID_, string DTypeID_, int j, string UserId)
        {
            // Runs before UserId is escaped, so getUserPower gets the raw id. The permission
            // fields are passed by reference, and the branches below read whatever values it
            // leaves in them.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = EscapeSqlLiteral(UserId);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string PTypeTable = "";
            string PTypeWhere_ = "";
            string NoSales_where = "";
            string NoSales_from = "";
            string Right_power_where2 = "";
            string BranchID_ = "";

            if (UserId == "00001")
            {
                PTypeTable = " PType P ";
                PTypeWhere_ = " where ";
            }
            else
            {
                if (PNum == "1")
                {
                    PTypeTable = " PType P ";
                }
                else
                {
                    PTypeTable = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + "' ";
                }
                if (BNum == "1")
                {
                    PTypeWhere_ = " where ";
                }
                else
                {
                    // PTypeWhere_ is spliced directly after "DlyData B" in the inner query. Every
                    // variant must end in "where" or "and", because the fixed voucher conditions
                    // follow it with no keyword of their own.
                    if (PNum == "1")
                    {
                        PTypeWhere_ = " ,Belrator_BRight w where w.RightID=b.BTypeID and w.Etypeid='" + UserId + "' and ";
                    }
                    else
                    {
                        PTypeWhere_ = " ,Belrator_PRight wp,Belrator_BRight w where wp.RightID=b.PTypeID and w.RightID=b.BTypeID and w.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";

                    }
                }
            }
            // Branch filter. Empty matches any non-null BranchID. One value is a prefix match. A
            // list such as "a,b,c" becomes "And (like 'a%' or like 'b%' or like 'c%')": the first
            // piece opens the bracket and the last closes it, which needs at least two pieces. An
            // empty piece, as from a trailing comma, matches every branch. A null STypeID_ throws
            // at ToString().
            if (STypeID_.ToString().Trim() == "")
            {
                BranchID_ = "  And a.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] BranchID = STypeID_.Split(',');
                if (BranchID.Length == 1)
                {
                    BranchID_ = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    for (int y = 0; y < BranchID.Length; y++)
                    {
                        if (y == 0)
                        {
                            BranchID_ = BranchID_ + "  And (a.BranchID like '" + BranchID[y].ToString() + "%'  ";
                        }
                        else if (y == BranchID.Length - 1)
                        {
                            BranchID_ = BranchID_ + "  or a.BranchID like '" + BranchID[y].ToString() + "%' ) ";
                        }
                        else
                        {
                            BranchID_ = BranchID_ + "  or a.BranchID like '" + BranchID[y].ToString() + "%'  ";
                        }
                    }
                }
            }


            sb.Append(" Select P.TypeID AS PTypeID_,P.ParID as ParID,P.Sonnum as Sonnum, P.UserCode as PTypeCode,P.FullName as PTypeName,P.Unit1 as Unit,  ");//加入 P.ParID 把IdParID 都拿出去 
            sb.Append(" CASE WHEN Cast(Isnull(B.Qty,'0') as int)=Isnull(B.Qty,'0') THEN Cast(Cast(Isnull(B.Qty,'0') as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(Isnull(B.Qty,'0') as decimal(18,1)) as varchar(20)) END  as Qty,  ");
            sb.Append(" CASE WHEN Cast(Isnull(B.Price,'0') as int)=Isnull(B.Price,'0') THEN Cast(Cast(Isnull(B.Price,'0') as decimal(18,2)) as varchar(20)) ELSE Cast(Cast(Isnull(B.Price,'0') as decimal(18,1)) as varchar(20)) END  as Price,  ");
            sb.Append(" CASE WHEN Cast(IsNull(B.Total,'0') as int)=IsNull(B.Total,'0') THEN Cast(Cast(IsNull(B.Total,'0') as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(IsNull(B.Total,'0') as decimal(18,1)) as varchar(20)) END  as Total ");


            sb.Append(" From " + PTypeTable + " Left Join  (  ");


            // Cuts each product code to len(PTypeID_)+j characters, so detail rows are summed
            // under the code one level below PTypeID_. For example, PTypeID_ "00001" with j 5
            // groups by the first 10 characters. The join below only matches when child codes have
            // exactly that length.
            sb.Append(" Select SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ")  as PTypeID,   -Sum(B.Qty) as Qty,  ");

            sb.Append("   Case When Sum(B.Qty)<>'0' Then IsNull(Sum(B.Tax_total)/Sum(B.Qty),'0') Else '0' End as Price,  ");
            sb.Append(" Sum(B.Tax_total) as Total From Dlyndx A  " + NoSales_from + "  ,DlyData B  " + PTypeWhere_ + " (A.vchtype='6' Or A.vchtype='7' Or A.vchtype='34' ) and A.RedOld='F' and A.Draft='2'  ");
            sb.Append(" and A.vchcode=B.vchcode  " + Right_power_where2);
            sb.Append(" and A.Date>='" + BeginDate + "'  and A.Date<='" + EndDate + "'  and A.BTypeID LIKE  '" + BTypeID_ + "%'  ");
            sb.Append(" And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'   " + BranchID_);
            sb.Append(" Group By SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ")  ");

            // The outer LEFT JOIN keeps products with no purchases in range. For those rows the
            // ISNULL(...,'0') columns above yield zero values.
            sb.Append(" ) B On SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ")=P.TypeID  ");
            sb.Append(" Where  P.Deleted='0'  ");

            // Keeps the direct children of PTypeID_, or PTypeID_ itself when it has no children
            // (sonnum '0'), so a leaf selection still returns its own row.
            sb.Append(" and (P.ParID ='" + PTypeID_ + "' Or (P.TypeID='" + PTypeID_ + "'  and P.sonnum='0'))  ORDER BY Total DESC ");

            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }
        #endregion

        #region   采购往来单位统计
        ///<summary>
        ///采购往来单位统计
        ///</summary>
        public override System.Data.DataTable GetProcurementSupplierStat(string DbName, string STypeID_, string BeginDate, string EndDate,
            string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string DTypeID_, int j, string UserId)
        {
            UserId = EscapeSqlLiteral(UserId);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string BTypeTable = "";
            string BTypeWhere_ = "";
            string NoSales_where = "";
            string NoSales_from = "";
            string Right_power_where1 = "";
            string Right_power_where2 = "";
            string BranchID_ = "";

            // For the root value "00000", j is forced to 0, so units are grouped by the first
            // len('00000') = 5 characters of their code.
            if (BTypeID_ == "00000")
            {
                j = 0;

            }
            // BTypeWhere_ ends the inner FROM list. It must always bring in PType P, which the
            // conditions two lines below read, and end in "where" or "and" so the fixed conditions
            // attach to it.
            if (UserId == "00001")
            {
                BTypeTable = " BType BT ";
                BTypeWhere_ = " PType P where";
            }
            else
            {
                if (BNum == "1")
                {
                    BTypeTable = " BType BT ";
                }
                else
                {
                    BTypeTable = " BType BT  left join Belrator_BRight W on W.RightID=BT.typeId and w.Etypeid='" + UserId + "' ";
                }
                if (PNum == "1")
                {
                    BTypeWhere_ = " PType P where ";
                }
                else
                {
                    if (BNum == "1")
                    {
                        BTypeWhere_ = " Belrator_PRight Wp,PType P where Wp.RightID=P.typeId and wp.Etypeid='" + UserId + "' and  ";

                    }
                    else
                    {
                        BTypeWhere_ = " Belrator_BRight w ,Belrator_PRight Wp,PType P where Wp.RightID=P.typeId and b.bTypeID=w.RightID and w.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";

                    }
                }

            }
            if (STypeID_.ToString().Trim() == "")
            {
                BranchID_ = "  And a.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] BranchID = STypeID_.Split(',');
                if (BranchID.Length == 1)
                {
                    BranchID_ = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    for (int y = 0; y < BranchID.Length; y++)
                    {
                        if (y == 0)
                        {
                            BranchID_ = BranchID_ + "  And (a.BranchID like '" + BranchID[y].ToString() + "%'  ";
                        }
                        else if (y == BranchID.Length - 1)
                        {
                            BranchID_ = BranchID_ + "  or a.BranchID like '" + BranchID[y].ToString() + "%' ) ";
                        }
                        else
                        {
                            BranchID_ = BranchID_ + "  or a.BranchID like '" + BranchID[y].ToString() + "%'  ";
                        }
                    }
                }
            }

            sb.Append("  Select BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum,  ");
            sb.Append("  BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit,  ");

            // Both CASE branches produce decimal(18,2) text, so every value reads with two
            // decimals, e.g. 5 gives "5.00".
            sb.Append("  CASE WHEN Cast(ISNULL(B.Qty,0) as int)=ISNULL(B.Qty,0) THEN Cast(Cast(ISNULL(B.Qty,0) as decimal(18,2)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Qty,0) as decimal(18,2)) as varchar(20)) END as Qty , ");
            sb.Append("  CASE WHEN Cast(ISNULL(B.Price,0) as int)=ISNULL(B.Price,0) THEN Cast(Cast(ISNULL(B.Price,0) as decimal(18,2)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Price,0) as decimal(18,2)) as varchar(20)) END as Price ,");
            sb.Append("  CASE WHEN Cast(ISNULL(B.Total,0) as int)=ISNULL(B.Total,0) THEN Cast(Cast(ISNULL(B.Total,0) as decimal(18,2)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Total,0) as decimal(18,2)) as varchar(20)) END as Total ");

            sb.Append("  From " + BTypeTable + " Left Join ( Select SubString(B.bTypeID,1,len('" + BTypeID_ + "')+" + j + ") as BTypeID,'' as Unit1,Sum(B.Qty) as Qty,  ");

            // A zero quantity sum yields '0'; NULLIF also keeps the division itself from raising
            // divide-by-zero.
            sb.Append("  Case When Sum(B.QTY)<>0 Then IsNull(Sum(B.Total)/nullif(Sum(B.Qty),0),'0') Else '0' End as Price, Sum(B.Total) as Total  ");
            sb.Append("  From Dlyndx A  " + NoSales_from + ",dlydata B," + BTypeWhere_ + "  ");
            sb.Append("  (A.vchtype='6' Or A.vchtype='7' Or A.vchtype='34' ) and A.RedOld='F' and A.Draft='2'  " + NoSales_where);
            sb.Append("  and A.Vchcode=B.Vchcode and B.PTypeID=P.TypeID And P.Deleted='0'   " + BranchID_);
            // Lines for deleted products are excluded before grouping, so they add nothing to a
            // unit's totals.
            sb.Append("  and A.Date>='" + BeginDate + "' and A.Date<='" + EndDate + "'  and P.TypeID LIKE  '" + PTypeID_ + "%'   ");
            sb.Append("  And A.KTypeID like  '" + KTypeID_ + "%'  and A.ETypeID like  '" + ETypeID + "%'    Group By SubString(B.bTypeID,1,len('" + BTypeID_ + "')+" + j + ")   ");
            // Same child-or-leaf rule as the product report, applied to units. Units with usertype
            // 0, 1, 6 or 7 are left out.
            sb.Append("  ) B On BT.TypeID=SubString(B.BTypeID,1,len('" + BTypeID_ + "')+" + j + ") Where  (BT.ParID ='" + BTypeID_ + "' Or (BT.TypeID='" + BTypeID_ + "'  and BT.Sonnum='0')) and bt.usertype!='1' and bt.usertype!='0' and bt.usertype!='6' and bt.usertype!='7' " + Right_power_where1);

            dt = SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;

        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' literal of the built SQL,
        /// e.g. ab'c becomes ab''c. Null is returned as null. Percent and underscore are left
        /// unchanged, so inside a LIKE pattern they still act as wildcards.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
