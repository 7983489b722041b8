using System.Collections.Generic;
using System.Data;
using BLL.Interface;
using BLL.Other;
using Newtonsoft.Json;
using Xunit;

namespace EVTAVIA.Tests
{
    public class BillServiceTests
    {
        /// <summary>
        /// One int column "n" holding 0 to count-1, so each row's value is its original index.
        /// </summary>
        private static DataTable Rows(int count)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("n", typeof(int));
            for (int i = 0; i < count; i++)
            {
                dt.Rows.Add(i);
            }
            return dt;
        }

        [Fact]
        public void Page_CountNubPagesAsGetApprovedDoes()
        {
            // page 1 holds rows 0 to 17, each later page the next 20
            DataTable page = PageData.Page(Rows(45), "2");
            Assert.Equal(20, page.Rows.Count);
            Assert.Equal(18, page.Rows[0]["n"]);
            // With 45 rows, page 3 holds rows 38 to 44, which is 7 rows. Page 4 would start at row
            // 58, past the end, so it is empty.
            Assert.Equal(7, PageData.Page(Rows(45), "3").Rows.Count);
            Assert.Equal(0, PageData.Page(Rows(45), "4").Rows.Count);
        }

        /// <summary>An edition whose sales orders by product are 45 rows, with one totals row.</summary>
        private class SaleOrderEdition : global::DBUtility.PhoneInterface.FZNetII66
        {
            /// <summary>
            /// Ignores every argument: it returns 45 rows and sets a one-row totals table.
            /// </summary>
            public override DataTable GetSaleOrderPTypeSumReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
            {
                SumDt = Rows(1);
                return Rows(45);
            }
        }

        [Fact]
        public void SaleOrderPTypeReport_AnswersThePageCountNub()
        {
            // Seeds the static cache under a made-up edition name, so the lookup returns this stub
            // instead of reflecting. The entry stays for the rest of the test run.
            global::DBUtility.PhoneInterface.PhoneInterfaceManger.operClassesDict["SaleOrderEdition"] = new SaleOrderEdition();
            DataSet ds = new GetSaleOrderPTypeReport().GetSaleOrderPTypeSumReportList("SaleOrderEdition", "db", "00001", "", "", "", "", "", "", "", "", "", 2, 0, 0);
            // CountNub 2 pages the 45 rows the way PageData.Page does. The totals row comes back
            // as the second table.
            Assert.Equal(20, ds.Tables[0].Rows.Count);
            Assert.Equal(18, ds.Tables[0].Rows[0]["n"]);
            Assert.Single(ds.Tables[1].Rows);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("x")]
        [InlineData("0")]
        public void Page_BlankOrBadCountNubGivesTheFirstPage(string countNub)
        {
            // Null, empty, non-numeric and zero page numbers all fall back to page 1, which is 18
            // of the 25 rows starting at row 0.
            DataTable page = PageData.Page(Rows(25), countNub);
            Assert.Equal(18, page.Rows.Count);
            Assert.Equal(0, page.Rows[0]["n"]);
        }

        [Fact]
        public void Insert_MapsEachPropertyOfABillLineToAParameter()
        {
            Model.Belrator_BillIndex_List line = new Model.Belrator_BillIndex_List { BillNumberID = "B1", PTypeID_ = "00001", PDAQty = "2" };
            string sql = DbQuery.InsertSql("Belrator_BillIndex_List", line);
            var parameters = DbQuery.InsertParameters(line);
            Assert.StartsWith("insert into Belrator_BillIndex_List([BillNumberID],", sql);
            Assert.Contains("values (@BillNumberID,", sql);
            // Every public property gets a parameter, not only the ones that were set.
            Assert.Equal(typeof(Model.Belrator_BillIndex_List).GetProperties().Length, parameters.Length);
            Assert.Equal("B1", Assert.Single(parameters, p => p.ParameterName == "@BillNumberID").Value);
            Assert.Equal("2", Assert.Single(parameters, p => p.ParameterName == "@PDAQty").Value);
            // A property left unset is sent as DBNull, not as a null reference.
            Assert.Equal(System.DBNull.Value, Assert.Single(parameters, p => p.ParameterName == "@Comment").Value);
        }

