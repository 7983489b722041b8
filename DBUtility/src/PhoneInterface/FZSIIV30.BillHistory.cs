/*
 * Builds and runs the SQL Server queries behind four bill and purchase reports, each returning a
 * DataTable from the database helper chosen by DbName. Each method escapes its embedded string
 * filters with EscapeSqlLiteral and concatenates them into one SQL text, mostly as prefix LIKE
 * patterns, so an empty filter leaves that column unrestricted. Row-level permissions come from
 * the shared fields PNum, BNum and KNum: when a field is not "1", the query joins the matching
 * Belrator_*Right table for the user. GetBusinessInReport and GetProcurementGoodsStat refresh
 * those fields through getUserPower first, while GetProcurementDetailStat and
 * GetProcurementSupplierStat read them as they stand, so they depend on an earlier call having set
 * them for the same user. Amounts come back as text, formatted inside the SQL.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using DBUtility.DBManager;
using System.Data.OleDb;
using Newtonsoft.Json;
using System.Net;            //WebClient    
using System.ComponentModel; //AsyncCompletedEventArgs
using System.Threading;      //ManualResetEvent


namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {

        /// <summary>
        /// Lists bill headers that match the filters, with codes, names and a text Total.
        /// "Woolorder" reads order vouchers from DlyNdxOrder. Any other IsBusiness value reads
        /// Dlyndx, where "Woolprocess" and "Wooldraft" also restrict by draft flag and voucher type
        /// through a vchcode IN subquery.
        /// </summary>
        public override DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            // Fills PNum, BNum, KNum and the other permission fields for UserID. Below, "1" means
            // no restriction for that dimension, and anything else adds a rights join.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // Escaping is done before any value is concatenated. SortID, IsBusiness and DJTQ are
            // not escaped because they are only compared and never embedded.
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            ETypeID_ = EscapeSqlLiteral(ETypeID_);
            ETypeID2_ = EscapeSqlLiteral(ETypeID2_);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            DTypeID_ = EscapeSqlLiteral(DTypeID_);
            BillCode = EscapeSqlLiteral(BillCode);
            BillType = EscapeSqlLiteral(BillType);
            Comment = EscapeSqlLiteral(Comment);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            JHBeginDate = EscapeSqlLiteral(JHBeginDate);
            JHEndDate = EscapeSqlLiteral(JHEndDate);
            ZT = EscapeSqlLiteral(ZT);
            UserID = EscapeSqlLiteral(UserID);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            StringBuilder sbSql = new StringBuilder();
            string Sort = "";
            // Only "3", "4" and "5" produce an ORDER BY, and null or any other SortID leaves the
            // order to the database. Total is cast back to DECIMAL because the query returns it as
            // text, and text order would put "100" before "9".
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    Sort = " order by cast(Total as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Sort = " order by cast(Total as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    Sort = " order by BillDate   desc  ";
                }
            }

            string s_newstk1 = "";
            string s_newstk2 = "";
            ENum = "1";
            DataTable dt = new DataTable();
            // An exact match without Trim, unlike the later IsBusiness checks, which trim first.
            if (IsBusiness == "Woolorder")
            {
                string Date = "";
                // ZT is compared to IsOver as an exact value; an empty ZT skips the filter.
                if (!string.IsNullOrEmpty(ZT))
                {
                    Date = " and a.IsOver='" + ZT + "' ";
                }
                // The todate window is applied only when both ends are given. A single bound is
                // ignored.
                if (JHBeginDate != "" && JHEndDate != "")
                {
                    Date += " and a.todate>='" + JHBeginDate + "' and a.todate<='" + JHEndDate + "'";
                }
                string IsBussiness_ = "asaa";
                string ETypeID_2 = "";
                string VchType = "";
                string customer = "";

                if (BillType != "")
                {
                    VchType = " and a.vchtype = '" + BillType + "'";
                }

                if (IsBusiness.Trim() == "Woolprocess")
                {
                    IsBussiness_ = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    IsBussiness_ = "1";
                }
                else
                {
                    IsBussiness_ = "xxwwqqttyy";
                }
                // With DJTQ "0" the list is narrowed to bills whose InputNo is ETypeID2_. Any
                // other value drops that condition.
                if (DJTQ == "0")
                {
                    ETypeID_2 = " and a.InputNo='" + ETypeID2_ + "' ";
                }
                string sBranch = "";
                string sCustomer = "";
                // User "00000", or a user with BNum "1", sees every supplier. Otherwise an inner
                // join to Belrator_BRight keeps only bills whose btypeid is granted to UserID.
                if (BNum == "1" || UserID == "00000")
                {
                    sBranch = "  ";
                }
                else
                {
                    sBranch += "   join Belrator_BRight wb on a.btypeid=wb.RightID  and wb.Etypeid='" + UserID + "' ";
                }
                if (KNum == "1")
                {
                    sBranch += " ";
                }
                else
                {

                    sBranch += "  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + "' ";
                }

                string sBranch_ = "";
                string sPnum="";
                string sPnum_="";
                string sBillCode="";
                // sPnum goes into the FROM list of the vchcode subquery and sPnum_ into its WHERE.
                // Because the user check sits in WHERE, only order lines whose product is granted
                // to UserID remain.
                if (PNum == "1")
                {
                    sPnum += "  ";
                }
                else
                {
                    sPnum += " left join Belrator_pRight kk on b.PtypeId=kk.RightID   ";
                    sPnum_+="  and kk.Etypeid='" + UserID + "' ";
                }
                
                // When a product prefix is given, sPnum is rebuilt with the user check in its ON
                // clause, and sBranch_ adds supplier and stock rights inside the subquery. User
                // "00000" clears both.
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    if (UserID == "00000")
                    {
                        sBranch_ = "  ";
                        sPnum = "   ";
                    }
                    else
                    {
                        if (BNum == "1")
                        {
                            sBranch_ = "  ";
                        }
                        else
                        {
                            sBranch_ = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                            if (KNum == "1")
                            {
                            }
                            else
                            {
                                sBranch_ = "  left join Belrator_BRight wb on a.btypeid=wb.RightID  and wb.Etypeid='" + UserID + "'  left join Belrator_KRight k on a.ktypeid=k.RightID     and k.Etypeid='" + UserID + "'  ";
                            }
                        }


                        if (PNum == "1")
                        {
                            sPnum = "  ";
                        }
                        else
                        {
                            sPnum = " left join Belrator_pRight kk on b.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + "' ";
                        }
                    }
                }

                // Keeps only vouchers with at least one BakDlyOrder line that passes the product
                // prefix, the product rights and the header filters. Voucher types 7, 8, 211, 212
                // and 221 are the only ones admitted here. The outer query repeats most header
                // filters, so this subquery chiefly adds the product conditions and the type list.
                sBillCode = " and  a.vchcode in (   select a.Vchcode from BakDlyOrder b " + sPnum + ",DlyNdxOrder a   " + s_newstk2 + sBranch_ + " where a.Vchcode=b.Vchcode and b.PtypeId like '" + PTypeID_ + "%'   and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  (a.VchType='8'  or  a.VchType='7'  or  a.VchType='211'  or  a.VchType='221' or  a.VchType='212'  )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'     and a.comment like '" + Comment + "%'  and a.Date>='" + BeginDate + "' " + VchType + s_newstk1 + "  and a.Date<='" + EndDate + "' " + sPnum_ + "   group by a.Vchcode) ";

                sbSql.Append("    select a.todate,  a.IsOver,a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) billdate ");

                sbSql.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");

                sbSql.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                sbSql.Append("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");

                sbSql.Append("   a.comment as Summary,  ");
                // Total is returned as text with eight decimals, so 12.5 becomes "12.50000000".
                sbSql.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( b.Total ");
                sbSql.Append("  as decimal(20,8)) as varchar(2000)) END as Total  ");
                // This derived table sums discounttotal per voucher over all of its order lines,
                // not just those matching the product filter, so Total is the whole order amount.
                sbSql.Append("  from (select b.Vchcode,SUM(b.discounttotal)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                sbSql.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + s_newstk2 + " left join  btype c on  a.btypeid=c.typeId     " + sBranch + " left join employee f on  f.typeid=a.etypeid left join Department DE   ");
                sbSql.Append("    on a.Dtypeid=DE.TypeId  left join Stock d on a.ktypeid=d.typeId ");
                // g is the employee in InputNo and supplies UserName, while f is the employee in
                // etypeid. The inner join on g drops bills whose InputNo has no employee row.
                sbSql.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                sbSql.Append("  like '" + BTypeID_ + "%'   " + VchType + s_newstk1 + sCustomer + sBillCode + ETypeID_2);

                sbSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'  and a.ktypeid like '" + KTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%'  AND a.Dtypeid like '" + DTypeID_ + "%'   ");
                // The bill number filter is a substring match ('%...%'), while the ID and comment
                // filters are prefix matches.
                sbSql.Append("  and a.Number like '%" + BillCode + "%'   and a.comment like  '" + Comment + "%'   " + Date + Sort);

            }
            else
            {
                string IsBussiness_ = "asaa";
                string ETypeID_2 = "";
                string VchType = "";
                string customer = "";
                if (BillType != "")
                {
                    VchType = " and a.vchtype = '" + BillType + "'";
                }

                // The chosen value becomes the draft literal in the outer WHERE: "2" for
                // Woolprocess and "1" for Wooldraft.
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    IsBussiness_ = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    IsBussiness_ = "1";
                }
                else
                {
                    IsBussiness_ = "xxwwqqttyy";
                }
                if (DJTQ == "0")
                {
                    ETypeID_2 = " and a.InputNo='" + ETypeID2_ + "' ";
                }

                string sBranch = "";
                string sCustomer = "";
                // Same supplier-rights rule as the order branch: "00000" or BNum "1" skips the
                // inner join to Belrator_BRight.
                if (BNum == "1" || UserID == "00000")
                {
                    sBranch = "  ";
                }
                else
                {
                    sBranch += "   join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                }
                // Stock d is joined through sBranch rather than in the main FROM text, so both
                // KNum paths must add it. The SELECT reads d.usercode and d.fullname.
                if (KNum == "1")
                {
                    sBranch += " left join Stock d on a.ktypeid=d.typeId ";
                }
                else
                {

                    sBranch += "  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + "'  left join Stock d on a.ktypeid=d.typeId  ";
                }

                string sBranch_ = "";
                string sPnum_ = "";
                string sPnum = "";

                // In this branch sPnum_ holds the product-rights join that goes into the
                // subqueries' FROM lists, and sPnum stays empty.
                if (PNum == "1")
                {
                    sPnum_ = "  ";
                }
                else
                {
                    sPnum_ = " left join Belrator_pRight kk on b.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + "' ";
                }
                // With a product prefix, the rights joins for the subqueries are rebuilt as in the
                // order branch, and user "00000" clears them.
                if (PTypeID_.ToString() != "")
                {
                    if (UserID == "00000")
                    {
                        sBranch_ = "  ";
                        sPnum_ = "   ";
                    }
                    else
                    {
                        if (BNum == "1")
                        {
                            sBranch_ = "  ";
                        }
                        else
                        {
                            sBranch_ = "  left join Belrator_BRight wb on a.btypeid=wb.RightID  and wb.Etypeid='" + UserID + "'  ";
                            if (KNum == "1")
                            {
                            }
                            else
                            {
                                sBranch_ = "  left join Belrator_BRight wb on a.btypeid=wb.RightID    and wb.Etypeid='" + UserID + "'  left join Belrator_KRight k on a.ktypeid=k.RightID    and k.Etypeid='" + UserID + "'  ";
                            }
                        }


                        if (PNum == "1")
                        {
                            sPnum_ = "  ";
                        }
                        else
                        {
                            sPnum_ = " left join Belrator_pRight kk on b.PtypeId=kk.RightID   and kk.Etypeid='" + UserID + "' ";
                        }
                    }
                }

                string sBillCode_ = "";
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    IsBussiness_ = "2";
                    // Keeps vouchers of the listed types that have a dlydata line whose product
                    // matches the prefix, with the same header filters as the outer query.
                    sBillCode_ = "and ( a.vchcode in (   select a.Vchcode from dlydata b   " + sPnum_ + " ,DlyNdx a " + s_newstk2 + sBranch_ + "  where a.vchcode=b.vchcode and  a.draft='" + IsBussiness_ + "' and b.PtypeId like '" + PTypeID_ + "%' and  a.etypeid like  '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%' and  ( a.VchType='11'  or a.VchType='34' or a.VchType='45' or a.VchType='6' or a.VchType='17'or a.VchType='12' or a.VchType='222' or a.VchType='223' or a.VchType='218' or a.VchType='234' or a.VchType='24' or  a.VchType='100' or a.VchType='36'  or a.VchType='66' ) and a.Number like  '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like  '" + KTypeID_ + "%'      and a.summary like '" + Comment + "%' " + VchType + sPnum + s_newstk1 + "and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'  group by a.Vchcode   ) ";

                    // The dlya set for voucher types 4 and 66 has no product condition, so it is
                    // OR-ed in only when no product prefix is given. The "and (" opened above is
                    // closed after it in both cases.
                    if (string.IsNullOrEmpty(PTypeID_))
                    {
                        sBillCode_ += "OR a.vchcode in (   select a.Vchcode from dlya b   ,DlyNdx a " + s_newstk2 + sBranch_ + "  where a.vchcode=b.vchcode and  a.draft='" + IsBussiness_ + "' and  a.etypeid like  '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  ( a.VchType='4' or a.VchType='66') and a.Number like  '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like  '" + KTypeID_ + "%'      and a.summary like '" + Comment + "%' " + VchType + s_newstk1 + "and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'  group by a.Vchcode   ) ";
                    }
                    sBillCode_ += " ) ";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    IsBussiness_ = "1";
                    // Draft vouchers are matched through BakDly lines, with type 4 in the same
                    // list instead of in a separate OR set.
                    sBillCode_ = " and  a.vchcode in (   select a.Vchcode from BakDly b " + sPnum_ + ",DlyNdx a " + s_newstk2 + sBranch_ + " where a.vchcode=b.vchcode and  a.draft='" + IsBussiness_ + "' and b.PtypeId like '" + PTypeID_ + "%'   and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  (  a.VchType='11'  or a.VchType='34' or a.VchType='4' or a.VchType='45' or a.VchType='6' or a.VchType='17'or a.VchType='12' or a.VchType='222'or a.VchType='223'  or a.VchType='36' or a.VchType='218' or a.VchType='234' or a.VchType='24' or  a.VchType='100'  or a.VchType='66' )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'    " + VchType + sPnum + s_newstk1 + " and a.summary like '" + Comment + "%'  and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'  group by a.Vchcode   ) ";

                }


                // AtypeId, FullName, UserCode and atyeptotal come from kk, the BakDly lines with
                // UsedType '3' joined to Atype. A voucher with several distinct account and amount
                // pairs there gives one row per pair.
                sbSql.Append(" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");

                sbSql.Append(" c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName,  ");

                // As in the order branch, Summary is filled from a.comment and Comment from
                // a.summary.
                sbSql.Append(" d.fullname KTypeName,b.fullname UserName, a.comment as Summary ,a.summary Comment,  ");
                sbSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( a.total as decimal(20,8)) as varchar(2000)) END as Total,bb.FullName STypeName,bb.usercode STypeCode    ");
                // STypeName and STypeCode come from the Branch row of a.BranchId. sBranch follows
                // directly, so its rights join and Stock d can refer to a.
                sbSql.Append("  from Dlyndx a  LEFT JOIN  Branch bb ON a.BranchId=bb.BranchId " + sBranch + " left join employee f on f.typeid=a.EtypeId  ");




                sbSql.Append(" left join  ");
                sbSql.Append(" employee b on a.etypeid=b.typeId " + s_newstk2 + "   LEFT join VchType v on a.VchType=v.Vchtype     ");
                sbSql.Append(" left join  btype c on  a.btypeid=c.typeId left join Department DE on a.Dtypeid=DE.typeId  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='3')gg left join Atype   ");
                sbSql.Append(" on  Atype.TypeID=AtypeId  ");
                sbSql.Append("  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                sbSql.Append("  on kk.Vchcode=a.Vchcode    ");
                // Red-reversed vouchers are excluded by requiring both RedOld and RedWord to be
                // 'F'.
                sbSql.Append(" where draft='" + IsBussiness_ + "'  and a.btypeid like '" + BTypeID_ + "%'  and a.RedOld ='F' and a.RedWord  ='F'  " + customer + sCustomer);
                sbSql.Append(" and a.etypeid like '" + ETypeID_ + "%' " + ETypeID_2 + " and a.ktypeid like '" + KTypeID_ + "%'   " + sBillCode_);
                // Here the comment filter is a substring match on a.Comment, while the subqueries
                // match a.summary by prefix.
                sbSql.Append(" and a.number like '%" + BillCode + "%' " + VchType + " and a.Comment like '%" + Comment + "%' ");
                sbSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' " + Sort);




            }
            dt = new DataTable();
            // Only the first table of the query result is returned.
            dt = SQLDBManger.getDbHelper(DbName).Query(sbSql.ToString()).Tables[0];
            return dt;
        }

        /// <summary>
        /// Lists purchased quantities per product, color, size, date and supplier for voucher types
        /// 6, 7 and 34 with Draft '2' and RedWord 'F', within the date range and ID prefixes.
        /// getUserPower is not called here, so PNum and BNum must already hold this user's rights.
        /// </summary>
        public override DataTable GetProcurementDetailStat(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId)
        {
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            UserId = EscapeSqlLiteral(UserId);
            DataTable dt = new DataTable();
            StringBuilder sbSql = new StringBuilder();
            string Sort = "";
            // Values 1 to 6 sort by Qty, Total or Price in pairs, descending first and then
            // ascending. The columns are text, so they are cast to DECIMAL(10,2) for numeric
            // order.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    Sort = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    Sort = " order by cast(Qty as DECIMAL(10,2))  asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    Sort = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Sort = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    Sort = " order by cast(Price as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    Sort = " order by cast(Price as DECIMAL(10,2)) asc  ";
                }
            }
            string A = "";
            string A_ = "";
            
            string sjPnum,sjBnum,secon_PnumBnum,fif_PnumBnum;
            string a_ = string.Empty;
            // With product rights, the FROM list starts at Belrator_PRight and left joins PType
            // with the user in the ON clause. The later B.PTypeID=P.TypeID then drops rights rows
            // of other users, whose P is null, and sjBnum ties the line's product to the right.
            if (PNum == "1")
            {
                sjPnum = " PType p ";
                sjBnum = " ";
            }
            else
            {
                sjPnum = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + "'";
                sjBnum = "AND B.PTypeID=w.rightid";
                
            }
            // Supplier rights work the same way: BT is null for other users' rows, and
            // BT.TypeID=A.BTypeID removes them.
            if (BNum == "1")
            {
                secon_PnumBnum = "  ,BType BT";
                fif_PnumBnum = "";
            }
            else
            {
                secon_PnumBnum = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + UserId + "' ";
                fif_PnumBnum = " and A.BTypeID=wb.RightID ";
            }

            sbSql.Append(" Select CONVERT(varchar(10),A.Date,121) AS BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName,");
            sbSql.Append(" P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,"+
                "  '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size, ");
            // Whole quantities come back with two decimals and fractional ones with one, so 5
            // becomes "5.00" and 2.34 becomes "2.3".
            sbSql.Append(" CASE WHEN Cast(SUM(c.Qty)  as int)=SUM(c.Qty)  " +
                "  THEN Cast(Cast(SUM(c.Qty) as decimal(18,2)) as varchar(20))  " +
                "  ELSE Cast(Cast(SUM(c.Qty)  as decimal(18,1)) as varchar(20)) END  as Qty,   ");
            // Price is SaleMoney divided by quantity over the group. A zero quantity yields '0'
            // instead of a division by zero.
            sbSql.Append(" case when sum(b.qty)=0 "
                + " then '0' else "
                +" case WHEN Cast(sum(B.SaleMoney)/sum(B.qty) as int)=sum(B.SaleMoney)/sum(B.qty)   "
                +" THEN Cast(Cast(sum(B.SaleMoney)/sum(B.qty) as decimal(18,2)) as varchar(20)) "
                +" ELSE Cast(Cast(sum(B.SaleMoney)/sum(B.qty) as decimal(18,1)) as varchar(20)) end END as Price, ");
            sbSql.Append(" CASE WHEN Cast(sum(c.SaleMoney) as int)=sum(c.SaleMoney)  ");
            sbSql.Append(" THEN Cast(Cast(sum(c.SaleMoney)  as decimal(18,2)) as varchar(20))   ");
            sbSql.Append(" ELSE Cast(Cast(sum(c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total    ");
            
            // C holds the color and size lines of each DlyData row, joined on Vchcode and
            // DlyOrder. Qty and Total are summed from C, and Price from B.
            sbSql.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E," + sjPnum + secon_PnumBnum + "  " + A);
            sbSql.Append(" Where A.vchcode=B.vchcode and (A.vchtype='6' Or A.vchtype='7' Or A.vchtype='34'  ) and A.RedWord='F' and A.Draft='2'   ");
            sbSql.Append(" and  B.PTypeID=P.TypeID " + sjBnum + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder   " + A_ );
            sbSql.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + fif_PnumBnum + "  ");
            sbSql.Append(" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' ");
            sbSql.Append(" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'  ");
            sbSql.Append(" And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'   ");
            // Grouping includes the raw a.Date, so one product, color, size and supplier
            // combination gives a row per distinct date value.
            sbSql.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName,P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,a.Date,BT.TypeId,BT.UserCode,BT.FullName " + Sort);
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// Rolls up purchases (voucher types 6, 7 and 34, Draft '2', RedOld 'F') to the direct
        /// children of product class PTypeID_, or to PTypeID_ itself when its sonnum is '0'. Line
        /// product IDs are cut to len(PTypeID_)+j characters and matched to P.TypeID. Products
        /// without purchases still appear, with zeros, through the LEFT JOIN.
        /// </summary>
        public override DataTable GetProcurementGoodsStat(string DbName, string BeginDate, string EndDate, string PTypeID_, string BTypeID_, string ETypeID, string KTypeID_, string STypeID_, string DTypeID_, int j, string UserId)
        {
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            STypeID_ = EscapeSqlLiteral(STypeID_);
            UserId = EscapeSqlLiteral(UserId);
            DataTable dt = new DataTable();
            StringBuilder sbSql = new StringBuilder();
            string s_newstk1 = "", s_newstk2 = "";
            string A, B, C, D,q;
            q = "";
            // User "00001" skips all rights joins. B is the tail of the subquery's FROM list and
            // must end with "where" or "and", because the voucher-type condition is appended right
            // after it.
            if (UserId == "00001")
            {
                A = " PType P ";
                B = " where ";
            }
            else
            {
                if (PNum == "1")
                {
                    A = " PType P ";
                }
                else
                {
                    A = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + "' ";
                }

                if (BNum == "1")
                {
                    B = " where ";
                }
                else
                {
                    // With supplier rights, w is checked against the line's BTypeID. When product
                    // rights also apply, wp is checked against its PTypeID, both for UserId.
                    if (PNum == "1")
                    {
                        B = " ,Belrator_BRight w where w.RightID=b.BTypeID and w.Etypeid='" + UserId + "' and ";
                    }
                    else
                    {
                        B = " ,Belrator_PRight wp,Belrator_BRight w where wp.RightID=b.PTypeID and w.RightID=b.BTypeID and w.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";
                    }
                }
            }
            string a_ = "";
            // An empty STypeID_ gives like '%', and a single value gives a prefix match. A comma
            // list gives an OR group, so "01,02,03" becomes And (a.BranchID like '01%' or
            // a.BranchID like '02%' or a.BranchID like '03%' ).
            if (STypeID_.ToString().Trim() == "")
            {
                a_ = "  And a.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] array = STypeID_.Split(',');
                if (array.Length == 1)
                {
                    a_ = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    // The first element opens the parenthesis, the last closes it, and the middle
                    // ones only add "or".
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (i == 0)
                        {
                            a_ = a_ + "  And (a.BranchID like '" + array[i] + "%'  ";
                        }
                        else if (i == array.Length - 1)
                        {
                            a_ = a_ + "  or a.BranchID like '" + array[i] + "%' ) ";
                        }
                        else
                        {
                            a_ = a_ + "  or a.BranchID like '" + array[i] + "%'  ";
                        }
                    }
                }
            }
            sbSql.Append(" Select P.TypeID AS PTypeID_,P.ParID as ParID,P.Sonnum as Sonnum, P.UserCode as PTypeCode,P.FullName as PTypeName,P.Unit1 as Unit,  ");
            
            sbSql.Append(" CASE WHEN Cast(Isnull(B.Qty,'0') as int)=Isnull(B.Qty,'0')  ");
            sbSql.Append(" THEN Cast(Cast(Isnull(B.Qty,'0') as decimal(18,2)) as varchar(20))  ");
            sbSql.Append(" ELSE Cast(Cast(Isnull(B.Qty,'0') as decimal(18,1)) as varchar(20)) END  as Qty,  ");
            sbSql.Append(" CASE WHEN Cast(Isnull(B.Price,'0') as int)=Isnull(B.Price,'0') ");
            sbSql.Append(" THEN Cast(Cast(Isnull(B.Price,'0') as decimal(18,2)) as varchar(20)) ");  
            sbSql.Append(" ELSE Cast(Cast(Isnull(B.Price,'0') as decimal(18,1)) as varchar(20)) END  as Price,  ");  
            sbSql.Append(" CASE WHEN Cast(IsNull(B.Total,'0') as int)=IsNull(B.Total,'0') ");
            sbSql.Append(" THEN Cast(Cast(IsNull(B.Total,'0') as decimal(18,2)) as varchar(20)) ");
            sbSql.Append(" ELSE Cast(Cast(IsNull(B.Total,'0') as decimal(18,1)) as varchar(20)) END  as Total ");
            sbSql.Append(" From " + A + " Left Join (  ");
            // For example, PTypeID_ "00001" and j 5 make the prefix length 10, so a line for
            // product "000010000200003" counts toward "0000100002".
            sbSql.Append(" Select SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ")  as PTypeID,   Sum(B.Qty) as Qty,  ");
            // Price is Tax_total divided by Qty for the group, and a zero quantity gives '0'.
            sbSql.Append(" Case When Sum(B.Qty)<>'0' Then IsNull(Sum(B.Tax_total)/Sum(B.Qty),'0') Else '0' End as Price,  ");
            sbSql.Append(" Sum(B.Tax_total) as Total From Dlyndx A  " + s_newstk2 + "  ,DlyData B  " + B + " (A.vchtype='6' Or A.vchtype='7' Or A.vchtype='34' )" +
                " and A.RedOld='F' and A.Draft='2'  ");
            sbSql.Append(" and A.vchcode=B.vchcode  " + q + a_);
            sbSql.Append(" and A.Date>='" + BeginDate + "'  and A.Date<='" + EndDate + "'  and A.BTypeID LIKE  '" + BTypeID_ + "%'  ");
            sbSql.Append(" And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'  ");
            sbSql.Append(" Group By SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ")  ");
            sbSql.Append(" ) B On SubString(B.PTypeID,1,len('" + PTypeID_ + "')+" + j + ")=P.TypeID   ");
            sbSql.Append(" Where  P.Deleted='0'  ");
            // Children are found by ParID. A leaf class passed as PTypeID_ is shown as its own
            // single row.
            sbSql.Append(" and (P.ParID ='" + PTypeID_ + "'  Or (P.TypeID='" + PTypeID_ + "'  and P.sonnum='0')) ORDER BY Total DESC ");
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), dt);
            return dt;
        }
        /// <summary>
        /// Works like the goods rollup but by supplier: purchase lines are grouped by the first
        /// len(BTypeID_)+j characters of bTypeID and joined to BType rows that are direct children
        /// of BTypeID_, or to BTypeID_ itself when it is a leaf. Suppliers with usertype 0, 1, 6 or
        /// 7 are left out. PNum and BNum are read without calling getUserPower.
        /// </summary>
        public override DataTable GetProcurementSupplierStat(string DbName, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string DTypeID_, int j, string UserId)
        {
            BeginDate = EscapeSqlLiteral(BeginDate);
            EndDate = EscapeSqlLiteral(EndDate);
            KTypeID_ = EscapeSqlLiteral(KTypeID_);
            PTypeID_ = EscapeSqlLiteral(PTypeID_);
            ETypeID = EscapeSqlLiteral(ETypeID);
            BTypeID_ = EscapeSqlLiteral(BTypeID_);
            UserId = EscapeSqlLiteral(UserId);
            DataTable dt = new DataTable();
            StringBuilder sbSql = new StringBuilder();

            string A, B, C, D,E;
            string af = "";
            string ar = "";
            string q = "";
            string ur = "";
            // For the root value "00000", j is forced to 0, so the grouping prefix is exactly 5
            // characters, whatever j the caller passed.
            if (BTypeID_ == "00000")
            {
                j = 0;
            }
           
            // User "00001" skips the rights joins. B closes the subquery's FROM list and ends with
            // "where" or "and" so the voucher-type condition can follow.
            if (UserId == "00001")
            {
                A = " BType BT ";
                B = " PType P where";
            }
            else
            {
                if (BNum == "1")
                {
                    A = " BType BT ";
                }
                else
                {
                    A = " BType BT  left join Belrator_BRight W on W.RightID=BT.typeId and w.Etypeid='" + UserId + "' ";
                }

                if (PNum == "1")
                {
                    B = " PType P where ";
                }
                else
                {
                    if (BNum == "1")
                    {
                        B = " Belrator_PRight Wp,PType P where Wp.RightID=P.typeId and wp.Etypeid='" + UserId + "' and  ";
                    }
                    else
                    {
                        B = " Belrator_BRight w ,Belrator_PRight Wp,PType P where Wp.RightID=P.typeId and b.bTypeID=w.RightID and w.Etypeid='" + UserId + "' and wp.Etypeid='" + UserId + "' and ";
                    }
                }
            }
            sbSql.Append("  Select BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum,  ");
            sbSql.Append("  BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit,  ");
            // Qty, Price and Total are returned as text with two decimals in both cases, so 3
            // becomes "3.00".
            sbSql.Append("  CASE WHEN Cast(ISNULL(B.Qty,0) as int)=ISNULL(B.Qty,0) THEN Cast(Cast(ISNULL(B.Qty,0) as decimal(18,2)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Qty,0) as decimal(18,2)) as varchar(20)) END as Qty , ");
            sbSql.Append("  CASE WHEN Cast(ISNULL(B.Price,0) as int)=ISNULL(B.Price,0) THEN Cast(Cast(ISNULL(B.Price,0) as decimal(18,2)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Price,0) as decimal(18,2)) as varchar(20)) END as Price ,");
            sbSql.Append("  CASE WHEN Cast(ISNULL(B.Total,0) as int)=ISNULL(B.Total,0) THEN Cast(Cast(ISNULL(B.Total,0) as decimal(18,2)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Total,0) as decimal(18,2)) as varchar(20)) END as Total ");
            sbSql.Append("  From " + A + " Left Join ( Select SubString(B.bTypeID,1,len('" + BTypeID_ + "')+" + j + ") as BTypeID,'' as Unit1,Sum(B.Qty) as Qty,  ");
            // Total is the negated sum of DiscountTotal, while Price divides the unnegated sum by
            // Qty. A zero quantity gives '0'.
            sbSql.Append("  Case When Sum(B.QTY)<>0 Then IsNull(Sum(B.DiscountTotal)/Sum(B.Qty),'0') Else '0' End as Price, -Sum(B.DiscountTotal) as Total  ");
            sbSql.Append("  From Dlyndx A  " + af + "  ,dlydata B," + B + " ");
            sbSql.Append("  (A.vchtype='6' Or A.vchtype='7' Or A.vchtype='34' ) and  A.Redold='F' and A.Draft='2'  ");
            // Lines count only when their product is not deleted and matches the PTypeID_ prefix,
            // so supplier totals cover just those products.
            sbSql.Append("  and A.Vchcode=B.Vchcode and B.PTypeID=P.TypeID And P.Deleted='0'  " + ar);
            sbSql.Append("  and A.Date>='" + BeginDate + "' and A.Date<='" + EndDate + "'  and P.TypeID LIKE  '" + PTypeID_ + "%'   ");
            sbSql.Append("  And A.KTypeID like  '" + KTypeID_ + "%'  and A.ETypeID like  '" + ETypeID + "%'    Group By SubString(B.bTypeID,1,len('" + BTypeID_ + "')+" + j + ")   ");
            sbSql.Append("  ) B On BT.TypeID=SubString(B.BTypeID,1,len('" + BTypeID_ + "')+" + j + ") Where  (BT.ParID ='" + BTypeID_ + "' Or (BT.TypeID='" + BTypeID_ + "'  and BT.Sonnum='0')) and bt.usertype!='1' and bt.usertype!='0' and bt.usertype!='6' and bt.usertype!='7'  " + q);
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), dt);
            return dt;
        }
    }
}
