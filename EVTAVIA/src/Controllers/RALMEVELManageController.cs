using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EVTAVIA.DBUtility;
using System.Data;
using Model;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using DBUtility.SqlServerDAL;
using System.Resources;
using Newtonsoft.Json;
using DBUtility;
using BLL;
using DBUtility.WEBEditionName;
using System.Security.Authentication;
using Microsoft.CSharp.RuntimeBinder;

namespace EVTAVIA.Controllers
{
    public partial class RALMEVELManageController : BaseController
    {
        #region 用户管理
        public ActionResult UserConfiguration()
        {
            ViewBag.IsFzLimit = IsFzLimit();//权限设置管理标识
            return View();
        }
        /// <summary>
        /// 判断是否是指定版本用户
        /// </summary>
        /// <returns></returns>
       private bool IsFzLimit()
        {
            // The same edition list is repeated in IsUserPower. Keep the two lists together when
            // adding or removing an edition.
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
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZNetII98":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZPJ58":
                case "FZBANV58":
                case "FZBANV30":
                case "FZBANV55":
                    return true;
                default:
                    return false;
            }
        }
        public ActionResult AlertUserConfiguration()
        {
            // Only these editions set EdNm. For every other edition ViewBag.EdNm stays unset.
            switch (EditionName)
            {
                case "CMBNETV135"://招行对接
                case "CMBV13":
                case "CMBV145":
                case "CMBV145J":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV165":
                case "CMBV170":
                case "CMNET148":
                    //跨境宝
                case "GMBV13":
                case "GMBV148":
                    ViewBag.EdNm = "CM";//招行对接
                    break;
            }
            return View();
        }
        public ActionResult FrontDeskGlobalConfiguration()
        {
            return View();
        }
        public ActionResult FZGlobalConfiguration()
        {
            return View();
        }
        [HttpPost]
        public ActionResult GetDefPriceID()
        {
            DataTable dTable = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetDefPriceID(DBName);
            StringBuilder readyToDo = new StringBuilder();
            for (int i = 0; i < dTable.Rows.Count; i++)
            {
                // The option value is pricetypeid and its text is fullname. Both are HTML-encoded
                // so a quote or angle bracket in a name cannot break the markup.
                readyToDo.Append(string.Format(" <option text='{1}' value='{0}'>{1}</option>", HttpUtility.HtmlEncode(Convert.ToString(dTable.Rows[i]["pricetypeid"])), HttpUtility.HtmlEncode(Convert.ToString(dTable.Rows[i]["fullname"]))));
            }
            return this.Content(readyToDo.ToString());
        }
        /// <summary>
        /// 获取扫码提示设置数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult GetAlertUserConfiguration()
        {
            DataTable data = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetAlertUserConfiguration(DBName);
            // The row count is passed along with the table.
            string table = DataToJson.ToJson(data, data.Rows.Count);
            return this.Content(table);
        }

