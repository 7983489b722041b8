using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Sales details, sales history and the clothing editions' requisitions (GetInfoList).
    /// </summary>
    public class GetSaleDetailReport
    {
        /// <summary>
        /// One page of sales details.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, string CountNub, string LoginID, string PNum, string BNum, string ENum, string DbName, int NotZreo, string DTypeID_)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Only this call sends NotZreo and DTypeID_; the history and clothing calls take
            // neither.
            return PageData.Page(phoneinterfaceversion.GetSaleDetailReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, LoginID, PNum, BNum, ENum, NotZreo, DTypeID_), CountNub);
        }

        /// <summary>
        /// One page of the sales history. No ENum is sent; the edition reloads the flags from
        /// Employee, so BNum stands in.
        /// </summary>
        public DataTable GetlxList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, string CountNub, string LoginID, string PNum, string BNum, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // There is no NotZreo or DTypeID_ here, and the caller's ENum is not accepted at all.
            return PageData.Page(phoneinterfaceversion.GetSaleDetaillxReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, LoginID, PNum, BNum, BNum), CountNub);
        }

        /// <summary>
        /// One page of clothing sales details.
        /// </summary>
        public DataTable GetFZList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, string CountNub, string LoginID, string PNum, string BNum, string ENum, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Unlike the plain history, the clothing calls pass the caller's own ENum.
            return PageData.Page(phoneinterfaceversion.GetFZSaleDetailReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, LoginID, PNum, BNum, ENum), CountNub);
        }

        /// <summary>
        /// One page of the clothing sales history.
        /// </summary>
        public DataTable GetFZlxList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, string CountNub, string LoginID, string PNum, string BNum, string ENum, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // The arguments mirror GetFZList exactly, routed to the history query.
            return PageData.Page(phoneinterfaceversion.GetFZSaleDetaillxReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, LoginID, PNum, BNum, ENum), CountNub);
        }

        /// <summary>
        /// One page of the shops' requisitions.
        /// </summary>
        public DataTable GetFZFZGetBillCourse(string EditionName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string CountNub, string LoginID, string StypeID_, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Both warehouses (KtypeID_, KtypeID2_), State and the save-date range pass through.
            // StypeID_ goes last, after LoginID.
            return PageData.Page(phoneinterfaceversion.GetFZFZGetBillCourse(DbName, BeginDate, EndDate, State, EtypeID_, BillCode, KtypeID_, KtypeID2_, PtypeID_, SaveBeginDate, SaveEnddate, LoginID, StypeID_), CountNub);
        }

        /// <summary>
        /// One page of the lines of requisition Vchcode.
        /// </summary>
        public DataTable GetFZFZGetBillCourseDetail(string EditionName, string Vchcode, string CountNub, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Only the requisition's Vchcode goes to the edition; paging happens here.
            return PageData.Page(phoneinterfaceversion.GetFZFZGetBillCourseDetail(DbName, Vchcode), CountNub);
        }
    }
}
