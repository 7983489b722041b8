using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Dealers' receivable and payable balances (AndroidWebSevice GetDealersBTypeAPTotal*).
    /// </summary>
    public class GetBTypeAPTotalReport
    {
        /// <summary>
        /// One page of balances; GysorKh is 5 when one BTypeID_ is asked for, else 0.
        /// </summary>
        public DataTable DealersGetList(string DbName, string EditionName, string STypeID_, string BTypeID_, int GysorKh, string CountNub, string LoginID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetDealersBTypeAPTotalReport(DbName, STypeID_, BTypeID_, GysorKh, LoginID), CountNub);
        }

        /// <summary>
        /// One page of the balances laid out as a linear report.
        /// </summary>
        public DataTable DealersGetLineList(string DbName, string EditionName, string STypeID_, string BTypeID_, int GysorKh, string CountNub, string LoginID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetDealersBTypeAPTotalLinearReport(DbName, STypeID_, BTypeID_, GysorKh, LoginID), CountNub);
        }
    }
}
