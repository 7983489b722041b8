/*
 * Builds an offline copy of server data: a list of tables and query results is read from the
 * server database that DbName selects and written into the local SQLite database that connectstr
 * names. Each step sets a SELECT in sql, gets a helper from SQLDBManger.getDbHelper(DbName), and
 * passes it with the target table name and EditionName to SQLiteFill.SQLiteDataFill. EditionName
 * decides whether the promotion table and the dealer tables are copied and which price type query
 * runs. For editions without "FZ", the EditionType value read from the server chooses among three
 * price type queries. Between two copies the server's Belrator_Sysdata gets a new registration
 * value, which the local copy then receives as well.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Text;

using DBUtility;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    public static partial class DbTable
    {
        #region 需要从原服务器中拷贝到新数据库的 代码集中到此

        /// <summary>
        /// 需要从原服务器中拷贝到新数据库的代码集中到此
        /// </summary>
        /// <param name="EditionName">版本号</param>
        /// <param name="DbName">第一个数据库连接字段</param>
        /// <param name="Type">参数类型 "SQLite or SQLServer"</param>
        /// <param name="connectstr">第二个数据库连接字段</param>
        /// <param name="virualName">创建网站数据库所要用到的硬件序列号虚拟机名(对应MoveNetData.cs中的film字段)</param>
        /// <returns>true成功;false失败</returns>
        public static bool SQLServerReadToSQLite_Public(string EditionName, string DbName, string Type, string connectstr, string virualName)
        {
            // Copies each table in a fixed order. The first copy that fails returns false at once,
            // so tables copied before it stay in the local file and the later ones are never
            // copied. The central database is also changed on the way: triggers on
            // Belrator_Sysdata are dropped and the registration code is rewritten.
            string sql = "";
            // flag holds only the result of the latest copy. It is overwritten by each
            // SQLiteDataFill call and read just after it.
            bool flag = false;
            // Only these exact edition names get the promotion table Belrator_PMSmain. The FZ
            // check further down uses Contains, so other FZ editions skip this table but still get
            // the FZ price query.
            if (EditionName == "FZSIIV54" || EditionName == "FZPJ55" || EditionName == "FZPJ58" || EditionName == "FZBANV58" || EditionName == "FZSIIV30" || EditionName == "FZBANV30" || EditionName == "FZSIIV80" || EditionName == "FZNetII64" || EditionName == "FZNetII66" || EditionName == "FZNetII81" || EditionName == "FZNetII90" || EditionName == "FZNetII93" || EditionName == "FZNetII95" || EditionName == "FZNetII97" || EditionName == "FZNetII98" || EditionName == "FZSIIV88" || EditionName == "FZSIIV87" || EditionName == "FZSIIV85")
            {
                // The left joins keep every PMmain row, so a promotion with no PMdetail rows still
                // gives one row whose PMdetail columns are null. The same holds for detail rows
                // with no matching Size row.
                sql = " SELECT PMdetail.PMID,UserCode,PMName,PMdetail.Qty,SizeId,name,BarCode from PMmain left join  PMdetail on PMdetail.PMID=PMmain.PMID left join Size on Size.SizeId=PSTypeID  ";
                //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PMSmain", connectstr,EditionName);
                // A failed promotion copy ends the method before any other table is read from the
                // server.
                if (flag == false)
                {
                    return false;
                }
            }
            // From here on, every step runs for all editions up to the FZ price type branch.
            sql = " Select Num,PriceKey,PriceName,Sort,Comment   From Belrator_PricePriority";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PricePriority", connectstr,EditionName);
            if (flag == false)
            {
                return false;
            }
            // The alarm header and list tables are copied back to back with no WHERE clause, so
            // rows marked deleted or stopped also reach the local database.
            sql = " Select Nub,BillNumberID,Btypeid,deleted,isstop,obligate   From Belrator_CusPtypeAlarmSetting";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_CusPtypeAlarmSetting", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // The list rows carry the same BillNumberID column as the header table above, so both
            // tables are needed together locally.
            sql = " Select Nub,BillNumberID,Ptypeid,unitid,unitname,Max,min,deleted,isstop,obligate   From Belrator_CusPtypeAlarmSetting_list";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_CusPtypeAlarmSetting_list", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // User rights are copied whole, with no filter on any column.
            sql = " Select Num,LoginID,RightID,xiwamaxtime   From Belrator_UserRight";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_UserRight", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // The three Belrator_userkaoqin tables are copied in full, one after another, each
            // with its own failure check.
            sql = " Select Num,KaoqinDate,Xiwamaxtime,Type  From Belrator_userkaoqindate";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_userkaoqindate", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            sql = " Select Num,Kaoqinloginid,Xiwamaxtime,Kaoqinname  From Belrator_userkaoqindata";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_userkaoqindata", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // All thirteen listed columns are copied as they are. The local table must have
            // columns that these names can fill.
            sql = " Select Num,KaoqinWeeks,KaoqinEndTime,KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2,Kaoqincompanyaddress,Kaoqincompanylat,Kaoqinrange,IfPhoto,Xiwamaxtime,KaoqinBeginTime  From belrator_userkaoqinset";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "belrator_userkaoqinset", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }


            //对專有网络模式下，不同的服务器进入同一个专网数据库地址（将考核之前所有的触发器清空）
            try
            {
                //判断促发器是否存在
                DataSet dstrigs = SQLDBManger.getDbHelper(DbName).Query(string.Format(@"select triggers.name as triggerName
                from sys.triggers triggers inner join sys.tables tables on triggers.parent_id = tables.object_id
                where triggers.type ='TR' AND tables.name ='Belrator_Sysdata' order by triggers.create_date;"));
                // All triggers on Belrator_Sysdata are dropped before the registration update
                // below. This way the update is not handled by triggers left from another server
                // that shares this database. If no trigger exists, nothing is executed.
                if (dstrigs.Tables[0].Rows.Count > 0)
                {
                    // One StringBuilder collects one statement per trigger, so the whole drop runs
                    // as one batch. For triggers T1 and T2 the text is " drop trigger T1;  drop
                    // trigger T2; ", and Trim removes the outer spaces before it is run.
                    StringBuilder sbtrigs = new StringBuilder();
                    foreach (DataRow rowtrigs in dstrigs.Tables[0].Rows)
                    {
                        // The trigger name is taken from the triggerName alias in the lookup query
                        // and trimmed before it is appended.
                        sbtrigs.Append(" drop trigger " + rowtrigs["triggerName"].ToString().Trim() + "; ");
                    }
                    //执行清除触发器操作
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(sbtrigs.ToString().Trim());
                }
            }
            catch
            {
            }
            // Any error in the trigger lookup or drop is ignored and the copy goes on. mStr is
            // always set in one of the two branches below, and the local database reuses that same
            // value after Belrator_Sysdata is copied.
            Belrator_Register obj = new Belrator_Register();
            // mStr must outlive the if/else, because the local update after the Belrator_Sysdata
            // copy reads it.
            string mStr = "";
            // virualName only selects which GetPCMACaddress call supplies the address text. A null
            // or empty name uses the call without an argument. Both branches then run the same
            // update.
            if (!string.IsNullOrEmpty(virualName))
            {
                //执行硬件序列的变换（不进行促发器）
                string shardsql = "";
                // The text passed to MD5Encrypt is the fixed prefix followed by the trimmed
                // address text, and the second argument is passed as it stands.
                mStr = obj.MD5Encrypt("ELBERIX" + obj.GetPCMACaddress(virualName).ToString().Trim(), "RHardWar");
                shardsql = " update Belrator_Sysdata set TypeValues='" + mStr + "' where TypeName='RegisterHardWareInfo' ";
                // This update is outside the try block, so an exception from ExecuteSql leaves the
                // method instead of returning false. Every row with TypeName RegisterHardWareInfo
                // gets the value.
                SQLDBManger.getDbHelper(DbName).ExecuteSql(shardsql);
            }
            else
            {
                string shardsql = "";
                // Same as the branch above, but GetPCMACaddress is called without a virtual
                // machine name.
                mStr = obj.MD5Encrypt("ELBERIX" + obj.GetPCMACaddress().ToString().Trim(), "RHardWar");

                shardsql = " update Belrator_Sysdata set TypeValues='" + mStr + "' where TypeName='RegisterHardWareInfo' ";
                SQLDBManger.getDbHelper(DbName).ExecuteSql(shardsql);
            }


            // Belrator_Sysdata is copied only after the central registration code has been
            // rewritten, so the local copy starts with the new value. After the copy, the local
            // row is set to mStr again directly. The constant '' image column gives the local
            // table an empty image field.
            sql = " Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,TypeImage,'' image From Belrator_Sysdata";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Sysdata", connectstr,EditionName);
            // If this copy fails, the method returns before the local registration update. The
            // server value has already been changed at this point.
            if (flag == false)
            {
                return false;
            }

            #region 2014-11-26 当出现新硬件绑定时，修改
            //本地临时库"Belrator_Sysdata表中硬件注册码"
            DbHelperSQLite.ExecuteLSql("update Belrator_Sysdata set TypeValues='" + mStr + "' where TypeName='RegisterHardWareInfo';", connectstr);
            #endregion

            // Customer set types are copied with deleted rows included, since the query has no
            // WHERE clause.
            sql = " Select TypeId_,fullname,TypeImage,comment,deleted,obligate1,xiwamaxtime From Belrator_CustomerSetType";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_CustomerSetType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // The WHERE clause on belrator_user makes this left join act like an inner join.
            // Routes with no matching user, or whose user is deleted or stopped, are not copied.
            sql = @"  Select Belrator_BtypeLode.num,UserCode,Belrator_BtypeLode.FullName,Belrator_BtypeLode.Comment,ETypeId,obligate1,obligate2,obligate3,obligate4,obligate5,obligate6,Date,Belrator_BtypeLode.xiwamaxtime   From Belrator_BtypeLode  left join belrator_user on belrator_user.LoginID=belrator_btypelode.ETypeId where   belrator_user.Deleted='0'  and belrator_user.IsStop='0' ";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_BtypeLode", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // Only rows with Deleted '0' are copied. There is no IsStop filter here, unlike the
            // industry type query below.
            sql = " Select Num, Btypeid,Lodeid,loginid,MonSignNum,xiwamaxtime From Belrator_BtypeCusLode where Deleted='0'";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_BtypeCusLode", connectstr,EditionName);
            if (flag == false)
            {
                return false;
            }
            // The workbench bill list is copied whole, hidden rows included. isHide travels as a
            // column.
            sql = " Select Num, Sort,BillName,FullName,isHide,Comment From Belrator_WorkBenchBill ";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_WorkBenchBill", connectstr,EditionName);
            if (flag == false)
            {
                return false;
            }
            // Customer union types are copied whole. They link BTypeid to TypeID.
            sql = " Select BTypeid,TypeID,comment,obligate1,xiwamaxtime From Belrator_CustomerUnionType";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_CustomerUnionType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // Both flags must be '0' here, so deleted and stopped industry types are left out.
            sql = " select nub,typename,deleted,isstop from Belrator_IndustryType where deleted='0' and isstop='0' ";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_IndustryType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // As with Belrator_Sysdata, the constant '' image column gives each seal row an empty
            // image field next to ImagesAddress.
            sql = " select nub,ImagesAddress,'' image from Belrator_Seal ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Seal", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Customer communication records are copied whole, with no date or deleted filter.
            sql = " select nub,LoginID,CustomName,tel,Content,Person, Date from Belrator_MyCustomerCommunicate ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_MyCustomerCommunicate", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // Only network rows that are neither deleted nor stopped are copied. Location columns
            // longitude and latitude come along.
            sql = " select nub,billnumberid,loginid,loginname,customid,Person,customname,Typeid,tel,address,longitude,latitude,deleted,isstop from Belrator_MyCustomerNetwork where deleted='0' and isstop='0'";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_MyCustomerNetwork", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }


            #region   促销活动代入本地库


            // The promotion rule header is copied in full, including deleted and stopped rules.
            // The list, product, employee, stock and customer tables below all carry BillNumberID.
            sql = " select Nub,BillNumberID,billcode,PromoName,PromoType,Loginid,CreateDate,StartDate,EndDate,PromoDays,PromoDayDetail,StartTime,EndTime,PromoPtypeQty,Commet,deleted,isstop,xiwamaxtime  from Belrator_PromoRule ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PromoRule", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // The rule list is copied whole, with no filter.
            sql = " select Nub,BillNumberID,PromoPrice,BuyCoditionQty,GiftId,GiftUsercode,GiftFullname,GiftQty,Commet,unitname,unitid,xiwamaxtime  from Belrator_PromoRule_list  ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PromoRule_list", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Promotion products are copied whole, one row for each unit and price entry.
            sql = " select Nub,BillNumberID,unitid,unitname,price, PtypeID,qty,xiwamaxtime from Belrator_PromoPtype   ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PromoPtype", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Only rows with type '0' are copied for employees, stock and customers. Rows of any
            // other type stay on the server.
            sql = " select Nub,BillNumberID,EtypeID,xiwamaxtime,type from Belrator_PromoEtype where  type='0'   ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PromoEtype", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Because the WHERE clause keeps only type '0' rows, the constant '0' type column has
            // the same value as the source column, as text.
            sql = " select Nub,BillNumberID,KtypeID,xiwamaxtime,'0' type  from  Belrator_PromoStock  where  type='0'   ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PromoStock", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Same type '0' filter as the employee and stock steps above.
            sql = " select Nub,BillNumberID,BtypeID,xiwamaxtime,type  from Belrator_PromoBtype  where  type='0'  ";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PromoBtype", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }



            #endregion

            #region 考勤数据

            //考勤类型Belrator_SignType
            sql = "  select num,typeid,typeusercode,typename,comment,deleted,isstop from Belrator_SignType where deleted='0'";
            // Only sign types with deleted '0' are copied. Stopped types are kept, since isstop is
            // not filtered.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_SignType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            //签到记录表
            sql = " select nub,EmployeeID,EmployeeName,DepartmentID,DepartmentName,SignType,Time,EndTime,longitude,latitude,Address,Comment from Belrator_Attendance ";
            // The whole sign-in record table is copied, with no date or employee filter.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Attendance", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            #endregion

            // ID is renamed SysID for the local table. Only servers with deleted '0' are copied,
            // together with their connection columns.
            sql = " Select ID as SysID,FullName,SqlServer,SqlUser,SqlPwd,SqlDbs,Comment From Belrator_Servers where deleted='0'";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Servers", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            //图片类型
            sql = "       select Num,TypelId ,Typeusercode ,Typename ,COMMENT,deleted ,isstop  from Belrator_ImageType where  TypelId!='00000'    order by  deleted  ";
            // Rows with TypelId '00000' are left out. The ORDER BY only sets the order in which
            // the server returns the rows.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_ImageType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            // The index header and the list below both keep only rows with deleted '0'. The
            // trailing semicolon is part of the query text.
            sql = "      select num,BillId,Billhttpname ,BTypeid ,BillDate ,BillArriveDate ,Etypeid ,comment ,deleted,isstop,xiwamaxtime from    Belrator_HttpBillindex  where deleted='0' ;";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_HttpBillindex", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // List rows are filtered on their own deleted flag, not through the header.
            sql = "            select Num,BillId,PTypeid ,httpprice ,httpqty,comment ,deleted,isstop,xiwamaxtime   from    Belrator_HttpBillindex_list where deleted='0' ;";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_HttpBillindex_list", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // PDA configuration is copied in full, and the Deleted column travels as data.
            sql = " Select Num,PdaRegID,PdaName,CfgType,CfgName,CfgValue,Deleted,Comment From Belrator_PDAConfig";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PDAConfig", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // The visit plan header and the list below are copied whole. The list rows carry the
            // same BillId as their header.
            sql = "  select num,BillId,ETypeid,Name,ETypeName ,BillDate,comment ,deleted,isstop,xiwamaxtime  from Belrator_EmBaiCusPlan;";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_EmBaiCusPlan", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // The list's image column is copied from the server, unlike the constant '' image
            // columns used for seals and system data.
            sql = "   select num,BillId ,Customerid,CustomerName, comment ,deleted,isstop ,image,xiwamaxtime  from Belrator_EmBaiCusPlan_list;";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_EmBaiCusPlan_list", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Basic info types are copied for every edition. The EditionName column travels as
            // data and is not filtered.
            sql = " Select Num,Type,BasicInfoType,BasicInfoTable,BasicInfoName,EditionName,Comment From Belrator_BasicInfoType";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_BasicInfoType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Item types are copied whole, with Deleted included as a column.
            sql = " Select Num,SysType,Type,TypeName,ItemName,Deleted,Comment From Belrator_ItemType";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_ItemType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Only users who are not stopped, not deleted and whose SysType is not '8' are copied.
            // SysType is renamed SysID for the local table. The dealer user query below uses the
            // same filter.
            sql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,BindingPnoneMode    From Belrator_User Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_User", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // The source table is Belrator_UserLimitType, but the local table is named
            // Belrator_LimitType. Keep both names if either side changes.
            sql = " Select Num,Sort,SortName,LimitType,LimitName,IsUsed,Comment From Belrator_UserLimitType;";
            //  将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_LimitType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // User limits are copied whole. Their TypeID_ column matches the TypeID_ copied with
            // Belrator_User.
            sql = " Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From Belrator_UserLimit;";
            // 将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_UserLimit", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Bill names are copied whole.
            sql = " Select SysID,BillType,BillTypeID,BillName,Type,TypeName,InOutType,Say,Comment From Belrator_BillName;";
            // 将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_BillName", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // Units are copied whole.
            sql = " Select UnitID_,UserCode,FullName,Comment,xiwamaxtime From Belrator_Units;";
            //     将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Units", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            // 采用Co系列的表(FZ)结构
            if (EditionName.Contains("FZ"))
            {
                // Any EditionName that contains "FZ" takes this query, including names not in the
                // promotion list, such as a different FZ name. The check is case sensitive, so a
                // lower-case "fzpj55" goes to the else branch. Only this branch copies isDiscount.
                sql = " Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment,isDiscount From Belrator_PriceType;";
                //     将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            }
            else//金蝶T8系列 特殊处理 折扣 isDiscount
            {
                // The EditionType value on the server picks the query. It is compared with exact
                // strings, so any other value, empty included, falls through to the last branch.
                string str = SQLDBManger.getDbHelper(DbName).sqltoname("SELECT TypeValues FROM dbo.Belrator_Sysdata WHERE TypeName='EditionType' ", 0);
				
				
				//物流专版
                if (str == "ERPV3IITop90" || str == "ERPV3IITop91"
                    || str == "ERPV3IITop92" || str == "ERPV3IITop94"
                    || str == "ERPV3IITop95" || str == "ERPV3IITop97"
                    || str == "ERPV3IITop98" || str == "ERPV3IITop981"
                    || str == "ERPV3IITop96" || str == "ERPV3IITop815"
                    || str == "ERPV3IITop82")
                {
                    // This branch selects the same columns as the last branch, just without the
                    // trailing semicolon.
                    sql = " Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment From Belrator_PriceType ";
                }
				
				#region 餐饮专版
                else if (str == "QFBJII74" || str == "FoodTopV81" 
                    || str == "FoodTopV82" || str == "FoodTopV85"
                    || str == "FoodTopV94" || str == "SYLSV90"
                    || str == "FoodTop64")
                {
                    // FullName is replaced by xw_fieldconfig.displaycaption when a config row's
                    // fieldname equals it. For example, FullName 'A' and a config row ('A', 'B')
                    // give 'B', and no match keeps 'A'. If several config rows share the same
                    // fieldname, the price type appears once for each of them.
                    sql = "  Select p.PriceTypeID,p.PriceType, PriceName,p.Type,SaleOrBuy,case when g.fieldname is null then  FullName else g.displaycaption end FullName,Comment From Belrator_PriceType p left join xw_fieldconfig g on g.fieldname=p.FullName ";
                }
				#endregion
				else
                {
                    sql = " Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment From Belrator_PriceType;";
                }
            }
            // One copy runs for whichever query the branches chose, and all three write to
            // Belrator_PriceType.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PriceType", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            #region   已完成
            // DISTINCT drops only rows that match in all four columns. Two rows with the same
            // Etypeid and RightID but different xiwamaxtime are both copied.
            sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_BRight;";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_BRight", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }



            // Same DISTINCT pattern as Belrator_BRight. The E, P, K, A and S right tables all
            // share these four columns.
            sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_ERight;";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_ERight", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }


            // Same four-column DISTINCT copy, for product rights.
            sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_PRight;";
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PRight", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }



            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = "select BillNumberID,SignBeginDate,SignEndDate,SignWeeks,Loginname,Loginid,xiwamaxtime from Belrator_AutoSignSet;";
            // Auto sign settings are copied without DISTINCT or any filter.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_AutoSignSet", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_KRight;";
            // Same four-column DISTINCT copy as the other right tables.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_KRight", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }


            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_ARight;";
            // Same four-column DISTINCT copy as the other right tables.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_ARight", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }


            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_SRight;";
            // Same four-column DISTINCT copy. It is the last of the six right tables in this
            // group.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_SRight", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }



            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = " select distinct LoginId,PriceType,xiwamaxtime from Belrator_UserPriceLimit  ;";
            // DISTINCT over LoginId, PriceType and xiwamaxtime keeps one row for each exact
            // combination.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_UserPriceLimit", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = " select nub,classname,classtype,comment,deleted,isstop,xiwamaxtime from  Belrator_PtypeClass ";
            // Product classes are copied with deleted and stopped rows included.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PtypeClass", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }





            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = "  select nub,Ptypeid_,PtypeclassId,comment,deleted,xiwamaxtime from  Belrator_PtypeClass_Related  ";
            // Product class links are copied in full, with the deleted flag as a column.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PtypeClass_Related", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }

            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = "  select nub,LoginId,Ptypeid_,Createdate,xiwamaxtime from Belrator_PtypeCollection ";
            // Product collections for each LoginId are copied whole.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_PtypeCollection", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            #endregion

            #region 经纬度
            //将服务器中指定SQL语句表数据复制到新建的SQLite数据库表中
            sql = " select btypeid,Longitude,Latitude,xiwamaxtime from  Belrator_Latitude ";
            // Coordinates for each btypeid are copied whole. For FZ editions this is the last copy
            // before the method returns true.
            flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_Latitude", connectstr, EditionName);
            if (flag == false)
            {
                return false;
            }
            #endregion

            #region 折扣表（金蝶K3)
            // This is the reverse of the earlier FZ test: only editions whose name lacks "FZ" copy
            // the five dealer tables below.
            if (!EditionName.Contains("FZ"))
            {
                // Uses the same filter as the Belrator_User query. loginuserid and loginusername
                // are renamed ETypeID_ and EFullName for the local table.
                sql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser Where  IsStop ='0' and deleted='0' and SysType<>'8'";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersUser", connectstr, EditionName);
                if (flag == false)
                {
                    return false;
                }


                // Dealer right tables use the same four-column DISTINCT as the user right tables.
                sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersPRight;";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersPRight", connectstr, EditionName);
                if (flag == false)
                {
                    return false;
                }

                // Same DISTINCT copy, for dealer A rights.
                sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersARight;";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersARight", connectstr, EditionName);
                if (flag == false)
                {
                    return false;
                }


                // Same DISTINCT copy, for dealer S rights.
                sql = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersSRight;";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersSRight", connectstr, EditionName);
                if (flag == false)
                {
                    return false;
                }

                // Dealer system data carries the same empty image column as Belrator_Sysdata, but
                // it gets no registration rewrite.
                sql = " Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,TypeImage,'' image From Belrator_DealersSysdata";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersSysdata", connectstr, EditionName);
                if (flag == false)
                {
                    return false;
                }

                // Dealer user limits have the same column list as Belrator_UserLimit.
                sql = " Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From Belrator_DealersUserLimit;";
                flag = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql, "Belrator_DealersUserLimit", connectstr, EditionName);
                if (flag == false)
                {
                    return false;
                }

            }
            #endregion

            // This point is reached only when every copy that ran returned true. An error in the
            // trigger step does not change the result.
            return true;
        }
        #endregion
    }
}
