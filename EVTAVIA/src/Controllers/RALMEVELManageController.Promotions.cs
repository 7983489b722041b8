using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Mvc;
using BLL;
using DBUtility;
using Model;
using System.Web.Security;
using Newtonsoft.Json;
using EVTAVIA.DBUtility;
using ICSharpCode.SharpZipLib.Zip;
using DBUtility.WEBEditionName;

namespace EVTAVIA.Controllers
{
    public partial class RALMEVELManageController : BaseController
    {
        #region 旧营销方式
        public string GetNewBillCode()
        {
            string strBillCode = string.Empty;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetMaxBIllcode("0", DBName);
            // Takes the current maximum code and drops its first four characters, the length of
            // the "Cxd-" prefix, leaving an 8-digit day plus an 8-digit counter. If no code is
            // stored yet, today's date in "yyyy-MM-dd" form is used instead. Rows[0] is read here,
            // before the row count is checked further down.
            string strIndex = dt.Rows[0][0].ToString() == "" ? DateTime.Now.ToString("yyyy-MM-dd") : dt.Rows[0][0].ToString().Substring(4);
            
            string number = string.Empty;
            // When the remainder is exactly "0", number stays empty, so the code returned is just
            // "Cxd-".
            if (strIndex != "0")
            {
                // The first 8 characters are the day and the rest is the counter. With the dashed
                // fallback form, d becomes "yyyy-MM-", which never equals a yyyyMMdd string, so
                // the else branch starts a fresh sequence.
                string d = strIndex.Substring(0, 8);
                int n = int.Parse(strIndex.Substring(8));
                // On the same day the counter goes up by one, padded to 8 digits: yyyyMMdd00000041
                // becomes yyyyMMdd00000042. On any other day it restarts at 00000001. Past
                // 99999999 the padding no longer holds and the counter grows to 9 digits.
                if (d == DateTime.Now.ToString("yyyyMMdd"))
                {
                    n = n + 1;
                    number = d + (n).ToString("00000000");
                }
                else
                {
                    number = DateTime.Now.ToString("yyyyMMdd") + "00000001";
                }
            }
            if (dt.Rows.Count > 0)
            {
                // The prefix added here must stay 4 characters long, because Substring(4) above
                // strips exactly that many.
                strBillCode = "Cxd-" + number;
            }
            return strBillCode;
        }
        public ActionResult InsertIntoPromo(string billNumberID)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).InsertIntoPromo(billNumberID, DBName) ? Content("ok") : Content("err");
        }
        /// <summary>
        /// 清空临时表promo中的指定产单去重后的商品
        /// </summary>
        /// <returns></returns>
        public ActionResult ClearPromo()
        {
            // The manager's result is not checked, so this action always answers "ok".
            WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ClearPromo(DBName);
            return Content("ok");
        }
        /// <summary>
        /// 获取促销商品
        /// </summary>
        /// <returns></returns>
        public ActionResult GetPeriodPromotion(string btypeid, string billNid, int pagesize, int page)
        {
            // If binding left the value empty, it is read from the raw request collection, which
            // also covers cookies and server variables under the same key. The other list and
            // delete actions follow the same pattern.
            if (string.IsNullOrEmpty(billNid))
                billNid = Request["billNid"];

            int total = 0;
            // The manager fills total with the full record count for the pager, while dt holds
            // only the requested page.
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPromoPtype(btypeid, billNid, pagesize, page, ref total, DBName);
            AjaxTableResult<object> list = new AjaxTableResult<object>();
            list.dTable = dt;
            list.Total = total;
            list.Result = true;
            return Content(JsonConvert.SerializeObject(list));
        }
        /// <summary>
        /// 参与促销的商品改后价
        /// </summary>
        /// <param name="price"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public ActionResult SetPrices(string price, string billnumberid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SetPrices(price, billnumberid, DBName) ? Content("ok") : Content("err");
        }
        public ActionResult DelPromoPtypeByID(string typeid, string billnumberid)
        {
            if (string.IsNullOrEmpty(billnumberid))
                billnumberid = Request["billnumberid"];

            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPromoPtypeByID(typeid, billnumberid, DBName) ? Content("ok") : Content("err");
        }
        public ActionResult GetUnitName(string typeid)
        {
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetUnitName(typeid, DBName);

            string str = string.Empty;
            // A null or empty unit table gives the plain reply "err" instead of an empty select.
            if (dt != null && dt.Rows.Count > 0)
            {
                str += "<select id='UnitName'  class='form-control'>";
                foreach (DataRow row in dt.Rows)
                {
                    // The option value is the unit id and the text is the unit name. Both are
                    // written into the markup as they are.
                    str += string.Format("<option value='{0}'>{1}</option>", row["UnitID_"], row["UnitName"]);
                }
                str += "</select>";

                return Content(str);
            }
            else
            {
                return Content("err");
            }
        }
        /// <summary>
        /// 参与促销的商品改前面的字段
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="fieldValue"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public ActionResult SetPromoptype(string typeid, string fieldValue, string fieldName, string type, string fieldValue2, string fieldName2, string billnumberid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SetPromoptype(typeid, fieldValue, fieldName, fieldValue2, fieldName2, billnumberid, DBName) ? Content("ok") : Content("err");
        }
        public ActionResult GetNotStock(string btypeid, string billNid, int pagesize, int page)
        {
            if (string.IsNullOrEmpty(billNid))
                billNid = Request["billNid"];

            int total = 0;//记录数
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPromoStock(btypeid, billNid, pagesize, page, ref total, DBName);
            AjaxTableResult<object> list = new AjaxTableResult<object>();
            list.dTable = dt;
            list.Total = total;
            list.Result = true;
            return Content(JsonConvert.SerializeObject(list));
        }
        /// <summary>
        /// 删除非指定品牌
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public ActionResult DelPromoStockByID(string typeid, string billnumberid)
        {
            if (string.IsNullOrEmpty(billnumberid))
                billnumberid = Request["billnumberid"];

            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPromoStockByID(typeid, billnumberid, DBName) ? Content("ok") : Content("err");
        }
        /// <summary>
        /// 非指定客户
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="billNid"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ActionResult GetNoClient(string btypeid, string billNid, int pagesize, int page)
        {
            if (string.IsNullOrEmpty(billNid))
                billNid = Request["billNid"];

            int total = 0;//记录数
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPromoBtype(btypeid, billNid, pagesize, page, ref total, DBName);
            AjaxTableResult<object> list = new AjaxTableResult<object>();
            list.dTable = dt;
            list.Total = total;
            list.Result = true;
            return Content(JsonConvert.SerializeObject(list));

        }
        /// <summary>
        /// 单据查询非指定客户
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public ActionResult DelPromoBtypeByID(string btypeid, string billnumberid)
        {
            if (string.IsNullOrEmpty(billnumberid))
                billnumberid = Request["billnumberid"];

            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPromoBtypeByID(btypeid, billnumberid, DBName) ? Content("ok") : Content("err");
        }
        public ActionResult GetPromoEtype(string btypeid, string billNid, int pagesize, int page)
        {
            if (string.IsNullOrEmpty(billNid))
                billNid = Request["billNid"];

            int total = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPromoEtype(btypeid, billNid, pagesize, page, ref total, DBName);
            AjaxTableResult<object> list = new AjaxTableResult<object>();
            list.dTable = dt;
            list.Total = total;
            list.Result = true;
            return Content(JsonConvert.SerializeObject(list));
        }
        /// <summary>
        /// 员工促销清除
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public ActionResult DelPromoEtype(string btypeid, string billnumberid)
        {
            if (string.IsNullOrEmpty(billnumberid))
                billnumberid = Request["billnumberid"];

            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPromoEtype(btypeid, billnumberid, DBName) ? Content("ok") : Content("err");
        }
        #region 保存单据1
        public ActionResult SavePeriod(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string type)
        {
            // The product check runs before any save. If there are no products, or a participating
            // product has no changed price, nothing is written and "errprice" is returned.
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).BoolPtomoPtype(billnumberId, DBName))
            {
                return Content("errprice");//无商品或者参与商品无改后价
            }
            else if (type == "Add")//新增
            {
                WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).AddSavePeriod(check, pmStartDate, pmEndDate, strdatename, enddatename, txtbfullname, rsRemark, billNid, billnumberId, LoginId, DBName);
                return Content("ok");
            }
            else if (type == "Edit")//修改
            {
                WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).EditSavePeriod(check, pmStartDate, pmEndDate, strdatename, enddatename, txtbfullname, rsRemark, billNid, billnumberId, LoginId, DBName);
                return Content("ok");
            }
            else
            {
                return Content("err");
            }
        }
        #endregion
        /// <summary>
        /// This returns true only for the edition names listed below. Any edition not listed,
        /// including a newly added one, gets false until a case is added here. The result decides
        /// what WaysOfGiving shows.
        /// </summary>
        private bool isHHorERPorA8()
        {
            switch (EditionName)
            {
                //HHERP
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop93":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop96":
                case "ERPV3IITop97":
                case "ERPV3IITop98":
                case "ERPV3IITop981":
                //U8
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPA8Top98":
                case "ERPA8Top981":
                //Web专卖
                case "HHIIOrTop101":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop107":
                case "HHIIOrTop110":
                case "HHIIOrTop120":
                case "HHIIOrTop125":
                case "HHIIOrTop126":
                //线上
                case "HHIIOrTopOnline100":
                case "HHIIOrTopOnline103":
                case "HHIIOrTopOnline105":
                case "HHPuJI916":
                case "HHPuJI1206":
                    return true;
                default:
                    return false;
            }
        }
        public ActionResult SavePromoGive(string btypeid, string billNid, int pagesize, int page)
        {
            if (string.IsNullOrEmpty(billNid))
                billNid = Request["billNid"];

            int total = 0;//记录数
            // Here total is an out parameter and comes first, unlike the ref form used by the
            // other list actions.
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SavePromoGive(out total, btypeid, billNid, pagesize, page, DBName);
            AjaxTableResult<object> list = new AjaxTableResult<object>();
            list.dTable = dt;
            list.Total = total;
            list.Result = true;
            return Content(JsonConvert.SerializeObject(list));

        }
        /// <summary>
        /// 促销商品本单清除
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public ActionResult delPromoPtype_List(string typeid, string billnumberid)
        {
            if (string.IsNullOrEmpty(billnumberid))
                billnumberid = Request["billnumberid"];
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).delPromoPtype_List(typeid, billnumberid, DBName) ? Content("ok") : Content("err");
        }

        /// <summary>
        /// 第三版－促销方式界面
        /// </summary>
        /// <returns></returns>
        public ActionResult WaysOfGiving()
        {
            ViewBag.isHHorERPorA8 = isHHorERPorA8();
            return View();
        }
        /// <summary>
        /// 从条款中导入数据
        /// </summary>
        /// <param name="staDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public ActionResult ImportWaysOfGivingData(string staDate, string endDate)
        {
            bool result = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ImportWaysOfGivingData(LoginId, staDate, endDate, DBName);
            return Content(result ? "ok" : "err");
        }
        /// <summary>
        /// 参与促销商品(qty件数)
        /// </summary>
        /// <param name="pqty"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public ActionResult SetPtypeqty(string pqty, string billnumberid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SetPtypeqty(pqty, billnumberid, DBName) ? Content("ok") : Content("err");
        }
        /// <summary>
        /// 加载促销方式数据：3层结构
        /// </summary>
        /// <param name="ptypeId"></param>
        /// <param name="pageSize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ActionResult GetPromoGive(string ptypeId, string strDateLD, string endDateLD, string strDateCX, string endDateCX, int pageSize, int page)
        {
            int total = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPromoGive(ptypeId, strDateLD, endDateLD, strDateCX, endDateCX, pageSize, page, out total, DBName);
            // This reply uses DataToJson with the total, not the AjaxTableResult wrapper the other
            // list actions return, so the client has to read it differently.
            return Content(DataToJson.ToJson(dt, total));
        }
        /// <summary>
        /// 单据查询条款时，在点击条款界面的“查询”所有单据时，这样做是为了查询时去反向控制单据的清除按钮
        /// </summary>
        /// <param name="qty"></param>
        /// <returns></returns>
        public ActionResult SetQty(string qty)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SetQty(qty, DBName) ? Content("ok") : Content("err");
        }
        /// <summary>
        /// 促销营销方式－新版本
        /// </summary>
        /// <returns></returns>
        public ActionResult NewWaysOfGiving()
        {
            return View();
        }
        /// <summary>
        /// 修改营销方式
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="fieldValue"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue2"></param>
        /// <param name="fieldName2"></param>
        /// <returns></returns>
        public ActionResult SetPromoptype_List(string typeid, string fieldValue, string fieldName, string fieldValue2, string fieldName2)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SetPromoptype_List(typeid, fieldValue, fieldName, fieldValue2, fieldName2, DBName) ? Content("ok") : Content("err");
        }
        /// <summary>
        /// 添加和修改促销方式
        /// </summary>
        /// <param name="check"></param>
        /// <param name="pmStartDate"></param>
        /// <param name="pmEndDate"></param>
        /// <param name="strdatename"></param>
        /// <param name="enddatename"></param>
        /// <param name="txtbfullname"></param>
        /// <param name="rsRemark"></param>
        /// <param name="billNid"></param>
        /// <param name="billnumberId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ActionResult SaveAddOrEditPromo(string check, string pmStartDate, string pmEndDate, string strdatename, string enddatename, string txtbfullname, string rsRemark, string billNid, string billnumberId, string type)
        {
            // Unlike SavePeriod, there is no product check here. The reply is "ok" in every
            // branch, including when type is neither "Add" nor "Edit" and nothing is written.
            if (type == "Add")//新增
            {
                WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).AddSavePromoGive(check, pmStartDate, pmEndDate, strdatename, enddatename, txtbfullname, rsRemark, billNid, billnumberId, LoginId, DBName);
                return Content("ok");
            }
            else if (type == "Edit")//修改
            {
                WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).EditSavePromoGive(check, pmStartDate, pmEndDate, strdatename, enddatename, txtbfullname, rsRemark, billNid, billnumberId, LoginId, DBName);
                return Content("ok");
            }
            else
            {
                return Content("ok");
            }
        }
        #endregion
        
        #region 客户资料
        public ActionResult CustomerInformation()
        {
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCustomersTreeList(DBName);
            return View();
        }
        public ActionResult GetCustomerInformationTreeList()
        {
            return Content(DataToJson.ToJson(WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCustomersTreeList(DBName)));
        }
        #endregion
        #region 商品信息
        public ActionResult CommodityInformation()
        {
            ViewBag.IsFzLimit = IsFzLimit();
            ViewBag.isStockStandards = isStockStandards();
            return View();
        }
        /// <summary>
        /// 获取商品分类树形列表
        /// </summary>
        /// <returns></returns>
        public ActionResult CommoditiesTreeList()
        {
            return Content(DataToJson.ToJson(WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCommoditiesTreeList(DBName)));
        }
        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetCommoditiesTableTableList(int page, int pagesize)
        {
            try
            {
                int total = 0;
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetCommoditiesInfo(page, pagesize, out total, Request["parid"],Request["typeid"], Request["con"], Request["search"], DBName);
                // Tags are looked up one row at a time, so this costs one extra query per row on
                // the page. The table must already contain an "obligatetag" column, or the
                // assignment throws and the message is returned as the response.
                if (dt.Rows.Count>0)
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        string tag = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTagsName(item["TypeID_"].ToString(),DBName);
                        item["obligatetag"] = tag;
                    }
                }
                AjaxTableResult<object> list = new AjaxTableResult<object>();
                list.dTable = dt;
                list.Total = total;
                list.Result = true;
                return Content(JsonConvert.SerializeObject(list));
            }
            catch (Exception e)
            {
                
                return Content(e.Message);
            }
        }
        /// <summary>
        ///设置商品库存定额
        /// </summary>
        /// <returns></returns>
        public ActionResult SetStandard()
        {
            return View();
        }
        /// <summary>
        /// 判断是否开启库存定额
        /// </summary>
        /// <returns></returns>
        string isStockStandards()
        {
            string result = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).IsStockStandards(DBName);
            if (result == "是")
            {
                return "true";
            }
            return "false";
        }
        /// <summary>
        /// 保存商品库存定额
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveStockStandard(string value1, string value2, string typeid)
        {
            // A positive count of affected rows counts as saved. Zero or a negative value is a
            // failure.
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveStockStandard(value1, value2, typeid, DBName) > 0)
            {
                return Content("保存成功！");
            }
            else
            {
                return Content("保存失败！");
            }
        }
        /// <summary>
        /// 导入商品图片
        /// </summary>
        /// <returns></returns>
        public ActionResult UpLoadImages()
        {
            ViewBag.ptypeid = Request["ptypeid"];
            ViewBag.DBName = DBName;
            ViewBag.EditionName = EditionName;
            ViewBag.dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPhotosWallList(Request["ptypeid"], DBName);
            return View();
        }
        /// <summary>
        /// 保存导入的图片
        /// </summary>
        /// <returns></returns>
        public ActionResult InsertImages()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["ptypeid"]))
                {
                    // The ids arrive as ';'-separated items, and only the text before the first
                    // ',' in each item is used. "a,x;b,y" imports a and b. A trailing ';' produces
                    // an empty id, which is still passed on.
                    string[] array = Request["ptypeid"].ToString().Split(';');
                    int ress = 0;
                    for (int i = 0; i < array.Length; i++)
                    {
                        string[] childArray = array[i].Split(',');
                        string newid = childArray[0];

                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).InsertImages(newid, DBName) > 0)
                        {
                            ress = ress + 1;
                        }
                    }
                    // Both replies mean the request finished. They differ only in whether at least
                    // one insert affected rows.
                    if (ress > 0)
                    {
                        return Content("导入成功！");
                    }
                    else
                    {
                        return Content("导入完成！");
                    }
                }
                else
                {
                    return Content("处理异常，请联系管理员！");
                }
            }
            catch (Exception e)
            {
                
                return Content(e.Message);
            }
        }
        /// <summary>
        /// 加载标签
        /// </summary>
        /// <returns></returns>
        public ActionResult GetTagsTableList(int page, int pagesize)
        {
            try
            {
                // The selected type ids are kept in TempData so that SaveTagsSetting can apply the
                // chosen tags to them on a later request.
                TempData["typeids"] = Request["typeids"];
                int total = 0;
                StringBuilder strwhere = new StringBuilder();
                strwhere.Append(" AND DELETED = '0'");
                if (!string.IsNullOrEmpty(Request["strwhere"]))
                {
                    // Single quotes are doubled so the search text stays inside the SQL string
                    // literal. % and _ in the text still act as LIKE wildcards.
                    strwhere.Append(" AND CLASSNAME LIKE '%" + Request["strwhere"].Replace("'", "''") + "%'");
                }
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTagsList(page, pagesize, out total, strwhere.ToString(), DBName);
                AjaxTableResult<object> list = new AjaxTableResult<object>();
                list.dTable = dt;
                list.Total = total;
                list.Result = true;
                return Content(JsonConvert.SerializeObject(list));
            }
            catch (Exception e)
            {
                
                return Content(e.Message);
            }
        }
        /// <summary>
        /// 新增/修改标签页面跳转
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateTags()
        {
            // The edit fields are handed to the view through TempData only for an update. A new
            // tag opens the form empty.
            if (Request["operation"] == "update")
            {
                TempData["nub"] = Request["nub"];
                TempData["classname"] = Request["classname"];
                TempData["comment"] = Request["comment"];
            }
            return View();
        }
        /// <summary>
        /// 保存标签
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveTags()
        {
            try
            {
                // An empty class name is rejected before any database call.
                if (!string.IsNullOrEmpty(Request["classname"]))
                {
                    // A non-empty nub means an existing tag is being edited. Without one, a new
                    // tag is created under a fresh Guid.
                    if (Request["nub"] != null && Request["nub"] != "")
                    {
                        // When the name is unchanged, the duplicate check is skipped, because the
                        // tag's own row would otherwise count as a duplicate.
                        if (Request["oldclassname"]==Request["classname"])
                        {
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateTags("update", Request["nub"].ToString(), Request["classname"], Request["comment"], DBName) > 0)
                            {
                                return Content("保存成功！");
                            }
                            else
                            {
                                return Content("保存失败！");
                            }
                        }
                        else
                        {
                            // A renamed tag must not collide with any existing name.
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).TagsIsExitsts(Request["classname"], DBName) > 0)
                            {
                                return Content("已存在相同的标签！");
                            }
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateTags("update", Request["nub"], Request["classname"], Request["comment"], DBName) > 0)
                            {
                                return Content("保存成功！");
                            }
                            else
                            {
                                return Content("保存失败！");
                            }
                        }
                    }
                    else
                    {
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).TagsIsExitsts(Request["classname"], DBName) > 0)
                        {
                            return Content("已存在相同的标签！");
                        }
                        string id = Guid.NewGuid().ToString();
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateTags("new", id, Request["classname"], Request["comment"], DBName) > 0)
                        {
                            return Content("保存成功！");
                        }
                        else
                        {
                            return Content("保存失败！");
                        }
                    }
                }
                else
                {
                    return Content("处理异常，清联系管理员！");
                }     
            }
            catch (Exception e)
            {
                
                return Content(e.Message);
            }
        }
        /// <summary>
        /// 删除标签
        /// </summary>
        /// <returns></returns>
        public ActionResult DeleteTags()
        {
            try
            {
                // Without a nub there is nothing to delete, so no database call is made.
                if (!string.IsNullOrEmpty(Request["nub"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteTags(Request["nub"], DBName) > 0)
                    {
                        return Content("删除成功！");
                    }
                    else
                    {
                        return Content("删除失败！");
                    }
                }
                else
                {
                    return Content("处理异常，请联系管理员！");
                }
               
            }
            catch (Exception e)
            {
                
                return Content(e.Message);
            }
        }
        /// <summary>
        /// 保存品类标签
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveTagsSetting()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["nubs"]))
                {
                    // The type ids come from TempData, which GetTagsTableList filled on an earlier
                    // request. If that request did not happen, or the value was already consumed,
                    // ToString throws and the catch returns the exception message.
                    string[] typeids = TempData["typeids"].ToString().Split(',');
                    string[] nubs = Request["nubs"].Split(',');
                    // All existing links of each selected type are removed first, so the saved
                    // tags replace the old set instead of adding to it. The delete depends only on
                    // typeids[i].
                    for (int i = 0; i < typeids.Length; i++)
                    {
                        for (int j = 0; j < nubs.Length; j++)
                        {
                            WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteRelationship(typeids[i],DBName);
                        }
                    }
                    int nums = 0;
                    for (int i = 0; i < typeids.Length; i++)
                    {
                        for (int j = 0; j < nubs.Length; j++)
                        {
                            // After the clearing pass, this check stops a tag that appears twice
                            // in nubs from being linked twice to the same type.
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ExistsRelationship(typeids[i], nubs[j], DBName) <= 0)
                            {
                                string id = Guid.NewGuid().ToString();
                                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).NewRelationship(id, typeids[i], nubs[j], DBName) > 0)
                                {
                                    nums++;
                                }
                            }
                        }
                    }
                    // "Saved" is reported only if at least one link was actually inserted. Zero
                    // inserts is reported as a failure even though the old links are already gone.
                    if (nums > 0)
                    {
                        return Content("保存成功！");
                    }
                    else
                    {
                        return Content("保存失败！");
                    }
                }
                else
                {
                    return Content("处理异常，请联系管理员！");
                }
            }
            catch (Exception e)
            {
                
                return Content(e.Message);
            }
        }
        /// <summary>
        /// 删除商品图片
        /// </summary>
        /// <returns></returns>
        public ActionResult DeletePhotes()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["ptypeid"]))
                {
                    // The count is passed through as a string, without being parsed here.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteCommoditiesPhotoes(Request["ptypeid"], Request["count"], DBName) > 0)
                    {
                        return Content("删除成功！");
                    }
                    else
                    {
                        return Content("删除失败！");
                    }
                }
                else
                {
                    return Content("处理异常，请联系管理员！");
                }
            }
            catch (Exception e)
            {
                
                return Content(e.Message);
            }
        }
        #endregion
    }
}
