using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;

namespace EVTAVIA.DBUtility
{
    /// <summary>
    /// Turns the tables the edition classes return into the JSON the back-office pages read.
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// The rows as an array of objects, one property per column.
        /// </summary>
        public string ToJson(DataTable dt)
        {
            return JsonConvert.SerializeObject(dt ?? new DataTable());
        }

        /// <summary>
        /// One page of a grid: {"total":n,"rows":[..]}.
        /// </summary>
        public string ToJson(DataTable dt, int total)
        {
            return "{\"total\":" + total + ",\"rows\":" + ToJson(dt) + "}";
        }

        /// <summary>
        /// One tree node named rootText whose children are the rows: the first column is a
        /// child's id (Sort), the second its text (SortName).
        /// </summary>
        public string DataTableToTreeNode(DataTable dt, string rootText)
        {
            List<object> children = new List<object>();
            foreach (DataRow dr in dt.Rows)
            {
                children.Add(new { id = dr[0].ToString(), text = dr[1].ToString() });
            }
            return JsonConvert.SerializeObject(new { id = "", text = rootText, children = children });
        }

        /// <summary>
        /// The photo viewer's album: one picture a row, from the columns src, thumb, alt and pid
        /// (as GetUpdateCustomerImage returns them), {"title":"","id":0,"start":0,"data":[{"alt":..,"pid":..,"src":..,"thumb":..},..]}.
        /// </summary>
        public string DataTableToPicJson(DataTable dtES)
        {
            List<object> data = new List<object>();
            foreach (DataRow dr in dtES.Rows)
            {
                data.Add(new { alt = dr["alt"].ToString(), pid = dr["pid"], src = dr["src"].ToString(), thumb = dr["thumb"].ToString() });
            }
            return JsonConvert.SerializeObject(new { title = "", id = 0, start = 0, data = data });
        }
    }
}
