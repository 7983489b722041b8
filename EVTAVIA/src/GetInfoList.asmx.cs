using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Services;

using BLL.Interface;
using Newtonsoft.Json;

namespace EVTAVIA
{
    public partial class AndroidWebSevice : System.Web.Services.WebService
    {
        #region 扫描统计拜访数
        [WebMethod(Description = "统计拜访数")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string BaiFangCount(string BelratorValue)
        {
            // Every method first deserializes BelratorValue into its request type. Malformed JSON
            // makes JsonConvert throw before any field is read.
            Model.JsonClass.BaiFangCountRootObject TaskPar = (Model.JsonClass.BaiFangCountRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.BaiFangCountRootObject));
            // Only a ZT of exactly "1", untrimmed, goes to GetXuyifang. "0", " 1", an empty string
            // and a missing ZT all go to GetWeifang. Comparing a null string with == gives false,
            // so a missing ZT does not throw.
            if (TaskPar.ZT == "1")
            {
                return JsonConvert.SerializeObject(new GetStockReport().GetXuyifang(TaskPar.EditionName, TaskPar.LoginID, TaskPar.Date, TaskPar.CountNub, TaskPar.DbName));
            }
            else
            {
                return JsonConvert.SerializeObject(new GetStockReport().GetWeifang(TaskPar.EditionName, TaskPar.LoginID, TaskPar.Date, TaskPar.CountNub, TaskPar.DbName));
            }

        } 
        #endregion

