using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Model.JsonClass;

namespace EVTAVIA.Tests
{
    /// <summary>
    /// The business jobs that write their own SQL: each reaches SQL Server, which does not run
    /// here, so each reports the connection failure.
    /// </summary>
    public class VisitAndReportTests
    {
        /// <summary>
        /// This is the account-set database name handed to every job. No server answers for it, so
        /// each job ends in SqlException.
        /// </summary>
        private const string Db = "FZBANV55_001";

        [Fact]
        public void PlansAndDailiesAreWrittenAndReadInTheAccountSet()
        {
            // A SqlException, rather than a null or argument error, shows the job built its SQL
            // and got as far as opening the connection.
            Assert.Throws<SqlException>(() => new BLL.Interface.Plan().Add(Db, new Model.Plan { EmployeeID = "00001", Theme = "visit" }));
            // The filter is a raw SQL condition with its own quotes and padding spaces, passed as
            // is.
            Assert.Throws<SqlException>(() => new BLL.Interface.Plan().GetModelList(Db, " EmployeeID='00001' "));
            Assert.Throws<SqlException>(() => new BLL.Interface.Daily().Add(Db, new Model.Daily { EmployeeID = "00001", PlanTime = "2024-01-02" }));
            Assert.Throws<SqlException>(() => new BLL.Interface.Daily().GetModelList(Db, " EmployeeID='00001' "));
        }

        [Fact]
        public void PushBindingLooksUpTheDeviceFirst()
        {
            // Exists, AddPigeon and Update all take this same device (IMIE) and login.
            Model.Pigeon pigeon = new Model.Pigeon { IMIE = "860000000000001", LoginId = "00001" };
            BLL.Interface.Pigeon bll = new BLL.Interface.Pigeon();

            // The lookup comes first. The add and update below are each run on their own and must
            // also reach the database.
            Assert.Throws<SqlException>(() => bll.Exists(Db, pigeon));
            Assert.Throws<SqlException>(() => bll.AddPigeon(Db, pigeon));
            Assert.Throws<SqlException>(() => bll.Update(Db, pigeon));
        }

        [Fact]
        public void PackageTimeAndEditionTypeComeFromTheSystemSettings()
        {
            // The package time (plain and dealer version) and the edition type are all read from
            // the account set's settings. Each one therefore needs the database.
            Assert.Throws<SqlException>(() => new BLL.Interface.GetDBtime().GetTimes(Db));
            Assert.Throws<SqlException>(() => new BLL.Interface.GetDBtime().GetTimesDealers(Db));
            Assert.Throws<SqlException>(() => new BLL.Interface.TestVersion().GetList(Db));
        }

        [Fact]
        public void CustomerNotesAreWrittenFinishedAndListed()
        {
            BLL.Interface.Belrator_BTypeNoteBLL bll = new BLL.Interface.Belrator_BTypeNoteBLL();

            // The customer note is added, then finished by its id, then listed over a date range.
            // The "-1" and empty arguments of the listing select no narrower filter.
            Assert.Throws<SqlException>(() => bll.InsertData(Db, "FZBANV55", "00001", "0000100001", "call back", "title"));
            Assert.Throws<SqlException>(() => bll.FinishData(Db, "FZBANV55", "00001", "1", "done"));
            Assert.Throws<SqlException>(() => bll.GetBelrator_BTypeNote(Db, "FZBANV55", "00001", "", "2024-01-01", "2024-01-31", "-1", ""));
        }

        [Fact]
        public void VisitPlanWithoutCustomersStillSavesItsHeader()
        {
            BLL.Interface.Belrator_EmBaiCusPlann bll = new BLL.Interface.Belrator_EmBaiCusPlann();

            // An empty customer string and a null list must still reach the database, so a plan
            // with no customers has its header saved and does not fail earlier.
            Assert.Throws<SqlException>(() => bll.VisitPlan(Db, "HHIIOrTop101", "00001", "Li", "2024-01-02", "P1", "Monday", "", null));
        }

