using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Data;
using DBUtility.DBManager;
using static Model.JsonClass;
using Newtonsoft.Json;
using System.Web;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.SqlClient;
using System.Drawing;
namespace DBUtility.PhoneInterface
{
    partial class FZSIIV80 : FZSIIV30
    {
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static bool IsUnderFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public override  string InsertPtype(string DbName, string BelratorValue)
        {
            Dictionary<string, object> Wherelist = new Dictionary<string, object>();
            DataTable dt = new DataTable();
            InsertP model = (InsertP)JsonConvert.DeserializeObject(BelratorValue, typeof(InsertP));
            Dictionary<string, object> list = new Dictionary<string, object>();
            try
            {
                if (model.UserCode.ToString() != "")
                {
                    string sqldr = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + EscapeSql(model.UserCode.ToString()) + "'  ";
                    DataTable DataDr = SQLDBManger.getDbHelper(DbName).Query(sqldr).Tables[0];
                    if (int.Parse(DataDr.Rows[0][0].ToString()) > 0)
                    { return "商品编号重复!"; }
                }
                if (model.Barcode.ToString() != "")
                {
                    string barsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSql(model.Barcode) + "'   ";
                    DataTable DataDrbar = SQLDBManger.getDbHelper(DbName).Query(barsql).Tables[0];
                    if (int.Parse(DataDrbar.Rows[0][0].ToString()) > 0)
                    { return "BarCodeRepeat"; }
                }
            }
            catch
            { }

            string ptypeFormat = "";
            string des = "";
            if (model.BarPlan == "1")
            {
                des = "商品";
            }
            else if (model.BarPlan == "2")
            {
                des = "商品+颜色+尺码";
            }
            else if (model.BarPlan == "3")
            {
                des = "商品+尺码+颜色";
            }
            DataTable dtp = SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + des + "'").Tables[0];
            if (dtp.Rows.Count > 0)
            {
                if (dtp.Rows[0][0].ToString() != "")
                {
                    ptypeFormat = dtp.Rows[0][0].ToString();
                }
                else
                {
                    ptypeFormat = "1";
                }
            }
            else
            {
                ptypeFormat = "1";
            }
            string cspz = "0";
            if (model.ColorIdList.ToString().Trim() == "")
            {
                model.ColorIdList = "1";
            }
            if (model.SizeIdList.ToString().Trim() == "")
            {
                model.SizeIdList = "1";
            }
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

