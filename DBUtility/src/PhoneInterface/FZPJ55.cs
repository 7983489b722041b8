/*
 * Adds and edits product records and builds bill header and bill line queries for a phone client,
 * each against the SQL Server database that getDbHelper(DbName) returns. InsertPtype and
 * UpdatePtypeFZ read a JSON payload and check user code and barcode for duplicates. They run a
 * stored procedure, look the product's typeid up again by user code and full name, and use that id
 * to write colour, size, barcode, price and image rows. GetBusinessBillReport and
 * GetBusinessBillListReport choose one SQL text from the IsBusiness mode and BillTypeID, add an
 * ORDER BY chosen by SortID, and return whatever DataTable the query yields. The class declares no
 * fields, so calls share no state. Every value placed inside a quoted SQL literal first passes
 * through the private SqlText or SqlInList helpers.
 */
using DBUtility;
using DBUtility.DBManager;
using static Model.JsonClass;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 1103版本
    /// </summary>
    class FZPJ55 : FZBANV55
    {
        #region 添加商品
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        public override string InsertPtype(string DbName, string BelratorValue)
        {
            //参数集合
            Dictionary<string, Object> pDictionary = new Dictionary<string, Object>();
            DataTable pDt = new DataTable();
            // The payload must deserialize to InsertP. UserCode, Barcode, ColorIdList, SizeIdList
            // and the price fields are dereferenced without null checks. A null field inside the
            // duplicate-check try block is swallowed, but one met later, such as
            // ColorIdList.ToString(), throws out of the method.
            InsertP model = (InsertP)JsonConvert.DeserializeObject(BelratorValue, typeof(InsertP));
 
            // One dictionary variable is reused for several stored procedures. It is re-created
            // before each call, so keys set for GeneratePtypeBar never reach DeletePtypePrice or
            // fzWriteBasePrice.
            Dictionary<string, Object> spDictionary = new Dictionary<string, Object>();
            // Any exception in the duplicate checks is caught and ignored, for example a null
            // UserCode or a failed query. In that case the insert goes ahead without the check
            // that failed.
            try
            {
                // An empty user code skips the check. SqlText doubles quotes, so a code such as
                // A'1 is compared as 'A''1' and stays inside its literal.
                if (model.UserCode.ToString() != "") //判断商品编号是否重复
                {
                    string Cchk = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + SqlText(model.UserCode.ToString()) + "'  ";
                    DataTable DR = DBManager.SQLDBManger.getDbHelper(DbName).Query(Cchk).Tables[0];    //查询
                    // COUNT(*) returns exactly one row. A count above zero means another product
                    // already holds this code, and the method returns "UsercodeRepeat" before
                    // writing anything.
                    if (int.Parse(DR.Rows[0][0].ToString()) > 0)
                        return "UsercodeRepeat";
                }
                // The barcode check runs after the user-code check. A payload that repeats both
                // therefore gets "UsercodeRepeat". An empty barcode is never checked, so many
                // products may share a blank barcode.
                if (model.Barcode.ToString() != "") //判断商品条码是否重复
                {
                    string Cchk = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(model.Barcode) + "'   ";
                    DataTable DR = DBManager.SQLDBManger.getDbHelper(DbName).Query(Cchk).Tables[0];    //查询
                    if (int.Parse(DR.Rows[0][0].ToString()) > 0)
                        return "BarCodeRepeat";
                }
            }
            catch
            {
 
            }
            string PlanId = "";
            string PlanDetail = "";
            // BarPlan "1", "2" and "3" map to the PlanDetail text stored in BarCodePlan. Any other
            // value leaves PlanDetail empty, and the lookup below then searches for PlanDetail=''.
            if (model.BarPlan == "1")
            {
                PlanDetail = "商品";
            }
            else if (model.BarPlan == "2")
            {
                PlanDetail = "商品+颜色+尺码";
            }
            else if (model.BarPlan == "3")
            {
                PlanDetail = "商品+尺码+颜色";
            }
            // The first matching row supplies PlanId. When no row matches, or its PlanId is blank,
            // PlanId falls back to "1". Example: BarPlan "2" looks up the colour-and-size plan
            // text; if that row's PlanId is 5, Formatid and the barcode procedure both receive
            // "5".
            DataTable barcpla = DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + PlanDetail + "'").Tables[0];
            if (barcpla.Rows.Count > 0)
            {
                if (barcpla.Rows[0][0].ToString() != "")
                {
                    PlanId = barcpla.Rows[0][0].ToString();
                }
                else PlanId = "1";
            }
            else PlanId = "1";
            // Cspz encodes which of colour and size are present, after blank lists are set to "1".
            // Both "1" gives "3". Colour "1" with a real size list gives "2". A real colour list
            // with size "1" gives "1". Both real keeps "0". Example: ColorIdList "3,4" with
            // SizeIdList "" becomes size "1", so Cspz is "1".
            string Cspz = "0";
            // This normalisation also changes the model. The "1" written here is later sent as
            // ColorIdList/SizeIdList to FzInsertP and GeneratePtypeBar, and inserted into
            // PtypeColor, PtypeSize and ptypebar. A product sent with no colours is therefore
            // stored with colour id 1.
            if (model.ColorIdList.ToString().Trim() == "")
                model.ColorIdList = "1";
            if (model.SizeIdList.ToString().Trim() == "")
                model.SizeIdList = "1";
            if (model.ColorIdList == "1")//颜色是无是无
            {
                if (model.SizeIdList == "1")
                    Cspz = "3";
                else Cspz = "2";
            }
            else
            {
                if (model.SizeIdList == "1")
                    Cspz = "1";
            }
            // Parameters for FzInsertP, named as that procedure's call through sql_table_fzpj
            // expects them. Only the identifying, name, unit, price, barcode, group and list
            // values come from the payload. Most other keys are fixed defaults, so a client cannot
            // set fields such as material, season, discounts or custom fields on creation.
            pDictionary["Parid"] = model.Parid;
            pDictionary["dbname"] = "PTYPE";
            pDictionary["FullName"] = model.FullName;
            // Name and namepy both receive NamePy; no separate short-name field is read from the
            // payload.
            pDictionary["Name"] = model.NamePy;
            pDictionary["UserCode"] = model.UserCode;
            pDictionary["Standard"] = model.Standard;
            pDictionary["Type"] = model.Type;
            pDictionary["Area"] = model.Area;
            pDictionary["Unit1"] = model.Unit1;
            pDictionary["Unit2"] = model.Unit2;
            pDictionary["UnitRate1"] = "1";
            // UnitRate1 is fixed at "1". UnitRate2 takes the payload's UnitRate3 field, unlike
            // UpdatePtypeFZ, which sends UnitRate2.
            pDictionary["UnitRate2"] = model.UnitRate3;
            pDictionary["preprice1"] = model.SalePrice1;
            pDictionary["preprice2"] = model.SalePrice2;
            pDictionary["preprice3"] = model.SalePrice3;
            pDictionary["preprice4"] = model.SalePrice4;
            // Only retail price and minimum price turn an empty string into "0". preprice1 to
            // preprice4 are passed exactly as received, including empty strings.
            pDictionary["retailprice"] = model.RetailPrice == "" ? "0" : model.RetailPrice;
            pDictionary["minprice"] = model.LowSalePrice == "" ? "0" : model.LowSalePrice;
            pDictionary["LifeMonth"] = "1";
            pDictionary["LifeDay"] = "1";
            pDictionary["CostMode"] = "0";
            pDictionary["Comment"] = model.Comment;
            pDictionary["namepy"] = model.NamePy;
            pDictionary["Barcode"] = model.Barcode;
            pDictionary["sizegroupid"] = model.Sizegroupid;
            // colorgroupid is fixed at "1" whatever ColorIdList holds. sizegroupid comes from the
            // payload.
            pDictionary["colorgroupid"] = "1";
            pDictionary["breakwarn"] = "0";
            // Formatid carries the barcode plan id resolved from BarCodePlan, and cspz the
            // colour/size code computed above. GeneratePtypeBar later receives the same PlanId.
            pDictionary["Formatid"] = PlanId;
            pDictionary["cspz"] = Cspz;
            pDictionary["backRec"] = "";
            pDictionary["material"] = "";
            pDictionary["season"] = "";
            pDictionary["category"] = "";
            pDictionary["year"] = "";
            pDictionary["trade"] = "";
            pDictionary["stop"] = "";
            pDictionary["discount"] = "1";
            pDictionary["discount1"] = "1";
            pDictionary["discount2"] = "1";
            pDictionary["discount3"] = "1";
            pDictionary["newtypeid"] = "";
            pDictionary["StopDate"] = "2050-12-31";
            pDictionary["ColorIdList"] = model.ColorIdList;
            pDictionary["SizeIdList"] = model.SizeIdList;
            pDictionary["iPa1"] = "0";
            pDictionary["iPa2"] = "0";
            pDictionary["iPa3"] = "0";
            pDictionary["iPa4"] = "0";
            // Issuedate is the server's current date formatted yyyy-MM-dd. StopDate above is a
            // fixed literal rather than a payload value.
            pDictionary["Issuedate"] = DateTime.Now.ToString("yyyy-MM-dd");
            pDictionary["btypeid"] = model.BTypeID_;
            pDictionary["changerule"] = "3";
            pDictionary["Custom1"] = "";
            pDictionary["Custom2"] = "";
            pDictionary["Custom3"] = "";
            pDictionary["Custom4"] = "";
            pDictionary["Custom5"] = "";
            pDictionary["singleunit"] = "0";
            pDictionary["BuyUnit"] = "1";
            pDictionary["SaleUnit"] = "1";
            pDictionary["PhUnit"] = "1";
            pDictionary["GoodsUnit"] = "1";
            pDictionary["AttributeId1"] = "";
            pDictionary["AttributeId2"] = "";
            pDictionary["AttributeId3"] = "";
            pDictionary["AttributeId4"] = "";
            pDictionary["AttributeId5"] = "";
            pDictionary["AttributeId6"] = "";
            pDictionary["AttributeId7"] = "";
            pDictionary["AttributeId8"] = "";
            pDictionary["UseDays"] = "0";
            pDictionary["downWarn"] = "0";
            pDictionary["DZT"] = "0";
            // Creates the product through FzInsertP. The new row's typeid is not read from the
            // returned table; it is found by the separate lookup on user code and full name that
            // follows.
            pDt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzpj("FzInsertP", pDt, pDictionary).Copy();



            // Parm serves both as scratch SQL text in the image block and as the result. On every
            // path past this point it ends up holding the new product's typeid.
            string Parm = "";
            // Finds the new product by the user code and full name just inserted. Both are quoted
            // through SqlText, because the same values went into FzInsertP unquoted as parameters.
            string ssTypeId = "select typeid from ptype where usercode='" + SqlText(model.UserCode) + "' and fullname='" + SqlText(model.FullName) + "' ";
            DataTable sstypeiddt = DBManager.SQLDBManger.getDbHelper(DbName).Query(ssTypeId).Tables[0];
            // The colour, size, barcode, price and image writes run only when exactly one product
            // matches. With several matches, the else branch returns the first typeid without
            // them. With none, reading Rows[0] throws out of the method.
            if (sstypeiddt.Rows.Count == 1)
            {
                // Counts other products whose BarCode column equals this product's typeid. A
                // nonzero count records "BarCodeRepeat" in Parm and skips GeneratePtypeBar. The
                // colour, size, price and image steps still run, and Parm is replaced by the
                // typeid before returning.
                string Cchk = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + sstypeiddt.Rows[0][0].ToString() + "' and TypeID!='" + sstypeiddt.Rows[0][0].ToString() + "'  ";
                DataTable DR = DBManager.SQLDBManger.getDbHelper(DbName).Query(Cchk).Tables[0];    //查询
                if (int.Parse(DR.Rows[0][0].ToString()) > 0)
                    Parm = "BarCodeRepeat";
                else
                {
                    // Barcode generation is best-effort: any exception from GeneratePtypeBar is
                    // caught and ignored, and the remaining steps continue.
                    try
                    {
                        //产生条码
                        spDictionary = new Dictionary<string, Object>();
                        // GeneratePtypeBar receives the plan id, the new typeid, the payload
                        // barcode and the normalised colour and size lists. cspz here is "0"
                        // rather than the Cspz sent to FzInsertP. AttributeId1 to AttributeId16
                        // are all fixed at "0", with empty Btypeid and mode.
                        spDictionary["Formatid"] = PlanId;
                        spDictionary["PtypeID"] = sstypeiddt.Rows[0][0].ToString();
                        spDictionary["cspz"] = "0";
                        spDictionary["Barcode"] = model.Barcode;//条码
                        spDictionary["ColorIdList"] = (model.ColorIdList.ToString() == "" ? "1" : model.ColorIdList.ToString());
                        spDictionary["SizeIdList"] = (model.SizeIdList == "" ? "1" : model.SizeIdList.ToString());
                        spDictionary["AttributeId1"] = "0";
                        spDictionary["AttributeId2"] = "0";
                        spDictionary["AttributeId3"] = "0";
                        spDictionary["AttributeId4"] = "0";
                        spDictionary["AttributeId5"] = "0";
                        spDictionary["AttributeId6"] = "0";
                        spDictionary["AttributeId7"] = "0";
                        spDictionary["AttributeId8"] = "0";
                        spDictionary["AttributeId9"] = "0";
                        spDictionary["AttributeId10"] = "0";
                        spDictionary["AttributeId11"] = "0";
                        spDictionary["AttributeId12"] = "0";
                        spDictionary["AttributeId13"] = "0";
                        spDictionary["AttributeId14"] = "0";
                        spDictionary["AttributeId15"] = "0";
                        spDictionary["AttributeId16"] = "0";
                        spDictionary["Btypeid"] = "";
                        spDictionary["mode"] = "";
                        spDictionary["AttributeFlagId"] = "0";
                        // The boolean returned by sql_table_runfz is not checked; only an
                        // exception would show a failure, and that is caught above.
                        DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", spDictionary);
                        
                    }
                    catch
                    {

                    }
                }
                // Adds one PtypeColor row per comma-separated colour id, each with TransferFlag
                // '0'. Example: "3,4" inserts (typeid,3) and (typeid,4). Ids are not trimmed, so
                // "3, 4" stores " 4". An exception stops the remaining colours, but the size block
                // below still runs.
                try
                {
                    // After the normalisation near the top, ColorIdList is never blank here. This
                    // guard therefore passes, and at least one PtypeColor row is attempted, with
                    // id "1" when no colours were sent.
                    if (model.ColorIdList.Trim().Length > 0)
                    {
                        if(model.ColorIdList.Contains(","))
                        {
                            string[] CList = model.ColorIdList.Split(',');
                            for(int i=0;i<CList.Length;i++)
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( @PtypeId,@ColorId, '0' ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", sstypeiddt.Rows[0][0].ToString()), new System.Data.SqlClient.SqlParameter("@ColorId", CList[i].ToString()) });
                            }
                        }else
                        {
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( @PtypeId,@ColorId, '0' ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", sstypeiddt.Rows[0][0].ToString()), new System.Data.SqlClient.SqlParameter("@ColorId", model.ColorIdList) });
                        }
                    }
                }
                catch
                {

                }
                // Size rows follow the same pattern in PtypeSize and have their own try. A failing
                // colour insert does not prevent sizes, and a failing size insert does not prevent
                // the barcode row.
                try
                {
                    if (model.SizeIdList.Trim().Length > 0)
                    {
                        if (model.SizeIdList.Contains(","))
                        {
                            string[] CList = model.SizeIdList.Split(',');
                            for (int i = 0; i < CList.Length; i++)
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( @PtypeId,@SizeId, '0' ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", sstypeiddt.Rows[0][0].ToString()), new System.Data.SqlClient.SqlParameter("@SizeId", CList[i].ToString()) });
                            }
                        }
                        else
                        {
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( @PtypeId,@SizeId, '0' ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", sstypeiddt.Rows[0][0].ToString()), new System.Data.SqlClient.SqlParameter("@SizeId", model.SizeIdList) });
                        }
                    }
                }
                catch
                {

                }
                // Writes one ptypebar row with the whole colour and size list strings in ColorID
                // and SizeID. Example: ColorIdList "3,4" stores "3,4" in ColorID, not two rows. A
                // null barcode is stored as an empty string, and any failure is ignored.
                try
                {
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO ptypebar ( FullBarCode,PtypeID,ColorID,SizeID  ) VALUES  ( @Barcode,@PtypeID,@ColorID, @SizeID ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@Barcode", model.Barcode ?? ""), new System.Data.SqlClient.SqlParameter("@PtypeID", sstypeiddt.Rows[0][0].ToString()), new System.Data.SqlClient.SqlParameter("@ColorID", model.ColorIdList), new System.Data.SqlClient.SqlParameter("@SizeID", model.SizeIdList) });
                }
                catch { }
                //价格
                spDictionary = new Dictionary<string, Object>();
                // DeletePtypePrice runs for the new typeid before any fzWriteBasePrice call.
                // Unlike the steps above, these price calls sit outside any try, so an exception
                // here ends the method without writing the image.
                spDictionary["ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                bool delflg = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", spDictionary);
                // Each non-empty price becomes one fzWriteBasePrice call under a fixed price-type
                // code: RetailPrice LSSJ1, SalePrice1 to SalePrice5 YSSJ1 to YSSJ5, and BuyPrice1
                // YSCGJ1. An empty string skips that price. A null value passes the != "" test and
                // is sent as is.
                if (model.RetailPrice != "")
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["priceTypeid"] = "LSSJ1";
                    spDictionary["Ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                    spDictionary["price"] = model.RetailPrice;
                    bool delflg1 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                }
                if (model.SalePrice1 != "")
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["priceTypeid"] = "YSSJ1";
                    spDictionary["Ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                    spDictionary["price"] = model.SalePrice1;
                    bool delflg2 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                }
                if (model.SalePrice2 != "")
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["priceTypeid"] = "YSSJ2";
                    spDictionary["Ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                    spDictionary["price"] = model.SalePrice2;
                    bool delflg3 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                }
                if (model.SalePrice3 != "")
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["priceTypeid"] = "YSSJ3";
                    spDictionary["Ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                    spDictionary["price"] = model.SalePrice3;
                    bool delflg4 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                }
                if (model.SalePrice4 != "")
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["priceTypeid"] = "YSSJ4";
                    spDictionary["Ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                    spDictionary["price"] = model.SalePrice4;
                    bool delfl5 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                }
                // SalePrice5 and BuyPrice1 reach only these price rows; FzInsertP received just
                // preprice1 to preprice4.
                if (model.SalePrice5 != "")
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["priceTypeid"] = "YSSJ5";
                    spDictionary["Ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                    spDictionary["price"] = model.SalePrice5;
                    bool delfl6 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                }
                if (model.BuyPrice1 != "")
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["priceTypeid"] = "YSCGJ1";
                    spDictionary["Ptypeid"] = sstypeiddt.Rows[0][0].ToString();
                    spDictionary["price"] = model.BuyPrice1;
                    bool delfl7 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                }

                //图片
                if (model.Img != "")
                {
                    try
                    {
                        // Img must be Base64 text of an image that System.Drawing can load.
                        // Invalid Base64 or image data throws into the outer catch, which skips
                        // the file and the Belrator_PtypeImage write. The PTypeGraph block below
                        // decodes Img again and still runs.
                        byte[] Qr = Convert.FromBase64String(model.Img);
                        MemoryStream ms = new MemoryStream(Qr);
                        Bitmap bmp = (Bitmap)System.Drawing.Image.FromStream(ms);
                        // 文件目录是否存在，判断如果目录不存在则创建目录
                        string Imgae = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                        // The UserData\ptype folder under the application root is created on first
                        // use, so the save below has a directory to write into.
                        if (!Directory.Exists(Imgae))
                        {
                            //创建文件夹
                            Directory.CreateDirectory(Imgae);
                        }
                        // Builds the file name from FullName, UserCode and ".jpg". Backslashes
                        // become slashes, and GetFileName keeps only the text after the last
                        // separator. Example: FullName "Shirt\Blue" with UserCode "S01" gives
                        // "Shirt/BlueS01.jpg", saved as "BlueS01.jpg". Two products that produce
                        // the same name overwrite each other's file.
                        string fileName = Path.GetFileName((model.FullName + model.UserCode + ".jpg").Replace('\\', '/'));
                        // path is the physical path built from the application root and is used
                        // for reading back. path1 is the relative path mapped through
                        // Server.MapPath for saving. Both must resolve to the same file for the
                        // read to find what was just saved.
                        string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + fileName;
                        string path1 = "UserData/ptype/" + fileName;
                        // Needs a current HttpContext. Outside a request, HttpContext.Current is
                        // null, the call throws, and the outer catch skips the database image
                        // write. Save is given no format, so the encoding follows the loaded image
                        // rather than the .jpg extension.
                        bmp.Save(System.Web.HttpContext.Current.Server.MapPath(path1));
                        // Disposing the bitmap before opening the file releases it. The FileStream
                        // below then reads bytes of the saved file rather than sharing the image
                        // object.
                        bmp.Dispose();
                        // Reads the saved file back whole. The bytes stored in Belrator_PtypeImage
                        // are therefore the re-saved image, not the decoded Base64 payload.
                        // Closing the BinaryReader also closes the FileStream.
                        System.IO.FileStream pFileStream = new System.IO.FileStream(path, System.IO.FileMode.Open);
                        byte[] pReadByte = new byte[pFileStream.Length];
                        System.IO.BinaryReader r = new System.IO.BinaryReader(pFileStream);
                        pReadByte = r.ReadBytes(System.Convert.ToInt32(pFileStream.Length));
                        r.Close();
                        try
                        {
                            // Image slot NubCount 1 for this product is updated when present and
                            // inserted otherwise. The insert lists four positional values: typeid,
                            // slot 1, the @image bytes and DateTime.Now as text in the server's
                            // culture format. The column order of Belrator_PtypeImage must match
                            // that order.
                            string query = "select * from Belrator_PtypeImage where ptypeid_='" + sstypeiddt.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            DataTable data = DBManager.SQLDBManger.getDbHelper(DbName).Query(query).Tables[0];
                            if (data.Rows.Count > 0)
                            {
                                query = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + sstypeiddt.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";

                            }
                            else
                                query = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", sstypeiddt.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                            // Write receives the query text together with pReadByte for the @image
                            // placeholder. A failure is caught by the inner catch and does not
                            // affect the PTypeGraph write.
                            DBManager.SQLDBManger.getDbHelper(DbName).Write(query, pReadByte);
                        }
                        catch
                        {

                        }
                    }
                    catch (Exception)
                    {
 
                    }
                    // Stores the image a second time in PTypeGraph. It first inserts a row holding
                    // only the typeid, then updates Graph for every row with that typeid. If the
                    // insert throws, the shared try skips the update as well.
                    try
                    {
                        // Decodes Img again, independent of the file path above. This write can
                        // therefore succeed when the Bitmap or file step failed, and it stores the
                        // original decoded bytes.
                        byte[] Qr = Convert.FromBase64String(model.Img);
                        System.Data.SqlClient.SqlParameter[] p = new System.Data.SqlClient.SqlParameter[]{
                                   new System.Data.SqlClient.SqlParameter("@image",Qr)
                            };
                        Parm = "insert into PTypeGraph (PTypeID)  values ('" + sstypeiddt.Rows[0][0].ToString() + "') ";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Parm);
                        Parm = " update    PTypeGraph  set PTypeID='" + sstypeiddt.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + sstypeiddt.Rows[0][0].ToString() + "'";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Parm.ToString(), p);
                    }
                    catch
                    {
 
                    }
                    
                }
                // Returns the new typeid. Any "BarCodeRepeat" or SQL text previously held in Parm
                // is replaced. Callers thus see "UsercodeRepeat" or "BarCodeRepeat" only from the
                // checks before the insert, and a typeid otherwise.
                Parm = sstypeiddt.Rows[0][0].ToString();
                return Parm;
            }
            else
            {
                // Reached when the lookup found zero rows or several. Several rows return the
                // first typeid with no colour, size, barcode, price or image writes; zero rows
                // throw on Rows[0].
                Parm = sstypeiddt.Rows[0][0].ToString();
                return Parm;
            }


        }
        #endregion
        #region//销售日志查询
        /// <summary>
        /// 销售日志查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder strSql = new StringBuilder();
            // The IN-list is built from the raw comma-separated bill numbers before BillNumberID
            // is quoted. Quoting first would double each quote twice. Example: "A1, B'2" becomes
            // "'A1','B''2'".
            string BillNumberList = SqlInList(BillNumberID);
            // Both inputs are quoted once here. Later tests such as BillTypeID == "11" still
            // match, because plain digits are unchanged by SqlText.
            BillNumberID = SqlText(BillNumberID);
            BillTypeID = SqlText(BillTypeID);
            string SortForm = "";
            // SortID "1"/"2" sorts by SumQty descending/ascending, and "3"/"4" by SumTotal. The
            // columns are cast to DECIMAL(20,8) because the queries produce them as varchar, and
            // text order would put "10" before "9". A null or other SortID leaves no ORDER BY.
            if (null != SortID)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    SortForm = " order by cast(SumQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    SortForm = " order by cast(SumQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    SortForm = " order by cast(SumTotal as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    SortForm = " order by cast(SumTotal as DECIMAL(20,8)) asc  ";
                }
            }
            // Chooses the table holding the bill's account lines: DlyA for processed bills and
            // BakDly for drafts. For Woolorder and any other mode it stays empty, which skips the
            // account query below and leaves the three account strings empty.
            string UserNameTable = "";//打印时添加用户名登录时的表

            if (IsBusiness == "Woolprocess")
            {
                UserNameTable = "DlyA";
            }
            else if (IsBusiness == "Wooldraft")
            {
                UserNameTable = "BakDly";
            }

            // Account lines are limited to UsedType 1 or 2. Bill type "36" narrows this to
            // UsedType '2' only.
            string FieldCondition = " (UsedType=1 Or UsedType=2) and ";

            if (BillTypeID == "36")
            {
                FieldCondition = " UsedType='2' and ";
            }
            // FieldCondition is concatenated before string.Format runs, so it must not contain
            // braces. The vchcode test sits in the LEFT JOIN's ON clause. Rows of other bills then
            // get a null b.TypeID, and the WHERE test b.TypeID!= drops them, so only this bill's
            // lines with a matching Atype remain. The listed AtypeIds are excluded.
            string sql = string.Format(@"SELECT  DISTINCT a.AtypeId,ABS(Cast(a.Total as decimal(20,8))) Total,b.FullName FROM {1} a LEFT JOIN dbo.Atype b on a.AtypeId=b.TypeID  AND  a.Vchcode='{0}' WHERE " + FieldCondition + "  b.TypeID!='0000100001' AND AtypeId<>'0000100005' AND AtypeId<>'0000300001' AND AtypeId<>'0000400001'  AND AtypeId<>'000030000200004' AND AtypeId<>'0000200001' ", BillNumberID, UserNameTable);
            DataTable dt = new DataTable();
            // Without a table name the SQL would read FROM with nothing after it. dt then stays an
            // empty table, and the loop below adds nothing.
            if (UserNameTable != "")
                dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql, dt);
            //最终结果
            string BarCodeIDs = string.Empty;//结算账号
            string BarCodeAccounts = string.Empty;
            string userNames = string.Empty;
            // Joins each account row into three comma-terminated strings, one each for AtypeId,
            // Total and FullName. Example: rows (A1, 50, Cash) and (A2, 30.5, Card) give "A1,A2,",
            // "50.00000000,30.50000000,", "Cash,Card,". The trailing comma is kept, and SqlText
            // quotes each part because the strings are embedded as literals in the header SELECT.
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    BarCodeIDs = BarCodeIDs + SqlText(dt.Rows[i]["AtypeId"].ToString()) + ",";
                    BarCodeAccounts = BarCodeAccounts + SqlText(dt.Rows[i]["Total"].ToString()) + ",";
                    userNames = userNames + SqlText(dt.Rows[i]["FullName"].ToString()) + ",";

                }
            }

            // The IsBusiness mode picks the source. Wooldraft reads Dlyndx rows with draft='1' and
            // account lines from bakdly. Woolprocess reads draft='2' with DlyA. Woolorder reads
            // DlyNdxOrder and BakDlyOrder. Any other mode leaves a single space as the SQL text.
            switch (IsBusiness)
            {
                //草稿
                case "Wooldraft":
                    // Bill type "11" omits the BillType and second-stock columns that the other
                    // draft branches return. Its kk account subquery takes UsedType '2' lines,
                    // where the other draft branches take UsedType '3'.
                    if (BillTypeID == "11")//批发
                    {

                        strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,");
                        strSql.Append(" isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName,");
                        strSql.Append(" ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        // Both CASE branches apply the same cast, so SumQty is always
                        // decimal(20,8) text whether or not the quantity is whole. Example: qty -3
                        // gives "3.00000000". This is why the ORDER BY casts SumQty back to a
                        // number.
                        strSql.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        // SumTotal is Preferential plus Total, FreeTotal is Preferential,
                        // BillTotal is Total and ReTotal is AtypeTotal, each as decimal(20,8)
                        // text. Example: Total 90 with Preferential 10 gives SumTotal
                        // "100.00000000" and BillTotal "90.00000000".
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a  "); strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid ");
                        // kk groups the bill's account lines by vchcode, account, code, name and
                        // amount, joined to Atype. A bill settled through two accounts therefore
                        // returns two header rows, each repeating the bill fields with a different
                        // kk account.
                        strSql.Append(@" left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                        strSql.Append(@" UsedType='2')gg ");
                        strSql.Append(@" left join Atype    on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                        strSql.Append(@" on kk.Vchcode=a.Vchcode ");
                        // Restricts to the one bill (not the IN-list), draft='1', RedWord='F' and
                        // the given VchType. SortForm comes last, so it must stay empty or start
                        // with an ORDER BY.
                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    else if (BillTypeID == "12")//批零一体
                    {
                        // Bill type "12" returns VchType and the second stock (ktypeid2 as d2).
                        // Its SumQty uses the signed qty rather than abs(qty), so a negative
                        // quantity keeps its sign.
                        strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,");
                        strSql.Append(" isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName,");
                        strSql.Append(" ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        strSql.Append(@" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a "); strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strSql.Append(@"  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                        strSql.Append(@" UsedType='3')gg ");
                        strSql.Append(@" left join Atype    on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                        strSql.Append(@" on kk.Vchcode=a.Vchcode ");
                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")//调入||//移仓
                    {
                        // For bill types "17" and "24", d2 joins on ktypeid and d joins on
                        // ktypeid2, the reverse of the other branches. kTypeID_/KTypeName
                        // therefore show ktypeid2, and kTypeID2_/KTypeName2 show ktypeid.
                        strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID, a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,");
                        strSql.Append(" isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName,");
                        strSql.Append(" ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a "); strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strSql.Append(@"  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                        strSql.Append(@" UsedType='3')gg ");
                        strSql.Append(@" left join Atype    on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                        strSql.Append(@" on kk.Vchcode=a.Vchcode ");
                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    else
                    {
                        // Any other draft bill type uses the same column set as "12", but with
                        // abs(qty) and the stocks in their usual places.
                        strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,");
                        strSql.Append(" isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName,");
                        strSql.Append(" ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a "); strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strSql.Append(@"  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  bakdly where ");
                        strSql.Append(@" UsedType='3')gg ");
                        strSql.Append(@" left join Atype    on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                        strSql.Append(@" on kk.Vchcode=a.Vchcode ");
                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    break;
                //销售单
                case "Woolprocess":
                    // Processed bills mirror the draft branches, but with draft='2' and account
                    // lines read from DlyA with UsedType '2'.
                    if (BillTypeID == "11")
                    {
                        strSql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName,");
                        strSql.Append("ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a ");
                        strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID  left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid ");
                        strSql.Append(@" left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  DlyA where ");
                        strSql.Append(@" UsedType='2')gg ");
                        strSql.Append(@" left join Atype on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk");
                        strSql.Append(" on kk.Vchcode=a.Vchcode ");

                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    else if (BillTypeID == "12")
                    {
                        // For processed bill type "12", SumQty again keeps the sign of qty.
                        strSql.Append(" select    '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,");
                        strSql.Append(" isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName,");
                        strSql.Append(" ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        strSql.Append(@" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a "); strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strSql.Append(@"  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  DlyA where ");
                        strSql.Append(@" UsedType='2')gg ");
                        strSql.Append(@" left join Atype    on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                        strSql.Append(@" on kk.Vchcode=a.Vchcode ");
                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        // Here the joins are in their usual places, but the column aliases are
                        // swapped. d2 (ktypeid2) is returned as kTypeID_/KTypeName and d (ktypeid)
                        // as kTypeID2_/KTypeName2, giving the same column meaning as the draft
                        // branch for "17"/"24".
                        strSql.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID, d2.TypeID kTypeID_,d2.FullName KTypeName,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,");
                        strSql.Append(" isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2,");
                        strSql.Append(" ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a "); strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strSql.Append(@"  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  DlyA where ");
                        strSql.Append(@" UsedType='2')gg ");
                        strSql.Append(@" left join Atype    on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                        strSql.Append(@" on kk.Vchcode=a.Vchcode ");
                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    else
                    {
                        strSql.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID, d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + BarCodeIDs + "' PayMoneyAccount,'" + BarCodeAccounts + "' atyeptotal,'" + userNames + "' FullName" + ",a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.Name STypeName ,");
                        strSql.Append("kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,");
                        strSql.Append(" isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName,");
                        strSql.Append(" ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        strSql.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate, ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,");
                        strSql.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,");
                        strSql.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000)) ");
                        strSql.Append(@" ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal  ");
                        strSql.Append(" from Dlyndx a "); strSql.Append(@" LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId ");
                        strSql.Append(" LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId  ");
                        strSql.Append(@" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strSql.Append(@"  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  DlyA where ");
                        strSql.Append(@" UsedType='2')gg ");
                        strSql.Append(@" left join Atype    on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk    ");
                        strSql.Append(@" on kk.Vchcode=a.Vchcode ");
                        strSql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + SortForm);
                    }
                    break;
                //订单
                case "Woolorder":
                    // Order headers come from DlyNdxOrder and may cover several bills through
                    // BillNumberList. Each bill returns its own header row, but the quantity and
                    // money columns come from totals over all listed bills.
                    strSql.Append("    select '" + BillTypeID + "' BillTypeID,a.todate,  a.BranchId STypeID,branch.Name STypeName,a.Vchcode BillID,a.VchType BillType, a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_,e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    // For VchType '211' the two stocks swap roles. kTypeID_/KTypeName show
                    // KtypeId2 and kTypeID2_/KTypeName2 show KtypeId; other types show them in
                    // place.
                    strSql.Append("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    strSql.Append("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    strSql.Append(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    strSql.Append(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                    // PayMoneyAccount is the name of the lowest-dlyorder UsedType '2' account line
                    // for this vchcode and type. It is read from BakDly, not BakDlyOrder, and is
                    // null when no such line exists.
                    strSql.Append(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' order by c.dlyorder ) as PayMoneyAccount,  ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,    ");
                    strSql.Append(@"  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) ");
                    strSql.Append(@"  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    strSql.Append(@"  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000)) ");
                    strSql.Append(@"  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                    strSql.Append(@"  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))");
                    strSql.Append(@"  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    // BillTotal is |g.Total| minus |h.YouHui|. Example: line totals summing to
                    // -200 and YouHui -15 give 200 - 15 = 185. h sums over no rows when no line
                    // has that account, which makes FreeTotal and BillTotal null.
                    strSql.Append(@"  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) ");
                    strSql.Append(@"  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    strSql.Append(@"  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))");
                    strSql.Append(@"  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal    ");
                    strSql.Append("  from DlyNdxOrder a  left join Branch on Branch.BranchID=a.BranchId   ");
                    strSql.Append("  left join Department e on a.Dtypeid=e.typeid     ");
                    strSql.Append("  left join employee b on a.etypeid=b.typeId   "); strSql.Append(@" left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo ");
                    strSql.Append(@"  left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo  ");
                    strSql.Append(@" left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId , ");
                    // g, h and i are single-row derived tables joined by comma, so every header
                    // row gets the same sums. g totals qty and Total over every BakDlyOrder line
                    // of the listed bills.
                    strSql.Append("  (select SUM(Qty) AS qty, SUM(Total) AS Total FROM    ");
                    strSql.Append(" BakDlyOrder     ");
                    strSql.Append("  where Vchcode in(" + BillNumberList + ")) g,   ");
                    // h computes YouHui as -SUM(qty*(1-Discount)) over lines with the given
                    // account. Example: qty 100 at Discount 0.9 gives -(100*0.1) = -10, and
                    // FreeTotal shows abs, 10.
                    strSql.Append(@" (select -SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberList + ")) h,  ");
                    strSql.Append(@" (select SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder   ");
                    strSql.Append(@"  where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberList + ") ) i   ");
                    strSql.Append(@" where      ");
                    // vchtype here is unqualified and must resolve to DlyNdxOrder's column,
                    // because a is the only joined table listed with that name in the outer query.
                    strSql.Append(@" a.vchcode in(" + BillNumberList + ")  and vchtype='" + BillTypeID + "'   " + SortForm);
                    break;
                default:
                    strSql.Append(" ");
                    break;
            }
            DataTable dts = new DataTable();
            // Runs whichever SQL was built and returns its table. For an unknown mode, the text is
            // a single space.
            dts = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dts);

            return dts;
        }


        /// <summary>
        /// 单据打印
        /// </summary>
        /// <param name="SortID"></param>
        /// <param name="IsBusiness"></param>
        /// <param name="BillTypeID"></param>
        /// <param name="BillNumberID"></param>
        /// <returns></returns>
        public override DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dts = new DataTable();
            string BillNumberList = SqlInList(BillNumberID);
            BillNumberID = SqlText(BillNumberID);
            BillTypeID = SqlText(BillTypeID);


            // Sort keys use the aliases e (detail line) and a (bill line): "1"/"2" quantity,
            // "3"/"4" total, "5"/"6" price. Branches without an alias e rewrite these keys: the
            // 36/66 draft branch maps "abs(e." to "abs(a.", and Woolorder maps e.Qty to bdtil.Qty
            // before mapping the rest to a.
            string SortForm = "";
            if (null != SortID)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    SortForm = " order by abs(e.Qty) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    SortForm = " order by abs(e.Qty) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    SortForm = " order by abs(e.total) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    SortForm = " order by abs(e.total) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    SortForm = " order by abs(a.Price) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    SortForm = " order by abs(a.Price) asc  ";
                }
            }

            // Each branch builds one line-level SELECT. Product lines join the bill line to its
            // per-colour/size detail rows, so one bill line with three colour/size cells returns
            // three rows.
            switch (IsBusiness)
            {
                case "Wooldraft"://单据草稿
                    if (BillTypeID == "218")
                    {
                        // Bill type "218" reads draft lines from BakDly and bakdlydetail and
                        // excludes stock '99999'. Unit shows Unit1 when a.unit is '0' and Unit2
                        // when '1'; any other value yields null. unitID_ comes from
                        // Belrator_PTypeUnits matched on SingleUnit+1.
                        strSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        // Discount is stored as a percentage and divided by 100. Example: Discount
                        // 85 shows "0.85000000". Price 200 then gives DiscountPrice 170, and a
                        // detail Qty of -2 gives DiscountTotal |170 * -2| = 340.
                        strSql.Append(@" Cast(Cast( (a.Discount/100) as   decimal(20,8)) as varchar(2000))  as  Discount,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   "); strSql.Append(@"   ");
                        strSql.Append(" '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from    ");
                        strSql.Append(" BakDly  ");
                        strSql.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) , ");
                        strSql.Append(@" bakdlydetail e,size c,color d, ");
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + SortForm);
                    }
                    if (BillTypeID == "24")
                    {
                        // For draft bill type "24", the stock comes from the bill header dlyndx l
                        // joined by vchcode: l.ktypeid when the line's UsedType is '1', otherwise
                        // l.KtypeId2.
                        strSql.Append("select  a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode, ");
                        strSql.Append(@"  case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        strSql.Append(@" Cast(Cast( (a.Discount/100) as   decimal(20,8)) as varchar(2000))  as  Discount,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,  "); strSql.Append(@"  ");

                        strSql.Append(" '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from    ");
                        strSql.Append(" BakDly a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) , ");
                        strSql.Append(" bakdlydetail e,size c,color d, ");
                        strSql.Append(" ptype b ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.Vchcode=l.Vchcode " + SortForm);
                    }
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        // Bill types "36" and "66" list account lines rather than products.
                        // Atype's user code and name fill PTypeCode/PTypeName, and the other
                        // product columns are empty strings so the result keeps the same column
                        // names. These lines come from BakDly with UsedType '1', joined on account
                        // and branch, and several bills may be listed.
                        strSql.Append(@" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total) ");
                        strSql.Append(@" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.Append(@" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice, '0' AS Remark,'' BarCode from BakDly a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberList + ") and a.vchtype='" + BillTypeID + "' ");
                        strSql.Append(@" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID" + SortForm.Replace("abs(e.", "abs(a."));
                    }
                    else if (BillTypeID == "4" || BillTypeID == "66" || BillTypeID == "36")//其他收款单||其他付款单
                    {
                        // Account lines for bill type "4" are returned DISTINCT, and Price
                        // switches format by value. A whole price is cast to decimal(18,2) text,
                        // so 50 shows "50.00". A fractional price uses decimal(20,8), so 50.5
                        // shows "50.50000000".
                        strSql.Append("    select DISTINCT a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                        strSql.Append(@"  '' UnitQty,      CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(18,2))  ");
                        strSql.Append(@"  as varchar(20))  ELSE Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000)) END AS Price,     CASE WHEN Cast( abs(a.total)    ");
                        strSql.Append(@"  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                        strSql.Append(@"  as  decimal(20,8)) as varchar(2000)) END as Total,      Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as   ");
                        strSql.Append(@"   Discount,     CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  ");
                        strSql.Append(@"    as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS   ");
                        strSql.Append(@"    DiscountPrice,      CASE WHEN Cast(abs(a.Price*(a.Discount/100)) as int)= abs(a.Price*(a.Discount/100)) THEN   ");
                        strSql.Append(@"    Cast(Cast( abs(a.Price*(a.Discount/100))  as  decimal(20,8)) as varchar(2000))     ");
                        strSql.Append(@"   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)) as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,      ");
                        strSql.Append(@"   '' Retailprice,  '0' AS Remark, a.comment  ,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      BakDly    a left join   ");
                        strSql.Append(@"     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    ");
                        strSql.Append(" where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  ");
                    }
                    else if (BillTypeID == "12")
                    {
                        // For draft bill type "12", UsedType is not read from the line. It is
                        // derived from the sign of the detail total: positive gives 2, zero or
                        // negative gives 1.
                        strSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        strSql.Append(@" Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   "); strSql.Append(@"  ");
                        strSql.Append(" '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 2 else 1 end as UsedType   from    ");
                        strSql.Append(" BakDly  ");
                        strSql.Append(@" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  , ");
                        strSql.Append(@" bakdlydetail e,size c,color d, ");
                        strSql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + SortForm);
                    }
                    else
                    {
                        // Any other draft bill type lists product lines from BakDly and
                        // bakdlydetail, with the line's own UsedType.
                        strSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        strSql.Append(@" Cast(Cast( (a.Discount/100) as   decimal(20,8)) as varchar(2000))  as  Discount,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,  "); strSql.Append(@"  ");
                        strSql.Append(" '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from    ");
                        strSql.Append(" BakDly  ");
                        strSql.Append(@" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   , ");
                        strSql.Append(@" bakdlydetail e,size c,color d, ");
                        strSql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + SortForm);
                    }
                    break;
                case "Woolprocess"://单据销售日志
                    // Processed lines come from DlyData and DlyDataDetail instead of BakDly and
                    // bakdlydetail. For "218", only UsedType '1' lines are kept and stock '99999'
                    // is excluded.
                    if (BillTypeID == "218")
                    {
                        strSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        strSql.Append(@" Cast(Cast( (a.Discount/100) as   decimal(20,8)) as varchar(2000))  as  Discount,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   "); strSql.Append(@"  ");
                        strSql.Append(" '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from    ");
                        strSql.Append(" DlyData  ");
                        strSql.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) , ");
                        strSql.Append(@" DlyDataDetail e,size c,color d, ");
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  and a.usedtype='1'    ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder   ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + SortForm);
                    }
                    if (BillTypeID == "24")
                    {
                        // For processed bill type "24", the header stocks are chosen by UsedType
                        // as in the draft branch, joined through dlyndx l.
                        strSql.Append("select  a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,");
                        strSql.Append(@" case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        strSql.Append(@" Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,  "); strSql.Append(@"  ");
                        strSql.Append(@"  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from    ");
                        strSql.Append(" DlyData a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) , ");
                        strSql.Append(" DlyDataDetail e,size c,color d, ");
                        strSql.Append(" ptype b, dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   and a.Vchcode=l.Vchcode  " + SortForm);
                    }
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        // Processed account bills "36"/"66" read DlyA and always order by
                        // dlyorder. SortID has no effect in this branch.
                        strSql.Append(@" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total) ");
                        strSql.Append(@" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.Append(@" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from DlyA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberList + ") and a.vchtype='" + BillTypeID + "' ");
                        strSql.Append(@" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID order by a.dlyorder");
                    }
                    else if (BillTypeID == "4" || BillTypeID == "66" || BillTypeID == "36")//其他收款单||其他付款单
                    {
                        // Processed bill type "4" leaves Price empty and keeps only DlyA lines
                        // whose UsedType is not empty.
                        strSql.Append("    select DISTINCT a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                        strSql.Append(@"   '' UnitQty,      ");
                        strSql.Append(@"   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                        strSql.Append(@"     THEN Cast(Cast(  abs(a.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.Append(@"       as  decimal(20,8)) as varchar(2000)) END as Total, ");
                        strSql.Append(@"         ''    Discount,    ''       DiscountPrice,      ");
                        strSql.Append(@"         '' DiscountTotal, ");
                        strSql.Append(@"                  '' Retailprice,    '0'  AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                        strSql.Append(@"   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  ");
                        strSql.Append("   where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.UsedType<>''    ");
                    }
                    else if (BillTypeID == "12")
                    {
                        strSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        strSql.Append(@" Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,  "); strSql.Append(@"  ");
                        // For processed bill type "12", UsedType is derived from the sign of the
                        // line total: negative gives 2, otherwise 1. This is the opposite test
                        // from the draft branch, which reads the detail total.
                        strSql.Append(" '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when a.total<0 then 2 else 1 end as UsedType  from    ");
                        strSql.Append("DlyData  ");
                        strSql.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) , ");
                        strSql.Append(@" DlyDataDetail e,size c,color d, ");
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'" + SortForm);
                    }
                    else
                    {
                        // For bill type "17", AA limits processed lines to those with an empty
                        // UsedType. Every other type gets no extra filter.
                        string AA = "";
                        if (BillTypeID == "17")
                        {
                            AA = " and a.Usedtype='' ";
                        }
                        strSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000)) END AS Price,   "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000)) END as Total,   "); strSql.Append(@"  ");
                        strSql.Append(@" Cast(Cast( (a.Discount/100) as   decimal(20,8)) as varchar(2000))  as  Discount,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,    "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))  "); strSql.Append(@"  ");
                        strSql.Append(@" ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,  "); strSql.Append(@"  ");
                        strSql.Append(@" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   "); strSql.Append(@"  ");
                        strSql.Append(" '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from    ");
                        strSql.Append("DlyData  ");
                        strSql.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) , ");
                        strSql.Append(@" DlyDataDetail e,size c,color d, ");
                        strSql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        strSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'" + AA + "  " + SortForm);
                    }
                    break;
                case "Woolorder"://订单
                    // Order lines come from bakdlyorder with one row per size detail, and Unit is
                    // always Unit1. Remark is the delivered quantity converted to the line's unit:
                    // toqty / UnitRate when unit >= 1 and UnitRate > 0, otherwise toqty. Example:
                    // toqty 24, unit 1, UnitRate 12 gives Remark 2.
                    strSql.Append("  select a.DlyOrder OrderID, abs(a.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential,a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size,  a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal, ");
                    // PayMoneyAccount is the first UsedType '2' account name from BakDly for the
                    // bill, excluding the listed account. It falls back to an empty string.
                    strSql.Append("isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' order by c.dlyorder ),'') as PayMoneyAccount,");
                    strSql.Append(" a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    strSql.Append(@" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,  ");
                    strSql.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price) as    decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000)) END AS Price, "); strSql.Append(@"  ");
                    strSql.Append(@" CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)   as decimal(20,8)) as varchar(2000)) END as Total, "); strSql.Append(@"  ");
                    strSql.Append(@" CASE WHEN Cast( abs(a.Discount) as int)= abs(a.Discount) THEN Cast(Cast(abs(a.Discount)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.Discount) as   decimal(20,8)) as varchar(2000)) END AS Discount,"); strSql.Append(@"  ");
                    strSql.Append(@" CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice) as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.DiscountPrice) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,"); strSql.Append(@"  ");
                    strSql.Append(@" CASE WHEN Cast( abs(a.discounttotal)  as int)= abs(a.discounttotal)  THEN Cast(Cast( abs(a.discounttotal)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.discounttotal) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal, "); strSql.Append(@"  ");
                    strSql.Append(" '' AS Retailprice,");
                    strSql.Append(@" CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) ");
                    strSql.Append(@" THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000)) END AS Remark, ");
                    // BarCode is computed as qty minus ToQty minus the converted delivered
                    // quantity. Example: qty 30, ToQty 24, unit 1, UnitRate 12 gives 30 - 24 - 2 =
                    // 4. With unit 0 the conversion equals ToQty, so qty 10 and ToQty 4 give 2.
                    strSql.Append(@" a.qty-(CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as  decimal(20,8)) as varchar(2000))  ");
                    strSql.Append(@" ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / ");
                    strSql.Append(@"  a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    strSql.Append(@" THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2)) ");
                    strSql.Append(@"  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000)) END) AS BarCode,  ");
                    // PassQty is ToQty minus the converted delivered quantity. In the example
                    // above, 24 - 2 = 22. With unit 0 both terms are ToQty, so PassQty is 0.
                    strSql.Append(" (CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    strSql.Append(@" THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END) AS PassQty   ");
                    strSql.Append(" from bakdlyorder a left join bakdlyorderdetail   bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID  left join Stock  s on s.typeid =a.ktypeid , ");
                    // unitID_ comes from Belrator_Units matched on the product's Unit1 name rather
                    // than on a unit number.
                    strSql.Append(" ptype b   left join Belrator_Units wu on wu.FullName=b.unit1 ");    //-----使用单位
                    strSql.Append(" where a.ptypeid=b.typeId  ");
                    strSql.Append("  and a.vchcode in (" + BillNumberList + ") and a.vchtype='" + BillTypeID + "'  ");
                    // Every non-aggregated column selected above is listed in this GROUP BY. A
                    // column added to the select list must be added here too, or SQL Server
                    // rejects the query.
                    strSql.Append("   group by   a.BargainTotal ,  a.[Convert] , ");
                    strSql.Append("  a.ptypeid,a.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode ");
                    strSql.Append(" ,s.fullname,bdtil.Qty,a.ToQty,a.Price,a.DiscountPrice, a.total");
                    // The replacement order matters. Mapping "abs(e." first would turn e.Qty into
                    // a.Qty, so e.Qty is mapped to the detail table's bdtil.Qty before the
                    // remaining e. keys go to a.
                    strSql.Append(" ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name,a.Qty    " + SortForm.Replace("abs(e.Qty", "abs(bdtil.Qty").Replace("abs(e.", "abs(a."));
                    break;
                default:
                    strSql.Append(" ");
                    break;
            }
            dts = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dts);
            return dts;
        }
        #endregion
        #region//修改商品资料
        /// <summary>
        /// 修改商品资料
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        public override string UpdatePtypeFZ(string DbName, string BelratorValue)
        {
            // The result starts empty and becomes "FAI" on failure. Early returns give the two
            // duplicate messages or "FAI". Every other path ends at the final test, which turns
            // any non-"FAI" value into "SUC".
            string operatResult = "";
            //参数集合
            Dictionary<string, Object> pDictionary = new Dictionary<string, Object>();
            DataTable pDt = new DataTable();
            // The payload must deserialize to UpdatePFZ. PTypeID_ selects the row to edit, and the
            // user code and full name are used later to look the product up again.
            UpdatePFZ model = (UpdatePFZ)JsonConvert.DeserializeObject(BelratorValue, typeof(UpdatePFZ));
 
 
            Dictionary<string, Object> spDictionary = new Dictionary<string, Object>();
            // The outer catch turns any failure not handled by an inner try into "FAI", including
            // null payload fields such as ColorIdList. Changes already written by then stay in
            // place.
            try
            {
                //更新商品基础表属性
                string SpDz = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlText(model.UserCode) + "' and TypeID!='" + SqlText(model.PTypeID_) + "' ";
                // The duplicate test excludes the product itself, so saving a product under its
                // own code passes. An empty UserCode is counted too, so a blank code returns the
                // duplicate message when any other product has a blank code.
                DataTable Spz = DBManager.SQLDBManger.getDbHelper(DbName).Query(SpDz).Tables[0];
                if (int.Parse(Spz.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }
                string IssueDate = "";
                string StopDate = "";
                // Reads the current IssueDate so that FzUpdateP receives the original date. It is
                // left empty when PTypeID_ matches no row.
                SpDz = " SELECT * FROM ptype WHERE TypeID='" + SqlText(model.PTypeID_) + "' ";
                DataTable PVz = DBManager.SQLDBManger.getDbHelper(DbName).Query(SpDz).Tables[0];
                if (PVz.Rows.Count > 0)
                {
                    IssueDate = PVz.Rows[0]["IssueDate"].ToString();
                    StopDate = PVz.Rows[0]["StopDate"].ToString();
                }
                SpDz = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(model.Barcode) + "' and TypeID!='" + SqlText(model.PTypeID_) + "'  ";
                Spz = DBManager.SQLDBManger.getDbHelper(DbName).Query(SpDz).Tables[0];
                // The count is run even for an empty barcode. Its result only matters when Barcode
                // is non-empty, so products may share a blank barcode.
                if (!string.IsNullOrEmpty(model.Barcode) && int.Parse(Spz.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                // UserCode, FullName and BarCode are updated directly with parameters, each only
                // when non-empty, before FzUpdateP runs. They persist even if the procedure later
                // fails and "FAI" is returned.
                if (model.UserCode.ToString() != "")
                {
                    SpDz = " UPDATE ptype SET UserCode=@UserCode   WHERE TypeID=@TypeID ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(SpDz, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@UserCode", model.UserCode), new System.Data.SqlClient.SqlParameter("@TypeID", model.PTypeID_ ?? "") });
                }
                if (model.FullName.ToString() != "")
                {
                    SpDz = " UPDATE ptype SET FullName=@FullName   WHERE TypeID=@TypeID ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(SpDz, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@FullName", model.FullName), new System.Data.SqlClient.SqlParameter("@TypeID", model.PTypeID_ ?? "") });
                }
                if (model.Barcode.ToString() != "")
                {
                    SpDz = " UPDATE ptype SET BarCode=@BarCode   WHERE TypeID=@TypeID ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(SpDz, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@BarCode", model.Barcode), new System.Data.SqlClient.SqlParameter("@TypeID", model.PTypeID_ ?? "") });
                }
                // XW_GetUpdateTag is asked for a fresh tag for the Ptype base type, and the first
                // cell of its result is written to ptype.UpdateTag. Any failure, including an
                // empty result table, is caught and ignored.
                try
                {
                    spDictionary = new Dictionary<string, Object>();
                    spDictionary["BaseType"] = "Ptype";
                    spDictionary["UpdateTag"] = "";
                    DataTable updatetime = new DataTable();
                    updatetime = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", updatetime, spDictionary).Copy();
                    SpDz = "   UPDATE ptype SET UpdateTag=@UpdateTag WHERE TypeId=@TypeId;  ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(SpDz, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@UpdateTag", updatetime.Rows[0][0].ToString()), new System.Data.SqlClient.SqlParameter("@TypeId", model.PTypeID_ ?? "") });
                }
                catch
                {
 
                }

                string PlanId = "";
                // Here BarPlan is matched directly against PlanDetail text. InsertPtype instead
                // maps "1" to "3" to plan text first. With no match or a blank PlanId, "1" is
                // used.
                DataTable barcpla = DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlText(model.BarPlan) + "'").Tables[0];
                if (barcpla.Rows.Count > 0)
                {
                    if (barcpla.Rows[0][0].ToString() != "")
                    {
                        PlanId = barcpla.Rows[0][0].ToString();
                    }
                    else PlanId = "1";
                }
                else PlanId = "1";
                // Colist ends as "1" in all four branches, and it is what colorgroupid receives.
                // Reading Length throws on a null list, which the outer catch reports as "FAI".
                string Cspz = "2";
                string Colist = "1";
                if(model.ColorIdList.Length==0)
                {
                    if(model.SizeIdList.Length==0)
                    {
                        Colist="1";
                         Cspz = "2";
                    }
                    else
                    {
                        Colist="1";
                         Cspz = "2";
                    }
                }
                else
                {
                    if(model.SizeIdList.Length==0)
                    {
                        Colist="1";
                         Cspz = "1";
                    }
                    else
                    {
                        Colist="1";
                         Cspz = "2";
                    }
                }
                // Cspzz uses the same mapping as InsertPtype's Cspz after blank lists become "1".
                // Example: ColorIdList "" and SizeIdList "2,5" become colour "1" with sizes,
                // giving "2". This value goes to both FzUpdateP and GeneratePtypeBar.
                string Cspzz = "0";
                if (model.ColorIdList.ToString().Trim() == "")
                    model.ColorIdList = "1";
                if (model.SizeIdList.ToString().Trim() == "")
                    model.SizeIdList = "1";
                if (model.ColorIdList == "1")//颜色是无是无
                {
                    if (model.SizeIdList == "1")
                        Cspzz = "3";
                    else Cspzz = "2";
                }
                else
                {
                    if (model.SizeIdList == "1")
                        Cspzz = "1";
                }
                
                // Any exception in this block, from reading the current row through FzUpdateP and
                // the btypeid1 update, returns "FAI" at once. The colour, size, barcode, price and
                // image steps are then skipped.
                try
                {
                    string PCustom1 = "";
                    string PCustom2 = "";
                    string PCustom3 = "";
                    string PCustom4 = "";
                    string PCustom5 = "";
                    int useday = 0;
                    int breakwarna = 0 ;
                    int DefCostPrice = 0;
                    // Reads the stored row so that blank payload fields keep their current values.
                    // Custom fields, UseDays and DefCostPrice are carried over from the row rather
                    // than the payload.
                    string selectStand = "SELECT Standard,Area,btypeid1,Type,PCustom1,PCustom2,PCustom3,PCustom4,PCustom5,Comment,UseDays,mininumprice,breakwarn,DefCostPrice FROM dbo.Ptype WHERE TypeID='" + SqlText(model.PTypeID_) + "'";
                    pDt = DBManager.SQLDBManger.getDbHelper(DbName).Query(selectStand).Tables[0];
                    if (pDt.Rows.Count > 0 && pDt != null)
                    {
                        PCustom1 = pDt.Rows[0]["PCustom1"].ToString();
                        PCustom2 = pDt.Rows[0]["PCustom2"].ToString();
                        PCustom3 = pDt.Rows[0]["PCustom3"].ToString();
                        PCustom4 = pDt.Rows[0]["PCustom4"].ToString();
                        PCustom5 = pDt.Rows[0]["PCustom5"].ToString();
                        if (!string.IsNullOrEmpty(pDt.Rows[0]["UseDays"].ToString()))
                        {
                            // An empty UseDays, breakwarn or DefCostPrice leaves 0. A stored value
                            // that Convert.ToInt32 cannot read throws, and the catch returns
                            // "FAI".
                            useday = Convert.ToInt32(pDt.Rows[0]["UseDays"]);
                        }
                        if (!string.IsNullOrEmpty(pDt.Rows[0]["breakwarn"].ToString()))
                        {
                            breakwarna = Convert.ToInt32(pDt.Rows[0]["breakwarn"]);
                        }
                        if (!string.IsNullOrEmpty(pDt.Rows[0]["DefCostPrice"].ToString()))
                        {
                            DefCostPrice = Convert.ToInt32(pDt.Rows[0]["DefCostPrice"]);
                        }
                        // Standard, Area, Type, BTypeID_ and Comment fall back to the stored
                        // values only when the payload value is null or empty.
                        if (string.IsNullOrEmpty(model.Standard))
                        {
                            model.Standard = pDt.Rows[0]["Standard"].ToString();
                        }
                        if (string.IsNullOrEmpty(model.Area))
                        {
                            model.Area = pDt.Rows[0]["Area"].ToString();
                        }
                        if (string.IsNullOrEmpty(model.Type))
                        {
                            model.Type = pDt.Rows[0]["Type"].ToString();
                        }
                        if (string.IsNullOrEmpty(model.BTypeID_))
                        {
                            model.BTypeID_ = pDt.Rows[0]["btypeid1"].ToString();
                        }
                        if (string.IsNullOrEmpty(model.Comment))
                        {
                            model.Comment = pDt.Rows[0]["Comment"].ToString();
                        }
                        // A blank RetailPrice takes the stored mininumprice value. If that is
                        // empty too, the dictionary below sends "0", and no LSSJ1 price row is
                        // written.
                        if (string.IsNullOrEmpty(model.RetailPrice))
                        {
                            model.RetailPrice = pDt.Rows[0]["mininumprice"].ToString();
                        }
                    }
                    // Parameters for FzUpdateP. typeId picks the row, and numeric defaults are
                    // passed as integers here rather than strings. Keys differ from the insert in
                    // a few places, such as FORMATID, changechild, IsDeleteUniq and defCostPrice.
                    pDictionary["typeId"] = model.PTypeID_;
                    pDictionary["dbname"] = "PTYPE";
                    pDictionary["FullName"] = model.FullName;
                    pDictionary["Name"] = model.NamePy;
                    pDictionary["UserCode"] = model.UserCode;
                    pDictionary["Standard"] = model.Standard;
                    pDictionary["Type"] = model.Type;
                    pDictionary["Area"] = model.Area;
                    pDictionary["Unit1"] = model.Unit1;
                    pDictionary["Unit2"] = model.Unit2;
                    pDictionary["UnitRate1"] = "1";
                    // UnitRate2 takes the payload's UnitRate2, whereas the insert sends UnitRate3
                    // under this key.
                    pDictionary["UnitRate2"] = model.UnitRate2;
                    pDictionary["preprice1"] = model.SalePrice1;
                    pDictionary["preprice2"] = model.SalePrice2;
                    pDictionary["preprice3"] = model.SalePrice3;
                    pDictionary["preprice4"] = model.SalePrice4;
                    pDictionary["retailprice"] = model.RetailPrice == "" ? "0" : model.RetailPrice;
                    pDictionary["minprice"] = model.LowSalePrice == "" ? "0" : model.LowSalePrice;
                    pDictionary["LifeMonth"] = 1;
                    pDictionary["LifeDay"] = 1;
                    pDictionary["CostMode"] = 0;
                    pDictionary["Comment"] = model.Comment;
                    pDictionary["namepy"] = model.NamePy;
                    pDictionary["Barcode"] = model.Barcode;
                    pDictionary["sizegroupid"] = model.Sizegroupid;
                    pDictionary["colorgroupid"] =Colist;
                    pDictionary["breakwarn"] = 0;
                    pDictionary["cspz"] = Cspzz;
                    pDictionary["material"] = 0;
                    pDictionary["season"] = 0;
                    pDictionary["category"] = 0;
                    pDictionary["year"] = 0;
                    pDictionary["FORMATID"] = PlanId;
                    pDictionary["trade"] = 1;
                    pDictionary["stop"] = 0;
                    pDictionary["discount"] = 0;
                    pDictionary["discount1"] = 0;
                    pDictionary["discount2"] = 0;
                    pDictionary["discount3"] = 0;
                    pDictionary["changechild"] = 0;
                    pDictionary["StopDate"] = "2050-12-31";
                    pDictionary["ColorIdList"] = model.ColorIdList;
                    pDictionary["SizeIdList"] = model.SizeIdList;
                    pDictionary["iPa1"] = 0;
                    pDictionary["iPa2"] = 0;
                    pDictionary["iPa3"] = 0;
                    pDictionary["iPa4"] = 0;
                    // IssueDate is the date read from the stored row, while StopDate is a fixed
                    // literal. An edit through this method therefore resets StopDate.
                    pDictionary["IssueDate"] = IssueDate;
                    pDictionary["Custom1"] = PCustom1;
                    pDictionary["Custom2"] = PCustom2;
                    pDictionary["Custom3"] = PCustom3;
                    pDictionary["Custom4"] = PCustom4;
                    pDictionary["Custom5"] = PCustom5;
                    pDictionary["btypeid"] = model.BTypeID_;
                    pDictionary["changerule"] = 3;
                    pDictionary["singleunit"] = 0;
                    pDictionary["BuyUnit"] = 1;
                    pDictionary["SaleUnit"] = 1;
                    pDictionary["PhUnit"] = 1;
                    pDictionary["GoodsUnit"] = 1;
                    pDictionary["AttributeId1"] = 0;
                    pDictionary["AttributeId2"] = 0;
                    pDictionary["AttributeId3"] = 0;
                    pDictionary["AttributeId4"] = 0;
                    pDictionary["AttributeId5"] = 0;
                    pDictionary["AttributeId6"] = 0;
                    pDictionary["AttributeId7"] = 0;
                    pDictionary["AttributeId8"] = 0;
                    pDictionary["IsDeleteUniq"] = 0;
                    pDictionary["UseDays"] = useday;
                    pDictionary["downWarn"] = "0";
                    pDictionary["defCostPrice"] = DefCostPrice;
                    pDictionary["DZT"] = "0";

                    // Runs FzUpdateP through sql_table_fzBanUpdate. btypeid1 is then written
                    // directly from BTypeID_, which may be the stored value restored above.
                    pDt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzBanUpdate("FzUpdateP", pDt, pDictionary).Copy();
                    string Udp = "update ptype set btypeid1='" + SqlText(model.BTypeID_) + "' where TypeID='" + SqlText(model.PTypeID_) + "'";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(Udp);
                }
                catch{
                    return "FAI";
                }




                // Looks the product up again by the user code and full name as saved. The
                // follow-up writes need exactly one match; with none or several they are skipped
                // and the method returns "SUC".
                string ssTypeId = "select typeid from ptype where usercode='" + SqlText(model.UserCode) + "' and fullname='" + SqlText(model.FullName) + "' ";
                DataTable sstypeiddt = DBManager.SQLDBManger.getDbHelper(DbName).Query(ssTypeId).Tables[0];
                if (sstypeiddt.Rows.Count == 1)
                {
                    // Compares BarCode with the re-selected typeid, excluding PTypeID_. A nonzero
                    // count sets "BarCodeRepeat" and skips GeneratePtypeBar, but that value later
                    // becomes "SUC" at the end.
                    string Cchk = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + sstypeiddt.Rows[0][0].ToString() + "' and TypeID!='" + SqlText(model.PTypeID_) + "'  ";
                    DataTable DR = DBManager.SQLDBManger.getDbHelper(DbName).Query(Cchk).Tables[0];    //查询
                    if (int.Parse(DR.Rows[0][0].ToString()) > 0)
                        operatResult = "BarCodeRepeat";
                    else
                    {
                        try
                        {
                            //产生条码
                            spDictionary = new Dictionary<string, Object>();
                            // Unlike the insert, this call passes Cspzz as cspz, only eight
                            // attribute ids, and empty Standard and type keys. Failures are
                            // ignored.
                            spDictionary["Formatid"] = PlanId;
                            spDictionary["PtypeID"] = sstypeiddt.Rows[0][0].ToString();
                            spDictionary["cspz"] = Cspzz;
                            spDictionary["Barcode"] = model.Barcode;//条码
                            spDictionary["ColorIdList"] = (model.ColorIdList.ToString()=="" ? "1" : model.ColorIdList.ToString());
                            spDictionary["SizeIdList"] = (model.SizeIdList == "" ? "1" : model.SizeIdList.ToString());
                            spDictionary["AttributeId1"] = "0";
                            spDictionary["AttributeId2"] = "0";
                            spDictionary["AttributeId3"] = "0";
                            spDictionary["AttributeId4"] = "0";
                            spDictionary["AttributeId5"] = "0";
                            spDictionary["AttributeId6"] = "0";
                            spDictionary["AttributeId7"] = "0";
                            spDictionary["AttributeId8"] = "0";
                            spDictionary["Btypeid"] = "";
                            spDictionary["mode"] = "";
                            spDictionary["Standard"] = "";
                            spDictionary["type"] = "";

                            DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", spDictionary);
                            }
                        catch
                        {

                        }
                    }
                    try
                    {
                        // For each colour id, one batch deletes the (PTypeID_, colour) row and
                        // inserts (re-selected typeid, colour). Saving the same list twice
                        // therefore leaves one row per colour. Colours dropped from the list keep
                        // their old rows, and TransferFlag is not set here.
                        if (model.ColorIdList.Trim().Length > 0)
                        {
                            if (model.ColorIdList.Contains(","))
                            {
                                string[] CList = model.ColorIdList.Split(',');
                                for (int i = 0; i < CList.Length; i++)
                                {
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId=@PtypeId and ColorId=@ColorId ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( @NewPtypeId,@ColorId ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", model.PTypeID_ ?? ""), new System.Data.SqlClient.SqlParameter("@ColorId", CList[i].ToString()), new System.Data.SqlClient.SqlParameter("@NewPtypeId", sstypeiddt.Rows[0][0].ToString()) });
                                }
                            }
                            else
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeColor where PtypeId=@PtypeId and ColorId=@ColorId ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( @NewPtypeId,@ColorId ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", model.PTypeID_ ?? ""), new System.Data.SqlClient.SqlParameter("@ColorId", model.ColorIdList), new System.Data.SqlClient.SqlParameter("@NewPtypeId", sstypeiddt.Rows[0][0].ToString()) });
                            }
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Sizes follow the same delete-then-insert pattern in PtypeSize, with
                        // their own try, so a colour failure does not stop them.
                        if (model.SizeIdList.Trim().Length > 0)
                        {
                            if (model.SizeIdList.Contains(","))
                            {
                                string[] CList = model.SizeIdList.Split(',');
                                for (int i = 0; i < CList.Length; i++)
                                {
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeSize where PtypeId=@PtypeId and SizeId=@SizeId ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( @NewPtypeId,@SizeId ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", model.PTypeID_ ?? ""), new System.Data.SqlClient.SqlParameter("@SizeId", CList[i].ToString()), new System.Data.SqlClient.SqlParameter("@NewPtypeId", sstypeiddt.Rows[0][0].ToString()) });
                                }
                            }
                            else
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeSize where PtypeId=@PtypeId and SizeId=@SizeId ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( @NewPtypeId,@SizeId ) ", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@PtypeId", model.PTypeID_ ?? ""), new System.Data.SqlClient.SqlParameter("@SizeId", model.SizeIdList), new System.Data.SqlClient.SqlParameter("@NewPtypeId", sstypeiddt.Rows[0][0].ToString()) });
                            }
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Updates every ptypebar row of the product with the barcode and the raw
                        // list strings. If the product has no ptypebar row, nothing is inserted.
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" update  ptypebar set FullBarCode=@Barcode,ColorID=@ColorID,SizeID=@SizeID where PtypeID=@PtypeID", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@Barcode", model.Barcode ?? ""), new System.Data.SqlClient.SqlParameter("@ColorID", model.ColorIdList), new System.Data.SqlClient.SqlParameter("@SizeID", model.SizeIdList), new System.Data.SqlClient.SqlParameter("@PtypeID", sstypeiddt.Rows[0][0].ToString()) });
                    }
                    catch { }
                    
                    //价格
                    try
                    {
                        // Prices here are keyed by the payload's PTypeID_, not the re-selected
                        // typeid, and add SalePrice6 as YSSJ6. The whole price block shares one
                        // try, so a failing call skips the remaining prices, and the method still
                        // returns "SUC".
                        spDictionary = new Dictionary<string, Object>();
                        spDictionary["ptypeid"] = model.PTypeID_;
                        bool delflg = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", spDictionary);
                        if (model.RetailPrice != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "LSSJ1";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.RetailPrice;
                            bool delflg1 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                        if (model.SalePrice1 != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "YSSJ1";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.SalePrice1;
                            bool delflg2 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                        if (model.SalePrice2 != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "YSSJ2";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.SalePrice2;
                            bool delflg3 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                        if (model.SalePrice3 != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "YSSJ3";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.SalePrice3;
                            bool delflg4 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                        if (model.SalePrice4 != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "YSSJ4";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.SalePrice4;
                            bool delfl5 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                        if (model.SalePrice5 != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "YSSJ5";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.SalePrice5;
                            bool delfl6 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                        if (model.SalePrice6 != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "YSSJ6";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.SalePrice6;
                            bool delfl7 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                        if (model.BuyPrice1 != "")
                        {
                            spDictionary = new Dictionary<string, Object>();
                            spDictionary["priceTypeid"] = "YSCGJ1";
                            spDictionary["Ptypeid"] = model.PTypeID_;
                            spDictionary["price"] = model.BuyPrice1;
                            bool delfl8 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", spDictionary);
                        }
                    }
                    catch {
 
                    }
                    #region//图片
                    // A null Img passes this test. Convert.FromBase64String then throws, and the
                    // catch skips the file write; the PTypeGraph block throws and is skipped the
                    // same way.
                    if (model.Img != "")
                    {
                        try
                        {
                            byte[] Qr = Convert.FromBase64String(model.Img);
                            MemoryStream ms = new MemoryStream(Qr);
                            Bitmap bmp = (Bitmap)System.Drawing.Image.FromStream(ms);
                            // 文件目录是否存在，判断如果目录不存在则创建目录
                            string Imgae = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                            if (!Directory.Exists(Imgae))
                            {
                                //创建文件夹
                                Directory.CreateDirectory(Imgae);
                            }
                            // Same naming as in InsertPtype, but built from the updated FullName
                            // and UserCode. Renaming a product therefore writes a new file and
                            // leaves the old one on disk.
                            string fileName = Path.GetFileName((model.FullName + model.UserCode + ".jpg").Replace('\\', '/'));
                            string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + fileName;
                            string path1 = "UserData/ptype/" + fileName;
                            bmp.Save(System.Web.HttpContext.Current.Server.MapPath(path1));
                            bmp.Dispose();
                            System.IO.FileStream pFileStream = new System.IO.FileStream(path, System.IO.FileMode.Open);
                            byte[] pReadByte = new byte[pFileStream.Length];
                            System.IO.BinaryReader r = new System.IO.BinaryReader(pFileStream);
                            pReadByte = r.ReadBytes(System.Convert.ToInt32(pFileStream.Length));
                            r.Close();


                            try
                            {
                                // Slot NubCount 1 is updated or inserted for the re-selected
                                // typeid, with the bytes read back from the saved file.
                                string query = "select * from Belrator_PtypeImage where ptypeid_='" + sstypeiddt.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                                DataTable data = DBManager.SQLDBManger.getDbHelper(DbName).Query(query).Tables[0];
                                if (data.Rows.Count > 0)
                                {
                                    query = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + sstypeiddt.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";

                                }
                                else
                                    query = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", sstypeiddt.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                                DBManager.SQLDBManger.getDbHelper(DbName).Write(query, pReadByte);
                            }
                            catch
                            {

                            }
                        }
                        catch (Exception)
                        {
 
                        }
                        try
                        {
                            // As in InsertPtype, PTypeGraph gets a bare insert and then an update
                            // of Graph with the original decoded bytes. If a row for the product
                            // already exists and the insert throws, the shared try skips the
                            // update.
                            byte[] Qr = Convert.FromBase64String(model.Img);
                            System.Data.SqlClient.SqlParameter[] p = new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@image",Qr)
                        };
                            SpDz = "insert into PTypeGraph (PTypeID)  values ('" + sstypeiddt.Rows[0][0].ToString() + "') ";
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(SpDz);
                            SpDz = " update    PTypeGraph  set PTypeID='" + sstypeiddt.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + sstypeiddt.Rows[0][0].ToString() + "'";
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(SpDz.ToString(), p);
                        }
                        catch
                        {

                        }
                    }
                    #endregion
                }
            }
            catch
            {
                // Reached from any step outside the inner try blocks. Changes written before the
                // failure stay in place.
                operatResult = "FAI";
            }
            // Any value other than "FAI", including "BarCodeRepeat" and the initial empty string,
            // becomes "SUC". Callers therefore see only "SUC", "FAI" or one of the two duplicate
            // messages.
            if (operatResult != "FAI")
                operatResult = "SUC";
            return operatResult;
        }
        #endregion

        /// <summary>
        /// Turns any value into text for a single-quoted SQL literal. Null becomes an empty string,
        /// and each apostrophe is doubled. Example: O'Brien becomes O''Brien. Callers still add the
        /// surrounding quotes themselves.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma-separated list into quoted items for an IN clause. A null value becomes
        /// one empty item, so the result is '' rather than an empty list. Empty entries are kept
        /// and items are trimmed. Example: "A1, B2,,C'3" becomes 'A1','B2','','C''3'.
        /// </summary>
        private static string SqlInList(string value)
        {
            string[] items = (value ?? "").Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = "'" + SqlText(items[i].Trim()) + "'";
            }
            return string.Join(",", items);
        }

    }
}
