using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Customer stock bills (bill type 520), kept in belrator_cusstock, and the checks a changed
    /// bill's original must pass, which the edition answers.
    /// </summary>
    public class belrator_cusstock
    {
        public int Add(string DbName, Model.Belrator_BillIndex obj)
        {
            return DbQuery.Insert(DbName, "belrator_cusstock", obj);
        }

        public bool Exists(string DbName, string acctbillID)
        {
            return DbQuery.Exists(DbName, "select top 1 BillNumberID from belrator_cusstock where BillNumberID=@BillNumberID", DbQuery.Param("@BillNumberID", acctbillID));
        }

        public string gETsTATE(string DbName, string acctbillID)
        {
            DataTable dt = DbQuery.Query(DbName, "select top 1 State from belrator_cusstock where BillNumberID=@BillNumberID order by Num desc", DbQuery.Param("@BillNumberID", acctbillID));
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString().Trim() : "";
        }

        /// <summary>
        /// True while the original bill is still among the drafts.
        /// </summary>
        public bool ifztExists(string DbName, string EditionName, string BillTypeID, string OrderCode)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).ifztExists(DbName, BillTypeID, OrderCode);
        }

        public bool ifusedExists(string DbName, string EditionName, string BillTypeID, string OrderCode)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).ifusedExists(DbName, BillTypeID, OrderCode);
        }

        public bool ifoverExists(string DbName, string EditionName, string BillTypeID, string OrderCode)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).ifoverExists(DbName, BillTypeID, OrderCode);
        }
    }
}
