using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 网上商城(草单、线路、拜访计划、拜访查看、权限配置)的数据访问，ShopController 调用
    /// </summary>
    public abstract partial class BaseWEBEditionName
    {
        #region 草单开发
        /// <summary>
        /// 删除草单：主表标记删除，品种删除
        /// </summary>
        public bool delHttpBill(string billNid, string DBName)
        {
            // The header is only marked deleted, with its change time stamped, while the item rows
            // are removed for good.
            string strSql = @"update Belrator_HttpBillindex set deleted='1',xiwamaxtime=@time where BillId=@BillId;
                              delete from Belrator_HttpBillindex_list where BillId=@BillId;";
            // The change time is stored as "yyyy-MM-dd HH:mm:ss" text, the same format as every
            // other write here.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { new SqlParameter("@BillId", billNid ?? ""), new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) }) > 0;
        }

        /// <summary>
        /// 复制草单给客户：新单号，主表与品种照抄，单据日期为今天
        /// </summary>
        public bool CopyHttpbill(string btypeid, string billNid, string DBName)
        {
            // Both inserts use the same @NewId, so the copied items attach to the new header. Only
            // non-deleted source rows are copied. Etypeid is kept from the source, and BillDate
            // becomes today.
            string strSql = @"insert into Belrator_HttpBillindex(BillId,Billhttpname,BTypeid,BillDate,BillArriveDate,Etypeid,comment,deleted,isstop,xiwamaxtime)
                                select @NewId,Billhttpname,@BTypeid,@date,BillArriveDate,Etypeid,comment,'0','0',@time from Belrator_HttpBillindex where BillId=@BillId and deleted='0';
                              insert into Belrator_HttpBillindex_list(BillId,PTypeid,httpprice,httpqty,comment,deleted,isstop,xiwamaxtime)
                                select @NewId,PTypeid,httpprice,httpqty,comment,'0','0',@time from Belrator_HttpBillindex_list where BillId=@BillId and deleted='0';";
            SqlParameter[] parameters = {
                new SqlParameter("@NewId", GenerateId()),
                new SqlParameter("@BTypeid", btypeid ?? ""),
                new SqlParameter("@BillId", billNid ?? ""),
                new SqlParameter("@date", DateTime.Now.ToString("yyyy-MM-dd")),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 草单列表：单据日期在区间内，btypeid 为空时不限客户；page 为跳过的行数
        /// </summary>
        public DataTable GetHttpBillindex(string btypeid, string date, string endate, int pagesize, int page, out int total, string DBName)
        {
            // Only the first 10 characters of BillDate are compared, as text. Dates must be
            // "yyyy-MM-dd" for the comparison to order correctly, and a BillDate with a time part
            // still matches an endate on the same day.
            string strWhere = " and SUBSTRING(h.BillDate,1,10)>=@date and SUBSTRING(h.BillDate,1,10)<=@endate";
            if (!string.IsNullOrEmpty(btypeid))
            {
                strWhere += " and h.BTypeid=@BTypeid";
            }
            SqlParameter[] parameters = {
                new SqlParameter("@date", date ?? ""),
                new SqlParameter("@endate", endate ?? ""),
                new SqlParameter("@BTypeid", btypeid ?? "") };
            string sqlCount = "select count(*) from Belrator_HttpBillindex h where h.deleted='0' " + strWhere;
            total = Convert.ToInt32(QueryTable(DBName, sqlCount, parameters).Rows[0][0]);
            // Paging skips rows rather than pages. page is the number of rows to skip, so pagesize
            // 10 with page 20 returns rows 21 to 30 in num descending order. The inner query must
            // keep the same filter and order as the outer one, or the skipped set will not match
            // the listed set.
            string strSql = string.Format(@"select top {1} h.num,h.BillId,h.Billhttpname,h.BTypeid,b.UserCode busercode,b.FullName bfullname,h.BillDate,h.BillArriveDate,h.Etypeid,u.LoginName,h.comment
                                                from Belrator_HttpBillindex h
                                                left join btype b on b.typeId=h.BTypeid
                                                left join Belrator_User u on u.LoginID=h.Etypeid
                                            where h.deleted='0' {0} and h.num not in
                                            (
                                                select top {2} h.num from Belrator_HttpBillindex h where h.deleted='0' {0} order by h.num desc
                                            ) order by h.num desc", strWhere, pagesize, page);
            return QueryTable(DBName, strSql, parameters);
        }

        /// <summary>
        /// 草单品种列表。BtypeId 为选中的商品("id,名称;id,名称")，不为空时先把其中未在草单里的末级商品加入(价格为 ptype 的 recPrice，数量1)
        /// </summary>
        public DataTable GetHttpPtype(string BtypeId, string billNid, int pagesize, int page, out int total, string DBName)
        {
            // New products are inserted before counting, so they show up in total and on the
            // returned page.
            if (!string.IsNullOrEmpty(BtypeId))
            {
                StringBuilder typewhere = new StringBuilder();
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@BillId", billNid ?? ""));
                parameters.Add(new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                foreach (string item in BtypeId.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // The id is the text before the first comma. An item with no comma, or with a
                    // comma in first position, is used whole.
                    string strID = item.IndexOf(',') > 0 ? item.Substring(0, item.IndexOf(',')) : item;
                    typewhere.Append(typewhere.Length == 0 ? "" : " or ");
                    // This id selects every leaf product (soncount=0) instead of a prefix match.
                    if (strID == "00000")
                    {
                        typewhere.Append(" p.soncount=0");
                    }
                    else
                    {
                        // The name is built from the list size to stay unique. The first one is
                        // @typeId2, because @BillId and @time are already in the list.
                        string name = "@typeId" + parameters.Count;
                        // The selected id acts as a prefix, so choosing a parent class adds every
                        // leaf product under it. Only leaves are ever inserted.
                        typewhere.Append(" (p.typeId like " + name + " + '%' and p.soncount=0)");
                        parameters.Add(new SqlParameter(name, strID));
                    }
                }
                // The not in check looks at every row of the bill, deleted or not, so a product
                // already present is never inserted a second time.
                string strInsert = string.Format(@"insert into Belrator_HttpBillindex_list(BillId,PTypeid,httpprice,httpqty,comment,deleted,isstop,xiwamaxtime)
                                                    select @BillId,p.typeId,isnull(p.recPrice,0),1,'','0','0',@time
                                                        from ptype p
                                                    where p.deleted='0' and ({0}) and p.typeId not in (select PTypeid from Belrator_HttpBillindex_list where BillId=@BillId)", typewhere);
                // The row count is ignored; adding nothing is normal when every selected product
                // is already in the bill.
                SQLDBManger.getDbHelper(DBName).ExecuteSql(strInsert, parameters.ToArray());
            }
            SqlParameter[] billParameters = { new SqlParameter("@BillId", billNid ?? "") };
            // The count and the page both skip deleted rows, so total matches the listed rows.
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_HttpBillindex_list where deleted='0' and BillId=@BillId", billParameters).Rows[0][0]);
            string strSql = string.Format(@"select top {0} l.Num,l.BillId,l.PTypeid,p.UserCode,p.FullName,p.Standard,p.Type,l.httpprice,l.httpqty,l.comment
                                                from Belrator_HttpBillindex_list l left join ptype p on p.typeId=l.PTypeid
                                            where l.deleted='0' and l.BillId=@BillId and l.Num not in
                                            (
                                                select top {1} Num from Belrator_HttpBillindex_list where deleted='0' and BillId=@BillId order by Num
                                            ) order by l.Num", pagesize, page);
            return QueryTable(DBName, strSql, billParameters);
        }

        /// <summary>
        /// 草单全部品种设同一价格与数量
        /// </summary>
        public bool SethttpPricQty(string price, string qty, string billNid, string DBName)
        {
            // There is no deleted filter, so every item row of the bill is overwritten.
            string strSql = "update Belrator_HttpBillindex_list set httpprice=@price,httpqty=@qty,xiwamaxtime=@time where BillId=@BillId";
            SqlParameter[] parameters = {
                new SqlParameter("@price", price ?? ""),
                new SqlParameter("@qty", qty ?? ""),
                new SqlParameter("@BillId", billNid ?? ""),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 草单品种单行赋值：field 为 httpprice、httpqty 或 comment，typeid 为品种行的 Num
        /// </summary>
        public bool SetPriceOrQtyOrComment(string value, string field, string typeid, string DBName)
        {
            // field is spliced into the statement as a column name, so only these three names get
            // through. Any other value returns false before the database is reached.
            if (field != "httpprice" && field != "httpqty" && field != "comment")
            {
                return false;
            }
            // The row's change time is refreshed together with the value.
            string strSql = "update Belrator_HttpBillindex_list set " + field + "=@value,xiwamaxtime=@time where Num=@Num";
            SqlParameter[] parameters = {
                new SqlParameter("@value", value ?? ""),
                new SqlParameter("@Num", typeid ?? ""),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 草单是否有数量小于等于0的品种(有则不能保存)
        /// </summary>
        public bool BoolHttpBillBtype(string billnumberId, string DBName)
        {
            // httpqty is stored as text and cast to float, so a stored value that is not numeric
            // makes this query fail.
            string strSql = "select count(*) from Belrator_HttpBillindex_list where BillId=@BillId and deleted='0' and CAST(httpqty as float)<=0";
            return Convert.ToInt32(QueryTable(DBName, strSql, new SqlParameter("@BillId", billnumberId ?? "")).Rows[0][0]) > 0;
        }

        /// <summary>
        /// 保存新增草单：写主表，品种已在明细表中
        /// </summary>
        public bool SaveAddHttpBill(string billnumberId, string httpBillName, string btypeid, string staDate, string endDate, string LoginId, string DBName)
        {
            string strSql = @"insert into Belrator_HttpBillindex(BillId,Billhttpname,BTypeid,BillDate,BillArriveDate,Etypeid,comment,deleted,isstop,xiwamaxtime)
                                values(@BillId,@Billhttpname,@BTypeid,@BillDate,@BillArriveDate,@Etypeid,'','0','0',@time)";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, HttpBillParameters(billnumberId, httpBillName, btypeid, staDate, endDate, LoginId)) > 0;
        }

        /// <summary>
        /// 保存修改草单：改主表，品种的修改时间随之更新
        /// </summary>
        public bool SaveUpdateHttpBill(string billnumberId, string httpBillName, string btypeid, string staDate, string endDate, string LoginId, string DBName)
        {
            // The items get the same change time as the header, so saving the header marks every
            // item as changed too.
            string strSql = @"update Belrator_HttpBillindex set Billhttpname=@Billhttpname,BTypeid=@BTypeid,BillDate=@BillDate,BillArriveDate=@BillArriveDate,Etypeid=@Etypeid,xiwamaxtime=@time where BillId=@BillId;
                              update Belrator_HttpBillindex_list set xiwamaxtime=@time where BillId=@BillId;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, HttpBillParameters(billnumberId, httpBillName, btypeid, staDate, endDate, LoginId)) > 0;
        }

        /// <summary>
        /// Shared by the insert and the update. staDate goes to BillDate, endDate goes to
        /// BillArriveDate and LoginId goes to Etypeid.
        /// </summary>
        private static SqlParameter[] HttpBillParameters(string billnumberId, string httpBillName, string btypeid, string staDate, string endDate, string LoginId)
        {
            return new SqlParameter[] {
                new SqlParameter("@BillId", billnumberId ?? ""),
                new SqlParameter("@Billhttpname", httpBillName ?? ""),
                new SqlParameter("@BTypeid", btypeid ?? ""),
                new SqlParameter("@BillDate", staDate ?? ""),
                new SqlParameter("@BillArriveDate", endDate ?? ""),
                new SqlParameter("@Etypeid", LoginId ?? ""),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
        }

        /// <summary>
        /// 带出促销品种：把当前有效促销单的商品加入草单(已有的不重复)，价格数量取促销单
        /// </summary>
        public bool SavePromoHttpPtpype(string billNid, string DBName)
        {
            // Grouping by product yields one row per product. A product found in several active
            // promotions gets the highest price and the highest quantity, which may come from
            // different promotions.
            string strSql = @"insert into Belrator_HttpBillindex_list(BillId,PTypeid,httpprice,httpqty,comment,deleted,isstop,xiwamaxtime)
                                select @BillId,p.ptypeId,max(p.price),max(p.qty),'','0','0',@time
                                    from Belrator_PromoPtype p inner join Belrator_PromoRule r on r.BillNumberID=p.BillNumberID
                                where r.deleted='0' and r.StartDate<=@date and r.EndDate>=@date
                                    and p.ptypeId not in (select PTypeid from Belrator_HttpBillindex_list where BillId=@BillId)
                                group by p.ptypeId";
            SqlParameter[] parameters = {
                new SqlParameter("@BillId", billNid ?? ""),
                new SqlParameter("@date", DateTime.Now.ToString("yyyy-MM-dd")),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            // The check is >= 0 here, so a run that adds nothing still reports true. The other
            // writes in this region need at least one affected row.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters) >= 0;
        }

        /// <summary>
        /// 删除草单品种
        /// </summary>
        public bool DelHttpPtype(string typeid, string billnid, string DBName)
        {
            // Every row of this product in the bill is removed for good.
            string strSql = "delete from Belrator_HttpBillindex_list where PTypeid=@PTypeid and BillId=@BillId";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { new SqlParameter("@PTypeid", typeid ?? ""), new SqlParameter("@BillId", billnid ?? "") }) > 0;
        }

        /// <summary>
        /// 清除未保存草单(无主表)遗留的品种
        /// </summary>
        public void ClearHttpPromoPtype(string DBName)
        {
            // This runs over the whole table. It removes only items whose BillId has no header row
            // at all; items of headers marked deleted are kept.
            SQLDBManger.getDbHelper(DBName).ExecuteSql("delete from Belrator_HttpBillindex_list where BillId not in (select BillId from Belrator_HttpBillindex)");
        }

        /// <summary>
        /// 导入草单：把该客户在日期区间内草单的品种导入当前草单(已有的不重复)
        /// </summary>
        public bool IntoHttpBill(string staDate, string endDate, string btypeid, string billNid, string DBName)
        {
            // The source is this customer's non-deleted bills in the date range, excluding the
            // current bill. Duplicates across bills collapse to one row with the highest price and
            // the highest quantity.
            string strSql = @"insert into Belrator_HttpBillindex_list(BillId,PTypeid,httpprice,httpqty,comment,deleted,isstop,xiwamaxtime)
                                select @BillId,l.PTypeid,max(l.httpprice),max(l.httpqty),'','0','0',@time
                                    from Belrator_HttpBillindex_list l inner join Belrator_HttpBillindex h on h.BillId=l.BillId
                                where h.deleted='0' and l.deleted='0' and h.BTypeid=@BTypeid and h.BillId<>@BillId
                                    and SUBSTRING(h.BillDate,1,10)>=@staDate and SUBSTRING(h.BillDate,1,10)<=@endDate
                                    and l.PTypeid not in (select PTypeid from Belrator_HttpBillindex_list where BillId=@BillId)
                                group by l.PTypeid";
            SqlParameter[] parameters = {
                new SqlParameter("@BillId", billNid ?? ""),
                new SqlParameter("@BTypeid", btypeid ?? ""),
                new SqlParameter("@staDate", staDate ?? ""),
                new SqlParameter("@endDate", endDate ?? ""),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters) > 0;
        }
        #endregion

        #region 线路设置
        /// <summary>
        /// 线路列表；page 为跳过的行数
        /// </summary>
        public DataTable GetTableBtypeLode(int page, int pagesize, out int total, string DBName)
        {
            return GetTableBtypeLodeBysale(page, pagesize, out total, "", DBName);
        }

        /// <summary>
        /// 按条件(A 为线路表)的线路列表
        /// </summary>
        public DataTable GetTableBtypeLodeBysale(int page, int pagesize, out int total, string sbWhere, string DBName)
        {
            // sbWhere is appended as-is to both the count and the page query. It must start with "
            // and" and refer to the route table as A.
            total = Convert.ToInt32(SQLDBManger.getDbHelper(DBName).GetFirstCell("select count(*) from Belrator_BtypeLode A where 1=1 " + sbWhere));
            string strSql = string.Format(@"select top {1} A.Num,A.UserCode,A.FullName,A.Comment,A.ETypeId,u.LoginName,A.Date
                                                from Belrator_BtypeLode A left join Belrator_User u on u.LoginID=A.ETypeId
                                            where 1=1 {0} and A.Num not in
                                            (
                                                select top {2} A.Num from Belrator_BtypeLode A where 1=1 {0} order by A.Num
                                            ) order by A.Num", sbWhere, pagesize, page);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        /// <summary>
        /// 同一业务员下同名线路的条数
        /// </summary>
        public int ifExistLodeName(string lodename, string operation, string salesman, string DBName)
        {
            // Names are unique per salesman only; the same name under another salesman is not
            // counted.
            string strSql = "select count(*) from Belrator_BtypeLode where FullName=@FullName and ETypeId=@ETypeId";
            return Convert.ToInt32(QueryTable(DBName, strSql, new SqlParameter("@FullName", lodename ?? ""), new SqlParameter("@ETypeId", salesman ?? "")).Rows[0][0]);
        }

        /// <summary>
        /// 新建线路
        /// </summary>
        public int NewBtypeLode(string usercode, string lodename, string salesman, string remark, string DBName)
        {
            string strSql = "insert into Belrator_BtypeLode(UserCode,FullName,Comment,ETypeId,Date,xiwamaxtime) values(@UserCode,@FullName,@Comment,@ETypeId,@Date,@time)";
            // @Num goes in empty because the insert does not refer to it. The creation day @Date
            // is set only here.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, BtypeLodeParameters(usercode, lodename, salesman, remark, ""));
        }

        /// <summary>
        /// 修改线路
        /// </summary>
        public int UpdateBtypeLode(string usercode, string lodename, string salesman, string remark, string num, string DBName)
        {
            string strSql = "update Belrator_BtypeLode set UserCode=@UserCode,FullName=@FullName,Comment=@Comment,ETypeId=@ETypeId,xiwamaxtime=@time where Num=@Num";
            // The update does not touch Date, so the creation day is kept.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, BtypeLodeParameters(usercode, lodename, salesman, remark, num));
        }

        private static SqlParameter[] BtypeLodeParameters(string usercode, string lodename, string salesman, string remark, string num)
        {
            return new SqlParameter[] {
                new SqlParameter("@UserCode", usercode ?? ""),
                new SqlParameter("@FullName", lodename ?? ""),
                new SqlParameter("@Comment", remark ?? ""),
                new SqlParameter("@ETypeId", salesman ?? ""),
                new SqlParameter("@Num", num ?? ""),
                new SqlParameter("@Date", DateTime.Now.ToString("yyyy-MM-dd")),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
        }

        /// <summary>
        /// 删除线路及线路下的客户
        /// </summary>
        public int DeleteBtypeLode(string Num, string DBName)
        {
            // A route's customers are removed before the route itself, in one batch.
            string strSql = "delete from Belrator_BtypeCusLode where Lodeid=@Num; delete from Belrator_BtypeLode where Num=@Num;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { new SqlParameter("@Num", Num ?? "") });
        }

        /// <summary>
        /// 线路下的客户(按 sort 排序)，strwhere 为调用方拼好的条件
        /// </summary>
        public DataTable GetCustomeresByLode(string strwhere, string DBName)
        {
            // sort is stored as text and cast to int, so "10" comes after "9". A non-numeric sort
            // makes the query fail.
            return SQLDBManger.getDbHelper(DBName).Query(string.Format(LodeCusSql, "") + strwhere + " order by CAST(c.sort as int)").Tables[0];
        }

        /// <summary>
        /// {0} takes "top n" for a paged query or "" for all rows.
        /// </summary>
        private const string LodeCusSql = @"select {0} c.Num,c.Btypeid,c.Lodeid,c.loginid,c.sort,b.UserCode,b.FullName,b.Area address
                                                from Belrator_BtypeCusLode c left join btype b on b.typeId=c.Btypeid
                                            where 1=1 ";

        /// <summary>
        /// 线路下的客户，分页；page 为跳过的行数
        /// </summary>
        public DataTable Getlodecus(int page, int pagesize, out int total, string strWhere, string DBName)
        {
            total = Convert.ToInt32(SQLDBManger.getDbHelper(DBName).GetFirstCell("select count(*) from Belrator_BtypeCusLode c where 1=1 " + strWhere));
            // The page size already sits inside LodeCusSql's top, so argument {2} is not used by
            // the outer format; {3} is the number of rows to skip.
            string strSql = string.Format("{0} {1} and c.Num not in (select top {3} c.Num from Belrator_BtypeCusLode c where 1=1 {1} order by CAST(c.sort as int)) order by CAST(c.sort as int)",
                string.Format(LodeCusSql, "top " + pagesize), strWhere, pagesize, page);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }

        /// <summary>
        /// 线路中客户上移(operation 为 up)或下移：与相邻客户交换 sort
        /// </summary>
        public int UpOrDownCustomersByLode(string lodeid, string sort, string num, string operation, string DBName)
        {
            // For "up" the neighbour is the row with the greatest sort below the current one; for
            // anything else it is the row with the smallest sort above it. The two rows then swap
            // sort values. With sorts 1, 2, 3, moving the row at 3 up gives it 2 and gives its
            // neighbour 3. When the row is already first or last, @otherNum stays null and nothing
            // changes.
            string strSql = string.Format(@"declare @otherNum int, @otherSort int;
                                select top 1 @otherNum=Num,@otherSort=CAST(sort as int) from Belrator_BtypeCusLode
                                    where Lodeid=@Lodeid and CAST(sort as int){0}@sort order by CAST(sort as int) {1};
                                if @otherNum is not null
                                begin
                                    update Belrator_BtypeCusLode set sort=@sort,xiwamaxtime=@time where Num=@otherNum;
                                    update Belrator_BtypeCusLode set sort=@otherSort,xiwamaxtime=@time where Num=@Num;
                                end", operation == "up" ? "<" : ">", operation == "up" ? "desc" : "asc");
            SqlParameter[] parameters = {
                new SqlParameter("@Lodeid", lodeid ?? ""),
                new SqlParameter("@sort", Convert.ToInt32(sort)),
                new SqlParameter("@Num", num ?? ""),
                new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters);
        }

        /// <summary>
        /// 从线路中删除客户
        /// </summary>
        public int DelCusLode(string num, string lodeid, string DBName)
        {
            string strSql = "delete from Belrator_BtypeCusLode where Num=@Num and Lodeid=@Lodeid";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { new SqlParameter("@Num", num ?? ""), new SqlParameter("@Lodeid", lodeid ?? "") });
        }
        #endregion

        #region 拜访计划管理
        /// <summary>
        /// 新计划单号
        /// </summary>
        public string GenerateId()
        {
            // The 36-character GUID text serves as both the plan id and the id of a copied draft
            // bill.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 计划列表：业务员(为空不限)、计划日期区间(为空不限)；page 为跳过的行数
        /// </summary>
        public DataTable GetCallPlanningList(int page, int pagesize, out int total, string strloginid, string date, string endDate, string DBName)
        {
            // A condition and its parameter are added together, so the list holds only parameters
            // the statement refers to.
            string strWhere = "";
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(strloginid))
            {
                strWhere += " and p.ETypeid=@ETypeid";
                parameters.Add(new SqlParameter("@ETypeid", strloginid));
            }
            if (!string.IsNullOrEmpty(date))
            {
                strWhere += " and SUBSTRING(p.BillDate,1,10)>=@date";
                parameters.Add(new SqlParameter("@date", date));
            }
            if (!string.IsNullOrEmpty(endDate))
            {
                strWhere += " and SUBSTRING(p.BillDate,1,10)<=@endDate";
                parameters.Add(new SqlParameter("@endDate", endDate));
            }
            return GetPlanPage(page, pagesize, out total, strWhere, DBName, parameters.ToArray());
        }

        /// <summary>
        /// 计划主表分页(含客户数)，strWhere 作用于别名 p，其中的值由 parameters 传入
        /// </summary>
        private static DataTable GetPlanPage(int page, int pagesize, out int total, string strWhere, string DBName, params SqlParameter[] parameters)
        {
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_EmBaiCusPlan p where p.deleted='0' " + strWhere, parameters).Rows[0][0]);
            // Num follows BillDate in the order so that rows with the same date keep a stable
            // order between the skip and the page. CusCount counts only non-deleted customers.
            string strSql = string.Format(@"select top {1} p.Num,p.BillId,p.ETypeid,p.ETypeName,p.BillDate,p.EndDate,p.Days,
                                                (select count(*) from Belrator_EmBaiCusPlan_list l where l.BillId=p.BillId and l.deleted='0') CusCount
                                                from Belrator_EmBaiCusPlan p
                                            where p.deleted='0' {0} and p.Num not in
                                            (
                                                select top {2} p.Num from Belrator_EmBaiCusPlan p where p.deleted='0' {0} order by p.BillDate desc,p.Num desc
                                            ) order by p.BillDate desc,p.Num desc", strWhere, pagesize, page);
            return QueryTable(DBName, strSql, parameters);
        }

        /// <summary>
        /// 计划客户列表的查询语句，条件作用于别名 p(主表)、l(明细)
        /// </summary>
        private const string PlanCusSql = @"select {0} l.Num,l.BillId,l.sort,l.Lodeid,d.FullName LodeName,l.Customerid,l.CustomerName,b.UserCode,l.address,p.ETypeid,p.BillDate,p.EndDate
                                                from Belrator_EmBaiCusPlan_list l inner join Belrator_EmBaiCusPlan p on p.BillId=l.BillId
                                                left join btype b on b.typeId=l.Customerid
                                                left join Belrator_BtypeLode d on CAST(d.Num as varchar(50))=l.Lodeid
                                            where l.deleted='0' and p.deleted='0' ";

        /// <summary>
        /// 业务员某天计划的客户；page 为跳过的行数
        /// </summary>
        public DataTable GetCallPlanningDetailList(int page, int pagesize, out int total, string strEtypeId, string strBilldate, string DBName)
        {
            string strWhere = " and p.ETypeid=@ETypeid and SUBSTRING(p.BillDate,1,10)=@BillDate";
            SqlParameter[] parameters = { new SqlParameter("@ETypeid", strEtypeId ?? ""), new SqlParameter("@BillDate", strBilldate ?? "") };
            // The count repeats the join and both deleted filters, so total matches the listed
            // rows.
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_EmBaiCusPlan_list l inner join Belrator_EmBaiCusPlan p on p.BillId=l.BillId where l.deleted='0' and p.deleted='0' " + strWhere, parameters).Rows[0][0]);
            // The page size is already in PlanCusSql's top; {3} is the number of rows to skip.
            string strSql = string.Format(@"{0} {1} and l.Num not in
                                            (
                                                select top {3} l.Num from Belrator_EmBaiCusPlan_list l inner join Belrator_EmBaiCusPlan p on p.BillId=l.BillId
                                                where l.deleted='0' and p.deleted='0' {1} order by l.sort,l.Num
                                            ) order by l.sort,l.Num", string.Format(PlanCusSql, "top " + pagesize), strWhere, pagesize, page);
            return QueryTable(DBName, strSql, parameters);
        }

        /// <summary>
        /// 全部计划的业务员与日期(新建时判断重复)
        /// </summary>
        public DataTable GetAllCallPlanningList(string DBName)
        {
            // BillDate is returned whole, not cut to the day.
            return SQLDBManger.getDbHelper(DBName).Query("select distinct ETypeid,BillDate from Belrator_EmBaiCusPlan where deleted='0'").Tables[0];
        }

        /// <summary>
        /// 计划的客户；计划存在时 etypeid、date 取计划的业务员与日期
        /// </summary>
        public DataTable GetNewCallPlanningList(string billid, ref string etypeid, ref string date, string DBName)
        {
            // The salesman and date come from the first customer row. A plan with no customers
            // leaves etypeid and date as they were passed.
            DataTable dt = GetSimpleCallPlanningDetailList(billid, DBName);
            if (dt.Rows.Count > 0)
            {
                etypeid = dt.Rows[0]["ETypeid"].ToString();
                date = dt.Rows[0]["BillDate"].ToString();
            }
            return dt;
        }

        /// <summary>
        /// 删除整张计划：主表标记删除(手机按修改时间同步)，明细删除
        /// </summary>
        public int DelCallPlanning(string billid, string DBName)
        {
            // The header is marked deleted with a new change time, and its customer rows are
            // removed.
            string strSql = @"update Belrator_EmBaiCusPlan set deleted='1',xiwamaxtime=@time where BillId=@BillId;
                              delete from Belrator_EmBaiCusPlan_list where BillId=@BillId;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { new SqlParameter("@BillId", billid ?? ""), new SqlParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) });
        }

        /// <summary>
        /// 删除计划中的一个客户
        /// </summary>
        public int DelCallPlanningCustomer(string billid, string customerid, string num, string DBName)
        {
            // Num, BillId and Customerid must all match for the row to be removed.
            string strSql = "delete from Belrator_EmBaiCusPlan_list where BillId=@BillId and Customerid=@Customerid and Num=@Num";
            SqlParameter[] parameters = {
                new SqlParameter("@BillId", billid ?? ""),
                new SqlParameter("@Customerid", customerid ?? ""),
                new SqlParameter("@Num", num ?? "") };
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, parameters);
        }
        #endregion

        #region 简单计划
        /// <summary>
        /// 与日期区间相交的计划，可按业务员、计划中的客户筛选
        /// </summary>
        public DataTable GetSimpleCallPlanningList(string begindate, string enddate, string etypeid, string customerid, string DBName)
        {
            string strWhere = "";
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(begindate))
            {
                // Overlap test: the plan must end on or after begindate and start on or before
                // enddate. A plan from day 5 to day 10 matches a range from day 8 to day 20.
                strWhere += " and SUBSTRING(p.EndDate,1,10)>=@begindate";
                parameters.Add(new SqlParameter("@begindate", begindate));
            }
            if (!string.IsNullOrEmpty(enddate))
            {
                strWhere += " and SUBSTRING(p.BillDate,1,10)<=@enddate";
                parameters.Add(new SqlParameter("@enddate", enddate));
            }
            if (!string.IsNullOrEmpty(etypeid))
            {
                strWhere += " and p.ETypeid=@ETypeid";
                parameters.Add(new SqlParameter("@ETypeid", etypeid));
            }
            if (!string.IsNullOrEmpty(customerid))
            {
                // A plan is kept if any of its non-deleted customer rows has this customer.
                strWhere += " and p.BillId in (select BillId from Belrator_EmBaiCusPlan_list where deleted='0' and Customerid=@Customerid)";
                parameters.Add(new SqlParameter("@Customerid", customerid));
            }
            int total;
            // Skipping 0 rows with int.MaxValue as the page size returns every match; total is not
            // needed here.
            return GetPlanPage(0, int.MaxValue, out total, strWhere, DBName, parameters.ToArray());
        }

        /// <summary>
        /// 计划的全部客户
        /// </summary>
        public DataTable GetSimpleCallPlanningDetailList(string billid, string DBName)
        {
            return QueryTable(DBName, string.Format(PlanCusSql, "") + " and l.BillId=@BillId order by l.sort,l.Num", new SqlParameter("@BillId", billid ?? ""));
        }

        /// <summary>
        /// 全部计划的业务员与起止日期(新建时判断重叠)
        /// </summary>
        public DataTable GetSimpleCallPlannings(string DBName)
        {
            return SQLDBManger.getDbHelper(DBName).Query("select ETypeid,BillDate,EndDate from Belrator_EmBaiCusPlan where deleted='0'").Tables[0];
        }

        /// <summary>
        /// 新建/修改中的计划的客户
        /// </summary>
        public DataTable GetNewSimpleCallPlanningList(string billid, string DBName)
        {
            return GetSimpleCallPlanningDetailList(billid, DBName);
        }

        /// <summary>
        /// Header marked deleted, customer rows removed.
        /// </summary>
        public int DelSimpleCallPlanning(string billid, string DBName)
        {
            return DelCallPlanning(billid, DBName);
        }

        public int DelNewSimpleCallPlanning(string billid, string customerid, string num, string DBName)
        {
            return DelCallPlanningCustomer(billid, customerid, num, DBName);
        }

        /// <summary>
        /// 删除未保存的计划：count 为页面上计划的单号，issave 为 1 表示计划保存过(保留)，否则整张删除
        /// </summary>
        public int DelNoSaveSimpleCallPlanning(string count, string issave, string DBName)
        {
            // A saved plan is left alone, and 1 is returned without touching the database.
            if (issave == "1")
            {
                return 1;
            }
            // Unlike DelCallPlanning, the header is removed for good, not marked deleted. Customer
            // rows go first.
            string strSql = "delete from Belrator_EmBaiCusPlan_list where BillId=@BillId; delete from Belrator_EmBaiCusPlan where BillId=@BillId;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { new SqlParameter("@BillId", count ?? "") });
        }

        /// <summary>
        /// 所选线路(sql 为调用方拼好的 where，线路表别名 lode)中、尚未在计划 sid 里的客户
        /// </summary>
        public DataTable GetLodeCusListByLodeid(string sql, string sid, string DBName)
        {
            // distinct is needed because one customer can sit on several selected routes. sql
            // comes right after the join, so it must carry its own where and use the alias lode.
            string strSql = string.Format(@"select * from (
                                                select distinct b.typeId TypeID_,b.UserCode,b.FullName,b.Area address
                                                    from Belrator_BtypeCusLode lode inner join btype b on b.typeId=lode.Btypeid {0}
                                            ) t where TypeID_ not in (select Customerid from Belrator_EmBaiCusPlan_list where deleted='0' and BillId=@BillId)", sql);
            return QueryTable(DBName, strSql, new SqlParameter("@BillId", sid ?? ""));
        }

        /// <summary>
        /// 计划主表；total 为计划现有客户数(新加客户的 sort 由此接续)
        /// </summary>
        public DataTable GetEmBaiCusPlanById(string sid, out int total, string DBName)
        {
            SqlParameter[] parameters = { new SqlParameter("@BillId", sid ?? "") };
            // Only non-deleted customers are counted, and the caller continues sort from this
            // number.
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_EmBaiCusPlan_list where deleted='0' and BillId=@BillId", parameters).Rows[0][0]);
            return QueryTable(DBName, "select BillId,ETypeid,ETypeName,BillDate,EndDate,Days from Belrator_EmBaiCusPlan where deleted='0' and BillId=@BillId", parameters);
        }

        /// <summary>
        /// 选中的客户(cusids 以逗号分隔)中尚未在计划 sid 里的
        /// </summary>
        public DataTable GetSelectCustomersToSimple(string cusids, string sid, string DBName)
        {
            StringBuilder ids = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@BillId", sid ?? ""));
            // cusids must not be null, and it must yield at least one id, since an empty list
            // leaves "in ()", which SQL Server rejects. Empty entries are dropped.
            foreach (string id in cusids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Names start at @typeId1, since @BillId is already in the list.
                string name = "@typeId" + parameters.Count;
                ids.Append(ids.Length == 0 ? "" : ",").Append(name);
                parameters.Add(new SqlParameter(name, id));
            }
            string strSql = string.Format(@"select typeId btypeid,UserCode,FullName bFullName,Area address from btype
                                            where typeId in ({0}) and typeId not in (select Customerid from Belrator_EmBaiCusPlan_list where deleted='0' and BillId=@BillId)", ids);
            return QueryTable(DBName, strSql, parameters.ToArray());
        }

        /// <summary>
        /// 经销商(线路所属人)线路上的客户
        /// </summary>
        public DataTable GetSimpleCustomeres(string customeres, string DBName)
        {
            // Customers come grouped by route, then in numeric sort order.
            return QueryTable(DBName, string.Format(LodeCusSql, "") + " and c.loginid=@loginid order by c.Lodeid,CAST(c.sort as int)", new SqlParameter("@loginid", customeres ?? ""));
        }
        #endregion

        #region 拜访查看
        /// <summary>
        /// 计划执行情况：与区间相交的计划，含计划客户数与已拜访客户数；page 为跳过的行数
        /// </summary>
        public DataTable GetViewCusBaiFangList(int page, int pagesize, out int total, string etypeid, string begindate, string enddate, string DBName)
        {
            // Both bounds always apply, using the same overlap rule as the simple plan list.
            string strWhere = " and SUBSTRING(p.EndDate,1,10)>=@begindate and SUBSTRING(p.BillDate,1,10)<=@enddate";
            if (!string.IsNullOrEmpty(etypeid))
            {
                strWhere += " and p.ETypeid=@ETypeid";
            }
            SqlParameter[] parameters = {
                new SqlParameter("@begindate", begindate ?? ""),
                new SqlParameter("@enddate", enddate ?? ""),
                new SqlParameter("@ETypeid", etypeid ?? "") };
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_EmBaiCusPlan p where p.deleted='0' " + strWhere, parameters).Rows[0][0]);
            // The visit subquery is filled with this plan's own start and end day, so VisitCount
            // counts customers with at least one check-in by the plan's salesman within the plan's
            // span.
            string strSql = string.Format(@"select top {1} p.Num,p.BillId,p.ETypeid,p.ETypeName,p.BillDate,p.EndDate,
                                                (select count(*) from Belrator_EmBaiCusPlan_list l where l.BillId=p.BillId and l.deleted='0') CusCount,
                                                (select count(*) from Belrator_EmBaiCusPlan_list l where l.BillId=p.BillId and l.deleted='0' and exists(select 1 {3})) VisitCount
                                                from Belrator_EmBaiCusPlan p
                                            where p.deleted='0' {0} and p.Num not in
                                            (
                                                select top {2} p.Num from Belrator_EmBaiCusPlan p where p.deleted='0' {0} order by p.BillDate desc,p.Num desc
                                            ) order by p.BillDate desc,p.Num desc", strWhere, pagesize, page, string.Format(VisitSql, "SUBSTRING(p.BillDate,1,10)", "SUBSTRING(p.EndDate,1,10)"));
            return QueryTable(DBName, strSql, parameters);
        }

        /// <summary>
        /// 计划业务员在日期区间({0} 至 {1})内对客户 l.Customerid 的签到
        /// </summary>
        private const string VisitSql = @"from Belrator_Signing s where s.EmployeeID=p.ETypeid and s.BtypeID=l.Customerid
                                                and SUBSTRING(s.[Time],1,10)>={0} and SUBSTRING(s.[Time],1,10)<={1}";

        /// <summary>
        /// 计划客户的拜访详情：state 1 已拜访、0 未拜访、其他全部；签到取区间内最早一次；page 为跳过的行数
        /// </summary>
        public DataTable GetVisitDetailList(int page, int pagesize, out int total, string state, string billid, string billdate, string enddate, string DBName)
        {
            // The detail view checks check-ins against the dates passed in, not against the plan's
            // stored dates.
            string strVisit = string.Format(VisitSql, "@billdate", "@enddate");
            string strWhere = " and l.BillId=@BillId";
            SqlParameter[] parameters = {
                new SqlParameter("@billdate", billdate ?? ""),
                new SqlParameter("@enddate", enddate ?? ""),
                new SqlParameter("@BillId", billid ?? "") };
            // Only "1" and "0" filter; any other state lists every customer of the plan.
            if (state == "1")
            {
                strWhere += " and exists(select 1 " + strVisit + ")";
            }
            else if (state == "0")
            {
                strWhere += " and not exists(select 1 " + strVisit + ")";
            }
            // The count and the skip subquery share strFrom, so total and the skipped rows are
            // taken from the same filtered set.
            string strFrom = " from Belrator_EmBaiCusPlan_list l inner join Belrator_EmBaiCusPlan p on p.BillId=l.BillId where l.deleted='0' " + strWhere;
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) " + strFrom, parameters).Rows[0][0]);
            // outer apply takes the earliest check-in in the range, ordered by Time ascending.
            // Customers without one still appear, with time, address and accuracy set to ''.
            string strSql = string.Format(@"select top {1} l.Num,l.Customerid,b.UserCode USERCODE,b.FullName FULLNAME,a.FullName AREA,b.Address BFADDRESS,
                                                isnull(v.[Time],'') BILLDATE,isnull(v.Address,'') ADDRESS,isnull(v.Accuracy,'') ACCURACY
                                                from Belrator_EmBaiCusPlan_list l inner join Belrator_EmBaiCusPlan p on p.BillId=l.BillId
                                                left join btype b on b.typeId=l.Customerid
                                                left join AreaType a on a.typeId=b.AreaTypeID
                                                outer apply (select top 1 s.[Time],s.Address,s.Accuracy {3} order by s.[Time]) v
                                            where l.deleted='0' {0} and l.Num not in
                                            (
                                                select top {2} l.Num {4} order by l.sort,l.Num
                                            ) order by l.sort,l.Num", strWhere, pagesize, page, strVisit, strFrom);
            return QueryTable(DBName, strSql, parameters);
        }
        #endregion

        #region 权限配置
        /// <summary>
        /// 用户列表(p3 为 SysType)；page 为跳过的行数
        /// </summary>
        public DataTable GetBelratorUser(int page, int pagesize, out int total, string p3, string DBName)
        {
            return GetUserPage(page, pagesize, out total, " and SysType=@SysType", DBName, new SqlParameter("@SysType", p3 ?? ""));
        }

        /// <summary>
        /// 登录人有权查看的业务员(Belrator_UserRight 中 LoginID 的 RightID)
        /// </summary>
        public DataTable GetBelratorUserRight(int page, int pagesize, out int total, string LoginId, string DBName)
        {
            // This lists users whose LoginID appears as a RightID granted to LoginId.
            return GetUserPage(page, pagesize, out total, " and LoginID in (select RightID from Belrator_UserRight where LoginID=@LoginID)", DBName, new SqlParameter("@LoginID", LoginId ?? ""));
        }

        private static DataTable GetUserPage(int page, int pagesize, out int total, string strWhere, string DBName, params SqlParameter[] parameters)
        {
            // Only users that are neither deleted nor stopped are listed. The where is prefixed
            // here, so callers pass conditions starting with " and".
            strWhere = " where Deleted='0' and IsStop='0' " + strWhere;
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_User" + strWhere, parameters).Rows[0][0]);
            string strSql = string.Format(@"select top {1} Num,LoginID,LoginName,SysType from Belrator_User {0} and Num not in
                                            (
                                                select top {2} Num from Belrator_User {0} order by Num
                                            ) order by Num", strWhere, pagesize, page);
            return QueryTable(DBName, strSql, parameters);
        }

        /// <summary>
        /// 用户 etypeid 的权限列表；page 为跳过的行数
        /// </summary>
        public DataTable GetData(int page, int pagesize, out int total, string etypeid, string DBName)
        {
            // Right rows have no deleted flag to filter on, so every row for the user is listed.
            string strWhere = " where r.LoginID=@LoginID";
            SqlParameter[] parameters = { new SqlParameter("@LoginID", etypeid ?? "") };
            total = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_UserRight r" + strWhere, parameters).Rows[0][0]);
            string strSql = string.Format(@"select top {1} r.Num,r.LoginID,r.RightID,u.LoginName
                                                from Belrator_UserRight r left join Belrator_User u on u.LoginID=r.RightID
                                            {0} and r.Num not in
                                            (
                                                select top {2} r.Num from Belrator_UserRight r {0} order by r.Num
                                            ) order by r.Num", strWhere, pagesize, page);
            return QueryTable(DBName, strSql, parameters);
        }

        /// <summary>
        /// 重设用户权限：删除原有的，再执行调用方拼好的插入语句 sb
        /// </summary>
        public int UpdateJurisdiction(string etypeid, string sb, string DBName)
        {
            // The old rights are removed before sb runs, in the same batch. sb must be complete
            // statements and can use @LoginID. An empty sb leaves the user with no rights.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql("delete from Belrator_UserRight where LoginID=@LoginID;" + sb, new SqlParameter[] { new SqlParameter("@LoginID", etypeid ?? "") });
        }

        /// <summary>
        /// 删除一条权限
        /// </summary>
        public int DelJurisdiction(string num, string rightid, string DBName)
        {
            // Both Num and RightID must match for the row to be removed.
            string strSql = "delete from Belrator_UserRight where Num=@Num and RightID=@RightID";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, new SqlParameter[] { new SqlParameter("@Num", num ?? ""), new SqlParameter("@RightID", rightid ?? "") });
        }
        #endregion
    }
}
