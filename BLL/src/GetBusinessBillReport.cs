using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Business course, second part: a bill's header.
    /// </summary>
    public class GetBusinessBillReport
    {
        /// <summary>
        /// The header is returned unpaged, exactly as the edition builds it. There is no UsedType,
        /// unlike the lines in the third part.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return phoneinterfaceversion.GetBusinessBillReport(DbName, SortID, IsBusiness, BillTypeID, BillNumberID);
        }
    }
}