        [Fact]
        public void Insert_DoesNotTakeTheMethodsOfAPictureBillAsColumns()
        {
            string sql = DbQuery.InsertSql("Belrator_UpLoadImage", new UploadImage { BillID = "1" });
            // Only properties become columns and parameters. The expected string fixes both their
            // set and their order.
            Assert.Equal("insert into Belrator_UpLoadImage([BillID],[BtypeID],[BillDate],[ETypeID],[DeviceID],[GPS],[Comment],[Address]) values (@BillID,@BtypeID,@BillDate,@ETypeID,@DeviceID,@GPS,@Comment,@Address)", sql);
        }

        [Fact]
        public void ToDataTable_ReadsTheUploadedPicturesOfARequest()
        {
            // The entry has no Detailrowid field. The table still gets that column, filled with
            // "".
            string json = "{\"EditionName\":\"FZSIIV30\",\"DbName\":\"db\",\"UPbillList\":[{\"Billid\":\"1\",\"ImageTypeid\":\"3\",\"ImgIn\":\"\",\"Times\":\"2020-01-02 10:11:12\"}]}";
            Model.JsonClass.UploadImageRootObject uir = JsonConvert.DeserializeObject<Model.JsonClass.UploadImageRootObject>(json);
            DataTable dt = new UploadImageData().ToDataTable(uir.UPbillList);
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("3", dt.Rows[0]["ImageTypeid"]);
            Assert.Equal("2020-01-02 10:11:12", dt.Rows[0]["Times"]);
            Assert.Equal("", dt.Rows[0]["Detailrowid"]);
        }

        [Fact]
        public void ToDataTable_NoPicturesGivesAnEmptyTableWithTheColumns()
        {
            // A null list still yields the full set of columns, so callers can rely on the schema.
            DataTable dt = new UploadImageData().ToDataTable(null);
            Assert.Equal(0, dt.Rows.Count);
            Assert.True(dt.Columns.Contains("ImgIn"));
        }

        [Fact]
        public void Distance_IsTheGreatCircleDistanceInKm()
        {
            // One degree of latitude at the equator is about 111.2 km, checked to 1 decimal place.
            // A blank coordinate gives 0 instead of throwing.
            Assert.Equal(111.2, BLL.Interface.Belrator_Signing.Distance("0", "0", "1", "0"), 1);
            Assert.Equal(0, BLL.Interface.Belrator_Signing.Distance("", "0", "1", "0"));
        }

        [Fact]
        public void Minutes_BetweenSignInAndSignOut()
        {
            // 08:00 to 09:30 gives "90", returned as a string. A missing sign-in time gives "0".
            Assert.Equal("90", BLL.Interface.Belrator_Signing.Minutes("2020-01-02 08:00:00", "2020-01-02 09:30:00"));
            Assert.Equal("0", BLL.Interface.Belrator_Signing.Minutes(null, "2020-01-02 09:30:00"));
        }

        [Fact]
        public void CargoCheck_WithoutCargoFailsBeforeTheDatabase()
        {
            Assert.False(new SubmitBill().GetCargoCheckDaata("db", "00001", ""));
        }

