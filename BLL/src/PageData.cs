using System;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// Paging shared by the business classes.
    /// </summary>
    internal static class PageData
    {
        /// <summary>
        /// Returns the page CountNub of dt the way GetApproved pages: page 1 is rows 0 to 17,
        /// page n is rows 20n-22 to 20n-3. A CountNub that is not a number counts as page 1.
        /// </summary>
        public static DataTable Page(DataTable dt, string CountNub)
        {
            int conpage;
            if (!int.TryParse(CountNub, out conpage) || conpage < 1)
            {
                conpage = 1;
            }
            int begin;
            int end;
            if (conpage == 1)
            {
                begin = 0;
                end = 2 * 10 - 2;
            }
            else
            {
                begin = 20 * (conpage - 1) - 1 - 1;
                end = 20 * conpage - 1 - 1;
            }
            DataTable page = dt.Clone();
            if (end > dt.Rows.Count)
            {
                end = dt.Rows.Count;
            }
            for (int i = begin; i < end; i++)
            {
                page.ImportRow(dt.Rows[i]);
            }
            return page;
        }
    }
}
