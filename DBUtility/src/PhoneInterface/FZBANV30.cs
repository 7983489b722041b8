/*
 * Writes products and membership cards to a SQL Server database that is picked by name on every
 * call, and rebuilds the Belrator intermediate tables, optionally copying master data into a
 * SQLite file. The product methods take a JSON string, deserialize it with Newtonsoft.Json, reject
 * duplicate user codes or barcodes, and then write the main row through a stored procedure or
 * direct UPDATE statements. InsertPtype and UpdatePtypeFZ then find the product again by user code
 * and full name, and that typeid drives barcode generation, color and size links, base prices and
 * pictures. The class holds no fields, and each statement fetches its helper with
 * getDbHelper(DbName). Results come back as strings: typeids, card ids, fixed messages, or the SUC
 * and FAI tokens.
 */
namespace DBUtility.PhoneInterface
{
    using DBUtility;
    using DBUtility.DBManager;
    using Model;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Security;
    using System.Text;                           
    using System.Web;


    internal class FZBANV30 : FZSIIV30
    {
        /// <summary>
        /// Inserts one product from the JSON in BelratorValue and returns the new typeid, or a
        /// message when the user code or barcode is already taken. The order of steps matters. The
        /// duplicate checks come first, then the FzInsertP procedure creates the row, and then a
        /// lookup by user code and full name recovers the typeid. Every later write (barcodes,
        /// colors, sizes, prices, pictures) is keyed by that typeid. Failures in those later writes
        /// are swallowed, so a returned typeid does not mean that every step succeeded.
        /// </summary>
        public override string InsertPtype(string DbName, string BelratorValue)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            DataTable dataTable = new DataTable(); 
            // Deserialization sits outside any try block, so malformed JSON throws straight to the
            // caller before anything is written.
            JsonClass.InsertP p = (JsonClass.InsertP)JsonConvert.DeserializeObject(BelratorValue, typeof(JsonClass.InsertP));
            Dictionary<string, object> Dicpara = new Dictionary<string, object>();
            // The duplicate checks share one try with an empty catch. Any exception, such as a
            // null UserCode or Barcode making ToString throw, skips the remaining checks and lets
            // the insert go ahead.
            try
            {
                // An empty user code is not checked, so this guard only rejects non-empty codes
                // that another product already uses.
                if (p.UserCode.ToString() != "")
                {
                    string SQLstr = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + EscapeSqlValue(p.UserCode.ToString()) + "'  ";
                    DataTable Dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(SQLstr).Tables[0];

                    // COUNT(*) always returns exactly one row, so Rows[0][0] is present. Any count
                    // above zero returns the fixed duplicate-code message before anything is
                    // written.
                    if (int.Parse(Dt.Rows[0][0].ToString()) > 0)
                    {
                        return "商品编号重复!";
                    }

                }
                if (p.Barcode.ToString() != "")
                {
                    // The barcode check uses the same COUNT pattern. A hit returns the token
                    // "BarCodeRepeat" instead of a Chinese message, so callers must expect both
                    // forms.
                    string SQLstr = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSqlValue(p.Barcode) + "'   ";
                    DataTable Dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(SQLstr).Tables[0];

                    if (int.Parse(Dt.Rows[0][0].ToString()) > 0)
                    {
                        return "BarCodeRepeat";
                    }
                }
            }
            catch
            {
            }

            string BarCodePlan = "";
            String BarPlan = "";
            // BarPlan turns the numeric plan code from the client into the PlanDetail text stored
            // in BarCodePlan. Any value other than "1", "2" or "3" leaves the text empty.
            if (p.BarPlan == "1")
            {
                BarPlan = "商品";
            }
            else if (p.BarPlan == "2")
            {
                BarPlan = "商品+颜色+尺码";
            }
            else if (p.BarPlan == "3")
            {
                BarPlan = "商品+尺码+颜色";
            }

            // BarPlan can only be one of three fixed literals or empty, so it is concatenated
            // without escaping. The PlanId found here becomes Formatid for both FzInsertP and
            // GeneratePtypeBar.
            DataTable dtBarCodePlanId = DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + BarPlan + "'").Tables[0];
            // When no plan row matches, or its PlanId is empty, Formatid falls back to "1". For
            // example, BarPlan "4" searches for an empty PlanDetail, and without such a row the
            // plan becomes "1".
            if (dtBarCodePlanId.Rows.Count > 0)
            {
                if (dtBarCodePlanId.Rows[0][0].ToString() != "")
                {
                    BarCodePlan = dtBarCodePlanId.Rows[0][0].ToString();
                }
                else
                {
                    BarCodePlan = "1";
                }
            }
            else
            {
                BarCodePlan = "1";
            }

            // cspz records which of color and size were supplied, once empty lists have been
            // replaced by "1". Both "1" gives "3", only color "1" gives "2", only size "1" gives
            // "1", and both real lists keep "0". Example: ColorIdList "5,6" with SizeIdList ""
            // becomes size "1", so cspz is "1".
            String cspz = "0";
            // ToString on a null list throws here, outside any try, so a missing ColorIdList or
            // SizeIdList aborts the whole method after the duplicate checks.
            if (p.ColorIdList.ToString().Trim() == "")
            {
                // The "1" default is written back into p. As a result the FzInsertP parameters,
                // GeneratePtypeBar and the PtypeColor and PtypeSize inserts all see "1" rather
                // than an empty string.
                p.ColorIdList = "1";
            }
            if (p.SizeIdList.ToString().Trim() == "")
            {
                p.SizeIdList = "1";
            }

            if (p.ColorIdList == "1")
            {
                if (p.SizeIdList == "1")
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
                if (p.SizeIdList == "1")
                {
                    cspz = "1";
                }
            }


