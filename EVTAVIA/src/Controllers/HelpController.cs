using System.Web;
using System.Web.Mvc;
using BLL;
using Model;
using DBUtility;
using DBUtility.WEBEditionName;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// Help pages. Only the remote-assistance view is served, with no data of its own.
    /// </summary>
    public class HelpController : BaseController
    {
        #region  帮助文档

        /// <summary>
        /// 远程协助
        /// </summary>
        /// <returns></returns>
        public ActionResult RemoteAssistance()
        {
            return View();
        }
        #endregion
    }
}
