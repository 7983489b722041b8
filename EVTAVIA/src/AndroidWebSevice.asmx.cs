using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Model;
using Newtonsoft.Json;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Text;

namespace EVTAVIA
{
    /// <summary>
    /// AndroidWebSevice 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public partial class AndroidWebSevice : System.Web.Services.WebService
    {

        /// <summary>
        /// Turns characters that carry meaning in SQL text or HTML into removed, full-width or
        /// entity forms. Null and empty input both return an empty string. The &amp; replacement
        /// runs before &lt; and &gt;, so the ampersands in &amp;lt; and &amp;gt; are not escaped
        /// again; moving it after them would turn &lt; into &amp;amp;lt;.
        /// </summary>
        private string FilterVal(string Val)
        {
            if (Val == null)
                return string.Empty;


            if (Val == string.Empty)
                return string.Empty;
            //安全过滤
            string newValue = Val;

            //替换掉单引号
            newValue = newValue.Replace("\'", "");
            //替换掉——
            newValue = newValue.Replace("--", "");
            //替换掉英文分号
            newValue = newValue.Replace(";", "；");
            newValue = newValue.Replace(",", ",");
            newValue = newValue.Replace("?", "?");
            newValue = newValue.Replace("(", "(");
            newValue = newValue.Replace(")", ")");
            //替换掉"@"
            newValue = newValue.Replace("@", "＠");
            //替换掉"="
            newValue = newValue.Replace("=", "＝");
            //替换掉"+"
            newValue = newValue.Replace("+", "＋");
            //替换掉"*"
            newValue = newValue.Replace("*", "＊");
            //替换掉"#"
            newValue = newValue.Replace("#", "＃");
            //替换掉"%"
            newValue = newValue.Replace("%", "％");
            //替换掉"$"
            newValue = newValue.Replace("$", "￥");
            //替换掉"&"
            newValue = newValue.Replace("&", "&amp;");
            //替换掉"<"
            newValue = newValue.Replace("<", "&lt;");
            //替换掉">"
            newValue = newValue.Replace(">", "&gt;");
            return newValue;
        }

        /// <summary>
        /// Appends one block per call to a per-day text file under UserData\Log in the application
        /// root, creating the folder on first use. The file name is the local date as yyyyMMdd
        /// followed by Log.txt.
        /// </summary>
        private void WriteLog(string MethodName, string content)
        {
            string LogPath = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\\\" + "Log\\";
            if (!Directory.Exists(LogPath))
            {
                Directory.CreateDirectory(LogPath);
            }

            //写入记录
            DateTime dt = DateTime.Now;
            string path = LogPath + dt.ToString("yyyyMMdd") + "Log.txt";

            StringBuilder str = new StringBuilder();
            str.Append("---------------------------------------" + MethodName + "-----------------------------------------\r\n");
            str.Append(dt + ":params:    " + content + "\r\n");
            str.Append("-----------------------------------------------------------\r\n\r\n");
            StreamWriter sw;
            if (!System.IO.File.Exists(path))
            {
                sw = System.IO.File.CreateText(path);
            }
            else
            {
                sw = System.IO.File.AppendText(path);
            }
            // WriteLine adds one more line break after the block's own trailing blank line, so
            // entries are separated by two empty lines.
            sw.WriteLine(str.ToString());
            sw.Flush();
            sw.Close();
        }
        /// <summary>
        /// 将泛型集合类转换成DataTable
        /// </summary>
        /// <param name="list">集合</param>
        /// <returns>数据集(表)</returns>
        public static DataTable ToDataTable(IList list)
        {
            // Builds one column per public property of the first element's runtime type and one
            // row per element, in list order. Every element must expose the same properties,
            // because their values are read through the first element's PropertyInfo objects. An
            // empty list gives a table with no columns and no rows, and a null list throws.
            DataTable result = new DataTable();
            if (list.Count > 0)
            {
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    // DataColumn does not accept Nullable<T> as a column type, so element classes
                    // used here need non-nullable property types.
                    result.Columns.Add(pi.Name, pi.PropertyType);
                }

                for (int i = 0; i < list.Count; i++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        // A null property value is stored as DBNull, which later reads back as an
                        // empty string through ToString.
                        object obj = pi.GetValue(list[i], null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    // Passing true accepts each row at once, so loaded rows are in the Unchanged
                    // state rather than Added.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }


        /// <summary>
        /// 提交单据
        /// </summary>
        /// <returns></returns>
        [WebMethod(Description = "提交单据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpLoadBelratorBillServer(string BelratorValue)
        {
            // Saves a bill sent as JSON, then submits, posts or audits it depending on edition and
            // bill type. Every path replies with a one-element JSON array of ReturnValue. The
            // value is "SUC" or "SUC:" plus the voucher code, "FAI", "StockCheck", "DlyAccount:"
            // plus a message, or a Chinese text for edited bills.
            List<ReturnValue> retV = new List<ReturnValue>();
            // backmsge starts as FAI, so every early return and catch below that does not set it
            // reports failure.
            string backmsge = "FAI";
            try
            {
                int returns = 0, returnm = 0;
                string BillyID = string.Empty;
                string acctbillID = "";
                string userTypeID = "";
                string PostType = "";
                string PostBill = "";
                // A null or malformed body throws here and ends in the outer catch with FAI. A
                // missing Billndex or EditionName fails the same way inside the header block.
                JsonClass.RootObject objct = (JsonClass.RootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(JsonClass.RootObject));
                Model.Belrator_BillIndex obj = new Model.Belrator_BillIndex();
                BLL.Interface.Belrator_BillIndex objcus = new BLL.Interface.Belrator_BillIndex();
                BLL.Interface.SubmitBill Fobjcus;
                bool BillResult;
                #region ***********添加单头********************
                try
                {
                    BLL.Interface.Belrator_BillIndex_List objl = new BLL.Interface.Belrator_BillIndex_List();
                    acctbillID = "";
                    acctbillID = objct.Billndex.BillNumberID;
                    BillyID = objct.Billndex.BillType;
                    userTypeID = objct.Billndex.UserTypeID;
                    string editionName = objct.EditionName;
                    // PostType is only set for ERPV3IITop editions: "0" for bill types 8 and 7,
                    // and "2" for the auto-post list. Other editions, including ERPA8 ones that
                    // are audited later, pass an empty PostType to IsAuditingBill.
                    if (editionName.Contains("ERPV3IITop"))
                    {
                        //校检是否自动审核
                        if (objct.Billndex.BillTypeID == "8" || objct.Billndex.BillTypeID == "7")
                        {
                            PostType = "0";
                        }
                        //验证是否自动过账
                        if (objct.Billndex.BillTypeID == "11" || objct.Billndex.BillTypeID == "34" || objct.Billndex.BillTypeID == "4" || objct.Billndex.BillTypeID == "66" || objct.Billndex.BillTypeID == "17" || objct.Billndex.BillTypeID == "139" || objct.Billndex.BillTypeID == "45" || objct.Billndex.BillTypeID == "201" || objct.Billndex.BillTypeID == "202" || objct.Billndex.BillTypeID == "35" || objct.Billndex.BillTypeID == "6")
                        {
                            PostType = "2";
                        }
                    }

                    obj.BillNumberID = acctbillID;
                    // An edit must refer to an original that ifztExists still finds. Orders of
                    // type 8 or 7 are also rejected once the original has been referenced or
                    // completed.
                    if (objct.Billndex.IfEditBill == "1")
                    {
                        BLL.Interface.belrator_cusstock Ffobj = new BLL.Interface.belrator_cusstock();
                        BLL.Interface.belrator_cusstock_list Ffdel = new BLL.Interface.belrator_cusstock_list();
                        //判断提交修改的单据是否还在待审核票据里面
                        if (Ffobj.ifztExists(objct.DbName, objct.EditionName, objct.Billndex.BillTypeID, objct.Billndex.OrderCode))
                        {

                        }
                        else
                        {
                            backmsge = "提交修改的单据，原始单据已不存在！";
                            retV.Add(new ReturnValue() { ReturnValues = backmsge });
                            return JsonConvert.SerializeObject(retV);
                        }
                        //判断提交修改的订单是否还在未使用票据里面
                        if (objct.Billndex.BillTypeID == "8" || objct.Billndex.BillTypeID == "7")
                        {
                            if (Ffobj.ifusedExists(objct.DbName, objct.EditionName, objct.Billndex.BillTypeID, objct.Billndex.OrderCode))
                            {
                                backmsge = "提交修改的订单，原始单据已经引用过！";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                            //判断提交修改的订单是否还在已完成票据里面
                            if (Ffobj.ifoverExists(objct.DbName, objct.EditionName, objct.Billndex.BillTypeID, objct.Billndex.OrderCode))
                            {
                                backmsge = "提交修改的订单，原始单据已经完成！";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                        }
                    }

                    //判断提交重复票据
                    if (objct.Billndex.BillTypeID == "520")
                    {
                        // A bill number that already exists is not written again. Type 520 checks
                        // belrator_cusstock, and other types except 521 check Belrator_BillIndex.
                        // State "3" answers SUC and any other state answers FAI, so a resent bill
                        // in state "3" is reported as done.
                        BLL.Interface.belrator_cusstock Wooobj = new BLL.Interface.belrator_cusstock();
                        BLL.Interface.belrator_cusstock_list Woodel = new BLL.Interface.belrator_cusstock_list();
                        if (Wooobj.Exists(objct.DbName, acctbillID))
                        {

                            string bbcState = Wooobj.gETsTATE(objct.DbName, acctbillID);
                            if (bbcState == "3")
                            {
                                backmsge = "SUC";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                            else
                            {
                                backmsge = "FAI";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }

                        }

                    }
                    else if (objct.Billndex.BillTypeID == "521")
                    {
                        //判断是否存在相同会员
                        if (objcus.Btypecardexists(objct.DbName, objct.Billndex.BTypeID_))
                        {
                            //尝试删除如果存在活动单据
                            if (!objcus.BtypecardDelete(objct.DbName, objct.Billndex.BTypeID_))
                            {

                                // Reached when a card for this BTypeID_ exists and could not be
                                // deleted, so the reply is FAI. When the delete succeeds, the new
                                // card replaces the old one.
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                        }
                    }
                    else
                    {
                        if (objcus.Exists(objct.DbName, acctbillID))
                        {

                            string bbcState = objcus.gETsTATE(objct.DbName, acctbillID);
                            if (bbcState == "3")
                            {
                                backmsge = "SUC";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                            else
                            {
                                backmsge = "FAI";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                        }
                    }
                    obj.LoginId = objct.Billndex.LoginId;
                    obj.LoginName = objct.Billndex.LoginName;
                    obj.BarterType = objct.Billndex.BarterType;
                    obj.BillCode = objct.Billndex.BillCode;
                    obj.UserTypeID = objct.Billndex.UserTypeID;
                    obj.UserFullName = objct.Billndex.UserFullName;
                    obj.LoginDate = objct.Billndex.Logindate;
                    obj.BillType = objct.Billndex.BillType;
                    obj.BillTypeID = objct.Billndex.BillTypeID;
                    obj.BillDate = objct.Billndex.BillDate;
                    obj.BTypeID_ = objct.Billndex.BTypeID_;
                    obj.sumQty = objct.Billndex.sumQty == null ? "0" : objct.Billndex.sumQty;
                    obj.sumTotal = (objct.Billndex.sumTotal == null ? "0" : objct.Billndex.sumTotal);
                    obj.Stypeid = objct.Billndex.STypeID_;
                    obj.Stypeid2 = objct.Billndex.STypeID2_;
                    obj.KTypeID_ = objct.Billndex.KTypeID_;
                    obj.KTypeID2_ = objct.Billndex.KTypeID2_;
                    obj.ETypeID_ = objct.Billndex.ETypeID_;
                    obj.DTypeID_ = objct.Billndex.DTypeID_;
                    obj.Comment = objct.Billndex.Comment;
                    obj.PriceTrack = objct.Billndex.PriceTrack;
                    // Every stored header starts in state "1"; the duplicate check above treats
                    // state "3" as finished.
                    obj.State = "1";
                    obj.PreferenceMoney = objct.Billndex.PreferenceMoney;
                    obj.VipCardID = objct.Billndex.VipCardID;
                    obj.PayATypeID_ = objct.Billndex.PayATypeID_;
                    obj.PayATypeName = objct.Billndex.PayATypeName;
                    obj.PayMoney = objct.Billndex.PayMoney;
                    obj.OrderCode = objct.Billndex.OrderCode;
                    // The checker is recorded as the submitting login.
                    obj.BillCheckID = objct.Billndex.LoginId;
                    obj.IfEditBill = objct.Billndex.IfEditBill;
                    // Cargo fields are copied only for non-FZ editions; FZ editions get Explain
                    // and PHID further down instead.
                    if (!objct.EditionName.Contains("FZ"))
                    {
                        obj.CargoID = objct.Billndex.CargoID;
                        obj.CargoID2 = objct.Billndex.CargoID2;
                        obj.CargoName = objct.Billndex.CargoName;
                        obj.CargoName2 = objct.Billndex.CargoName2;
                    }
                    // PosID and BillImage are optional. A failure reading them leaves the model
                    // defaults and the bill continues.
                    try
                    {
                        try
                        {
                            obj.PosID = objct.Billndex.PosID;
                        }
                        catch
                        {
                        }
                        obj.BillImage = objct.Billndex.BillImage;
                    }
                    catch
                    {
                    }
                    // Only 520 and 521 write the header here, and their result goes into returns.
                    // Other types leave returns at 0 and are written together with their lines by
                    // Insert_BillIndex.
                    if (obj.BillTypeID == "520")
                    {
                        BLL.Interface.belrator_cusstock Acctobj = new BLL.Interface.belrator_cusstock();
                        returns = Acctobj.Add(objct.DbName, obj);

                    }
                    else if (obj.BillTypeID == "521")
                    {
                        BLL.Interface.Belrator_CusCard Acctobj = new BLL.Interface.Belrator_CusCard();
                        returns = Acctobj.Add(objct.DbName, obj);
                    }
                    else
                    {
                        // QPTopV40 bills without a DTypeID_ take one looked up from ETypeID_.
                        if ((objct.EditionName == "QPTopV40") && (string.IsNullOrEmpty(objct.Billndex.DTypeID_)))
                        {
                            obj.DTypeID_ = objcus.GetDtypeId(objct.DbName, objct.Billndex.ETypeID_);
                        }
                        if (objct.EditionName.Contains("FZ"))
                        {
                            obj.Explain = objct.Billndex.Explain;
                            obj.PHID = objct.Billndex.PHID;
                        }
                        #region HH为单据添加图片
                        try
                        {
                            // For ERPA8Top and ERPV3IITop the image arrives as Base64 and is
                            // stored against BillNumberID. A bad Base64 string or a failed update
                            // is ignored, and the bill is saved without the image.
                            if (objct.EditionName.Contains("ERPA8Top") || objct.EditionName.Contains("ERPV3IITop"))
                            {
                                if (!string.IsNullOrEmpty( obj.BillImage))
                                {
                                    Byte[] BillByte = Convert.FromBase64String(obj.BillImage);
                                    MemoryStream stream = new MemoryStream(BillByte);
                                    BinaryReader reader = new BinaryReader(stream);
                                    BillByte = reader.ReadBytes(Convert.ToInt32(stream.Length));
                                    objcus.UpdateBill(objct.DbName, objct.Billndex.BillNumberID, BillByte);
                                }
                            }
                        }
                        catch
                        {
                        }
                        #endregion

                    }
                }
                catch (Exception ex)
                {
                    retV.Add(new ReturnValue() { ReturnValues = backmsge });
                    return JsonConvert.SerializeObject(retV);
                }
                #endregion

                #region ***********添加单身********************
                //判断是否分次添加
                try
                {
                    Model.Belrator_BillIndex_List Nndobjct = new Model.Belrator_BillIndex_List();
                    BLL.Interface.Belrator_BillIndex_List Nnobjcus = new BLL.Interface.Belrator_BillIndex_List();
                    DataTable Bbjct = new DataTable();
                    // Column names come from the property names of the BillList element type.
                    // DataTable column lookup falls back to a case-insensitive match, so the
                    // camel-case names below still match. A name with no column throws and turns
                    // the whole bill into FAI.
                    Bbjct = ToDataTable(objct.BillList);
                    int rownm = Bbjct.Rows.Count;
                    List<Model.Belrator_BillIndex_List> dtb = new List<Model.Belrator_BillIndex_List>();
                    // For 520 and 521, partFailed starts true when the header write returned 0 and
                    // becomes true when any line write returns 0. Once true, it forces the final
                    // result to 0.
                    bool partFailed = returns == 0;
                    for (int i = 0; i < rownm; i++)
                    {
                        Nndobjct = new Model.Belrator_BillIndex_List();
                        Nndobjct.BillNumberID = acctbillID;
                        Nndobjct.DetailRowID = Bbjct.Rows[i]["detailRowID"].ToString().Trim();
                        Nndobjct.PTypeID_ = Bbjct.Rows[i]["pTypeID_"].ToString().Trim();
                        Nndobjct.PTypeName = Bbjct.Rows[i]["pTypeName"].ToString().Trim();
                        Nndobjct.KTypeID_ = Bbjct.Rows[i]["kTypeID_"].ToString().Trim();
                        Nndobjct.KTypeID2_ = Bbjct.Rows[i]["kTypeID2_"].ToString().Trim();
                        Nndobjct.STypeID_ = Bbjct.Rows[i]["sTypeID_"].ToString().Trim();
                        Nndobjct.UnitID_ = Bbjct.Rows[i]["unitID_"].ToString().Trim();
                        Nndobjct.UintNum = Bbjct.Rows[i]["unitNum"].ToString().Trim();
                        Nndobjct.UintName = Bbjct.Rows[i]["uintName"].ToString().Trim();
                        Nndobjct.UintRate = Bbjct.Rows[i]["uintRate"].ToString().Trim();
                        // A unit rate of "0" or empty is treated as 1. Empty includes null
                        // properties, since DBNull prints as an empty string.
                        if (Nndobjct.UintRate == "0")
                        {
                            Nndobjct.UintRate = "1";
                        }
                        if (Nndobjct.UintRate == "")
                        {
                            Nndobjct.UintRate = "1";
                        }
                        // A missing quantity defaults to 1 and a missing price defaults to 0.
                        Nndobjct.PDAQty = Bbjct.Rows[i]["pDAQty"].ToString().Trim() == "" ? "1" : Bbjct.Rows[i]["pDAQty"].ToString().Trim();
                        Nndobjct.PDAPrice = Bbjct.Rows[i]["pDAPrice"].ToString().Trim();
                        if (Nndobjct.PDAPrice == "")
                        {
                            Nndobjct.PDAPrice = "0";
                        }
                        // StockQty is read in its own try, so a list type without that column
                        // leaves StockQty unset instead of failing the bill.
                        try
                        {
                            if (string.IsNullOrEmpty(Bbjct.Rows[i]["StockQty"].ToString().Trim()))
                                Nndobjct.StockQty = "0";
                            else
                                Nndobjct.StockQty = Bbjct.Rows[i]["StockQty"].ToString().Trim();
                        }
                        catch
                        {

                        }

                        Nndobjct.PDADiscount = Bbjct.Rows[i]["pDADiscount"].ToString().Trim();
                        // An empty discount becomes "1" and an empty discounted price becomes "0".
                        if (Nndobjct.PDADiscount == "")
                        {
                            Nndobjct.PDADiscount = "1";
                        }
                        Nndobjct.PDADistPrice = Bbjct.Rows[i]["pDADiscountPrice"].ToString().Trim();
                        if (Nndobjct.PDADistPrice == "")
                        {
                            Nndobjct.PDADistPrice = "0";
                        }
                        Nndobjct.Comment = Bbjct.Rows[i]["comment"].ToString().Trim();
                        Nndobjct.DetailType_ = Bbjct.Rows[i]["detailType"].ToString().Trim();
                        Nndobjct.UsedType = Bbjct.Rows[i]["usedType"].ToString().Trim();
                        Nndobjct.ColorID = Bbjct.Rows[i]["colorID"].ToString().Trim();
                        Nndobjct.ColorName = Bbjct.Rows[i]["colorName"].ToString().Trim();
                        Nndobjct.SizeID = Bbjct.Rows[i]["sizeID"].ToString().Trim();
                        Nndobjct.SizeName = Bbjct.Rows[i]["sizeName"].ToString().Trim();
                        Nndobjct.Stockuniqueid = Bbjct.Rows[i]["Stockuniqueid"].ToString().Trim();
                        Nndobjct.Serial = Bbjct.Rows[i]["serial"].ToString().Trim();
                        Nndobjct.OrderID = Bbjct.Rows[i]["orderID"].ToString().Trim();
                        Nndobjct.GoodSorder = Bbjct.Rows[i]["goodsorder"].ToString().Trim();
                        Nndobjct.GoodsNumber = Bbjct.Rows[i]["goodsnumber"].ToString().Trim();

                        Nndobjct.ProduceDate = Bbjct.Rows[i]["producedate"].ToString().Trim();
                        Nndobjct.ValidDate = Bbjct.Rows[i]["validdate"].ToString().Trim();
                        // ParBarcode is read first in this block, so if that column is missing,
                        // PackQty, PreferenTotal and DistTotal are skipped too. These values are
                        // not trimmed, unlike the fields above.
                        try
                        {
                            Nndobjct.ParBarcode = Bbjct.Rows[i]["ParBarcode"].ToString();
                            Nndobjct.PackQty = Bbjct.Rows[i]["PackQty"].ToString();
                            try
                            {
                                Nndobjct.PreferenTotal = Bbjct.Rows[i]["PreferenTotal"].ToString() == "" ? "0" : Bbjct.Rows[i]["PreferenTotal"].ToString();
                            }
                            catch
                            {
                                Nndobjct.PreferenTotal = "0";
                            }
                            try
                            {
                                Nndobjct.DistTotal = Bbjct.Rows[i]["DistTotal"].ToString();
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                        }
                        // Only 520 and 521 write each line separately; lines of other types are
                        // only collected into dtb.
                        if (obj.BillTypeID == "520")
                        {
                            BLL.Interface.belrator_cusstock_list Acctobjcus = new BLL.Interface.belrator_cusstock_list();
                            returnm = Acctobjcus.Add(objct.DbName, Nndobjct);

                        }
                        else if (obj.BillTypeID == "521")
                        {
                            BLL.Interface.Belrator_CusCard_list Acctobjcus = new BLL.Interface.Belrator_CusCard_list();
                            returnm = Acctobjcus.Add(objct.DbName, Nndobjct);
                        }
                        else
                        {

                        }
                        if ((obj.BillTypeID == "520" || obj.BillTypeID == "521") && returnm == 0)
                        {
                            partFailed = true;
                        }
                        dtb.Add(Nndobjct);
                    }
                    // Every bill type, including 520 and 521, goes through Insert_BillIndex with
                    // all collected lines. An empty BillList sends an empty line list.
                    returnm = objcus.Insert_BillIndex(objct.DbName, obj, dtb, objct.EditionName);
                    // For 520 and 521, a failed header or line write overrides whatever
                    // Insert_BillIndex returned.
                    if ((obj.BillTypeID == "520" || obj.BillTypeID == "521") && partFailed)
                    {
                        returnm = 0;
                    }
                    // From here returns and returnm hold the same value, so the later "returns !=
                    // 0 && returnm != 0" tests this one result.
                    returns = returnm;
                }
                catch (Exception ex)
                {
                    retV.Add(new ReturnValue() { ReturnValues = backmsge });
                    return JsonConvert.SerializeObject(retV);
                }
                Fobjcus = new BLL.Interface.SubmitBill();
                BillResult = false;
                PostBill = "否";
                try
                {
                    // A DlyAccount of "1" asks for posting. A null DlyAccount throws, the
                    // exception is ignored, and PostBill stays "否".
                    if (objct.Billndex.DlyAccount.ToString() == "1")
                    {
                        PostBill = "是";
                    }
                    else
                    {
                        PostBill = "否";
                    }
                }
                catch
                {
                }
                // 520 and 521 stop after storage; they are never submitted, posted or audited.
                if (obj.BillTypeID == "520" || obj.BillTypeID == "521")
                {
                    if (returns != 0 && returnm != 0)
                    {
                        backmsge = "SUC";
                    }
                    else
                    {
                        backmsge = "FAI";
                    }
                    retV.Add(new ReturnValue() { ReturnValues = backmsge });
                    return JsonConvert.SerializeObject(retV);
                }
                else if (PostBill == "是" && (objct.Billndex.BillTypeID == "34" || objct.Billndex.BillTypeID == "11" || objct.Billndex.BillTypeID == "45" || objct.Billndex.BillTypeID == "17" || objct.Billndex.BillTypeID == "4" || objct.Billndex.BillTypeID == "35" || objct.Billndex.BillTypeID == "24" || objct.Billndex.BillTypeID == "66" || objct.Billndex.BillTypeID == "12") && objct.EditionName.Contains("FZ"))
                {

                    // FZ editions asking to post bill types 34, 11, 45, 17, 4, 35, 24, 66 or 12
                    // are submitted and posted here. They reply without reaching the audit step at
                    // the end.
                    BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);

                    if (!BillResult)
                    {
                        backmsge = "FAI";
                        retV.Add(new ReturnValue() { ReturnValues = backmsge });
                        return JsonConvert.SerializeObject(retV);
                    }
                    BLL.Interface.BillPosting objpost = new BLL.Interface.BillPosting();
                    // A bill code that IfEXistsBillcode already finds blocks posting. Dealer bills
                    // (isDEALER "1") reply with the voucher code and skip posting.
                    if (objpost.IfEXistsBillcode(objct.DbName, objct.EditionName, objct.BillNumberID, objct.Billndex.BillTypeID))
                    {
                        backmsge = "DlyAccount:该单据编号已经存在,不能过账！";
                    }
                    else
                    {
                        if (objct.Billndex.isDEALER == "1")
                        {
                            //分销成功
                            backmsge = "SUC:" + Fobjcus.GerVchcodeById(objct.DbName, acctbillID);
                        }
                        else
                        {
                            // When ifDataTrue returns true, the bill is reported as having bad
                            // data and is not posted.
                            if (objpost.ifDataTrue(objct.DbName, objct.EditionName, objct.BillNumberID, objct.Billndex.BillTypeID))
                            {
                                backmsge = "DlyAccount:数据有误，无法过账！";

                            }
                            else
                            {
                                // Posting takes the voucher code from GerVchcodeById, not the bill
                                // number. In the first row, a negative first column means failure,
                                // with the message in the second column; zero or positive counts
                                // as success. A non-numeric first column throws and ends as FAI.
                                DataTable dtbs = Fobjcus.Posting(objct.DbName, Fobjcus.GerVchcodeById(objct.DbName, acctbillID));
                                if (dtbs.Rows.Count > 0)
                                {
                                    if (int.Parse(dtbs.Rows[0][0].ToString()) < 0)
                                    { backmsge = "DlyAccount:" + dtbs.Rows[0][1].ToString(); }
                                    else
                                    {
                                        //过账成功
                                        backmsge = "SUC:" + Fobjcus.GerVchcodeById(objct.DbName, acctbillID);
                                    }
                                }
                                else
                                {
                                    backmsge = "FAI";
                                }
                            }
                        }
                    }
                    retV.Add(new ReturnValue() { ReturnValues = backmsge });
                    return JsonConvert.SerializeObject(retV);
                }
                else if ((objct.EditionName.Contains("QFBJII") || objct.EditionName.Contains("FoodTopV") || objct.EditionName.Contains("FZ")) || (objct.EditionName.Contains("SYLSV")))
                {
                    // For these editions, StockCheck bills are submitted only when fzGetDaata (FZ)
                    // or GetDaata (others) returns true for KTypeID_. Otherwise the reply is
                    // "StockCheck".
                    if (objct.EditionName.Contains("FZ"))
                    {
                        if (BillyID == "StockCheck")
                        {
                            if (Fobjcus.fzGetDaata(objct.DbName, objct.Billndex.KTypeID_))
                            {
                                BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);
                            }
                            else
                            {
                                backmsge = "StockCheck";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                        }
                        else
                        {
                            BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);
                        }
                    }
                    else
                    {
                        if (BillyID == "StockCheck")
                        {
                            if (Fobjcus.GetDaata(objct.DbName, objct.Billndex.KTypeID_))
                            {
                                BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);
                            }
                            else
                            {
                                backmsge = "StockCheck";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                        }
                        else if (BillyID == "CargoCheck")
                        {
                            // CargoCheck bills need GetCargoCheckDaata to return true for KTypeID_
                            // and CargoID, and they also answer "StockCheck" when it does not.
                            if (Fobjcus.GetCargoCheckDaata(objct.DbName, objct.Billndex.KTypeID_, objct.Billndex.CargoID))
                            {
                                BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);
                            }
                            else
                            {
                                backmsge = "StockCheck";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                        }
                        else
                        {
                            BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);
                        }
                    }
                }
                else//对于ERPA8 HHIITop ERPV3IITop 自动过账单据进行相应处理
                {
                    // Auto-posting of types 17, 11 and 12 on ERPA8Top, ERPV3IITop and HHIIOrTop
                    // editions. The bill is submitted and posted here, and every outcome returns
                    // directly without the audit step.
                    if (PostBill == "是" && (objct.Billndex.BillTypeID == "17" || objct.Billndex.BillTypeID == "11" || objct.Billndex.BillTypeID == "12") && (objct.EditionName.Contains("ERPA8Top") || objct.EditionName.Contains("ERPV3IITop") || objct.EditionName.Contains("HHIIOrTop") || objct.EditionName.Contains("HHIIOrTopOnline")))
                    {
                        //如果是自动过账则审核扣减库存过账
                        BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);
                        if (returns != 0 && returnm != 0 && BillResult)
                        {
                            //分销成功
                            if (objct.Billndex.isDEALER == "1")
                            {
                                backmsge = "SUC:" + Fobjcus.GerVchcodeById(objct.DbName, acctbillID);
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                            // HHPosting is given the bill number rather than the voucher code.
                            // Unlike Posting above, only a positive first column counts as
                            // success, so 0 reports a failure message here.
                            DataTable dtbs = Fobjcus.HHPosting(objct.DbName, obj.BillNumberID, objct.EditionName);
                            if (dtbs.Rows.Count > 0)
                            {
                                if (int.Parse(dtbs.Rows[0][0].ToString()) > 0)
                                {
                                    backmsge = "SUC:" + Fobjcus.GerVchcodeById(objct.DbName, acctbillID);
                                    retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                    return JsonConvert.SerializeObject(retV);
                                }
                                else
                                {
                                    // A result with a single column has no message at index 1;
                                    // that throws and is reported as FAI.
                                    try
                                    {
                                        backmsge = "DlyAccount:" + dtbs.Rows[0][1].ToString();
                                        retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                        return JsonConvert.SerializeObject(retV);
                                    }
                                    catch
                                    {
                                        backmsge = "FAI";
                                        retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                        return JsonConvert.SerializeObject(retV);
                                    }
                                }
                            }
                            else
                            {
                                backmsge = "FAI";
                                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                                return JsonConvert.SerializeObject(retV);
                            }
                        }
                        else
                        {
                            backmsge = "FAI";
                            retV.Add(new ReturnValue() { ReturnValues = backmsge });
                            return JsonConvert.SerializeObject(retV);
                        }
                    }
                    else
                    {
                        BillResult = Fobjcus.IsSubmitBill(objct.DbName, acctbillID, BillyID, objct.EditionName, obj.BillImage);
                    }
                }
                // Saving and submitting must both have succeeded. New bills on ERPA8 and
                // ERPV3IITop editions are also audited with isAudit "1" and the PostType worked
                // out above. Edited bills and other editions reply with the voucher code straight
                // away. "ERPA8" here matches more editions than the "ERPA8Top" test used for
                // images and posting.
                if (returns != 0 && returnm != 0 && BillResult)
                {
                    if (objct.Billndex.IfEditBill != "1")
                    {
                        //ERPA8，ERPV3IITOP这两种需要特殊审核处理
                        string editionName = objct.EditionName;
                        if (editionName.Contains("ERPA8") || editionName.Contains("ERPV3IITop"))
                        {
                            string isAudit = "1";
                            bool isSucceeded = Fobjcus.IsAuditingBill(objct.DbName, userTypeID, PostType, isAudit);
                            if (isSucceeded)
                            {
                                backmsge = "SUC:" + Fobjcus.GerVchcodeById(objct.DbName, acctbillID);
                            }
                            else
                            {
                                backmsge = "FAI";
                            }
                        }
                        else
                        {
                            backmsge = "SUC:" + Fobjcus.GerVchcodeById(objct.DbName, acctbillID);
                        }
                    }
                    else
                    {
                        backmsge = "SUC:" + Fobjcus.GerVchcodeById(objct.DbName, acctbillID);
                    }
                    retV.Add(new ReturnValue() { ReturnValues = backmsge });
                    return JsonConvert.SerializeObject(retV);
                }
                // Reached when saving or submitting failed; backmsge still holds FAI.
                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                return JsonConvert.SerializeObject(retV);
                #endregion
            }
            catch (Exception ex)
            {
                // Any unexpected exception replies with the current backmsge, which is FAI unless
                // a branch had already set a message.
                retV.Add(new ReturnValue() { ReturnValues = backmsge });
                return JsonConvert.SerializeObject(retV);
            }
        }



    }
}
