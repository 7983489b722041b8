using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// Notices for a dealer's login, from Belrator_ManageNotice.
    /// </summary>
    public class Belrator_DealersNotice
    {
        /// <summary>
        /// Notices sent to everyone (no ReciveID) or naming LoginID_ in the comma-separated
        /// ReciveID, dated BeginDate to EndDate, newest first.
        /// </summary>
        public DataTable GetDealersNotice(string LoginID_, string BeginDate, string EndDate, string DbName)
        {
            string sql = "select * from Belrator_ManageNotice where (isnull(ReciveID,'')='' or ','+replace(ReciveID,' ','')+',' like '%,'+@LoginID+',%')"
                + " and substring([Time],1,10)>=@BeginDate and substring([Time],1,10)<=@EndDate order by [Time] desc";
            return DbQuery.Query(DbName, sql, DbQuery.Param("@LoginID", LoginID_), DbQuery.Param("@BeginDate", BeginDate), DbQuery.Param("@EndDate", EndDate));
        }
    }
}
