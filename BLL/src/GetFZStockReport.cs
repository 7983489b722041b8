using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Clothing stock spread over the warehouses, built by the edition.
    /// </summary>
    public class GetFZStockReport
    {
        /// <summary>
        /// Table0: stock of each product (class, when ChakanType widens the id by that many
        /// characters); Table1: its quantity in each warehouse; Table2: the warehouses that hold
        /// stock. CountNub is the page of Table0.
        /// </summary>
        public DataSet GetFZStockAreaReportList(string EditionName, string DbName, string LoginID, string STypeID_, string KTypeID_, string PTypeID_, int CountNub, int ChakanType)
        {
            DataTable kdt = new DataTable();
            DataTable dts = new DataTable();
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetFZStockAreaReportList(DbName, LoginID, STypeID_, KTypeID_, PTypeID_, ChakanType, ref kdt, ref dts);
            return DbQuery.Set(PageData.Page(dt, CountNub.ToString()), kdt, dts);
        }
    }
}
