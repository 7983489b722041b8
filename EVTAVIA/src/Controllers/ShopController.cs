using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using DBUtility;
using System.Text;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using ICSharpCode.SharpZipLib.Zip;

using DBUtility.DBManager;
using EVTAVIA.DBUtility;
using DBUtility.WEBEditionName;
using Model;


namespace EVTAVIA.Controllers
{
    public class ShopController : BaseController
    {
        /// <summary>
        /// DataToJson in this class refers to this instance, which GetSimpleCustomeres uses.
        /// </summary>
        private EVTAVIA.DBUtility.JsonHelper DataToJson = new EVTAVIA.DBUtility.JsonHelper();

        /// <summary>
        /// SQL文本值转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Each single quote is doubled so the value stays inside a '...' literal; for example,
            // it's becomes it''s. A null input returns null, and null concatenates as an empty
            // string, so a missing value is written as ''.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 草单开发
        /// <summary>
        /// 页面处理
        /// </summary>
        /// <returns></returns>
        public ActionResult V_Distribution()
        {
            // Both dates default to today in the server's short date format.
            ViewBag.pmStartDate = DateTime.Now.ToShortDateString();
            ViewBag.pmEndDate = DateTime.Now.ToShortDateString();
            return View();
        }

        /// <summary>
        /// 删除草单
        /// </summary>
        /// <param name="billNid"></param>
        /// <returns></returns>
        public ActionResult DelHttpBill(string billNid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).delHttpBill(billNid, DBName) ? Content("ok") : Content("err");
        }

