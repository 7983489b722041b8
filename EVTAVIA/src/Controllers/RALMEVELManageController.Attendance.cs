using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using DBUtility;
using DBUtility.WEBEditionName;
using BLL;
using Model;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EVTAVIA.DBUtility;
using System.Data.SqlTypes;
using System.Web.Mvc;
using System.Web.Security;
using Newtonsoft.Json;
using System.Net.Sockets;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// 管理
    /// </summary>
    public partial class RALMEVELManageController : BaseController
    {
        #region 拍照考勤设置
        /// <summary>
        /// 拍照考勤参数设置
        /// </summary>
        /// <returns></returns>
        public ActionResult AttendanceSetting()
        {
            // Every chk1–chk7 and radio1/radio2 entry is set on every path, including when no
            // settings row exists, so the view can read them all unconditionally.
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetAttendanceSetting(DBName);
            if (dt.Rows.Count > 0)
            {
                //打卡周期
                string strKaoqinWeeks = dt.Rows[0]["kaoqinWeeks"].ToString();
                // The cycle is stored as text holding Chinese day names and each day is found by
                // substring, so order and separators in the stored value do not matter.
                if (!string.IsNullOrEmpty(strKaoqinWeeks))
                {
                    if (strKaoqinWeeks.Contains("周一")) ViewData["chk1"] = true;
                    else ViewData["chk1"] = false;
                    if (strKaoqinWeeks.Contains("周二")) ViewData["chk2"] = true;
                    else ViewData["chk2"] = false;
                    if (strKaoqinWeeks.Contains("周三")) ViewData["chk3"] = true;
                    else ViewData["chk3"] = false;
                    if (strKaoqinWeeks.Contains("周四")) ViewData["chk4"] = true;
                    else ViewData["chk4"] = false;
                    if (strKaoqinWeeks.Contains("周五")) ViewData["chk5"] = true;
                    else ViewData["chk5"] = false;
                    if (strKaoqinWeeks.Contains("周六")) ViewData["chk6"] = true;
                    else ViewData["chk6"] = false;
                    if (strKaoqinWeeks.Contains("周日")) ViewData["chk7"] = true;
                    else ViewData["chk7"] = false;
                }
                else
                {
                    ViewData["chk1"] = false;
                    ViewData["chk2"] = false;
                    ViewData["chk3"] = false;
                    ViewData["chk4"] = false;
                    ViewData["chk5"] = false;
                    ViewData["chk6"] = false;
                    ViewData["chk7"] = false;
                }
                //打卡开始时间
                ViewBag.strdate = dt.Rows[0]["KaoqinBeginTime"].ToString();
                //打卡结束时间
                ViewBag.enddate = dt.Rows[0]["KaoqinEndTime"].ToString();
                //迟到开始时间
                ViewBag.date1 = dt.Rows[0]["KaoqinLAteTime"].ToString();
                //迟到结束时间
                ViewBag.date2 = dt.Rows[0]["KaoqinLAteTime2"].ToString();
                //早退开始时间
                ViewBag.date3 = dt.Rows[0]["KaoqinoverTime"].ToString();
                //早退结束时间
                ViewBag.date4 = dt.Rows[0]["KaoqinoverTime2"].ToString();
                //公司地址
                ViewBag.address = dt.Rows[0]["Kaoqincompanyaddress"].ToString();
                //误差范围
                ViewBag.error = dt.Rows[0]["Kaoqinrange"].ToString();
                //公司经纬度
                ViewBag.LonLat = dt.Rows[0]["Kaoqincompanylat"].ToString();
                //是否需要拍照
                string ifphoto = dt.Rows[0]["ifPhoto"].ToString();
                if (!string.IsNullOrEmpty(ifphoto))
                {
                    // Any value containing "是" selects radio1 and any other non-empty value
                    // selects radio2. An empty value leaves both unchecked.
                    if (ifphoto.Contains("是"))
                    {
                        ViewData["radio1"] = true;
                        ViewData["radio2"] = false;
                    }
                    else
                    {
                        ViewData["radio1"] = false;
                        ViewData["radio2"] = true;
                    }
                }
                else
                {
                    ViewData["radio1"] = false;
                    ViewData["radio2"] = false;
                }
            }
            else
            {
                ViewData["chk1"] = false;
                ViewData["chk2"] = false;
                ViewData["chk3"] = false;
                ViewData["chk4"] = false;
                ViewData["chk5"] = false;
                ViewData["chk6"] = false;
                ViewData["chk7"] = false;
                ViewData["radio1"] = false;
                ViewData["radio2"] = false;
            }


            return View();
        }

        /// <summary>
        /// 保存拍照考勤参数设置
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveAttendanceData()
        {
            // A missing form field makes ToString throw and the catch returns only the message, so
            // every field below must be posted, even when empty.
            try
            {
                #region 获取参数值
                string lng = string.Empty;//获取经度
                string lat = string.Empty;//获取纬度
                string LonLat = string.Empty;//经纬度

                //需要签到的周期
                string chestr = Request.Form["chestr"].ToString();
                //拍照开始时间
                string strdate = Request.Form["strdate"].ToString();
                //拍照结束时间
                string enddate = Request.Form["enddate"].ToString();
                //上班迟到开始时间
                string date1 = Request.Form["date1"].ToString();
                //上班迟到结束时间
                string date2 = Request.Form["date2"].ToString();
                //下班早退开始时间
                string date3 = Request.Form["date3"].ToString();
                //下班早退结束时间
                string date4 = Request.Form["date4"].ToString();
                //公司地址
                string address = Request.Form["address"].ToString();
                //误差范围（米）
                string error = Request.Form["error"].ToString();
                //加入考勤企业成员(ID)
                string ids = Request.Form["chkObjs"].ToString();
                // Request[...] also searches the query string, cookies and server variables, not
                // only the posted form.
                if (!string.IsNullOrEmpty(Request["lng"]))
                {
                    lng = Request["lng"];
                }

                if (!string.IsNullOrEmpty(Request["lat"]))
                {
                    lat = Request["lat"];
                }

                // Coordinates are stored as "lng,lat" only when both are present; otherwise an
                // empty string is saved. KQShowMap splits this same value on the comma.
                if (!string.IsNullOrEmpty(Request["lng"]) && !string.IsNullOrEmpty(Request["lat"]))
                {
                    LonLat = lng + "," + lat;
                }

                #endregion
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveAttendanceData(chestr, strdate, enddate, date1, date2, date3, date4, address, LonLat, error, ids, DBName))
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
        /// 加载拍照考勤参与人员,页面视图
        /// </summary>
        /// <returns></returns>
        public ActionResult PersonList()
        {

            return View();
        }

        /// <summary>
        /// 加载拍照考勤参与人员数据
        /// </summary>
        /// <returns></returns>
        public ActionResult GetPersonList(int pagesize, int page)
        {
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPersonList(DBName);
            // Clone copies only the columns, so dt2 receives nothing but the requested slice.
            DataTable dt2 = dt.Clone();
            var records = new AjaxTableResult<object>();
            // page is a zero-based row offset, not a page number: page=20 with pagesize=10 copies
            // rows 20 to 29. An offset past the end gives an empty slice, while Total still counts
            // every row for the pager.
            for (int i = page; i < page + pagesize && i < dt.Rows.Count; i++)
            {
                dt2.Rows.Add(dt.Rows[i].ItemArray);
            }
            records.dTable = dt2;
            records.Result = true;
            records.Total = dt.Rows.Count;
            string json = JsonConvert.SerializeObject(records);
            return Content(json);
        }

        /// <summary>
        /// 保存拍照考勤上班参与人数
        /// </summary>
        /// <returns></returns>
        public ActionResult SavePersonData()
        {
            try
            {
                // Saving runs only when no Operation field is posted. Any value gets the error
                // reply without touching storage.
                if (string.IsNullOrEmpty(Request.Form["Operation"]))
                {
                    string loginids = Request.Form["loginid"];
                    string loginnames = Request.Form["loginname"];
                    // loginid and loginname are comma lists paired by position, so both must list
                    // people in the same order. A missing loginid makes Split throw, and the catch
                    // returns the exception text.
                    string[] loginida = loginids.Split(',');
                    string[] loginnamea = loginnames.Split(',');
                    List<string> loginid = loginida.ToList();
                    List<string> loginname = loginnamea.ToList();
                    // Any positive affected count counts as success.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SavePersonData(loginida, loginnamea, DBName) > 0)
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
                    return Content("保存异常，请联系管理员！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }
        }

        /// <summary>
        /// 删除拍照考勤上班参与人员
        /// </summary>
        /// <returns></returns>
        public ActionResult DelPersonData(string loginid)
        {
            try
            {
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPersonData(loginid,DBName) > 0)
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
        /// 选择节假日/周六日日期,页面视图
        /// </summary>
        /// <returns></returns>
        public ActionResult SelectHoliday()
        {

            return View();
        }

        /// <summary>
        /// 加载选择的节假日/周六日日期
        /// </summary>
        /// <returns></returns>
        public ActionResult GetHolidayList(string type, int pagesize, int page)
        {
            try
            {
                //日期类型（1特殊工作日 2节假日）
                string Datetype = string.Empty;
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetHolidayList(type, DBName);
                DataTable dt2 = dt.Clone();
                var records = new AjaxTableResult<object>();
                // This uses the same slicing as GetPersonList, with page as a row offset.
                for (int i = page; i < page + pagesize && i < dt.Rows.Count; i++)
                {
                    dt2.Rows.Add(dt.Rows[i].ItemArray);
                }
                records.dTable = dt2;
                records.Result = true;
                records.Total = dt.Rows.Count;
                string json = JsonConvert.SerializeObject(records);
                return Content(json);
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }
        }

        /// <summary>
        /// 选择节假日/周六日
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveHoliday(string date, string type, string zq)
        {
            try
            {
                // An unparsable date makes Week throw, and a null zq makes Contains throw. Both
                // land in the catch and come back as exception text.
                string WeekDay = Week(date);
                // Type "2" (holiday) is accepted only on a weekday inside the cycle zq, and type
                // "1" (special working day) only on one outside it. Any other type is refused
                // without touching storage.
                if (type == "2")
                {
                    if (zq.Contains(WeekDay))
                    {
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveHoliday(date, type, DBName) > 0)
                        {
                            return Content("选择成功！");
                        }
                        else
                        {
                            return Content("选择失败！");
                        }
                    }
                    else
                    { return Content("当前日期在签到周期内，不能设置为节假日，请重新选择！"); }
                }
                else if (type == "1")
                {
                    if (zq.Contains(WeekDay))
                    {
                        return Content("当前日期在签到周期内，不能设置为特殊工作日，请重新选择");
                    }
                    else
                    {
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveHoliday(date, type, DBName) > 0)
                        {
                            return Content("选择成功！");
                        }
                        else
                        {
                            return Content("选择失败！");
                        }
                    }
                }
                else
                {
                    return Content("选择失败！");
                }
            }
            catch (Exception ex)
            {

                return Content(ex.ToString());
            }

        }

        /// <summary>
        /// 输入日期，返回对应星期
        /// </summary>
        /// <param name="days"></param>
        /// <returns></returns>
        public string Week(string days)
        {
            // The list starts at Sunday because DayOfWeek numbers Sunday 0 through Saturday 6, so
            // Wednesday gives 3 and "周三". These names must match those stored in kaoqinWeeks and
            // sent as zq, because both are compared by substring. DateTime.Parse follows the
            // server culture and throws on text it cannot read.
            string[] Zq = new string[] { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };
            string weekDay = Zq[Convert.ToInt32(DateTime.Parse(days).DayOfWeek)];
            return weekDay;
        }

        /// <summary>
        /// 删除选择的节假日/周六日
        /// </summary>
        /// <returns></returns>
        public ActionResult DelHolidayData(string Num)
        {
            try
            {
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelHolidayData(Num,DBName) > 0)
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

        #endregion

        #region 百度地图
        /// <summary>
        /// 查看坐标
        /// </summary>
        /// <returns></returns>
        public ActionResult KQShowMap()
        {
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetAttendanceSetting(DBName);
            if (dt.Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(dt.Rows[0]["Kaoqincompanylat"].ToString()))
                {
                    // This expects the "lng,lat" form written by SaveAttendanceData, so X is the
                    // longitude and Y the latitude. A value without a comma makes index [1] throw,
                    // and nothing in this action catches it.
                    ViewBag.X = dt.Rows[0]["Kaoqincompanylat"].ToString().Split(',')[0];
                    ViewBag.Y = dt.Rows[0]["Kaoqincompanylat"].ToString().Split(',')[1];
                }
            }
            return View();
        }

        /// <summary>
        /// 修改经纬度
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateLatitudeLongitude(string ulongitude)
        {
            // Empty input is refused before any storage call and reported as "err", the same reply
            // as a failed update.
            if (!string.IsNullOrEmpty(ulongitude))
            {
                bool blWorN = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateLatitudeLongitude(DBName, ulongitude);
                return Content(blWorN == true ? "ok" : "err");
            }
            else { return Content("err"); }
        }
        #endregion
        #region 精品推广
        /// <summary>
        ///精品推广
        /// </summary>
        /// <returns></returns>
        public ActionResult PeriodPromotion()
        {
            // Both dates start as today in the server's short date format.
            ViewBag.pmStartDate = DateTime.Now.ToShortDateString();
            ViewBag.pmEndDate = DateTime.Now.ToShortDateString();
            ViewBag.isHHorERPorA8 = isHHorERPorA8();
            ViewBag.isCM = isCM();
            return View();
        }
        /// <summary>
        /// 判断天逸客户端
        /// </summary>
        /// <returns></returns>
        private bool  isCM()
        {
           // Only the listed edition names return true. Anything else, including null, falls to
           // default and returns false.
           switch (EditionName)
           {
               default:
                   return false;
               case "CMBV151":
               case "CMBV155":
               case "CMBV158":
               case "CMBV160":
               case "CMBV165":
               case "CMBV170":
                    return true;
           }
        }
        /// <summary>
        ///精品推广
        /// </summary>
        /// <returns></returns>
        public ActionResult ImportPeriodPromotionData(string staDate,string endDate,string btypeids)
        {
            bool blWorN = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ImportPeriodPromotionData(GetNewBillCode(), staDate, endDate, btypeids,LoginId,DBName);
            
            return Content(blWorN==true ?"ok":"err");
        }
        #endregion
        #region 推广方案设置
        /// <summary>
        ///推广方案设置
        /// </summary>
        /// <returns></returns>
        public ActionResult NewPeriodPromotion()
        {
            return View();
        }

        /// <summary>
        ///获取商品促销规则
        /// </summary>
        /// <returns></returns>
        public ActionResult GetPromoRule(string ptypeId, string strDateLD, string endDateLD, string strDateCX, string endDateCX, int pageSize, int page)
        {
            int total = 0;
            // Here the data call does the paging and hands back the full count through total for
            // the pager, unlike the in-memory slicing in GetPersonList.
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPromoRule(ptypeId, strDateLD, endDateLD, strDateCX, endDateCX, pageSize, page, ref total,DBName);
            return Content(DataToJson.ToJson(dt, total));
        }

        /// <summary>
        /// 删除精品推广
        /// </summary>
        /// <returns></returns>
        public ActionResult DelPrmnotionData(string id)
        {
            // An empty id is refused before any delete is attempted.
            if (string.IsNullOrEmpty(id))
            {
                return Content("err");
            }
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPrmnotionData(id, DBName))
            {
                return Content("ok");
            }
            else
            {
                return Content("err");
            }

        }
        #endregion
        #region 选择推广方案
        /// <summary>
        ///选择推广方案
        /// </summary>
        /// <returns></returns>
        public ActionResult SelectPeriodPromotion()
        {
            return View();
        }
        /// <summary>
        /// 获取推广方案单据编号
        /// </summary>
        /// <param name="promotype">分类名称</param>
        /// <returns></returns>
        public ActionResult GetNewCode(string promotype)
        {
            if (string.IsNullOrEmpty(promotype))
            {
                return Content("err");
            }
            string newBillCode = string.Empty;
            DataTable d506 = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetMaxBIllcode(promotype, DBName);
            // The stored code is expected to be a four-character prefix such as "Cxd-", then
            // yyyyMMdd, then an eight-digit counter, and Substring(4) keeps the date and counter.
            // An empty result puts today's date in yyyy-MM-dd form here instead. Its first eight
            // characters never equal yyyyMMdd, so the counter below restarts at 00000001.
            string maxBillCode = d506.Rows[0][0].ToString() == "" ? DateTime.Now.ToString("yyyy-MM-dd") : d506.Rows[0][0].ToString().Substring(4);

            string getLastBillCode = string.Empty;                      //返回数据表已经存在的最后一个单据编号+1
            if (maxBillCode != "0")
            {
                // A stored "Cxd-" + today + "00000007" yields today + "00000008". A code from any
                // earlier day restarts at today + "00000001". int.Parse throws if the tail is not
                // numeric, and a counter above 99999999 grows to nine digits.
                string strDateTime = maxBillCode.Substring(0, 8);       //格式：yyyyMMdd
                int i = int.Parse(maxBillCode.Substring(8));
                if (strDateTime == DateTime.Now.ToString("yyyyMMdd"))   //判断是否是当前日期
                {
                    i = i + 1;
                    getLastBillCode = strDateTime + i.ToString("00000000");
                }
                else
                {
                    getLastBillCode = DateTime.Now.ToString("yyyyMMdd") + "00000001";
                }
            }
            if (d506.Rows.Count > 0)
            {
                newBillCode = "Cxd-" + getLastBillCode;
            }

            // This multiplies (byte + 1) over the 16 GUID bytes. Each factor is 1 to 256, so the
            // product far exceeds the long range and wraps silently in the default unchecked
            // context. The result is just a scrambled 64-bit value.
            long tag = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                tag *= ((int)b + 1);
            }
            // The reply is "<bill code>,<hex token>;<short date>", so anything splitting it relies
            // on ',' and ';' appearing only as separators. {0:x} prints a negative long as its
            // 16-digit two's-complement form. The short date follows the server culture.
            return Content(newBillCode + "," + string.Format("{0:x}", tag - DateTime.Now.Ticks) + ";" + DateTime.Now.ToShortDateString());
        }
        #endregion
    }
}
