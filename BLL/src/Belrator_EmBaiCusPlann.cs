using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Visit plans.
    /// </summary>
    public class Belrator_EmBaiCusPlann
    {
        /// <summary>
        /// ZT "1": planned customers visited on BeginDate; "2": planned customers missed on
        /// BeginDate; otherwise visits from BeginDate to EndDate outside any plan.
        /// </summary>
        public DataTable JsonGetXuBaifang(string DbName, string EditionName, string ZT, string LoginID, string BeginDate, string EndDate)
        {
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            if (ZT == "1")
            {
                return phoneinterfaceversion.GetXuyifang(LoginID, BeginDate, DbName);
            }
            if (ZT == "2")
            {
                return phoneinterfaceversion.GetWeifang(LoginID, BeginDate, DbName);
            }
            return phoneinterfaceversion.JsonGetGuihua(DbName, LoginID, BeginDate, EndDate);
        }

        /// <summary>
        /// Saves the phone's visit plan BillNumberID of LoginID for the day BillDate: the plan
        /// and its customers replace any earlier copy of that plan. "true" when saved.
        /// </summary>
        public string VisitPlan(string DbName, string EditionName, string LoginID, string LoginName, string BillDate, string BillNumberID, string Name, string Comment, List<Model.JsonClass.VisitPlan> VisitPlan)
        {
            List<string[]> customers = new List<string[]>();
            foreach (Model.JsonClass.VisitPlan item in VisitPlan ?? new List<Model.JsonClass.VisitPlan>())
            {
                customers.Add(new string[] { (customers.Count + 1).ToString(), item.BtypeID, item.BtypeName, item.Comment });
            }
            return SavePlan(DbName, BillNumberID, Name, LoginID, LoginName, BillDate, BillDate, Comment, customers) > 0 ? "true" : "false";
        }

        /// <summary>
        /// Writes plan BillId (header in Belrator_EmBaiCusPlan, customers in
        /// Belrator_EmBaiCusPlan_list as the back office's plan pages write them), replacing an
        /// earlier copy. Each customer is { sort, customer id, customer name, comment }; the
        /// address comes from btype. Returns the rows written.
        /// </summary>
        internal static int SavePlan(string DbName, string BillId, string Name, string ETypeID, string ETypeName, string BillDate, string EndDate, string Comment, List<string[]> customers)
        {
            DateTime begin;
            DateTime end;
            int Days = DateTime.TryParse(BillDate, out begin) && DateTime.TryParse(EndDate, out end) && end >= begin ? (end - begin).Days + 1 : 1;
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter> {
                new SqlParameter("@billid", BillId ?? ""),
                new SqlParameter("@Days", Days),
                new SqlParameter("@name", Name ?? ""),
                new SqlParameter("@etypeid", ETypeID ?? ""),
                new SqlParameter("@etypename", ETypeName ?? ""),
                new SqlParameter("@billdate", BillDate ?? ""),
                new SqlParameter("@enddate", EndDate ?? ""),
                new SqlParameter("@comment", Comment ?? ""),
                new SqlParameter("@time", time) };
            sb.Append("delete from Belrator_EmBaiCusPlan_list where billid=@billid; delete from Belrator_EmBaiCusPlan where billid=@billid;");
            sb.Append("insert into Belrator_EmBaiCusPlan(billid,Days,name,etypeid,etypename,billdate,enddate,loginid,comment,deleted,isstop,obgate1,obgate2,obgate3,obgate4,obgate5,xiwamaxtime)"
                + " values(@billid,@Days,@name,@etypeid,@etypename,@billdate,@enddate,@etypeid,@comment,'0','0','0','0','0','0','0',@time);");
            for (int i = 0; i < customers.Count; i++)
            {
                sb.Append("insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime,Lodeid)"
                    + " values(@sort" + i + ",isnull((select top 1 Area from btype where typeid=@customerid" + i + "),''),@billid,@customerid" + i + ",@customername" + i + ",@comment" + i + ",'0','0','0','0',@time,'');");
                parameters.Add(new SqlParameter("@sort" + i, customers[i][0] ?? ""));
                parameters.Add(new SqlParameter("@customerid" + i, customers[i][1] ?? ""));
                parameters.Add(new SqlParameter("@customername" + i, customers[i][2] ?? ""));
                parameters.Add(new SqlParameter("@comment" + i, customers[i][3] ?? ""));
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// Visit rate per salesperson (LoginID alone when given): the customers of the plans
        /// that meet BeginDate..EndDate, those signed at within the plan's days and that range,
        /// and the rate in percent.
        /// </summary>
        public DataTable GetBaiFangLv(string DbName, string EditionName, string LoginID, string BeginDate, string EndDate)
        {
            string sql = "select t.ETypeid,t.ETypeName,count(*) PlanCount,sum(t.Visited) VisitCount,cast(sum(t.Visited)*100.0/count(*) as decimal(18,2)) VisitLv from ("
                + " select p.ETypeid,p.ETypeName,case when exists(select 1 from Belrator_Signing s where s.EmployeeID=p.ETypeid and s.BtypeID=l.Customerid"
                + " and SUBSTRING(s.[Time],1,10)>=SUBSTRING(p.BillDate,1,10) and SUBSTRING(s.[Time],1,10)<=SUBSTRING(p.EndDate,1,10)"
                + " and SUBSTRING(s.[Time],1,10)>=@BeginDate and SUBSTRING(s.[Time],1,10)<=@EndDate) then 1 else 0 end Visited"
                + " from Belrator_EmBaiCusPlan p inner join Belrator_EmBaiCusPlan_list l on l.BillId=p.BillId"
                + " where p.deleted='0' and l.deleted='0' and SUBSTRING(p.EndDate,1,10)>=@BeginDate and SUBSTRING(p.BillDate,1,10)<=@EndDate and (@LoginID='' or p.ETypeid=@LoginID)"
                + " ) t group by t.ETypeid,t.ETypeName order by t.ETypeid";
            return DbQuery.Query(DbName, sql, new SqlParameter("@BeginDate", BeginDate ?? ""), new SqlParameter("@EndDate", EndDate ?? ""), new SqlParameter("@LoginID", LoginID ?? ""));
        }

        /// <summary>
        /// A customer's basic information with its last sign-in and number of sign-ins.
        /// </summary>
        public DataTable GetBaiFangCusinfo(string DbName, string EditionName, string BTypeID_)
        {
            string sql = "select b.typeid BTypeID_,b.UserCode,b.FullName,b.Area Address,b.TelAndAddress,b.comment COMMENT,"
                + "(select max(s.[Time]) from Belrator_Signing s where s.BtypeID=b.typeid) LastVisitTime,(select count(*) from Belrator_Signing s where s.BtypeID=b.typeid) VisitCount"
                + " from btype b where b.typeid=@BTypeID";
            return DbQuery.Query(DbName, sql, new SqlParameter("@BTypeID", BTypeID_ ?? ""));
        }

        /// <summary>
        /// The customer's business from BeginDate to EndDate: its bills, newest first.
        /// </summary>
        public DataTable GetBaiFangSaleReport(string DbName, string EditionName, string BTypeID_, string BeginDate, string EndDate)
        {
            string sql = "select a.vchcode BillID,a.VchType BillTypeID,bn.name BillName,a.number BillCode,CONVERT(varchar(10),a.Date,121) BillDate,a.etypeid ETypeID,f.FullName EFullName,"
                + "CAST(a.total as numeric(16,2)) Total,a.summary Comment from Dlyndx a join vchtype bn on a.vchtype=bn.vchtype left join employee f on f.typeid=a.etypeid"
                + " where a.btypeid=@BTypeID and a.RedOld='F' and a.Date>=@BeginDate and a.Date<=@EndDate order by a.Date desc,a.vchcode desc";
            return DbQuery.Query(DbName, sql, new SqlParameter("@BTypeID", BTypeID_ ?? ""), new SqlParameter("@BeginDate", BeginDate ?? ""), new SqlParameter("@EndDate", EndDate ?? ""));
        }

        /// <summary>
        /// The plans that hold the customer, newest first, each with whether the planned
        /// salesperson signed at the customer within the plan's days (Visited 1/0).
        /// </summary>
        public DataTable GetBaiFangData(string DbName, string EditionName, string BTypeID_)
        {
            string sql = "select p.BillId,p.Name,p.ETypeid,p.ETypeName,p.BillDate,p.EndDate,l.sort,l.comment,"
                + "case when exists(select 1 from Belrator_Signing s where s.EmployeeID=p.ETypeid and s.BtypeID=l.Customerid"
                + " and SUBSTRING(s.[Time],1,10)>=SUBSTRING(p.BillDate,1,10) and SUBSTRING(s.[Time],1,10)<=SUBSTRING(p.EndDate,1,10)) then 1 else 0 end Visited"
                + " from Belrator_EmBaiCusPlan p inner join Belrator_EmBaiCusPlan_list l on l.BillId=p.BillId"
                + " where p.deleted='0' and l.deleted='0' and l.Customerid=@BTypeID order by p.BillDate desc,p.Num desc";
            return DbQuery.Query(DbName, sql, new SqlParameter("@BTypeID", BTypeID_ ?? ""));
        }
    }
}
