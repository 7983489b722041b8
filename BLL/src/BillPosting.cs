using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Checks made before a submitted bill is posted; the edition answers both.
    /// </summary>
    public class BillPosting
    {
        public bool IfEXistsBillcode(string DbName, string EditionName, string BillNumberID, string BillTypeID)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).IfEXistsBillcode(DbName, BillNumberID, BillTypeID);
        }

        public bool ifDataTrue(string DbName, string EditionName, string BillNumberID, string BillTypeID)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).ifDataTrue(DbName, BillNumberID, BillTypeID);
        }
    }
}
