using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Sales by customer (GetInfoList.GetBTypeSaleReport).
    /// </summary>
    public class GetBTypeSaleReport
    {
        /// <summary>
        /// One page of the report; PNum, BNum and ENum are the permission flags the edition
        /// reloads from Employee.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, int radAccessory_, string CountNub, string LoginID, string PNum, string BNum, string DTypeID_, string ENum, string DbName, int NotZreo)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetBTypeSaleReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, radAccessory_, LoginID, PNum, BNum, DTypeID_, ENum, NotZreo), CountNub);
        }
    }
}
