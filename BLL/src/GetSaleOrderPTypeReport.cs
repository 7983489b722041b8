using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Sales orders by product, summed and in detail.
    /// </summary>
    public class GetSaleOrderPTypeReport
    {
        /// <summary>
        /// Page CountNub of the edition's sums (Table0) with its totals (Table1).
        /// </summary>
        public DataSet GetSaleOrderPTypeSumReportList(string EditionName, string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int ChakanType)
        {
            // SumDt starts empty and the edition fills it through ref.
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable SumDt = new DataTable();
            DataTable dt = phoneinterfaceversion.GetSaleOrderPTypeSumReport(DbName, LoginID, BeginDate, EndDate, JHBeginDate, JHEndDate, STypeID_, KTypeID_, BTypeID_, ETypeID_, PTypeID_, CountNub, NotZreo, ChakanType, ref SumDt);
            // Only the detail rows are cut to page CountNub; SumDt goes out whole as Table1, so
            // its totals are the edition's figures, not the page's.
            return DbQuery.Set(PageData.Page(dt, CountNub.ToString()), SumDt);
        }

        /// <summary>
        /// Page CountNub of the edition's details (Table0) with its totals (Table1).
        /// </summary>
        public DataSet GetSaleOrderPTypeDetailReportList(string EditionName, string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int ChakanType)
        {
            // As in the sum report: SumDt is filled by the edition through ref and is not paged.
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable SumDt = new DataTable();
            DataTable dt = phoneinterfaceversion.GetSaleOrderPTypeDetailReport(DbName, LoginID, BeginDate, EndDate, JHBeginDate, JHEndDate, STypeID_, KTypeID_, BTypeID_, ETypeID_, PTypeID_, CountNub, NotZreo, ChakanType, ref SumDt);
            return DbQuery.Set(PageData.Page(dt, CountNub.ToString()), SumDt);
        }
    }
}
