using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Text.RegularExpressions;//匹配
using System.Data;
using Newtonsoft.Json;
using DBUtility.PhoneInterface;
using DBUtility;
using Model;
using BLL;
using System.Web.Script.Services;
namespace EVTAVIA
{
    /// <summary>
    /// AndroidWebSevice 的摘要说明
    /// </summary>
    public partial class AndroidWebSevice : System.Web.Services.WebService
    {
        /// <summary>
        /// 批次跟踪
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "批次跟踪")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string GetGoodsNumberTrack(string BelratorValue)
        {
            // Returns whatever GetListTrack produces, serialized. Exceptions from parsing or from
            // the BLL call are not caught in this method.
            Model.JsonClass.GetGoodsNumberTrackRootObject DataJsonString = (Model.JsonClass.GetGoodsNumberTrackRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetGoodsNumberTrackRootObject));

            BLL.Interface.GetGoodsNumber Test = new BLL.Interface.GetGoodsNumber();
            string JsonData = JsonConvert.SerializeObject(Test.GetListTrack(DataJsonString.DbName, DataJsonString.EditionName, DataJsonString.KTypeID_, DataJsonString.PTypeID_, DataJsonString.JobNumber, DataJsonString.BeginDate, DataJsonString.EndDate,DataJsonString.LoginID));
            return JsonData;
        }
        /// <summary>
        /// 批次库存
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "批次库存分布")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string GetStockGoodsNumber(string BelratorValue)
        {
            Model.JsonClass.GetGoodsNumberRootObject DataJsonString = (Model.JsonClass.GetGoodsNumberRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetGoodsNumberRootObject));
            // A request whose trimmed CodeWord differs from the expected literal gets the bare
            // text error. This check runs before the try, so CodeWord must be present in the
            // request.
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return "error";
            }
            try
            {
                BLL.Interface.GetGoodsNumber Test = new BLL.Interface.GetGoodsNumber();
                // EditionName picks which phone-interface implementation answers the query. Any
                // exception from the lookup or the query turns into the bare text error.
                BasePhoneInterface BllObj = PhoneInterfaceManger.getPhoneInterfaceVersion(DataJsonString.EditionName);

                string JsonData = JsonConvert.SerializeObject(BllObj.GetStockGoodsNumber(DataJsonString.DbName, DataJsonString.KTypeID_, DataJsonString.PTypeID_));
                return JsonData;
            }
            catch (Exception)
            {
                return "error";
            }
        }        

        #region 客户添加
        /// <summary>
        /// 店铺添加
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "客户基本信息新增")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string AddNewBtype(string BelratorValue)
        {
            Model.JsonClass.AddNewBtypeRootObject DataJsonString = (Model.JsonClass.AddNewBtypeRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.AddNewBtypeRootObject));
            string ImageUtl1 = "";
            string ImageUtl2 = "";
            string ImageUtl3 = "";
            BLL.Interface.AddBtypeBLL BLLAddBtype = new BLL.Interface.AddBtypeBLL();
            // One try covers all three images. The first decode or save failure skips the
            // remaining slots and the empty catch drops it. The customer is still added below with
            // whatever paths were set by then. A path is set before its Save call, so a failing
            // save still passes that path on.
            try
            {
                int jjj = 0;
                #region 图片
                // Null and empty both skip the slot. The test has to stay ahead of
                // FromBase64String, which throws on null.
                if (DataJsonString.Image1 != "" && DataJsonString.Image1 != null)
                {
                    //Image转成byte[];
                    byte[] bytes1 = Convert.FromBase64String(DataJsonString.Image1);
                    //把byte[]放入内存流中;
                    System.IO.MemoryStream ms1 = new System.IO.MemoryStream(bytes1);
                    //实例化Image对象，传递给构造函数的是内存流;
                    System.Drawing.Image outImage1 = System.Drawing.Image.FromStream(ms1);
                    //文件夹
                    string filePath1 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KeHu";
                    if (!System.IO.Directory.Exists(filePath1))
                    {
                        System.IO.Directory.CreateDirectory(filePath1);
                    }
                    jjj += 1;
                    string oriname = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KeHu//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";

                    // The file name is the cleaned FullName, then the date as eight digits
                    // (yyyyMMdd without dashes), then "0" and jjj. jjj counts only the images
                    // actually sent, so if only Image2 and Image3 arrive they are saved as
                    // ...01.jpg and ...02.jpg. The same FullName on the same day gives the same
                    // path again.
                    ImageUtl1 = "UserData/KeHu/" + ToFileNamePart(BLLAddBtype.Trim(DataJsonString.FullName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "0" + jjj + ".jpg";
                    outImage1.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl1), System.Drawing.Imaging.ImageFormat.Jpeg);
                    outImage1.Dispose();
                }
                if (DataJsonString.Image2 != "" && DataJsonString.Image2 != null)
                {
                    //Image转成byte[];
                    byte[] bytes2 = Convert.FromBase64String(DataJsonString.Image2);
                    //把byte[]放入内存流中;
                    System.IO.MemoryStream ms2 = new System.IO.MemoryStream(bytes2);
                    //实例化Image对象，传递给构造函数的是内存流;
                    System.Drawing.Image outImage2 = System.Drawing.Image.FromStream(ms2);

                    string filePath2 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KeHu";
                    jjj += 1;
                    if (!System.IO.Directory.Exists(filePath2))
                    {
                        System.IO.Directory.CreateDirectory(filePath2);
                    }
                    string oriname2 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KeHu//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";

                    ImageUtl2 = "UserData/KeHu/" + ToFileNamePart(BLLAddBtype.Trim(DataJsonString.FullName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "0" + jjj + ".jpg";
                    outImage2.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl2), System.Drawing.Imaging.ImageFormat.Jpeg);
                    outImage2.Dispose();
                }
                if (DataJsonString.Image3 != "" && DataJsonString.Image3 != null)
                {
                    //Image转成byte[];
                    byte[] bytes3 = Convert.FromBase64String(DataJsonString.Image3);
                    //把byte[]放入内存流中;
                    System.IO.MemoryStream ms3 = new System.IO.MemoryStream(bytes3);
                    //实例化Image对象，传递给构造函数的是内存流;
                    System.Drawing.Image outImage3 = System.Drawing.Image.FromStream(ms3);

                    string filePath3 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KeHu";
                    if (!System.IO.Directory.Exists(filePath3))
                    {
                        System.IO.Directory.CreateDirectory(filePath3);
                    }
                    jjj += 1;
                    string oriname3 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KeHu//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";

                    ImageUtl3 = "UserData/KeHu/" + ToFileNamePart(BLLAddBtype.Trim(DataJsonString.FullName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "0" + jjj + ".jpg";
                    outImage3.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl3), System.Drawing.Imaging.ImageFormat.Jpeg);
                    outImage3.Dispose();
                }

                #endregion
            }
            catch
            {
            }
            // This runs whether or not the images were saved. The BLL result string goes back
            // unchanged, with no JSON wrapping.
            string result = "-1";
            result = BLLAddBtype.AddBtype(DataJsonString.DbName, DataJsonString.EditionName, DataJsonString.Parid, DataJsonString.UserCode, DataJsonString.FullName, DataJsonString.TelAndAddress, DataJsonString.LinkMan1, DataJsonString.LinkMobile1, DataJsonString.LinkTel1, DataJsonString.LinkComment1, DataJsonString.PriceType, DataJsonString.ETypeID, DataJsonString.UpdateReason, ImageUtl1, ImageUtl2, ImageUtl3, DataJsonString.Longitude, DataJsonString.Latitude, DataJsonString.Distance, DataJsonString.LineID, DataJsonString.LoginID, DataJsonString.GatherBTypeID, DataJsonString.NamePY,DataJsonString.STypeID);
            return result;
        }

        /// <summary>
        /// 提交修改门店地址
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交客户新旧地址")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public bool UploadBtypeAddress(string BelratorValue)
        {
            BLL.Interface.AddBtypeBLL BLL = new BLL.Interface.AddBtypeBLL();
            Model.JsonClass.UploadBtypeDataRootObject DataJsonString = (Model.JsonClass.UploadBtypeDataRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UploadBtypeDataRootObject));
            string ImageUtl1 = "";
            string ImageUtl2 = "";
            string ImageUtl3 = "";
            bool result = false;
            // Only an empty string skips a slot. Any other value, null included, goes to
            // FromBase64String and Image.FromStream, and this method catches none of their
            // exceptions. One bad image therefore ends the request before UploadData runs.
            if (DataJsonString.Image1 != "")
            {
                //Image转成byte[];
                byte[] bytes1 = Convert.FromBase64String(DataJsonString.Image1);
                //把byte[]放入内存流中;
                System.IO.MemoryStream ms1 = new System.IO.MemoryStream(bytes1);
                //实例化Image对象，传递给构造函数的是内存流;
                System.Drawing.Image outImage1 = System.Drawing.Image.FromStream(ms1);
                //文件夹
                string filePath1 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KeHu";
                if (!System.IO.Directory.Exists(filePath1))
                {
                    System.IO.Directory.CreateDirectory(filePath1);
                }
                string oriname = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KeHu//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";

                // Unlike AddNewBtype, the suffix here is fixed per slot, so Image3 always ends in
                // 03 even when Image1 and Image2 are empty. The name is the cleaned BTypeName plus
                // the eight-digit date, so a repeat upload for the same name on the same day
                // writes to the same paths.
                ImageUtl1 = "UserData/KeHu/" + ToFileNamePart(BLL.Trim(DataJsonString.BTypeName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "01" + ".jpg";
                outImage1.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl1), System.Drawing.Imaging.ImageFormat.Jpeg);
                outImage1.Dispose();
            }
            if (DataJsonString.Image2 != "")
            {
                //Image转成byte[];
                byte[] bytes2 = Convert.FromBase64String(DataJsonString.Image2);
                //把byte[]放入内存流中;
                System.IO.MemoryStream ms2 = new System.IO.MemoryStream(bytes2);
                //实例化Image对象，传递给构造函数的是内存流;
                System.Drawing.Image outImage2 = System.Drawing.Image.FromStream(ms2);

                string filePath2 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KeHu";
                if (!System.IO.Directory.Exists(filePath2))
                {
                    System.IO.Directory.CreateDirectory(filePath2);
                }
                string oriname2 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KeHu//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";

                ImageUtl2 = "UserData/KeHu/" + ToFileNamePart(BLL.Trim(DataJsonString.BTypeName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "02" + ".jpg";
                outImage2.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl2), System.Drawing.Imaging.ImageFormat.Jpeg);
                outImage2.Dispose();
            }
            if (DataJsonString.Image3 != "")
            {
                //Image转成byte[];
                byte[] bytes3 = Convert.FromBase64String(DataJsonString.Image3);
                //把byte[]放入内存流中;
                System.IO.MemoryStream ms3 = new System.IO.MemoryStream(bytes3);
                //实例化Image对象，传递给构造函数的是内存流;
                System.Drawing.Image outImage3 = System.Drawing.Image.FromStream(ms3);


                string filePath3 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KeHu";
                if (!System.IO.Directory.Exists(filePath3))
                {
                    System.IO.Directory.CreateDirectory(filePath3);
                }
                string oriname3 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KeHu//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";


                ImageUtl3 = "UserData/KeHu/" + ToFileNamePart(BLL.Trim(DataJsonString.BTypeName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "03" + ".jpg";
                outImage3.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl3), System.Drawing.Imaging.ImageFormat.Jpeg);
                outImage3.Dispose();
            }
            result = BLL.UploadData(DataJsonString.DbName, "", DataJsonString.BTypeID_, DataJsonString.LoginID,DataJsonString.OldAddress, DataJsonString.NewAddress, DataJsonString.UpdateReason, DataJsonString.Person, DataJsonString.Mobile, ImageUtl1, ImageUtl2, ImageUtl3, DataJsonString.Longitude, DataJsonString.Latitude, DataJsonString.Distance, DataJsonString.LineID, DataJsonString.BTypeName, DataJsonString.Phone, DataJsonString.priceType,DataJsonString.oldPriceType);
            return result;
        }

        /// <summary>
        /// 提交修改门店地址
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交客户新旧地址")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string FZUploadBtypeAddress(string BelratorValue)
        {
            BLL.Interface.AddBtypeBLL BLL = new BLL.Interface.AddBtypeBLL();
            Model.JsonClass.FZUploadBtypeDataRootObject DataJsonString = (Model.JsonClass.FZUploadBtypeDataRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.FZUploadBtypeDataRootObject));

       DbHelperSQL DB = new DbHelperSQL();
            DB.connectionString = PubConstant.ConnectionString + "; database=" + DataJsonString.DbName;

            string result = "";
            // No images are handled here. The address, contact and price fields go straight to
            // fzUploadData, and its string result is returned unchanged.
            result = BLL.fzUploadData(DataJsonString.DbName, DataJsonString.EditionName, DataJsonString.BTypeID_, DataJsonString.LoginID, DataJsonString.Address, DataJsonString.Person, DataJsonString.Mobile, DataJsonString.BTypeName, DataJsonString.Phone, DataJsonString.Comment,DataJsonString.PriceTypeid, DataJsonString.UserCode,DataJsonString.NamePY,DataJsonString.STypeID);
            return result;
        }

        #endregion
        /// <summary>
        /// 查看门头照片
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "查看客户门头照片")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string LookBtypeImage(string BelratorValue)
        {
            Model.JsonClass.LookBtypeImageRootObject DataJsonString = (Model.JsonClass.LookBtypeImageRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.LookBtypeImageRootObject));
              DbHelperSQL DB = new DbHelperSQL();
            DB.connectionString = PubConstant.ConnectionString + "; database=" + DataJsonString.DbName;

            try
            {
                // A failure while reading or serializing the image record returns the bare text
                // error, not a JSON string.
                BLL.Interface.AddBtypeBLL BLLAddBtype = new BLL.Interface.AddBtypeBLL();
                string JsonData = JsonConvert.SerializeObject(BLLAddBtype.GetData(DataJsonString.DbName, DataJsonString.BTypeID_));
                return JsonData;
            }
            catch (Exception)
            {
                return "error";
            }

        }

        #region 日志方法
        /// <summary>
        /// 日志方法
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "添加日志")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string AddPlan(string BelratorValue)
        {
            Model.JsonClass.AddPlanRootObject DataJsonString = (Model.JsonClass.AddPlanRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.AddPlanRootObject));

            BLL.Interface.Plan Bll = new BLL.Interface.Plan();
            Model.Plan Mod = new Model.Plan();
            // The model is filled before the code-word check, but nothing is written unless the
            // check passes. Time is server time as "yyyy-MM-dd HH:mm", and the first ten
            // characters of that value are what GetPlan and GetDaily filter on.
            Mod.EmployeeID = DataJsonString.LoginID;
            Mod.EmployeeName = DataJsonString.LoginName;
            Mod.DepartmentID = DataJsonString.DepartmentID;
            Mod.DepartmentName = DataJsonString.DepartmentName;

            Mod.Theme = DataJsonString.Theme;
            Mod.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            Mod.Content = DataJsonString.Content;
            Mod.CustomerID = DataJsonString.CustomerID;
            Mod.CustomerName = DataJsonString.CustomerName;
            Mod.obligate = DataJsonString.obligate;
            Mod.obligate1 = DataJsonString.obligate1;
            string result = string.Empty;
            // When the check passes, an Add result above zero is reported as "true" and zero or
            // less as "false".
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                // SerializeObject on a string returns the JSON string "error" with its quotes,
                // while success returns bare true or false text. Clients have to handle both
                // forms, and GetStockGoodsNumber returns error without quotes.
                return JsonConvert.SerializeObject("error");
            }
            else
                return Bll.Add(DataJsonString.DbName, Mod) > 0 ? "true" : "false";
        }

        /// <summary>
        /// 添加计划
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "添加计划")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string AddDaily(string BelratorValue)
        {
            Model.JsonClass.AddDailyRootObject DataJsonString = (Model.JsonClass.AddDailyRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.AddDailyRootObject));

              DbHelperSQL DB = new DbHelperSQL();
            DB.connectionString = PubConstant.ConnectionString + "; database=" + DataJsonString.DbName;

            BLL.Interface.Daily Bll = new BLL.Interface.Daily();
            Model.Daily Mod = new Model.Daily();
            Mod.EmployeeID = DataJsonString.LoginID;
            Mod.EmployeeName = DataJsonString.LoginName;
            Mod.DepartmentID = DataJsonString.DepartmentID;
            Mod.DepartmentName = DataJsonString.DepartmentName;

            Mod.Theme = DataJsonString.Theme;
            // Same time format as AddPlan, so GetDaily's ten-character date filter matches these
            // records. PlanTime is copied as sent.
            Mod.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            Mod.PlanTime = DataJsonString.PlanTime;
            Mod.Content = DataJsonString.Content;
            Mod.CustomerID = DataJsonString.CustomerID;
            Mod.CustomerName = DataJsonString.CustomerName;
            Mod.obligate = DataJsonString.obligate;
            Mod.obligate1 = DataJsonString.obligate1;
            string result = string.Empty;
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return JsonConvert.SerializeObject("error");
            }
            else
                return Bll.Add(DataJsonString.DbName, Mod) > 0 ? "true" : "false";
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside one quoted SQL literal, so
            // O'Neil becomes O''Neil. Null passes through as null, and when the filters below
            // concatenate it the literal becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 去除文件名中不允许的字符（含路径分隔符）
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            // Null comes back unchanged. Callers concatenate the result, and C# treats null there
            // as an empty string, so the file name then starts straight with the date digits.
            if (value == null)
            {
                return value;
            }
            // Removes every character the platform forbids in a file name, both path separators
            // included. A name such as "Shop A/B" becomes "Shop AB" and adds no folder level to
            // the saved path.
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                value = value.Replace(c.ToString(), "");
            }
            return value;
        }

        /// <summary>
        /// 获取日志
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取日志")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string GetPlan(string BelratorValue)
        {
            Model.JsonClass.GetPlanRootObject DataJsonString = (Model.JsonClass.GetPlanRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetPlanRootObject));
              DbHelperSQL DB = new DbHelperSQL();
            DB.connectionString = PubConstant.ConnectionString + "; database=" + DataJsonString.DbName;

            BLL.Interface.Plan Bll = new BLL.Interface.Plan();
            string result = string.Empty;
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return JsonConvert.SerializeObject("error");
            }
            else
            {

                #region 时间条件
                // The stored time is compared on its first ten characters (SQL substring is
                // 1-based), which is the yyyy-MM-dd part of what AddPlan writes. The comparison is
                // between strings, so BeginDate and EndDate must use the same yyyy-MM-dd form for
                // the order to hold. Both ends are inclusive.
                result = " substring(time,1,10)>='"
                + EscapeSql(DataJsonString.BeginDate) + "' and substring(time,1,10)<='" + EscapeSql(DataJsonString.EndDate) + "' ";
                #endregion

                #region 用户条件
                // An empty LoginID leaves the employee filter off. LoginID must not be null,
                // because Length is read directly, and the same holds for CustomerID below.
                if (DataJsonString.LoginID.Length != 0)
                {
                    result = result + " and EmployeeID='" + EscapeSql(DataJsonString.LoginID) + "' ";
                }
                #endregion

                #region 店铺条件
                if (DataJsonString.CustomerID.Length != 0)
                {
                    result = result + " and CustomerID='" + EscapeSql(DataJsonString.CustomerID) + "' ";
                }
                #endregion
                // The built text goes to GetModelList as a condition. Each optional part starts
                // with " and " so it can follow the date range.
                return JsonConvert.SerializeObject(Bll.GetModelList(DataJsonString.DbName, result));
            }

        }

        /// <summary>
        /// 获取计划
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取计划")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string GetDaily(string BelratorValue)
        {
            Model.JsonClass.GetPlanRootObject DataJsonString = (Model.JsonClass.GetPlanRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetPlanRootObject));

            BLL.Interface.Daily Bll = new BLL.Interface.Daily();
            string result = string.Empty;
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return JsonConvert.SerializeObject("error");
            }
            else
            {

                #region 时间条件
                // Builds the same filter as GetPlan from the same request shape, but runs it
                // against the Daily records.
                result = " substring(time,1,10)>='"
                + EscapeSql(DataJsonString.BeginDate) + "' and substring(time,1,10)<='" + EscapeSql(DataJsonString.EndDate) + "' ";
                #endregion

                #region 用户条件
                if (DataJsonString.LoginID.Length != 0)
                {
                    result = result + " and EmployeeID='" + EscapeSql(DataJsonString.LoginID) + "' ";
                }
                #endregion

                #region 店铺条件
                if (DataJsonString.CustomerID.Length != 0)
                {
                    result = result + " and CustomerID='" + EscapeSql(DataJsonString.CustomerID) + "' ";
                }
                #endregion
                return JsonConvert.SerializeObject(Bll.GetModelList(DataJsonString.DbName, result));
            }

        }

        #endregion

        #region 后台报表接口

        /// <summary>
        /// 今日在线报表--经营报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "今日在线报表--经营报表")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string TodayDataa(string BelratorValue)
        {
            Model.JsonClass.TodayDataaRootObject DataJsonString = (Model.JsonClass.TodayDataaRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.TodayDataaRootObject));
            // Rejects with the quoted JSON string "error" before any report work. The report
            // covers BeginDate to EndDate for the given STypeID_.
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return JsonConvert.SerializeObject("error");
            }
            BLL.Interface.TodayData Test = new BLL.Interface.TodayData();
         
            string JsonData = JsonConvert.SerializeObject(Test.TodayyData(DataJsonString.DbName, DataJsonString.EditionName, DataJsonString.STypeID_, DataJsonString.BeginDate, DataJsonString.EndDate));
            return JsonData;
        }
        /// <summary>
        /// 服装今日在线报表--经营报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装今日在线报表--经营报表")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string TodayDataaFZ(string BelratorValue)
        {
            Model.JsonClass.fzTodayDataaRootObject DataJsonString = (Model.JsonClass.fzTodayDataaRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.fzTodayDataaRootObject));
            // Same check as TodayDataa. This variant also passes Type and LoginID on to GetListFZ.
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return JsonConvert.SerializeObject("error");
            }
            BLL.Interface.TodayData Test = new BLL.Interface.TodayData();

            string JsonData = JsonConvert.SerializeObject(Test.GetListFZ(DataJsonString.DbName, DataJsonString.EditionName, DataJsonString.STypeID_, DataJsonString.BeginDate, DataJsonString.EndDate, DataJsonString.Type, DataJsonString.LoginID));
            return JsonData;
        }
        #endregion

        #region 考勤
        private string GenerateId()
        {
            // Builds a hex id from a new Guid and the clock. Each factor is byte + 1, so a zero
            // byte never zeroes the product. Sixteen factors of up to 256 can go past the range of
            // long, and the product then wraps unless the build turns on overflow checking. A
            // negative result prints under "x" as sixteen hex digits of its two's-complement form,
            // so -1 becomes ffffffffffffffff.
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                i *= ((int)b + 1);
            }
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }
        /// <summary>
        /// 用户考勤接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交考勤")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string SubmitUserKaoQin(string BelratorValue)
        {
            Model.JsonClass.SubmitUserKaoQin DataJsonString = (Model.JsonClass.SubmitUserKaoQin)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.SubmitUserKaoQin));
            List<Model.JsonClass.ReturnList> ReturnArr = new List<Model.JsonClass.ReturnList>();
            try
            {
                int jjj = 0;
                string ImageUtl1 = "";
                string ImageUtl2 = "";
                string ImageUtl3 = "";
                #region 图片
                // Each image has its own try with an empty catch. A bad image leaves only its own
                // path empty, and the other images are still saved. Only an empty string skips a
                // slot. A null image fails inside the try and is dropped the same way.
                if (DataJsonString.Image1 != "")
                {
                    try
                    {
                        //Image转成byte[];
                        byte[] bytes1 = Convert.FromBase64String(DataJsonString.Image1);
                        //把byte[]放入内存流中;
                        System.IO.MemoryStream ms1 = new System.IO.MemoryStream(bytes1);
                        //实例化Image对象，传递给构造函数的是内存流;
                        System.Drawing.Image outImage1 = System.Drawing.Image.FromStream(ms1);
                        string filePath1 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KaoQin";
                        if (!System.IO.Directory.Exists(filePath1))
                        {
                            System.IO.Directory.CreateDirectory(filePath1);
                        }
                        jjj++;
                        string oriname = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KaoQin//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                        // The time runs to the second with its separators removed, giving 14
                        // digits (yyyyMMddHHmmss) after the cleaned LoginName. Two uploads by the
                        // same LoginName get the same path only when the second and the suffix
                        // both match.
                        ImageUtl1 = "UserData/KaoQin/" + ToFileNamePart(DataJsonString.LoginName.ToString().Replace("*", "").Replace("/", "")) + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(" ", "").Replace(":", "").Replace("-", "") + "0" + jjj + ".jpg";
                        outImage1.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl1), System.Drawing.Imaging.ImageFormat.Jpeg);
                        outImage1.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (DataJsonString.Image2 != "")
                {
                    try
                    {
                        // Here jjj goes up before decoding, while slots 1 and 3 raise it after
                        // decoding. A failed Image2 still uses up its number, so with all three
                        // sent Image3 ends in 03 even when Image2 was not saved.
                        jjj++;
                        //Image转成byte[];
                        byte[] bytes2 = Convert.FromBase64String(DataJsonString.Image2);
                        //把byte[]放入内存流中;
                        System.IO.MemoryStream ms2 = new System.IO.MemoryStream(bytes2);
                        //实例化Image对象，传递给构造函数的是内存流;
                        System.Drawing.Image outImage2 = System.Drawing.Image.FromStream(ms2);
                        string filePath2 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KaoQin";
                        if (!System.IO.Directory.Exists(filePath2))
                        {
                            System.IO.Directory.CreateDirectory(filePath2);
                        }
                        string ddd = GenerateId();
                        string oriname2 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KaoQin//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                        ImageUtl2 = "UserData/KaoQin/" + ToFileNamePart(DataJsonString.LoginName.ToString().Replace("*", "").Replace("/", "")) + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(" ", "").Replace(":", "").Replace("-", "") + "0" + jjj + ".jpg";
                        outImage2.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl2), System.Drawing.Imaging.ImageFormat.Jpeg);
                        outImage2.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (DataJsonString.Image3 != "")
                {
                    try
                    {
                        //Image转成byte[];
                        byte[] bytes3 = Convert.FromBase64String(DataJsonString.Image3);
                        //把byte[]放入内存流中;
                        System.IO.MemoryStream ms3 = new System.IO.MemoryStream(bytes3);
                        //实例化Image对象，传递给构造函数的是内存流;
                        System.Drawing.Image outImage3 = System.Drawing.Image.FromStream(ms3);
                        string filePath3 = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\KaoQin";
                        jjj++;
                        if (!System.IO.Directory.Exists(filePath3))
                        {
                            System.IO.Directory.CreateDirectory(filePath3);
                        }
                        string fff = GenerateId();
                        string oriname3 = System.Web.HttpRuntime.AppDomainAppPath + "UserData//KaoQin//" + DataJsonString.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                        ImageUtl3 = "UserData/KaoQin/" + ToFileNamePart(DataJsonString.LoginName.ToString().Replace("*", "").Replace("/", "")) + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(" ", "").Replace(":", "").Replace("-", "") + "0" + jjj + ".jpg";
                        outImage3.Save(System.Web.HttpContext.Current.Server.MapPath(ImageUtl3), System.Drawing.Imaging.ImageFormat.Jpeg);
                        outImage3.Dispose();
                    }
                    catch
                    {
                    }
                }
                #endregion
                BLL.Interface.Belrator_UserKaoQin PbMarketResults = new BLL.Interface.Belrator_UserKaoQin();
                string JsonData = JsonConvert.SerializeObject(PbMarketResults.SubmitUserKaoQin(DataJsonString.DbName, DataJsonString.EditionName, DataJsonString.LoginID, DataJsonString.SignType, DataJsonString.Longitude, DataJsonString.Latitude,DataJsonString.Address,DataJsonString.Distance,ImageUtl1,ImageUtl2,ImageUtl3,DataJsonString.Say,DataJsonString.PhoneNum));
                return JsonData;
            }
            catch (Exception)
            {
                // Any failure after the request is parsed, the BLL call included, returns an empty
                // string instead of JSON.
                return "";
            }
        }
        /// <summary>
        /// 查询用户当天考勤状态接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "查询用户当天考勤状态接口")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string GetUserKaoQinState(string BelratorValue)
        {
            Model.JsonClass.GetUserKaoQinState DataJsonString = (Model.JsonClass.GetUserKaoQinState)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetUserKaoQinState));
            BLL.Interface.Belrator_UserKaoQin PbMarketResults = new BLL.Interface.Belrator_UserKaoQin();
            string JsonData = JsonConvert.SerializeObject(PbMarketResults.GetUserKaoQinState(DataJsonString.DbName, DataJsonString.LoginID));
            return JsonData;
        }
        /// <summary>
        /// 提交考勤说明接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交考勤说明接口")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string SubmitKaoQinSay(string BelratorValue)
        {
            Model.JsonClass.SubmitKaoQinSay DataJsonString = (Model.JsonClass.SubmitKaoQinSay)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.SubmitKaoQinSay));
            BLL.Interface.Belrator_UserKaoQin PbMarketResults = new BLL.Interface.Belrator_UserKaoQin();
            List<Model.JsonClass.ReturnList> ArrList = new List<Model.JsonClass.ReturnList>();
            string JsonData = JsonConvert.SerializeObject(PbMarketResults.SubmitKaoQinSay(DataJsonString.DbName, DataJsonString.LoginID, DataJsonString.SignType, DataJsonString.SignID, DataJsonString.Say, DataJsonString.Date));
            return JsonData;
        }
        /// <summary>
        /// 查询用户当月考勤记录接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "查询用户当月考勤记录接口")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string GetUserKaoQinList(string BelratorValue)
        {
            Model.JsonClass.GetUserKaoQinList DataJsonString = (Model.JsonClass.GetUserKaoQinList)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetUserKaoQinList));
            BLL.Interface.Belrator_UserKaoQin PbMarketResults = new BLL.Interface.Belrator_UserKaoQin();
            string JsonData = JsonConvert.SerializeObject(PbMarketResults.GetUserKaoQinList(DataJsonString.DbName, DataJsonString.LoginID,DataJsonString.BeginDate,DataJsonString.EndDate, DataJsonString.OneSelf, DataJsonString.UseID, DataJsonString.State));
            return JsonData;
        }
        #endregion

        #region 登录
        [WebMethod(Description = "登录--在线验证")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string Login(string BelratorValue)
        {
            Model.JsonClass.LoginRootObject DataJsonString = (Model.JsonClass.LoginRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.LoginRootObject));
            // A rejected code word returns the quoted JSON string "error" before any password
            // check runs.
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return JsonConvert.SerializeObject("error");
            }
            BLL.Interface.LoginIF Test = new BLL.Interface.LoginIF();
            bool IRecord = Test.GetLogin(DataJsonString.DbName, DataJsonString.LoginID, DataJsonString.PassWord);
            // bool.ToString gives "True" or "False", so the reply is {"success":"True"} with the
            // value as a capitalised string, not a JSON boolean.
            return "{\"success\":\"" + IRecord.ToString() + "\"}";
        }
        #endregion

        #region 费用报表
        /// <summary>
        /// 费用报表接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "费用报表")]
        [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
        public string  GetCostReport(string BelratorValue)
        {
            Model.JsonClass.GetCostReportRootObject DataJsonString = (Model.JsonClass.GetCostReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetCostReportRootObject));
            // Rejected requests get the quoted "error". Otherwise all filters, CountNub included,
            // go unchanged to GetList.
            if (DataJsonString.CodeWord.Trim() != "<CODE_WORD_PLACEHOLDER>")
            {
                return JsonConvert.SerializeObject("error");
            }
            BLL.Interface.GetCostReport Bld = new BLL.Interface.GetCostReport();
            return JsonConvert.SerializeObject(Bld.GetList(DataJsonString.DbName,DataJsonString.EditionName ,DataJsonString.STypeID_, DataJsonString.BeginDate,DataJsonString.EndDate,DataJsonString.ETypeID_,DataJsonString.ATypeID_,DataJsonString.CountNub,DataJsonString.LoginID));
        }
        #endregion
    }

}
