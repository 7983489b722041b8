using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Price history of a product for a customer, built by the edition, one page at a time.
    /// </summary>
    public class GetPriceTrack
    {
        public DataTable GetPriceTrackOnLine(string DbName, string EditionName, string PTypeID_, string BTypeID_, string STypeID_, string CountNub)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetPriceTrackOnLine(DbName, PTypeID_, BTypeID_, STypeID_), CountNub);
        }
    }
}
