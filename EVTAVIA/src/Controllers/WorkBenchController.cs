using BLL;
using DBUtility.WEBEditionName;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.Mvc;
namespace EVTAVIA.Controllers
{
    public class WorkBenchController : BaseController
    {
        public ActionResult TableSetting()
        {
            return View();
        }
        public ActionResult GetTableSet()
        {
            var value = (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName)).GetTableSet(DBName);
            AjaxTableResult<object> ajaxTable = new AjaxTableResult<object>();
            ajaxTable.dTable = value;
            // Total is simply the row count, since every row goes back in one response.
            ajaxTable.Total = value.Rows.Count;
            return Content(JsonConvert.SerializeObject(ajaxTable));
        }

        public ActionResult TabSetMove(string Num, string Sort, string Numon, string Sorton)
        {
            // The caller gets the plain text "ok" or "err", not JSON.
            if ((WEBEditionNameManger.getPhoneInterfaceVersion(EditionName)).TabSetMove(Num, Sort, Numon, Sorton, DBName))
            { return Content("ok"); }
            else
                return Content("err");
        }

        public ActionResult SetTabSetting()
        {
            return View();
        }
        [HttpPost]
        public ActionResult SetTabSetings()
        {
            var value = (WEBEditionNameManger.getPhoneInterfaceVersion(EditionName)).GetTableSetAll(DBName);
            String subhtml = "<table class=\"table table-bordered table-striped table-hover\"><tr>";
            int j = 0;
            foreach (DataRow item in value.Rows)
            {
                j = j + 1;
                // A zero isHide marks a shown table, so its box starts checked; the cast throws
                // unless the column holds an int.
                string st = (int)item["isHide"] == 0 ? "checked" : "";
                // The checkbox id is the BillName, so Chang(this.id) hands back the same key that
                // UpdataSetIshied takes as BillName.
                subhtml += "<td><input id=\"" + item["BillName"] + "\" type=\"checkbox\" name=\"checkSet\"  onchange=\"Chang(this.id)\"  " + st + " />" + item["FullName"] + "</td>";
                // Starts a new row after every third cell; for example, seven tables give rows of
                // 3, 3 and 1.
                if (j == 3)
                {
                    subhtml += "</tr><tr>";
                    j = 0;
                }
            }
            subhtml = subhtml + "</table>";

            return Content(subhtml);
        }

        public ActionResult UpdataSetIshied(string isHide, string BillName)
        {
            if ((WEBEditionNameManger.getPhoneInterfaceVersion(EditionName)).UpdatSetIsHide(isHide, BillName, DBName))
            { return Content("ok"); }
            else
                return Content("err");
        }
    }
}
