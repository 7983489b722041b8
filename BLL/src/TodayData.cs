using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Today's online business report.
    /// </summary>
    public class TodayData
    {
        /// <summary>
        /// The clothing editions' day report (Table0) with its account (Table1) and total
        /// (Table2) tables.
        /// </summary>
        public DataSet GetListFZ(string DbName, string EditionName, string STypeID_, string BeginDate, string EndDate, string Type, string LoginID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable atypeDt = new DataTable();
            DataTable dts = new DataTable();
            DataTable dt = phoneinterfaceversion.GetListFZ(DbName, EditionName, STypeID_, BeginDate, EndDate, Type, LoginID, ref atypeDt, ref dts);
            return DbQuery.Set(dt, atypeDt, dts);
        }

        /// <summary>
        /// The other editions' day report: sales per day from BeginDate to EndDate in the
        /// branches STypeID_ (quantity, amount, gross profit).
        /// </summary>
        public DataTable TodayyData(string DbName, string EditionName, string STypeID_, string BeginDate, string EndDate)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return phoneinterfaceversion.GetSaleTotalReport(DbName, STypeID_, BeginDate, EndDate);
        }
    }
}
