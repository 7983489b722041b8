/*
 * Builds report queries and an offline data package for one database chosen by DbName. The report
 * methods either fill parameter dictionaries for stored procedures or build SQL text, and pass
 * them to the helper returned by SQLDBManger.getDbHelper(DbName), which returns a DataTable. The
 * fill method runs a fixed order of SQL batches on that database and returns false at the first
 * step whose ExecuteSql result is negative. For typeid "2" it then copies a series of query
 * results through SQLiteFill.SQLiteDataFill into named tables. Caller strings placed inside SQL
 * literals go through EscapeSqlLiteral first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using DBUtility.DBManager;
using System.Data.SQLite;
using Model;
using System.Data.OleDb;
using System.Web;
namespace DBUtility.PhoneInterface
{
    partial class FZSIIV80 : FZSIIV30
    {
        #region 基类
        /// <summary>
        /// 应收应付明细
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="STypeID_"></param>
        /// <param name="starttime"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="dtTotal"></param>
        /// <returns></returns>
        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {

            // Makes two stored procedure calls with the same account '0000200001', unit BTypeID_,
            // branch STypeID_ and operator '00000'. The first call's totals go back through
            // dtTotal and the second call's detail rows are the return value.
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars["szSelect"] = "Btype";
            pars["szAtypeid"] = "0000200001";
            pars["szPtypeid"] = "";
            pars["szBtypeid"] = BTypeID_;
            pars["szEtypeid"] = "";
            pars["szKtypeid"] = "";
            // The key named Enddate receives starttime, not endtime, so the first call's totals
            // stop at the start of the requested range.
            pars["Enddate"] = starttime;
            pars["dQty"] = "";
            pars["dTotal"] = "";
            pars["BranchId"] = STypeID_;
            pars["OperatorId"] = "00000";
            pars["IsStop"] = 0;
            pars["includeYS"] = 0;
            pars["includeYF"] = 0;
            pars["ViewAllStock"] = 0;
            // dtTotal is passed in to the helper and then replaced by a Copy of what comes back,
            // so the caller's reference ends up on a new table.
            dtTotal = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, pars).Copy();
            #region 获得含双单位的期初数公式额 ***
            // The detail call uses mode "BK" and the full starttime to endtime range. Most of the
            // other filters are empty strings.
            Dictionary<string, object> pars2 = new Dictionary<string, object>();
            pars2["cMode"] = "BK";
            pars2["szAtypeId"] = "0000200001";
            pars2["szPtypeId"] = "";
            pars2["szBtypeId"] = BTypeID_;
            pars2["szEtypeId"] = "";
            pars2["szKtypeId"] = "";
            pars2["szPeriod"] = "";
            pars2["szBeginData"] = starttime;
            pars2["szEndData"] = endtime;
            pars2["ifjs"] = "0";
            pars2["ifstop"] = "";
            pars2["ifdraft"] = "";
            pars2["ifpost"] = "";
            pars2["SaleTraitname"] = "";
            pars2["deptid"] = "";
            pars2["CustType"] = "";
            pars2["Branchid"] = STypeID_;
            pars2["OperatorId"] = "00000";
            pars2["IncludeYSYF"] = "1";
            pars2["attrib"] = "-1";
            pars2["attribTypeid"] = "-1";
            pars2["showDetail"] = "0";
            pars2["IncludeOAP"] = "";
            pars2["AtypeIDRecList"] = "";
            pars2["ViewAllStock"] = "7276192";

            // This empty table is only a placeholder. The helper's return value replaces it on the
            // next line.
            DataTable dt = new DataTable();
            dt = SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt, pars2);
            // If the first cell of the first row is the text "B", the result becomes a new
            // DataTable with no columns and no rows. The caller then gets the same thing it would
            // get from an empty result.
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() == "B")
                {
                    dt = new DataTable();
                }
            }
            return dt;
            #endregion
        }
        /// <summary>
        /// Lists customers who were in an employee's visit plan for edate and who also have a
        /// sign-in record on that day. Each row adds the customer's full name, area, comment and
        /// TelAndAddress from btype. ename must not be null, because Trim is called on it.
        /// </summary>
        public override DataTable GetXuyifang(string ename, string edate, string DbName)
        {
            DataTable dt = new DataTable();
            string allString = "";
            string wherestring = "";
            string wherestring1 = "";
            // Each single quote in the value is doubled, so the date stays inside the quoted SQL
            // literal it is placed in.
            edate = EscapeSqlLiteral(edate);
            // If ename is blank or only whitespace, both filters stay empty and all employees are
            // included. Otherwise the plan side and the sign-in side are both limited to that
            // employee.
            if (ename.Trim() != "")
            {
                wherestring = " and a.ETypeid='" + EscapeSqlLiteral(ename) + "'  ";
                wherestring1 = " and  EmployeeID ='" + EscapeSqlLiteral(ename) + "' ";
            }

            // Both sides compare the first 11 characters of their stored date text with edate, and
            // the join also needs the 11-character sign-in date to equal the plan's BillDate.
            // Sign-ins are counted per employee, customer and day. The outer GROUP BY reduces this
            // to one row per employee, customer and date, however many sign-ins or plan lines
            // there are. A customer missing from btype still appears, with null name columns.
            allString = @"      select ff.*,btype.fullname fullname,btype .Area address,BTYPE.comment COMMENT,Btype.TelAndAddress from ( SELECT a.etypeid,b.BtypeID,a.BillDate FROM (SELECT a.etypeid, b.Customerid,a.BillDate FROM Belrator_EmBaiCusPlan a,   Belrator_EmBaiCusPlan_list b WHERE a.billid=b.billid and SUBSTRING(a.billdate,1,11) ='" + edate + "' " + wherestring + ") a,  (SELECT  EmployeeID,BtypeID,COUNT(*) Num,SUBSTRING(Time,1,11) datetime FROM Belrator_Signing WHERE BtypeID!='' and   SUBSTRING(Time,1,11) ='" + edate + "' " + wherestring1 + "  group BY EmployeeID,BtypeID,SUBSTRING(Time,1,11) ) b    WHERE a.ETypeid=b.EmployeeID AND a.Customerid=b.BtypeID and b.datetime=a.BillDate  GROUP BY a.etypeid,a.BillDate,b.BtypeID)ff left join    btype on btype.typeid =ff.BtypeID  ";

            return SQLDBManger.getDbHelper(DbName).sql_table(allString.ToString(), dt);


        }
        /// <summary>
        /// Lists planned customers for edate, with btype details, for whom no sign-in was found. A
        /// non-blank ename limits both the plan rows and the sign-in rows to that employee. ename
        /// must not be null.
        /// </summary>
        public override DataTable GetWeifang(string ename, string edate, string DbName)
        {
            DataTable dt = new DataTable();
            string allString = "";
            string wherestring = "";
            string wherestring1 = "";
            string wherestring2 = "";
            edate = EscapeSqlLiteral(edate);
            if (ename.Trim() != "")
            {
                wherestring = " and aa.ETypeid ='" + EscapeSqlLiteral(ename) + "' ";
                wherestring2 = " and EmployeeID ='" + EscapeSqlLiteral(ename) + "' ";
                wherestring1 = " and  EmployeeID ='" + EscapeSqlLiteral(ename) + "' ";
            }
            // This probe runs first to see whether any non-empty sign-in customer IDs exist for
            // the date and employee. Its result decides which of the three query texts below is
            // used.
            string str = " select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + edate + "'  " + wherestring2 + "  and btypeid!='' ";

            DataTable dt1 = new DataTable();
            dt1 = SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dt1);
            // With sign-ins present, the first branch excludes signed-in customers through NOT IN.
            // The other two branches return every planned customer for the date.
            if (dt1.Rows.Count > 0)
            {
                // The probe already filters out btypeid equal to '', so this test only fails if
                // the first cell converts to an empty string.
                if (dt1.Rows[0][0].ToString() != "")
                {
                    // Lists planned customers who have no sign-in on that date. The left join to
                    // s matches only that day's sign-ins and keeps employees who made none.
                    allString = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid " + wherestring + "  and aa.BillDate='" + edate + "'   and b.Customerid not in (select BtypeID from Belrator_Signing where SUBSTRING([Time],1,11)='" + edate + "'  " + wherestring1 + " and btypeid!='')  group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID left join Belrator_Signing s  on s.EmployeeID=c.ETypeid and SUBSTRING(s.[Time],1,11)='" + edate + "' group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";
                }
                else
                {
                    // If the first cell converts to an empty string, no exclusion is applied.
                    // Every customer planned for the date is listed once per employee.
                    allString = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid " + wherestring + " and aa.BillDate='" + edate + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID  group by c.Customerid,c.ETypeid,g.FullName ,g.area ,g.comment,g.TelAndAddress ";
                }
            }
            else
            {
                // When there are no sign-ins at all for the date, the query is the same plain plan
                // list. Unlike GetXuyifang, BillDate is compared with edate as a whole and not
                // through its first 11 characters.
                allString = @"      select c.Customerid,c.ETypeid,g.FullName ,g.area Address,g.comment COMMENT,g.TelAndAddress  from(       SELECT aa.etypeid,b.Customerid FROM Belrator_EmBaiCusPlan aa,  Belrator_EmBaiCusPlan_list b WHERE aa.billid=b.billid  " + wherestring + " and aa.BillDate='" + edate + "'   group by aa.etypeid,b.Customerid) c left join btype g on c.Customerid =g.TypeID    group by c.Customerid,c.ETypeid,g.FullName ,g.area,g.comment,g.TelAndAddress  ";
            }
            // dt is an empty table here and is passed to the helper together with whichever query
            // text was chosen.
            return SQLDBManger.getDbHelper(DbName).sql_table(allString.ToString(), dt);
        }
        /// <summary>
        /// 生成Sqlite数据库
        /// </summary>
        /// <param name="DbName">Sqlite数据库名称</param>
        /// <param name="connectstr">MsSql数据库连接字符串</param>
        /// <param name="typeid">类型1:按用户模块,2:按设备模块</param>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            // aflag starts as false, and each failed check returns it. A negative result from
            // ExecuteSql counts as failure in every step that checks it.
            int result = -1;
            bool aflag = false;
            StringBuilder strSql = new StringBuilder();
            //填充商品基本资料表3价格类型
            {
                #region 填充Belrator_PriceType价格类型表
                // Belrator_PriceType is emptied and rebuilt from PriceType, leaving out types 'M'
                // and 'K'. 'ZDSJ' becomes '88881', and 'LSSJ1' becomes 'RetailPrice' with Type
                // 'DefaultSalePrice'. Every row is marked 'Sale', and isDiscount is '1' only for
                // type 'D'.
                strSql.Append(" Delete From Belrator_PriceType;");
                strSql.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount )");
                strSql.Append(" Select CASE WHEN PriceTypeID ='ZDSJ' THEN '88881'  WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END , CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END,'Sale' as SaleOrBuy, ");
                strSql.Append("  PriceName as FullName,DisplayName as Comment,CASE WHEN type='D' THEN '1' ELSE '0' END  ");
                strSql.Append(" From PriceType where type!='M'  AND  type!='K' ");
                result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                if (result < 0)
                {
                    return aflag;
                }
                #endregion
                #region 修改默认价格PriceType
                // Setting Length to 0 clears the builder, so only the next batch is sent.
                strSql.Length = 0;
                // PriceTypeID is copied from the remapped PriceType. For example, the source
                // 'LSSJ1' row now has PriceTypeID 'RetailPrice', and the row from 'ZDSJ' has
                // '88881'.
                strSql.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
                strSql.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
                result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                if (result < 0)
                {
                    return aflag;
                }
                #endregion
                #region 更新FullName重命名名称
                strSql.Length = 0;
                // FullName is replaced with the source DisplayName wherever PriceTypeID still
                // equals a source ID. Because of the remapping above, the rows with 'RetailPrice'
                // and '88881' do not match and keep the PriceName they were inserted with.
                strSql.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
                result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                if (result < 0)
                {
                    return aflag;
                }
                #endregion
                #region 插入Belrator_UserPriceLimit可用价格
                // The price list for login '00000' is rebuilt from every row now in
                // Belrator_PriceType. This batch's result is not checked.
                strSql = new StringBuilder();
                strSql.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
                strSql.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
                strSql.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
                SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                #endregion
            }
            #region 填充基本资料表2
            {
                //插入往来单位往来
                strSql.Length = 0;
                // Only units not already in Belrator_Customer are added, leaving out '00000' and
                // deleted rows. Rows already present are not updated, so repeated runs add only
                // new units.
                strSql.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
                strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
                //插入经手人表
                strSql.Append("  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
                // Employees already present in Belrator_Employee are skipped. Only leaf employees
                // (sonnum '0') and '00000' are taken.
                strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.TypeID) and a.deleted='0'  and( a.sonnum='0' or a.typeid='00000');  ");
                // The customer and employee inserts run as one batch, and one result decides
                // whether to go on.
                result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                if (result < 0)
                {
                    return aflag;
                }
                //插入商品基本资料PType
                strSql.Length = 0;
                // Copies products that are not stopped, not deleted, not '00000' and not already
                // present, with barcodes trimmed at both ends. UseLifeDay is fixed at '0' and
                // PerMitNo at ''.
                strSql.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
                strSql.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
                result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                if (result < 0)
                {
                    return aflag;
                }
                //插入商品单位数据
                #region 包装单位1和2
                strSql = new StringBuilder();
                // Adds each distinct trimmed Unit1 name not yet in Belrator_Units, with a new
                // NewID() key and the current local time as text. Group By collapses names that
                // repeat across products into one row.
                strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
                strSql.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
                strSql.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
                strSql.Append(" (Select Distinct FullName From Belrator_Units)");
                strSql.Append(" Group By LTrim(RTrim(Unit1));");

                result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                if (result < 0)
                {
                    return aflag;
                }
                strSql.Length = 0;
                // Runs after the Unit1 batch, so its NOT IN already sees the names just added. A
                // name used as both Unit1 and Unit2 is inserted only once.
                strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
                strSql.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
                strSql.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
                strSql.Append(" (Select Distinct FullName From Belrator_Units)");
                strSql.Append(" Group By LTrim(RTrim(Unit2));");

                result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
                if (result < 0)
                {
                    return aflag;
                }


                #endregion
                // 升级修改数据
                strSql.Length = 0;
                // Fills in the current time for any unit row whose xiwamaxtime is empty. The
                // result of this update is not checked.
                strSql.Append(" update Belrator_Units set  xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where xiwamaxtime=''  ");
                SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());

                //大包装 中小包装
                #region 插入包装单位数量数据
                try
                {
                    // Both parameters are passed as the text "1" and "0". Any exception from the
                    // procedure is swallowed, so a failure here does not stop the method.
                    SqlParameter[] para = new SqlParameter[2];
                    // Both parameters are sent as strings, "1" for @SysType and "0" for
                    // @XiWaMaxNum.
                    para[0] = new SqlParameter("@SysType", "1");
                    para[1] = new SqlParameter("@XiWaMaxNum", "0");
                    Dictionary<string, object> pars = new Dictionary<string, object>();
                    // Storing the procedure's result in aflag does not stop the method on false.
                    // It is replaced or ignored by the steps that follow.
                    aflag = SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", para);
                }
                catch { }
                #endregion
                // Only typeid "2" copies data into SQLite. Any other value returns true once the
                // server-side steps above have passed.
                if (typeid == "2")
                {
                    String AfterGetData = "";
                    #region 基础数据
                    ///插入往来分类
                    AfterGetData = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0' and BranchID='0000100001'";
                    // Each SQLiteDataFill call gets the server helper, a query, a target table
                    // name, connectstr and EditionName. A false result ends the method with false,
                    // and the later tables are not attempted.
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "AType", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入费用类型
                    /// </summary>	
                    AfterGetData = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber  From AType  Where (ParID='0000400003') and Deleted='0' and BranchID='0000100001'  ORDER BY TypeID;";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "FeiYong", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入类别
                    /// </summary>									
                    AfterGetData = "  Select TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)) as BarCode,FullName,Standard,  Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,ColorIdList,SizeIdList,PType.Comment,Porder RowIndex,IssueDate,updatetag XiWaMaxNumber,  '' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid ,btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan  From PType LEFT JOIN BarCodePlan ON  PType.FormatID=BarCodePlan.PlanId    where TypeID<>'00000' and stop='0' and deleted='0'";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "PType", connectstr, EditionName);
                    if (!aflag) { return false; }
                    #endregion
                    #region 尺码
                    // Sizes, size groups and the size-to-group relation are copied in that order,
                    // each with its own failure check.
                    AfterGetData = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag XiWaMaxNumber ,'0' tag  From SIZE";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "SIZE", connectstr, EditionName);
                    if (!aflag) { return false; }
                    AfterGetData = " select sizegroupid,name,remark,  updatetag XiWaMaxNumber,'0' tag  from sizegroup";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "sizegroup", connectstr, EditionName);
                    if (!aflag) { return false; }
                    AfterGetData = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "SizeGroupRelation", connectstr, EditionName);
                    if (!aflag) { return false; }
                    #endregion
                    #region 其他资料
                    /// <summary>
                    /// 插入颜色
                    /// </summary>					
                    AfterGetData = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag XiWaMaxNumber,'0' tag From Color";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "Color", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入往来单位
                    /// </summary>					
                    AfterGetData = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,'' Address ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX ,Address,b.updatetag XiWaMaxNumber,'' ETypeID   ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%' OR TypeId LIKE '00003%'  OR TypeId LIKE '00006%'OR TypeId LIKE '00007%')  and deleted='0' and stop='0'     group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account    ,Bank,faxno,Email,NamePy ,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag, bb.DiscountTypeId,b.ARWarnUp ";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "BType", connectstr, EditionName);
                    if (false == aflag) { return false; }
                    /// <summary>
                    /// 插入经手人
                    /// </summary>																																	
                    AfterGetData = " Select '00001' as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,0 ROWINDEX,updatetag XiWaMaxNumber From Employee where deleted='0' and stop='0'   ";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "Employee", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入仓库
                    /// </summary>						
                    AfterGetData = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag XiWaMaxNumber From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "Stock", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入部门
                    /// </summary>						
                    AfterGetData = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag XiWaMaxNumber From Department where deleted='0' and TypeID!='00000' ";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "Department", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入库存
                    /// </summary>																	
                    AfterGetData = " Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "GoodsStocks", connectstr, EditionName);
                    if (!aflag) { return false; }
                    #region 商品单位表
                    // Reads Belrator_PTypeUnits as it stands at this point, after the earlier unit
                    // inserts and the procedure call.
                    AfterGetData = " Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "PTypeUnit", connectstr, EditionName);
                    if (!aflag) { return false; }
                    #endregion
                    /// <summary>
                    /// 插入分店表
                    /// </summary>									
                    AfterGetData = "Select BranchType as BranchType,BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,  '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag XiWaMaxNumber From Branch where BranchID!='00000' and Deleted='0';";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "SType", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入会员类别
                    /// </summary>	
                    AfterGetData = "SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1' ";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "Belrator_VipCardType", connectstr, EditionName);
                    if (!aflag) { return false; }
                    /// <summary>
                    /// 插入会员资料
                    /// </summary>										
                    AfterGetData = "SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), AfterGetData, "Belrator_VipCardInfo", connectstr, EditionName);
                    if (!aflag) { return false; }
                    // Combines main barcodes from PtypeBar with extra barcodes from MultiBarList
                    // through UNION ALL, so duplicates are kept. SysRow is Pri for main rows and
                    // Pri+1 for extra rows. Only units with UnitNum '1' are joined, and products
                    // need matching color and size rows to appear.
                    String strSql1 = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                    aflag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strSql1, "PTypeBarCode", connectstr, EditionName);
                    #endregion
                }
                // Reached after every step that checks its result has passed. The result of the
                // last barcode fill is not checked before this return.
                return true;
            }
            #endregion
        }

        //补充接口
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // getUserPower receives ANum and several fields by ref. The ANum tested below is
            // whatever value it leaves, not necessarily the argument that came in.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            StringBuilder strSql = new StringBuilder();
            string _sort = "";
            // SortID "3" sorts by Total descending and "4" ascending. Null or any other value
            // leaves the rows unordered.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    _sort = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    _sort = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
            }

            string andstr = "";
            string andstr2 = "";
            // User '00000' sees every account, as does anyone whose ANum is "1". Other users see
            // only accounts listed for them in Belrator_ARight.
            if (UserID == "00000") { }
            else
            {
                if (ANum == "1")
                {
                    andstr = "    ";
                }
                else
                {
                    // The left join pairs each account with its Belrator_ARight rows. The Etypeid
                    // condition added to WHERE then keeps only accounts granted to this UserID.
                    andstr = "  left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on A.TypeID=wa.RightID ";

                    // UserID is escaped because it is placed inside a quoted literal.
                    andstr2 = " and wa.Etypeid='" + EscapeSqlLiteral(UserID) + "'  ";
                }
            }
            strSql.Append(@"  Select A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,  ");

            // Total is the sum of ttl00 plus total over the account's rows, with null taken as 0
            // and cast to decimal(18,2). Both CASE branches yield the same text, so for example
            // rows of 100 and 25.5 give 125.50.
            strSql.Append(@" Cast( CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0)  ");
            strSql.Append(@" THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            strSql.Append(@" ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            // Only leaf accounts (sonnum '0') under the two listed TypeID prefixes are reported.
            strSql.Append(@" END  as decimal(18,2)) as Total From Atype A  " + andstr + " where a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' )  " + andstr2 + "");

            // The GROUP BY yields one row per account, and the ORDER BY, if any, comes last.
            strSql.Append(@"Group By A.TypeID,A.ParID,A.Sonnum,A.FullName " + _sort + "");
            DataTable dt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Null is returned unchanged. Otherwise each single quote is doubled, so "it's"
            // becomes "it''s" and stays one SQL string literal when wrapped in quotes.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