            // This is the full parameter set for FzInsertP. Client fields are copied from p, and
            // every other key gets a fixed default such as the discounts "1", the empty custom and
            // attribute fields, and the unit selectors "1".
            Dicpara["Parid"] = p.Parid;
            Dicpara["dbname"] = "PTYPE";
            Dicpara["FullName"] = p.FullName;
            Dicpara["Name"] = p.NamePy;
            Dicpara["UserCode"] = p.UserCode;
            Dicpara["Standard"] = p.Standard;
            Dicpara["Type"] = p.Type;
            Dicpara["Area"] = p.Area;
            Dicpara["Unit1"] = p.Unit1;
            Dicpara["Unit2"] = p.Unit2;
            Dicpara["UnitRate1"] = "1";
            Dicpara["UnitRate2"] = p.UnitRate3;
            Dicpara["preprice1"] = p.SalePrice1;
            Dicpara["preprice2"] = p.SalePrice2;
            Dicpara["preprice3"] = p.SalePrice3;
            Dicpara["preprice4"] = p.SalePrice4;
            // Only the retail price and the lowest sale price are turned from empty into "0". The
            // four preprice values are passed on exactly as received, including as empty strings.
            Dicpara["retailprice"] = ((p.RetailPrice == "") ? "0" : p.RetailPrice);
            Dicpara["minprice"] = ((p.LowSalePrice == "") ? "0" : p.LowSalePrice);
            Dicpara["LifeMonth"] = "1";
            Dicpara["LifeDay"] = "1";
            Dicpara["CostMode"] = "0";
            Dicpara["Comment"] = p.Comment;
            Dicpara["namepy"] = p.NamePy;
            Dicpara["Barcode"] = p.Barcode;
            Dicpara["sizegroupid"] = p.Sizegroupid;
            Dicpara["colorgroupid"] = "1";
            Dicpara["breakwarn"] = "0";
            Dicpara["Formatid"] = BarCodePlan;
            Dicpara["cspz"] = cspz;
            Dicpara["backRec"] = "";
            Dicpara["material"] = "";
            Dicpara["season"] = "";
            Dicpara["category"] = "";
            Dicpara["year"] = "";
            Dicpara["trade"] = "";
            Dicpara["stop"] = "";
            Dicpara["discount"] = "1";
            Dicpara["discount1"] = "1";
            Dicpara["discount2"] = "1";
            Dicpara["discount3"] = "1";
            Dicpara["newtypeid"] = "";
            Dicpara["StopDate"] = "2050-12-31";
            Dicpara["ColorIdList"] = p.ColorIdList;
            Dicpara["SizeIdList"] = p.SizeIdList;
            Dicpara["iPa1"] = "0";
            Dicpara["iPa2"] = "0";
            Dicpara["iPa3"] = "0";
            Dicpara["iPa4"] = "0";
            // The issue date is the server's current date in yyyy-MM-dd form, and the stop date
            // above is fixed.
            Dicpara["Issuedate"] = DateTime.Now.ToString("yyyy-MM-dd");
            Dicpara["btypeid"] = p.BTypeID_;
            Dicpara["changerule"] = "3";
            Dicpara["Custom1"] = "";
            Dicpara["Custom2"] = "";
            Dicpara["Custom3"] = "";
            Dicpara["Custom4"] = "";
            Dicpara["Custom5"] = "";
            Dicpara["singleunit"] = "0";
            Dicpara["BuyUnit"] = "1";
            Dicpara["SaleUnit"] = "1";
            Dicpara["PhUnit"] = "1";
            Dicpara["GoodsUnit"] = "1";
            Dicpara["AttributeId1"] = "";
            Dicpara["AttributeId2"] = "";
            Dicpara["AttributeId3"] = "";
            Dicpara["AttributeId4"] = "";
            Dicpara["AttributeId5"] = "";
            Dicpara["AttributeId6"] = "";
            Dicpara["AttributeId7"] = "";
            Dicpara["AttributeId8"] = "";
            Dicpara["UseDays"] = "0";
            Dicpara["downWarn"] = "0";
      
                // FzInsertP creates the product row. Its result table is copied into dataTable,
                // but the new typeid is not read from it; it is looked up in the next step.
                dataTable = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzban("FzInsertP", dataTable, Dicpara).Copy();
           

            string v_typeid = "";
            // The new row is found again by user code and full name. This depends on the earlier
            // duplicate check having kept the user code unique whenever it is non-empty.
            string SelectPTypeId = "select typeid from ptype where usercode='" + EscapeSqlValue(p.UserCode) + "' and fullname='" + EscapeSqlValue(p.FullName) + "' ";
            DataTable dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(SelectPTypeId).Tables[0];
            // Only exactly one match runs the barcode, color, size, price and picture steps. With
            // several matches the first typeid is returned straight away and none of those writes
            // run.
            if (dt.Rows.Count == 1)
            {
                //生成条码
                string Barsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dt.Rows[0][0].ToString() + "' and TypeID!='" + dt.Rows[0][0].ToString() + "'  ";
                DataTable Dtbar = DBManager.SQLDBManger.getDbHelper(DbName).Query(Barsql).Tables[0];

                // A positive count puts a notice into v_typeid, but execution continues through
                // the remaining steps, and v_typeid is replaced by the typeid before the method
                // returns.
                if (int.Parse(Dtbar.Rows[0][0].ToString()) > 0)
                {
                    v_typeid = "商品新增成功，但是条码重复!";
                }
                else
                {
                    // Barcode generation sits in its own empty catch, so a failing
                    // GeneratePtypeBar leaves the product inserted without generated barcodes and
                    // the method carries on.
                    try
                    {
                        // A fresh dictionary keeps FzInsertP keys from leaking into the
                        // GeneratePtypeBar call. Here the attribute ids are "0", unlike the empty
                        // strings sent to FzInsertP.
                        Dicpara = new Dictionary<string, object>();
                        Dicpara["Formatid"] = BarCodePlan;
                        Dicpara["PtypeID"] = dt.Rows[0][0].ToString();
                        Dicpara["cspz"] = cspz;
                        Dicpara["Barcode"] = p.Barcode;
                        Dicpara["ColorIdList"] = ((p.ColorIdList.ToString() == "") ? "1" : p.ColorIdList.ToString());
                        Dicpara["SizeIdList"] = ((p.SizeIdList == "") ? "1" : p.SizeIdList.ToString());
                        Dicpara["AttributeId1"] = "0";
                        Dicpara["AttributeId2"] = "0";
                        Dicpara["AttributeId3"] = "0";
                        Dicpara["AttributeId4"] = "0";
                        Dicpara["AttributeId5"] = "0";
                        Dicpara["AttributeId6"] = "0";
                        Dicpara["AttributeId7"] = "0";
                        Dicpara["AttributeId8"] = "0";
                        Dicpara["Btypeid"] = "";
                        Dicpara["mode"] = "";
                        Dicpara["Standard"] = "";
                        Dicpara["type"] = "";
                        DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", Dicpara);
                    }
                    catch
                    {

                    }


                }


                // Each color id becomes one PtypeColor row with TransferFlag '0'. For example,
                // "3,7" inserts two rows, and the default "1" inserts a single row for color 1. An
                // exception ends the loop, rows already inserted stay in place, and the empty
                // catch hides the failure.
                try
                {
                    //颜色

                    if (p.ColorIdList.Trim().Length > 0)
                    {
                        if (p.ColorIdList.Contains(","))
                        {
                            string[] ColorIdList = p.ColorIdList.Split(',');
                            for (int i = 0; i < ColorIdList.Length; i++)
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(ColorIdList[i].ToString()) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(p.ColorIdList) + "', '0' ) ");

                        }

                    }

                }
                catch
                {

                }

