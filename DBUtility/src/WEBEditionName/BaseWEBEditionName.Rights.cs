using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    public abstract partial class BaseWEBEditionName
    {
        #region 参数化查询
        /// <summary>
        /// 新建参数，null 作 DBNull
        /// </summary>
        private static SqlParameter NewParam(string name, object value)
        {
            // SqlParameter does not accept a null value as NULL, so null is sent as DBNull.Value.
            return new SqlParameter(name, value ?? DBNull.Value);
        }
        #endregion

        #region 外联透规价权限
        /// <summary>
        /// 价格类型列表，IsRight=1 表示该用户有此价格权限
        /// </summary>
        public virtual DataTable GetRALMEVELPriceRightsList(string LoginID, string DBName)
        {
            // The subquery uses distinct so that duplicate limit rows do not repeat a price type.
            // IsRight is the string '0' or '1'.
            string strSql = @"select p.PriceTypeID,p.PriceType,p.FullName,case when u.PriceType is null then '0' else '1' end IsRight 
                                from Belrator_PriceType p 
                                left join (select distinct PriceType from Belrator_UserPriceLimit where LoginId=@LoginId) u on u.PriceType=p.PriceType 
                              order by p.PriceTypeID";
            return QueryTable(DBName, strSql, NewParam("@LoginId", LoginID));
        }

        /// <summary>
        /// 保存一个价格权限：operation 为 add 时授予（已有则不重复），否则收回
        /// </summary>
        public virtual int UpdateRALMEVELPriceRights(string LoginID, string PriceType, string FullName, string operation, string DBName)
        {
            // The existing row is always deleted first, so repeated grants never leave duplicate
            // rows. Any operation other than "add" only revokes.
            string strSql = " delete from Belrator_UserPriceLimit where LoginId=@LoginId and PriceType=@PriceType;";
            if (operation == "add")
            {
                strSql += " insert into Belrator_UserPriceLimit(LoginId,PriceType,FullName,xiwamaxtime) values(@LoginId,@PriceType,@FullName,@time);";
            }
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] {
                NewParam("@LoginId", LoginID), NewParam("@PriceType", PriceType), NewParam("@FullName", FullName),
                NewParam("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) });
        }

        /// <summary>
        /// 复制价格权限：LoginID 的价格权限替换 toLoginID 的
        /// </summary>
        public virtual int UpdateRALMEVELPriceRights(string toLoginID, string LoginID, string DBName)
        {
            // The target's rows are removed before the copy, so the target ends with exactly the
            // source's price rights, or none if the source has none. If both logins are the same,
            // the delete removes the source rows before they can be copied.
            string strSql = @" delete from Belrator_UserPriceLimit where LoginId=@to;
                               insert into Belrator_UserPriceLimit(LoginId,PriceType,FullName,xiwamaxtime) 
                               select @to,PriceType,FullName,@time from Belrator_UserPriceLimit where LoginId=@from;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, CopyParams(toLoginID, LoginID));
        }
        #endregion

        #region 消息权限（商品、往来单位、仓库、银行、职员、分店）
        /// <summary>
        /// 权限表 RState：2 有该节点及其下级全部权限，1 只有部分下级的权限，空或 0 无权限。
        /// parid 为空时取 00000 下的第一级；usercode 或 fullname 有值时在整棵树中查找。
        /// </summary>
        private static DataTable GetTreeRights(string typeTable, string keyColumn, string rightTable, string usercode, string fullname, string parid, string loginid, string DBName)
        {
            string where = "a.ParID=@parid";
            // In search mode parid is ignored and matching runs over the whole tree. Each filter
            // is wrapped in %…%, so an empty filter only requires a non-null column value.
            if (!string.IsNullOrEmpty(usercode) || !string.IsNullOrEmpty(fullname))
            {
                where = "a.UserCode like @usercode and a.FullName like @fullname";
            }
            // Table and column names cannot be SQL parameters, so they are formatted into the
            // text. The callers in this file pass only literal names. isnull makes a missing right
            // row read as '', which means no right.
            string strSql = string.Format(@"select a.{0} typeid,a.ParID parid,a.Sonnum sonnum,a.UserCode usercode,a.FullName fullname,isnull(r.RState,'') RState 
                                from {1} a 
                                left join {2} r on r.RightID=a.{0} and r.Etypeid=@loginid 
                              where a.deleted='0' and {3} order by a.{0}", keyColumn, typeTable, rightTable, where);
            // An empty parid starts at the first level under 00000. @parid is passed even in
            // search mode, where the text does not use it.
            return QueryTable(DBName, strSql, NewParam("@parid", string.IsNullOrEmpty(parid) ? "00000" : parid),
                NewParam("@usercode", "%" + usercode + "%"), NewParam("@fullname", "%" + fullname + "%"), NewParam("@loginid", loginid));
        }

        /// <summary>
        /// 节点的上级编号：00000 与每 5 位一级的前缀，不含节点本身，例如 000010000200003 得 00000、00001、0000100002
        /// </summary>
        private static List<string> RightsParents(string pcode)
        {
            List<string> parents = new List<string>();
            // The root has no parent, so pcode 00000 yields an empty list and only its own subtree
            // is updated.
            if (pcode != "00000")
            {
                parents.Add("00000");
            }
            // Because i stays below the length, the node itself is never listed. For example,
            // 0000100002 gives 00000 and 00001, and a five-digit code gives only 00000. A null
            // pcode throws here.
            for (int i = 5; i < pcode.Length; i += 5)
            {
                parents.Add(pcode.Substring(0, i));
            }
            return parents;
        }

        /// <summary>
        /// 设置 userid 对 pcode 的权限：pcode 及其全部下级（00000 即全部）置为 zt；
        /// 授予时上级未全有的置 1，收回时上级仍有下级权限的置 1，否则置空。缺的权限行先补上。
        /// </summary>
        private static int UpdateTreeRights(string typeTable, string keyColumn, string rightTable, string pcode, string zt, string userid, string DBName)
        {
            // The @like pattern selects pcode and its whole subtree, because a child code is its
            // parent's code plus five more digits. For example, 0000100002% matches
            // 000010000200003. The root 00000 is not a prefix of its children (such as 00001), so
            // it uses % to match every code.
            List<SqlParameter> parameters = new List<SqlParameter> {
                NewParam("@userid", userid), NewParam("@pcode", pcode), NewParam("@zt", zt),
                NewParam("@like", pcode == "00000" ? "%" : pcode + "%"), NewParam("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            StringBuilder strSql = new StringBuilder();
            // The later update only changes rows that already exist, so every subtree node without
            // a right row first gets a blank one. Without this, nodes the user never had a row for
            // would stay without rights.
            strSql.AppendFormat(@" insert into {0}(Etypeid,RightID,RState,xiwamaxtime) select @userid,a.{1},'',@time from {2} a 
                                   where (a.{1} like @like or a.{1}=@pcode) and not exists(select 1 from {0} r where r.Etypeid=@userid and r.RightID=a.{1});", rightTable, keyColumn, typeTable);
            // This creates pcode's own row even when no typeTable row matches pcode, as can happen
            // for the root 00000.
            strSql.AppendFormat(" if not exists(select 1 from {0} where Etypeid=@userid and RightID=@pcode) insert into {0}(Etypeid,RightID,RState,xiwamaxtime) values(@userid,@pcode,'',@time);", rightTable);
            strSql.AppendFormat(" update {0} set RState=@zt,xiwamaxtime=@time where Etypeid=@userid and (RightID like @like or RightID=@pcode);", rightTable);
            // 由近及远，收回时每个上级按已更新的下级判断
            List<string> parents = RightsParents(pcode);
            // RightsParents lists the root first, so the loop runs backwards. Parameters are named
            // by index, giving @p0 and @p0like for 00000, @p1 and @p1like for the next level, and
            // so on.
            for (int i = parents.Count - 1; i >= 0; i--)
            {
                string name = "@p" + i;
                parameters.Add(NewParam(name, parents[i]));
                // The root's descendants are all codes, so its pattern is % rather than 00000%.
                parameters.Add(NewParam(name + "like", parents[i] == "00000" ? "%" : parents[i] + "%"));
                strSql.AppendFormat(" if not exists(select 1 from {0} where Etypeid=@userid and RightID={1}) insert into {0}(Etypeid,RightID,RState,xiwamaxtime) values(@userid,{1},'',@time);", rightTable, name);
                if (zt == "2")
                {
                    // On grant, a parent that already has 2 keeps it, since it already covers the
                    // new subtree. Any other parent becomes 1, meaning some of its descendants are
                    // granted.
                    strSql.AppendFormat(" update {0} set RState='1',xiwamaxtime=@time where Etypeid=@userid and RightID={1} and isnull(RState,'')<>'2';", rightTable, name);
                }
                else
                {
                    // Every zt other than "2" takes this branch. The parent becomes 1 while any
                    // strict descendant still holds 1 or 2, and blank otherwise. The
                    // c.RightID<>{1} condition stops the parent's own old state from keeping it at
                    // 1.
                    strSql.AppendFormat(@" update {0} set RState=case when exists(select 1 from {0} c where c.Etypeid=@userid and c.RightID like {1}like and c.RightID<>{1} and c.RState in ('1','2')) then '1' else '' end,
                                           xiwamaxtime=@time where Etypeid=@userid and RightID={1};", rightTable, name);
                }
            }
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// 商品权限列表
        /// </summary>
        public virtual DataTable GetRALMEVELCommoditiesRightsList(string usercode, string fullname, string typeid, string loginid, string DBName)
        {
            return GetTreeRights("PType", "TypeID", "Belrator_PRight", usercode, fullname, typeid, loginid, DBName);
        }

        /// <summary>
        /// 往来单位权限列表
        /// </summary>
        public virtual DataTable GetWTCompaniesRights(string usercode, string fullname, string typeid, string loginid, string DBName)
        {
            return GetTreeRights("BType", "TypeID", "Belrator_BRight", usercode, fullname, typeid, loginid, DBName);
        }

        /// <summary>
        /// 仓库权限列表
        /// </summary>
        public virtual DataTable GetRALMEVELWarehousesRights(string usercode, string fullname, string typeid, string loginid, string DBName)
        {
            return GetTreeRights("Stock", "TypeID", "Belrator_KRight", usercode, fullname, typeid, loginid, DBName);
        }

        /// <summary>
        /// 职员权限列表
        /// </summary>
        public virtual DataTable GetRALMEVELStaffMemberRights(string typeid, string loginid, string DBName)
        {
            return GetTreeRights("Employee", "TypeID", "Belrator_ERight", "", "", typeid, loginid, DBName);
        }

        /// <summary>
        /// 分店权限列表
        /// </summary>
        public virtual DataTable GetRALMEVELBranchList(string usercode, string fullname, string typeid, string loginid, string DBName)
        {
            return GetTreeRights("Branch", "BranchID", "Belrator_SRight", usercode, fullname, typeid, loginid, DBName);
        }

        /// <summary>
        /// 银行及现金权限列表：typeids 为空时取现金(0000100003)、银行(0000100004)两类，否则取 typeids 的下级
        /// </summary>
        public virtual DataTable GetRALMEVELBankRights(string typeids, string LoginID, string id, string Isinput, string DBName)
        {
            // With no typeids, the result lists the cash and bank types themselves. Otherwise it
            // lists the children of typeids, which is passed as @parid even when the first form
            // ignores it.
            string where = string.IsNullOrEmpty(typeids) ? "a.TypeID in ('0000100003','0000100004')" : "a.ParID=@parid";
            string strSql = @"select a.TypeID typeid,a.ParID parid,a.Sonnum sonnum,a.UserCode usercode,a.FullName fullname,isnull(r.RState,'') RState 
                                from AType a 
                                left join Belrator_ARight r on r.RightID=a.TypeID and r.Etypeid=@loginid 
                              where a.deleted='0' and " + where + " order by a.TypeID";
            return QueryTable(DBName, strSql, NewParam("@parid", typeids), NewParam("@loginid", LoginID));
        }

        /// <summary>
        /// 保存商品权限
        /// </summary>
        public virtual int UpdateRALMEVELCommoditiesRights(string EditionName, string pcode, string zt, string userid, string DBName)
        {
            return UpdateTreeRights("PType", "TypeID", "Belrator_PRight", pcode, zt, userid, DBName);
        }

        /// <summary>
        /// 保存往来单位权限
        /// </summary>
        public virtual int UpdateRALMEVELCompaniesRights(string EditionName, string pcode, string zt, string userid, string DBName)
        {
            return UpdateTreeRights("BType", "TypeID", "Belrator_BRight", pcode, zt, userid, DBName);
        }

        /// <summary>
        /// 保存仓库权限
        /// </summary>
        public virtual int UpdateRALMEVELWarehousesRights(string EditionName, string pcode, string zt, string userid, string DBName)
        {
            return UpdateTreeRights("Stock", "TypeID", "Belrator_KRight", pcode, zt, userid, DBName);
        }

        /// <summary>
        /// 保存银行及现金权限
        /// </summary>
        public virtual int UpdateRALMEVELBankRights(string EditionName, string pcode, string zt, string userid, string DBName)
        {
            return UpdateTreeRights("AType", "TypeID", "Belrator_ARight", pcode, zt, userid, DBName);
        }

        /// <summary>
        /// 保存职员权限
        /// </summary>
        public virtual int UpdateRALMEVELStaffMemberRights(string EditionName, string pcode, string zt, string userid, string DBName)
        {
            return UpdateTreeRights("Employee", "TypeID", "Belrator_ERight", pcode, zt, userid, DBName);
        }

        /// <summary>
        /// 保存分店权限
        /// </summary>
        public virtual int UpdateRALMEVELBranchRights(string EditionName, string pcode, string zt, string userid, string DBName)
        {
            return UpdateTreeRights("Branch", "BranchID", "Belrator_SRight", pcode, zt, userid, DBName);
        }
        #endregion

        #region 权限复制
        /// <summary>
        /// 可被复制权限的坐席，sb 为附加条件
        /// </summary>
        public virtual DataTable GetRALMEVELCopyRightsList(string sb, string DBName)
        {
            string strSql = "select a.Num,a.LoginID,a.LoginName,a.LoginSet,a.IsStop from Belrator_User a where a.Deleted='0' " + sb + " order by a.LoginID";
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        private static SqlParameter[] CopyParams(string toLoginID, string LoginID)
        {
            return new SqlParameter[] { NewParam("@to", toLoginID), NewParam("@from", LoginID), NewParam("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
        }

        /// <summary>
        /// 复制移动服务权限：删除 toLoginID 原有的，换为 LoginID 的
        /// </summary>
        public virtual int DeleteRALMEVELRights(string toLoginID, string LoginID, string DBName)
        {
            // This is the same replace pattern: the target's limits are deleted, then the source's
            // limits are inserted under the target with a new timestamp.
            string strSql = @" delete from Belrator_UserLimit where TypeID_=@to;
                               insert into Belrator_UserLimit(TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime) 
                               select @to,Sort,SortName,LimitType,LimitName,LimitValue,Comment,@time from Belrator_UserLimit where TypeID_=@from;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, CopyParams(toLoginID, LoginID));
        }

        /// <summary>
        /// 复制基础资料权限（商品、往来单位、仓库、银行、职员、分店）
        /// </summary>
        public virtual int CopyRALMEVELBasicRights(string toLoginID, string LoginID, string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            foreach (string table in new string[] { "Belrator_PRight", "Belrator_BRight", "Belrator_KRight", "Belrator_ARight", "Belrator_ERight", "Belrator_SRight" })
            {
                // Each of the six tables is replaced in the same batch. distinct drops duplicate
                // source rows. As with price rights, passing the same login for both sides leaves
                // that login with no rows.
                strSql.AppendFormat(@" delete from {0} where Etypeid=@to;
                                       insert into {0}(Etypeid,RightID,RState,xiwamaxtime) select distinct @to,RightID,RState,@time from {0} where Etypeid=@from;", table);
            }
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString(), CopyParams(toLoginID, LoginID));
        }

        /// <summary>
        /// OperationType 0 设置在线验证(LoginSet)，1 上架、2 下架(IsStop)
        /// </summary>
        public virtual int OnlineVerificationAndRevOrStop(string loginsetOrIsStop, string LoginID, string OperationType, string DBName)
        {
            // Any OperationType other than "0" writes IsStop. The value written is
            // loginsetOrIsStop, unchanged.
            string column = OperationType == "0" ? "LoginSet" : "IsStop";
            string strSql = "update Belrator_User set " + column + "=@value,xiwamaxtime=@time where LoginID=@LoginID";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] {
                NewParam("@value", loginsetOrIsStop), NewParam("@LoginID", LoginID), NewParam("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) });
        }
        #endregion

        #region 授权组
        /// <summary>
        /// 分页查询，page 为跳过的行数
        /// </summary>
        private static DataTable QueryPage(string DBName, string columns, string from, string key, int pagesize, int page, ref int total, params SqlParameter[] parameters)
        {
            // The count uses the same from text and parameters as the page, so total is the number
            // of filtered rows, not the number of rows returned.
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from " + from, parameters).Rows[0][0]);
            // The from text must already contain a where clause, because "and" is appended to it.
            // The inner top {4} skips that many rows in key order under the same filter. For
            // example, pagesize 10 and page 20 return the 21st to 30th rows.
            string strSql = string.Format("select top {0} {1} from {2} and {3} not in (select top {4} {3} from {2} order by {3}) order by {3}", pagesize, columns, from, key, page);
            return QueryTable(DBName, strSql, parameters);
        }

        public virtual DataTable GetRightsGroup(string DBName, int pagesize, int page, ref int total)
        {
            // where 1=1 gives QueryPage's appended "and" a clause to attach to.
            return QueryPage(DBName, "LimitId,LimitCode,LimitName,Comment", "Belrator_LimitGroup where 1=1", "LimitId", pagesize, page, ref total);
        }

        public virtual bool ExistLimitGroup(string limitCode, string limitName, string DBName)
        {
            return ExistEditLimitGroup("", limitCode, limitName, DBName);
        }

        /// <summary>
        /// 编号或名称已被别的授权组使用
        /// </summary>
        public virtual bool ExistEditLimitGroup(string LimitId, string limitCode, string limitName, string DBName)
        {
            // The cast lets LimitId be compared with the string parameter, which excludes the
            // group being edited. A null id is sent as "".
            string strSql = "select count(*) from Belrator_LimitGroup where (LimitCode=@code or LimitName=@name) and cast(LimitId as varchar(50))<>@id";
            return Convert.ToInt32(QueryTable(DBName, strSql, NewParam("@code", limitCode), NewParam("@name", limitName), NewParam("@id", LimitId ?? "")).Rows[0][0]) > 0;
        }

        public virtual bool AddLimitGroup(string limitCode, string limitName, string comment, string DBName)
        {
            string strSql = "insert into Belrator_LimitGroup(LimitCode,LimitName,Comment) values(@code,@name,@comment)";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@code", limitCode), NewParam("@name", limitName), NewParam("@comment", comment ?? "") }) > 0;
        }

        public virtual bool EditLimitGroup(string LimitId, string limitCode, string limitName, string comment, string DBName)
        {
            string strSql = "update Belrator_LimitGroup set LimitCode=@code,LimitName=@name,Comment=@comment where LimitId=@id";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@id", LimitId), NewParam("@code", limitCode), NewParam("@name", limitName), NewParam("@comment", comment ?? "") }) > 0;
        }

        /// <summary>
        /// 删除授权组及其权限设置
        /// </summary>
        public virtual bool DelLimitGroup(string limitId, string DBName)
        {
            // The group's settings are deleted before the group itself, in one batch. The method
            // returns true if any row was removed.
            string strSql = "delete from Belrator_LimitGroupSet where LimitId=@id; delete from Belrator_LimitGroup where LimitId=@id;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@id", limitId) }) > 0;
        }

        /// <summary>
        /// 授权组已开启的权限
        /// </summary>
        public virtual DataTable GetLimitGroupSet(int pagesize, int page, string LimitId, ref int totals, string DBName)
        {
            // The inner join and the LimitValue='1' filter list only the items that are switched
            // on.
            return QueryPage(DBName, "t.Num,t.Sort,t.SortName,t.LimitType,t.LimitName,s.LimitValue",
                "Belrator_UserLimitType t join Belrator_LimitGroupSet s on s.LimitType=t.LimitType where t.Deleted='0' and s.LimitId=@id and s.LimitValue='1'",
                "t.Num", pagesize, page, ref totals, NewParam("@id", LimitId));
        }

        /// <summary>
        /// 某一类（sort）的权限项，LimitValue 为该授权组的设置，未设置为 0
        /// </summary>
        public virtual DataTable GetBelrator_UserLimitType(string sort, string DBName, ref int totals, int pagesize, int page, string LimitId)
        {
            // LimitId is in the join condition, not the where clause, so items the group has never
            // set still appear, with LimitValue 0.
            return QueryPage(DBName, "t.Num,t.Sort,t.SortName,t.LimitType,t.LimitName,isnull(s.LimitValue,'0') LimitValue",
                "Belrator_UserLimitType t left join Belrator_LimitGroupSet s on s.LimitType=t.LimitType and s.LimitId=@id where t.Deleted='0' and t.Sort=@sort",
                "t.Num", pagesize, page, ref totals, NewParam("@id", LimitId), NewParam("@sort", sort));
        }

        /// <summary>
        /// 设置授权组的一项权限，没有则新增
        /// </summary>
        public virtual bool UpdateLimitGroupSet(string LimitValue, string LimitId, string Sort, string LimitType, string DBName)
        {
            // There is at most one row per LimitId and LimitType pair: an existing row is updated,
            // and otherwise a new one is inserted.
            string strSql = @"if exists(select 1 from Belrator_LimitGroupSet where LimitId=@id and LimitType=@type) 
                                update Belrator_LimitGroupSet set LimitValue=@value where LimitId=@id and LimitType=@type 
                              else insert into Belrator_LimitGroupSet(LimitId,Sort,LimitType,LimitValue) values(@id,@sort,@type,@value)";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] {
                NewParam("@id", LimitId), NewParam("@sort", Sort), NewParam("@type", LimitType), NewParam("@value", LimitValue) }) > 0;
        }

        /// <summary>
        /// 设置授权组的多项权限，LimitType 以逗号分隔
        /// </summary>
        public virtual bool UpdateLimitGroupSetList(string LimitValue, string LimitId, string LimitType, string DBName)
        {
            // Both sides are wrapped in commas so that whole items match: with types "A,B12", the
            // test is ",A,B12," like "%,B12,%", and B1 does not match. An item with spaces around
            // its comma never matches. Updating first and then inserting only missing types leaves
            // one row per type. The insert takes Sort from Belrator_UserLimitType, so a type
            // absent there is not added.
            string strSql = @"update s set LimitValue=@value from Belrator_LimitGroupSet s where s.LimitId=@id and ','+@types+',' like '%,'+s.LimitType+',%';
                              insert into Belrator_LimitGroupSet(LimitId,Sort,LimitType,LimitValue) select @id,t.Sort,t.LimitType,@value from Belrator_UserLimitType t 
                              where ','+@types+',' like '%,'+t.LimitType+',%' and not exists(select 1 from Belrator_LimitGroupSet s where s.LimitId=@id and s.LimitType=t.LimitType);";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] {
                NewParam("@id", LimitId), NewParam("@types", LimitType), NewParam("@value", LimitValue) }) > 0;
        }

        /// <summary>
        /// 权限树的数据
        /// </summary>
        public virtual DataTable GetTreeTabel(string DBName, string sql)
        {
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }
        #endregion

        #region 商品组
        /// <summary>
        /// 全部商品组（快速设置用）
        /// </summary>
        public virtual DataTable GetFastCommodities(string DBName)
        {
            string strSql = "select PtypeId,PtypeCode,PtypeName,Comment from Belrator_PtypeGroup order by PtypeCode";
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        public virtual DataTable GetPtypeGroup(int pagesize, int page, ref int totals, string DBName)
        {
            return QueryPage(DBName, "PtypeId,PtypeCode,PtypeName,Comment", "Belrator_PtypeGroup where 1=1", "PtypeId", pagesize, page, ref totals);
        }

        /// <summary>
        /// 商品组（按编号）中的商品
        /// </summary>
        public virtual DataTable GetPtypeGroupSet(string ptypeCode, int pagesize, int page, ref int totals, string DBName)
        {
            return QueryPage(DBName, "s.PtypeId,p.TypeID typeid,p.UserCode,p.FullName,p.Standard,p.Type",
                "Belrator_PtypeGroupSet s join Belrator_PtypeGroup g on g.PtypeId=s.PtypeId join PType p on p.TypeID=s.TypeID where g.PtypeCode=@code",
                "p.TypeID", pagesize, page, ref totals, NewParam("@code", ptypeCode));
        }

        public virtual bool InsertCheckPtypeCode(string ptypeCode, string ptypeName, string DBName)
        {
            return EditCheckPtypeCode("", ptypeCode, ptypeName, DBName);
        }

        /// <summary>
        /// 编号或名称已被别的商品组使用
        /// </summary>
        public virtual bool EditCheckPtypeCode(string ptypeId, string ptypeCode, string ptypeName, string DBName)
        {
            string strSql = "select count(*) from Belrator_PtypeGroup where (PtypeCode=@code or PtypeName=@name) and cast(PtypeId as varchar(50))<>@id";
            return Convert.ToInt32(QueryTable(DBName, strSql, NewParam("@code", ptypeCode), NewParam("@name", ptypeName), NewParam("@id", ptypeId ?? "")).Rows[0][0]) > 0;
        }

        public virtual bool AddPtypeGroup(string ptypeCode, string ptypeName, string comment, string DBName)
        {
            string strSql = "insert into Belrator_PtypeGroup(PtypeCode,PtypeName,Comment) values(@code,@name,@comment)";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@code", ptypeCode), NewParam("@name", ptypeName), NewParam("@comment", comment ?? "") }) > 0;
        }

        public virtual bool EditPtypeGroup(string ptypeId, string ptypeCode, string ptypeName, string comment, string DBName)
        {
            string strSql = "update Belrator_PtypeGroup set PtypeCode=@code,PtypeName=@name,Comment=@comment where PtypeId=@id";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@id", ptypeId), NewParam("@code", ptypeCode), NewParam("@name", ptypeName), NewParam("@comment", comment ?? "") }) > 0;
        }

        /// <summary>
        /// 删除商品组及其商品
        /// </summary>
        public virtual bool DelPtypeGroup(string ptypeId, string DBName)
        {
            // The group's members are deleted before the group, in one batch.
            string strSql = "delete from Belrator_PtypeGroupSet where PtypeId=@id; delete from Belrator_PtypeGroup where PtypeId=@id;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@id", ptypeId) }) > 0;
        }

        /// <summary>
        /// 把选中的商品（逗号分隔）加入商品组，已在组中的不重复加入
        /// </summary>
        public virtual bool AddPtypeGroupSet(string ptypeid, string commodityBtypeid, string DBName)
        {
            // The same comma-wrapped matching selects the PType rows. The not exists check skips
            // items already in the group, so the method returns false when every item was already
            // there.
            string strSql = @"insert into Belrator_PtypeGroupSet(PtypeId,TypeID) select @id,p.TypeID from PType p 
                              where ','+@typeids+',' like '%,'+p.TypeID+',%' and not exists(select 1 from Belrator_PtypeGroupSet s where s.PtypeId=@id and s.TypeID=p.TypeID)";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@id", ptypeid), NewParam("@typeids", commodityBtypeid) }) > 0;
        }

        public virtual bool DelPtypeGroupSet(string ptypeId, string typeid, string DBName)
        {
            string strSql = "delete from Belrator_PtypeGroupSet where PtypeId=@id and TypeID=@typeid";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { NewParam("@id", ptypeId), NewParam("@typeid", typeid) }) > 0;
        }

        /// <summary>
        /// 商品组中的商品编号
        /// </summary>
        public virtual DataTable GetCommoditiesByGroup(string id, string DBName)
        {
            return QueryTable(DBName, "select TypeID typeid from Belrator_PtypeGroupSet where PtypeId=@id order by TypeID", NewParam("@id", id));
        }
        #endregion
    }
}