        #region 应收应付报表
        [WebMethod(Description = "应收应付报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeAPTotalReport(string BelratorValue)
        {
            Model.JsonClass.GetBTypeAPTotalReportRootObject TaskPar = (Model.JsonClass.GetBTypeAPTotalReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBTypeAPTotalReportRootObject));
            // CodeWord is trimmed before the comparison, so surrounding whitespace still matches.
            // A missing CodeWord is null, and Trim on null throws NullReferenceException instead
            // of returning "". On a mismatch the reply is an empty string, not JSON, so callers
            // must treat "" as a rejection.
            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            // isAccessory is always "1" for this report; the request cannot change it.
            string isAccessory = "1";
            int radAccessory_ = 0;

            // A blank or whitespace-only BTypeID_ means all units: it becomes "00000" and
            // radAccessory_ stays 0. Any other value is passed on untrimmed with radAccessory_ 5.
            // For example, "" gives ("00000", 0), "0012" gives ("0012", 5) and " 0012 " gives ("
            // 0012 ", 5).
            if (TaskPar.BTypeID_.Trim() == "")
            {
                TaskPar.BTypeID_ = "00000";
            }
            else
            {          
               radAccessory_ = 5;
            }
           
            // The arguments are positional and must follow the parameter order of
            // GetBTypeAPTotalReport. The compiler does not catch two same-typed values that trade
            // places.
            return JsonConvert.SerializeObject(new GetStockReport().GetBTypeAPTotalReport(TaskPar.EditionName, TaskPar.STypeID_, TaskPar.BTypeID_, radAccessory_, TaskPar.CountNub, TaskPar.LoginID, isAccessory, TaskPar.DbName, TaskPar.isShowAPZero, TaskPar.isShowARZero));
        }
        #endregion

        #region 应收应付线性报表
        /// <summary>
        /// 应收应付线性报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "应收应付报线性表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeAPTotalLinearReport(string BelratorValue)
        {
            Model.JsonClass.GetBTypeAPTotalLinearReportRootObject TaskPar = (Model.JsonClass.GetBTypeAPTotalLinearReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBTypeAPTotalLinearReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            int radAccessory_ = 0;
            // This uses the same blank-to-"00000" and 0/5 rule as the total report, so both views
            // select the same rows for the same request. The linear call takes no isAccessory
            // argument.
            if (TaskPar.BTypeID_.Trim() == "")
            {
                TaskPar.BTypeID_ = "00000";
            }
            else
            {
                radAccessory_ = 5;
            }
            return JsonConvert.SerializeObject(new GetStockReport().GetBTypeAPTotalLinerReport(TaskPar.EditionName, TaskPar.STypeID_, TaskPar.BTypeID_, radAccessory_, TaskPar.CountNub, TaskPar.LoginID, TaskPar.DbName, TaskPar.isShowAPZero, TaskPar.isShowARZero));
        }
        #endregion

        #region 应收明细报表

        /// <summary>
        /// 应收明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "应收明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetReceivableListReport(string BelratorValue)
        {
            // BTypeID_ is passed through without the "00000" default that the total reports apply,
            // so a blank value reaches the report still blank.
            Model.JsonClass.GetReceivableListReportRootObject TaskPar = (Model.JsonClass.GetReceivableListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetReceivableListReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            else
                return JsonConvert.SerializeObject(new GetStockReport().GetReceivableList(TaskPar.EditionName, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.DbName));
        }

        #region 服装应收明细报表
        /// <summary>
        /// 服装应收明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 服装应收明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetReceivableListReportfz(string BelratorValue)
        {
            // This uses the same request type and CodeWord test as GetReceivableListReport; only
            // the report call, GetReceivableListfz, differs.
            Model.JsonClass.GetReceivableListReportRootObject TaskPar = (Model.JsonClass.GetReceivableListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetReceivableListReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            else
                return JsonConvert.SerializeObject(new GetStockReport().GetReceivableListfz(TaskPar.EditionName, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.DbName));
        }
        #endregion
        #endregion

        #region 应付明细报表

        /// <summary>
        /// 应付明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "应付明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPayableListReport(string BelratorValue)
        {
            // Payable requests reuse the receivable request type, so a client sends the same
            // fields to both list reports.
            Model.JsonClass.GetReceivableListReportRootObject TaskPar = (Model.JsonClass.GetReceivableListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetReceivableListReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            else
                return JsonConvert.SerializeObject(new GetStockReport().GetPayableListReport(TaskPar.EditionName, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.DbName));
        }

        #region 服装应付明细报表
        /// <summary>
        /// 服装应付明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 服装应付明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPayableListReportfz(string BelratorValue)
        {
            // This takes the same request shape as GetPayableListReport and sends it to
            // GetPayableListfz.
            Model.JsonClass.GetReceivableListReportRootObject TaskPar = (Model.JsonClass.GetReceivableListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetReceivableListReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            else
                return JsonConvert.SerializeObject(new GetStockReport().GetPayableListfz(TaskPar.EditionName, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.DbName));
        }
        #endregion
        #endregion

        #region 现金银行余额报表
        /// <summary>
        /// 现金银行余额报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns>现金银行余额报表数据</returns>
        [WebMethod(Description = "现金银行余额报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetATypeTotalReport(string BelratorValue)
        {
            Model.JsonClass.GetATypeTotalReportRootObject TaskPar = (Model.JsonClass.GetATypeTotalReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetATypeTotalReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            // The cash and bank reports default a blank ATypeID_ to "00001", not "00000", and have
            // no radAccessory_ level.
            if (TaskPar.ATypeID_.Trim()=="")
            {
                TaskPar.ATypeID_ = "00001";
            }
            GetATypeTotalReport GetATypeTotalReport = new GetATypeTotalReport();
            // isAccessory is fixed at "1" here as well.
            string isAccessory = "1";
            return JsonConvert.SerializeObject(GetATypeTotalReport.GetList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.ATypeID_,TaskPar.CountNub, isAccessory, TaskPar.LoginID, TaskPar.DbName));
        }
        #endregion

        #region 银行帐户明细帐功能
        /// <summary>
        /// 银行帐户明细帐功能
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "银行帐户明细帐功能")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetATypeDetailTotalReport(string BelratorValue)
        {
            Model.JsonClass.GetATypeTotalDetailReportRootObject TaskPar = (Model.JsonClass.GetATypeTotalDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetATypeTotalDetailReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            // This uses the same "00001" default as GetATypeTotalReport, so the detail and total
            // views start from the same account when none is given.
            if (TaskPar.ATypeID_.Trim() == "")
            {
                TaskPar.ATypeID_ = "00001";
            }
            GetATypeTotalReport GetATypeTotalReport = new GetATypeTotalReport();
            string isAccessory = "1";
            // CountNub sits between BeginDate and EndDate because that is GetDetailList's
            // parameter order. Keep this order when editing the call.
            return JsonConvert.SerializeObject(GetATypeTotalReport.GetDetailList(TaskPar.EditionName, TaskPar.BeginDate, TaskPar.CountNub, TaskPar.EndDate, TaskPar.STypeID_, TaskPar.ATypeID_, isAccessory, TaskPar.LoginID, TaskPar.DbName));
        } 
        #endregion

        #region 商品销售统计表
        /// <summary>
        /// 商品销售统计表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "商品销售统计表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeSaleReport(string BelratorValue)
        {
            Model.JsonClass.GetPTypeSaleReportRootObject TaskPar = (Model.JsonClass.GetPTypeSaleReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetPTypeSaleReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            int radAccessory_ = 0;
            // Only PTypeID_ is defaulted and decides radAccessory_. KTypeID_, ETypeID_ and
            // BTypeID_ are passed exactly as received.
            if (TaskPar.PTypeID_.Trim() == "")
            {
                TaskPar.PTypeID_ = "00000";
            }
            else
            {
                radAccessory_ = 5;
            }
            GetPTypeSaleReport GetPTypeSaleReport = new GetPTypeSaleReport();
            // The literal "1" values and the trailing NotZreo and GroupID are matched by position
            // to GetList's parameters. Inserting an argument shifts every value after it.
            return JsonConvert.SerializeObject(GetPTypeSaleReport.GetList(TaskPar.EditionName,TaskPar.SortID, TaskPar.STypeID_,TaskPar.BeginDate, TaskPar.EndDate, TaskPar.KTypeID_, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, radAccessory_, TaskPar.CountNub, TaskPar.LoginID, "1", "1", TaskPar.DTypeID_, "1", TaskPar.DbName,TaskPar.NotZreo,TaskPar.GroupID));
        } 
        #endregion

        #region 客户销售统计表
        /// <summary>
        /// 客户销售统计表服务器端
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "客户销售统计表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeSaleReport(string BelratorValue)
        {
            // The customer report reuses the product sales request type. Here BTypeID_, not
            // PTypeID_, decides the default and radAccessory_.
            Model.JsonClass.GetPTypeSaleReportRootObject TaskPar = (Model.JsonClass.GetPTypeSaleReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetPTypeSaleReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            int radAccessory_ = 0;
            // A blank BTypeID_ gives ("00000", 0); anything else is sent as-is with 5.
            if (TaskPar.BTypeID_.Trim() == "")
            {
                TaskPar.BTypeID_ = "00000";
            }
            else
            {
                radAccessory_ = 5;
            }
            GetBTypeSaleReport GetBTypeSaleReport = new GetBTypeSaleReport();
            return JsonConvert.SerializeObject(GetBTypeSaleReport.GetList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.KTypeID_, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, radAccessory_, TaskPar.CountNub, TaskPar.LoginID, "1", "1", TaskPar.DTypeID_, "1", TaskPar.DbName,TaskPar.NotZreo));
        } 
        #endregion

        #region 职员销售统计

        /// <summary>
        /// 职员销售统计
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "职员销售统计表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetEmployeeSaleReport(string BelratorValue)
        {
            Model.JsonClass.GetEmployeeSaleReportRootObject TaskPar = (Model.JsonClass.GetEmployeeSaleReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetEmployeeSaleReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            int radAccessory_ = 0;
            // This report treats an explicit "00000" the same as a blank: both give radAccessory_
            // 0. The other reports give 5 whenever a non-blank ID is sent, including "00000". The
            // "00000" comparison is not trimmed, so " 00000" still gives 5.
            if (TaskPar.ETypeID_.Trim() == "")
            {
                TaskPar.ETypeID_ = "00000";//默认全部
                radAccessory_ = 0;
            }
            else if (TaskPar.ETypeID_ == "00000")
            {
                radAccessory_ = 0;
            }
            else
            {
                radAccessory_ = 5;
            }
            GetEmployeeSale GetEmployeeSale = new GetEmployeeSale();
            // radAccessory_ comes after LoginID in this call, not after BTypeID_ as in the other
            // sales GetList calls, following GetEmployeeSale.GetList's order.
            return JsonConvert.SerializeObject(GetEmployeeSale.GetList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, TaskPar.KTypeID_, TaskPar.CountNub, TaskPar.LoginID, radAccessory_, "1", "1", "1", "1", TaskPar.DbName));
        }
        #endregion

        #region 仓库销售统计表
        /// <summary>
        /// 仓库销售统计表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "仓库销售统计表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockSaleReport(string BelratorValue)
        {
            Model.JsonClass.GetPTypeSaleReportRootObject TaskPar = (Model.JsonClass.GetPTypeSaleReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetPTypeSaleReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            int radAccessory_ = 0;
            // KTypeID_ decides the default and radAccessory_ here. The request still goes to
            // GetPTypeSaleReport, through GetStockList.
            if (TaskPar.KTypeID_.Trim() == "")
            {
                TaskPar.KTypeID_ = "00000";
            }
            else
            {
                radAccessory_ = 5;
            }
            GetPTypeSaleReport GetPTypeSaleReport = new GetPTypeSaleReport();
            return JsonConvert.SerializeObject(GetPTypeSaleReport.GetStockList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.KTypeID_, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, radAccessory_, TaskPar.CountNub, TaskPar.LoginID, "1", "1", TaskPar.DTypeID_, "1", "1", TaskPar.DbName,TaskPar.NotZreo));
        } 
        #endregion

        #region 销售明细报表
        /// <summary>
        /// 销售明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "销售明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleDetailReport(string BelratorValue)
        {
            // No ID defaulting happens in the detail report; every ID reaches GetList as sent.
            Model.JsonClass.GetSaleDetailReportRootObject TaskPar = (Model.JsonClass.GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetSaleDetailReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            GetSaleDetailReport GetSaleDetailReport = new GetSaleDetailReport();
            return JsonConvert.SerializeObject(GetSaleDetailReport.GetList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.KTypeID_, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.LoginID, "1", "1", "1", TaskPar.DbName, TaskPar.NotZreo, TaskPar.DTypeID_));
        }
        #endregion

        #region 历销

        /// <summary>
        /// 销售历销
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "历销")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleReport(string BelratorValue)
        {
            // This shares the request type with the sale detail report. GetlxList takes only two
            // literal flags and no NotZreo or DTypeID_.
            Model.JsonClass.GetSaleDetailReportRootObject TaskPar = (Model.JsonClass.GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetSaleDetailReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            GetSaleDetailReport GetSaleDetailReport = new GetSaleDetailReport();
            return JsonConvert.SerializeObject(GetSaleDetailReport.GetlxList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.KTypeID_, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.LoginID, "1", "1", TaskPar.DbName));
        }
        #endregion

        #region 服装商品销售数据

        /// <summary>
        /// 服装商品销售数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装商品销售数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetFZSaleDetailReport(string BelratorValue)
        {
            Model.JsonClass.GetSaleDetailReportRootObject TaskPar = (Model.JsonClass.GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetSaleDetailReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            GetSaleDetailReport GetSaleDetailReport = new GetSaleDetailReport();
            // This uses the same request and fixed "1" flags as GetSaleDetailReport, sent to
            // GetFZList; NotZreo and DTypeID_ are not passed.
            return JsonConvert.SerializeObject(GetSaleDetailReport.GetFZList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.KTypeID_, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.LoginID, "1", "1", "1", TaskPar.DbName));
        } 
        #endregion

        #region 服装--历销

        /// <summary>
        /// 服装--历销
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装--历销")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetFZlxSaleDetailReport(string BelratorValue)
        {
            Model.JsonClass.GetSaleDetailReportRootObject TaskPar = (Model.JsonClass.GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetSaleDetailReportRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }
            GetSaleDetailReport GetSaleDetailReport = new GetSaleDetailReport();
            // This differs from GetFZSaleDetailReport only in calling GetFZlxList.
            return JsonConvert.SerializeObject(GetSaleDetailReport.GetFZlxList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.KTypeID_, TaskPar.PTypeID_, TaskPar.ETypeID_, TaskPar.BTypeID_, TaskPar.CountNub, TaskPar.LoginID, "1", "1", "1", TaskPar.DbName));
        } 
        #endregion

        #region 服装查询门店要货单
        /// <summary>
        /// 服装查询门店要货单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装查询门店要货单")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string FZSearchFZGetBillCourse(string BelratorValue)
        {
            Model.JsonClass.FZSearchFZGetBillCourseRootObject TaskPar = (Model.JsonClass.FZSearchFZGetBillCourseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.FZSearchFZGetBillCourseRootObject));


            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }

            GetSaleDetailReport GetSaleDetailReport = new GetSaleDetailReport();
            // The filters, the two date ranges and State are forwarded without defaults or
            // trimming.
            return JsonConvert.SerializeObject(GetSaleDetailReport.GetFZFZGetBillCourse(TaskPar.EditionName, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.State, TaskPar.EtypeID_, TaskPar.BillCode, TaskPar.KtypeID_, TaskPar.KtypeID2_, TaskPar.PtypeID_, TaskPar.SaveBeginDate, TaskPar.SaveEnddate, TaskPar.CountNub, TaskPar.LoginID, TaskPar.StypeID_, TaskPar.DbName));
        }
        #endregion
        #region 服装查询配货单验收查询明细接口
        /// <summary>
        /// 服装查询配货单验收查询明细接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装查询配货单验收查询明细接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string FZSearchFZGetBillCourseDetail(string BelratorValue)
        {
            Model.JsonClass.GetFZFZGetBillCourseDetailRootObject TaskPar = (Model.JsonClass.GetFZFZGetBillCourseDetailRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetFZFZGetBillCourseDetailRootObject));

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                return "";
            }

            GetSaleDetailReport GetSaleDetailReport = new GetSaleDetailReport();
            // Only Vchcode selects the voucher whose lines are returned; CountNub and DbName go
            // with it.
            return JsonConvert.SerializeObject(GetSaleDetailReport.GetFZFZGetBillCourseDetail(TaskPar.EditionName, TaskPar.Vchcode, TaskPar.CountNub,TaskPar.DbName));
        }
        #endregion

        #region 经销商-业务历程报表第一部分--查询相关所有订单
        /// <summary>
        /// 经销商-业务历程报表第一部分--查询相关所有订单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "经营历程状况报表OR业务草稿报表 第一部分--查询相关所有订单")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBusinessInReport(string BelratorValue)
        {
            Model.JsonClass.GetBusinessInReportRootObject TaskPar = (Model.JsonClass.GetBusinessInReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBusinessInReportRootObject));

            GetBusinessInReport GetBusinessInReport = new GetBusinessInReport();
            // All fields are forwarded unchanged in GetList's positional order; no IDs are
            // defaulted.
            return JsonConvert.SerializeObject(GetBusinessInReport.GetList(TaskPar.EditionName, TaskPar.SortID, TaskPar.STypeID_, TaskPar.IsBusiness, TaskPar.BTypeID_, TaskPar.ETypeID_, TaskPar.ETypeID2_, TaskPar.KTypeID_, TaskPar.DTypeID_, TaskPar.BillCode, TaskPar.BillType, TaskPar.Comment, TaskPar.BeginDate, TaskPar.EndDate, TaskPar.JHBeginDate, TaskPar.JHEndDate, TaskPar.ZT, TaskPar.DJTQ, TaskPar.CountNub, TaskPar.LoginID, TaskPar.PTypeID_, TaskPar.DbName));
        }
        #endregion

        #region 经销商-业务历程报表第二部分--根据类型ID和单据ID查表头
        /// <summary>
        /// 经销商-业务历程报表第二部分--根据类型ID和单据ID查表头
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "经营历程状况报表OR业务草稿报表 第二部分--根据类型ID和单据ID查表头")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBusinessBillReport(string BelratorValue)
        {
            Model.JsonClass.GetBusinessBillReportRootObject TaskPar = (Model.JsonClass.GetBusinessBillReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBusinessBillReportRootObject));

            GetBusinessBillReport GetBusinessBillReport = new GetBusinessBillReport();
            // The header is selected by BillTypeID together with BillNumberID; both come straight
            // from the request.
            return JsonConvert.SerializeObject(GetBusinessBillReport.GetList(TaskPar.EditionName, TaskPar.SortID, TaskPar.IsBusiness, TaskPar.BillTypeID, TaskPar.BillNumberID, TaskPar.DbName));
        }
        #endregion

