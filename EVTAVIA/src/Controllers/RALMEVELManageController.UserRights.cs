using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Resources;
using DBUtility.WEBEditionName;
using System.Text;
using System.Data.SqlClient;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// 挖煤版本管理后台
    /// </summary>
    public partial class RALMEVELManageController : BaseController
    {

        /// <summary>
        /// 新增或修改权限用户
        /// </summary>
        /// <returns></returns>
        public ActionResult NewUserRights()
        {
            // Only "new" and "update" fill the dropdown. Any other value renders the view without
            // ViewBag.ddl.
            if (!string.IsNullOrEmpty(Request.QueryString["Operation"])&&Request.QueryString["Operation"]=="new")
            {
                ViewBag.ddl = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetUserList(DBName);
                // TempData keeps the operation for the following request only.
                TempData["Operation"] = Request.QueryString["Operation"];
            }
            else if (!string.IsNullOrEmpty(Request.QueryString["Operation"]) && Request.QueryString["Operation"] == "update")
            {
                ViewBag.ddl = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetUserList(DBName);
                TempData["Operation"] = Request.QueryString["Operation"];

                // For an update, the form is prefilled from query string values, passed through as
                // raw strings.
                ViewBag.Num = Request.QueryString["Num"];
                ViewBag.SysType = Request.QueryString["SysType"];
                ViewBag.STypeID_ = Request.QueryString["STypeID_"];
                ViewBag.TypeID_ = Request.QueryString["TypeID_"];
                ViewBag.PassWord = Request.QueryString["PassWord"];
                ViewBag.ETypeID_ = Request.QueryString["ETypeID_"];
                ViewBag.EFullName = Request.QueryString["EFullName"];
                ViewBag.LoginID = Request.QueryString["LoginID"];
                ViewBag.LoginName = Request.QueryString["LoginName"];
                ViewBag.Comment = Request.QueryString["Comment"];
            }
            return View();
        }

        /// <summary>
        /// 新增或者保存权限用户
        /// </summary>
        /// <returns></returns>
        public ActionResult NewOrUpdateUser()
        {
            try
            {
                string operation = Request.Form["Operation"];
                string LoginID = Request.Form["LoginID"];
                string Comment = Request.Form["Comment"];
                string LoginName = Request.Form["LoginName"];
                string PassWord = Request.Form["PassWord"];
                string Emplore = Request.Form["Emplore"];

                if (operation == "new")
                {
                    // Only new users are checked for a duplicate login ID; updates skip this
                    // check.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).RepeatLoginID(LoginID, DBName) > 0)
                    {
                        return Content("登录编号不可以重复！");
                    }
                    else
                    {
                        // The fixed 0 and "1" arguments are the same for new and update; only the
                        // operation string differs.
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).NewOrUpdateUser(operation, 0, LoginID, LoginName, PassWord, Emplore, "1", Comment, DBName) > 0)
                        {
                            return Content("新增成功！");
                        }
                        else
                        {
                            return Content("新增失败！");
                        }
                    }
                }
                else if (operation == "update")
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).NewOrUpdateUser(operation, 0, LoginID, LoginName, PassWord, Emplore, "1", Comment, DBName) > 0)
                    {
                        return Content("修改成功！");
                    }
                    else
                    {
                        return Content("修改失败！");
                    }
                }
                else
                {
                    return Content("操作异常，请联系管理员！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }
        }

        /// <summary>
        /// 删除权限用户
        /// </summary>
        /// <returns></returns>
        public ActionResult DeleteUser()
        {
            try
            {
                // ToString() throws when the LodinID field is absent, so the empty check below
                // only handles an empty value. The catch turns both this and a missing or
                // non-numeric Num into the exception message.
                string LodinID = Request.Form["LodinID"].ToString();
                int Num = int.Parse(Request.Form["Num"]);
                if (!string.IsNullOrEmpty(LodinID))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteUserRights(LodinID, Num, DBName) > 0)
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
                    return Content("删除失败！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 挖煤权限设置
        /// </summary>
        /// <returns></returns>
        public ActionResult RALMEVELRightsSetting()
        {
            ViewBag.LoginID = Request["LoginID"];
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELMobileTreeList(DBName);
            DataTable dt2 = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELServTreeList(DBName);
            string sname = "";
            string sval = "";

            string mname = "";
            string mval = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The last row gets no trailing comma, so three rows give "a,b,c". An empty table
                // leaves both strings empty. Names and values are built in the same order, so they
                // stay aligned by index.
                if (i == dt.Rows.Count - 1)
                {
                    sname = sname + dt.Rows[i]["SortName"].ToString();
                    sval = sval + dt.Rows[i]["sort"].ToString();
                }
                else
                {
                    sname = sname + dt.Rows[i]["SortName"].ToString() + ",";
                    sval = sval + dt.Rows[i]["sort"].ToString() + ",";
                }

            }

            // Same joining as above, for the second tree list.
            for (int j = 0; j < dt2.Rows.Count; j++)
            {
                if (j == dt2.Rows.Count - 1)
                {
                    mname = mname + dt2.Rows[j]["SortName"].ToString();
                    mval = mval + dt2.Rows[j]["sort"].ToString();
                }
                else
                {
                    mname = mname + dt2.Rows[j]["SortName"].ToString() + ",";
                    mval = mval + dt2.Rows[j]["sort"].ToString() + ",";
                }
            }
            ViewBag.mobilename = sname;
            ViewBag.mobilevalue = sval;
            
            ViewBag.sername = mname;
            ViewBag.servalue = mval;
            ViewBag.WLTVERSION = "WLTGY";

            DataTable dt3 = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetFastSetRightsGroup(DBName);
            ViewBag.Fast = dt3;
            return View();
        }

        /// <summary>
        /// 获取挖煤权限设置数据
        /// </summary>
        /// <returns></returns>
        public ActionResult GetRALMEVELRightsTableList(int page, int pagesize)
        {
            try
            {
                int Total = 0;

                StringBuilder strWhere = new StringBuilder();
                if (!string.IsNullOrEmpty(Request["LoginID"]))
                {
                    // Single quotes are doubled because the value is placed inside a quoted
                    // literal in the filter text.
                    strWhere.Append(" a.typeid_='" + Request["LoginID"].Replace("'", "''") + "'");
                }
                // When no parent sort is given, the list defaults to sort 'A'.
                if (!string.IsNullOrEmpty(Request["parid"]))
                {
                    strWhere.Append(" and b.sort='" + Request["parid"].Replace("'", "''") + "'");
                }
                else
                {
                    strWhere.Append(" and b.sort='A'");
                }
                DataTable dataTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELRightsSetting(page, pagesize,ref Total, strWhere.ToString(), DBName);
                
                AjaxTableResult<object> result = new AjaxTableResult<object>()
                {
                    dTable = dataTable,
                    Total = Total,
                    Result = true
                };
                // Newtonsoft serializes the DataTable as an array of row objects.
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 挖煤权限设置保存
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateRALMEVELRightsSetting()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["selval"]))
                {
                    StringBuilder sql = new StringBuilder();
                    // selval is a comma-separated list of ':' triples. All generated statements
                    // are concatenated and run as a single batch.
                    string[] selarr = Request["selval"].Split(',');
                    for (int i = 0; i < selarr.Length; i++)
                    {
                        // Each selval item must split into at least three ':' parts, or indexing
                        // throws and the catch returns the message. Part 1 is passed first, then
                        // part 0, then part 2. For example, "X:Y:Z" gives arguments Y, X, Z.
                        string[] selarr2 = selarr[i].Split(':');
                        sql.Append(WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).AddFastSetRightsGroup(EscapeSqlLiteral(selarr2[1]), EscapeSqlLiteral(selarr2[0]), EscapeSqlLiteral(selarr2[2])));
                    }
                    // Success means the batch reported more than zero affected rows.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateFastSetRightsGroup(sql.ToString(), DBName) >0)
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
        /// 快速设置权限组
        /// </summary>
        /// <returns></returns>
        public ActionResult FastRightsGroupSetting()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["id"]))
                {
                    StringBuilder sql = new StringBuilder();
                    DataTable dataTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRightsByRightsGroupId(Request["id"], DBName);
                    // A group with no rights returns early, so the user's existing limits are left
                    // untouched.
                    if (dataTable.Rows.Count > 0)
                    {
                        // This reset must stay ahead of the appended inserts. Every limit row for
                        // the user is set to '0' first, and only the group's rights are then
                        // written back with value "1", all in one batch. A missing LoginID becomes
                        // an empty string here.
                        sql.Append(" update Belrator_UserLimit set limitvalue='0',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where typeid_='" + (Request["LoginID"] ?? "").Replace("'", "''") + "' ; ");
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            sql.Append(WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).AddFastSetRightsGroup(EscapeSqlLiteral(Request["LoginID"]), EscapeSqlLiteral(dataTable.Rows[i]["LimitType"].ToString()),"1"));
                        }
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateFastSetRightsGroup(sql.ToString(), DBName) > 0)
                        {
                            return Content("权限组设置成功！");
                        }
                        else
                        {
                            return Content("权限组设置失败！");
                        }
                    }
                    else
                    {
                        return Content("该权限组无权限！");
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
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Brien
        /// becomes O''Brien. Null stays null rather than becoming an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