                // Sizes follow the same pattern as colors. Each id in the comma list becomes one
                // PtypeSize row, and the default "1" yields a single row.
                try
                {
                    //尺码

                    if (p.SizeIdList.Trim().Length > 0)
                    {
                        if (p.SizeIdList.Contains(","))
                        {
                            string[] SizeIdList = p.SizeIdList.Split(',');
                            for (int i = 0; i < SizeIdList.Length; i++)
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(SizeIdList[i].ToString()) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(p.SizeIdList) + "', '0' ) ");

                        }

                    }

                }
                catch
                {

                }

                //新建价格
                Dicpara = new Dictionary<string, object>();

                // DeletePtypePrice runs before any fzWriteBasePrice call for this typeid, so the
                // price writes that follow are not removed by it. Its boolean result is not
                // checked.
                Dicpara["ptypeid"] = dt.Rows[0][0].ToString();
                bool brunfz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", Dicpara);

                //零售
                if (p.RetailPrice != "")
                {
                    Dicpara = new Dictionary<string, object>();

                    // Each non-empty price is written under a fixed price type id: retail under
                    // LSSJ1, sale prices 1 to 5 under YSSJ1 to YSSJ5, and the buy price under
                    // YSCGJ1. An empty string skips that price type, while any other value, null
                    // included, is passed to the procedure.
                    Dicpara["priceTypeid"] = "LSSJ1";
                    Dicpara["Ptypeid"] = dt.Rows[0][0].ToString();
                    Dicpara["price"] = p.RetailPrice;
                    bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                }
                //售价1
                if (p.SalePrice1 != "")
                {
                    Dicpara = new Dictionary<string, object>();

                    Dicpara["priceTypeid"] = "YSSJ1";
                    Dicpara["Ptypeid"] = dt.Rows[0][0].ToString();
                    Dicpara["price"] = p.SalePrice1;
                    bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                }
                //售价2
                if (p.SalePrice2 != "")
                {
                    Dicpara = new Dictionary<string, object>();

                    Dicpara["priceTypeid"] = "YSSJ2";
                    Dicpara["Ptypeid"] = dt.Rows[0][0].ToString();
                    Dicpara["price"] = p.SalePrice2;
                    bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                }
                //售价3
                if (p.SalePrice3 != "")
                {
                    Dicpara = new Dictionary<string, object>();

                    Dicpara["priceTypeid"] = "YSSJ3";
                    Dicpara["Ptypeid"] = dt.Rows[0][0].ToString();
                    Dicpara["price"] = p.SalePrice3;
                    bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                }
                //售价4
                if (p.SalePrice4 != "")
                {
                    Dicpara = new Dictionary<string, object>();

                    Dicpara["priceTypeid"] = "YSSJ4";
                    Dicpara["Ptypeid"] = dt.Rows[0][0].ToString();
                    Dicpara["price"] = p.SalePrice4;
                    bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                }
                //售价5
                if (p.SalePrice5 != "")
                {
                    Dicpara = new Dictionary<string, object>();

                    // SalePrice5 is only written here as a base price. FzInsertP receives
                    // preprice1 to preprice4 and no fifth price.
                    Dicpara["priceTypeid"] = "YSSJ5";
                    Dicpara["Ptypeid"] = dt.Rows[0][0].ToString();
                    Dicpara["price"] = p.SalePrice5;
                    bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                }
                //采购价
                if (p.BuyPrice1 != "")
                {
                    Dicpara = new Dictionary<string, object>();

                    Dicpara["priceTypeid"] = "YSCGJ1";
                    Dicpara["Ptypeid"] = dt.Rows[0][0].ToString();
                    Dicpara["price"] = p.BuyPrice1;
                    bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                }

                //图片
                if (p.Img != "")
                {
                    // The picture is stored in two independent places, each in its own try. This
                    // block puts the raw decoded bytes into PTypeGraph.Graph. The next block saves
                    // an image file and writes its bytes to Belrator_PtypeImage. A failure in one
                    // block does not skip the other.
                    try
                    {
                        // Invalid Base64 throws FormatException here. The empty catch then skips
                        // only the PTypeGraph write.
                        byte[] imgbytes = Convert.FromBase64String(p.Img);
                        SqlParameter[] sqlP = { new SqlParameter("@image", imgbytes) };
                        // A row holding only the PTypeID is inserted first, and the UPDATE then
                        // binds the bytes through the @image SqlParameter. The UPDATE sets Graph
                        // on every PTypeGraph row with this PTypeID.
                        Barsql = "insert into PTypeGraph (PTypeID)  values ('" + dt.Rows[0][0].ToString() + "') ";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Barsql);
                        Barsql = " update    PTypeGraph  set PTypeID='" + dt.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dt.Rows[0][0].ToString() + "'";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Barsql.ToString(), sqlP);
                    }
                    catch
                    {
                    }


                }
                //图片
                if (p.Img != "")
                {
                    try
                    {
                        // The same Base64 picture is decoded again as a Bitmap. Data that is not
                        // an image throws here and skips the file save and the Belrator_PtypeImage
                        // write.
                        byte[] Stream = Convert.FromBase64String(p.Img);
                        MemoryStream ms = new MemoryStream(Stream);
                        System.Drawing.Bitmap image1 = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(ms);


                        // The picture folder sits under the application root and is created on
                        // first use, so that the save below has a folder to write into.
                        string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                        if (!Directory.Exists(path))
                        {
                            //创建目录
                            Directory.CreateDirectory(path);
                        }

                        // The file name is built from the full name and user code. A name
                        // containing a path separator throws ArgumentException, which the
                        // surrounding catch absorbs, so neither the file nor Belrator_PtypeImage
                        // is written.
                        string imageName = GetPtypeImageFileName(p.FullName, p.UserCode);
                        string filename = HttpRuntime.AppDomainAppPath + "UserData//ptype//" + imageName; ;//保存路径
                        string Postfn = "UserData/ptype/" + imageName; ;//保存路径
                        // Saving goes through HttpContext.Current.Server.MapPath. Outside an HTTP
                        // request Current is null, the call throws, and the catch skips the rest
                        // of this picture block.
                        image1.Save(HttpContext.Current.Server.MapPath(Postfn));
                        image1.Dispose();

                        // The file just saved is read back through its AppDomainAppPath form. The
                        // bytes stored in Belrator_PtypeImage are therefore what Bitmap.Save
                        // wrote, not the original Base64 payload.
                        FileStream FL = new FileStream(filename, FileMode.Open);

                        byte[] data = new byte[FL.Length];
                        BinaryReader binR = new BinaryReader(FL);
                        data = binR.ReadBytes(Convert.ToInt32(FL.Length));
                        // Closing the BinaryReader also closes the FileStream it wraps, which
                        // releases the file handle.
                        binR.Close();

                        try
                        {
                            // Belrator_PtypeImage holds the picture in slot NubCount 1. An
                            // existing slot is overwritten; otherwise a row is inserted with the
                            // current time.
                            string SQLSELECT2 = "select * from Belrator_PtypeImage where ptypeid_='" + dt.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            DataTable selectTable = DBManager.SQLDBManger.getDbHelper(DbName).Query(SQLSELECT2).Tables[0];
                            if (selectTable.Rows.Count > 0)
                            {
                                SQLSELECT2 = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dt.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                            }
                            else
                                SQLSELECT2 = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dt.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                            // Write binds the data bytes to @image in either statement.
                            SQLDBManger.getDbHelper(DbName).Write(SQLSELECT2, data);

                        }
                        catch
                        {

                        }
                    }
                    catch (System.Exception)
                    {

                    }



                }
                // The typeid is returned even if barcode, color, size, price or picture writes
                // failed silently, and it replaces the barcode notice set earlier.
                v_typeid = dt.Rows[0][0].ToString();
                return v_typeid;


            }
            else
            {
                v_typeid = dt.Rows[0][0].ToString();
                return v_typeid;
            }
        }
        /// <summary>
        /// Updates an existing product identified by p.PTypeID_ and returns "SUC" or "FAI".
        /// Duplicate user codes or barcodes return a message first. Some fields are written
        /// straight to ptype before the FzUpdateP procedure runs, so those writes remain even when
        /// later steps fail. At the end any SucType other than "FAI" becomes "SUC". A
        /// "BarCodeRepeat" set along the way is therefore reported as "SUC".
        /// </summary>
        public override string UpdatePtypeFZ(string DbName, string BelratorValue)
        {

            String SucType = "";
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            DataTable dataTable = new DataTable();
            // As in InsertPtype, bad JSON throws out of the method before the try is entered.
            JsonClass.UpdatePFZ p = (JsonClass.UpdatePFZ)JsonConvert.DeserializeObject(BelratorValue, typeof(JsonClass.UpdatePFZ));
            Dictionary<string, object> Dicpara = new Dictionary<string, object>();
            try
            {   //编码重复
                // The product's own TypeID is excluded from the count, so keeping its current code
                // passes. For example, product X keeping code "A1" counts 0. An empty UserCode is
                // still counted, so another product with an empty code causes the duplicate
                // message.
                string Selectsql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + EscapeSqlValue(p.UserCode) + "' and TypeID!='" + EscapeSqlValue(p.PTypeID_) + "' ";
                DataTable dtSelect = DBManager.SQLDBManger.getDbHelper(DbName).Query(Selectsql).Tables[0];
                if (int.Parse(dtSelect.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }
                string DateIssue = "";
                string DateStop = "";
                // The current row supplies IssueDate, which is passed to FzUpdateP so the original
                // issue date is kept. When no row matches, IssueDate is sent as an empty string.
                Selectsql = " SELECT * FROM ptype WHERE TypeID='" + EscapeSqlValue(p.PTypeID_) + "' ";
                dtSelect = DBManager.SQLDBManger.getDbHelper(DbName).Query(Selectsql).Tables[0];
                if (dtSelect.Rows.Count > 0)
                {
                    DateIssue = dtSelect.Rows[0]["IssueDate"].ToString();
                    DateStop = dtSelect.Rows[0]["StopDate"].ToString();

                }


                // The incoming barcode is compared against other products' barcodes. An empty
                // barcode is not checked.
                Selectsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSqlValue(p.Barcode) + "' and TypeID!='" + EscapeSqlValue(p.PTypeID_) + "'  ";
                dtSelect = DBManager.SQLDBManger.getDbHelper(DbName).Query(Selectsql).Tables[0];

                // The count query runs for every barcode, but the empty-barcode case is decided
                // afterwards, so an empty barcode never returns the duplicate message.
                if (p.Barcode.ToString() != "" && int.Parse(dtSelect.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                // User code, full name and barcode are written directly, and only when non-empty.
                // An empty incoming value therefore keeps the stored one for these three columns.
                if (p.UserCode.ToString() != "")
                {
                    Selectsql = " UPDATE ptype SET UserCode='" + EscapeSqlValue(p.UserCode) + "'   WHERE TypeID='" + EscapeSqlValue(p.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                }
                if (p.FullName.ToString() != "")
                {
                    Selectsql = " UPDATE ptype SET FullName='" + EscapeSqlValue(p.FullName) + "'   WHERE TypeID='" + EscapeSqlValue(p.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                }
                if (p.Barcode.ToString() != "")
                {
                    Selectsql = " UPDATE ptype SET BarCode='" + EscapeSqlValue(p.Barcode) + "'   WHERE TypeID='" + EscapeSqlValue(p.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                }

                try
                {
                    // XW_GetUpdateTag returns a tag in its first cell, which is stored in
                    // ptype.UpdateTag. The SQLite copy reads this column as IxveRixMaxNumber. A
                    // failure leaves the old tag and does not set FAI.
                    dictionary = new Dictionary<string, object>();
                    dictionary["BaseType"] = "Ptype";
                    dictionary["UpdateTag"] = "";
                    DataTable dataTable2 = new DataTable();

                    dataTable2 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", dataTable2, dictionary).Copy();
                    Selectsql = "   UPDATE ptype SET UpdateTag='" + dataTable2.Rows[0][0].ToString() + "' WHERE TypeId='" + EscapeSqlValue(p.PTypeID_) + "';  ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);

                }
                catch
                {
                }
                string BarCodePlan = "";
                // Here p.BarPlan is used directly as the PlanDetail text, escaped, unlike
                // InsertPtype, which first maps numeric codes to text. An unknown text falls back
                // to plan "1".
                DataTable dtBarCodePlanId = DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + EscapeSqlValue(p.BarPlan) + "'").Tables[0];
                if (dtBarCodePlanId.Rows.Count > 0)
                {
                    if (dtBarCodePlanId.Rows[0][0].ToString() != "")
                    {
                        BarCodePlan = dtBarCodePlanId.Rows[0][0].ToString();
                    }
                    else
                    {
                        BarCodePlan = "1";
                    }
                }
                else
                {
                    BarCodePlan = "1";
                }

                // colorgroupid ends up as "1" on every path through this block.
                // p.ColorIdList.Length on a null list throws into the outer catch, and the method
                // returns "FAI".
                String cspz = "2"; String colorgroupid = "1";
                if (p.ColorIdList.Length == 0)
                {
                    if (p.SizeIdList.Length == 0)
                    {
                        colorgroupid = "1";
                        cspz = "2";
                    }
                    else
                    {
                        colorgroupid = "1";
                        cspz = "2";
                    }
                }
                else
                {
                    if (p.SizeIdList.Length == 0)
                    {
                        colorgroupid = "1";
                        cspz = "1";
                    }
                    else
                    {
                        colorgroupid = "1";
                        cspz = "2";
                    }
                }

                // trade uses the same mapping as cspz in InsertPtype after empty lists become "1":
                // both "1" gives "3", color "1" gives "2", size "1" gives "1", and otherwise "0".
                // It is sent as cspz to FzUpdateP and GeneratePtypeBar.
                String trade = "0";
                if (p.ColorIdList.ToString().Trim() == "")
                {
                    p.ColorIdList = "1";
                }
                if (p.SizeIdList.ToString().Trim() == "")
                {
                    p.SizeIdList = "1";
                }

                if (p.ColorIdList == "1")
                {
                    if (p.SizeIdList == "1")
                    {
                        trade = "3";
                    }
                    else
                    {
                        trade = "2";
                    }
                }
                else
                {
                    if (p.SizeIdList == "1")
                    {
                        trade = "1";
                    }
                }

                // FzUpdateP gets its own try. A failure marks the result "FAI", but the btypeid1
                // update and the later steps still run.
                try
                {

                    // typeId selects the row to update. Unlike the insert, most defaults here are
                    // ints, and the discounts are 0 rather than "1".
                    Dicpara["typeId"] = p.PTypeID_;
                    Dicpara["dbname"] = "PTYPE";
                    Dicpara["FullName"] = p.FullName;
                    Dicpara["Name"] = p.NamePy;
                    Dicpara["UserCode"] = p.UserCode;
                    Dicpara["Standard"] = p.Standard;
                    Dicpara["Type"] = p.Type;
                    Dicpara["Area"] = p.Area;
                    Dicpara["Unit1"] = p.Unit1;
                    Dicpara["Unit2"] = p.Unit2;
                    Dicpara["UnitRate1"] = "1";
                    Dicpara["UnitRate2"] = p.UnitRate2;
                    Dicpara["preprice1"] = p.SalePrice1;
                    Dicpara["preprice2"] = p.SalePrice2;
                    Dicpara["preprice3"] = p.SalePrice3;
                    Dicpara["preprice4"] = p.SalePrice4;
                    Dicpara["retailprice"] = ((p.RetailPrice == "") ? "0" : p.RetailPrice);
                    Dicpara["minprice"] = ((p.LowSalePrice == "") ? "0" : p.LowSalePrice);
                    Dicpara["LifeMonth"] = 1;
                    Dicpara["LifeDay"] = 1;
                    Dicpara["CostMode"] = 0;
                    Dicpara["Comment"] = p.Comment;
                    Dicpara["namepy"] = p.NamePy;
                    Dicpara["Barcode"] = p.Barcode;
                    Dicpara["sizegroupid"] = p.Sizegroupid;
                    Dicpara["colorgroupid"] = colorgroupid;
                    Dicpara["breakwarn"] = 0;
                    Dicpara["cspz"] = trade;

                    Dicpara["material"] = 0;
                    Dicpara["season"] = 0;
                    Dicpara["category"] = 0;
                    Dicpara["year"] = 0;
                    Dicpara["FORMATID"] = BarCodePlan;
                    Dicpara["trade"] = 1;
                    Dicpara["stop"] = 0;


                    Dicpara["discount"] = 0;
                    Dicpara["discount1"] = 0;
                    Dicpara["discount2"] = 0;
                    Dicpara["discount3"] = 0;
                    Dicpara["changechild"] = 0;

                    Dicpara["StopDate"] = "2050-12-31";
                    Dicpara["ColorIdList"] = p.ColorIdList;
                    Dicpara["SizeIdList"] = p.SizeIdList;
                    Dicpara["iPa1"] = 0;
                    Dicpara["iPa2"] = 0;
                    Dicpara["iPa3"] = 0;
                    Dicpara["iPa4"] = 0;
                    Dicpara["IssueDate"] = DateIssue;
                    Dicpara["Custom1"] = "";
                    Dicpara["Custom2"] = "";
                    Dicpara["Custom3"] = "";
                    Dicpara["Custom4"] = "";
                    Dicpara["Custom5"] = "";
                    Dicpara["btypeid"] = p.BTypeID_;
                    Dicpara["changerule"] = 3;
                    Dicpara["singleunit"] = 0;
                    Dicpara["BuyUnit"] = 1;
                    Dicpara["SaleUnit"] = 1;
                    Dicpara["PhUnit"] = 1;
                    Dicpara["GoodsUnit"] = 1;
                    Dicpara["AttributeId1"] = 0;
                    Dicpara["AttributeId2"] = 0;
                    Dicpara["AttributeId3"] = 0;
                    Dicpara["AttributeId4"] = 0;
                    Dicpara["AttributeId5"] = 0;
                    Dicpara["AttributeId6"] = 0;
                    Dicpara["AttributeId7"] = 0;
                    Dicpara["AttributeId8"] = 0;
                    Dicpara["IsDeleteUniq"] = 0;
                    Dicpara["UseDays"] = "0";
                    Dicpara["downWarn"] = "0";
                    Dicpara["DZT"] = "0";
              
                        dataTable = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzBanUpdate("FzUpdateP", dataTable, Dicpara).Copy();
               
                }
                catch
                {
                    SucType = "FAI";
                }

                // btypeid1 is set directly, whatever happens in the procedure call. The SQLite
                // PType copy reads this column as BTypeID_.
                String sql = "update ptype set btypeid1='" + EscapeSqlValue(p.BTypeID_) + "' where TypeID='" + EscapeSqlValue(p.PTypeID_) + "'";
                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                string v_typeid = "";
                // The product is looked up again by the now updated user code and full name.
                // Barcode generation, the color and size inserts and the pictures use this typeid,
                // while the deletes and prices below use p.PTypeID_.
                string SelectPTypeId = "select typeid from ptype where usercode='" + EscapeSqlValue(p.UserCode) + "' and fullname='" + EscapeSqlValue(p.FullName) + "' ";
                DataTable dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(SelectPTypeId).Tables[0];

                // Unless exactly one product matches, the barcode, color, size and price steps are
                // skipped, and the method goes on to the picture handling.
                if (dt.Rows.Count == 1)
                {
                    //生成条码
                    string Barsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dt.Rows[0][0].ToString() + "' and TypeID!='" + EscapeSqlValue(p.PTypeID_) + "'  ";
                    DataTable Dtbar = DBManager.SQLDBManger.getDbHelper(DbName).Query(Barsql).Tables[0];

                    if (int.Parse(Dtbar.Rows[0][0].ToString()) > 0)
                    {
                        // This value only lasts until the final check, which turns every non-FAI
                        // result into "SUC".
                        SucType = "BarCodeRepeat";
                    }
                    else
                    {
                        try
                        {
                            Dicpara = new Dictionary<string, object>();
                            Dicpara["Formatid"] = BarCodePlan;
                            Dicpara["PtypeID"] = dt.Rows[0][0].ToString();
                            Dicpara["cspz"] = trade;
                            Dicpara["Barcode"] = p.Barcode;
                            Dicpara["ColorIdList"] = ((p.ColorIdList.ToString() == "") ? "1" : p.ColorIdList.ToString());
                            Dicpara["SizeIdList"] = ((p.SizeIdList == "") ? "1" : p.SizeIdList.ToString());
                            Dicpara["AttributeId1"] = "0";
                            Dicpara["AttributeId2"] = "0";
                            Dicpara["AttributeId3"] = "0";
                            Dicpara["AttributeId4"] = "0";
                            Dicpara["AttributeId5"] = "0";
                            Dicpara["AttributeId6"] = "0";
                            Dicpara["AttributeId7"] = "0";
                            Dicpara["AttributeId8"] = "0";
                            Dicpara["Btypeid"] = "";
                            Dicpara["mode"] = "";
                            Dicpara["Standard"] = "";
                            Dicpara["type"] = "";
                            DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", Dicpara);
                        }
                        catch
                        {
                            SucType = "FAI";
                        }
                    }

                    //修改颜色
                    try
                    {
                        //颜色

                        if (p.ColorIdList.Trim().Length > 0)
                        {
                            if (p.ColorIdList.Contains(","))
                            {
                                string[] ColorIdList = p.ColorIdList.Split(',');
                                for (int i = 0; i < ColorIdList.Length; i++)
                                {
                                    // Each listed color is deleted for p.PTypeID_ and then
                                    // inserted again in one batch. Repeated updates therefore do
                                    // not duplicate links, and links to colors missing from the
                                    // list are left untouched. For example, "3,7" refreshes colors
                                    // 3 and 7, while an existing link to color 5 stays.
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId='" + EscapeSqlValue(p.PTypeID_) + "' and ColorId='" + EscapeSqlValue(ColorIdList[i].ToString()) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(ColorIdList[i].ToString()) + "' ) ");
                                }
                            }
                            else
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeColor where PtypeId='" + EscapeSqlValue(p.PTypeID_) + "' and ColorId='" + EscapeSqlValue(p.ColorIdList) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(p.ColorIdList) + "' ) ");

                            }
                        }
                    }
                    catch
                    {
                        SucType = "FAI";
                    }
                    //修改尺码
                    try
                    {
                        if (p.SizeIdList.Trim().Length > 0)
                        {
                            if (p.SizeIdList.Contains(","))
                            {
                                string[] SizeIdList = p.SizeIdList.Split(',');
                                for (int i = 0; i < SizeIdList.Length; i++)
                                {
                                    // Sizes use the same delete-then-insert pairing per listed id,
                                    // so the list adds or refreshes links and never removes
                                    // unlisted sizes.
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("  delete from PtypeSize where PtypeId='" + EscapeSqlValue(p.PTypeID_) + "' and SizeId='" + EscapeSqlValue(SizeIdList[i].ToString()) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(SizeIdList[i].ToString()) + "' ) ");
                                }
                            }
                            else
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("  delete from PtypeSize where PtypeId='" + EscapeSqlValue(p.PTypeID_) + "' and SizeId='" + EscapeSqlValue(p.SizeIdList) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dt.Rows[0][0].ToString() + "','" + EscapeSqlValue(p.SizeIdList) + "') ");
                            }
                        }
                    }
                    catch
                    {
                        SucType = "FAI";
                    }
                    //修改价格
                    try
                    {

                        // Prices are cleared with DeletePtypePrice and then written per non-empty
                        // field. SalePrice6 under YSSJ6 exists only in this update path. Because
                        // the catch is empty, price failures do not turn the result into FAI.
                        Dicpara = new Dictionary<string, object>();

                        Dicpara["ptypeid"] = p.PTypeID_;
                        bool brunfz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", Dicpara);


                        //零售
                        if (p.RetailPrice != "")
                        {
                            Dicpara = new Dictionary<string, object>();

                            Dicpara["priceTypeid"] = "LSSJ1";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.RetailPrice;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }
                        //售价1
                        if (p.SalePrice1 != "")
                        {
                            Dicpara = new Dictionary<string, object>();

                            Dicpara["priceTypeid"] = "YSSJ1";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.SalePrice1;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }
                        //售价2
                        if (p.SalePrice2 != "")
                        {
                            Dicpara = new Dictionary<string, object>();

                            Dicpara["priceTypeid"] = "YSSJ2";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.SalePrice2;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }
                        //售价3
                        if (p.SalePrice3 != "")
                        {
                            Dicpara = new Dictionary<string, object>();

                            Dicpara["priceTypeid"] = "YSSJ3";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.SalePrice3;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }
                        //售价4
                        if (p.SalePrice4 != "")
                        {
                            Dicpara = new Dictionary<string, object>();

                            Dicpara["priceTypeid"] = "YSSJ4";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.SalePrice4;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }
                        //售价5
                        if (p.SalePrice5 != "")
                        {
                            Dicpara = new Dictionary<string, object>();
                            Dicpara["priceTypeid"] = "YSSJ5";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.SalePrice5;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }

                        if (p.SalePrice6 != "")
                        {
                            Dicpara = new Dictionary<string, object>();
                            Dicpara["priceTypeid"] = "YSSJ6";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.SalePrice6;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }
                        //采购价
                        if (p.BuyPrice1 != "")
                        {
                            Dicpara = new Dictionary<string, object>();

                            Dicpara["priceTypeid"] = "YSCGJ1";
                            Dicpara["Ptypeid"] = p.PTypeID_;
                            Dicpara["price"] = p.BuyPrice1;
                            bool brunfzz = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dicpara);
                        }

                    }
                    catch
                    {
                    }
                }


                //修改图片
                if (p.Img != "")
                {
                    // The picture is written here in the reverse order to InsertPtype: first the
                    // saved file and Belrator_PtypeImage, then PTypeGraph. Each part has its own
                    // catch, so a failure in one still lets the other run.
                    try
                    {
                        byte[] Stream = Convert.FromBase64String(p.Img);
                        MemoryStream ms = new MemoryStream(Stream);
                        System.Drawing.Bitmap image1 = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(ms);


                        string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                        if (!Directory.Exists(path))
                        {
                            //创建目录
                            Directory.CreateDirectory(path);
                        }

                        string imageName = GetPtypeImageFileName(p.FullName, p.UserCode);
                        string filename = HttpRuntime.AppDomainAppPath + "UserData//ptype//" + imageName; ;//保存路径
                        string Postfn = "UserData/ptype/" + imageName; ;//保存路径
                        image1.Save(HttpContext.Current.Server.MapPath(Postfn)); image1.Dispose();

                        FileStream FL = new FileStream(filename, FileMode.Open);

                        byte[] data = new byte[FL.Length];
                        BinaryReader binR = new BinaryReader(FL);
                        data = binR.ReadBytes(Convert.ToInt32(FL.Length));
                        binR.Close();


                        try
                        {
                            string SQLSELECT2 = "select * from Belrator_PtypeImage where ptypeid_='" + dt.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            DataTable selectTable = DBManager.SQLDBManger.getDbHelper(DbName).Query(SQLSELECT2).Tables[0];
                            if (selectTable.Rows.Count > 0)
                            {
                                SQLSELECT2 = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dt.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                            }
                            else
                                SQLSELECT2 = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dt.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                            SQLDBManger.getDbHelper(DbName).Write(SQLSELECT2, data);

                        }
                        catch
                        {

                        }
                    }
                    catch (System.Exception)
                    {

                    }
                    //修改图片
                    try
                    {
                        byte[] imgbytes = Convert.FromBase64String(p.Img);
                        SqlParameter[] sqlP = { new SqlParameter("@image", imgbytes) };
                        // Every update with a picture inserts another PTypeGraph row for the
                        // typeid. The UPDATE that follows then writes the bytes into all rows with
                        // that PTypeID.
                        Selectsql = "insert into PTypeGraph (PTypeID)  values ('" + dt.Rows[0][0].ToString() + "') ";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                        Selectsql = " update    PTypeGraph  set PTypeID='" + dt.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dt.Rows[0][0].ToString() + "'";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql.ToString(), sqlP);
                    }
                    catch
                    {

                    }
                }

            }
            catch
            {
                SucType = "FAI";
            }

            // "FAI" is the only failure signal that survives. Empty, "BarCodeRepeat" and any other
            // value all become "SUC".
            if (SucType != "FAI") SucType = "SUC";
            return SucType;
        }
        /// <summary>
        /// Performs a lighter product update than UpdatePtypeFZ, covering only the duplicate
        /// checks, the direct writes of user code, full name and barcode, and a new UpdateTag. It
        /// returns "SUC" only when the tag step completes. If the tag step throws, SucType stays
        /// empty and "" is returned. An exception in the earlier steps returns "FAI", and
        /// duplicates return a message.
        /// </summary>
        public override string UpdatePtype(string DbName, string BelratorValue)
        {

            String SucType = "";
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            DataTable dataTable = new DataTable();
            JsonClass.UpdateP p = (JsonClass.UpdateP)JsonConvert.DeserializeObject(BelratorValue, typeof(JsonClass.UpdateP));
            Dictionary<string, object> Dicpara = new Dictionary<string, object>();
            try
            {
                //编码重复
                string Selectsql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + EscapeSqlValue(p.UserCode) + "' and TypeID!='" + EscapeSqlValue(p.PtypeID) + "' ";
                DataTable dtSelect = DBManager.SQLDBManger.getDbHelper(DbName).Query(Selectsql).Tables[0];
                if (int.Parse(dtSelect.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }
                // As in UpdatePtypeFZ, the incoming barcode is checked against other
                // products' barcodes.
                Selectsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSqlValue(p.Barcode) + "' and TypeID!='" + EscapeSqlValue(p.PtypeID) + "'  ";
                dtSelect = DBManager.SQLDBManger.getDbHelper(DbName).Query(Selectsql).Tables[0];

                if (p.Barcode.ToString() != "" && int.Parse(dtSelect.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                // Only non-empty values are written, each in its own UPDATE. Writes that have
                // already run are not rolled back if a later statement throws.
                if (p.UserCode.ToString() != "")
                {
                    Selectsql = " UPDATE ptype SET UserCode='" + EscapeSqlValue(p.UserCode) + "'   WHERE TypeID='" + EscapeSqlValue(p.PtypeID) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                }
                if (p.FullName.ToString() != "")
                {
                    Selectsql = " UPDATE ptype SET FullName='" + EscapeSqlValue(p.FullName) + "'   WHERE TypeID='" + EscapeSqlValue(p.PtypeID) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                }
                if (p.Barcode.ToString() != "")
                {
                    Selectsql = " UPDATE ptype SET BarCode='" + EscapeSqlValue(p.Barcode) + "'   WHERE TypeID='" + EscapeSqlValue(p.PtypeID) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                }
                try
                {
                    Dicpara = new Dictionary<string, object>();
                    Dicpara["BaseType"] = "Ptype";
                    Dicpara["UpdateTag"] = "";
                    DataTable dataTable2 = new DataTable();

                    // The tag from XW_GetUpdateTag is what marks the product as changed for the
                    // Belrator and SQLite copies, which read updatetag.
                    dataTable2 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", dataTable2, Dicpara).Copy();
                    Selectsql = "   UPDATE ptype SET UpdateTag='" + dataTable2.Rows[0][0].ToString() + "' WHERE TypeId='" + EscapeSqlValue(p.PtypeID) + "';  ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Selectsql);
                    SucType = "SUC";
                }
                catch
                {
                }
            }

            catch
            {
                SucType = "FAI";
            }

            return SucType;
        }

        /// <summary>
        /// Rebuilds the intermediate Belrator tables in SQL Server. When typeid is "2" it also
        /// copies master data into the SQLite file. It returns false at the first failed step, and
        /// tables filled before that step stay filled.
        /// </summary>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            // Each ExecuteSql result is treated as failed when negative. Because brl starts false,
            // every early return reports failure.
            int count = -1;
            bool brl = false;
            StringBuilder sb = new StringBuilder();
            // Belrator_PriceType is rebuilt from scratch. Price types M and K are left out, ZDSJ
            // becomes '88881', LSSJ1 becomes 'RetailPrice' with Type 'DefaultSalePrice', and type
            // 'D' sets isDiscount to '1'.
            sb.Append(" Delete From Belrator_PriceType;");
            sb.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount )");

            sb.Append(" Select CASE WHEN PriceTypeID ='ZDSJ' THEN '88881' WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END , CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END,'Sale' as SaleOrBuy, ");
            sb.Append("  PriceName as FullName,DisplayName as Comment,CASE WHEN type='D' THEN '1' ELSE '0' END  ");
            sb.Append(" From PriceType where type!='M'  AND  type!='K' ");
            count = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            if (count < 0)
            {
                return brl;
            }
            sb.Length = 0;
            // PriceTypeID takes the mapped PriceType value. For example, the LSSJ1 row ends up
            // with PriceTypeID 'RetailPrice', and its PriceName is also set to 'RetailPrice'.
            sb.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            sb.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
            count = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            if (count < 0)
            {
                return brl;
            }
            sb.Length = 0;
            // The join on PriceTypeID only matches ids that were not mapped. The RetailPrice and
            // 88881 rows therefore keep PriceName as FullName, and all other rows take
            // DisplayName.
            sb.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            count = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            if (count < 0)
            {
                return brl;
            }
            //价格权限
            sb = new StringBuilder();
            // The price limits for login 00000 are rebuilt from every Belrator_PriceType row. The
            // result is not checked, so a failure here does not stop the fill.
            sb.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            sb.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            sb.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            sb.Length = 0;


            // Customers are only appended when missing; rows already in Belrator_Customer are not
            // refreshed. Type 00000 and deleted rows are skipped. One count covers both the
            // customer and employee inserts in this batch.
            sb.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            sb.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            sb.Append("  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
            // Only employees that are not yet present are added. Only leaf employees and 00000
            // are copied.
            sb.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.TypeID) and a.deleted='0'  and( a.sonnum='0' or a.typeid='00000');  ");
            count = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());

            if (count < 0)
            {
                return brl;
            }


            // Rows appended to Belrator_PType keep their state from the time they were first
            // copied.
            sb.Length = 0;
            sb.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            // Only active, non-deleted products that are missing from Belrator_PType are added,
            // with the barcode trimmed. Existing rows are not refreshed.
            sb.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            count = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            if (count < 0)
            {
                return brl;
            }

            sb = new StringBuilder();
            // Each distinct trimmed Unit1 name that is not yet in Belrator_Units gets a new GUID
            // and the current timestamp. For example, "件 " and "件" collapse into one row.
            sb.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // The timestamp is formatted in C# when the statement is built, so every unit added in
            // this statement carries the same time. In SQL, a NULL FullName already in
            // Belrator_Units makes NOT IN match nothing, so no units would be added.
            sb.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            sb.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            sb.Append(" (Select Distinct FullName From Belrator_Units)");
            sb.Append(" Group By LTrim(RTrim(Unit1));");

            count = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            if (count < 0)
            {
                return brl;
            }

            sb.Length = 0;
            // The Unit2 pass runs after the Unit1 insert and sees its rows, so a name used in both
            // columns gets a single Belrator_Units row. For example, "箱" as Unit1 on one product
            // and Unit2 on another yields one row.
            sb.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            sb.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            sb.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            sb.Append(" (Select Distinct FullName From Belrator_Units)");
            sb.Append(" Group By LTrim(RTrim(Unit2));");
            count = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            if (count < 0)
            {
                return brl;
            }

            sb.Length = 0;
            // Units whose xiwamaxtime was left empty receive the current time. The result is not
            // checked.
            sb.Append(" update Belrator_Units set  xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where xiwamaxtime=''  ");
            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sb.ToString());
            //将本地单位价格更新过去
            try
            {
                // The procedure receives the text "1" and the text "0". Its result becomes brl,
                // but a failure here does not stop the copy.
                IDataParameter[] parameters3 = {
                                               new SqlParameter("@SysType", "1"), 
                                               new SqlParameter("@IxveRixMaxNum", "0")};

                brl = DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", parameters3);

            }
            catch
            {
            }

            // Only typeid "2" copies data into SQLite. Each SQLiteDataFill call receives the
            // source helper, a query, the target table name, the connection string and
            // EditionName. The first false return ends the copy, and tables copied before it stay
            // copied.
            if (typeid == "2")
            {
                string SqlOther = "";
                // Accounts under parents 00001 and 00002 are re-parented to '00000'. Type is '2'
                // for 0000100888, '1' for 0000200888, and '0' otherwise. Only deleted='0' rows of
                // branch 0000100001 are copied.
                SqlOther = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0' and BranchID='0000100001'";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "AType", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }
                // FeiYong takes the direct children of 0000400003 and re-parents them to '00000',
                // making them top-level rows in SQLite.
                SqlOther = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber  From AType  Where (ParID='0000400003') and Deleted='0' and BranchID='0000100001'  ORDER BY TypeID;";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "FeiYong", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }
                // Active products are copied with trimmed barcodes, preprices fixed to '0' and
                // recprice as BuyPrice. BarPlan comes from BarCodePlan.PlanDetail through a LEFT
                // JOIN, so a product without a matching plan gets a null BarPlan. This is the same
                // text that InsertPtype maps from codes.
                SqlOther = " Select TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)) as BarCode,FullName,Standard, Type,Area,NamePy,Unit1,'0' as UseLifeDay,'' as PerMitNo,ColorIdList,SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3, RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,ptype.Comment,Porder RowIndex, IssueDate, updatetag IxveRixMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid,btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan  From PType LEFT JOIN BarCodePlan ON  PType.FormatID=BarCodePlan.PlanId    where TypeID<>'00000' and stop='0' and deleted='0'";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "PType", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }
                // Size, size group, size-group relation and color rows are copied in full, with no
                // deleted or stop filter. The size and color rows get tag '0'.
                SqlOther = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber ,'0' tag  From SIZE";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "SIZE", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }
                SqlOther = " select sizegroupid,name,remark,  updatetag IxveRixMaxNumber,'0' tag  from sizegroup";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "sizegroup", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                SqlOther = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "SizeGroupRelation", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                SqlOther = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber,'0' tag From Color";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "Color", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                // Barcodes from PtypeBar keep Pri as SysRow, and those from MultiBarList use
                // Pri+1. Both halves join Belrator_PTypeUnits with UnitNum '1', so a product
                // without a unit-1 row there gets no barcode rows in SQLite.
                SqlOther = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "PTypeBarCode", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                // Only partners whose TypeId starts with 00001, 00002, 00006 or 00007 are copied.
                // ZT is '2' for 00001, '1' for 00002 and '3' otherwise. LSSJ1 is renamed
                // 'RetailPrice' to match Belrator_PriceType, and a missing discount becomes '0'.
                // The GROUP BY merges identical rows produced by the LEFT JOIN.
                SqlOther = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,'' Address ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX ,Address,b.updatetag IxveRixMaxNumber,'' ETypeID   ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%'OR TypeId LIKE '00007%')  and deleted='0' and stop='0'     group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account    ,Bank,faxno,Email,NamePy ,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag, bb.DiscountTypeId,b.ARWarnUp ";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "BType", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                // IsEmployee is '0' only for the 00000 row and '1' for every other active
                // employee.
                SqlOther = " Select '00001' as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Employee where deleted='0' and stop='0'   ";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "Employee", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                // Stock rows 00000 and 99999 are excluded, along with deleted stocks.
                SqlOther = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "Stock", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                SqlOther = " Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Department where deleted='0' and TypeID!='00000' ";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "Department", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                // Each stock detail row is copied with its header's KTypeID. The goods number and
                // date fields are sent as empty strings.
                SqlOther = " Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "GoodsStocks", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                SqlOther = " Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "PTypeUnit", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }

                SqlOther = "Select ''  as BranchType,BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,  '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag IxveRixMaxNumber From Branch where BranchID!='00000' and Deleted='0';";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "SType", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }
                //---会员表需要
                SqlOther = "SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1' ";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "Belrator_VipCardType", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }
                // Only non-deleted cards that have a matching card type are copied. Style 120 in
                // Convert formats the birthday, creation and validity dates as yyyy-mm-dd
                // hh:mi:ss.
                SqlOther = "SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                brl = SQLiteFill.SQLiteDataFill(DBManager.SQLDBManger.getDbHelper(DbName), SqlOther, "Belrator_VipCardInfo", connectstr, EditionName);
                if (!brl)
                {
                    return false;
                }
            }


            // true is also returned when typeid is not "2", whatever the unit-price procedure left
            // in brl.
            return true;
        }

        /// <summary>
        /// Creates a membership card through FN_FZSetVipCard and returns its card id. If the
        /// procedure returns no row, the card is looked up by card number and holder name instead.
        /// A picture in back.Graph is stored in VIPGraph under the resulting id. An empty id
        /// returns the card-exists message, and any exception that escapes returns "-1".
        /// </summary>
        public override string InsertVipCard(string DbName, InsertVip back)
        {

            try
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                Dictionary<string, object> Dicpara = new Dictionary<string, object>();

                DataTable dataTable = new DataTable();
                // CardId "0" is passed to the procedure for a new card, and the real id is read
                // back from its result.
                Dicpara["CardId"] = "0";
                Dicpara["HolderName"] = back.Person;
                Dicpara["HolderTel"] = back.Mobile;
                Dicpara["Birthday"] = back.Birthday;
                Dicpara["HolderID"] = back.IDCard;
                Dicpara["HandOutDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                Dicpara["Email"] = back.Email;
                Dicpara["sex"] = back.SexType;
                Dicpara["HolderAdd"] = back.Address;
                Dicpara["Holderwork"] = back.Company;
                Dicpara["Comment"] = back.Comment;
                Dicpara["AllConsume"] = "0";
                Dicpara["AllIntegral"] = "0";
                Dicpara["LJXFJFJE"] = "0";
                Dicpara["isover"] = "0";
                // The password goes through the base class's SysPassWord with mode 1 before it
                // reaches the procedure.
                Dicpara["PassWord"] = SysPassWord(back.PWD,1);
                Dicpara["Custom1"] = "";
                Dicpara["Custom2"] = "";
                Dicpara["Custom3"] = "";
                Dicpara["Custom4"] = "";
                Dicpara["Custom5"] = "";
                Dicpara["BranchID"] = back.STypeID;
                Dicpara["CardNo"] = back.CardNO;
                Dicpara["Typeid"] = back.CardTypeID;
                Dicpara["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                Dicpara["State"] = "1";
                Dicpara["validDate"] = "2099-12-31";
                // HolderPY is derived from the holder name with GetChineseSpell.Convert and is not
                // taken from the client.
                Dicpara["HolderPY"] = GetChineseSpell.Convert(back.Person);
                Dicpara["UndoIntegral"] = "0";
                Dicpara["BirthType"] = "0";
                Dicpara["etypeid"] = "";
                Dicpara["momname"] = "";
                Dicpara["expectbornday"] = "";
                Dicpara["babyname"] = "";
                Dicpara["babybirthday"] = "";
                Dicpara["babyBirthType"] = "2";
                Dicpara["babysex"] = back.SexType;
                Dicpara["paperdiaper"] = "";
                Dicpara["Milkpowder1"] = "";
                Dicpara["Milkpowder2"] = "";
                Dicpara["Milkpowder3"] = "";
                Dicpara["Milkpowder4"] = "";

                // A failing procedure call is swallowed and leaves dataTable empty, which sends
                // control to the lookup branch below.
                try
                {
                    dataTable = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", dataTable, Dicpara).Copy();
                }
                catch
                {

                }
               
                String tag = "";
                if (dataTable.Rows.Count > 0)
                {
                    // When the procedure returns a row, its first column is the result. A picture
                    // is stored when that result is not empty.
                    tag = dataTable.Rows[0][0].ToString().Trim();
                    if (tag != "" && !string.IsNullOrEmpty(back.Graph))
                    {
                        byte[] mBytes = Convert.FromBase64String(back.Graph);
                        string s1 = "  insert into VIPGraph(CardID,Graph) values('" + EscapeSqlValue(tag) + "',@image ) ";
                        SQLDBManger.getDbHelper(DbName).Write(s1, mBytes);
                    }
                }
                else
                {
                    // The fallback lookup needs both the card number and the holder name to match.
                    // A card with the same number but a different holder is not found, so the
                    // card-exists message is returned.
                    string sql = "  select CardID from VipCards where CardNo='" + EscapeSqlValue(back.CardNO) + "' and HolderName='" + EscapeSqlValue(back.Person) + "' ";
                    DataTable dtC = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];

                    if (dtC.Rows.Count > 0)
                    {
                        tag = dtC.Rows[0][0].ToString();
                        // The picture is stored when the card was found by this lookup.
                        // Invalid Base64 throws and returns "-1".
                        if (!string.IsNullOrEmpty(back.Graph))
                        {
                            byte[] mBytes = Convert.FromBase64String(back.Graph);
                            // The MemoryStream and BinaryReader pass the decoded bytes through
                            // unchanged, so the same bytes are stored as in the procedure branch.
                            MemoryStream ms = new MemoryStream(mBytes);
                            BinaryReader reader = new BinaryReader(ms);
                            mBytes = reader.ReadBytes((int)ms.Length);
                            string s1 = "  insert into VIPGraph(CardID,Graph) values('" + EscapeSqlValue(tag) + "',@image ) ";
                            int aa = SQLDBManger.getDbHelper(DbName).Write(s1, mBytes);
                        }
                  
                    }
                    else {

                        tag = "";
                    }


                }




                // An empty tag covers two cases: the procedure returned an empty first cell, or it
                // returned no row and the lookup found nothing. Both return the card-exists
                // message.
                if (tag.Trim() == "")
                {
                    return "卡号已存在！";
                }
                else
                {
                    dataTable.Dispose();

                    return tag;
                }
            }
            catch
            { }

            // Reached only when an exception escapes the outer try, for example invalid Base64 in
            // back.Graph or a failing VIPGraph write.
            return "-1";


        }

        /// <summary>
        /// Builds the picture file name as full name plus user code plus ".jpg". For example,
        /// "Shirt" and "A01" give "ShirtA01.jpg". Path.GetFileName strips any directory part, so a
        /// name containing "/" or "\" no longer equals itself and throws, and the callers' catch
        /// blocks then skip the file save. A null argument concatenates as an empty string.
        /// </summary>
        private static string GetPtypeImageFileName(string fullName, string userCode)
        {
            string name = fullName + userCode + ".jpg";
            if (name != Path.GetFileName(name))
            {
                throw new ArgumentException("Invalid image file name.");
            }
            return name;
        }

        /// <summary>
        /// Doubles every single quote so that the value fits inside a quoted T-SQL literal. For
        /// example, O'Neil becomes O''Neil. Non-string values go through ToString first, and null
        /// returns null, which string concatenation then treats as empty.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
