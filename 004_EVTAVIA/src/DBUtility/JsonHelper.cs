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
        /// The photo viewer's album: every non-empty value of the table is a picture's address,
        /// {"title":"","id":0,"start":0,"data":[{"alt":column,"pid":n,"src":address},..]}.
        /// </summary>
        public string DataTableToPicJson(DataTable dtES)
        {
            List<object> data = new List<object>();
            foreach (DataRow dr in dtES.Rows)
            {
                foreach (DataColumn dc in dtES.Columns)
                {
                    string src = dr[dc].ToString().Trim();
                    if (src != "")
                    {
                        data.Add(new { alt = dc.ColumnName, pid = data.Count, src = src });
                    }
                }
            }
            return JsonConvert.SerializeObject(new { title = "", id = 0, start = 0, data = data });
        }
    }
}
