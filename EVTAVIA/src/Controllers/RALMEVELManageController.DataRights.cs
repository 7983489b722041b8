using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Mvc;
using DBUtility;
using Model;
using System.Data;
using Newtonsoft.Json;
using DBUtility.WEBEditionName;

namespace EVTAVIA.Controllers
{
    public partial class RALMEVELManageController : BaseController
    {
        /// <summary>
        /// 外联透规价权限设置界面
        /// </summary>
        /// <returns></returns>
        public ActionResult RALMEVELPriceRightsSetting()
        {
            // LoginID is taken from the request and names the user whose rights are edited. It is
            // separate from the signed-in LoginId.
            ViewBag.LoginID = Request["LoginID"];
            return View();
        }
        /// <summary>
        /// 获取外联透规价权限列表
        /// </summary>
        /// <returns></returns>
        public ActionResult GetPriceRightsList()
        {
            try
            {
                // The whole list is returned unpaged, so Total equals the number of rows sent.
                DataTable _DTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELPriceRightsList(Request["LoginID"], this.DBName);
                AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                ajaxResult.Result = true;
                ajaxResult.dTable = _DTable;
                ajaxResult.Total = _DTable.Rows.Count;
                return Content(JsonConvert.SerializeObject(ajaxResult));

            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 保存外联透规价权限
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateRALMEVELPriceRights()
        {
            try
            {
                // selval is a comma list of colon pairs. For example, "A:1,B:2" makes two updates,
                // (A,1) and (B,2). Anything after a second colon in an item is ignored.
                string val = Request["selval"];
                if(!string.IsNullOrEmpty(val))
                {
                    int num = 0;
                    string[] codes = val.Split(',');
                    for (int i = 0; i < codes.Length; i++) 
                    {
                        string[] VCodes=codes[i].Split(':');

                        // An item without a colon throws on VCodes[1]. The catch then returns the
                        // message, and pairs updated before that item are not reverted here.
                        if(WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELPriceRights(Request["LoginID"],VCodes[0],VCodes[1],Request["operation"],this.DBName)>0)
                        {
                            num++;
                        }
                    }
                    // Success is reported if any pair changed at least one row, even when the
                    // other pairs changed none.
                    if (num >0)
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
        /// 外联透规消息权限设置界面
        /// </summary>
        /// <returns></returns>
        public ActionResult RALMEVELMessageRightsSetting()
        {
            // These flags are ints (0 or 1), not bools, and the view reads them that way.
            ViewBag.IsFzLimit = IsFzLimit();
            ViewBag.LoginID = Request["LoginID"];
            ViewBag.isClothing = IsClothing(EditionName);
            ViewBag.isdistribution = IsDistribution(EditionName);
            System.Data.DataTable table = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetFastCommodities(DBName);
            ViewBag.Fast = table;
            return View();
        }
        /// <summary>
        /// Returns 0 for the listed editions and 1 for every other edition, including a null name.
        /// </summary>
        public int IsClothing(string EditionName)
        {
            int num = 1;
            switch (EditionName)
            {
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII92":
                case "FZNetII93":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII97":
                case "FZNetII98":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZPJ58":
                case "FZBANV58":
                case "FZBANV30":
                case "FZBANV55":
                    {
                        return 0;
                    }
            }
            return num;
        }

        /// <summary>
        /// Returns 1 for the listed editions and 0 otherwise. The FZNetII editions are in both
        /// lists, so they get IsClothing 0 and IsDistribution 1.
        /// </summary>
        public int IsDistribution(string EditionName)
        {
            int num = 0;
            switch (EditionName)
            {
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPA8Top98":
                case "ERPA8Top981":
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII92":
                case "FZNetII93":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII97":
                case "FZNetII98":
                    {
                        return 1;
                    }
            }
            return num;
        }
        /// <summary>
        /// 获取商品权限下拉框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetRALMEVELCommoditiesSelector(int page, int pagesize)
        {
            try
            {
                string typeid = "";
                // A missing parid and the literal text "undefined" both select the top level,
                // which is passed on as an empty string.
                if (string.IsNullOrEmpty(Request["parid"]) || Request["parid"] == "undefined")
                {
                    typeid = "";
                }
                else
                {
                    typeid = Request["parid"];
                }
                DataTable SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCommoditiesRightsList("", "", typeid, Request["LoginID"],this.DBName);
                DataTable DTable = SDTable.Clone();
                AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                // All the selectors share this paging. page is the first row index, pagesize is
                // the row count, and Total is the unpaged count.
                for (int i = page; i < page + pagesize && i < SDTable.Rows.Count; i++)
                {
                    DTable.Rows.Add(SDTable.Rows[i].ItemArray);
                }
                ajaxResult.dTable = DTable;
                ajaxResult.Total = SDTable.Rows.Count;
                ajaxResult.Result = true;
                return Content(JsonConvert.SerializeObject(ajaxResult));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 获取往来单位权限下拉框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetRALMEVELCompaniesSelector(int page, int pagesize)
        {
            try
            {
                string typeid = "";
                if (string.IsNullOrEmpty(Request["parid"]) || Request["parid"] == "undefined")
                {
                    typeid = "";
                }
                else
                {
                    typeid = Request["parid"];
                }
                DataTable SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetWTCompaniesRights("", "", typeid, Request["LoginID"], this.DBName);
                DataTable DTable = SDTable.Clone();
                AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                for (int i = page; i < page + pagesize && i < SDTable.Rows.Count; i++)
                {
                    DTable.Rows.Add(SDTable.Rows[i].ItemArray);
                }
                ajaxResult.dTable = DTable;
                ajaxResult.Total = SDTable.Rows.Count;
                ajaxResult.Result = true;
                return Content(JsonConvert.SerializeObject(ajaxResult));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 获取仓库权限下拉框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetRALMEVELWarehousesSelector(int page, int pagesize)
        {
            try
            {
                string typeid = "";
                if (string.IsNullOrEmpty(Request["parid"]) || Request["parid"] == "undefined")
                {
                    typeid = "";
                }
                else
                {
                    typeid = Request["parid"];
                }
                DataTable SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELWarehousesRights("", "", typeid, Request["LoginID"], this.DBName);
                DataTable DTable = SDTable.Clone();
                AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                for (int i = page; i < page + pagesize && i < SDTable.Rows.Count; i++)
                {
                    DTable.Rows.Add(SDTable.Rows[i].ItemArray);
                }
                ajaxResult.dTable = DTable;
                ajaxResult.Total = SDTable.Rows.Count;
                ajaxResult.Result = true;
                return Content(JsonConvert.SerializeObject(ajaxResult));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 获取银行及现金下拉框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetRALMEVELBankSelector(int page, int pagesize)
        {
            try
            {
                string id = "";
                string typeids = "";
                if (!string.IsNullOrEmpty(Request["parid"]))
                {
                    id = Request["parid"];
                }
                // The condition tests parid but reads typeid. typeid is therefore passed only when
                // parid is present; otherwise both filters stay empty.
                if (!string.IsNullOrEmpty(Request["parid"]))
                {
                    typeids = Request["typeid"];
                }

                // The argument order differs from the other rights queries: type ids come first,
                // then the login, then the parent id, then an empty Isinput.
                DataTable SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELBankRights(typeids, Request["LoginID"], id, "",this.DBName);
                DataTable DTable = SDTable.Clone();
                AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                for (int i = page; i < page + pagesize && i < SDTable.Rows.Count; i++)
                {
                    DTable.Rows.Add(SDTable.Rows[i].ItemArray);
                }
                ajaxResult.dTable = DTable;
                ajaxResult.Total = SDTable.Rows.Count;
                ajaxResult.Result = true;
                return Content(JsonConvert.SerializeObject(ajaxResult));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 获取职员权限下拉框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetRALMEVELStaffMembersSelector(int page, int pagesize)
        {
            try
            {
                string typeid = "";
                if (string.IsNullOrEmpty(Request["parid"]) || Request["parid"] == "undefined")
                {
                    typeid = "";
                }
                else
                {
                    typeid = Request["parid"];
                }
                DataTable SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELStaffMemberRights(typeid, Request["LoginID"], this.DBName);
                DataTable DTable = SDTable.Clone();
                AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                for (int i = page; i < page + pagesize && i < SDTable.Rows.Count; i++)
                {
                    DTable.Rows.Add(SDTable.Rows[i].ItemArray);
                }
                ajaxResult.dTable = DTable;
                ajaxResult.Total = SDTable.Rows.Count;
                ajaxResult.Result = true;
                return Content(JsonConvert.SerializeObject(ajaxResult));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 获取部门权限下拉框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult GetRALMEVELBranchSelector(int page, int pagesize)
        {
            try
            {
                string typeid = "";
                if (string.IsNullOrEmpty(Request["parid"]) || Request["parid"] == "undefined")
                {
                    // Unlike the other selectors, the branch tree treats a missing or "undefined"
                    // parid as "00000" rather than as empty.
                    typeid = "00000";
                }
                else
                {
                    typeid = Request["parid"];
                }
                DataTable SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELBranchList("", "", typeid,Request["LoginID"], this.DBName);
                DataTable DTable = SDTable.Clone();
                AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                for (int i = page; i < page + pagesize && i < SDTable.Rows.Count; i++)
                {
                    DTable.Rows.Add(SDTable.Rows[i].ItemArray);
                }
                ajaxResult.dTable = DTable;
                ajaxResult.Total = SDTable.Rows.Count;
                ajaxResult.Result = true;
                return Content(JsonConvert.SerializeObject(ajaxResult));
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        /// <summary>
        /// 获取权限下拉框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult RALMEVELMessageReturn(int page, int pagesize)
        {
            try
            {
                string typeid = "";
                // Steps one level up the tree for the chosen kind of right. Codes are built from
                // 5-character segments, and the parent is the code with its last segment removed.
                // Both loginid and parid must be present.
                if (!string.IsNullOrEmpty(Request["loginid"]) && !string.IsNullOrEmpty(Request["parid"]))
                {
                    typeid = Request["parid"];
                    string loginid = Request["loginid"];
                    DataTable SDTable = new DataTable();
                    if (Request["operation"] == "commodity")
                    {
                        if (typeid.Length == 0)
                        {
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCommoditiesRightsList("", "", "", loginid,this.DBName);
                        }
                        if (typeid.Length == 5)
                        {
                            // A five-character code is a top-level node. "00000" reloads the root
                            // list, and any other five-character code queries with "00000".
                            if (typeid == "00000")
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCommoditiesRightsList("", "", "", loginid, this.DBName);
                            }
                            else
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCommoditiesRightsList("", "", "00000", loginid, this.DBName);
                            }

                            typeid = "";
                        }
                        else
                        {
                            try
                            {
                                // For example, "0000100003" becomes "00001". A code shorter than
                                // five characters makes Substring throw, and the catch falls back
                                // to the top level.
                                typeid = typeid.Substring(0, typeid.Length - 5);
                            }
                            catch (Exception ex)
                            {
                                typeid = "";
                            }
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELCommoditiesRightsList("", "", typeid, loginid, this.DBName);
                        }
                    }
                    else if (Request["operation"] == "Companies")
                    {
                        if (typeid.Length == 0)
                        {
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetWTCompaniesRights("", "", "", loginid, this.DBName);
                        }
                        if (typeid.Length == 5)
                        {
                            if (typeid == "00000")
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetWTCompaniesRights("", "", "", loginid, this.DBName);
                            }
                            else
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetWTCompaniesRights("", "", "00000", loginid, this.DBName);
                            }

                            typeid = "";
                        }
                        else
                        {
                            try
                            {
                                typeid = typeid.Substring(0, typeid.Length - 5);
                            }
                            catch (Exception ex)
                            {
                                typeid = "";
                            }
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetWTCompaniesRights("", "", typeid, loginid, this.DBName);
                        }
                    }
                    else if (Request["operation"] == "Warehouses")
                    {
                        if (typeid.Length == 0)
                        {
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELWarehousesRights("", "", "", loginid, this.DBName);
                        }
                        if (typeid.Length == 5)
                        {
                            if (typeid == "00000")
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELWarehousesRights("", "", "", loginid, this.DBName);
                            }
                            else
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELWarehousesRights("", "", "00000", loginid, this.DBName);
                            }

                            typeid = "";
                        }
                        else
                        {
                            try
                            {
                                typeid = typeid.Substring(0, typeid.Length - 5);
                            }
                            catch (Exception ex)
                            {
                                typeid = "";
                            }
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELWarehousesRights("", "", typeid, loginid, this.DBName);
                        }
                    }
                    else if (Request["operation"] == "bank")
                    {
                        // Bank rights use a separate parent (pid) and input flag instead of a
                        // single type id. typeid itself is passed on unchanged as the third
                        // argument.
                        string pid="";
                        string Isinput="";
                        if (typeid.Length == 0)
                        {
                            pid = "";
                            Isinput = "";
                        }
                        else if (typeid.Length == 5)
                        {
                            // "00000", "00002" and "00004" all go to the root like the top node.
                            // Any other five-character code queries with pid "00000".
                            if (typeid == "00000" || typeid == "00002" || typeid == "00004")
                            {
                                pid = "";
                                Isinput = "";
                            }
                            else
                            {
                                pid = "00000";
                                Isinput = "";
                            }
                        }
                        else
                        {
                            try
                            {
                                // Deeper codes pass their parent as pid and set Isinput to "1". If
                                // Substring throws, typeid is cleared, pid stays empty and Isinput
                                // is still "1".
                                pid = typeid.Substring(0, typeid.Length - 5);
                            }
                            catch
                            {
                                typeid = "";
                            }
                            Isinput = "1";
                        }
                        SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELBankRights(pid, loginid, typeid, Isinput, this.DBName);
                    }
                    else if (Request["operation"] == "StaffMembers")
                    {
                        if (typeid.Length == 0)
                        {
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELStaffMemberRights("", loginid, this.DBName);
                        }
                        if (typeid.Length == 5)
                        {
                            if (typeid == "00000")
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELStaffMemberRights("", loginid, this.DBName);
                            }
                            else
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELStaffMemberRights("00000", loginid, this.DBName);
                            }

                            typeid = "";
                        }
                        else
                        {
                            try
                            {
                                typeid = typeid.Substring(0, typeid.Length - 5);
                            }
                            catch (Exception ex)
                            {
                                typeid = "";
                            }
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELStaffMemberRights(typeid, loginid, this.DBName);
                        }
                    }
                    else
                    {
                        if (typeid.Length == 0)
                        {
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELBranchList("", "", "", loginid, this.DBName);
                        }
                        if (typeid.Length == 5)
                        {
                            if (typeid == "00000")
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELBranchList("", "", "", loginid, this.DBName);
                            }
                            else
                            {
                                SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELBranchList("", "", "00000", loginid, this.DBName);
                            }

                            typeid = "";
                        }
                        else
                        {
                            try
                            {
                                typeid = typeid.Substring(0, typeid.Length - 5);
                            }
                            catch (Exception ex)
                            {
                                typeid = "";
                            }
                            SDTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELBranchList("", "", typeid, loginid, this.DBName);
                        }
                    }

                    // The same row-offset paging as the selectors applies to whichever table the
                    // branch above produced.
                    DataTable DTable = SDTable.Clone();
                    AjaxTableResult<Object> ajaxResult = new AjaxTableResult<Object>();
                    // With the default empty DataTable, Clone has no columns and the loop adds
                    // nothing, so Total is 0.
                    for (int i = page; i < page + pagesize && i < SDTable.Rows.Count; i++)
                    {
                        DTable.Rows.Add(SDTable.Rows[i].ItemArray);
                    }
                    ajaxResult.dTable = DTable;
                    ajaxResult.Total = SDTable.Rows.Count;
                    ajaxResult.Result = true;
                    return Content(JsonConvert.SerializeObject(ajaxResult));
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
        /// 保存消息权限
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateRALMEVELMassageRights()
        {
            try
            {
                // Both pcode and userid must be non-empty. Otherwise nothing is updated and the
                // generic error text is returned.
                if (!string.IsNullOrEmpty(Request["pcode"]) && !string.IsNullOrEmpty(Request["userid"]))
                {
                    int num = 0;
                    string zt="";
                    string operation = Request["operation"];
                    string pcode = Request["pcode"];
                    string userid = Request["userid"];
                    string val = Request["zt"];
                    // Every kind of right uses the same state mapping. An incoming "2" sends an
                    // empty state; "1", "0", empty, "null" and "undefined" all send "2"; any other
                    // value leaves the state empty. Flipping a right on and off relies on this
                    // mapping.
                    if (operation == "commodity")
                    {
                        if (val == "2")
                        {
                            zt = "";
                        }
                        else if (val == "1")
                        {
                            zt = "2";
                        }
                        else if (val == ""|| val=="null"|| val=="undefined" || val=="0")
                        {
                            zt = "2";
                        }
                        // EditionName is passed as the first argument to every update, in addition
                        // to the edition-specific interface.
                        num = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELCommoditiesRights(EditionName, pcode, zt, userid, this.DBName);
                    }
                    else if(operation == "Companies")
                    {
                        if (val == "2")
                        {
                            zt = "";
                        }
                        else if (val == "1")
                        {
                            zt = "2";
                        }
                        else if (val == ""|| val=="null"|| val=="undefined" || val=="0")
                        {
                            zt = "2";
                        }
                        num = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELCompaniesRights(EditionName, pcode, zt, userid, this.DBName);
                    }
                    else if (operation == "Warehouses")
                    {
                        if (val == "2")
                        {
                            zt = "";
                        }
                        else if (val == "1")
                        {
                            zt = "2";
                        }
                        else if (val == ""|| val=="null"|| val=="undefined" || val=="0")
                        {
                            zt = "2";
                        }
                        num = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELWarehousesRights(EditionName, pcode, zt, userid, this.DBName);
                    }
                    else if(operation == "bank")
                    {
                        if (val == "2")
                        {
                            zt = "";
                        }
                        else if (val == "1")
                        {
                            zt = "2";
                        }
                        else if (val == ""|| val=="null"|| val=="undefined" || val=="0")
                        {
                            zt = "2";
                        }
                        num = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELBankRights(EditionName, pcode, zt, userid, this.DBName);
                    }
                    else if (operation == "StaffMembers")
                    {
                        if (val == "2")
                        {
                            zt = "";
                        }
                        else if (val == "1")
                        {
                            zt = "2";
                        }
                        else if (val == ""|| val=="null"|| val=="undefined" || val=="0")
                        {
                            zt = "2";
                        }
                        num = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELStaffMemberRights(EditionName, pcode, zt, userid, this.DBName);
                    }
                    else
                    {
                        if (val == "2")
                        {
                            zt = "";
                        }
                        else if (val == "1")
                        {
                            zt = "2";
                        }
                        else if (val == ""|| val=="null"|| val=="undefined" || val=="0")
                        {
                            zt = "2";
                        }
                        num = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELBranchRights(EditionName, pcode, zt, userid, this.DBName);
                    }

                    // Both outcomes return the same success text, so a call that changed no rows
                    // still reports success to the client.
                    if (num > 0)
                    {
                        return Content("操作成功！");
                    }
                    else
                    {
                        return Content("操作成功！");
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
        /// 设置商品组权限
        /// </summary>
        /// <returns></returns>
        public ActionResult FastCommoditiesGroupSetting()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["id"]))
                {
                    string str = string.Empty;
                    int num = 0;
                    // The group's commodity type ids are read first. An empty group returns before
                    // anything is reset, so the user's existing rights stay as they are.
                    DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetCommoditiesByGroup(Request["id"], this.DBName);
                    if (dt.Rows.Count>0)
                    {
                        // Single quotes are doubled so the id stays inside the SQL string literal.
                        // A missing LoginID becomes an empty id.
                        string loginId = (Request["LoginID"] ?? string.Empty).Replace("'", "''");
                        // Every commodity right of this user is set to RState 0 before the group
                        // is granted. As a result, the group replaces the earlier commodity rights
                        // instead of adding to them. The reset runs even if the grants below then
                        // fail.
                        str = str + " update Belrator_PRight set RState='0' where etypeid='" + loginId + "' ; ";
                        int nums = global::DBUtility.DBManager.SQLDBManger.getDbHelper(this.DBName).ExecuteSql(str);
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each group member is given state "2", the same state the toggle
                            // sends for an incoming "1". Each grant is a separate call, so a
                            // failure part-way leaves the earlier grants in place.
                            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UpdateRALMEVELCommoditiesRights(EditionName, dt.Rows[i]["typeid"].ToString(), "2", Request["LoginID"], this.DBName) > 0)
                            {
                                num++;
                            }
                        }
                        // Both outcomes return the same text, so a group whose grants changed no
                        // rows still reports success.
                        if (num > 0)
                        {
                            return Content("商品组设置成功！");
                        }
                        else
                        {
                            return Content("商品组设置成功！");
                        }
                    }
                    else
                    {
                        return Content("该商品组为空！");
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
        /// 复制权限
        /// </summary>
        /// <returns></returns>
        public ActionResult RALMEVELCopyRights()
        {
            // Both values come from the request and describe the user whose rights are being
            // copied. They are not the signed-in user.
            ViewBag.LoginID = Request["LoginID"];
            ViewBag.LoginName = Request["LoginName"];
            return View();
        }
    }
}
