using System;
using System.Data;
using System.IO;

namespace BLL
{
    /// <summary>
    /// The account-set catalogue: App_Data/ZTInfo.xml under the web root, one ZT element per
    /// account set (ZTCode, ZTName, EditionName, SqlDatatBase, PathName).
    /// </summary>
    public class NewLoginBLL
    {
        /// <summary>
        /// The catalogue file, under the application's base directory (the web root in the site,
        /// the output folder in tests).
        /// </summary>
        public static string ZTInfoPath
        {
            get
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                return Path.Combine(root, "App_Data", "ZTInfo.xml");
            }
        }

        private static DataTable ReadZTInfo()
        {
            DataSet ds = new DataSet();
            ds.ReadXml(ZTInfoPath);
            return ds.Tables[0];
        }

        /// <summary>
        /// All account sets when appFolder is empty, otherwise those whose PathName is appFolder
        /// (case ignored, as the callers compare folder names).
        /// </summary>
        public DataTable getZTInfo(string appFolder)
        {
            DataTable dt = ReadZTInfo();
            if (string.IsNullOrEmpty(appFolder))
            {
                return dt;
            }
            DataTable result = dt.Clone();
            foreach (DataRow dr in dt.Rows)
            {
                if (dt.Columns.Contains("PathName") && dr["PathName"].ToString().Trim().ToUpper() == appFolder.Trim().ToUpper())
                {
                    result.ImportRow(dr);
                }
            }
            return result;
        }

        /// <summary>
        /// The account sets whose ZTCode is ztcode.
        /// </summary>
        public DataTable getZTInfoWithZTCode(string ztcode)
        {
            DataTable dt = ReadZTInfo();
            DataTable result = dt.Clone();
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ZTCode"].ToString().Trim() == (ztcode ?? "").Trim())
                {
                    result.ImportRow(dr);
                }
            }
            return result;
        }
    }
}
