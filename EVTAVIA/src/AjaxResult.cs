using System.Collections.Generic;
using System.Data;

namespace EVTAVIA
{
    /// <summary>
    /// Reply of a back-office action, sent as JSON: {"Code":..,"Result":..,"Message":..}.
    /// </summary>
    public class AjaxResult
    {
        public int Code { get; set; }
        public bool Result { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// One page of a grid: {"dTable":[{row},..],"Total":n,"Result":true}.
    /// </summary>
    public class AjaxTableResult<T>
    {
        public DataTable dTable { get; set; }
        public int Total { get; set; }
        public bool Result { get; set; }
    }

    /// <summary>
    /// A list of entities: {"List":[..],"Result":true,"Total":n}.
    /// </summary>
    public class AjaxListResult<T>
    {
        public List<T> List { get; set; }
        public bool Result { get; set; }
        public int Total { get; set; }
    }

    /// <summary>
    /// Reply to the phone app: [{"ReturnValues":"SUC"|"FAI"|...}].
    /// </summary>
    public class ReturnValue
    {
        public string ReturnValues { get; set; }
    }
}
