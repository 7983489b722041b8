/*
 * Data access for attendance settings and promotion bills, each call against the database named by
 * DBName, with every statement built as SQL text: values go through EscapeSqlLiteral and column
 * names through QuoteSqlIdentifier. Promotion editing uses the work tables PromoBtype, PromoStock,
 * PromoPtype and PromoEtype. These are created on demand and filled either from category
 * selections (GetNoClient, GetNotStock, GetNoEmployee, GetPeriodPromotion) or from a saved bill
 * (InsertIntoPromo), then paged by the matching Get* methods. AddSavePeriod and EditSavePeriod
 * copy the work rows out, as SavePromoStock and SavePromoPtype do into Belrator_PromoStock and
 * Belrator_PromoPtype, and write the Belrator_PromoRule header. Every work row carries its
 * BillNumberID, and every read, fill and delete filters on it, so bills do not mix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Data;
using DBUtility.DBManager;
using Model;


namespace DBUtility.WEBEditionName
{
    public partial class FZNetII64 : BaseWEBEditionName
    {
        /// <summary>
        /// Lets DataRow cells be passed straight in. Convert.ToString turns null and DBNull into an
        /// empty string before the string overload escapes the text.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return EscapeSqlLiteral(Convert.ToString(value));
        }

        /// <summary>
        /// Wraps a column name in square brackets and doubles any closing bracket inside it, so the
        /// whole name stays one identifier. For example, qty becomes [qty] and a]b becomes [a]]b].
        /// A null name stays null.
        /// </summary>
        private static string QuoteSqlIdentifier(string name)
        {
            return name == null ? null : "[" + name.Replace("]", "]]") + "]";
        }

        public override int IsHavePerson(string LoginID, string DBName)
        {
            // count(*) always yields one row, so the Rows.Count guard below only matters if the
            // query returns no table rows at all.
            string sql = " select count(*) from belrator_userkaoqindata where Kaoqinloginid='" + EscapeSqlLiteral(LoginID) + "'";
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0][0]) : 0;
        }

        public override int SavePersonData(string[] LoginID, string[] LoginName, string DBName)
        {

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < LoginID.Length; i++)
            {
                // Deleting first and then inserting turns each pair into a replace, so a login ID
                // already present ends up with one fresh row and a new timestamp. LoginName is
                // read at the same index, so it must be at least as long as LoginID.
                sb.Append(" delete from belrator_userkaoqindata where Kaoqinloginid='" + EscapeSqlLiteral(LoginID[i]) + "'");
                // The timestamp is local time in yyyy-MM-dd HH:mm:ss form, the same format used by
                // every xiwamaxtime write in this class that formats explicitly.
                sb.Append(" insert into belrator_userkaoqindata(Kaoqinloginid,Kaoqinname,xiwamaxtime)values('" + EscapeSqlLiteral(LoginID[i]) +
                    "','" + EscapeSqlLiteral(LoginName[i]) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "');");

            }
            // All delete/insert pairs go to the database as one batch. The return value is
            // whatever ExecuteSql reports for the whole batch.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString());
        }
        public override int DelPersonData(string LoginID, string DBName)
        {
            // Removes every row for the login, and returns the affected row count that ExecuteSql
            // reports.
            string sql = " delete from  belrator_userkaoqindata where Kaoqinloginid ='" + EscapeSqlLiteral(LoginID) + "' ";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql);
        }


        public override bool SaveAttendanceData(string KaoqinWeeks, string KaoqinBeginTime, string KaoqinEndTime, string KaoqinLAteTime, string KaoqinLAteTime2, string KaoqinoverTime, string KaoqinoverTime2, string Kaoqincompanyaddress, string kaoqincompanylat, string Kaoqinrange, string ifPhoto, string DBName)
        {
            // The settings table is treated as a single record: insert it when the table is empty,
            // otherwise overwrite it.
            bool rel = false;
            string sqlCount = " select count(*) from  belrator_userkaoqinset";
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sqlCount).Tables[0];
            // Compares the count as text, so only an exact "0" takes the insert branch.
            if (dt.Rows[0][0].ToString() == "0")
            {
                // The column list is not in parameter order. KaoqinBeginTime comes after
                // kaoqincompanylat, and the values follow the column list, not the method
                // signature, so keep both lists aligned when adding a field.
                string sql = @"  insert into belrator_userkaoqinset(KaoqinWeeks,KaoqinEndTime,KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2,Kaoqincompanyaddress,kaoqincompanylat,KaoqinBeginTime,xiwamaxtime,Kaoqinrange,ifPhoto)
                    values('" + EscapeSqlLiteral(KaoqinWeeks) + "','" + EscapeSqlLiteral(KaoqinEndTime) + "','" + EscapeSqlLiteral(KaoqinLAteTime) + "','" + EscapeSqlLiteral(KaoqinLAteTime2) + "','" + EscapeSqlLiteral(KaoqinoverTime) + "','" + EscapeSqlLiteral(KaoqinoverTime2) + "','" + EscapeSqlLiteral(Kaoqincompanyaddress) + "','" + EscapeSqlLiteral(kaoqincompanylat) + "','" + EscapeSqlLiteral(KaoqinBeginTime) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlLiteral(Kaoqinrange) + "','" + EscapeSqlLiteral(ifPhoto) + "') ";

                rel = SQLDBManger.getDbHelper(DBName).ExecuteSql(sql) > 0 ? true : false;
            }
            else
            {
                // The update has no WHERE clause, so it overwrites every row in the settings
                // table. Because of the insert-when-empty branch above, this code itself only ever
                // creates one row.
                string sql = @"  update belrator_userkaoqinset set KaoqinWeeks='" + EscapeSqlLiteral(KaoqinWeeks) +
                    "',KaoqinEndTime='" + EscapeSqlLiteral(KaoqinEndTime) +
                    "',KaoqinLAteTime='" + EscapeSqlLiteral(KaoqinLAteTime) +
                    "',KaoqinLAteTime2='" + EscapeSqlLiteral(KaoqinLAteTime2) +
                    "',KaoqinoverTime='" + EscapeSqlLiteral(KaoqinoverTime) +
                    "',KaoqinoverTime2='" + EscapeSqlLiteral(KaoqinoverTime2) +
                    "',Kaoqincompanyaddress='" + EscapeSqlLiteral(Kaoqincompanyaddress) +
                    "',kaoqincompanylat='" + EscapeSqlLiteral(kaoqincompanylat) +
                    "',KaoqinBeginTime='" + EscapeSqlLiteral(KaoqinBeginTime) +
                    "',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                    "',Kaoqinrange='" + EscapeSqlLiteral(Kaoqinrange) +
                        "',ifPhoto='" + EscapeSqlLiteral(ifPhoto) + "'  ";

                rel = SQLDBManger.getDbHelper(DBName).ExecuteSql(sql) > 0 ? true : false;
            }
            return rel;
        }
        public override bool UpdateLatitudeLongitude(string DBName, string lonLat)
        {
            string sqlCount = " select count(*) from  belrator_userkaoqinset";
            string strSql = string.Empty;
            // count(*) comes back from SQL Server as int, which is why the direct unboxing cast
            // works here.
            if ((int)SQLDBManger.getDbHelper(DBName).GetFirstCell(sqlCount) > 0)
            {
                // Like SaveAttendanceData, this updates every settings row when any exist. It
                // touches only the coordinate column and leaves xiwamaxtime unchanged.
                strSql = string.Format("update belrator_userkaoqinset set Kaoqincompanylat='{0}'", EscapeSqlLiteral(lonLat));

            }
            else
            {
                // When no settings row exists yet, a row is created that holds only the
                // coordinates and the timestamp. Every other setting column is left at its
                // database default until SaveAttendanceData runs.
                strSql = string.Format("insert into belrator_userkaoqinset(Kaoqincompanylat,xiwamaxtime)values('{0}','{1}')", EscapeSqlLiteral(lonLat), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;

        }
        public override DataTable GetAttendanceSetting(string DBName)
        {
            // Returns every column of every settings row. Callers read the first row as the
            // current settings.
            string sql = " select * from  belrator_userkaoqinset";


            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 创建促销折扣类型
        /// </summary>
        public bool CreatePromoBtype(string DBName)
        {
            // Ensures the PromoBtype work table exists and always returns true, whether the table
            // was found or just created.
            StringBuilder sb = new StringBuilder();
            string count = "-1";
            string strSql = "Select Count(*) From sysobjects where name='PromoBtype'";
            count = SQLDBManger.getDbHelper(DBName).GetFirstCell(strSql).ToString();
            // sysobjects is matched by name only, so exactly one object named PromoBtype counts as
            // "table exists". A count of 0 leads to the CREATE below.
            if (count == "1")
            {
                return true;
            }
            else
            {
                sb = new StringBuilder();
                sb.Append(" CREATE TABLE PromoBtype(  ");
                // Nub is the identity column. The positional INSERT ... VALUES in GetNoClient
                // supplies only the four columns after it, in this order.
                sb.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                sb.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                sb.Append(" [Bfullname]  [varchar] (500) default '' ,  ");
                sb.Append(" [usercode]  [varchar] (500) default '' ,  ");
                sb.Append(" [BtypeID]  [varchar] (100) default '' );  ");
                int res = SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString());
                return true;
            }

        }

        public override DataTable GetPromoRule(string ptypeId, string strDateLD, string endDateLD, string strDateCX, string endDateCX, int pageSize, int page, ref int counts, string DBName)
        {
            // Period promotions are the rules saved with PromoType '0', one row each; page is the
            // number of rules skipped, and counts gets the total for the pager.
            List<SqlParameter> parameters = new List<SqlParameter>();
            // PromoRuleWhere fills the parameter list, and the same parameters are bound to both
            // the count query and the page query. Its fragment is appended right after the keyword
            // where, so it must bring its own leading space.
            string where = PromoRuleWhere("0", ptypeId, strDateLD, endDateLD, strDateCX, endDateCX, parameters);
            counts = Convert.ToInt32(QueryTable(DBName, "select count(*) from Belrator_PromoRule r where" + where, parameters.ToArray()).Rows[0][0]);
            // Paging by exclusion: the inner query takes the first page rows by Nub and the outer
            // one returns the next pageSize rows after them. For example, pageSize 10 and page 20
            // give rows 21 to 30.
            string strSql = string.Format(@"select top {0} r.Nub,r.BillNumberID,r.BillCode,r.PromoName,r.Loginid,r.CreateDate,r.StartDate,r.EndDate,
                                                   r.StartTime,r.EndTime,r.PromoDays,r.PromoDayDetail,r.PromoPtypeQty,r.Commet
                                            from Belrator_PromoRule r where {2} and r.Nub not in
                                            (select top {1} r.Nub from Belrator_PromoRule r where {2} order by r.Nub)
                                            order by r.Nub", pageSize, page, where);
            return QueryTable(DBName, strSql, parameters.ToArray());
        }

        public override bool ImportPeriodPromotionData(string billCode, string staDate, string endDate1, string btypeids, string LoginId, string DBName)
        {
            return false;
        }

        /// <summary>
        /// 删除促销单及其明细
        /// </summary>
        public override bool DelPrmnotionData(string Id, string DBName)
        {
            // The header is only flagged deleted and timestamped, while its detail, customer-type,
            // product, employee and store rows are physically removed. Everything is sent as one
            // batch, and the result is true when ExecuteSql reports more than zero rows.
            string sql = " update Belrator_PromoRule set deleted='1',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where BillNumberID='" + EscapeSqlLiteral(Id) + "' ;";
            sql += " delete from Belrator_PromoRule_list  where BillNumberID='" + EscapeSqlLiteral(Id) + "' ;";
            sql += " delete from Belrator_Promobtype where BillNumberID='" + EscapeSqlLiteral(Id) + "' ;";
            sql += " delete from Belrator_Promoptype where BillNumberID='" + EscapeSqlLiteral(Id) + "' ;";
            sql += " delete from Belrator_Promoetype  where BillNumberID='" + EscapeSqlLiteral(Id) + "' ;";
            sql += " delete from Belrator_PromoStock  where BillNumberID='" + EscapeSqlLiteral(Id) + "' ;";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sql) > 0 ? true : false;
        }

        /// <summary>
        /// 获取最大促销单号
        /// </summary>
        public override DataTable GetMaxBIllcode(string type, string DBName)
        {
            // Only live bills of the given PromoType whose code starts with Cxd are considered.
            // The result is one row whose BillCode is DBNull when none match. max on text compares
            // character by character, so a numeric suffix only orders correctly at a fixed width.
            string sql = " select max(BillCode) BillCode from Belrator_PromoRule where PromoType='" + EscapeSqlLiteral(type) + "' and BillCode like 'Cxd%' and deleted=0";
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// S判断新建的客户下面是否有子类
        /// </summary>
        public bool GetNoClient(string btypeid, string billNid, string DBName)
        {
            try
            {
                // btypeid is a list of entries separated by semicolons, and the ID is the text
                // before each entry's first comma. An entry with no comma makes Substring throw,
                // and the catch turns that into false.
                string[] strClientID = btypeid.Split(';');
                string strWhere = "select *from( select *from btype  where";
                for (int i = 0; i < strClientID.Length; i++)
                {
                    string strID = strClientID[i].Substring(0, strClientID[i].IndexOf(','));
                    // The entry 00000 adds a bare soncount = 0 condition with no typeId prefix, so
                    // it selects every leaf customer type rather than one branch.
                    if (strID == "00000")
                    {
                        strWhere += string.Format((i == 0 ? "" : "  or") + "  soncount ={0}", 0);
                        continue;
                    }
                    // SQL's AND binds tighter than OR, so each prefix-and-leaf pair is its own
                    // alternative. For example, 001,x;002,y gives typeId like '001%' and soncount
                    // ='0' or typeId like '002%' and soncount='0'.
                    if (i == 0)
                    {
                        strWhere += string.Format("  typeId like '{0}%'  and soncount ='0'", EscapeSqlLiteral(strID));
                    }
                    else
                    {
                        strWhere += string.Format("  or  typeId like '{0}%' and soncount='0'", EscapeSqlLiteral(strID));
                    }
                }
                // Types already in PromoBtype for this bill are excluded, so repeated selections
                // add only new leaves and never duplicate a row.
                strWhere += ") T  where typeId not in ( select btypeid from  PromoBtype where BillNumberID='" + EscapeSqlLiteral(billNid) + "')";
                DataTable dt = SQLDBManger.getDbHelper(DBName).Query(strWhere).Tables[0];
                if (dt == null || dt.Rows.Count < 1)
                    return true;
                string strSql = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // This positional insert relies on the PromoBtype column order from
                    // CreatePromoBtype. All inserts go to the database as one batch.
                    strSql += string.Format("insert into PromoBtype values('{0}','{1}','{2}','{3}');", EscapeSqlLiteral(billNid), EscapeSqlLiteral(dt.Rows[i]["FullName"]), EscapeSqlLiteral(dt.Rows[i]["UserCode"]), EscapeSqlLiteral(dt.Rows[i]["typeId"]));
                }
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
            }
            catch
            {
                // Any failure, whether a malformed entry, a query error or a missing column, is
                // reported only as false, which makes GetPromoBtype return null.
                return false;
            }
        }
        /// <summary>
        /// 获取促销折扣类型列表
        /// </summary>
        public override DataTable GetPromoBtype(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName)
        {
            //创建表
            CreatePromoBtype(DBName);
            //产生数据
            if (!string.IsNullOrEmpty(btypeid))
            {
                // With a non-empty selection, the leaf customer types under it are first added to
                // this bill's work rows. A failed add aborts with null, and count is then left
                // unchanged.
                if (!GetNoClient(btypeid, billNid, DBName))
                {
                    return null;
                }
            }
            // The same exclusion paging as GetPromoRule, with page as the number of rows to skip.
            // The inner TOP has no ORDER BY, so the rows it skips follow whatever order the server
            // returns.
            string strSql = string.Format(@"select Top {0} nub,billnumberid,bfullname,usercode,btypeid 
	                                            from PromoBtype 
                                            where  billnumberid='{2}' AND Nub NOT IN 
	                                            (
	                                            select TOP {1} nub
		                                            from PromoBtype 
	                                            where  billnumberid='{2}'
	                                            )", pagesize, page, EscapeSqlLiteral(billNid));
            string sqlCont = string.Format("select count(*) from PromoBtype where  billnumberid='{0}'", EscapeSqlLiteral(billNid));
            // The count covers all of this bill's work rows, not just the returned page, and is
            // what the pager uses.
            count = (int)SQLDBManger.getDbHelper(DBName).GetFirstCell(sqlCont);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }
        /// <summary>
        /// 删除促销折扣类型
        /// </summary>
        public override bool DelPromoBtypeByID(string btypeid, string billnumberId, string DBName)
        {
            // Removes one customer type from the bill's work list only. Rows already saved to
            // Belrator_PromoBtype are not touched here.
            string strSql = string.Format("delete PromoBtype where BtypeID='{0}' and billNumberID='{1}' ", EscapeSqlLiteral(btypeid), EscapeSqlLiteral(billnumberId));
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0 ? true : false;
        }

        /// <summary>
        /// 创建门店范围表
        /// </summary>
        public bool CreatPromoStock(string DBName)
        {
            // Same create-if-absent pattern as CreatePromoBtype, for the store list. Always
            // returns true.
            StringBuilder sb = new StringBuilder();
            string count = "-1";
            string strSql = "Select Count(*) From sysobjects where name='PromoStock'";
            count = SQLDBManger.getDbHelper(DBName).GetFirstCell(strSql).ToString();
            if (count == "1")
            {
                return true;
            }
            else
            {
                sb = new StringBuilder();
                sb.Append(" CREATE TABLE PromoStock (  ");
                sb.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                sb.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                sb.Append(" [fullname]  [varchar] (500) default '' ,  ");
                sb.Append(" [usercode]  [varchar] (500) default '' ,  ");
                // Column order Nub (identity), BillNumberID, fullname, usercode, typeID matches
                // the positional insert in GetNotStock.
                sb.Append(" [typeID]  [varchar] (100) default '' );  ");
                int res = SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString());
                return true;

            }
        }
        /// <summary>
        /// 判断仓库是否有子类
        /// </summary>
        public bool GetNotStock(string btypeid, string billNid, string DBName)
        {
            try
            {
                // The same entry format and leaf-selection rules as GetNoClient, applied to the
                // stock table.
                string[] strClientID = btypeid.Split(';');
                string strWhere = "select *from( select *from stock  where";
                for (int i = 0; i < strClientID.Length; i++)
                {
                    string strID = strClientID[i].Substring(0, strClientID[i].IndexOf(','));
                    if (strID == "00000")
                    {
                        strWhere += string.Format((i == 0 ? "" : "  or") + "  soncount ={0}", 0);
                        continue;
                    }
                    if (i == 0)
                    {
                        strWhere += string.Format("  typeId like '{0}%' and soncount ='0'", EscapeSqlLiteral(strID));
                    }
                    else
                    {
                        strWhere += string.Format("  or  typeId like '{0}%' and soncount ='0'", EscapeSqlLiteral(strID));
                    }
                }
                // Stores already listed for this bill are skipped, so reselecting a branch never
                // duplicates rows.
                strWhere += ") s where typeId NOT IN ( select typeId from PromoStock where BillNumberID='" + EscapeSqlLiteral(billNid) + "')";
                DataTable dt = SQLDBManger.getDbHelper(DBName).Query(strWhere).Tables[0];
                if (dt == null || dt.Rows.Count < 1)
                    return true;
                string strSql = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Values follow PromoStock column order after Nub: bill, name, code, type ID.
                    strSql += string.Format("insert into PromoStock values('{0}','{1}','{2}','{3}');", EscapeSqlLiteral(billNid), EscapeSqlLiteral(dt.Rows[i]["FullName"]), EscapeSqlLiteral(dt.Rows[i]["UserCode"]), EscapeSqlLiteral(dt.Rows[i]["typeId"]));
                }
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 获取门店范围数据列表
        /// </summary>
        public override DataTable GetPromoStock(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName)
        {
            //创建表
            CreatPromoStock(DBName);
            //产生数据
            if (!string.IsNullOrEmpty(btypeid))
            {
                // Fills the bill's store list from the selection before paging. On failure the
                // method returns null and count is not set.
                if (!GetNotStock(btypeid, billNid, DBName))
                {
                    return null;
                }
            }

            // Exclusion paging where page is the number of rows to skip. For example, pagesize 20
            // and page 40 return rows 41 to 60.
            string strSql = string.Format(@"select Top {0}  nub,billnumberid,fullname,usercode,typeid 
	                                            from PromoStock 
                                            where billNumberID='{2}' AND Nub NOT IN 
                                            (
                                                select Top {1} nub
	                                                from PromoStock 
                                                where billNumberID='{2}'
                                            )", pagesize, page, EscapeSqlLiteral(billNid));
            string sqlCont = string.Format("select count(*) from  PromoStock where billNumberID='{0}'", EscapeSqlLiteral(billNid));
            count = (int)SQLDBManger.getDbHelper(DBName).GetFirstCell(sqlCont);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }
        /// <summary>
        /// 删除门店范围数据
        /// </summary>
        public override bool DelPromoStockByID(string typeid, string billNumberID, string DBName)
        {
            // Removes one store from this bill's work list. The return is true only when a row was
            // deleted.
            string strSql = string.Format("delete PromoStock where typeID='{0}' and billNumberID='{1}'", EscapeSqlLiteral(typeid), EscapeSqlLiteral(billNumberID));
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
        }

        /// <summary>
        /// 创建促销商品表
        /// </summary>
        public override bool CreatePromoPtype(string DBName)
        {
            // Creates the product work table when no object named PromoPtype exists. Always
            // returns true.
            StringBuilder sb = new StringBuilder();
            string count = "-1";
            string strSql = "Select Count(*) From sysobjects where name='PromoPtype'";
            count = SQLDBManger.getDbHelper(DBName).GetFirstCell(strSql).ToString();
            if (count == "1")
            {
                return true;
            }
            else
            {
                sb = new StringBuilder();
                sb.Append(" CREATE TABLE PromoPtype (  ");
                sb.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                sb.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                // Every column, price and qty included, is varchar. Numeric checks such as
                // BoolPtomoPtype therefore CAST at query time.
                sb.Append(" [price]  [varchar] (500) default '' ,  ");
                sb.Append(" [unitid]  [varchar] (500) default '' ,  ");
                sb.Append(" [unitname]  [varchar] (500) default '' ,  ");
                sb.Append(" [comment]  [varchar] (500) default '' ,  ");
                sb.Append(" [FullName]  [varchar] (500) default '' ,  ");
                sb.Append(" [UserCode]  [varchar] (500) default '' ,  ");
                sb.Append(" [ParId]  [varchar] (500) default '' ,  ");
                sb.Append(" [qty]  [varchar] (500) default '' ,  ");
                // The column order BillNumberID, price, unitid, unitname, comment, FullName,
                // UserCode, ParId, qty, TypeId_ is what the positional insert in
                // GetPeriodPromotion and the column lists in InsertIntoPromo rely on.
                sb.Append(" [TypeId_]  [varchar] (100) default '' );  ");
                int res = SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString());
                return true;

            }
        }

        /// <summary>
        /// 商品方法
        /// </summary>
        public bool GetPeriodPromotion(string btypeid, string billNid, string DBName)
        {
            try
            {
                string[] strClientID = btypeid.Split(';');
                string typewhere = string.Empty;
                for (int i = 0; i < strClientID.Length; i++)
                {
                    // Unlike the other selection methods, an entry whose comma is missing or at
                    // position 0 is taken whole as the ID, so it does not throw.
                    string strID = strClientID[i].IndexOf(',') > 0 ? strClientID[i].Substring(0, strClientID[i].IndexOf(',')) : strClientID[i];
                    if (strID == "00000")
                    {
                        typewhere += string.Format((i == 0 ? "" : "  or") + "  p.soncount ={0}", 0);
                        continue;
                    }
                    if (i == 0)
                    {
                        typewhere += string.Format("  p.typeId like '{0}%' and p.soncount ='0'", EscapeSqlLiteral(strID));
                    }
                    else
                    {
                        typewhere += string.Format("  or  p.typeId like '{0}%' and p.soncount ='0'", EscapeSqlLiteral(strID));
                    }
                }
                // Each product is joined to its default unit row. Because the join is a left join,
                // a product without one still appears, with null unit and price. Products already
                // in PromoPtype for this bill are excluded.
                string strwhere = string.Format(@"select * from (
                                                select UnitID_ as unitid,recPrice as price,UnitName,p.Comment as comment,p.FullName as funllname,UserCode,ParId,P.typeId as typeid
                                                    from ptype p left join Belrator_PTypeUnits i on i.PTypeID_=p.typeId  and i.IsDefault='1'
                                                where {0}
                                         ) n where  typeid NOT IN (
                                                select typeid_ from PromoPtype where BillNumberID='{1}'
                                            )", typewhere, EscapeSqlLiteral(billNid));
                DataTable dt = SQLDBManger.getDbHelper(DBName).Query(strwhere).Tables[0];
                if (dt == null || dt.Rows.Count < 1)
                    return true;

                string strSql = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A missing or empty default price becomes 1.00; for example a DBNull price
                    // reads as "" and is stored as 1.00. Comment is set to a single space and qty
                    // to 1. The inner query's funllname alias is the key read here.
                    strSql += string.Format(@"insert into PromoPtype 
                                    values('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}');", EscapeSqlLiteral(billNid), string.IsNullOrEmpty(dt.Rows[i]["price"].ToString()) ? "1.00" : EscapeSqlLiteral(dt.Rows[i]["price"]),
        EscapeSqlLiteral(dt.Rows[i]["unitid"]), EscapeSqlLiteral(dt.Rows[i]["unitname"]), " ", EscapeSqlLiteral(dt.Rows[i]["funllname"]), EscapeSqlLiteral(dt.Rows[i]["UserCode"]),
                        EscapeSqlLiteral(dt.Rows[i]["ParId"]), "1", EscapeSqlLiteral(dt.Rows[i]["typeid"]));
                }
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 获取商品数据列表
        /// </summary>
        public override DataTable GetPromoPtype(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName)
        {
            //创建表
            CreatePromoPtype(DBName);
            //产生数据
            if (!string.IsNullOrEmpty(btypeid))
            {
                // Adds the selected leaf products to the bill's work list before paging. A failed
                // add returns null with count unchanged.
                if (!GetPeriodPromotion(btypeid, billNid, DBName))
                {
                    return null;
                }
            }

            // select * returns every PromoPtype column, including Nub. page is the skip count, as
            // in the other paged reads.
            string strSql = string.Format(@"select top {0} * 
	                                            from PromoPtype 
                                            where billNumberID='{2}' AND Nub NOT IN 
	                                            (
	                                            select top {1} Nub 
		                                            from PromoPtype 
	                                            where billNumberID='{2}'
	                                            )", pagesize, page, EscapeSqlLiteral(billNid));
            string sqlCont = string.Format("select count(*) from PromoPtype where billNumberID='{0}'", EscapeSqlLiteral(billNid));
            count = (int)SQLDBManger.getDbHelper(DBName).GetFirstCell(sqlCont);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }
        /// <summary>
        /// 删除商品数据
        /// </summary>
        public override bool DelPromoPtypeByID(string typeid, string billNumberID, string DBName)
        {
            // Placeholder {1} is the bill and {0} is the product ID, matching the argument order
            // that follows.
            string strSql = string.Format("delete Promoptype where billNumberID='{1}' and  TypeId_='{0}'", EscapeSqlLiteral(typeid), EscapeSqlLiteral(billNumberID));
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
        }
        /// <summary>
        /// 设置促销商品指定价格
        /// </summary>
        public override bool SetPrices(string price, string billNumberID, string DBName)
        {
            // Applies the one price to every product on the bill, overwriting any per-product
            // price.
            string strSql = string.Format("update PromoPtype set price='{0}' where billNumberID='{1}' ", EscapeSqlLiteral(price), EscapeSqlLiteral(billNumberID));
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
        }
        /// <summary>
        ///修改促销商品的字段值（如数量和指定价格）
        /// </summary>
        public override bool SetPromoptype(string typeid, string fieldValue, string fieldName, string fieldValue2, string fieldName2, string billNumberID, string DBName)
        {
            // fieldName is bracket-quoted as an identifier and fieldValue is escaped as text, so
            // any PromoPtype column can be set to a string value. The statement matches one
            // product of one bill.
            string strSql = string.Format(" update Promoptype set {1}='{2}' where TypeId_='{0}' and billNumberID='{3}';", EscapeSqlLiteral(typeid), QuoteSqlIdentifier(fieldName), EscapeSqlLiteral(fieldValue), EscapeSqlLiteral(billNumberID));
            // The second column is updated only when fieldValue2 is non-empty. Otherwise
            // fieldName2 is ignored, which lets callers change qty and price together or just one
            // of them.
            if (!string.IsNullOrEmpty(fieldValue2))
            {
                strSql += string.Format(" update Promoptype set {1}='{2}' where TypeId_='{0}' and billNumberID='{3}';", EscapeSqlLiteral(typeid), QuoteSqlIdentifier(fieldName2), EscapeSqlLiteral(fieldValue2), EscapeSqlLiteral(billNumberID));
            }
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
        }

        /// <summary>
        /// 创建促销员表
        /// </summary>
        public bool CreatePromoEtype(string DBName)
        {
            // Creates the employee work table on first use. Always returns true.
            StringBuilder sb = new StringBuilder();
            string count = "-1";
            string strSql = "Select Count(*) From sysobjects where name='PromoEtype'";
            count = SQLDBManger.getDbHelper(DBName).GetFirstCell(strSql).ToString();
            if (count == "1")
            {
                return true;
            }
            else
            {
                sb = new StringBuilder();
                sb.Append(" CREATE TABLE PromoEtype (  ");
                sb.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                sb.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                sb.Append(" [fullname]  [varchar] (500) default '' ,  ");
                sb.Append(" [usercode]  [varchar] (500) default '' ,  ");
                sb.Append(" [parid]  [varchar] (500) default '' ,  ");
                // Unlike the other work tables, this one stores parid. GetNoEmployee therefore
                // inserts five values rather than four.
                sb.Append(" [etypeID]  [varchar] (100) default '' );  ");
                int res = SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString());
                return true;

            }
        }
        /// <summary>
        /// 促销员判断
        /// </summary>
        public bool GetNoEmployee(string btypeid, string billNid, string DBName)
        {
            try
            {
                // The same semicolon-and-comma entry format as GetNoClient; an entry without a
                // comma throws inside the try and yields false.
                string[] strClientID = btypeid.Split(';');
                string strWhere = string.Empty;
                for (int i = 0; i < strClientID.Length; i++)
                {
                    string strID = strClientID[i].Substring(0, strClientID[i].IndexOf(','));
                    if (strID == "00000")
                    {
                        strWhere += string.Format((i == 0 ? "" : "  or") + "  soncount ={0}", 0);
                        continue;
                    }
                    if (i == 0)
                    {
                        strWhere += string.Format("  typeId like '{0}%' and soncount ='0'", EscapeSqlLiteral(strID));
                    }
                    else
                    {
                        strWhere += string.Format("  or  typeId like '{0}%' and soncount ='0'", EscapeSqlLiteral(strID));
                    }
                }
                // The leaf employees matching the selection are filtered against those already on
                // the bill, so only new employees are inserted.
                string strSql = string.Format(@"select * from ( 
                                                    select * from employee where {0}
                                              ) t where typeId NOT IN (
                                                select etypeId from PromoEtype where BillNumberID='{1}' )", strWhere, EscapeSqlLiteral(billNid));
                DataTable dt = SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
                if (dt == null || dt.Rows.Count < 1)
                    return true;
                string strRespon = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Values follow the PromoEtype column order after Nub: bill, name, code,
                    // parent ID, employee type ID.
                    strRespon += string.Format("insert into PromoEtype values('{0}','{1}','{2}','{3}','{4}');", EscapeSqlLiteral(billNid), EscapeSqlLiteral(dt.Rows[i]["FullName"]), EscapeSqlLiteral(dt.Rows[i]["UserCode"]), EscapeSqlLiteral(dt.Rows[i]["parid"]), EscapeSqlLiteral(dt.Rows[i]["typeId"]));
                }
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(strRespon) > 0;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 获取促销员数据
        /// </summary>
        public override DataTable GetPromoEtype(string btypeid, string billNid, int pagesize, int page, ref int count, string DBName)
        {
            //创建表
            CreatePromoEtype(DBName);
            //产生数据
            if (!string.IsNullOrEmpty(btypeid))
            {
                // Adds the selected employees to the bill's work list first, and returns null if
                // that fails.
                if (!GetNoEmployee(btypeid, billNid, DBName))
                {
                    return null;
                }
            }

            // Exclusion paging again, with page as the number of rows already shown.
            string strSql = string.Format(@"select top {0} * 
	                                            from PromoEtype
                                            where BillNumberID='{2}' and Nub NOT IN
                                            (
                                                select top {1} Nub 
	                                                from PromoEtype
                                                where BillNumberID='{2}'
                                            )", pagesize, page, EscapeSqlLiteral(billNid));
            string sqlCont = string.Format("select count(*)  from PromoEtype where BillNumberID='{0}'", EscapeSqlLiteral(billNid));
            count = (int)SQLDBManger.getDbHelper(DBName).GetFirstCell(sqlCont);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }
        /// <summary>
        /// 删除促销员数据
        /// </summary>
        public override bool DelPromoEtype(string typeid, string billNumberID, string DBName)
        {
            // Deletes by employee ID and bill, so the same employee stays on any other bill.
            string strSql = string.Format("delete from PromoEtype where etypeId='{0}' and billNumberID='{1}'", EscapeSqlLiteral(typeid), EscapeSqlLiteral(billNumberID));
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;

        }


        /// <summary>
        /// 将促销单数据转入各个促销表
        /// </summary>
        public override bool InsertIntoPromo(string billNumberID, string DBName)
        {
            //创建门店范围表
            CreatPromoStock(DBName);
            //创建促销折扣类型
            CreatePromoBtype(DBName);
            //创建促销商品
            CreatePromoPtype(DBName);
            //创建促销员表
            CreatePromoEtype(DBName);
            //创建赠品表
            CreatePromoPtype_List(DBName);
            // Loads a saved bill back into the work tables for editing. Names and codes come from
            // the master tables through left joins, so an ID with no master row is copied with
            // null name and code.
            string sqlemploee = string.Format(@"insert into PromoEtype(BillNumberID,FullName,UserCode,Parid,EtypeID)
                                        select w.BillNumberID,e.FullName,e.UserCode,e.Parid,w.EtypeID from belrator_PromoEtype  w left join employee e on e.typeId=w.EtypeID 
                                        where w.BillNumberID='{0}' and w.type='0';", EscapeSqlLiteral(billNumberID));
            sqlemploee += string.Format(@"insert into PromoBtype(BillNumberID,Bfullname,UserCode,BtypeID)
                                select w.BillNumberID,e.FullName,e.UserCode,w.BtypeID from belrator_PromoBtype  w left join btype e on e.typeId=w.BtypeID
                                where w.BillNumberID='{0}' and w.type='0';", EscapeSqlLiteral(billNumberID));
            sqlemploee += string.Format(@"insert into PromoStock(BillNumberID,FullName,UserCode,typeId)
                                select w.BillNumberID,s.FullName,s.UserCode,s.typeId 
                                from 
                                Belrator_PromoStock w left join Stock s on w.KtypeID=s.typeId
                                where  w.BillNumberID='{0}' and  w.type='0'", EscapeSqlLiteral(billNumberID));
            // Products are loaded with the saved price, unit, comment and qty, and only the name,
            // code, parent and ID come from ptype.
            sqlemploee += string.Format(@"insert into PromoPtype(BillNumberID,price,unitid,unitname,comment,FullName,UserCode,ParId,qty,TypeId_)
                                select w.BillNumberID,w.price,w.unitid,w.unitname,w.comment,p.FullName,p.UserCode,p.ParId,w.QTY,p.typeId from
                                Belrator_PromoPtype w left join ptype p on p.typeId=w.PtypeID
                                where w.BillNumberID='{0}'", EscapeSqlLiteral(billNumberID));
            // Gift rows are built from Belrator_PromoRule_list: PromoPrice becomes price, the
            // Gift* fields become name, code, qty and ID, and ParId comes from ptype.
            sqlemploee += string.Format(@"insert into PromoPtype_List( BillNumberID,price,unitid,unitname,comment,FullName,UserCode,ParId,qty,TypeId_)
                                select BillNumberID,w.PromoPrice,unitid,unitname,Commet,GiftFullname,
                                GiftUsercode,p.ParId,GiftQty,GiftId from
                                Belrator_PromoRule_list w left join ptype p on w.GiftId=p.typeId where w.BillNumberID='{0}'", EscapeSqlLiteral(billNumberID));
            // All five inserts are sent as one batch, and the result is true when ExecuteSql
            // reports more than zero rows.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(sqlemploee) > 0;
        }
        /// <summary>
        /// 检查促销商品是否存在价格小于等于0的记录
        /// </summary>
        public override bool BoolPtomoPtype(string billNumberId, string DBName)
        {
            // price is varchar, so it is cast to float to compare. An empty string casts to 0 and
            // counts as not above zero, while text that cannot be converted makes the query fail.
            string strWhere = string.Format("select COUNT(*) from PromoPtype where BillNumberID='{0}' and CAST(price as float)<=0", EscapeSqlLiteral(billNumberId));
            return Convert.ToInt32(SQLDBManger.getDbHelper(DBName).GetFirstCell(strWhere)) > 0;
        }
        /// <summary>
        /// 提交保存
        /// </summary>
        public override bool AddSavePeriod(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string loginid, string DBName)
        {
            // All work tables must exist before the Save* copies below read from them.
            CreatPromoStock(DBName);
            CreatePromoBtype(DBName);
            CreatePromoPtype(DBName);
            CreatePromoEtype(DBName);
            CreatePromoPtype_List(DBName);
            // The store, customer-type and employee lists are copied before the header is written,
            // and the product list is copied while the header SQL is formatted.
            SavePromoStock(billnumberId, DBName);
            SavePromoBtype(billnumberId, DBName);
            SavePromoEmploee(billnumberId, DBName);
            // check holds the selected days separated by commas, and its piece count is stored as
            // the number of days. For example, 1,3,5 gives 3.
            string[] aa = check.Split(',');
            // The header insert is positional, so the values must match the column order of
            // Belrator_PromoRule. SavePromoPtype runs while the format arguments are built, before
            // this SQL executes, and its row count is stored in the header.
            string strSql = string.Format(@"insert into Belrator_PromoRule values(
		                                '{0}','{1}','{2}','0','{3}',
		                                '{4}','{5}','{6}','{7}','{8}',
		                                '{9}','{10}','{11}','{12}','0','0','1','1','1','1','','','','','','{13}'
		                                );insert into Belrator_PromoRule_list(BillNumberID,xiwamaxtime) values('{0}','{13}')", EscapeSqlLiteral(billnumberId), EscapeSqlLiteral(billNid), EscapeSqlLiteral(txtbfullname), EscapeSqlLiteral(loginid),
                                                                                    DateTime.Now.ToShortDateString().Replace("/", "-"), EscapeSqlLiteral(pmStartDate), EscapeSqlLiteral(pmEndDate), aa.Length, EscapeSqlLiteral(check), EscapeSqlLiteral(strdatename), EscapeSqlLiteral(enddatename)
                                                                                    , SavePromoPtype(billnumberId, DBName).ToString(), EscapeSqlLiteral(rsRemark), DateTime.Now);

            // The header and its placeholder list row are sent together, and success is judged
            // only on this batch. The detail copies above have already run by then, whatever this
            // returns.
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;
        }

        /// <summary>
        /// 修改周期折扣提交保存
        /// </summary>
        public override bool EditSavePeriod(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename,
            string txtbfullname, string rsRemark, string billNid, string billnumberId, string LoginId, string DBName)
        {
            // Editing rewrites the bill: the work tables must exist, because the saved detail is
            // rebuilt from them below.
            CreatPromoStock(DBName);
            CreatePromoBtype(DBName);
            CreatePromoPtype(DBName);
            CreatePromoEtype(DBName);
            CreatePromoPtype_List(DBName);

            // Clears every saved detail row of this bill first, so the following copies replace
            // the old lists rather than add to them.
            string strSql1 = string.Format(@"delete belrator_PromoEtype where BillNumberID='{0}'; 
                                         delete Belrator_PromoPtype where BillNumberID='{0}';
                                         delete Belrator_PromoStock where BillNumberID='{0}';
                                         delete belrator_PromoBtype where BillNumberID='{0}';", EscapeSqlLiteral(billnumberId));

            SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql1);

            // The copies run after the delete above; reversing the order would wipe the rows just
            // copied.
            SavePromoStock(billnumberId, DBName);
            SavePromoBtype(billnumberId, DBName);
            SavePromoEmploee(billnumberId, DBName);

            // As in AddSavePeriod, the number of comma-separated pieces becomes PromoDays.
            string[] aa = check.Split(',');

            // SavePromoPtype runs while the format arguments are built, before this update
            // executes, and its row count becomes PromoPtypeQty. Only the header fields listed
            // here change; creator and creation date stay as saved.
            string strSql = string.Format(@"update Belrator_PromoRule set 
                                            PromoName='{0}',PromoDayDetail='{1}',PromoDays='{2}',
                                            StartDate='{3}',EndDate='{4}',StartTime='{5}',
                                            EndTime='{6}',Commet='{7}',PromoPtypeQty='{8}' 
                                            where BillNumberID='{9}'", EscapeSqlLiteral(txtbfullname), EscapeSqlLiteral(check), aa.Length,
                                                               EscapeSqlLiteral(pmStartDate), EscapeSqlLiteral(pmEndDate), EscapeSqlLiteral(strdatename), EscapeSqlLiteral(enddatename), EscapeSqlLiteral(rsRemark),
                                                               SavePromoPtype(billnumberId, DBName).ToString(), EscapeSqlLiteral(billnumberId), DBName);
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 0;

        }


        #region SavePromo方法
        /// <summary>
        /// 保存促销商品
        /// </summary>
        public int SavePromoPtype(string billNumberId, string DBName)
        {
            // Copies the bill's product work rows into Belrator_PromoPtype, mapping TypeId_ to
            // ptypeId and stamping xiwamaxtime with DateTime.Now in its default string form.
            string strSql = string.Format(@"insert into belrator_PromoPtype (BillNumberID,price,unitid,unitname,comment,ptypeId,qty,xiwamaxtime)
                            select '{0}',price,unitid,unitname,comment,TypeId_,qty,'{1}' as xiwamaxtime from PromoPtype where BillNumberID='{0}'
                        ", EscapeSqlLiteral(billNumberId), DateTime.Now);
            SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql);
            // The count comes from the work table, not from the rows just inserted. AddSavePeriod
            // and EditSavePeriod store this count in the header.
            string strCount = string.Format("select COUNT(*) from  PromoPtype where BillNumberID='{0}'", EscapeSqlLiteral(billNumberId));
            return (int)SQLDBManger.getDbHelper(DBName).GetFirstCell(strCount);
        }
        /// <summary>
        /// 保存促销范围
        /// </summary>
        public bool SavePromoStock(string billNumberId, string DBName)
        {
            // Every store is saved with type '0', which is the value InsertIntoPromo filters on
            // when the bill is reloaded.
            string strSql = string.Format(@"insert into Belrator_PromoStock(BillNumberID,KtypeID,type,xiwamaxtime)
                                        select BillNumberID,typeId,'0','{1}' from PromoStock  where BillNumberID='{0}'", EscapeSqlLiteral(billNumberId), DateTime.Now);
            SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql);
            // Returns true regardless of how many rows the copy inserted.
            return true;
        }
        #endregion
    }
}
