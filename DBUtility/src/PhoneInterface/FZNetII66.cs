using DBUtility.DBManager;
using DBUtility.PhoneInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Newtonsoft.Json;
using Model;
using System.IO; 
using Newtonsoft.Json.Linq;

using System.Drawing; 

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
		/// <summary>
        /// 获取抓拍单号【新版】
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="LoginID"></param>
        /// <param name="nWork"></param>
        /// <param name="BillType"></param>
        /// <param name="oldBillCode"></param>
        /// <param name="BillDate"></param>
        /// <returns></returns>
        public override System.Data.DataTable GetGetBillCodeFromGrasp(string DbName, string LoginID, string nWork, string BillType, string oldBillCode, string BillDate)
        {
            DataTable Tb = new DataTable();
            Dictionary<string, object> classD = new Dictionary<string, object>();
            classD.Add("nWork", nWork);
            classD.Add("BillType", BillType);
            classD.Add("BillDate", BillDate);
            classD.Add("oldBillCode", oldBillCode);
            classD.Add("BillCode", "");
            try
            {
                Tb = SQLDBManger.getDbHelper(DbName).sql_table_GetBillCode("PR_Belrator_GetGraspBillCode", Tb, classD).Copy();
            }
            catch (Exception e)
            { }
            return Tb;
        }
        #region 巡店查询
        /// <summary>
        /// 巡店查询
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public override DataSet GetListBySignType(string DbName,string strWhere,string SignType)
        {
            string str = "";
            if (SignType == "0")//按未签到
            {
                str = " and s.QianType='1' ";
            }
            else if (SignType == "1")//按已签到
            {
                str = " and s.QianType='0' ";
            }
            else //全部
            {
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  s.LeaveAddress,s.Mileage,s.DayMileage ,s.BetweenTime ,s.LoadTime ,c.typeid Btypeid,S.QIANTYPE,S.ONLINETYPE,c.FullName FullName, EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,isnull(EndTime,'') EndTime,longitude,latitude,s.Address, ");
            strSql.Append(" Accuracy,s.obligate,s.obligate1,s.obligate2,s.obligate3,s.Comment   FROM Belrator_Signing s left join btype c ");
            strSql.Append("  on c.typeid  =s .BtypeID  where 1=1  " + str);
            if (strWhere.Trim() != "")
            {
                strSql.Append("   " + strWhere);
            }
            strSql.Append("  group by  s.LeaveAddress,s.Mileage,s.DayMileage ,s.BetweenTime ,s.LoadTime ,c.typeid ,c.FullName, EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,EndTime,longitude,latitude,s.Address, ");
            strSql.Append(" Accuracy,s.obligate,s.obligate1,s.obligate2,s.obligate3,s.Comment,S.QIANTYPE,S.ONLINETYPE order by EmployeeID,Time ASC    ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());

        }
        #endregion


		#region 修改商品
        public override string UpdatePtype(string DbName, string BelratorValue)
        {

            string strjson = "";
            Dictionary<string, object> classD = new Dictionary<string, object>();
            DataTable Tb = new DataTable();

            Model.JsonClass.UpdateP UpdateP = (Model.JsonClass.UpdateP)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdateP));
            Dictionary<string, object> S_ResultData = new Dictionary<string, object>();
            try
            {
                string strSql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlText(UpdateP.UserCode) + "' and TypeID!='" + SqlText(UpdateP.PtypeID) + "' ";
                DataTable NumTable_ = SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
                if (int.Parse(NumTable_.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }
                strSql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(UpdateP.Barcode) + "' and TypeID!='" + SqlText(UpdateP.PtypeID) + "'  ";
                NumTable_ = SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
                if (UpdateP.Barcode.ToString() != "" && int.Parse(NumTable_.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                if (UpdateP.UserCode.ToString() != "")
                {
                    strSql = " UPDATE ptype SET UserCode='" + SqlText(UpdateP.UserCode) + "'   WHERE TypeID='" + SqlText(UpdateP.PtypeID) + "' ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                }
                if (UpdateP.FullName.ToString() != "")
                {
                    strSql = " UPDATE ptype SET FullName='" + SqlText(UpdateP.FullName) + "'   WHERE TypeID='" + SqlText(UpdateP.PtypeID) + "' ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                }
                if (UpdateP.Barcode.ToString() != "")
                {
                    strSql = " UPDATE ptype SET BarCode='" + SqlText(UpdateP.Barcode) + "'   WHERE TypeID='" + SqlText(UpdateP.PtypeID) + "' ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                }

                try
                {
                    classD = new Dictionary<string, object>();
                    classD.Add("BaseType", "Ptype");
                    classD.Add("UpdateTag", "");
                    DataTable dt = new DataTable();
                    dt = SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", dt, classD).Copy();
                    strSql = "   UPDATE ptype SET UpdateTag='" + dt.Rows[0][0].ToString() + "' WHERE TypeId='" + SqlText(UpdateP.PtypeID) + "';  ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);

                    if (!string.IsNullOrEmpty(UpdateP.Img))
                    {
                        byte[] birPhoto = new byte[] { };
                        birPhoto = Convert.FromBase64String(UpdateP.Img);
                        MemoryStream ms = new MemoryStream(birPhoto);
                        Bitmap image = (Bitmap)Image.FromStream(ms); //图片格式为jpg
                        string fileDir = HttpRuntime.AppDomainAppPath + @"UserData\ptype";

                        //判断图片路径如果不存在则创建
                        if (!Directory.Exists(fileDir)) { Directory.CreateDirectory(fileDir); }
                        string fileName = HttpRuntime.AppDomainAppPath + "UserData//ptype//" + Path.GetFileName(UpdateP.FullName + UpdateP.UserCode + ".jpg");
                        string filename1 = @"UserData/ptype/" + Path.GetFileName(UpdateP.FullName + UpdateP.UserCode + ".jpg");
                        image.Save(HttpContext.Current.Server.MapPath(filename1));
                        image.Dispose();

                        FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read); //读取图片
                        byte[] photo_byte = new byte[fs.Length];
                        fs.Read(photo_byte, 0, photo_byte.Length);
                        fs.Close();
                        byte[] Now_photo_byte = CompressHelper.CompressBytes(photo_byte);

                        string strSql1 = "select * from Belrator_PtypeImage where ptypeid_='" + SqlText(UpdateP.PtypeID) + "'";
                        DataTable Tdih = SQLDBManger.getDbHelper(DbName).Query(strSql1).Tables[0];
                        if (Tdih.Rows.Count > 0)
                        {
                            strSql1 = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + SqlText(UpdateP.PtypeID) + "' ";
                        }
                        else
                            strSql1 = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", SqlText(UpdateP.PtypeID), 1, DateTime.Now.ToString());

                        SQLDBManger.getDbHelper(DbName).Write(strSql1, Now_photo_byte);

                    }
                    strjson = "SUC";
                }
                catch
                {
                }

            }
            catch
            {
                strjson = "FAI";
            }
            return strjson;

        }
        #endregion
		/// <summary>
        /// 后台修改商品
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        public override string UpdatePtypeFZ(string DbName, string BelratorValue)
        {
            string strjson = "";
            Dictionary<string, object> classD = new Dictionary<string, object>();
            DataTable Tb = new DataTable();

            Model.JsonClass.UpdatePFZ UpdateP = (Model.JsonClass.UpdatePFZ)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdatePFZ));
            Dictionary<string, object> S_ResultData = new Dictionary<string, object>();
            try
            {
                string strSql = " SELECT * FROM ptype WHERE UserCode='" + SqlText(UpdateP.UserCode) + "' and TypeID!='" + SqlText(UpdateP.PTypeID_) + "' ";
                DataTable NumTable_ = SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
                if (NumTable_.Rows.Count > 0)
                {
                    return "商品编号重复!";
                }

                string IssueDate = "";
                string stopdate = "";

                strSql = " SELECT * FROM ptype WHERE TypeID='" + SqlText(UpdateP.PTypeID_) + "' ";
                NumTable_ = SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
                if (NumTable_.Rows.Count > 0)
                {
                    IssueDate = NumTable_.Rows[0]["IssueDate"].ToString();
                    stopdate = NumTable_.Rows[0]["StopDate"].ToString();
                }


                strSql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(UpdateP.Barcode) + "' and TypeID!='" + SqlText(UpdateP.PTypeID_) + "'  ";
                NumTable_ = SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
                if (UpdateP.Barcode.ToString() != "" && int.Parse(NumTable_.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                if (UpdateP.UserCode.ToString() != "")
                {
                    strSql = " UPDATE ptype SET UserCode='" + SqlText(UpdateP.UserCode) + "'   WHERE TypeID='" + SqlText(UpdateP.PTypeID_) + "' ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                }
                if (UpdateP.FullName.ToString() != "")
                {
                    strSql = " UPDATE ptype SET FullName='" + SqlText(UpdateP.FullName) + "'   WHERE TypeID='" + SqlText(UpdateP.PTypeID_) + "' ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                }
                if (UpdateP.Barcode.ToString() != "")
                {
                   
                    strSql = " UPDATE ptype SET BarCode='" + SqlText(UpdateP.Barcode) + "'   WHERE TypeID='" + SqlText(UpdateP.PTypeID_) + "' ";
                   
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                }

                try
                {
                    classD = new Dictionary<string, object>();
                    classD.Add("BaseType", "Ptype");
                    classD.Add("UpdateTag", "");
                    DataTable dt = new DataTable();
                    dt = SQLDBManger.getDbHelper(DbName).sql_table_updatebtype("XW_GetUpdateTag", dt, classD).Copy();
                    strSql = "   UPDATE ptype SET UpdateTag='" + dt.Rows[0][0].ToString() + "' WHERE TypeId='" + SqlText(UpdateP.PTypeID_) + "';  ";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);
                }
                catch
                {
                    strjson = "FAI";
                }

                string Formatid;
                DataTable dt1;

                dt1 = SQLDBManger.getDbHelper(DbName).Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlText(UpdateP.BarPlan) + "'").Tables[0];
                if (dt1.Rows.Count > 0)
                {
                    if (dt1.Rows[0][0].ToString() != "")
                    {
                        Formatid = dt1.Rows[0][0].ToString();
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

                #region 数量的设置   
                string color = "2";
                string size = "1";
                if (UpdateP.ColorIdList.Length == 0)
                {
                    if (UpdateP.SizeIdList.Length == 0)
                    {
                        size = "1";
                        color = "2";
                    }
                    else
                    {
                        size = "1";
                        color = "2";
                    }
                }
                else
                {
                    if (UpdateP.SizeIdList.Length == 0)
                    {
                        size = "1";
                        color = "1";
                    }
                    else
                    {
                        size = "1";
                        color = "2";
                    }

                }
                string cspz = "0";
                if (UpdateP.ColorIdList.ToString().Trim() == "")
                {
                    UpdateP.ColorIdList = "1";
                }
                if (UpdateP.SizeIdList.ToString().Trim() == "")
                {
                    UpdateP.SizeIdList = "1";
                }
                if (UpdateP.ColorIdList == "1")
                {
                    if (UpdateP.SizeIdList == "1")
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
                    if (UpdateP.SizeIdList == "1")
                    {
                        cspz = "1";
                    }

                }
                #endregion


                //里面插入商品
                try
                {
                    classD = new Dictionary<string, object>();
                    classD["typeId"] = UpdateP.PTypeID_;
                    classD["dbname"] = "PTYPE";
                    classD["FullName"] = UpdateP.FullName;
                    classD["Name"] = UpdateP.NamePy;
                    classD["UserCode"] = UpdateP.UserCode;
                    classD["Standard"] = UpdateP.Standard;
                    classD["Type"] = UpdateP.Type;
                    classD["Area"] = UpdateP.Area;
                    classD["Unit1"] = UpdateP.Unit1;
                    classD["Unit2"] = UpdateP.Unit2;
                    classD["UnitRate1"] = "1";
                    classD["UnitRate2"] = UpdateP.UnitRate2;
                    classD["preprice1"] = UpdateP.SalePrice1;
                    classD["preprice2"] = UpdateP.SalePrice2;
                    classD["preprice3"] = UpdateP.SalePrice3;
                    classD["preprice4"] = UpdateP.SalePrice4;
                    classD["retailprice"] = UpdateP.RetailPrice == "" ? "0" : UpdateP.RetailPrice;
                    classD["minprice"] = UpdateP.LowSalePrice == "" ? "0" : UpdateP.LowSalePrice;

                    classD["LifeMonth"] = 1;
                    classD["LifeDay"] = 1;
                    classD["CostMode"] = 0;
                    classD["Comment"] = UpdateP.Comment;
                    classD["namepy"] = UpdateP.NamePy;
                    classD["Barcode"] = UpdateP.Barcode;
                    classD["sizegroupid"] = UpdateP.Sizegroupid;
                    classD["colorgroupid"] = size;
                    classD["breakwarn"] = 0;
                    classD["cspz"] = cspz;
                    classD["material"] = 0;
                    classD["season"] = 0;
                    classD["category"] = 0;
                    classD["year"] = 0;

                    classD["FORMATID"] = Formatid;
                    classD["trade"] = 1;
                    classD["stop"] = 0;
                    classD["discount"] = 0;
                    classD["discount1"] = 0;
                    classD["discount2"] = 0;
                    classD["discount3"] = 0;
                    classD["changechild"] = 0;


                    classD["StopDate"] = stopdate;
                    classD["ColorIdList"] = UpdateP.ColorIdList;
                    classD["SizeIdList"] = UpdateP.SizeIdList;
                    classD["iPa1"] = 0;
                    classD["iPa2"] = 0;
                    classD["iPa3"] = 0;
                    classD["iPa4"] = 0;
                    classD["IssueDate"] = IssueDate;
                    classD["Custom1"] = "";
                    classD["Custom2"] = "";
                    classD["Custom3"] = "";
                    classD["Custom4"] = "";
                    classD["Custom5"] = "";
                    classD["btypeid"] = UpdateP.BTypeID_;

                    classD["changerule"] = 3;
                    classD["singleunit"] = 0;
                    classD["BuyUnit"] = 1;
                    classD["SaleUnit"] = 1;
                    classD["PhUnit"] = 1;
                    classD["GoodsUnit"] = 1;


                    classD["AttributeId1"] = 0;
                    classD["AttributeId2"] = 0;
                    classD["AttributeId3"] = 0;
                    classD["AttributeId4"] = 0;
                    classD["AttributeId5"] = 0;
                    classD["AttributeId6"] = 0;
                    classD["AttributeId7"] = 0;
                    classD["AttributeId8"] = 0;
                    classD["AttributeId9"] = 0;
                    classD["AttributeId10"] = 0;
                    classD["AttributeId11"] = 0;
                    classD["AttributeId12"] = 0;
                    classD["AttributeId13"] = 0;
                    classD["AttributeId14"] = 0;
                    classD["AttributeId15"] = 0;
                    classD["AttributeId16"] = 0;

                    classD["IsDeleteUniq"] = 0;
                    classD["UseGoodNumber"] = 0;
                    classD["UseGoodValidDate"] = 0;
                    classD["AutoGoodNumber"] = 0;
                    classD["ValidDay"] = 0;
                    classD["OrderLength"] = 4;
                    classD["GoodsNumberRuleID"] = 0;
                    classD["IsChangeAttribute"] = 0;
                    classD["ChangeAttributeIdList"] = 0;
                    classD["IsChangeBar"] = 0;
                    classD["IsChangeBtype"] = 0;
                    classD["IsChangeBarcode"] = 0;
                    classD["IsChangeColor"] = 1;
                    classD["IsChangeSize"] = 1;
                    classD["IsChangePrice"] = 0;
                    classD["IsChangeCSPZ"] = 0;
                    classD["DUUnit"] = "";
                    classD["StockType"] = 0;
                    classD["AccountingCourses"] = "0000100001";
                    classD["operatorid"] = 0;
                    classD["brandid"] = 0;
                    classD["lengths"] = "";
                    classD["widths"] = "";
                    classD["heights"] = "";
                    classD["roughweight"] = "";
                    classD["netweight"] = "";
                    classD["volume"] = "";
                    classD["buyday"] = 0;
                    classD["computation"] = 1;
                    classD["integral2"] = 0;

                    Tb = SQLDBManger.getDbHelper(DbName).sql_table_fznetUpdate("FzUpdateP", Tb, classD).Copy();
                    string strSql1 = "update ptype set btypeid1='" + SqlText(UpdateP.BTypeID_) + "' where TypeID='" + SqlText(UpdateP.PTypeID_) + "'";
                    SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql1);

                }
                catch
                {
                    return "FAI";
                }

                //插入条码
                string st = "select typeid from ptype where usercode='" + SqlText(UpdateP.UserCode) + "' and fullname='" + SqlText(UpdateP.FullName) + "' ";
                DataTable dttypeid = SQLDBManger.getDbHelper(DbName).Query(st).Tables[0];
                if (dttypeid.Rows.Count == 1)
                {

                    #region 将条码插入
                    strSql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dttypeid.Rows[0][0].ToString() + "' and TypeID!='" + SqlText(UpdateP.PTypeID_) + "'  ";
                    DataTable NumTable_s = SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
                    if (int.Parse(NumTable_s.Rows[0][0].ToString()) > 0)
                    {
                        strjson = "BarCodeRepeat";
                    }
                    else
                    {
                        try
                        {
                            classD = new Dictionary<string, object>();
                            classD["Formatid"] = Formatid;
                            classD["PtypeID"] = dttypeid.Rows[0][0].ToString();
                            classD["cspz"] = "0";
                            classD["Barcode"] = UpdateP.Barcode;
                            classD["ColorIdList"] = UpdateP.ColorIdList.ToString() == "" ? "1" : UpdateP.ColorIdList.ToString();
                            classD["SizeIdList"] = (UpdateP.SizeIdList == "" ? "1" : UpdateP.SizeIdList.ToString());
                            classD["AttributeId1"] = "0";
                            classD["AttributeId2"] = "0";
                            classD["AttributeId3"] = "0";
                            classD["AttributeId4"] = "0";
                            classD["AttributeId5"] = "0";
                            classD["AttributeId6"] = "0";
                            classD["AttributeId7"] = "0";
                            classD["AttributeId8"] = "0";
                            classD["AttributeId9"] = "0";
                            classD["AttributeId10"] = "0";
                            classD["AttributeId11"] = "0";
                            classD["AttributeId12"] = "0";
                            classD["AttributeId13"] = "0";
                            classD["AttributeId14"] = "0";
                            classD["AttributeId15"] = "0";
                            classD["AttributeId16"] = "0";
                            classD["Btypeid"] = "";
                            classD["mode"] = "";
                            classD["AttributeFlagId"] = "0";
                            SQLDBManger.getDbHelper(DbName).sql_table_runfz("GeneratePtypeBar", classD);
                        }
                        catch
                        {
                        }
                    }



                    #endregion



                    #region 添加关系表
                    try
                    {
                        if (UpdateP.ColorIdList.Trim().Length > 0)
                        {
                            if (UpdateP.ColorIdList.Contains(","))
                            {
                                string[] str_color = UpdateP.ColorIdList.Split(',');
                                for (int g = 0; g < str_color.Length; g++)
                                {
                                    SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from PtypeColor where PtypeId='" + SqlText(UpdateP.PTypeID_) + "' and ColorId='" + SqlText(str_color[g]) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + SqlText(str_color[g]) + "' ) ");
                                }
                            }
                            else
                            {
                                SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeColor where PtypeId='" + SqlText(UpdateP.PTypeID_) + "' and ColorId='" + SqlText(UpdateP.ColorIdList) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + SqlText(UpdateP.ColorIdList) + "' ) ");
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (UpdateP.SizeIdList.Trim().Length > 0)
                        {
                            if (UpdateP.SizeIdList.Contains(","))
                            {
                                string[] str_color = UpdateP.SizeIdList.Split(',');
                                for (int g = 0; g < str_color.Length; g++)
                                {
                                    SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeSize where PtypeId='" + SqlText(UpdateP.PTypeID_) + "' and SizeId='" + SqlText(str_color[g]) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + SqlText(str_color[g]) + "' ) ");
                                }
                            }
                            else
                            {
                                SQLDBManger.getDbHelper(DbName).ExecuteSql(" delete from PtypeSize where PtypeId='" + SqlText(UpdateP.PTypeID_) + "' and SizeId='" + SqlText(UpdateP.SizeIdList) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dttypeid.Rows[0][0].ToString() + "','" + SqlText(UpdateP.SizeIdList) + "' ) ");
                            }
                        }
                    }
                    catch
                    {
                      
                    }
                    #endregion


                    #region 更新UpdateTag



                    try
                    {
                        string strSql12 = "  SELECT  MAX(UpdateTag) UpdateTag FROM Ptype  ";
                        DataTable TptID = SQLDBManger.getDbHelper(DbName).Query(strSql12).Tables[0];
                        if (TptID.Rows.Count > 0)
                        {
                            classD = new Dictionary<string, object>();
                            classD.Add("cMode", "P");
                            classD.Add("nUpdateTag", TptID.Rows[0]["UpdateTag"].ToString());
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("xw_GetBasicData", classD);
                        }
                    }
                    catch
                    {
                    }

                    #endregion





                    #region 更改商品价格表


                    try
                    {
                       
                        if (UpdateP.RetailPrice != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "LSSJ1";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.RetailPrice;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.SalePrice1 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSSJ1";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.SalePrice1;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.SalePrice2 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSSJ2";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.SalePrice2;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.SalePrice3 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSSJ3";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.SalePrice3;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.SalePrice4 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSSJ4";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.SalePrice4;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.SalePrice5 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSSJ5";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.SalePrice5;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.SalePrice6 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSSJ6";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.SalePrice6;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.BuyPrice1 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSCGJ1";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.BuyPrice1;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }
                        if (UpdateP.BuyPrice2 != "")
                        {
                            classD = new Dictionary<string, object>();
                            classD["priceTypeid"] = "YSCGJ2";
                            classD["Ptypeid"] = UpdateP.PTypeID_;
                            classD["price"] = UpdateP.BuyPrice2;
                            bool flag = SQLDBManger.getDbHelper(DbName).sql_table_runfzz("fzWriteBasePrice", classD);
                        }



                    }
                    catch
                    {
                    }



                    #endregion


                    if (UpdateP.Img != "")
                    {

                        #region 给商品图片对象赋值 手机和后台图片混乱
                        try
                        {
                            byte[] birPhoto = new byte[] { };
                            birPhoto = Convert.FromBase64String(UpdateP.Img);
                            MemoryStream ms = new MemoryStream(birPhoto);
                            Bitmap image = (Bitmap)Image.FromStream(ms); //图片格式为jpg
                            string fileDir = HttpRuntime.AppDomainAppPath + @"UserData\ptype";
                            if (!Directory.Exists(fileDir)) { Directory.CreateDirectory(fileDir); }
                            string fileName = HttpRuntime.AppDomainAppPath + "UserData//ptype//" + Path.GetFileName(UpdateP.FullName + UpdateP.UserCode + ".jpg");//图片的下载地址 

                            string filename111 = @"UserData/ptype/" + Path.GetFileName(UpdateP.FullName + UpdateP.UserCode + ".jpg");

                            image.Save(HttpContext.Current.Server.MapPath(filename111));
                            image.Dispose();
                            FileStream fs = new FileStream(fileName, FileMode.Open); //读取图片
                            byte[] photo_byte = new byte[fs.Length];
                            BinaryReader binreader = new BinaryReader(fs);
                            photo_byte = binreader.ReadBytes(System.Convert.ToInt32(fs.Length));
                            binreader.Close();

                            try
                            {
                                string strSql1 = "select * from Belrator_PtypeImage where ptypeid_='" + dttypeid.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                                DataTable Tdih = SQLDBManger.getDbHelper(DbName).Query(strSql1).Tables[0];
                                if (Tdih.Rows.Count > 0)
                                {
                                    strSql1 = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dttypeid.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                                }
                                else
                                    strSql1 = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dttypeid.Rows[0][0].ToString(), 1, DateTime.Now.ToString());

                                SQLDBManger.getDbHelper(DbName).Write(strSql1, photo_byte);
                            }
                            catch
                            {
                            }
                        }
                        catch (System.Exception ex)
                        {

                        }
                        #endregion


                        #region 给商品图片对象赋值
                        try
                        {
                            byte[] birPhoto = new byte[] { };
                            birPhoto = Convert.FromBase64String(UpdateP.Img);

                            SqlParameter[] parameters = { new SqlParameter("@image", birPhoto) };

                            strSql = "insert into PTypeGraph (PTypeID)  values ('" + dttypeid.Rows[0][0].ToString() + "') ";

                            SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql);


                            strSql = " update    PTypeGraph  set PTypeID='" + dttypeid.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dttypeid.Rows[0][0].ToString() + "'";

                            SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString(), parameters);

                        }
                        catch
                        {
                        }

                        #endregion




                    }
                }
            }
            catch
            {
                strjson = "FAI";
            }
            if (strjson != "FAI")
                strjson = "SUC";

            return strjson;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }
}
