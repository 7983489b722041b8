using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// New VIP cards from the phone, written by the edition.
    /// </summary>
    public class InsertVipCardBLL
    {
        public string InsertVipCard(string DbName, string EditionName, Model.InsertVip getJson)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).InsertVipCard(DbName, getJson);
        }
    }
}
