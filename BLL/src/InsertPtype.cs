using System;
using DBUtility.PhoneInterface;
using Newtonsoft.Json;

namespace BLL.Interface
{
    /// <summary>
    /// New and changed products. The edition is the EditionName inside BelratorValue.
    /// </summary>
    public class InsertPtype
    {
        public string GetList(string DBname, string BelratorValue)
        {
            // The JSON is read here only for EditionName; the edition gets the raw BelratorValue
            // and parses it itself. Malformed JSON throws, and the text "null" gives a null object
            // whose EditionName read throws.
            Model.JsonClass.InsertP insertP = (Model.JsonClass.InsertP)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.InsertP));
            return PhoneInterfaceManger.getPhoneInterfaceVersion(insertP.EditionName).InsertPtype(DBname, BelratorValue);
        }

        public string UpdatePtype(string DBname, string BelratorValue)
        {
            // This uses its own model type only to find EditionName.
            Model.JsonClass.UpdateP P = (Model.JsonClass.UpdateP)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdateP));
            return PhoneInterfaceManger.getPhoneInterfaceVersion(P.EditionName).UpdatePtype(DBname, BelratorValue);
        }

        public string UpdatePtypeFZ(string DBname, string BelratorValue)
        {
            // This is the clothing variant: UpdatePFZ is read only for EditionName.
            Model.JsonClass.UpdatePFZ P = (Model.JsonClass.UpdatePFZ)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdatePFZ));
            return PhoneInterfaceManger.getPhoneInterfaceVersion(P.EditionName).UpdatePtypeFZ(DBname, BelratorValue);
        }
    }
}
