using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using EVTAVIA.DBUtility;

namespace EVTAVIA.Controllers
{
    using global::DBUtility.WEBEditionName;
    using System.Data;

    /// <summary>
    /// 物联通管理
    /// </summary>
    public partial class RALMEVELManageController : BaseController
    {
        #region 物联通权限复制
        public ActionResult GetRALMEVELCopyRightsList()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Single quotes are doubled because LoginID is embedded as a SQL string literal.
                // The list leaves out the source seat itself and the 超级用户 account. A missing
                // LoginID compares against an empty string.
                sb.Append("and a.loginid != '" + (Request["LoginID"] ?? "").Replace("'", "''") + "' and a.loginname != '超级用户'");
                //获取复制的坐席
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCopyRightsList(sb.ToString(), DBName);
                var result = new AjaxTableResult<Object>
                {
                    Result = true,
                    dTable = dt,
                    Total = dt.Rows.Count
                };
                // Newtonsoft serializes the DataTable as an array of row objects keyed by column
                // name.
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                // Errors come back as plain text with a normal response, not as the JSON object,
                // so the client has to tell them apart by content.
                return Content(ex.Message);
            }
        }

        //执行物联通权限复制
        public ActionResult SaveRALMEVELCopyRights()
        {
            try
            {
                // Both the selected target seats and the source LoginID are required. Without
                // either, nothing is copied.
                if (!string.IsNullOrEmpty(Request["sel"]) && !string.IsNullOrEmpty(Request["LoginID"]))
                {
                    // Splitting on commas keeps empty entries. "a,,b" or a trailing comma yields
                    // an empty login ID that is processed like the others.
                    var arrLoginID = Request["sel"].Split(',');
                    var LoginID = Request["LoginID"];
                    var mobile = Request["mobile"];
                    var basic = Request["basic"];
                    var price = Request["price"];
                    // One counter is shared by every selected seat and all three right kinds. A
                    // single successful operation anywhere is enough to report the copy as
                    // complete.
                    var settingNum = 0;//保证没有任何权限为关闭状态时显示错误信息
                    for (int i = 0; i < arrLoginID.Length; i++)
                    {
                        // Only the presence of the mobile, basic and price fields matters; their
                        // values are never read. All three checks run for every target seat, in
                        // the order mobile, basic, price.
                        if (!string.IsNullOrEmpty(mobile))//移动服务权限
                        {
                            //将被复制权限的坐席下的移动服务权限删除
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteRALMEVELRights(arrLoginID[i], LoginID, DBName) > 0)
                            {
                                settingNum++;
                            }
                        }
                        if (!string.IsNullOrEmpty(basic))
                        {
                            //复制基础设置权限
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).CopyRALMEVELBasicRights(arrLoginID[i], LoginID, DBName) > 0)
                            {
                                settingNum++;
                            }
                        }
                        if (!string.IsNullOrEmpty(price))
                        {
                            //复制价格权限
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELPriceRights(arrLoginID[i], LoginID, DBName) > 0)
                            {
                                settingNum++;
                            }
                        }
                    }
                    if (settingNum > 0)
                    {
                        return Content("复制权限完成！");
                    }
                    else
                    {
                        return Content("复制权限失败！");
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

        //设置复制权限坐席是否在线验证及上架或下架状态
        public ActionResult OnlineVerificationAndRevOrStop()
        {
            try
            {
                var loginsetOrIsStop = Request.Form["loginsetOrIsStop"];
                var LoginID = Request.Form["LoginID"];
                //0在线验证1上架2下架
                var OperationType = Request.Form["OperationType"];
                // Success is judged by the returned count being positive. The three form values
                // are passed on as raw strings.
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).OnlineVerificationAndRevOrStop(loginsetOrIsStop, LoginID, OperationType, DBName) > 0)
                {
                    return Content("操作成功！");
                }
                else
                {
                    return Content("操作失败！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        #endregion
        #region 权限组设置
        public ActionResult RightsGroupSetting()
        {
            return View();
        }

        /// <summary>
        /// page and pagesize are non-nullable. A request missing either fails during parameter
        /// binding before this body runs. There is no try here, so data errors go to the MVC
        /// pipeline.
        /// </summary>
        public ActionResult GetRightsGroup(int pagesize, int page)
        {
            var total = 0;
            // total is filled through ref with the full row count, not the size of the returned
            // page.
            var dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRightsGroup(DBName, pagesize, page, ref total);
            var result = new AjaxTableResult<Object>
            {
                dTable = dt,
                Total = total,
                Result = true
            };
            return Content(JsonConvert.SerializeObject(result));
        }
        /// <summary>
        /// 权限组模块权限维护
        /// </summary>
        public ActionResult NewGroupUserRights()
        {
            return View();
        }

        /// <summary>
        /// 添加授权组
        /// </summary>
        public ActionResult AddLimitGroup(string limitCode, string limitName, string comment)
        {
            {
                // The duplicate check comes before the insert. The client expects exactly "exist",
                // "ok" or "err".
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ExistLimitGroup(limitCode, limitName, DBName))
                {
                    return Content("exist");
                }
                else
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).AddLimitGroup(limitCode, limitName, comment, DBName))
                    {
                        return Content("ok");
                    }
                    else
                    {
                        return Content("err");
                    }
                }
            }
        }

        /// <summary>
        /// 编辑授权组
        /// </summary>
        public ActionResult EditLimitGroup(string LimitId, string limitCode, string limitName, string comment)
        {
            {
                // The existence check receives LimitId as well as the code and name being saved.
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).ExistEditLimitGroup(LimitId, limitCode, limitName, DBName))
                {
                    return Content("exist");
                }
                else
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).EditLimitGroup(LimitId, limitCode, limitName, comment, DBName))
                    {
                        return Content("ok");
                    }
                    else
                    {
                        return Content("err");
                    }
                }
            }
        }

        /// <summary>
        /// 删除授权组
        /// </summary>
        public ActionResult DelLimitGroup(string limitId)
        {
            {
                // Only "ok" or "err" is returned; the cause of a failed delete is not passed on.
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelLimitGroup(limitId, DBName))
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
        /// 查询该授权组权限设置
        /// </summary>
        public ActionResult GetLimitGroupSet(int pagesize, int page, string LimitId)
        {

            int totals = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetLimitGroupSet(pagesize, page, LimitId, ref totals, DBName);
            var result = new AjaxTableResult<Object>
            {
                dTable = dt,
                Total = totals,
                Result = true
            };
            return Content(JsonConvert.SerializeObject(result));
        }


        /// <summary>
        /// 修改授权组权限状态
        /// </summary>
        public ActionResult SelectGroupUserRights()
        {
            return View();
        }
        public ActionResult GetTree()
        {
            // GROUP BY Sort, SortName yields one row per category, which becomes one child node
            // under the root.
            string sql = @"select Sort,SortName from 
                    Belrator_UserLimitType 
                    where 
                    Deleted='0' and( sort='A'  OR sort='B' OR sort='C' OR sort='D' OR sort='E' OR sort='F')
                    group by Sort,Sortname ORDER by sort";

            // The tree JSON is built by hand as a two-element array: one root node for sorts A–F
            // and one for sorts G–K. Each DataTableToTreeNode result must itself be a valid JSON
            // object, or DeserializeObject below throws.
            String strTree = @"[" + DataToJson.DataTableToTreeNode(WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTreeTabel(DBName, sql), "物联通手机版权限");

            sql = @"select Sort,SortName from 
                    Belrator_UserLimitType 
                    where Deleted='0' and( sort='G'  OR sort='H' OR sort='I' OR sort='J' OR sort='K')  
                    group by Sort,Sortname ORDER by sort";

            strTree = strTree + "," + DataToJson.DataTableToTreeNode(WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTreeTabel(DBName, sql), "物联通服务端权限") + "]";
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // The string is parsed and then re-serialized through Json(). Json() without
            // JsonRequestBehavior.AllowGet rejects GET requests, so this action answers only POST.
            return Json(serializer.DeserializeObject(strTree));
        }

        public ActionResult GetBelrator_UserLimitType(string sort, int pagesize, int page, string LimitId)
        {
            var totals = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetBelrator_UserLimitType(sort, DBName, ref totals, pagesize, page, LimitId);
            var result = new AjaxTableResult<Object>
            {
                dTable = dt,
                Total = totals,
                Result = true
            };
            return Content(JsonConvert.SerializeObject(result));
        }
        /// <summary>
        /// 编辑授权组权限设置
        /// </summary>
        public ActionResult UpdateLimitGroupSet(string LimitValue, string LimitId, string Sort, string LimitType)
        {

            // The bool result is mapped onto the same "ok"/"err" replies used by the other group
            // actions.
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateLimitGroupSet(LimitValue, LimitId, Sort, LimitType, DBName) ? Content("ok") : Content("err");

        }
        /// <summary>
        /// 编辑授权组权限设置
        /// </summary>
        public ActionResult UpdateLimitGroupSetList(string LimitValue, string LimitId, string LimitType)
        {

            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateLimitGroupSetList(LimitValue, LimitId, LimitType, DBName) ? Content("ok") : Content("err");

        }
        #endregion

        #region 商品组设置
        public ActionResult CommodityGroupSetting()
        {
            return View();
        }

        public ActionResult GetPtypeGroup(int pagesize, int page)
        {
            var totals = 0;
            var dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPtypeGroup(pagesize, page, ref totals, DBName);
            var result = new AjaxTableResult<Object>
            {
                dTable = dt,
                Total = totals,
                Result = true
            };

            return Content(JsonConvert.SerializeObject(result));
        }

        public ActionResult GetPtypeGroupSet(string ptypeCode, int pagesize, int page)
        {
            var totals = 0;
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPtypeGroupSet(ptypeCode, pagesize, page, ref totals, DBName);
            var result = new AjaxTableResult<Object>
            {
                dTable = dt,
                Total = totals,
                Result = true
            };

            return Content(JsonConvert.SerializeObject(result));
        }

        /// <summary>
        /// 添加商品组
        /// </summary>
        public ActionResult AddPtypeGroup(string ptypeCode, string ptypeName, string comment)
        {
            // Adding a product group follows the same exist-then-insert order as the rights
            // groups.
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).InsertCheckPtypeCode(ptypeCode, ptypeName, DBName))
            {
                return Content("exist");
            }
            else
            {
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).AddPtypeGroup(ptypeCode, ptypeName, comment, DBName))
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
        /// 编辑商品组
        /// </summary>
        public ActionResult EditPtypeGroup(string ptypeId, string ptypeCode, string ptypeName, string comment)
        {
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).EditCheckPtypeCode(ptypeId, ptypeCode, ptypeName, DBName))
            {
                return Content("exist");
            }
            else
            {
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).EditPtypeGroup(ptypeId, ptypeCode, ptypeName, comment, DBName))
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
        /// 删除商品组
        /// </summary>
        public ActionResult DelPtypeGroup(string ptypeId)
        {
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPtypeGroup(ptypeId, DBName))
            {
                return Content("ok");
            }
            else
            {
                return Content("err");
            }
        }

        /// <summary>
        /// 商品选择界面
        /// </summary>
        public ActionResult SelectCommodity()
        {
            return View();
        }

        /// <summary>
        /// 商品组选择
        /// </summary>
        public ActionResult AddPtypeGroupSet(string ptypeid, string commodityBtypeid)
        {
            // commodityBtypeid is passed on unchanged. Any splitting of a multi-item selection is
            // left to the data layer.
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).AddPtypeGroupSet(ptypeid, commodityBtypeid, DBName) ? Content("ok") : Content("err");

        }

        /// <summary>
        /// 删除商品
        /// </summary>
        public ActionResult DelPtypeGroupSet(string ptypeId, string typeid)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelPtypeGroupSet(ptypeId, typeid, DBName) ? Content("ok") : Content("err");

        }
        #endregion

        #region 自动签入设置
        /// <summary>
        /// 自动签入
        /// </summary>
        public ActionResult AutoCheckIn()
        {
            try
            {
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetALLAutoCheckInList(DBName);
                DataTable dt1 = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTimeSpanSign(DBName);
                DataTable dt2 = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetTimeset(DBName);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first row of each table is read. TempData values stay available to
                    // the rendered view, and to the next request until read. Fields whose table is
                    // empty are simply not set.
                    TempData["signweeks"] = dt.Rows[0]["SignWeeks"];
                }
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    TempData["typevalues"] = dt1.Rows[0]["typevalues"];
                }
                if (dt2 != null && dt2.Rows.Count > 0)
                {
                    TempData["signbegindate"] = dt2.Rows[0]["SignBeginDate"];
                    TempData["signenddate"] = dt2.Rows[0]["SignEndDate"];
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading settings is returned as the full exception text
                // instead of the view.
                return Content(ex.ToString());
            }
            return View();
        }

        /// <summary>
        /// 保存自动签入设置
        /// </summary>
        public ActionResult SaveAutoCheckInSetting()
        {
            try
            {
                // weeks arrives as serialized checkbox form data. "cbradios=1&cbradios=3" becomes
                // "1,3". A missing field throws here and ends up in the catch.
                string weeks = Request.Form["weeks"].Replace("cbradios=", "").Replace("&", ",");

                // The three updates short-circuit with &&. If one returns 0, the later ones are
                // not run and earlier writes stay in place. Success needs all three to report
                // affected rows. Timeset is stored as one "begin,end" string.
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).updatedata(Request.Form["begindate"], Request.Form["enddate"], weeks, DBName) > 0 && WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateTimeset(Request.Form["begindate"] + "," + Request.Form["enddate"], DBName) > 0 && WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateTimeSpanSign(Request.Form["typevalues"], DBName) > 0)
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
                return Content(ex.ToString());
            }
        }


        /// <summary>
        /// 查看现有设置自动签入坐席
        /// </summary>
        public ActionResult GetAutoCheckInPersonList(int pagesize, int page)
        {
            try
            {
                var total = 0;
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetAutoCheckInList(page, pagesize, ref total, DBName);
                var result = new AjaxTableResult<Object>
                {
                    dTable = dt,
                    Total = total,
                    Result = true
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }

        }

        /// <summary>
        /// 删除签入坐席
        /// </summary>
        public ActionResult DeleteCheckInPerson()
        {
            try
            {

                // Both LoginID and Num come straight from the form. Success means at least one row
                // was affected.
                if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DeleteAutoCheckInPerson(Request.Form["LoginID"], Request.Form["Num"], DBName) > 0)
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
        /// 新增自动签入坐席
        /// </summary>
        public ActionResult NewCheckInPerson()
        {
            DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetALLAutoCheckInList(DBName);
            string cplist = "";
            // The login IDs of all existing auto-check-in seats are joined with commas and no
            // trailing separator. Rows "A" and "B" give "A,B"; an empty table gives "". The view
            // uses this list to mark seats already chosen.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == dt.Rows.Count - 1)
                {
                    cplist = cplist + (dt.Rows[i]["LoginID"] ?? "").ToString();
                }
                else
                {
                    cplist = cplist + (dt.Rows[i]["LoginID"] ?? "").ToString() + ",";
                }
            }
            ViewBag.cplist = cplist;
            return View();
        }

        public ActionResult GetNewCheckInPersonList(int page, int pagesize, string personid, string personname)
        {
            try
            {
                var total = 0;
                StringBuilder sql_where = new StringBuilder();
                // The SuperUser account never appears as a candidate. Quotes in the search text
                // are doubled because it is embedded inside the LIKE literal. Both filters match
                // anywhere in the value and combine with AND.
                sql_where.Append(" AND FULLNAME!='SuperUser' ");
                if (!string.IsNullOrEmpty(personid))
                {
                    sql_where.Append(" AND A.LOGINID LIKE '%" + personid.Replace("'", "''") + "%' ");
                }
                if (!string.IsNullOrEmpty(personname))
                {
                    sql_where.Append(" AND A.LOGINNAME LIKE '%" + personname.Replace("'", "''") + "%' ");
                }
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetNewAutoCheckInPersonList(page, pagesize, ref total, sql_where.ToString(), DBName);
                var result = new AjaxTableResult<Object>
                {
                    dTable = dt,
                    Result = true,
                    Total = total
                };
                return Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }

        }


        /// <summary>
        /// 提交新的签入坐席
        /// </summary>
        public ActionResult UpdateNewCheckInPerson()
        {
            try
            {
                // Inserting only happens when no Operation value is posted. The same empty value
                // is still passed through to UpdateAutoCheckInPerson.
                if (string.IsNullOrEmpty(Request.Form["Operation"]))
                {

                    var loginid = (Request.Form["loginid"]);
                    var loginname = (Request.Form["loginname"]);
                    // A missing loginid form field makes Split throw. The catch below returns that
                    // exception as the response text. loginname must hold at least as many
                    // comma-separated entries as loginid, or the paired RemoveAt fails.
                    var arrLoginid = loginid.Split(',');
                    var arrLoginname = loginname.Split(',');
                    List<string> loginids = arrLoginid.ToList();
                    List<string> loginnames = arrLoginname.ToList();

                    // Removing an already-recorded seat shifts later entries left, so i is stepped
                    // back to recheck the same index. Both lists lose the same index, keeping each
                    // login ID paired with its name. For example, "a,b,c" with "b" recorded
                    // becomes ["a","c"], and index 1 is checked again, now holding "c". The arrays
                    // are rebuilt after each removal so that what is sent to the update matches
                    // the lists.
                    for (int i = 0; i < loginids.Count; i++)
                    {
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).isrecord(arrLoginid[i], DBName) > 0)
                        {
                            loginids.RemoveAt(i);
                            loginnames.RemoveAt(i);
                            arrLoginid = loginids.ToArray();
                            arrLoginname = loginnames.ToArray();
                            i--;
                        }
                    }

                    // If every submitted seat already has a record, nothing is left to insert and
                    // success is reported without calling the update. An empty loginid does not
                    // take this path.
                    if (!string.IsNullOrEmpty(loginid) && loginids.Count <= 0)
                    {
                        return Content("保存成功！");
                    }
                    else if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateAutoCheckInPerson(Request.Form["Operation"], arrLoginid, arrLoginname, DBName) > 0)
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

        #endregion

    }
}
