using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Stock by colour and size, built by the edition, one page at a time.
    /// </summary>
    public class GetStockMXReport
    {
        public DataTable GetList(string EditionName, string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int Count, string CountNub, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockMXReport(DbName, KTypeID_, PTypeID_, ColorID, SizeID, Count, LoginID, PNum, KNum, NotZreo, STypeID_), CountNub);
        }
    }
}
