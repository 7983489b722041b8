/*
 * Exposes mobile-client endpoints on a partial ASMX web service for photo uploads, notice,
 * promotion and recommended-item lists, bill approval, map sign-in tracking, price tracking,
 * serial numbers, member cards and batch lookups. Every method takes one JSON string,
 * BelratorValue, deserializes it with Newtonsoft.Json into a request object, and hands its
 * EditionName, DbName and other fields to a business or data class. The result is usually
 * serialized back to JSON, but some methods return bare text such as "SUC", "true" or "error".
 * Many endpoints first compare a trimmed CodeWord field with a fixed literal and stop early on
 * mismatch. The only shared code is two private static helpers: IsInsideFolder guards upload paths
 * and EscapeSqlLiteral quotes values placed into SQL filter fragments.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.IO;
using Model;
using BLL.Interface;
using static Model.JsonClass;
using Newtonsoft.Json;
using System.Drawing;
using Model.Other;
using BLL.Other;
using System.Data;
using DBUtility;



namespace EVTAVIA
{
    public partial class AndroidWebSevice : System.Web.Services.WebService
    {

        #region 获取图片
        /// <summary>
        /// 获取图片
        /// </summary>
        [WebMethod(Description = "获取图片")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetImages(string BelratorValue)
        {
            // The request carries the edition, database and product identifier that select which
            // stored images are returned; unlike most endpoints here, no code word is compared
            // before the lookup.
            GetImagesRootObject gio = JsonConvert.DeserializeObject(BelratorValue, typeof(GetImagesRootObject)) as GetImagesRootObject;
            UpdateRalmevelDatabase uwb = new UpdateRalmevelDatabase();
            // Whatever UpdateRalmevelDatabase.images returns is serialized as-is, so the response
            // shape is defined by that method.
            return JsonConvert.SerializeObject(uwb.images(gio.EditionName, gio.DbName,gio.PtypeID_));
        }
        #endregion
        #region 上传图片
        /// <summary>
        /// 上传图片
        /// </summary>
        [WebMethod(Description = "上传图片")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpMoreImage(string BelratorValue)
        {
            // Every exit from this method returns a JSON array holding one ReturnValue whose
            // ReturnValues is "SUC" or "FAI".
            List<ReturnValue> returnList = new List<ReturnValue>();
            // Starts as "FAI" so every early return and catch block reports failure without
            // setting it again.
            string sueue = "FAI";
            try
            {
                // c holds the header insert result and t the list insert result; both must end
                // nonzero for success.
                int c = 0;
                int t = 0;
                string BillID = string.Empty;
                UploadImage ui = new UploadImage();
                UploadImageData UID = new UploadImageData();
                UploadImage_list uil = new UploadImage_list();
                // The request has a header object (Upbillindex) describing the bill and a list
                // (UPbillList) with one entry per photo row.
                UploadImageRootObject uir = JsonConvert.DeserializeObject(BelratorValue, typeof(UploadImageRootObject)) as UploadImageRootObject;
                // Header failures in this block are swallowed by the empty catch below, leaving c
                // at 0, so the photo loop still runs but the final result becomes "FAI".
                try
                {
                    BillID = uir.Upbillindex.BillID;
                    ui.BillID = BillID;
                    // Earlier header rows for the same BillID are removed first, so uploading the
                    // same bill again replaces its data instead of adding a second copy; if the
                    // delete fails, the method stops with "FAI" before writing anything.
                    if (UID.UploadImageExists(uir.EditionName, uir.DbName, BillID))
                    {
                        if (!UID.UploadImageDelete(uir.EditionName, uir.DbName, BillID))
                        {
                            returnList.Add(new ReturnValue() { ReturnValues = sueue });
                            return JsonConvert.SerializeObject(returnList);
                        }
                    }
                    // The same replace-on-reupload step is applied to the photo list rows of this
                    // BillID.
                    if (UID.UpLoadImagelistExists(uir.EditionName, uir.DbName, BillID))
                    {
                        if (!UID.UpLoadImagelistDelete(uir.EditionName, uir.DbName, BillID))
                        {
                            returnList.Add(new ReturnValue() { ReturnValues = sueue });
                            return JsonConvert.SerializeObject(returnList);
                        }
                    }

                    ui.BillID = BillID;
                    ui.BtypeID = uir.Upbillindex.BTypeID_;
                    // The bill date is the server's current time in "yyyy-MM-dd HH:mm:ss" form,
                    // not a time sent by the client.
                    ui.BillDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    ui.ETypeID = uir.Upbillindex.ETypeID_;
                    ui.DeviceID = uir.Upbillindex.DeviceID;
                    ui.GPS = uir.Upbillindex.GPS;
                    ui.Comment = uir.Upbillindex.Comment;
                    ui.Address = uir.Upbillindex.Address;
                    // c receives the add result; a nonzero value counts as a successful header
                    // write in the final check.
                    c = UID.UploadImageAdd(uir.EditionName, uir.DbName, ui);
                }
                catch
                {
                }

                try
                {
                    string savepath = string.Empty;
                    DataTable DTImg = new DataTable();
                    // The photo list is turned into a DataTable; the loop reads the columns ImgIn,
                    // ImageTypeid, Times and Detailrowid, and a missing column makes the indexer
                    // throw, which the outer catch reports as "FAI".
                    DTImg = UID.ToDataTable(uir.UPbillList);

                    int RowsCount = DTImg.Rows.Count;
                    for (int i = 0; i < RowsCount; i++)
                    {
                        // savepath is reset for each row, so a row without image data is still
                        // recorded, with an empty image path.
                        savepath = string.Empty;
                        // Only rows whose ImgIn text is non-empty are decoded and saved to disk.
                        if (DTImg.Rows[i]["ImgIn"].ToString().Length > 0)
                        {
                            try
                            {
                                // Invalid Base64 makes Convert.FromBase64String throw and invalid
                                // image bytes make Image.FromStream throw; both are caught below
                                // and end the request with "FAI".
                                byte[] pic = Convert.FromBase64String(DTImg.Rows[i]["ImgIn"].ToString());
                                MemoryStream ms = new MemoryStream(pic);
                                Bitmap bmp = (Bitmap)System.Drawing.Image.FromStream(ms);
                                string TypeName = "";
                                // The image type id selects a subfolder name; the name is used
                                // only when exactly one type row matches, otherwise TypeName stays
                                // empty and files go straight under UserData.
                                DataTable dtTypeID = UID.GetImageTypeById(uir.EditionName, uir.DbName, DTImg.Rows[i]["ImageTypeid"].ToString());
                                if (dtTypeID.Rows.Count == 1)
                                {
                                    TypeName = dtTypeID.Rows[0]["Typename"].ToString();
                                }
                                // filePath is the folder to create; imageUrl, built next, is the
                                // absolute file to write, and savepath is the relative path stored
                                // in the database.
                                string filePath = HttpRuntime.AppDomainAppPath + "UserData\\" + TypeName + "";
                                // Colons and spaces are removed from the row's time text to form
                                // part of the file name, for example "08:09:10" becomes "080910".
                                string ims = DTImg.Rows[i]["Times"].ToString().Replace(":", "").Replace(" ", "");
                                // The file name is the bill's BtypeName with "*" and "/" removed,
                                // followed by the cleaned time and ".jpg"; for example BtypeName
                                // "A/B*" with time "08:09:10" gives "AB080910.jpg".
                                string imageUrl = HttpRuntime.AppDomainAppPath + "UserData//" + TypeName + "" + "//" + uir.Upbillindex.BtypeName.ToString().Replace("*", "").Replace("/", "") + ims + ".jpg";
                                string userDataRoot = HttpRuntime.AppDomainAppPath + "UserData\\";
                                // Both the folder and the final file must resolve inside UserData
                                // before anything is created or written; if either falls outside,
                                // the whole request stops with "FAI".
                                if (!IsInsideFolder(filePath, userDataRoot) || !IsInsideFolder(imageUrl, userDataRoot))
                                {
                                    returnList.Add(new ReturnValue() { ReturnValues = sueue });
                                    return JsonConvert.SerializeObject(returnList);
                                }
                                // The type subfolder is created on demand the first time a photo
                                // of that type arrives.
                                if (!System.IO.Directory.Exists(filePath))
                                {
                                    System.IO.Directory.CreateDirectory(filePath);
                                }
                                // The stored path uses forward slashes and is relative to the
                                // application root, matching the file written on the next line.
                                savepath = "UserData/" + TypeName + "" + "/" + uir.Upbillindex.BtypeName.ToString().Replace("*", "").Replace("/", "") + ims + ".jpg";
                                bmp.Save(imageUrl, System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                            catch (Exception ex)
                            {
                                // One failed photo ends the whole request; rows already written
                                // before it stay in the database.
                                returnList.Add(new ReturnValue() { ReturnValues = sueue });
                                return JsonConvert.SerializeObject(returnList);
                            }
                        }

                        // The same uil object is reused for every row, with each field overwritten
                        // before it is added.
                        uil.BillID = BillID;
                        uil.ImgIn = savepath;
                        uil.Detailrowid = DTImg.Rows[i]["Detailrowid"].ToString();
                        uil.ImageTypeid = DTImg.Rows[i]["ImageTypeid"].ToString();
                        uil.Times = DTImg.Rows[i]["Times"].ToString();
                        // Every list row takes its Comment from the header's Obligate1 value, not
                        // from the photo row itself.
                        uil.Comment = uir.Upbillindex.Obligate1;
                        // t is overwritten on each pass, so after the loop it reflects only the
                        // last row's add; with an empty photo list it stays 0 and the result is
                        // "FAI".
                        t = UID.UploadImagelistAdd(uir.EditionName, uir.DbName, uil);

                    }
                }
                catch
                {
                    returnList.Add(new ReturnValue() { ReturnValues = sueue });
                    return JsonConvert.SerializeObject(returnList);
                }
                // Success needs both a nonzero header insert and a nonzero final list insert.
                if (c != 0 && t != 0)
                {
                    sueue = "SUC";
                }
                else
                {
                    sueue = "FAI";
                }
                returnList.Add(new ReturnValue() { ReturnValues = sueue });
                return JsonConvert.SerializeObject(returnList);
            }
            catch (Exception ex)
            {
                returnList.Add(new ReturnValue() { ReturnValues = sueue });
                return JsonConvert.SerializeObject(returnList);
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            // Both paths go through Path.GetFullPath, which resolves relative segments such as
            // "..", and then get exactly one trailing separator so the prefix test matches whole
            // folder names only; for example with root "C:\app\UserData\" the path
            // "C:\app\UserDataX\a.jpg" becomes "C:\app\UserDataX\a.jpg\", which does not start
            // with the root.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The comparison ignores case, in line with Windows file names; a path equal to the
            // root folder itself also counts as inside.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        #region 通知公告
        /// <summary>
        /// 通知公告
        /// </summary>
        [WebMethod(Description = "通知公告")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetComNotice(string BelratorValue)
        {
            // Notices, promotions and recommended items all use the same request type,
            // GetComNoticeRootObject.
            GetComNoticeRootObject gio = JsonConvert.DeserializeObject(BelratorValue, typeof(GetComNoticeRootObject)) as GetComNoticeRootObject;
            UploadImageData uwb = new UploadImageData();
            // The code word is trimmed and then compared case-sensitively; on mismatch the JSON
            // string "error", quotes included, is returned instead of a list.
            if (gio.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            // An empty string is passed as the filter argument of ManageNoticeGetList.
            return JsonConvert.SerializeObject(uwb.ManageNoticeGetList(gio.EditionName, gio.DbName, ""));
        }
        #endregion
        #region  促销品+推荐品管理
        /// <summary>
        /// 促销品管理
        /// </summary>
        [WebMethod(Description = "促销品管理")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetComPromotion(string BelratorValue)
        {
            GetComNoticeRootObject gio = JsonConvert.DeserializeObject(BelratorValue, typeof(GetComNoticeRootObject)) as GetComNoticeRootObject;
            UploadImageData uwb = new UploadImageData();
            if (gio.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            // Same flow as GetComNotice, but the list comes from ManagePromotionGetList.
            return JsonConvert.SerializeObject(uwb.ManagePromotionGetList(gio.EditionName, gio.DbName, ""));
        }


        /// <summary>
        /// 推荐品管理
        /// </summary>
        [WebMethod(Description = "推荐品管理")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetRecommended(string BelratorValue)
        {
            GetComNoticeRootObject gio = JsonConvert.DeserializeObject(BelratorValue, typeof(GetComNoticeRootObject)) as GetComNoticeRootObject;
            UploadImageData uwb = new UploadImageData();
            if (gio.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            // Same flow as GetComNotice, but the list comes from ManageRecommendedGetList.
            return JsonConvert.SerializeObject(uwb.ManageRecommendedGetList(gio.EditionName, gio.DbName, ""));
        }
        #endregion

        #region  帐套唯一性
        /// <summary>
        /// 帐套唯一性
        /// </summary>
        [WebMethod(Description = "帐套唯一性")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string ZtUnique(string BelratorValue)
        {
            ZtUniqueRootObject ztc = JsonConvert.DeserializeObject(BelratorValue, typeof(ZtUniqueRootObject)) as ZtUniqueRootObject;
            UploadImageData uwb = new UploadImageData();
            if (ztc.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            // Only the edition and database names are passed to the uniqueness check; its result
            // is serialized unchanged.
            return JsonConvert.SerializeObject(uwb.ZtUnique(ztc.EditionName, ztc.DbName));
        }
        #endregion
        #region 查询未审核单据
        /// <summary>
        /// 查询未审核单据
        /// </summary>
        [WebMethod(Description = "查询未审核单据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetApproved(string BelratorValue)
        {

            GetApprovedRootObject gar = JsonConvert.DeserializeObject(BelratorValue, typeof(GetApprovedRootObject)) as GetApprovedRootObject;
            UploadImageData uid = new UploadImageData();
            bool IfAudit = true;
            // The starting value true is always replaced by GetIfAudit, which is looked up for the
            // requesting employee in the given edition and database.
            IfAudit = uid.GetIfAudit(gar.EditionName, gar.DbName, gar.ETypeID_);
            if (IfAudit)
            {
                // When GetIfAudit returns true, the client's own IfAudit value goes to
                // IsNoApproved; otherwise the same arguments go to IsApproved.
                string IfAudits = gar.IfAudit;
                GetApproved ga = new GetApproved();
                // Arguments pass through in the order DbName, STypeID_, EditionName, ETypeID_,
                // then date range, bill code, bill type, comment and audit flag; keep this order
                // when changing either side.
                return JsonConvert.SerializeObject(ga.IsNoApproved(gar.DbName, gar.STypeID_, gar.EditionName, gar.ETypeID_, gar.BeginDate, gar.EndDate, gar.BillCode, gar.BillTypeID, gar.Comment, IfAudits));
            }

            GetApproved gaa = new GetApproved();
            return JsonConvert.SerializeObject(gaa.IsApproved(gar.DbName, gar.STypeID_, gar.EditionName, gar.ETypeID_, gar.BeginDate, gar.EndDate, gar.BillCode, gar.BillTypeID, gar.Comment, gar.IfAudit));
        }

        #endregion
        #region 查询已审核单据
        /// <summary>
        /// 查询已审核单据
        /// </summary>
        [WebMethod(Description = "查询已审核单据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetNoApproved(string BelratorValue)
        {
            GetApprovedRootObject gar = JsonConvert.DeserializeObject(BelratorValue, typeof(GetApprovedRootObject)) as GetApprovedRootObject;
            GetApproved ga = new GetApproved();
            // Unlike GetApproved, this endpoint always calls IsNoApproved and does no GetIfAudit
            // lookup first.
            return JsonConvert.SerializeObject(ga.IsNoApproved(gar.DbName, gar.STypeID_, gar.EditionName, gar.ETypeID_, gar.BeginDate, gar.EndDate, gar.BillCode, gar.BillTypeID, gar.Comment, gar.IfAudit));
        }

        #endregion
        #region   查询审核原因
        /// <summary>
        /// 查询审核原因
        /// </summary>
        [WebMethod(Description = "查询审核原因")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetAndits(string BelratorValue)
        {
            GetAnditsRootObject gar = JsonConvert.DeserializeObject(BelratorValue, typeof(GetAnditsRootObject)) as GetAnditsRootObject;
            GetApproved ga = new GetApproved();
            // The bill is identified by BillNumberId together with BillIndexType.
            return JsonConvert.SerializeObject(ga.IsAndits(gar.DbName, gar.STypeID_, gar.EditionName, gar.ETypeID_, gar.BillNumberId, gar.BillIndexType));
        }

        #endregion
        #region 审核单据
        /// <summary>
        /// 审核单据
        /// </summary>
        [WebMethod(Description = "审核单据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetReview(string BelratorValue)
        {
            GetReviewRootObject gar = JsonConvert.DeserializeObject(BelratorValue, typeof(GetReviewRootObject)) as GetReviewRootObject;
            GetApproved ga = new GetApproved();
            // AudStat and AudExplain carry the review status and its explanation;
            // strReturnBillCode is passed through to IsReview unchanged.
            bool IsReview = ga.IsReview(gar.DbName, gar.STypeID_, gar.EditionName, gar.ETypeID_, gar.NBillID, gar.AudStat, gar.AudExplain, gar.BillIndexType, gar.strReturnBillCode);

            // The result is the bare text "SUC" or "FAI", not a JSON-serialized value as in most
            // other endpoints.
            return IsReview ? "SUC" : "FAI";
        }

        #endregion
        #region 反审核单据
        /// <summary>
        /// 反审核单据
        /// </summary>
        [WebMethod(Description = "反审核单据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetAudit(string BelratorValue)
        {
            GetAnditsRootObject gar = JsonConvert.DeserializeObject(BelratorValue, typeof(GetAnditsRootObject)) as GetAnditsRootObject;
            GetApproved ga = new GetApproved();
            // Reuses the GetAnditsRootObject request shape; like GetReview it answers with bare
            // "SUC" or "FAI".
            bool IsReview = ga.IsAudit(gar.DbName, gar.STypeID_, gar.EditionName, gar.ETypeID_, gar.BillNumberId, gar.BillIndexType);

            return IsReview ? "SUC" : "FAI";
        }

        #endregion
        #region 判断此单据是否已审核
        /// <summary>
        /// 判断此单据是否已审核
        /// </summary>
        [WebMethod(Description = "判断此单据是否已审核")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSplit(string BelratorValue)
        {
            GetAnditsRootObject gar = JsonConvert.DeserializeObject(BelratorValue, typeof(GetAnditsRootObject)) as GetAnditsRootObject;
            GetApproved ga = new GetApproved();
            // The last argument of IsSplit is always passed as an empty string here.
            return JsonConvert.SerializeObject(ga.IsSplit(gar.DbName, gar.STypeID_, gar.EditionName, gar.ETypeID_, gar.BillNumberId, gar.BillIndexType, ""));
        }

        #endregion
        #region 此单据审核时间及审核人
        /// <summary>
        /// 此单据审核时间及审核人
        /// </summary>
        [WebMethod(Description = "此单据审核时间及审核人")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillDateorPerson(string BelratorValue)
        {
            GetBillDateorPersonRootObject gar = JsonConvert.DeserializeObject(BelratorValue, typeof(GetBillDateorPersonRootObject)) as GetBillDateorPersonRootObject;
            GetApproved ga = new GetApproved();
            // The bill is looked up by BillTypeID and NBillID for the given employee; the result
            // is serialized unchanged.
            return JsonConvert.SerializeObject(ga.GetData(gar.DbName, gar.STypeID_, gar.EditionName, gar.BillTypeID, gar.ETypeID_, gar.NBillID));
        }

        #endregion

        #region  免签收的签到拜访信息

        /// <summary>
        /// 百度地图签到
        /// </summary>
        [WebMethod(Description = "百度地图签到")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string BaiduSign(string BelratorValue)
        {

            // Records one sign-in or sign-out event, then updates the employee's per-day sign
            // count; it returns "true" only when both writes succeed.
            BaiduSignRootObject br = JsonConvert.DeserializeObject(BelratorValue, typeof(BaiduSignRootObject)) as BaiduSignRootObject;
            bool flag = false;
            bool countflag = false;
            string returnresult = "false";
            Model.Belrator_Signing ws = new Model.Belrator_Signing();
            global::BLL.Interface.Belrator_Signing wss = new global::BLL.Interface.Belrator_Signing();
            Belrator_SignCount wsc = new Belrator_SignCount();
            // EditionName is replaced with a fixed value before any use, so every data call below
            // ignores the edition sent by the client.
            br.EditionName = "HHIIOrTop101";


            string StateName = string.Empty;
            // Mismatch returns the JSON string "error", while the normal result at the end is bare
            // "true" or "false".
            if (br.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            try
            {
                ws.EmployeeID = br.LoginID;
                ws.EmployeeName = br.LoginName;
                ws.DepartmentID = br.DepartmentID;
                ws.DepartmentName = br.DepartmentName;
                //签到类型，1：自动签到更新数据 2：手动签到
                if (br.OnLinetype == "1")//自动签到
                {
                    // Automatic sign-ins keep the device-reported time; manual ones use the server
                    // clock.
                    ws.Time = br.Datetime;
                }
                else//手动签到
                {
                    ws.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                ws.longitude = br.Longitude;
                ws.latitude = br.Latitude;
                ws.Address = br.Address;
                //1:网络定位结果
                //2:卫星定位结果
                //4:离线定位结果
                ws.Accuracy = br.Accuracy;
                ws.obligate = br.IMEI;
                ws.obligate1 = br.Phonenub;
                ws.QianType = br.QianType;        //签退方式，1：当前页面签退
                ws.obligate2 = br.Obligate;//Obligate 标记确定是签到 还是签退，0是签到 1签退        
                ws.obligate3 = br.Obligate1;//Obligate1 标记记录签退当前界面签退还是自动签退 1：当前界面签退  2：应用启动时自动签退      
                ws.Comment = br.Comment;//备注 用于记录删除的签到是由用户从app删除还是批量删除的 区分对待
                ws.BtypeId = br.BTypeID_;
                ws.Lodeid = br.LodeID;
                ws.OnLinetype = br.OnLinetype;//记录自动/手动
                //计算里程  状态为 签到状态
                if (!wss.TodayExists(br.EditionName, br.DbName, ws))
                {
                    ws.Mileage = "0";
                    ws.DayMileage = "0";
                }
                else
                {
                    string[] lcslist = wss.GetDstance(br.EditionName, br.DbName, ws);
                    // GetDstance returns an array where index 0 is the mileage and index 1 the
                    // day's mileage.
                    ws.Mileage = lcslist[0].ToString();
                    ws.DayMileage = lcslist[1].ToString();
                }
                // State "0" adds a full signing record; State "1" instead goes through
                // AddBtypeSign. For any other State, flag stays false and the method answers
                // "false".
                if (br.State == "0")
                {
                    //计算滞留时间
                    if (ws.QianType == "0")//滞留时间为0 
                    {
                        // With QianType "0" the stay time is "0"; with "1" it comes from
                        // GetLoadTime only when a record with an end time exists today. Any other
                        // QianType leaves LoadTime unset.
                        ws.LoadTime = "0";
                    }
                    else if (ws.QianType == "1")
                    {
                        if (!wss.TodayendtimeExists(br.EditionName, br.DbName, ws))//没有结束时间的记录
                        {
                            ws.LoadTime = "0";
                        }
                        else
                        {
                            ws.LoadTime = wss.GetLoadTime(br.EditionName, br.DbName, ws);
                        }
                    }
                    // The add counts as successful only when it reports more than zero affected
                    // rows.
                    flag = (wss.BelratorSigningAdd(br.EditionName, br.DbName, ws) > 0 ? true : false);
                }

                if (br.State == "1")
                {
                    if (ws.QianType == "0")
                    {
                        ws.BetweenTime = "0";
                    }
                    else if (ws.QianType == "1")
                    {
                        // The time between events is computed only when a record for today exists;
                        // otherwise it is "0".
                        if (!wss.TodayExists(br.EditionName, br.DbName, ws))
                        {
                            ws.BetweenTime = "0";
                        }
                        else
                        {
                            ws.BetweenTime = wss.GetBetweenTime(br.EditionName, br.DbName, ws);
                        }
                    }
                    // The customer-visit entry is written from LoginID, BTypeID_, the computed
                    // BetweenTime and the address; its boolean result becomes flag.
                    flag = wss.AddBtypeSign(br.EditionName, br.DbName, br.LoginID, br.BTypeID_, ws.BetweenTime, br.Address);
                }

                #region 更新签到次数
                wsc.EmployeeID = br.LoginID;
                wsc.EmployeeName = br.LoginName;
                wsc.DepartmentID = br.DepartmentID;
                wsc.DepartmentName = br.DepartmentName;
                // Counts are kept per employee per calendar day, using the server date in
                // "yyyy-MM-dd" form as the key.
                wsc.Time = DateTime.Now.ToString("yyyy-MM-dd");
                if (!wss.BelratorSignCountExists(br.EditionName, br.DbName, wsc))
                {
                    // The first event of the day creates the count row with obligate set to "1".
                    wsc.obligate = "1";
                    countflag = (wss.Belrator_SignCountAdd(br.EditionName, br.DbName, wsc) > 0 ? true : false);
                }
                else
                {
                    if (br.State != "1")//退出不更新签到次数
                    {
                        // The next count is the current maximum of the obligate column plus one;
                        // for example a stored maximum of 3 writes "4".
                        int currendMaxID = (wss.GetMaxId(br.EditionName, br.DbName, wsc.EmployeeID, wsc.Time, "obligate") + 1);
                        string recordes = currendMaxID.ToString();
                        countflag = wss.BelratorSignCountUpdate(br.EditionName, br.DbName, wsc.EmployeeID, wsc.Time, recordes);
                    }
                    else
                    {
                        // A sign-out leaves the count unchanged but still counts as a successful
                        // count step.
                        countflag = true;
                    }
                }
                //记录签到次数
                if (countflag && flag)           //签到成功
                {
                    returnresult = "true";
                }
                else
                {
                    returnresult = "false";
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception in the steps above returns the JSON string "error"; writes already
                // made are not undone here.
                return JsonConvert.SerializeObject("error");
            }
            return returnresult;
        }


        /// <summary>
        /// 获取百度地图签到
        /// </summary>
        [WebMethod(Description = "获取百度地图签到")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBaiduSign(string BelratorValue)
        {
            // Builds a SQL condition text for a time range and an optional employee, and lets
            // BelratorSigningGetList run it.
            GetBaiduSignRootObject gb = JsonConvert.DeserializeObject(BelratorValue, typeof(GetBaiduSignRootObject)) as GetBaiduSignRootObject;
            global::BLL.Interface.Belrator_Signing ws = new global::BLL.Interface.Belrator_Signing();
            string StateSQl = string.Empty;
            if (gb.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            // The first 19 characters of the time column are compared as text with the bounds;
            // this orders correctly only when both sides use the "yyyy-MM-dd HH:mm:ss" layout,
            // which is exactly 19 characters long.
            StateSQl = " substring(time,1,19)>='" + EscapeSqlLiteral(gb.BeginDate) + "' and substring(time,1,19)<='" + EscapeSqlLiteral(gb.EndDate) + "' ";
            // LoginID must not be null; an empty string leaves out the employee filter and returns
            // every employee's records in the range.
            if (gb.LoginID.Length != 0)
            {
                StateSQl = StateSQl + " and EmployeeID='" + EscapeSqlLiteral(gb.LoginID) + "' ";
            }
            // The condition text goes straight to the list method, so every value placed in it is
            // passed through EscapeSqlLiteral first.
            return JsonConvert.SerializeObject(ws.BelratorSigningGetList(gb.EditionName, gb.DbName, StateSQl));
        }


        /// <summary>
        /// 关于轨迹查询中，自动签到、手动签到、全部
        /// </summary>
        [WebMethod(Description = "关于轨迹查询中，自动签到、手动签到、全部")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBaiduSignBySignType(string BelratorValue)
        {
            // Same filter as GetBaiduSign, with SignType passed separately so the list method can
            // limit results to automatic, manual or all sign-ins.
            GetBaiduSignBySignTypeRootObject gb = JsonConvert.DeserializeObject(BelratorValue, typeof(GetBaiduSignBySignTypeRootObject)) as GetBaiduSignBySignTypeRootObject;
            global::BLL.Interface.Belrator_Signing ws = new global::BLL.Interface.Belrator_Signing();
            string StateSQl = string.Empty;
            if (gb.CodeWord.Trim() != "RalmevelWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            // This fragment starts with "and", unlike the one in GetBaiduSign, because
            // GetListBySignType appends it after a condition of its own.
            StateSQl = "  and  substring(time,1,19)>='" + EscapeSqlLiteral(gb.BeginDate) + "'  and substring(time,1,19)<='" + EscapeSqlLiteral(gb.EndDate) + "' ";
            if (gb.LoginID.Length != 0)
            {
                StateSQl = StateSQl + " and EmployeeID='" + EscapeSqlLiteral(gb.LoginID) + "' ";
            }
            return JsonConvert.SerializeObject(ws.GetListBySignType(gb.EditionName, gb.DbName, StateSQl, gb.SignType));
        }

        /// <summary>
        /// 转义 SQL 字符串中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles every single quote so the value stays inside a single-quoted SQL literal,
            // for example "a'b" becomes "a''b"; null becomes an empty string.
            return (value ?? string.Empty).Replace("'", "''");
        }
        #endregion

        #region  价格跟踪
        /// <summary>
        /// 价格跟踪
        /// </summary>
        [WebMethod(Description = "价格跟踪")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPriceTrackOnLine(string BelratorValue)
        {
            // On code word mismatch this endpoint returns an empty string rather than "error".
            GetPriceTrackOnLineRootObject gb = JsonConvert.DeserializeObject(BelratorValue, typeof(GetPriceTrackOnLineRootObject)) as GetPriceTrackOnLineRootObject;    
            if (gb.CodeWord.Trim() != "RalmevelWord")
            {
                return "";
            }
            GetPriceTrack gpt = new GetPriceTrack();
            // GetPriceTrackOnLine takes DbName before EditionName, the reverse of the
            // UploadImageData calls; CountNub is passed through unchanged.
            return JsonConvert.SerializeObject(gpt.GetPriceTrackOnLine(gb.DbName, gb.EditionName, gb.PTypeID_, gb.BTypeID_, gb.STypeID_, gb.CountNub));
        }


        #endregion

        #region    序列号查询接口
        /// <summary>
        /// 序列号查询接口
        /// </summary>
        [WebMethod(Description = "序列号查询接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSerial(string BelratorValue)
        {

            GetSerialRootObject gsr = JsonConvert.DeserializeObject(BelratorValue, typeof(GetSerialRootObject)) as GetSerialRootObject;
            GetSerialTrack gst = new GetSerialTrack();

            // The serial lookups also pass DbName first, then EditionName, store type, warehouse
            // type and the serial text.
            return JsonConvert.SerializeObject(gst.GetSerial(gsr.DbName, gsr.EditionName, gsr.STypeID_, gsr.KTypeID_, gsr.Serial));
        }

        #endregion
        #region   获取序列号跟踪
        /// <summary>
        /// 获取序列号跟踪
        /// </summary>
        [WebMethod(Description = "获取序列号跟踪")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSerialTrackOnLine(string BelratorValue)
        {
            GetSerialTrackOnLineRootObject gsto = JsonConvert.DeserializeObject(BelratorValue, typeof(GetSerialTrackOnLineRootObject)) as GetSerialTrackOnLineRootObject;
            GetSerialTrack gst = new GetSerialTrack();

            // Tracks a single serial, given as PTypeSerial, within the store type STypeID_.
            return JsonConvert.SerializeObject(gst.GetSerialTrackOnLine(gsto.DbName, gsto.EditionName, gsto.STypeID_, gsto.PTypeSerial));

        }
        #endregion
        #region    序列号库存状况查询接口
        /// <summary>
        /// 序列号库存状况查询接口
        /// </summary>
        [WebMethod(Description = "序列号库存状况查询接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSerialStock(string BelratorValue)
        {

            GetSerialStockRootObject gsr = JsonConvert.DeserializeObject(BelratorValue, typeof(GetSerialStockRootObject)) as GetSerialStockRootObject;
            GetSerialTrack gst = new GetSerialTrack();

            // Stock status is filtered by warehouse type KTypeID_ and product type PTypeID_.
            return JsonConvert.SerializeObject(gst.GetSerialStock(gsr.DbName, gsr.EditionName, gsr.STypeID_, gsr.KTypeID_, gsr.PTypeID_));
        }

        #endregion
        #region  单据（草稿 经营历程）序列号查询接口
        /// <summary>
        /// 单据（草稿 经营历程）序列号查询接口
        /// </summary>
        [WebMethod(Description = "单据（草稿 经营历程）序列号查询接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSerialBill(string BelratorValue)
        {
            GetSerialBillRootObject gsr = JsonConvert.DeserializeObject(BelratorValue, typeof(GetSerialBillRootObject)) as GetSerialBillRootObject;
            GetSerialTrack gst = new GetSerialTrack();

            // IsBusiness and BillType are passed through to GetSerialBill with the bill number and
            // product id.
            return JsonConvert.SerializeObject(gst.GetSerialBill(gsr.DbName, gsr.EditionName, gsr.STypeID_, gsr.BillNumberId, gsr.BillType, gsr.IsBusiness, gsr.PTypeID_));
        }

        #endregion

        #region  自己通知接口
        /// <summary>
        /// app-send-notice
        /// </summary>
        [WebMethod(Description = "app-send-notice")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string AppSendNotice(string BelratorValue)
        {
            AppSendNoticeRootObject asn = JsonConvert.DeserializeObject(BelratorValue, typeof(AppSendNoticeRootObject)) as AppSendNoticeRootObject;
            //数据库连接
            global::DBUtility.DbHelperSQL helper = new global::DBUtility.DbHelperSQL();
            helper.connectionString = global::DBUtility.PubConstant.ConnectionString + "; database=" + asn.DbName;
            string returnresult = "false";
            Belrator_ManageNotice wm = new Belrator_ManageNotice();
            BLL.Interface.Belrator_ManageNoticeBLL wmb = new BLL.Interface.Belrator_ManageNoticeBLL();
            // Mismatch returns bare "error", not JSON-serialized.
            if (asn.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }
            try
            {
                wm.NoticeTitle = asn.NoticeTitle;
                wm.Content = asn.Content;
                wm.Time = asn.Time;
                wm.EmployeeID = asn.LoginID;
                wm.EmployeeName = asn.EmplyeeName;
                wm.ReciveID = asn.ReciveID;
                wm.ReciveName = asn.ReciveName;
                try
                {
                    // Add receives only DbName, not EditionName; any exception from it is
                    // swallowed, so returnresult stays "false".
                    returnresult = (wmb.Add(asn.DbName, wm) > 0 ? "true" : "false");
                }
                catch { }
            }
            catch (Exception ex)
            {
                // Reached only if copying the request fields throws, since errors from Add are
                // caught inside.
                return "error";
            }
            return returnresult;
        }

        #endregion
        #region 会员积分查询
        /// <summary>
        /// 会员积分查询
        /// </summary>
        [WebMethod(Description = "会员积分查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetVipCard(string BelratorValue)
        {
            GetVipCardRootObject gvcr = JsonConvert.DeserializeObject(BelratorValue, typeof(GetVipCardRootObject)) as GetVipCardRootObject;
            // Mismatch returns bare "error", and any exception while building the list does the
            // same.
            if (gvcr.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }
            try
            {
                GetVipCard gv = new GetVipCard();
                // All search fields, from card code, name and phone to date range, card type,
                // state and CountNub, go to GetList unchanged.
                return JsonConvert.SerializeObject(gv.GetList(gvcr.DbName, gvcr.EditionName, gvcr.VipCardCode, gvcr.VipCardName, gvcr.VipCardPhone, gvcr.BeginDate, gvcr.EndDate, gvcr.STypeID_, gvcr.CardType, gvcr.CardZT, gvcr.CountNub));
            }
            catch (Exception ex)
            {
                return "error";
            }
        }
        #endregion
        #region 批次查询
        /// <summary>
        /// 批次查询
        /// </summary>
        [WebMethod(Description = "批次查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetGoodsNumber(string BelratorValue)
        {
            GetGoodsNumberRootObject gvcr = JsonConvert.DeserializeObject(BelratorValue, typeof(GetGoodsNumberRootObject)) as GetGoodsNumberRootObject;
            if (gvcr.CodeWord.Trim() != "RalmevelWord")
            {
                return "error";
            }
            try
            {
                GetGoodsNumber gg = new GetGoodsNumber();
                // Batches are listed for one warehouse type and one product type; exceptions are
                // reported as bare "error".
                return JsonConvert.SerializeObject(gg.GetList(gvcr.DbName, gvcr.EditionName, gvcr.KTypeID_, gvcr.PTypeID_));
            }
            catch (Exception ex)
            {
                return "error";
            }
        }
        #endregion
    }

}
