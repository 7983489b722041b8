using DBUtility.DBManager;
using Model;
using static Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json.Converters;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Web;
namespace DBUtility.PhoneInterface
{
    partial class FZNetII66: BasePhoneInterface
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. A null input is returned as null.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// True only when path resolves to a location under folder. GetFullPath resolves ".."
        /// segments first, so a name that climbs out of the folder fails the check.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            // The trailing separator is trimmed and then added back exactly once. Without it a
            // sibling folder such as "ptype2" would pass the prefix test for "ptype".
            string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The comparison ignores case because Windows paths are case-insensitive.
            return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns true when the bill's data is missing or incomplete, and false only when every
        /// checked header row has its detail rows. Each BillTypeID maps to its own pair of header
        /// and detail tables. Any unlisted type falls through to the retail data and detail tables.
        /// </summary>
        public override bool ifDataTrue(string DbName, string billnumberid, string BillTypeID)
        {
            bool flag = false;
            string bill_Vchcode = "";
            bill_Vchcode = GetBillcode(DbName, billnumberid);//查询单据vchcode
            // A DBNull Vchcode turns into "" through ToString, so a bill with no code is reported
            // as incomplete without querying the bill tables.
            if (bill_Vchcode == "")
            {
                flag = true;
                return flag;
            }
            string sql = "";
            string sql2 = "";
            if (BillTypeID == "34")
            {
                // Rows with PHRows '0' are left out, so they need no detail rows. If no rows are
                // left after this filter, the bill counts as incomplete.
                sql = " SELECT PHRows,DlyOrder FROM dbo.BuyBillData where Vchcode=" + bill_Vchcode + " and  PHRows!='0' ";
                DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // A header row is matched to its detail rows by both PHRows and DlyOrder.
                        // A single header row with no detail rows makes the whole bill incomplete.
                        sql2 = " SELECT CostTotal,PHRows,* FROM dbo.BuyBillDatadetail where PHRows='" + dt.Rows[i]["PHRows"].ToString() + "' and DlyOrder='" + dt.Rows[i]["DlyOrder"].ToString() + "'; ";
                        DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
                        if (dt2.Rows.Count > 0)
                        { }
                        else
                        {
                            flag = true;
                            return flag;
                        }
                    }
                }
                else
                {
                    flag = true;
                    return flag;
                }
            }
            else if (BillTypeID == "11" || BillTypeID == "45")
            {
                sql = " SELECT PHRows,DlyOrder FROM dbo.SaleBillData where Vchcode=" + bill_Vchcode + " and  PHRows!='0' ";
                DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sql2 = " SELECT CostTotal,PHRows,* FROM dbo.SaleBillDataDetail where PHRows='" + dt.Rows[i]["PHRows"].ToString() + "' and DlyOrder='" + dt.Rows[i]["DlyOrder"].ToString() + "'; ";
                        DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
                        if (dt2.Rows.Count > 0)
                        { }
                        else
                        {
                            flag = true;
                            return flag;
                        }
                    }
                }
                else
                {
                    flag = true;
                    return flag;
                }
            }
            else if (BillTypeID == "17")
            {
                sql = " SELECT PHRows,DlyOrder FROM dbo.StockBillData where Vchcode=" + bill_Vchcode + " and  PHRows!='0' ";
                DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sql2 = " SELECT CostTotal,PHRows FROM dbo.StockBillDataDetail where PHRows='" + dt.Rows[i]["PHRows"].ToString() + "' and DlyOrder='" + dt.Rows[i]["DlyOrder"].ToString() + "'; ";
                        DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
                        if (dt2.Rows.Count > 0)
                        { }
                        else
                        {
                            flag = true;
                            return flag;
                        }
                    }
                }
                else
                {
                    flag = true;
                    return flag;
                }
            }
            else if (BillTypeID == "4" || BillTypeID == "66")
            {
                // Money bills have no PHRows/DlyOrder pairing. The check only asks that MoneyBillA
                // holds at least one row with the same Vchcode.
                sql = " SELECT * FROM dbo.MoneyBill where Vchcode='" + bill_Vchcode + "' ";
                DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sql2 = " SELECT * FROM dbo.MoneyBillA where  Vchcode='" + bill_Vchcode + "' ";
                        DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
                        if (dt2.Rows.Count < 1)
                        {
                            flag = true;
                            return flag;
                        }
                    }
                }
                else
                {
                    flag = true;
                    return flag;
                }
            }
            else if (BillTypeID == "12")
            {
                // Retail bills follow the same pattern as money bills, with RetailBillData as the
                // detail table keyed by Vchcode.
                sql = " SELECT * FROM dbo.RetailBill where Vchcode='" + bill_Vchcode + "' ";
                DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sql2 = " SELECT * FROM dbo.RetailBillData where  Vchcode='" + bill_Vchcode + "' ";
                        DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
                        if (dt2.Rows.Count < 1)
                        {
                            flag = true;
                            return flag;
                        }
                    }
                }
                else
                {
                    flag = true;
                    return flag;
                }
            }
            else
            {
                sql = " SELECT PHRows,DlyOrder FROM dbo.RetailBillData where Vchcode=" + bill_Vchcode + " and  PHRows!='0' ";
                DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sql2 = " SELECT CostTotal,PHRows,* FROM dbo.RetailBillDataDetail where PHRows='" + dt.Rows[i]["PHRows"].ToString() + "' and DlyOrder='" + dt.Rows[i]["DlyOrder"].ToString() + "'; ";
                        DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
                        if (dt2.Rows.Count > 0)
                        { }
                        else
                        {
                            flag = true;
                            return flag;
                        }
                    }
                }
                else
                {
                    flag = true;
                    return flag;
                }
            }
            return flag;
        }
        /// <summary>
        /// Returns the Vchcode of the index row with the highest num for this BillNumberID, which
        /// is the latest entry for that bill.
        /// </summary>
        public string GetBillcode(string DbName, string billnumberid)
        {
            string ss = "";
            string sql = "";
            sql = " select top 1 Vchcode from Belrator_BillIndex  where BillNumberID='" + SqlLiteral(billnumberid) + "'  order by num desc ";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            ss = dt.Rows[0][0].ToString();
            return ss;
        }
        /// <summary>
        /// True only when the latest index entry for billnumberid has a dlyndx row with the same
        /// Number and draft='2'. With no index entry the result stays false.
        /// </summary>
        public override bool IfEXistsBillcode(string DbName, string billnumberid, string billtypeid)
        {
            bool flag = false;
            string sql = "";
            string sql2 = "";
            sql = " select top 1 BillCode from Belrator_BillIndex  where BillNumberID='" + SqlLiteral(billnumberid) + "'  order by num desc ";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                sql2 = " select top 1 * from dlyndx where Number='" + dt.Rows[0][0].ToString() + "' AND draft='2' ";
            }
            if (sql2 == "")
            {

            }
            else
            {
                DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];//获取最新单据的草稿状态
                if (dt2.Rows.Count > 0)
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// The query is built only for bill types 7 and 8.
        /// </summary>
        public override bool ifoverExists(string DbName, string billtypeid, string vchcode)
        {
            StringBuilder sqlStr = new StringBuilder();


            if (billtypeid == "7" || billtypeid == "8")
            {
                // The CAST to DECIMAL(10,0) drops the fraction so the text parses with int.Parse.
                // For example, a sum of 12.00 becomes "12". The result is true when the summed
                // ToQty is positive.
                sqlStr.Append(" SELECT  CAST(SUM(ToQty)  AS DECIMAL(10,0)) AS ToQty FROM DlyNdxOrder WHERE  vchcode='" + SqlLiteral(vchcode) + "' ");
            }
            bool flag = false;
            DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sqlStr.ToString()).Tables[0];
            if (dt2.Rows.Count > 0)
            {
                if (dt2.Rows[0][0] != DBNull.Value && int.Parse(dt2.Rows[0][0].ToString()) > 0)
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// Runs the same ToQty sum over DlyNdxOrder as ifoverExists and gives true under the same
        /// condition.
        /// </summary>
        public override bool ifusedExists(string DbName, string billtypeid, string vchcode)
        {
            StringBuilder sqlStr = new StringBuilder();


            if (billtypeid == "7" || billtypeid == "8")
            {
                sqlStr.Append(" SELECT  CAST(SUM(ToQty)  AS DECIMAL(10,0)) AS ToQty FROM DlyNdxOrder WHERE  vchcode='" + SqlLiteral(vchcode) + "' ");
            }
            bool flag = false;
            DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sqlStr.ToString()).Tables[0];
            if (dt2.Rows.Count > 0)
            {
                if (dt2.Rows[0][0] != DBNull.Value && int.Parse(dt2.Rows[0][0].ToString()) > 0)
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// True when any row exists for vchcode. Types 7 and 8 are counted in dlyndxorder and every
        /// other type in DlyNdx.
        /// </summary>
        public override bool ifztExists(string DbName, string billtypeid, string vchcode)
        {
            StringBuilder sqlStr = new StringBuilder();

            if (billtypeid == "7" || billtypeid == "8")
            {
                sqlStr.Append("select count(*) count from dlyndxorder ");
                sqlStr.Append(" where vchcode='" + SqlLiteral(vchcode) + "'   ");
            }
            else
            {
                sqlStr.Append("select count(*) count from DlyNdx");
                sqlStr.Append(" where vchcode='" + SqlLiteral(vchcode) + "' ");

            }
            bool flag = false;
            DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sqlStr.ToString()).Tables[0];
            if (dt2.Rows.Count > 0)
            {
                if (int.Parse(dt2.Rows[0][0].ToString()) > 0)
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// Creates a product from the posted JSON and returns "UsercodeRepeat", "BarCodeRepeat" or
        /// the new TypeID. After the product row exists, colours, sizes, barcodes, prices and the
        /// picture are each written in their own step. A failure in most of these steps is
        /// swallowed, so the product can be returned without them.
        /// </summary>
        public override string InsertPtype(string DbName, string BelratorValue)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            DataTable dt = new DataTable();

            InsertP BelratorPtype = JsonConvert.DeserializeObject<InsertP>(BelratorValue);
            Dictionary<string, object> Param = new Dictionary<string, object>();
            try
            {
                // The duplicate checks run only when a UserCode is given. Any exception here, for
                // example from a null UserCode, is swallowed and creation goes on.
                if (BelratorPtype.UserCode.ToString() != "")
                {
                    string sql = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + SqlLiteral(BelratorPtype.UserCode.ToString()) + "'  ";
                    DataTable dtCount = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (int.Parse(dtCount.Rows[0][0].ToString()) > 0)
                    {
                        return "UsercodeRepeat";
                    }
                    sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlLiteral(BelratorPtype.Barcode) + "'   ";
                    dtCount = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (int.Parse(dtCount.Rows[0][0].ToString()) > 0)
                    {
                        return "BarCodeRepeat";
                    }
                }
            }
            catch
            {
            }

            string Formatid = "";
            string BarPlan = "";
            // BarPlan "1", "2" and "3" select a barcode plan by its PlanDetail text.
            if (BelratorPtype.BarPlan == "1")
            {
                BarPlan = "商品";
            }
            else if (BelratorPtype.BarPlan == "2")
            {
                BarPlan = "商品+颜色+尺码";
            }
            else if (BelratorPtype.BarPlan == "3")
            {
                BarPlan = "商品+尺码+颜色";
            }
            DataTable dt3 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + BarPlan + "'").Tables[0];
            // Formatid falls back to "1" when no plan row is found or its PlanId is empty.
            if (dt3.Rows.Count > 0)
            {
                if (dt3.Rows[0][0].ToString() != "")
                {
                    Formatid = dt3.Rows[0][0].ToString();
                }
                else
                {
                    Formatid = "1";
                }
            }
            else
            {
                Formatid = "1";
            }

            string sizegroupid = "2";
            string colorgroupid = "1";
            // This test reads the lists as posted, before the blank-to-"1" defaults below are
            // applied.
            if (BelratorPtype.ColorIdList.Length == 0)
            {
                if (BelratorPtype.SizeIdList.Length == 0)
                {
                    colorgroupid = "1";
                    sizegroupid = "2";
                }
                else
                {
                    colorgroupid = "1";
                    sizegroupid = "2";
                }

            }
            else
            {
                if (BelratorPtype.SizeIdList.Length == 0)
                {
                    colorgroupid = "1";
                    sizegroupid = "1";
                }
                else
                {
                    colorgroupid = "1";
                    sizegroupid = "2";
                }
            }

            string cspz = "0";
            // A blank colour or size list becomes "1", so both lists are non-blank from here on.
            if (BelratorPtype.ColorIdList.ToString().Trim() == "")
            {
                BelratorPtype.ColorIdList = "1";
            }
            if (BelratorPtype.SizeIdList.ToString().Trim() == "")
            {
                BelratorPtype.SizeIdList = "1";
            }
            // cspz is set from which lists equal "1". Both "1" gives 3, only colour "1" gives 2,
            // only size "1" gives 1, and neither gives 0.
            if (BelratorPtype.ColorIdList == "1")
            {


                if (BelratorPtype.SizeIdList == "1")
                {
                    cspz = "3";
                }
                else
                {
                    cspz = "2";
                }

            }
            else
            {

                if (BelratorPtype.SizeIdList == "1")
                {
                    cspz = "1";
                }
            }
            p["Parid"] = BelratorPtype.Parid;
            p["dbname"] = "PTYPE";
            p["FullName"] = BelratorPtype.FullName;
            p["Name"] = BelratorPtype.NamePy;
            p["UserCode"] = BelratorPtype.UserCode;
            p["Standard"] = BelratorPtype.Standard;
            p["Type"] = BelratorPtype.Type;
            p["Area"] = BelratorPtype.Area;
            p["Unit1"] = BelratorPtype.Unit1;
            p["Unit2"] = BelratorPtype.Unit2;
            p["UnitRate1"] = "1";
            p["UnitRate2"] = BelratorPtype.UnitRate3;
            p["preprice1"] = BelratorPtype.SalePrice1;
            p["preprice2"] = BelratorPtype.SalePrice2;
            p["preprice3"] = BelratorPtype.SalePrice3;
            p["preprice4"] = BelratorPtype.SalePrice4;
            // A blank retail or minimum price is sent to the procedure as "0".
            p["retailprice"] = BelratorPtype.RetailPrice == "" ? "0" : BelratorPtype.RetailPrice;
            p["minprice"] = BelratorPtype.LowSalePrice == "" ? "0" : BelratorPtype.LowSalePrice;
            p["LifeMonth"] = "1";
            p["LifeDay"] = "1";
            p["CostMode"] = "0";
            p["Comment"] = BelratorPtype.Comment;
            p["namepy"] = BelratorPtype.NamePy;
            p["Barcode"] = BelratorPtype.Barcode;
            p["sizegroupid"] = BelratorPtype.Sizegroupid;
            p["colorgroupid"] = colorgroupid;
            p["breakwarn"] = "0";
            p["Formatid"] = Formatid;
            p["cspz"] = cspz;//颜色尺码模式
            p["backRec"] = "";
            p["material"] = "";
            p["season"] = "";
            p["category"] = "";
            p["year"] = "";
            p["trade"] = "";
            p["stop"] = "";
            p["discount"] = "1";
            p["discount1"] = "1";
            p["discount2"] = "1";
            p["discount3"] = "1";
            p["newtypeid"] = "";
            // StopDate is set to 90 days after today, while Issuedate is today.
            p["StopDate"] = DateTime.Now.AddDays(90).ToString("yyyy-MM-dd");
            p["ColorIdList"] = BelratorPtype.ColorIdList;
            p["SizeIdList"] = BelratorPtype.SizeIdList;
            p["iPa1"] = "0";
            p["iPa2"] = "0";
            p["iPa3"] = "0";
            p["iPa4"] = "0";
            p["Issuedate"] = DateTime.Now.ToString("yyyy-MM-dd");
            p["btypeid"] = BelratorPtype.BTypeID_;
            p["changerule"] = "3";
            p["Custom1"] = "";
            p["Custom2"] = "";
            p["Custom3"] = "";
            p["Custom4"] = "";
            p["Custom5"] = "";
            p["singleunit"] = "0";
            p["BuyUnit"] = "1";
            p["SaleUnit"] = "1";
            p["PhUnit"] = "1";
            p["GoodsUnit"] = "1";
            p["AttributeId1"] = "0";
            p["AttributeId2"] = "0";
            p["AttributeId3"] = "0";
            p["AttributeId4"] = "0";
            p["AttributeId5"] = "0";
            p["AttributeId6"] = "0";
            p["AttributeId7"] = "0";
            p["AttributeId8"] = "0";

            // FzInsertP creates the product row. Everything below reads the new TypeID back
            // instead of taking it from this call.
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fznet92("FzInsertP", dt, p).Copy();//调用存储过程

            string Rst = "";
            // The new product is found again by UserCode together with FullName. The follow-up
            // writes run only when exactly one row matches.
            string sql2 = "select typeid from ptype where usercode='" + SqlLiteral(BelratorPtype.UserCode) + "' and fullname='" + SqlLiteral(BelratorPtype.FullName) + "' ";
            DataTable dt2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
            if (dt2.Rows.Count == 1)
            {
                string sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dt2.Rows[0][0].ToString() + "' and TypeID!='" + dt2.Rows[0][0].ToString() + "'  ";
                dt3 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (int.Parse(dt3.Rows[0][0].ToString()) > 0)
                {
                    Rst = "BarCodeRepeat";
                }
                else
                {
                    try
                    {
                        // A barcode-generation failure is ignored, so the product still gets its
                        // colours, sizes and prices.
                        Param = new Dictionary<string, object>();
                        Param["Formatid"] = Formatid;
                        Param["PtypeID"] = dt2.Rows[0][0].ToString();
                        Param["cspz"] = "0";
                        Param["Barcode"] = BelratorPtype.Barcode;
                        Param["ColorIdList"] = BelratorPtype.ColorIdList.ToString() == "" ? "1" : BelratorPtype.ColorIdList.ToString();
                        Param["SizeIdList"] = BelratorPtype.SizeIdList == "" ? "1" : BelratorPtype.SizeIdList.ToString();
                        Param["AttributeId1"] = "0";
                        Param["AttributeId2"] = "0";
                        Param["AttributeId3"] = "0";
                        Param["AttributeId4"] = "0";
                        Param["AttributeId5"] = "0";
                        Param["AttributeId6"] = "0";
                        Param["AttributeId7"] = "0";
                        Param["AttributeId8"] = "0";
                        Param["AttributeId9"] = "0";
                        Param["AttributeId10"] = "0";
                        Param["AttributeId11"] = "0";
                        Param["AttributeId12"] = "0";
                        Param["AttributeId13"] = "0";
                        Param["AttributeId14"] = "0";
                        Param["AttributeId15"] = "0";
                        Param["AttributeId16"] = "0";
                        Param["Btypeid"] = "";
                        Param["mode"] = "";
                        Param["AttributeFlagId"] = "0";
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", Param);
                    }
                    catch
                    { }
                }
                try
                {
                    // One PtypeColor row is added per comma-separated id, for example "3,5" adds
                    // two rows. A list without a comma adds a single row.
                    if (BelratorPtype.ColorIdList.Trim().Length > 0)
                    {
                        if (BelratorPtype.ColorIdList.Contains(","))
                        {
                            string[] coloridlist = BelratorPtype.ColorIdList.Split(',');
                            for (int i = 0; i < coloridlist.Length; i++)
                            {
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + SqlLiteral(coloridlist[i].ToString()) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + SqlLiteral(BelratorPtype.ColorIdList) + "', '0' ) ");
                        }
                    }
                }
                catch { }
                try
                {
                    // Sizes follow the same one-row-per-id rule as colours.
                    if (BelratorPtype.SizeIdList.Trim().Length > 0)
                    {
                        if (BelratorPtype.SizeIdList.Contains(","))
                        {
                            string[] Sizelist = BelratorPtype.SizeIdList.Split(',');
                            for (int i = 0; i < Sizelist.Length; i++)
                            {
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + SqlLiteral(Sizelist[i].ToString()) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + SqlLiteral(BelratorPtype.SizeIdList) + "', '0' ) ");
                        }
                    }
                }
                catch { }

                try
                {
                    // xw_GetBasicData is run with mode "P" and the current highest UpdateTag. Its
                    // result and any failure are ignored.
                    sql = "  SELECT  MAX(UpdateTag) UpdateTag FROM Ptype  ";
                    DataTable dt4 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (dt4.Rows.Count > 0)
                    {
                        Param = new Dictionary<string, object>();
                        Param["cMode"] = "P";
                        Param["nUpdateTag"] = dt4.Rows[0]["UpdateTag"].ToString();
                        bool Result = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("xw_GetBasicData", Param);
                    }
                }
                catch { }
                Param = new Dictionary<string, object>();
                Param["ptypeid"] = dt2.Rows[0][0].ToString();
                // Existing price rows are cleared first, so only the non-empty prices below end up
                // stored for this product.
                Boolean Result1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", Param);
                // Each non-empty price field is written under its own price type. RetailPrice,
                // SalePrice1 to SalePrice5, and BuyPrice1 and BuyPrice2 each map to a fixed code.
                if (BelratorPtype.RetailPrice != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "LSSJ1";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.RetailPrice;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.SalePrice1 != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "YSSJ1";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.SalePrice1;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.SalePrice2 != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "YSSJ2";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.SalePrice2;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.SalePrice3 != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "YSSJ3";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.SalePrice3;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.SalePrice4 != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "YSSJ4";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.SalePrice4;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.SalePrice5 != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "YSSJ5";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.SalePrice5;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.BuyPrice1 != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "YSCGJ1";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.BuyPrice1;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.BuyPrice2 != "")
                {
                    Param = new Dictionary<string, object>();
                    Param["priceTypeid"] = "YSCGJ2";
                    Param["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Param["price"] = BelratorPtype.BuyPrice2;
                    //调用存储过程
                    bool Result2 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Param);
                }
                if (BelratorPtype.Img != "")
                {
                    //保存图片到belrator
                    try
                    {
                        // The base64 picture is decoded and loaded as a Bitmap, then saved under
                        // UserData/ptype as FullName followed by UserCode plus ".jpg".
                        byte[] ByteImg = Convert.FromBase64String(BelratorPtype.Img);
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(ByteImg);
                        var image = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(ms);
                        string fullPathDirectory = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\" + "ptype";
                        if (!Directory.Exists(fullPathDirectory))
                        {
                            Directory.CreateDirectory(fullPathDirectory);
                        }
                        string ImgFileName = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + BelratorPtype.FullName + BelratorPtype.UserCode + ".jpg";//图片名称
                        string ImgFileNameH = "UserData/ptype/" + BelratorPtype.FullName + BelratorPtype.UserCode + ".jpg";//图片 相对路径
                        string ImgSavePath = System.Web.HttpContext.Current.Server.MapPath(ImgFileNameH);
                        string ImgSaveDirectory = System.Web.HttpContext.Current.Server.MapPath("UserData/ptype");
                        // The file is written through the MapPath path and read back through the
                        // AppDomainAppPath path, so both must stay inside the ptype folder. A name
                        // containing "..\" is rejected here, and the outer catch swallows the
                        // rejection.
                        if (!IsInsideFolder(fullPathDirectory, ImgFileName) || !IsInsideFolder(ImgSaveDirectory, ImgSavePath))
                        {
                            image.Dispose();
                            throw new InvalidOperationException("Invalid image file name.");
                        }
                        image.Save(ImgSavePath);
                        image.Dispose();
                        // The saved file is read back in full, so the database copy matches what
                        // is on disk.
                        FileStream HyFileStream = new FileStream(ImgFileName, FileMode.Open);
                        byte[] Imgbyt = new byte[HyFileStream.Length];
                        BinaryReader read = new BinaryReader(HyFileStream);
                        Imgbyt = read.ReadBytes(Convert.ToInt32(HyFileStream.Length));
                        read.Close();
                        try
                        {
                            // Picture slot NubCount 1 is updated when it already exists and
                            // inserted otherwise, so repeated saves keep a single row.
                            string sql3 = "select * from Belrator_PtypeImage where ptypeid_='" + dt2.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            DataTable dt6 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql3).Tables[0];
                            if (dt6.Rows.Count > 0)
                            {
                                sql3 = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dt2.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                            }
                            else
                            {
                                string sql4 = "insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')";
                                sql3 = string.Format(sql4, dt2.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                            }
                            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Write(sql3, Imgbyt);
                        }
                        catch
                        {
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    //同时保存图片到client端
                    try
                    {
                        // PTypeGraph receives the decoded posted bytes, not the re-saved file. The
                        // row is inserted first and Graph is then set through the @image
                        // parameter. If the insert fails, the update in the same try is skipped as
                        // well.
                        byte[] ByteImg = Convert.FromBase64String(BelratorPtype.Img);
                        SqlParameter[] parameters = {
                                          new SqlParameter("@image",ByteImg)};
                        sql2 = "insert into PTypeGraph (PTypeID)  values ('" + dt2.Rows[0][0].ToString() + "') ";
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql2);
                        sql2 = " update    PTypeGraph  set PTypeID='" + dt2.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dt2.Rows[0][0].ToString() + "'";
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql2.ToString(), parameters);
                    }
                    catch { }
                }
                // The new TypeID is returned even when the barcode check above set Rst to
                // "BarCodeRepeat".
                Rst = dt2.Rows[0][0].ToString();
                return Rst;
            }
            else
            {
                Rst = dt2.Rows[0][0].ToString();
                return Rst;
            }
        }
    }
}
