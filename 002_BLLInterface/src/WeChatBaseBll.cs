using System;
using System.Data;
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
    }
}
