using System;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Business itinerary: the sign-ins at customers (Belrator_Signing with a BtypeID).
    /// </summary>
    public class GetBtypeSignDataBLL
    {
        /// <summary>
        /// One page of the sign-ins from BeginDate to EndDate (by the day of Time), of salesperson
        /// EtypeID_ and customer BTypeID_ when given, by salesperson and time.
        /// </summary>
        public DataTable GetTableByData(string DbName, string EditionName, string BeginDate, string EndDate, string EtypeID_, string BTypeID_, string CountNub, string LoginID)
        {
            string sql = "select s.BtypeID Btypeid,c.FullName FullName,s.EmployeeID,s.EmployeeName,s.DepartmentID,s.DepartmentName,s.Time,isnull(s.EndTime,'') EndTime,"
                + "s.longitude,s.latitude,s.Address,s.LeaveAddress,s.Mileage,s.DayMileage,s.BetweenTime,s.LoadTime,s.Comment"
                + " from Belrator_Signing s left join btype c on c.typeid=s.BtypeID"
                + " where s.BtypeID!='' and SUBSTRING(s.Time,1,10)>=@BeginDate and SUBSTRING(s.Time,1,10)<=@EndDate"
                + " and (@EtypeID='' or s.EmployeeID=@EtypeID) and (@BTypeID='' or s.BtypeID=@BTypeID) order by s.EmployeeID,s.Time";
            return PageData.Page(DbQuery.Query(DbName, sql,
                new SqlParameter("@BeginDate", BeginDate ?? ""),
                new SqlParameter("@EndDate", EndDate ?? ""),
                new SqlParameter("@EtypeID", EtypeID_ ?? ""),
                new SqlParameter("@BTypeID", BTypeID_ ?? "")), CountNub);
        }
    }
}
