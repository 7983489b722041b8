using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Business course, third part: a bill's lines; also the purchase statistics.
    /// </summary>
    public class GetBusinessBillListReport
    {
        /// <summary>
        /// One page of the lines of bill BillNumberID.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID, string CountNub, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetBusinessBillListReport(DbName, SortID, UsedType, IsBusiness, BillTypeID, BillNumberID), CountNub);
        }

        /// <summary>
        /// The attachments (images) uploaded for bill BillNumberID.
        /// </summary>
        public DataTable GetBillLookFujin(string EditionName, string DbName, string BillNumberID)
        {
            return DbQuery.Query(DbName, "select l.* from Belrator_UpLoadImage u, Belrator_UpLoadImage_list l where u.BillId=l.BillId and u.BillId=@BillId",
                new System.Data.SqlClient.SqlParameter("@BillId", BillNumberID ?? ""));
        }

        /// <summary>
        /// One page of purchases by product; ChakanType is 5 when one PTypeID_ is asked for.
        /// </summary>
        public DataTable GetProcurementGoodsStat(string EditionName, string DbName, string beginDate, string EndDate, string PTypeID_, string BTypeID_, string ETypeID_, string KTypeID_, string STypeID_, string DTypeID_, int ChakanType, string CountNub, string LoginID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetProcurementGoodsStat(DbName, beginDate, EndDate, PTypeID_, BTypeID_, ETypeID_, KTypeID_, STypeID_, DTypeID_, ChakanType, LoginID), CountNub);
        }

        /// <summary>
        /// One page of purchases by supplier; ChakanType is 5 when one BTypeID_ is asked for.
        /// </summary>
        public DataTable GetProcurementSupplierStat(string EditionName, string DbName, string STypeID_, string beginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, string DTypeID_, int ChakanType, string CountNub, string LoginID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetProcurementSupplierStat(DbName, STypeID_, beginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, DTypeID_, ChakanType, LoginID), CountNub);
        }

        /// <summary>
        /// One page of purchase details.
        /// </summary>
        public DataTable GetProcurementDetailStat(string EditionName, string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, string CountNub, string LoginID)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetProcurementDetailStat(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, LoginID), CountNub);
        }
    }
}