        #region 经销商-业务历程报表第三部分---------根据类型ID和单据ID查表身
        /// <summary>
        /// 经销商-业务历程报表第三部分---------根据类型ID和单据ID查表身
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "经营历程状况报表OR业务草稿报表 第三部分---------根据类型ID和单据ID查表身")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBusinessBillListReport(string BelratorValue)
        {
            Model.JsonClass.GetBusinessBillListReportRootObject TaskPar = (Model.JsonClass.GetBusinessBillListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBusinessBillListReportRootObject));

            GetBusinessBillListReport GetBusinessBillListReport = new GetBusinessBillListReport();
            // UsedType sits before IsBusiness here, unlike the header call. Keep the order matched
            // to GetBusinessBillListReport.GetList.
            return JsonConvert.SerializeObject(GetBusinessBillListReport.GetList(TaskPar.EditionName, TaskPar.SortID, TaskPar.UsedType, TaskPar.IsBusiness, TaskPar.BillTypeID, TaskPar.BillNumberID, TaskPar.CountNub, TaskPar.DbName));
        }
        #endregion

        #region 根据数据库名称，表名，表结构名称和修改时间下载数据
        [WebMethod(Description = "商品图片数据包更新接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpdateRalmevelPicDatabase(string BelratorValue)
        {
            // The update endpoints always reply with a one-element JSON array of Successs, even on
            // rejection, unlike the report methods, which reply "".
            Model.JsonClass.UpdateRalmevelDatabaseRootObject TaskPar = (Model.JsonClass.UpdateRalmevelDatabaseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdateRalmevelDatabaseRootObject));
            List<Model.JsonClass.Successs> Successs = new List<Model.JsonClass.Successs>();
            string SuccessValue = "";
            // Version is tested before CodeWord, and both failures yield "-1", so a client cannot
            // tell which check failed. Version must be exactly "1" after trimming.
            if (TaskPar.Version.Trim() != "1")//判断接口版本一致性
            {
                SuccessValue = "-1";
                Successs.Add(new Model.JsonClass.Successs() { Success = SuccessValue });
                return JsonConvert.SerializeObject(Successs);
            }

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")//接口密令是否正确
            {
                SuccessValue = "-1";
                Successs.Add(new Model.JsonClass.Successs() { Success = SuccessValue });
                return JsonConvert.SerializeObject(Successs);
            }
            #region 调用相关函数
            UpdateRalmevelDatabase UpdateRalmevelDatabase = new UpdateRalmevelDatabase();
            // The "-1" start value is always overwritten; the reply carries whatever
            // UpdateRalmevelPicDatabases returns.
            string success = "-1";
            // xiwamaxtime is forwarded only by the picture variant; UpdateRalmevelDatabases takes
            // no time argument.
            success = UpdateRalmevelDatabase.UpdateRalmevelPicDatabases(TaskPar.DbName, TaskPar.EditionName, TaskPar.xiwamaxtime);
            Successs.Add(new Model.JsonClass.Successs() { Success = success });
            return JsonConvert.SerializeObject(Successs);
            #endregion

        }


            [WebMethod(Description = "数据包更新接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpdateRalmevelDatabase(string BelratorValue)
        {
            Model.JsonClass.UpdateRalmevelDatabaseRootObject TaskPar = (Model.JsonClass.UpdateRalmevelDatabaseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdateRalmevelDatabaseRootObject));
            List<Model.JsonClass.Successs> Successs = new List<Model.JsonClass.Successs>();
            string SuccessValue = "";
            // The checks are the same as for the picture update, in the same order with the same
            // "-1" reply, so clients can handle both endpoints alike.
            if (TaskPar.Version.Trim()!="1")//判断接口版本一致性
            {
                SuccessValue = "-1";
                Successs.Add(new Model.JsonClass.Successs() { Success = SuccessValue });
                return JsonConvert.SerializeObject(Successs);
            }

            if (TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")//接口密令是否正确
            {
                SuccessValue = "-1";
                Successs.Add(new Model.JsonClass.Successs() { Success = SuccessValue });
                return JsonConvert.SerializeObject(Successs);
            }
            #region 调用相关函数
            UpdateRalmevelDatabase UpdateRalmevelDatabase = new UpdateRalmevelDatabase();
            string success = "-1";
            // Only DbName and EditionName are passed, so every call asks for the same data
            // regardless of any time in the request.
            success = UpdateRalmevelDatabase.UpdateRalmevelDatabases(TaskPar.DbName, TaskPar.EditionName);
            Successs.Add(new Model.JsonClass.Successs() { Success = success });
            return JsonConvert.SerializeObject(Successs);
            #endregion

        }
        #endregion
        
        #region 数据差异化下载
        [WebMethod(Description = "数据差异化下载")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpdateRalmevelCYDatabase(string BelratorValue)
        {
            Model.JsonClass.UpdateRalmevelCYDatabaseRootObject TaskPar = (Model.JsonClass.UpdateRalmevelCYDatabaseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpdateRalmevelCYDatabaseRootObject));
            UpdateRalmevelDatabase UpdateRalmevelDatabase = new UpdateRalmevelDatabase();
            // The result is serialized directly, not wrapped in the Successs array used by the
            // other update endpoints.
            return JsonConvert.SerializeObject(UpdateRalmevelDatabase.GetRalmevelCYDatabase(TaskPar.EditionName, TaskPar.XiwamaxTime, TaskPar.XiwamaxNumber,TaskPar.Table, (TaskPar.DbName)));
        } 
        #endregion

        #region 增加获取某个商品图片的接口
        [WebMethod(Description = "增加获取某个商品图片的接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeImage(string BelratorValue)
        {
            Model.JsonClass.GetPTypeImageRootObject TaskPar = (Model.JsonClass.GetPTypeImageRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetPTypeImageRootObject));
            UpdateRalmevelDatabase UpdateRalmevelDatabase = new UpdateRalmevelDatabase();
            // The result of GetPTypeImage is serialized directly; NubCount is forwarded as
            // received.
            return JsonConvert.SerializeObject(UpdateRalmevelDatabase.GetPTypeImage((TaskPar.DbName), TaskPar.EditionName, TaskPar.PtypeID_,TaskPar.NubCount));
        } 
        #endregion

        #region 获取DB包生成时间
        [WebMethod(Description = "获取DB包生成时间")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDBtime(string BelratorValue)
        {
            Model.JsonClass.GetDBtimeRootObject TaskPar = (Model.JsonClass.GetDBtimeRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetDBtimeRootObject));
            List<Model.JsonClass.Successs> Successs = new List<Model.JsonClass.Successs>();
            string Succes = string.Empty;
            // Rejection here yields "-2", unlike the "-1" of the update endpoints. ||
            // short-circuits, so a wrong Version rejects without reading CodeWord; a null CodeWord
            // only throws when Version is "1".
            if (TaskPar.Version.Trim() != "1" || TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                Succes = "-2";
                Successs.Add(new Model.JsonClass.Successs() { Success = Succes });
                return JsonConvert.SerializeObject(Successs);
            }
            else
            {
                GetDBtime GetDBtime = new GetDBtime();
                // The string from GetTimes becomes the Success value unchanged.
                Succes = GetDBtime.GetTimes(TaskPar.DbName);
                Successs.Add(new Model.JsonClass.Successs() { Success = Succes });
                return JsonConvert.SerializeObject(Successs);
            }
        } 
        #endregion

        #region 经销商获取DB包生成时间
        [WebMethod(Description = "经销商获取DB包生成时间")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDBtimeDealers(string BelratorValue)
        {
            Model.JsonClass.GetDBtimeRootObject TaskPar = (Model.JsonClass.GetDBtimeRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetDBtimeRootObject));
            List<Model.JsonClass.Successs> Successs = new List<Model.JsonClass.Successs>();
            string Succes = string.Empty;
            if (TaskPar.Version.Trim() != "1" || TaskPar.CodeWord.Trim() != "YOUR_CODE_WORD")
            {
                Succes = "-2";
                Successs.Add(new Model.JsonClass.Successs() { Success = Succes });
                return JsonConvert.SerializeObject(Successs);
            }
            else
            {
                GetDBtime GetDBtime = new GetDBtime();
                // This differs from GetDBtime only in calling GetTimesDealers; the checks and the
                // "-2" rejection are the same.
                Succes = GetDBtime.GetTimesDealers(TaskPar.DbName);
                Successs.Add(new Model.JsonClass.Successs() { Success = Succes });
                return JsonConvert.SerializeObject(Successs);
            }
        } 
        #endregion
    }
}