        /// <summary>
        /// 复制产生草单
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="billNid"></param>
        /// <returns></returns>
        public ActionResult CopyHttpbill(string btypeid, string billNid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).CopyHttpbill(btypeid, billNid, DBName) ? Content("ok") : Content("err");
        }

        /// <summary>
        /// 获得草单列表
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="date"></param>
        /// <param name="endate"></param>
        /// <returns></returns>
        public ActionResult GetHttpBillindex(string btypeid, string date, string endate, int pagesize, int page)
        {
            int total = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetHttpBillindex(btypeid, date, endate, pagesize, page, out total, DBName);
            AjaxTableResult<Object> result = new AjaxTableResult<object>() { dTable = dt, Total = total, Result = true };
            return Content(JsonConvert.SerializeObject(result));
        }

        /// <summary>
        /// 前端新增草单
        /// </summary>
        /// <returns></returns>
        public ActionResult AddHttpBill()
        {
            return View();
        }

        /// <summary>
        /// 获得草单单号
        /// </summary>
        /// <returns></returns>
        public ActionResult GetNewCode()
        {
            // The loop multiplies (byte + 1) over the 16 GUID bytes, so each factor is 1 to 256.
            // The long product wraps on overflow in the default unchecked context.
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);

            // The current ticks are subtracted and the result is written in lower-case hex. A
            // negative value prints as its 16-digit two's-complement form.
            return Content(string.Format("{0:x}", i - DateTime.Now.Ticks));
        }

        /// <summary>
        /// 获得客户草单品种列表
        /// </summary>
        /// <param name="BtypeId"></param>
        /// <param name="billNid"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ActionResult SaveHttpPtype(string BtypeId, string billNid, int pagesize, int page)
        {
            int total = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetHttpPtype(BtypeId, billNid, pagesize, page, out total, DBName);
            AjaxTableResult<Object> result = new AjaxTableResult<object>() { dTable = dt, Total = total, Result = true };
            return Content(JsonConvert.SerializeObject(result));
        }

        /// <summary>
        /// 设置草单价格与数量
        /// </summary>
        /// <returns></returns>
        public ActionResult SetPriceQty(string price, string qty, string billNid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SethttpPricQty(price, qty, billNid, DBName) ? Content("ok") : Content("err");
        }

        /// <summary>
        /// 品种单价赋值
        /// </summary>
        /// <returns></returns>
        public ActionResult SetPriceOrQtyOrComment(string value, string field, string typeid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SetPriceOrQtyOrComment(value, field, typeid, DBName) ? Content("ok") : Content("err");
        }

        /// <summary>
        /// 保存新增草单
        /// </summary>
        public ActionResult SaveAddHttpBill(string billnumberId, string httpBillName, string btypeid, string staDate, string endDate, string pagetype)
        {
            // BoolHttpBillBtype is checked before either save. When it returns true, nothing is
            // written and "errqty" is returned.
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).BoolHttpBillBtype(billnumberId, DBName))
            {
                return Content("errqty");
            }
            else
            {
                // pagetype must be exactly "Add" or "Edit", and case matters. Any other value
                // returns "err".
                if (pagetype == "Add")
                {
                    return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveAddHttpBill(billnumberId, httpBillName, btypeid, staDate, endDate, LoginId, DBName) ? Content("ok") : Content("err");
                }
                else if (pagetype == "Edit")
                {
                    return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveUpdateHttpBill(billnumberId, httpBillName, btypeid, staDate, endDate, LoginId, DBName) ? Content("ok") : Content("err");
                }
                else
                {
                    return Content("err");
                }
            }

        }
        /// <summary>
        /// 新增/编辑带出所有品种
        /// </summary>
        /// <param name="billNid"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ActionResult GetHttpPtype(string billNid, int pagesize, int page)
        {
            // SavePromoHttpPtpype runs on every listing call, before the rows are read, and its
            // result is ignored. GetHttpPtype then receives an empty BtypeId.
            WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SavePromoHttpPtpype(billNid, DBName);
            int total = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetHttpPtype("", billNid, pagesize, page, out total, DBName);
            AjaxTableResult<Object> result = new AjaxTableResult<object>() { dTable = dt, Total = total, Result = true };
            return Content(JsonConvert.SerializeObject(result));
        }

        /// <summary>
        /// 清除除促销外的品种
        /// </summary>
        /// <returns></returns>
        public ActionResult SavePromoHttpPtpype(string billNid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SavePromoHttpPtpype(billNid, DBName) ? Content("ok") : Content("err");
        }

        /// <summary>
        /// 删除草单品种
        /// </summary>
        /// <returns></returns>
        public ActionResult DelHttpPtype(string typeid, string billnid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelHttpPtype(typeid, billnid, DBName) ? Content("ok") : Content("err");
        }

        /// <summary>
        /// 前端查看草单
        /// </summary>
        /// <returns></returns>
        public ActionResult HttpBillSee()
        {
            return View();
        }

        /// <summary>
        /// 清除存在的促销品种
        /// </summary>
        /// <returns></returns>
        public ActionResult ClearHttpPromoPtype()
        {
            WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ClearHttpPromoPtype(DBName);
            // The null result becomes an empty response, so the caller gets no text whether or not
            // the clear succeeded.
            return null;
        }

        /// <summary>
        /// 导入草单
        /// </summary>
        /// <returns></returns>
        public ActionResult IntoHttpBill(string staDate, string endDate, string btypeid, string billNid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).IntoHttpBill(staDate, endDate, btypeid, billNid, DBName) ? Content("ok") : Content("err");
        }
        #endregion

        #region 线路设置
        /// <summary>
        /// 线路设置首页
        /// </summary>
        /// <returns></returns>
        public ActionResult V_LineSetting()
        {
            return View();
        }

        /// <summary>
        /// 客户线路列表
        /// </summary>
        /// <returns></returns>
        public ActionResult GetBtypeLodeList(int pagesize, int page)
        {
            try
            {
                int total = 0;
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTableBtypeLode(page, pagesize, out total, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    dTable = dt,
                    Result = true,
                    Total = total
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 新建/修改线路界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_NewOrUpdateBtypeLode()
        {
            string etypeid = Request["etypeid"];
            ViewBag.etypeid = etypeid;
            // Operation goes into TempData, not ViewBag, so it can still be read on a later
            // request. ViewBag values last only for this view.
            TempData["Operation"] = Request.QueryString["Operation"];
            ViewBag.Date = Request.QueryString["Date"];
            ViewBag.num = Request.QueryString["Num"];
            // ViewData keys are matched without regard to case, so this assignment replaces
            // ViewBag.etypeid set from Request above. The view sees only the query-string ETypeId.
            ViewBag.ETypeId = Request.QueryString["ETypeId"];
            ViewBag.loginid = Request.QueryString["loginid"];
            ViewBag.comment = Request.QueryString["comment"];
            ViewBag.fullname = Request.QueryString["fullname"];

            //修改时数据带出来
            DataTable ulist = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);
            ViewBag.ulist = ulist;
            return View();
        }

        public ActionResult NewOrUpdateOperation()
        {
            try
            {
                // operation must be "new" or "update". Anything else, including a missing field,
                // returns the generic error text.
                if (Request.Form["operation"] != null && Request.Form["operation"] == "new")
                {
                    //判断是否存在相同的名称
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ifExistLodeName(Request.Form["lodename"], "add", Request["salesman"], DBName) > 0)
                    {
                        return Content("线路名称已存在，请修改！");
                    }
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).NewBtypeLode("", Request.Form["lodename"], Request.Form["salesman"], Request.Form["remark"], DBName) > 0)
                    {
                        return Content("保存成功！");
                    }
                    else
                    {
                        return Content("保存失败！");
                    }
                }
                else if (Request.Form["operation"] != null && Request.Form["operation"] == "update")
                {
                    // On update, the duplicate-name check runs only when the name changed, so
                    // saving a line under its own name is not rejected.
                    if (Request["oldname"] != Request["lodename"])
                    {
                        //判断是否存在相同的名称
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ifExistLodeName(Request.Form["lodename"], "update", Request["salesman"], DBName) > 0)
                        {
                            return Content("线路名称已存在，请修改！");
                        }
                    }

                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateBtypeLode("", Request.Form["lodename"], Request.Form["salesman"], Request.Form["remark"], Request.Form["num"], DBName) > 0)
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
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }


        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <returns></returns>
        public ActionResult DelOperation()
        {
            try
            {
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteBtypeLode(Request.Form["Num"], DBName) > 0)
                {
                    return Content("删除成功！");
                }
                else
                {
                    return Content("删除失败！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }
        }

        /// <summary>
        /// 客户与线路界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_CustomerLine()
        {
            return View();
        }

        /// <summary>
        /// 业务员列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetSalesmanList(int page, int pagesize)
        {
            try
            {
                int total = 0;
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetBelratorUserRight(page, pagesize, out total, LoginId, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    dTable = dt,
                    Result = true,
                    Total = total
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 根据业务员id获得其线路
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetTableBLodeBysaleList(int page, int pagesize)
        {
            try
            {
                if (!string.IsNullOrEmpty(Request.QueryString["etypeid"]))
                {
                    int total = 0;
                    StringBuilder sbWhere = new StringBuilder();
                    // etypeid is escaped with SqlText and handed over as a ready-made AND clause.
                    sbWhere.Append(" AND A.ETYPEID='" + SqlText(Request.QueryString["etypeid"]) + "' ");
                    DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTableBtypeLodeBysale(page, pagesize, out total, sbWhere.ToString(), DBName);
                    AjaxTableResult<Object> result = new AjaxTableResult<object>()
                    {
                        dTable = dt,
                        Result = true,
                        Total = total
                    };
                    return Content(JsonConvert.SerializeObject(result));
                }
                else
                {
                    // MVC turns a null ActionResult into an empty response, so a missing etypeid
                    // gives an empty body.
                    return null;
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 获得线路下的客户
        /// </summary>
        /// <returns></returns>
        public ActionResult GetCustomeresByLode()
        {
            try
            {
                StringBuilder strwhere = new StringBuilder();
                string Num = Request["Num"];
                string etypeid = Request["etypeid"];
                // Num alone selects that line. etypeid alone selects the line with the smallest
                // num for that etypeid. With neither, LODEID='' is used. With both set, no clause
                // is added and an empty filter is passed on.
                if (!string.IsNullOrEmpty(Request["Num"]) && string.IsNullOrEmpty(Request["etypeid"]))
                {
                    //单条线路
                    strwhere.Append(" AND LODEID='" + SqlText(Request["Num"]) + "'");
                }
                else if (!string.IsNullOrEmpty(Request["etypeid"]) && string.IsNullOrEmpty(Request["Num"]))
                {
                    //业务员所有线路
                    strwhere.Append(" AND LODEID=(select  MIN(num) from Belrator_BtypeLode where ETypeId='" + SqlText(Request["etypeid"]) + "')");
                }
                else if (string.IsNullOrEmpty(Request["Num"]))
                {
                    strwhere.Append(" AND LODEID=''");
                }
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetCustomeresByLode(strwhere.ToString(), DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    dTable = dt,
                    Result = true,
                    Total = dt.Rows.Count
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 根据线路列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetCustomerLineList(int page, int pagesize)
        {
            try
            {
                StringBuilder strWhere = new StringBuilder();
                int total = 0;
                string Num = Request["Num"];
                string etypeid = Request["etypeid"];
                // The filter rules are the same as in GetCustomeresByLode, but here the data layer
                // pages the rows and returns total.
                if (!string.IsNullOrEmpty(Request["Num"]) && string.IsNullOrEmpty(Request["etypeid"]))
                {
                    //单条线路
                    strWhere.Append(" AND LODEID='" + SqlText(Request["Num"]) + "'");
                }
                else if (!string.IsNullOrEmpty(Request["etypeid"]) && string.IsNullOrEmpty(Request["Num"]))
                {
                    //业务员所有线路
                    strWhere.Append(" AND LODEID=(select  MIN(num) from Belrator_BtypeLode where ETypeId='" + SqlText(Request["etypeid"]) + "')");
                }
                else if (string.IsNullOrEmpty(Request["Num"]))
                {
                    strWhere.Append(" AND LODEID=''");
                }

                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).Getlodecus(page, pagesize, out total, strWhere.ToString(), DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    dTable = dt,
                    Result = true,
                    Total = total
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 上下调用户的sort
        /// </summary>
        /// <returns></returns>
        public ActionResult UpOrDownCustomer()
        {
            try
            {
                // All four values are required. If any is missing, UpOrDownCustomersByLode is not
                // called.
                if (!string.IsNullOrEmpty(Request["lodeid"]) && !string.IsNullOrEmpty(Request["sort"]) && !string.IsNullOrEmpty(Request["num"]) && !string.IsNullOrEmpty(Request["operation"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpOrDownCustomersByLode(Request["lodeid"], Request["sort"], Request["num"], Request["operation"], DBName) > 0)
                    {
                        return Content("操作成功！");
                    }
                    else
                    {
                        return Content("操作失败！");
                    }
                }
                else
                {
                    return Content("处理异常，请联系管理员！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 保存线路中的客户信息
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveCustomerLodes()
        {
            try
            {
                string etypeid = Request["etypeid"];
                string lodeid = Request["lodeid"];
                StringBuilder strSql = new StringBuilder();
                // With delall set, only the delete runs and cusinfo is ignored.
                if (!string.IsNullOrEmpty(Request["delall"]))
                {
                    strSql.Append("delete from Belrator_BtypeCusLode where lodeid='" + SqlText(lodeid) + "' and loginid='" + SqlText(etypeid) + "'");
                }
                else
                {
                    string cusStr = Request["cusinfo"];
                    string[] cus = cusStr.Split(',');
                    // This lode's existing rows for etypeid are deleted before the inserts in the
                    // same batch, so the list is replaced, not merged. A missing cusinfo makes
                    // Split throw before anything runs.
                    strSql.Append("delete from Belrator_BtypeCusLode where lodeid='" + SqlText(lodeid) + "' and loginid='" + SqlText(etypeid) + "'");
                    for (int j = 0; j < cus.Length; j++)
                    {
                        string[] cusSing1 = cus[j].Split(':');
                        // Part [1] of each ':'-split item is written as btypeid. An item with
                        // fewer than two parts throws, and the message is returned. sort follows
                        // the item order, starting at 1.
                        strSql.Append(" insert into Belrator_BtypeCusLode(btypeid,lodeid,loginid,monsignnum,deleted,xiwamaxtime,sort)\r\n                                     values('" + SqlText(cusSing1[1]) + "','" + SqlText(lodeid) + "','" + SqlText(etypeid) + "','','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + (j + 1) + "');");

                    }
                }

                // Here any result of zero or more counts as success, so a delete that matched
                // nothing with no inserts still reports 保存成功. The plan saves below require a count
                // above zero.
                if (SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString()) >= 0)
                {
                    return Content("保存成功！");
                }
                else
                {
                    return Content("保存失败！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }

        }

        /// <summary>
        /// 删除客户与线路信息
        /// </summary>
        /// <returns></returns>
        public ActionResult DelCustomerLode()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request.Form["num"]) && !string.IsNullOrEmpty(Request.Form["lodeid"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelCusLode(Request.Form["num"], Request.Form["lodeid"], DBName) > 0)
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
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        #endregion

        #region 拜访计划管理
        /// <summary>
        /// 计划列表界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_CallPlanning()
        {
            DataTable ulist = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);
            ViewBag.ulist = ulist;
            return View();
        }

        /// <summary>
        /// 拜访计划详情界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_CallPlanningDetail()
        {
            ViewBag.etypeid = Request.QueryString["etypeid"];
            ViewBag.billdate = Request.QueryString["billdate"];
            return View();
        }

        public ActionResult GetCallPlanningTableList(int page, int pagesize, string date, string endDate)
        {
            try
            {
                int total = 0;
                // loginid comes from the query string and is passed on as-is, even when absent.
                string strloginid = Request.QueryString["loginid"];
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetCallPlanningList(page, pagesize, out total, strloginid, date, endDate, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    dTable = dt,
                    Result = true,
                    Total = total
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        public ActionResult GetCallPlanningDetailTableList(int page, int pagesize)
        {
            try
            {
                // Both etypeid and billdate are required. Otherwise the generic error text is
                // returned instead of JSON.
                if (!string.IsNullOrEmpty(Request.QueryString["etypeid"]) && !string.IsNullOrEmpty(Request.QueryString["billdate"]))
                {
                    int total = 0;
                    string strEtypeId = Request.QueryString["etypeid"];
                    string strBilldate = Request.QueryString["billdate"];
                    DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetCallPlanningDetailList(page, pagesize, out total, strEtypeId, strBilldate, DBName);
                    AjaxTableResult<Object> result = new AjaxTableResult<object>()
                    {
                        dTable = dt,
                        Result = true,
                        Total = total
                    };
                    return Content(JsonConvert.SerializeObject(result));
                }
                return Content("处理异常，请联系管理员！");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 新建拜访计划
        /// </summary>
        /// <returns></returns>
        public ActionResult V_NewCallPlanning()
        {
            DataTable ulist = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);
            string billid = Request["billid"];
            string etypeid = Request["etypeid"];
            string date = Request["date"];
            ViewBag.billid = billid;
            ViewBag.etypeid = etypeid;
            ViewBag.date = date;
            ViewBag.ulist = ulist;

            #region
            string strloginid = Request.QueryString["loginid"];
            string stgetCustomerCount = Request.QueryString["date"];
            DataTable isCusCount = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetAllCallPlanningList(DBName);
            string strIndexCustome = "";
            string getCusCcount = "";
            // Two parallel comma lists are built in row order, so the n-th ETypeid pairs with the
            // n-th BillDate. The last row gets no trailing comma, and no rows leaves both strings
            // empty. A comma inside a value would shift the pairing.
            for (int i = 0; i < isCusCount.Rows.Count; i++)
            {
                if (i == isCusCount.Rows.Count - 1)
                {
                    strIndexCustome = strIndexCustome + isCusCount.Rows[i]["ETypeid"];

                    getCusCcount = getCusCcount + isCusCount.Rows[i]["BillDate"];
                }
                else
                {
                    strIndexCustome = strIndexCustome + isCusCount.Rows[i]["ETypeid"] + ",";

                    getCusCcount = getCusCcount + isCusCount.Rows[i]["BillDate"] + ",";
                }
            }
            ViewBag.cusid = strIndexCustome;
            ViewBag.calldate = getCusCcount;
            #endregion

            return View();
        }

        /// <summary>
        /// 获得拜访计划列表
        /// </summary>
        /// <returns></returns>
        public ActionResult GetNewCallPlanningList()
        {
            try
            {
                string billid = string.Empty;
                if (!string.IsNullOrEmpty(Request["billid"]))
                {
                    ViewBag.billid = Request["billid"];
                    billid = Request["billid"];
                }
                else
                {
                    ViewBag.billid = "";
                }
                string etypeid = Request["etypeid"];
                string date = Request["date"];

                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetNewCallPlanningList(billid, ref etypeid, ref date, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    Result = true,
                    dTable = dt,
                    Total = dt.Rows.Count
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 删除整张拜访计划
        /// </summary>
        /// <returns></returns>
        public ActionResult DelCallPlanning()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["billid"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelCallPlanning(Request["billid"], DBName) > 0)
                    {
                        return Content("删除成功！");
                    }
                    else
                    {
                        return Content("删除失败！");
                    }
                }
                return Content("处理异常，请联系管理员!");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 添加新客户
        /// </summary>
        /// <returns></returns>
        public ActionResult V_NewCallCustomer()
        {
            return View();
        }

        /// <summary>
        /// 删除新拜访计划界面的客户
        /// </summary>
        /// <returns></returns>
        public ActionResult DelNewCallPlanning()
        {
            try
            {
                string billid = Request["billid"];
                string customerid = Request["customerid"];
                string num = Request["num"];

                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelCallPlanningCustomer(billid, customerid, num, DBName) > 0)
                {
                    return Content("删除成功！");
                }
                else
                {
                    return Content("删除失败！");
                }
            }
            catch (Exception ex)
            {

                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 高级计划下的客户线路界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_SelectCallPlanning()
        {
            ViewBag.etypeid = Request["etypeid"];
            ViewBag.date = Request["date"];
            return View();
        }

        /// <summary>
        /// 高级计划保存
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveSeniorCallPlanning()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["billid"]))
                {
                    string billid = Request["billid"];
                    //新建--修改
                    string etypeid = Request["etypeid"];
                    string etypename = Request["etypename"];
                    string startdate = Request["date"];
                    // startdate and enddate both come from the "date" field, so Days is always 1
                    // here. The update also writes startdate to both billdate and enddate.
                    string enddate = Request["date"];
                    string cusinfo = Request["customer"];
                    //拜访天综
                    DateTime date1 = Convert.ToDateTime(startdate);
                    DateTime date2 = Convert.ToDateTime(enddate);
                    TimeSpan ts = date2 - date1;
                    int Days = ts.Days + 1;
                    string[] cus = cusinfo.Split(',');
                    StringBuilder strsql = new StringBuilder();

                    // The header is updated and all list rows of billid are deleted before the new
                    // rows are inserted, all in one batch. The list is therefore replaced in the
                    // submitted order.
                    strsql.Append("update Belrator_EmBaiCusPlan set Days='" + Days + "',etypeid='" + SqlText(etypeid) + "',etypename='" + SqlText(etypename) + "',billdate='" + SqlText(startdate) + "',enddate='" + SqlText(startdate) + "' where billid='" + SqlText(billid) + "';");
                    strsql.Append("delete from Belrator_EmBaiCusPlan_list where billid='" + SqlText(billid) + "';");
                    for (int j = 0; j < cus.Length; j++)
                    {
                        // Each item needs at least six ':' parts. [0] is written as Lodeid, [2] as
                        // customername, [3] as customerid and [5] as address. Parts [1] and [4]
                        // are not read.
                        string[] cusSing1 = cus[j].Split(':');
                        strsql.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime,Lodeid)\r\n                                     values(" + (j + 1) + ",'" + SqlText(cusSing1[5]) + "','" + SqlText(billid) + "','" + SqlText(cusSing1[3]) + "','" + SqlText(cusSing1[2]) + "','', '0', '0', '0', '0', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', '" + SqlText(cusSing1[0]) + "');");
                    }
                    if (SQLDBManger.getDbHelper(DBName).ExecuteSql(strsql.ToString()) > 0)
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
                    //新建--新增
                    string newId = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GenerateId();
                    string etypeid = Request["etypeid"];
                    string etypename = Request["etypename"];
                    string startdate = Request["date"];
                    string enddate = Request["date"];
                    string cusinfo = Request["customer"];
                    DateTime date1 = Convert.ToDateTime(startdate);
                    DateTime date2 = Convert.ToDateTime(enddate);
                    TimeSpan ts = date2 - date1;
                    int Days = ts.Days + 1;
                    string[] cus = cusinfo.Split(',');
                    StringBuilder sb = new StringBuilder();
                    // LoginId is placed without quotes, so this statement only parses when it is a
                    // plain number.
                    sb.Append("insert into Belrator_EmBaiCusPlan(billid,Days,name,etypeid,etypename,billdate,enddate,loginid,comment,deleted,isstop,obgate1,obgate2,obgate3,obgate4,obgate5,xiwamaxtime)\r\n                                values('" + SqlText(newId) + "'," + Days + ",'','" + SqlText(etypeid) + "','" + SqlText(etypename) + "','" + SqlText(startdate) + "','" + SqlText(enddate) + "'," + LoginId + ",'','0','0','0','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "');");
                    for (int j = 0; j < cus.Length; j++)
                    {
                        string[] cusSing1 = cus[j].Split(':');
                        sb.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime,Lodeid)\r\n                                     values(" + (j + 1) + ",'" + SqlText(cusSing1[5]) + "','" + SqlText(newId) + "','" + SqlText(cusSing1[3]) + "','" + SqlText(cusSing1[2]) + "','', '0', '0', '0', '0', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', '" + SqlText(cusSing1[0]) + "');");
                    }
                    if (SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString()) > 0)
                    {
                        return Content("保存成功！");
                    }
                    else
                    {
                        return Content("保存失败！");
                    }
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 进入简单计划
        /// </summary>
        /// <returns></returns>
        public ActionResult V_SimpleCallPlanning()
        {
            DataTable ulist = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);
            ViewBag.ulist = ulist;
            return View();
        }

        #region 简单计划
        /// <summary>
        /// 简单计划拜访列表获取
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <param name="begindate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        public ActionResult GetSimpleCallPlanningTableList(int page, int pagesize, string begindate, string enddate)
        {
            try
            {
                string etypeid = Request["etypeid"];
                string customerid = Request["customerid"];
                DataTable LodeCuslist = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetSimpleCallPlanningList(begindate, enddate, etypeid, customerid, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>();

                DataTable dt1 = new DataTable();
                dt1 = LodeCuslist.Clone();
                //循环赋值
                for (int i = page; i < page + pagesize && i < LodeCuslist.Rows.Count; i++)
                {
                    dt1.Rows.Add(LodeCuslist.Rows[i].ItemArray);
                }
                result.dTable = dt1;
                result.Result = true;
                result.Total = LodeCuslist.Rows.Count;
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 简单计划删除整张拜访计划
        /// </summary>
        /// <returns></returns>
        public ActionResult DelSimpleCallPlanning()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["billid"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelSimpleCallPlanning(Request["billid"], DBName) > 0)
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
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 简单计划拜访详情界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_SimpleCallPlanningDetail()
        {
            string billid = Request["billid"];
            ViewBag.billid = billid;
            return View();
        }

        /// <summary>
        /// 简单计划拜访计划详情列表获取
        /// </summary>
        /// <returns></returns>
        public ActionResult GetSimpleCallPlanningDetailTableList(int page, int pagesize)
        {
            try
            {
                string billid = Request["billid"];
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetSimpleCallPlanningDetailList(billid, DBName);

                DataTable dt1 = new DataTable();
                dt1 = dt.Clone();
                //循环赋值
                for (int i = page; i < page + pagesize && i < dt.Rows.Count; i++)
                {
                    dt1.Rows.Add(dt.Rows[i].ItemArray);
                }

                AjaxTableResult<Object> result = new AjaxTableResult<object>();
                result.dTable = dt1;
                result.Result = true;
                result.Total = dt.Rows.Count;
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 进入简单计划新建界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_NewSimpleCallPlanning()
        {
            //新建计划下拉人员
            DataTable ulist = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);

            if (!string.IsNullOrEmpty(Request["billid"]))
                ViewBag.billid = Request["billid"];
            else
                ViewBag.billid = "";
            ViewBag.ulist = ulist;
            string billid = Request["billid"];
            // billid is stored in TempData, as null when absent, for the save actions that read it
            // on a later request.
            TempData["billid"] = billid;
            ViewBag.startDate = Request["startDate"];
            ViewBag.endDate = Request["endDate"];
            ViewBag.etypeid = Request["etypeid"];

            //到经销商判断以前是否有主表
            //有-以前有的客户传进去
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetSimpleCallPlannings(DBName);
            string getCustid = "";
            string getCusSdate = "";
            string getCusEdate = "";
            // These are three parallel lists, as in V_NewCallPlanning. Item n of cusid, sdate and
            // edate all come from the same row.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == dt.Rows.Count - 1)
                {
                    getCustid = getCustid + dt.Rows[i]["ETypeid"];
                    getCusSdate = getCusSdate + dt.Rows[i]["BillDate"];
                    getCusEdate = getCusEdate + dt.Rows[i]["EndDate"];
                }
                else
                {
                    getCustid = getCustid + dt.Rows[i]["ETypeid"] + ",";
                    getCusSdate = getCusSdate + dt.Rows[i]["BillDate"] + ",";
                    getCusEdate = getCusEdate + dt.Rows[i]["EndDate"] + ",";
                }
            }

            ViewBag.cusid = getCustid;
            ViewBag.sdate = getCusSdate;
            ViewBag.edate = getCusEdate;
            return View();

        }

        /// <summary>
        /// 简单计划获得新建的拜访列表
        /// </summary>
        /// <returns></returns>
        public ActionResult GetNewSimpleCPList()
        {
            try
            {
                string billid = string.Empty;
                if (!string.IsNullOrEmpty(Request["billid"]))
                {
                    billid = Request["billid"];
                }

                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetNewSimpleCallPlanningList(billid, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    Result = true,
                    dTable = dt,
                    Total = dt.Rows.Count
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {

                return Content(ex.Message);
            }

        }

        /// <summary>
        /// 简单计划删除新增的计划
        /// </summary>
        /// <returns></returns>
        public ActionResult DelNewSimpleCallPlanning()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["billid"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelNewSimpleCallPlanning(Request["billid"], Request["customerid"], Request["num"], DBName) > 0)
                    {
                        // After a delete, billid is put back into TempData so the next save still
                        // targets this plan.
                        TempData["billid"] = Request["billid"];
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
            catch (Exception ex)
            {

                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 简单计划界选中经销商显示客户界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_SimpleSelectCallPlanning()
        {
            ViewBag.etypeid = Request["etypeid"];
            // Reading a TempData entry marks it for removal at the end of the request. Assigning
            // billid back to itself keeps it for the save actions that read it on a later request.
            TempData["billid"] = TempData["billid"];
            // SaveSimpleSelectCusByLode reads these three with ToString(). If this page was not
            // opened first, that save throws and returns the exception message.
            TempData["etypeid"] = Request["etypeid"];
            TempData["begindate"] = Request["begindate"];
            TempData["enddate"] = Request["enddate"];

            return View();
        }

        /// <summary>
        /// 简单计划中选中经销商显示客户中选中客户保存
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveSimpleSelectCusByLode()
        {
            try
            {
                // Every TempData entry read here is dropped after this request. The one exception
                // is billid, which is set again when a new plan is created below.
                string etypeid = TempData["etypeid"].ToString();
                //计划中拜访开始日期
                string startDate = TempData["begindate"].ToString();
                string enddate = TempData["enddate"].ToString();
                string unionStr = Request["unionStr"];

                string[] sortstr = unionStr.Split(',');
                string sql = " where 1=1 and ";

                string proviceId = string.Empty;
                string cityId = string.Empty;
                string listr = string.Empty;
                for (int i = 0; i < sortstr.Length; i++)
                {
                    string[] ss = sortstr[i].Split(':');
                    cityId = ss[0];
                    proviceId = ss[1];
                    listr = ss[2];
                    // Each unionStr item is cityId:proviceId:lodeid. Only the lodeid is collected
                    // per item. cityId and proviceId keep the last item's values, and those are
                    // written as etypeid and etypename below.
                    sql = sql + "  lode.lodeid='" + SqlText(listr) + "' or";
                }
                // This removes the trailing "or". AND binds tighter than OR, so the text reads as
                // (1=1 and A) or B or C, which matches the same rows as A or B or C. An empty
                // unionStr still gives one item, and ss[1] then throws.
                sql = sql.Remove(sql.Length - 2, 2);

                string sid = string.Empty;
                if (TempData["billid"] != null)
                {
                    sid = TempData["billid"].ToString();
                }
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLodeCusListByLodeid(sql, sid, DBName);

                //查询guid是否存在-不存在--保存
                StringBuilder sb = new StringBuilder();
                int total = 0;
                // total comes back from GetEmBaiCusPlanById and is where sort numbering starts.
                // With total 3, the new rows get sort 4, 5 and so on.
                DataTable dtguid = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetEmBaiCusPlanById(sid, out total, DBName);


                DateTime date1 = Convert.ToDateTime(startDate);
                DateTime date2 = Convert.ToDateTime(enddate);
                TimeSpan ts = date2 - date1;
                // Days counts both end days. The same start and end gives 1, and the 2nd to the
                // 4th gives 3. TimeSpan.Days drops any time of day, and an end before the start
                // gives 0 or less.
                int Days = ts.Days + 1;

                // If a row exists for sid, the plan's header is updated and the lode customers are
                // appended to its list. Otherwise a new billid is generated and stored in
                // TempData, so later requests add to the same plan.
                if (dtguid.Rows.Count > 0)
                {
                    sb.Append(" update Belrator_EmBaiCusPlan set Days='" + Days + "',etypeid='" + SqlText(cityId) + "',etypename='" + SqlText(proviceId) + "',billdate='" + SqlText(startDate) + "',enddate='" + SqlText(enddate) + "' where billid='" + SqlText(sid) + "' ; ");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            total = total + 1;
                            sb.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime,Lodeid) "
                                                 + " values(" + total + ",'" + SqlText(dt.Rows[j]["address"].ToString()) + "','" + SqlText(sid) + "','" + SqlText(dt.Rows[j]["TypeID_"].ToString()) + "','" + SqlText(dt.Rows[j]["FullName"].ToString()) + "','','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','' );");
                        }
                    }
                }
                else
                {
                    sid = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GenerateId();
                    TempData["billid"] = sid;
                    sb.Append("insert into Belrator_EmBaiCusPlan(billid,Days,name,etypeid,etypename,billdate,enddate,loginid,comment,deleted,isstop,obgate1,obgate2,obgate3,obgate4,obgate5,xiwamaxtime) "
                                                  + " values('" + SqlText(sid) + "'," + Days + ",'','" + SqlText(cityId) + "','" + SqlText(proviceId) + "','" + SqlText(startDate) + "','" + SqlText(enddate) + "'," + LoginId + ",'','0','0','0','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'); ");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            total = total + 1;
                            sb.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime,Lodeid) "
                                                 + " values(" + total + ",'" + SqlText(dt.Rows[j]["address"].ToString()) + "','" + SqlText(sid) + "','" + SqlText(dt.Rows[j]["TypeID_"].ToString()) + "','" + SqlText(dt.Rows[j]["FullName"].ToString()) + "','','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','');");
                        }
                    }
                }

                //执行
                if (!string.IsNullOrEmpty(sb.ToString()))
                {
                    if (SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString()) > 0)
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
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 客户列表处保存选择的客户信息
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveCustomersSelect()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                string sid = string.Empty;
                // When cusids is empty, nothing is built, so the generic error text is returned
                // and no SQL runs.
                if (!string.IsNullOrEmpty(Request["cusids"]))
                {
                    string cusids = Request["cusids"];
                    int total = 0;
                    if (TempData["billid"] != null)
                    {
                        // Without a TempData billid, sid stays empty and is passed on as such.
                        sid = TempData["billid"].ToString();
                    }
                    DataTable dtguid = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetEmBaiCusPlanById(sid, out total, DBName);
                    DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetSelectCustomersToSimple(cusids, sid, DBName);


                    DateTime date1 = Convert.ToDateTime(Request["startdate"]);
                    DateTime date2 = Convert.ToDateTime(Request["enddate"]);
                    TimeSpan ts = date2 - date1;
                    int Days = ts.Days + 1;

                    if (dtguid.Rows.Count > 0)
                    {
                        sb.Append("update Belrator_EmBaiCusPlan set Days='" + Days + "',etypeid='" + SqlText(Request["etypeid"]) + "',etypename='" + SqlText(Request["ename"]) + "',billdate='" + SqlText(Request["startdate"]) + "',enddate='" + SqlText(Request["enddate"]) + "' where billid='" + SqlText(sid) + "' ;");
                        // The update above matches the TempData billid. After it, sid becomes the
                        // first cell of the returned row, and that value is the billid for the
                        // inserted rows.
                        sid = dtguid.Rows[0][0].ToString();

                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                total = total + 1;
                                // These inserts leave out the Lodeid column.
                                sb.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime)  values(" + total + ",'" + SqlText(dt.Rows[j]["address"].ToString()) + "','" + SqlText(sid) + "','" + SqlText(dt.Rows[j]["btypeid"].ToString()) + "','" + SqlText(dt.Rows[j]["bFullName"].ToString()) + "','','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' );");
                            }
                        }
                    }
                    else
                    {
                        sid = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GenerateId();
                        TempData["billid"] = sid;
                        sb.Append(" insert into Belrator_EmBaiCusPlan(billid,Days,name,etypeid,etypename,billdate,enddate,loginid,comment,deleted,isstop,obgate1,obgate2,obgate3,obgate4,obgate5,xiwamaxtime)  values('" + SqlText(sid) + "'," + Days + ",'','" + SqlText(Request["etypeid"]) + "','" + SqlText(Request["ename"]) + "','" + SqlText(Request["startdate"]) + "','" + SqlText(Request["enddate"]) + "'," + LoginId + ",'','0','0','0','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'); ");
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                total = total + 1;
                                sb.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime)  values(" + total + ",'" + SqlText(dt.Rows[j]["address"].ToString()) + "','" + SqlText(sid) + "','" + SqlText(dt.Rows[j]["btypeid"].ToString()) + "','" + SqlText(dt.Rows[j]["bFullName"].ToString()) + "','','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' );");
                            }
                        }
                    }

                }

                if (!string.IsNullOrEmpty(sb.ToString()))
                {
                    if (SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString()) > 0)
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
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 删除未保存的数据
        /// </summary>
        /// <returns></returns>
        public ActionResult DelNoSaveSimpleCallPlanning()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["count"]))
                {
                    // Only count is checked. issave is passed on as-is and may be null.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelNoSaveSimpleCallPlanning(Request["count"], Request["issave"], DBName) > 0)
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
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 获得经销商客户列表
        /// </summary>
        /// <returns></returns>
        public ActionResult GetSimpleCustomeres()
        {
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetSimpleCustomeres(Request["customeres"], DBName);
            return Content(DataToJson.ToJson(dt));
        }
        #endregion

        /// <summary>
        /// 标准计划通过写SQL语句，批量插入数据
        /// </summary>
        /// <returns></returns>
        [ValidateInput(false)]
        public ActionResult SaveCallPlanning()
        {
            try
            {
                // Request validation is turned off for this action, so posted values that look
                // like markup are not rejected before they reach this code.
                if (!string.IsNullOrEmpty(Request["billid"]))
                {
                    string billid = Request["billid"];
                    //新建--修改
                    string etypeid = Request["etypeid"];
                    string etypename = Request["etypename"];
                    string startdate = Request["strdate"];
                    string enddate = Request["enddate"];
                    string cusinfo = Request["customer"];
                    //拜访天综
                    DateTime date1 = Convert.ToDateTime(startdate);
                    DateTime date2 = Convert.ToDateTime(enddate);
                    TimeSpan ts = date2 - date1;
                    // Unlike SaveSeniorCallPlanning, the two ends come from separate fields,
                    // strdate and enddate. Both days are counted.
                    int Days = ts.Days + 1;
                    string[] cus = cusinfo.Split(',');
                    StringBuilder strsql = new StringBuilder();

                    strsql.Append("update Belrator_EmBaiCusPlan set Days='" + Days + "',etypeid='" + SqlText(etypeid) + "',etypename='" + SqlText(etypename) + "',billdate='" + SqlText(startdate) + "',enddate='" + SqlText(enddate) + "' where billid='" + SqlText(billid) + "';");
                    strsql.Append("delete from Belrator_EmBaiCusPlan_list where billid='" + SqlText(billid) + "';");
                    for (int j = 0; j < cus.Length; j++)
                    {
                        string[] cusSing1 = cus[j].Split(':');
                        // Items here are customerid:customername:address ([0], [1], [2]), a
                        // different layout from SaveSeniorCallPlanning. Lodeid is written empty.
                        strsql.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime,Lodeid)\r\n                                     values(" + (j + 1) + ",'" + SqlText(cusSing1[2]) + "','" + SqlText(billid) + "','" + SqlText(cusSing1[0]) + "','" + SqlText(cusSing1[1]) + "','', '0', '0', '0', '0', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', '');");
                    }
                    if (SQLDBManger.getDbHelper(DBName).ExecuteSql(strsql.ToString()) > 0)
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
                    //新建--新增
                    string newId = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GenerateId();
                    string etypeid = Request["etypeid"];
                    string etypename = Request["etypename"];
                    string startdate = Request["strdate"];
                    string enddate = Request["enddate"];
                    string cusinfo = Request["customer"];
                    DateTime date1 = Convert.ToDateTime(startdate);
                    DateTime date2 = Convert.ToDateTime(enddate);
                    TimeSpan ts = date2 - date1;
                    int Days = ts.Days + 1;
                    string[] cus = cusinfo.Split(',');
                    StringBuilder sb = new StringBuilder();
                    sb.Append("insert into Belrator_EmBaiCusPlan(billid,Days,name,etypeid,etypename,billdate,enddate,loginid,comment,deleted,isstop,obgate1,obgate2,obgate3,obgate4,obgate5,xiwamaxtime)\r\n                                values('" + SqlText(newId) + "'," + Days + ",'','" + SqlText(etypeid) + "','" + SqlText(etypename) + "','" + SqlText(startdate) + "','" + SqlText(enddate) + "'," + LoginId + ",'','0','0','0','0','0','0','0','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "');");
                    for (int j = 0; j < cus.Length; j++)
                    {
                        string[] cusSing1 = cus[j].Split(':');
                        sb.Append(" insert into Belrator_EmBaiCusPlan_list(sort,address,billid,customerid,customername,comment,deleted,isstop,obgate4,obgate5,xiwamaxtime,Lodeid)\r\n                                     values(" + (j + 1) + ",'" + SqlText(cusSing1[2]) + "','" + SqlText(newId) + "','" + SqlText(cusSing1[0]) + "','" + SqlText(cusSing1[1]) + "','', '0', '0', '0', '0', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', '');");
                    }
                    if (SQLDBManger.getDbHelper(DBName).ExecuteSql(sb.ToString()) > 0)
                    {
                        return Content("保存成功！");
                    }
                    else
                    {
                        return Content("保存失败！");
                    }
                }

            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }

        }
        #endregion

        #region 拜访查看
        /// <summary>
        /// 进入拜访查看界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_ViewVisit()
        {
            // Both dates default to today in the server's short date format.
            ViewBag.pmStartDate = DateTime.Now.ToShortDateString();
            ViewBag.pmEndDate = DateTime.Now.ToShortDateString();
            DataTable ulist = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);
            ViewBag.ulist = ulist;
            return View();
        }

        /// <summary>
        /// 拜访查看详情界面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_CustomerVisitDetail()
        {
            ViewBag.billid = Request["billid"];
            ViewBag.billdate = Request["billdate"];
            ViewBag.enddate = Request["enddate"];
            return View();
        }

        /// <summary>
        /// 拜访详情查询
        /// </summary>
        /// <param name="state"></param>
        /// <param name="billdate"></param>
        /// <param name="enddate"></param>
        /// <param name="billid"></param>
        /// <returns></returns>
        public ActionResult GetVisitDetailList(int page, int pagesize, string state, string billdate, string enddate, string billid)
        {
            try
            {
                if (!string.IsNullOrEmpty(billid) && !string.IsNullOrEmpty(billdate) && !string.IsNullOrEmpty(enddate))
                {
                    int total = 0;
                    DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetVisitDetailList(page, pagesize, out total, state, billid, billdate, enddate, DBName);
                    AjaxTableResult<Object> result = new AjaxTableResult<object>()
                    {
                        dTable = dt,
                        Result = true,
                        Total = total
                    };
                    return Content(JsonConvert.SerializeObject(result));
                }
                return Content("处理异常，请联系管理员！");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 根据经销商查看客户拜访表
        /// </summary>
        /// <returns></returns>
        public ActionResult GetViewVisitList(int page, int pagesize, string begindate, string enddate)
        {
            try
            {
                int total = 0;
                // The etypeid filter is read from the "userid" query key.
                string etypeid = Request.QueryString["userid"];
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetViewCusBaiFangList(page, pagesize, out total, etypeid, begindate, enddate, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    dTable = dt,
                    Result = true,
                    Total = total
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 导出查看客户拜访详情列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <param name="billid"></param>
        /// <param name="state"></param>
        /// <param name="billdate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        public FileResult GetExcelVisitDetailList(int page, int pagesize, string billid, string state, string billdate, string enddate)
        {
            MemoryStream ms = new MemoryStream();
            if (!string.IsNullOrEmpty(billid) && !string.IsNullOrEmpty(billdate) && !string.IsNullOrEmpty(enddate))
            {
                int total = 0;
                // page and pagesize are passed as for the on-screen list, so the sheet holds only
                // the rows that call returns.
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetVisitDetailList(page, pagesize, out total, state, billid, billdate, enddate, DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>();
                //构造表格
                NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                NPOI.SS.UserModel.ISheet sheet1 = workbook.CreateSheet("Sheet1");

                NPOI.SS.UserModel.IRow Row = sheet1.CreateRow(0);
                Row.CreateCell(0).SetCellValue("序号");
                Row.CreateCell(1).SetCellValue("客户编号");
                Row.CreateCell(2).SetCellValue("客户名称");
                Row.CreateCell(3).SetCellValue("地区");
                Row.CreateCell(4).SetCellValue("地址");
                Row.CreateCell(5).SetCellValue("拜访时间");
                Row.CreateCell(6).SetCellValue("拜访地址");
                Row.CreateCell(7).SetCellValue("偏离(米)");

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Row 0 holds the headers, so data row i goes to sheet row i + 1, and its
                    // sequence number starts at 1.
                    NPOI.SS.UserModel.IRow excelrow = sheet1.CreateRow(i + 1);
                    excelrow.CreateCell(0).SetCellValue(i + 1);
                    excelrow.CreateCell(1).SetCellValue(dt.Rows[i]["USERCODE"].ToString());
                    excelrow.CreateCell(2).SetCellValue(dt.Rows[i]["FULLNAME"].ToString());
                    excelrow.CreateCell(3).SetCellValue(dt.Rows[i]["AREA"].ToString());
                    excelrow.CreateCell(4).SetCellValue(dt.Rows[i]["BFADDRESS"].ToString());
                    excelrow.CreateCell(5).SetCellValue(dt.Rows[i]["BILLDATE"].ToString());
                    excelrow.CreateCell(6).SetCellValue(dt.Rows[i]["ADDRESS"].ToString());
                    excelrow.CreateCell(7).SetCellValue(dt.Rows[i]["ACCURACY"].ToString());
                }

                workbook.Write(ms);
                // Write leaves the position at the end, so without rewinding the download would be
                // empty. FileStreamResult disposes the stream after sending it.
                ms.Seek(0, SeekOrigin.Begin);
                return File(ms, "application/vnd.ms-excel", "拜访详情.xls");
            }
            // When billid or either date is missing, the empty stream is still sent under the same
            // name, which gives a zero-byte file.
            return File(ms, "application/vnd.ms-excel", "拜访详情.xls");
        }
        #endregion

        #region 权限配置
        /// <summary>
        /// 权限配置首页面
        /// </summary>
        /// <returns></returns>
        public ActionResult V_Jurisdiction()
        {
            return View();
        }

        /// <summary>
        /// 管理员列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetAdminTableList(int page, int pagesize)
        {
            try
            {
                int total = 0;
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetBelratorUser(page, pagesize, out total, "0", DBName);
                AjaxTableResult<Object> result = new AjaxTableResult<object>()
                {
                    dTable = dt,
                    Result = true,
                    Total = total
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 权限列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetJurisdictionTableList(int page, int pagesize)
        {
            try
            {
                // fullname is required, but only etypeid is passed to GetData.
                if (!string.IsNullOrEmpty(Request.QueryString["etypeid"]) && !string.IsNullOrEmpty(Request.QueryString["fullname"]))
                {
                    int total = 0;
                    DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetData(page, pagesize, out total, Request.QueryString["etypeid"], DBName);
                    AjaxTableResult<Object> result = new AjaxTableResult<object>()
                    {
                        dTable = dt,
                        Result = true,
                        Total = total
                    };
                    return Content(JsonConvert.SerializeObject(result));
                }
                return Content("处理异常，请联系管理员！");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 保存配置权限
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveJurisdiction()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request.Form["btypeids"]) && !string.IsNullOrEmpty(Request.Form["etypeid"]))
                {
                    int total = 0;
                    StringBuilder sb = new StringBuilder();
                    string[] strBtype = Request.Form["btypeids"].Split(';');
                    for (int i = 0; i < strBtype.Length; i++)
                    {
                        // There is one insert per ';'-separated id, and all of them go to
                        // UpdateJurisdiction together with etypeid. string.Format gets no
                        // arguments here, so a '{' or '}' in a value throws FormatException, and
                        // its message is returned.
                        sb.Append(string.Format("insert into Belrator_UserRight(LoginID,RightID,xiwamaxtime) values('" + SqlText(Request.Form["etypeid"]) + "','" + SqlText(strBtype[i]) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "') ;"));
                        total++;
                    }
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateJurisdiction(Request.Form["etypeid"], sb.ToString(), DBName) > 0)
                    {
                        return Content("保存成功！");
                    }
                    else
                    {
                        return Content("保存失败！");
                    }
                }
                return Content("处理异常，请联系管理员！");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 删除权限
        /// </summary>
        /// <returns></returns>
        public ActionResult DelJurisdiction()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request.Form["num"]) && !string.IsNullOrEmpty(Request.Form["rightid"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelJurisdiction(Request.Form["num"], Request.Form["rightid"], DBName) > 0)
                    {
                        return Content("删除成功！");
                    }
                    else
                    {
                        return Content("删除失败！");
                    }
                }
                // A missing num or rightid returns empty text, not an error message.
                return Content("");
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }

        }
        #endregion
    }
}
