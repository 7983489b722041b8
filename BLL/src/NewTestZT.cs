using System;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// The phone's view of the account-set catalogue (BLL.NewLoginBLL).
    /// </summary>
    public class NewTestZT
    {
        /// <summary>
        /// Whether an account set with this ZTCode is in the catalogue.
        /// </summary>
        public bool GetList(string ZTCode)
        {
            return new BLL.NewLoginBLL().getZTInfoWithZTCode(ZTCode).Rows.Count > 0;
        }

        /// <summary>
        /// Whether an account set with this ZTCode belongs to the site folder PathName.
        /// </summary>
        public bool GetListvirytual(string ZTCode, string PathName)
        {
            foreach (DataRow dr in new BLL.NewLoginBLL().getZTInfo(PathName).Rows)
            {
                if (dr["ZTCode"].ToString().Trim() == (ZTCode ?? "").Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The whole catalogue.
        /// </summary>
        public DataTable GetListData()
        {
            return new BLL.NewLoginBLL().getZTInfo("");
        }

        /// <summary>
        /// The account sets of the site folder PathName.
        /// </summary>
        public DataTable GetListvirtualData(string PathName)
        {
            return new BLL.NewLoginBLL().getZTInfo(PathName);
        }
    }
}
