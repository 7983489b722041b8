using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Visit plans.
    /// </summary>
    public class Belrator_EmBaiCusPlann
    {
        /// <summary>
        /// ZT "1": planned customers visited on BeginDate; "2": planned customers missed on
        /// BeginDate; otherwise visits from BeginDate to EndDate outside any plan.
        /// </summary>
        public DataTable JsonGetXuBaifang(string DbName, string EditionName, string ZT, string LoginID, string BeginDate, string EndDate)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            if (ZT == "1")
            {
                return phoneinterfaceversion.GetXuyifang(LoginID, BeginDate, DbName);
            }
            if (ZT == "2")
            {
                return phoneinterfaceversion.GetWeifang(LoginID, BeginDate, DbName);
            }
            return phoneinterfaceversion.JsonGetGuihua(DbName, LoginID, BeginDate, EndDate);
        }
    }
}
