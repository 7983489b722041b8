using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Sales by product and by warehouse (GetInfoList.GetPTypeSaleReport / GetStockSaleReport).
    /// </summary>
    public class GetPTypeSaleReport
    {
        /// <summary>
        /// One page of sales by product. The edition reloads the permission flags, so KNum is
        /// passed as ENum.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, int radAccessory_, string CountNub, string LoginID, string PNum, string BNum, string DTypeID_, string ENum, string DbName, int NotZreo, string GroupID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetPTypeSaleReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, radAccessory_, LoginID, PNum, BNum, DTypeID_, ENum, ENum, NotZreo, GroupID), CountNub);
        }

        /// <summary>
        /// One page of sales by warehouse.
        /// </summary>
        public DataTable GetStockList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, int radAccessory_, string CountNub, string LoginID, string PNum, string BNum, string DTypeID_, string ENum, string KNum, string DbName, int NotZreo)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetKTypeSaleReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, radAccessory_, LoginID, PNum, BNum, DTypeID_, ENum, KNum, NotZreo), CountNub);
        }
    }
}
