using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Map sign-in and sign-out (Belrator_Signing: one row per sign-in, EndTime and BetweenTime
    /// set when the employee signs out) and the daily count of sign-ins (Belrator_SignCount,
    /// the count in obligate). Times are text "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public class Belrator_Signing
    {
        /// <summary>
        /// Latest record of the employee on the day of ws.Time.
        /// </summary>
        private static DataTable Last(string DbName, Model.Belrator_Signing ws, string condition)
        {
            return DbQuery.Query(DbName, "select top 1 * from Belrator_Signing where EmployeeID=@EmployeeID and substring([Time],1,10)=@Day" + condition + " order by [Time] desc",
                DbQuery.Param("@EmployeeID", ws.EmployeeID), DbQuery.Param("@Day", Day(ws.Time)));
        }

        private static string Day(string time)
        {
            return time == null || time.Length < 10 ? time : time.Substring(0, 10);
        }

        public bool TodayExists(string EditionName, string DbName, Model.Belrator_Signing ws)
        {
            return Last(DbName, ws, "").Rows.Count > 0;
        }

        public bool TodayendtimeExists(string EditionName, string DbName, Model.Belrator_Signing ws)
        {
            return Last(DbName, ws, " and isnull(EndTime,'')<>''").Rows.Count > 0;
        }

        /// <summary>
        /// { distance from the day's last point to this one, the day's distance so far }, in km.
        /// </summary>
        public string[] GetDstance(string EditionName, string DbName, Model.Belrator_Signing ws)
        {
            DataTable dt = Last(DbName, ws, "");
            double dayMileage;
            double.TryParse(dt.Rows[0]["DayMileage"].ToString(), out dayMileage);
            double mileage = Distance(dt.Rows[0]["latitude"].ToString(), dt.Rows[0]["longitude"].ToString(), ws.latitude, ws.longitude);
            return new string[] { mileage.ToString("0.00"), (dayMileage + mileage).ToString("0.00") };
        }

        /// <summary>
        /// Great-circle distance in km; a point that is not a number counts as no move.
        /// </summary>
        public static double Distance(string lat1, string lng1, string lat2, string lng2)
        {
            double a1, o1, a2, o2;
            if (!double.TryParse(lat1, out a1) || !double.TryParse(lng1, out o1) || !double.TryParse(lat2, out a2) || !double.TryParse(lng2, out o2))
            {
                return 0;
            }
            double r = Math.PI / 180;
            double h = Math.Pow(Math.Sin((a2 - a1) * r / 2), 2) + Math.Cos(a1 * r) * Math.Cos(a2 * r) * Math.Pow(Math.Sin((o2 - o1) * r / 2), 2);
            return 2 * 6371.004 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        /// <summary>
        /// Minutes between two times, "0" when either is not a time.
        /// </summary>
        public static string Minutes(string from, string to)
        {
            DateTime a, b;
            if (!DateTime.TryParse(from, out a) || !DateTime.TryParse(to, out b))
            {
                return "0";
            }
            return ((int)(b - a).TotalMinutes).ToString();
        }

        /// <summary>
        /// Time spent on the road: minutes since the day's last sign-out.
        /// </summary>
        public string GetLoadTime(string EditionName, string DbName, Model.Belrator_Signing ws)
        {
            return Minutes(Last(DbName, ws, " and isnull(EndTime,'')<>''").Rows[0]["EndTime"].ToString(), ws.Time);
        }

        /// <summary>
        /// Time spent at the customer: minutes since the day's last sign-in.
        /// </summary>
        public string GetBetweenTime(string EditionName, string DbName, Model.Belrator_Signing ws)
        {
            return Minutes(Last(DbName, ws, "").Rows[0]["Time"].ToString(), ws.Time);
        }

        public int BelratorSigningAdd(string EditionName, string DbName, Model.Belrator_Signing ws)
        {
            return DbQuery.Insert(DbName, "Belrator_Signing", ws);
        }

        /// <summary>
        /// Signs out: closes the employee's latest open sign-in at the customer.
        /// </summary>
        public bool AddBtypeSign(string EditionName, string DbName, string LoginID, string BTypeID_, string BetweenTime, string Address)
        {
            string sql = "update Belrator_Signing set EndTime=@EndTime,BetweenTime=@BetweenTime,LeaveAddress=@Address where [Time]=(select max([Time]) from Belrator_Signing where EmployeeID=@EmployeeID and BtypeID=@BtypeID and isnull(EndTime,'')='') and EmployeeID=@EmployeeID and BtypeID=@BtypeID";
            SqlParameter[] parameters = {
                DbQuery.Param("@EndTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                DbQuery.Param("@BetweenTime", BetweenTime),
                DbQuery.Param("@Address", Address),
                DbQuery.Param("@EmployeeID", LoginID),
                DbQuery.Param("@BtypeID", BTypeID_)
            };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters) > 0;
        }

        public bool BelratorSignCountExists(string EditionName, string DbName, Model.Other.Belrator_SignCount wsc)
        {
            return DbQuery.Exists(DbName, "select top 1 EmployeeID from Belrator_SignCount where EmployeeID=@EmployeeID and [Time]=@Time", DbQuery.Param("@EmployeeID", wsc.EmployeeID), DbQuery.Param("@Time", wsc.Time));
        }

        public int Belrator_SignCountAdd(string EditionName, string DbName, Model.Other.Belrator_SignCount wsc)
        {
            return DbQuery.Insert(DbName, "Belrator_SignCount", wsc);
        }

        /// <summary>
        /// Largest value of the column field (a column of Belrator_SignCount) for the employee and
        /// day; 0 when there is none.
        /// </summary>
        public int GetMaxId(string EditionName, string DbName, string EmployeeID, string Time, string field)
        {
            DataTable dt = DbQuery.Query(DbName, "select max(cast([" + field.Replace("]", "]]") + "] as int)) from Belrator_SignCount where EmployeeID=@EmployeeID and [Time]=@Time", DbQuery.Param("@EmployeeID", EmployeeID), DbQuery.Param("@Time", Time));
            int max;
            return dt.Rows.Count > 0 && int.TryParse(dt.Rows[0][0].ToString(), out max) ? max : 0;
        }

        public bool BelratorSignCountUpdate(string EditionName, string DbName, string EmployeeID, string Time, string recordes)
        {
            SqlParameter[] parameters = { DbQuery.Param("@obligate", recordes), DbQuery.Param("@EmployeeID", EmployeeID), DbQuery.Param("@Time", Time) };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("update Belrator_SignCount set obligate=@obligate where EmployeeID=@EmployeeID and [Time]=@Time", parameters) > 0;
        }

        /// <summary>
        /// Sign records matching StateSQl, a condition the caller builds with its values escaped.
        /// </summary>
        public DataTable BelratorSigningGetList(string EditionName, string DbName, string StateSQl)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("select * from Belrator_Signing where " + StateSQl + " order by EmployeeID,[Time]").Tables[0];
        }

        public DataTable GetListBySignType(string EditionName, string DbName, string StateSQl, string SignType)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetListBySignType(DbName, StateSQl, SignType).Tables[0];
        }
        /// <summary>
        /// Totals of the employee UserID (LoginID when blank) from BeginDate to EndDate: minutes at
        /// customers (BetweenTime), minutes on the road (LoadTime) and kilometres (Mileage).
        /// </summary>
        public DataTable GetSignTotalDatadal(string DbName, string EditionName, string BeginDate, string EndDate, string LoginID, string UserID)
        {
            string sql = "select cast(sum(cast(isnull(nullif(BetweenTime,''),'0') as decimal(18,2))) as int) SumBetweenTime,"
                + "cast(sum(cast(isnull(nullif(LoadTime,''),'0') as decimal(18,2))) as int) SumLoadTime,"
                + "cast(sum(cast(isnull(nullif(Mileage,''),'0') as decimal(18,2))) as decimal(18,2)) SumMileage"
                + " from Belrator_Signing where EmployeeID=@EmployeeID and substring([Time],1,10)>=@BeginDate and substring([Time],1,10)<=@EndDate";
            return DbQuery.Query(DbName, sql, DbQuery.Param("@EmployeeID", string.IsNullOrEmpty(UserID) ? LoginID : UserID),
                DbQuery.Param("@BeginDate", BeginDate), DbQuery.Param("@EndDate", EndDate));
        }
    }
}
