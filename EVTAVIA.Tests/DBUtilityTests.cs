using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DBUtility;
using DBUtility.DBManager;
using DBUtility.PhoneInterface;
using DBUtility.SqlServerDAL;
using Xunit;

namespace EVTAVIA.Tests
{
    public class DBUtilityTests
    {
        /// <summary>
        /// Each test gets its own file in a shared temp folder, so tests never share a database.
        /// The files are left behind.
        /// </summary>
        private static string NewDbFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dbutility-tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Guid.NewGuid().ToString("N") + ".db");
        }

        private static DataTable ReadSqlite(string file, string sql)
        {
            DataTable dt = new DataTable();
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, connection))
            {
                adapter.Fill(dt);
            }
            return dt;
        }

        // --- per-database SQL helper ---

        [Fact]
        public void GetDbHelper_AppendsDatabaseToServerConnectionString()
        {
            DbHelperSQL db = SQLDBManger.getDbHelper("ZT001");
            Assert.Equal(PubConstant.ConnectionString + "; database=ZT001", db.connectionString);
            Assert.StartsWith("server=127.0.0.1", db.connectionString);
        }

        [Fact]
        public void ProcedureWithOutputParameter_WithNoServer_ThrowsSqlException()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("nWork", "0");
            dic.Add("BillCode", "");
            Assert.Throws<SqlException>(() => SQLDBManger.getDbHelper("ZT001").sql_table_GetBillCode("PR_Belrator_GetGraspBillCode", new DataTable(), dic));
        }

        [Fact]
        public void IsRunProcedure_WithNoServer_ThrowsSqlException()
        {
            IDataParameter[] parameters = { new SqlParameter("@SysType", "1") };
            Assert.Throws<SqlException>(() => SQLDBManger.getDbHelper("ZT001").IsRunProcedure("pr_Belrator_Updateunitsprice", parameters));
        }

        // --- SQLite offline package ---

        [Fact]
        public void CreateSqliteDbPic_CreatesFileWithImageTable()
        {
            string file = NewDbFile();
            Assert.True(DbTable.CreateSqliteDbPic(file));
            Assert.Equal(0, ReadSqlite(file, "select * from Belrator_PtypeImage").Rows.Count);
        }

        [Fact]
        public void CreateSqliteDbPic_InMissingFolder_ReturnsFalse()
        {
            // The folder is never created, so the file cannot be made. The call returns false
            // rather than throwing.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "x.db");
            Assert.False(DbTable.CreateSqliteDbPic(file));
        }

        [Fact]
        public void ExecuteLSql_OnBadSql_ReturnsMinusOne()
        {
            string file = NewDbFile();
            DbHelperSQLite.CreateFile(file);
            // SQL errors come back as -1, not as exceptions.
            Assert.Equal(-1, DbHelperSQLite.ExecuteLSql("update NoSuchTable set a=1", "Data Source=" + file));
        }

        [Fact]
        public void SQLiteDataFill_WithNoServer_ReturnsFalse()
        {
            string file = NewDbFile();
            DbTable.CreateSqliteDbPic(file);
            // A failed server read makes both fills return false instead of throwing.
            Assert.False(SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper("ZT001"), "select 1", "Belrator_PtypeImage", "Data Source=" + file, "FZNetII66"));
            Assert.False(SQLiteFill.SQLitePicDataFill(SQLDBManger.getDbHelper("ZT001"), "select 1", "Belrator_PtypeImage", "Data Source=" + file));
        }

        [Fact]
        public void FillTable_WritesEveryRowByColumnName()
        {
            string file = NewDbFile();
            DbHelperSQLite.CreateFile(file);
            DbHelperSQLite.ExecuteLSql("CREATE TABLE Belrator_Units( [UnitID_] varchar(50), [FullName] varchar(50) default '', [Comment] varchar(50) default '');", "Data Source=" + file);
            DataTable dt = new DataTable();
            dt.Columns.Add("FullName");
            dt.Columns.Add("UnitID_");
            // Rows go in by column name, not position: here FullName comes first, while the SQLite
            // table starts with UnitID_.
            dt.Rows.Add("件", "1");
            dt.Rows.Add("箱", "2");

            Assert.True(SQLiteFill.FillTable(dt, "Belrator_Units", "Data Source=" + file));

            DataTable back = ReadSqlite(file, "select UnitID_,FullName,Comment from Belrator_Units order by UnitID_");
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("箱", back.Rows[1]["FullName"]);
            // A column the DataTable lacks takes the SQLite default ''.
            Assert.Equal("", back.Rows[1]["Comment"]);
        }

        [Fact]
        public void Package_TakesBTypeQueryWithRepeatedRowIndexAndAddress()
        {
            string file = NewDbFile();
            Assert.True(DbTable.CreateSqliteDb(file));
            // The columns of FZBANV55's BType query as the data adapter names them.
            DataTable dt = new DataTable();
            // The adapter names repeated columns ROWINDEX1 and Address1. Address must keep the
            // row's own value, here "", not Address1.
            foreach (string c in ("STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Area,Tel,Person,MoPhone,PostCode,TaxNumber,BankAccount,BankName,Fax,Email,NamePy,PriceType,Comment,"
                + "ROWINDEX,ARTotal,APTotal,ArApDate,IsClient,Address,ZT,ROWINDEX1,Address1,XiWaMaxNumber,ETypeID,DiscountType,ARLimit").Split(','))
            {
                dt.Columns.Add(c);
            }
            DataRow row = dt.NewRow();
            row["TypeID_"] = "0000100001";
            row["Address"] = "";
            row["Address1"] = "长安街1号";
            dt.Rows.Add(row);

            Assert.True(SQLiteFill.FillTable(dt, "BType", "Data Source=" + file));

            DataTable back = ReadSqlite(file, "select TypeID_,Address from BType");
            Assert.Equal("0000100001", back.Rows[0]["TypeID_"]);
            Assert.Equal("", back.Rows[0]["Address"]);
        }

        [Fact]
        public void Package_TakesPriceTypesWithIsDiscount()
        {
            string file = NewDbFile();
            Assert.True(DbTable.CreateSqliteDb(file));
            DataTable dt = new DataTable();
            foreach (string c in new[] { "PriceTypeID", "PriceType", "PriceName", "Type", "SaleOrBuy", "FullName", "Comment", "isDiscount" })
            {
                dt.Columns.Add(c);
            }
            dt.Rows.Add("RetailPrice", "RetailPrice", "RetailPrice", "DefaultSalePrice", "Sale", "零售价", "零售价", "0");
            dt.Rows.Add("ZK1", "ZK1", "", "", "Sale", "折扣", "折扣", "1");

            Assert.True(SQLiteFill.FillTable(dt, "Belrator_PriceType", "Data Source=" + file));

            DataTable back = ReadSqlite(file, "select PriceTypeID,isDiscount from Belrator_PriceType order by PriceTypeID");
            Assert.Equal(2, back.Rows.Count);
            // isDiscount must be a column of the package's price-type table, or the fill would
            // fail.
            Assert.Equal("1", back.Rows[1]["isDiscount"]);
        }

        [Fact]
        public void PictureRows_ReachImageTableAsBase64()
        {
            string file = NewDbFile();
            DbTable.CreateSqliteDbPic(file);
            DataTable dt = new DataTable();
            foreach (string c in new[] { "Nub", "PtypeID_", "NubCount", "xiwamaxtime", "tag", "Image" })
            {
                dt.Columns.Add(c);
            }
            dt.Columns.Add("ImagesAddress", typeof(byte[]));
            dt.Rows.Add("7", "0000100001", "1", "2024-01-01", "0", "", new byte[] { 1, 2, 3 });
            dt.Rows.Add("8", "0000100002", "1", "2024-01-01", "0", "", DBNull.Value);

            // ImagesToText turns the byte column into text before the fill, because the package
            // table stores images as text.
            Assert.True(SQLiteFill.FillTable(SQLiteFill.ImagesToText(dt), "Belrator_PtypeImage", "Data Source=" + file));

            DataTable back = ReadSqlite(file, "select Nub,Image from Belrator_PtypeImage order by Nub");
            // Bytes {1,2,3} become base64 "AQID". A DBNull image becomes "".
            Assert.Equal("AQID", back.Rows[0]["Image"]);
            Assert.Equal("", back.Rows[1]["Image"]);
        }

        // --- small helpers ---

        [Fact]
        public void ChineseSpell_GivesInitialsAndKeepsOtherCharacters()
        {
            // Chinese characters become their uppercase initials. Letters and digits pass through
            // unchanged.
            Assert.Equal("ZSab1", GetChineseSpell.Convert("张三ab1"));
        }

        public class Row
        {
            public string TypeName { get; set; }
            public int SysID { get; set; }
            public string Comment { get; set; }
        }

        [Fact]
        public void ToList_MapsColumnsToPropertiesIgnoringCase()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("typename");
            dt.Columns.Add("SysID", typeof(long));
            dt.Columns.Add("Comment");
            dt.Columns.Add("Other");
            // The lowercase "typename" still maps to TypeName. The long 3 converts to int, DBNull
            // becomes null, and the unmatched "Other" column is ignored.
            dt.Rows.Add("EditionType", 3L, DBNull.Value, "x");

            Row row = SqlHelper.ToList<Row>(dt).Single();
            Assert.Equal("EditionType", row.TypeName);
            Assert.Equal(3, row.SysID);
            Assert.Null(row.Comment);
        }

        [Fact]
        public void CompressBytes_IsGZipOfTheData()
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(new string('a', 1000));
            byte[] packed = CompressHelper.CompressBytes(data);
            // 1000 identical bytes must shrink, and the output must be plain GZip that GZipStream
            // can read back.
            Assert.True(packed.Length < data.Length);
            using (GZipStream zip = new GZipStream(new MemoryStream(packed), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                zip.CopyTo(ms);
                Assert.Equal(data, ms.ToArray());
            }
        }

        [Fact]
        public void Register_Md5OfTextAndKey_AndVirtualNameAppendedToMac()
        {
            Belrator_Register reg = new Belrator_Register();
            // The key is appended to the text before hashing: "a" + "bc" hashes "abc", returned as
            // uppercase hex.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", reg.MD5Encrypt("a", "bc"));
            // The virtual name is appended directly, with no separator.
            Assert.Equal(reg.GetPCMACaddress() + "site1", reg.GetPCMACaddress("site1"));
        }
    }
}
