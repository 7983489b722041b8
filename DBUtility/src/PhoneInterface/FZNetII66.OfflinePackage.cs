/*
 * Builds and runs SQL Server statements for an offline data package and for two clothing-sales
 * reports. The fill method first rebuilds or tops up several Belrator_ tables in the SQL Server
 * database with ExecuteSql, stopping at the first negative result. It then runs the
 * pr_Belrator_Updateunitsprice procedure. When typeid is "2" it hands a series of SELECTs, each
 * with a target table name, to SQLiteFill.SQLiteDataFill in a fixed order, and any false return
 * ends the run. The two report methods build one SELECT from the caller's filters and user rights,
 * quoting each value through SqlSafe, and return the rows from sql_table.
 */
using DBUtility.DBManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66:BasePhoneInterface
    {
           /// <summary>
        /// 基础资料主表数据生成SQLite
        /// </summary>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid,string EditionName)
        {
            // result holds each ExecuteSql return, and any value below zero makes the method
            // return false at once. returnvalue starts false, so those early exits report failure.
            int result = -1;
            bool returnvalue=false;
            //生成价格策略
            StringBuilder strSql = new StringBuilder();
            // The price-type table is emptied and refilled from scratch on every run. Later steps
            // in this method copy from it, so this must come first.
            strSql.Append(" Delete From Belrator_PriceType;");
            strSql.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount)");
            strSql.Append("SELECT * FROM (");
            // Source id 'LSSJ1' is renamed to 'RetailPrice' and gets Type 'DefaultSalePrice'.
            // Every other id keeps its own id and an empty Type. Source type 'B' gives 'Buy' and
            // any other type gives 'Sale'. Type 'D' sets isDiscount to '1'.
            strSql.Append(" Select CASE WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END  PriceType,");
            strSql.Append(" CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END TYPE ,CASE WHEN TYPE = 'B' THEN 'Buy' ");
            strSql.Append(" WHEN Type='S' THEN 'Sale'  ELSE 'Sale'  END SaleOrBuy, ");
            strSql.Append(" PriceName as FullName,DisplayName as Comment,CASE WHEN type='D' THEN '1' ELSE '0' END  isDiscount");
            strSql.Append(" From PriceType where type!='M'  AND  type!='K'  AND PriceTypeID!='CKCB'"); //不同步盘点状态和成本价


            // A fixed sale row with id '88881' is appended through UNION ALL. The whole set is
            // then ordered by PriceType, so 'RetailPrice' sorts after numeric-looking ids.
            strSql.Append(" UNION ALL  SELECT '88881' PriceType ,'' TYPE ,'Sale' SaleOrBuy ,'最低售价' FullName,'最低售价' Comment ,'0' isDiscount ) A ORDER BY PriceType");

            result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
            if(result< 0)
            {
                return returnvalue;
            }

            //修改价格策略的 PriceTypeID =PriceType
            strSql.Length = 0;
            // PriceTypeID is copied from PriceType, so the renamed row now carries PriceTypeID
            // 'RetailPrice' rather than 'LSSJ1'. The next update joins on PriceTypeID, so this
            // step must run before it.
            strSql.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            strSql.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");

            result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
            if (result < 0)
            {
                return returnvalue;
            }

            // FullName is replaced by PriceType.DisplayName only where PriceTypeID matches a
            // source id. Example: the 'RetailPrice' row has no source id of that name, so it keeps
            // the PriceName it was given when inserted. The '88881' row keeps its FullName unless
            // PriceType also holds that id.
            strSql.Length = 0;
            //添加表结构添加FullName
            strSql.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
            if (result < 0)
            {
                return returnvalue;
            }

            //生成客户资料 
            strSql.Length = 0;

            strSql.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            // Customers are only added, never updated. A BType row is copied only when its TypeID
            // is not yet in Belrator_Customer, is not '00000', and is not deleted. Rerunning the
            // step adds only new ids.
            strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
            if (result < 0)
            {
                return returnvalue;
            }

            //生成商品资料

            strSql.Length = 0;
            strSql.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            // This follows the same add-only rule as customers, and it also skips stopped
            // products. BarCode is trimmed on both sides, UseLifeDay is fixed to '0', and PerMitNo
            // is fixed to empty.
            strSql.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
            if (result < 0)
            {
                return returnvalue;
            }

            //添加用户权限明细 
            strSql = new StringBuilder();
            // The price limits for login '00000' are rebuilt with one row for each price type in
            // Belrator_PriceType. That table has already been filled above, which is why this step
            // comes after it.
            strSql.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            strSql.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            strSql.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            // The result of this call is not stored, so a failure here does not stop the run.
            SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());


            //计量单位
            strSql = new StringBuilder();
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // One row is added per distinct trimmed unit name that is not yet in Belrator_Units.
            // NewID() gives each one a fresh key. The timestamp comes from local client time, not
            // from the server.
            strSql.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            // NOT IN skips names already in Belrator_Units, and GROUP BY collapses repeats.
            // Example: three products with Unit1 ' pcs', 'pcs' and 'pcs ' yield one 'pcs' row.
            strSql.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit1));");
            result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
            if (result < 0)
            {
                return returnvalue;
            }

            strSql.Length = 0;
            // This is the same insert for Unit2. It runs after the Unit1 insert, so its NOT IN
            // already sees the names added from Unit1, and a name used in both columns is stored
            // once.
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            strSql.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit2));");

            result = SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());
            if (result < 0)
            {
                return returnvalue;
            }
            //更新商品的成本价、零售价、采购价
            try
            {
                // The string literals are passed as the parameter values. Any exception from the
                // procedure is swallowed, and returnvalue keeps whatever the call returned, or
                // false if it threw.
                SqlParameter[] parameters = { new SqlParameter("@SysType", "1"), new SqlParameter("@XiWaMaxNum", "0") };
                Dictionary<string, object> outParameters = new Dictionary<string, object>();
                returnvalue = SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", parameters);
            }
            catch { }


            //生成服装版基础数据
            if (typeid == "2")
            {
                // In this branch flag carries each fill result and is checked after every call.
                // The first false return makes the method return false, and any later tables are
                // skipped.
                string strsql = "";
                bool flag = false;

                // Only these AType rows are taken: ids beginning with 0000100003 or 0000100004,
                // and the exact ids 0000200888 and 0000100888. Rows whose parent is 00001 or 00002
                // are re-parented to '00000'. Type is '2' for 0000100888, '1' for 0000200888 and
                // '0' for all other rows.
                strsql = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0' ";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "AType", connectstr, EditionName);
                 
                if (!flag)
                {
                    return false;
                }

                // The WHERE clause keeps only children of 0000400003, and the CASE maps that
                // parent to '00000'. Every FeiYong row therefore gets ParID '00000'.
                strsql = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber  From AType  Where (ParID='0000400003') and Deleted='0'  ORDER BY TypeID;";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "FeiYong", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                // Unlike the Belrator_PType insert above, this fill copies all active products on
                // every run. The BarCodePlan LEFT JOIN leaves BarPlan null when a product has no
                // plan.
                strsql = " Select p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard,  p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,  RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,'' AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag XiWaMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan  From  PType p   LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId  where TypeID<>'00000' and stop='0' and deleted='0'";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "PType", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //奇多码表
                strsql = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,'' XiWaMaxNumber,UpdateTag  tag  From SIZE";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "SIZE", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //码组表
                strsql = " select sizegroupid,name,remark, '' XiWaMaxNumber,UpdateTag  tag from sizegroup";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "sizegroup", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //码组明细表
                strsql = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "SizeGroupRelation", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //色单表
                strsql = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,'' XiWaMaxNumber,UpdateTag  tag From Color";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Color", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }


                //条码表 (主单位)
                strsql = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1'"; //只生成主单位的条码
                // Only barcodes whose Belrator_PTypeUnits row has UnitNum '1' are kept. Rows also
                // need matching Color and Size records, and the product must be neither stopped
                // nor deleted.
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "PTypeBarCode", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }
                //生成业务伙伴资料 
                strsql = " Select b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE  '3' END AS ZT ,0 ROWINDEX,Address,b.updatetag XiWaMaxNumber,'' ETypeID  ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%'OR TypeId LIKE '00007%' OR TypeId LIKE '00003%') and deleted='0' and stop='0'   ";
                // The price type 'LSSJ1' becomes 'RetailPrice' here as well, matching the renamed
                // row in Belrator_PriceType. ZT is '2' for ids beginning 00001, '1' for 00002 and
                // '3' for the other allowed prefixes. With no BtypeDistribute row, PriceType is
                // null and DiscountType is '0'.
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "BType", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //生成员工资料 
                strsql = " Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,updatetag XiWaMaxNumber, 0 RowIndex From Employee where deleted='0' and stop='0'    ";
                // The root row '00000' is included when it is not deleted or stopped. Its
                // IsEmployee is '0', and every other row gets '1'.
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Employee", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //生成仓库资料
                strsql = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 RowIndex,BRANCHTYPE From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                // Both '00000' and '99999' are excluded, along with deleted stores.
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Stock", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //生成部门资料 
                strsql = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 ROWINDEX From Department where deleted='0' and TypeID!='00000' ";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Department", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                // One row is produced for each stock detail line, joined to its header by OrderID.
                // It carries the header's store and product ids together with the detail's
                // quantity, color and size.
                strsql = " Select A.KTypeID as KTypeID_,A.PTypeID as PTypeID_,B.Qty,Price,B.Total ,B.ColorID,B.SizeID,\r\n                       '' as GoodsNumber,'' as ProduceDate,\r\n                        '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd\r\n                       From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "GoodsStocks", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //商品多单位管理表 
                strsql = "Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits";
                // Belrator_PTypeUnits is copied as it stands, with no filter.
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "PTypeUnit", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }

                //生成门店信息
                strsql = "Select BranchType as BranchType,BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,  '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag XiWaMaxNumber From Branch where BranchID!='00000' and Deleted='0';";
                // Branches go to the SType table. BranchID becomes TypeID_, and the root '00000'
                // and deleted branches are left out.
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "SType", connectstr, EditionName);
                if (!flag)
                {
                    return false;
                }


                //生成会员类型信息
                strsql = "SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1' ";
                // returnvalue now holds this fill's result instead of the procedure's, and a false
                // result ends the method.
                returnvalue = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Belrator_VipCardType", connectstr, EditionName);
                if (!returnvalue)
                {
                    return false;
                }


                //生成会员信息
                strsql = "SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                // Style 120 in Convert formats birthday, make date and valid date as 'yyyy-mm-dd
                // hh:mi:ss' text. A null Sex becomes an empty string. Only cards that are not
                // deleted and that join to a card type are copied.
                returnvalue = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Belrator_VipCardInfo", connectstr, EditionName);
                if (!returnvalue)
                {
                    return false;
                }

                
            }

            // The method returns true when every checked step succeeds, whatever the stored
            // procedure returned.
            return true;
        }


            /// <summary>
            /// Returns one row for each bill, date, customer, product, size and color. Qty, Price
            /// and Total are returned as formatted text.
            /// </summary>
            public override DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // getUserPower receives PNum, BNum and ENum by ref, so the values read below may
            // differ from the ones the caller passed.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable Dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // Rows come back ordered only by color id, so bills for the same color are not kept in
            // a set order.
            string strendsql = " order by d.colorid ";

            string P = "";
            string B = "";
            string strUserId = "";
            string strUserId2 = "";
            string strUserId3 = "";
            string strUserId4 = "";
            string strUserId5 = "";
            string strUserId6 = "";
            string pjoin = string.Empty;
            // For user '00000', P and B stay empty. No rights table is joined and no user filter
            // is added.
            if (UserId == "00000")//root权限
            {
            }
            else  //权限表读取
            {
                if (PNum == "1")
                {
                    P = "   ";
                    strUserId = " ";
                }
                else
                {
                    // The user filter on w.Etypeid sits in WHERE, so this LEFT JOIN behaves like
                    // an inner join. Products with no right row for the user are dropped.
                    P = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                    strUserId = " and w.Etypeid='" + SqlSafe(UserId) + "'  ";
                }
                if (BNum == "1")
                {
                    B = "   ";
                    strUserId3 = "";
                }
                else
                {
                    B = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                    strUserId3 = " and wb.Etypeid='" + SqlSafe(UserId) + "'";
                }
            }

            string strbranch1 = "";
            // An empty STypeID_ yields LIKE '%', which matches any non-null BranchID.
            if (STypeID_.ToString().Trim() == "")
            {
                strbranch1 = "  And a.BranchID like '" + SqlSafe(STypeID_) + "%'  ";
            }
            else
            {
                // Example: "01,02" builds "And (a.BranchID like '01%' or a.BranchID like '02%' )".
                // A trailing comma adds an empty element, which becomes like '%' and matches every
                // branch.
                string[] strtemp = STypeID_.Split(',');
                if (strtemp.Length == 1)
                {
                    strbranch1 = "  And a.BranchID like '" + SqlSafe(STypeID_) + "%'  ";
                }
                else
                {
                    for (int x = 0; x < strtemp.Length; x++)
                    {
                        if (x == 0)
                        {
                            strbranch1 = strbranch1 + "  And (a.BranchID like '" + SqlSafe(strtemp[x]) + "%'  ";
                        }
                        else if (x == strtemp.Length - 1)
                        {
                            strbranch1 = strbranch1 + "  or a.BranchID like '" + SqlSafe(strtemp[x]) + "%' ) ";
                        }
                        else
                        {
                            strbranch1 = strbranch1 + "  or a.BranchID like '" + SqlSafe(strtemp[x]) + "%'  ";
                        }
                    }
                }
            }

            strSql.Append(" Select a.number BillCode,p.unit1,bt.usercode busercode,bt.fullname bfullname,a.date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,e.sizeid SizeID,e.name Size, d.colorid ColorID,d.name ColorName,    ");
            strSql.Append("   '' Type,     ");
            // Stored quantities are negated before summing, so a stored total of -3 reports as 3.
            // A whole result prints with two decimals, so 5 gives "5.00". Otherwise one decimal is
            // used and SQL Server rounds, so 2.25 gives "2.3".
            strSql.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            strSql.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");
            // Price is the summed sale money divided by the summed quantity, both taken from
            // DlyData (B) rows. It uses the same whole-or-one-decimal format as Qty. Example:
            // money 100 over qty 4 gives "25.00", and a zero quantity gives '0'.
            strSql.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            strSql.Append(" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            strSql.Append(" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            strSql.Append(" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");
            // P and B are placed right after PType P and BType BT, so each rights join attaches to
            // the table it filters.
            strSql.Append(" From Dlyndx A  " + pjoin + "  ,DlyData B,DlyDataDetail C,Color D,Size E ,PType P " + P + " ,BType BT   " + B);
            // Only these voucher types are counted, and only rows with Redold 'F' and Draft '2'.
            strSql.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224'  Or A.vchtype='100') and A.Redold='F' and A.Draft='2'    ");
            strSql.Append(" and  B.PTypeID=P.TypeID   AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            strSql.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID ");
            // The dates are compared as quoted text, so BeginDate and EndDate must be in a form
            // SQL Server can convert for the comparison. Both ends of the range are included.
            strSql.Append(" and A.Date>= '" + SqlSafe(BeginDate) + "' and A.Date<='" + SqlSafe(EndDate) + "' " + strbranch1 + strUserId2 + strUserId3 + strUserId);

            // Each id filter is a prefix match. An empty or null id becomes '%' and removes that
            // filter, because concatenating a null string yields an empty string.
            strSql.Append(" and P.TypeID LIKE '" + SqlSafe(PTypeID_) + "%'  and BT.TypeID  Like  '" + SqlSafe(BTypeID_) + "%'   ");
            strSql.Append("  And A.KTypeID like '" + SqlSafe(KTypeID_) + "%' and A.ETypeID like  '" + SqlSafe(ETypeID) + "%'    ");
            strSql.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName ,p.unit1,e.sizeid,d.colorid,e.name,d.name,a.date,a.number,bt.usercode,bt.fullname ");
            strSql.Append("  " + strendsql);
            // sql_table receives the new DataTable along with the query and returns the result to
            // the caller.
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), Dt);
        }



        /// <summary>
        /// Works like GetFZSaleDetailReport but groups by product only. It returns the total
        /// quantity, and every other column is blank.
        /// </summary>
        public override DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // Rights are refreshed here as well, but the later ENum assignment overrides whatever
            // getUserPower set for it.
            getUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable Dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            string strendsql = "";

            string P, B, strUserId, strUserId2, strUserId3, strUserId4, strUserId5, strUserId6;
            strUserId = "";
            strUserId2 = "";
            strUserId3 = "";
            strUserId4 = "";
            strUserId5 = "";
            strUserId6 = "";
            string pjoin = string.Empty;
            ENum = "1";
            // This method has no '00000' shortcut. Rights joins are added whenever PNum or BNum is
            // not "1", including for the root user.
            if (PNum == "1")
            {
                P = "   ";
                strUserId = " ";
            }
            else
            {
                P = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                strUserId = " and w.Etypeid='" + SqlSafe(UserId) + "'  ";
            }
            if (BNum == "1")
            {
                B = "   ";
                strUserId3 = "";
            }
            else
            {
                B = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                strUserId3 = " and wb.Etypeid='" + SqlSafe(UserId) + "'";
            }

            string strbranch1 = "";
            if (STypeID_.ToString().Trim() == "")
            {
                strbranch1 = "  And a.BranchID like '" + SqlSafe(STypeID_) + "%'  ";
            }
            else
            {
                string[] strtemp = STypeID_.Split(',');
                if (strtemp.Length == 1)
                {
                    strbranch1 = "  And a.BranchID like '" + SqlSafe(STypeID_) + "%'  ";
                }
                else
                {
                    for (int x = 0; x < strtemp.Length; x++)
                    {
                        if (x == 0)
                        {
                            strbranch1 = strbranch1 + "  And (a.BranchID like '" + SqlSafe(strtemp[x]) + "%'  ";
                        }
                        else if (x == strtemp.Length - 1)
                        {
                            strbranch1 = strbranch1 + "  or a.BranchID like '" + SqlSafe(strtemp[x]) + "%' ) ";
                        }
                        else
                        {
                            strbranch1 = strbranch1 + "  or a.BranchID like '" + SqlSafe(strtemp[x]) + "%'  ";
                        }
                    }
                }
            }

            // The bill, customer, size, color and price columns are empty strings. The result
            // keeps the same column names as the detail report, so callers can read either shape.
            strSql.Append(" Select '' BillCode,'' unit1,'' busercode,'' bfullname,'' date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,'' SizeID,'' Size, '' ColorID,'' ColorName,    ");
            strSql.Append("   '' Type,     ");
            strSql.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            strSql.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty, '' Price ,'' Total   ");
            strSql.Append(" From Dlyndx A    ,DlyData B,DlyDataDetail C,Color D,Size E ,PType P " + P + " ,BType BT   " + B);
            // This type list leaves out '100', and the filter uses RedWord rather than Redold.
            strSql.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            strSql.Append(" and  B.PTypeID=P.TypeID   AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            strSql.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID ");
            strSql.Append(" and A.Date>= '" + SqlSafe(BeginDate) + "' and A.Date<='" + SqlSafe(EndDate) + "' " + strUserId2 + strUserId3 + strUserId);

            strSql.Append(" and P.TypeID LIKE '" + SqlSafe(PTypeID_) + "%'  and BT.TypeID  Like  '" + SqlSafe(BTypeID_) + "%'   ");
            strSql.Append("  And A.KTypeID like '" + SqlSafe(KTypeID_) + "%' and A.ETypeID like  '" + SqlSafe(ETypeID) + "%'     " + strbranch1);
            // Grouping by product sums the quantity over every size, color, bill and customer in
            // the range.
            strSql.Append("      GROUP BY  P.TypeID,P.UserCode,P.FullName  ");
            strSql.Append("  " + strendsql);
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), Dt);
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, so O'Neil
        /// becomes O''Neil. A null input returns null.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


    }



}
