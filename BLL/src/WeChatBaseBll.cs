using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Basic records for the shop (WeChat) front end, one page each.
    /// </summary>
    public class WeChatBaseBll
    {
        public DataTable GetPtypeList(string DbName, string LoginID, string EditionName, string Parid, string UserCode, string FullName, string PY, string Stand, string Type, string CountNub)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Each list is fetched whole from the edition and paged here: page 1 gives 18 rows,
            // later pages 20. EditionName only picks the interface; the other arguments pass
            // through.
            return PageData.Page(phoneinterfaceversion.GetPtypeList(DbName, LoginID, Parid, UserCode, FullName, PY, Stand, Type), CountNub);
        }

        public DataTable GetStockList(string DbName, string LoginID, string EditionName, string Parid, string CountNub)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetStockList(DbName, LoginID, Parid), CountNub);
        }

        public DataTable GetCustomerWx(string DbName, string LoginID, string EditionName, string Parid, string UserCode, string FullName, string Tel, string PY, string CountNub)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetCustomerList(DbName, LoginID, Parid, UserCode, FullName, Tel, PY), CountNub);
        }

        public DataTable GetEmployeeList(string DbName, string LoginID, string EditionName, string Parid, string CountNub)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetEmployeeList(DbName, LoginID, Parid), CountNub);
        }

        public DataTable GetDepartmentList(string DbName, string LoginID, string EditionName, string Parid, string CountNub)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetDepartmentList(DbName, LoginID, Parid), CountNub);
        }

        public DataTable GetSTypeList(string DbName, string LoginID, string EditionName, string Parid, string CountNub)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetSTypeList(DbName, LoginID, Parid), CountNub);
        }

        /// <summary>
        /// Bill types from Belrator_BillName, narrowed by each of Billtype, Type and Typename that
        /// is given.
        /// </summary>
        public DataTable GetBillTypeList(string DbName, string LoginID, string EditionName, string Billtype, string Type, string Typename)
        {
            // Each filter reads (@X='' or col=@X), so an empty argument turns that filter off and
            // one statement serves every combination. A null is turned into "" first, so it turns
            // the filter off too.
            return DbQuery.Query(DbName, "Select SysID,BillType,BillTypeID,BillName,Type,TypeName,InOutType,Say,Comment From Belrator_BillName"
                + " where (@BillType='' or BillType=@BillType) and (@Type='' or Type=@Type) and (@TypeName='' or TypeName=@TypeName)",
                new SqlParameter("@BillType", Billtype ?? ""), new SqlParameter("@Type", Type ?? ""), new SqlParameter("@TypeName", Typename ?? ""));
        }

        /// <summary>
        /// The user bound to a WeChat account (Belrator_User.WechatID).
        /// </summary>
        public DataTable GetUserList(string EditionName, string DbName, string WechatID)
        {
            // Only users with IsStop and deleted both '0' are returned. A null WechatID is looked
            // up as "". Several rows come back if users share a WechatID.
            return DbQuery.Query(DbName, "Select STypeID_,LoginID,LoginName,TypeID_,SysType From Belrator_User Where IsStop='0' and deleted='0' and WechatID=@WechatID",
                new SqlParameter("@WechatID", WechatID ?? ""));
        }

        /// <summary>
        /// Sales per day from BeginDate to EndDate over all branches.
        /// </summary>
        public DataTable GetToDayReport(string EditionName, string DbName, string BeginDate, string EndDate)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Same report as TodayData.TodayyData, with "" standing for no branch filter.
            return phoneinterfaceversion.GetSaleTotalReport(DbName, "", BeginDate, EndDate);
        }

        /// <summary>
        /// Every report right of the check code YZM, of all limit types.
        /// </summary>
        public object GetALLListWeChat(string EditionName, string DbName, string YZM)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // The "" argument is what gives every limit type.
            return phoneinterfaceversion.GetListWeChat(DbName, "", YZM);
        }
    }
}
