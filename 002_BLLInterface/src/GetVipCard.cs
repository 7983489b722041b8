using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// VIP cards found by the edition, one page at a time.
    /// </summary>
    public class GetVipCard
    {
        public DataTable GetList(string DbName, string EditionName, string VipCardCode, string VipCardName, string VipCardPhone, string BeginDate, string EndDate, string STypeID_, string CardType, string CardZT, string CountNub)
        {
            return DbQuery.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetVipCard(DbName, VipCardCode, VipCardName, VipCardPhone, BeginDate, EndDate, STypeID_, CardType, CardZT), CountNub);
        }
    }
}
