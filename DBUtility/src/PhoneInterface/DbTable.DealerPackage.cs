/*
 * Copies a list of tables from the SQL Server database that DbName selects into the SQLite
 * database that connectstr names. Each table is copied by one SELECT handed to SQLiteFill together
 * with the target table name. The dealer method runs these copies in a set order and stops with
 * false at the first one that fails. The edition decides which queries run: EditionName selects
 * the Sysdata update, the dealer-user query and whether the dealer tables are copied at all, while
 * the edition stored in Belrator_Sysdata selects the price type query. The picture method removes
 * duplicate product image rows at the source, then copies the rest in pages of 100.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    public static partial class DbTable
    {
        /// <summary>
        /// Returns true only when every fill along the chosen path succeeds. EditionName must not
        /// be null, because Contains is called on it in the dealer section.
        /// </summary>
        public static bool SQLServerReadToSQLite_PublicDealers(string EditionName, string DbName, string Type, string connectstr)
        {
            string sql = "";
            bool yanzen = false;
            // Only these three editions first copy the tax rate and discount from Userconfig into
            // Belrator_Sysdata. Nothing is copied from Sysdata afterwards, so the effect stays on
            // the central database.
            if (EditionName == "ERPV3IITop97" || EditionName == "ERPV3IITop98" || EditionName == "ERPV3IITop981")
            {
                //成本和折扣
                sql = " select Value from Userconfig where ConfigName='AllTaxRate'  ";
                // Tables[0] is read directly. When Userconfig has no AllTaxRate row the update is
                // skipped, and when it has several rows only the first row's Value is used.
                DataTable aa1 = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (aa1.Rows.Count > 0)
                {
                    // The Value is written as text into TypeValues of the Sysdata row whose
                    // TypeName is tax. The discount block below does the same for zhekou.
                    sql = " update Belrator_Sysdata set TypeValues='" + aa1.Rows[0][0] + "' where TypeName='tax' ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                sql = " select Value from Userconfig where ConfigName='ZekouValue' ";
                DataTable aa2 = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (aa2.Rows.Count > 0)
                {
                    sql = " update Belrator_Sysdata set TypeValues='" + aa2.Rows[0][0] + "' where TypeName='zhekou' ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
            }
            #region 登陆人权限
            sql = " Select Num,LoginID,RightID,xiwamaxtime   From Belrator_UserRight";
            // SQLiteDataFill receives the source helper, the query, the target table name, the
            // SQLite connection string and the edition, and reports success as a bool. Every later
            // block follows this pattern, and any false result ends the whole sync at that table.
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_UserRight", connectstr,EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 登陆人考勤时间
            sql = " Select Num,KaoqinDate,Xiwamaxtime,Type  From Belrator_userkaoqindate";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_userkaoqindate", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 登陆人考勤员
            sql = " Select Num,Kaoqinloginid,Xiwamaxtime,Kaoqinname  From Belrator_userkaoqindata";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_userkaoqindata", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 登陆人考勤设置
            sql = " Select Num,KaoqinWeeks,KaoqinEndTime,KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2,Kaoqincompanyaddress,Kaoqincompanylat,Kaoqinrange,IfPhoto,Xiwamaxtime,KaoqinBeginTime  From belrator_userkaoqinset";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "belrator_userkaoqinset", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion

            #region 工作台同步
            sql = " Select Num, Sort,BillName,FullName,isHide,Comment From Belrator_WorkBenchBill ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_WorkBenchBill", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 印章同步
            // The empty image column fills the local schema. Only ImagesAddress is read from the
            // source.
            sql = " select nub,ImagesAddress,'' image from Belrator_Seal ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Seal", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 客户沟通同步
            sql = " select nub,LoginID,CustomName,tel,Content,Person, Date from Belrator_MyCustomerCommunicate ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_MyCustomerCommunicate", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 终端客户同步 
            // Only customers that are neither deleted nor stopped are copied.
            sql = " select nub,billnumberid,loginid,loginname,customid,Person,customname,Typeid,tel,address,longitude,latitude,deleted,isstop from Belrator_MyCustomerNetwork where deleted='0' and isstop='0'";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_MyCustomerNetwork", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 签到类型 
            // Sign types are filtered on deleted only, so stopped types still reach the device.
            sql = "  select num,typeid,typeusercode,typename,comment,deleted,isstop from Belrator_SignType where deleted='0'";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_SignType", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 签到
            sql = " select nub,EmployeeID,EmployeeName,DepartmentID,DepartmentName,SignType,Time,EndTime,longitude,latitude,Address,Comment from Belrator_Attendance ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Attendance", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 服务器设置
            // ID is renamed to SysID for the local table, and deleted server rows are excluded.
            sql = " Select ID as SysID,FullName,SqlServer,SqlUser,SqlPwd,SqlDbs,Comment From Belrator_Servers where deleted='0'";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Servers", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion

            #region 图片类型
            // The row whose TypelId is '00000' is left out.
            sql = "       select Num,TypelId ,Typeusercode ,Typename ,COMMENT,deleted ,isstop  from Belrator_ImageType where  TypelId!='00000' ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_ImageType", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region PDA配置表
            sql = " Select Num,PdaRegID,PdaName,CfgType,CfgName,CfgValue,Deleted,Comment From Belrator_PDAConfig";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PDAConfig", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 基本信息同步设置类型表
            sql = " Select Num,Type,BasicInfoType,BasicInfoTable,BasicInfoName,EditionName,Comment From Belrator_BasicInfoType";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_BasicInfoType", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 前端用户信息 
            // Users are copied only when they are not stopped, not deleted and their SysType is
            // not '8'. SysType is renamed to SysID.
            sql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime    From Belrator_User Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_User", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 前端用户权限分类表
            sql = " Select Num,Sort,SortName,LimitType,LimitName,IsUsed,Comment From Belrator_UserLimitType;";
            // The source table is Belrator_UserLimitType, but the rows are written to the local
            // table Belrator_LimitType.
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_LimitType", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 前端用户权限表
            sql = " Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From Belrator_UserLimit;";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_UserLimit", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 单据编码维护
            sql = " Select SysID,BillType,BillTypeID,BillName,Type,TypeName,InOutType,Say,Comment From Belrator_BillName;";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_BillName", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 计量单位
            sql = " Select UnitID_,UserCode,FullName,Comment,xiwamaxtime From Belrator_Units;";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Units", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 价格类型
            // The price type query depends on the edition stored in Belrator_Sysdata, not on the
            // EditionName argument. The one exception is the FoodTopV94 test, which checks
            // EditionName.
            var editiontype = SQLDBManger.getDbHelper(DbName).sqltoname("SELECT TypeValues FROM dbo.Belrator_Sysdata WHERE TypeName='EditionType' ", 0);
            // The branches are tested in order. If Sysdata holds ERPV3IITop97, the first branch
            // runs even when EditionName is FoodTopV94. If Sysdata holds any value outside the
            // first list and EditionName is FoodTopV94, the fieldconfig query runs. A value listed
            // in neither branch falls through to the plain query.
            if (editiontype == "ERPV3IITop90" ||
                editiontype == "ERPV3IITop91" ||
                editiontype == "ERPV3IITop92" ||
                editiontype == "ERPV3IITop94" ||
                editiontype == "ERPV3IITop95" ||
                editiontype == "ERPV3IITop97" ||
                editiontype == "ERPV3IITop96" ||
                editiontype == "ERPV3IITop815" ||
                editiontype == "ERPV3IITop82"
                )
            {
                sql = " Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment From Belrator_PriceType ";
            }
            else if (editiontype == "QFBJII74" ||
                editiontype == "FoodTopV81" ||
                editiontype == "SYLSV90" ||
                editiontype == "FoodTopV82" ||
                editiontype == "FoodTopV85" ||
                EditionName == "FoodTopV94" ||
                editiontype == "FoodTop64" )
            {
                // When an xw_fieldconfig row has a fieldname equal to the price type's FullName,
                // its displaycaption replaces FullName. Otherwise FullName is kept unchanged.
                sql = "  Select p.PriceTypeID,p.PriceType, PriceName,p.Type,SaleOrBuy,case when g.fieldname is null then  FullName else g.displaycaption end FullName,Comment From Belrator_PriceType p left join xw_fieldconfig g on g.fieldname=p.FullName ";
            }
            else
            {
                // Selects the same columns as the first branch.
                sql = " Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment From Belrator_PriceType;";
            }
           
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PriceType", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 营销自动签到设置
            sql = "select BillNumberID,SignBeginDate,SignEndDate,SignWeeks,Loginname,Loginid,xiwamaxtime from Belrator_AutoSignSet;";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_AutoSignSet", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region  前端用户价格权限表
            // Distinct removes repeated LoginId, PriceType and xiwamaxtime combinations before
            // they are copied.
            sql = " select distinct LoginId,PriceType,xiwamaxtime from Belrator_UserPriceLimit  ;";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_UserPriceLimit", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region  商品分店
            sql = " select nub,classname,classtype,comment,deleted,isstop,xiwamaxtime from  Belrator_PtypeClass ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PtypeClass", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region  分店与商品类别关系表
            sql = "  select nub,Ptypeid_,PtypeclassId,comment,deleted,xiwamaxtime from  Belrator_PtypeClass_Related  ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PtypeClass_Related", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region  收藏夹
            sql = "  select nub,LoginId,Ptypeid_,Createdate,xiwamaxtime from Belrator_PtypeCollection ";
            yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PtypeCollection", connectstr, EditionName);
            if (!yanzen)
            {
                return false;
            }
            #endregion
            #region 用户
            // Contains is case-sensitive. Any EditionName containing FZ skips every dealer table.
            // Otherwise the checks run in order HH, ERP, CMB, so a name containing both HH and ERP
            // takes the HH query. For example, ERPV3IITop97 takes the ERP query.
            if (!EditionName.Contains("FZ"))
            {
                if (EditionName.Contains("HH"))
                {
                    // The dealer's price type comes from xw_P_PtypeBPrice joined to
                    // xw_P_PriceType. isnull turns a missing match into an empty string.
                    sql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,A.Btypeid,Btypename,isnull(B.PRTypeID,'') as BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser A  left join xw_P_PtypeBPrice C on C.BTypeID=A.Btypeid left join xw_P_PriceType B on B.PRTypeID=C.PRTypeID  Where  IsStop ='0' and deleted='0' and SysType<>'8'";
                    yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersUser", connectstr, EditionName);
                    if (!yanzen)
                    {
                        return false;
                    }
                }
                else if (EditionName.Contains("ERP"))
                {
                    // Maps BType.Price to BTypePriceType. '0' becomes '', '1' to '10' become the
                    // five-digit codes '00001' to '00010', '11' becomes '88888', '12' becomes
                    // '88889' and '13' becomes '88881'. The CASE has no ELSE, so any other value,
                    // or a user without a BType match, yields NULL.
                    sql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Belrator_DealersUser.Deleted,xiwamaxtime,Btypeid,Btypename, Case Price When '0' Then '' WHEN '1' THEN '00001' WHEN '2' THEN '00002' WHEN '3' THEN '00003' WHEN '4' THEN '00004' WHEN '5' THEN '00005'  WHEN '6' THEN '00006' WHEN '7' THEN '00007' WHEN '8' THEN '00008' WHEN '9' THEN '00009' WHEN '10' THEN '00010' WHEN '12' THEN '88889' WHEN '13' THEN '88881' WHEN '11' THEN '88888'  End  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and Belrator_DealersUser.deleted='0' and SysType<>'8'";

                    yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersUser", connectstr, EditionName);
                    if (!yanzen)
                    {
                        return false;
                    }
                }
                else if (EditionName.Contains("CMB"))
                {
                    // PrePrice '7' becomes '88888'; for any other value, PrePrice must be numeric
                    // text for the casts. With p as that number: p of 13 or more gives
                    // '000'+(p-3), so 14 gives '00011'; p from 8 to 12 gives '0000'+(p-3), so 9
                    // gives '00006'; p of 6 or less gives '0000'+(p-1), so 3 gives '00002'.
                    sql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Belrator_DealersUser.Deleted,xiwamaxtime,Btypeid,Btypename, case when PrePrice='7'  then '88888'  else     case when  (CAST(PrePrice AS INT)-3)>=10 then          '000'+cast  ((CAST(PrePrice AS INT)-3) AS  varchar(100))  else        case when CAST(PrePrice AS INT)-1>5 then   case when CAST(PrePrice AS INT)-1>6 then        '0000'+cast  (( CAST(PrePrice AS INT)-3) AS  varchar(100)) else '0000'+cast  ((CAST(PrePrice AS INT)-2) AS  varchar(100)) end          else '0000'+cast  ((CAST(PrePrice AS INT)-1) AS  varchar(100)) end        end  end       AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and Belrator_DealersUser.deleted='0' and SysType<>'8'";

                    yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersUser", connectstr, EditionName);
                    if (!yanzen)
                    {
                        return false;
                    }
                }
                else
                {
                    // Other editions get an empty BTypePriceType for every dealer user.
                    sql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Belrator_DealersUser.Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and Belrator_DealersUser.deleted='0' and SysType<>'8'";

                    yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersUser", connectstr, EditionName);
                    if (!yanzen)
                    {
                        return false;
                    }
                }

                #region 用户权限
                // The three dealer right tables are copied with distinct, so duplicate right rows
                // reach SQLite once.
                sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersPRight;";
                yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersPRight", connectstr, EditionName);
                if (!yanzen)
                {
                    return false;
                }

                sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersARight;";
                yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersARight", connectstr, EditionName);
                if (!yanzen)
                {
                    return false;
                }

                sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersSRight;";
                yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersSRight", connectstr, EditionName);
                if (!yanzen)
                {
                    return false;
                }
                #endregion
                #region 用户参数表
                // The empty image column matches the seal copy: only TypeImage is read from the
                // source.
                sql = " Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,TypeImage,'' image From Belrator_DealersSysdata";
                yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersSysdata", connectstr, EditionName);
                if (!yanzen)
                {
                    return false;
                }
                #endregion
                #region 用户权限表
                sql = " Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From Belrator_DealersUserLimit;";
                yanzen = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersUserLimit", connectstr, EditionName);
                if (!yanzen)
                {
                    return false;
                }
                #endregion

            }


            #endregion
            // Reached only when every fill on the taken path returned true.
            return true;
        }


        /// <summary>
        /// Deletes duplicate image rows on SQL Server before copying, so the source table itself is
        /// changed. It then fills Belrator_PtypeImage in SQLite and returns false at the first
        /// failed fill. Each fill uses SQLitePicDataFill, which receives no edition argument.
        /// </summary>
        public static bool SQLServerReadToSQLitePic_Public(string DbName, string Type, string connectstr, string xiwamaxtime)
        {
            bool yanzen = false;
            string TypeName = "";
            // A null or empty xiwamaxtime leaves TypeName empty, so every row is counted and
            // copied. Otherwise single quotes are doubled and only newer rows take part.
            if (!string.IsNullOrEmpty(xiwamaxtime))
            {
                TypeName = " and  xiwamaxtime>'" + xiwamaxtime.Replace("'", "''") + "' ";
            }
            // For each PtypeID_ and NubCount pair, the row with the highest Nub is kept and the
            // others are deleted. For example, Nub 5 and Nub 9 for the same pair leave only 9.
            // TypeName appears both inside and outside the subquery, so only rows past the
            // timestamp are compared or removed.
            string cmdstr = @" DELETE FROM Belrator_PtypeImage
                        WHERE Nub NOT IN
                        (SELECT MAX(Nub) FROM Belrator_PtypeImage where 1=1 " + TypeName + " GROUP BY PtypeID_,NubCount ) " + TypeName;
            var aa = SQLDBManger.getDbHelper(DbName).ExecuteSql(cmdstr);



            cmdstr = " Select count(*) From Belrator_PtypeImage where 1=1 " + TypeName;
            // sqltoname returns column 0 of the count as a string, which Convert.ToInt32 turns
            // into the row total used for paging.
            string nn = SQLDBManger.getDbHelper(DbName).sqltoname(cmdstr, 0);

            int num = System.Convert.ToInt32(nn);

            // Fewer than 100 matching rows are copied in a single fill.
            if (num < 100)
            {
                cmdstr = " select Nub,RTRIM(LTRIM(PtypeID_)) PtypeID_,NubCount,Image as ImagesAddress,'' Image,xiwamaxtime,'0' tag from Belrator_PtypeImage where 1=1  " + TypeName;
                yanzen = SQLiteFill.SQLitePicDataFill(SQLDBManger.getDbHelper(DbName), cmdstr, "Belrator_PtypeImage", connectstr);
                if (!yanzen)
                {
                    return false;
                }
            }
            else
            {
                // Computes the page count as a ceiling. With 250 rows, n1 is 2.5 and n2 is 2; they
                // differ, so n1 becomes 3.5 and three pages run. With 200 rows, n1 is exactly 2
                // and two pages run.
                float n1 = num / 100f;
                int n2 = (int)n1;
                if (n2 != (num / 100f))
                {
                    n1++;
                }
                for (int i = 0; i < (int)n1; i++)
                {
                    int num2 = i * 100;
                    // Page i skips the first i*100 Nubs in Nub order, then takes the next 100.
                    // With i=0 the inner top 0 is empty, so the first page starts at the lowest
                    // Nub. Both the inner and outer parts apply TypeName, so the offsets count
                    // only the filtered rows.
                    cmdstr = "Select top 100 Nub,RTRIM(LTRIM(PtypeID_)) PtypeID_,NubCount,Image as ImagesAddress,'' Image,xiwamaxtime,'0' tag From Belrator_PtypeImage where nub not in  (Select top " + num2 + "  nub From Belrator_PtypeImage where 1=1  " + TypeName + " order by nub) " + TypeName + " order by nub";
                    yanzen = SQLiteFill.SQLitePicDataFill(SQLDBManger.getDbHelper(DbName), cmdstr, "Belrator_PtypeImage", connectstr);
                    if (!yanzen)
                    {
                        return false;
                    }
                }
            }

            // Reached only when the single fill or every page fill succeeded.
            return true;
        }

    }
}