        [Fact]
        public void StoredBillChecks_ReachTheAccountSetsServer_AndFailWithoutIt()
        {
            // No SQL Server answers under the tests, so any call that reaches the database
            // surfaces as SqlException. These calls must let it through.
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new BLL.Interface.Belrator_BillIndex().Exists("db", "B1"));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new BLL.Interface.Belrator_BillIndex().Insert_BillIndex("db", new Model.Belrator_BillIndex(), new List<Model.Belrator_BillIndex_List>(), "FZSIIV30"));
        }
        [Fact]
        public void Prefix_CommaSeparatedIdsMatchByTheirStart()
        {
            List<System.Data.SqlClient.SqlParameter> parameters = new List<System.Data.SqlClient.SqlParameter>();
            // The ids are split on commas and trimmed. Each becomes a numbered parameter matched
            // as a prefix, joined with "or".
            Assert.Equal(" and (b.PtypeId like @P0+'%' or b.PtypeId like @P1+'%')", DbQuery.Prefix("b.PtypeId", "@P", "00001, 00002", parameters));
            Assert.Equal(new[] { "00001", "00002" }, parameters.ConvertAll(x => (string)x.Value).ToArray());
            // Blank input adds no clause and no parameter, so the count stays at 2.
            Assert.Equal("", DbQuery.Prefix("b.PtypeId", "@P", " ", parameters));
            Assert.Equal(2, parameters.Count);
        }

        [Fact]
        public void Rights_ChecksTheWarehouseOnlyWhenAColumnIsGiven()
        {
            // Without a warehouse column, no Belrator_KRight check is added.
            Assert.DoesNotContain("Belrator_KRight", DbQuery.Rights("p.TypeID", null));
            string both = DbQuery.Rights("x.PtypeId", "x.KtypeId");
            Assert.Contains("RightID=x.PtypeId", both);
            Assert.Contains("Belrator_KRight where Etypeid=@LoginID and RightID=x.KtypeId", both);
        }

        [Fact]
        public void Set_NamesThePageAndSideTablesInOrder()
        {
            // A null middle table still becomes an empty Table1, so the positions of the later
            // tables never shift.
            DataSet ds = DbQuery.Set(Rows(2), null, Rows(1));
            Assert.Equal(new[] { "Table0", "Table1", "Table2" }, new[] { ds.Tables[0].TableName, ds.Tables[1].TableName, ds.Tables[2].TableName });
            Assert.Equal(0, ds.Tables[1].Rows.Count);
        }

        [Fact]
        public void XNStock_ByClassCutsTheIdsAndByWarehouseKeepsThem()
        {
            List<System.Data.SqlClient.SqlParameter> parameters = new List<System.Data.SqlClient.SqlParameter>();
            // By class, ids are cut to @Count characters and no warehouse filter is built, which
            // leaves a single parameter.
            string byClass = GetStockReport.XNStockSql("1", "", "", "00000", 5, parameters);
            Assert.Contains("substring(x.PtypeId,1,@Count)", byClass);
            Assert.DoesNotContain("KTypeName", byClass);
            Assert.DoesNotContain("@P0", byClass);
            Assert.EndsWith("order by XNQty desc", byClass);
            Assert.Single(parameters);

            parameters.Clear();
            // The two warehouse ids become @P0 and @P1. The third parameter is the remaining
            // argument.
            string byWarehouse = GetStockReport.XNStockSql("", "", "00001,00002", "00003", 0, parameters);
            Assert.Contains("k.FullName KTypeName", byWarehouse);
            Assert.Contains("x.PtypeId like @P0+'%'", byWarehouse);
            Assert.Equal(3, parameters.Count);
        }

        [Fact]
        public void StockAndSerialJobs_ReachTheAccountSetsServer_AndFailWithoutIt()
        {
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new GetStockReport().GetStockDetailReport("FZSIIV30", "db", "1", "2020-01-01", "2020-01-31", "", "", "", "", "", "1", "00000"));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new GetStockReport().GetXNStockReport("FZSIIV30", "db", "", "", "", "00000", 5, "1", "00000"));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new GetSerialTrack().GetSerialStock("db", "FZSIIV30", "", "00001", "00002"));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new GetStockPDState().StockPDState("db", "FZSIIV30", "00001", "2020-01-01"));
        }
    }
}
