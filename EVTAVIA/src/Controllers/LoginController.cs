/*
 * Serves the login page and checks logins. Default picks the account-set list from where the
 * application is mounted, and getLogin filters the input and finds the account set's edition and
 * database. getLogin then hands the credential check to an edition-specific interface and, on
 * success, issues a forms-authentication cookie through FormsAuthen. The ticket name carries
 * comma-separated login context and the ticket's user data carries the login ID.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Security.Principal;
using DBUtility.WEBEditionName;
using System.Web.Security;
using DBUtility;
using BLL;
using Newtonsoft.Json;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// 登录控制器
    /// </summary>
    public class LoginController : Controller
    {
        public string username = "";
        public string zt = "";
        public ViewResult Default()
        {
            DataTable dt = new DataTable();
            string path = System.Web.HttpContext.Current.Server.MapPath("~/");//虚拟地址-管家婆物联通
            // Trimming the trailing backslash lets LastIndexOf find the separator before the last
            // segment; without it Substring would return an empty name. Example: "D:\site\app\"
            // becomes "D:\site\app", so appFolder is "app".
            path = path.TrimEnd('\\');//对字符串末尾的'\'进行剪裁。
            string xuni = System.Web.HttpContext.Current.Server.MapPath("/");//虚拟地址-EVTAVIA
            xuni = xuni.TrimEnd('\\');//对字符串末尾的'\'进行剪裁。
            int mohu = path.LastIndexOf("\\");
            int dlmohu = xuni.LastIndexOf("\\");
            string appFolder = path.Substring(mohu + 1);
            string rootFolder = xuni.Substring(dlmohu + 1);

            // The lookup is unfiltered when the folder contains the marker name or when the
            // application folder is the site root itself, compared case-insensitively. Otherwise
            // the account sets are filtered by the folder name.
            if (appFolder.Contains("管家婆物联通"))
            {
                dt = new NewLoginBLL().getZTInfo("");
            }
            else
            {
                if (appFolder.ToUpper().Trim() != rootFolder.ToUpper().Trim())
                {
                    dt = new NewLoginBLL().getZTInfo(appFolder);
                }
                else
                {
                    dt = new NewLoginBLL().getZTInfo("");
                }

            }


            ViewBag.WLTVERSION = "WLTGY";//网络通帐套判断标志

            // Clone copies only the schema, so matching rows are added by value through ItemArray.
            // Adding the DataRow itself would throw, because a row belongs to one table.
            DataTable dtgy = dt.Clone();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Only rows whose EditionName starts with "FZ" are copied into dtgy, and dt is
                // left whole.
                if (dt.Rows[i]["EditionName"].ToString().StartsWith("FZ"))
                {
                    dtgy.Rows.Add(dr.ItemArray);
                }
            }

            ViewBag.dt = dt;
            ViewBag.dtgy = dtgy;

            return View();
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="zt">帐套</param>
        /// <param name="ztcode">帐套编号</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public ActionResult getLogin(string zt, string ztcode, string username, string password)
        {
            // Every value is filtered before use, so the lookups and the credential check see the
            // filtered forms.
            zt = FilterVal(zt);
            username = FilterVal(username);
            ztcode = FilterVal(ztcode);
            password = FilterVal(password);
            string editionName = string.Empty;//数据库版本
            string dBName = string.Empty;//数据库名
            DataTable dt = new DataTable();
            dt = new NewLoginBLL().getZTInfoWithZTCode(ztcode);
            //查找账套主信息对应的版本名称和数据库名称
            foreach (DataRow dr in dt.Rows)
            {
                // The first row whose trimmed code matches wins. If none matches, editionName and
                // dBName stay empty and are still passed on.
                if (dr["ZTCode"].ToString().Trim() == ztcode.Trim())
                {
                    editionName = FilterVal(dr["EditionName"].ToString().Trim());
                    dBName = FilterVal(dr["SqlDatatBase"].ToString().Trim());
                    break;
                }
            }
            AjaxResult ajaxResult = new AjaxResult();
            //以上两个参数可以确定此时使用那个版本的那个数据库，进行登录验证
            DataTable userDT = WEBEditionNameManger.getPhoneInterfaceVersion(editionName).Login(username, password, dBName);
            // Any returned row counts as a successful login, and the first row supplies LoginID
            // and SysType.
            if (userDT.Rows.Count > 0)
            {
                string id = "";
                id = userDT.Rows[0]["LoginID"].ToString();
                ajaxResult.Code = 0;
                ajaxResult.Result = true;
                ajaxResult.Message = "登录成功";

                FormsAuthen(id, username, editionName, dBName, ztcode, password, userDT.Rows.Count >= 1 ? userDT.Rows[0]["SysType"].ToString() : "1");
            }
            else
            {
                ajaxResult.Code = 1;
                ajaxResult.Result = false;
                ajaxResult.Message = "用户名或密码错误！";

            }
            // The body is the serialized AjaxResult, with Code 0 for success and 1 for failure.
            return Content(JsonConvert.SerializeObject(ajaxResult));

        }
        /// <summary>
        /// 账号密码转译
        /// </summary>
        public static string FilterVal(string Val)
        {
            // A null Val throws at the first Replace.
            string user = Val;
            user = user.Replace("'", "");  //单引号(有的系统是单引号)用来说施加于攻击对象的一段Script代码  
            user = user.Replace("--", "");
            user = user.Replace(";", "；");
            user = user.Replace(",", ",");
            user = user.Replace("?", "?");
            user = user.Replace("(", "(");
            user = user.Replace(")", ")");
            user = user.Replace("@", "＠");
            user = user.Replace("=", "＝");
            user = user.Replace("+", "＋");
            user = user.Replace("*", "＊");
            user = user.Replace("#", "＃");
            user = user.Replace("%", "％");
            user = user.Replace("$", "￥");
            // "&" must be escaped before "<" and ">", or the ampersands in "&lt;" and "&gt;" would
            // be escaped again. Example: "a<b" becomes "a&lt;b", not "a&amp;lt;b".
            user = user.Replace("&", "&amp;");
            user = user.Replace("<", "&lt;");
            user = user.Replace(">", "&gt;");
            return user;
        }
        public void FormsAuthen(string id, string name, string editionName, string dBName, string ztcode, string pwd, string systype)
        {
            bool rememberMe = false;
            // Readers split this on commas and rely on position. Example: "u1", "E", "D", "01" and
            // "1" give "u1,E,D,01,,1", whose fifth field is empty.
            string cookiestr = name + "," + editionName + "," + dBName + "," + ztcode + ",," + systype;
            #region 表单验证
            HttpCookie cookie = FormsAuthentication.GetAuthCookie(cookiestr, rememberMe);
            // The generated cookie is decrypted, rebuilt with the same version, name, dates and
            // persistence but with id as user data, then re-encrypted. rememberMe=false makes it a
            // session cookie.
            FormsAuthenticationTicket oldTicket = FormsAuthentication.Decrypt(cookie.Value);
            FormsAuthenticationTicket newTicket = new FormsAuthenticationTicket(oldTicket.Version, oldTicket.Name, oldTicket.IssueDate, oldTicket.Expiration, oldTicket.IsPersistent, id);
            cookie.Value = FormsAuthentication.Encrypt(newTicket);
            Response.Cookies.Add(cookie);
            #endregion
        }
    }
}