        /// <summary>
        /// 保存扫码提示设置数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult SaveAlertUserConfiguration()
        {
            StreamReader sr = new StreamReader(Request.InputStream);
            // The raw body is handled as text, not parsed as JSON. After braces and quotes are
            // stripped, {"a":"1","b":"2"} becomes the items a:1 and b:2. Keys and values must not
            // contain commas, quotes or braces, or the items are altered.
            string stringForm = sr.ReadToEnd().Replace("{", "").Replace("\"", "").Replace("}", "");
            string[] typename = stringForm.Split(',');
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveSetting(DBName, typename))
            {
                return Content("OK");
            }
            else
            {
                return Content("Err");
            }
        }
        [HttpPost]
        public ActionResult SaveRowAlertUserConfiguration()
        {
            try
            {
                // Both typename and typevalues are required. If either is missing or empty, the
                // generic error text is returned and nothing is saved.
                if (!string.IsNullOrEmpty(Request["typevalues"]) && !string.IsNullOrEmpty(Request["typename"]))
                {
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SaveSetting(DBName, Request["typename"], Request["typevalues"]))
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
                // Exception messages go back to the page as plain text, the same channel as the
                // success text.
                return Content(ex.Message);
            }
        }
        #endregion

        #region 全局参数设置
        /// <summary>
        /// 前台全局参数设置
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult GetFrontDeskGlobalConfiguration()
        {
            DataTable data = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetFrontDeskGlobalConfiguration(DBName);
            AjaxListResult<Belrator_Sysdata> result = new AjaxListResult<Belrator_Sysdata>();
            // Total is the number of rows returned; no paging is applied.
            result.List = SqlHelper.ToList<Belrator_Sysdata>(data).ToList();
            result.Result = true;
            result.Total = data.Rows.Count;
            return this.Content(JsonConvert.SerializeObject(result));
        }
        /// <summary>
        /// 上传批发模式订单折扣图片
        /// </summary>
        /// <returns></returns>
        public ActionResult UploadImageSeals()
        {
            // Uploads sharing this lock run one at a time, so the delete, save and read-back of a
            // file name from two requests never interleave.
            lock (objs)
            {
                try
                {
                    HttpPostedFile hpf = System.Web.HttpContext.Current.Request.Files[0];
                    int length = hpf.ContentLength;
                    if (length > 0)
                    {
                        // 307200 bytes is 300 × 1024, matching the 300Kb message.
                        if (length > 307200)
                        {
                            return Content("<script> parent.layer.msg('上传图片不能大于300Kb',{icon:2,time:2000}) </script>");
                        }
                        if (!Directory.Exists(Server.MapPath("~/UserData/CommoditiesImages")))
                        {
                            Directory.CreateDirectory(Server.MapPath("~/UserData/CommoditiesImages"));//若用户数据文件夹不存在则进行创建
                        }
                        // There is one image per database, named prefix + DBName + extension. A
                        // file name with no dot makes Substring throw, and the catch shows that
                        // message to the user.
                        if (System.IO.File.Exists(Server.MapPath("~/UserData/CommoditiesImages/UploadImageSeals" + DBName + hpf.FileName.Substring(hpf.FileName.LastIndexOf(".")))))
                        {
                            System.IO.File.Delete(Server.MapPath("~/UserData/CommoditiesImages/UploadImageSeals" + DBName + hpf.FileName.Substring(hpf.FileName.LastIndexOf("."))));
                        }
                        string ftyp = hpf.FileName.Substring(hpf.FileName.LastIndexOf("."));
                        // Any extension containing BMP, JPG, PNG or GIF is kept as typed. For
                        // example ".PNG" stays ".PNG", while ".jpeg" or ".webp" is saved as
                        // ".jpg". Only the name changes, not the content.
                        if (!ftyp.ToUpper().Contains("BMP") && !ftyp.ToUpper().Contains("JPG") && !ftyp.ToUpper().Contains("PNG") && !ftyp.ToUpper().Contains("GIF"))
                        {
                            ftyp = ".jpg";
                        }
                        hpf.SaveAs(Server.MapPath("~/UserData/CommoditiesImages/UploadImageSeals" + DBName + ftyp));
                        // The saved file is read back so its bytes can be stored through
                        // UploadImageSeals. The copy on disk is left in place.
                        FileStream fStream = new FileStream(Server.MapPath("~/UserData/CommoditiesImages/UploadImageSeals" + DBName + ftyp), FileMode.Open);
                        byte[] contents = new byte[fStream.Length];
                        BinaryReader r = new BinaryReader(fStream);
                        contents = r.ReadBytes(Convert.ToInt32(fStream.Length));
                        fStream.Dispose();
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UploadImageSeals("UploadImageSeals" + DBName + ftyp, contents, DBName))
                        {
                            return Content("<script>parent.layer.msg('上传成功',{icon:1,time:2000}) </script>");
                        }
                        else
                        {
                            return Content("<script>parent.layer.msg('上传失败',{icon:2,time:2000}) </script>");
                        }
                    }
                    else
                    {
                        return Content("<script>parent.layer.msg('上传失败',{icon:2,time:2000}) </script>");
                    }
                }
                catch (Exception ex)
                {
                    // The message is escaped because it sits inside a quoted JavaScript string. A
                    // quote or line break in it would otherwise break the script sent to the
                    // parent page.
                    return Content("<script>parent.layer.msg('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "',{icon:2,time:2000}) </script>");
                }
            }
        }
        /// <summary>
        /// 上传登录页LOGO
        /// </summary>
        /// <returns></returns>
        public ActionResult UploadImageSealsGy()
        {
            // Same flow as UploadImageSeals, but for the login page logo, with its own folder and
            // file prefix.
            lock (objs)
            {
                try
                {
                    HttpPostedFile hpf = System.Web.HttpContext.Current.Request.Files[0];
                    int length = hpf.ContentLength;
                    if (length > 0)
                    {
                        if (length > 307200)
                        {
                            return Content("<script> parent.layer.msg('上传图片不能大于300Kb',{icon:2,time:2000}) </script>");
                        }
                        if (!Directory.Exists(Server.MapPath("~/UserData/GyLoginImages")))
                        {
                            Directory.CreateDirectory(Server.MapPath("~/UserData/GyLoginImages"));//若用户数据文件夹不存在则进行创建
                        }
                        // A file name with no dot makes Substring throw here, and the catch
                        // reports it.
                        if (System.IO.File.Exists(Server.MapPath("~/UserData/GyLoginImages/FZPadLoginImage" + DBName + hpf.FileName.Substring(hpf.FileName.LastIndexOf(".")))))
                        {
                            System.IO.File.Delete(Server.MapPath("~/UserData/GyLoginImages/FZPadLoginImage" + DBName + hpf.FileName.Substring(hpf.FileName.LastIndexOf("."))));
                        }
                        string ftyp = hpf.FileName.Substring(hpf.FileName.LastIndexOf("."));
                        // Unrecognised extensions are saved under ".jpg"; recognised ones are kept
                        // as typed.
                        if (!ftyp.ToUpper().Contains("BMP") && !ftyp.ToUpper().Contains("JPG") && !ftyp.ToUpper().Contains("PNG") && !ftyp.ToUpper().Contains("GIF"))
                        {
                            ftyp = ".jpg";
                        }
                        hpf.SaveAs(Server.MapPath("~/UserData/GyLoginImages/FZPadLoginImage" + DBName + ftyp));
                        // The bytes are read back for UploadImageSealsGy. The file stays on disk.
                        FileStream fStream = new FileStream(Server.MapPath("~/UserData/GyLoginImages/FZPadLoginImage" + DBName + ftyp), FileMode.Open);
                        byte[] contents = new byte[fStream.Length];
                        BinaryReader r = new BinaryReader(fStream);
                        contents = r.ReadBytes(Convert.ToInt32(fStream.Length));
                        fStream.Dispose();
                        if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).UploadImageSealsGy("FZPadLoginImage" + DBName + ftyp, contents, DBName))
                        {
                            return Content("<script>parent.layer.msg('上传成功',{icon:1,time:2000}) </script>");
                        }
                        else
                        {
                            return Content("<script>parent.layer.msg('上传失败',{icon:2,time:2000}) </script>");
                        }
                    }
                    else
                    {
                        return Content("<script>parent.layer.msg('上传失败',{icon:2,time:2000}) </script>");
                    }
                }
                catch (Exception ex)
                {
                    return Content("<script>parent.layer.msg('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "',{icon:2,time:2000}) </script>");
                }
            }
        }
        /// <summary>
        /// 删除批发模式订单折扣图片
        /// </summary>
        /// <returns></returns>
        public ActionResult DelImageSeals()
        {
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelImageSeals(DBName))
            {
                return Content("ok");
            }
            else
            {
                return Content("err");
            }
        }
        /// <summary>
        /// 删除登录页LOGO
        /// </summary>
        /// <returns></returns>
        public ActionResult DelImagheSealsGy()
        {
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).DelImageSealsGy(DBName))
            {
                return Content("ok");
            }
            else
            {
                return Content("err");
            }
        }
        #endregion

        #region 启用定价优先级
        /// <summary>
        /// 启用定价优先级页面
        /// </summary>
        /// <returns></returns>
        public ActionResult PricePriority()
        {
            return View();
        }
        /// <summary>
        /// 获取启用定价优先级数据
        /// </summary>
        /// <returns></returns>
        public ActionResult GetPricePriority()
        {
            DataTable data = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetPricePriority(DBName);
            AjaxTableResult<object> result = new AjaxTableResult<object>();
            result.Result = true;
            result.dTable = data;
            result.Total = data.Rows.Count;
            return this.Content(JsonConvert.SerializeObject(result));
        }
        /// <summary>
        /// 定价位置移动
        /// </summary>
        /// <param name="Pricekey"></param>
        /// <param name="Sort"></param>
        /// <param name="Pricekeyon"></param>
        /// <param name="Sorton"></param>
        /// <returns></returns>
        public ActionResult PricePrioritySetMove(string Pricekey, string Sort, string Pricekeyon, string Sorton)
        {
            if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).PricePrioritySetMove(Pricekey, Sort, Pricekeyon, Sorton, DBName))
            {
                return Content("ok");
            }
            else
            {
                return Content("err");
            }
        }
        #endregion

        #region 权限设置

        /// <summary>
        /// 用户权限设置
        /// </summary>
        /// <returns></returns>
        public ActionResult UserRights()
        {
            ViewBag.IsFzLimit = IsFzLimit();//权限设置管理标识
            ViewBag.isUserPower = IsUserPower(LoginId);
            ViewBag.OpenMessage = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).OpenMessageRights(LoginId, DBName);
            ViewBag.systype = SysType;
            return View();
        }
        /// <summary>
        /// 根据用户登录判断当前用户是否有权限
        /// </summary>
        /// <param name="loginid"></param>
        /// <returns></returns>
        private string IsUserPower(string loginid)
        {
            string IsPower = string.Empty;//默认不显示
            string isUser = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).IsUserPower(DBName);
            // Only "1" turns on permission management. Any other value, including empty, yields
            // "false".
            if (isUser == "1")//启用权限管理
            {
                // The listed editions get "true" without a per-user check. For the rest, the first
                // cell of the first row decides. If no rows come back, IsPower stays empty, so the
                // view can get "true", "false" or "".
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
                        IsPower = "true";
                        break;
                    default:
                        DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).IsUserLimit(loginid, DBName);
                        if (dt.Rows.Count > 0)
                        {
                            if (dt.Rows[0][0].ToString() == "1")
                            {
                                IsPower = "true";
                            }
                            else
                            {
                                IsPower = "false";
                            }
                        }
                        break;
                }
            }
            else
            {
                IsPower = "false";
            }
            return IsPower;//权限设置管理标识
        }

        /// <summary>
        /// 一键设置制单人
        /// </summary>
        /// <returns></returns>
        public ActionResult SetProducer()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["btypeid"]) && !string.IsNullOrEmpty(Request["fullname"]))
                {
                    // A count above zero means at least one record was updated. Zero means there
                    // was nothing to set, which is reported as a message rather than an error.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).SetProducer(Request["btypeid"], Request["fullname"], DBName) > 0)
                    {
                        return Content("设置成功！");
                    }
                    else
                    {
                        return Content("不存在需要设置制单人的用户！");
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
        public ActionResult PLImportEmploee(string typeid)
        {
            try
            {
                string namewhere = string.Empty;
                // namewhere is filled with the names whose login IDs already exist. They are
                // listed in the reply only when at least one record was imported.
                int xnum = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).PLImportEmploee(DBName, ref namewhere, typeid);
                if (xnum > 0 && string.IsNullOrEmpty(namewhere))
                {
                    return Content("导入成功，共导入" + xnum + "条信息！");
                }
                else if (xnum > 0 && !string.IsNullOrEmpty(namewhere))
                {
                    return Content("共导入" + xnum + "条信息，其中【" + namewhere + "】的登录ID已存在！");
                }
                else
                {
                    // This also covers xnum of zero, so an import that adds nothing still reports
                    // completion.
                    return Content("导入完成！");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }
        #endregion
        #region 绑定手机设备
        /// <summary>
        /// 显示绑定设备信息
        /// </summary>
        /// <returns></returns>
        public ActionResult BindingPnoneMode() {
            return View();
        }
        /// <summary>
        /// 绑定设备列表展示
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public ActionResult GetBindingPnoneMode(int pagesize, int page, string typeid) {
            try
            {
                // These steps derive the application's folder name from two mapped paths. If "~/"
                // maps to D:\web\oms and "/" maps to D:\web, the name is "oms". If the application
                // sits at the site root, both names match and an empty name is passed on.
                string RALMEVELCurAddress = HttpContext.Server.MapPath("~/").TrimEnd('\\');//当前网址转换
                string RALMEVELRootAddress = HttpContext.Server.MapPath("/").TrimEnd('\\');//网站根目录转换
                int RALMEVELPointA = RALMEVELCurAddress.LastIndexOf("\\");//截取文件目录
                int RALMEVELPointB = RALMEVELRootAddress.LastIndexOf("\\");//截取文件目录
                string RALMEVELCurLastName = RALMEVELCurAddress.Substring(RALMEVELPointA + 1);//当前文件名称
                string RALMEVELRootLastName = RALMEVELRootAddress.Substring(RALMEVELPointB + 1);//根目录名称
                // The names are compared case-insensitively and trimmed, because Windows paths are
                // case-insensitive.
                if (RALMEVELCurLastName.ToUpper().Trim() == RALMEVELRootLastName.ToUpper().Trim())
                {
                    RALMEVELCurLastName = "";
                }
                // Every matching row is fetched here and sliced in memory below. The Clone gives
                // ss the same columns with no rows.
                DataTable dd = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetisstopUserRegister(typeid, RALMEVELCurLastName, DBName);
                DataTable ss = dd.Clone();
                AjaxTableResult<object> result = new AjaxTableResult<object>(); //创建结果集
                // page is a starting row offset, not a page number. With page=20 and pagesize=10,
                // rows 20 to 29 are copied. The loop also stops at the row count, so a page past
                // the end returns an empty table. Total is always the full row count.
                for (int i = page; i < page + pagesize && i < dd.Rows.Count; i++)
                {
                    ss.Rows.Add(dd.Rows[i].ItemArray);
                }
                result.dTable = ss;
                result.Result = true;
                result.Total = dd.Rows.Count;
                return this.Content(JsonConvert.SerializeObject(result));//返回结果集
            }
            catch (Exception ex)
            {
                return Content(ex.ToString());
            }
        }
        /// <summary>
        /// 将绑定设备改为0 
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public ActionResult updateBindingPnoneMode(string userid,string guid) {
            // The page checks for the plain "ok" or "err" text, not JSON.
            return (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).updateBindingPnoneMode(userid, guid, DBName)?this.Content("ok"):this.Content("err"));
        }
        /// <summary>
        /// 将绑定设备信息清空
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public ActionResult delBindingPnoneMode(string userid) {
            return (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).delBindingPnoneMode(userid, DBName) ? this.Content("ok") : this.Content("err"));
        }
        #endregion

        #region 权限配置
        /// <summary>
        /// 加载用户权限列表数据
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ActionResult GetUserRightsList(int pagesize, int page)
        {
            try
            {
                int count = 0;
                // Here paging and the total are left to the data layer, and count comes back by
                // ref. This differs from GetBindingPnoneMode, which slices in memory.
                DataTable dt = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).GetRALMEVELUserRightsList(page, pagesize, ref count, DBName);
                AjaxTableResult<object> result = new AjaxTableResult<object>();
                result.dTable = dt;
                result.Result = true;
                result.Total = count;
                return this.Content(JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                // The full exception text, not only the message, is returned to the caller.
                return Content(ex.ToString());
            }
        }
        #endregion
    }

}
