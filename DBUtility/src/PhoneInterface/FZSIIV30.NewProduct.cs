/*
 * Answers three yes/no checks on an order or voucher by counting rows in the order and voucher
 * tables, and creates a product from a JSON request. InsertPtype runs in stages: duplicate checks
 * on user code and barcode, choice of a barcode plan and colour/size mode, the FzInsertP call,
 * lookup of the new typeid, then barcode generation, colour and size links, price rewrite and an
 * optional base64 image. Every stage opens its helper through SQLDBManger.getDbHelper(DbName), so
 * the stages share no transaction and earlier writes stay when a later stage fails. Several later
 * stages swallow exceptions, so the returned typeid does not show whether they succeeded.
 */
using DBUtility.DBManager;
using Model;
using static Model.JsonClass;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {


        #region   单据影响

        /// <summary>
        /// 是否已经操作订单
        /// </summary>
        /// <param name="billtypeid">单据类型</param>
        /// <param name="vchcode">订单单据号</param>
        public override bool ifoverExists(string DbName, string billtypeid, string vchcode)
        {
            StringBuilder strSql1 = new StringBuilder();
            // For types 7 and 8 the count covers order-index rows of this voucher that are flagged
            // IsOver=1; the voucher code passes through SqlText before it is placed in the quoted
            // literal.
            if (billtypeid == "7" || billtypeid == "8")
            {
                strSql1.Append("  SELECT count(*) count  FROM dbo.DlyNdxOrder where   vchcode='" + SqlText(vchcode) + "' AND IsOver=1   ");
            }
            bool ifh = false;
            System.Data.DataTable dt = SQLDBManger.getDbHelper(DbName).Query(strSql1.ToString()).Tables[0];
            if (dt.Rows.Count > 0)
            {
                // The count cell is parsed as int, and any value above zero means true.
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    ifh = true;
                }
            }
            return ifh;

        }
        /// <summary>
        ///  引用判断
        /// </summary>
        /// <param name="DbName">库链接</param>
        /// <param name="vchcode">订单号</param>
        /// <param name="billtypeid">单据类型</param>
        public override bool ifusedExists(string DbName, string billtypeid, string vchcode)
        {

            StringBuilder strSql1 = new StringBuilder();
            if (billtypeid == "7" || billtypeid == "8")
            {     //订单
                // Sums ToQty over the backup order lines of the voucher; the cast to DECIMAL(10,0)
                // leaves text with no decimal point, which int.Parse can read.
                strSql1.Append(" SELECT  CAST(SUM(ToQty)  AS DECIMAL(10,0)) AS ToQty FROM BakDlyOrder WHERE  vchcode='" + SqlText(vchcode) + "' ");
            }
            bool ifh = false;
            System.Data.DataTable dt = SQLDBManger.getDbHelper(DbName).Query(strSql1.ToString()).Tables[0];
            if (dt.Rows.Count > 0)
            {
                // SUM over no rows gives NULL rather than zero, so the DBNull check makes a
                // voucher with no lines return false instead of failing in int.Parse.
                if (dt.Rows[0][0] != DBNull.Value && int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    ifh = true;
                }
            }
            return ifh;
        }

        /// <summary>
        /// 是都已经转单
        /// </summary>
        /// <param name="billtypeid">单据类型</param>
        /// <param name="vchcode">订单单据号</param>
        /// <returns>是否存在</returns>
        public override bool ifztExists(string DbName, string billtypeid, string vchcode)
        {
            StringBuilder strSql1 = new StringBuilder();
            // Orders (types 7 and 8) are looked up in dlyndxorder and every other type in DlyNdx;
            // true means the voucher code has at least one index row.
            if (billtypeid == "7" || billtypeid == "8")
            {
                strSql1.Append("select count(*) count from dlyndxorder ");
                strSql1.Append(" where vchcode='" + SqlText(vchcode) + "'   ");
            }
            else
            {
                strSql1.Append("select count(*) count from DlyNdx ");
                strSql1.Append(" where vchcode='" + SqlText(vchcode) + "'  ");
            }

            bool ifh = false;
            System.Data.DataTable dt = SQLDBManger.getDbHelper(DbName).Query(strSql1.ToString()).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    ifh = true;
                }
            }
            return ifh;
        }

        #endregion

        #region  新增商品
        /// <summary>
        /// wool_type_insert_Ptype
        /// </summary>
        public override string InsertPtype(string DbName, string BelratorValue)
        {
            Dictionary<string, Object> wheredir = new Dictionary<string, Object>();
            DataTable Ptype = new DataTable();

            Model.JsonClass.InsertP insertP = JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.InsertP)) as Model.JsonClass.InsertP;
            // Both duplicate checks sit in a try with an empty catch. An exception here, such as a
            // null UserCode or Barcode hitting ToString, skips the remaining check, and the insert
            // goes ahead.
            try
            {
                if (insertP.UserCode.ToString() != "")
                {
                    string strUserCodeSql = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + SqlText(insertP.UserCode.ToString()) + "'  ";
                    DataTable userCodeTable = SQLDBManger.getDbHelper(DbName).Query(strUserCodeSql).Tables[0];
                    if (int.Parse(userCodeTable.Rows[0][0].ToString()) > 0)
                    {
                        // A non-empty user code already in Ptype ends the method before anything
                        // is written, returning the marker UsercodeRepeat in place of a typeid.
                        return "UsercodeRepeat";
                    }
                }
                if (insertP.Barcode.ToString() != "")
                {
                    string strBarcodeSql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(insertP.Barcode) + "'   ";
                    DataTable barcodeTable = SQLDBManger.getDbHelper(DbName).Query(strBarcodeSql).Tables[0];
                    if (int.Parse(barcodeTable.Rows[0][0].ToString()) > 0)
                    {
                        // Same rule for a non-empty barcode already in ptype, returning
                        // BarCodeRepeat.
                        return "BarCodeRepeat";
                    }
                }
            }
            catch
            {
            }
            string Formatid = "";
            string tvalue11117 = "";

            // BarPlan 1, 2 or 3 selects the PlanDetail text to look up; any other value leaves it
            // empty.
            if (insertP.BarPlan == "1")
            {
                tvalue11117 = "商品";
            }
            else if (insertP.BarPlan == "2")
            {
                tvalue11117 = "商品+颜色+尺码";
            }
            else if (insertP.BarPlan == "3")
            {
                tvalue11117 = "商品+尺码+颜色";
            }
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + tvalue11117 + "'").Tables[0];
            // No matching plan, or an empty PlanId, falls back to Formatid 1.
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() != "")
                {
                    Formatid = dt.Rows[0][0].ToString();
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

            string StringCspzOption = "0";
            // Empty colour or size lists become 1 before the cspz choice and are stored that way.
            // A null list throws here, outside any try.
            if (insertP.ColorIdList.ToString().Trim() == "")
            {
                insertP.ColorIdList = "1";
            }
            if (insertP.SizeIdList.ToString().Trim() == "")
            {
                insertP.SizeIdList = "1";
            }
            // cspz comes from the two lists: both 1 gives 3, only colour 1 gives 2, only size 1
            // gives 1, and two real lists keep 0. Example: ColorIdList 3,5 with SizeIdList 1 gives
            // 1.
            if (insertP.ColorIdList == "1")
            {
                if (insertP.SizeIdList == "1")
                {
                    StringCspzOption = "3";
                }
                else
                {
                    StringCspzOption = "2";
                }
            }
            else
            {
                if (insertP.SizeIdList == "1")
                {
                    StringCspzOption = "1";
                }
            }
            // This dictionary is handed to sql_table_fzpu with FzInsertP. Name and namepy both
            // take NamePy. The fixed values, such as unit rate 1, discounts 1, StopDate 2050-12-31
            // and the empty attributes, cannot be set by the request.
            wheredir["Parid"] = insertP.Parid;
            wheredir["dbname"] = "PTYPE";
            wheredir["FullName"] = insertP.FullName;

            wheredir["Name"] = insertP.NamePy;
            wheredir["UserCode"] = insertP.UserCode;
            wheredir["Standard"] = insertP.Standard;
            wheredir["Type"] = insertP.Type;
            wheredir["Area"] = insertP.Area;
            wheredir["Unit1"] = insertP.Unit1;  //单位
            wheredir["Unit2"] = insertP.Unit2;  //辅单位
            wheredir["UnitRate1"] = "1";
            // UnitRate2 is filled from UnitRate3 of the request.
            wheredir["UnitRate2"] = insertP.UnitRate3;


            wheredir["preprice1"] = insertP.SalePrice1;
            wheredir["preprice2"] = insertP.SalePrice2;
            wheredir["preprice3"] = insertP.SalePrice3;
            wheredir["preprice4"] = insertP.SalePrice4;
            // Empty retail and lowest prices are sent as 0; the other prices go as given.
            wheredir["retailprice"] = insertP.RetailPrice == "" ? "0" : insertP.RetailPrice;
            wheredir["minprice"] = insertP.LowSalePrice == "" ? "0" : insertP.LowSalePrice;
            wheredir["LifeMonth"] = "1";
            wheredir["LifeDay"] = "1";
            wheredir["CostMode"] = "0";

            wheredir["Comment"] = insertP.Comment;

            wheredir["namepy"] = insertP.NamePy;
            wheredir["Barcode"] = insertP.Barcode;

            wheredir["sizegroupid"] = insertP.Sizegroupid;

            wheredir["colorgroupid"] = "1";
            wheredir["breakwarn"] = "0";

            wheredir["Formatid"] = Formatid;
            wheredir["cspz"] = StringCspzOption;

            wheredir["backRec"] = "";
            wheredir["material"] = "";
            wheredir["season"] = "";
            wheredir["category"] = "";
            wheredir["year"] = "";
            wheredir["trade"] = "";
            wheredir["stop"] = "";
            wheredir["discount"] = "1";
            wheredir["discount1"] = "1";
            wheredir["discount2"] = "1";
            wheredir["discount3"] = "1";
            wheredir["newtypeid"] = "";
            wheredir["StopDate"] = "2050-12-31";

            wheredir["ColorIdList"] = insertP.ColorIdList;
            wheredir["SizeIdList"] = insertP.SizeIdList;

            wheredir["iPa1"] = "0";
            wheredir["iPa2"] = "0";
            wheredir["iPa3"] = "0";
            wheredir["iPa4"] = "0";
            // Issue date is today's local date in yyyy-MM-dd form.
            wheredir["Issuedate"] = DateTime.Now.ToString("yyyy-MM-dd");
            wheredir["btypeid"] = insertP.BTypeID_;
            wheredir["changerule"] = "3";
            wheredir["Custom1"] = "";
            wheredir["Custom2"] = "";
            wheredir["Custom3"] = "";
            wheredir["Custom4"] = "";
            wheredir["Custom5"] = "";
            wheredir["singleunit"] = "0";
            wheredir["BuyUnit"] = "1";
            wheredir["SaleUnit"] = "1";
            wheredir["PhUnit"] = "1";
            wheredir["GoodsUnit"] = "1";
            wheredir["AttributeId1"] = "";
            wheredir["AttributeId2"] = "";
            wheredir["AttributeId3"] = "";
            wheredir["AttributeId4"] = "";
            wheredir["AttributeId5"] = "";
            wheredir["AttributeId6"] = "";
            wheredir["AttributeId7"] = "";
            wheredir["AttributeId8"] = "";
            Ptype = SQLDBManger.getDbHelper(DbName).sql_table_fzpu("FzInsertP", Ptype, wheredir).Copy();

            string strPtypeid = "";


            // The new typeid is found again by user code plus full name, both passed through
            // SqlText.
            string sql1 = "select typeid from ptype where usercode='" + SqlText(insertP.UserCode) + "' and fullname='" + SqlText(insertP.FullName) + "' ";
            DataTable dt1 = SQLDBManger.getDbHelper(DbName).Query(sql1).Tables[0];
            // Exactly one match runs the follow-up stages. With more than one match, the first
            // typeid is returned and no follow-up runs; with none, Rows[0] throws.
            if (dt1.Rows.Count == 1)
            {
                string ptypeid = dt1.Rows[0][0].ToString();

                //条码是否重复
                string strSql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + ptypeid + "' and TypeID!='" + ptypeid + "'  ";
                DataTable barTable = SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
                // A positive count only skips barcode generation. Colours, sizes, prices and the
                // image are still written, and strPtypeid is overwritten with the typeid at the
                // end of this branch.
                if (int.Parse(barTable.Rows[0][0].ToString()) > 0)
                {
                    strPtypeid = "BarCodeRepeat";
                }
                else
                {
                    try
                    {
                        // Barcode generation gets a fresh dictionary with cspz 0 and sixteen
                        // AttributeId entries of 0. Any exception from GeneratePtypeBar is
                        // swallowed.
                        wheredir = new Dictionary<string, Object>();
                        wheredir["Formatid"] = Formatid;
                        wheredir["PtypeID"] = ptypeid;
                        wheredir["cspz"] = "0";
                        wheredir["Barcode"] = insertP.Barcode;
                        wheredir["ColorIdList"] = insertP.ColorIdList.ToString() == "" ? "1" : insertP.ColorIdList.ToString();
                        wheredir["SizeIdList"] = insertP.SizeIdList == "" ? "1" : insertP.SizeIdList.ToString();
                        for (int attributeIndex = 1; attributeIndex <= 16; attributeIndex++)
                        {
                            wheredir["AttributeId" + attributeIndex] = "0";
                        }
                        wheredir["Btypeid"] = "";
                        wheredir["mode"] = "";
                        wheredir["AttributeFlagId"] = "0";
                        SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", wheredir);
                    }
                    catch
                    {
                    }
                }

                //颜色
                try
                {
                    if (insertP.ColorIdList.Trim().Length > 0)
                    {
                        // Each comma item becomes one PtypeColor row, so 3,5 gives two rows and
                        // the defaulted 1 gives one. An exception ends the loop, and the remaining
                        // items are not inserted.
                        foreach (string colorId in insertP.ColorIdList.Split(','))
                        {
                            SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + ptypeid + "','" + SqlText(colorId) + "' ) ");
                        }
                    }
                }
                catch
                {
                }
                //尺码
                try
                {
                    if (insertP.SizeIdList.Trim().Length > 0)
                    {
                        // Same rule for PtypeSize rows, one per comma item of SizeIdList.
                        foreach (string sizeId in insertP.SizeIdList.Split(','))
                        {
                            SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + ptypeid + "','" + SqlText(sizeId) + "' ) ");
                        }
                    }
                }
                catch
                {
                }

                //价格
                wheredir = new Dictionary<string, Object>();
                wheredir["ptypeid"] = ptypeid;
                // Existing prices for the product are deleted first, so only the prices written
                // below remain.
                SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", wheredir);

                // Each row pairs a price type code with its request value. Unlike the FzInsertP
                // call, an empty retail price is not turned into 0 here; that type simply gets no
                // row.
                string[,] priceList = new string[,]
                {
                    { "LSSJ1", insertP.RetailPrice },
                    { "YSSJ1", insertP.SalePrice1 },
                    { "YSSJ2", insertP.SalePrice2 },
                    { "YSSJ3", insertP.SalePrice3 },
                    { "YSSJ4", insertP.SalePrice4 },
                    { "YSSJ5", insertP.SalePrice5 },
                    { "YSSJ6", insertP.SalePrice6 },
                    { "YSCGJ1", insertP.BuyPrice1 }
                };
                // GetLength(0) is the row count, eight; column 0 is the type code and column 1 the
                // price.
                for (int priceIndex = 0; priceIndex < priceList.GetLength(0); priceIndex++)
                {
                    if (priceList[priceIndex, 1] != "")
                    {
                        wheredir = new Dictionary<string, Object>();
                        wheredir["priceTypeid"] = priceList[priceIndex, 0];
                        wheredir["Ptypeid"] = ptypeid;
                        wheredir["price"] = priceList[priceIndex, 1];
                        SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", wheredir);
                    }
                }

                //图片
                if (insertP.Img != "")
                {
                    try
                    {
                        // The image text must be base64. Invalid text throws and silently abandons
                        // this whole try, and the second try below then fails the same way.
                        byte[] imageBytes = Convert.FromBase64String(insertP.Img);
                        MemoryStream ms = new MemoryStream(imageBytes);
                        Bitmap bmp = (Bitmap)Image.FromStream(ms);
                        string folderPath = HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }
                        // The file name joins FullName and UserCode, so Shirt plus A01 gives
                        // ShirtA01.jpg. Invalid file-name characters throw before anything is
                        // saved.
                        string fileName = insertP.FullName + insertP.UserCode + ".jpg";
                        if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        {
                            throw new ArgumentException("Invalid image file name.");
                        }
                        string filePath = HttpRuntime.AppDomainAppPath + "UserData//ptype//" + fileName;
                        string baseFullPath = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        // The resolved file path must lie inside the resolved folder path,
                        // compared without regard to case; otherwise nothing is saved.
                        if (!Path.GetFullPath(filePath).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new ArgumentException("Invalid image file name.");
                        }
                        string virtualPath = "UserData/ptype/" + fileName;
                        // The bitmap is saved through MapPath of the virtual path and then read
                        // back from filePath, so both must point at the same file.
                        bmp.Save(HttpContext.Current.Server.MapPath(virtualPath));
                        bmp.Dispose();
                        FileStream fs = new FileStream(filePath, FileMode.Open);
                        byte[] fileBytes = new byte[fs.Length];
                        BinaryReader reader = new BinaryReader(fs);
                        fileBytes = reader.ReadBytes(Convert.ToInt32(fs.Length));
                        fs.Close();
                        try
                        {
                            string strImageSql = "select * from Belrator_PtypeImage where ptypeid_='" + ptypeid + "'  and NubCount='1'  ";
                            DataTable imageTable = SQLDBManger.getDbHelper(DbName).Query(strImageSql).Tables[0];
                            // Each product keeps one image row with NubCount 1. An existing row is
                            // updated; otherwise a row of typeid, 1, the image and the current
                            // time is inserted.
                            if (imageTable.Rows.Count > 0)
                            {
                                strImageSql = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + ptypeid + "' and  NubCount='1'  ";
                            }
                            else
                            {
                                strImageSql = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", ptypeid, 1, DateTime.Now.ToString());
                            }
                            // Write receives the statement together with fileBytes, the saved
                            // file's contents, which the @image placeholder refers to.
                            SQLDBManger.getDbHelper(DbName).Write(strImageSql, fileBytes);
                        }
                        catch
                        {
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // PTypeGraph gets the decoded request bytes, not the saved file. The insert
                    // creates the row and the update fills Graph; if the insert throws, the update
                    // in the same try is skipped too.
                    try
                    {
                        byte[] graphBytes = Convert.FromBase64String(insertP.Img);
                        SqlParameter[] parameters = new SqlParameter[1];
                        parameters[0] = new SqlParameter("@image", graphBytes);
                        strSql = "insert into PTypeGraph (PTypeID)  values ('" + ptypeid + "') ";
                        SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                        strSql = " update    PTypeGraph  set PTypeID='" + ptypeid + "',Graph=@image  where PTypeID ='" + ptypeid + "'";
                        SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString(), parameters);
                    }
                    catch
                    {
                    }
                }
                strPtypeid = ptypeid;//值
            }
            else
            {
                // Reached when the lookup found more than one row; the first typeid is returned.
                strPtypeid = dt1.Rows[0][0].ToString();//值
            }
            return strPtypeid;

        }
        #endregion

    }
}
