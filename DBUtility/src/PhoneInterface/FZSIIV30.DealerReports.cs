using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {

        #region 基础资料
        #region 新增会员
        /// <summary>
        /// Returns the card ID on success, "卡号已存在！" when no ID is obtained, and "-1" when anything
        /// throws, including invalid Base64 in Graph.
        /// </summary>
        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            try
            {
                Dictionary<String, object> paraDic = new Dictionary<string, object>();
                Dictionary<String, object> output = new Dictionary<string, object>();
                DataTable dt = new DataTable();

                #region FN_FZSetVipCard参数


                paraDic["CardId"] = "0";

                //会员名称
                paraDic["HolderName"] = back.Person;
                //会员手机号
                paraDic["HolderTel"] = back.Mobile;
                //会员生日(2013-09-09)
                paraDic["Birthday"] = back.Birthday;
                //身份证号码
                paraDic["HolderID"] = back.IDCard;
                //注册日期(yyyy-mm-dd)
                paraDic["HandOutDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                //会员电子邮箱
                paraDic["Email"] = back.Email;
                //性别类型(0:女 1：男 2:不详)
                paraDic["sex"] = back.SexType;
                //会员地址
                paraDic["HolderAdd"] = back.Address;
                //会员工作单位
                paraDic["Holderwork"] = back.Company;
                //备注
                paraDic["Comment"] = back.Comment;

                //总消费金额
                paraDic["AllConsume"] = "0";
                //累计积分
                paraDic["AllIntegral"] = "0";
                //累计消费实收金额
                paraDic["LJXFJFJE"] = "0";
                //是否发送对账SMS通知(0：不发送 1：发送)
                paraDic["isover"] = "0";
                //密码
                paraDic["PassWord"] = SysPassWord(back.PWD, 1);

                //自定义1
                paraDic["Custom1"] = "";
                //自定义2
                paraDic["Custom2"] = "";
                //自定义3
                paraDic["Custom3"] = "";
                //自定义4
                paraDic["Custom4"] = "";
                //自定义5
                paraDic["Custom5"] = "";
                //开卡机构编号
                paraDic["BranchID"] = back.STypeID;
                //原卡号
                paraDic["CardNo"] = back.CardNO;
                //卡类型
                paraDic["Typeid"] = back.CardTypeID;
                //开卡日期
                paraDic["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");

                //卡状态
                paraDic["State"] = "1";
                //卡有效日期
                paraDic["validDate"] = "2099-12-31";
                //会员姓名拼音
                paraDic["HolderPY"] = GetChineseSpell.Convert(back.Person);
                //未反回的积分
                paraDic["UndoIntegral"] = "0";

                //会员生日类型(0:公历 1:农历)
                paraDic["BirthType"] = "0";
                //专柜编码
                paraDic["etypeid"] = "";
                //母亲姓名
                paraDic["momname"] = "";
                //预产期
                paraDic["expectbornday"] = "";
                //宝宝姓名
                paraDic["babyname"] = "";
                //宝宝出生日期
                paraDic["babybirthday"] = "";
                //生日类型 0：公历 1：农历2：不详
                paraDic["babyBirthType"] = "2";

                //宝宝性别
                paraDic["babysex"] = back.SexType;
                //尿不湿尺码
                paraDic["paperdiaper"] = "";
                //奶粉选择1
                paraDic["Milkpowder1"] = "";
                //奶粉选择2
                paraDic["Milkpowder2"] = "";
                //奶粉选择3
                paraDic["Milkpowder3"] = "";
                //奶粉选择4
                paraDic["Milkpowder4"] = "";

                #endregion

                // A failure of FN_FZSetVipCard is swallowed and leaves dt empty. Control then
                // falls through to the lookup by CardNo and HolderName below.
                try
                {
                    dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", dt, paraDic).Copy();
                }
                catch { }

                string CID = "";
                if (dt.Rows.Count > 0)
                {
                    // The first column of the first returned row is taken as the new card ID. A
                    // blank value means no card was created, and no photo is written.
                    CID = dt.Rows[0][0].ToString().Trim();
                    if (CID != "" && !string.IsNullOrEmpty(back.Graph))
                    {
                        byte[] Graph = Convert.FromBase64String(back.Graph);
                        string insertCardgraphString = "  insert into VIPGraph(CardID,Graph) values('" + SqlText(CID) + "',@image ) ";
                        int flag = DBManager.SQLDBManger.getDbHelper(DbName).Write(insertCardgraphString, Graph);
                    }
                }
                else
                {
                    // Matches on both card number and holder name. When a match exists, the photo
                    // is stored against that existing CardID and its ID is returned.
                    string bsql = "  select CardID from VipCards where CardNo='" + SqlText(back.CardNO) + "' and HolderName='" + SqlText(back.Person) + "' ";
                    DataTable bdt = DBManager.SQLDBManger.getDbHelper(DbName).Query(bsql).Tables[0];
                    if (bdt.Rows.Count > 0)
                    {
                        CID = bdt.Rows[0][0].ToString();
                        if (!string.IsNullOrEmpty(back.Graph))
                        {
                            #region 写图片
                            // Convert.FromBase64String throws FormatException on malformed input.
                            // The outer catch then returns "-1", even if the card row was already
                            // written.
                            byte[] Graph = Convert.FromBase64String(back.Graph);
                            MemoryStream stream = new MemoryStream(Graph);//创建一个流
                            BinaryReader br = new BinaryReader(stream);//创建一个二进制流
                            Graph = br.ReadBytes(Convert.ToInt32(stream.Length));//读取
                            string insertCardgraphString = "  insert into VIPGraph(CardID,Graph) values('" + SqlText(CID) + "',@image ) ";
                            int flag = DBManager.SQLDBManger.getDbHelper(DbName).Write(insertCardgraphString, Graph);
                            #endregion
                        }
                    }
                    else
                    {
                        CID = "";
                    }

                }

                // An empty CID means neither the procedure nor the lookup produced an ID.
                if (CID.Trim() == "")
                    return "卡号已存在！";
                // dt is disposed only on this path. The error returns leave it to the garbage
                // collector.
                dt.Dispose();
                return CID;
            }
            catch
            {
                return "-1";
            }
        }
        #endregion

        #endregion

        #region 进销存
        /// <summary>
        /// 进销存->门店业务单据查询
        /// </summary>
        public override System.Data.DataTable GetDealersBusinessInReport(string DbName, string SortID, string STypeID_,
            string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode,
            string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            StringBuilder strSql = new StringBuilder();
            string orderby = "";
            // Only "3", "4" and "5" add an ORDER BY. Any other value, or null, leaves the row
            // order to the server.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    // Total is produced as varchar(20), so it is cast back to a number for
                    // sorting. As text, '100.00' would sort before '9.00'. DECIMAL(10,2) holds
                    // totals up to 99,999,999.99.
                    orderby = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    orderby = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    // BillDate is text in style 121 ('yyyy-mm-dd'), so ordering it as text matches
                    // date order.
                    orderby = " order by BillDate   desc  ";
                }
            }
            string ptype = "";
            string Ptype_Condition = "";
            // getUserPower fills all six fields. The overrides below must come after it, so BNum,
            // KNum and ENum always end up "1" while the other three keep the loaded values.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            #region 设置默认值
            BNum = "1";
            KNum = "1";
            ENum = "1";

            #endregion

            if (IsBusiness == "Woolorder")//网络订货查询
            {
                #region 拼接sql语句
                string id = "asaa";
                string BVchcode = "";
                string vchtype_condition = "";
                string s_Ptype_condition = "";
                string v_Ptype_condition = "";
                // An empty BillType adds no voucher-type filter.
                if (BillType != "")
                {
                    vchtype_condition = " and a.vchtype = '" + SqlText(BillType) + "'";
                }
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    id = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    id = "1";
                }
                else
                {
                    id = "xxwwqqttyy";
                }

                if (DJTQ == "0")
                {
                    BVchcode = " and a.InputNo='" + SqlText(ETypeID2_) + "' ";
                }

                if (BNum == "1")
                {
                    s_Ptype_condition = "  ";
                }

                #endregion
                #region 拼接查询语句

                strSql.Append(" SELECT * FROM( ");
                strSql.Append("    select a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) BillDate  ");
                strSql.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                strSql.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                strSql.Append("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strSql.Append("   a.comment as Summary,  ");
                strSql.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( b.Total ");
                strSql.Append("  as decimal(18,2)) as varchar(20)) END as Total  ");
                // The inner join with BakDlyOrder drops orders that have no detail rows. Total is
                // the sum of their discounttotal.
                strSql.Append("  from (select b.Vchcode,SUM(b.discounttotal)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                strSql.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + ptype + " left join  btype c on  a.btypeid=c.typeId  left join Stock d on  d.typeid=a.ktypeId  " + s_Ptype_condition + " left join employee f on  f.typeid=a.etypeid left join Department DE ");
                strSql.Append("    on a.Dtypeid=DE.TypeId  ");
                // The id filters use prefix LIKE, so an empty id matches every non-null value.
                // Rows whose column is NULL are always excluded.
                strSql.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                strSql.Append("  like '" + SqlText(BTypeID_) + "%'   " + Ptype_Condition + v_Ptype_condition);
                strSql.Append("  and a.ktypeid like '" + SqlText(KTypeID_) + "%'  and a.etypeid like '" + SqlText(ETypeID_) + "%'  AND a.Dtypeid like '" + SqlText(DTypeID_) + "%'   ");
                // BillCode is matched anywhere in the number. Comment is matched only as a prefix
                // here, but anywhere in the other branch.
                strSql.Append("  and a.Number like '%" + SqlText(BillCode) + "%'   and a.summary like  '" + SqlText(Comment) + "%'   ");
                // Dates are compared as text against a.date. If a.date carries a time of day, a
                // bare 'yyyy-MM-dd' EndDate stops at that day's midnight.
                strSql.Append("  and a.date>='" + SqlText(BeginDate) + "' and a.date<='" + SqlText(EndDate) + "' " + vchtype_condition + BVchcode + " )AA " + orderby);
                #endregion
            }
            else
            {
                #region 拼接sql语句

                string id = "asaa";
                string BVchcode = "";
                string KtypeName = "";
                string b_Ptype = "";
                string btype = "";
                string a_vchtype_condition = "";
                string s_Ptype_condition = "";

                if (BillType != "")
                {
                    a_vchtype_condition = " and a.vchtype = '" + SqlText(BillType) + "'";
                }

                // Maps IsBusiness to the draft filter: "Woolprocess" gives '2', "Wooldraft" gives
                // '1', and any other value gives 'xxwwqqttyy'.
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    id = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    id = "1";
                }
                else
                {
                    id = "xxwwqqttyy";
                }

                // When DJTQ is "0", only bills entered by ETypeID2_ (InputNo) are listed.
                if (DJTQ == "0")
                {
                    BVchcode = " and a.InputNo='" + SqlText(ETypeID2_) + "' ";
                }

                // The c and d aliases are read in every select list below, so these joins must be
                // present for the statement to be valid. BNum and KNum are forced to "1" above, so
                // they always are.
                if (BNum == "1")
                {
                    btype = " left join  btype c on a.btypeid=c.typeId";
                    b_Ptype = "";
                }

                if (KNum == "1")
                {
                    KtypeName = " left join Stock d on a.ktypeid=d.typeId ";
                    s_Ptype_condition = "";
                }


                #endregion

                #region 调拨查询

                // The three UNION ALL parts must keep the same column count and order. They differ
                // in voucher types, in the BakDly UsedType ('3' or '2') and in where ETypeName
                // comes from.
                strSql.Append(" SELECT * FROM( ");

                strSql.Append(" select kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,  a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append(" c.usercode BTypeCode,c.fullname BTypeName,B.usercode ETypeCode,B.fullname ETypeName,d.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                // Whole totals keep two decimals and others are rounded to one. 12 becomes '12.00'
                // and 12.35 becomes '12.4'.
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");
                strSql.Append("  from Dlyndx a " + KtypeName + " left join employee f on f.typeid=a.InputNo  left join  ");
                // kk is grouped by account as well as by vchcode. A bill with two matching BakDly
                // account rows therefore appears twice in the result.
                strSql.Append(" employee b on a.etypeid=b.typeId  " + ptype + "  LEFT join VchType v on a.VchType=v.Vchtype    left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='3')gg left join Atype  ");
                strSql.Append(" on  Atype.TypeID=AtypeId  ");
                strSql.Append(" and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk ");
                strSql.Append("   on kk.Vchcode=a.Vchcode   left join Department DE on a.Dtypeid=DE.typeId  " + btype);


                strSql.Append(" where draft='" + id + "'  and a.btypeid like '" + SqlText(BTypeID_) + "%'   " + b_Ptype + s_Ptype_condition + Ptype_Condition);
                strSql.Append(" and a.etypeid like '" + SqlText(ETypeID_) + "%' " + BVchcode + " and a.ktypeid like '" + SqlText(KTypeID_) + "%'   ");
                strSql.Append(" and a.vchcode like '%" + SqlText(BillCode) + "%' " + a_vchtype_condition + " and a.Comment like '%" + SqlText(Comment) + "%' ");
                strSql.Append(" and a.Date>='" + SqlText(BeginDate) + "' and a.Date<='" + SqlText(EndDate) + "' and redword='F' and ( a.VchType='4' or a.VchType='45' or a.VchType='34' or a.VchType='6' or a.VchType='12' or a.VchType='24' ) union all");
                strSql.Append(" select kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,  a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                // This part has no btype join, so BTypeCode and BTypeName are empty literals, and
                // ETypeName comes from the entering employee (f), not from etypeid.
                strSql.Append(" '' BTypeCode,'' BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode,DE.usercode DTypeCode,DE.fullname DTypeName,  ");
                strSql.Append(" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");

                strSql.Append("  from Dlyndx a " + KtypeName + " left join employee f on f.typeid=a.InputNo  left join  ");
                strSql.Append(" employee b on a.etypeid=b.typeId   " + ptype + "  LEFT join VchType v on a.VchType=v.Vchtype left join Department DE on a.Dtypeid=DE.typeId   left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='3')gg left join Atype   ");
                strSql.Append("   on  Atype.TypeID=AtypeId  ");
                strSql.Append("   and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk ");
                strSql.Append("     on kk.Vchcode=a.Vchcode   ");
                strSql.Append(" where draft='" + id + "'  and a.btypeid like '" + SqlText(BTypeID_) + "%'   " + s_Ptype_condition + Ptype_Condition);
                strSql.Append(" and a.etypeid like '" + SqlText(ETypeID_) + "%' " + BVchcode + " and a.ktypeid like '" + SqlText(KTypeID_) + "%'   ");
                strSql.Append(" and a.vchcode like '%" + SqlText(BillCode) + "%' " + a_vchtype_condition + " and a.Comment like '%" + SqlText(Comment) + "%' ");
                strSql.Append(" and a.Date>='" + SqlText(BeginDate) + "' and a.Date<='" + SqlText(EndDate) + "' and redword='F' and ( a.VchType='17'   or a.VchType='222'or a.VchType='223' or a.VchType='218' or a.VchType='234') ");
                strSql.Append(" union all select kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,  a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSql.Append(" c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName, ");
                strSql.Append(" d.fullname KTypeName,b.fullname UserName,a.Comment,  ");
                strSql.Append(" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(18,2)) as varchar(20))  ELSE Cast(Cast( a.total as decimal(18,1)) as varchar(20)) END as Total   ");

                strSql.Append("  from Dlyndx a " + KtypeName + " left join employee f on f.typeid=a.InputNo  left join  ");
                strSql.Append(" employee b on a.etypeid=b.typeId  " + ptype + "  LEFT join VchType v on a.VchType=v.Vchtype    left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='2')gg left join Atype  ");
                strSql.Append(" on  Atype.TypeID=AtypeId  ");
                strSql.Append(" and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk ");
                strSql.Append("   on kk.Vchcode=a.Vchcode   left join Department DE on a.Dtypeid=DE.typeId  " + btype);
                strSql.Append(" where draft='" + id + "'  and a.btypeid like '" + SqlText(BTypeID_) + "%'   " + b_Ptype + s_Ptype_condition + Ptype_Condition);
                strSql.Append(" and a.etypeid like '" + SqlText(ETypeID_) + "%' " + BVchcode + " and a.ktypeid like '" + SqlText(KTypeID_) + "%'   ");
                strSql.Append(" and a.vchcode like '%" + SqlText(BillCode) + "%' " + a_vchtype_condition + " and a.Comment like '%" + SqlText(Comment) + "%' ");
                strSql.Append(" and a.Date>='" + SqlText(BeginDate) + "' and a.Date<='" + SqlText(EndDate) + "' and redword='F' and (a.VchType='11' ) ");
                strSql.Append(" )AA  " + orderby + "  ");
                #endregion
            }

            System.Data.DataTable dt = new System.Data.DataTable();
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }




        /// <summary>
        /// 进销存->门店往来单位对账
        /// </summary>
        public override System.Data.DataTable GetDealersBTypeAPTotalReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            StringBuilder strSql = new StringBuilder();
            string btype = "";
            string btype_condition = "";
            string where = "";
            if (BTypeID_ == "00000")
            {
                j = 0;
            }

            #region 权限控制
            // UserId "00001" sees every BType. The else-if below keeps the restricted join from
            // overriding that when BNum is not "1".
            if (UserId == "00001")
            {
                btype = " BType B ";
                btype_condition = " where ";
            }

            // BNum is not set in this method, so the value last assigned to the field decides
            // whether the permission table is used.
            if (BNum == "1")
            {
                btype = " BType B ";
                btype_condition = " where ";
            }
            else if (UserId != "00001")
            {
                btype = "Belrator_DealersBRight w left join BType B on w.RightID=b.TypeId and w.Etypeid='" + SqlText(UserId) + "' ";
                // This fragment must end in "and" and the "where" variants must end in "where",
                // because the text appended next begins directly with EXISTS.
                btype_condition = " ,Belrator_DealersBRight w where  w.RightID=a.btypeid and w.Etypeid='" + SqlText(UserId) + "' and  ";
            }
            #endregion

            // When the left join finds no balance, BB.ARTotal is NULL, the WHEN test is unknown
            // and the ELSE branch returns '0.00'.
            strSql.Append("    Select B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName,  CASE WHEN Cast(BB.ARTotal as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))    ");
            strSql.Append(" ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,2)) as varchar(20)) END as ARTotal ,  ");
            strSql.Append(" CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,2)) as varchar(20))   ");
            strSql.Append(" ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,2)) as varchar(20)) END  as APTotal  ");
            strSql.Append(" From  " + btype + " left join ( ");
            strSql.Append(" SELECT  br.btypeid,ArTotal,ApTotal ");
            strSql.Append("	FROM  	( 	SELECT a.TypeID btypeid,");
            strSql.Append(" SUM(ISNULL(ArTotal, 0)) ArTotal, ");
            strSql.Append(" SUM(ISNULL(ApTotal, 0)) ApTotal ");
            strSql.Append(" FROM    (SELECT typeid  FROM dbo.FN_GetPowerRangeBTree('00000', '" + SqlText(BTypeID_) + "', '1,2,3,4,5,6,7')  ) a ");
            strSql.Append(" LEFT JOIN  (	SELECT btypeid, ");
            // Nets receivable against payable so that only one side is non-zero. Ar 500 and Ap 300
            // give ARTotal 200 and APTotal 0; Ar 100 and Ap 250 give ARTotal 0 and APTotal 150.
            strSql.Append(" 	CASE WHEN ArTotal >= ApTotal THEN ArTotal - ApTotal ELSE 0 END AS ARTotal, ");
            strSql.Append("  CASE WHEN ArTotal < ApTotal THEN APTotal - ARTotal ELSE 0 END AS APTotal  ");
            strSql.Append(" FROM  (		select sum(ArTotal) as ArTotal ,sum(ApTotal) as Aptotal,btypeid from branchbtype a " + btype_condition + where);
            strSql.Append("  EXISTS(SELECT 1 FROM (SELECT typeid FROM dbo.FN_GetPowerRangeBList('00000', '" + SqlText(BTypeID_) + "', '1,2,3,4,5,6,7')) b WHERE a.btypeid = b.typeid)  ");
            strSql.Append(" AND a.branchid NOT LIKE '00004%' ");
            strSql.Append(" group by btypeid ");
            // Each tree node is joined to every account whose BTypeID starts with the node's
            // TypeID, so a parent sums all its descendants. For example, node '00001' collects
            // '00001' and '0000100002'.
            strSql.Append("  ) a  ) b  	ON a.TypeID = LEFT(b.BTypeID,LEN(a.TypeID)) ");
            strSql.Append("WHERE   a.typeid NOT IN ( '00006', '00007' ) ");
            strSql.Append("	GROUP BY a.TypeID  ");
            strSql.Append(" ) br where 1=1 ");
            strSql.Append(" )bb on BB.btypeid=B.TypeID    ");
            // Returns the direct children of BTypeID_, or BTypeID_ itself when it is a leaf
            // (sonnum '0').
            strSql.Append(" where B.Deleted='0' and (B.ParID='" + SqlText(BTypeID_) + "'  Or (B.TypeID='" + SqlText(BTypeID_) + "'  and B.sonnum='0'))   ");
            strSql.Append("  ORDER BY b.TypeID ");
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }


        /// <summary>
        /// 送货一体化对账
        /// </summary>
        public override System.Data.DataTable GetDealersBTypeAPTotalLinearReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            StringBuilder strSql = new StringBuilder();
            string btype = "";
            string btype_condition = "";
            if (BTypeID_ == "00000")
            {
                // Dealer IDs "00000" reset j to 0.
                j = 0;
            }

            #region 权限控制
            if (UserId == "00001")
            {
                btype = " BType B ";
                btype_condition = " where ";
            }

            else if (BNum == "1")
            {
                btype = " BType B ";
                btype_condition = " where ";
            }
            else
            {
               // Restricts the listed BTypes to the rights rows held by this UserId.
               btype = "Belrator_DealersBRight w left join BType B on w.RightID=b.TypeId and w.Etypeid='" + SqlText(UserId) + "' ";
               btype_condition = " ,Belrator_DealersBRight w where  w.RightID=a.btypeid and w.Etypeid='" + SqlText(UserId) + "' and  ";
            }
            #endregion

            strSql.Append("    Select B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName,  CASE WHEN Cast(BB.ARTotal as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))    ");
            strSql.Append(" ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,2)) as varchar(20)) END as ARTotal ,  ");
            strSql.Append(" CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,2)) as varchar(20))   ");
            strSql.Append(" ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,2)) as varchar(20)) END  as APTotal  ");
            strSql.Append(" From  " + btype + " left join ( ");
            strSql.Append(" SELECT  br.btypeid,ArTotal,ApTotal ");
            strSql.Append("	FROM  	( 	SELECT a.TypeID btypeid,");
            strSql.Append(" SUM(ISNULL(ArTotal, 0)) ArTotal, ");
            strSql.Append(" SUM(ISNULL(ApTotal, 0)) ApTotal ");
            strSql.Append(" FROM    (SELECT typeid  FROM dbo.FN_GetPowerRangeBTree('00000', '" + SqlText(BTypeID_) + "', '1,2,3,4,5,6,7')  ) a ");
            strSql.Append(" LEFT JOIN  (	SELECT btypeid, ");
            strSql.Append(" 	CASE WHEN ArTotal >= ApTotal THEN ArTotal - ApTotal ELSE 0 END AS ARTotal, ");
            strSql.Append("  CASE WHEN ArTotal < ApTotal THEN APTotal - ARTotal ELSE 0 END AS APTotal  ");
            strSql.Append(" FROM  (		select sum(ArTotal) as ArTotal ,sum(ApTotal) as Aptotal,btypeid from branchbtype a " + btype_condition);
            strSql.Append("  EXISTS(SELECT 1 FROM (SELECT typeid FROM dbo.FN_GetPowerRangeBList('00000', '" + SqlText(BTypeID_) + "', '1,2,3,4,5,6,7')) b WHERE a.btypeid = b.typeid)  ");
            strSql.Append(" AND a.branchid NOT LIKE '00004%' ");
            strSql.Append(" group by btypeid ");
            // Unlike the dealer report, this matches on the exact BTypeID, so a node shows only
            // its own balance and not its descendants' balances.
            strSql.Append("  ) a  ) b  	ON a.TypeID =  b.BTypeID ");
            strSql.Append("WHERE   a.typeid NOT IN ( '00006', '00007' ) ");
            strSql.Append("	GROUP BY a.TypeID  ");
            strSql.Append(" ) br where 1=1 ");
            strSql.Append(" )bb on BB.btypeid=B.TypeID    ");
            strSql.Append(" where B.Deleted='0' and (B.ParID='" + SqlText(BTypeID_) + "'  Or (B.TypeID='" + SqlText(BTypeID_) + "'  and B.sonnum='0'))   ");
            strSql.Append("  ORDER BY b.TypeID ");
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        #endregion

        #region 门店拜访部分
        /// <summary>
        /// 获取指定日期范围内未列入拜访计划的门店签到记录
        /// </summary>
        /// <param name="ename">员工编号</param>
        /// <param name="bdate">起始日期</param>
        /// <param name="edate">结束日期</param>
        /// <returns>返回签到的门店拜访记录</returns>
        public override DataTable JsonGetGuihua(string DbName, string ename, string bdate, string edate)
        {
            DataTable dt = new DataTable();


            // Signings for customers in any plan that is neither deleted nor stopped are excluded,
            // whatever the employee or date. If that subquery returns a NULL customerid, NOT IN
            // matches nothing and the result is empty. The WHERE test on btype.deleted also drops
            // signings that have no btype row. Only signings with a non-empty EndTime and a
            // BtypeID are kept. The first 11 characters of Time are compared as text, so bdate and
            // edate must use the same format as Time.
            string sql = " select distinct  S.EmployeeID,s.Address QiandaoAddress,s.Time QiandaoDate,S.BtypeID,SUBSTRING(s.Time,1,11) datetime,btype.fullname fullname,btype.Area address,CUSlode.lodeid ,TYPEE.FullName lodename,TYPEE.ETypeId lodeloginid,uu.LoginName lodeLOGINname    from Belrator_Signing s  left join btype on btype.typeid =s.BtypeID     LEFT JOIN Belrator_BtypeCusLode CUSlode   ON  CUSlode.BTYPEID=btype.typeid and CUSlode.LoginID=s.EmployeeID      left join(select * from Belrator_user where deleted='0' and isstop='0' )uu on uu.LoginID =CUSlode.LoginID LEFT JOIN Belrator_BtypeLode TYPEE   ON TYPEE.Num=CUSlode.lodeid      where  S.BtypeID!=''  and s.EndTime!=''  and  s.obligate2!='1' and btype.deleted!='1' AND S.BtypeID NOT IN    (select distinct l.customerid billdate  from Belrator_EmBaiCusPlan_list l,Belrator_EmBaiCusPlan p  where     l.billid=p.billid and p.deleted!='1' and p.isstop!='1'   ) and s.EmployeeID='" + SqlText(ename) + "' and SUBSTRING(s.Time,1,11)>='" + SqlText(bdate) + "' and SUBSTRING(s.Time,1,11)<='" + SqlText(edate) + "'";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];

            return dt;
        }
        #endregion

    }
}
