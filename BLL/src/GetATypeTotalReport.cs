using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Cash and bank balances (GetInfoList.GetATypeTotalReport / GetATypeDetailTotalReport).
    /// </summary>
    public class GetATypeTotalReport
    {
        /// <summary>
        /// One page of the balance list; isAccessory is the ANum flag the edition reads.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string STypeID_, string ATypeID_, string CountNub, string isAccessory, string LoginID, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetATypeTotalReport(DbName, SortID, STypeID_, ATypeID_, isAccessory, LoginID), CountNub);
        }

        /// <summary>
        /// One page of an account's detail lines (Table0) with the edition's totals (Table1).
        /// </summary>
        public DataSet GetDetailList(string EditionName, string BeginDate, string CountNub, string EndDate, string STypeID_, string ATypeID_, string isAccessory, string LoginID, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dtTotal = new DataTable();
            DataTable dt = PageData.Page(phoneinterfaceversion.GetATypeTotalDetailList(DbName, BeginDate, EndDate, STypeID_, ATypeID_, LoginID, ref dtTotal), CountNub);
            return DbQuery.Set(dt, dtTotal);
        }
    }
}
