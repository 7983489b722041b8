using System.Text;

namespace DBUtility.PhoneInterface
{
    public static partial class DbTable
    {
        /// <summary>
        /// The tables of the phone's offline package with the columns their fills write
        /// (SQLServerReadToSQLite_Public and the editions' Belrator_PriceType_BasicInfoData_FillSqlite).
        /// A table takes the columns of every edition's query, since the FZNet editions name the
        /// update number XiWaMaxNumber where the FZSIIV ones say IxveRixMaxNumber.
        /// </summary>
        private static readonly string[] PackageTables = {
            "Belrator_PMSmain:PMID,UserCode,PMName,Qty,SizeId,name,BarCode",
            "Belrator_PricePriority:Num,PriceKey,PriceName,Sort,Comment",
            "Belrator_CusPtypeAlarmSetting:Nub,BillNumberID,Btypeid,deleted,isstop,obligate",
            "Belrator_CusPtypeAlarmSetting_list:Nub,BillNumberID,Ptypeid,unitid,unitname,Max,min,deleted,isstop,obligate",
            "Belrator_UserRight:Num,LoginID,RightID,xiwamaxtime",
            "Belrator_userkaoqindate:Num,KaoqinDate,Xiwamaxtime,Type",
            "Belrator_userkaoqindata:Num,Kaoqinloginid,Xiwamaxtime,Kaoqinname",
            "belrator_userkaoqinset:Num,KaoqinWeeks,KaoqinEndTime,KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2,Kaoqincompanyaddress,Kaoqincompanylat,Kaoqinrange,IfPhoto,Xiwamaxtime,KaoqinBeginTime",
            "Belrator_Sysdata:SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,TypeImage,image",
            "Belrator_CustomerSetType:TypeId_,fullname,TypeImage,comment,deleted,obligate1,xiwamaxtime",
            "Belrator_BtypeLode:num,UserCode,FullName,Comment,ETypeId,obligate1,obligate2,obligate3,obligate4,obligate5,obligate6,Date,xiwamaxtime",
            "Belrator_BtypeCusLode:Num,Btypeid,Lodeid,loginid,MonSignNum,xiwamaxtime",
            "Belrator_WorkBenchBill:Num,Sort,BillName,FullName,isHide,Comment",
            "Belrator_CustomerUnionType:BTypeid,TypeID,comment,obligate1,xiwamaxtime",
            "Belrator_IndustryType:nub,typename,deleted,isstop",
            "Belrator_Seal:nub,ImagesAddress,image",
            "Belrator_MyCustomerCommunicate:nub,LoginID,CustomName,tel,Content,Person,Date",
            "Belrator_MyCustomerNetwork:nub,billnumberid,loginid,loginname,customid,Person,customname,Typeid,tel,address,longitude,latitude,deleted,isstop",
            "Belrator_PromoRule:Nub,BillNumberID,billcode,PromoName,PromoType,Loginid,CreateDate,StartDate,EndDate,PromoDays,PromoDayDetail,StartTime,EndTime,PromoPtypeQty,Commet,deleted,isstop,xiwamaxtime",
            "Belrator_PromoRule_list:Nub,BillNumberID,PromoPrice,BuyCoditionQty,GiftId,GiftUsercode,GiftFullname,GiftQty,Commet,unitname,unitid,xiwamaxtime",
            "Belrator_PromoPtype:Nub,BillNumberID,unitid,unitname,price,PtypeID,qty,xiwamaxtime",
            "Belrator_PromoEtype:Nub,BillNumberID,EtypeID,xiwamaxtime,type",
            "Belrator_PromoStock:Nub,BillNumberID,KtypeID,xiwamaxtime,type",
            "Belrator_PromoBtype:Nub,BillNumberID,BtypeID,xiwamaxtime,type",
            "Belrator_SignType:num,typeid,typeusercode,typename,comment,deleted,isstop",
            "Belrator_Attendance:nub,EmployeeID,EmployeeName,DepartmentID,DepartmentName,SignType,Time,EndTime,longitude,latitude,Address,Comment",
            "Belrator_Servers:SysID,FullName,SqlServer,SqlUser,SqlPwd,SqlDbs,Comment",
            "Belrator_ImageType:Num,TypelId,Typeusercode,Typename,COMMENT,deleted,isstop",
            "Belrator_HttpBillindex:num,BillId,Billhttpname,BTypeid,BillDate,BillArriveDate,Etypeid,comment,deleted,isstop,xiwamaxtime",
            "Belrator_HttpBillindex_list:Num,BillId,PTypeid,httpprice,httpqty,comment,deleted,isstop,xiwamaxtime",
            "Belrator_PDAConfig:Num,PdaRegID,PdaName,CfgType,CfgName,CfgValue,Deleted,Comment",
            "Belrator_EmBaiCusPlan:num,BillId,ETypeid,Name,ETypeName,BillDate,comment,deleted,isstop,xiwamaxtime",
            "Belrator_EmBaiCusPlan_list:num,BillId,Customerid,CustomerName,comment,deleted,isstop,image,xiwamaxtime",
            "Belrator_BasicInfoType:Num,Type,BasicInfoType,BasicInfoTable,BasicInfoName,EditionName,Comment",
            "Belrator_ItemType:Num,SysType,Type,TypeName,ItemName,Deleted,Comment",
            "Belrator_User:num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysID,IsStop,LoginSet,Deleted,xiwamaxtime,BindingPnoneMode",
            "Belrator_LimitType:Num,Sort,SortName,LimitType,LimitName,IsUsed,Comment",
            "Belrator_UserLimit:Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime",
            "Belrator_BillName:SysID,BillType,BillTypeID,BillName,Type,TypeName,InOutType,Say,Comment",
            "Belrator_Units:UnitID_,UserCode,FullName,Comment,xiwamaxtime",
            "Belrator_PriceType:PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment,isDiscount",
            "Belrator_BRight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_ERight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_PRight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_AutoSignSet:BillNumberID,SignBeginDate,SignEndDate,SignWeeks,Loginname,Loginid,xiwamaxtime",
            "Belrator_KRight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_ARight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_SRight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_UserPriceLimit:LoginId,PriceType,xiwamaxtime",
            "Belrator_PtypeClass:nub,classname,classtype,comment,deleted,isstop,xiwamaxtime",
            "Belrator_PtypeClass_Related:nub,Ptypeid_,PtypeclassId,comment,deleted,xiwamaxtime",
            "Belrator_PtypeCollection:nub,LoginId,Ptypeid_,Createdate,xiwamaxtime",
            "Belrator_Latitude:btypeid,Longitude,Latitude,xiwamaxtime",
            "Belrator_DealersUser:num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,BTypePriceType,ETypeID_,EFullName",
            "Belrator_DealersPRight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_DealersARight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_DealersSRight:Etypeid,RightID,RState,xiwamaxtime",
            "Belrator_DealersSysdata:SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,TypeImage,image",
            "Belrator_DealersUserLimit:Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime",
            "AType:STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,Type,IxveRixMaxNumber",
            "FeiYong:STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,IxveRixMaxNumber",
            "PType:TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,Unit1,UseLifeDay,PerMitNo,ColorIdList,SizeIdList,Preprice1,Preprice2,Preprice3,RetailPrice,BuyPrice,MinSalePrice,Comment,Imagestr,RowIndex,IssueDate,XiWaMaxNumber,Vendor,HaveStandard,NoStandard,SizeGroupid,ColorGroupid,BTypeID_,BarPlan,IxveRixMaxNumber",
            "SIZE:SizeID,SizeName,BarCode,SysRow,Comment,XiWaMaxNumber,tag,IxveRixMaxNumber",
            "sizegroup:sizegroupid,name,remark,XiWaMaxNumber,tag,IxveRixMaxNumber",
            "SizeGroupRelation:sizegroupid,sizeid,rec",
            "Color:ColorID,ColorName,BarCode,SysRow,Comment,XiWaMaxNumber,tag,IxveRixMaxNumber",
            "PTypeBarCode:PTypeID_,FullBarCode,ColorID,ColorName,UnitID_,ColorBar,SizeID,SizeName,SizeBar,SysRow,Comment",
            "BType:STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Area,Tel,Person,MoPhone,PostCode,TaxNumber,BankAccount,BankName,Fax,Email,NamePy,PriceType,Comment,ARTotal,APTotal,ArApDate,IsClient,ZT,ROWINDEX,Address,XiWaMaxNumber,ETypeID,DiscountType,ARLimit,IxveRixMaxNumber",
            "Employee:STypeID_,IsEmployee,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,Area,Birthday,NamePy,Comment,XiWaMaxNumber,RowIndex,IxveRixMaxNumber",
            "Stock:STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,RowIndex,BRANCHTYPE,IxveRixMaxNumber",
            "Department:STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,ROWINDEX,IxveRixMaxNumber",
            "GoodsStocks:KTypeID_,PTypeID_,Qty,Price,Total,ColorID,SizeID,GoodsNumber,ProduceDate,ValidDate,InOutFactoryDate,GoodsOrder,IsPrivateAdd",
            "PTypeUnit:PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice",
            "SType:BranchType,TypeID_,Type,TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,Person,Tel,MoPhone,NamePy,Comment,XiWaMaxNumber,IxveRixMaxNumber",
            "Belrator_VipCardType:VipTypeID,VipCardName,DisType,DisName,PriceType,PriceName,VipCardJF,Comment",
            "Belrator_VipCardInfo:VipCardID,VipCardNO,VipPerson,NamePy,BTypeID,VipTypeID,SexType,VipBirthday,VipTel,VipAddress,PostCode,VipIDCard,Distribute,CreateDate,EndDate,VipCardName,Comment,xiwamaxnumber",
        };

