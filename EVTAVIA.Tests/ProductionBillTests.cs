using System.Data;
using BLL.Interface;
using Xunit;

namespace EVTAVIA.Tests
{
    /// <summary>
    /// Each edition either reaches SQL Server for production bills or answers an empty table
    /// without it. No SQL Server runs here, so "reaches" shows up as a SqlException.
    /// </summary>
    public class ProductionBillTests
    {
        [Fact]
        public void ProductionBills_ReachTheAccountSetsServer_AndFailWithoutIt()
        {
            // HHIIOrTop101 builds its query and opens the account-set database. The connection
            // failure reaches the caller as SqlException rather than an empty result.
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new GetProductionBill().GetWeiBTypeVisitListBll("db", "HHIIOrTop101", "1", "00000", "2020-01-01", "2020-01-31", "SC", "00002", "00001", "690123", "x"));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => new GetProductionBill().GetProductionBillDetailBll("db", "HHIIOrTop101", "00000", "12"));
        }

        [Fact]
        public void EditionWithoutAProductionBillType_HasNoneToList_WithoutTheServer()
        {
            // FZSIIV30 answers an empty DataTable before any connection is made, so no
            // SqlException is thrown even with no server.
            Assert.Equal(0, ((DataTable)new GetProductionBill().GetWeiBTypeVisitListBll("db", "FZSIIV30", "1", "00000", "", "", "", "", "", "", "")).Rows.Count);
            Assert.Equal(0, ((DataTable)new GetProductionBill().GetProductionBillDetailBll("db", "FZSIIV30", "00000", "12")).Rows.Count);
        }
    }
}
