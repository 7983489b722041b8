using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Web.Mvc;
using System.IO;
using BLL;
using Model;
using DBUtility;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// IPAD configuration screens. Every query goes to the database named by the logged-in DBName.
    /// </summary>
    public class QUALALIXController : BaseController
    {

        #region   一、IPAD配置
        public ViewResult IpadUserSet()
        {

            // Loads the six setting rows. Their HTML is built here and handed to the view as one
            // string.
            DataTable table_config = global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(string.Format(@"SELECT * FROM BELRATOR_SYSDATA WHERE TYPENAME IN ('UserPower','RetailNotPay',
            'QtyPoint','PricePoint','DiscountPoint','TotalPoint')")).Tables[0];

            // TypeName is compared in exact case. A row whose stored name differs only in case
            // gets no markup but still advances num.
            int num = 1;
            StringBuilder html = new StringBuilder();
            foreach (DataRow row in table_config.Rows)
            {
                if (row["TypeName"].ToString() == "UserPower")
                {
                    // "是" means checked; any other value leaves the box unchecked. data-id carries
                    // the TypeName the save posts back as typename.
                    html.Append("<li class=\"list-group-item\"><span class=\"float-xs-right\"><input type=\"checkbox\" name=\"" + HttpUtility.HtmlEncode(row["SysValues"].ToString()) + "\" data-id=\"" + row["TypeName"] + "\"  class=\"lcs_check\" " + (row["TypeValues"].ToString() == "是" ? "checked=\"checked\"" : "") + " autocomplete=\"" + (row["TypeValues"].ToString() == "是" ? "on" : "off") + "\" /></span>" + (num) + "." + HttpUtility.HtmlEncode(row["FullName"].ToString()) + "</li>");
                }
                else if (row["TypeName"].ToString() == "QtyPoint")
                {
                    // The 0–4 range lives in the markup. onkeyup resets out-of-range or
                    // non-numeric input to 0, and onblur calls CompleteInsert with the TypeName.
                    html.Append("<li class=\"list-group-item\"><span class=\"float-xs-right\"><input type=\"number\" min=\"0\" max=\"4\" maxlength=\"1\" onblur=\"CompleteInsert('" + row["TypeName"] + "')\"  onkeyup=\"if(this.value){if(this.value > 4 || this.value < 0 || isNaN(this.value)){this.value=0}}\" class=\"form-control round\" name=\"" + HttpUtility.HtmlEncode(row["SysValues"].ToString()) + "\" value=\"" + HttpUtility.HtmlEncode(row["TypeValues"].ToString()) + "\" id=\"" + row["TypeName"] + "\" data-id=\"" + row["TypeName"] + "\"  /></span>" + (num) + "." + HttpUtility.HtmlEncode(row["FullName"].ToString()) + "</li>");
                }
                else if (row["TypeName"].ToString() == "PricePoint")
                {
                    // Same markup as QtyPoint; change all four numeric rows together.
                    html.Append("<li class=\"list-group-item\"><span class=\"float-xs-right\"><input type=\"number\" min=\"0\" max=\"4\" maxlength=\"1\" onblur=\"CompleteInsert('" + row["TypeName"] + "')\"  onkeyup=\"if(this.value){if(this.value > 4 || this.value < 0 || isNaN(this.value)){this.value=0}}\" class=\"form-control round\" name=\"" + HttpUtility.HtmlEncode(row["SysValues"].ToString()) + "\" value=\"" + HttpUtility.HtmlEncode(row["TypeValues"].ToString()) + "\" id=\"" + row["TypeName"] + "\" data-id=\"" + row["TypeName"] + "\"  /></span>" + (num) + "." + HttpUtility.HtmlEncode(row["FullName"].ToString()) + "</li>");
                }
                else if (row["TypeName"].ToString() == "DiscountPoint")
                {
                    html.Append("<li class=\"list-group-item\"><span class=\"float-xs-right\"><input type=\"number\" min=\"0\" max=\"4\" maxlength=\"1\" onblur=\"CompleteInsert('" + row["TypeName"] + "')\"  onkeyup=\"if(this.value){if(this.value > 4 || this.value < 0 || isNaN(this.value)){this.value=0}}\" class=\"form-control round\" name=\"" + HttpUtility.HtmlEncode(row["SysValues"].ToString()) + "\" value=\"" + HttpUtility.HtmlEncode(row["TypeValues"].ToString()) + "\" id=\"" + row["TypeName"] + "\" data-id=\"" + row["TypeName"] + "\"  /></span>" + (num) + "." + HttpUtility.HtmlEncode(row["FullName"].ToString()) + "</li>");
                }
                else if (row["TypeName"].ToString() == "TotalPoint")
                {
                    html.Append("<li class=\"list-group-item\"><span class=\"float-xs-right\"><input type=\"number\" min=\"0\" max=\"4\" maxlength=\"1\" onblur=\"CompleteInsert('" + row["TypeName"] + "')\"  onkeyup=\"if(this.value){if(this.value > 4 || this.value < 0 || isNaN(this.value)){this.value=0}}\" class=\"form-control round\" name=\"" + HttpUtility.HtmlEncode(row["SysValues"].ToString()) + "\" value=\"" + HttpUtility.HtmlEncode(row["TypeValues"].ToString()) + "\" id=\"" + row["TypeName"] + "\" data-id=\"" + row["TypeName"] + "\"  /></span>" + (num) + "." + HttpUtility.HtmlEncode(row["FullName"].ToString()) + "</li>");
                }
                else if (row["TypeName"].ToString() == "RetailNotPay")
                {
                    // Same checkbox markup as UserPower.
                    html.Append("<li class=\"list-group-item\"><span class=\"float-xs-right\"><input type=\"checkbox\" name=\"" + HttpUtility.HtmlEncode(row["SysValues"].ToString()) + "\" data-id=\"" + row["TypeName"] + "\"  class=\"lcs_check\" " + (row["TypeValues"].ToString() == "是" ? "checked=\"checked\"" : "") + " autocomplete=\"" + (row["TypeValues"].ToString() == "是" ? "on" : "off") + "\" /></span>" + (num) + "." + HttpUtility.HtmlEncode(row["FullName"].ToString()) + "</li>");
                }
                num++;
            }
            // Ordered by SORT, so the list shows the current priority. Each li id is the PRICEKEY
            // that PriceOrder expects back in the new order.
            DataTable table_price = global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query("SELECT NUM,PRICEKEY,PRICENAME,SORT FROM BELRATOR_PRICEPRIORITY ORDER BY SORT").Tables[0];
            StringBuilder LiList = new StringBuilder();
            foreach (DataRow row in table_price.Rows)
            {
                LiList.Append("<li id=\"" + row["PRICEKEY"] + "\"><span style=\"font-size: 18px\">" + row["PRICENAME"].ToString() + "</span></li>");
            }

            string context = "<div class=\"card\"><div class=\"card-header\">" +
            "<h4 id=\"GlobalConfiguration\" class=\"card-title\">系统配置</h4>" +
            "<div class=\"heading-elements\">" +
             "<ul class=\"list-inline mb-0\">" +
             "</ul>" +
             "</div> </div>" +
             "<div class=\"card-body collapse in\" aria-expanded=\"true\">" +
             "<div class=\"card-block\">" +
             "<ul class=\"list-group list-group-flush\">" + html.ToString() + "</ul>" +
             "</div></div></div>" +
             "<div class=\"card\"><div class=\"card-header\">" +
             "<h4 id=\"footer\" class=\"card-title\">价格优先级别</h4>" +
             "<div class=\"heading-elements\"></div>" +
             "</div>" +
             "<div class=\"card-body collapse in\" aria-expanded=\"true\">" +
             "<div class=\"card-block\" style=\"padding-top:10px;padding-bottom:20px\">" +
             "<ul id=\"handle-1\" style=\"list-style: none;  padding-left: 25px;\"  class=\"block__list block__list_words\">" + LiList.ToString() + "</ul>" +
             "</div></div></div>"
             ;
            ViewBag.html = context;
            return View();
        }

        public ActionResult SaveRowAlertUserConfiguration()
        {
            try
            {
                // Quotes are doubled for the SQL literal, and a missing parameter becomes empty.
                // OK means at least one row matched; a typename matching nothing gives ERROR.
                if (global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).ExecuteSql(string.Format("UPDATE BELRATOR_SYSDATA SET TYPEVALUES='{0}',XIWAMAXTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE TYPENAME='{1}'", (Request["typevalues"] ?? "").Replace("'", "''"), (Request["typename"] ?? "").Replace("'", "''"))) > 0)
                {
                    return Content("OK");
                }
                else { return Content("ERROR"); }
            }
            catch (Exception ex)
            {
                // Exception text is returned as the body instead of OK or ERROR.
                return Content(ex.Message);
            }


        }

        public ActionResult UploadImage()
        {
            try
            {
                HttpFileCollection uploadFiles = System.Web.HttpContext.Current.Request.Files;
                // The extension is the text after the last dot. A name without a dot yields the
                // whole name and fails the check. A request with no file throws, and the catch
                // returns the message.
                string lastName = uploadFiles[0].FileName.Substring(uploadFiles[0].FileName.LastIndexOf('.') + 1);
                if (lastName.ToLower() == "jpg" || lastName.ToLower() == "png" || lastName.ToLower() == "jpeg" || lastName.ToLower() == "gif" || lastName.ToLower() == "bmp")
                {
                    //允许格式
                }
                else
                {
                    return Content("NOTIMAGE");//该文件非图片
                }

                string typeName = Request["TypeName"];
                // The stored name is fourteen timestamp digits plus the original extension with
                // its dot, such as fourteen digits then ".png". Two uploads in the same second
                // with the same extension get the same name, and the second save replaces the
                // first file.
                string filePath = DateTime.Now.ToString("yyyyMMddHHmmss") + uploadFiles[0].FileName.Substring(uploadFiles[0].FileName.LastIndexOf("."));
                string physicalPath = "";
                // FZPadLoginImage goes to the login-image folder. Every other type, including a
                // missing one, goes to the commodities folder.
                if (typeName == "FZPadLoginImage")
                {
                    physicalPath = Server.MapPath("~/UserData/GyLoginImages/");
                }
                else
                {
                    physicalPath = Server.MapPath("~/UserData/CommoditiesImages/");
                }
                if (!Directory.Exists(physicalPath))
                {
                    Directory.CreateDirectory(physicalPath);
                }
                uploadFiles[0].SaveAs(physicalPath + filePath);

                // The saved file is read back to get the bytes written to the database.
                FileStream head = new FileStream(physicalPath + filePath, System.IO.FileMode.Open);
                byte[] imgByte = new byte[head.Length];
                BinaryReader br = new BinaryReader(head);
                imgByte = br.ReadBytes(Convert.ToInt32(head.Length));
                head.Dispose();

                // TypeName quotes are doubled. filePath goes in as is; it holds only digits and an
                // extension that passed the check above.
                string safeTypeName = (typeName ?? "").Replace("'", "''");
                string update = "";
                // The login image is stored on its own settings row as TypeImage. For other types,
                // Belrator_Seal is emptied and refilled with this one image.
                if (typeName == "FZPadLoginImage")
                {
                    update = "UPDATE BELRATOR_SYSDATA SET TYPEVALUES='" + filePath + "',XIWAMAXTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',TypeImage=@image WHERE TYPENAME='" + safeTypeName + "'";
                }
                else
                {
                    update = "UPDATE BELRATOR_SYSDATA SET TYPEVALUES='" + filePath + "',XIWAMAXTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE TYPENAME='" + safeTypeName + "';DELETE FROM Belrator_Seal;INSERT INTO Belrator_Seal VALUES (@image);"; 
                }


                // imgByte is passed with SQL that names @image. On success the new file name is
                // returned for the page to use.
                if (global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Write(update, imgByte) > 0)
                {
                    return Content(filePath);
                }
                else
                {
                    return Content("ERROR");
                }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }

        }

        public ActionResult DeleteImage()
        {
            try
            {
                // Clears TYPEVALUES only. The file on disk, TypeImage and Belrator_Seal are left
                // as they are.
                if (global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).ExecuteSql(string.Format("UPDATE BELRATOR_SYSDATA SET TYPEVALUES='',XIWAMAXTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE TYPENAME='{0}'", (Request["typename"] ?? "").Replace("'", "''"))) > 0)
                {
                    return Content("OK");
                }
                else { return Content("ERROR"); }
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 保存价格排序
        /// </summary>
        /// <returns></returns>
        public ActionResult PriceOrder()
        {
            // The body is JSON with a "data" array of PRICEKEYs in the new order.
            // {"data":["A","B"]} sets A to 1 and B to 2.
            try
            {
                //接收json数据
                StreamReader body = new StreamReader(Request.InputStream);
                string json = body.ReadToEnd();
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                StringBuilder sql = new StringBuilder();
                int sort = 1;
                // An empty body or a missing "data" key throws, and the message is returned.
                foreach (var item in jo["data"])
                {
                    // Keys absent from the array keep their old SORT, so two keys can end up
                    // sharing a value.
                    sql.Append("UPDATE BELRATOR_PRICEPRIORITY SET SORT='" + sort + "' WHERE PRICEKEY='" + item.ToString().Replace("'", "''") + "';");
                    sort += 1;
                }
                // All updates go as one batch, and OK is returned whenever the count ExecuteSql
                // reports is above zero.
                if (global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).ExecuteSql(sql.ToString()) > 0)
                {
                    return Content("OK");
                }
                else { return Content("ERROR"); }

            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }



        #endregion
    }
}
