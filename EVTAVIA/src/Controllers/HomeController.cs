using System;
using System.Web;
using System.Web.Mvc;
using BLL;
using DBUtility;
using DBUtility.WEBEditionName;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// 首页
    /// </summary>
    public class HomeController : BaseController
    {
        #region   Index
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 客户首页
        /// </summary>
        /// <returns></returns>
        public ViewResult Default()
        {
            #region CRM业务需求
            //PPT和WEB开放版本
            ViewBag.isHighModle = WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).isHighModle(DBName);
            //他方版本限制
            ViewBag.IsFzLimit = IsFzLimit();
            ViewBag.isDealersView = isDealersView();
            ViewBag.LoginName = LoginName;//登录名
            #endregion
            ViewBag.WLTVERSION = "WLTGY";
            return View();

        }

        /// <summary>
        /// 经销商显示主页
        /// </summary>
        /// <returns></returns>
        private bool isDealersView()
        {
            // Listed editions get false. Any other edition, including null when nobody is logged
            // in, gets true. This list holds the same editions as IsFzLimit, plus QPTopV40.
            switch (EditionName)
            {
                case "QPTopV40": //全品V40
                case "FZNetII64"://纺织
                case "FZNetII66"://纺织
                case "FZNetII81":
                case "FZNetII90"://纺织量尺
                case "FZNetII92"://纺织量尺
                case "FZNetII93"://纺织量尺
                case "FZNetII95"://纺织量尺
                case "FZNetII96"://纺织量尺
                case "FZNetII97"://纺织量尺
                case "FZNetII98"://纺织量尺
                case "FZSIIV54"://纺织V2.0
                case "FZPJ55"://纺织信捷
                case "FZSIIV30"://纺织V3.0
                case "FZSIIV80"://纺织V3.0量尺
                case "FZSIIV87"://纺织V3.0量尺
                case "FZSIIV88"://纺织V3.0
                case "FZPJ58"://纺织拍记新版信捷
                case "FZBANV58"://纺织半托
                case "FZBANV30"://纺织半托
                case "FZBANV55"://纺织半托
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// 他方是否限制
        /// </summary>
        /// <returns></returns>
        private bool IsFzLimit()
        {
            // The polarity is the reverse of isDealersView: listed editions get true, and a null
            // or unknown edition gets false.
            switch (EditionName)
            {
                case "FZNetII64":
                case "FZNetII66"://纺织
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII92"://纺织量尺
                case "FZNetII93"://纺织量尺
                case "FZNetII95"://纺织量尺
                case "FZNetII96"://纺织量尺
                case "FZNetII97"://纺织量尺
                case "FZSIIV87"://纺织V3.0量尺
                case "FZSIIV88"://纺织V3.0
                case "FZSIIV54":
                case "FZNetII98"://纺织量尺
                case "FZPJ55"://纺织信捷
                case "FZSIIV30":
                case "FZSIIV80"://纺织V3.0量尺
                case "FZPJ58"://纺织拍记
                case "FZBANV58"://纺织半托
                case "FZBANV30"://纺织半托
                case "FZBANV55"://纺织半托
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// 首页
        /// </summary>
        /// <returns></returns>
        public ActionResult HomePage()
        {
            //他方版本限制
            ViewBag.IsFzLimit = IsFzLimit();
            return View();
        }

        public ActionResult Permissions()
        {
            try
            {
                if (!string.IsNullOrEmpty(Request["limit"]))
                {
                    // A count above zero answers "yes". Zero or less answers "no". The caller
                    // compares the plain-text body.
                    if (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName).Permissions(Request["limit"], LoginId, DBName) > 0)
                    {
                        return Content("yes");
                    }
                    else { return Content("no"); }
                }
                else { return Content("处理异常，请联系管理员！"); }
            }
            catch (Exception ex)
            {
                // The exception text becomes the body, so the caller gets something that is
                // neither "yes" nor "no".
                return Content(ex.Message);
            }


        }
        #endregion
    }
}
