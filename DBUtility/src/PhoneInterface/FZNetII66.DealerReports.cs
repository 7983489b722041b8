/*
 * Builds and runs SQL Server report queries for this phone interface: product stock detail,
 * uploaded photo records, bill review lists and dealer balances. It also creates VIP cards,
 * storing the password with a reversible character-shift encoding. Each query method builds one
 * SQL string, putting every caller string it inserts through EscapeSql first. It then passes the
 * text to SQLDBManger.getDbHelper(DbName), whose result table it returns. The rights flags PNum,
 * KNum and BNum are instance state shared between methods. GetDealersBusinessInReport fills them
 * through getUserPower and then forces BNum, KNum and ENum to "1", so later GetLinearList or
 * GetDealersBTypeAPTotalReport calls on the same instance read those values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 仿真NetII_66 接口
    /// </summary>
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles every single quote so a value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, and string concatenation then inserts it as empty
        /// text. % and _ are left as they are, so inside LIKE patterns they still act as wildcards.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region GetLinearList 获取明细报单资料
        /// <summary>
        /// 获取明细报单资料
        /// </summary>
        /// <param name="NotZreo">0，相当于多条件查询网点销量时的加载所有商品，有库存没销量的也被创建；1,相当于只加载有销量的商品。</param>
        public override System.Data.DataTable GetLinearList(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int j, string UserId, string DbName, int NotZreo)
        {
            // Returns one row per non-deleted product (root "00000" excluded), left-joined to
            // stock totals aggregated per product over the matching warehouses and branches.
            // Products with no stock rows still appear with 0 values unless NotZreo is 1.
            DataTable Newtab = new DataTable();
            StringBuilder strSql = new StringBuilder();
            string typestr = "";
            string KtypeStr = "";
            string str3 = "";
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    str3 = " order by cast(Qty as DECIMAL(10,2)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    str3 = " order by cast(Qty as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    str3 = " order by cast(Total as DECIMAL(10,2)) desc  ";

                }
                else if (SortID.ToString().Trim() == "4")
                {
                    str3 = " order by cast(Total as DECIMAL(10,2)) asc  ";

                }
                else if (SortID.ToString().Trim() == "5")
                {
                    str3 = " order by cast(Price as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    str3 = " order by cast( Price as DECIMAL(10,2)) asc  ";
                }
            }
            if (PTypeID_ == "00000")
            {
                j = 0;
            }
            string sql2 = "";
            // An empty branch list gives the pattern '%', which matches any non-null BranchID. A
            // single id becomes a prefix match.
            if (STypeID_.ToString().Trim() == "")
            {
                sql2 = "  And st.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
            }
            else
            {
                // Several comma-separated ids become one parenthesised OR group. For example
                // "01,02,03" gives And (st.BranchID like '01%' or st.BranchID like '02%' or
                // st.BranchID like '03%' ). The first element opens the bracket and the last one
                // closes it.
                string[] StorgeAtypeid = STypeID_.Split(',');
                if (StorgeAtypeid.Length == 1)
                {
                    sql2 = "  And st.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
                }
                else
                {
                    for (int kk = 0; kk < StorgeAtypeid.Length; kk++)
                    {
                        if (kk == 0)
                        {
                            sql2 += "  And (st.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                        }
                        else
                        {
                            if (kk == StorgeAtypeid.Length - 1)
                            {
                                sql2 += "  or st.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%' ) ";
                            }
                            else
                            {
                                sql2 += "  or st.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                            }
                        }
                    }
                }
            }
            // UserId "00000" skips the rights tables entirely. Otherwise PNum and KNum, instance
            // fields filled earlier by getUserPower, decide whether product and warehouse rights
            // rows restrict the result, with "1" meaning no restriction.
            if (UserId == "00000")
            {
                typestr = " PType P ";
                KtypeStr = " GoodsStocks GS where ";
            }
            else
            {
                if (PNum == "1")
                {
                    typestr = " PType P ";
                }
                else
                {
                    // Product rows are reached through the user's Belrator_PRight entries, so only
                    // products listed there get names and codes.
                    typestr = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + EscapeSql(UserId) + "' ";
                }
                if (KNum == "1")
                {
                    // Each KtypeStr variant ends in "where " or "and ", because the subquery text
                    // appends its next condition (GS.Qty<>0) directly after it.
                    KtypeStr = " GoodsStocks GS where ";
                }
                else
                {
                    if (PNum == "1")
                    {
                        KtypeStr = "  Belrator_KRight W , GoodsStocks GS where w.RightID=GS.KtypeId and w.Etypeid='" + EscapeSql(UserId) + "' and ";
                    }
                    else
                    {
                        // When both product and warehouse rights apply, stock rows must match both
                        // the user's warehouse rights and product rights.
                        KtypeStr = "  Belrator_KRight W , GoodsStocks GS,Belrator_PRight wp where w.RightID=GS.KtypeId and GS.PtypeId=wp.RightID and w.Etypeid='" + EscapeSql(UserId) + "' and wp.Etypeid='" + EscapeSql(UserId) + "' and ";
                    }
                }
            }
            string sql3 = "";
            // Applied to the outer query after the left join. A product with no stock rows has a
            // NULL Qty, and NULL<>'0' is not true, so NotZreo = 1 drops it along with products
            // whose total is zero.
            if (NotZreo == 1)
            {
                sql3 = " and GS.Qty<>'0'  ";
            }
            strSql.Append("   Select P.UserCode AS PTypeCode,P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName, P.Unit1 as  Unit, ");
            // Whole numbers are shown with two decimals and others are first cut to one decimal,
            // then cast back to decimal(18,2). For example 4 becomes 4.00, and 3.46 becomes 3.5,
            // then 3.50.
            strSql.Append("  cast( CASE WHEN Cast(IsNull(GS.Qty,'0') as int)=IsNull(GS.Qty,'0') THEN Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,2)) as varchar(20))   ");
            strSql.Append("  ELSE Cast(Cast(IsNull(GS.Qty,'0') as decimal(18,1)) as varchar(20)) END as decimal(18,2)) Qty,      ");
            strSql.Append("  P.Unit2 as  Unit1, ");
            // Quantity in the second unit. It is '0' whenever UnitRate1 truncates to 0 as an int,
            // which also avoids dividing by zero.
            strSql.Append("  CASE WHEN Cast(p.UnitRate1 AS INT)=0 THEN '0' ELSE   CASE WHEN Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as int)=IsNull(GS.Qty*(1/p.UnitRate1),'0') THEN Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,2)) as varchar(20))   ");
            strSql.Append("  ELSE Cast(Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,1)) as varchar(20)) END end as Qty1,      ");
            strSql.Append("  CASE WHEN Cast(IsNull(GS.Price,'0') as int)=IsNull(GS.Price,'0') THEN Cast(Cast(IsNull(GS.Price,'0') as decimal(18,2)) as varchar(20))    ");
            strSql.Append("   ELSE Cast(Cast(IsNull(GS.Price,'0') as decimal(18,1)) as varchar(20)) END  as Price,");
            strSql.Append("  cast(  CASE WHEN Cast(IsNull(GS.Total,'0')  as int)=IsNull(GS.Total,'0')  THEN Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,2)) as varchar(20))     ");
            strSql.Append("  ELSE Cast(Cast(IsNull(GS.Total,'0')  as decimal(18,1)) as varchar(20)) END as decimal(18,2)) Total , ");
            strSql.Append("  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0') THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,2)) as varchar(20))   ");
            strSql.Append("   ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,1)) as varchar(20)) END  as RetailPrice, ");
            strSql.Append("   cast( CASE WHEN Cast(IsNull(GS.Total ,'0') as int)=IsNull(GS.Total ,'0') THEN Cast(Cast(IsNull(GS.Total ,'0') as decimal(18,2)) as varchar(20))    ");
            strSql.Append("  ELSE Cast(Cast(IsNull(GS.Total ,'0') as decimal(18,1)) as varchar(20)) END as  decimal(18,2)) AveTotal    ");
            strSql.Append("  From " + typestr + "  Left Join  ");
            // Aggregates stock per product over GoodsStocks rows with nonzero quantity whose
            // warehouse id starts with KTypeID_, joined to stock so the branch filter sql2 can
            // apply.
            strSql.Append(" ( Select  GS.PTypeID  as PTypeID,ISnull(Sum((GS.Qty)),'0') as Qty,     ");
            // Average cost is total value over total quantity, e.g. Total 100 over Qty 8 gives
            // 12.5. It falls back to '0' when the quantities sum to zero.
            strSql.Append(" Case When Sum(GS.Qty)<>0 Then ISnull(Sum(Total)/Sum(GS.Qty),'0') Else '0' End as Price,    ");
            strSql.Append(" ISnull(Sum(Total),'0') as Total  From stock st , " + KtypeStr + " GS.Qty<>0 and GS.KTypeID Like   '" + EscapeSql(KTypeID_) + "%'  and gs.ktypeid=st.typeid       " + sql2);
            strSql.Append("  Group By  GS.PTypeID  )GS On  GS.PTypeID =P.TypeID  Where  P.Deleted='0' AND p.TypeID<>'00000'   ");
            // "00000" lists every product. Any other id keeps only leaf products (sonnum '0')
            // whose TypeID starts with that id.
            if (PTypeID_ == "00000")
            {
                strSql.Append(sql3);
            }
            else
            {
                strSql.Append(" and (  (P.TypeID like '" + EscapeSql(PTypeID_) + "%' and P.sonnum='0'))   " + sql3);
            }
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), Newtab);
        }
        #endregion

        #region GetPhotoList 获取拍照图片
        /// <summary>
        /// 获取拍照图片
        /// </summary>
        /// <param name="bdate">开始时间</param>
        /// <param name="edate">结束时间</param>
        /// <param name="imagetype">拍照类型</param>
        /// <param name="userid">部门id</param>
        /// <param name="sortid">排序</param>
        public override System.Data.DataTable GetPhotoList(string DbName, string bdate, string edate, string imagetype, string userid, string btypeid, string sortid)
        {
            // Lists uploaded photo bills with their image type, customer, uploader and the count
            // of list rows per image group. The result is always ordered by billdate ascending,
            // and each filter is added only when its argument is non-blank.
            DataTable newtalbe = new DataTable();
            string sql1;
            string ssort = "";
            string sttype = "";
            string quertuserid = "";
            if (sortid.Trim() == "1")
            {
                ssort = "  order by  u.billdate desc  ";

            }
            else if (sortid.Trim() == "1")
            {
                ssort = "  order by  l.ImageTypeID    ";
            }
            else if (sortid.Trim() == "3")
            {
                ssort = "  order by  u.Btypeid   ";
            }
            // SQL Server SUBSTRING starting at 0 with length 11 yields the first ten characters of
            // billdate. They are compared as text, so bdate and edate must use the same layout as
            // the stored value.
            if (bdate.Trim() != "")
            {
                quertuserid = " and substring(u.billdate,0,11) >= '" + EscapeSql(bdate) + "' ";
            }
            if (edate.Trim() != "")
            {
                quertuserid += " and substring(u.billdate,0,11) <= '" + EscapeSql(edate) + "' ";
            }
            if (btypeid.Trim() != "")
            {
                quertuserid += " and u.Btypeid='" + EscapeSql(btypeid) + "' ";
            }
            if (userid.Trim() != "")
            {
                quertuserid += " and u.etypeid ='" + EscapeSql(userid) + "' ";
            }
            // The image type filter targets the joined list subquery, so it narrows rows by
            // l.ImageTypeID rather than by the upload header.
            if (imagetype.Trim() != "")
            {
                sttype = " and l.ImageTypeID='" + EscapeSql(imagetype) + "' ";
            }
            // Subquery l counts list rows per BillId, ImageTypeID, Times and ImgIn. After the left
            // joins, the outer GROUP BY collapses duplicates into one row per bill, image type and
            // count. The user join only matches users that are neither deleted nor stopped.
            sql1 = "  select u.BillId,u.GPS,l.ImageTypeID,U.address,u.billdate Times,dbo.FN_UpLoadImageGroup(u.BillId,l.ImageTypeID) ImgIn,Belrator_ImageType.Typename, u.Btypeid,u.billdate billdate,u.DeviceID,u.etypeid ,u.COMMENT, btype .fullname cusname" +
              ",e.LoginName fullname,l.num from Belrator_UpLoadImage u left join (  select BillId,count(*) num,ImageTypeID,Times,ImgIn from Belrator_UpLoadImage_list " +
              "group by BillId,ImageTypeID,Times,ImgIn)l on l.BillId=u.BillId  left join btype on btype.typeid=u.Btypeid  left join Belrator_ImageType on Belrator_ImageType.TypelId=l.ImageTypeID" +
              " left join belrator_user e on e.loginid =u.etypeid and e.deleted!='1'   and e.isstop!='1' where 1=1 " + sttype + quertuserid + "  and u.deleted!='1'  GROUP BY u.BillId,u.GPS,Belrator_ImageType.Typename,l.ImageTypeID,U.address,  u.Btypeid,u.billdate ,u.DeviceID,u.etypeid ,u.COMMENT,btype .fullname ,e.LoginName ,l.num  order by u.billdate  ";
            return SQLDBManger.getDbHelper(DbName).sql_table(sql1,newtalbe);

        }
        #endregion

        #region SysPassWord 密码简单加密方法
        /// <summary>
        /// Reversible shift encoding: encodeType -1 decodes and any other value encodes. The round
        /// trip holds for characters in the 0–127 range.
        /// </summary>
        public static string SysPassWord(string str, int encodeType)
        {
            string Signal1 = "ChewgForfouInfoMatiograsp";
            string Signal2 = "Soraoubed";
            // The shift key is the concatenation of the two literals, and key characters are
            // picked by position modulo the key length plus one.
            string Signal = Signal1 + Signal2;
            int leng = Signal.Length;
            string retStr = "";

            // Empty input is returned unchanged in both directions. Null is not handled here, so
            // str.Length would throw later.
            if (str == "")
            {
                return str;
            }

            if (encodeType == -1)
            {
                // Drops the first and last characters, the delimiters that the encode branch adds,
                // so decoding expects at least two characters.
                string s1 = str.Substring(1, str.Length - 2);

                for (int i = 0; i < s1.Length; i++)
                {
                    char c1 = s1[i];
                    char c2 = Signal[i % (leng + 1)];
                    // Undoes the encode shift. For example, an encoded 19 with key code 50 gives
                    // -31, and adding 128 restores 97.
                    int k = c1 - c2;

                    if (k < 0)
                    {
                        retStr += ((char)(k + 128)).ToString();
                    }
                    else
                    {
                        retStr += ((char)k).ToString();
                    }
                }
            }
            else
            {
                for (int i = 0; i < str.Length; i++)
                {
                    char c1 = str[i];
                    char c2 = Signal[i % (leng + 1)];
                    // Adds the key code and wraps sums above 127 back by 128. For example 'a' (97)
                    // with key code 50 gives 147, which becomes 19.
                    int k = c1 + c2;

                    if (k > 127)
                    {
                        retStr += ((char)(k - 128)).ToString();
                    }
                    else
                    {
                        retStr += ((char)k).ToString();
                    }
                }

                // Delimiters mark the value as encoded. The decode branch strips exactly one
                // character from each end.
                retStr = "|" + retStr + "|";
            }

            return retStr;
        }
        #endregion

        #region InsertVipCard 新增会员卡 ERP专用
        /// <summary>
        /// Creates a VIP card through the ERP procedure FN_FZSetVipCard. It returns the new card
        /// id, the "card already exists" message when no id can be found, or "-1" when anything
        /// else throws.
        /// </summary>
        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            try
            {
                //会员建卡基本表
                Dictionary<string, object> parametes = new Dictionary<string, object>();
                DataTable Newtbl = new DataTable();

                #region 配置参数
                // Every key is added once, because Dictionary.Add throws on a duplicate key and
                // would drop the call into the outer catch, returning "-1". CardId "0" is passed
                // as the id sent to the procedure.
                parametes.Add("CardId", "0");
                parametes.Add("HolderName", back.Person);
                parametes.Add("HolderTel", back.Mobile);
                parametes.Add("Birthday", back.Birthday);
                parametes.Add("HolderID", back.IDCard);
                parametes.Add("HandOutDate", DateTime.Now.ToString("yyyy-MM-dd"));
                parametes.Add("Email", back.Email);
                parametes.Add("sex", back.SexType);
                parametes.Add("HolderAdd", back.Address);
                parametes.Add("Holderwork", back.Company);
                parametes.Add("Comment", back.Comment); 
                parametes.Add("AllConsume", "0");
                parametes.Add("AllIntegral", "0");
                parametes.Add("LJXFJFJE", "0");
                parametes.Add("isover", "0");

                //在添加时将用户输入的密码简单加密存储。
                parametes.Add("PassWord", SysPassWord(back.PWD, 1));

                parametes.Add("Custom1", "");
                parametes.Add("Custom2", "");
                parametes.Add("Custom3", "");
                parametes.Add("Custom4", "");
                parametes.Add("Custom5", "");
                parametes.Add("BranchID", back.STypeID);
                parametes.Add("CardNo", back.CardNO);
                parametes.Add("Typeid", back.CardTypeID);
                parametes.Add("makeDate", DateTime.Now.ToString("yyyy-MM-dd"));
                parametes.Add("State", "1");
                parametes.Add("validDate", "2099-12-31");
                // Stores the holder's name spelling as produced by GetChineseSpell.Convert.
                parametes.Add("HolderPY", GetChineseSpell.Convert(back.Person));

                parametes.Add("UndoIntegral", "0");
                parametes.Add("BirthType", "0");
                parametes.Add("VipRefID", "0");
                parametes.Add("ifstopvipref", "1");
                parametes.Add("etypeid", "");
                parametes.Add("shopid", "0");
                parametes.Add("Handoutdatetime", "");
                #endregion

                //返回会员卡号
                string cardid = "";
                try
                {
                    // Copy keeps a detached copy of the returned table. Any exception from the
                    // procedure is swallowed, Newtbl then stays the empty table created above, and
                    // the fallback lookup below runs.
                    Newtbl = SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", Newtbl, parametes).Copy();
                }
                catch { };

                // The first column of the first returned row is taken as the card id.
                if (Newtbl.Rows.Count > 0)
                {
                    cardid = Newtbl.Rows[0][0].ToString().Trim();
                }
                else
                {
                    // Fallback: looks the card up by card number and holder name, so a card
                    // matching both fields that is already stored is still reported by its id.
                    string sql = "  select CardID from VipCards where CardNo='" + EscapeSql(back.CardNO) + "' and HolderName='" + EscapeSql(back.Person) + "' ";
                    DataTable Newtbl2 = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (Newtbl2.Rows.Count > 0)
                    {
                        cardid = Newtbl2.Rows[0][0].ToString();
                    }
                    else
                    {
                        cardid = "";
                    }
                }

                // A blank id is reported to the caller as the card number already existing.
                // Callers must therefore tell a card id apart from this message and from "-1".
                if (cardid.Trim() == "")
                {
                    return "卡号已存在！";
                }
                else
                {
                    Newtbl.Dispose();
                    return cardid;
                }
            }
            catch 
            {
                return "-1";
            }
        }
        #endregion

        #region GetDealersBusinessInReport 报单审核单据查询
        public override System.Data.DataTable GetDealersBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_,
            string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate,
            string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            // Loads the user's rights flags into the shared instance fields, then overrides three
            // of them. PNum, ANum and SNum keep whatever getUserPower set, and later calls on this
            // instance see the overrides.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BNum = "1";
            KNum = "1";
            ENum = "1";
            StringBuilder strSql = new StringBuilder();
            string str3 = "";
            // The ORDER BY built here is appended only in the union branch. There it sorts the
            // wrapped AA result, and Total is cast back to decimal because the union returns it as
            // text.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    str3 = " order by cast(Total as DECIMAL(10,2)) desc  ";

                }
                else if (SortID.ToString().Trim() == "4")
                {
                    str3 = " order by cast(Total as DECIMAL(10,2)) asc  ";

                }
                else if (SortID.ToString().Trim() == "5")
                {
                    str3 = " order by BillDate   desc  ";
                }
            }
            string STypesql = "";
            string PTYpestr = "";
            string sql2 = "";
            // "Woolorder" queries order headers in DlyNdxOrder, with each order's total summed
            // from BakDlyOrder.discounttotal. Any other value queries sale, purchase and money
            // bills together.
            if (IsBusiness == "Woolorder")
            {
                if (STypeID_.ToString().Trim() == "")
                {
                    sql2 = "  And a.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
                }
                else
                {
                    string[] StorgeAtypeid = STypeID_.Split(',');
                    if (StorgeAtypeid.Length == 1)
                    {
                        sql2 = "  And a.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
                    }
                    else
                    {
                        for (int kk = 0; kk < StorgeAtypeid.Length; kk++)
                        {
                            if (kk == 0)
                            {
                                sql2 += "  And (a.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                            }
                            else
                            {
                                if (kk == StorgeAtypeid.Length - 1)
                                {
                                    sql2 += "  or a.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%' ) ";
                                }
                                else
                                {
                                    sql2 += "  or a.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                                }
                            }
                        }
                    }
                }
                string sql8 = "asaa";
                string inputNoSql = "";
                string zffxsql = "";
                if (BillType != "")
                {
                    zffxsql = " and a.vchtype = '" + EscapeSql(BillType) + "'";
                }
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    sql8 = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    sql8 = "1";
                }
                else
                {
                    sql8 = "xxwwqqttyy";
                }
                // DJTQ "0" limits results to bills whose InputNo, the entering employee, equals
                // ETypeID2_.
                if (DJTQ == "0")
                {
                    inputNoSql = " and a.InputNo='" + EscapeSql(ETypeID2_) + "' ";//仅单据录入人的单据。
                }

                string sql3 = "";
                string sql4 = "";
                if (BNum == "1")
                {
                    sql3 = "  ";
                }
                else
                {
                }
                // One row per order, inner-joined to its voucher type and entering employee, so
                // orders missing either are left out. The other lookups are left joins and may
                // come back empty.
                strSql.Append("    select a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,");
                strSql.Append("  CONVERT(varchar(10),a.date,121)  ");
                strSql.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                strSql.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                strSql.Append("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strSql.Append("   a.comment as Summary,  ");
                strSql.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( b.Total ");
                strSql.Append("  as decimal(18,2)) as varchar(20)) END as Total  ");
                strSql.Append("  from (select b.Vchcode,SUM(b.discounttotal)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                strSql.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + STypesql + " left join  btype c on  a.btypeid=c.typeId  left join Stock d on  d.typeid=a.ktypeId  " + sql3 + " left join employee f on  f.typeid=a.etypeid left join Department DE ");
                strSql.Append("    on a.Dtypeid=DE.TypeId  ");
                // Partner, warehouse, employee and department ids are prefix matches, and an empty
                // argument matches every non-null value. The bill number is matched anywhere in
                // Number, and summary by prefix.
                strSql.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                strSql.Append("  like '" + EscapeSql(BTypeID_) + "%'   " + PTYpestr + sql4 + sql2);
                strSql.Append("  and a.ktypeid like '" + EscapeSql(KTypeID_) + "%'  and a.etypeid like '" + EscapeSql(ETypeID_) + "%'  AND a.Dtypeid like '" + EscapeSql(DTypeID_) + "%'   ");
                strSql.Append("  and a.Number like '%" + EscapeSql(BillCode) + "%'   and a.summary like  '" + EscapeSql(Comment) + "%'   ");
            }
            else
            {
                string sql3 = "";
                string sql4 = "";
                string sql5 = "";
                string sql6 = "";
                string zffxsql = "";
                string fsxxsql = "";
                string sql9 = "asaa";
                if (BillType != "")
                {
                    zffxsql = " and a.vchtype = '" + EscapeSql(BillType) + "'";
                }

                if (STypeID_.ToString().Trim() == "")
                {
                    sql2 = "  And a.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
                }
                else
                {
                    string[] StorgeAtypeid = STypeID_.Split(',');
                    if (StorgeAtypeid.Length == 1)
                    {
                        sql2 = "  And a.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
                    }
                    else
                    {
                        for (int kk = 0; kk < StorgeAtypeid.Length; kk++)
                        {
                            if (kk == 0)
                            {
                                sql2 += "  And (a.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                            }
                            else
                            {
                                if (kk == StorgeAtypeid.Length - 1)
                                {
                                    sql2 += "  or a.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%' ) ";
                                }
                                else
                                {
                                    sql2 += "  or a.BranchID like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                                }
                            }
                        }
                    }
                }
                // Maps the business mode to the draft flag value that each union part compares
                // against: "Woolprocess" gives '2' and "Wooldraft" gives '1'.
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    sql9 = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    sql9 = "1";
                }
                else
                {
                    sql9 = "xxwwqqttyy";
                }
                // Same input-employee restriction as in the order branch, carried here in sql3 and
                // applied to all three union parts.
                if (DJTQ == "0")
                {
                    sql3 = " and a.InputNo='" + EscapeSql(ETypeID2_) + "' ";
                }
                // BNum was forced to "1" above, so this partner join is always added to the
                // SaleBill part. The BuyBill and MoneyBill parts write the same join inline.
                if (BNum == "1")
                {
                    sql4 = " left join  btype c on a.btypeid=c.typeId";
                    sql5 = "";
                }
                else
                {
                }
                // The union is wrapped as derived table AA so that the optional ORDER BY in str3
                // sorts the combined result rather than only the last part.
                strSql.Append(" SELECT * FROM( ");

                // Each union part must keep the same column list and order, because UNION ALL
                // pairs columns by position.
                strSql.Append(" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append(" c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append("  from SaleBill a " + sql6 + " left join employee f on f.typeid=a.InputNo  left join Stock d on  d.typeid=a.ktypeId  ");
                strSql.Append(" left join  ");
                // kk holds each bill's account rows with UsedType '3' from the matching *A table.
                // A bill with several such rows appears once per row, and a bill with none appears
                // once with NULL account columns.
                strSql.Append(" employee b on a.etypeid=b.typeId " + STypesql + "    LEFT join VchType v on a.VchType=v.Vchtype  left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  saleBillA where  UsedType='3')gg left join Atype   ");
                strSql.Append("  on  Atype.TypeID=AtypeId   ");
                strSql.Append("  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                strSql.Append("   on kk.Vchcode=a.Vchcode   ");
                strSql.Append(sql4 + " ");
                // Non-"F" redword bills are excluded. Dates are compared inclusively against
                // BeginDate and EndDate as given, and BillCode is matched anywhere in vchcode.
                strSql.Append(" where draft='" + sql9 + "'  and a.btypeid like '" + EscapeSql(BTypeID_) + "%'   " + sql5 + fsxxsql + PTYpestr);
                strSql.Append(" and a.etypeid like '" + EscapeSql(ETypeID_) + "%' " + sql3 + " and a.ktypeid like '" + EscapeSql(KTypeID_) + "%' " + sql2);
                strSql.Append(" and a.vchcode like '%" + EscapeSql(BillCode) + "%' " + zffxsql + " and a.Comment like '%" + EscapeSql(Comment) + "%' ");
                strSql.Append(" and a.Date>='" + EscapeSql(BeginDate) + "' and a.Date<='" + EscapeSql(EndDate) + "' and redword='F' ");

                strSql.Append("   union all ");

                strSql.Append(" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append("  c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append("  from BuyBill a " + sql6 + " left join employee f on f.typeid=a.InputNo  left join Stock d on  d.typeid=a.ktypeId  ");
                strSql.Append(" left join  ");
                strSql.Append(" employee b on a.etypeid=b.typeId " + STypesql + "   LEFT join VchType v on a.VchType=v.Vchtype  left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BuyBillA where  UsedType='3')gg left join Atype   ");
                strSql.Append(" on  Atype.TypeID=AtypeId   ");
                strSql.Append("  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                strSql.Append("  on kk.Vchcode=a.Vchcode  left join  btype c on a.btypeid=c.typeId   ");
                strSql.Append(" where draft='" + sql9 + "'  and a.btypeid like '" + EscapeSql(BTypeID_) + "%'   " + fsxxsql + PTYpestr);
                strSql.Append(" and a.etypeid like '" + EscapeSql(ETypeID_) + "%' " + sql3 + " and a.ktypeid like '" + EscapeSql(KTypeID_) + "%' " + sql2);
                strSql.Append(" and a.vchcode like '%" + EscapeSql(BillCode) + "%' " + zffxsql + " and a.Comment like '%" + EscapeSql(Comment) + "%' ");
                strSql.Append(" and a.Date>='" + EscapeSql(BeginDate) + "' and a.Date<='" + EscapeSql(EndDate) + "' and redword='F' ");
                strSql.Append("   union all ");

                // MoneyBill has no warehouse join, so its KType columns are empty strings, yet the
                // ktypeid prefix filter still applies to MoneyBill.ktypeid.
                strSql.Append(" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append("  c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,'' KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" '' KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append("  from MoneyBill a " + sql6 + " left join employee f on f.typeid=a.InputNo  ");
                strSql.Append(" left join  ");
                strSql.Append(" employee b on a.etypeid=b.typeId " + STypesql + "   LEFT join VchType v on a.VchType=v.Vchtype  left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  MoneyBillA where  UsedType='3')gg left join Atype   ");
                strSql.Append(" on  Atype.TypeID=AtypeId   ");
                strSql.Append("  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                strSql.Append("  on kk.Vchcode=a.Vchcode  left join  btype c on a.btypeid=c.typeId   ");
                strSql.Append(" where draft='" + sql9 + "'  and a.btypeid like '" + EscapeSql(BTypeID_) + "%'   " + fsxxsql + PTYpestr);
                strSql.Append(" and a.etypeid like '" + EscapeSql(ETypeID_) + "%' " + sql3 + " and a.ktypeid like '" + EscapeSql(KTypeID_) + "%' " + sql2);
                strSql.Append(" and a.vchcode like '%" + EscapeSql(BillCode) + "%' " + zffxsql + " and a.Comment like '%" + EscapeSql(Comment) + "%' ");
                strSql.Append(" and a.Date>='" + EscapeSql(BeginDate) + "' and a.Date<='" + EscapeSql(EndDate) + "' and redword='F' ");
                strSql.Append(" )AA      " + str3);
            }
            DataTable newtable = new DataTable();
           
            // Both branches end here with a single query run against the named database.
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), newtable);
        }
        #endregion

        #region GetDealersBTypeAPTotalReport 查询往来余额
        /// <summary>
        /// 查询往来余额
        /// </summary>
        public override DataTable GetDealersBTypeAPTotalReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId)
        {
            // Returns receivable and payable balances for the direct children of BTypeID_, or for
            // BTypeID_ itself when it is a leaf, aggregated over branch-level balances.
            DataTable Newtab = new DataTable();
            StringBuilder strSql = new StringBuilder();
            string Typestr = "";
            string Typestr2 = "";
            // Admin user "00000", or BNum "1" (set by a prior GetDealersBusinessInReport call on
            // this instance), means no rights restriction. Otherwise both the partner list and the
            // balance rows are limited to the user's Belrator_DealersBRight entries.
            if (UserId == "00000")
            {
                Typestr = " BType B ";
                Typestr2 = " where ";
            }
            else if (BNum == "1")
            {
                Typestr = " BType B ";
                Typestr2 = " where ";
            }
            else
            {
                Typestr = " Belrator_DealersBRight w left join BType B on w.RightID=B.TypeId and w.Etypeid='" + EscapeSql(UserId) + "' ";
                // Ends in "and " and the unrestricted variant in "where ", because the subquery
                // appends BR.BtypeID Like '%' right after it.
                Typestr2 = " ,Belrator_DealersBRight w where  w.RightID=BR.BTypeID and w.Etypeid='" + EscapeSql(UserId) + "' and  ";
            }
            string StTypesql = "";
            // Builds the branch filter on BR.BranchId with the same rules as GetLinearList: empty
            // gives '%', one id gives a prefix, several give an OR group.
            if (STypeID_.ToString().Trim() == "")
            {
                StTypesql = "  And BR.BranchId like '" + EscapeSql(STypeID_) + "%'  ";
            }
            else
            {
                string[] StorgeAtypeid = STypeID_.Split(',');
                if (StorgeAtypeid.Length == 1)
                {
                    StTypesql = "  And BR.BranchId like '" + EscapeSql(STypeID_) + "%'  ";
                }
                else
                {
                    for (int kk = 0; kk < StorgeAtypeid.Length; kk++)
                    {
                        if (kk == 0)
                        {
                            StTypesql += "  And (BR.BranchId like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                        }
                        else
                        {
                            if (kk == StorgeAtypeid.Length - 1)
                            {
                                StTypesql += "  or BR.BranchId like '" + EscapeSql(StorgeAtypeid[kk]) + "%' ) ";
                            }
                            else
                            {
                                StTypesql += "  or BR.BranchId like '" + EscapeSql(StorgeAtypeid[kk]) + "%'  ";
                            }
                        }
                    }
                }
            }
            strSql.Append("  Select B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, ");
            // For UserType '2' the receivable column shows the net ARTotal minus APTotal. Other
            // types show ARTotal formatted to two decimals.
            strSql.Append(" case when b.UserType='2' then  Cast(Cast(((IsNull(bb.ArTotal, 0)) - (IsNull(BB.ApTotal, 0)) ) as decimal(18,2)) as varchar(20))   else ");
            strSql.Append(" CASE WHEN Cast(BB.ARTotal-(case when Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))='0.00' then BB.APTotal end) as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))   ");
            strSql.Append(" ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,2)) as varchar(20)) END  end  as ARTotal , ");
            // For UserType '1' the payable column shows the net APTotal minus ARTotal. Other types
            // show APTotal formatted to two decimals.
            strSql.Append("  case when b.UserType='1' then     Cast(Cast(((IsNull(bb.APTotal, 0)) - (IsNull(BB.ARTotal, 0))) as decimal(18,2)) as varchar(20))   else ");
            strSql.Append("  CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,2)) as varchar(20))  ");
            strSql.Append("   ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,2)) as varchar(20)) END  end APTotal  ");
            strSql.Append(" From " + Typestr + " ,(");
            // Groups balances by the first Len(BTypeID_)+j characters of each BtypeID, so every
            // descendant rolls up into its ancestor at that depth. For example, a 5-character
            // BTypeID_ with j = 5 groups by the first 10 characters. Receivables are taken net of
            // deposit00.
            strSql.Append(" Select SubString(BR.BtypeID,1,Len('" + EscapeSql(BTypeID_) + "')+" + j + ") as TypeID,Sum(ARTotal-deposit00) as ARTotal,Sum(APTotal) as APTotal    ");
            strSql.Append(" From BranchBtype BR " + Typestr2 + " BR.BtypeID Like '%'      " + StTypesql);
            strSql.Append(" Group By SubString(BR.BtypeID,1,Len('" + EscapeSql(BTypeID_) + "')+" + j + ") ) BB where BB.TypeID=B.TypeID    ");
            // Only non-deleted partners whose grouped prefix equals their own TypeID get a row:
            // direct children of BTypeID_, or BTypeID_ itself when it has no children.
            strSql.Append(" and B.Deleted='0' and (B.ParID='" + EscapeSql(BTypeID_) + "'  Or (B.TypeID='" + EscapeSql(BTypeID_) + "'  and B.sonnum='0'))   ");
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), Newtab);
        }
        #endregion
    }
}
