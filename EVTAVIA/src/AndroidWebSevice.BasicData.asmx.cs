using BLL.Interface;
using DBUtility;
using DBUtility.PhoneInterface;
using static Model.JsonClass;
using Newtonsoft.Json;
using System;
using System.Web;
using System.Web.Services;

namespace EVTAVIA
{
    public partial class AndroidWebSevice : System.Web.Services.WebService
    {
        /// <summary>
        /// 增加备忘功能
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="增加备忘功能")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string InsertBTypeNote(string BelratorValue) 
        {

            // Deserialization runs before the try block. Malformed JSON therefore throws out of
            // the web method instead of returning "error", and a null result makes the next field
            // access throw as well.
            InsertBTypeNoteRootObject getJson = (InsertBTypeNoteRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(InsertBTypeNoteRootObject)); 

            try
            {
                Belrator_BTypeNoteBLL bll = new Belrator_BTypeNoteBLL();

                // On any exception from the business layer, the client gets the bare text error
                // rather than JSON. The other note methods below follow the same pattern.
                return JsonConvert.SerializeObject(bll.InsertData(getJson.DbName, getJson.EditionName, getJson.LoginID, getJson.BTypeID_, getJson.Content, getJson.Comment));

            }
            catch (Exception)
            {

                return "error";
            }


        }

        /// <summary>
        /// 完成备忘接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(Description = "完成备忘接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string FinishBTypeNote(string BelratorValue)
        {

            // As in InsertBTypeNote, a parse failure here is outside the try, and only
            // business-layer failures are turned into "error".
            FinishBTypeNoteRootObject getJson = (FinishBTypeNoteRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(FinishBTypeNoteRootObject));

            try
            {
                Belrator_BTypeNoteBLL bll = new Belrator_BTypeNoteBLL();

                return JsonConvert.SerializeObject(bll.FinishData(getJson.DbName, getJson.EditionName, getJson.LoginID, getJson.NoteID, getJson.Comment));

            }
            catch (Exception)
            {

                return "error";
            }


        }

        /// <summary>
        /// 查询备忘接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(Description = "查询备忘接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string LookBTypeNote(string BelratorValue)
        {

            // Only failures inside the try are mapped to "error". Parse failures of BelratorValue
            // propagate to the caller.
            LookBTypeNoteRootObject getJson = (LookBTypeNoteRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(LookBTypeNoteRootObject));

            try
            {
                Belrator_BTypeNoteBLL bll = new Belrator_BTypeNoteBLL();

                return JsonConvert.SerializeObject(bll.GetBelrator_BTypeNote(getJson.DbName, getJson.EditionName, getJson.LoginID, getJson.BTypeID_, getJson.BeginDate, getJson.EndDate, getJson.State, getJson.UserID));

            }
            catch
            {

                return "error";
            }


        }



