#region FZSIIV30
using DBUtility.DBManager;
using static Model.JsonClass;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 取得数据库的单据编号
        /// </summary>
        /// <param name="nWork">操作类型</param>
        /// <param name="BillType">单据类型30：掌上行营销</param>
        /// <param name="oldBillCode">旧的单据编号相当于BakWLSN1的vchcode</param>
        /// <param name="BillDate">单据日期</param>
        public override DataTable GetGetBillCodeFromGrasp(string DbName, string LoginID, string nWork, string BillType, string oldBillCode, string BillDate)
        {
            DataTable Dt = new DataTable();
            Dictionary<string, Object> dic = new Dictionary<string, Object>();
            dic.Add("nWork", nWork);
            dic.Add("BillType", BillType);
            dic.Add("BillDate", BillDate);
            dic.Add("oldBillCode", oldBillCode);
            dic.Add("BillCode", "");
            Dt = SQLDBManger.getDbHelper(DbName).sql_table_GetBillCode("PR_Belrator_GetGraspBillCode", Dt, dic).Copy();
            return Dt;
        }

        /// <summary>
        /// 查询拜访信息
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>数据表</returns>
        public override DataSet GetListBySignType(string DbName, string strWhere, string SignType)
        {
            string str_join = "";
            if (SignType == "0")
            {
                str_join = " and s.QianType='1' ";
            }
            else if (SignType == "1")
            {
                str_join = " and s.QianType='0' ";
            }
            else
            {

            }
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            strSql.Append("select  s.LeaveAddress,s.Mileage,s.DayMileage ,s.BetweenTime ,s.LoadTime ,c.typeid Btypeid,S.QIANTYPE,S.ONLINETYPE,c.FullName FullName, EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,isnull(EndTime,'') EndTime,longitude,latitude,s.Address, ");

            strSql.Append(" Accuracy,s.obligate,s.obligate1,s.obligate2,s.obligate3,s.Comment   FROM Belrator_Signing s left join btype c ");

            strSql.Append("  on c.typeid  =s .BtypeID  where 1=1  " + str_join);

            if (strWhere.Trim() != "")
            {
                strSql.Append("   " + strWhere);
            }
            strSql.Append("  group by  s.LeaveAddress,s.Mileage,s.DayMileage ,s.BetweenTime ,s.LoadTime ,c.typeid ,c.FullName, EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,EndTime,longitude,latitude,s.Address, ");

            strSql.Append(" Accuracy,s.obligate,s.obligate1,s.obligate2,s.obligate3,s.Comment,S.QIANTYPE,S.ONLINETYPE order by EmployeeID,Time ASC    ");
            return  SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()); 

        }

        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string SafeFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name.Replace('\\', '_');
        }

        public override string UpdatePtype(string DbName, string BelratorValue)
        {
            string result = "";
            Dictionary<string, Object> dic = new Dictionary<string, Object>();
            DataTable dt = new DataTable();
            UpdateP P = (UpdateP)JsonConvert.DeserializeObject(BelratorValue, typeof(UpdateP));
            Dictionary<string, Object> dAds = new Dictionary<string, object>();
            try
            {
                //判断编号是否重复
                string sql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlText(P.UserCode) + "' and TypeID!='" + SqlText(P.PtypeID) + "' ";
                DataTable dts = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (int.Parse(dts.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }
                //判断条码是否重复
                sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(P.Barcode) + "' and TypeID!='" + SqlText(P.PtypeID) + "'  ";
                dts = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (P.Barcode.ToString() != "" && int.Parse(dts.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }

                if (P.UserCode.ToString() != "")
                {
                    sql = " UPDATE ptype SET UserCode='" + SqlText(P.UserCode) + "'   WHERE TypeID='" + SqlText(P.PtypeID) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);

                }
                if (P.FullName.ToString() != "")
                {
                    sql = " UPDATE ptype SET FullName='" + SqlText(P.FullName) + "'   WHERE TypeID='" + SqlText(P.PtypeID) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                if (P.Barcode.ToString() != "")
                {
                    sql = " UPDATE ptype SET BarCode='" + SqlText(P.Barcode) + "'   WHERE TypeID='" + SqlText(P.PtypeID) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                //UpdateTag
                try
                {
                    dic = new Dictionary<string, Object>();
                    dic.Add("BaseType", "Ptype");
                    dic.Add("UpdateTag", "");
                    DataTable Dt1 = new DataTable();
                    Dt1 = SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", Dt1, dic).Copy();
                    sql = "   UPDATE ptype SET UpdateTag='" + Dt1.Rows[0][0].ToString() + "' WHERE TypeId='" + SqlText(P.PtypeID) + "';  ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);

                    //Image
                   
                    if (!string.IsNullOrEmpty(P.Img))
                    {
                        Byte[] bitmapData = Convert.FromBase64String(P.Img);
                        System.IO.MemoryStream streamBitmap = new System.IO.MemoryStream(bitmapData);
                        Bitmap bitmap = (Bitmap)System.Drawing.Image.FromStream((Stream)streamBitmap);//FromStream() 不释放图像的内存，可以有效的解决图片占用问题
                        string imgPath = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                        if (!Directory.Exists(imgPath))
                        {
                            Directory.CreateDirectory(imgPath);
                        }
                        string imageSavePath = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + SafeFileName(P.FullName + P.UserCode) + ".jpg";
                        string imgpath = "UserData/ptype/" + SafeFileName(P.FullName + P.UserCode) + ".jpg";
                        bitmap.Save(System.Web.HttpContext.Current.Server.MapPath(imgpath));
                        bitmap.Dispose();

                        //第二种转图片二进制
                        FileStream fs = new FileStream(imageSavePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        byte[] imgbyByte = new byte[fs.Length];
                        fs.Read(imgbyByte, 0, imgbyByte.Length);
                        fs.Close();
                        byte[] compressByty = CompressHelper.CompressBytes(imgbyByte);
                        sql = "select * from Belrator_PtypeImage where ptypeid_='" + SqlText(P.PtypeID) + "'";
                        DataTable dt1 = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                        if (dt1.Rows.Count > 0)
                        {
                            sql = string.Format("  update  Belrator_PtypeImage set Image=@image where ptypeid_='{0}' ", SqlText(P.PtypeID));
                        }
                        else
                            sql = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", SqlText(P.PtypeID), 1, DateTime.Now.ToString());
                        SQLDBManger.getDbHelper(DbName).Write(sql, compressByty);
                    }

                    result = "SUC";
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
                result = "FAI";
            }
            return result;
        }

        public override string UpdatePtypeFZ(string DbName, string BelratorValue)
        {
            string result = "";
            Dictionary<string, Object> dic = new Dictionary<string, Object>();
            DataTable dt = new DataTable();
            UpdatePFZ P = (UpdatePFZ)JsonConvert.DeserializeObject(BelratorValue, typeof(UpdatePFZ));
            Dictionary<string, Object> dAds = new Dictionary<string, object>();
            try
            {
                //判断编号是否重复
                string sql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlText(P.UserCode) + "' and TypeID!='" + SqlText(P.PTypeID_) + "' ";
                DataTable dts = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (int.Parse(dts.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }


                sql = " SELECT * FROM ptype WHERE TypeID='" + SqlText(P.PTypeID_) + "' ";
                dts = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                string IssueDate = "";
                string StopDate = "";
                string Standard = "";
                string Area = "";
                sql = " SELECT * FROM ptype WHERE TypeID='" + SqlText(P.PTypeID_) + "' ";
                dts = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (dts.Rows.Count > 0)
                {
                    IssueDate = dts.Rows[0]["IssueDate"].ToString();
                    StopDate = dts.Rows[0]["StopDate"].ToString();
                    Standard = dts.Rows[0]["Standard"].ToString();
                    Area = dts.Rows[0]["Area"].ToString();
                }

                //判断条码是否重复
                sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(P.Barcode) + "' and TypeID!='" + SqlText(P.PTypeID_) + "'  ";
                dts = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (P.Barcode.ToString() != "" && int.Parse(dts.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }

                if (P.UserCode.ToString() != "")
                {
                    sql = " UPDATE ptype SET UserCode='" + SqlText(P.UserCode) + "'   WHERE TypeID='" + SqlText(P.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);

                }
                if (P.FullName.ToString() != "")
                {
                    sql = " UPDATE ptype SET FullName='" + SqlText(P.FullName) + "'   WHERE TypeID='" + SqlText(P.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                if (P.Barcode.ToString() != "")
                {
                    sql = " UPDATE ptype SET BarCode='" + SqlText(P.Barcode) + "'   WHERE TypeID='" + SqlText(P.PTypeID_) + "' ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                //UpdateTag
                try
                {
                    dic = new Dictionary<string, Object>();
                    dic.Add("BaseType", "Ptype");
                    dic.Add("UpdateTag", "");
                    DataTable Dt1 = new DataTable();
                    Dt1 = SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", Dt1, dic).Copy();
                    sql = "   UPDATE ptype SET UpdateTag='" + Dt1.Rows[0][0].ToString() + "' WHERE TypeId='" + SqlText(P.PTypeID_) + "';  ";
                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                }
                catch { }


                //条码类型
                string planid = "";
                DataTable dt1 = SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlText(P.BarPlan) + "'").Tables[0];
                if (dt1.Rows.Count > 0)
                {
                    if (dt1.Rows[0][0].ToString() != "")
                    {
                        planid = dt1.Rows[0][0].ToString();
                    }
                    else
                    {
                        planid = "1";
                    }
                }
                else
                {
                    DataTable dt2 = DBManager.SQLDBManger.getDbHelper(DbName).Query("select formatid from ptype WHERE TypeID='" + SqlText(P.PTypeID_) + "' ").Tables[0];
                    planid = dt2.Rows.Count > 0 && planid != null ? dt2.Rows[0][0].ToString() : "1";

                }




                //色码组ID,码组ID
                string Sizegroupid = "2";
                string cgroupid = "1";
                if (P.ColorIdList.Length == 0)
                {
                    if (P.SizeIdList.Length == 0)
                    {
                        cgroupid = "1";//色组ID
                        Sizegroupid = "2";
                    }
                    else
                    {
                        cgroupid = "1";//色组ID
                        Sizegroupid = "2";
                    }
                }
                else
                {
                    if (P.SizeIdList.Length == 0)
                    {
                        cgroupid = "1";//色组ID
                        Sizegroupid = "1";
                    }
                    else
                    {
                        cgroupid = "1";//色组ID
                        Sizegroupid = "2";
                    }

                }

                string cspz = "0";
                if (P.ColorIdList.ToString().Trim() == "")
                {
                    P.ColorIdList = "1";
                }
                if (P.SizeIdList.ToString().Trim() == "")
                {
                    P.SizeIdList = "1";
                }
                //判断是否有码
                if (P.ColorIdList == "1")
                {
                    if (P.SizeIdList == "1")
                    {
                        cspz = "3";//档案色码零
                    }
                    else
                    {
                        cspz = "2";//档案色零
                    }
                }
                else
                {
                    if (P.SizeIdList == "1")
                    {
                        cspz = "1";//档案码零
                    }

                }
                //更新基本信息
                try
                {
                    dAds["typeId"] = P.PTypeID_;
                    dAds["dbname"] = "PTYPE";
                    dAds["FullName"] = P.FullName;
                    dAds["Name"] = P.NamePy;
                    dAds["UserCode"] = P.UserCode;
                    dAds["Standard"] = Standard;
                    dAds["Type"] = P.Type;
                    dAds["Area"] = Area;
                    dAds["Unit1"] = P.Unit1;
                    dAds["Unit2"] = P.Unit2;
                    dAds["UnitRate1"] = "1";
                    dAds["UnitRate2"] = P.UnitRate2;
                    dAds["preprice1"] = P.SalePrice1;
                    dAds["preprice2"] = P.SalePrice2;
                    dAds["preprice3"] = P.SalePrice3;
                    dAds["preprice4"] = P.SalePrice4;
                    dAds["retailprice"] = P.RetailPrice == "" ? "0" : P.RetailPrice; //零售价
                    dAds["minprice"] = P.LowSalePrice == "" ? "0" : P.LowSalePrice;
                    dAds["LifeMonth"] = 1;
                    dAds["LifeDay"] = 1;
                    dAds["CostMode"] = 0;

                    dAds["Comment"] = P.Comment;
                    dAds["namepy"] = P.NamePy;
                    dAds["Barcode"] = P.Barcode;
                    dAds["sizegroupid"] = P.Sizegroupid;
                    dAds["colorgroupid"] = cgroupid;
                    dAds["breakwarn"] = 0;
                    dAds["cspz"] = cspz; //色码零
                    dAds["material"] = 0;
                    dAds["season"] = 0;
                    dAds["category"] = 0;
                    dAds["year"] = 0;
                    dAds["FORMATID"] = planid;
                    dAds["trade"] = 1;
                    dAds["stop"] = 0;
                    dAds["discount"] = 0;
                    dAds["discount1"] = 0;
                    dAds["discount2"] = 0;
                    dAds["discount3"] = 0;
                    dAds["changechild"] = 0;
                    dAds["StopDate"] = "2050-12-31";
                    dAds["ColorIdList"] = P.ColorIdList;
                    dAds["SizeIdList"] = P.SizeIdList;
                    dAds["iPa1"] = 0;
                    dAds["iPa2"] = 0;
                    dAds["iPa3"] = 0;
                    dAds["iPa4"] = 0;
                    dAds["IssueDate"] = IssueDate;
                    dAds["Custom1"] = "";
                    dAds["Custom2"] = "";
                    dAds["Custom3"] = "";
                    dAds["Custom4"] = "";
                    dAds["Custom5"] = "";
                    dAds["btypeid"] = P.BTypeID_;
                    dAds["changerule"] = 3;
                    dAds["singleunit"] = 0;
                    dAds["BuyUnit"] = 1;
                    dAds["SaleUnit"] = 1;
                    dAds["PhUnit"] = 1;
                    dAds["GoodsUnit"] = 1;
                    dAds["AttributeId1"] = 0;
                    dAds["AttributeId2"] = 0;
                    dAds["AttributeId3"] = 0;
                    dAds["AttributeId4"] = 0;
                    dAds["AttributeId5"] = 0;
                    dAds["AttributeId6"] = 0;
                    dAds["AttributeId7"] = 0;
                    dAds["AttributeId8"] = 0;
                    dAds["IsDeleteUniq"] = 0;
                    dAds["UseDays"] = "0";
                    dAds["downWarn"] = "0";
                    dAds["DZT"] = "0";
                    dt = SQLDBManger.getDbHelper(DbName).sql_table_fzBanUpdate("FzUpdateP", dt, dAds).Copy();

                    string sql1 = "update ptype set btypeid1='" + SqlText(P.BTypeID_) + "' where TypeID='" + SqlText(P.PTypeID_) + "'";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(sql1);



                }
                catch (Exception ex)
                {
                    return "FAI";
                }

                string ssql = " select typeid from ptype where usercode='" + SqlText(P.UserCode) + "' and fullname='" + SqlText(P.FullName) + "' ";
                DataTable dtU = SQLDBManger.getDbHelper(DbName).Query(ssql).Tables[0];
                if (dtU.Rows.Count == 1)
                {
                    //判断条码是否重复
                    sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dtU.Rows[0][0].ToString() + "' and TypeID!='" + SqlText(P.PTypeID_) + "'  ";
                    DataTable dt0 = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (int.Parse(dt0.Rows[0][0].ToString()) > 0)
                    {
                        result = "BarCodeRepeat";

                    }
                    else
                    {
                        try
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["Formatid"] = planid; // Formatid
                            dAds["PtypeID"] = dtU.Rows[0][0].ToString();//PtypeID
                            dAds["cspz"] = cspz;
                            dAds["Barcode"] = P.Barcode;
                            dAds["ColorIdList"] = (P.ColorIdList.ToString() == "" ? "1" : P.ColorIdList.ToString());//ColorIdList
                            dAds["SizeIdList"] = P.SizeIdList == "" ? "1" : P.SizeIdList.ToString();//SizeIdList
                            dAds["AttributeId1"] = "0";//AttributeId1
                            dAds["AttributeId2"] = "0";//AttributeId2
                            dAds["AttributeId3"] = "0";//AttributeId3
                            dAds["AttributeId4"] = "0";//AttributeId4
                            dAds["AttributeId5"] = "0";//AttributeId5
                            dAds["AttributeId6"] = "0";//AttributeId6
                            dAds["AttributeId7"] = "0";//AttributeId7
                            dAds["AttributeId8"] = "0";//AttributeId8
                            dAds["Btypeid"] = "";
                            dAds["mode"] = "";//mode
                            dAds["Standard"] = "";//Standard
                            dAds["type"] = "";//Type
                            DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", dAds);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    try
                    {
                        //删除之前的色、增加选择的色
                        if (P.ColorIdList.Trim().Length > 0)
                        {
                            if (P.ColorIdList.Contains(","))
                            {
                                string[] ssColorid = P.ColorIdList.Split(',');
                                for (int i = 0; i < ssColorid.Length; i++)
                                {
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId='" + SqlText(P.PTypeID_) + "' and ColorId='" + SqlText(ssColorid[i].ToString()) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dtU.Rows[0][0].ToString() + "','" + SqlText(ssColorid[i].ToString()) + "' ) ");

                                }

                            }
                            else
                            {

                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeColor where PtypeId='" + SqlText(P.PTypeID_) + "' and ColorId='" + SqlText(P.ColorIdList) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dtU.Rows[0][0].ToString() + "','" + SqlText(P.ColorIdList) + "' ) ");

                            }
                        }

                    }
                    catch { }
                    try
                    {
                        //删除之前的色、增加选择的码
                        if (P.SizeIdList.Trim().Length > 0)
                        {
                            if (P.SizeIdList.Contains(","))
                            {
                                string[] ssColorid = P.SizeIdList.Split(',');
                                for (int i = 0; i < ssColorid.Length; i++)
                                {
                                    DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeSize where PtypeId='" + SqlText(P.PTypeID_) + "' and SizeId='" + SqlText(ssColorid[i].ToString()) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dtU.Rows[0][0].ToString() + "','" + SqlText(ssColorid[i].ToString()) + "' ) ");
                                }
                            }
                            else
                            {
                                DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeSize where PtypeId='" + SqlText(P.PTypeID_) + "' and SizeId='" + SqlText(P.SizeIdList) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dtU.Rows[0][0].ToString() + "','" + SqlText(P.SizeIdList) + "' ) ");
                            }
                        }
                    }
                    catch { }


                    //删除方案多客户报价  
                    //BasePrice 
                    try
                    {
                        dAds = new Dictionary<string, Object>();
                        dAds["ptypeid"] = P.PTypeID_;
                        bool deleted = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", dAds);
                        //增加

                        if (P.RetailPrice != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "LSSJ1";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.RetailPrice;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }
                        if (P.SalePrice1 != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "YSSJ1";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.SalePrice1;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }
                        if (P.SalePrice2 != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "YSSJ2";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.SalePrice2;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }
                        if (P.SalePrice3 != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "YSSJ3";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.SalePrice3;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }
                        if (P.SalePrice4 != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "YSSJ4";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.SalePrice4;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }
                        if (P.SalePrice5 != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "YSSJ5";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.SalePrice5;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }
                        if (P.SalePrice6 != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "YSSJ6";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.SalePrice6;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }
                        if (P.BuyPrice1 != "")
                        {
                            dAds = new Dictionary<string, Object>();
                            dAds["priceTypeid"] = "YSCGJ1";
                            dAds["Ptypeid"] = P.PTypeID_;
                            dAds["price"] = P.BuyPrice1;
                            bool d = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", dAds);
                        }


                    }
                    catch { }


                    //图片
                    if (P.Img != "")
                    {
                        try
                        {
                            byte[] b = Convert.FromBase64String(P.Img);
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(b);
                            Bitmap bitmap = (Bitmap)System.Drawing.Image.FromStream((Stream)ms);//FromStream() 不释放图像的内存，可以有效的解决图片占用问题
                            string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype";
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                            string imageSavePath = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + SafeFileName(P.FullName + P.UserCode) + ".jpg";
                            string imgpath = "UserData/ptype/" + SafeFileName(P.FullName + P.UserCode) + ".jpg";
                            bitmap.Save(System.Web.HttpContext.Current.Server.MapPath(imgpath));
                            bitmap.Dispose();



                            //第二种页面显示图片二进制
                            FileStream fs = new FileStream(imageSavePath, FileMode.Open);
                            byte[] bytes = new byte[(int)fs.Length];


                            BinaryReader br = new BinaryReader(fs);
                            bytes = br.ReadBytes(Convert.ToInt32(fs.Length));
                            br.Close();
                            
                            try
                            {
                                //判斷屬性中是否有圖片，有就更新
                                string sql_guo = "select * from Belrator_PtypeImage where ptypeid_='" + dtU.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";

                                DataTable dt_guo = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql_guo).Tables[0];
                                if (dt_guo.Rows.Count > 0)
                                {
                                    sql_guo = string.Format("  update  Belrator_PtypeImage set Image=@image where ptypeid_='{0}' and  NubCount='" + 1 + "'  ", dtU.Rows[0][0].ToString());
                                }
                                else
                                    sql_guo = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dtU.Rows[0][0].ToString(), 1, DateTime.Now.ToString());

                                DBManager.SQLDBManger.getDbHelper(DbName).Write(sql_guo, bytes);
                            }
                            catch
                            {
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        try
                        {
                            byte[] b = Convert.FromBase64String(P.Img);
                            System.Data.SqlClient.SqlParameter[] arrayParameters = new System.Data.SqlClient.SqlParameter[1];
                            arrayParameters[0] = new System.Data.SqlClient.SqlParameter("@image", b);

                            sql = "insert into PTypeGraph (PTypeID)  values ('" + dtU.Rows[0][0].ToString() + "') ";
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql);
                            sql = " update    PTypeGraph  set PTypeID='" + dtU.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dtU.Rows[0][0].ToString() + "'";
                            DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql.ToString(), arrayParameters);
                        }
                        catch (Exception ex)
                        {
                        }


                    }

                }
            }
            catch (Exception ex)
            {
                result = "FAI";
            }
            if (result != "FAI")
            {
                result = "SUC";
            }
            return result;
        }

        //根据billTypeId判断服务器上的单据数据是否存在
        public override bool ifDataTrue(string DbName,string billnumberid, string BillTypeID)
        {
            bool result = false;
            string billcode = GetBillcode(DbName, billnumberid);
            if (billcode == "") { result = true; return result; }
            string sql = "";
            string sql1 = "";
            if(BillTypeID=="4"||BillTypeID=="66")
            {

                sql = " SELECT PHRows,DlyOrder FROM BakDly where Vchcode=" + billcode + " ";
                DataTable Dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (Dt.Rows.Count<1)
                {
                    result = true; return result;
                }
            }
            else
            {
                sql = " SELECT PHRows,DlyOrder FROM BakDly where Vchcode=" + billcode + " and  PHRows!='0' ";
                DataTable Dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                if (Dt.Rows.Count > 0)
                {
                    for (int i = 0; i < Dt.Rows.Count; i++)
                    {
                        sql1 = " SELECT CostTotal,PHRows,* FROM BakDlyDetaiL where PHRows='" + Dt.Rows[i]["PHRows"].ToString() + "' and DlyOrder='" + Dt.Rows[i]["DlyOrder"].ToString() + "'; ";
                        DataTable Dt1 = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql1).Tables[0];
                        if (Dt1.Rows.Count > 0)
                        {                           
                        }
                        else { result = true; return result; }
                    }
                }
                else
                {
                    result = true; return result;
                }              
            }
            return result;
        }

        public string GetBillcode(string DbName, string billnumberid)
        {
            string result = "";
            string sql = "";
            string sql2 = "";

            sql = " select top 1 Vchcode from Belrator_BillIndex  where BillNumberID='" + SqlText(billnumberid) + "'  order by num desc ";
            DataTable Dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            result = Dt.Rows.Count > 0 ? Dt.Rows[0][0].ToString() : "";
            return result;
        }

        public override bool IfEXistsBillcode(string DbName, string billnumberid,string billtypeid)
        {
            bool result = false;
            string sql = "";
            string sql2 = "";

            sql = " select top 1 BillCode from Belrator_BillIndex  where BillNumberID='" + SqlText(billnumberid) + "'  order by num desc ";
            DataTable Dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if(Dt.Rows.Count>0)
            {
                sql2 = " select top 1 * from dlyndx where Number='" + Dt.Rows[0][0].ToString() + "' AND draft='2' ";               
            }

            if (sql2 == "")
            {               
            }
            else
            {
                DataTable Dt1 = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0];
                if (Dt1.Rows.Count > 0) {
                    result = true;
                }
            }
            return result;
        }
    }
}
#endregion
