/*
 * Updates one product's record in the ptype table and its related tables from a JSON payload. It
 * also runs read-only queries that return DataTables for incremental sync, reads a stored product
 * image back as base64, and loads the detail lines of one voucher. Every statement goes through
 * DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), so the target database is chosen by name on
 * each call. Text is placed inside SQL literals through SqlText, and UpdateTag thresholds go
 * through SqlNumber. UpdatePtypeFZ sets the product's UpdateTag, and the sync queries filter on
 * updatetag being greater than a caller value, so an edited product shows up again in later pulls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV80 : FZSIIV30
    {
        /// <summary>
        /// Turns the value into a string and doubles every single quote so it can sit inside a
        /// '...' literal, for example O'Neil becomes O''Neil. A null value becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Checks that an UpdateTag threshold is a plain decimal number before it is appended
        /// unquoted after "updatetag&gt;".
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            // The value is trimmed first because the number styles used below do not allow leading
            // or trailing white space. Null becomes empty, which then fails to parse.
            string text = value == null ? "" : value.Trim();
            // Only an optional leading sign and a decimal point are accepted, in invariant
            // culture. "12.5", " -3 " and "7" pass, while "1,000", "1e3" and "" are rejected.
            if (!decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                // This exception is not caught in any of the Get…CYList methods, so an invalid
                // threshold reaches their caller.
                throw new ArgumentException("Invalid UpdateTag value.", "value");
            }
            // The trimmed text is returned, not the parsed decimal, so the digits go into the SQL
            // exactly as the caller wrote them.
            return text;
        }

        /// <summary>
        /// 更新商品档案
        /// </summary>
        public override string UpdatePtypeFZ(string DbName, string BelratorValue)
        {
            // Stays empty unless the second phase runs. If the product row is not found exactly
            // once after the update, the method returns this empty string rather than "SUC" or
            // "FAI".
            string result1 = "";
            // Shared by the FzUpdateP call and the later GeneratePtypeBar call, so both receive
            // the same format id.
            string Formatid = "";

            Dictionary<string, object> @params1 = new Dictionary<string, object>();
            DataTable dt = new DataTable();
            // Malformed JSON throws here, before the first try block, so it reaches the caller
            // instead of producing "FAI". A null model or a null string property fails inside the
            // try and returns "FAI".
            Model.JsonClass.UpdatePFZ model = (Model.JsonClass.UpdatePFZ)Newtonsoft.Json.JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdatePFZ));
            // Used only in the second phase to ask XW_GetUpdateTag for a new tag.
            Dictionary<string, object> @paramsForUpdateTag = new Dictionary<string, object>();
            // Stays "0" only when neither ColorIdList nor SizeIdList equals "1" after defaulting.
            string cspz = "0";
            try
            {
                //检查商品编码是否重复
                string UserCodeVigourSql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlText(model.UserCode)
                  + "' and TypeID!='" + SqlText(model.PTypeID_) + "' ";
                // Counts other products that already use this UserCode; the product itself is
                // excluded by TypeID. Unlike the barcode check, this runs even when UserCode is
                // empty.
                DataTable dt_UserCodeVigour = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(UserCodeVigourSql).Tables[0];
                int intnum = int.Parse(dt_UserCodeVigour.Rows[0][0].ToString());
                if (intnum > 0)
                {
                    return "商品编号重复!";
                }
                string convigour = " SELECT * FROM ptype WHERE TypeID='" + SqlText(model.PTypeID_) + "' ";
                // This product's existing row is read again just below, and that second result is
                // the one the method uses.
                DataTable dt_wooginte_ptype = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(convigour).Tables[0];
               
                string IssueDate_ = "";
                string StopDate_ = "";
                string Standard_ = "";
                string Area_ = "";
                convigour = " SELECT * FROM ptype WHERE TypeID='" + SqlText(model.PTypeID_) + "' ";
                dt_wooginte_ptype = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(convigour).Tables[0];
                // Standard, Area and IssueDate are carried from the existing row into FzUpdateP,
                // because the payload does not supply them. If the row is missing they stay empty
                // strings.
                if (dt_wooginte_ptype.Rows.Count > 0)
                {
                    IssueDate_ = dt_wooginte_ptype.Rows[0]["IssueDate"].ToString();
                    StopDate_ = dt_wooginte_ptype.Rows[0]["StopDate"].ToString();
                    Standard_ = dt_wooginte_ptype.Rows[0]["Standard"].ToString();
                    Area_ = dt_wooginte_ptype.Rows[0]["Area"].ToString();
                }

                string Barcodecontr = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(model.Barcode)
                    + "' and TypeID!='" + SqlText(model.PTypeID_) + "'  ";
                DataTable dt_Barcodecontr = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(Barcodecontr).Tables[0];
                // The duplicate query always runs, but a duplicate only blocks the update when a
                // non-empty barcode was sent. An empty barcode is never treated as a clash.
                if (model.Barcode.ToString() != "" && int.Parse(dt_Barcodecontr.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                string str = "";
                // Each of UserCode, FullName and BarCode is written by its own UPDATE, and only
                // when non-empty, so an empty field leaves the stored value alone. Nothing in this
                // method wraps these statements in a transaction, so a later exception still
                // leaves them applied.
                if (model.UserCode.ToString() != "")
                {
                    str = " UPDATE ptype SET UserCode='" + SqlText(model.UserCode)
                        + "'   WHERE TypeID='" + SqlText(model.PTypeID_) + "' ";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str);
                }

                if (model.FullName.ToString() != "")
                {
                    str = " UPDATE ptype SET FullName='" + SqlText(model.FullName)
                        + "'   WHERE TypeID='" + SqlText(model.PTypeID_) + "' ";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str);
                }
                if (model.Barcode.ToString() != "")
                {
                    str = " UPDATE ptype SET BarCode='" + SqlText(model.Barcode)
                        + "'   WHERE TypeID='" + SqlText(model.PTypeID_) + "' ";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str);
                }
                // Formatid is chosen in this order. A BarCodePlan row whose PlanDetail equals
                // BarPlan supplies its PlanId, or "1" if that PlanId is empty. With no matching
                // plan, the product's current formatid is used, or "1" when the product row is
                // missing.
                DataTable dtBarCodePlan = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlText(model.BarPlan) + "'").Tables[0];
                if (dtBarCodePlan.Rows.Count > 0)
                {
                    if (dtBarCodePlan.Rows[0][0].ToString() != "")
                    {
                        Formatid = dtBarCodePlan.Rows[0][0].ToString();
                    }
                    else
                    {
                        Formatid = "1";
                    }
                }
                else
                {
                    DataTable dt_Formatid = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("select formatid from ptype WHERE TypeID='" + SqlText(model.PTypeID_) + "' ").Tables[0];
                    // A NULL formatid column converts to an empty string through DBNull.ToString,
                    // so Formatid can end up empty here.
                    Formatid = dt_Formatid.Rows.Count > 0 && Formatid != null ? dt_Formatid.Rows[0][0].ToString() : "1";
                }
                // Blank or white-space-only lists are replaced by "1" before cspz is derived. The
                // later color and size writes then always have at least one id to store.
                if (model.ColorIdList.ToString().Trim() == "")
                {
                    model.ColorIdList = "1";
                }
                if (model.SizeIdList.ToString().Trim() == "")
                {
                    model.SizeIdList = "1";
                }
                // cspz is set from exact string matches, not from list contents. Color "1" with
                // size "1" gives "3", and color "1" with any other size list gives "2". Color
                // "3,5" with size "1" gives "1", and any other pair keeps "0", so "1,2" does not
                // count as "1".
                if (model.ColorIdList == "1")
                {
                    if (model.SizeIdList == "1")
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
                    if (model.SizeIdList == "1")
                    {
                        cspz = "1";
                    }
                }
                // Builds the input set for FzUpdateP. Only the model fields, the three values
                // copied from the existing row, Formatid and cspz vary between calls, and every
                // other entry is a constant sent on each update.
                @params1["typeId"] = model.PTypeID_;
                @params1["dbname"] = "PTYPE";
                @params1["FullName"] = model.FullName;
                // Name and namepy both take model.NamePy.
                @params1["Name"] = model.NamePy;
                @params1["UserCode"] = model.UserCode;
                @params1["Standard"] = Standard_;
                @params1["Type"] = model.Type;
                @params1["Area"] = Area_;
                @params1["Unit1"] = model.Unit1;
                @params1["Unit2"] = model.Unit2;
                @params1["UnitRate1"] = "1";
                @params1["UnitRate2"] = model.UnitRate2;
                @params1["preprice1"] = model.SalePrice1;
                @params1["preprice2"] = model.SalePrice2;
                @params1["preprice3"] = model.SalePrice3;
                @params1["preprice4"] = model.SalePrice4;
                // Empty retail and minimum prices are sent as "0", while empty wholesale prices
                // above are passed through as they are.
                @params1["retailprice"] = model.RetailPrice == "" ? "0" : model.RetailPrice;
                @params1["minprice"] = model.LowSalePrice == "" ? "0" : model.LowSalePrice;
                @params1["LifeMonth"] = "1";
                @params1["LifeDay"] = "1";
                @params1["CostMode"] = "0";
                @params1["Comment"] = model.Comment;
                @params1["namepy"] = model.NamePy;
                @params1["Barcode"] = model.Barcode;
                @params1["sizegroupid"] = model.Sizegroupid;
                @params1["colorgroupid"] = "1";
                @params1["breakwarn"] = "0";
                @params1["cspz"] = cspz;
                @params1["material"] = "";
                @params1["season"] = 0;
                @params1["category"] = 0;
                @params1["year"] = 0;
                @params1["FORMATID"] = Formatid;
                @params1["trade"] = 0;
                @params1["stop"] = 0;
                @params1["discount"] = 0;
                @params1["discount1"] = 0;
                @params1["discount2"] = 0;
                @params1["discount3"] = 0;
                @params1["changechild"] = 0;
                // StopDate is sent as this fixed value, not as the StopDate read from the existing
                // row.
                @params1["StopDate"] = "2050-12-31";
                @params1["ColorIdList"] = model.ColorIdList;
                @params1["SizeIdList"] = model.SizeIdList;
                @params1["iPa1"] = 0;
                @params1["iPa2"] = 0;
                @params1["iPa3"] = 0;
                @params1["iPa4"] = 0;
                @params1["IssueDate"] = IssueDate_;
                @params1["Custom1"] = "";
                @params1["Custom2"] = "";
                @params1["Custom3"] = "";
                @params1["Custom4"] = "";
                @params1["Custom5"] = "";
                @params1["btypeid"] = model.BTypeID_;
                @params1["changerule"] = 3;
                @params1["singleunit"] = 0;
                @params1["BuyUnit"] = 1;
                @params1["SaleUnit"] = 1;
                @params1["PhUnit"] = 1;
                @params1["GoodsUnit"] = 1;
                @params1["AttributeId1"] = 0;
                @params1["AttributeId2"] = 0;
                @params1["AttributeId3"] = 0;
                @params1["AttributeId4"] = 0;
                @params1["AttributeId5"] = 0;
                @params1["AttributeId6"] = 0;
                @params1["AttributeId7"] = 0;
                @params1["AttributeId8"] = 0;
                @params1["IsDeleteUniq"] = 0;
                @params1["UseDays"] = 0;
                @params1["downWarn"] = 0;
                @params1["DZT"] = 0;
                @params1["defCostPrice"] = 0;
                // Calls the FzUpdateP procedure through the helper. It runs after the separate
                // field UPDATEs above, so those columns receive the same values twice.
                dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzUpdate("FzUpdateP", dt, @params1).Copy();
                // btypeid1 is written directly after the procedure, with the same BTypeID_ that
                // was passed as btypeid.
                str = "update ptype set btypeid1='" + SqlText(model.BTypeID_) + "' where TypeID='" + SqlText(model.PTypeID_) + "'";
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str);
            }
            catch
            {
                // Any exception in validation or in the core update ends the method with "FAI".
                // Statements that already ran before the exception stay applied.
                return "FAI";
            }

            try
            {
                // Reads the product back by id. The follow-up writes run only when exactly one row
                // matches, and several of them use this read-back typeid instead of
                // model.PTypeID_.
                string newptypeSql = " select typeid from ptype where typeid='" + SqlText(model.PTypeID_) + "'  ";
                DataTable newptypeSql_Table = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(newptypeSql).Tables[0];
                if (newptypeSql_Table.Rows.Count == 1)
                {
                    // Barcode generation has an empty catch, so a failure here does not stop the
                    // tag, color, size, price or image steps and does not affect the result.
                    try
                    {
                        @params1 = new Dictionary<string, object>();
                        @params1["Formatid"] = Formatid;
                        @params1["PtypeID"] = newptypeSql_Table.Rows[0][0].ToString();
                        @params1["cspz"] = cspz;
                        @params1["Barcode"] = model.Barcode;
                        @params1["ColorIdList"] = model.ColorIdList.ToString() == "" ? "1" : model.ColorIdList.ToString();
                        // Both lists were already defaulted to "1" when blank, so these are the
                        // same values used for cspz.
                        @params1["SizeIdList"] = model.SizeIdList == "" ? "1" : model.SizeIdList.ToString();
                        @params1["AttributeId1"] = "0";
                        @params1["AttributeId2"] = "0";
                        @params1["AttributeId3"] = "0";
                        @params1["AttributeId4"] = "0";
                        @params1["AttributeId5"] = "0";
                        @params1["AttributeId6"] = "0";
                        @params1["AttributeId7"] = "0";
                        @params1["AttributeId8"] = "0";
                        @params1["Btypeid"] = "";
                        @params1["mode"] = "";
                        @params1["Standard"] = "";
                        @params1["type"] = "";
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_run80U("GeneratePtypeBar", @params1);
                    }
                    catch
                    {
                    }
                    try
                    {
                        // Asks XW_GetUpdateTag for a tag for BaseType Ptype and stores the first
                        // cell of the first row as this product's UpdateTag. If the procedure
                        // returns no rows, Rows[0] throws and the method returns "FAI", skipping
                        // colors, sizes, prices and the image.
                        @paramsForUpdateTag["BaseType"] = "Ptype";
                        @paramsForUpdateTag["UpdateTag"] = "";
                        DataTable dt_tag = new DataTable();
                        dt_tag = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", dt_tag, @paramsForUpdateTag).Copy();
                        string str1 = "   UPDATE ptype SET UpdateTag='" + SqlText(dt_tag.Rows[0][0].ToString()) + "' WHERE TypeId='" + SqlText(model.PTypeID_) + "';  ";
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str1);
                        try
                        {
                            // Each color id is first deleted and then inserted for this product,
                            // so repeating an id does not duplicate the pair. Colors already
                            // stored but absent from the list are left in place.
                            if (model.ColorIdList.Trim().Length > 0)
                            {
                                if (model.ColorIdList.Contains(","))
                                {
                                    // Split does not trim, so "3, 5" stores "3" and " 5". An
                                    // exception part way through leaves the earlier ids written
                                    // and skips the rest, because the catch covers the whole loop.
                                    string[] colors = model.ColorIdList.Split(',');
                                    for (int i = 0; i < colors.Length; i++)
                                    {
                                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId='" + SqlText(model.PTypeID_) + "' and ColorId='" + SqlText(colors[i].ToString()) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + SqlText(model.PTypeID_) + "','" + SqlText(colors[i].ToString()) + "' ) ");
                                    }
                                }
                                else
                                {
                                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId='" + SqlText(model.PTypeID_) + "' and ColorId='" + SqlText(model.ColorIdList) + "' ; INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + SqlText(model.PTypeID_) + "','" + SqlText(model.ColorIdList) + "' ) ");
                                }
                            }
                        }
                        catch { }
                        try
                        {
                            // Sizes follow the same delete-then-insert rule as colors. A list of
                            // "1" was defaulted above, so at least one size row is always written.
                            if (model.SizeIdList.Trim().Length > 0)
                            {
                                if (model.SizeIdList.Contains(","))
                                {
                                    string[] sizes = model.SizeIdList.Split(',');
                                    for (int i = 0; i < sizes.Length; i++)
                                    {
                                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeSize where PtypeId='" + SqlText(model.PTypeID_) + "' and SizeId='" + SqlText(sizes[i].ToString()) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + SqlText(model.PTypeID_) + "','" + SqlText(sizes[i].ToString()) + "' ) ");
                                    }
                                }
                                else
                                {
                                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeSize where PtypeId='" + SqlText(model.PTypeID_) + "' and SizeId='" + SqlText(model.SizeIdList) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + SqlText(model.PTypeID_) + "','" + SqlText(model.SizeIdList) + "') ");
                                }
                            }
                        }
                        catch { }

                        //零售价
                        if (model.RetailPrice != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "LSSJ1";
                            @params1["Ptypeid"] = model.PTypeID_;
                            @params1["price"] = model.RetailPrice;
                            bool string11 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //批发价1
                        if (model.SalePrice1 != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "YSSJ1";
                            @params1["Ptypeid"] = model.PTypeID_;
                            @params1["price"] = model.SalePrice1;
                            bool string12 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //批发价2
                        if (model.SalePrice2 != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "YSSJ2";
                            @params1["Ptypeid"] = model.PTypeID_;
                            @params1["price"] = model.SalePrice2;
                            bool string13 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //批发价3
                        if (model.SalePrice3 != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "YSSJ3";
                            @params1["Ptypeid"] = model.PTypeID_;
                            @params1["price"] = model.SalePrice3;
                            bool string14 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //批发价4
                        if (model.SalePrice4 != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "YSSJ4";
                            @params1["Ptypeid"] = model.PTypeID_;
                            @params1["price"] = model.SalePrice4;
                            bool string15 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //批发价6
                        if (model.SalePrice6 != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "YSSJ6";
                            // This price, unlike the others, uses the typeid read back from ptype
                            // as its product id. It is also written before YSSJ5.
                            @params1["Ptypeid"] = newptypeSql_Table.Rows[0][0].ToString();
                            @params1["price"] = model.SalePrice6;
                            bool string17 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //批发价5
                        if (model.SalePrice5 != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "YSSJ5";
                            @params1["Ptypeid"] = model.PTypeID_;
                            @params1["price"] = model.SalePrice5;
                            bool string16 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //采购价1
                        if (model.BuyPrice1 != "")
                        {
                            @params1 = new Dictionary<string, object>();
                            @params1["priceTypeid"] = "YSCGJ1";
                            @params1["Ptypeid"] = model.PTypeID_;
                            @params1["price"] = model.BuyPrice1;
                            bool string18 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", @params1);
                        }
                        //图片
                        if (model.Img != "")
                        {
                            try
                            {
                                byte[] arrImg = Convert.FromBase64String(model.Img);
                                System.IO.MemoryStream ms1 = new System.IO.MemoryStream(arrImg);
                                // Decoding as a Bitmap rejects base64 that is not an image, and
                                // that exception skips the file and the Belrator_PtypeImage row.
                                System.Drawing.Bitmap bmpt1 = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(ms1);
                                String path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\ptype";
                                if (!(System.IO.Directory.Exists(path)))
                                    System.IO.Directory.CreateDirectory(path);

                                // The file name is FullName plus UserCode plus ".jpg". Backslashes
                                // become slashes so GetFileName keeps only the last segment, for
                                // example "Shirt\Red" with "001" gives "Red001.jpg".
                                string fileName = System.IO.Path.GetFileName((model.FullName + model.UserCode + ".jpg").Replace('\\', '/'));
                                string urlfilename = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//ptype//" + fileName;
                                string saveurl = "UserData/ptype/" + fileName;
                                // Image.Save with only a path keeps the decoded image's own
                                // format, so the .jpg extension does not convert the data.
                                // Server.MapPath needs a current HttpContext.
                                bmpt1.Save(System.Web.HttpContext.Current.Server.MapPath(saveurl));
                                bmpt1.Dispose();

                                // Reads back the file just saved, so the bytes stored below are
                                // the re-saved image, not the uploaded bytes. Closing the
                                // BinaryReader also closes the FileStream.
                                System.IO.FileStream fs = new System.IO.FileStream(urlfilename, System.IO.FileMode.Open);
                                byte[] bytes = new byte[fs.Length];
                                System.IO.BinaryReader r = new System.IO.BinaryReader(fs);
                                bytes = r.ReadBytes(Convert.ToInt32(fs.Length));
                                r.Close();
                                string sql1 = null;
                                try
                                {
                                    // The product's image uses the NubCount 1 slot. An existing
                                    // slot has its Image replaced, and otherwise a row is
                                    // inserted.
                                    sql1 = "select * from Belrator_PtypeImage where ptypeid_='" + SqlText(newptypeSql_Table.Rows[0][0].ToString()) + "'" + "  and NubCount='" + 1 + "'  ";
                                    DataTable dt_Imgsel = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql1).Tables[0];
                                    //如果查询得结果不为空，执行更新SQL语句
                                    if (dt_Imgsel.Rows.Count > 0)
                                    {
                                        sql1 = "" + "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + SqlText(newptypeSql_Table.Rows[0][0].ToString()) + "' and " +
                                            " NubCount='" + 1 + "'  ";
                                    }

                                    //如果查询得结果为空，执行新增SQL语句
                                    else
                                        sql1 = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", SqlText(newptypeSql_Table.Rows[0][0].ToString()), 1, DateTime.Now.ToString());
                                    // Write receives the file bytes alongside SQL text that refers
                                    // to @image.
                                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Write(sql1, bytes);
                                }
                                catch { }

                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                // PTypeGraph gets the original uploaded bytes, decoded again from
                                // the base64 text.
                                byte[] bt2 = Convert.FromBase64String(model.Img);
                                SqlParameter[] parameters1 = {
                                 new SqlParameter("@image", bt2) };
                                // A row holding only the id is inserted first, then Graph is set.
                                // The UPDATE sets Graph on every row with this id, and if the
                                // INSERT throws, the catch also skips the UPDATE.
                                str1 = "insert into PTypeGraph (PTypeID)  values ('" + SqlText(newptypeSql_Table.Rows[0][0].ToString()) + "') ";
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str1);
                                str1 = " update    PTypeGraph  set PTypeID='" + SqlText(newptypeSql_Table.Rows[0][0].ToString()) + "',Graph=@image  where PTypeID ='" + SqlText(newptypeSql_Table.Rows[0][0].ToString()) + "'"; DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str1.ToString(), parameters1);
                            }
                            catch
                            {
                            }
                        }

                        // Reached when the tag write and the price calls did not throw. Failures
                        // in barcodes, colors, sizes or the image do not prevent "SUC".
                        result1 = "SUC";
                    }
                    catch
                    {
                        // Returns "FAI" when the tag lookup, the UpdateTag write or any price call
                        // throws, so later steps in that block do not run.
                        result1 = "FAI";
                    }
                }
            }
            catch
            {
                result1 = "FAI";
            }
            return result1;
        }

        /// <summary>
        /// 查询单品的价格跟踪
        /// </summary>
        /// <param name="PTypeID"></param>
        /// <param name="BTypeID"></param>
        /// <returns></returns>
        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID ,string STYPEID)
        {
            DataTable dt = new DataTable();
            // Turns a comma-separated id list into quoted IN items, for example A,B becomes
            // 'A','B'. Quotes are doubled before commas are replaced, so an id containing a quote
            // stays inside its literal.
            PTypeID = PTypeID.Replace("'", "''").Replace(",", "','");
            PTypeID = "'" + PTypeID + "'";

            // The left join gives one row per price-trace row per unit of that product, and a
            // product with no unit rows still appears with a null UnitID_. Missing cost or sale
            // prices become 0 and are returned as text with two decimals.
            string str = @"SELECT WPU.UnitID_ ,cast( buydiscount as decimal(18,2)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount, BtypeID AS BTypeID_,PtypeID AS PTypeID_,   
                         Cast(Cast(ISNULL(costprice,'0') as decimal(18,2)) as varchar(20))  as CostPrice,
                         Cast(Cast(ISNULL(saleprice,'0') as decimal(18,2)) as varchar(20))  AS SalePrice  
                         FROM  PriceTrace  left join Belrator_PTypeUnits WPU on  PriceTrace.PtypeID=WPU.PTypeID_
                         where  BtypeID='" + SqlText(BTypeID) + "' and  PtypeID in(" + PTypeID + ") ";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dt);

        }

        /// <summary>
        /// 是否开启单据审核权限
        /// </summary>
        /// <returns></returns>
        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            // Returns true for every database and ETypeID_ without running a query.
            return true;
        }

        /// <summary>
        /// 查询图片
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public override string images(string DbName, string ptypeid)
        {
            string img = "";

            img = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + SqlText(ptypeid) + "'";


            DataTable dt = new DataTable();
            string bianma = "";
            try
            {
                // A failed query is swallowed, which leaves the table empty, so the method returns
                // "-1".
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(img.ToString(), dt);
            }
            catch (Exception)
            {
            }
            if (dt.Rows.Count > 0)
            {
                // Only the first PTypeGraph row is used. A NULL Graph makes this cast throw, and
                // that exception is not caught here.
                byte[] bean = (byte[])dt.Rows[0]["Graph"];
                bianma = Convert.ToBase64String(bean);
                return bianma;
            }
            else
            {
                return "-1";
            }

        }
        /// <summary>
        /// 查询离线订货用户 无权限
        /// </summary>
        /// <param name="strWhere">UpdateTag字段</param>
        /// <returns></returns>
        public override DataTable GetCYListDealers(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            string str = "";

            // Returns only users with IsStop '0', deleted '0' and SysType other than '8'. The left
            // join keeps users without a matching BType, and BTypePriceType is always an empty
            // string.
            str = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dt);
        }

        /// <summary>
        /// 查询商品尺码组分类关系表
        /// </summary>
        /// <param name="strWhere">UpdateTag字段</param>
        /// <returns></returns>
        public override DataTable GetSizeGroupRelationCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strDZSql = new StringBuilder();
            // Returns every relation row on each call, with no UpdateTag filter.
            strDZSql.Append("   select sizegroupid,sizeid,rec  from SizeGroupRelation");
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strDZSql.ToString(), dt);
        }

        /// <summary>
        /// 查询商品尺码组分类
        /// </summary>
        /// <param name="strWhere">UpdateTag字段</param>
        /// <returns></returns>
        public override DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strDZSql = new StringBuilder();
            // Returns groups whose updatetag is greater than the threshold, with the tag exposed
            // as xiwamaxnumber. Passing back the largest xiwamaxnumber seen returns only groups
            // tagged after it.
            strDZSql.Append("  select sizegroupid,name,remark,  updatetag xiwamaxnumber from sizegroup where updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strDZSql.ToString(), dt);
        }

        /// <summary>
        /// 查询颜色信息表
        /// </summary>
        /// <param name="strWhere">UpdateTag字段</param>
        /// <returns></returns>
        public override DataTable GetColorCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder(); ;
            DataTable dt = new DataTable();
            // Same threshold rule as the size-group query, applied to colors.
            strSql.Append("  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber From Color where updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// 查询尺码信息表
        /// </summary>
        /// <param name="strWhere">UpdateTag字段</param>
        /// <returns></returns>
        public override DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strDZSql = new StringBuilder();
            // Same threshold rule, applied to sizes.
            strDZSql.Append("  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,updatetag xiwamaxnumber  From SIZE where updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strDZSql.ToString(), dt);
        }

        /// <summary>
        /// 查询商品尺码条码信息表
        /// </summary>
        /// <param name="strWhere">UpdateTag字段</param>
        /// <returns></returns>
        public override DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strDZSql = new StringBuilder();
            // Inner joins mean a barcode row appears only when its color, size and product exist
            // and the product has at least one unit row, with one row per barcode per unit. The
            // threshold is the product's updatetag, so a product retagged by UpdatePtypeFZ sends
            // all its barcodes again.
            strDZSql.Append(@" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,  ");
            strDZSql.Append(@" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  ");
            strDZSql.Append(@" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            strDZSql.Append("  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            // Stopped or deleted products are excluded here.
            strDZSql.Append("  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SqlNumber(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strDZSql.ToString(), dt);
        }

        /// <summary>
        /// 查询商品计量单位
        /// </summary>
        /// <param name="strWhere">UpdateTag字段</param>
        /// <returns></returns>
        public override DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strDZSql = new StringBuilder();
            // Returns every unit row of products whose updatetag exceeds the threshold. Unlike the
            // barcode query, it does not filter on Stop or deleted.
            strDZSql.Append(" Select  PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits  where  PTypeID_ in (select TypeID from  ptype where ptype.TypeID=Belrator_PTypeUnits.PTypeID_ and   ptype.updatetag>" + SqlNumber(strWhere) + ")");
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strDZSql.ToString(), dt);
        }

        /// <summary>
        /// 配送单转单查询
        /// </summary>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {
            DataTable dt = new DataTable();
            StringBuilder str = new StringBuilder();
            #region 柜台模式

            // Returns one row per detail line of the voucher with Qty above 0 and Usedtype '3'.
            // Product, color, size and package data are joined onto each line.
            str.Append(@"   SELECT s.SumQty,s.SumRetailTotal ,a.DlyOrder,a.Vchcode, a.PtypeId PtypeId,p.UserCode pusercode,p.FullName pfullname,b.ColorId ColorID,Color.Name colorname, ");
            str.Append(" size.SizeId SizeId,size.Name sizename,b.phrows as orderPhrows,b.dlyorder as orderDlyorder,b.ColorId as orderColorid,b.sizeid as orderSizeid ");
            str.Append(@"  ,a.BillType,a.VchType,a.BranchID,a.AtypeId,a.BtypeId,a.EtypeId,a.KtypeId,a.Dtypeid,   ");
            str.Append(@"   a.CostMode,b.ColorId,a.Discount,a.VipCardID,a.VipDiscount,     ");
            str.Append(@"   a.DiscountPrice  as DiscountPrice, a.TaxPrice  as TaxPrice, a.Price  as Price, b.Qty  as Qty, ");
            str.Append(@"  a.retailprice  as retailprice,   a.JoinCostPrice  as JoinCostPrice,  b.CostTotal,b.Total,b.TaxTotal,b.Tax_Total,b.BargainTotal,b.DiscountTotal,     ");
            str.Append(@"  a.Tax,a.[Date],a.UsedType,a.Period,a.Unit,b.[Convert],   b.JoinCostTotal,a.MarketDiscount, ");
            str.Append(@"   a.MarketDiscount1,b.SaleMoney,convert(int,a.IfSupply) as IfSupply,a.Comment,     ");
            str.Append(@"   a.dlyorder as roworder,a.SaleMode,a.CustValue1,a.CustValue2,a.CustValue3,a.CustValue4,a.CustValue5,a.CustValue6,opid,     ");
            // Pads color and size ids to five digits, so 7 becomes "00007", while a six-digit id
            // keeps only its last five digits.
            str.Append(@"  right('00000'+cast(b.ColorId as varchar),5) as PCTYPEID,  ");
            str.Append(@"   right('00000'+cast(b.SIZEid as varchar),5)  as PSTYPEID,   ");
            str.Append(@"  CAST(' 'AS VARCHAR(50)) as SysBar,   CAST(' 'AS VARCHAR(50)) as MutiBar,  b.SaleMoney as ExactMoney,(a.retailprice*b.Qty) as RetailTotal,' ' as CostType,0.00 as RecPrice,0 as RowColor,     ");
            // The condition is always false, so Assist1 always comes from
            // dbo.GetptypeuniquecodeStr for the line's order and size.
            str.Append(@"    case when '2' = '3' then  CAST(''AS VARCHAR(50)) else  dbo.GetptypeuniquecodeStr(b.dlyorder,b.sizeid) end as Assist1,      ");
            str.Append(@"  pmm.usercode as PackCode,pmm.PMName as PackName,cast(pmm.qty as varchar) AS PackZS,a.packqty,pmm.pmid, pmd.qty as pmqty,packrate, ");
            // hsl is the reciprocal of the product's UnitRate1 rounded to six places, so a rate of
            // 3 gives 0.333333.
            str.Append(@"   round(1/UnitRate1,6)  as hsl,     ");
            // The product's SingleUnit is used only when the voucher type is in the vt set below,
            // and otherwise SingleUnit is 0.
            str.Append(@"      case when vt.vchtype is null then 0 else p.SingleUnit end as SingleUnit, 1 as UseBaseUnit,   ");
            str.Append(@"    p.unit1  as unit1,        p.unit2  as unit2,p.sizegroupid as psgid,'100.00' as cxzk     ");
            str.Append(@"     ,CAST(' 'AS VARCHAR(50)) as zhsl,0.00 as qty2   FROM dlydatadetail b inner join dlydata a on a.dlyorder = b.dlyorder ");
            str.Append(@"  inner join ptype p on a.ptypeid = p.typeid      ");
            // vt collects voucher types that have a vchcon entry with display 1, self 1 and
            // columnno from 13 to 16.
            str.Append(@"   left join ( select distinct vchtype from vchcon where display = 1 and self = 1 and columnno = 13 ");
            str.Append(@"   or display = 1  and self = 1 and columnno = 14  or display = 1 and self = 1 and columnno = ");
            str.Append(@"   15 or display = 1 and self = 1 and columnno = 16 ");
            str.Append(@"    ) vt on a.vchtype = vt.vchtype ");
            str.Append(@"  left join pmmain pmm on a.packcode = pmm.pmid     ");
            str.Append(@"    left join pmdetail pmd on pmm.pmid = pmd.pmid and b.sizeid = pmd.pstypeid   ");
            str.Append(@"   left join Color on Color.ColorID=b.ColorID left join size on size.SizeId=b.SizeID   ");

            // The totals use the same voucher, Qty and Usedtype filter and are repeated on every
            // row. Lines of qty 2 at retail 10 and qty 1 at retail 30 give SumQty 3 and
            // SumRetailTotal 50 on both rows.
            str.Append(@"  LEFT JOIN (SELECT a.vchcode vchcode,SUM((a.retailprice*b.Qty)) SumRetailTotal,SUM(b.Qty)SumQty  FROM dlydatadetail b inner join dlydata a on a.dlyorder = b.dlyorder  WHERE a.vchcode ='"+ SqlText(Vchcode) +"'   and  b.Qty >0   and a.Usedtype='3' GROUP BY a.vchcode) s ");
            str.Append(" ON s.vchcode = a.Vchcode ");
            str.Append(@"  WHERE a.vchcode = '" + SqlText(Vchcode) + "'  and  b.Qty >0   and a.Usedtype='3'    ");

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(str.ToString(), dt);
            #endregion
        }
    }
}
