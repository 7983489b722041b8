using DBUtility.WEBEditionName;
using Model;
using System;
using System.Data;
using System.Web;
using System.Web.Mvc;
using EVTAVIA.DBUtility;

namespace EVTAVIA.Controllers
{
    public partial class RALMEVELManageController : BaseController
    {
        private static object objs = new object();

        private JsonHelper DataToJson = new JsonHelper();
        ///<summary>
        /// 统一社会信用代码查询修改
        /// </summary>
        public ActionResult UpdateBtypeModify()
        {
            string typeid = Request.QueryString["typeid"].ToString();
            if (!string.IsNullOrEmpty(typeid))
            {
                //根据客户编码，查询客户表信息
                System.Data.DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateBtypeModify(typeid, DBName);
                // Only the first row is used. An empty result leaves every ViewBag field unset, so
                // the view renders with blank values.
                if (dt.Rows.Count > 0)
                {
                    ViewBag.Checkname = dt.Rows[0]["Checkname"].ToString();//核查人                   
                    ViewBag.CheckDate = dt.Rows[0]["CheckDate"].ToString();//核查日期
                    // Only the exact text "0" shows as not reviewed. Any other value, including an
                    // empty column, shows as reviewed.
                    if (dt.Rows[0]["Checkzt"].ToString() == "0")//核查状态
                    {
                        ViewBag.Checkzt = "未审核";
                    }
                    else
                    {
                        ViewBag.Checkzt = "已审核";
                    }
                    ViewBag.bfullname = dt.Rows[0]["bfullname"].ToString();//营业执照信息
                    ViewBag.BtypeName = dt.Rows[0]["BtypeName"].ToString();//信息类型
                    ViewBag.Area = dt.Rows[0]["Area"].ToString();//所属地区
                    ViewBag.OldPerson = dt.Rows[0]["OldPerson"].ToString();//原法人
                    ViewBag.NewPerson = dt.Rows[0]["NewPerson"].ToString();//新法人
                    ViewBag.OldTel = dt.Rows[0]["OldTel"].ToString();//原固话
                    ViewBag.NewTel = dt.Rows[0]["NewTel"].ToString();//新固话
                    ViewBag.OldPhone = dt.Rows[0]["OldPhone"].ToString();//原手机
                    ViewBag.NewPhone = dt.Rows[0]["NewPhone"].ToString();//新手机
                    ViewBag.OldAddress = dt.Rows[0]["OldAddress"].ToString();//原地址
                    ViewBag.NewAddress = dt.Rows[0]["NewAddress"].ToString();//新地址
                    ViewBag.UpdateReason = dt.Rows[0]["UpdateReason"].ToString();//修改原因
                    ViewBag.uploaddate = dt.Rows[0]["uploaddate"].ToString();//上传时间
                    ViewBag.uploadname = dt.Rows[0]["uploadname"].ToString();//上传人
                    // The id comes from the stored row rather than from the query string, so the
                    // view holds the value the lookup matched.
                    ViewBag.typeid = dt.Rows[0]["Btypeid"].ToString();
                    ViewBag.lodefullname = dt.Rows[0]["lodefullname"].ToString();
                }
            }
            return View();
        }

        ///<summary>
        /// 执行修改统一社会信用代码
        /// </summary>
        public ActionResult SaveModifyBtype()
        {
            try
            {
                #region //获取客户数据
                string typeid = Request.Form["typeid"].ToString();
                string newPerson = Request.Form["newPerson"].ToString();
                string newTel = Request.Form["newTel"].ToString();
                string newPhone = Request.Form["newPhone"].ToString();
                string newAddress = Request.Form["newAddress"].ToString();
                string btypeName = Request.Form["btypeName"].ToString();
                #endregion //获取客户数据

                // Success means the update reported more than zero affected rows. If an exception
                // is thrown, its message is returned as the response text instead.
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveModifyBtype(typeid, newPerson, newTel, newPhone, newAddress, btypeName, DBName) > 0)
                {
                    return Content("修改成功！");
                }
                else
                {
                    return Content("修改失败！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 核查人审核统一社会信用代码
        /// </summary>
        public ActionResult Reviewed(string btypeid)
        {
            if (LoginName == null)
            {
                return RedirectToAction("Default", "Login");
            }
            else
            {
                bool flag = true;

                // btypeid is a comma list, for example "A,B,C". Every id is checked even after one
                // has failed, and a single failure makes the whole call answer "err".
                string[] c = btypeid.Split(',');
                for (int i = 0; i < c.Length; i++)
                {
                    if (!WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).CustomerCheck(c[i], LoginId, DBName))
                    {
                        flag = false;
                    }
                }
                if (flag)
                {
                    return Content("ok");
                }
                else
                {
                    return Content("err");
                }
            }
        }

        /// <summary>
        /// 统一社会信用代码列表批量提交接口
        /// </summary>
        public ActionResult BatchCommit(string btypeid)
        {
            bool flag = false;

            // This is the reverse of Reviewed. The batch answers "ok" if at least one id commits,
            // and "err" only when every id fails.
            string[] c = btypeid.Split(',');
            for (int i = 0; i < c.Length; i++)
            {
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).PLTJData(c[i], DBName))
                {
                    flag = true;
                }
            }
            if (flag)
            {
                return Content("ok");
            }
            else
            {
                return Content("err");
            }

        }




        ///<summary>
        /// 统计信息查询
        /// </summary>
        public ActionResult CollectionInformation()
        {

            return View();
        }

        /// <summary>
        /// 统计信息查询数据
        /// </summary>
        public ActionResult GetCollectionInfoList(string fullname, string loginname, string usercode, int pagesize, int page)
        {
            try
            {
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetCollectionInfoList(fullname, loginname, usercode, DBName);

                // The full unpaged table is kept in TempData so that a following request can read
                // it once.
                TempData["dt"] = dt;

                DataTable dtnew = dt.Clone();

                AjaxTableResult<object> jsonResult = new AjaxTableResult<object>();

                // page is a starting row offset, not a page number. For example, page=20 and
                // pagesize=10 copy rows 20 to 29, and fewer rows near the end of the table.
                for (int i = page; i < (page + pagesize) && i < dt.Rows.Count; i++)
                {
                    dtnew.Rows.Add(dt.Rows[i].ItemArray);
                }

                jsonResult.dTable = dtnew;

                jsonResult.Result = true;

                // Total is the unpaged row count, so the client can size its pager from it.
                jsonResult.Total = dt.Rows.Count;

                return Content(Newtonsoft.Json.JsonConvert.SerializeObject(jsonResult));
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }
        }

        /// <summary>
        /// 删除统计信息
        /// </summary>
        public ActionResult DeleteCollectionInfo()
        {
            try
            {
                // Request["nub"] is looked up in the query string, form, cookies and server
                // variables.
                if (!string.IsNullOrEmpty(Request["nub"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelCollection(Request["nub"], DBName) > 0)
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
    }
}
