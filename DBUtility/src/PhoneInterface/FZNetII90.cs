using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;

using System.IO;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// FZNetII90 接口层
    /// </summary>
    class FZNetII90 : FZNetII66
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a T-SQL '...' literal: it's
        /// becomes it''s. A null value stays null, and concatenating null into the SQL text adds
        /// nothing, so the literal becomes ''. Percent signs and underscores pass through
        /// unchanged, so inside a LIKE pattern they still work as wildcards.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma list into quoted, escaped literals for an IN (...) clause. Each entry is
        /// trimmed first: "12, 15" gives '12','15'. A null or empty input gives the single literal
        /// ''. An empty entry, as in the middle of "12,,15", also gives ''. So the clause never
        /// ends up empty between its parentheses.
        /// </summary>
        private static string ToSqlInList(string values)
        {
            string[] parts = (values ?? "").Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = "'" + EscapeSql(parts[i].Trim()) + "'";
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// 新增商品 
        /// </summary>
        public override string InsertPtype(string DbName, string BelratorValue)
        {
            // Inserts a product from JSON. It returns "UsercodeRepeat" or "BarCodeRepeat" when the
            // code or barcode is already taken; otherwise it returns the typeid found for the new
            // row. The writes go out one by one and no transaction is opened here, so a failure
            // part-way leaves the earlier writes in place. Most follow-up steps swallow their own
            // exceptions.
            Dictionary<string, object> param = new Dictionary<string, object>();

            DataTable dt = new DataTable();
            // A body that JsonConvert cannot read as InsertP throws here, before anything is
            // written.
            Model.JsonClass.InsertP modelP = (Model.JsonClass.InsertP)Newtonsoft.Json.JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.InsertP));
            Dictionary<string, object> param2 = new Dictionary<string, object>();

            #region 判断编号 
            // Both duplicate checks share this try. Any exception is swallowed, including a null
            // UserCode or Barcode reaching ToString, and the insert then goes on without the
            // remaining check. An empty code or barcode skips its own check, so products without a
            // barcode never conflict with each other.
            try
            {
                if (modelP.UserCode.ToString() != "")
                {
                    string strsql = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + EscapeSql(modelP.UserCode.ToString()) + "'  ";
                    DataTable dttemp = DBManager.SQLDBManger.getDbHelper(DbName).Query(strsql).Tables[0];
                    // COUNT(*) always returns one row, so Rows[0] exists even when nothing
                    // matches.
                    if (int.Parse(dttemp.Rows[0][0].ToString()) > 0)
                    {
                        return "UsercodeRepeat";//编号重复
                    }
                }

                if (modelP.Barcode.ToString() != "")
                {
                    string strsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSql(modelP.Barcode) + "'   ";
                    DataTable dttemp = DBManager.SQLDBManger.getDbHelper(DbName).Query(strsql).Tables[0];
                    if (int.Parse(dttemp.Rows[0][0].ToString()) > 0)
                    {
                        return "BarCodeRepeat";
                    }
                }
            }
            catch
            {

            }
            #endregion

            #region 获取条码规则
            string FormatId = "";
            string categoryname = "";

            // BarPlan codes map to fixed PlanDetail texts: "1" is product only, "2" is product
            // plus color plus size, and "3" is product plus size plus color. Any other value
            // leaves categoryname empty, and the lookup below then searches for a blank
            // PlanDetail.
            if (modelP.BarPlan == "1")
            {
                categoryname = "商品";
            }
            else if (modelP.BarPlan == "2")
            {
                categoryname = "商品+颜色+尺码";

            }
            else if (modelP.BarPlan == "3")
            {
                categoryname = "商品+尺码+颜色";

            }
            #endregion


            #region 获取条码规则名称
            // categoryname only ever holds one of the three literals above or "", so it is
            // concatenated without EscapeSql. FormatId falls back to "1" when no plan row matches
            // or the PlanId is blank.
            DataTable dtBarPlan = DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + categoryname + "'").Tables[0];
            if (dtBarPlan.Rows.Count > 0)
            {
                if (dtBarPlan.Rows[0][0].ToString() != "")
                {
                    FormatId = dtBarPlan.Rows[0][0].ToString();
                }
                else
                {
                    FormatId = "1";

                }
            }
            else
            {
                FormatId = "1";

            }

            //编辑方式
            string cspz = "0";

            // Blank lists become "1" before cspz is worked out. The change is made on modelP
            // itself, so every later step sees "1" instead of a blank: the FzInsertP keys and the
            // PtypeColor and PtypeSize rows. A null list throws NullReferenceException here. This
            // is outside any try, so the exception reaches the caller.
            if (modelP.ColorIdList.ToString().Trim() == "")
            {
                modelP.ColorIdList = "1";
            }
            if (modelP.SizeIdList.ToString().Trim() == "")
            {
                modelP.SizeIdList = "1";
            }
            // cspz is set from the two lists. Both "1" gives "3". Only colors "1" gives "2". Only
            // sizes "1" gives "1". Neither "1" gives "0". Example: ColorIdList "3,5" with an empty
            // SizeIdList turns SizeIdList into "1" and cspz into "1". The test is an exact string
            // match, so "1,2" counts as a real list and not as "1".
            if (modelP.ColorIdList == "1")
            {
                if (modelP.SizeIdList == "1")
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
                if (modelP.SizeIdList == "1")
                {
                    cspz = "1";

                }
            }

            #endregion

            #region 插入商品


            param["Parid"] = modelP.Parid;
            param["dbname"] = "PTYPE";
            param["FullName"] = modelP.FullName;
            param["Name"] = modelP.NamePy;
            param["UserCode"] = modelP.UserCode;
            param["Standard"] = modelP.Standard;
            param["Type"] = modelP.Type;
            param["Area"] = modelP.Area;
            param["Unit1"] = modelP.Unit1;
            param["Unit2"] = modelP.Unit2;
            param["UnitRate1"] = "1";//1
            param["UnitRate2"] = modelP.UnitRate3;
            param["preprice1"] = modelP.SalePrice1;
            param["preprice2"] = modelP.SalePrice2;
            param["preprice3"] = modelP.SalePrice3;
            param["preprice4"] = modelP.SalePrice4;
            // An empty price is sent as "0". A null price is not equal to "", so it passes through
            // as null.
            param["retailprice"] = modelP.RetailPrice == "" ? "0" : modelP.RetailPrice;
            param["minprice"] = modelP.LowSalePrice == "" ? "0" : modelP.LowSalePrice;
            param["LifeMonth"] = "1";//1
            param["LifeDay"] = "1";//1
            param["CostMode"] = "0";//0
            param["Comment"] = modelP.Comment;
            param["namepy"] = modelP.NamePy;
            param["Barcode"] = modelP.Barcode;
            param["sizegroupid"] = modelP.Sizegroupid;
            param["colorgroupid"] = "1";
            param["breakwarn"] = "0";//0
            param["Formatid"] = FormatId;//普通商品根据条码规则来判断 
            param["cspz"] = cspz;
            param["backRec"] = "";
            param["material"] = "";
            param["season"] = "";
            param["category"] = "";
            param["year"] = "";
            param["trade"] = "";
            param["stop"] = "";
            param["discount"] = "1";
            param["discount1"] = "1";//1 
            param["discount2"] = "1";//1 
            param["discount3"] = "1";//1 
            param["newtypeid"] = "";
            // StopDate is always 90 days after the IssueDate sent below. Both use yyyy-MM-dd and
            // both are taken from the server clock at the moment of the call.
            param["StopDate"] = DateTime.Now.AddDays(90).ToString("yyyy-MM-dd");
            param["ColorIdList"] = modelP.ColorIdList;
            param["SizeIdList"] = modelP.SizeIdList;
            param["iPa1"] = "0";//否
            param["iPa2"] = "0";//否
            param["iPa3"] = "0";//否
            param["iPa4"] = "0";//否
            param["Issuedate"] = DateTime.Now.ToString("yyyy-MM-dd");//当前时间
            param["btypeid"] = modelP.BTypeID_;
            param["changerule"] = "3";//3
            param["Custom1"] = "";
            param["Custom2"] = "";
            param["Custom3"] = "";
            param["Custom4"] = "";
            param["Custom5"] = "";
            param["singleunit"] = "0";
            param["BuyUnit"] = "1";
            param["SaleUnit"] = "1";
            param["PhUnit"] = "1";
            param["GoodsUnit"] = "1";
            param["AttributeId1"] = "0";
            param["AttributeId2"] = "0";
            param["AttributeId3"] = "0";
            param["AttributeId4"] = "0";
            param["AttributeId5"] = "0";
            param["AttributeId6"] = "0";
            param["AttributeId7"] = "0";
            param["AttributeId8"] = "0";
            param["AttributeId9"] = "0";
            param["AttributeId10"] = "0";
            param["AttributeId11"] = "0";
            param["AttributeId12"] = "0";
            param["AttributeId13"] = "0";
            param["AttributeId14"] = "0";
            param["AttributeId15"] = "0";
            param["AttributeId16"] = "0";
            param["UseGoodNumber"] = "0";
            param["UseGoodValidDate"] = "0";
            param["AutoGoodNumber"] = "0";
            param["ValidDay"] = "0";
            param["OrderLength"] = "4";
            param["GoodsNumberRuleID"] = "0";
            param["DUUnit"] = "";
            param["StockType"] = "0";

            param["AccountingCourses"] = "0000100001";


            // Only the editions FZNetII93 and FZNetII95 get these extra keys and the
            // sql_table_fznet93 helper. Every other EditionName goes through sql_table_fznet with
            // the shorter set. The comparison is exact and case-sensitive.
            if (modelP.EditionName == "FZNetII93" || modelP.EditionName == "FZNetII95")
            {
                param["operatorid"] = "";
                param["brandid"] = "";
                param["lengths"] = "";
                param["widths"] = "";
                param["heights"] = "";
                param["roughweight"] = "";
                param["netweight"] = "";
                param["volume"] = "";
                param["buyday"] = "0";
                param["computation"] = "0";
                param["integral2"] = "0";

                dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fznet93("FzInsertP", dt, param).Copy();
            }
            else
            {
                dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fznet("FzInsertP", dt, param).Copy();
            }
            #endregion

            string str = "";

            //获取最新typeid
            string sqltypeid = "select typeid from ptype where usercode='" + EscapeSql(modelP.UserCode) + "' and fullname='" + EscapeSql(modelP.FullName) + "' ";

            DataTable dttypeid = DBManager.SQLDBManger.getDbHelper(DbName).Query(sqltypeid).Tables[0];
            if (dttypeid.Rows.Count == 1)
            {
                #region 保存条码

                string sqlbarcode3 = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dttypeid.Rows[0][0].ToString() + "' and TypeID!='" + dttypeid.Rows[0][0].ToString() + "'  ";
                DataTable dtbarcode3 = DBManager.SQLDBManger.getDbHelper(DbName).Query(sqlbarcode3).Tables[0];
                if (int.Parse(dtbarcode3.Rows[0][0].ToString()) > 0)
                {
                    str = "BarCodeRepeat";//条码重复
                }
                else
                {
                    // GeneratePtypeBar always gets cspz "0", whatever cspz was sent to FzInsertP.
                    // Its failures are swallowed, so the product stays inserted without generated
                    // barcodes.
                    try
                    {
                        param = new Dictionary<string, object>();
                        param["Formatid"] = FormatId;////普通商品根据条码规则来判断 
                        param["PtypeID"] = dttypeid.Rows[0][0].ToString();
                        param["cspz"] = "0";
                        param["Barcode"] = modelP.Barcode;////普通商品
                        param["ColorIdList"] = modelP.ColorIdList.ToString() == "" ? "1" : modelP.ColorIdList.ToString();
                        param["SizeIdList"] = modelP.SizeIdList == "" ? "1" : modelP.SizeIdList.ToString();
                        param["AttributeId1"] = "0";
                        param["AttributeId2"] = "0";
                        param["AttributeId3"] = "0";
                        param["AttributeId4"] = "0";
                        param["AttributeId5"] = "0";
                        param["AttributeId6"] = "0";
                        param["AttributeId7"] = "0";
                        param["AttributeId8"] = "0";
                        param["AttributeId9"] = "0";
                        param["AttributeId10"] = "0";
                        param["AttributeId11"] = "0";
                        param["AttributeId12"] = "0";
                        param["AttributeId13"] = "0";
                        param["AttributeId14"] = "0";
                        param["AttributeId15"] = "0";
                        param["AttributeId16"] = "0";
                        param["Btypeid"] = "";
                        param["mode"] = "";
                        param["AttributeFlagId"] = "0";

                        DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", param);
                    }
                    catch
                    {

                    }
                }
                #endregion


                #region 保存商品颜色


                try
                {
                    // ColorIdList is never blank here because of the normalization above. Each ID
                    // gets its own INSERT. An exception ends the loop: rows already inserted stay,
                    // and later IDs are skipped. Entries are not trimmed, so "3, 5" stores " 5". A
                    // repeated ID is inserted twice unless the table rejects the second row.
                    if (modelP.ColorIdList.Trim().Length > 0)
                    {
                        // A list without a comma would split into one element anyway, so both
                        // branches issue the same INSERT.
                        if (modelP.ColorIdList.Contains(","))
                        {
                            string[] color = modelP.ColorIdList.Split(',');

                            for (int i = 0; i < color.Length; i++)
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(color[i].ToString()) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(modelP.ColorIdList) + "', '0' ) ");

                        }
                    }
                }
                catch
                {
                }
                #endregion

                #region 保存商品尺码


                try
                {
                    // Sizes follow the same rules as colors. The list is never blank, each ID is a
                    // separate INSERT, entries are not trimmed, and an exception stops the
                    // remaining IDs.
                    if (modelP.SizeIdList.Trim().Length > 0)
                    {
                        if (modelP.SizeIdList.Contains(","))
                        {
                            string[] size = modelP.SizeIdList.Split(',');

                            for (int i = 0; i < size.Length; i++)
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(size[i].ToString()) + "', '0' ) ");

                            }
                        }
                        else
                        {
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(modelP.SizeIdList) + "', '0' ) ");

                        }
                    }
                }
                catch
                {
                }


                #endregion

                #region 重置数据库标识
                try
                {
                    // An aggregate without GROUP BY always returns exactly one row, so the count
                    // check always passes. When Ptype has no UpdateTag values, the cell is DBNull
                    // and reaches xw_GetBasicData as "". Errors in this whole step are swallowed.
                    string upd = "  SELECT  MAX(UpdateTag) UpdateTag FROM Ptype  ";
                    DataTable updTag = DBManager.SQLDBManger.getDbHelper(DbName).Query(upd).Tables[0];
                    if (updTag.Rows.Count > 0)
                    {
                        param = new Dictionary<string, object>();
                        param["cMode"] = "P";

                        param["nUpdateTag"] = updTag.Rows[0]["UpdateTag"].ToString();

                        bool boolpp = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("xw_GetBasicData", param);
                    }

                }
                catch
                {

                }
                #endregion

                #region 商品吊牌价格

                // The product's existing prices are deleted before the writes below. Putting the
                // delete after them would remove the new prices. This block has no try, so an
                // exception here propagates to the caller. The product, colors and sizes written
                // above stay in place.
                param = new Dictionary<string, object>();
                param["ptypeid"] = dttypeid.Rows[0][0].ToString();
                bool boolppp = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", param);

                // Each non-empty input writes one price type. RetailPrice goes to LSSJ1,
                // SalePrice1 to SalePrice6 go to YSSJ1 to YSSJ6, and BuyPrice1 and BuyPrice2 go to
                // YSCGJ1 and YSCGJ2. An empty input writes nothing, so after the delete above that
                // type gets no new row.
                if (modelP.RetailPrice != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "LSSJ1";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.RetailPrice;

                    bool boolp1 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.SalePrice1 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSSJ1";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.SalePrice1;

                    bool boolp2 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.SalePrice2 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSSJ2";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.SalePrice2;

                    bool boolp3 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.SalePrice3 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSSJ3";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.SalePrice3;

                    bool boolp4 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.SalePrice4 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSSJ4";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.SalePrice4;

                    bool boolp5 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.SalePrice5 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSSJ5";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.SalePrice5;

                    bool boolp6 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.SalePrice6 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSSJ6";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.SalePrice6;

                    bool boolp7 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.BuyPrice1 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSCGJ1";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.BuyPrice1;

                    bool boolp8 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }
                if (modelP.BuyPrice2 != "")
                {
                    param = new Dictionary<string, object>();
                    param["priceTypeid"] = "YSCGJ2";
                    param["Ptypeid"] = dttypeid.Rows[0][0].ToString();
                    param["price"] = modelP.BuyPrice2;

                    bool boolp9 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param);
                }

                #endregion



                #region 查询商品图片信息

                // Img holds base64 image data. Invalid base64 makes both blocks below fail. Valid
                // base64 that is not an image skips the file and the Belrator_PtypeImage write,
                // but the raw bytes still reach PTypeGraph in the second block.
                if (modelP.Img != "")
                {
                    #region add存放图片地址

                    try
                    {
                        byte[] imgbyte = Convert.FromBase64String(modelP.Img);
                        MemoryStream ms = new MemoryStream(imgbyte);
                        System.Drawing.Bitmap bmpTemp = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(ms);

                        // The folder under the application root is created on demand, so the first
                        // image of a fresh install does not fail on a missing directory.
                        string SavePath = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                        if (!Directory.Exists(SavePath))
                        {
                            Directory.CreateDirectory(SavePath);
                        }
                        // Backslashes become slashes, and Path.GetFileName keeps only the part
                        // after the last slash. Example: FullName "A/B" with UserCode "01" gives
                        // "B01.jpg".
                        string imgName = Path.GetFileName((modelP.FullName + modelP.UserCode + ".jpg").Replace('\\', '/'));
                        string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + imgName;//图片绝对路径  
                        string sqlimg = "UserData/ptype/" + imgName;//图片相对路径

                        // Image.Save without a format argument writes the decoded image's own
                        // format, so the .jpg extension does not force JPEG encoding. MapPath
                        // needs HttpContext.Current, so outside a request this throws and the
                        // whole block is skipped.
                        bmpTemp.Save(HttpContext.Current.Server.MapPath(sqlimg));
                        bmpTemp.Dispose();
                        // The saved file is read back and those bytes are stored in
                        // Belrator_PtypeImage, not the incoming base64 data. That is why the file
                        // has to be written first.
                        FileStream fs = new FileStream(path, FileMode.Open);
                        byte[] img = new byte[fs.Length];
                        BinaryReader br = new BinaryReader(fs);
                        img = br.ReadBytes(Convert.ToInt32(fs.Length));
                        fs.Close();

                        try
                        {
                            // Slot NubCount 1 works as an upsert: update when a row exists, insert
                            // otherwise. The insert names no columns, so it depends on the table's
                            // column order: typeid, 1, image, current time.
                            string sql = "select * from Belrator_PtypeImage where ptypeid_='" + dttypeid.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            DataTable dtbb = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                            if (dtbb.Rows.Count > 0)
                            {
                                sql = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dttypeid.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                            }
                            else
                                sql = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dttypeid.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                            DBManager.SQLDBManger.getDbHelper(DbName).Write(sql, img);
                        }
                        catch
                        {
                        }


                    }
                    catch (Exception ex)
                    {
                    }
                    #endregion

                    #region add存放商品图片

                    try
                    {
                        // PTypeGraph gets the raw decoded bytes, not the file read back above. The
                        // row is inserted with only PTypeID and then filled by an UPDATE. That
                        // UPDATE sets Graph on every PTypeGraph row for this product.
                        byte[] img = Convert.FromBase64String(modelP.Img);
                        SqlParameter[] parameters ={
                           new SqlParameter("@image",img)
                              };
                        sqltypeid = "insert into PTypeGraph (PTypeID)  values ('" + dttypeid.Rows[0][0].ToString() + "') ";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sqltypeid);
                        sqltypeid = " update    PTypeGraph  set PTypeID='" + dttypeid.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dttypeid.Rows[0][0].ToString() + "'";
                        DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sqltypeid.ToString(), parameters);
                    }
                    catch
                    {
                    }
                    #endregion


                }

                #endregion

                // On this path the caller receives the typeid of the inserted product.
                str = dttypeid.Rows[0][0].ToString();

                return str;

            }
            else
            {
                str = dttypeid.Rows[0][0].ToString();
                return str;
            }



        }

        /// <summary>
        /// 修改商品 
        /// </summary>
        /// <returns></returns>
        public override string UpdatePtypeFZ(string DbName, string BelratorValue)
        {
            // Updates a product from JSON. It returns "商品编号重复!" when another product has the
            // UserCode, and "商品条码重复!" when another has the non-empty Barcode. It returns "FAI" on
            // failure and "SUC" otherwise. Writes go out one by one and no transaction is opened
            // here.
            string str = "";

            Dictionary<string, object> param = new Dictionary<string, object>();

            DataTable dt = new DataTable();

            Model.JsonClass.UpdatePFZ modelP = (Model.JsonClass.UpdatePFZ)Newtonsoft.Json.JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdatePFZ));
            Dictionary<string, object> param2 = new Dictionary<string, object>();

            // Exceptions that no inner block catches land in the outer catch and yield "FAI". Null
            // text fields, such as the lists or Barcode, end up there.
            try
            {
                #region 判断编码 


                // TypeID != PTypeID_ leaves out the product being edited, so keeping its own code
                // is not a conflict.
                string usercodestr = " SELECT * FROM ptype WHERE UserCode='" + EscapeSql(modelP.UserCode) + "' and TypeID!='" + EscapeSql(modelP.PTypeID_) + "' ";
                DataTable dtusercode = DBManager.SQLDBManger.getDbHelper(DbName).Query(usercodestr).Tables[0];
                if (dtusercode.Rows.Count > 0)
                {
                    return "商品编号重复!";

                }
                string Issuedate = "";
                string StopDate = "";
                // IssueDate and StopDate are read from the stored row and passed back unchanged to
                // FzUpdateP, so an update never moves them. When PTypeID_ matches no row, both
                // stay "".
                string getStopDate = " SELECT * FROM ptype WHERE TypeID='" + EscapeSql(modelP.PTypeID_) + "' ";
                dtusercode = DBManager.SQLDBManger.getDbHelper(DbName).Query(getStopDate).Tables[0];
                if (dtusercode.Rows.Count > 0)
                {
                    Issuedate = dtusercode.Rows[0]["IssueDate"].ToString();
                    StopDate = dtusercode.Rows[0]["StopDate"].ToString();
                }

                // The query always runs, but a match only counts when Barcode is non-empty. So
                // products without a barcode never conflict with each other.
                string strsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSql(modelP.Barcode) + "' and TypeID!='" + EscapeSql(modelP.PTypeID_) + "'  ";


                DataTable dttemp = DBManager.SQLDBManger.getDbHelper(DbName).Query(strsql).Tables[0];
                if (modelP.Barcode.ToString() != "" && int.Parse(dttemp.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";//条码重复
                }

                #endregion


                #region 更新编号 

                // These direct UPDATEs run before FzUpdateP, and only for non-empty values, so a
                // blank input keeps the stored code, name or barcode. They stay applied if a later
                // step fails or returns "FAI".
                if (modelP.UserCode.ToString() != "")
                {
                    string sql = " UPDATE ptype SET UserCode='" + EscapeSql(modelP.UserCode) + "'   WHERE TypeID='" + EscapeSql(modelP.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                if (modelP.FullName.ToString() != "")
                {
                    string sql = " UPDATE ptype SET FullName='" + EscapeSql(modelP.FullName) + "'   WHERE TypeID='" + EscapeSql(modelP.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                if (modelP.Barcode.ToString() != "")
                {
                    string sql = " UPDATE ptype SET BarCode='" + EscapeSql(modelP.Barcode) + "'   WHERE TypeID='" + EscapeSql(modelP.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }

                // XW_GetUpdateTag with BaseType "Ptype" supplies the tag written to this product's
                // UpdateTag. When the procedure returns no row, Rows[0] throws, and the catch
                // below handles it.
                try
                {
                    param = new Dictionary<string, object>();


                    param["BaseType"] = "Ptype";
                    param["UpdateTag"] = "";


                    DataTable tt = new DataTable();
                    tt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", tt, param).Copy();

                    string sql = "   UPDATE ptype SET UpdateTag='" + tt.Rows[0][0].ToString() + "' WHERE TypeId='" + EscapeSql(modelP.PTypeID_) + "';  ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);

                }
                catch
                {
                    // The remaining steps still run. The final check turns str into "SUC" unless
                    // it holds "FAI" at that point. So this marker reports the failure only as
                    // long as str is not reassigned in between.
                    str = "FAI";
                }

                #endregion


                #region 获取条码规则
                string FormatId = "";


                // Here BarPlan is matched directly against the PlanDetail text. InsertPtype
                // instead maps the codes "1" to "3" to texts. FormatId falls back to "1" when no
                // row matches or the PlanId is blank.
                DataTable dtBarPlan = DBManager.SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + EscapeSql(modelP.BarPlan) + "'").Tables[0];
                if (dtBarPlan.Rows.Count > 0)
                {
                    if (dtBarPlan.Rows[0][0].ToString() != "")
                    {
                        FormatId = dtBarPlan.Rows[0][0].ToString();
                    }
                    else
                    {
                        FormatId = "1";

                    }
                }
                else
                {
                    FormatId = "1";

                }


                string ColorGroupId = "1";

                // Length on a null list throws here, before the normalization below, and the outer
                // catch then returns "FAI". ColorGroupId ends up "1" on every branch.
                if (modelP.ColorIdList.Length == 0)
                {
                    if (modelP.SizeIdList.Length == 0)
                    {
                        ColorGroupId = "1";
                    }
                    else
                    {
                        ColorGroupId = "1";
                    }
                }
                else
                {
                    if (modelP.SizeIdList.Length == 0)
                    {
                        ColorGroupId = "1";

                    }
                    else
                    {
                        ColorGroupId = "1";
                    }
                }


                //编辑方式
                string cspz2 = "0";


                // Same normalization and cspz mapping as InsertPtype. Blank lists become "1" on
                // modelP itself. Then both "1" gives "3", colors "1" gives "2", sizes "1" gives
                // "1", and anything else gives "0".
                if (modelP.ColorIdList.ToString().Trim() == "")
                {
                    modelP.ColorIdList = "1";
                }
                if (modelP.SizeIdList.ToString().Trim() == "")
                {
                    modelP.SizeIdList = "1";
                }
                if (modelP.ColorIdList == "1")
                {
                    if (modelP.SizeIdList == "1")
                    {
                        cspz2 = "3";
                    }
                    else
                    {
                        cspz2 = "2";
                    }
                }
                else
                {
                    if (modelP.SizeIdList == "1")
                    {
                        cspz2 = "1";

                    }
                }
                #endregion



                try
                {
                    param2["typeId"] = modelP.PTypeID_;
                    param2["dbname"] = "PTYPE";
                    param2["FullName"] = modelP.FullName;
                    param2["Name"] = modelP.NamePy;
                    param2["UserCode"] = modelP.UserCode;
                    param2["Standard"] = modelP.Standard;
                    param2["Type"] = modelP.Type;
                    param2["Area"] = modelP.Area;
                    param2["Unit1"] = modelP.Unit1;
                    param2["Unit2"] = modelP.Unit2;
                    param2["UnitRate1"] = "1";//1
                    param2["UnitRate2"] = modelP.UnitRate2;
                    param2["preprice1"] = modelP.SalePrice1;
                    param2["preprice2"] = modelP.SalePrice2;
                    param2["preprice3"] = modelP.SalePrice3;
                    param2["preprice4"] = modelP.SalePrice4;
                    param2["retailprice"] = modelP.RetailPrice == "" ? "0" : modelP.RetailPrice;
                    param2["minprice"] = modelP.LowSalePrice == "" ? "0" : modelP.LowSalePrice;
                    param2["LifeMonth"] = 1;//1
                    param2["LifeDay"] = 1;//1
                    param2["CostMode"] = 0;//0
                    param2["Comment"] = modelP.Comment;
                    param2["namepy"] = modelP.NamePy;
                    param2["Barcode"] = modelP.Barcode;
                    param2["sizegroupid"] = modelP.Sizegroupid;
                    param2["colorgroupid"] = ColorGroupId;
                    param2["breakwarn"] = 0;//0
                    param2["cspz"] = cspz2;
                    param2["material"] = 0;
                    param2["season"] = 0;
                    param2["category"] = 0;
                    param2["year"] = 0;
                    param2["FORMATID"] = FormatId;
                    param2["trade"] = 1;
                    param2["stop"] = 0;
                    param2["discount"] = 0;
                    param2["discount1"] = 0;
                    param2["discount2"] = 0;
                    param2["discount3"] = 0;
                    param2["changechild"] = 0;
                    param2["StopDate"] = StopDate;
                    param2["ColorIdList"] = modelP.ColorIdList;
                    param2["SizeIdList"] = modelP.SizeIdList;
                    param2["iPa1"] = 0;//否
                    param2["iPa2"] = 0;//否
                    param2["iPa3"] = 0;//否
                    param2["iPa4"] = 0;//否
                    param2["IssueDate"] = Issuedate;


                    param2["Custom1"] = "";
                    param2["Custom2"] = "";
                    param2["Custom3"] = "";
                    param2["Custom4"] = "";
                    param2["Custom5"] = "";
                    param2["btypeid"] = modelP.BTypeID_;
                    param2["changerule"] = 3;//3

                    param2["singleunit"] = 0;
                    param2["BuyUnit"] = 1;
                    param2["SaleUnit"] = 1;
                    param2["PhUnit"] = 1;
                    param2["GoodsUnit"] = 1;
                    param2["AttributeId1"] = 0;
                    param2["AttributeId2"] = 0;
                    param2["AttributeId3"] = 0;
                    param2["AttributeId4"] = 0;
                    param2["AttributeId5"] = 0;
                    param2["AttributeId6"] = 0;
                    param2["AttributeId7"] = 0;
                    param2["AttributeId8"] = 0;
                    param2["AttributeId9"] = 0;
                    param2["AttributeId10"] = 0;
                    param2["AttributeId11"] = 0;
                    param2["AttributeId12"] = 0;
                    param2["AttributeId13"] = 0;
                    param2["AttributeId14"] = 0;
                    param2["AttributeId15"] = 0;
                    param2["AttributeId16"] = 0;
                    param2["IsDeleteUniq"] = 0;
                    param2["UseGoodNumber"] = 0;
                    param2["UseGoodValidDate"] = 0;
                    param2["AutoGoodNumber"] = 0;
                    param2["ValidDay"] = 0;
                    param2["OrderLength"] = 4;
                    param2["GoodsNumberRuleID"] = 0;
                    param2["IsChangeAttribute"] = 0;
                    param2["ChangeAttributeIdList"] = 0;

                    param2["IsChangeBar"] = 0;
                    param2["IsChangeBtype"] = 0;
                    param2["IsChangeBarcode"] = 0;
                    // IsChangeColor and IsChangeSize are the only change flags sent as 1. Every
                    // other IsChange flag is 0.
                    param2["IsChangeColor"] = 1;
                    param2["IsChangeSize"] = 1;
                    param2["IsChangePrice"] = 0;
                    param2["IsChangeCSPZ"] = 0;

                    param2["DUUnit"] = "";
                    param2["StockType"] = 0;

                    param2["AccountingCourses"] = "0000100001";


                    param2["operatorid"] = 0;
                    param2["brandid"] = 0;
                    param2["lengths"] = "";
                    param2["widths"] = "";
                    param2["heights"] = "";
                    param2["roughweight"] = "";
                    param2["netweight"] = "";
                    param2["volume"] = "";

                    param2["buyday"] = 0;
                    param2["computation"] = 1;
                    param2["integral2"] = 0;




                    // If FzUpdateP or the btypeid1 UPDATE fails, the method returns "FAI" at once,
                    // and the direct code, name and barcode updates above stay applied. btypeid1
                    // is written separately, after the procedure, from the same BTypeID_ that was
                    // sent as btypeid.
                    dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fznetUpdate("FzUpdateP", dt, param2).Copy();
                    string s = "update ptype set btypeid1='" + EscapeSql(modelP.BTypeID_) + "' where TypeID='" + EscapeSql(modelP.PTypeID_) + "'";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(s);

                }
                catch
                {
                    return "FAI";
                }



                //获取最新typeid
                string sqltypeid = "select typeid from ptype where usercode='" + EscapeSql(modelP.UserCode) + "' and fullname='" + EscapeSql(modelP.FullName) + "' ";

                DataTable dttypeid = DBManager.SQLDBManger.getDbHelper(DbName).Query(sqltypeid).Tables[0];
                if (dttypeid.Rows.Count == 1)
                {
                    #region 保存条码

                    string sqlbarcode3 = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dttypeid.Rows[0][0].ToString() + "' and TypeID!='" + EscapeSql(modelP.PTypeID_) + "'  ";
                    DataTable dtbarcode3 = DBManager.SQLDBManger.getDbHelper(DbName).Query(sqlbarcode3).Tables[0];
                    if (int.Parse(dtbarcode3.Rows[0][0].ToString()) > 0)
                    {
                        str = "BarCodeRepeat";//条码重复
                    }
                    else
                    {
                        try
                        {
                            param2 = new Dictionary<string, object>();
                            param2["Formatid"] = FormatId;
                            param2["PtypeID"] = dttypeid.Rows[0][0].ToString();
                            param2["cspz"] = "0";
                            param2["Barcode"] = modelP.Barcode;
                            param2["ColorIdList"] = modelP.ColorIdList.ToString() == "" ? "1" : modelP.ColorIdList.ToString();
                            param2["SizeIdList"] = modelP.SizeIdList == "" ? "1" : modelP.SizeIdList.ToString();
                            param2["AttributeId1"] = "0";
                            param2["AttributeId2"] = "0";
                            param2["AttributeId3"] = "0";
                            param2["AttributeId4"] = "0";
                            param2["AttributeId5"] = "0";
                            param2["AttributeId6"] = "0";
                            param2["AttributeId7"] = "0";
                            param2["AttributeId8"] = "0";
                            param2["AttributeId9"] = "0";
                            param2["AttributeId10"] = "0";
                            param2["AttributeId11"] = "0";
                            param2["AttributeId12"] = "0";
                            param2["AttributeId13"] = "0";
                            param2["AttributeId14"] = "0";
                            param2["AttributeId15"] = "0";
                            param2["AttributeId16"] = "0";
                            param2["Btypeid"] = "";
                            param2["mode"] = "";
                            param2["AttributeFlagId"] = "0";

                            DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", param2);
                        }
                        catch
                        {

                        }
                    }
                    #endregion
                    #region 保存商品颜色


                    try
                    {
                        if (modelP.ColorIdList.Trim().Length > 0)
                        {
                            if (modelP.ColorIdList.Contains(","))
                            {
                                string[] color = modelP.ColorIdList.Split(',');

                                for (int i = 0; i < color.Length; i++)
                                {
                                    // Deleting the same (PtypeId, ColorId) pair before inserting
                                    // keeps one row per pair when a list is sent again. Colors
                                    // missing from the list are not deleted, so leaving a color
                                    // out does not remove its row. Each statement runs separately,
                                    // and an exception ends the loop with the earlier IDs already
                                    // written.
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId='" + EscapeSql(modelP.PTypeID_) + "' and ColorId='" + EscapeSql(color[i].ToString()) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(color[i].ToString()) + "', '0' ) ");
                                }
                            }
                            else
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeColor where PtypeId='" + EscapeSql(modelP.PTypeID_) + "' and ColorId='" + EscapeSql(modelP.ColorIdList) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(modelP.ColorIdList) + "', '0' ) ");

                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    #region 保存商品尺码


                    try
                    {
                        if (modelP.SizeIdList.Trim().Length > 0)
                        {
                            if (modelP.SizeIdList.Contains(","))
                            {
                                string[] size = modelP.SizeIdList.Split(',');

                                for (int i = 0; i < size.Length; i++)
                                {
                                    // Sizes use the same delete-then-insert per pair. Sizes left
                                    // out of the list keep their rows.
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeSize where PtypeId='" + EscapeSql(modelP.PTypeID_) + "' and SizeId='" + EscapeSql(size[i].ToString()) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(size[i].ToString()) + "', '0' ) ");

                                }
                            }
                            else
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeSize where PtypeId='" + EscapeSql(modelP.PTypeID_) + "' and SizeId='" + EscapeSql(modelP.SizeIdList) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + EscapeSql(modelP.SizeIdList) + "', '0' ) ");

                            }
                        }
                    }
                    catch
                    {
                    }


                    #endregion

                    #region 重置数据库标识
                    try
                    {
                        // Same single-row aggregate as in InsertPtype. An empty column reaches
                        // xw_GetBasicData as "".
                        string upd = "  SELECT  MAX(UpdateTag) UpdateTag FROM Ptype  ";
                        DataTable updTag = DBManager.SQLDBManger.getDbHelper(DbName).Query(upd).Tables[0];
                        if (updTag.Rows.Count > 0)
                        {
                            param2 = new Dictionary<string, object>();
                            param2["cMode"] = "P";

                            param2["nUpdateTag"] = updTag.Rows[0]["UpdateTag"].ToString();

                            bool boolpp = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("xw_GetBasicData", param2);
                        }

                    }
                    catch
                    {

                    }
                    #endregion

                    #region 商品吊牌价格

                    // DeletePtypePrice is not called here, so a price type left empty keeps its
                    // stored value. The whole block shares one try, so one failed write skips
                    // every price type after it.
                    try
                    {

                        if (modelP.RetailPrice != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "LSSJ1";
                            // Prices are keyed by the incoming PTypeID_, while colors, sizes and
                            // images use the typeid found by the lookup above.
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.RetailPrice;

                            bool boolp1 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.SalePrice1 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSSJ1";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.SalePrice1;

                            bool boolp2 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.SalePrice2 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSSJ2";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.SalePrice2;

                            bool boolp3 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.SalePrice3 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSSJ3";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.SalePrice3;

                            bool boolp4 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.SalePrice4 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSSJ4";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.SalePrice4;

                            bool boolp5 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.SalePrice5 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSSJ5";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.SalePrice5;

                            bool boolp6 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.SalePrice6 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSSJ6";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.SalePrice6;

                            bool boolp7 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.BuyPrice1 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSCGJ1";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.BuyPrice1;

                            bool boolp8 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                        if (modelP.BuyPrice2 != "")
                        {
                            param2 = new Dictionary<string, object>();
                            param2["priceTypeid"] = "YSCGJ2";
                            param2["Ptypeid"] = modelP.PTypeID_;
                            param2["price"] = modelP.BuyPrice2;

                            bool boolp9 = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", param2);
                        }
                    }
                    catch
                    {

                    }



                    #endregion

                    #region 查询商品图片信息

                    if (modelP.Img != "")
                    {
                        #region add存放图片地址

                        try
                        {
                            byte[] imgbyte = Convert.FromBase64String(modelP.Img);
                            MemoryStream ms = new MemoryStream(imgbyte);
                            System.Drawing.Bitmap bmpTemp = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(ms);

                            string SavePath = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                            if (!Directory.Exists(SavePath))
                            {
                                Directory.CreateDirectory(SavePath);
                            }
                            // The same file name rule as in InsertPtype applies: only the part
                            // after the last slash is kept.
                            string imgName = Path.GetFileName((modelP.FullName + modelP.UserCode + ".jpg").Replace('\\', '/'));
                            string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + imgName;//图片绝对路径  
                            string sqlimg = "UserData/ptype/" + imgName;//图片相对路径

                            bmpTemp.Save(HttpContext.Current.Server.MapPath(sqlimg));
                            bmpTemp.Dispose();
                            FileStream fs = new FileStream(path, FileMode.Open);
                            byte[] img = new byte[fs.Length];
                            BinaryReader br = new BinaryReader(fs);
                            img = br.ReadBytes(Convert.ToInt32(fs.Length));
                            fs.Close();

                            try
                            {
                                // Same upsert on slot NubCount 1 as in InsertPtype, with the same
                                // column-order dependence for the insert.
                                string sql = "select * from Belrator_PtypeImage where ptypeid_='" + dttypeid.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                                DataTable dtbb = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                                if (dtbb.Rows.Count > 0)
                                {
                                    sql = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dttypeid.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                                }
                                else
                                    sql = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dttypeid.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                                DBManager.SQLDBManger.getDbHelper(DbName).Write(sql, img);
                            }
                            catch
                            {
                            }

                        }
                        catch (Exception ex)
                        {
                        }
                        #endregion

                        #region add存放商品图片

                        try
                        {
                            byte[] img = Convert.FromBase64String(modelP.Img);
                            SqlParameter[] parameters ={
                           new SqlParameter("@image",img)
                              };

                            // Only the def=1 row is updated. The affected-row count from
                            // ExecuteSql decides whether a new PTypeGraph row is inserted, this
                            // time with Graph in the same statement. Rows with other def values
                            // are left alone.
                            sqltypeid = " update    PTypeGraph  set PTypeID='" + dttypeid.Rows[0][0].ToString() + "',Graph=@image   WHERE  def=1 AND  PTypeID ='" + dttypeid.Rows[0][0].ToString() + "'";
                            if (DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sqltypeid.ToString(), parameters) < 1)
                            {
                                sqltypeid = "insert into PTypeGraph (PTypeID,Graph)  values ('" + dttypeid.Rows[0][0].ToString() + "',@image) ";
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sqltypeid, parameters);
                            }
                        }
                        catch
                        {
                        }
                        #endregion


                    }

                    #endregion
                }
            }
            catch
            {
                str = "FAI";
            }

            // Every value other than "FAI", including "BarCodeRepeat", is reported as "SUC".
            if (str != "FAI")
            {
                str = "SUC";
            }
            return str;
        }

        #region 单据分析
        /// <summary>
        /// 经营分析报表
        /// </summary>
        /// <param name="IsBusiness">Wooldraft普通进销存,Wooldraft零售,Woolorder订单</param>
        public override DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            // Builds one report query over bills. "Woolorder" reads the order tables; every other
            // IsBusiness value reads dlyndx with a draft filter chosen below. Id filters use LIKE
            // 'value%', so an empty value matches every non-null id and "001" also matches
            // "00123". STypeID_ must not be null here, and outside Woolorder neither may
            // IsBusiness or PTypeID_, because ToString or Trim is called on them.
            StringBuilder strBld = new StringBuilder();
            string strLBTime = "";
            string strSTypeID_ = "";
            ENum = "1";

            DataTable dt;
            // Exact match: "woolorder" or text with spaces around it takes the dlyndx branch.
            if (IsBusiness == "Woolorder")
            {
                string strBillType = "";
                if (!string.IsNullOrEmpty(BillType))
                {
                    strBillType = " and  a.vchtype='" + EscapeSql(BillType) + "' ";
                }

                //状态 
                string strZT = "";
                if (!string.IsNullOrEmpty(ZT))
                {
                    strZT = " and a.IsOver='" + EscapeSql(ZT) + "' ";
                }
                //交货日期 
                if (JHBeginDate != "" && JHEndDate != "")
                {
                    strZT = strZT + " and a.todate>='" + EscapeSql(JHBeginDate) + "' and a.todate<='" + EscapeSql(JHEndDate) + "'";
                }
                #region 切换门店
                // An empty STypeID_ becomes LIKE '%', which keeps every bill with a non-null
                // BranchID. A comma list becomes one parenthesized OR of prefix matches: "001,002"
                // gives And (a.BranchID like '001%' or a.BranchID like '002%' ). Entries are not
                // trimmed.
                if (STypeID_.ToString().Trim() == "")
                {
                    strSTypeID_ = "  And a.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
                }
                else
                {
                    string[] branchid = STypeID_.Split(',');
                    if (branchid.Length == 1)
                    {
                        strSTypeID_ = "  And a.BranchID like '" + EscapeSql(STypeID_) + "%'  ";
                    }
                    else
                    {
                        // The first entry opens the parenthesis and the last one closes it. With
                        // two entries there is no middle case.
                        for (int i = 0; i < branchid.Length; i++)
                        {
                            if (i == 0)
                            {
                                strSTypeID_ = strSTypeID_ + "  And (a.BranchID like '" + EscapeSql(branchid[i]) + "%'  ";
                            }
                            else if (i == branchid.Length - 1)
                            {
                                strSTypeID_ = strSTypeID_ + "  or a.BranchID like '" + EscapeSql(branchid[i]) + "%' ) ";
                            }
                            else
                            {
                                strSTypeID_ = strSTypeID_ + "  or a.BranchID like '" + EscapeSql(branchid[i]) + "%'  ";
                            }
                        }
                    }
                }
                #endregion

                string strDJTQ = "";
                string strWhere = "";
                // DJTQ "0" limits the report to bills whose InputNo equals ETypeID2_.
                if (DJTQ == "0")
                {
                    strDJTQ = " and a.InputNo='" + EscapeSql(ETypeID2_) + "' ";

                }
                string strBNum = "";
                string strKNum = "";
                if (BNum == "1")
                {
                    strBNum = "  ";
                }
                else
                {
                    strBNum = strBNum + "   left join Belrator_BRight wb on c.typeid=wb.RightID   and wb.Etypeid='" + EscapeSql(UserID) + "' ";
                }

                if (KNum == "1")
                {
                    strBNum += " left join Stock d on a.ktypeid=d.typeId ";
                }
                else
                {
                    // The extra condition on wb is added only when BNum is not "1". Only then does
                    // strBNum hold the Belrator_BRight join that defines the alias wb.
                    strBNum = strBNum + "  left join Stock d on a.ktypeid=d.typeId   left join Belrator_KRight k on d.typeid=k.RightID  " + (BNum == "1" ? "" : " and wb.Etypeid='" + EscapeSql(UserID) + "'") + " and k.Etypeid='" + EscapeSql(UserID) + "' ";
                }
                string strPTypeID_where = "";
                string strBTYPE = "";
                string strKTYPE = "";
                string strWhere_pro = "";
                // With a product filter, a bill qualifies only if one of its order lines has a
                // PtypeId starting with PTypeID_. The subquery repeats the date, id, number and
                // comment filters. It only looks at VchType 7 and 8, so bills of other types drop
                // out whenever PTypeID_ is set.
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    // UserID "00000" leaves out both rights joins in the product subquery.
                    if (UserID == "00000")
                    {
                        strBTYPE = "  ";
                        strKTYPE = "   ";
                    }
                    else
                    {
                        if (BNum == "1")
                        {
                            strBTYPE = "  ";
                        }
                        else
                        {
                            strBTYPE = "  left join Belrator_BRight wb on a.btypeid=wb.RightID    and wb.Etypeid='" + EscapeSql(UserID) + "' ";
                            if (KNum == "1")
                            {

                            }
                            else
                            {
                                strBTYPE = "  left join Belrator_BRight wb on a.btypeid=wb.RightID and wb.Etypeid='" + EscapeSql(UserID) + "'    left join Belrator_KRight k on a.ktypeid=k.RightID     and k.Etypeid='" + EscapeSql(UserID) + "'  ";
                            }
                        }
                        if (PNum == "1")
                        {
                            strKTYPE = "  ";
                        }
                        else
                        {
                            strKTYPE = " left join Belrator_pRight kk on b.PtypeId=kk.RightID     and kk.Etypeid='" + EscapeSql(UserID) + "' ";
                        }
                    }
                    strPTypeID_where = " and  a.vchcode in (   select a.Vchcode from BakDlyOrder b " + strKTYPE + ",DlyNdxOrder a   " + strWhere + strBTYPE + " where a.Vchcode=b.Vchcode and b.PtypeId like '" + EscapeSql(PTypeID_) + "%'   and  a.etypeid like '" + EscapeSql(ETypeID_) + "%'  and  a.Dtypeid like '" + EscapeSql(DTypeID_) + "%'  and  (a.VchType='8'  or  a.VchType='7' )  and a.Number like '%" + EscapeSql(BillCode) + "%' and a.btypeid like '" + EscapeSql(BTypeID_) + "%' and a.ktypeid like '" + EscapeSql(KTypeID_) + "%'    " + strBillType + " and a.comment like '" + EscapeSql(Comment) + "%'  and a.Date>='" + EscapeSql(BeginDate) + "' " + strLBTime + "  and a.Date<='" + EscapeSql(EndDate) + "'  " + strWhere_pro + "   group by a.Vchcode) ";

                }
                // CONVERT style 121 cut to 10 characters gives the date as yyyy-mm-dd text.
                strBld.Append("    select   a.todate, a.IsOver,a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) billdate ");

                strBld.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");


                strBld.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");

                strBld.Append("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strBld.Append("   a.comment as Summary,  ");
                // Both CASE branches give the same text: a decimal(20,8) rendered as varchar, so
                // 12.5 comes out as "12.50000000". The int cast in the test raises an overflow
                // error for totals outside the int range.
                strBld.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( b.Total ");
                strBld.Append("  as decimal(20,8)) as varchar(2000)) END as Total  ");
                // Each bill's Total is SUM(DiscountPrice*Qty) over its BakDlyOrder lines. The
                // derived table is inner-joined, so a bill without lines drops out.
                strBld.Append("  from (select b.Vchcode,SUM(b.DiscountPrice*b.Qty)as Total  FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                // Vchtype and employee g are inner-joined through the comma list. A bill whose
                // vchtype or InputNo has no match drops out.
                strBld.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + strWhere + " left join  btype c on  a.btypeid=c.typeId  left join Stock dd on  dd.typeid=a.ktypeId  " + strBNum + " left join employee f on  f.typeid=a.etypeid left join Department DE ");
                strBld.Append("    on a.Dtypeid=DE.TypeId  ");

                strBld.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                strBld.Append("  like '" + EscapeSql(BTypeID_) + "%'   " + strBillType + strLBTime + strKNum + strSTypeID_ + strDJTQ);
                strBld.Append(" and a.Date>='" + EscapeSql(BeginDate) + "' and a.Date<='" + EscapeSql(EndDate) + "'    and a.ktypeid like '" + EscapeSql(KTypeID_) + "%'  and a.etypeid like '" + EscapeSql(ETypeID_) + "%'  AND a.Dtypeid like '" + EscapeSql(DTypeID_) + "%'   " + strPTypeID_where);
                // Comment uses a prefix match here, but a contains match ('%...%') in the dlyndx
                // branch.
                strBld.Append("  and a.Number like '%" + EscapeSql(BillCode) + "%'   and a.comment like  '" + EscapeSql(Comment) + "%'   " + strZT);
            }
            else
            {
                string strDJTQ = "";
                string strKNUM = "";
                string strBNUM = "";
                string strWhere = "";
                string goods = "asaa";
                // Same branch rules as the order branch, except each prefix is tried against both
                // BranchID and BranchID2. So a bill counts for either of its branches. "001" gives
                // And ( a.BranchID like '001%' or a.BranchID2 like '001%' ).
                if (STypeID_.ToString().Trim() == "")
                {
                    strSTypeID_ = "  And ( a.BranchID like '" + EscapeSql(STypeID_) + "%' or a.BranchID2 like '" + EscapeSql(STypeID_) + "%' ) ";

                }
                else
                {
                    string[] branchid = STypeID_.Split(',');
                    if (branchid.Length == 1)
                    {
                        strSTypeID_ = "  And ( a.BranchID like '" + EscapeSql(STypeID_) + "%' or a.BranchID2 like '" + EscapeSql(STypeID_) + "%' )  ";

                    }
                    else
                    {
                        for (int i = 0; i < branchid.Length; i++)
                        {
                            if (i == 0)
                            {
                                strSTypeID_ = strSTypeID_ + "  And ( (a.BranchID like '" + EscapeSql(branchid[i]) + "%' or a.BranchID2 like '" + EscapeSql(branchid[i]) + "%' )  ";
                            }
                            else if (i == branchid.Length - 1)
                            {
                                strSTypeID_ = strSTypeID_ + "  or ( a.BranchID like '" + EscapeSql(branchid[i]) + "%'or a.BranchID2 like '" + EscapeSql(branchid[i]) + "%')  ) ";
                            }
                            else
                            {
                                strSTypeID_ = strSTypeID_ + "  or ( a.BranchID like '" + EscapeSql(branchid[i]) + "%' or a.BranchID2 like '" + EscapeSql(branchid[i]) + "%' )  ";
                            }
                        }
                    }

                }

                // goods is compared with a.draft. After Trim, "Woolprocess" gives "2" and
                // "Wooldraft" gives "1". Any other value puts a fixed placeholder literal into the
                // filter, which matches only a draft holding that exact text.
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    goods = "2";

                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    goods = "1";

                }
                else
                {
                    goods = "xxwwqqttyy";

                }

                if (DJTQ == "0")
                {
                    strDJTQ = " and a.InputNo='" + EscapeSql(ETypeID2_) + "' ";

                }

                if (BNum == "1")
                {

                    strBNUM = " ";
                    strKNUM = "";

                }
                else
                {
                    strBNUM = "  left join Belrator_BRight wb on b.typeid=wb.RightID  and wb.Etypeid='" + EscapeSql(UserID) + "' ";
                }





                if (PTypeID_.ToString() != "")
                {
                    if (UserID == "00000")
                    {
                        strKNUM = "   ";
                    }
                    else
                    {
                        if (BNum == "1")
                        {

                        }
                        else
                        {
                            strBNUM = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + EscapeSql(UserID) + "'  ";
                            if (KNum == "1")
                            {

                            }
                            else
                            {
                                strBNUM = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + EscapeSql(UserID) + "'  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + EscapeSql(UserID) + "'  ";
                            }
                        }


                        if (PNum == "1")
                        {
                            strKNUM = "  ";
                        }
                        else
                        {
                            strKNUM = " left join Belrator_pRight kk on bb.PtypeId=kk.RightID   and kk.Etypeid='" + EscapeSql(UserID) + "' ";
                        }
                    }
                }

                // The result has one row per bill. dlydataall is joined only so the product filter
                // can reach bb.ptypeid. DISTINCT folds the per-line duplicates back into one row,
                // because no bb column is selected.
                strBld = new StringBuilder();
                // rdate is NULL whenever retypeid is blank or NULL.
                strBld.AppendLine(" select '' KTypeName2,'' KTypeCode2,* from ( select distinct case when isnull(retypeid,'')='' then null else rdate end rdate,f.retypeid,bfc.ifmust,a.dlyvchcode,a.vchtype BillTypeID, ");
                strBld.AppendLine("case a.vchtype when 254 then '受托代销结算清单' else v.name end as BillType,a.vchcode BillNumberID,a.draft,a.date BillDate,a.number BillCode, ");
                strBld.AppendLine("a.InputNo, b.usercode BTypeCode,b.fullname BTypeName,a.redword,a.AcceptState,b.fullname UserName, ");
                // checkandaccept comes from the source dlyndx row with draft 2 and redold 'F'. It
                // is 0 when there is no such row.
                strBld.AppendLine("ISNULL((select checkandaccept from dlyndx where vchcode=a.dlyvchcode and draft=2 and redold='F'),0) checkandaccept, ");
                strBld.AppendLine(" d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName,   d.fullName KTypeName, ");
                strBld.AppendLine(" a.ktypeid,isnull(k2.fullname,'') as KType2Name,a.etypeid ,e.usercode ETypeCode,e.fullname ETypeName, a.xw_vsf1 as etypeid2,a.redold, ");
                strBld.AppendLine(" isnull(vc.cardno,'') as vctypeid,isnull(vc.HolderName,'') as HolderName, ");
                strBld.AppendLine(" vc.holderTel,vc.holderAdd, ");
                // Qty keeps its sign for vchtype 12, 100, 213, 230 and 254 and is shown positive
                // otherwise. Total also keeps its sign for 57, 4 and 66, and vchtype 125 always
                // shows Total 0.
                strBld.AppendLine(" CASE WHEN a.vchtype in (12,100,213,230,254) THEN a.Qty ELSE ABS(a.Qty) END AS Qty, ");
                // The shown BranchID is BranchId2 for vchtype 225, 235, 226, 236, 222 and 234, and
                // BranchId for the rest.
                strBld.AppendLine(" CASE WHEN a.vchtype in (225,235,226,236,222,234) THEN a.BranchId2 ELSE a.BranchId END as BranchID,a.BtypeId,a.summary comment,a.comment summary, ");
                strBld.AppendLine("case WHEN a.vchtype in (12,100,213,57,230,4,66,254) THEN a.Total ");
                strBld.AppendLine("when a.vchtype=125 then 0 ");
                strBld.AppendLine("else ABS(a.Total)  ");
                strBld.AppendLine("end as Total,a.PrintNum,AccountTime,e.fullname as inputname , e1.fullname as inputname1,a.linktel,a.linkman,a.address,  ");
                strBld.AppendLine(" a.vipcardid,a.ifcheck, '' AS auditFlag ,0 yftotal,0.00 alltotal ,f.petypeid from dlyndx a   ");
                strBld.AppendLine(" LEFT JOIN dlydataall bb on a.vchcode=bb.vchcode   ");
                strBld.AppendLine(" LEFT JOIN  Btype b ON a.BtypeId=b.TypeId " + strBNUM);
                strBld.AppendLine(" LEFT JOIN Stock d on a.ktypeid=d.typeId  " + strKNUM);
                strBld.AppendLine(" LEFT JOIN Department DE on a.Dtypeid=DE.typeId  ");
                strBld.AppendLine("LEFT JOIN vchtype v on a.vchtype=v.vchtype   ");
                strBld.AppendLine(" LEFT JOIN vipcards vc on a.vipcardid=vc.cardid   left join Stock k2 on a.KTypeId2=k2.TypeId   left join employee e on a.EtypeId=e.TypeId  ");
                strBld.AppendLine(" LEFT JOIN employee e1 on a.inputno1=e1.TypeId   left join dbo.DlyNdxB f ON a.Vchcode = f.Vchcode    ");
                // BillFlowConfig is matched on a branch key. For vchtype 224, 232, 235 and 236 the
                // key is BranchId. Otherwise it is BranchId2, or BranchId when BranchId2 is blank
                // or NULL. A key starting with '00001' collapses to '00001', so branch
                // "0000100002" uses the config for "00001". Only ifmust=1 rows join; with no
                // match, ifmust is NULL.
                strBld.AppendLine("LEFT JOIN BillFlowConfig bfc ON bfc.Vchtype=a.VchType AND bfc.ifmust=1 AND bfc.Branchid ");
                strBld.AppendLine("=(CASE WHEN LEFT( ");
                strBld.AppendLine("(CASE WHEN a.vchtype in (224,232,235,236) THEN a.BranchId ELSE  ");
                strBld.AppendLine("(CASE WHEN BranchId2='' OR ISNULL(BranchId2,'')='' THEN a.BranchId ELSE a.BranchId2 END)  END),5)='00001' THEN '00001' ELSE  ");
                strBld.AppendLine("(CASE WHEN a.vchtype in (224,232,235,236) THEN a.BranchId ELSE  ");
                strBld.AppendLine("(CASE WHEN BranchId2='' OR ISNULL(BranchId2,'')='' THEN a.BranchId ELSE a.BranchId2 END)  END) ");
                strBld.AppendLine(" END) ");
                // BETWEEN includes both ends and compares a.date with the strings as given.
                strBld.AppendLine("where 1=1  and a.date BETWEEN '" + EscapeSql(BeginDate) + "' AND '" + EscapeSql(EndDate) + "'  ");
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    strBld.AppendLine(" and bb.ptypeid like '" + EscapeSql(PTypeID_) + "%'  ");
                }

                if (!string.IsNullOrEmpty(BillType))
                {
                    strBld.AppendLine("  and  a.vchtype='" + EscapeSql(BillType) + "'");
                }

                strBld.AppendLine("and a.number like '%" + EscapeSql(BillCode) + "%' and a.Comment like '%" + EscapeSql(Comment) + "%' ");
                strBld.AppendLine("  and a.btypeid like '" + EscapeSql(BTypeID_) + "%'  and a.etypeid like '" + EscapeSql(ETypeID_) + "%' and a.ktypeid like '" + EscapeSql(KTypeID_) + "%'   " + strWhere + strWhere + strSTypeID_ + strDJTQ);

                // Vchtype 232 and 234 are always excluded. The derived table is then ordered by
                // accounttime.
                strBld.AppendLine(" and a.vchtype <> 232 and a.vchtype <> 234  and a.draft='" + goods + "' ) temp ");
                strBld.AppendLine(" ORDER BY temp.accounttime ");
            }
            dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(strBld.ToString()).Tables[0];
            return dt;
        }

        /// <summary>
        /// 查询单据类型名称 
        /// </summary>
        ///  <param name="BillTypeID">单据类型</param>
        ///  <param name="BillNumberID">单据编号</param>
        public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            // Returns the header of the bill or bills in BillNumberID. For Wooldraft and Woolorder
            // the id may be a comma list fed to ToSqlInList. The BillID column and the account
            // lookup still use the whole string as a single value. Woolprocess filters on one
            // vchcode. Other IsBusiness values send a blank command.
            StringBuilder strBld = new StringBuilder();
            string Sort = "";
            // SumQty and SumTotal are built as varchar, so the sort casts them back to DECIMAL.
            // Sorting the text would put "9" after "10". A SortID outside 1 to 4, or a null one,
            // leaves the rows unordered.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    Sort = " order by cast(SumQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    Sort = " order by cast(SumQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    Sort = " order by cast(SumTotal as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Sort = " order by cast(SumTotal as DECIMAL(20,8)) asc  ";
                }
            }
            // billcode names the table holding account lines for the bill type and is spliced into
            // the SQL as a table name. Only the fixed literals below ever reach it. Types not
            // listed keep "", and the account query is skipped. billc keeps UsedType 1 or 2,
            // narrowed to '2' for type 36.
            string billcode = string.Empty;
            string billc = "  (UsedType=1 Or UsedType=2) and ";
            if (BillTypeID == "11")
            {
                billcode = "SalebillA";
            }
            else if (BillTypeID == "12" || BillTypeID == "100")
            {
                billcode = "RetailBillA";
            }
            else if (BillTypeID == "7")  //采购单 
            {
                billcode = "BuyBillA";
            }
            else if (BillTypeID == "8")  //采购退货单
            {
                billcode = "SalebillA";
            }
            else if (BillTypeID == "34") //采购入库单
            {
                billcode = "BuyBillA";
            }
            else if (BillTypeID == "6")  //采购退出入库单
            {
                billcode = "BuyBillA";
            }
            else if (BillTypeID == "45")  //零售销售单
            {
                billcode = "SaleBillA";
            }
            else if (BillTypeID == "222")  //配货
            {
                billcode = "SendBillA";
            }
            else if (BillTypeID == "24")  //零售销售出库单
            {
                billcode = "SaleBillA";
            }
            else if (BillTypeID == "17")  //库存调拨单
            {
                billcode = "StockBillA";
            }
            else if (BillTypeID == "4" || BillTypeID == "66")  //费用单
            {
                billcode = "MoneyBillA";
            }
            else if (BillTypeID == "226")
            {
                billcode = "SendBillData";
            }
            else if (BillTypeID == "36")
            {
                billcode = "MoneyBillA";
                billc = " a.UsedType='2' and ";
            }
            // Zero totals and the listed account ids are left out of the summary. Total is taken
            // as ABS, so the sign is lost.
            string billstr = string.Format("select DISTINCT a.AtypeId,ABS(Cast(a.Total as decimal(20,8))) Total,b.fullname from {0} a,atype b where   a.BranchId=b.BranchID AND a.atypeid=b.typeid and vchcode='{1}'  AND  {2} AtypeId<>'0000100001' AND a.Total<>'0'  AND AtypeId<>'0000300001' AND AtypeId<>'0000100005' AND AtypeId<>'0000400001' and AtypeId<>'0000200001'  AND AtypeId<>'000030000200004'  ", billcode, EscapeSql(BillNumberID), billc);
            DataTable atytable = new DataTable();
            if (billcode != "")
            {
                atytable = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(billstr, atytable);
            }
            string AtypeId_ = string.Empty;
            string Total = string.Empty;
            string fullName = string.Empty;
            // Builds three parallel lists, each ending in a comma. Two rows give "A1,A2," in
            // PayMoneyAccount, with the matching totals and names at the same positions. They are
            // embedded as literals in every header query below.
            if (atytable.Rows.Count > 0)
            {
                for (int i = 0; i < atytable.Rows.Count; i++)
                {
                    AtypeId_ = AtypeId_ + atytable.Rows[i]["AtypeId"].ToString() + ",";
                    Total = Total + atytable.Rows[i]["Total"].ToString() + ",";
                    fullName = fullName + atytable.Rows[i]["fullname"].ToString() + ",";
                }
            }

            switch (IsBusiness)
            {
                //wooldraft,零售,零售调整表
                case "Wooldraft":
                    // For 17 and 24 the stock joins are swapped: kTypeID2_ and KTypeName2 come
                    // from ktypeid, and kTypeID_ and KTypeName come from ktypeid2. Only draft '1'
                    // bills with RedWord 'F' are returned.
                    if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        strBld.Append(" select  '" + EscapeSql(BillNumberID) + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + AtypeId_ + "' PayMoneyAccount,'" + Total + "' atyeptotal,'" + fullName + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                        strBld.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        strBld.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        // SumTotal is Preferential plus Total, FreeTotal is Preferential alone,
                        // and BillTotal is Total. Total 90 with Preferential 10 gives SumTotal
                        // 100.
                        strBld.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        strBld.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        strBld.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        strBld.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        strBld.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        strBld.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        strBld.Append(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        strBld.Append(" left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        // BillTypeID must be one of the types mapped above for this FROM to name a
                        // table.
                        strBld.Append("  left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  " + billcode + " where  ");
                        strBld.Append("  UsedType='2')gg  ");
                        strBld.Append(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk     ");
                        strBld.Append("  on kk.Vchcode=a.Vchcode ");
                        strBld.Append(" where a.vchcode in (" + ToSqlInList(BillNumberID) + ")   and draft ='1' and RedWord='F'    and VchType='" + EscapeSql(BillTypeID) + "'  " + Sort);
                    }

                    else
                    {
                        strBld.Append(" select   '" + EscapeSql(BillNumberID) + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + AtypeId_ + "' PayMoneyAccount,'" + Total + "' atyeptotal,'" + fullName + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                        strBld.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        strBld.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        strBld.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        strBld.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        strBld.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        strBld.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        strBld.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        strBld.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        strBld.Append(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        strBld.Append(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strBld.Append("  left join  (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  " + billcode + " where  ");
                        strBld.Append("  UsedType='2')gg  ");

                        strBld.Append(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk     ");
                        strBld.Append("  on kk.Vchcode=a.Vchcode ");
                        strBld.Append(" where a.vchcode in (" + ToSqlInList(BillNumberID) + ")  and draft ='1' and RedWord='F'    and VchType='" + EscapeSql(BillTypeID) + "'  " + Sort);
                    }
                    break;

                case "Woolprocess":
                    // Woolprocess reads draft '2' and a single vchcode. For 17 and 24, kTypeID_
                    // and KTypeName come from ktypeid2, and kTypeID2_ and KTypeName2 come from
                    // ktypeid. Other types take kTypeID_ from ktypeid and return no KTypeName2.
                    if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        strBld.Append(" select  '" + EscapeSql(BillNumberID) + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID_,d2.FullName KTypeName ,'" + AtypeId_ + "' PayMoneyAccount,'" + Total + "' atyeptotal,'" + fullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                        strBld.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        strBld.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        strBld.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        strBld.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        strBld.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        strBld.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        strBld.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        strBld.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        strBld.Append(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        strBld.Append(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strBld.Append(" where a.vchcode='" + EscapeSql(BillNumberID) + "'  and draft ='2' and RedWord='F'    and VchType='" + EscapeSql(BillTypeID) + "'  " + Sort);
                    }

                    else
                    {
                        strBld.Append(" select  '" + EscapeSql(BillNumberID) + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_, '" + AtypeId_ + "' PayMoneyAccount,'" + Total + "' atyeptotal,'" + fullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                        strBld.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        strBld.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        strBld.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        strBld.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        strBld.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        strBld.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        strBld.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        strBld.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        strBld.Append(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        strBld.Append(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        strBld.Append(" where a.vchcode='" + EscapeSql(BillNumberID) + "'  and draft ='2' and RedWord='F'    and VchType='" + EscapeSql(BillTypeID) + "'  " + Sort);

                    }
                    break;
                //订单
                case "Woolorder":
                    strBld.Append("    select  a.VchType BillTypeID,'" + AtypeId_ + "' PayMoneyAccount,'" + Total + "' atyeptotal,'" + fullName + "' FullName,a.todate, a.BranchId STypeID,branch.FullName STypeName,a.Vchcode BillID,a.VchType BillType,a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_, e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    // For vchtype 211 the two stock columns are swapped: kTypeID_ takes KtypeId2
                    // and kTypeID2_ takes KtypeId.
                    strBld.Append("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    strBld.Append("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    strBld.Append(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    strBld.Append(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                    // PayMoneyAccount1 is the first UsedType '2' account line, ordered by
                    // dlyorder.
                    strBld.Append(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + EscapeSql(BillTypeID) + "' and c.atypeid=ac.typeid and c.usedtype='2' order by c.dlyorder ) as PayMoneyAccount1, ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");

                    strBld.Append("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                    strBld.Append("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                    // h.YouHui is -SUM(qty*(1-Discount)) over the lines with ATypeid '0000100001'.
                    // So 10 units at Discount 0.9 give -1, shown as FreeTotal 1. BillTotal is
                    // abs(Total) minus abs(YouHui), so 100 and 1 give 99. A bill without such
                    // lines has no h row, and its FreeTotal and BillTotal come out NULL.
                    strBld.Append("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                    strBld.Append("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                    strBld.Append("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");
                    strBld.Append("  from DlyNdxOrder a   left join Branch on Branch.BranchID=a.BranchId  ");
                    strBld.Append("  left join Department e on a.Dtypeid=e.typeid     ");
                    strBld.Append("  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");
                    strBld.Append("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                    strBld.Append("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId left join  ");

                    strBld.Append("   (select Vchcode,SUM(Qty) AS qty, SUM(Total) AS Total FROM     ");
                    strBld.Append("  BakDlyOrder     ");
                    // g sums Qty and Total per order. SumQty and SumTotal show their absolute
                    // values.
                    strBld.Append("   where Vchcode in(" + ToSqlInList(BillNumberID) + ") GROUP BY Vchcode) g ON g.Vchcode=a.Vchcode LEFT JOIN    ");
                    strBld.Append("  (select Vchcode,-SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + ToSqlInList(BillNumberID) + ") GROUP BY Vchcode) h ON  h.Vchcode=a.Vchcode  ");
                    strBld.Append("  left join (select Vchcode,SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                    strBld.Append("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + ToSqlInList(BillNumberID) + ") GROUP BY Vchcode ) i  ON i.Vchcode=a.Vchcode   ");
                    strBld.Append("  where       ");
                    strBld.Append("  a.vchcode in(" + ToSqlInList(BillNumberID) + ")  and vchtype='" + EscapeSql(BillTypeID) + "'   " + Sort);
                    break;


                default:
                    strBld.Append(" ");
                    break;
            }
            DataTable dt = new DataTable();
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strBld.ToString(), dt);
            return dt;

        }

        /// <summary>
        /// 查询单据商品清单 
        /// </summary>
        /// <param name="BillTypeID">单据类型</param>
        /// <param name="BillNumberID">单据编号</param>
        public override DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            // Returns the lines of the given bills. Wooldraft and Woolorder mostly take
            // BillNumberID as a comma list. Woolprocess filters on a single vchcode except for
            // types 36 and 66 and the final branch. Other IsBusiness values send a blank command.
            StringBuilder strBld = new StringBuilder();
            DataTable dt = new DataTable();
            string Sort = "  ";
            // Every sort string refers to alias e. Branches whose query has no e alias rewrite
            // "abs(e." to "abs(a." or "abs(bdtil." before appending it. A null SortID, or a value
            // outside 1 to 6, leaves the list unordered.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    Sort = " order by abs(e.Qty) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    Sort = " order by abs(e.Qty) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    Sort = " order by abs(e.total) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Sort = " order by abs(e.total) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    Sort = " order by abs(a.Price) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    Sort = " order by abs(a.Price) asc  ";
                }
                else
                {
                    Sort = "  ";
                }
            }
            switch (IsBusiness)
            {
                case "Wooldraft"://wooldraft
                    if (BillTypeID == "218")
                    {
                        // DlyOrder loses its first digit: 10023 becomes "0023" and then 23. The
                        // final Wooldraft branch drops two digits, so 110023 also becomes 23.
                        strBld.Append("  select CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),2,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType, b.TypeID PTypeId, b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strBld.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        // Discount is divided by 100 here. For a decimal column, 85 shows as 0.85.
                        // With Price 200, DiscountPrice is 170, and for Qty 3 DiscountTotal is
                        // 510. The Woolorder branch uses Discount as stored.
                        strBld.Append("  Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strBld.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" BakDly   ");
                        // Belrator_PTypeUnits is matched on UnitNum = SingleUnit + 1, so
                        // SingleUnit 0 picks unit 1.
                        strBld.Append(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" bakdlydetail e,size c,color d,  ");
                        // s.TypeID<>'99999' sits in WHERE, so a line whose stock has no match in
                        // Stock drops out as well as stock 99999. NULL<>'99999' is not true.
                        strBld.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                        strBld.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   and a.Vchcode=e.Vchcode     ");
                        strBld.Append("and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'   " + Sort);
                    }
                    else if (BillTypeID == "24")
                    {
                        // For 24, each line's stock comes from the bill header: l.ktypeid for
                        // UsedType '1' and l.KtypeId2 otherwise. Wooldraft reads the header from
                        // dlyndx, Woolprocess from SaleBill.
                        strBld.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        strBld.Append("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strBld.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append("  Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(abs(a.Price)*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" SaleBillData a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strBld.Append(" SaleBillDataDetail e,size c,color d,  ");
                        strBld.Append(" ptype b  ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode    ");
                        strBld.Append("and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'  and a.Vchcode=l.Vchcode " + Sort);
                    }
                    //资金调整表
                    else if (BillTypeID == "4")
                    {
                        // Money bills list account lines and leave the product, unit and price
                        // columns blank. The GROUP BY folds identical lines together, and the
                        // fixed ORDER BY DlyOrder replaces any SortID.
                        strBld.Append("    select a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                        strBld.Append("  '' UnitQty,       ");
                        strBld.Append("  '' Price,     CASE WHEN Cast( abs(a.total)    ");
                        strBld.Append("  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                        strBld.Append("  as decimal(20,8)) as varchar(2000)) END as Total,        ");
                        strBld.Append("  ''  Discount,      ");
                        strBld.Append("   '' DiscountPrice,        ");
                        strBld.Append("  '' DiscountTotal,      ");
                        strBld.Append("   '' Retailprice,     '0' AS Remark, a.comment,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      MoneyBillA    a left join   ");
                        strBld.Append("     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    AND a.BranchId=dbo.Atype.BranchID  ");
                        strBld.Append("where a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'   GROUP by a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,   s.fullname,a.Total,a.Comment,UsedType,a.DlyOrder,a.vchcode    ORDER by  DlyOrder  ");
                    }
                    //采购单
                    else if (BillTypeID == "34" || BillTypeID == "6")
                    {
                        strBld.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strBld.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        strBld.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice, '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" BuyBillData   ");
                        strBld.Append(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" BuyBillDataDetail e,size c,color d,  ");
                        strBld.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder     ");
                        strBld.Append("and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'   " + Sort);
                    }
                    //销售单
                    else if (BillTypeID == "11")
                    {
                        strBld.Append(" select  a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strBld.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" SaleBilldata   ");
                        strBld.Append(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" SaleBillDataDetail e,size c,color d,  ");
                        strBld.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode   ");
                        strBld.Append("and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'   " + Sort);
                    }
                    else if (BillTypeID == "12" || BillTypeID == "100")
                    {
                        // UsedType is derived from the line total: positive gives 1, zero or
                        // negative gives 2.
                        strBld.Append(" select  CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),2,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strBld.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice, '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 1 else 2 end as UsedType  from     ");
                        strBld.Append(" BakDly   ");
                        strBld.Append(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" bakdlydetail e,size c,color d,  ");
                        strBld.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode   ");
                        strBld.Append("and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'   " + Sort);
                    }
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        // Only UsedType '1' lines are listed. PTypeCode and PTypeName come from
                        // Atype.
                        strBld.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strBld.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strBld.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice, '0' AS Remark,'' BarCode from MoneyBillA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "' ");
                        strBld.Append(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID" + Sort.Replace("abs(e.", "abs(a."));
                    }
                    else
                    {
                        strBld.Append(" select CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),3,LEN(a.DlyOrder))AS INT) OrderID,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),3,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strBld.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strBld.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" BakDly   ");
                        strBld.Append(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" bakdlydetail e,size c,color d,  ");
                        strBld.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   and a.Vchcode=e.Vchcode    ");
                        strBld.Append("and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'   " + Sort);
                    }
                    break;

                case "Woolprocess":
                    if (BillTypeID == "218")
                    {
                        // Unlike Wooldraft, DlyOrder is returned as stored. Stock 99999 and lines
                        // without a stock match still drop out.
                        strBld.Append(" select   a.DlyOrder DlyOrder,a.vchcode vchcode, a.UsedType,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,e.ColorID ColorID,d.Name Color,e.SizeID SizeID,c.Name Size,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,  wpu.unitid_ as unitID_, ");
                        strBld.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,     ");
                        strBld.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" DlyData  ");
                        strBld.Append(" a   LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" DlyDataDetail e,size c,color d,  ");
                        strBld.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'     ");
                        strBld.Append(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder  and a.Vchcode=e.Vchcode   ");
                        strBld.Append("and a.vchcode='" + EscapeSql(BillNumberID) + "' and a.vchtype='" + EscapeSql(BillTypeID) + "'   " + Sort);
                    }
                    else if (BillTypeID == "36" || BillTypeID == "66")
                    {
                        #region //年初化费用单
                        strBld.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strBld.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strBld.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from MoneyBillA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "' ");
                        strBld.Append(" and a.atypeid=at.typeid AND a.BranchId=at.BranchID " + Sort.Replace("abs(e.", "abs(a."));
                        #endregion
                    }
                    else if (BillTypeID == "24")
                    {
                        strBld.Append("  select  a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");

                        strBld.Append("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strBld.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append("  Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strBld.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*abs(e.Qty)) as int)= abs(a.Price*(a.Discount/100)*abs(e.Qty)) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*abs(e.Qty))  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*abs(e.Qty)) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" SaleBillData a  LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strBld.Append(" SaleBillDataDetail e,size c,color d,  ");
                        strBld.Append(" ptype b   ,SaleBill l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode    ");
                        strBld.Append("and a.vchcode='" + EscapeSql(BillNumberID) + "' and a.vchtype='" + EscapeSql(BillTypeID) + "'  and a.Vchcode=l.Vchcode " + Sort);
                    }

                    //资金调整表
                    else if (BillTypeID == "4")
                    {

                        // Whole totals use decimal(18,10), so 5 shows as "5.0000000000". Other
                        // totals use decimal(20,8). Only lines with a non-empty UsedType are kept,
                        // and SortID is ignored.
                        strBld.Append("    select  a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                        strBld.Append("   '' UnitQty,      ");
                        strBld.Append("   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                        strBld.Append("     THEN Cast(Cast(  abs(a.total)  as decimal(18,10)) as varchar(20))  ELSE Cast(Cast(  abs(a.total)  ");
                        strBld.Append("       as decimal(20,8)) as varchar(2000)) END as Total, ");
                        strBld.Append("         ''    Discount,    ''       DiscountPrice,      ");
                        strBld.Append("         '' DiscountTotal, ");
                        strBld.Append("                  '' Retailprice,    '0'  AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                        strBld.Append("   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  AND a.BranchId=dbo.Atype.BranchID  ");
                        strBld.Append("   where a.vchcode='" + EscapeSql(BillNumberID) + "' and a.vchtype='" + EscapeSql(BillTypeID) + "'  and a.UsedType<>''    GROUP by a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,  ");
                        strBld.Append("      s.fullname,a.Total,a.Comment ,UsedType,a.DlyOrder,a.vchcode         ORDER by  DlyOrder  ");
                    }
                    else if (BillTypeID == "12" || BillTypeID == "100")
                    {
                        // DlyOrder is returned as stored, unlike the Wooldraft 12 and 100 branch,
                        // which strips the first digit.
                        strBld.Append(" select  a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,  ");
                        strBld.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,     ");
                        strBld.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 1 else 2 end as UsedType  from     ");
                        strBld.Append(" DlyData  ");
                        strBld.Append(" a  LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" DlyDataDetail e,size c,color d,  ");
                        strBld.Append(" ptype b where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder  and a.Vchcode=e.Vchcode  ");
                        strBld.Append(" and a.vchcode='" + EscapeSql(BillNumberID) + "' and a.vchtype='" + EscapeSql(BillTypeID) + "' " + Sort);
                    }
                    else
                    {
                        string strUsedType = "";
                        // For 17, only lines with an empty Usedtype are listed.
                        if (BillTypeID == "17")
                        {
                            strUsedType = " and a.Usedtype='' ";
                        }
                        strBld.Append(" select  a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,  ");
                        strBld.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strBld.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strBld.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strBld.Append(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,     ");
                        strBld.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,     ");
                        strBld.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strBld.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strBld.Append(" DlyData  ");
                        strBld.Append(" a  LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strBld.Append(" DlyDataDetail e,size c,color d,  ");
                        strBld.Append(" ptype b where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strBld.Append(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder  and a.Vchcode=e.Vchcode  ");
                        strBld.Append(" and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "' " + strUsedType + "  " + Sort);
                    }
                    break;
                //订单
                case "Woolorder":
                    // Order lines join their detail rows on DlyOrder, and the GROUP BY folds the
                    // duplicates from the joins. Remark holds the delivered quantity ToQty in the
                    // line's unit: it is divided by UnitRate when unit >= 1 and UnitRate > 0, so
                    // ToQty 24 with UnitRate 12 gives 2. BarCode holds Qty minus ToQty, so 30 and
                    // 24 give 6. PassQty holds ToQty as stored. PayMoneyAccount skips one fixed
                    // account id.
                    strBld.Append("    select '1', a.DlyOrder DlyOrder, abs(a.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential,a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size, a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + EscapeSql(BillTypeID) + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' order by c.dlyorder ),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    strBld.Append(" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,  ");
                    strBld.Append("  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price, ");
                    strBld.Append("  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000)) END as Total, ");
                    strBld.Append("  CASE WHEN Cast( abs(a.Discount) as int)= abs(a.Discount) THEN Cast(Cast(abs(a.Discount)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.Discount)  as decimal(18,10)) as varchar(20)) END AS Discount, ");
                    strBld.Append("  CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice)  as decimal(20,8)) as varchar(20))  ELSE Cast(Cast( abs(a.DiscountPrice)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,");
                    strBld.Append("  Cast( abs(a.DiscountPrice*bdtil.Qty)  as decimal(20,8)) DiscountTotal,  ");
                    strBld.Append("  '' AS Retailprice, ");
                    strBld.Append("  CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then bdtil.toqty / a.UnitRate else bdtil.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0  then bdtil.toqty / a.UnitRate else bdtil.toqty end),'0') )  ");
                    strBld.Append("  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then bdtil.toqty / a.UnitRate else bdtil.toqty end),'0') ) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then bdtil.toqty / a.UnitRate else bdtil.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END AS Remark,bdtil.qty-bdtil.ToQty BarCode,bdtil.ToQty PassQty  ");
                    strBld.Append(" from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID   left join Stock  s on s.typeid =a.ktypeid ,  ");
                    strBld.Append("  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    strBld.Append("  where a.ptypeid=b.typeId    ");
                    strBld.Append("  and a.vchcode in (" + ToSqlInList(BillNumberID) + ") and a.vchtype='" + EscapeSql(BillTypeID) + "'  ");
                    strBld.Append("    group by    a.BargainTotal ,  a.[Convert] , ");
                    strBld.Append("   a.ptypeid,a.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    strBld.Append(" ,s.fullname,bdtil.Qty,a.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    strBld.Append("  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment  ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name,bdtil.ToQty    " + Sort.Replace("abs(e.", "abs(bdtil."));
                    break;


                default:
                    strBld.Append(" ");
                    break;
            }

            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strBld.ToString(), dt);
            return dt;

        }

        /// <summary>
        /// 会员消费信息
        /// </summary>
        public override DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone)
        {
            #region 获取商品消费表
            // Lists card-holder bills from three sources joined by UNION ALL: vchtype 11 and
            // vchtype 12 from Dlyndx, and the POS retail history with BillTypeID 0. Only bills
            // with a card id above 0 appear. The same filters are appended to every part.
            DataTable dt = new DataTable();

            string strSql = "";
            string strTime = "";

            if (!string.IsNullOrEmpty(VipCardCode))
            {
                strTime = strTime + " and d.cardno like '%" + EscapeSql(VipCardCode) + "%' ";
            }

            if (!string.IsNullOrEmpty(VipCardName))
            {
                strTime = strTime + " and d.HolderName like '%" + EscapeSql(VipCardName) + "%'  ";
            }

            if (!string.IsNullOrEmpty(VipCardPhone))
            {
                strTime = strTime + " and d.HolderTel like '%" + EscapeSql(VipCardPhone) + "%'  ";
            }

            if (!string.IsNullOrEmpty(CardType))
            {
                strTime = strTime + " and d.CardTypeID='" + EscapeSql(CardType) + "'  ";
            }
            // The date filter applies only when both ends are given. It compares the yyyy-mm-dd
            // text from CONVERT style 20 using BETWEEN, so the inputs must be in yyyy-MM-dd form,
            // and both days are included.
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))
            {
                strTime = strTime + " and CONVERT(varchar(10), b.Date, 20)  between '" + EscapeSql(StratDate.ToString()) + "' and '" + EscapeSql(EndDate.ToString()) + "' ";
            }
            // The signs differ between parts. Vchtype 11 rows show Qty positive and Total negated;
            // vchtype 12 rows show Qty negated and Total positive. The first two parts round
            // quantities to whole numbers and the POS part keeps two decimals. A POS bill whose
            // lines carry two cards appears once per card. Card types are joined on OrderID =
            // CardTypeID.
            strSql = "  select  b.Vchcode BillID,b.VchType BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,-CAST((f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid left join VipCardTypes bb on d.CardTypeID=bb.OrderID  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype  where  b.vchtype='11' and  b.vipCardID>0 " + strTime
            + "  UNION ALL   select b.Vchcode BillID,b.VchType BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,  b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,-CAST((f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid  left join VipCardTypes bb on d.CardTypeID=bb.OrderID  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype  where  b.vchtype='12' and  b.vipCardID>0 " + strTime
             + "  UNION ALL   select b.Vchcode BillID,0 BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,  f.VipCardid as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  'POS零售' as BillName,b.Number as billcode,CAST(b.Qty as numeric(12,2)) as qty,   CAST(b.Total as numeric(12,2)) as total,''as comment    from RetailPOSBillHis b    join (select  VipCardid ,vchcode from  RetailPOSBillDetailHis group by VipCardid,Vchcode) f on b.vchcode=f.vchcode    left join VipCards d on f.VipCardid=d.cardid  left join VipCardTypes bb on d.CardTypeID=bb.OrderID    where 1=1  and  f.vipCardID>0 " + strTime;
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            #endregion
            return dt;
        }


        /// <summary>
        /// Lists bills of vchtype 224, 230, 232, 235 and 236. State "1" and "2" apply different
        /// draft rules, and any other State sends an empty command. Every string filter except
        /// PtypeID_ must be non-null, because Trim is called on it.
        /// </summary>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_)
        {
            DataTable dt = new DataTable();
            StringBuilder strBld = new StringBuilder();
            string where = "";

            // Each filter is added only when it is non-empty after trimming. Id filters are prefix
            // LIKE matches, and BillCode is a contains match.
            if (BeginDate.Trim().Length != 0)
            {
                where = where + "  and  a.date >= '" + EscapeSql(BeginDate) + "' ";
            }
            if (EndDate.Trim().Length != 0)
            {
                where = where + "  and  a.date <= '" + EscapeSql(EndDate) + "' ";
            }
            // accounttime is cut to 10 characters with style 120 (yyyy-mm-dd). So the save-date
            // bounds compare as text and include the whole end day.
            if (SaveBeginDate.Trim().Length != 0)
            {
                where = where + "  and  convert(char(10),a.accounttime,120) >= '" + EscapeSql(SaveBeginDate) + "'";

            }
            if (SaveEnddate.Trim().Length != 0)
            {
                where = where + "   and  convert(char(10),a.accounttime,120) <= '" + EscapeSql(SaveEnddate) + "'";
            }

            if (EtypeID_.Trim().Length != 0)
            {
                where = where + "  and  a.EtypeId like '" + EscapeSql(EtypeID_) + "%' ";
            }
            if (BillCode.Trim().Length != 0)
            {
                where = where + "  and  a.number like '%" + EscapeSql(BillCode) + "%' ";
            }
            if (KtypeID_.Trim().Length != 0)
            {
                where = where + "  and  a.KtypeId like '" + EscapeSql(KtypeID_) + "%' ";
            }
            if (KtypeID2_.Trim().Length != 0)
            {
                where = where + "  and  a.KtypeId2 like '" + EscapeSql(KtypeID2_) + "%' ";
            }
            if (!string.IsNullOrEmpty(PtypeID_) && PtypeID_.Trim().Length != 0)
            {
                where = where + "  and  b.PtypeID like '" + EscapeSql(PtypeID_) + "%' ";
            }
            // State "1" keeps draft 4, plus draft 1 for vchtype 230, 232 and 224.
            if (State == "1")
            {

                strBld.Append(" select distinct a.VerifyFlow,a.vchcode,a.vchtype VCHTYPE,a.draft,'配货' phname,a.date,a.number,a.inputno,a.redold,a.redword,a.acceptstate,a.checkandaccept, ");
                strBld.Append(" a.accounttime,a.branchid as bctypeid,a.branchid2 as bctypeid2,a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck, a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4, ");
                strBld.Append(" a.qty,a.total,(select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname, ");
                strBld.Append(" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName, ");
                strBld.Append(" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname, ");
                strBld.Append(" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1, ");
                strBld.Append(" (select fullname from employee where (a.vchtype<>230 and (typeid=a.inputno2 or typeid=a.inputno3)) or (a.vchtype=230 and typeid=a.inputno))  ");
                strBld.Append(" as inputname2,(select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,Branch.Name stypename  from dlyndx a left join Branch on Branch.BranchID=a.BranchId  inner join  ");

                // The union lets the product filter see lines from both dlydata and bakdly.
                // DISTINCT folds a bill's lines back into one row, because no b column is
                // selected.
                strBld.Append(" (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from dlydata   ");
                strBld.Append(" union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from bakdly) b   ");
                // A bill passes when either of its stocks is in the list
                // FN_GetStockListOfBranchIni returns for '00000', or when its KtypeId is empty.
                strBld.Append(" on a.vchcode=b.vchcode Where 1=1  and a.vchtype in (235,236,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('00000','','') l  ");
                strBld.Append(" where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) " + where + " ");
                strBld.Append("  and (a.draft =4 or (a.vchtype in (230,232,224) and a.draft=1)) ");
            }
            else if (State == "2")
            {
                strBld.Append("  select distinct (select checkandaccept from branch where branchid=a.branchid) VerifyFlow,a.vchcode,a.vchtype VCHTYPE,VchType.Name vchname,  ");
                strBld.Append(" a.draft,a.date,a.number,'配货' phname,a.inputno,a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4,a.redold,a.redword,a.acceptstate,a.checkandaccept,a.accounttime,a.branchid as   ");
                strBld.Append(" bctypeid,Branch.Name stypename, a.branchid2 as bctypeid2,hh.Name stypename2, a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck,abs(a.qty) qty,a.total,  ");
                strBld.Append(" (select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname,  ");
                strBld.Append(" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName,  ");
                strBld.Append(" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname,  ");
                strBld.Append(" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1,  ");
                strBld.Append(" (select fullname from employee where (a.vchtype<>230 and ((typeid=a.inputno2 and a.checkandaccept=1)    ");
                strBld.Append(" or (typeid=a.inputno3 and a.checkandaccept=2 ))) or (a.vchtype=230 and typeid=a.inputno)) as inputname2,   ");
                // ifaudit is IfAudit from the AuditingBill row for this bill with BillIndexType
                // '1' whose AuditingID has a flow in AuditingFlowSet.
                strBld.Append(" (select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,a.dlyvchcode ,(SELECT IfAudit FROM AuditingBill AB   ");
                strBld.Append("  WHERE exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID ) AND AB.VchCode=a.vchcode AND BillIndexType= '1')    ");
                strBld.Append("  ifaudit   from dlyndx a  inner join (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6   ");
                strBld.Append("      from dlydata  union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6  ");
                strBld.Append("      from bakdly) b  on a.vchcode=b.vchcode left join Branch on Branch.BranchID=a.BranchId left join Branch hh on hh.BranchID=a.BranchId2     ");
                strBld.Append(" left join VchType on a.VchType=VchType.VchType Where 1=1  and a.vchtype in (  ");
                strBld.Append("         235,236,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('00000','','') l where l.ktypeid=a.ktypeid OR    ");
                strBld.Append("         l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) " + where + " and ((a.checkandaccept=1     ");
                // AND binds tighter than OR, so this reads (draft 2 and CheckAndAccept<>2 and
                // redold 'F') or (draft 2 and CheckAndAccept 2 and redold 'F' and vchtype 230).
                // Both sit under the checkandaccept 1-or-0 condition just before.
                strBld.Append("       ) or a.checkandaccept=0) and (a.draft =2 and a.CheckAndAccept<>2    ");
                strBld.Append("       and redold='F' or (a.draft =2 and a.CheckAndAccept=2 and redold='F' and a.vchtype = 230))   ");
            }


            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strBld.ToString(), dt);

        }
        #endregion
    }
}