        /// <summary>
        /// 创建表 数据包: a new SQLite file at SqliteFileData with every table of PackageTables,
        /// all columns text with '' as default. False when the file or a table cannot be made.
        /// </summary>
        public static bool CreateSqliteDb(string SqliteFileData)
        {
            // If the file cannot be made, no table is attempted.
            if (!DbHelperSQLite.CreateFile(SqliteFileData))
                return false;
            // From here on the parameter holds the connection string, not the path. Anything that
            // needs the bare file path has to read it before this line, and CreateFile above is
            // the only step that sees the path.
            SqliteFileData = "Data Source=" + SqliteFileData;
            StringBuilder sb = new StringBuilder();
            foreach (string table in PackageTables)
            {
                // Each entry has the form "table:col,col,...", so parts[0] is the table name and
                // parts[1] the column list. An entry without ':' makes parts[1] throw, and a
                // second ':' cuts the column list at that point.
                string[] parts = table.Split(':');
                // The builder is shared across tables. Resetting Length keeps the previous table's
                // statement out of this one.
                sb.Length = 0;
                sb.Append(" CREATE TABLE " + parts[0] + "( ");
                // Columns are not deduplicated. SQLite compares column names without regard to
                // case, so two names in one entry that differ only in case would make CREATE TABLE
                // fail.
                foreach (string column in parts[1].Split(','))
                {
                    // Brackets quote each column name, so names such as Max, min, Date, Time or
                    // Type are accepted as they stand. SQLite gives a varchar column text affinity
                    // and does not enforce the 3000 length.
                    sb.Append(" [" + column + "] [varchar] (3000) default '' ,");
                }
                // Removes the comma after the last column. For columns a and b, the text "( [a]
                // ... default '' , [b] ... default '' ," loses its final comma before " );" is
                // appended.
                sb.Length = sb.Length - 1;
                sb.Append(" );");
                // A negative result stops at this table and returns false. Tables created for
                // earlier entries stay in the file. CREATE TABLE without IF NOT EXISTS fails on a
                // table that is already there.
                if (DbHelperSQLite.ExecuteLSql(sb.ToString(), SqliteFileData) < 0)
                    return false;
            }
            // Reached only after every entry of PackageTables produced its table.
            return true;
        }
    }
}
