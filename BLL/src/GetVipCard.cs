using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// VIP cards, their holders' birthdays, consumption and top-ups, found by the edition one page
    /// at a time, and top-ups made through it.
    /// </summary>
    public class GetVipCard
    {
        public DataTable GetList(string DbName, string EditionName, string VipCardCode, string VipCardName, string VipCardPhone, string BeginDate, string EndDate, string STypeID_, string CardType, string CardZT, string CountNub)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetVipCard(DbName, VipCardCode, VipCardName, VipCardPhone, BeginDate, EndDate, STypeID_, CardType, CardZT), CountNub);
        }
        /// <summary>
        /// Cards whose holder's birthday ("MM-dd") lies between BeginDate and EndDate.
        /// </summary>
        public DataTable GetVipCardBirthday(string DbName, string EditionName, string STypeID_, string BeginDate, string EndDate, string CountNub)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetVipCardBirthday(DbName, STypeID_, BeginDate, EndDate), CountNub);
        }

        public DataTable GetVipCardConsumption(string DbName, string EditionName, string CardNO, string LoginId, string StartDate, string EndDate, string CardType, string VipCardName, string VipCardPhone, string CountNub)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetVipCardConsumption(DbName, CardNO, LoginId, StartDate, EndDate, CardType, VipCardName, VipCardPhone), CountNub);
        }

        public DataTable GetVipCardRecharge(string DbName, string EditionName, string CardNO, string LoginId, string StartDate, string EndDate, string CountNub)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetVipCardRecharge(DbName, CardNO, LoginId, StartDate, EndDate), CountNub);
        }

        /// <summary>
        /// Tops up the card; the edition answers "true" once the recharge bill is made.
        /// </summary>
        public string VipCardRecharge(string DbName, string EditionName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).VipCardRecharge(DbName, CardNO, ETypeID_, STypeID_, PayAtypeID_, PayMoney, Preferential, Comment, LoginID, BillCode);
        }
    }
}
