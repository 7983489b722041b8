// STAND-IN for the maker's phone registration service (not this project's code, and not rebuilt here):
// PhoneChecked and DelarsPhoneChecked register a phone with that service and hand its key to the app.
// The service cannot be had, so every registration is refused: Register answers no key ("").
namespace BLL.Interface
{
    public class NEWBelrator_Data
    {
        public string Register(string DbName, string IfUpdate, string PhoneNum, string PhoneType, string PhoneTel, string LoginID, string LoginName, string UsePeople)
        {
            return "";
        }
    }

    public class NEWBelrator_VirtualData
    {
        public string Register(string DbName, string IfUpdate, string PhoneNum, string PhoneType, string PhoneTel, string LoginID, string LoginName, string UsePeople, string PathName)
        {
            return "";
        }
    }

    public class Belrator_DealersRegister
    {
        public string Register(string DbName, string EditionName, string IfUpdate, string PhoneNum, string PhoneType, string PhoneTel, string LoginID, string LoginName, string UsePeople)
        {
            return "";
        }
    }
}
