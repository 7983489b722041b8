/*
 * Serves customer records and their map coordinates to the front end: paged customer lists, saving
 * and resolving latitude and longitude, map display, a list of modified customers, their photos
 * and deletion. Every data call goes through the object returned by
 * WEBEditionNameManger.getPhoneInterfaceVersion(EditionName) and passes DBName, so both values
 * decide which implementation and database are used. List actions return an AjaxTableResult
 * serialized with Json.NET. The other actions return plain text messages.
 */
using DBUtility;
using DBUtility.WEBEditionName;
using Model;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EVTAVIA.DBUtility;

namespace EVTAVIA.Controllers {
    public partial class RALMEVELManageController : BaseController {

        /// <summary>
        /// Paging happens in the data layer, which also sets Total through the out parameter. The
        /// typeid and leveal request values are passed on as read, so a missing one arrives as
        /// null.
        /// </summary>
        public ActionResult GetCustomersTableList(int page, int pagesize)
        {
            try
            {
                int Total = 0;
                DataTable dtES = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetCustomersInfo(page, pagesize, out Total, Request["typeid"], Request["leveal"], DBName);

                AjaxTableResult<object> mTableResult = new AjaxTableResult<object>();
                mTableResult.dTable = dtES;
                mTableResult.Total = Total;
                mTableResult.Result = true;
                return Content(JsonConvert.SerializeObject(mTableResult));
            }
            catch (Exception ex)
            {

                // On failure the client gets the bare exception text instead of JSON, so callers
                // must handle a non-JSON reply.
                return Content(ex.Message);
            }


        }
        public ActionResult UpdateMap() {
            return View();
        }

        /// <summary>
        /// 保存经纬度
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveLatLong(string Lat,string Long,string typeid)
        {
            // Success means the data layer reported more than zero affected rows.
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveLatLong(Lat,Long, typeid, DBName) > 0)
            {
                return Content("保存成功！");
            }
            else
            {
                return Content("保存失败！");
            }

        }

        /// <summary>
        /// Longitude is exposed to the view as X and latitude as Y.
        /// </summary>
        public ActionResult ShowMap() {
            ViewBag.X = Request["longitude"];
            ViewBag.Y = Request["latitude"];
            return View();
        }

        /// <summary>
        /// 解析地址
        /// </summary>
        /// <returns></returns>
        public ActionResult SingleAddressResolution()
        {
            // Needs btypeid, lng and lat all non-empty; if any is missing the generic error
            // message is returned and no data call is made.
            try {
                //是否有坐标
                if (!string.IsNullOrEmpty(Request["btypeid"]) && !string.IsNullOrEmpty(Request["lng"]) && !string.IsNullOrEmpty(Request["lat"]))
                {
                    // A positive result means the record already has resolved coordinates, so they
                    // are updated; otherwise GetAddressResolution is called with the same values.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).isResolutionAddress(Request["btypeid"], DBName) > 0)
                    {
                        //更改坐标
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateResolutionAddress(Request["btypeid"], Request["lng"], Request["lat"], DBName) > 0)
                        {
                            return Content("解析成功！");
                        }
                        else
                        {
                            return Content("解析失败！");
                        }

                    }
                    else
                    {
                        //解析地址
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetAddressResolution(Request["btypeid"], Request["lng"], Request["lat"], DBName) > 0)
                        {
                            return Content("解析成功！");
                        }
                        else
                        {
                            return Content("解析失败！");
                        }
                    }
                }
                else {
                    return Content("处理异常，请联系管理员！");
                }
            }
            catch (Exception ex)
        {
                return Content(ex.Message);
            }
        }

        public ActionResult ModifyCustomer() {
            ViewBag.ddluser = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);
            return View();
        }

        /// <summary>
        /// The data layer returns every matching row, and paging is done here in memory.
        /// </summary>
        public ActionResult GetModifyCustomerList(string loginUser, string uploadliginid, string shnehezt, string uploadzt, string stardate, string enddate, string customerId, int pagesize, int page) {
            DataTable dtESs = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetModifyCustomerList(uploadliginid, shnehezt, uploadzt, stardate, enddate, customerId, loginUser, DBName);
            // Clone copies only the columns, giving an empty table that accepts the copied
            // ItemArray rows.
            DataTable dtESs1 = dtESs.Clone();
            // The page argument is used directly as the first row index, so page=20 and
            // pagesize=10 copies rows 20 to 29.
            for (int i = page; i < page + pagesize; i++)
            {
                // Indexes past the last row are skipped, so the final page may hold fewer rows, or
                // none.
                if (i < dtESs.Rows.Count)
                {
                    dtESs1.Rows.Add(dtESs.Rows[i].ItemArray);
                }
                
            }
            AjaxTableResult<object> mTableResult = new AjaxTableResult<object>();
            mTableResult.dTable = dtESs1;
            mTableResult.Result = true;
            // Total is the full unpaged row count, so the client can compute the number of pages.
            mTableResult.Total = dtESs.Rows.Count;
            return Content(JsonConvert.SerializeObject(mTableResult));
        }


        /// <summary>
        /// 查看照片
        /// </summary>
        /// <returns></returns>
        public ActionResult ImageViewShow(string typeid)
        {
            DataTable dtES = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetUpdateCustomerImage(typeid, DBName);
            // Photo rows are turned into JSON by DataTableToPicJson and not by the AjaxTableResult
            // wrapper.
            return Content(DataToJson.DataTableToPicJson(dtES));
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public ActionResult DeleteModifyBtype() {
            try
            {
                // Starts as true, so an empty typeid skips the delete call yet still reports
                // success.
                bool Result = true;
                // If typeid is absent from the form, ToString on null throws, and the catch
                // returns the exception message.
                string TypeId = Request.Form["typeid"].ToString();
                if (!string.IsNullOrEmpty(TypeId))
                {
                    //删除客户信息
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteModifyBtype(TypeId, DBName) > 0)
                    {
                        Result = true;
                    }
                    else
                    {
                        Result =false ;
                    }
                   
                }
                if (Result)
                {
                    return Content("删除成功!");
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
    }
}