        #region 签到管控
        /// <summary>
        /// 业务行程
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="业务行程")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetBtypeSignData(string BelratorValue)
        {

            // This method checks the code word first. On a mismatch, or on a business-layer
            // failure, it returns the unquoted text error.
            GetBtypeSignRootObject getJson = (GetBtypeSignRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBtypeSignRootObject));

            // CodeWord is trimmed before the comparison, so surrounding spaces are accepted. A
            // missing CodeWord is null, and Trim then throws before any data is read.
            if (getJson.CodeWord.Trim() != "RalmevelWord")
            {

                return "error";
            }

            try
            {
                GetBtypeSignDataBLL bll = new GetBtypeSignDataBLL();

                return JsonConvert.SerializeObject(bll.GetTableByData(getJson.DbName, getJson.EditionName, getJson.BeginDate, getJson.EndDate, getJson.EtypeID_, getJson.BTypeID_, getJson.CountNub, getJson.LoginID));

            }
            catch (Exception)
            {

                return "error";
            }


        }


        #endregion


        #region 拍照业务板块

        /// <summary>
        /// 获取商品图片
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取商品图片")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetPtypeImages(string BelratorValue)
        {

            // This method returns an empty string on a mismatch, not "error". Clients must treat
            // both forms as failure.
            GetPtypeImagesRootObject getJson = (GetPtypeImagesRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPtypeImagesRootObject));
            if (getJson.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }
            Belrator_PtypeImageBLL bll = new Belrator_PtypeImageBLL();

            // The edition name is the fixed value HHIIOrTop101. EditionName from the request is
            // ignored here, unlike the other methods.
            return JsonConvert.SerializeObject(bll.GetPtypeImages(getJson.DbName, "HHIIOrTop101", getJson.CountNub, getJson.PTypeID_));
        }

        #endregion





        #region 盘点业务

        /// <summary>
        /// 服装盘点准备
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="服装盘点准备")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string StockPDState(string BelratorValue)
        {
            StockPDStateRootObject getJson = (StockPDStateRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(StockPDStateRootObject));
            // On a code-word mismatch, the result is the JSON-serialized string "error" including
            // its quotes, not the bare text returned by InsertBTypeNote.
            if (getJson.CodeWord.Trim() != "RalmevelWord")
            {

                return JsonConvert.SerializeObject("error");
            }

            GetStockPDState bll = new GetStockPDState();

            return JsonConvert.SerializeObject(bll.StockPDState(getJson.DbName, getJson.EditionName, getJson.KTypeID_, getJson.Time));
        }






        #endregion

        #region 会员卡业务


        /// <summary>
        /// 新增会员卡
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="EditionName"></param>
        /// <param name="BelratorValue"></param>
        /// <param name="CodeWord"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="新增会员卡")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string InsertVipCard(string DbName, string EditionName, string BelratorValue, string CodeWord)
        {
            // The code word arrives as its own parameter and is checked before BelratorValue is
            // parsed, so a mismatch never touches the payload. A null CodeWord throws here.
            if (CodeWord.Trim() != "RalmevelWord")
            {

                return JsonConvert.SerializeObject("error");
            }

            InsertVipCardBLL cardBll = new InsertVipCardBLL();

            // Only the card fields come from BelratorValue. DbName and EditionName are taken from
            // the separate method parameters, not from the JSON.
            Model.InsertVip getJson = (Model.InsertVip)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.InsertVip));

            return JsonConvert.SerializeObject(cardBll.InsertVipCard(DbName, EditionName, getJson));
        }


        #endregion

        #region 商品收藏功能

        /// <summary>
        /// 商品收藏增加
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="商品收藏增加")]

        public bool AddPtypeCollection(string BelratorValue)
        {

            // Adds the posted products as the user's favourites. PTypeIDList must not be null,
            // because Count is read without a check.
            PtypeCollectionAddObject getJsonObj = (PtypeCollectionAddObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PtypeCollectionAddObject));

            PtypeCollectionBLL bll = new PtypeCollectionBLL();

            Model.Belrator_PtypeCollectionEntity model = null;

            string userid = getJsonObj.LoginId;

            // This step removes every existing favourite row for this login before the loop runs.
            // The posted list therefore replaces the user's whole collection instead of adding to
            // it. An empty PTypeIDList leaves the user with no favourites, and the method returns
            // true.
            bll.DeleteBelrator_PtypeCollection(getJsonObj.DbName, getJsonObj.EditionName, userid);

            bool result = true;

            for (int i = 0; i < getJsonObj.PTypeIDList.Count; i++)
            {
                model = new Model.Belrator_PtypeCollectionEntity();
                // Each row gets its own new GUID string as Nub, so posting the same product twice
                // produces two rows with different keys.
                model.Nub = Guid.NewGuid().ToString();
                model.Ptypeid_ = getJsonObj.PTypeIDList[i].ToString();
                model.LoginId = userid;
                // Only the server's local date is stored, in yyyy-MM-dd form, for example
                // 2024-03-09, so rows created on the same day cannot be told apart by time.
                model.Createdate = DateTime.Now.ToString("yyyy-MM-dd");

                result = bll.AddBelrator_PtypeCollection(getJsonObj.DbName, getJsonObj.EditionName, model);
            }

            // result is overwritten on every pass, so it holds only the outcome of the last
            // AddBelrator_PtypeCollection call. With an empty list it keeps its starting value,
            // true.
            return result;
        }


        /// <summary>
        /// 商品收藏信息获取
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="商品收藏信息获取")]

        public string GetPtypeCollection(string BelratorValue)
        {

            PtypeCollectionGetObject getJsonObj = (PtypeCollectionGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PtypeCollectionGetObject));

            PtypeCollectionBLL bll = new PtypeCollectionBLL();

            // The login condition is built as text. Each single quote in LoginId is doubled so the
            // value stays inside the quoted literal: O'Neil becomes loginid='O''Neil'. A null
            // LoginId gives loginid=''.
            return JsonConvert.SerializeObject(bll.GetPtypeCollection(getJsonObj.DbName, getJsonObj.EditionName, " loginid='" + (getJsonObj.LoginId ?? "").Replace("'", "''") + "'"));
        }

        #endregion

        #region 会员充值及消费

        /// <summary>
        /// 会员的充值单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="会员的充值单")]

        public string VipCardRecharge(string BelratorValue)
        {

            VipCardRechargeoObject getJsonObj = (VipCardRechargeoObject)JsonConvert.DeserializeObject(BelratorValue, typeof(VipCardRechargeoObject));

            GetVipCard bll = new GetVipCard();

            return JsonConvert.SerializeObject(bll.VipCardRecharge(getJsonObj.DbName, getJsonObj.EditionName, getJsonObj.CardNO, getJsonObj.ETypeID_, getJsonObj.STypeID_, getJsonObj.PayAtypeID_, getJsonObj.PayMoney
                , getJsonObj.Preferential, getJsonObj.Comment, getJsonObj.LoginID, getJsonObj.BillCode));
        }

        /// <summary>
        /// 会员的充值明细
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="会员的充值明细")]

        public string GetVipCardRecharge(string BelratorValue)
        {

            VipCardRechargeObject getJsonObj = (VipCardRechargeObject)JsonConvert.DeserializeObject(BelratorValue, typeof(VipCardRechargeObject));

            GetVipCard bll = new GetVipCard();

            return JsonConvert.SerializeObject(bll.GetVipCardRecharge(getJsonObj.DbName, getJsonObj.EditionName, getJsonObj.CardNO, getJsonObj.LoginId, getJsonObj.StartDate
                , getJsonObj.EndDate, getJsonObj.CountNub));
        }


        /// <summary>
        /// 会员的消费明细
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>

        [System.Web.Services.WebMethod(Description="会员的消费明细")]

        public string GetVipCardConsumption(string BelratorValue)
        {

            VipCardConsumptionObject getJsonObj = (VipCardConsumptionObject)JsonConvert.DeserializeObject(BelratorValue, typeof(VipCardConsumptionObject));

            GetVipCard bll = new GetVipCard();

            return JsonConvert.SerializeObject(bll.GetVipCardConsumption(getJsonObj.DbName, getJsonObj.EditionName, getJsonObj.CardNO, getJsonObj.LoginId, getJsonObj.StartDate
                , getJsonObj.EndDate, getJsonObj.CardType, getJsonObj.VipCardName, getJsonObj.VipCardPhone, getJsonObj.CountNub));
        }


        /// <summary>
        /// 会员生日查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>

        [System.Web.Services.WebMethod(Description="会员生日查询")]

        public string GetVipCardBirthday(string BelratorValue)
        {

            GetVipCardBirthdayObject getJsonObj = (GetVipCardBirthdayObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetVipCardBirthdayObject));

            GetVipCard bll = new GetVipCard();

            return JsonConvert.SerializeObject(bll.GetVipCardBirthday(getJsonObj.DbName, getJsonObj.EditionName, getJsonObj.STypeID_, getJsonObj.BeginDate
                , getJsonObj.EndDate, getJsonObj.CountNub));
        }

        #endregion

        #region 经营历程板块

        /// <summary>
        /// 经营历程单据查看相关附件
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="经营历程单据查看相关附件")]

        public string GetBillLookFujin(string BelratorValue)
        {

            GetBillLookFujinObject getJsonObj = (GetBillLookFujinObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBillLookFujinObject));

            GetBusinessBillListReport bll = new GetBusinessBillListReport();

            // The business method takes EditionName first and DbName second, the reverse of most
            // calls in this file. Swapping them passes the wrong values without any compile error.
            return JsonConvert.SerializeObject(bll.GetBillLookFujin(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.BillNumberID));

        }

        #endregion


        #region 采购类报表，导入果易

        /// <summary>
        /// 加入采购类报表，商品采购统计
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="加入采购类报表，商品采购统计")]

        public string GetProcurementGoodsStat(string BelratorValue)
        {
            GetProcurementGoodsStatObject getJsonObj = (GetProcurementGoodsStatObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetProcurementGoodsStatObject));

            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            int ChakanType = 0;

            // An empty or blank PTypeID_ is replaced by 00000 and ChakanType stays 0. Any other
            // value keeps the product id and sets ChakanType to 5. A null PTypeID_ throws at Trim.
            if (getJsonObj.PTypeID_.Trim() == "") { getJsonObj.PTypeID_ = "00000"; }
            else
            {
                ChakanType = 5;
            }

            GetBusinessBillListReport bll = new GetBusinessBillListReport();

            // Arguments are passed with EditionName before DbName, and with beginDate in lower
            // case as the request class defines it.
            return JsonConvert.SerializeObject(bll.GetProcurementGoodsStat(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.beginDate, getJsonObj.EndDate, getJsonObj.PTypeID_
                , getJsonObj.BTypeID_, getJsonObj.ETypeID_, getJsonObj.KTypeID_, getJsonObj.STypeID_, getJsonObj.DTypeID_, ChakanType, getJsonObj.CountNub, getJsonObj.LoginID));

        }


        /// <summary>
        /// 加入采购类报表，供应商采购统计
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="加入采购类报表，供应商采购统计")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetProcurementSupplierStat(string BelratorValue)
        {
            GetProcurementSupplierStatObject getJsonObj = (GetProcurementSupplierStatObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetProcurementSupplierStatObject));

            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            int ChakanType = 0;

            // For the supplier report the blank check and the 00000 default apply to BTypeID_, not
            // PTypeID_, and a non-empty BTypeID_ sets ChakanType to 5.
            if (getJsonObj.BTypeID_.Trim() == "") { getJsonObj.BTypeID_ = "00000"; }
            else
            {
                ChakanType = 5;
            }

            GetBusinessBillListReport bll = new GetBusinessBillListReport();

            // The argument order here differs from GetProcurementGoodsStat: STypeID_ comes before
            // the dates, and KTypeID_ comes before PTypeID_.
            return JsonConvert.SerializeObject(bll.GetProcurementSupplierStat(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.STypeID_, getJsonObj.beginDate, getJsonObj.EndDate
                , getJsonObj.KTypeID_, getJsonObj.PTypeID_, getJsonObj.ETypeID_, getJsonObj.BTypeID_, getJsonObj.DTypeID_, ChakanType, getJsonObj.CountNub, getJsonObj.LoginID));

        }


        /// <summary>
        /// 采购明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="采购明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetProcurementDetailStat(string BelratorValue)
        {
            // No id defaulting or ChakanType is applied for the detail report. Ids are passed
            // exactly as received.
            GetProcurementDetailObject getJsonObj = (GetProcurementDetailObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetProcurementDetailObject));

            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            GetBusinessBillListReport bll = new GetBusinessBillListReport();

            return JsonConvert.SerializeObject(bll.GetProcurementDetailStat(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.SortID, getJsonObj.STypeID_, getJsonObj.BeginDate
                , getJsonObj.EndDate, getJsonObj.KTypeID_, getJsonObj.PTypeID_, getJsonObj.ETypeID_, getJsonObj.BTypeID_, getJsonObj.CountNub, getJsonObj.LoginID));

        }

        #endregion


        #region 业务员和区域经理收集所有图片板块


        /// <summary>
        /// 手机端查看业务员拍照情况，时间、业务员、客户、类型过滤，照片展示以类型，时间，客户
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(Description="手机端查看业务员拍照情况，时间、业务员、客户、类型过滤，照片展示以类型，时间，客户")]

        public string GetPhotoList(string BelratorValue)
        {
            GetPhotoListObject getJsonObj = (GetPhotoListObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPhotoListObject));

            UploadImage bll = new UploadImage();

            // The business object is created before the code-word check, but nothing is read from
            // it unless the word matches. A mismatch returns the JSON string "error".
            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return JsonConvert.SerializeObject("error");
            }

            return JsonConvert.SerializeObject(bll.GetPhotoList(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.BeginDate, getJsonObj.EndDate, getJsonObj.ImageTypeID
                , getJsonObj.UserID, getJsonObj.BTypeID_, getJsonObj.SortID, getJsonObj.CountNub));


        }

        #endregion


        #region 在轨迹中加入里程数，总里程；业务行程表加入合计服务时间、合计在途时间、合计里程数


        /// <summary>
        /// 在轨迹中加入里程数，总里程；业务行程表加入合计服务时间、合计在途时间、合计里程数
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="在轨迹中加入里程数，总里程；业务行程表加入合计服务时间、合计在途时间、合计里程数")]

        public string GetSignTotalData(string BelratorValue)
        {
            GetSignTotalDataObject getJsonObj = (GetSignTotalDataObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSignTotalDataObject));

            Belrator_Signing bll = new Belrator_Signing();

            // A mismatch returns the JSON string "error". Otherwise the business layer receives
            // DbName before EditionName, unlike GetPhotoList.
            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return JsonConvert.SerializeObject("error");
            }

            return JsonConvert.SerializeObject(bll.GetSignTotalDatadal(getJsonObj.DbName, getJsonObj.EditionName, getJsonObj.BeginDate, getJsonObj.EndDate, getJsonObj.LoginID, getJsonObj.UserID));


        }

        #endregion

        #region 公告板块


        /// <summary>
        /// 获取经销商公告的接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取经销商公告的接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetDealersNotice(string BelratorValue)
        {
            GetDealersNoticeObject getJsonObj = (GetDealersNoticeObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetDealersNoticeObject));

            // A mismatch returns an empty string.
            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }


            Belrator_DealersNotice bll = new Belrator_DealersNotice();

            // Only LoginID_, the dates and DbName are passed. EditionName from the request does
            // not reach the business layer.
            return JsonConvert.SerializeObject(bll.GetDealersNotice(getJsonObj.LoginID_, getJsonObj.BeginDate, getJsonObj.EndDate, getJsonObj.DbName));
        }




        #endregion


        #region 生产管控流程板块（微商城）


        /// <summary>
        /// 生产任务单查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="生产任务单查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetProductionBillList(string BelratorValue)
        {
            GetProductionBillListObject getJsonObj = (GetProductionBillListObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetProductionBillListObject));

            // A mismatch returns an empty string. The list query is served by
            // GetWeiBTypeVisitListBll on GetProductionBill.
            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            GetProductionBill bll = new GetProductionBill();

            return JsonConvert.SerializeObject(bll.GetWeiBTypeVisitListBll(getJsonObj.DbName, getJsonObj.EditionName, getJsonObj.CountNub, getJsonObj.LoginID, getJsonObj.BeginDate, getJsonObj.EndDate, getJsonObj.BillCode, getJsonObj.WTypeID_
                , getJsonObj.PTypeID_, getJsonObj.ScanBar, getJsonObj.Comment));

        }


        /// <summary>
        /// 生产任务单明细
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="生产任务单明细")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetProductionBillDetail(string BelratorValue)
        {
            GetProductionBillDetailObject getJsonObj = (GetProductionBillDetailObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetProductionBillDetailObject));

            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            GetProductionBill bll = new GetProductionBill();

            return JsonConvert.SerializeObject(bll.GetProductionBillDetailBll(getJsonObj.DbName, getJsonObj.EditionName, getJsonObj.LoginID, getJsonObj.BillID));

        }

        #endregion


        #region 店铺基础基础信息板块

        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取商品信息")]

        public string GetPtypeList(string BelratorValue)
        {

            // The shared PBSGetObject carries the query fields for several lookups. Each method
            // forwards only the subset that its business call accepts.
            PBSGetObject getJsonObj = (PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PBSGetObject));

            WeChatBaseBll bll = new WeChatBaseBll();

            // The parameter order is DbName, LoginID, then EditionName. This differs from both
            // orders used elsewhere in this file.
            return JsonConvert.SerializeObject(bll.GetPtypeList(getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.EditionName, getJsonObj.Parid, getJsonObj.UserCode, getJsonObj.FullName, getJsonObj.PY, getJsonObj.Stand, getJsonObj.Type, getJsonObj.CountNub));

        }

        /// <summary>
        /// 获取仓库信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取仓库信息")]

        public string GetStockList(string BelratorValue)
        {

            PBSGetObject getJsonObj = (PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PBSGetObject));


            WeChatBaseBll bll = new WeChatBaseBll();

            return JsonConvert.SerializeObject(bll.GetStockList(getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.EditionName, getJsonObj.Parid, getJsonObj.CountNub));

        }


        /// <summary>
        /// 获取往来单位信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取往来单位信息")]

        public string GetBtypeList(string BelratorValue)
        {

            PBSGetObject getJsonObj = (PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PBSGetObject));


            WeChatBaseBll bll = new WeChatBaseBll();


            return JsonConvert.SerializeObject(bll.GetCustomerWx(getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.EditionName, getJsonObj.Parid, getJsonObj.UserCode, getJsonObj.FullName, getJsonObj.Tel, getJsonObj.PY, getJsonObj.CountNub));

        }


        /// <summary>
        /// 获取经手人信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取经手人信息")]

        public string GetEmployeeList(string BelratorValue)
        {

            PBSGetObject getJsonObj = (PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PBSGetObject));


            WeChatBaseBll bll = new WeChatBaseBll();

            return JsonConvert.SerializeObject(bll.GetEmployeeList(getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.EditionName, getJsonObj.Parid, getJsonObj.CountNub));

        }


        /// <summary>
        /// 获取门部信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取门部信息")]

        public string GetDepartmentList(string BelratorValue)
        {

            PBSGetObject getJsonObj = (PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PBSGetObject));


            WeChatBaseBll bll = new WeChatBaseBll();

            return JsonConvert.SerializeObject(bll.GetDepartmentList(getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.EditionName, getJsonObj.Parid, getJsonObj.CountNub));

        }

        /// <summary>
        /// 获取单据类型信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取单据类型信息")]

        public string GetBillTypeList(string BelratorValue)
        {

            // The bill type lookup uses its own request class with Billtype, Type and Typename in
            // place of the Parid and CountNub paging fields.
            GetBillTypeObject getJsonObj = (GetBillTypeObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBillTypeObject));


            WeChatBaseBll bll = new WeChatBaseBll();

            return JsonConvert.SerializeObject(bll.GetBillTypeList(getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.EditionName, getJsonObj.Billtype, getJsonObj.Type, getJsonObj.Typename));

        }


        /// <summary>
        /// 获取分支机构信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="获取分支机构信息")]

        public string GetSTypeList(string BelratorValue)
        {

            PBSGetObject getJsonObj = (PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PBSGetObject));


            WeChatBaseBll bll = new WeChatBaseBll();


            return JsonConvert.SerializeObject(bll.GetSTypeList(getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.EditionName, getJsonObj.Parid, getJsonObj.CountNub));


        }


        /// <summary>
        /// 根据微信号取得用户id信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="根据微信号取得用户id信息")]

        public string GetUserInfoList(string BelratorValue)
        {
            Belrator_UserObject getJsonObj = (Belrator_UserObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Belrator_UserObject));


            WeChatBaseBll bll = new WeChatBaseBll();

            // EditionName comes before DbName here. The login is looked up by WechatID.
            return JsonConvert.SerializeObject(bll.GetUserList(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.WechatID));
        }

        /// <summary>
        /// 今日抄单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="今日抄单汇总数据")]

        public string GetReportDaySumMary(string BelratorValue)
        {
            ReportDaySumObject getJsonObj = (ReportDaySumObject)JsonConvert.DeserializeObject(BelratorValue, typeof(ReportDaySumObject));


            WeChatBaseBll bll = new WeChatBaseBll();

            // Only the edition, database and date range are passed. No login or code word is
            // involved in this summary.
            return JsonConvert.SerializeObject(bll.GetToDayReport(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.BeginDate, getJsonObj.EndDate));
        }



        #endregion


        #region 获取权限功能

        /// <summary>
        /// 权限功能
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="权限功能")]

        public string GetReportPower(string BelratorValue)
        {

            // Selects the phone interface implementation from the edition name before reading the
            // user's permission list.
            GetReportPowerObject getJsonObj = (GetReportPowerObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetReportPowerObject));

            string EditionName = getJsonObj.EditionName;

            // A null or empty EditionName falls back to FZSIIV88, so a request without an edition
            // still resolves an interface version.
            if (string.IsNullOrEmpty(EditionName))
            {
                EditionName = "FZSIIV88";
            }

            // The returned implementation depends on EditionName. GetListWeChat therefore runs the
            // version chosen above, not a fixed one.
            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);

            return JsonConvert.SerializeObject(phoneInterface.GetListWeChat(getJsonObj.DbName, getJsonObj.UserLimitType, getJsonObj.YZM));
        }


        /// <summary>
        /// ALL权限功能
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description="ALL权限功能")]

        public string GetReportALLPower(string BelratorValue)
        {
            GetReportPowerObject getJsonObj = (GetReportPowerObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetReportPowerObject));


            WeChatBaseBll bll = new WeChatBaseBll();

            // Unlike GetReportPower, there is no edition fallback here. EditionName is passed on
            // exactly as received.
            return JsonConvert.SerializeObject(bll.GetALLListWeChat(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.YZM));
        }


        #endregion


        #region 销售类报表 导入果易

      /// <summary>
        /// 销售订单商品汇总报表 果易
      /// </summary>
        /// <param name="BelratorValue"></param>
      /// <returns></returns>
                [System.Web.Services.WebMethod(Description = "销售订单商品汇总报表 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetSaleOrderPTypeSumReport(string BelratorValue)
        {
            GetSaleOrderPTypeReportObject getJsonObj = (GetSaleOrderPTypeReportObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSaleOrderPTypeReportObject));

            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            int ChakanType = 0;

            // As in the procurement reports, a blank PTypeID_ becomes 00000 with ChakanType 0, and
            // any non-empty id sets ChakanType to 5.
            if (getJsonObj.PTypeID_.Trim() == "") { getJsonObj.PTypeID_ = "00000"; }
            else
            {
                ChakanType = 5;
            }

            GetSaleOrderPTypeReport bll = new GetSaleOrderPTypeReport();

            // JHBeginDate and JHEndDate form a second date range, passed after BeginDate and
            // EndDate. The argument order must match GetSaleOrderPTypeSumReportList.
            return JsonConvert.SerializeObject(bll.GetSaleOrderPTypeSumReportList(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.BeginDate, getJsonObj.EndDate,
                getJsonObj.JHBeginDate, getJsonObj.JHEndDate, getJsonObj.STypeID_, getJsonObj.KTypeID_, getJsonObj.BTypeID_, getJsonObj.ETypeID_, getJsonObj.PTypeID_,
                getJsonObj.CountNub, getJsonObj.NotZreo, ChakanType));


        }

        /// <summary>
        /// 销售订单商品汇总明细报表 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description = "销售订单商品汇总明细报表 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetSaleOrderPTypeDetailReport(string BelratorValue)
        {
            GetSaleOrderPTypeReportObject getJsonObj = (GetSaleOrderPTypeReportObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSaleOrderPTypeReportObject));

            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            int ChakanType = 0;

            // The detail report applies the same blank-product default and ChakanType rule as the
            // summary report above.
            if (getJsonObj.PTypeID_.Trim() == "") { getJsonObj.PTypeID_ = "00000"; }
            else
            {
                ChakanType = 5;
            }

            GetSaleOrderPTypeReport bll = new GetSaleOrderPTypeReport();

            return JsonConvert.SerializeObject(bll.GetSaleOrderPTypeDetailReportList(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.LoginID, getJsonObj.BeginDate, getJsonObj.EndDate,
                getJsonObj.JHBeginDate, getJsonObj.JHEndDate, getJsonObj.STypeID_, getJsonObj.KTypeID_, getJsonObj.BTypeID_, getJsonObj.ETypeID_, getJsonObj.PTypeID_,
                getJsonObj.CountNub, getJsonObj.NotZreo, ChakanType));


        }
        #endregion


        #region 库存类报表 导入果易

        /// <summary>
        /// 服装库存分布接口 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
                [System.Web.Services.WebMethod(Description = "服装库存分布接口 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]

        public string GetFZStockAreaReport(string BelratorValue)
        {
            GetFZStockAreaReportObject getJsonObj = (GetFZStockAreaReportObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetFZStockAreaReportObject));

            if (getJsonObj.CodeWord.Trim() != "RalmevelWord")
            {

                return "";
            }

            int ChakanType = 0;

            // A blank PTypeID_ is replaced by 00000 with ChakanType 0, and a non-empty one sets
            // ChakanType to 5. No date range is involved for this report.
            if (getJsonObj.PTypeID_.Trim() == "") { getJsonObj.PTypeID_ = "00000"; }
            else
            {
                ChakanType = 5;
            }

            GetFZStockReport bll = new GetFZStockReport();

            // EditionName precedes DbName and LoginID. STypeID_, KTypeID_ and PTypeID_ follow in
            // that order.
            return JsonConvert.SerializeObject(bll.GetFZStockAreaReportList(getJsonObj.EditionName, getJsonObj.DbName, getJsonObj.LoginID,
                getJsonObj.STypeID_, getJsonObj.KTypeID_, getJsonObj.PTypeID_, getJsonObj.CountNub, ChakanType));



        }



        #endregion

    }
}