            Wherelist["Parid"] = model.Parid;
            Wherelist["dbname"] = "PTYPE";
            Wherelist["FullName"] = model.FullName;
            Wherelist["Name"] = model.NamePy;
            Wherelist["UserCode"] = model.UserCode;
            Wherelist["Standard"] = model.Standard;
            Wherelist["Type"] = model.Type;//类型
            Wherelist["Area"] = model.Area;//品牌
            Wherelist["Unit1"] = model.Unit1;
            Wherelist["Unit2"] = model.Unit2;
            Wherelist["UnitRate1"] = "1";//单位比
            Wherelist["UnitRate2"] = model.UnitRate3;//单位比
            Wherelist["preprice1"] = model.SalePrice1;
            Wherelist["preprice2"] = model.SalePrice2;
            Wherelist["preprice3"] = model.SalePrice3;
            Wherelist["preprice4"] = model.SalePrice4;
            Wherelist["retailprice"] = (model.RetailPrice == "" ? "0" : model.RetailPrice);
            Wherelist["minprice"] = (model.LowSalePrice == "" ? "0" : model.LowSalePrice);
            Wherelist["LifeMonth"] = "1";
            Wherelist["LifeDay"] = "1";
            Wherelist["CostMode"] = "0";
            Wherelist["Comment"] = model.Comment;
            Wherelist["namepy"] = model.NamePy;
            Wherelist["Barcode"] = model.Barcode;
            Wherelist["sizegroupid"] = model.Sizegroupid;
            Wherelist["colorgroupid"] = "1";
            Wherelist["breakwarn"] = "0";
            Wherelist["Formatid"] = ptypeFormat;
            Wherelist["cspz"] = cspz;
            Wherelist["backRec"] = "";
            Wherelist["material"] = "";
            Wherelist["season"] = "";
            Wherelist["category"] = "";
            Wherelist["year"] = "";
            Wherelist["trade"] = "";
            Wherelist["stop"] = "";
            Wherelist["discount"] = "1";
            Wherelist["discount1"] = "1";
            Wherelist["discount2"] = "1";
            Wherelist["discount3"] = "1";
            Wherelist["newtypeid"] = "";
            Wherelist["StopDate"] = "2050-12-31";
            Wherelist["ColorIdList"] = model.ColorIdList;
            Wherelist["SizeIdList"] = model.SizeIdList;
            Wherelist["iPa1"] = "0";
            Wherelist["iPa2"] = "0";
            Wherelist["iPa3"] = "0";
            Wherelist["iPa4"] = "0";
            Wherelist["Issuedate"] = System.DateTime.Now.ToString("yyyy-MM-dd");
            Wherelist["btypeid"] = model.BTypeID_;
            Wherelist["changerule"] = "3";
            Wherelist["Custom1"] = "";
            Wherelist["Custom2"] = "";
            Wherelist["Custom3"] = "";
            Wherelist["Custom4"] = "";
            Wherelist["Custom5"] = "";
            Wherelist["singleunit"] = "0";
            Wherelist["BuyUnit"] = "1";
            Wherelist["SaleUnit"] = "1";
            Wherelist["PhUnit"] = "1";
            Wherelist["GoodsUnit"] = "1";
            Wherelist["AttributeId1"] = "";
            Wherelist["AttributeId2"] = "";
            Wherelist["AttributeId3"] = "";
            Wherelist["AttributeId4"] = "";
            Wherelist["AttributeId5"] = "";
            Wherelist["AttributeId6"] = "";
            Wherelist["AttributeId7"] = "";
            Wherelist["AttributeId8"] = "";
            Wherelist["UseDays"] = "0";
            Wherelist["downWarn"] = "0";
            dt = SQLDBManger.getDbHelper(DbName).sql_table_fzban("FzInsertP", dt, Wherelist).Copy();
            string getPtypeId = "";
            string sql = "select typeid from ptype where usercode='" + EscapeSql(model.UserCode) + "' and fullname='" + EscapeSql(model.FullName) +"' ";
            DataTable dt2 = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if (dt2.Rows.Count == 1)
            {
                
                    string barsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dt2.Rows[0][0].ToString()+"' and TypeID!='"+ dt2.Rows[0][0].ToString() + "'  ";
              DataTable DataDrbar = SQLDBManger.getDbHelper(DbName).Query(barsql).Tables[0];
                    if (int.Parse(DataDrbar.Rows[0][0].ToString()) > 0)
                    {
                        getPtypeId = "商品新增成功，但是条码重复!";
                    }
                    else
                    {
                        try //生成编号
                        {
                            Wherelist = new Dictionary<string, object>();
                            Wherelist["Formatid"] = ptypeFormat;
                            Wherelist["PtypeID"] = dt2.Rows[0][0].ToString();
                            Wherelist["cspz"] = cspz;
                            Wherelist["Barcode"] = model.Barcode;
                            Wherelist["ColorIdList"] = (model.ColorIdList.ToString() == "" ? "1" : model.ColorIdList.ToString());
                            Wherelist["SizeIdList"] = (model.SizeIdList == "" ? "1" : model.SizeIdList.ToString());
                            Wherelist["AttributeId1"] = "0";
                            Wherelist["AttributeId2"] = "0";
                            Wherelist["AttributeId3"] = "0";
                            Wherelist["AttributeId4"] = "0";
                            Wherelist["AttributeId5"] = "0";
                            Wherelist["AttributeId6"] = "0";
                            Wherelist["AttributeId7"] = "0";
                            Wherelist["AttributeId8"] = "0";
                            Wherelist["Btypeid"] = "";
                            Wherelist["mode"] = "";
                            Wherelist["Standard"] = "";
                            Wherelist["type"] = "";
                            SQLDBManger.getDbHelper(DbName).sql_table_run80U("GeneratePtypeBar", Wherelist);
                        }
                        catch { }
                    }
              
                //供应商
                try
                {
                    string supplier1 = "update ptype set btypeid1='" + EscapeSql(model.BTypeID_) + "' where TypeID='" + dt2.Rows[0][0].ToString() + "'";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(supplier1);
                    if (model.ColorIdList.Trim().Length > 0)
                    {
                        if (model.ColorIdList.Contains(","))
                        {
                            string[] s = model.ColorIdList.Split(',');
                            for (int i = 0; i < s.Length; i++)
                            {
                                SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + EscapeSql(s[i].ToString()) + "' ) ");
                            }
                        }
                        else
                        {
                            SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + EscapeSql(model.ColorIdList) + "' ) "); ;
                        }
                    }
                }
                catch
                {

                }
                try
                {
                    if (model.SizeIdList.Trim().Length > 0)
                    {
                        if (model.SizeIdList.Contains(","))
                        {
                            string[] s = model.SizeIdList.Split(',');
                            for (int i = 0; i < s.Length; i++)
                            {
                                SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + EscapeSql(s[i].ToString()) + "') ");
                            }
                        }
                        else
                        {
                            SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dt2.Rows[0][0].ToString() + "','" + EscapeSql(model.SizeIdList) + "' ) ");
                        }
                    }
                }
                catch
                {

                }
                //删除商品原有价格
                Wherelist = new Dictionary<string, object>();
                Wherelist["ptypeid"] = dt2.Rows[0][0].ToString();
                bool deletePri = SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", Wherelist);
                if (model.RetailPrice != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "LSSJ1";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.RetailPrice;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }
                if (model.SalePrice1 != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "YSSJ1";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.SalePrice1;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }
                if (model.SalePrice2 != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "YSSJ2";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.SalePrice2;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }

                if (model.SalePrice3 != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "YSSJ3";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.SalePrice3;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }
                if (model.SalePrice4 != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "YSSJ4";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.SalePrice4;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }
                if (model.SalePrice5 != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "YSSJ5";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.SalePrice5;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }
                if (model.SalePrice6 != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "YSSJ6";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.SalePrice6;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }
                if (model.BuyPrice1 != "")
                {
                    Wherelist = new Dictionary<string, object>();
                    Wherelist["priceTypeid"] = "YSCGJ1";
                    Wherelist["Ptypeid"] = dt2.Rows[0][0].ToString();
                    Wherelist["price"] = model.BuyPrice1;
                    bool write = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", Wherelist);
                }
                if (model.Img != "")
                {
                    try
                    {
                        byte[] image3 = Convert.FromBase64String(model.Img);
                        MemoryStream ms3 = new MemoryStream(image3);
                        Bitmap bmp3 = (Bitmap)System.Drawing.Image.FromStream(ms3);
                        string filepath = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                        if (!System.IO.Directory.Exists(filepath))
                        {
                            System.IO.Directory.CreateDirectory(filepath);
                        }
                        string file1 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + model.FullName + model.UserCode + ".jpg";
                        string file2 = "UserData/ptype/" + model.FullName + model.UserCode + ".jpg";
                        string target = HttpContext.Current.Server.MapPath(file2);
                        if (!IsUnderFolder(filepath, file1) || !IsUnderFolder(filepath, target))
                        {
                            bmp3.Dispose();
                            throw new ArgumentException("Invalid image file name.");
                        }
                        bmp3.Save(target);
                        bmp3.Dispose();

                        FileStream fs = new FileStream(file1, FileMode.Open);
                        byte[] imgbyte = new byte[fs.Length];
                        BinaryReader input = new BinaryReader(fs);
                        imgbyte = input.ReadBytes(Convert.ToInt32(fs.Length));
                        input.Close();
                        try
                        {
                            string sql1 = "select * from Belrator_PtypeImage where ptypeid_='" + dt2.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            DataTable tj = SQLDBManger.getDbHelper(DbName).Query(sql1).Tables[0];
                            if (tj.Rows.Count > 0)
                            {
                                sql1 = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dt2.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                            }
                            else
                                sql1 = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dt2.Rows[0][0].ToString(), 1, System.DateTime.Now.ToString());

                            SQLDBManger.getDbHelper(DbName).Write(sql1, imgbyte);
                        }
                        catch { }
                    }
                    catch (System.Exception)
                    {
                    }
                    try
                    {
                        byte[] image = System.Convert.FromBase64String(model.Img);
                        SqlParameter[] p = new SqlParameter[]{
                        new SqlParameter("@image",image)
                        };
                        sql = "insert into PTypeGraph (PTypeID)  values ('" + dt2.Rows[0][0].ToString() + "') ";
                        SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                        sql = " update    PTypeGraph  set PTypeID='" + dt2.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dt2.Rows[0][0].ToString() + "'";
                        SQLDBManger.getDbHelper(DbName).ExecuteSql(sql.ToString(), p);
                    }
                    catch
                    {

                    }

                }
                getPtypeId = dt2.Rows[0][0].ToString();
                return getPtypeId;
            }
            else
            {
                getPtypeId = dt2.Rows[0][0].ToString();
                return getPtypeId;
            }
        }
    }
}
