using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 后台版本基类：WEBEditionNameManger按版本名创建其子类。抽象成员由各版本(FZNetII64)实现，
    /// 其余成员是各版本共用的后台数据访问。
    /// </summary>
    public abstract partial class BaseWEBEditionName
    {
        #region 各版本实现的成员
        /// <summary>
        /// Every member in this region is abstract and must be overridden by each edition subclass.
        /// This class cannot be created directly.
        /// </summary>
        public abstract bool AddSavePeriod(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string loginid, string DBName);
        public abstract bool BoolPtomoPtype(string billNumberId, string DBName);
        public abstract bool CustomerCheck(string cid, string loginId, string DBName);
        public abstract int DeleteAutoCheckInPerson(string LoginID, string Num, string DBName);
        public abstract int DeleteModifyBtype(string id, string DBName);
        public abstract bool DelImageSeals(string DBName);
        public abstract bool DelImageSealsGy(string DBName);
        public abstract int DelPersonData(string LoginID, string DBName);
        public abstract bool DelPrmnotionData(string Id, string DBName);
        public abstract bool CreatePromoPtype(string DBName);
        public abstract bool CreatePromoPtype_List(string DBName);
        public abstract bool DelPromoBtypeByID(string btypeid, string billnumberId, string DBName);
        public abstract bool DelPromoEtype(string typeid, string billNumberID, string DBName);
        public abstract bool DelPromoPtypeByID(string typeid, string billNumberID, string DBName);
        public abstract bool DelPromoStockByID(string typeid, string billNumberID, string DBName);
        public abstract bool EditSavePeriod(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string LoginId, string DBName);
        public abstract DataTable GetAlertUserConfiguration(string DBName);
        public abstract DataTable GetALLAutoCheckInList(string DBName);
        public abstract DataTable GetAttendanceSetting(string DBName);
        public abstract DataTable GetAutoCheckInList(int page, int pagesize, ref int count, string DBName);
        public abstract DataTable GetcustomerSelect(string selType, string nameORcode, int pagesize, int page, string parid, string DBName);
        public abstract int GetcustomerSelect(string selType, string nameORcode, string parid, string DBName);
        public abstract DataTable GetDefPriceID(string DbName);
        public abstract DataTable GetFrontDeskGlobalConfiguration(string DBName);
        public abstract DataTable GetLoginUserList(string DbName);
        public abstract DataTable GetMaxBIllcode(string type, string DBName);
        public abstract DataTable GetModifyCustomerList(string uploadliginid, string shnehezt, string uploadzt, string stardate, string enddate, string customerId, string loginUser, string DBName);
        public abstract DataTable GetNewAutoCheckInPersonList(int page, int pagesize, ref int count, string where, string DBName);
        public abstract DataTable GetPricePriority(string DBName);
        public abstract DataTable GetPromoBtype(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName);
        public abstract DataTable GetPromoEtype(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName);
        public abstract DataTable GetPromoPtype(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName);
        public abstract DataTable GetPromoRule(string ptypeId, string strDateLD, string endDateLD, string strDateCX, string endDateCX, int pageSize, int page, ref int counts, string DBName);
        public abstract DataTable GetPromoStock(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName);
        public abstract DataTable GetTimeset(string DBName);
        public abstract DataTable GetTimeSpanSign(string DBName);
        public abstract DataTable GetUpdateCustomerImage(string id, string DBName);
        public abstract DataTable GetUserList(string DBName);
        public abstract bool ImportPeriodPromotionData(string billCode, string staDate, string endDate1, string btypeids, string LoginId, string DBName);
        public abstract bool InsertIntoPromo(string billNumberID, string DBName);
        public abstract int IsHavePerson(string LoginID, string DBName);
        public abstract int isrecord(string LoginID, string DBName);
        public abstract bool PLTJData(string typeid, string DBName);
        public abstract bool PricePrioritySetMove(string Pricekey, string Sort, string Pricekeyon, string Sorton, string DBName);
        public abstract bool SaveAttendanceData(string KaoqinWeeks, string KaoqinBeginTime, string KaoqinEndTime, string KaoqinLAteTime, string KaoqinLAteTime2, string KaoqinoverTime, string KaoqinoverTime2, string Kaoqincompanyaddress, string kaoqincompanylat, string Kaoqinrange, string ifPhoto, string DBName);
        public abstract int SaveModifyBtype(string typeid, string newPerson, string newTel, string newPhone, string newAddress, string btypeName, string DBName);
        public abstract int SavePersonData(string[] LoginID, string[] LoginName, string DBName);
        public abstract bool SaveSetting(string DBName, string[] setData);
        public abstract bool SaveSetting(string DBName, string TypeName, string TypeValues);
        public abstract bool SetPrices(string price, string billNumberID, string DBName);
        public abstract bool SetPromoptype(string typeid, string fieldValue, string fieldName, string fieldValue2, string fieldName2, string billNumberID, string DBName);
        public abstract int UpdateAutoCheckInPerson(string Operation, string[] LoginID, string[] LoginName, string DBName);
        public abstract DataTable UpdateBtypeModify(string typeid, string DBName);
        public abstract int updatedata(string begindate, string enddate, string weeks, string DBName);
        public abstract bool UpdateLatitudeLongitude(string DBName, string lonLat);
        public abstract int UpdateTimeset(string tine, string DBName);
        public abstract int UpdateTimeSpanSign(string tine, string DBName);
        public abstract bool UploadImageSeals(string imgsrc, byte[] imgimageBytes, string DBName);
        public abstract bool UploadImageSealsGy(string imgsrc, byte[] imgimageBytes, string DBName);
        #endregion

        /// <summary>
        /// 带参数的查询（该库的 DbHelperSQL.Query），值全部以参数传入
        /// </summary>
        protected static DataTable QueryTable(string DBName, string sql, params SqlParameter[] parameters)
        {
            // Only the first result set is returned, so the sql must return its rows first.
            return SQLDBManger.getDbHelper(DBName).Query(sql, parameters).Tables[0];
        }

        #region 登录与首页
        /// <summary>
        /// 登录验证：返回未停用、未删除且用户名密码相符的用户(LoginID,SysType)
        /// </summary>
        public DataTable Login(string username, string password, string dBName)
        {
            // Users with IsStop or Deleted other than '0' are never returned, so a stopped user
            // fails login even with the right password.
            string strSql = "select LoginID,LoginName,SysType from Belrator_User where LoginName=@LoginName and PassWord=@PassWord and IsStop='0' and Deleted='0'";
            return QueryTable(dBName, strSql, new SqlParameter("@LoginName", username), new SqlParameter("@PassWord", password));
        }

        /// <summary>
        /// PPT和WEB开放版本：系统设置HighModle为"是"时开放
        /// </summary>
        public bool isHighModle(string DBName)
        {
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query("select TypeValues from Belrator_Sysdata where TypeName='HighModle'").Tables[0];
            // A missing setting row counts as off. Only the exact text "是" turns it on.
            return dt.Rows.Count > 0 && dt.Rows[0]["TypeValues"].ToString() == "是";
        }

        /// <summary>
        /// 登录用户是否开启了指定权限：返回该权限值为1的记录数
        /// </summary>
        public int Permissions(string limit, string LoginId, string DBName)
        {
            string strSql = "select count(*) from Belrator_UserLimit where TypeID_=@LoginID and LimitType=@LimitType and LimitValue='1'";
            // count(*) always yields exactly one row, so Rows[0][0] is present even when nothing
            // matches, and the result is then 0.
            return Convert.ToInt32(QueryTable(DBName, strSql, new SqlParameter("@LoginID", LoginId), new SqlParameter("@LimitType", limit)).Rows[0][0]);
        }
        #endregion

        #region 工作台设置
        /// <summary>
        /// 显示的工作台单据，按排序
        /// </summary>
        public DataTable GetTableSet(string DBName)
        {
            // Only rows with isHide=0 are listed. GetTableSetAll is the same query without that
            // filter.
            string strSql = "Select Num,Sort,BillName,FullName,isHide,Comment From Belrator_WorkBenchBill where isHide=0 order by Sort";
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        /// <summary>
        /// 全部工作台单据，按排序
        /// </summary>
        public DataTable GetTableSetAll(string DBName)
        {
            string strSql = "Select Num,Sort,BillName,FullName,isHide,Comment From Belrator_WorkBenchBill order by Sort";
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        /// <summary>
        /// 工作台单据位置移动：与PricePrioritySetMove相同，前者排序减一，后者加一
        /// </summary>
        public bool TabSetMove(string Num, string Sort, string Numon, string Sorton, string DBName)
        {
            // Empty values return false before any conversion. Non-numeric Sort or Sorton still
            // throws from Convert.ToInt32.
            if (!string.IsNullOrEmpty(Sort) && !string.IsNullOrEmpty(Num) && !string.IsNullOrEmpty(Sorton) && !string.IsNullOrEmpty(Numon))
            {
                // Both updates run in one batch. With Sort 5 and Sorton 4, the first row moves to
                // 4 and the second to 5, which swaps two neighbouring positions.
                string strSql = "update Belrator_WorkBenchBill set Sort=@Sort where Num=@Num;update Belrator_WorkBenchBill set Sort=@Sorton where Num=@Numon;";
                SqlParameter[] parameters = {
                    new SqlParameter("@Sort", Convert.ToInt32(Sort) - 1), new SqlParameter("@Num", Num),
                    new SqlParameter("@Sorton", Convert.ToInt32(Sorton) + 1), new SqlParameter("@Numon", Numon) };
                // ExecuteSql sums the rows affected by both statements. With one row per Num, a
                // result of 2 means both rows were found, while a missing Num gives at most 1 and
                // returns false.
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters) > 1;
            }
            return false;
        }

        /// <summary>
        /// 设置工作台单据是否隐藏
        /// </summary>
        public bool UpdatSetIsHide(string isHide, string BillName, string DBName)
        {
            SqlParameter[] parameters = { new SqlParameter("@isHide", isHide), new SqlParameter("@BillName", BillName) };
            // Every row with this BillName is changed. The method returns true if at least one
            // matched.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("update Belrator_WorkBenchBill set isHide=@isHide where BillName=@BillName", parameters) > 0;
        }
        #endregion

        #region 用户与权限
        /// <summary>
        /// 是否启用权限管理：系统设置UserPower为"是"返回"1"，否则"0"
        /// </summary>
        public string IsUserPower(string DBName)
        {
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query("select TypeValues from Belrator_Sysdata where TypeName='UserPower'").Tables[0];
            // The result is the string "1" or "0", not a bool. A missing setting row gives "0".
            return dt.Rows.Count > 0 && dt.Rows[0]["TypeValues"].ToString() == "是" ? "1" : "0";
        }

        /// <summary>
        /// 用户类型(首列SysType，1为主管理)
        /// </summary>
        public DataTable IsUserLimit(string loginid, string DBName)
        {
            return QueryTable(DBName, "select SysType from Belrator_User where LoginID=@LoginID and Deleted='0'", new SqlParameter("@LoginID", loginid));
        }

        /// <summary>
        /// 登录用户的开放消息权限值(OpenMessage)，无记录为"0"
        /// </summary>
        public string OpenMessageRights(string LoginId, string DBName)
        {
            DataTable dt = QueryTable(DBName, "select LimitValue from Belrator_UserLimit where TypeID_=@LoginID and LimitType='OpenMessage'", new SqlParameter("@LoginID", LoginId));
            // The value is returned as stored. Only the absence of a row is mapped to "0".
            return dt.Rows.Count > 0 ? dt.Rows[0]["LimitValue"].ToString() : "0";
        }

        /// <summary>
        /// 一键设置制单人：给未设制单人的经销商用户设置制单人，返回设置的用户数
        /// </summary>
        public int SetProducer(string btypeid, string fullname, string DBName)
        {
            // Only users whose loginuserid is null or empty are changed, so existing assignments
            // are kept. The result is the number of users changed.
            string strSql = "update Belrator_DealersUser set loginuserid=@loginuserid,loginusername=@loginusername,xiwamaxtime=@xiwamaxtime where isnull(loginuserid,'')='' and Deleted='0'";
            // xiwamaxtime is stored as "yyyy-MM-dd HH:mm:ss" text taken from the server clock, as
            // in the other writes in this class.
            SqlParameter[] parameters = { new SqlParameter("@loginuserid", btypeid), new SqlParameter("@loginusername", fullname), new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters);
        }

        /// <summary>
        /// 批量导入职员为用户：登录ID取职员编号，已存在的登录ID不导入，其职员名以逗号连接写入namewhere
        /// </summary>
        /// <returns>导入的用户数</returns>
        public int PLImportEmploee(string DBName, ref string namewhere, string typeid)
        {
            // A null typeid becomes "", which matches every employee with deleted='0' and
            // sonnum='0'. Otherwise typeid acts as a prefix on typeId.
            DataTable dt = QueryTable(DBName, "select typeId,UserCode,FullName from Employee where deleted='0' and sonnum='0' and typeId like @typeid + '%'", new SqlParameter("@typeid", typeid ?? ""));
            int num = 0;
            foreach (DataRow row in dt.Rows)
            {
                // RepeatLoginID also counts deleted users, so a deleted login with the same code
                // still blocks the import.
                if (RepeatLoginID(row["UserCode"].ToString(), DBName) > 0)
                {
                    // namewhere is ref and keeps what the caller passed in. A comma is added only
                    // when it is already non-empty, so "" then A then B gives "A,B".
                    namewhere += (string.IsNullOrEmpty(namewhere) ? "" : ",") + row["FullName"];
                }
                else if (NewOrUpdateUser("new", 0, row["UserCode"].ToString(), row["FullName"].ToString(), "", row["typeId"].ToString(), "1", "", DBName) > 0)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// 用户绑定设备列表(typeid为空时全部用户)
        /// </summary>
        public DataTable GetisstopUserRegister(string typeid, string RALMEVELCurLastName, string DBName)
        {
            // An empty @LoginID lists every user, and a null typeid is sent as empty. Users with
            // SysType '8' are never listed.
            string strSql = "select Num,LoginID,LoginName,IsStop,isnull(BindingPnoneMode,'') BindingPnoneMode from Belrator_User where Deleted='0' and SysType<>'8' and (@LoginID='' or LoginID=@LoginID) order by Num";
            return QueryTable(DBName, strSql, new SqlParameter("@LoginID", typeid ?? ""));
        }

        /// <summary>
        /// 修改用户绑定的设备
        /// </summary>
        public bool updateBindingPnoneMode(string userid, string guid, string DBName)
        {
            string strSql = "update Belrator_User set BindingPnoneMode=@guid,xiwamaxtime=@xiwamaxtime where LoginID=@LoginID";
            SqlParameter[] parameters = { new SqlParameter("@guid", guid), new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new SqlParameter("@LoginID", userid) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 清空用户绑定的设备
        /// </summary>
        public bool delBindingPnoneMode(string userid, string DBName)
        {
            // Writes an empty string rather than NULL. GetisstopUserRegister reads NULL as '' too,
            // so both show as unbound.
            return updateBindingPnoneMode(userid, "", DBName);
        }

        /// <summary>
        /// 用户权限列表(分页：page为跳过的行数)
        /// </summary>
        public DataTable GetRALMEVELUserRightsList(int page, int pagesize, ref int count, string DBName)
        {
            // The count and the page share this from/where text, so Total always matches the rows
            // that can be paged.
            string strWhere = "from Belrator_User a left join Employee e on e.typeId=a.TypeID_ where a.Deleted='0' and a.SysType<>'8'";
            count = Convert.ToInt32(SQLDBManger.getDbHelper(DBName).GetFirstCell("select count(*) " + strWhere));
            // page is the number of rows to skip, not a page index. With pagesize 20 and page 40,
            // the query returns rows 41 to 60 in Num order. The inner and outer queries both order
            // by a.Num, which keeps the skipped set consistent.
            string strSql = string.Format(@"select top {0} a.Num,a.SysType,a.STypeID_,a.TypeID_,a.PassWord,a.TypeID_ ETypeID_,e.FullName EFullName,a.LoginID,a.LoginName,a.Comment,a.IsStop,a.LoginSet
                                            {2} and a.Num not in (select top {1} a.Num {2} order by a.Num) order by a.Num", pagesize, page, strWhere);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        /// <summary>
        /// 登录ID已有的记录数
        /// </summary>
        public int RepeatLoginID(string LoginID, string DBName)
        {
            // Deleted rows are counted too, so a LoginID stays taken after the user is deleted.
            return Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_User where LoginID=@LoginID", new SqlParameter("@LoginID", LoginID)).Rows[0][0]);
        }

        /// <summary>
        /// 新增(operation为new，同时按权限类型生成该用户的权限，初值0)或修改(update)用户
        /// </summary>
        public int NewOrUpdateUser(string operation, int STypeID_, string LoginID, string LoginName, string PassWord, string ETypeID, string SysType, string Comment, string DBName)
        {
            string strSql;
            // Any operation other than "new" takes the update path.
            if (operation == "new")
            {
                // A new user gets one Belrator_UserLimit row per non-deleted limit type, all with
                // value '0'. The result is 1 plus the number of those types, so 30 types give 31.
                strSql = @"insert into Belrator_User(STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType,Comment,IsStop,LoginSet,Deleted,xiwamaxtime)
                            values(@STypeID_,@LoginID,@LoginName,@TypeID_,@PassWord,@SysType,@Comment,'0','0','0',@xiwamaxtime);
                           insert into Belrator_UserLimit(TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime)
                            select @LoginID,Sort,SortName,LimitType,LimitName,'0',Comment,@xiwamaxtime from Belrator_UserLimitType where Deleted='0'";
            }
            else
            {
                // LoginID is the key here and is never changed. Rows with Deleted='1' are not
                // updated and return 0.
                strSql = @"update Belrator_User set STypeID_=@STypeID_,LoginName=@LoginName,TypeID_=@TypeID_,PassWord=@PassWord,SysType=@SysType,Comment=@Comment,xiwamaxtime=@xiwamaxtime
                            where LoginID=@LoginID and Deleted='0'";
            }
            SqlParameter[] parameters = {
                new SqlParameter("@STypeID_", STypeID_), new SqlParameter("@LoginID", LoginID), new SqlParameter("@LoginName", LoginName),
                new SqlParameter("@TypeID_", ETypeID ?? ""), new SqlParameter("@PassWord", PassWord ?? ""), new SqlParameter("@SysType", SysType),
                new SqlParameter("@Comment", Comment ?? ""), new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters);
        }

        /// <summary>
        /// 删除用户(标记删除，手机端按xiwamaxtime同步)
        /// </summary>
        public int DeleteUserRights(string LodinID, int Num, string DBName)
        {
            // Both LoginID and Num must match. The user's Belrator_UserLimit rows are left in
            // place, and only the user row is marked deleted and restamped.
            SqlParameter[] parameters = { new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new SqlParameter("@LoginID", LodinID), new SqlParameter("@Num", Num) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("update Belrator_User set Deleted='1',xiwamaxtime=@xiwamaxtime where LoginID=@LoginID and Num=@Num", parameters);
        }

        /// <summary>
        /// 手机版权限分类(A-F)
        /// </summary>
        public DataTable GetRALMEVELMobileTreeList(string DBName)
        {
            // Belrator_UserLimitType holds several limit types per Sort, and grouping collapses
            // them to one row per Sort and SortName.
            return SQLDBManger.getDbHelper(DBName).Query("select Sort,SortName from Belrator_UserLimitType where Deleted='0' and Sort in ('A','B','C','D','E','F') group by Sort,SortName order by Sort").Tables[0];
        }

        /// <summary>
        /// 服务端权限分类(G-K)
        /// </summary>
        public DataTable GetRALMEVELServTreeList(string DBName)
        {
            // Grouping collapses the rows as in GetRALMEVELMobileTreeList, here limited to Sorts G
            // to K.
            return SQLDBManger.getDbHelper(DBName).Query("select Sort,SortName from Belrator_UserLimitType where Deleted='0' and Sort in ('G','H','I','J','K') group by Sort,SortName order by Sort").Tables[0];
        }

        /// <summary>
        /// 用户权限明细(strWhere为a.typeid_与b.sort条件，page为跳过的行数)
        /// </summary>
        public DataTable GetRALMEVELRightsSetting(int page, int pagesize, ref int Total, string strWhere, string DBName)
        {
            // strWhere is pasted in as SQL text after "where" and is followed by "and a.Num not
            // in". A condition containing OR therefore needs its own parentheses, or the paging
            // filter binds only to its last term.
            string strFrom = "from Belrator_UserLimit a inner join Belrator_UserLimitType b on b.LimitType=a.LimitType where " + strWhere;
            Total = Convert.ToInt32(SQLDBManger.getDbHelper(DBName).GetFirstCell("select count(*) " + strFrom));
            // Paging works as in GetRALMEVELUserRightsList: page is the number of rows skipped in
            // a.Num order.
            string strSql = string.Format(@"select top {0} a.Num,a.TypeID_,b.Sort,b.SortName,b.LimitType,b.LimitName,a.LimitValue,b.Comment
                                            {2} and a.Num not in (select top {1} a.Num {2} order by a.Num) order by a.Num", pagesize, page, strFrom);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        /// <summary>
        /// AddFastSetRightsGroup的参数值，等本线程(本次请求)的UpdateFastSetRightsGroup执行时绑定
        /// </summary>
        [ThreadStatic]
        private static List<SqlParameter> fastSetParameters;

        /// <summary>
        /// 生成设置一项用户权限值的SQL(值为参数，参数值留待UpdateFastSetRightsGroup绑定执行)
        /// </summary>
        public string AddFastSetRightsGroup(string LoginID, string LimitType, string LimitValue)
        {
            // The list is [ThreadStatic], so a field initializer would run on only one thread. The
            // null check lazily creates the list on each thread instead. Calls build one batch
            // only when made on the same thread as the UpdateFastSetRightsGroup that runs it.
            fastSetParameters = fastSetParameters ?? new List<SqlParameter>();
            // Each call adds four parameters, so n is 0, 4, 8 and so on. Every statement in one
            // batch gets distinct names, for example @LimitValue0 for the first call and
            // @LimitValue4 for the second.
            int n = fastSetParameters.Count;
            fastSetParameters.Add(new SqlParameter("@LimitValue" + n, LimitValue ?? ""));
            fastSetParameters.Add(new SqlParameter("@xiwamaxtime" + n, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            fastSetParameters.Add(new SqlParameter("@TypeID_" + n, LoginID ?? ""));
            fastSetParameters.Add(new SqlParameter("@LimitType" + n, LimitType ?? ""));
            // The returned text refers only to parameters held in fastSetParameters. Executing it
            // any other way leaves @LimitValue{n} and the others unbound.
            return string.Format(" update Belrator_UserLimit set LimitValue=@LimitValue{0},xiwamaxtime=@xiwamaxtime{0} where TypeID_=@TypeID_{0} and LimitType=@LimitType{0} ; ", n);
        }

        /// <summary>
        /// 执行AddFastSetRightsGroup拼成的SQL，绑定其参数
        /// </summary>
        public int UpdateFastSetRightsGroup(string sql, string DBName)
        {
            try
            {
                // This binds every parameter gathered on this thread since the last run. The sql
                // text must be the concatenation of AddFastSetRightsGroup results from this same
                // thread.
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, (fastSetParameters ?? new List<SqlParameter>()).ToArray());
            }
            finally
            {
                // Clearing in finally, even when execution throws, lets the next batch start again
                // at n=0. It also keeps stale values from being bound to a later, unrelated
                // statement.
                fastSetParameters = null;
            }
        }

        /// <summary>
        /// 快速设置用的权限组列表
        /// </summary>
        public DataTable GetFastSetRightsGroup(string DBName)
        {
            return SQLDBManger.getDbHelper(DBName).Query("select LimitId,LimitCode,LimitName,Comment from Belrator_LimitGroup order by LimitCode").Tables[0];
        }

        /// <summary>
        /// 权限组中开启的权限(LimitType)
        /// </summary>
        public DataTable GetRightsByRightsGroupId(string id, string DBName)
        {
            return QueryTable(DBName, "select LimitType from Belrator_LimitGroupSet where LimitId=@LimitId and LimitValue='1'", new SqlParameter("@LimitId", id));
        }
        #endregion

        #region 客户坐标
        /// <summary>
        /// 客户及其坐标(typeid为上级客户ID，leveal为级次，为空不限；page为跳过的行数)
        /// </summary>
        public DataTable GetCustomersInfo(int page, int pagesize, out int Total, string typeid, string leveal, string DBName)
        {
            // An empty @parid or @leveal turns that filter off, and null arguments are sent as
            // empty. The row with typeId '00000' is never listed.
            string strFrom = @"from btype b left join Belrator_Latitude l on l.btypeid=b.typeId
                               where b.deleted='0' and b.typeId<>'00000' and (@parid='' or b.parid=@parid) and (@leveal='' or b.leveal=@leveal)";
            Total = Convert.ToInt32(QueryTable(DBName, "select count(*) " + strFrom, new SqlParameter("@parid", typeid ?? ""), new SqlParameter("@leveal", leveal ?? "")).Rows[0][0]);
            // Rows are skipped and ordered by b.typeId. With pagesize 10 and page 30, rows 31 to
            // 40 are returned.
            string strSql = string.Format(@"select top {0} b.typeId,b.parid,b.sonnum,b.UserCode,b.FullName,b.Address,l.Longitude,l.Latitude
                                            {2} and b.typeId not in (select top {1} b.typeId {2} order by b.typeId) order by b.typeId", pagesize, page, strFrom);
            // New parameter objects are built here rather than reusing the count query's. ADO.NET
            // rejects a SqlParameter that another command's collection still holds.
            return QueryTable(DBName, strSql, new SqlParameter("@parid", typeid ?? ""), new SqlParameter("@leveal", leveal ?? ""));
        }

        /// <summary>
        /// 保存客户坐标：已有坐标则更新，否则新增
        /// </summary>
        public int SaveLatLong(string Lat, string Long, string typeid, string DBName)
        {
            // If any coordinate row exists for the customer it is updated, otherwise one is
            // inserted. Lat and Long are passed on in (lng, lat) order to match the helpers'
            // signatures.
            if (isResolutionAddress(typeid, DBName) > 0)
            {
                return UpdateResolutionAddress(typeid, Long, Lat, DBName);
            }
            return GetAddressResolution(typeid, Long, Lat, DBName);
        }

        /// <summary>
        /// 客户已有的坐标记录数
        /// </summary>
        public int isResolutionAddress(string btypeid, string DBName)
        {
            return Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_Latitude where btypeid=@btypeid", new SqlParameter("@btypeid", btypeid)).Rows[0][0]);
        }

        /// <summary>
        /// 更改客户坐标
        /// </summary>
        public int UpdateResolutionAddress(string btypeid, string lng, string lat, string DBName)
        {
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("update Belrator_Latitude set Longitude=@Longitude,Latitude=@Latitude,xiwamaxtime=@xiwamaxtime where btypeid=@btypeid", LatitudeParameters(btypeid, lng, lat));
        }

        /// <summary>
        /// 新增客户坐标(解析地址所得)
        /// </summary>
        public int GetAddressResolution(string btypeid, string lng, string lat, string DBName)
        {
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("insert into Belrator_Latitude(btypeid,Longitude,Latitude,xiwamaxtime) values(@btypeid,@Longitude,@Latitude,@xiwamaxtime)", LatitudeParameters(btypeid, lng, lat));
        }

        private static SqlParameter[] LatitudeParameters(string btypeid, string lng, string lat)
        {
            // A new array is built on every call, so the update and the insert never share
            // parameter objects.
            return new SqlParameter[] { new SqlParameter("@btypeid", btypeid), new SqlParameter("@Longitude", lng), new SqlParameter("@Latitude", lat), new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
        }
        #endregion

        #region 商品收藏统计
        /// <summary>
        /// 用户收藏的商品(商品名称、用户名、商品编号模糊查询，为空不限)
        /// </summary>
        public DataTable GetCollectionInfoList(string fullname, string loginname, string usercode, string DBName)
        {
            // The left joins keep collections whose product or user no longer exists. With empty
            // filters these rows match through isnull(...,''), but any non-empty filter excludes
            // them.
            string strSql = @"select c.nub,c.LoginId,u.LoginName,c.Ptypeid_,p.UserCode,p.FullName,c.Createdate
                              from Belrator_PtypeCollection c left join ptype p on p.typeId=c.Ptypeid_ left join Belrator_User u on u.LoginID=c.LoginId
                              where isnull(p.FullName,'') like '%'+@fullname+'%' and isnull(u.LoginName,'') like '%'+@loginname+'%' and isnull(p.UserCode,'') like '%'+@usercode+'%'
                              order by c.nub";
            // Null filters become "", and '%'+''+'%' matches every row.
            return QueryTable(DBName, strSql, new SqlParameter("@fullname", fullname ?? ""), new SqlParameter("@loginname", loginname ?? ""), new SqlParameter("@usercode", usercode ?? ""));
        }

        /// <summary>
        /// 删除一条收藏
        /// </summary>
        public int DelCollection(string nub, string DBName)
        {
            // nub identifies one collection row. The result is 0 when it is not found.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("delete from Belrator_PtypeCollection where nub=@nub", new SqlParameter[] { new SqlParameter("@nub", nub) });
        }
        #endregion
    }
}
