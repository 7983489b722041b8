using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// Back-office data for attendance members and holidays, promotions with gifts, commodities
    /// with their photos, stock standards and tags (RALMEVELManageController.Attendance/.Promotions).
    /// </summary>
    public abstract partial class BaseWEBEditionName
    {
        #region 拍照考勤参与人员、节假日
        /// <summary>
        /// 拍照考勤参与人员
        /// </summary>
        public DataTable GetPersonList(string DBName)
        {
            string sql = " select Kaoqinloginid loginid,Kaoqinname loginname,xiwamaxtime from belrator_userkaoqindata order by Kaoqinloginid";
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 节假日/特殊工作日列表，type：1特殊工作日 2节假日
        /// </summary>
        public DataTable GetHolidayList(string type, string DBName)
        {
            string sql = " select Num,KaoqinDate,Type,Xiwamaxtime from Belrator_userkaoqindate where Type=@Type order by KaoqinDate";
            // A null type is sent as an empty string, not NULL.
            return QueryTable(DBName, sql, new SqlParameter("@Type", type ?? ""));
        }

        /// <summary>
        /// 保存节假日/特殊工作日
        /// </summary>
        public int SaveHoliday(string date, string type, string DBName)
        {
            // The phone compares KaoqinDate with today as yyyy-MM-dd, so the date is stored in
            // that form. A date holds one kind only: saving it again replaces the earlier row.
            string kaoqinDate = DateTime.Parse(date).ToString("yyyy-MM-dd");
            string sql = @" delete from Belrator_userkaoqindate where KaoqinDate=@KaoqinDate;
                            insert into Belrator_userkaoqindate(KaoqinDate,Type,Xiwamaxtime) values(@KaoqinDate,@Type,@Xiwamaxtime)";
            SqlParameter[] parameters = {
                new SqlParameter("@KaoqinDate", kaoqinDate),
                new SqlParameter("@Type", type ?? ""),
                new SqlParameter("@Xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, parameters);
        }

        /// <summary>
        /// 删除节假日/特殊工作日
        /// </summary>
        public int DelHolidayData(string Num, string DBName)
        {
            SqlParameter[] parameters = { new SqlParameter("@Num", Num ?? "") };
            // Rows are removed outright, not marked deleted.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(" delete from Belrator_userkaoqindate where Num=@Num", parameters);
        }
        #endregion

        #region 促销方式（赠品）
        /// <summary>
        /// PromoType of the rules saved by the gift pages; period promotions use '0'.
        /// </summary>
        private const string PromoGiveType = "1";

        /// <summary>
        /// 清空促销临时表
        /// </summary>
        public void ClearPromo(string DBName)
        {
            // The working tables may not exist yet, and deleting from a missing one would fail the
            // whole batch, so each is checked first. Rows of every bill are cleared, not one
            // bill's.
            StringBuilder sb = new StringBuilder();
            foreach (string table in new[] { "PromoPtype", "PromoPtype_List", "PromoBtype", "PromoStock", "PromoEtype" })
            {
                // The table names come only from the fixed list above.
                sb.Append(" if exists(select * from sysobjects where name='" + table + "') delete from " + table + ";");
            }
            SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString());
        }

        /// <summary>
        /// 赠品列表：btypeid 有值时先把所选商品加入本单赠品，再分页
        /// </summary>
        public DataTable SavePromoGive(out int total, string btypeid, string billNid, int pagesize, int page, string DBName)
        {
            // Both working tables must exist before the insert and the page queries that use them.
            CreatePromoPtype(DBName);
            CreatePromoPtype_List(DBName);
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@BillNumberID", billNid ?? "") };
            if (!string.IsNullOrEmpty(btypeid))
            {
                // Entries are "id,name" or a bare id, separated by ';'. Each id takes every leaf
                // below it; "00000" takes every leaf. The default unit gives the unit, ptype's recPrice
                // the price (1.00 when there is none), qty starts at 1, and gifts already on the bill are skipped.
                List<string> typewhere = new List<string>();
                string[] entries = btypeid.Split(';');
                for (int i = 0; i < entries.Length; i++)
                {
                    // "00012,Drinks" gives id 00012, and a bare "00034" is kept whole. A trailing
                    // ';' leaves an empty id, whose pattern '%' matches every leaf.
                    string strID = entries[i].IndexOf(',') > 0 ? entries[i].Substring(0, entries[i].IndexOf(',')) : entries[i];
                    // The root id matches every leaf directly, without a prefix pattern.
                    if (strID == "00000")
                    {
                        typewhere.Add(" p.soncount='0'");
                        continue;
                    }
                    // The entry index keeps parameter names unique. A prefix match on a leaf:
                    // 00012 takes 0001201, 0001202 and so on, but not category rows.
                    typewhere.Add(" (p.typeId like @TypeID" + i + "+'%' and p.soncount='0')");
                    parameters.Add(new SqlParameter("@TypeID" + i, strID));
                }
                sb.Append(@" insert into PromoPtype_List(BillNumberID,price,unitid,unitname,comment,FullName,UserCode,ParId,qty,TypeId_)
                             select @BillNumberID,isnull(nullif(cast(p.recPrice as varchar(50)),''),'1.00'),isnull(i.UnitID_,''),isnull(i.UnitName,''),' ',p.FullName,p.UserCode,p.ParId,'1',p.typeId
                             from ptype p left join Belrator_PTypeUnits i on i.PTypeID_=p.typeId and i.IsDefault='1'
                             where (" + string.Join(" or ", typewhere) + @") and p.typeId not in (select TypeId_ from PromoPtype_List where BillNumberID=@BillNumberID);");
                SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString(), parameters.ToArray());
            }

            // page is the number of rows skipped, as in the other promotion lists.
            string strSql = string.Format(@"select top {0} * from PromoPtype_List
                                            where BillNumberID=@BillNumberID AND Nub NOT IN
                                            (
                                                select top {1} Nub from PromoPtype_List where BillNumberID=@BillNumberID order by Nub
                                            ) order by Nub", pagesize, page);
            // total counts every gift row of the bill, not just the page.
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from PromoPtype_List where BillNumberID=@BillNumberID", new SqlParameter("@BillNumberID", billNid ?? "")).Rows[0][0]);
            return QueryTable(DBName, strSql, new SqlParameter("@BillNumberID", billNid ?? ""));
        }

        /// <summary>
        /// 赠品本单清除
        /// </summary>
        public bool delPromoPtype_List(string typeid, string billnumberid, string DBName)
        {
            SqlParameter[] parameters = {
                new SqlParameter("@TypeId_", typeid ?? ""),
                new SqlParameter("@BillNumberID", billnumberid ?? "") };
            // True when at least one row was removed.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("delete from PromoPtype_List where TypeId_=@TypeId_ and BillNumberID=@BillNumberID", parameters) > 0;
        }

        /// <summary>
        /// 修改赠品的字段值（如数量、价格），fieldValue2 为空时只改第一个字段
        /// </summary>
        public bool SetPromoptype_List(string typeid, string fieldValue, string fieldName, string fieldValue2, string fieldName2, string DBName)
        {
            // Column names are bracket-quoted and must be PromoPtype_List columns.
            List<SqlParameter> parameters = new List<SqlParameter> {
                new SqlParameter("@TypeId_", typeid ?? ""),
                new SqlParameter("@Value1", fieldValue ?? "") };
            // Doubling ']' keeps the name inside its brackets.
            string sql = " update PromoPtype_List set [" + (fieldName ?? "").Replace("]", "]]") + "]=@Value1 where TypeId_=@TypeId_;";
            // Without a second value, only the first update runs.
            if (!string.IsNullOrEmpty(fieldValue2))
            {
                sql += " update PromoPtype_List set [" + (fieldName2 ?? "").Replace("]", "]]") + "]=@Value2 where TypeId_=@TypeId_;";
                parameters.Add(new SqlParameter("@Value2", fieldValue2));
            }
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 参与促销商品的件数（本单全部商品）
        /// </summary>
        public bool SetPtypeqty(string pqty, string billnumberid, string DBName)
        {
            SqlParameter[] parameters = {
                new SqlParameter("@qty", pqty ?? ""),
                new SqlParameter("@BillNumberID", billnumberid ?? "") };
            // Every product row of the bill gets the same qty; PromoGiveSaveSql later takes it as
            // each gift line's buy condition.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("update PromoPtype set qty=@qty where BillNumberID=@BillNumberID", parameters) > 0;
        }

        /// <summary>
        /// 查询全部单据时统一设置赠品件数
        /// </summary>
        public bool SetQty(string qty, string DBName)
        {
            SqlParameter[] parameters = { new SqlParameter("@qty", qty ?? "") };
            // There is no where clause: every gift row of every bill gets the qty.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("update PromoPtype_List set qty=@qty", parameters) > 0;
        }

        /// <summary>
        /// Copies the bill's working rows into the saved tables: stores, customers, promoters,
        /// products and gift lines. A gift line's buy condition is the products' qty. @PtypeQty
        /// ends as the number of products, for the header.
        /// </summary>
        private static string PromoGiveSaveSql()
        {
            // Each working table is copied only if it exists. @PtypeQty stays 0 without
            // PromoPtype, and gift lines are saved only when PromoPtype exists. BuyCoditionQty
            // takes the qty of any one product row; SetPtypeqty gives every row the same qty. With
            // no products on the bill it is '1'.
            return @" declare @PtypeQty int; set @PtypeQty=0;
                if exists(select * from sysobjects where name='PromoStock')
                    insert into Belrator_PromoStock(BillNumberID,KtypeID,type,xiwamaxtime) select BillNumberID,typeId,'0',@xiwamaxtime from PromoStock where BillNumberID=@BillNumberID;
                if exists(select * from sysobjects where name='PromoBtype')
                    insert into belrator_PromoBtype(BillNumberID,BtypeID,type,xiwamaxtime) select BillNumberID,BtypeID,'0',@xiwamaxtime from PromoBtype where BillNumberID=@BillNumberID;
                if exists(select * from sysobjects where name='PromoEtype')
                    insert into belrator_PromoEtype(BillNumberID,EtypeID,type,xiwamaxtime) select BillNumberID,etypeID,'0',@xiwamaxtime from PromoEtype where BillNumberID=@BillNumberID;
                if exists(select * from sysobjects where name='PromoPtype')
                begin
                    insert into belrator_PromoPtype(BillNumberID,price,unitid,unitname,comment,ptypeId,qty,xiwamaxtime)
                        select BillNumberID,price,unitid,unitname,comment,TypeId_,qty,@xiwamaxtime from PromoPtype where BillNumberID=@BillNumberID;
                    select @PtypeQty=count(*) from PromoPtype where BillNumberID=@BillNumberID;
                    if exists(select * from sysobjects where name='PromoPtype_List')
                        insert into Belrator_PromoRule_list(BillNumberID,PromoPrice,BuyCoditionQty,GiftId,GiftUsercode,GiftFullname,GiftQty,Commet,unitname,unitid,xiwamaxtime)
                            select BillNumberID,price,isnull((select top 1 qty from PromoPtype where BillNumberID=@BillNumberID),'1'),TypeId_,UserCode,FullName,qty,comment,unitname,unitid,@xiwamaxtime
                            from PromoPtype_List where BillNumberID=@BillNumberID;
                end ";
        }

        /// <summary>
        /// Header values shared by the add and edit saves. check is the ','-separated day list,
        /// and its length is the day count.
        /// </summary>
        private static SqlParameter[] PromoGiveParameters(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string LoginId)
        {
            // @PromoDays counts the ','-pieces of check: "1,3,5" gives 3. An empty or null check
            // gives 1, because splitting "" yields one piece.
            return new SqlParameter[] {
                new SqlParameter("@BillNumberID", billnumberId ?? ""),
                new SqlParameter("@BillCode", billNid ?? ""),
                new SqlParameter("@PromoName", txtbfullname ?? ""),
                new SqlParameter("@Loginid", LoginId ?? ""),
                new SqlParameter("@CreateDate", DateTime.Now.ToString("yyyy-MM-dd")),
                new SqlParameter("@StartDate", pmStartDate ?? ""),
                new SqlParameter("@EndDate", pmEndDate ?? ""),
                new SqlParameter("@PromoDays", (check ?? "").Split(',').Length),
                new SqlParameter("@PromoDayDetail", check ?? ""),
                new SqlParameter("@StartTime", strdatename ?? ""),
                new SqlParameter("@EndTime", enddatename ?? ""),
                new SqlParameter("@Commet", rsRemark ?? ""),
                new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
        }

        /// <summary>
        /// 新增促销方式（赠品）
        /// </summary>
        public void AddSavePromoGive(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string LoginId, string DBName)
        {
            // The header is positional like the period promotion's: the four '1' flags and five
            // empty fields follow isstop.
            string sql = PromoGiveSaveSql() + @" insert into Belrator_PromoRule values(
                                @BillNumberID,@BillCode,@PromoName,'" + PromoGiveType + @"',@Loginid,
                                @CreateDate,@StartDate,@EndDate,@PromoDays,@PromoDayDetail,
                                @StartTime,@EndTime,@PtypeQty,@Commet,'0','0','1','1','1','1','','','','','',@xiwamaxtime)";
            // PromoGiveSaveSql declares @PtypeQty, so it must come first in the batch. The
            // positional insert must match Belrator_PromoRule's column order exactly.
            SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, PromoGiveParameters(check, pmStartDate, pmEndDate, strdatename, enddatename, txtbfullname, rsRemark, billNid, billnumberId, LoginId));
        }

        /// <summary>
        /// 修改促销方式（赠品）：先删除已保存的明细，再按当前编辑内容重存
        /// </summary>
        public void EditSavePromoGive(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string LoginId, string DBName)
        {
            // Saved lines are deleted before the re-copy so they are not doubled. BillCode,
            // Loginid, CreateDate and PromoType are not in the update, so an edit keeps them;
            // their parameters go unused.
            string sql = @" delete belrator_PromoEtype where BillNumberID=@BillNumberID;
                            delete Belrator_PromoPtype where BillNumberID=@BillNumberID;
                            delete Belrator_PromoStock where BillNumberID=@BillNumberID;
                            delete belrator_PromoBtype where BillNumberID=@BillNumberID;
                            delete Belrator_PromoRule_list where BillNumberID=@BillNumberID; "
                + PromoGiveSaveSql()
                + @" update Belrator_PromoRule set PromoName=@PromoName,PromoDayDetail=@PromoDayDetail,PromoDays=@PromoDays,
                            StartDate=@StartDate,EndDate=@EndDate,StartTime=@StartTime,EndTime=@EndTime,Commet=@Commet,
                            PromoPtypeQty=@PtypeQty,xiwamaxtime=@xiwamaxtime where BillNumberID=@BillNumberID";
            SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, PromoGiveParameters(check, pmStartDate, pmEndDate, strdatename, enddatename, txtbfullname, rsRemark, billNid, billnumberId, LoginId));
        }

        /// <summary>
        /// 从条款中导入：把该用户促销期与 staDate～endDate 相交的赠品条款载入临时表，已载入的单据跳过
        /// </summary>
        public bool ImportWaysOfGivingData(string LoginId, string staDate, string endDate, string DBName)
        {
            // A rule is taken when its period overlaps staDate–endDate. Rule 03-01..03-10 against
            // 03-05..03-20 is taken because it starts on or before the end and ends on or after
            // the start. Deleted rules are left out.
            string rules = @" select BillNumberID from Belrator_PromoRule where PromoType='" + PromoGiveType + @"' and deleted='0'
                              and Loginid=@Loginid and StartDate<=@EndDate and EndDate>=@StartDate ";
            CreatePromoPtype(DBName);
            CreatePromoPtype_List(DBName);
            // Each working table skips bills it already holds, on its own. Gift lines without a
            // GiftId are not loaded, and a product gone from ptype comes in with NULL FullName,
            // UserCode and ParId.
            string sql = @"
                insert into PromoPtype(BillNumberID,price,unitid,unitname,comment,FullName,UserCode,ParId,qty,TypeId_)
                    select w.BillNumberID,w.price,w.unitid,w.unitname,w.comment,p.FullName,p.UserCode,p.ParId,w.qty,w.ptypeId
                    from Belrator_PromoPtype w left join ptype p on p.typeId=w.ptypeId
                    where w.BillNumberID in (" + rules + @") and w.BillNumberID not in (select BillNumberID from PromoPtype);
                insert into PromoPtype_List(BillNumberID,price,unitid,unitname,comment,FullName,UserCode,ParId,qty,TypeId_)
                    select w.BillNumberID,w.PromoPrice,w.unitid,w.unitname,w.Commet,w.GiftFullname,w.GiftUsercode,p.ParId,w.GiftQty,w.GiftId
                    from Belrator_PromoRule_list w left join ptype p on p.typeId=w.GiftId
                    where w.BillNumberID in (" + rules + @") and isnull(w.GiftId,'')<>'' and w.BillNumberID not in (select BillNumberID from PromoPtype_List);";
            SqlParameter[] parameters = {
                new SqlParameter("@Loginid", LoginId ?? ""),
                new SqlParameter("@StartDate", staDate ?? ""),
                new SqlParameter("@EndDate", endDate ?? "") };
            // True when either insert added a row. False when nothing overlapped or everything was
            // already loaded.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, parameters) > 0;
        }

        /// <summary>
        /// The filter of the promotion rule lists (r = Belrator_PromoRule) for one PromoType: ptypeId is a
        /// commodity among the rule's lines, LD the entry date, CX the promotion period; an empty value filters nothing.
        /// </summary>
        protected static string PromoRuleWhere(string promoType, string ptypeId, string strDateLD, string endDateLD, string strDateCX, string endDateCX, List<SqlParameter> parameters)
        {
            // The string starts with a space because callers append it straight after "where".
            // Parameters go into the caller's list, and one list serves both the count and the
            // page query.
            StringBuilder where = new StringBuilder(" r.PromoType=@PromoType and r.deleted='0'");
            parameters.Add(new SqlParameter("@PromoType", promoType));
            if (!string.IsNullOrEmpty(ptypeId))
            {
                where.Append(" and r.BillNumberID in (select BillNumberID from Belrator_PromoPtype where ptypeId=@ptypeId)");
                parameters.Add(new SqlParameter("@ptypeId", ptypeId));
            }
            if (!string.IsNullOrEmpty(strDateLD))
            {
                where.Append(" and r.CreateDate>=@strDateLD");
                parameters.Add(new SqlParameter("@strDateLD", strDateLD));
            }
            if (!string.IsNullOrEmpty(endDateLD))
            {
                where.Append(" and r.CreateDate<=@endDateLD");
                parameters.Add(new SqlParameter("@endDateLD", endDateLD));
            }
            // Both CX bounds are inclusive and take only rules whose whole period lies inside
            // them.
            if (!string.IsNullOrEmpty(strDateCX))
            {
                where.Append(" and r.StartDate>=@strDateCX");
                parameters.Add(new SqlParameter("@strDateCX", strDateCX));
            }
            if (!string.IsNullOrEmpty(endDateCX))
            {
                where.Append(" and r.EndDate<=@endDateCX");
                parameters.Add(new SqlParameter("@endDateCX", endDateCX));
            }
            return where.ToString();
        }

        /// <summary>
        /// 赠品条款列表：每条条款与其赠品行（条款→赠品），按条款分页；
        /// LD 为录单日期，CX 为促销期，ptypeId 为参与商品，空值不过滤
        /// </summary>
        public DataTable GetPromoGive(string ptypeId, string strDateLD, string endDateLD, string strDateCX, string endDateCX, int pageSize, int page, out int total, string DBName)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string where = PromoRuleWhere(PromoGiveType, ptypeId, strDateLD, endDateLD, strDateCX, endDateCX, parameters);

            // total and paging count rules, not result rows. A rule with three gift lines gives
            // three rows, so the result can exceed pageSize. A rule with no lines still gives one
            // row with NULL line columns.
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_PromoRule r where" + where, parameters.ToArray()).Rows[0][0]);
            // page is the number of rules skipped; every gift line of a listed rule comes along.
            string strSql = string.Format(@"select r.Nub,r.BillNumberID,r.BillCode,r.PromoName,r.Loginid,r.CreateDate,r.StartDate,r.EndDate,
                                                   r.StartTime,r.EndTime,r.PromoDays,r.PromoDayDetail,r.PromoPtypeQty,r.Commet,
                                                   l.BuyCoditionQty,l.GiftId,l.GiftUsercode,l.GiftFullname,l.GiftQty,l.PromoPrice,l.unitname
                                            from (
                                                select top {0} * from Belrator_PromoRule r where {2} and r.Nub not in
                                                (select top {1} r.Nub from Belrator_PromoRule r where {2} order by r.Nub)
                                                order by r.Nub
                                            ) r left join Belrator_PromoRule_list l on l.BillNumberID=r.BillNumberID
                                            order by r.Nub,l.Nub", pageSize, page, where);
            return QueryTable(DBName, strSql, parameters.ToArray());
        }
        #endregion

        #region 客户资料、商品信息
        /// <summary>
        /// 客户分类树
        /// </summary>
        public DataTable GetRALMEVELCustomersTreeList(string DBName)
        {
            // sonnum>0 keeps categories only, and the root 00000 is left out. The aliases give the
            // column names the caller reads.
            string sql = " select typeId TypeID_,ParId ParID,FullName,UserCode,leveal Leveal from btype where deleted='0' and sonnum>0 and typeId<>'00000' order by typeId";
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 商品分类树
        /// </summary>
        public DataTable GetRALMEVELCommoditiesTreeList(string DBName)
        {
            string sql = " select typeId TypeID_,ParId ParID,FullName,UserCode,leveal Leveal from ptype where deleted='0' and sonnum>0 and typeId<>'00000' order by typeId";
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 商品列表。search 有值时在全部末级商品中查找（con：1编码 2名称，其它为编码、名称或规格）；
        /// 否则 typeid 取该分类下全部末级商品，再否则取 parid（默认 00000）的下一级。
        /// 库存定额在 Belrator_PType 的 HaveStandard/NoStandard，obligatetag 留给调用方填标签
        /// </summary>
        public DataTable GetCommoditiesInfo(int page, int pagesize, out int total, string parid, string typeid, string con, string search, string DBName)
        {
            // search takes precedence over typeid, and typeid over parid. The search and typeid
            // branches return leaves only; the parid branch returns both categories and products
            // one level down.
            StringBuilder where = new StringBuilder(" p.deleted='0' and p.typeId<>'00000'");
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(search))
            {
                // LIKE treats '%' and '_' in search as wildcards.
                if (con == "1")
                    where.Append(" and p.sonnum='0' and p.UserCode like '%'+@search+'%'");
                else if (con == "2")
                    where.Append(" and p.sonnum='0' and p.FullName like '%'+@search+'%'");
                else
                    where.Append(" and p.sonnum='0' and (p.UserCode like '%'+@search+'%' or p.FullName like '%'+@search+'%' or p.Standard like '%'+@search+'%')");
                parameters.Add(new SqlParameter("@search", search));
            }
            else if (!string.IsNullOrEmpty(typeid))
            {
                where.Append(" and p.sonnum='0' and p.typeId like @typeid+'%'");
                parameters.Add(new SqlParameter("@typeid", typeid));
            }
            else
            {
                where.Append(" and p.ParId=@parid");
                parameters.Add(new SqlParameter("@parid", string.IsNullOrEmpty(parid) ? "00000" : parid));
            }

            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from ptype p where" + where, parameters.ToArray()).Rows[0][0]);
            // Products without a Belrator_PType row get NULL HaveStandard and NoStandard. Paging
            // skips page rows in typeId order.
            string strSql = string.Format(@"select top {0} p.typeId TypeID_,p.ParId ParID,p.UserCode,p.FullName,p.Standard,p.Type,p.Unit1,p.Comment,p.sonnum Sonnum,
                                                   wp.HaveStandard,wp.NoStandard,'' obligatetag
                                            from ptype p left join Belrator_PType wp on wp.TypeID_=p.typeId
                                            where {2} and p.typeId not in
                                            (select top {1} p.typeId from ptype p where {2} order by p.typeId)
                                            order by p.typeId", pagesize, page, where);
            return QueryTable(DBName, strSql, parameters.ToArray());
        }

        /// <summary>
        /// 是否开启库存定额（Belrator_Sysdata 的 StockStandards：是/否）
        /// </summary>
        public string IsStockStandards(string DBName)
        {
            // Convert.ToString turns a null or DBNull cell into an empty string.
            return Convert.ToString(SQLDBManger.getDbHelper(DBName).GetFirstCell("select TypeValues from Belrator_Sysdata where TypeName='StockStandards'"));
        }

        /// <summary>
        /// 保存商品库存定额：value1 存 HaveStandard，value2 存 NoStandard。
        /// 商品还没有 Belrator_PType 行时先从 PType 补上
        /// </summary>
        public int SaveStockStandard(string value1, string value2, string typeid, string DBName)
        {
            // The Belrator_PType row is copied from PType only when missing; the update always
            // runs. A typeid absent from both tables changes nothing.
            string sql = @" if not exists(select TypeID_ from Belrator_PType where TypeID_=@TypeID)
                                insert into Belrator_PType(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo,Unit1,ColorIdList,SizeIdList,Comment)
                                select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0','',Unit1,ColorIdList,SizeIdList,Comment from PType where TypeID=@TypeID;
                            update Belrator_PType set HaveStandard=@HaveStandard,NoStandard=@NoStandard where TypeID_=@TypeID";
            SqlParameter[] parameters = {
                new SqlParameter("@TypeID", typeid ?? ""),
                new SqlParameter("@HaveStandard", value1 ?? ""),
                new SqlParameter("@NoStandard", value2 ?? "") };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, parameters);
        }

        /// <summary>
        /// 商品单位（默认单位在前）
        /// </summary>
        public DataTable GetUnitName(string typeid, string DBName)
        {
            // IsDefault desc puts the default unit ('1') before the others.
            string sql = " select UnitID_,UnitName from Belrator_PTypeUnits where PTypeID_=@PTypeID order by IsDefault desc,UnitNum";
            return QueryTable(DBName, sql, new SqlParameter("@PTypeID", typeid ?? ""));
        }
        #endregion

        #region 商品图片
        /// <summary>
        /// 商品图片墙
        /// </summary>
        public DataTable GetPhotosWallList(string ptypeid, string DBName)
        {
            // NubCount is cast so that 10 sorts after 9.
            string sql = " select Nub,PtypeID_,NubCount,Image,xiwamaxtime from Belrator_PtypeImage where PtypeID_=@PtypeID order by cast(NubCount as int)";
            return QueryTable(DBName, sql, new SqlParameter("@PtypeID", ptypeid ?? ""));
        }

        /// <summary>
        /// 导入商品图片：把 PTypeGraph 中的商品图片存为该商品的下一张图片（NubCount 最大值+1），
        /// 已有相同图片时不导入
        /// </summary>
        public int InsertImages(string newid, string DBName)
        {
            // The next NubCount is the highest so far plus 1, or 1 when the product has none. The
            // varbinary(max) casts let the two image columns be compared with =. At most one
            // picture is added per call, and none when PTypeGraph has no picture or the same one
            // is already stored.
            string sql = @" insert into Belrator_PtypeImage(PtypeID_,NubCount,Image,xiwamaxtime)
                            select top 1 g.PTypeID,isnull((select max(cast(NubCount as int)) from Belrator_PtypeImage where PtypeID_=@PtypeID),0)+1,g.Graph,@xiwamaxtime
                            from PTypeGraph g where g.PTypeID=@PtypeID and g.Graph is not null
                            and not exists(select 1 from Belrator_PtypeImage i where i.PtypeID_=@PtypeID and cast(i.Image as varbinary(max))=cast(g.Graph as varbinary(max)))";
            SqlParameter[] parameters = {
                new SqlParameter("@PtypeID", newid ?? ""),
                new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, parameters);
        }

        /// <summary>
        /// 删除商品的第 count 张图片
        /// </summary>
        public int DeleteCommoditiesPhotoes(string ptypeid, string count, string DBName)
        {
            SqlParameter[] parameters = {
                new SqlParameter("@PtypeID", ptypeid ?? ""),
                new SqlParameter("@NubCount", count ?? "") };
            // Deleting leaves a gap in NubCount; the next import still uses the highest plus 1.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("delete from Belrator_PtypeImage where PtypeID_=@PtypeID and NubCount=@NubCount", parameters);
        }
        #endregion

        #region 商品标签
        /// <summary>
        /// 标签列表，strwhere 为调用方拼好的 " AND ..." 条件
        /// </summary>
        public DataTable GetTagsList(int page, int pagesize, out int total, string strwhere, string DBName)
        {
            total = Convert.ToInt32(SQLDBManger.getDbHelper(DBName).GetFirstCell("select count(*) from Belrator_PtypeClass where 1=1 " + strwhere));
            // Order is xiwamaxtime then nub. Editing or deleting a tag refreshes xiwamaxtime,
            // which moves it to the end. Deleted tags are counted and listed unless strwhere
            // filters them.
            string strSql = string.Format(@"select top {0} nub,classname,classtype,comment,deleted,isstop,xiwamaxtime from Belrator_PtypeClass
                                            where 1=1 {2} and nub not in
                                            (select top {1} nub from Belrator_PtypeClass where 1=1 {2} order by xiwamaxtime,nub)
                                            order by xiwamaxtime,nub", pagesize, page, strwhere);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        /// <summary>
        /// 标签名是否已存在（未删除的）
        /// </summary>
        public int TagsIsExitsts(string classname, string DBName)
        {
            // Only live tags count, so the name of a deleted tag can be used again.
            string sql = "select count(*) from Belrator_PtypeClass where deleted='0' and classname=@classname";
            return Convert.ToInt32(QueryTable(DBName, sql, new SqlParameter("@classname", classname ?? "")).Rows[0][0]);
        }

        /// <summary>
        /// 新增（operation 为 new）或修改标签
        /// </summary>
        public int UpdateTags(string operation, string nub, string classname, string comment, string DBName)
        {
            // Any operation other than "new" updates. For a new tag, nub comes from the caller,
            // and an update of an unknown nub changes nothing.
            string sql = operation == "new"
                ? "insert into Belrator_PtypeClass(nub,classname,comment,deleted,isstop,xiwamaxtime) values(@nub,@classname,@comment,'0','0',@xiwamaxtime)"
                : "update Belrator_PtypeClass set classname=@classname,comment=@comment,xiwamaxtime=@xiwamaxtime where nub=@nub";
            SqlParameter[] parameters = {
                new SqlParameter("@nub", nub ?? ""),
                new SqlParameter("@classname", classname ?? ""),
                new SqlParameter("@comment", comment ?? ""),
                new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql, parameters);
        }

        /// <summary>
        /// 删除标签：标记 deleted，手机按 xiwamaxtime 同步到删除
        /// </summary>
        public int DeleteTags(string nub, string DBName)
        {
            SqlParameter[] parameters = {
                new SqlParameter("@nub", nub ?? ""),
                new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            // Soft delete: the row stays with deleted='1' and a fresh xiwamaxtime.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("update Belrator_PtypeClass set deleted='1',xiwamaxtime=@xiwamaxtime where nub=@nub", parameters);
        }

        /// <summary>
        /// 商品的标签名，以 , 分隔
        /// </summary>
        public string GetTagsName(string typeid, string DBName)
        {
            // Only live relations to live tags, by name. A product with tags A and B gives "A,B",
            // and one with none gives "".
            string sql = @"select c.classname from Belrator_PtypeClass_Related r inner join Belrator_PtypeClass c on c.nub=r.PtypeclassId
                           where r.deleted='0' and c.deleted='0' and r.Ptypeid_=@Ptypeid_ order by c.classname";
            DataTable dt = QueryTable(DBName, sql, new SqlParameter("@Ptypeid_", typeid ?? ""));
            List<string> names = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                names.Add(row[0].ToString());
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 删除商品的全部标签关系
        /// </summary>
        public void DeleteRelationship(string typeid, string DBName)
        {
            SqlParameter[] parameters = { new SqlParameter("@Ptypeid_", typeid ?? "") };
            // A hard delete, unlike DeleteTags, that also removes relations already marked
            // deleted.
            SQLDBManger.getDbHelper(DBName).ExecuteSql("delete from Belrator_PtypeClass_Related where Ptypeid_=@Ptypeid_", parameters);
        }

        /// <summary>
        /// 商品与标签的关系条数
        /// </summary>
        public int ExistsRelationship(string typeid, string classid, string DBName)
        {
            // Only live relations are counted. Duplicates are possible, so the count can exceed 1.
            string sql = "select count(*) from Belrator_PtypeClass_Related where deleted='0' and Ptypeid_=@Ptypeid_ and PtypeclassId=@PtypeclassId";
            SqlParameter[] parameters = {
                new SqlParameter("@Ptypeid_", typeid ?? ""),
                new SqlParameter("@PtypeclassId", classid ?? "") };
            return Convert.ToInt32(QueryTable(DBName, sql, parameters).Rows[0][0]);
        }

        /// <summary>
        /// 新增商品与标签的关系
        /// </summary>
        public int NewRelationship(string id, string typeid, string classid, string DBName)
        {
            SqlParameter[] parameters = {
                new SqlParameter("@nub", id ?? ""),
                new SqlParameter("@Ptypeid_", typeid ?? ""),
                new SqlParameter("@PtypeclassId", classid ?? ""),
                new SqlParameter("@xiwamaxtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            // The insert does not check for an existing pair; ExistsRelationship answers that.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("insert into Belrator_PtypeClass_Related(nub,Ptypeid_,PtypeclassId,comment,deleted,xiwamaxtime) values(@nub,@Ptypeid_,@PtypeclassId,'','0',@xiwamaxtime)", parameters);
        }
        #endregion
    }
}
