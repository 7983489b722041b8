using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using BLL;
using Model;
using Newtonsoft.Json;
using System.Data;
using BLL.Interface;


namespace EVTAVIA
{
    public partial class AndroidWebSevice : System.Web.Services.WebService
    {

        /// <summary>
        /// 打印接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "打印接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpLoadPrintBelratorBillServer(string BelratorValue)
        {
            
            // Every reply from this method is this list holding exactly one ReturnValue,
            // serialized as a JSON array, whether the upload worked or not.
            List<ReturnValue> AA = new List<ReturnValue>();
            // The value starts as FAI, so every early return and every catch reports failure
            // unless the final check sets SUC.
            string returnvalue = "FAI";
            try
            {
                int intFlag = 0;
                int flag = 0;
                string sndex = "";
                // Malformed or null input throws here, and the outer catch answers FAI.
                JsonClass.RootObject kk = (Model.JsonClass.RootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.RootObject));

                #region 单据头表

                try
                {

                    Model.Belrator_BillIndex belrator_BillIndex = new Model.Belrator_BillIndex();
                    BLL.Interface.Belrator_BillIndex bll_belrator_BillIndex = new BLL.Interface.Belrator_BillIndex();

                    BLL.Interface.Belrator_BillIndex_List bll_belrator_BillIndex_list = new BLL.Interface.Belrator_BillIndex_List();
                    sndex = "";
                    // The header and all detail rows are keyed by this bill number, which is also
                    // written onto each detail row below.
                    sndex = kk.Billndex.BillNumberID;
                    belrator_BillIndex.BillNumberID = sndex;

                    #region 判断主表是否存在，如果存在则删除
                    // Re-uploading the same bill number replaces it: an existing header is deleted
                    // before the new one is added. If the delete fails, the method answers FAI and
                    // adds nothing.
                    if (bll_belrator_BillIndex.Exists(kk.DbName, sndex))
                    {
                        if (!bll_belrator_BillIndex.Delete(kk.DbName, sndex))
                        {
                            AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                            return JsonConvert.SerializeObject(AA);
                        }
                    }
                    #endregion

                    #region 判断从表是否存在，如果存在则删除

                    // Existing detail rows for the bill number are removed too, so the new rows
                    // are not appended to the old ones.
                    if (bll_belrator_BillIndex_list.Exists(kk.DbName, sndex))
                    {
                        if (!bll_belrator_BillIndex_list.Delete(kk.DbName, sndex))
                        {
                            AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                            return JsonConvert.SerializeObject(AA);
                        }
                    }
                    #endregion
                    belrator_BillIndex.LoginId = kk.Billndex.LoginId;
                    belrator_BillIndex.LoginName = kk.Billndex.LoginName;
                    belrator_BillIndex.BarterType = kk.Billndex.BarterType;
                    belrator_BillIndex.BillCode = kk.Billndex.BillCode;
                    belrator_BillIndex.UserTypeID = kk.Billndex.UserTypeID;
                    belrator_BillIndex.UserFullName = kk.Billndex.UserFullName;
                    belrator_BillIndex.LoginDate = kk.Billndex.Logindate;
                    belrator_BillIndex.BillType = kk.Billndex.BillType;
                    belrator_BillIndex.BillTypeID = kk.Billndex.BillTypeID;
                    belrator_BillIndex.BillDate = kk.Billndex.BillDate;
                    belrator_BillIndex.BTypeID_ = kk.Billndex.BTypeID_;
                    // Only an empty string becomes "0" here; a null total passes through
                    // unchanged.
                    belrator_BillIndex.sumQty = kk.Billndex.sumQty == "" ? "0" : kk.Billndex.sumQty;
                    belrator_BillIndex.sumTotal = kk.Billndex.sumTotal == "" ? "0" : kk.Billndex.sumTotal;
                    belrator_BillIndex.Stypeid = kk.Billndex.STypeID_;
                    belrator_BillIndex.Stypeid2 = kk.Billndex.STypeID2_;
                    belrator_BillIndex.KTypeID_ = kk.Billndex.KTypeID_;
                    belrator_BillIndex.KTypeID2_ = kk.Billndex.KTypeID2_;
                    belrator_BillIndex.ETypeID_ = kk.Billndex.ETypeID_;
                    belrator_BillIndex.DTypeID_ = kk.Billndex.DTypeID_;
                    belrator_BillIndex.Comment = kk.Billndex.Comment;
                    belrator_BillIndex.PriceTrack = kk.Billndex.PriceTrack;
                    // Every header written by this upload is stored with state "1", whatever state
                    // the old copy had.
                    belrator_BillIndex.State = "1";
                    belrator_BillIndex.PreferenceMoney = kk.Billndex.PreferenceMoney;
                    belrator_BillIndex.VipCardID = kk.Billndex.VipCardID;
                    belrator_BillIndex.PayATypeID_ = kk.Billndex.PayATypeID_;
                    belrator_BillIndex.PayATypeName = kk.Billndex.PayATypeName;
                    belrator_BillIndex.PayMoney = kk.Billndex.PayMoney;



                    #region 2014年05月20日
                    // Contains is case-sensitive. Editions whose name includes "FZ" skip the cargo
                    // fields, and only those editions get Explain and PHID below.
                    if (!kk.EditionName.Contains("FZ"))
                    {
                        belrator_BillIndex.CargoID = kk.Billndex.CargoID;
                        belrator_BillIndex.CargoID2 = kk.Billndex.CargoID2;
                        belrator_BillIndex.CargoName = kk.Billndex.CargoName;
                        belrator_BillIndex.CargoName2 = kk.Billndex.CargoName2;
                    }
                    #endregion

                    #region 2014年07月4日
                    if (kk.EditionName.Contains("FZ"))
                    {
                        belrator_BillIndex.Explain = kk.Billndex.Explain;
                        belrator_BillIndex.PHID = kk.Billndex.PHID;
                    }
                    #endregion

                    // A return of 0 counts as failure, but that is checked only at the end, after
                    // the detail rows have been written.
                    intFlag = bll_belrator_BillIndex.Add(kk.DbName, belrator_BillIndex, kk.EditionName);
                }
                catch (Exception)
                {
                    // A null EditionName, a missing Billndex or any error from the header calls
                    // ends up here as FAI.
                    AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                    return JsonConvert.SerializeObject(AA);
                }
                #endregion
                #region 单据从表
                try
                {
                    Model.Belrator_BillIndex_List belrator_BillIndex_List = new Model.Belrator_BillIndex_List();
                    BLL.Interface.Belrator_BillIndex_List bll_belrator_BillIndex_list = new BLL.Interface.Belrator_BillIndex_List();
                    System.Data.DataTable dt = new System.Data.DataTable();
                    dt = ToDataTable(kk.BillList);
                    // With no detail rows the loop never runs and flag stays 0, so the reply is
                    // FAI even when the header was added.
                    int Count = dt.Rows.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        belrator_BillIndex_List.BillNumberID = sndex;
                        // The DataTable indexer throws if a column is absent. Outside the inner
                        // try, that exception reaches the catch below and the reply is FAI.
                        belrator_BillIndex_List.DetailRowID = dt.Rows[i]["detailRowID"].ToString().Trim();
                        belrator_BillIndex_List.PTypeID_ = dt.Rows[i]["pTypeID_"].ToString().Trim();
                        belrator_BillIndex_List.PTypeName = dt.Rows[i]["pTypeName"].ToString().Trim();
                        belrator_BillIndex_List.KTypeID_ = dt.Rows[i]["kTypeID_"].ToString().Trim();
                        belrator_BillIndex_List.KTypeID2_ = dt.Rows[i]["kTypeID2_"].ToString().Trim();
                        belrator_BillIndex_List.STypeID_ = dt.Rows[i]["sTypeID_"].ToString().Trim();
                        belrator_BillIndex_List.DetailType_ = dt.Rows[i]["DetailType"].ToString().Trim();
                        belrator_BillIndex_List.UsedType = dt.Rows[i]["usedType"].ToString().Trim();
                        belrator_BillIndex_List.ColorID = dt.Rows[i]["colorID"].ToString().Trim();
                        belrator_BillIndex_List.ColorName = dt.Rows[i]["colorName"].ToString().Trim();
                        belrator_BillIndex_List.SizeID = dt.Rows[i]["sizeID"].ToString().Trim();
                        belrator_BillIndex_List.SizeName = dt.Rows[i]["sizeName"].ToString().Trim();
                        belrator_BillIndex_List.UnitID_ = dt.Rows[i]["unitID_"].ToString().Trim();
                        // unitNum and uintName are read into fields named UintNum and UintName;
                        // keep both spellings when renaming.
                        belrator_BillIndex_List.UintNum = dt.Rows[i]["unitNum"].ToString().Trim();//数量
                        belrator_BillIndex_List.UintName = dt.Rows[i]["uintName"].ToString().Trim();
                        // A blank or whitespace-only conversion rate is stored as "1", so a rate
                        // is never blank.
                        belrator_BillIndex_List.UintRate = dt.Rows[i]["uintRate"].ToString().Trim() == "" ? "1" : dt.Rows[i]["uintRate"].ToString().Trim();//换算率

                        belrator_BillIndex_List.PDAQty = dt.Rows[i]["pDAQty"].ToString().Trim();//数量
                        belrator_BillIndex_List.PDAPrice = dt.Rows[i]["pDAPrice"].ToString().Trim();//单价
                        // After Trim, a whitespace-only price also becomes "0".
                        if (belrator_BillIndex_List.PDAPrice == "")
                        {
                            belrator_BillIndex_List.PDAPrice = "0";
                        }
                        belrator_BillIndex_List.PDADiscount = dt.Rows[i]["pDADiscount"].ToString().Trim();
                        belrator_BillIndex_List.PDADistPrice = dt.Rows[i]["pDADiscountPrice"].ToString().Trim();//折扣单价
                        belrator_BillIndex_List.Comment = dt.Rows[i]["comment"].ToString().Trim();

                        // StockQty, ParBarcode, PackQty and PreferenTotal are optional. A missing
                        // column is swallowed here instead of failing the row.
                        try
                        {
                            // 2014年3月1号 增加 
                            try
                            {
                                // This inner try means a missing StockQty column does not stop the
                                // three fields after it from being read.
                                if (string.IsNullOrEmpty(dt.Rows[i]["StockQty"].ToString().Trim()))
                                    belrator_BillIndex_List.StockQty = "0";
                                else
                                    belrator_BillIndex_List.StockQty = dt.Rows[i]["StockQty"].ToString().Trim();//库存数量   
                            }
                            catch
                            {

                            }

                            // These three values are stored without Trim, unlike the other
                            // columns.
                            belrator_BillIndex_List.ParBarcode = dt.Rows[i]["ParBarcode"].ToString();//单位条码电子标签             
                            belrator_BillIndex_List.PackQty = dt.Rows[i]["PackQty"].ToString();//包装数量
                            belrator_BillIndex_List.PreferenTotal = dt.Rows[i]["PreferenTotal"].ToString();//优惠金额
                        }
                        catch
                        {

                        }
                        // The loop stops at the first row the list layer reports as 0. Rows added
                        // before it stay stored, and the reply becomes FAI.
                        flag = bll_belrator_BillIndex_list.Add(kk.EditionName, kk.DbName, belrator_BillIndex_List);
                        if (flag == 0)
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                    return JsonConvert.SerializeObject(AA);
                }
                #endregion

                // SUC needs both a non-zero header result and a non-zero result from the last
                // detail row that was added.
                if (intFlag != 0 && flag != 0)
                {
                    returnvalue = "SUC";
                }
                else
                {
                    returnvalue = "FAI";
                }
                AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                return JsonConvert.SerializeObject(AA);
            }
            catch (Exception)
            {
                AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                return JsonConvert.SerializeObject(AA);
            }
        }


