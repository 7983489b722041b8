using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Stock, balance and sales reports of the phone: the edition builds each report and the
    /// paged ones are cut to the page CountNub asks for.
    /// </summary>
    public class GetStockReport
    {
        public DataTable GetList(string EditionName, string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int Count, string LoginID, string CountNub, int NotZreo)
        {
            return DbQuery.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockReport(DbName, SortID, KTypeID_, PTypeID_, STypeID_, Count, LoginID, NotZreo), CountNub);
        }

        public DataTable GetStockARTotalReport(string EditionName, string DbName, string STypeID_, string KTypeID_, string LoginID)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockARTotalReport(DbName, STypeID_, KTypeID_, LoginID);
        }

        public DataTable GetSaleTotalReport(string EditionName, string DbName, string STypeID_, string BeginDate, string EndDate)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetSaleTotalReport(DbName, STypeID_, BeginDate, EndDate);
        }

        public DataTable GetLinearList(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, int Count, string CountNub, string LoginID, string DbName, int NotZreo)
        {
            return DbQuery.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetLinearList(EditionName, SortID, KTypeID_, PTypeID_, STypeID_, Count, LoginID, DbName, NotZreo), CountNub);
        }

        /// <summary>
        /// The edition reads the user's warehouse rights itself, so no KNum is passed on.
        /// </summary>
        public DataTable GetStockAreaReport(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string CountNub, string LoginID, string DbName, string CargoID, string ColorID, string SizeID)
        {
            return DbQuery.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockAreaReport(DbName, SortID, KTypeID_, PTypeID_, STypeID_, "", LoginID, CargoID, ColorID, SizeID), CountNub);
        }
    }
}
