using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// Product pictures kept in Belrator_PtypeImage (one row per picture slot NubCount).
    /// </summary>
    public class Belrator_PtypeImageBLL
    {
        /// <summary>
        /// The pictures of the products under PTypeID_ (every product when blank), one page of
        /// CountNub at a time. Key is the fixed word the web method passes; the pictures do not
        /// depend on it.
        /// </summary>
        public DataTable GetPtypeImages(string DbName, string Key, string CountNub, string PTypeID_)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select ptypeid_ PTypeID_,NubCount,Image from Belrator_PtypeImage where 1=1" + DbQuery.Prefix("ptypeid_", "@P", PTypeID_, parameters) + " order by ptypeid_,NubCount";
            return PageData.Page(DbQuery.Query(DbName, sql, parameters.ToArray()), CountNub);
        }
    }
}
