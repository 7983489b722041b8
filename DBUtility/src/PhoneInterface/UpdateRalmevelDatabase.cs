using System;
using System.Web;
using System.IO;
using System.Data;
using DBUtility;
using System.Configuration;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Builds the SQLite offline packages for the phone from a SQL Server database. It zips them
    /// into the folder taken from the SqliteFileData app setting.
    /// </summary>
    public class UpdateRalmevelDatabase
    {
		private static  object LockObj=new object();

        /// <summary>
        /// Formats the time to ten-thousandths of a second, giving an 18-digit name part. Two calls
        /// within the same tick get the same name.
        /// </summary>
        public string FnameRandom()
        {
            DateTime FmenDateTime = System.DateTime.Now;
            return string.Format("{0:yyyyMMddHHmmssffff}", FmenDateTime);
        }
		
		
		/// <summary>
		/// Builds DbName_Pic.zip from picture rows changed after xiwamaxtime. It returns "-1" for a
		/// DbName that is not a plain file name, or when the copy fails. Unlike the full package,
		/// it does not take LockObj.
		/// </summary>
		public  string  UpdateRalmevelPicDatabases(string DbName,string EditionName,string xiwamaxtime)
		{
			
			
			  bool iSOKBoolzip = false;
                string strReturn = "-1";

                // DbName is joined into file paths below, so names with path separators, ".", or
                // ".." are refused.
                if (!IsPlainFileName(DbName))
                {
                    return strReturn;
                }

                int DBcount = -1;
                int DBLength = 11;
                bool[] DBBoolValue = new bool[DBLength];
                for (int i = 1; i < 11; i++)
                {
                    DBBoolValue[i] = true;
                }


                string SqliteFileData = System.Configuration.ConfigurationManager.AppSettings["SqliteFileData"];

                // The first 12 characters of the setting are cut to get the folder used by the
                // File calls. The full setting is passed to the SQLite copy. A setting shorter
                // than 12 characters makes Substring throw.
                string pathpath = SqliteFileData.Substring(12, SqliteFileData.Length - 12);

                string FnameDrandom = FnameRandom();

                string FnameTname = DbName + FnameDrandom + "_Pic.db";
                string PhyDest = SqliteFileData + FnameTname;
                string PhyDest2 = pathpath + FnameTname;
                // The package is filled under a timestamped name and only then renamed to the
                // fixed name. The previous package stays in place while the copy runs.
                DbTable.CreateSqliteDbPic(PhyDest2);
                
				
                if(!DbTable.SQLServerReadToSQLitePic_Public(DbName, "Public", PhyDest,xiwamaxtime))
                {
                    return strReturn;
                }
				
				
				
                string err = string.Empty;
                try
                {
					
					 // The old files are removed first because MoveTo fails when the target
					 // already exists.
					 System.IO.File.Delete(pathpath  + DbName +"_Pic.db");
					System.IO.File.Delete(pathpath  + DbName +"_Pic.zip");
				       //文件重命名

                    FileInfo df = new FileInfo(pathpath  + FnameTname);

                    df.MoveTo(Path.Combine(new string[] { pathpath  + DbName +"_Pic.db" }));
					
                    
                   ZipFile(  pathpath  + DbName  +"_Pic.db", pathpath + DbName + "_Pic.zip", out err);

                    return DbName + "_Pic.zip";
                }
                catch (System.Exception)
                {
                    // If a file step throws, the timestamped name is returned with "db" swapped
                    // for "zip". For example, "X…_Pic.db" becomes "X…_Pic.zip".
                    return  FnameTname.Substring(0, FnameTname.Length - 2) + "zip";

                }
			
		}

        /// <summary>
        /// Builds the full package DbName.zip. LockObj is shared by all databases, so only one
        /// build runs at a time. It returns the zip name, "-1", or "UpdateDBClose".
        /// </summary>
        public string UpdateRalmevelDatabases(string DbName, string EditionName)
        {
            if (!IsPlainFileName(DbName))
            {
                return "-1";
            }

            lock (LockObj)
            {
                

                string UpdateRalmevelTimer = "";
                double shijiancha = 100.00;
                string sqlDbDateTimer = " select typevalues from belrator_sysdata where typename='UpdateDBTimer'  ";
                DataTable DTDbDateTimer = SQLDBManger.getDbHelper(DbName).Query(sqlDbDateTimer).Tables[0];
                if (DTDbDateTimer.Rows.Count > 0)
                {
                    try
                    {
                        UpdateRalmevelTimer = DTDbDateTimer.Rows[0][0].ToString();
                    }
                    catch
                    {                      

                    }
                }
                // The current time is formatted to seconds and parsed back, so the difference
                // ignores fractions of a second.
                string ServerDateTimer = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // An empty or missing UpdateDBTimer leaves the difference at 100, so the package
                // is rebuilt. A value Convert.ToDateTime cannot parse throws out of the method.
                if (UpdateRalmevelTimer.Length > 0)
                {
                    shijiancha = (Convert.ToDateTime(ServerDateTimer) - Convert.ToDateTime(UpdateRalmevelTimer)).TotalMinutes;
                }

                // If UpdateDBTimer is less than a minute old, or lies in the future, the existing
                // zip name is returned without a rebuild.
                if (shijiancha < 1)
                {

                    return DbName + ".zip";
                }

                bool iSOKBool = false;
                string strReturn = "-1";

                int DBcount = -1;
                int DBLength = 11;
                bool[] DBBoolValue = new bool[DBLength];
                for (int i = 1; i < 11; i++)
                {
                    DBBoolValue[i] = true;
                }

                string sql = "select typevalues from belrator_sysdata where typename='IfNewDataUpdate'";
                DataTable dt = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];

                if (dt.Rows.Count > 0)
                {
                    // When IfNewDataUpdate is "否", UpdateDBTimer is cleared and no package is
                    // built.
                    if (dt.Rows[0][0].ToString() == "否")
                    {

                        string sqlDbDateTimer1 = "  update   belrator_sysdata set typevalues=''      where typename='UpdateDBTimer'  ";
                        int aa1 = SQLDBManger.getDbHelper(DbName).ExecuteSql(sqlDbDateTimer1);
                        return "UpdateDBClose";
                    }
                }

                string SqliteFileData = System.Configuration.ConfigurationManager.AppSettings["SqliteFileData"];

                string pathpath = SqliteFileData.Substring(12, SqliteFileData.Length - 12);

                string FnameDrandom = FnameRandom();

                string FnameTname = DbName + FnameDrandom + ".db";
                string PhyDest = SqliteFileData + FnameTname;
                string PhyDest2 = pathpath + FnameTname;
                DbTable.CreateSqliteDb(PhyDest2);



                BasePhoneInterface PhoneInterface1 = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
                // Price types and basic data are filled by the edition before the public tables
                // are copied. An unresolved edition name gives null here, and this call throws.
                PhoneInterface1.Belrator_PriceType_BasicInfoData_FillSqlite(DbName, PhyDest, "2", EditionName);

                if (!DbTable.SQLServerReadToSQLite_Public(EditionName, DbName, "Public", PhyDest, readataVirual()))
                {
                    return strReturn;
                }



                // DbDateTimer is written twice. The first write uses the database server's clock,
                // before the files are replaced. The second uses this machine's clock, after the
                // zip is written.
                sqlDbDateTimer = "UPDATE Belrator_Sysdata SET typevalues =Convert(varchar(100), getdate(), 120)  WHERE TypeName='DbDateTimer'";
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sqlDbDateTimer);
                string err = string.Empty;
                try
                {

                    System.IO.File.Delete(pathpath + DbName + ".db");
                    System.IO.File.Delete(pathpath + DbName + ".zip");
                    FileInfo df = new FileInfo(pathpath + FnameTname);
                    df.MoveTo(Path.Combine(new string[] { pathpath + DbName + ".db" }));
                    ZipFile(pathpath + DbName + ".db", pathpath + DbName + ".zip", out err);

                    SQLDBManger.getDbHelper(DbName).ExecuteSql("  update   belrator_sysdata set typevalues='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'      where typename='DbDateTimer'  ");
                    return DbName + ".zip";





                }
                catch (System.Exception)
                {
                    
                    DirectoryInfo di = new DirectoryInfo(pathpath);
                    // Fallback path: files in the folder created more than a day ago are deleted.
                    // Files that cannot be deleted are skipped.
                    foreach (FileInfo fi in di.GetFiles())
                    {

                        TimeSpan sp1 = new TimeSpan(DateTime.Now.Ticks);
                        TimeSpan sp2 = sp1.Subtract(new TimeSpan(fi.CreationTime.Ticks));
                        if (sp2.TotalDays > 1)
                        {
                            try
                            {
                                fi.Delete();
                            }
                            catch
                            {

                            }
                        }
                    }
                    try
                    {
                        // The tool is looked up in bin beside the part of the path before the
                        // first "DB". For example, "D:\site\DB\" gives "D:\site\bin\deleteDB.exe".
                        // A path without "DB" makes Substring throw, which lands in the empty
                        // catch.
                        string pathp = pathpath.Substring(0, pathpath.IndexOf("DB")) + @"bin\deleteDB.exe";
                        // Process.Start returns once the tool has started, so the move and zip
                        // below may run before it finishes.
                        System.Diagnostics.Process.Start(pathp, pathpath + DbName + ".zip");

                        FileInfo df = new FileInfo(pathpath + FnameTname);
                        df.MoveTo(Path.Combine(new string[] { pathpath + DbName + ".db" }));
                        ZipFile(pathpath + DbName + ".db", pathpath + DbName + ".zip", out err);

                        SQLDBManger.getDbHelper(DbName).ExecuteSql("  update   belrator_sysdata set typevalues='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'      where typename='DbDateTimer'  ");
                        return DbName + ".zip";

                    }
                    catch
                    {

                    }
                    return FnameTname.Substring(0, FnameTname.Length - 2) + "zip";

                }


            }

        }



        /// <summary>
        /// Same lookup as UpdateRalmevelCYDatabase, but here DbName comes last, so the arguments
        /// are reordered when passed on.
        /// </summary>
        public object GetRalmevelCYDatabase(string EditionName, string xiwamaxtime, string xiwamaxnumber, string Table, string DbName)
        {
            UpdateRalmevelCYDatabase updatewltCY = new UpdateRalmevelCYDatabase();
            return updatewltCY.GetRalmevelCYDatabase(EditionName, DbName, xiwamaxtime, xiwamaxnumber, Table);

        }

        /// <summary>
        /// 下载Belrator_PtypeImage商品图像
        /// </summary>
        /// <param name="dbname">数据库名称</param>
        /// <param name="ptypeid">商品ID</param>
        /// <returns></returns>
        public System.Data.DataTable GetPTypeImage(string dbname, string EditionName,   string ptypeid,string nubcount)
        {
            string wheretj = "";
            // A nubcount of "0" returns every image of the product. Any other value selects only
            // that NubCount.
            if (nubcount == "0")
            { }
            else
            {               
               wheretj = " and nubcount='" + SqlEscape(nubcount) + "' ";          
                
            }
            string strSql = "  select PtypeID_,NubCount,XiwamaxTime,Image from Belrator_PtypeImage where ptypeid_='" + SqlEscape(ptypeid) + "'  " + wheretj;
            System.Data.DataTable dt = new System.Data.DataTable();


            return DBUtility.DBManager.SQLDBManger.getDbHelper(dbname).Query(strSql).Tables[0];



        }

        /// <summary>
        /// Doubles single quotes so the value stays inside a T-SQL '…' literal. Null passes through
        /// and concatenates as empty text.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static bool IsPlainFileName(string name)
        {
            return name != null
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "."
                && name != "..";
        }

        /// <summary>
        /// Returns the application's folder name when it differs, ignoring case, from the site
        /// root's last folder. It returns "" when the application is the site root. For example,
        /// "C:\web\shop" against "C:\web" gives "shop". It needs HttpContext.Current, so it only
        /// works during a request.
        /// </summary>
        private string readataVirual()
        {
            string Path1 = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');
            string Path2 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');
            //网站逻辑路径
            int PathCount1 = Path1.LastIndexOf("\\");
            //网站物理首位路径
            int Path2Count = Path2.LastIndexOf("\\");
            //虚拟路径，页面文件所在的地方。

            string Path1last = Path1.Substring(PathCount1 + 1);
            string Path2last = Path2.Substring(Path2Count + 1);

            if (Path1last.ToUpper().Trim() != Path2last.ToUpper().Trim())
            {
                return Path1last;
            }
            else
            {
                return "";
            }

        }

      
        /// <summary>
        /// Writes a single entry named after the file, at the highest compression level.
        /// File.Create replaces any existing zip. Failures come back as false with err set and are
        /// never thrown.
        /// </summary>
        public bool ZipFile(string FilePath, string zipFilePath, out string err)
        {
            err = "";
            // Only an empty path is caught here. A null path reaches the try block and ends up in
            // err.
            if (FilePath == string.Empty)
            {
                err = "要压缩的文件不能为空！";
                return false;
            }

            try
            {
                using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFilePath)))
                {
                    s.SetLevel(9);
                    byte[] buffer = new byte[4096];
                    ZipEntry entry = new ZipEntry(Path.GetFileName(FilePath));
                    entry.DateTime = System.DateTime.Now;
                    s.PutNextEntry(entry);
                    using (FileStream fs = File.OpenRead(FilePath))
                    {
                        int sourceBytes;
                        // The final Read returns 0 and writes nothing, which ends the loop.
                        do
                        {
                            sourceBytes = fs.Read(buffer, 0, buffer.Length);
                            s.Write(buffer, 0, sourceBytes);
                        } while (sourceBytes > 0);
                    }
                    s.Finish();
                    s.Close();
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }
            return true;
        }


    }

}
