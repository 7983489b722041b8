using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using BLL.Interface;
using System.Web.Services.Protocols;
using Newtonsoft.Json;
using DBUtility;
using System.IO;
using System.Data;
using System.Net;
using System.Xml;
using System.Security.Cryptography;
using NPOI.HSSF.UserModel;
using System.Web.Script.Serialization;
namespace EVTAVIA
{
    public partial class AndroidWebSevice : System.Web.Services.WebService
    {
        [WebMethod(Description = "推送设备绑定")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string Pigeon(string BelratorValue)
        {
            Model.JsonClass.PigeonRootObject PigeonData = (Model.JsonClass.PigeonRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PigeonRootObject));


            bool isSuccess = false;

            // CodeWord.Trim() throws NullReferenceException when the field is absent, or when the
            // JSON is "null" and deserializes to null. No try block surrounds it, so that
            // exception reaches the caller as a service fault.
            if (PigeonData.CodeWord.Trim() != "RalmevelWord")
            {
                // The error reply is the JSON-serialized string, so the client receives "error"
                // with quotes. VisitPlan and the visit methods return the bare word instead.
                return JsonConvert.SerializeObject("error");
            }

            Model.Pigeon pigeon = new Model.Pigeon();
            pigeon.IMIE = PigeonData.Imie;
            pigeon.AccessId = PigeonData.AccessId;
            pigeon.SecretKey = PigeonData.SecretKey;
            pigeon.DeviceToken = PigeonData.DeviceToken;
            pigeon.LoginId = PigeonData.LoginID;
            pigeon.LoginName = PigeonData.LoginName;
            pigeon.TAG = PigeonData.Tag;
            // The stored date comes from the server's local clock, date only. Every request on the
            // same day writes the same value.
            pigeon.Logindate = DateTime.Now.ToString("yyyy-MM-dd");


            BLL.Interface.Pigeon pigeonBLL = new BLL.Interface.Pigeon();
            // This is an existence check followed by update or insert. The same device data is
            // written either way, and only the BLL call differs.
            if (pigeonBLL.Exists(PigeonData.DbName, pigeon))
            {
                isSuccess = pigeonBLL.Update(PigeonData.DbName, pigeon);

            }
            else
            {
                isSuccess = pigeonBLL.AddPigeon(PigeonData.DbName, pigeon);

            }

            // The JSON is built by hand, and bool.ToString gives "True" or "False" in quotes, for
            // example {"success":"True"}. Clients compare a string here, not a JSON boolean.
            return "{\"success\":\"" + isSuccess.ToString() + "\"}";

        }