        /// <summary>
        /// 下载客户单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "下载客户单")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpLoadBtyBcard(string BelratorValue)
        {
            // On success the reply is the serialized card data itself. Only a failure returns the
            // one-element ReturnValue list with FAI, so the two replies have different JSON
            // shapes.
            List<ReturnValue> AA = new List<ReturnValue>();
            try
            {

                JsonClass.UpLoadBtyBcardRootObject kk = (Model.JsonClass.UpLoadBtyBcardRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.UpLoadBtyBcardRootObject));
                BLL.Interface.Belrator_BillIndex bll_Belrator_BillIndex = new BLL.Interface.Belrator_BillIndex();
                return JsonConvert.SerializeObject(bll_Belrator_BillIndex.GetBtypecard(kk.DbName, kk.BTypeID_));

            }
            catch (Exception)
            {
                AA.Add(new ReturnValue() { ReturnValues = "FAI" });
                return JsonConvert.SerializeObject(AA);
            }
        }
        /// <summary>
        /// 上传验收单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpLoadBillAcceptanceServer(string BelratorValue)
        {
            List<ReturnValue> AA = new List<ReturnValue>();
            // Starts as FAI so early exits report failure. The already-accepted check below can
            // replace it with a message instead.
            string returnvalue = "FAI";
            try
            {
                int intFlag = 0;
                int flag = 0;
                string sndex = string.Empty;
                string BillType = "";
                string userTypeID_ = "";
                string GTypeID = "";
                JsonClass.YanhuoRootObject kk = (Model.JsonClass.YanhuoRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.YanhuoRootObject));

                #region 当是福州的单据时 判断单据是否存在 存在时直接返回

                Model.Belrator_BillIndex belrator_BillIndex = new Model.Belrator_BillIndex();
                BLL.Interface.Belrator_BillIndex bll_belrator_BillIndex = new BLL.Interface.Belrator_BillIndex();

                BLL.Interface.Belrator_BillIndex_List bll_belrator_BillIndex_list = new BLL.Interface.Belrator_BillIndex_List();

                // These are exact edition-name matches, unlike the Contains("FZ") test in the
                // print upload. Other FZ editions skip the duplicate-acceptance check.
                if (kk.EditionName == "FZSIIV54" || kk.EditionName =="FZSIIV30" ||kk.EditionName=="FZSIIV80" ||kk.EditionName =="FZSIIV87" || kk.EditionName == "FZBANV30")
                  {
                      // An order code that was already accepted returns a text message instead of
                      // SUC or FAI, and nothing is written.
                      if (bll_belrator_BillIndex.Ifyanhuobyvchcode(kk.DbName, kk.Billndex.OrderCode))
                      {
                          returnvalue = "此单据已经验收！";
                          AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                          return JsonConvert.SerializeObject(AA);
                      }
                  }
                #endregion

                 #region 单据头表
                  try
                  {

                      sndex = "";
                      sndex = kk.Billndex.BillNumberID;
                      BillType = kk.Billndex.BillType;
                      userTypeID_ = kk.Billndex.UserTypeID;
                      string edition = kk.EditionName;
                      #region GTypeID 判断库存类型 0现存 2在途 根据单据判断

                      // For editions outside this list, or bill types in neither set, GTypeID
                      // stays empty.
                      if (edition == "ERPA8Top90" || edition == "ERPA8Top91" || edition == "ERPA8Top92" || edition == "ERPA8Top93" || edition == "ERPA8Top94" || edition == "ERPA8Top95" || edition == "ERPV3IITop90" || edition == "ERPV3IITop91" || edition == "ERPV3IITop92" || edition == "ERPV3IITop93"
                     || edition == "ERPV3IITop94" || edition == "ERPV3IITop95" || edition == "ERPV3IITop97" || edition == "ERPV3IITop96")
                      {
                          if (kk.Billndex.BillTypeID == "8" || kk.Billndex.BillTypeID == "7")
                          {
                              GTypeID = "0";
                          }
                          else if (kk.Billndex.BillTypeID == "11" || kk.Billndex.BillTypeID == "34" || kk.Billndex.BillTypeID == "4" || kk.Billndex.BillTypeID == "66"
                              || kk.Billndex.BillTypeID == "17" || kk.Billndex.BillTypeID == "139" || kk.Billndex.BillTypeID == "201" || kk.Billndex.BillTypeID == "202")
                          {
                              GTypeID = "2";
                          }
                      }
                      #endregion


                      belrator_BillIndex.BillNumberID = sndex;

                      #region 判断主表是否存在，如果存在则删除
                      if (bll_belrator_BillIndex.Exists(kk.DbName, sndex))
                      {
                          // A stored bill in state "3" is left untouched and reported as SUC. Only
                          // other states are deleted and rewritten.
                          string State = bll_belrator_BillIndex.gETsTATE(kk.DbName, sndex);
                          if (State == "3")//上传验收单 当是经销商单据时 直接返回
                          {
                              returnvalue = "SUC";
                              AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                              return JsonConvert.SerializeObject(AA);
                          }
                          // The header is deleted before the detail rows. Either delete failing
                          // ends the request with FAI.
                          if (!bll_belrator_BillIndex.Delete(kk.DbName, sndex))
                          {
                              AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                              return JsonConvert.SerializeObject(AA);
                          }
                          
                      }
                      #endregion

                      #region 判断从表是否存在，如果存在则删除

                      if (bll_belrator_BillIndex_list.Exists(kk.DbName, sndex))
                      {
                          if (!bll_belrator_BillIndex_list.Delete(kk.DbName, sndex))
                          {
                              AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                              return JsonConvert.SerializeObject(AA);
                          }
                      }
                      #endregion
                      belrator_BillIndex.LoginId = kk.Billndex.LoginId;
                      belrator_BillIndex.LoginName = kk.Billndex.LoginName;
                      belrator_BillIndex.BarterType = kk.Billndex.BarterType;
                      belrator_BillIndex.BillCode = kk.Billndex.BillCode;
                      belrator_BillIndex.UserTypeID = kk.Billndex.UserTypeID;
                      belrator_BillIndex.UserFullName = kk.Billndex.UserFullName;
                      belrator_BillIndex.LoginDate = kk.Billndex.Logindate;
                      belrator_BillIndex.BillType = kk.Billndex.BillType;
                      belrator_BillIndex.BillTypeID = kk.Billndex.BillTypeID;
                      belrator_BillIndex.BillDate = kk.Billndex.BillDate;
                      belrator_BillIndex.BTypeID_ = kk.Billndex.BTypeID_;
                      // Here only null becomes "0"; an empty string passes through.
                      belrator_BillIndex.sumQty = kk.Billndex.sumQty == null ? "0" : kk.Billndex.sumQty;
                      belrator_BillIndex.sumTotal = kk.Billndex.sumTotal == null ? "0" : kk.Billndex.sumTotal;
                      belrator_BillIndex.Stypeid = kk.Billndex.STypeID_;
                      belrator_BillIndex.Stypeid2 = kk.Billndex.STypeID2_;
                      belrator_BillIndex.KTypeID_ = kk.Billndex.KTypeID_;
                      belrator_BillIndex.KTypeID2_ = kk.Billndex.KTypeID2_;
                      belrator_BillIndex.ETypeID_ = kk.Billndex.ETypeID_;
                      belrator_BillIndex.DTypeID_ = kk.Billndex.DTypeID_;
                      belrator_BillIndex.Comment = kk.Billndex.Comment;
                      belrator_BillIndex.PriceTrack = kk.Billndex.PriceTrack;
                      belrator_BillIndex.State = "1";
                      belrator_BillIndex.PreferenceMoney = kk.Billndex.PreferenceMoney;
                      belrator_BillIndex.VipCardID = kk.Billndex.VipCardID;
                      belrator_BillIndex.PayATypeID_ = kk.Billndex.PayATypeID_;
                      belrator_BillIndex.PayATypeName = kk.Billndex.PayATypeName;
                      belrator_BillIndex.PayMoney = kk.Billndex.PayMoney;
                      belrator_BillIndex.OrderCode = kk.Billndex.OrderCode;
                      // The checker ID is the uploading login, not a separate field from the
                      // client.
                      belrator_BillIndex.BillCheckID = kk.Billndex.LoginId;
                      intFlag = bll_belrator_BillIndex.Add(kk.DbName, belrator_BillIndex, kk.EditionName);
                      // Unlike the print upload, a failed header insert stops the request before
                      // any detail rows are written.
                      if (intFlag == 0)
                      {
                          AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                          return JsonConvert.SerializeObject(AA);
                      }
                  }
                  catch (Exception)
                  {
                      AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                      return JsonConvert.SerializeObject(AA);
                  }

                #endregion

                #region  单据从表
                  try
                  {
                      Model.Belrator_BillIndex_List belrator_BillIndex_List = new Model.Belrator_BillIndex_List();

                      System.Data.DataTable dt = new System.Data.DataTable();
                      dt = ToDataTable(kk.BillList);
                      int Count = dt.Rows.Count;
                      for (int i = 0; i < Count; i++)
                      {
                          belrator_BillIndex_List.BillNumberID = sndex;
                          belrator_BillIndex_List.DetailRowID = dt.Rows[i]["detailRowID"].ToString().Trim();
                          belrator_BillIndex_List.PTypeID_ = dt.Rows[i]["pTypeID_"].ToString().Trim();
                          belrator_BillIndex_List.PTypeName = dt.Rows[i]["pTypeName"].ToString().Trim();
                          belrator_BillIndex_List.KTypeID_ = dt.Rows[i]["kTypeID_"].ToString().Trim();
                          belrator_BillIndex_List.KTypeID2_ = dt.Rows[i]["kTypeID2_"].ToString().Trim();
                          belrator_BillIndex_List.STypeID_ = dt.Rows[i]["sTypeID_"].ToString().Trim();
                          belrator_BillIndex_List.UnitID_ = dt.Rows[i]["unitID_"].ToString().Trim();
                          belrator_BillIndex_List.UintNum = dt.Rows[i]["unitNum"].ToString().Trim();//数量
                          belrator_BillIndex_List.UintName = dt.Rows[i]["uintName"].ToString().Trim();
                          // A conversion rate of "0" or blank is replaced by "1", so it is never
                          // zero or empty when stored.
                          belrator_BillIndex_List.UintRate = dt.Rows[i]["uintRate"].ToString().Trim();//换算率
                          if (belrator_BillIndex_List.UintRate == "0")
                          {
                              belrator_BillIndex_List.UintRate = "1";

                          }
                          if (belrator_BillIndex_List.UintRate == "")
                          {
                              belrator_BillIndex_List.UintRate = "1";
                          }

                          belrator_BillIndex_List.PDAQty = dt.Rows[i]["pDAQty"].ToString().Trim();//数量
                          belrator_BillIndex_List.PDAPrice = dt.Rows[i]["pDAPrice"].ToString().Trim();//单价
                          if (belrator_BillIndex_List.PDAPrice == "")
                          {
                              belrator_BillIndex_List.PDAPrice = "0";
                          }
                          belrator_BillIndex_List.PDADiscount = dt.Rows[i]["pDADiscount"].ToString().Trim();

                          // A blank discount is stored as "1", while a blank price and a blank
                          // discounted price become "0".
                          if (belrator_BillIndex_List.PDADiscount == "")
                          {
                              belrator_BillIndex_List.PDADiscount = "1";
                          }
                          belrator_BillIndex_List.PDADistPrice = dt.Rows[i]["pDADiscountPrice"].ToString().Trim();//折扣单价
                          if (belrator_BillIndex_List.PDADistPrice == "")
                          {
                              belrator_BillIndex_List.PDADistPrice = "0";
                          }
                          belrator_BillIndex_List.Comment = dt.Rows[i]["comment"].ToString().Trim();
                          belrator_BillIndex_List.DetailType_ = dt.Rows[i]["detailType"].ToString().Trim();
                          belrator_BillIndex_List.UsedType = dt.Rows[i]["usedType"].ToString().Trim();
                          belrator_BillIndex_List.ColorID = dt.Rows[i]["colorID"].ToString().Trim();
                          belrator_BillIndex_List.ColorName = dt.Rows[i]["colorName"].ToString().Trim();
                          belrator_BillIndex_List.SizeID = dt.Rows[i]["sizeID"].ToString().Trim();
                          belrator_BillIndex_List.SizeName = dt.Rows[i]["sizeName"].ToString().Trim();

                          belrator_BillIndex_List.Stockuniqueid = dt.Rows[i]["Stockuniqueid"].ToString().Trim();
                          belrator_BillIndex_List.Serial = dt.Rows[i]["serial"].ToString().Trim();
                          belrator_BillIndex_List.OrderID = dt.Rows[i]["orderID"].ToString().Trim();

                          belrator_BillIndex_List.GoodSorder = dt.Rows[i]["goodsorder"].ToString().Trim();
                          belrator_BillIndex_List.GoodsNumber = dt.Rows[i]["goodsnumber"].ToString().Trim();

                          belrator_BillIndex_List.ProduceDate = dt.Rows[i]["producedate"].ToString().Trim();

                          belrator_BillIndex_List.ValidDate = dt.Rows[i]["validdate"].ToString().Trim();


                          // Acceptance rows always carry a stock quantity of "0"; the client's
                          // StockQty is not read.
                          belrator_BillIndex_List.StockQty = "0";

                          // These three optional columns are stored untrimmed. A missing column is
                          // ignored here.
                          try
                          {
                              belrator_BillIndex_List.ParBarcode = dt.Rows[i]["ParBarcode"].ToString();//单位条码电子标签             
                              belrator_BillIndex_List.PackQty = dt.Rows[i]["PackQty"].ToString();//包装数量
                              belrator_BillIndex_List.PreferenTotal = dt.Rows[i]["PreferenTotal"].ToString();//优惠金额

                          }
                          catch
                          {

                          }
                          // Any row the list layer reports as 0 ends the request with FAI before
                          // posting; rows already added stay stored.
                          flag = bll_belrator_BillIndex_list.Add(kk.EditionName, kk.DbName, belrator_BillIndex_List);
                          if (flag == 0)
                          {
                              AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                              return JsonConvert.SerializeObject(AA);
                          }
                      }
                  }
                  catch (Exception)
                  {
                      AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                      return JsonConvert.SerializeObject(AA);
                  }
                #endregion

                #region 验收 （调用服务端进行验收 并生单 添加到客户历史）
                
                  //Posting
                  SubmitBill Submit = new SubmitBill();
                  bool IsSuccess = false;
                  // Posting runs only after the header and every detail row were written. Its
                  // result alone decides SUC or FAI.
                  IsSuccess = Submit.FZPosting(kk.DbName, kk.Billndex.STypeID_, kk.Billndex.OrderCode, kk.Billndex.ETypeID_, kk.Billndex.UserTypeID, kk.EditionName, kk.BillNumberID);
                  if (IsSuccess)
                  {
                      returnvalue = "SUC";
                  }
                  else
                  {
                      returnvalue = "FAI";
                  }
                  #endregion

                  AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                  return JsonConvert.SerializeObject(AA);
            }
            catch (Exception)
            {
                // Any exception outside the inner blocks, including one from posting, answers with
                // the current returnvalue. That is normally FAI, but it can be SUC if the
                // exception comes after posting succeeded.
                AA.Add(new ReturnValue() { ReturnValues = returnvalue });
                return JsonConvert.SerializeObject(AA);
            }
        }

        #region 报表查询
        /// <summary>
        /// 余额数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "余额数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockARTotalReport(string BelratorValue) 
        {
            try
            {
                JsonClass.GetStockARTotalReport obj = (Model.JsonClass.GetStockARTotalReport)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockARTotalReport));
                // A missing CodeWord throws on Trim and is caught below. Both a wrong and a
                // missing code word answer with an empty string, the same as any failure.
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                GetStockReport getstockreport = new GetStockReport();
                return JsonConvert.SerializeObject(getstockreport.GetStockARTotalReport(obj.EditionName, obj.DbName, obj.STypeID_, obj.KTypeID_, obj.LoginID));
            }
            catch (Exception)
            {
                // Callers get an empty string, not JSON, for every error, so they cannot tell a
                // rejected code word from a query failure.
                return "";
            }
        }

        /// <summary>
        /// 销售数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "销售数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleTotalReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockARTotalReport obj = (Model.JsonClass.GetStockARTotalReport)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockARTotalReport));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                GetStockReport getstockreport = new GetStockReport();
                return JsonConvert.SerializeObject(getstockreport.GetSaleTotalReport(obj.EditionName, obj.DbName, obj.STypeID_,obj.BeginDate, obj.EndDate));
            }
            catch (Exception)
            {
                return "";
            }
        }
        

        /// <summary>
        /// 库存状况报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存状况报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockReportRootObject obj = (Model.JsonClass.GetStockReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                int Count = 0;
                // An empty product ID is replaced by "00000" and Count stays 0. A non-empty ID
                // keeps its value and sets Count to 5.
                if (obj.PTypeID_.Trim() == "")
                {
                    obj.PTypeID_ = "00000";
                }
                else
                {
                    Count = 5;
                }
                GetStockReport getstockreport = new GetStockReport();
                // Other fields are passed as deserialized, so unset values arrive as null.
                return JsonConvert.SerializeObject(getstockreport.GetList(obj.EditionName, obj.DbName, obj.SortID, obj.KTypeID_, obj.PTypeID_, obj.STypeID_, Count, obj.LoginID, obj.CountNub,obj.NotZreo));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 库存状况明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存状况明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockMXReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockFZReportRootObject obj = (Model.JsonClass.GetStockFZReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockFZReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                int Count = 0;
                // Same rule as the stock report: empty product ID becomes "00000" with Count 0,
                // otherwise Count is 5.
                if (obj.PTypeID_.Trim() == "")
                {
                    obj.PTypeID_ = "00000";
                }
                else
                {
                    Count = 5;
                }
                GetStockMXReport getstockreport = new GetStockMXReport();
                // The two literal "1" arguments are fixed for every call from this endpoint.
                return JsonConvert.SerializeObject(getstockreport.GetList(obj.EditionName, obj.DbName, obj.KTypeID_, obj.PTypeID_, obj.ColorID, obj.SizeID, Count, obj.CountNub, obj.LoginID,"1","1" ,obj.NotZreo, obj.STypeID_));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 库存状况线性报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存状况线性报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockLinearReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockReportRootObject obj = (Model.JsonClass.GetStockReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                int Count = 0;
                // Same product ID and Count rule as the stock report.
                if (obj.PTypeID_.Trim() == "")
                {
                    obj.PTypeID_ = "00000";
                }
                else
                {
                    Count = 5;
                }
                GetStockReport getstockreport = new GetStockReport();
                return JsonConvert.SerializeObject(getstockreport.GetLinearList(obj.EditionName, obj.SortID, obj.KTypeID_, obj.PTypeID_, obj.STypeID_, Count, obj.CountNub, obj.LoginID, obj.DbName, obj.NotZreo));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 进销存明细账
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockDetailReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockDetailReportRootObject obj = (Model.JsonClass.GetStockDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockDetailReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                GetStockReport getstockreport = new GetStockReport();
                // Both dates are passed on as received; no range or format check happens here.
                return JsonConvert.SerializeObject(getstockreport.GetStockDetailReport(obj.EditionName, obj.DbName, obj.SortID, obj.BeginDate, obj.EndDate, obj.PTypeID_, obj.BTypeID_, obj.ETypeID_, obj.KTypeID_, obj.STypeID_, obj.CountNub, obj.LoginID));
            }
            catch (Exception)
            {
                return "";
            }
        }


        /// <summary>
        /// 货位库存报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "货位库存报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockCargoReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockAreaReportRootObject obj = (Model.JsonClass.GetStockAreaReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockAreaReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                GetStockReport getstockreport = new GetStockReport();
                // Only store, page count, login and cargo filters are passed on; SortID and
                // PTypeID_ are ignored by this report.
                return JsonConvert.SerializeObject(getstockreport.GetStockCargoReport(obj.EditionName, obj.DbName, obj.KTypeID_, obj.CountNub, obj.LoginID, obj.CargoID));
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 库存分布表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存分布表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockAreaReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockAreaReportRootObject obj = (Model.JsonClass.GetStockAreaReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockAreaReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                GetStockReport getstockreport = new GetStockReport();
                return JsonConvert.SerializeObject(getstockreport.GetStockAreaReport(obj.EditionName, obj.SortID, obj.KTypeID_, obj.PTypeID_, obj.STypeID_, obj.CountNub, obj.LoginID, obj.DbName, obj.CargoID,obj.ColorID,obj.SizeID));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 库存分布表 经销商版
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存分布表 经销商版")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string DelarsGetStockAreaReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetStockAreaReportRootObject obj = (Model.JsonClass.GetStockAreaReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetStockAreaReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                GetStockReport getstockreport = new GetStockReport();
                // Uses the same request type as the distribution report, but cargo, color and size
                // are not passed on.
                return JsonConvert.SerializeObject(getstockreport.GetDelarsList(obj.EditionName, obj.SortID, obj.KTypeID_, obj.PTypeID_, obj.STypeID_, obj.CountNub, obj.LoginID, obj.DbName));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 虚拟库存状况报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "虚拟库存状况报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetXNStockReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetXNStockReportRootObject obj = (Model.JsonClass.GetXNStockReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetXNStockReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                int Count = 0;
                // Here Count follows the ID length: empty gives "00000" with Count 5, and a
                // five-character ID such as "00001" gives 5 + 5 = 10.
                if (obj.PTypeID_.Trim() == "")
                {
                    obj.PTypeID_ = "00000";
                    Count = 5;
                }
                else
                {
                    Count = obj.PTypeID_.Length + 5;
                }
                GetStockReport getstockreport = new GetStockReport();
                return JsonConvert.SerializeObject(getstockreport.GetXNStockReport(obj.EditionName, obj.DbName, obj.SortID, obj.STypeID_, obj.KTypeID_, obj.PTypeID_, Count, obj.CountNub, obj.LoginID));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 虚拟库存分布表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "虚拟库存分布表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetXNStockAreaReport(string BelratorValue)
        {
            try
            {
                JsonClass.GetXNStockReportRootObject obj = (Model.JsonClass.GetXNStockReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetXNStockReportRootObject));
                if (obj.CodeWord.Trim() != "RalmevelWord")
                {
                    return "";
                }
                GetStockReport getstockreport = new GetStockReport();
                // No product ID default is applied here; an empty PTypeID_ is passed through as
                // is.
                return JsonConvert.SerializeObject(getstockreport.GetXNStockAreaReport(obj.EditionName, obj.SortID, obj.STypeID_, obj.KTypeID_, obj.PTypeID_, obj.CountNub, obj.LoginID, obj.DbName));
            }
            catch (Exception)
            {
                return "";
            }
        }
        #endregion
    }
}
