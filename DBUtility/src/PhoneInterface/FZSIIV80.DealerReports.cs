/*
 * Builds report and member-card queries for one named database, taking most of them through the
 * same path: text filters have their single quotes doubled by SqlSafe (or are quoted item by item
 * by SqlInList), are spliced into SQL text, and the text is run through the helper from
 * SQLDBManger.getDbHelper(DbName). Writes go to stored procedures, with parameter values passed as
 * a dictionary keyed by parameter name. The business report first calls getUserPower, which fills
 * the power fields PNum, BNum, KNum, ANum, SNum and ENum that the query is built from. Filters
 * left empty or blank add no condition, or become a LIKE prefix that matches any non-null value.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using DBUtility.DBManager;
using System.Data.SqlClient;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 福州服装接口
    /// </summary>
    internal partial class FZSIIV80 : FZSIIV30
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原值</param>
        /// <returns></returns>
        private static string SqlSafe(string value)
        {
            // Each single quote is doubled so the value can sit inside a '...' literal, e.g.
            // O'Neil becomes O''Neil. A null value stays null, so callers that later call Trim on
            // the result need non-null input.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的编号列表转换为IN子句中的字符串常量列表
        /// </summary>
        /// <param name="value">逗号分隔的编号</param>
        /// <returns></returns>
        private static string SqlInList(string value)
        {
            // Splitting an empty string gives one empty item, which comes out as the literal ''.
            // For example, "01, '02',03" becomes '01','02','03'.
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // A pair of surrounding quotes is stripped first so an id that is already quoted
                // is not quoted twice. The length check means a lone ' is treated as content, and
                // SqlSafe turns it into ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items[i] = "'" + SqlSafe(item) + "'";
            }
            // Items are joined with commas and no spaces, ready to sit between the parentheses of
            // an IN clause.
            return string.Join(",", items);
        }

        #region 已实现

        /// <summary>
        /// 会员列表
        /// </summary>
        /// <param name="DbName">连接数据库</param>
        /// <param name="VipCardCode">卡号</param>
        /// <param name="VipCardName">姓名</param>
        /// <param name="VipCardPhone">手机</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="STypeID_">部门</param>
        /// <param name="CardType">类型</param>
        /// <param name="CardZT">状态</param>
        /// <returns></returns>
        public override DataTable GetVipCard(string DbName, string VipCardCode, string VipCardName, string VipCardPhone, string BeginDate, string EndDate, string STypeID_, string CardType, string CardZT)
        {
            // Every filter except STypeID_ is quote-doubled here. STypeID_ is quoted item by item
            // by SqlInList further down. All of these must be non-null because each one is trimmed
            // below.
            VipCardCode = SqlSafe(VipCardCode);
            VipCardName = SqlSafe(VipCardName);
            VipCardPhone = SqlSafe(VipCardPhone);
            BeginDate = SqlSafe(BeginDate);
            EndDate = SqlSafe(EndDate);
            CardType = SqlSafe(CardType);
            CardZT = SqlSafe(CardZT);
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            string StrTerm = string.Empty;

            // StrTerm is either empty or a run of clauses that each start with AND, so it can be
            // appended directly after the fixed WHERE condition.
            if (VipCardCode.Trim().Length != 0)
            {
                // The code filter is a substring match against either the card number or the
                // holder phone, so a partial phone number typed into the code field also finds the
                // card.
                StrTerm = StrTerm + "AND ( ISNULL(VS.CardNo,'') like '%" + VipCardCode + "%' or " +
                    "   Vs.HolderTel like '%" + VipCardCode + "%' ) ";
            }
            if (VipCardName.Trim().Length != 0)
            {
                StrTerm = StrTerm + "AND ISNULL(VS.HolderName,'') like '%" + VipCardName + "%' ";
            }

            if (VipCardPhone.Trim().Length != 0)
            {
                StrTerm = StrTerm + "AND Vs.HolderTel like '%" + VipCardPhone + "%' ";
            }

            // BeginDate and EndDate are inclusive bounds on HandOutDate. They are passed as text
            // literals, so they must be in a form the server can compare with that column.
            if (BeginDate.Trim().Length != 0)
            {
                StrTerm = StrTerm + "AND vs.HandOutDate >= '" + BeginDate + "' ";
            }

            if (EndDate.Trim().Length != 0)
            {
                StrTerm = StrTerm + "AND vs.HandOutDate <= '" + EndDate + "' ";
            }

            if (CardZT.Trim().Length != 0)
            {
                StrTerm = StrTerm + "AND vs.CardState= '" + CardZT + "' ";
            }

            if (CardType.Trim().Length != 0)
            {
                StrTerm = StrTerm + "AND  vs.CardTypeID= '" + CardType + "' ";
            }
            // Example: STypeID_ "A01,A02" adds Branch.BranchID in ('A01','A02').
            if (STypeID_.Trim().Length != 0)
            {
                StrTerm = StrTerm + "AND  Branch.BranchID in  (" + SqlInList(STypeID_) + ") ";
            }
            strSql.Append("  SELECT IsAllowAdd IFZhuzhi ,Graph, vs.HandOutDate CardActivateDate,VS.Birthday Birthday,VS.HolderTel VipCardPhone,  ");
            // For card type '2' the discount comes from pricetypeid divided by 100, e.g. 90 gives
            // 0.9000. Otherwise it is Discount/100, e.g. 85 gives 0.8500.
            strSql.Append("  CASE WHEN vt.TYPE='2' THEN     CAST(CAST(   vt.pricetypeid AS DECIMAL(10,4))/100 AS DECIMAL(10,4))   ELSE  CAST(vt.Discount/100 AS DECIMAL(10,4))  END  as  Discount, ");
            strSql.Append("  VS.HandOutDept  STypeID_,  Branch.FullName STypeName, cast(vs.UndoIntegral as Float) as UndoIntegral,vs.SaveMoney,vs.CardNo AS VipCardCode,vs.CardID,vt.Name AS TypeName, ");
            strSql.Append(" vs.HolderName AS BName,   ");
            // LjJf is AllIntegral rounded to two decimals and returned as text. Deleted is a
            // constant label on every row, because only cards whose Deleted is '0' are selected
            // below.
            strSql.Append("  '启用' AS Deleted,'' FullName,Cast(Cast( vs.AllIntegral as decimal(18,2)) as varchar(20))   AS LjJf,  vs.CardState,   ");
            // LjTotal drops decimals for whole amounts and keeps two otherwise. For example, 120
            // gives "120" and 120.5 gives "120.50".
            strSql.Append("  CASE WHEN Cast( vs.AllConsume as int)= vs.AllConsume THEN Cast(Cast(vs.AllConsume as decimal(18,0)) as varchar(20))  ");
            strSql.Append("  ELSE Cast(Cast( vs.AllConsume as decimal(18,2)) as varchar(20)) END AS LjTotal,ISNULL(VS.Comment,'') AS Comment,'' BeginMoney,'' BeginCent    ");
            strSql.Append("  FROM VipCards VS join VipCardTypes VT ON VS.cardtypeid = VT.orderid   ");
            strSql.Append(" left join Branch on Branch.BranchID=VS.HandOutDept  ");
            // Because this is a left join, a card with no VIPGraph row still appears with a null
            // Graph, and a card with several VIPGraph rows appears once per row.
            strSql.Append(" LEFT JOIN  VIPGraph   ON  VIPGraph.CardID= VS.CardID     ");
            strSql.Append("  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0' ");
            strSql.Append(" " + StrTerm + "  ");
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="DbName">连接数据库</param>
        /// <param name="CardNO">卡号</param>
        /// <param name="ETypeID_">经办人</param>
        /// <param name="STypeID_">部门</param>
        /// <param name="PayAtypeID_">收款方式</param>
        /// <param name="PayMoney">充值金额</param>
        /// <param name="Preferential">赠送金额</param>
        /// <param name="Comment">备注</param>
        /// <param name="LoginID"></param>
        /// <param name="BillCode">单号</param>
        /// <returns></returns>
        public override string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode)
        {
            string strReturn = "false";
            // Each dictionary key is the name of a parameter of FZCardsFillMoneyPro, and
            // sql_table_cz passes them to that procedure. The date is today's date as yyyy-MM-dd
            // text.
            Dictionary<string, object> sht = new Dictionary<string, object>();
            DataTable dt = new DataTable();
            sht["DateTime"] = DateTime.Now.ToString("yyyy-MM-dd");
            // CardNO is sent as the CardId parameter.
            sht["CardId"] = CardNO;
            sht["Etypeid"] = ETypeID_;
            sht["Atypeid"] = PayAtypeID_;
            sht["BranchId"] = STypeID_;
            sht["FillMoney"] = PayMoney;
            // TVchcode, IfTrans and mode are the same fixed values on every call.
            sht["TVchcode"] = "0";
            sht["Comment"] = Comment;
            sht["IfTrans"] = "0";
            // The handler id from ETypeID_ is also sent as the operator id.
            sht["OperatorId"] = ETypeID_;
            sht["strNumber"] = BillCode;
            sht["GiveMoney"] = Preferential;
            sht["mode"] = "1";
            dt = SQLDBManger.getDbHelper(DbName).sql_table_cz("FZCardsFillMoneyPro", dt, sht).Copy();
            // The method returns "true" whenever the procedure call completes. There is no catch
            // here, so an exception from the call reaches the caller instead of producing "false".
            strReturn = "true";
            return strReturn;
        }

        /// <summary>
        /// 上报图片列表
        /// </summary>
        /// <param name="DbName">连接数据库</param>
        /// <param name="bdate">开始日期</param>
        /// <param name="edate">结束日期</param>
        /// <param name="imagetype">类型</param>
        /// <param name="userid">员工id</param>
        /// <param name="btypeid">部门ID</param>
        /// <param name="sortid">单据类型id</param>
        /// <returns></returns>
        public override DataTable GetPhotoList(string DbName, string bdate, string edate, string imagetype, string userid, string btypeid, string sortid)
        {
            // All of these must be non-null, since each is trimmed below. sortid plays no part in
            // the query.
            bdate = SqlSafe(bdate);
            edate = SqlSafe(edate);
            imagetype = SqlSafe(imagetype);
            userid = SqlSafe(userid);
            btypeid = SqlSafe(btypeid);
            DataTable dt = new DataTable();
            string strSql = "";
            string strImageType = "";
            string strWhere = "";
            // Each bound is applied only when given, so a single date leaves the other end open.
            if (bdate.Trim() != "")
            {
                // In SQL Server, SUBSTRING with start 0 and length 11 yields the first ten
                // characters of billdate. Those characters are compared as text with bdate, so
                // bdate must use the same text layout as the stored billdate.
                strWhere = " and substring(u.billdate,0,11) >= '" + bdate + "' ";
            }
            if (edate.Trim() != "")
            {
                strWhere = strWhere + " and substring(u.billdate,0,11) <= '" + edate + "' ";
            }
            if (btypeid.Trim() != "")
            {
                strWhere = strWhere + " and u.Btypeid='" + btypeid + "' ";
            }
            if (userid.Trim() != "")
            {
                strWhere = strWhere + " and u.etypeid ='" + userid + "' ";
            }
            if (imagetype.Trim() != "")
            {
                // The image-type filter is kept apart from strWhere, but both are appended right
                // after 'where 1=1'. That constant condition lets every optional clause begin with
                // 'and'.
                strImageType = " and l.ImageTypeID='" + imagetype + "' ";
            }
            // Subquery l counts list rows per BillId, ImageTypeID, Times and ImgIn, so a bill can
            // appear once per such group. The user join skips deleted or stopped users, which
            // gives a null fullname rather than dropping the bill. Rows are sorted by billdate
            // ascending.
            strSql = "  select u.BillId,u.GPS,l.ImageTypeID,U.address,u.billdate Times,dbo.FN_UpLoadImageGroup(u.BillId,l.ImageTypeID) ImgIn,Belrator_ImageType.Typename, u.Btypeid,u.billdate billdate,u.DeviceID,u.etypeid ,u.COMMENT, btype .fullname cusname,e.LoginName fullname,l.num from Belrator_UpLoadImage u left join (  select BillId,count(*) num,ImageTypeID,Times,ImgIn from Belrator_UpLoadImage_list group by BillId,ImageTypeID,Times,ImgIn)l on l.BillId=u.BillId  left join btype on btype.typeid=u.Btypeid  left join Belrator_ImageType on Belrator_ImageType.TypelId=l.ImageTypeID left join belrator_user e on e.loginid =u.etypeid and e.deleted!='1'   and e.isstop!='1' where 1=1 " + strImageType + strWhere + "  and u.deleted!='1'  GROUP BY u.BillId,u.GPS,Belrator_ImageType.Typename,l.ImageTypeID,U.address,  u.Btypeid,u.billdate ,u.DeviceID,u.etypeid ,u.COMMENT,btype .fullname ,e.LoginName ,l.num  order by u.billdate  ";
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql, dt);
        }

        /// <summary>
        /// 新增会员
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="back">会员信息</param>
        /// <returns></returns>
        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            // The result is the new card id on success, the card-exists message when no card id is
            // found, and "-1" when anything in the outer try throws. A null back also ends in
            // "-1".
            string strreturn = "";
            try
            {
                Dictionary<string, object> sht = new Dictionary<string, object>();
                DataTable Dt = new DataTable();
                // Each key is a parameter name of FN_FZSetVipCard. CardId is always sent as "0",
                // and the counters and integrals start at "0".
                sht["CardId"] = "0";
                sht["HolderName"] = back.Person;
                sht["HolderTel"] = back.Mobile;
                sht["Birthday"] = back.Birthday;
                sht["HolderID"] = back.IDCard;
                sht["HandOutDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                sht["Email"] = back.Email;
                sht["sex"] = back.SexType;
                sht["HolderAdd"] = back.Address;
                sht["Holderwork"] = back.Company;
                sht["Comment"] = back.Comment;
                sht["AllConsume"] = "0";
                sht["AllIntegral"] = "0";
                sht["LJXFJFJE"] = "0";
                sht["isover"] = "0";
                sht["PassWord"] = SysPassWord(back.PWD, 1);
                sht["Custom1"] = "";
                sht["Custom2"] = "";
                sht["Custom3"] = "";
                sht["Custom4"] = "";
                sht["Custom5"] = "";
                sht["BranchID"] = back.STypeID;
                sht["CardNo"] = back.CardNO;
                sht["Typeid"] = back.CardTypeID;
                sht["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                sht["State"] = "1";
                // The validity end date is one fixed far-future value for every new card.
                sht["validDate"] = "2099-12-31";
                sht["HolderPY"] = GetChineseSpell.Convert(back.Person);
                sht["UndoIntegral"] = "0";
                sht["BirthType"] = "0";
                sht["etypeid"] = "";
                sht["momname"] = "";
                sht["expectbornday"] = "";
                sht["babyname"] = "";
                sht["babybirthday"] = "";
                sht["babyBirthType"] = "2";
                // The member's own SexType is also sent as babysex.
                sht["babysex"] = back.SexType;
                sht["paperdiaper"] = "";
                sht["Milkpowder1"] = "";
                sht["Milkpowder2"] = "";
                sht["Milkpowder3"] = "";
                sht["Milkpowder4"] = "";
                try
                {
                    // If sql_table_erp throws, Dt stays the empty table created above. The else
                    // branch below then looks the card up by number and name.
                    Dt = SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", Dt, sht).Copy();
                }
                catch (Exception Ex) { }
                string Cardid = "";
                if (Dt.Rows.Count > 0)
                {
                    // The card id is the first column of the first returned row, trimmed.
                    Cardid = Dt.Rows[0][0].ToString().Trim();
                    // The photo is stored only when a card id was returned and back.Graph is
                    // non-empty. Graph must be valid base64, because a FormatException from
                    // Convert.FromBase64String reaches the outer catch and the method returns "-1"
                    // even though the card row already exists.
                    if (Cardid != "" && !string.IsNullOrEmpty(back.Graph))
                    {
                        // The decoded bytes are passed to Write with the SQL text, and the
                        // statement refers to them as @image.
                        SQLDBManger.getDbHelper(DbName).Write("  insert into VIPGraph(CardID,Graph) values('" + SqlSafe(Cardid) + "',@image ) ", Convert.FromBase64String(back.Graph));
                    }
                }
                else
                {
                    // If the procedure returns no row, the card is looked up by card number plus
                    // holder name, and the base64 photo is stored for the card found.
                    string sql = "  select CardID from VipCards where CardNo='" + SqlSafe(back.CardNO) + "' and HolderName='" + SqlSafe(back.Person) + "' ";
                    System.Data.DataTable dt = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        Cardid = dt.Rows[0][0].ToString();
                        if (!string.IsNullOrEmpty(back.Graph))
                        {
                            byte[] graph = Convert.FromBase64String(back.Graph);
                            System.IO.MemoryStream stream = new System.IO.MemoryStream(graph);
                            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                            // Reading the whole stream back gives the same bytes that were
                            // decoded, so graph is unchanged by these three steps.
                            graph = reader.ReadBytes(Convert.ToInt32(stream.Length));
                            string strsql = "  insert into VIPGraph(CardID,Graph) values('" + Cardid + "',@image ) ";
                            int str = SQLDBManger.getDbHelper(DbName).Write(strsql, graph);
                        }
                    }
                    else
                    {
                        Cardid = "";
                    }
                }
                // An empty card id is reported to the caller as the card number already existing.
                if (Cardid.Trim() == "")
                {
                    return strreturn = "卡号已存在！";
                }
                Dt.Dispose();
                strreturn = Cardid;
            }
            catch
            {
                strreturn = "-1";
            }
            return strreturn;
        }

        /// <summary>
        /// 往来业务查询
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID">排序</param>
        /// <param name="STypeID_">部门</param>
        /// <param name="IsBusiness">业务类型</param>
        /// <param name="BTypeID_">往来单位</param>
        /// <param name="ETypeID_">员工</param>
        /// <param name="ETypeID2_">搜索员工</param>
        /// <param name="KTypeID_">仓库</param>
        /// <param name="DTypeID_">部门</param>
        /// <param name="BillCode">单据编号</param>
        /// <param name="BillType">单据类型</param>
        /// <param name="Comment">摘要</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="JHBeginDate">交货开始日期</param>
        /// <param name="JHEndDate">交货结束日期</param>
        /// <param name="ZT">状态</param>
        /// <param name="DJTQ">单据提取</param>
        /// <param name="UserID">用户Id</param>
        /// <param name="PTypeID_">商品</param>
        /// <returns>dt</returns>
        public override DataTable GetDealersBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            // getUserPower writes the power fields by ref. BNum, KNum and ENum are then forced to
            // "1", so only PNum, ANum and SNum keep the values it set. The BNum checks below
            // therefore always take their "1" branch.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            BNum = "1";
            KNum = "1";
            ENum = "1";
            // The text filters are quote-doubled here. STypeID_ must be non-null because it is
            // trimmed and split below, and so must IsBusiness, which is trimmed in the non-order
            // branch.
            STypeID_ = SqlSafe(STypeID_);
            BTypeID_ = SqlSafe(BTypeID_);
            ETypeID_ = SqlSafe(ETypeID_);
            ETypeID2_ = SqlSafe(ETypeID2_);
            KTypeID_ = SqlSafe(KTypeID_);
            DTypeID_ = SqlSafe(DTypeID_);
            BillCode = SqlSafe(BillCode);
            BillType = SqlSafe(BillType);
            Comment = SqlSafe(Comment);
            BeginDate = SqlSafe(BeginDate);
            EndDate = SqlSafe(EndDate);
            StringBuilder strSql = new StringBuilder();
            string StrSort = "";
            // SortID "3" orders by Total descending, "4" by Total ascending and "5" by BillDate
            // descending. Any other value, including null, leaves the order unspecified. StrSort
            // is appended only at the end of the non-order branch.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    StrSort = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    StrSort = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    StrSort = " order by BillDate   desc  ";
                }
            }
            string StrUserTable = "";
            string StrUserTable2 = "";
            string StrBranchWhere = "";
            // "Woolorder" reads order documents from DlyNdxOrder and BakDlyOrder. Every other
            // IsBusiness value reads the union of SaleBill, BuyBill and MoneyBill.
            if (IsBusiness == "Woolorder")
            {
                if (STypeID_.ToString().Trim() == "")
                {
                    // With an empty STypeID_ this becomes like '%', which matches any non-null
                    // BranchID.
                    StrBranchWhere = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    // Several ids become one bracketed OR group of prefix matches. For example,
                    // "01,02,03" gives And (a.BranchID like '01%' or a.BranchID like '02%' or
                    // a.BranchID like '03%' ). Items are not trimmed, so "01, 02" keeps the space
                    // in ' 02%'.
                    string[] Arr_BTypeID = STypeID_.Split(',');
                    if (Arr_BTypeID.Length == 1)
                    {
                        StrBranchWhere = "  And a.BranchID like '" + STypeID_ + "%'  ";
                    }
                    else
                    {
                        for (int i = 0; i < Arr_BTypeID.Length; i++)
                        {
                            if (i == 0)
                            {
                                StrBranchWhere = StrBranchWhere + "  And (a.BranchID like '" + Arr_BTypeID[i] + "%'  ";
                            }
                            else if (i == Arr_BTypeID.Length - 1)
                            {
                                StrBranchWhere = StrBranchWhere + "  or a.BranchID like '" + Arr_BTypeID[i] + "%' ) ";
                            }
                            else
                            {
                                StrBranchWhere = StrBranchWhere + "  or a.BranchID like '" + Arr_BTypeID[i] + "%'  ";
                            }
                        }
                    }
                }
                string TypeSreach = "";
                // A non-empty BillType is an exact match on vchtype.
                if (BillType != "")
                {
                    TypeSreach = " and a.vchtype = '" + BillType + "'";
                }
                string strTestUser = "";

                string StrTestUser2 = "";
                // Since BNum is always "1" here, strTestUser is blank and adds nothing to the join
                // list.
                if (BNum == "1")
                {
                    strTestUser = "  ";
                }
                strSql.Append("    select a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121)  ");
                strSql.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                strSql.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                strSql.Append("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strSql.Append("   a.comment as Summary,  ");
                // Both branches of this CASE give two decimals. For example, 100 gives "100.00"
                // and 12.345 rounds to "12.35".
                strSql.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( b.Total ");
                strSql.Append("  as decimal(18,2)) as varchar(20)) END as Total  ");
                // Subquery b sums discounttotal over the BakDlyOrder lines of each Vchcode, giving
                // one Total per order.
                strSql.Append("  from (select b.Vchcode,SUM(b.discounttotal)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                // DlyNdxOrder a is last in the comma-separated list because the LEFT JOINs that
                // follow bind only to the table just before them, and every one of them refers to
                // a.
                strSql.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + StrUserTable + " left join  btype c on  a.btypeid=c.typeId  left join Stock d on  d.typeid=a.ktypeId  " + strTestUser + " left join employee f on  f.typeid=a.etypeid left join Department DE ");
                strSql.Append("    on a.Dtypeid=DE.TypeId  ");
                // The inner match of g.typeid to InputNo drops orders whose inputter has no
                // employee row. BTypeID_, KTypeID_, ETypeID_ and DTypeID_ are prefix matches,
                // BillCode is a substring match and Comment is a prefix match. No date bounds are
                // applied in this branch.
                strSql.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                strSql.Append("  like '" + BTypeID_ + "%'   " + TypeSreach + StrTestUser2 + StrBranchWhere);
                strSql.Append("  and a.ktypeid like '" + KTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%'  AND a.Dtypeid like '" + DTypeID_ + "%'   ");
                strSql.Append("  and a.Number like '%" + BillCode + "%'   and a.summary like  '" + Comment + "%'   ");
            }
            else
            {
                string Sreach = "";
                string TypeSreach = "";
                string StrTestUser2 = "";
                string draft = "asaa";
                if (BillType != "")
                {
                    TypeSreach = " and a.vchtype = '" + BillType + "'";
                }
                if (STypeID_.ToString().Trim() == "")
                {
                    StrBranchWhere = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    string[] Arr_BTypeID = STypeID_.Split(',');
                    if (Arr_BTypeID.Length == 1)
                    {
                        StrBranchWhere = "  And a.BranchID like '" + STypeID_ + "%'  ";
                    }
                    else
                    {
                        for (int i = 0; i < Arr_BTypeID.Length; i++)
                        {
                            if (i == 0)
                            {
                                StrBranchWhere = StrBranchWhere + "  And (a.BranchID like '" + Arr_BTypeID[i] + "%'  ";
                            }
                            else if (i == Arr_BTypeID.Length - 1)
                            {
                                StrBranchWhere = StrBranchWhere + "  or a.BranchID like '" + Arr_BTypeID[i] + "%' ) ";
                            }
                            else
                            {
                                StrBranchWhere = StrBranchWhere + "  or a.BranchID like '" + Arr_BTypeID[i] + "%'  ";
                            }
                        }
                    }
                }
                // The draft value chosen here must equal the draft column for a bill to be listed.
                // "Woolprocess" selects '2' and "Wooldraft" selects '1'.
                if (IsBusiness.Trim() == "Woolprocess")  //订单
                {
                    draft = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")  //草稿单
                {
                    draft = "1";
                }
                else
                {
                    draft = "xxwwqqttyy";
                }
                // When DJTQ is "0", only bills entered by ETypeID2_ are listed.
                if (DJTQ == "0")
                {
                    Sreach = " and a.InputNo='" + ETypeID2_ + "' ";
                }
                string test6 = "";
                string test7 = "";
                // test6 adds the btype join only to the SaleBill part. The BuyBill and MoneyBill
                // parts join btype in their own text, and test7 is empty in every case.
                if (BNum == "1")
                {
                    test6 = " left join  btype c on a.btypeid=c.typeId";
                    test7 = "";
                }
                // The three selects share one column list and are combined with union all inside
                // derived table AA, so StrSort can order the combined rows.
                strSql.Append(" SELECT * FROM( ");
                strSql.Append(" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append(" c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                // Whole totals get two decimals and others are rounded to one. For example, 15
                // gives "15.00" and 15.25 gives "15.3". The sort options cast this text back to
                // DECIMAL(10,2).
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append("  from SaleBill a " + test7 + " left join employee f on f.typeid=a.InputNo  left join Stock d on  d.typeid=a.ktypeId  ");
                strSql.Append(" left join  ");
                // Subquery kk pairs each bill with the Atype account of its UsedType '3' rows, so
                // a bill with several such rows appears once per row, and a bill with none gets
                // null account columns.
                strSql.Append(" employee b on a.etypeid=b.typeId " + StrUserTable + "    LEFT join VchType v on a.VchType=v.Vchtype  left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  saleBillA where  UsedType='3')gg left join Atype   ");
                strSql.Append("  on  Atype.TypeID=AtypeId   ");
                strSql.Append("  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                strSql.Append("   on kk.Vchcode=a.Vchcode   ");
                strSql.Append(test6 + " ");
                strSql.Append(" where draft='" + draft + "'  and a.btypeid like '" + BTypeID_ + "%'   " + test7 + StrTestUser2 + StrUserTable2);
                strSql.Append(" and a.etypeid like '" + ETypeID_ + "%' " + Sreach + " and a.ktypeid like '" + KTypeID_ + "%' " + StrBranchWhere);
                strSql.Append(" and a.vchcode like '" + BillCode + "%' " + TypeSreach + " and a.Comment like '%" + Comment + "%' ");
                // The date bounds are inclusive text comparisons, and only rows whose redword is
                // 'F' are listed.
                strSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' ");
                strSql.Append("   union all ");
                strSql.Append(" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append("  c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append("  from BuyBill a " + test7 + " left join employee f on f.typeid=a.InputNo  left join Stock d on  d.typeid=a.ktypeId  ");
                strSql.Append(" left join  ");
                strSql.Append(" employee b on a.etypeid=b.typeId " + StrUserTable + "   LEFT join VchType v on a.VchType=v.Vchtype  left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BuyBillA where  UsedType='3')gg left join Atype   ");
                strSql.Append(" on  Atype.TypeID=AtypeId   ");
                strSql.Append("  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                strSql.Append("  on kk.Vchcode=a.Vchcode  left join  btype c on a.btypeid=c.typeId   ");
                strSql.Append(" where draft='" + draft + "'  and a.btypeid like '" + BTypeID_ + "%'   " + StrTestUser2 + StrUserTable2);
                strSql.Append(" and a.etypeid like '" + ETypeID_ + "%' " + Sreach + " and a.ktypeid like '" + KTypeID_ + "%' " + StrBranchWhere);
                strSql.Append(" and a.vchcode like '" + BillCode + "%' " + TypeSreach + " and a.Comment like '%" + Comment + "%' ");
                strSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' ");
                strSql.Append("   union all ");
                strSql.Append(" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                // Money bills have no warehouse columns, so KTypeCode and KTypeName are blank in
                // this part. The ktypeid prefix filter still applies to a.ktypeid.
                strSql.Append("  c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,'' KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" '' KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append("  from MoneyBill a " + test7 + " left join employee f on f.typeid=a.InputNo  ");
                strSql.Append(" left join  ");
                strSql.Append(" employee b on a.etypeid=b.typeId " + StrUserTable + "   LEFT join VchType v on a.VchType=v.Vchtype  left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  MoneyBillA where  UsedType='3')gg left join Atype   ");
                strSql.Append(" on  Atype.TypeID=AtypeId   ");
                strSql.Append("  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                strSql.Append("  on kk.Vchcode=a.Vchcode  left join  btype c on a.btypeid=c.typeId   ");
                strSql.Append(" where draft='" + draft + "'  and a.btypeid like '" + BTypeID_ + "%'   " + StrTestUser2 + StrUserTable2);
                strSql.Append(" and a.etypeid like '" + ETypeID_ + "%' " + Sreach + " and a.ktypeid like '" + KTypeID_ + "%' " + StrBranchWhere);
                strSql.Append(" and a.vchcode like '" + BillCode + "%' " + TypeSreach + " and a.Comment like '%" + Comment + "%' ");
                strSql.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' ");
                // StrSort follows the closing of AA, so it orders the combined rows from all three
                // bill tables.
                strSql.Append(" )AA      " + StrSort);

            }
            DataTable dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            return dt;
        }
        #endregion
    }
}
