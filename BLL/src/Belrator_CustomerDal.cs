using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Customer visits planned on the phone.
    /// </summary>
    public class Belrator_CustomerDal
    {
        /// <summary>
        /// Saves visit plan BillNumberID of UserID from BillDate to EndDate with its customers in
        /// their Sort order. "true" when saved.
        /// </summary>
        public string AddBTypeVisit(string DbName, string EditionName, string BillDate, string EndDate, string BillDate2, string BillNumberID, string UserID, string UserName, List<Model.JsonClass.AddBTypeVisitLisit> Visitplan)
        {
            List<string[]> customers = new List<string[]>();
            foreach (Model.JsonClass.AddBTypeVisitLisit item in Visitplan ?? new List<Model.JsonClass.AddBTypeVisitLisit>())
            {
                customers.Add(new string[] { item.Sort, item.BTypeID, item.BTypeName, item.Comment });
            }
            return Belrator_EmBaiCusPlann.SavePlan(DbName, BillNumberID, "", UserID, UserName, BillDate, string.IsNullOrEmpty(EndDate) ? BillDate2 : EndDate, "", customers) > 0 ? "true" : "false";
        }

        /// <summary>
        /// One page of today's planned customers of LoginID not yet signed at today. Condition,
        /// when given, is looked for in the column ConditionType names: "1" code, "2" phone and
        /// address, "3" area, otherwise the name.
        /// </summary>
        public DataTable GetWeiBTypeVisitList(string DbName, string EditionName, string LoginID, string ConditionType, string Condition, string CountNub)
        {
            string column;
            switch (ConditionType)
            {
                case "1": column = "b.UserCode"; break;
                case "2": column = "b.TelAndAddress"; break;
                case "3": column = "b.Area"; break;
                default: column = "b.FullName"; break;
            }
            string sql = "select distinct l.Customerid BTypeID,b.UserCode,b.FullName BTypeName,b.Area Address,b.TelAndAddress,l.sort,p.BillId"
                + " from Belrator_EmBaiCusPlan p inner join Belrator_EmBaiCusPlan_list l on l.BillId=p.BillId left join btype b on b.typeid=l.Customerid"
                + " where p.deleted='0' and l.deleted='0' and p.ETypeid=@LoginID and SUBSTRING(p.BillDate,1,10)<=@Today and SUBSTRING(p.EndDate,1,10)>=@Today"
                + " and l.Customerid not in (select BtypeID from Belrator_Signing where EmployeeID=@LoginID and SUBSTRING([Time],1,10)=@Today)"
                + " and (@Condition='' or " + column + " like '%'+@Condition+'%') order by p.BillId,l.sort";
            return PageData.Page(DbQuery.Query(DbName, sql,
                new SqlParameter("@LoginID", LoginID ?? ""),
                new SqlParameter("@Today", DateTime.Now.ToString("yyyy-MM-dd")),
                new SqlParameter("@Condition", Condition ?? "")), CountNub);
        }
    }
}
