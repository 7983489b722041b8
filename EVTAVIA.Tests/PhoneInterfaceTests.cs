using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using DBUtility;
using DBUtility.PhoneInterface;
using Xunit;

namespace EVTAVIA.Tests
{
    public class PhoneInterfaceTests
    {
        [Theory]
        [InlineData("FZNetII66")]
        [InlineData("FZSIIV30")]
        public void Manager_builds_the_named_edition_once(string editionName)
        {
            BasePhoneInterface first = PhoneInterfaceManger.getPhoneInterfaceVersion(editionName);
            Assert.Equal("DBUtility.PhoneInterface." + editionName, first.GetType().FullName);
            Assert.Same(first, PhoneInterfaceManger.getPhoneInterfaceVersion(editionName));
        }

        [Fact]
        public void Manager_gives_null_for_an_edition_without_a_class()
        {
            // FZSIIV88 is the web's default edition name, but no phone class exists for it.
            Assert.Null(PhoneInterfaceManger.getPhoneInterfaceVersion("FZSIIV88"));
        }

        [Fact]
        public void Billtype_maps_phone_bill_names_to_the_FZ_voucher_types()
        {
            Assert.Equal("11", Billtype.GetBillTypeid("Sale", "FZSIIV30"));
            Assert.Equal("24", Billtype.GetBillTypeid("SaleBackChange", "FZNetII66"));
            // An unknown name maps to "", and the approval jobs then pass the name on unchanged.
            Assert.Equal("", Billtype.GetBillTypeid("NoSuchBill", "FZNetII66"));
            // A synced order keeps its direction: the code written for a buy order reads back as one.
            Assert.Equal("BuyOrder", Billtype.GetBillType("FZSIIV30", Billtype.GetBillTypeid("BuyOrder", "FZSIIV30")));
            Assert.Equal("SaleOrder", Billtype.GetBillType("FZSIIV30", Billtype.GetBillTypeid("SaleOrder", "FZSIIV30")));
        }

        [Theory]
        [InlineData("FZBANV55")]
        [InlineData("FZNetII66")]
        [InlineData("FZNetII90")]
        [InlineData("FZSIIV30")]
        public void Product_update_that_fails_is_not_reported_as_done(string editionName)
        {
            // No server answers here, so the update fails: the phone hears FAI, not SUC.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new { EditionName = editionName, PTypeID_ = "0001", UserCode = "P1", Barcode = "690", FullName = "Shirt" });
            Assert.Equal("FAI", new BLL.Interface.InsertPtype().UpdatePtypeFZ("db", json));
        }

        [Fact]
        public void Difference_download_of_an_unknown_table_is_null_without_a_query()
        {
            Assert.Null(new UpdateRalmevelCYDatabase().GetRalmevelCYDatabase("FZNetII66", "db", "", "0", "NoSuchTable"));
        }

        [Fact]
        public void Package_file_has_the_tables_with_the_columns_of_every_edition()
        {
            string path = Path.Combine(Path.GetTempPath(), "phone_package_" + System.Guid.NewGuid().ToString("N") + ".db");
            try
            {
                Assert.True(DbTable.CreateSqliteDb(path));
                List<string> columns = new List<string>();
                using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + path))
                using (SQLiteCommand cmd = new SQLiteCommand("PRAGMA table_info(Department)", connection))
                {
                    connection.Open();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            columns.Add(reader["name"].ToString());
                        }
                    }
                    // The Sysdata row that SQLServerReadToSQLite_Public rewrites right after its fill.
                    cmd.CommandText = "insert into Belrator_Sysdata(TypeName,TypeValues) values('RegisterHardWareInfo','')";
                    cmd.ExecuteNonQuery();
                }
                Assert.Contains("XiWaMaxNumber", columns);
                Assert.Contains("IxveRixMaxNumber", columns);
                Assert.Equal(1, DbHelperSQLite.ExecuteLSql("update Belrator_Sysdata set TypeValues='x' where TypeName='RegisterHardWareInfo';", "Data Source=" + path));
            }
            finally
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                File.Delete(path);
            }
        }

        [Fact]
        public void Package_is_not_made_where_the_file_cannot_be_created()
        {
            Assert.False(DbTable.CreateSqliteDb(Path.Combine(Path.GetTempPath(), "no_such_folder_" + System.Guid.NewGuid().ToString("N"), "p.db")));
        }

        [Fact]
        public void Approval_reaches_SQL_Server_and_reports_its_absence()
        {
            // The audit decision is written through the edition's helper; with no server the
            // SqlException reaches the caller, which has no catch of its own.
            Assert.Throws<SqlException>(() => new BLL.Interface.GetApproved().IsReview("db", "", "FZNetII66", "00001", "1", "1", "ok", "Sale", ""));
        }
    }
}
