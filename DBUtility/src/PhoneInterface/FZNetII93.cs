using System;
using System.Collections.Generic;

using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.IO;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using Model;
using static Model.JsonClass;
using Newtonsoft.Json;
using System.Linq;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 轻客户端
    /// </summary>
    class FZNetII93 : FZNetII92
    {

        #region 商品管理
        /// <summary>
        /// 商品添加
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public override string InsertPtype(string DbName, string BelratorValue)
        {

            // Creates a product from the JSON in BelratorValue and returns its typeid, or
            // "UsercodeRepeat" or "BarCodeRepeat" when a pre-check finds a duplicate. The product
            // row is written first; colours, sizes, barcodes, prices and images follow as separate
            // statements, so a later failure leaves the earlier writes in place.
            Dictionary<string, object> Dic = new Dictionary<string, object>();
            DataTable DT = new DataTable();
            InsertP back = (InsertP)JsonConvert.DeserializeObject(BelratorValue, typeof(InsertP));
            Dictionary<string, object> Dics = new Dictionary<string, object>();

            #region 新加判断
            // Both checks share one try. If UserCode is null its ToString throws, the Barcode
            // check is skipped as well, and the insert goes ahead unchecked. An empty string skips
            // only its own check.
            try
            {
                if (back.UserCode.ToString() != "")
                {
                    string strm = @"  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + EscapeSqlLiteral(back.UserCode) + "'  ";
                    DataTable dtm = SQLDBManger.getDbHelper(DbName).Query(strm).Tables[0];
                    if (int.Parse(dtm.Rows[0][0].ToString()) > 0)
                    {
                        return "UsercodeRepeat";
                    }
                }
                if (back.Barcode.ToString() != "")
                {
                    string strm1 = @" SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSqlLiteral(back.Barcode) + "'   ";
                    DataTable dtm1 = SQLDBManger.getDbHelper(DbName).Query(strm1).Tables[0];
                    if (int.Parse(dtm1.Rows[0][0].ToString()) > 0)
                    {
                        return "BarCodeRepeat";
                    }
                }
            }
            catch { }
            #endregion


            string Formatid = "";
            #region 获取条码规则
            string Planstr = "";
            // BarPlan "1", "2" or "3" selects a plan by its PlanDetail text; any other value looks
            // up an empty PlanDetail.
            if (back.BarPlan == "1")
            {
                Planstr = "商品";
            }
            else if (back.BarPlan == "2")
            {
                Planstr = "商品+颜色+尺码";
            }
            else if (back.BarPlan == "3")
            {
                Planstr = "商品+尺码+颜色";
            }

            DataTable Formattb = SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + Planstr + "'").Tables[0];
            // When no plan matches, or its PlanId is empty, the format falls back to "1".
            if (Formattb.Rows.Count > 0)
            {
                if (Formattb.Rows[0][0].ToString() != "")
                {
                    Formatid = Formattb.Rows[0][0].ToString();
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
            #endregion
            #region 判断对应匹色匹码

            string Pp = "0";
            // Blank colour or size lists become "1", so the PtypeColor and PtypeSize inserts below
            // always get at least one id.
            if (back.ColorIdList.ToString().Trim() == "")
            {
                back.ColorIdList = "1";
            }
            if (back.SizeIdList.ToString().Trim() == "")
            {
                back.SizeIdList = "1";
            }
            // cspz is derived from the two lists: both "1" gives 3, colours "1" alone gives 2,
            // sizes "1" alone gives 1, and two real lists give 0. For example, colours "3,5" with
            // sizes "1" gives 1.
            if (back.ColorIdList == "1")
            {
                if (back.SizeIdList == "1")
                {
                    Pp = "3";
                }
                else
                {
                    Pp = "2";
                }
            }
            else
            {
                if (back.SizeIdList == "1")
                {
                    Pp = "1";
                }
            }
            #endregion
            // These keys are handed to FzInsertP. The fixed values are the defaults every product
            // created here starts with.
            Dictionary<string, object> InsertP = new Dictionary<string, object>();
            InsertP["Parid"] = back.Parid;
            InsertP["dbname"] = "PTYPE";
            InsertP["FullName"] = back.FullName;
            // Name receives NamePy, the same value that namepy gets below.
            InsertP["Name"] = back.NamePy;
            InsertP["UserCode"] = back.UserCode;
            InsertP["Standard"] = back.Standard;
            InsertP["Type"] = back.Type;
            InsertP["Area"] = back.Area;
            InsertP["Unit1"] = back.Unit1;
            InsertP["Unit2"] = back.Unit2;
            InsertP["UnitRate1"] = "1";
            // UnitRate2 is filled from UnitRate3.
            InsertP["UnitRate2"] = back.UnitRate3;
            InsertP["preprice1"] = back.SalePrice1;
            InsertP["preprice2"] = back.SalePrice2;
            InsertP["preprice3"] = back.SalePrice3;
            InsertP["preprice4"] = back.SalePrice4;
            // Empty retail and minimum prices are stored as "0". The preprice values are passed on
            // as given.
            InsertP["retailprice"] = back.RetailPrice == "" ? "0" : back.RetailPrice;
            InsertP["minprice"] = back.LowSalePrice == "" ? "0" : back.LowSalePrice;
            InsertP["LifeMonth"] = "1";
            InsertP["LifeDay"] = "1";
            InsertP["CostMode"] = "0";
            InsertP["Comment"] = back.Comment;
            InsertP["namepy"] = back.NamePy;
            InsertP["Barcode"] = back.Barcode;
            InsertP["sizegroupid"] = back.Sizegroupid;
            InsertP["colorgroupid"] = "1";
            InsertP["breakwarn"] = "0";
            InsertP["Formatid"] = Formatid;
            InsertP["cspz"] = Pp;
            InsertP["backRec"] = "";
            InsertP["material"] = "";
            InsertP["season"] = "";
            InsertP["category"] = "";
            InsertP["year"] = "";
            InsertP["trade"] = "";
            InsertP["stop"] = "";
            InsertP["discount"] = "1";
            InsertP["discount1"] = "1";
            InsertP["discount2"] = "1";
            InsertP["discount3"] = "1";
            InsertP["newtypeid"] = "";
            InsertP["StopDate"] = DateTime.Now.AddDays(90).ToString("yyyy-MM-dd");
            InsertP["ColorIdList"] = back.ColorIdList;
            InsertP["SizeIdList"] = back.SizeIdList;
            InsertP["iPa1"] = "0";
            InsertP["iPa2"] = "0";
            InsertP["iPa3"] = "0";
            InsertP["iPa4"] = "0";
            InsertP["Issuedate"] = DateTime.Now.ToString("yyyy-MM-dd");
            InsertP["btypeid"] = back.BTypeID_;
            InsertP["changerule"] = "3";
            InsertP["Custom1"] = "";
            InsertP["Custom2"] = "";
            InsertP["Custom3"] = "";
            InsertP["Custom4"] = "";
            InsertP["Custom5"] = "";
            InsertP["singleunit"] = "0";
            InsertP["BuyUnit"] = "1";
            InsertP["SaleUnit"] = "1";
            InsertP["PhUnit"] = "1";
            InsertP["GoodsUnit"] = "1";
            InsertP["AttributeId1"] = "0";
            InsertP["AttributeId2"] = "0";
            InsertP["AttributeId3"] = "0";
            InsertP["AttributeId4"] = "0";
            InsertP["AttributeId5"] = "0";
            InsertP["AttributeId6"] = "0";
            InsertP["AttributeId7"] = "0";
            InsertP["AttributeId8"] = "0";
            InsertP["AttributeId9"] = "0";
            InsertP["AttributeId10"] = "0";
            InsertP["AttributeId11"] = "0";
            InsertP["AttributeId12"] = "0";
            InsertP["AttributeId13"] = "0";
            InsertP["AttributeId14"] = "0";
            InsertP["AttributeId15"] = "0";
            InsertP["AttributeId16"] = "0";
            InsertP["UseGoodNumber"] = "0";
            InsertP["UseGoodValidDate"] = "0";
            InsertP["AutoGoodNumber"] = "0";
            InsertP["ValidDay"] = "0";
            InsertP["OrderLength"] = "4";
            InsertP["GoodsNumberRuleID"] = "0";
            InsertP["DUUnit"] = "";
            InsertP["StockType"] = "0";
            InsertP["AccountingCourses"] = "0000100001";
            InsertP["operatorid"] = "";
            InsertP["brandid"] = "";
            InsertP["lengths"] = "";
            InsertP["widths"] = "";
            InsertP["heights"] = "";
            InsertP["roughweight"] = "";
            InsertP["netweight"] = "";
            InsertP["volume"] = "";
            InsertP["buyday"] = "0";
            InsertP["computation"] = "0";
            InsertP["integral2"] = "0";




            DT = SQLDBManger.getDbHelper(DbName).sql_table_fznet93("FzInsertP", DT, InsertP).Copy();
            string reInfo = "";
            // The new typeid is looked up again by usercode and fullname, so everything below
            // depends on that pair matching exactly one product.
            string sql = "select typeid from ptype where usercode='" + EscapeSqlLiteral(back.UserCode) + "' and fullname='" + EscapeSqlLiteral(back.FullName) + "' ";
            DataTable dtg = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];

            // With several matches, the first typeid is returned without colours, sizes, prices or
            // images being written. With no match, Rows[0] throws to the caller.
            if (dtg.Rows.Count == 1)
            {

                // A product whose BarCode equals the new typeid stops barcode generation. Colours,
                // sizes and prices are still written.
                string strm = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dtg.Rows[0][0].ToString() + "' and TypeID!='" + dtg.Rows[0][0].ToString() + "'  ";
                DataTable dtm = SQLDBManger.getDbHelper(DbName).Query(strm).Tables[0];
                if (int.Parse(dtm.Rows[0][0].ToString()) > 0)
                {
                    reInfo = "BarCodeRepeat";
                }
                else
                {

                    #region 生成条码
                    try
                    {
                        Dic = new Dictionary<string, object>();
                        Dic["Formatid"] = Formatid;
                        Dic["PtypeID"] = dtg.Rows[0][0].ToString();
                        // cspz is "0" here, whatever Pp was given to FzInsertP.
                        Dic["cspz"] = "0";
                        Dic["Barcode"] = back.Barcode;
                        Dic["ColorIdList"] = back.ColorIdList.ToString() == "" ? "1" : back.ColorIdList.ToString();
                        Dic["SizeIdList"] = back.SizeIdList == "" ? "1" : back.SizeIdList.ToString();
                        Dic["AttributeId1"] = "0";
                        Dic["AttributeId2"] = "0";
                        Dic["AttributeId3"] = "0";
                        Dic["AttributeId4"] = "0";
                        Dic["AttributeId5"] = "0";
                        Dic["AttributeId6"] = "0";
                        Dic["AttributeId7"] = "0";
                        Dic["AttributeId8"] = "0";
                        Dic["AttributeId9"] = "0";
                        Dic["AttributeId10"] = "0";
                        Dic["AttributeId11"] = "0";
                        Dic["AttributeId12"] = "0";
                        Dic["AttributeId13"] = "0";
                        Dic["AttributeId14"] = "0";
                        Dic["AttributeId15"] = "0";
                        Dic["AttributeId16"] = "0";
                        Dic["Btypeid"] = "";
                        Dic["mode"] = "";
                        Dic["AttributeFlagId"] = "0";


                        // A failure here is swallowed and the product stays without generated
                        // barcodes.
                        SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", Dic);

                    }
                    catch { }
                    #endregion
                }

                #region 颜色
                try
                {
                    // Writes one PtypeColor row per id. The try wraps the whole loop, so the first
                    // failing insert silently stops the remaining ids.
                    if (back.ColorIdList.Trim().Length > 0)
                    {
                        if (back.ColorIdList.Contains(","))
                        {
                            string[] ansf = back.ColorIdList.Split(',');
                            for (int i = 0; i < ansf.Length; i++)
                            {
                                //保存颜色码信息
                                SqlParameter[] colorParameters = {
                                                new SqlParameter("@PtypeId", dtg.Rows[0][0].ToString()),
                                                new SqlParameter("@ColorId", ansf[i].ToString())};
                                SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( @PtypeId, @ColorId, '0' ) ", colorParameters);


                            }
                        }
                        else
                        {
                            //保存颜色码信息
                            SqlParameter[] colorParameters = {
                                            new SqlParameter("@PtypeId", dtg.Rows[0][0].ToString()),
                                            new SqlParameter("@ColorId", back.ColorIdList)};
                            SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( @PtypeId, @ColorId, '0' ) ", colorParameters);

                        }
                    }
                }
                catch { }
                #endregion

                #region 尺码
                try
                {
                    // Same rules as for colours, applied to PtypeSize.
                    if (back.SizeIdList.Trim().Length > 0)
                    {
                        if (back.SizeIdList.Contains(","))
                        {
                            string[] ss = back.SizeIdList.Split(',');
                            for (int i = 0; i < ss.Length; i++)
                            {
                                SqlParameter[] sizeParameters = {
                                                new SqlParameter("@PtypeId", dtg.Rows[0][0].ToString()),
                                                new SqlParameter("@SizeId", ss[i].ToString())};
                                SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( @PtypeId, @SizeId, '0' ) ", sizeParameters);

                            }
                        }
                        else
                        {
                            SqlParameter[] sizeParameters = {
                                            new SqlParameter("@PtypeId", dtg.Rows[0][0].ToString()),
                                            new SqlParameter("@SizeId", back.SizeIdList)};
                            SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( @PtypeId, @SizeId, '0' ) ", sizeParameters);
                        }
                    }
                }
                catch { }
                #endregion

                #region 添加成功之后再写板日记  引用存储过程 [xw_GetBasicData] 参数:'P',nUpdateTag
                // MAX without GROUP BY always returns one row, so the Count test always passes. A
                // NULL maximum is sent as "".
                string sql1 = "  SELECT  MAX(UpdateTag) UpdateTag FROM Ptype  ";
                DataTable dts = SQLDBManger.getDbHelper(DbName).Query(sql1).Tables[0];
                if (dts.Rows.Count > 0)
                {
                    try
                    {
                        Dic = new Dictionary<string, object>();
                        Dic["cMode"] = "P";
                        Dic["nUpdateTag"] = dts.Rows[0]["UpdateTag"].ToString();
                        // The result is not used, and a failure is swallowed.
                        bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzzbar("xw_GetBasicData", Dic);
                    }
                    catch { }
                }
                #endregion
                Dic = new Dictionary<string, object>();
                Dic["ptypeid"] = dtg.Rows[0][0].ToString();
                // Runs before the fzWriteBasePrice calls, so those writes come after whatever it
                // removes.
                bool deletePtypePrice = SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", Dic);


                #region 查询各类型价格
                // A price is written only when it is not an empty string; a null price is not
                // equal to "" and is passed on. These calls are outside any try, so an exception
                // reaches the caller after the product, colours and sizes are stored.
                if (back.RetailPrice != "")
                {
                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "LSSJ1";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.RetailPrice;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.SalePrice1 != "")
                {

                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSSJ1";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.SalePrice1;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.SalePrice2 != "")
                {

                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSSJ2";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.SalePrice2;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.SalePrice3 != "")
                {

                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSSJ3";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.SalePrice3;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.SalePrice4 != "")
                {
                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSSJ4";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.SalePrice4;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.SalePrice5 != "")
                {
                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSSJ5";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.SalePrice5;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.SalePrice6 != "")
                {
                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSSJ6";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.SalePrice6;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.BuyPrice1 != "")
                {
                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSCGJ1";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.BuyPrice1;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }
                if (back.BuyPrice2 != "")
                {
                    Dic = new Dictionary<string, object>();
                    Dic["priceTypeid"] = "YSCGJ2";
                    Dic["Ptypeid"] = dtg.Rows[0][0].ToString();
                    Dic["price"] = back.BuyPrice2;
                    bool key = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Dic);
                }

                #endregion


                // The image is stored three ways: as a file, in Belrator_PtypeImage slot NubCount
                // 1, and as the raw decoded bytes in PTypeGraph.
                if (back.Img != "")
                {
                    #region base64转换为图片

                    //转化为图片
                    try
                    {
                        byte[] bytes = Convert.FromBase64String(back.Img);
                        MemoryStream ms = new MemoryStream(bytes);
                        Bitmap imgBack = (Bitmap)System.Drawing.Image.FromStream(ms);
                        string filesPath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\ptype";
                        if (!Directory.Exists(filesPath))
                        {
                            Directory.CreateDirectory(filesPath);
                        }
                        // Backslashes become slashes so that GetFileName keeps only the last
                        // segment. For example, FullName "Coat/Red" with UserCode "01" gives
                        // "Red01.jpg".
                        string photoName = Path.GetFileName((back.FullName + back.UserCode + ".jpg").Replace('\\', '/'));
                        string photopath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//ptype//" + photoName;
                        string savePath = @"UserData/ptype/" + photoName;
                        // MapPath needs HttpContext.Current, so this works only inside a web
                        // request. A failure skips both the file and the Belrator_PtypeImage row.
                        imgBack.Save(HttpContext.Current.Server.MapPath(savePath));
                        imgBack.Dispose();
                        // The saved file is read back, so Belrator_PtypeImage gets the bytes as
                        // re-encoded by Bitmap.Save, not the uploaded bytes.
                        FileStream fs = new FileStream(photopath, FileMode.Open);
                        byte[] btye = new byte[fs.Length];
                        BinaryReader reader = new BinaryReader(fs);
                        btye = reader.ReadBytes(Convert.ToInt32(fs.Length));
                        reader.Close();
                        try
                        {
                            string str = "select * from Belrator_PtypeImage where ptypeid_='" + dtg.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            DataTable dt1 = SQLDBManger.getDbHelper(DbName).Query(str).Tables[0];

                            // Slot 1 is updated when it exists; otherwise it is inserted with the
                            // current time.
                            if (dt1.Rows.Count > 0)
                            {
                                str = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dtg.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                            }
                            else
                            {
                                str = "insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')";
                                str = string.Format(str, dtg.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                            }

                            SQLDBManger.getDbHelper(DbName).Write(str, btye);
                        }

                        catch { }

                    }
                    catch (Exception)
                    {

                    }
                    #endregion
                    // This has its own try, so PTypeGraph is written even when the file step
                    // failed, and it receives the uploaded bytes unchanged.
                    try
                    {
                        //保存二进制文件在数据表
                        byte[] bytes1 = Convert.FromBase64String(back.Img);
                        SqlParameter[] parameters = {
                                        new SqlParameter("@image",bytes1)};
                        // The row is inserted first, and the image is set by a second statement.
                        sql = "insert into PTypeGraph (PTypeID)  values ('" + dtg.Rows[0][0].ToString() + "') ";
                        SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                        sql = " update    PTypeGraph  set PTypeID='" + dtg.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dtg.Rows[0][0].ToString() + "'";
                        SQLDBManger.getDbHelper(DbName).ExecuteSql(sql.ToString(), parameters);
                    }
                    catch { }
                }

                // The typeid is returned on every path through this branch, including the barcode
                // clash above.
                reInfo = dtg.Rows[0][0].ToString();

                return reInfo;


            }
            else
            {
                reInfo = dtg.Rows[0][0].ToString();


                return reInfo;
            }


        }

        #endregion
        #region 配货查询单据
        /// <summary>
        /// 配货查询
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_)
        {
            // Same query as in FZNetII92, plus one filter: a non-empty StypeID_ must equal
            // BranchId2 exactly. The same arguments must not be null.
            DataTable ndt = new DataTable();
            StringBuilder strsql = new StringBuilder();
            string strWhere = "";
            string strWhere1 = "";
            if (BeginDate.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  a.date >= '" + EscapeSqlLiteral(BeginDate) + "' "; ;
            }
            if (EndDate.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  a.date <= '" + EscapeSqlLiteral(EndDate) + "' "; ;
            }

            if (SaveBeginDate.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  a.accounttime >= '" + EscapeSqlLiteral(SaveBeginDate) + "'  ";
            }
            if (SaveEnddate.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  a.accounttime <= '" + EscapeSqlLiteral(SaveEnddate) + "' ";
            }
            if (EtypeID_.Trim().Length != 0)
            {
                // Only quotes are doubled; % and _ in the input still act as LIKE wildcards.
                strWhere1 = strWhere1 + "  and  a.EtypeId like '" + EscapeSqlLiteral(EtypeID_) + "%' ";
            }
            if (BillCode.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  a.number like '%" + EscapeSqlLiteral(BillCode) + "%' ";
            }
            if (KtypeID_.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  a.KtypeId like '" + EscapeSqlLiteral(KtypeID_) + "%' ";
            }
            if (KtypeID2_.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  a.KtypeId2 like '" + EscapeSqlLiteral(KtypeID2_) + "%' ";
            }
            if (!string.IsNullOrEmpty(PtypeID_) && PtypeID_.Trim().Length != 0)
            {
                strWhere1 = strWhere1 + "  and  b.ptypeid like '" + EscapeSqlLiteral(PtypeID_) + "%' ";
            }

            // A null or empty StypeID_ adds no branch filter. The value is not trimmed, so " "
            // filters on a single space.
            string stype = !string.IsNullOrEmpty(StypeID_) ? " and a.BranchId2='" + EscapeSqlLiteral(StypeID_) + "'" : "";

            if (State == "1")
            {
                strsql.Append("    select distinct (select checkandaccept from branch where branchid=a.branchid) VerifyFlow,a.vchcode,a.vchtype VCHTYPE,VchType.Name vchname, "); ;
                strsql.Append("   a.draft,a.date,a.number,'配货' phname,a.inputno,a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4,a.redold,a.redword,a.acceptstate,a.checkandaccept,a.accounttime,a.branchid as "); ;
                strsql.Append("   bctypeid,Branch.Name stypename, a.branchid2 as bctypeid2,hh.Name stypename2, a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck,abs(a.qty) qty,a.total, ");
                strsql.Append("   (select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname, ");
                strsql.Append("   (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName, ");
                strsql.Append("   (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname, ");
                strsql.Append("   (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1, ");
                strsql.Append("   (select fullname from employee where (a.vchtype<>230 and ((typeid=a.inputno2 and a.checkandaccept=1)  ");
                strsql.Append("   or (typeid=a.inputno3 and a.checkandaccept=2 ))) or (a.vchtype=230 and typeid=a.inputno)) as inputname2, ");
                strsql.Append("   (select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,a.dlyvchcode ,(SELECT IfAudit FROM AuditingBill AB ");
                strsql.Append("   WHERE exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID ) AND AB.VchCode=a.vchcode AND BillIndexType= '1')  ");
                strsql.Append("   ifaudit    from dlyndx a inner join (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 ");
                strsql.Append(" from dlydata  union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 ");
                strsql.Append("  from bakdly) b  on a.vchcode=b.vchcode  left join Branch on Branch.BranchID=a.BranchId left join Branch hh on hh.BranchID=a.BranchId2   ");
                // The optional filters sit right after Where 1=1. As AND terms, their position
                // does not change the rows.
                strsql.Append("   left join VchType on a.VchType=VchType.VchType  Where 1=1 " + stype + strWhere1 + " and a.vchtype in (235,236,230,232,224)  and (exists(select 1 from  ");
                strsql.Append("     FN_GetStockListOfBranchIni('00000','','') l where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' )  ");
                // With checkandaccept 1 the checkdate must lie between BeginDate and EndDate;
                // checkandaccept 0 passes without it.
                strsql.Append("       and ((a.checkandaccept=1  and a.checkdate >= '" + EscapeSqlLiteral(BeginDate) + "' and a.checkdate <= '" + EscapeSqlLiteral(EndDate) + "') ");
                strsql.Append("      or a.checkandaccept=0) and (a.draft =4 or (a.vchtype in (230,232,224) and a.draft=1)) and not exists(select 1 from AuditingBill ab ");
                strsql.Append("        where ab.vchcode=a.vchcode) ");
            }
            else if (State == "2")
            {
                strsql.Append("  select distinct (select checkandaccept from branch where branchid=a.branchid) VerifyFlow,a.vchcode,a.vchtype VCHTYPE,VchType.Name vchname,  ");
                strsql.Append(" a.draft,a.date,a.number,'配货' phname,a.inputno,a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4,a.redold,a.redword,a.acceptstate,a.checkandaccept,a.accounttime,a.branchid as   ");
                strsql.Append(" bctypeid,Branch.Name stypename, a.branchid2 as bctypeid2,hh.Name stypename2, a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck,abs(a.qty) qty,a.total,  ");
                strsql.Append(" (select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname,  ");
                strsql.Append(" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName,  ");
                strsql.Append(" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname,  ");
                strsql.Append(" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1,  ");
                strsql.Append(" (select fullname from employee where (a.vchtype<>230 and ((typeid=a.inputno2 and a.checkandaccept=1)    ");
                strsql.Append(" or (typeid=a.inputno3 and a.checkandaccept=2 ))) or (a.vchtype=230 and typeid=a.inputno)) as inputname2,   ");
                strsql.Append(" (select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,a.dlyvchcode ,(SELECT IfAudit FROM AuditingBill AB   ");
                strsql.Append("  WHERE exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID ) AND AB.VchCode=a.vchcode AND BillIndexType= '1')    ");
                strsql.Append("  ifaudit   from dlyndx a  inner join (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6   ");
                strsql.Append("      from dlydata  union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6  ");
                strsql.Append("      from bakdly) b  on a.vchcode=b.vchcode left join Branch on Branch.BranchID=a.BranchId left join Branch hh on hh.BranchID=a.BranchId2     ");
                strsql.Append(" left join VchType on a.VchType=VchType.VchType Where 1=1 " + stype + strWhere1 + "  and a.vchtype in (  ");
                strsql.Append("         235,236,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('00000','','') l where l.ktypeid=a.ktypeid OR    ");
                strsql.Append("         l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) and a.date >= '" + EscapeSqlLiteral(BeginDate) + "' and a.date <= '" + EscapeSqlLiteral(EndDate) + "' and ((a.checkandaccept=1     ");
                strsql.Append("       ) or a.checkandaccept=0) and (a.draft =2 and a.CheckAndAccept<>2    ");
                strsql.Append("       and redold='F' or (a.draft =2 and a.CheckAndAccept=2 and redold='F' and a.vchtype = 230))   ");
            }
            else
            {
                // 1=2 returns no rows, only the column names, and fewer of them than States 1 and
                // 2 give.
                strsql.Append("      select '' VerifyFlow,'' vchcode,'' VCHTYPE,'' vchname,");
                strsql.Append("   '' draft,'' date,'' number,''  phname,'' inputno,'' InputNO1,'' InputNO2,'' InputNO3,'' InputNO4,'' redold,'' redword,'' acceptstate,'' checkandaccept,");
                strsql.Append("   '' accounttime,'' bctypeid,'' stypename, '' bctypeid2,'' stypename2,'' ktypeid,'' ktypeid2,'' btypeId,'' summary,'' comment,'' vipcardid,'' ifcheck,");
                strsql.Append("  ''qty,'' total,'' bcfullname,'' bcfullname2,'' KTypeName,'' KType2Name ,'' efullname,'' inputname,'' inputname1 from  dlyndx where 1=2  ");
            }

            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), ndt);
        }
        #endregion

        #region 销售统计
        /// <summary>
        /// 大分类统计(畅销榜)
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // ANum is a ref argument, so the rights branch below sees the value getUserPower sets.
            getUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            #region 大分类统计(畅销榜 )
            StringBuilder strsql = new StringBuilder();
            int sel = 5;

            string Order = "";
            if (SortID != null)
            {
                // "3" sorts by Total descending and "4" ascending; any other SortID leaves the
                // order to the server.
                if (SortID.ToString().Trim() == "3")
                {
                    Order = " order by cast(Total as DECIMAL(10,2)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Order = " order by cast(Total as DECIMAL(10,2)) asc  ";
                }
            }
            #region 条件
            string strWhere1 = "";
            string strWhere2 = "";
            if (UserID == "00000")
            {
            }
            else
            {
                if (ANum == "1")
                {
                    strWhere1 = "    ";
                }
                else
                {
                    // The GROUP BY collapses identical rights rows. Filtering on wa.Etypeid in
                    // WHERE keeps only accounts this user has a rights row for.
                    strWhere1 = "  left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on A.TypeID=wa.RightID ";
                    strWhere2 = " and wa.Etypeid='" + EscapeSqlLiteral(UserID) + "'  ";
                }
            }

            #endregion
            string strWhereS = "";
            DataTable ndt;
            if (STypeID_.ToString().Trim() == "")
            {
                // An empty STypeID_ gives BranchId like '%', which matches every non-null
                // BranchId. STypeID_ must not be null.
                strWhereS = "  And BranchId like '" + EscapeSqlLiteral(STypeID_) + "%'  ";
            }
            else
            {
                string[] ss = STypeID_.Split(',');
                if (ss.Length == 1)
                {
                    strWhereS = "  And BranchId like '" + EscapeSqlLiteral(STypeID_) + "%'  ";
                }
                else
                {
                    // For example, "01,02" gives And (BranchId like '01%' or BranchId like '02%'
                    // ). The brackets keep the OR group a single AND term.
                    for (int i = 0; i < ss.Length; i++)
                    {
                        if (i == 0)
                        {
                            strWhereS += "  And (BranchId like '" + EscapeSqlLiteral(ss[i]) + "%'  ";
                        }
                        else if (i == ss.Length - 1)
                        {
                            strWhereS += "  or BranchId like '" + EscapeSqlLiteral(ss[i]) + "%' ) ";
                        }
                        else
                        {
                            strWhereS += "  or BranchId like '" + EscapeSqlLiteral(ss[i]) + "%'  ";
                        }
                    }
                }
            }

            strsql.Append("  Select A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,  ");
            // Both CASE branches are identical, so Total is the sum as decimal(18,2), or 0 when
            // there are no values.
            strsql.Append("  Cast(CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0)  ");
            strsql.Append("THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            strsql.Append("ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,2)) as varchar(20)) ");
            strsql.Append("END as decimal(18,2)) as Total From Atype A  " + strWhere1 + " where a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' )  " + strWhere2 + strWhereS);
            strsql.Append("Group By A.TypeID,A.ParID,A.Sonnum,A.FullName " + Order);

            ndt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), ndt);
            #endregion
        }
        #endregion


        #region 会员中心
        /// <summary>
        /// 卡添加
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public override string InsertVipCard(string DbName, InsertVip back)
        {

            // Creates a card through FN_FZSetVipCard and returns the first cell of its result.
            // Returns "卡号已存在！" when that cell is missing or blank, and "-1" on any other
            // exception.
            try
            {
                Dictionary<string, object> Dic = new Dictionary<string, object>();
                Dictionary<string, object> Dics = new Dictionary<string, object>();
                DataTable DT = new DataTable();
                #region 添加会员
                Dic["CardId"] = "0";
                Dic["HolderName"] = back.Person;
                Dic["HolderTel"] = back.Mobile;
                Dic["Birthday"] = back.Birthday;
                Dic["HolderID"] = back.IDCard;
                Dic["HandOutDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                Dic["Email"] = back.Email;
                Dic["sex"] = back.SexType;
                Dic["HolderAdd"] = back.Address;
                Dic["Holderwork"] = back.Company;
                Dic["Comment"] = back.Comment;
                Dic["AllConsume"] = "0";
                Dic["AllIntegral"] = "0";
                Dic["LJXFJFJE"] = "0";
                Dic["isover"] = "0";
                // The password is passed through FZNetII66.SysPassWord before it is stored.
                Dic["PassWord"] = FZNetII66.SysPassWord(back.PWD, 1);
                Dic["Custom1"] = "";
                Dic["Custom2"] = "";
                Dic["Custom3"] = "";
                Dic["Custom4"] = "";
                Dic["Custom5"] = "";
                Dic["BranchID"] = back.STypeID;
                Dic["CardNo"] = back.CardNO;
                Dic["Typeid"] = back.CardTypeID;
                Dic["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                Dic["State"] = "1";
                Dic["validDate"] = "2099-12-31";
                Dic["HolderPY"] = GetChineseSpell.Convert(back.Person);
                Dic["UndoIntegral"] = "0";
                Dic["BirthType"] = "0";
                Dic["VipRefID"] = "0";
                Dic["ifstopvipref"] = "1";
                Dic["etypeid"] = "";
                Dic["shopid"] = "0";
                Dic["Handoutdatetime"] = "";
                Dic["bbbirthday"] = "";
                Dic["bbsex"] = "0";
                Dic["bbfullname"] = "";
                Dic["name"] = "";
                Dic["shengxiao"] = "0";
                Dic["height"] = "0";
                Dic["weight"] = "0";
                Dic["milk"] = "";
                Dic["diapers"] = "";
                Dic["Commonbrand"] = "";
                Dic["lovecolor"] = "";
                Dic["mmname"] = "";
                Dic["mmheight"] = "0";
                Dic["mmweight"] = "0";
                Dic["bodytype"] = "";
                Dic["BuyType"] = "";
                Dic["saletype"] = "0";
                Dic["edd"] = "";
                Dic["guoming"] = "";
                Dic["mycomment"] = "";
                Dic["ptypeids"] = "";
                Dic["days"] = "";
                Dic["memos"] = "";
                Dic["YearIniMoney"] = "0";

                try
                {
                    // Exceptions are swallowed and leave DT empty, so a failed call is reported as
                    // an existing card number.
                    DT = SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", DT, Dic).Copy();
                }
                catch
                {
                }
                string res = "";
                if (DT.Rows.Count > 0)
                {
                    res = DT.Rows[0][0].ToString().Trim();
                }
                if (res != "")
                {
                    #region 上传图片
                    // The photo is linked by CardNo, not by the returned value. Invalid Base64
                    // throws to the outer catch, which returns "-1" although the card row already
                    // exists.
                    if (!string.IsNullOrEmpty(back.Graph))
                    {
                        byte[] bytes1 = Convert.FromBase64String(back.Graph);
                        MemoryStream ms = new MemoryStream(bytes1);
                        // Reading the stream back yields the same bytes the decode produced.
                        BinaryReader reader = new BinaryReader(ms);
                        bytes1 = reader.ReadBytes(Convert.ToInt32(ms.Length));
                        string sql = "  insert into VipCardsGraph(CardNo,Graph) values('" + EscapeSqlLiteral(back.CardNO) + "',@image ) ";
                        int keyq = SQLDBManger.getDbHelper(DbName).Write(sql, bytes1);
                    }
                    #endregion
                }

                if (res.Trim() == "")
                {
                    string reInfo = "卡号已存在！";
                    return reInfo;
                }
                else
                {
                    DT.Dispose();
                    string reInfo = res;
                    return reInfo;
                }
                #endregion
            }
            catch
            {
                string reInfo = "-1";
                return reInfo;
            }
        }
        #endregion

        /// <summary>
        /// Null becomes "" and quotes are doubled so the value fits inside a '...' literal. Any
        /// object is converted through ToString first.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }
}
