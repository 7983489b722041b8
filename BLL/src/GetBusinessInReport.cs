using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Business course, first part: the bills matching the filters (GetInfoList and the
    /// dealers' GetDealersBusinessInReport).
    /// </summary>
    public class GetBusinessInReport
    {
        /// <summary>
        /// One page of the bills.
        /// </summary>
        public DataTable GetList(string EditionName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string CountNub, string LoginID, string PTypeID_, string DbName)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // The twenty filters go to the edition in declared order. CountNub is withheld and
            // only used for PageData.Page here.
            return PageData.Page(phoneinterfaceversion.GetBusinessInReport(DbName, SortID, STypeID_, IsBusiness, BTypeID_, ETypeID_, ETypeID2_, KTypeID_, DTypeID_, BillCode, BillType, Comment, BeginDate, EndDate, JHBeginDate, JHEndDate, ZT, DJTQ, LoginID, PTypeID_), CountNub);
        }

        /// <summary>
        /// One page of the dealer's bills.
        /// </summary>
        public DataTable DealersGetList(string DbName, string EditionName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string CountNub, string LoginID, string PTypeID_)
        {
            // These are the same arguments in the same order as GetList, sent to the dealers'
            // query. Keep both calls in step when the edition signatures change.
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PageData.Page(phoneinterfaceversion.GetDealersBusinessInReport(DbName, SortID, STypeID_, IsBusiness, BTypeID_, ETypeID_, ETypeID2_, KTypeID_, DTypeID_, BillCode, BillType, Comment, BeginDate, EndDate, JHBeginDate, JHEndDate, ZT, DJTQ, LoginID, PTypeID_), CountNub);
        }
    }
}
