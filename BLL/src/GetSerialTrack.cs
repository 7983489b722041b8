using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Serial numbers as the phone's bills carry them: Serial of Belrator_BillIndex_List, with
    /// the header in Belrator_BillIndex.
    /// </summary>
    public class GetSerialTrack
    {
        private const string Lines = "select h.BillNumberID,h.BillCode,h.BillTypeID,h.BillType,h.BillDate,h.BTypeID_,h.State,l.PTypeID_,l.PTypeName,l.KTypeID_,l.KTypeID2_,l.ColorName,l.SizeName,l.PDAQty,l.Serial"
            + " from Belrator_BillIndex_List l inner join Belrator_BillIndex h on h.BillNumberID=l.BillNumberID where isnull(l.Serial,'')<>''";

        /// <summary>
        /// The bill lines that carry exactly this serial, within the branch and warehouse when
        /// given.
        /// </summary>
        public DataTable GetSerial(string DbName, string EditionName, string STypeID_, string KTypeID_, string Serial)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@Serial", Serial) };
            string sql = Lines + " and l.Serial=@Serial" + DbQuery.Prefix("h.Stypeid", "@S", STypeID_, parameters) + DbQuery.Prefix("l.KTypeID_", "@K", KTypeID_, parameters) + " order by h.BillDate";
            return DbQuery.Query(DbName, sql, parameters.ToArray());
        }

        /// <summary>
        /// The history of a serial: every bill line that carries it, in date order.
        /// </summary>
        public DataTable GetSerialTrackOnLine(string DbName, string EditionName, string STypeID_, string PTypeSerial)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@Serial", PTypeSerial) };
            string sql = Lines + " and l.Serial=@Serial" + DbQuery.Prefix("h.Stypeid", "@S", STypeID_, parameters) + " order by h.BillDate,h.BillNumberID";
            return DbQuery.Query(DbName, sql, parameters.ToArray());
        }

        /// <summary>
        /// The serials of the product in the warehouse, each with the latest bill line that
        /// carries it there.
        /// </summary>
        public DataTable GetSerialStock(string DbName, string EditionName, string STypeID_, string KTypeID_, string PTypeID_)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string where = DbQuery.Prefix("h.Stypeid", "@S", STypeID_, parameters) + DbQuery.Prefix("l.KTypeID_", "@K", KTypeID_, parameters) + DbQuery.Prefix("l.PTypeID_", "@P", PTypeID_, parameters);
            string sql = "select * from (" + Lines.Replace("select ", "select row_number() over(partition by l.Serial order by h.BillDate desc,h.BillNumberID desc) RowNo,") + where
                + ") t where RowNo=1 order by PTypeID_,Serial";
            return DbQuery.Query(DbName, sql, parameters.ToArray());
        }

        /// <summary>
        /// The serials on one bill, of one product when PTypeID_ is given. The stored lines serve
        /// drafts and bills already handled alike, so IsBusiness does not narrow them.
        /// </summary>
        public DataTable GetSerialBill(string DbName, string EditionName, string STypeID_, string BillNumberId, string BillType, string IsBusiness, string PTypeID_)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { DbQuery.Param("@BillNumberID", BillNumberId) };
            string sql = Lines + " and h.BillNumberID=@BillNumberID";
            if (!string.IsNullOrEmpty(BillType))
            {
                sql += " and h.BillTypeID=@BillTypeID";
                parameters.Add(DbQuery.Param("@BillTypeID", BillType));
            }
            sql += DbQuery.Prefix("l.PTypeID_", "@P", PTypeID_, parameters) + " order by l.PTypeID_,l.Serial";
            return DbQuery.Query(DbName, sql, parameters.ToArray());
        }
    }
}