        [WebMethod(Description = "新增商品信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
       public string InsertPtype(string DBname, string BelratorValue,string CodeWord)
       {
           // The guard sits outside the try, so a null CodeWord throws instead of returning
           // "error".
           if (CodeWord.Trim() != "RalmevelWord")
           {
               return JsonConvert.SerializeObject("error");
           }


           try
           {
               BLL.Interface.InsertPtype ePtype = new BLL.Interface.InsertPtype();
               // The try covers only the BLL call and its serialization. Any failure inside
               // becomes the quoted "error" string, with the exception discarded.
               return JsonConvert.SerializeObject(ePtype.GetList(DBname, BelratorValue));

           }
           catch (Exception ex)
           {
               return JsonConvert.SerializeObject("error");
           }
       }

        [WebMethod(Description = "修改商品信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpdatePtype(string DBname, string BelratorValue, string CodeWord)
        {
            if (CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }


            try
            {
                BLL.Interface.InsertPtype eUptype = new BLL.Interface.InsertPtype();

                // This uses the same BLL class as InsertPtype; only the method name differs.
                return JsonConvert.SerializeObject(eUptype.UpdatePtype(DBname, BelratorValue));

            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject("error");
            }
        }





        [WebMethod(Description = "修改商品信息 服装")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string FZUpdatePtype(string DBname, string BelratorValue, string CodeWord)
        {
            if (CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }


            try
            {
                BLL.Interface.InsertPtype eUptype = new BLL.Interface.InsertPtype();

                // This is the clothing variant of UpdatePtype, with the same guard and error
                // mapping but a separate BLL method.
                return JsonConvert.SerializeObject(eUptype.UpdatePtypeFZ(DBname, BelratorValue));

            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject("error");
            }
        }






        /// <param name="BelratorValue">需要json字符</param>
        [WebMethod(Description = "销售排行榜今日")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetTodaySaleInfo(string BelratorValue)
        {
            Model.JsonClass.GetTodaySaleInfoRootObject RootObjectData = (Model.JsonClass.GetTodaySaleInfoRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetTodaySaleInfoRootObject));

            BLL.Interface.GetSaleInfo bll = new BLL.Interface.GetSaleInfo();
            return JsonConvert.SerializeObject(bll.GetTodaySaleInfo(RootObjectData.DbName, RootObjectData.EditionName, RootObjectData.STypeID_, RootObjectData.Cmode, RootObjectData.ETypeID_));
        }

        /// <param name="BelratorValue">需要json字符</param>
        [WebMethod(Description = "销售排行榜本月")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetMonthSaleInfo(string BelratorValue)
        {
            // The monthly report reuses the daily request type, so both methods expect identical
            // JSON fields.
            Model.JsonClass.GetTodaySaleInfoRootObject RootObjectData = (Model.JsonClass.GetTodaySaleInfoRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetTodaySaleInfoRootObject));

            BLL.Interface.GetSaleInfo bll = new BLL.Interface.GetSaleInfo();
            return JsonConvert.SerializeObject(bll.GetMonthSaleInfo(RootObjectData.DbName, RootObjectData.EditionName, RootObjectData.STypeID_, RootObjectData.Cmode, RootObjectData.ETypeID_));
        }

        [WebMethod(Description = "修改密码")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string LogUpdatePwd(string BelratorValue)
        {

            Model.JsonClass.LogUpdatePwdRootObject LogUpdatePwdData = (Model.JsonClass.LogUpdatePwdRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.LogUpdatePwdRootObject));
            if (LogUpdatePwdData.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            BLL.Interface.LoginIF lgf = new BLL.Interface.LoginIF();

            // The BLL result is returned unserialized, while the CodeWord failure above is
            // JSON-serialized. A client sees two different formats from this method.
            string value = lgf.UpdatePassword(LogUpdatePwdData.DbName, LogUpdatePwdData.LoginID, LogUpdatePwdData.OldPassWord, LogUpdatePwdData.NewPassWord);

            return value;



        }


        [WebMethod(Description = "我的客户网")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public bool MyCustomerNetwork(string BelratorValue)
        {
            Model.JsonClass.MyCustomerNetworkRootObject MyCustomerNetworkData = (Model.JsonClass.MyCustomerNetworkRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.MyCustomerNetworkRootObject));


            bool Myvalue = false;

            // This method returns bool, so a wrong CodeWord is reported as false, the same as a
            // failed insert.
            if (MyCustomerNetworkData.CodeWord.Trim() != "RalmevelWord")
            {
                return false;
            }

            Model.MyCustomerNetwork model = new Model.MyCustomerNetwork();
            BLL.Interface.MyCustomerNetworkBLL mnBLL = new BLL.Interface.MyCustomerNetworkBLL();

            //编号
            model.BillNumberID = MyCustomerNetworkData.BillNumberID;
            //操作员编码
            model.LoginID = MyCustomerNetworkData.LoginID;
            //操作员名称
            model.LoginName = MyCustomerNetworkData.LoginName;
            //客户编码
            model.CustomID = MyCustomerNetworkData.CustomID;
            //客户名称
            model.CustomName = MyCustomerNetworkData.CustomName;
            //电话
            model.Tel = MyCustomerNetworkData.Tel;
            //联系人
            model.Person = MyCustomerNetworkData.Person;
            //客户类别
            model.TypeName = MyCustomerNetworkData.TypeID;
            //地址
            model.Address = MyCustomerNetworkData.Address;
            //经度
            model.Longitude = MyCustomerNetworkData.Longitude;
            //纬度
            model.Latitude = MyCustomerNetworkData.Latitude;
            //备注
            model.Comment = MyCustomerNetworkData.Comment;
            //删除标记
            model.Deleted = "0";
            //停用标记
            model.Isstop = "0";

            // Add returns an affected-row count, and any value above zero counts as success. Zero
            // or a negative value both give false.
            Myvalue = mnBLL.Add(MyCustomerNetworkData.DbName, model) > 0 ? true : false;

            return Myvalue;



        }



        [WebMethod(Description = "客户沟通记录")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public bool MyCustomerCommunicate(string BelratorValue)
        {
            Model.JsonClass.MyCustomerCommunicateRootObject MyCustomerCommunicateData = (Model.JsonClass.MyCustomerCommunicateRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.MyCustomerCommunicateRootObject));


            bool Myvalue = false;

            if (MyCustomerCommunicateData.CodeWord.Trim() != "RalmevelWord")
            {
                return false;
            }

            Model.MyCustomerCommunicate model = new Model.MyCustomerCommunicate();
            BLL.Interface.MyCustomerNetworkBLL mnBLL = new BLL.Interface.MyCustomerNetworkBLL();
            //操作员编码
            model.LoginID = MyCustomerCommunicateData.LoginID;
            //客户名称
            model.CusName = MyCustomerCommunicateData.CustomName;
            //联系人
            model.Person = MyCustomerCommunicateData.Person;
            //电话
            model.Tel = MyCustomerCommunicateData.tel;
            //内容
            model.Content = MyCustomerCommunicateData.Content;
            //时间
            model.Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");



            // The same row-count rule applies as in MyCustomerNetwork: only a count above zero
            // returns true.
            Myvalue = mnBLL.MyCustomerCommunicateAdd(MyCustomerCommunicateData.DbName, model) > 0 ? true : false;

            return Myvalue;



        }


        #region ----测试区域


      [WebMethod(Description = "测试--根据经纬度获取地址")]
      [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
      public string GetAddress(string lng, string lat)
      {
          try
          {
              // The location parameter puts latitude before longitude. Swapping lat and lng in
              // this concatenation would query a different point.
              string url = "http://api.map.baidu.com/geocoder/v2/?ak=YOUR_BAIDU_MAP_AK&callback=renderReverse&location=" + lat + "," + lng + "&output=xml&pois=1";

              WebRequest request = WebRequest.Create(url);
              request.Method = "POST";
              //POST的数据格式为文本
              XmlDocument doc = new XmlDocument();
              // The XmlDocument is new and empty, so InnerXml is an empty string and the POST body
              // has zero bytes. The Write call only sends that empty buffer.
              string strPostData = doc.InnerXml;
              byte[] buff = System.Text.Encoding.Default.GetBytes(strPostData);
              Stream reqstream = request.GetRequestStream();
              reqstream.Write(buff, 0, buff.Length);
              reqstream.Close();
              //获取响应
              WebResponse response = request.GetResponse();
              Stream resstream = response.GetResponseStream();
              StreamReader resStreamReader = new StreamReader(resstream, System.Text.Encoding.GetEncoding("utf-8"));
              string result = resStreamReader.ReadToEnd();

              XmlDocument xmldoc = new XmlDocument();
              // The request-side XmlDocument is reused to hold the response. External resolution
              // is switched off before LoadXml so DTD references in the reply are not fetched.
              doc.XmlResolver = null;
              doc.LoadXml(result);
              // A missing status element makes SelectSingleNode return null, and the InnerText
              // access throws into the catch, giving error code 2. Only status "0" is treated as
              // success.
              string status = doc.DocumentElement.SelectSingleNode("status").InnerText;
              if (status == "0")
              {
                  // Only the first formatted_address element is used. If there are none, the
                  // result is error code 3, distinct from a non-zero status, which gives code 1.
                  XmlNodeList nlist = doc.DocumentElement.GetElementsByTagName("formatted_address");
                  if (nlist.Count > 0)
                  {
                      return nlist[0].InnerText;
                  }

                  return "未获取到位置信息,错误码3";
              }
              else
              {


                  return "未获取到位置信息,错误码1";
              }



          }
          catch (Exception ex)
          {
              // Every exception, whether from the network, the XML parsing or a missing node,
              // collapses into error code 2.
              return "未获取到位置信息,错误码2";
          }



      }


        [WebMethod(Description = "测试")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string EchoTest(string aa)
        {
            return "this is " + aa + " test";
        }
      #endregion


        [WebMethod(Description = "检测版本")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string TestVersion(string DbName)
        {

            BLL.Interface.TestVersion ver = new BLL.Interface.TestVersion();
            // The BLL string is returned as is, without JSON serialization.
            return ver.GetList(DbName);




        }



        #region 拜访规划
        /// <summary>
        /// 拜访规划
        /// </summary>
         [WebMethod(Description = "拜访规划")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

         public string VisitPlan(string BelratorValue)
        {
            /*接数据format*/
            Model.JsonClass.VisitPlanRootObject VisitPlanData = (Model.JsonClass.VisitPlanRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.VisitPlanRootObject));

            if (VisitPlanData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }
            BLL.Interface.Belrator_EmBaiCusPlann cp = new BLL.Interface.Belrator_EmBaiCusPlann();

            // The second argument is a fixed edition string, so any EditionName in the request is
            // ignored here.
            return cp.VisitPlan(VisitPlanData.DbName, "HHIIOrTop101" ,VisitPlanData.LoginID,
            VisitPlanData.LoginName, VisitPlanData.BillDate, VisitPlanData.BillNumberID, VisitPlanData.Name,
            VisitPlanData.Comment, VisitPlanData.VisitPlan);
        }



        /// <summary>
        /// 读取已拜访，未拜访
        /// </summary>
        [WebMethod(Description = "读取已拜访，未拜访")]
         [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetEmpVisitData(string BelratorValue)
        {
            /*接数据format*/
            Model.JsonClass.GetEmpVisitDataRootObject EmpVisitData = (Model.JsonClass.GetEmpVisitDataRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetEmpVisitDataRootObject));

            DbHelperSQL dbHelper = new DbHelperSQL();
            // The connection string is assembled before the CodeWord check. It appends the
            // client-supplied DbName after "; database=".
            dbHelper.connectionString = PubConstant.ConnectionString + "; database=" + EmpVisitData.DbName;


            if (EmpVisitData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }

            try
            {

                BLL.Interface.Belrator_EmBaiCusPlann cp = new BLL.Interface.Belrator_EmBaiCusPlann();

                // The result is serialized only on success, while both failure paths return the
                // bare word error.
                return JsonConvert.SerializeObject(cp.JsonGetXuBaifang(EmpVisitData.DbName, EmpVisitData.EditionName, EmpVisitData.ZT, EmpVisitData.LoginID, EmpVisitData.BeginDate, EmpVisitData.EndDate));


            }
            catch (Exception ex)
            {
                return "error";
            }

        }

        /// <summary>
        /// 拜访率
        /// </summary>
        [WebMethod(Description = "拜访率")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetVisitLV(string BelratorValue)
        {
            /*接数据format*/
            Model.JsonClass.GetEmpVisitDataRootObject EmpVisitData = (Model.JsonClass.GetEmpVisitDataRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetEmpVisitDataRootObject));

            if (EmpVisitData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }

            try
            {

                BLL.Interface.Belrator_EmBaiCusPlann cp = new BLL.Interface.Belrator_EmBaiCusPlann();

                // The guard and error mapping are the same as in GetEmpVisitData, and it reuses
                // that method's request type.
                return JsonConvert.SerializeObject(cp.GetBaiFangLv(EmpVisitData.DbName, EmpVisitData.EditionName, EmpVisitData.LoginID, EmpVisitData.BeginDate, EmpVisitData.EndDate));


            }
            catch (Exception ex)
            {
                return "error";
            }

        }



        /// <summary>
        /// 拜访详情---基本信息
        /// </summary>
        [WebMethod(Description = "拜访详情---基本信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string VisitPlanCusInfo(string BelratorValue)
        {
            /*接数据format*/
            Model.JsonClass.BaiFangRootObject BaiFangData = (Model.JsonClass.BaiFangRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.BaiFangRootObject));

            if (BaiFangData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }

            try
            {

                BLL.Interface.Belrator_EmBaiCusPlann cp = new BLL.Interface.Belrator_EmBaiCusPlann();

                // The customer is selected by BTypeID_ alone, with no date range, unlike
                // VisitPlanSaleReport.
                return JsonConvert.SerializeObject(cp.GetBaiFangCusinfo(BaiFangData.DbName, BaiFangData.EditionName, BaiFangData.BTypeID_));


            }
            catch (Exception ex)
            {
                return "error";
            }

        }


        /// <summary>
        /// 拜访详情---业务动态
        /// </summary>
        [WebMethod(Description = "拜访详情---业务动态")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string VisitPlanSaleReport(string BelratorValue)
        {
            /*接数据format*/
            Model.JsonClass.BaiFangRootObject BaiFangData = (Model.JsonClass.BaiFangRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.BaiFangRootObject));

            if (BaiFangData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }

            try
            {

                BLL.Interface.Belrator_EmBaiCusPlann cp = new BLL.Interface.Belrator_EmBaiCusPlann();

                // The sales report is narrowed by BeginDate and EndDate from the request.
                return JsonConvert.SerializeObject(cp.GetBaiFangSaleReport(BaiFangData.DbName, BaiFangData.EditionName, BaiFangData.BTypeID_, BaiFangData.BeginDate, BaiFangData.EndDate));


            }
            catch (Exception ex)
            {
                return "error";
            }

        }


        /// <summary>
        /// 拜访详情---拜访计划数据
        /// </summary>
        [WebMethod(Description = "拜访详情---拜访计划数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string VisitPlanData(string BelratorValue)
        {
            /*接数据format*/
            Model.JsonClass.BaiFangRootObject BaiFangData = (Model.JsonClass.BaiFangRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.BaiFangRootObject));

            if (BaiFangData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }

            try
            {

                BLL.Interface.Belrator_EmBaiCusPlann cp = new BLL.Interface.Belrator_EmBaiCusPlann();

                return JsonConvert.SerializeObject(cp.GetBaiFangData(BaiFangData.DbName, BaiFangData.EditionName, BaiFangData.BTypeID_));


            }
            catch (Exception ex)
            {
                return "error";
            }

        }

        #endregion


        [WebMethod(Description = "新增拜访接口 ")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string AddBTypeVisit(string BelratorValue)
        {
            /*用于返回一个List*/
            List<ReturnValue> rv = new List<ReturnValue>();

            /*接数据format*/
            Model.JsonClass.AddBTypeVisitRootObject AddBTypeVisitData = (Model.JsonClass.AddBTypeVisitRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.AddBTypeVisitRootObject));

            if (AddBTypeVisitData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }


            BLL.Interface.Belrator_CustomerDal cp = new BLL.Interface.Belrator_CustomerDal();

            // The single result is wrapped in a one-element list, so the client receives a JSON
            // array, not an object.
            rv.Add(new ReturnValue
            {

                ReturnValues = cp.AddBTypeVisit(AddBTypeVisitData.DbName, AddBTypeVisitData.EditionName, AddBTypeVisitData.BillDate, AddBTypeVisitData.EndDate, AddBTypeVisitData.BillDate, AddBTypeVisitData.BillNumberID, AddBTypeVisitData.UserID, AddBTypeVisitData.UserName, AddBTypeVisitData.Visitplan)

            });

            return JsonConvert.SerializeObject(rv);


        }

        [WebMethod(Description = "获取当前操作员今日需拜访的客户列表 ")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetBTypeVisitList(string BelratorValue)
        {
            /*接数据format*/
            Model.JsonClass.GetBTypeVisitListRootObject BTypeVisitData = (Model.JsonClass.GetBTypeVisitListRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBTypeVisitListRootObject));


            if (BTypeVisitData.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }

            /*查询数据返回结果*/
            BLL.Interface.Belrator_CustomerDal cp = new BLL.Interface.Belrator_CustomerDal();


            // ConditionType, Condition and CountNub pass straight through to the BLL, which
            // receives them unchanged.
            return JsonConvert.SerializeObject(cp.GetWeiBTypeVisitList(BTypeVisitData.DbName, BTypeVisitData.EditionName, BTypeVisitData.LoginID, BTypeVisitData.ConditionType, BTypeVisitData.Condition, BTypeVisitData.CountNub));


        }

        [WebMethod(Description = "读取账套")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetZTData(string CodeWord)
        {
            BLL.Interface.NewTestZT zt = new BLL.Interface.NewTestZT();


            // This is the only guard that compares CodeWord without Trim, so a value with
            // surrounding spaces is rejected here. A null CodeWord simply compares unequal and
            // returns the error string; it does not throw.
            if (CodeWord != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            /*云端物联通目录*/

            string filePath = HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');

            /*网站所在文件夹*/
            string destinationPath = HttpContext.Current.Server.MapPath("/").TrimEnd('\\');

            /*获取文件夹名*/
            int indexPath = filePath.LastIndexOf("\\");

            int indexPath2 = destinationPath.LastIndexOf("\\");
            string PathName = filePath.Substring(indexPath + 1);

            string Path2Name = destinationPath.Substring(indexPath2 + 1);


            ////如果是物联通客户端访问就去云端验证
            if (PathName.Contains("cylelor"))
            {
                return JsonConvert.SerializeObject(zt.GetListData());

            }


            //如果是本地文件夹--->跳虚拟库
            if (PathName.ToUpper().Trim() != Path2Name.ToUpper().Trim())
            {
                return JsonConvert.SerializeObject(zt.GetListvirtualData(PathName));
            }
            else
            {
                return JsonConvert.SerializeObject(zt.GetListData());
            }


        }

        [WebMethod(Description = "检测账套")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public bool TestZT(string ZTCode, string DbName)
        {
            //过滤
            ZTCode = FilterVal(ZTCode);
            DbName = FilterVal(DbName);
            BLL.Interface.NewTestZT zt = new BLL.Interface.NewTestZT();

            /*云端物联通目录*/

            string filePath = HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');

            /*网站所在文件夹*/
            string destinationPath = HttpContext.Current.Server.MapPath("/").TrimEnd('\\');

            /*获取文件夹名*/
            int indexPath = filePath.LastIndexOf("\\");

            int indexPath2 = destinationPath.LastIndexOf("\\");
            string PathName = filePath.Substring(indexPath + 1);

            string Path2Name = destinationPath.Substring(indexPath2 + 1);

            /*如果是物联通客户端访问就去云端验证*/
            if (PathName.Contains("welvoto"))
            {
                return zt.GetList(ZTCode);

            }

            /*如果是本地文件夹--->跳虚拟库*/

            if (PathName.ToUpper().Trim() != Path2Name.ToUpper().Trim())
            {

                return zt.GetListvirytual(ZTCode, PathName);

            }
            else
            {
                return zt.GetList(ZTCode);
            }


        }


        [WebMethod(Description = "检测手机")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string PhoneChecked(string BelratorValue)
        {
            // An empty key is returned only if a Register call itself returns an empty value.
            // Every other exit returns early.
            string key = "";

            try
            {
                //获取的值--注意传输文档，传输的前后格式要一样

                Model.JsonClass.PhoneCheckedRootObject PhoneCheckedData = (Model.JsonClass.PhoneCheckedRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PhoneCheckedRootObject));


                if (PhoneCheckedData.CodeWord.Trim() != "RalmevelWord")
                {

                    return "错误代码003";
                }

                /*云端物联通目录*/

                string filePath = HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');

                /*网站所在文件夹*/
                string destinationPath = HttpContext.Current.Server.MapPath("/").TrimEnd('\\');

                /*获取文件夹名*/
                int indexPath = filePath.LastIndexOf("\\");

                int indexPath2 = destinationPath.LastIndexOf("\\");
                string PathName = filePath.Substring(indexPath + 1);

                string Path2Name = destinationPath.Substring(indexPath2 + 1);

                //效验手机是否已经存在，同时判断是更新还是注册
                if (PathName.Contains("welvoto"))
                {
                    BLL.Interface.NEWBelrator_Data eData = new BLL.Interface.NEWBelrator_Data();

                    key = eData.Register(PhoneCheckedData.DbName, PhoneCheckedData.IfUpdate, PhoneCheckedData.PhoneNum, PhoneCheckedData.PhoneType, PhoneCheckedData.PhoneTel, PhoneCheckedData.LoginID, PhoneCheckedData.LoginName, PhoneCheckedData.UsePeople);
                }
                else
                {
                    if (PathName.ToUpper().Trim() != Path2Name.ToUpper().Trim())
                    {

                        /*或者获取虚拟库的数据*/
                        BLL.Interface.NEWBelrator_VirtualData eData = new BLL.Interface.NEWBelrator_VirtualData();

                        key = eData.Register(PhoneCheckedData.DbName, PhoneCheckedData.IfUpdate, PhoneCheckedData.PhoneNum, PhoneCheckedData.PhoneType, PhoneCheckedData.PhoneTel, PhoneCheckedData.LoginID, PhoneCheckedData.LoginName, PhoneCheckedData.UsePeople, PathName);
                    }
                    else
                    {


                        BLL.Interface.NEWBelrator_Data eData = new BLL.Interface.NEWBelrator_Data();

                        key = eData.Register(PhoneCheckedData.DbName, PhoneCheckedData.IfUpdate, PhoneCheckedData.PhoneNum, PhoneCheckedData.PhoneType, PhoneCheckedData.PhoneTel, PhoneCheckedData.LoginID, PhoneCheckedData.LoginName, PhoneCheckedData.UsePeople);
                    }
                }



            }
            catch (Exception ex)
            {

                // Any exception, including a failed deserialize or a null CodeWord, returns the
                // raw exception message as the response body. The caller cannot tell it apart from
                // a key by format alone.
                return ex.Message;


            }




            return key;


        }

        #region   物联通信诗词云销售管理系--get  经营历程和业务草稿{数值款数  }
        /// <summary>
        /// 经营历程状况报表OR业务草稿报表 第一部分--查询相关所有订单
        /// </summary>
        /// <param name="DbName">账套名</param>
        /// <param name="EditionName">版本名称：</param>
        /// <param name="SortID">id</param>
        /// <param name="STypeID_">单据类型：1=销售开单，2=进货开单，3=盘点处理,7=其它出入库，21=零售开单，22=调拨开单,或，80销售清单，81=零售清单，82=进货清单，83=其它入库单, 84=其它出库单，85=调拨清单</param>
        /// <param name="IsBusiness">是否经办：0=未经办,1=已经办</param>
        /// <param name="BTypeID_">往来单位ID//可以为空</param>
        /// <param name="ETypeID_">经手人 //可以为空</param>
        /// <param name="ETypeID2_">经手人//无使用</param>
        /// <param name="KTypeID_">经营地ID//可以为空</param>
        /// <param name="DTypeID_">部门ID//可以为空</param>
        /// <param name="BillCode">生成方式：1=草稿，2=临时，3=保存，4=版本，5=情景实例，6=参考实例，7=跟踪实例，8=系统模板，9=方案单，10=定单,11=备忘录</param>
        /// <param name="BillType">客户类别//对应报表上面查看（全部草稿，选中草稿，全部经办，选中经办）//可能会为空</param>
        /// <param name="Comment">备注</param>
        /// <param name="BeginDate">开始时间</param>
        /// <param name="EndDate">结束时间</param>
        /// <param name="JHBeginDate">交货起始日</param>
        /// <param name="JHEndDate">交货截止日</param>
        /// <param name="ZT">账套号ID</param>
        /// <param name="DJTQ">单据日期//从数据库转换下//可以为空//(1=昨天，2=今天，3=一周内，4=本月内，5=上月内，6=本季度内，7=上季度内，8=年内；)</param>
        /// <param name="CountNub">查询天数</param>
        [WebMethod(Description = "经营历程状况报表OR业务草稿报表 第一部分--查询相关所有订单")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDealersBusinessInReport(string BelratorValue)
        {
            //接数据format
            Model.JsonClass.GetBusinessInReportRootObject BusinessInReportData = (Model.JsonClass.GetBusinessInReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBusinessInReportRootObject));


            ////无默认值，下层应该进行判断
            BLL.Interface.GetBusinessInReport dib = new BLL.Interface.GetBusinessInReport();

            // Every request field is forwarded unchanged, and this method has no CodeWord
            // comparison of its own.
            return JsonConvert.SerializeObject(dib.DealersGetList(BusinessInReportData.DbName, BusinessInReportData.EditionName,
                BusinessInReportData.SortID, BusinessInReportData.STypeID_, BusinessInReportData.IsBusiness, 
                BusinessInReportData.BTypeID_, BusinessInReportData.ETypeID_, BusinessInReportData.ETypeID2_,
                BusinessInReportData.KTypeID_, BusinessInReportData.DTypeID_, BusinessInReportData.BillCode, BusinessInReportData.BillType, BusinessInReportData.Comment, BusinessInReportData.BeginDate, BusinessInReportData.EndDate, BusinessInReportData.JHBeginDate, BusinessInReportData.JHEndDate, BusinessInReportData.ZT, BusinessInReportData.DJTQ, BusinessInReportData.CountNub,BusinessInReportData.LoginID,BusinessInReportData.PTypeID_));

        }
        #endregion



        #region   物联通信诗词云销售管理系--应收OR应付
        /// <summary>
        /// 应收应付报表
        /// </summary>
        /// <param name="DbName">账套</param>
        /// <param name="EditionName">版本名</param>
        /// <param name="STypeID_">业务类型:供应商应付款余额报表=1、客户应收款余额报表=2</param>
        /// <param name="BTypeID_">供应商ID</param>
        /// <param name="CountNub">时间天数</param>
        [WebMethod(Description = "应收应付报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDealersBTypeAPTotalReport(string BelratorValue)
        {
            //接数据format
            Model.JsonClass.GetBTypeAPTotalReportRootObject BusinessInReportData = (Model.JsonClass.GetBTypeAPTotalReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBTypeAPTotalReportRootObject));



            DbHelperSQL dbHelper = new DbHelperSQL();
            dbHelper.connectionString = PubConstant.ConnectionString + "; database=" + BusinessInReportData.DbName;


            if (BusinessInReportData.CodeWord.Trim() != "RalmevelWord")
            {
                // A wrong CodeWord returns an empty string here, not "error", so clients must
                // treat an empty body as rejection.
                return "";
            }

            //有供应商id传过来的情况下就不进行--先判断是否会传""

            int GysorKh = 0;
            // A blank BTypeID_ is replaced by "00000" and leaves GysorKh at 0. Any non-blank value
            // sets GysorKh to 5 and is passed on untrimmed. A null BTypeID_ throws at Trim.
            if (BusinessInReportData.BTypeID_.Trim() == "")

            {
                BusinessInReportData.BTypeID_ = "00000";
            }
            else
            {
                GysorKh = 5;
            }


            BLL.Interface.GetBTypeAPTotalReport cps = new BLL.Interface.GetBTypeAPTotalReport();
            return JsonConvert.SerializeObject(cps.DealersGetList(BusinessInReportData.DbName, BusinessInReportData.EditionName,
                BusinessInReportData.STypeID_, BusinessInReportData.BTypeID_, GysorKh, BusinessInReportData.CountNub,BusinessInReportData.LoginID));

        }


        /// <summary>
        /// 应收应付报线性表
        /// </summary>
        /// <param name="DbName">账套</param>
        /// <param name="EditionName">版本名</param>
        /// <param name="STypeID_">业务类型:供应商应付款余额报表=1、客户应收款余额报表=2</param>
        /// <param name="BTypeID_">供应商ID</param>
        /// <param name="CountNub">时间天数</param>
        [WebMethod(Description = "应收应付报线性表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDealersBTypeAPTotalLinearReport(string BelratorValue)
        {
            //接数据format
            Model.JsonClass.GetBTypeAPTotalLinearReportRootObject BusinessInReportData = (Model.JsonClass.GetBTypeAPTotalLinearReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBTypeAPTotalLinearReportRootObject));



            DbHelperSQL dbHelper = new DbHelperSQL();
            dbHelper.connectionString = PubConstant.ConnectionString + "; database=" + BusinessInReportData.DbName;

            if (BusinessInReportData.CodeWord.Trim() != "RalmevelWord")
            {
                return "";
            }

            //有供应商id传过来的情况下就不进行--先判断是否会传""

            int GysorKh = 0;
            // The same blank-ID substitution as the total report applies, so both reports send the
            // same arguments to the BLL.
            if (BusinessInReportData.BTypeID_.Trim() == "")

            {
                BusinessInReportData.BTypeID_ = "00000";
            }
            else
            {
                GysorKh = 5;
            }


            BLL.Interface.GetBTypeAPTotalReport cps = new BLL.Interface.GetBTypeAPTotalReport();
            return JsonConvert.SerializeObject(cps.DealersGetLineList(BusinessInReportData.DbName, BusinessInReportData.EditionName,
                BusinessInReportData.STypeID_, BusinessInReportData.BTypeID_, GysorKh, BusinessInReportData.CountNub,BusinessInReportData.LoginID));

        }
        #endregion



        [WebMethod(Description = "检测手机")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string DelarsPhoneChecked(string BelratorValue)
        {
            string key = "";
            try
            {
                //获取的值--注意传输文档，传输的前后格式要一样

                Model.JsonClass.PhoneCheckedRootObject PhoneCheckedData = (Model.JsonClass.PhoneCheckedRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PhoneCheckedRootObject));


                if (PhoneCheckedData.CodeWord.Trim() != "RalmevelWord")
                {

                    return "错误代码003";
                }



                //效验手机是否已经存在，同时判断是更新还是注册

                BLL.Interface.Belrator_DealersRegister eData = new BLL.Interface.Belrator_DealersRegister();


                // This call passes a fixed edition string instead of any edition from the request.
                key = eData.Register(PhoneCheckedData.DbName, "HHIIOrTop101", PhoneCheckedData.IfUpdate, PhoneCheckedData.PhoneNum, PhoneCheckedData.PhoneType, PhoneCheckedData.PhoneTel, PhoneCheckedData.LoginID, PhoneCheckedData.LoginName, PhoneCheckedData.UsePeople);




            }
            catch
            {

                return "错误代码003";


            }




            return key;


        }





        #region 办公室登录模块--在线验证

        /// <summary>
        /// 办公室登录模块--在线验证
        /// </summary>
        [WebMethod(Description = "登录--在线验证")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]


        public string DelarsLogin(string BelratorValue)
        {
            Model.JsonClass.LoginRootObject LoginData = (Model.JsonClass.LoginRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.LoginRootObject));
            if (LoginData.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            BLL.Interface.DealersLoginIFBLL lf = new BLL.Interface.DealersLoginIFBLL();

            // The fixed edition string matches the one used by DelarsPhoneChecked and
            // DelarsLogUpdatePwd.
            bool value = lf.GetLogin(LoginData.DbName, "HHIIOrTop101", LoginData.LoginID, LoginData.PassWord);
            // The reply has the same hand-built shape as Pigeon, for example {"success":"False"}
            // when the login fails.
            return "{\"success\":\"" + value.ToString() + "\"}";
        }

        #endregion




        #region 办公室修改密码模块

        /// <summary>
        /// 办公室修改密码模块--在线验证
        /// </summary>
        [WebMethod(Description = "修改密码")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string DelarsLogUpdatePwd(string BelratorValue)
        {


            Model.JsonClass.LogUpdatePwdRootObject LogUpdatePwdData = (Model.JsonClass.LogUpdatePwdRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.LogUpdatePwdRootObject));
            if (LogUpdatePwdData.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            BLL.Interface.DealersLoginIFBLL lgf = new BLL.Interface.DealersLoginIFBLL();

            // The BLL string is returned unserialized, as in LogUpdatePwd, but through the dealers
            // BLL with the fixed edition string.
            string value = lgf.UpdatePassword(LogUpdatePwdData.DbName, "HHIIOrTop101", LogUpdatePwdData.LoginID, LogUpdatePwdData.OldPassWord, LogUpdatePwdData.NewPassWord);

            return value;



        }
        #endregion

    }
}
