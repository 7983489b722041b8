using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Sales ranking of the current month, one row per day (the edition's GetSaleInfo; Cmode
    /// names the figures, ETypeID_ narrows to one salesperson).
    /// </summary>
    public class GetSaleInfo
    {
        public DataTable GetMonthSaleInfo(string DbName, string EditionName, string STypeID_, string Cmode, string ETypeID_)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return phoneinterfaceversion.GetSaleInfo(DbName, STypeID_, Cmode, ETypeID_);
        }

        /// <summary>
        /// Today's row of the month (column Date).
        /// </summary>
        public DataTable GetTodaySaleInfo(string DbName, string EditionName, string STypeID_, string Cmode, string ETypeID_)
        {
            return Today(GetMonthSaleInfo(DbName, EditionName, STypeID_, Cmode, ETypeID_));
        }

        private static DataTable Today(DataTable month)
        {
            DataTable dt = month.Clone();
            foreach (DataRow dr in month.Select("Date='" + DateTime.Now.ToString("yyyy-MM-dd") + "'"))
            {
                dt.ImportRow(dr);
            }
            return dt;
        }
    }
}