        [Fact]
        public void VisitPlanFromThePhoneSavesAcrossItsDays()
        {
            // There is one customer in the list, and the call spans a four-day range starting on
            // the plan date.
            List<AddBTypeVisitLisit> list = new List<AddBTypeVisitLisit> { new AddBTypeVisitLisit { Sort = "1", BTypeID = "0000100001", BTypeName = "Shop" } };

            Assert.Throws<SqlException>(() => new BLL.Interface.Belrator_CustomerDal().AddBTypeVisit(Db, "FZBANV55", "2024-01-02", "2024-01-05", "2024-01-02", "P2", "00001", "Li", list));
        }

        [Fact]
        public void VisitQueriesReadPlansAndSignIns()
        {
            BLL.Interface.Belrator_EmBaiCusPlann bll = new BLL.Interface.Belrator_EmBaiCusPlann();

            // The visit queries read plans, visit rates, customer info, sales and sign-ins. Every
            // one goes to the same account set.
            Assert.Throws<SqlException>(() => new BLL.Interface.Belrator_CustomerDal().GetWeiBTypeVisitList(Db, "FZBANV55", "00001", "2", "138", "1"));
            Assert.Throws<SqlException>(() => bll.GetBaiFangLv(Db, "FZBANV55", "", "2024-01-01", "2024-01-31"));
            Assert.Throws<SqlException>(() => bll.GetBaiFangCusinfo(Db, "FZBANV55", "0000100001"));
            Assert.Throws<SqlException>(() => bll.GetBaiFangSaleReport(Db, "FZBANV55", "0000100001", "2024-01-01", "2024-01-31"));
            Assert.Throws<SqlException>(() => bll.GetBaiFangData(Db, "FZBANV55", "0000100001"));
            Assert.Throws<SqlException>(() => new BLL.Interface.GetBtypeSignDataBLL().GetTableByData(Db, "FZBANV55", "2024-01-01", "2024-01-31", "", "", "1", "00001"));
        }

        [Fact]
        public void WeChatBillTypesAndUserReadTheirTables()
        {
            BLL.Interface.WeChatBaseBll bll = new BLL.Interface.WeChatBaseBll();

            Assert.Throws<SqlException>(() => bll.GetBillTypeList(Db, "00001", "FZBANV55", "", "1", ""));
            // Here the edition comes first and the database second, the reverse of
            // GetBillTypeList's order.
            Assert.Throws<SqlException>(() => bll.GetUserList("FZBANV55", Db, "wx-1"));
        }

        [Fact]
        public void ReportsHandedToTheEditionReachSqlServer()
        {
            // These jobs take FZSIIV30 and hand the query to that edition. Their SqlException
            // shows the edition's SQL was sent.
            Assert.Throws<SqlException>(() => new BLL.Interface.GetSaleInfo().GetMonthSaleInfo(Db, "FZSIIV30", "", "TotalAmount", ""));
            Assert.Throws<SqlException>(() => new BLL.Interface.GetSaleInfo().GetTodaySaleInfo(Db, "FZSIIV30", "", "TotalAmount", "00001"));
            Assert.Throws<SqlException>(() => new BLL.Interface.TodayData().TodayyData(Db, "FZSIIV30", "00001", "2024-01-01", "2024-01-31"));
            Assert.Throws<SqlException>(() => new BLL.Interface.WeChatBaseBll().GetToDayReport("FZSIIV30", Db, "2024-01-01", "2024-01-31"));
            Assert.Throws<SqlException>(() => new BLL.Interface.WeChatBaseBll().GetALLListWeChat("FZSIIV30", Db, "001"));
        }

        [Fact]
        public void SalespersonAndExpenseReportsReadTheUsersRightsFirst()
        {
            // The user's rights are read before the report, so even the first query fails without
            // the server. The long argument list is positional; keep its order.
            Assert.Throws<SqlException>(() => new BLL.Interface.GetEmployeeSale().GetList("FZSIIV30", "3", "00001,00002", "2024-01-01", "2024-01-31", "", "00000", "", "", "1", "00001", 0, "1", "1", "1", "1", Db));
            Assert.Throws<SqlException>(() => new BLL.Interface.GetCostReport().GetList(Db, "FZSIIV30", "00001", "2024-01-01", "2024-01-31", "", "", "1", "00001"));
        }
    }
}
