using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using BLL;
using Model;
using DBUtility;
using DBUtility.WEBEditionName;

namespace EVTAVIA.Controllers
{
    public  class IPADController : Controller
    {
        public ActionResult Login()
        {
            // a ticket only for a user whose name and password the account set's database knows, as Login/getLogin checks
            DataTable userDT = WEBEditionNameManger.getPhoneInterfaceVersion(Request["EditionName"]).Login(Request["LoginName"], Request["PassWord"], Request["DBName"]);
            if (userDT.Rows.Count > 0)
            {
                FormsAuthen(userDT.Rows[0]["LoginID"].ToString(), Request["LoginName"], Request["EditionName"], Request["DBName"], Request["ZtCode"], Request["PassWord"], userDT.Rows[0]["SysType"].ToString());
            }

            return RedirectToAction(Request["ViewUrl"]);
        }
        /// <summary>
        ///   登录系统时间调用此方法（生成Cookie）
        /// </summary>
        /// <param name="id">用户编号</param>
        /// <param name="name">用户名称</param>
        /// <param name="editionName">数据库连接的版本名称</param>
        /// <param name="dBName">数据库名称</param>
        ///  <param name="ztcode">资料库名称</param>
        /// <param name="pwd">密码</param>
        /// <param name="systype">ERP还是CRM</param>
        public void FormsAuthen(string id, string name, string editionName, string dBName, string ztcode, string pwd, string systype)
        {
            bool isPersistent = false; //记住密码 否则浏览器关闭 将该票据删除
            //表达用户层次结构的 FormsAuthenticationTicket 对象
            string ticket_str = name + "," + editionName + "," + dBName + "," + ztcode + ",," + systype;
            HttpCookie cookie = FormsAuthentication.GetAuthCookie(ticket_str, isPersistent);
            FormsAuthenticationTicket tickets = FormsAuthentication.Decrypt(cookie.Value);
            FormsAuthenticationTicket newTicket = new FormsAuthenticationTicket(tickets.Version, tickets.Name, tickets.IssueDate, tickets.Expiration, tickets.IsPersistent, id);
            cookie.Value = FormsAuthentication.Encrypt(newTicket);
            Response.Cookies.Add(cookie);
        }
    }
}
