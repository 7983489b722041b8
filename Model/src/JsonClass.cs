using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Model
{
    /// <summary>
    /// Container for every request and reply shape. Each nested class is a plain property bag with
    /// no logic, so the JSON keys on the wire come straight from the property names as written
    /// here.
    /// </summary>
    public class JsonClass
    {
        /// <summary>
        /// Reply envelope. All three fields are strings, so callers compare Success as text rather
        /// than as a bool.
        /// </summary>
        public class ReturnList //返回实体类
        {
            /// <summary>
            /// 状态
            /// </summary>
            public string Success { get; set; }
            /// <summary>
            /// 类型
            /// </summary>
            public string MsgType { get; set; }
            /// <summary>
            /// 返回信息
            /// </summary>
            public string Detail { get; set; }
        }

        #region 会员卡充值
        /// <summary>
        /// Top-up request. PayMoney and Preferential are strings, so the receiving side parses
        /// them, and a blank or non-numeric value is not caught here.
        /// </summary>
        public class VipCardRechargeoObject //请求实体类
        {
            /// <summary>
            /// Renaming or recasing any property here changes the JSON key the server receives.
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string CardNO { get; set; }
            public string ETypeID_ { get; set; }
            public string STypeID_ { get; set; }
            public string PayAtypeID_ { get; set; }
            /// <summary>
            /// An amount sent as text. No range, sign or decimal rule is enforced in this class.
            /// </summary>
            public string PayMoney { get; set; }
            public string Preferential { get; set; }
            public string Comment { get; set; }
            public string BillCode { get; set; }
            public string CodeWord { get; set; }
            public string LoginID { get; set; }
        }
        #endregion

        #region 会员卡绑定客户
        /// <summary>
        /// Carries only the database, edition and one BTypeID_. There is no card number in this
        /// shape.
        /// </summary>
        public class UpLoadBtyBcardRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string BTypeID_ { get; set; }
        }
        #endregion

        #region 根据用户ID和类型获取签到签退状态
        /// <summary>
        /// Lookup keyed by LoginID within DbName and EditionName.
        /// </summary>
        public class GetUserKaoQinState
        {
            public string DbName { get; set; }
            public string LoginID { get; set; }
            public string EditionName { get; set; }
        }
        #endregion

        #region 填写意见备注
        /// <summary>
        /// SignType and SignID together pick the check-in record the remark attaches to. Say
        /// carries the remark text.
        /// </summary>
        public class SubmitKaoQinSay
        {
            public string DbName { get; set; }
            public string LoginID { get; set; }
            public string EditionName { get; set; }
            public string SignType { get; set; }
            public string SignID { get; set; }
            /// <summary>
            /// Date is free text, so its format has to match whatever the server parses.
            /// </summary>
            public string Date { get; set; }
            public string Say { get; set; }
        }
        #endregion

        #region 提交考勤
        /// <summary>
        /// One check-in submission. Position, distance and up to three images travel as strings in
        /// a single request.
        /// </summary>
        public class SubmitUserKaoQin
        {
            public string DbName { get; set; }
            public string LoginID { get; set; }
            public string LoginName { get; set; }
            public string EditionName { get; set; }
            public string SignType { get; set; }
            /// <summary>
            /// Longitude and Latitude are strings, so precision is whatever text the caller
            /// produces, and no numeric validation happens here.
            /// </summary>
            public string Longitude { get; set; }
            public string Latitude { get; set; }
            public string Address { get; set; }
            public string Distance { get; set; }
            /// <summary>
            /// Image1 to Image3 are fixed slots rather than a list. A fourth image has nowhere to
            /// go without adding a property.
            /// </summary>
            public string Image1 { get; set; }
            public string Image2 { get; set; }
            public string Image3 { get; set; }
            public string Say { get; set; }
            public string PhoneNum { get; set; }
        }
        #endregion

        #region 获取考勤
        /// <summary>
        /// BeginDate and EndDate bound the query. State and OneSelf are passed through as text
        /// filters.
        /// </summary>
        public class GetUserKaoQinList
        {
            public string DbName { get; set; }
            public string LoginID { get; set; }
            public string EditionName { get; set; }
            public string BeginDate { get; set; }
            public string EndDate { get; set; }
            /// <summary>
            /// UseID sits beside LoginID as a separate field, so the two can carry different users.
            /// </summary>
            public string UseID { get; set; }
            public string State { get; set; }
            public string OneSelf { get; set; }
        }
        #endregion

        #region 经销销售汇总表WN
        /// <summary>
        /// Summary report query filtered by KTypeID_ and STypeID_ over a date range.
        /// </summary>
        public class GetStockARTotalReport //请求实体类
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string KTypeID_ { get; set; }
            public string CodeWord { get; set; }
            public string STypeID_ { get; set; }
            public string LoginID { get; set; }
            public string BeginDate { get; set; }
            public string EndDate { get; set; }
        }
        #endregion

        #region 客户日记
        /// <summary>
        /// 客户日记订单详情
        /// </summary>
        public class BillList
        {
            /// <summary>
            /// One detail line of an order. Its BillNumberID should match the header and the
            /// enclosing RootObject, because nothing here ties them together.
            /// </summary>
            public string BillNumberID { get; set; }
            public string Comment { get; set; }
            public string DetailRowID { get; set; }
            public string KTypeID2_ { get; set; }
            public string KTypeID_ { get; set; }
            /// <summary>
            /// PDADiscount, PDADiscountPrice, PDAPrice and PDAQty are strings. Any total derived
            /// from them is computed elsewhere after parsing.
            /// </summary>
            public string PDADiscount { get; set; }
            public string PDADiscountPrice { get; set; }
            public string stockuniqueid { get; set; }
            /// <summary>
            /// ColorID and SizeID carry the variant of a line. For items without variants, these
            /// fields are simply left unset.
            /// </summary>
            public string ColorID { get; set; }
            public string ColorName { get; set; }
            public string SizeID { get; set; }
            public string SizeName { get; set; }
            public string STypeID_ { get; set; }
            public string PDAPrice { get; set; }
            public string PDAQty { get; set; }
            public string PTypeID_ { get; set; }
            public string PTypeName { get; set; }
            /// <summary>
            /// UintName and UintRate are spelled as shown, and the server reads these exact keys,
            /// so correcting the spelling would break the wire contract.
            /// </summary>
            public string UintName { get; set; }
            public string UintRate { get; set; }
            public string UnitID_ { get; set; }
            /// <summary>
            /// UnitNum and UintRate travel independently. No conversion between units happens in
            /// this class.
            /// </summary>
            public string UnitNum { get; set; }
            public string DetailType { get; set; }
            public string UsedType { get; set; }
            public string Serial { get; set; }
            public string Goodsorder { get; set; }
            public string Goodsnumber { get; set; }
            public string Producedate { get; set; }
            public string Validdate { get; set; }
            public string OrderID { get; set; }
            public string ParBarcode { get; set; }
            public string PackQty { get; set; }
            public string PreferenTotal { get; set; }
            public string DistTotal { get; set; }
            /// <summary>
            /// StockQty exists here but not in YanhuoBillList, which otherwise mirrors this class.
            /// </summary>
            public string StockQty { get; set; }
        }
        /// <summary>
        /// Order header that pairs with a list of BillList rows inside RootObject.
        /// </summary>
        public class Billndex //客户日记订单
        {
            public string STypeID_ { get; set; }
            public string STypeID2_ { get; set; }
            public string ImgIn { get; set; }
            public string LoginId { get; set; }
            public string LoginName { get; set; }
            public string BarterType { get; set; }
            public string BTypeID_ { get; set; }
            public string BillDate { get; set; }
            public string BillCode { get; set; }
            public string BillNumberID { get; set; }
            public string BillType { get; set; }
            public string BillTypeID { get; set; }
            public string Comment { get; set; }
            public string DTypeID_ { get; set; }
            public string ETypeID_ { get; set; }
            public string KTypeID2_ { get; set; }
            public string KTypeID_ { get; set; }
            public string PriceTrack { get; set; }
            public string UserFullName { get; set; }
            public string UserTypeID { get; set; }
            public string Logindate { get; set; }
            public string PreferenceMoney { get; set; }
            public string PayATypeID_ { get; set; }
            public string PayATypeName { get; set; }
            public string PayMoney { get; set; }
            /// <summary>
            /// sumQty and sumTotal are sent as given. Nothing here checks them against the BillList
            /// rows.
            /// </summary>
            public string sumQty { get; set; }
            public string sumTotal { get; set; }
            public string OrderCode { get; set; }
            public string VipCardID { get; set; }
            /// <summary>
            /// isDEALER, IfEditBill and the cargo fields exist only on this header, not on
            /// YanhuoBillndex.
            /// </summary>
            public string isDEALER { get; set; }
            public string BillImage { get; set; }
            public string IfEditBill { get; set; }
            public string PosID { get; set; }
            public string CargoID { get; set; }
            public string CargoName { get; set; }
            public string CargoID2 { get; set; }
            public string CargoName2 { get; set; }
            public string DlyAccount { get; set; }
            public string Explain { get; set; }
            public string PHID { get; set; }
        }
        /// <summary>
        /// Full order payload. BillNumberID appears here, on the header and on every line, so all
        /// copies must agree.
        /// </summary>
        public class RootObject //请求实体类
        {
            /// <summary>
            /// 订单详情
            /// </summary>
            public List<BillList> BillList { get; set; }
            public string BillNumberID { get; set; }
            public string DbName { get; set; }
            public string EditionName { get; set; }
            /// <summary>
            ///  订单
            /// </summary>
            public Billndex Billndex { get; set; }
        }
        #endregion

        #region 促销日记
        /// <summary>
        /// 客户日记订单详情
        /// </summary>
        public class YanhuoBillList
        {
            /// <summary>
            /// Same fields as BillList except StockQty and DistTotal. A change to one class is not
            /// reflected in the other.
            /// </summary>
            public string BillNumberID { get; set; }
            public string Comment { get; set; }
            public string DetailRowID { get; set; }
            public string KTypeID2_ { get; set; }
            public string KTypeID_ { get; set; }
            public string PDADiscount { get; set; }
            public string PDADiscountPrice { get; set; }
            public string stockuniqueid { get; set; }
            public string ColorID { get; set; }
            public string ColorName { get; set; }
            public string SizeID { get; set; }
            public string SizeName { get; set; }
            public string STypeID_ { get; set; }
            public string PDAPrice { get; set; }
            public string PDAQty { get; set; }
            public string PTypeID_ { get; set; }
            public string PTypeName { get; set; }
            public string UintName { get; set; }
            public string UintRate { get; set; }
            public string UnitID_ { get; set; }
            public string UnitNum { get; set; }
            public string DetailType { get; set; }
            public string UsedType { get; set; }
            public string Serial { get; set; }
            public string Goodsorder { get; set; }
            public string Goodsnumber { get; set; }
            public string Producedate { get; set; }
            public string Validdate { get; set; }
            public string OrderID { get; set; }
            public string ParBarcode { get; set; }
            public string PackQty { get; set; }
            public string PreferenTotal { get; set; }
        }
        /// <summary>
        /// Mirrors Billndex up to VipCardID, without the dealer, edit, cargo, account and explain
        /// fields.
        /// </summary>
        public class YanhuoBillndex //客户日记订单
        {
            public string STypeID_ { get; set; }
            public string STypeID2_ { get; set; }
            public string ImgIn { get; set; }
            public string LoginId { get; set; }
            public string LoginName { get; set; }
            public string BarterType { get; set; }
            public string BTypeID_ { get; set; }
            public string BillDate { get; set; }
            public string BillCode { get; set; }
            public string BillNumberID { get; set; }
            public string BillType { get; set; }
            public string BillTypeID { get; set; }
            public string Comment { get; set; }
            public string DTypeID_ { get; set; }
            public string ETypeID_ { get; set; }
            public string KTypeID2_ { get; set; }
            public string KTypeID_ { get; set; }
            public string PriceTrack { get; set; }
            public string UserFullName { get; set; }
            public string UserTypeID { get; set; }
            public string Logindate { get; set; }
            public string PreferenceMoney { get; set; }
            public string PayATypeID_ { get; set; }
            public string PayATypeName { get; set; }
            public string PayMoney { get; set; }
            public string sumQty { get; set; }
            public string sumTotal { get; set; }
            public string OrderCode { get; set; }
            public string VipCardID { get; set; }
        }
        /// <summary>
        /// Payload shaped like RootObject but typed to the Yanhuo classes. The key is still
        /// BillList, so both payloads share the same JSON layout for lines.
        /// </summary>
        public class YanhuoRootObject //请求实体类
        {
            /// <summary>
            /// 订单详情
            /// </summary>
            public List<YanhuoBillList> BillList { get; set; }
            public string BillNumberID { get; set; }
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public YanhuoBillndex Billndex { get; set; }
        }
        #endregion

        #region 考察日记
        /// <summary>
        /// Visit log with a list of VisitPlan rows. It carries Name, BillDate and Comment for the
        /// log as a whole.
        /// </summary>
        public class VisitPlanRootObject //请求实体类
        {
            /// <summary>
            /// Key is VisitPlan, the same as the row type's name. A null list serializes as null.
            /// </summary>
            public List<VisitPlan> VisitPlan { get; set; }
            public string BillNumberID { get; set; }
            public string DbName { get; set; }
            public string Name { get; set; }
            public string LoginID { get; set; }
            public string LoginName { get; set; }
            public string BillDate { get; set; }

            public string Comment { get; set; }

            public string CodeWord { get; set; }
        }
        /// <summary>
        /// One customer entry in the visit log. BtypeID here is cased differently from BTypeID_
        /// elsewhere, and the key is sent as written.
        /// </summary>
        public class VisitPlan
        {
            public string BtypeID { get; set; }
            public string BtypeName { get; set; }


            public string Comment { get; set; }



        }
        #endregion

        #region 过账
        /// <summary>
        /// Posting request identified by BillNumberID alone.
        /// </summary>
        public class UpLoadBillPosting
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string BillNumberID { get; set; }
            public string CodeWord { get; set; }
        }
        #endregion

        #region 库存报表
        /// <summary>
        /// NotZreo is an int, so if left unset it serializes as 0 instead of being omitted.
        /// </summary>
        public class GetStockReportRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string SortID { get; set; }
            public string KTypeID_ { get; set; }
            public string PTypeID_ { get; set; }
            public string CountNub { get; set; }
            public string CodeWord { get; set; }
            public string LoginID { get; set; }
            public string STypeID_ { get; set; }
            /// <summary>
            /// The spelling NotZreo is the wire key and must stay as is. Its default of 0 is what
            /// an unset caller sends.
            /// </summary>
            public int NotZreo { get; set; }

        }
        #endregion

        #region 服装库存报表
        /// <summary>
        /// Variant stock query that adds ColorID and SizeID. It has both a string show0 and an int
        /// NotZreo.
        /// </summary>
        public class GetStockFZReportRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string ColorID { get; set; }
            public string KTypeID_ { get; set; }
            public string PTypeID_ { get; set; }
            public string SizeID { get; set; }
            public string CountNub { get; set; }
            public string CodeWord { get; set; }
            public string STypeID_ { get; set; }
            public string LoginID { get; set; }
            /// <summary>
            /// show0 is text while NotZreo is an int, so the two zero-related filters are typed
            /// differently.
            /// </summary>
            public string show0 { get; set; }

            public int NotZreo { get; set; }

        }
        #endregion

        #region 库存变动明细表
        /// <summary>
        /// Stock movement detail. The documented SortID values are 0 for code order and 1 for name
        /// order, carried as text.
        /// </summary>
        public class GetStockDetailReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型（0商品代码排序,1商品名称排序）
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 商品类型ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 业务类型ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 操作员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region 库存预警报表
        /// <summary>
        /// Stock warning query. It has LoginID first and adds CargoID, ColorID and SizeID at the
        /// end.
        /// </summary>
        public class GetStockAreaReportRootObject
        {
            public string LoginID { get; set; }
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 单据ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            public string CodeWord { get; set; }
            public string CargoID { get; set; }
            public string ColorID { get; set; }
            public string SizeID { get; set; }
        }
        #endregion

        #region 序列号报表
        /// <summary>
        /// Serial-number stock query with the same filter set as the stock warning query, minus the
        /// cargo and variant fields.
        /// </summary>
        public class GetXNStockReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 单据ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            public string CodeWord { get; set; }
            public string LoginID { get; set; }
        }
        #endregion

        #region 拜访统计
        /// <summary>
        /// Visit count per user and Date. ZT is passed through as text.
        /// </summary>
        public class BaiFangCountRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 日期
            /// </summary>
            public string Date { get; set; }
            /// <summary>
            /// 拜访状态
            /// </summary>
            public string ZT { get; set; }
            public string CountNub { get; set; }
        }
        #endregion

        #region 客户动态汇总表
        /// <summary>
        /// isShowAPZero and isShowARZero are separate text flags, so either side's zero rows can be
        /// toggled independently.
        /// </summary>
        public class GetBTypeAPTotalReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 求单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 公司ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 分页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            public string isShowAPZero { get; set; }
            public string isShowARZero { get; set; }
        }
        #endregion

        #region 往来单位对账列表
        /// <summary>
        /// Same as the summary shape above, plus SortID.
        /// </summary>
        public class GetBTypeAPTotalLinearReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            ///  求单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 公司ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 分页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            public string SortID { get; set; }
            public string isShowAPZero { get; set; }
            public string isShowARZero { get; set; }
        }
        #endregion

        #region 客户欠款列表（按明细单位）
        /// <summary>
        /// Receivable list with no LoginID, unlike most report queries in this file.
        /// </summary>
        public class GetReceivableListReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            ///  单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 应收欠款汇总表
        /// <summary>
        /// Summary by ATypeID_. Its detail counterpart below adds only BeginDate and EndDate.
        /// </summary>
        public class GetATypeTotalReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型ID
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 科目类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 科目ID
            /// </summary>
            public string ATypeID_ { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 应收欠款明细表
        public class GetATypeTotalDetailReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型ID
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 科目类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 科目ID
            /// </summary>
            public string ATypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 商品销售利润表
        /// <summary>
        /// NotZreo is documented as 0 to load and 1 to skip. Because it is an int, a caller that
        /// never sets it asks for zero rows to be loaded.
        /// </summary>
        public class GetPTypeSaleReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型ID
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品类型ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 业务类型ID
            /// </summary>
            public string DTypeID_ { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 是否加载0库存商品（0为加载，1为不加载）
            /// </summary>
            public int NotZreo { get; set; }
            /// <summary>
            /// 分组信息
            /// </summary>
            public string GroupID { get; set; }
        }
        #endregion

        #region 销售利润表
        /// <summary>
        /// Same filters as the product profit query except GroupID. It carries the same NotZreo int
        /// default.
        /// </summary>
        public class GetSaleDetailReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型ID
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品类型ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 是否加载0库存商品（0为加载，1为不加载）
            /// </summary>
            public int NotZreo { get; set; }
            /// <summary>
            /// 业务类型ID
            /// </summary>
            public string DTypeID_ { get; set; }
        }
        #endregion

        #region FZ查询进销存单据开始时间结束时间以及单据类型
        /// <summary>
        /// Filters use Etype, Btype and Ktype casing, unlike the ETypeID_ style elsewhere. The keys
        /// go out exactly as cased here.
        /// </summary>
        public class FZSearchLoadVchTypeRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string BeginDate { get; set; }
            public string EndDate { get; set; }
            public string Number { get; set; }
            public string EtypeID_ { get; set; }
            public string BtypeID_ { get; set; }
            public string KtypeID_ { get; set; }
            public string KtypeID2_ { get; set; }
            public string PtypeID_ { get; set; }
            public string BranchID_ { get; set; }
            public string BranchID2_ { get; set; }
            public string CountNub { get; set; }
            public string CodeWord { get; set; }
            public string LoginID { get; set; }
        }
        #endregion

        #region FZ查询进销存单据开始时间结束时间以及单据类型
        /// <summary>
        /// Detail lookup keyed by Vchcode, optionally narrowed by PtypeID_.
        /// </summary>
        public class FZSearchLoadVchTypeDetailRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string Vchcode { get; set; }
            public string PtypeID_ { get; set; }
            public string CountNub { get; set; }
            public string CodeWord { get; set; }
            public string LoginID { get; set; }
        }
        #endregion

        #region FZ查询进销存单据列表信息
        /// <summary>
        /// State is documented as 1 for audited, 0 for unaudited, and empty for all. Send an empty
        /// string rather than null if the server distinguishes the two.
        /// </summary>
        public class FZSearchFZGetBillCourseRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 审核状态【1，已审核；0未审核；空：全部】
            /// </summary>
            public string State { get; set; }
            /// <summary>
            /// 操作员ID
            /// </summary>
            public string EtypeID_ { get; set; }
            /// <summary>
            /// 单号
            /// </summary>
            public string BillCode { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KtypeID_ { get; set; }
            /// <summary>
            /// 调动仓库ID
            /// </summary>
            public string KtypeID2_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PtypeID_ { get; set; }
            /// <summary>
            /// 保存开始时间
            /// </summary>
            public string SaveBeginDate { get; set; }
            /// <summary>
            /// 保存结束时间
            /// </summary>
            public string SaveEnddate { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string StypeID_ { get; set; }
            /// <summary>
            /// 分页条数
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 密码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// loginID
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region GetFZFZGetBillCourseDetail
        /// <summary>
        /// Detail for one Vchcode, with paging in CountNub.
        /// </summary>
        public class GetFZFZGetBillCourseDetailRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 单据代码
            /// </summary>
            public string Vchcode { get; set; }
            /// <summary>
            /// 分页条数
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 密码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// loginID
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region 业务往来统计（按单据类型，经手人）
        /// <summary>
        /// IsBusiness 0 drops rows with an empty business number. DJTQ 0, 1 and 2 select all, not
        /// yet due, and due. ZT 0 and 1 select unfinished and finished. All of these are text.
        /// </summary>
        public class GetBusinessInReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型(0默认不排序,1按单据号/摘要排序)
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 是否业务单据(0过滤掉业务单号为空的，1显示)
            /// </summary>
            public string IsBusiness { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 经手人ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 经手人ID2
            /// </summary>
            public string ETypeID2_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DTypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 单号
            /// </summary>
            public string BillCode { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string BillType { get; set; }
            /// <summary>
            /// 摘要
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 交货开始时间
            /// </summary>
            public string JHBeginDate { get; set; }
            /// <summary>
            /// 交货结束时间
            /// </summary>
            public string JHEndDate { get; set; }
            /// <summary>
            /// 状态(0未完成，1完成)
            /// </summary>
            public string ZT { get; set; }
            /// <summary>
            /// 订单交货期限(0全部，1未到，2已到)
            /// </summary>
            public string DJTQ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region 业务往来单据(按单号)
        /// <summary>
        /// Header lookup by BillTypeID plus BillNumberID. It has no paging field.
        /// </summary>
        public class GetBusinessBillReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型(0默认不排序,1按单据号/摘要排序)
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 是否业务单据(0过滤掉业务单号为空的，1显示)
            /// </summary>
            public string IsBusiness { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string BillTypeID { get; set; }
            /// <summary>
            /// 单据ID
            /// </summary>
            public string BillNumberID { get; set; }
        }
        #endregion

        #region 业务往来单据明细(按单号)
        /// <summary>
        /// UsedType is documented as 1 to 4 for purchase, return, sale and sale-return detail.
        /// </summary>
        public class GetBusinessBillListReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型(0默认不排序,1按单据号/摘要排序)
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 用于类型(1采购明细，2退货明细，3销售明细，4销退明细)
            /// </summary>
            public string UsedType { get; set; }
            /// <summary>
            /// 是否业务单据(0过滤掉业务单号为空的，1显示)
            /// </summary>
            public string IsBusiness { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string BillTypeID { get; set; }
            /// <summary>
            /// 单据ID
            /// </summary>
            public string BillNumberID { get; set; }
            /// <summary>
            /// 总条数
            /// </summary>
            public string CountNub { get; set; }
        }
        #endregion

        #region Successs
        /// <summary>
        /// Reply with only the Success field, for calls that return nothing else.
        /// </summary>
        public class Successs
        {
            /// <summary>
            /// 状态
            /// </summary>
            public string Success { get; set; }
        }
        #endregion

        #region 更新图片数据
        /// <summary>
        /// xiwamaxtime is lower-cased here but XiwamaxTime in the catering variant. Each key is
        /// sent as written.
        /// </summary>
        public class UpdateRalmevelDatabaseRootObject //请求实体类
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string Version { get; set; }
            public string CodeWord { get; set; }
            public string xiwamaxtime { get; set; }

        }
        #endregion

        #region 查看商品图片GetPTypeImage
        /// <summary>
        /// NubCount, not CountNub, is the key for the image count here.
        /// </summary>
        public class GetPTypeImageRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 商品代码
            /// </summary>
            public string PtypeID_ { get; set; }
            /// <summary>
            /// 图片条数
            /// </summary>
            public string NubCount { get; set; }

        }
        #endregion

        #region 更新餐饮图片数据
        /// <summary>
        /// Table selects which image table is synced, together with XiwamaxTime and XiwamaxNumber.
        /// </summary>
        public class UpdateRalmevelCYDatabaseRootObject //请求实体类
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            public string XiwamaxTime { get; set; }

            /// <summary>
            /// 数量
            /// </summary>
            public string XiwamaxNumber { get; set; }

            /// <summary>
            /// 图片标类型
            /// </summary>
            public string Table { get; set; }

        }
        #endregion

        #region 获取时间
        /// <summary>
        /// Time query carrying Version and CodeWord but no LoginID.
        /// </summary>
        public class GetDBtimeRootObject //请求实体类
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 版本信息
            /// </summary>
            public string Version { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }
        /// <summary>
        /// Smallest request here, with DbName and CodeWord only.
        /// </summary>
        public class GetDBSizeRootObject //请求实体类
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 查看商品图片
        /// <summary>
        /// Image lookup by PtypeID_ without paging.
        /// </summary>
        public class GetImagesRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string PtypeID_ { get; set; }
            public string CodeWord { get; set; }
        }
        #endregion

        #region 请求上传图片
        /// <summary>
        /// Upload payload. BillID appears on the root, on Upbillindex and (as Billid) on every
        /// UPbillList row, and these should match.
        /// </summary>
        public class UploadImageRootObject
        {
            /// <summary>
            /// Keys UPbillList and Upbillindex use the mixed casing shown, and the server reads
            /// them that way.
            /// </summary>
            public List<UploadImageBillindexList> UPbillList { get; set; }
            /// <summary>
            /// 单号
            /// </summary>
            public string BillID { get; set; }
            /// <summary>
            /// 数据库名
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            public UploadImageBillindex Upbillindex { get; set; }
        }

        /// <summary>
        /// Header for an image upload. GPS is one text field, while Address is stored separately.
        /// </summary>
        public class UploadImageBillindex
        {
            /// <summary>
            /// 单号
            /// </summary>
            public string BillID { get; set; }
            public string BTypeID_ { get; set; }
            public string BtypeName { get; set; }

            public string Billdate { get; set; }
            public string ETypeID_ { get; set; }
            public string DeviceID { get; set; }
            public string GPS { get; set; }

            public string Address { get; set; }
            public string Comment { get; set; }

            public string Deleted { get; set; }

            public string Isstop { get; set; }

            public string Zt { get; set; }
            public string Obligate2 { get; set; }

            public string Obligate1 { get; set; }
        }
        /// <summary>
        /// One image row. ImgIn carries the image content as text, so its size drives request size.
        /// </summary>
        public class UploadImageBillindexList
        {
            /// <summary>
            /// 单号
            /// </summary>
            public string Billid { get; set; }
            public string ImageTypeid { get; set; }
            /// <summary>
            /// 资源
            /// </summary>
            public string ImgIn { get; set; }

            public string Times { get; set; }
            public string Detailrowid { get; set; }
            public string Comment { get; set; }

            public string Deleted { get; set; }

            public string Isstop { get; set; }
            public string Obligate2 { get; set; }

            public string Obligate1 { get; set; }
        }
        #endregion

        #region 通知公告列表实体
        /// <summary>
        /// Notice list with three Obligate fields passed through unchanged.
        /// </summary>
        public class GetComNoticeRootObject
        {
            public string EditionName { get; set; }
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
            public string Obligate { get; set; }
            public string Obligate1 { get; set; }
            public string Obligate2 { get; set; }
        }
        #endregion

        #region 商品图片列表实体
        /// <summary>
        /// Image list paged by CountNub for one PTypeID_.
        /// </summary>
        public class GetPtypeImagesRootObject
        {
            public string EditionName { get; set; }
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 商品
            /// </summary>
            public string PTypeID_ { get; set; }
        }
        #endregion

        #region 昨日销售单唯一标识
        /// <summary>
        /// Request with Version and CodeWord but no date fields. The date scope is decided by the
        /// server.
        /// </summary>
        public class ZtUniqueRootObject
        {
            public string EditionName { get; set; }
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
            public string Version { get; set; }
        }
        #endregion

        #region 单据审核查询实体类
        /// <summary>
        /// IfAudit is documented as 0 for not audited and 1 for audited, as text.
        /// </summary>
        public class GetApprovedRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string STypeID_ { get; set; }
            public string ETypeID_ { get; set; }
            public string BeginDate { get; set; }
            public string EndDate { get; set; }
            public string BillCode { get; set; }
            public string BillTypeID { get; set; }
            public string Comment { get; set; }
            /// <summary>
            ///  审核状态（0未审核，1已审核）
            /// </summary>
            public string IfAudit { get; set; }

        }
        #endregion

        #region 查看单据审核请求
        /// <summary>
        /// BillNumberId is cased Id here but ID in most other classes.
        /// </summary>
        public class GetAnditsRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string ETypeID_ { get; set; }
            public string STypeID_ { get; set; }
            public string BillNumberId { get; set; }
            public string BillIndexType { get; set; }


        }
        #endregion

        #region 单据审核
        /// <summary>
        /// Review action on NBillID. AudStat and AudExplain carry the decision and its note.
        /// </summary>
        public class GetReviewRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string ETypeID_ { get; set; }
            public string STypeID_ { get; set; }
            public string NBillID { get; set; }
            public string AudStat { get; set; }
            public string AudExplain { get; set; }
            public string BillIndexType { get; set; }
            public string strReturnBillCode { get; set; }

        }
        #endregion

        #region 单据审核日期人员返回
        /// <summary>
        /// Looks up audit date and person by NBillID and BillTypeID.
        /// </summary>
        public class GetBillDateorPersonRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string STypeID_ { get; set; }
            public string ETypeID_ { get; set; }
            public string NBillID { get; set; }

            public string BillTypeID { get; set; }
        }
        #endregion

        #region 签到签退实体类
        /// <summary>
        /// QianType is documented as 0 for sign-in and 1 for sign-out. The Obligate field is
        /// documented as Deleted.
        /// </summary>
        public class BaiduSignRootObject
        {
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 登录人ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 登录人姓名
            /// </summary>
            public string LoginName { get; set; }
            /// <summary>
            /// 在线状态
            /// </summary>
            public string OnLinetype { get; set; }
            /// <summary>
            /// 签到类型（0:签到,1:签退）
            /// </summary>
            public string QianType { get; set; }
            /// <summary>
            /// 签到签退日期
            /// </summary>
            public string Datetime { get; set; }

            public string BTypeID_ { get; set; }
            /// <summary>
            /// 状态
            /// </summary>
            public string State { get; set; }
            public string DepartmentID { get; set; }
            public string DepartmentName { get; set; }
            /// <summary>
            /// Position and Accuracy are text and pass through without parsing here.
            /// </summary>
            public string Longitude { get; set; }
            public string Latitude { get; set; }
            public string Address { get; set; }
            public string Accuracy { get; set; }
            public string IMEI { get; set; }
            /// <summary>
            /// 手机号
            /// </summary>
            public string Phonenub { get; set; }
            /// <summary>
            /// Deleted
            /// </summary>
            public string Obligate { get; set; }
            public string Obligate1 { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            public string CodeWord { get; set; }
            /// <summary>
            /// LodeID is a separate key from LoginID and is sent as written.
            /// </summary>
            public string LodeID { get; set; }
        }
        #endregion

        #region 查看签到详细列表
        /// <summary>
        /// Sign-in list for one LoginID over a date range.
        /// </summary>
        public class GetBaiduSignRootObject
        {
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 人员ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 查看签到详细列表
        /// <summary>
        /// Same as the list above, plus SignType to filter by type.
        /// </summary>
        public class GetBaiduSignBySignTypeRootObject
        {
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 人员ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 签到类型
            /// </summary>
            public string SignType { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 客户价格表（在线）
        /// <summary>
        /// Price history for a product and customer pair, paged by CountNub.
        /// </summary>
        public class GetPriceTrackOnLineRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 商品
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 业务类型
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 条数
            /// </summary>
            public string CountNub { get; set; }
        }
        #endregion

        #region GetSerial序列号查询
        /// <summary>
        /// Exact serial lookup within one KTypeID_.
        /// </summary>
        public class GetSerialRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 仓库
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 序列号
            /// </summary>
            public string Serial { get; set; }
        }
        #endregion

        #region 序列号追踪
        /// <summary>
        /// The serial is keyed PTypeSerial here, not Serial.
        /// </summary>
        public class GetSerialTrackOnLineRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 序列号
            /// </summary>
            public string PTypeSerial { get; set; }
        }

        #endregion

        #region 序列号库存
        public class GetSerialStockRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
        }
        #endregion

        #region 序列号单据明细
        /// <summary>
        /// Serial detail for one bill, optionally narrowed by PTypeID_.
        /// </summary>
        public class GetSerialBillRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 单据ID
            /// </summary>
            public string BillNumberId { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string BillType { get; set; }
            /// <summary>
            /// 业务单据
            /// </summary>
            public string IsBusiness { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
        }

        #endregion

        #region AppSendNoticeRootObject 发送消息
        /// <summary>
        /// ReciveID and ReciveName are documented as comma-separated lists that may mix both kinds
        /// of id. Their order must pair names with ids.
        /// </summary>
        public class AppSendNoticeRootObject
        {
            /// <summary>
            /// 数据库
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 标题
            /// </summary>
            public string NoticeTitle { get; set; }
            /// <summary>
            /// 内容
            /// </summary>
            public string Content { get; set; }
            /// <summary>
            /// 时间
            /// </summary>
            public string Time { get; set; }
            /// <summary>
            /// 工号编号
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 接受消息id（bid,eid可用，用逗号隔开）
            /// </summary>
            public string ReciveID { get; set; }
            /// <summary>
            ///  发送人名称
            /// </summary>
            public string EmplyeeName { get; set; }
            /// <summary>
            ///  接受人名称（bid,eid可用，用逗号隔开）
            /// </summary>
            public string ReciveName { get; set; }
            /// <summary>
            /// 校验
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 会员卡信息返回实体
        /// <summary>
        /// 会员卡查询
        /// </summary>
        public class GetVipCardRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            /// <summary>
            /// 卡号
            /// </summary>
            public string VipCardCode { get; set; }
            /// <summary>
            /// 姓名
            /// </summary>
            public string VipCardName { get; set; }
            /// <summary>
            /// 电话
            /// </summary>
            public string VipCardPhone { get; set; }
            public string CodeWord { get; set; }
            /// <summary>
            /// 开始日期
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束日期
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 会员卡类型
            /// </summary>
            public string CardType { get; set; }
            /// <summary>
            /// 会员卡状态
            /// </summary>
            public string CardZT { get; set; }
            public string CountNub { get; set; }

        }
        #endregion

        #region 查询商品所有尺码
        /// <summary>
        /// 查询商品所有尺码
        /// </summary>
        public class GetGoodsNumberRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            public string CodeWord { get; set; }

        }
        #endregion


        #region 查询商品所有尺码追踪
        /// <summary>
        /// 查询商品所有尺码
        /// </summary>
        public class GetGoodsNumberTrackRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 工号
            /// </summary>
            public string JobNumber { get; set; }
            public string CodeWord { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }

        }
        #endregion

        #region 增加新往来单位
        /// <summary>
        /// 请求实体类
        /// </summary>
        public class AddNewBtypeRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// Parid places the new record under a parent.
            /// </summary>
            public string Parid { get; set; }
            /// <summary>
            /// 往来单位编码
            /// </summary>
            public string UserCode { get; set; }
            /// <summary>
            /// 往来单位全称
            /// </summary>
            public string FullName { get; set; }
            /// <summary>
            /// 地址
            /// </summary>
            public string TelAndAddress { get; set; }
            /// <summary>
            /// 联系人1
            /// </summary>
            public string LinkMan1 { get; set; }
            /// <summary>
            /// 电话
            /// </summary>
            public string LinkMobile1 { get; set; }
            /// <summary>
            /// 手机
            /// </summary>
            public string LinkTel1 { get; set; }
            /// <summary>
            /// 联系人备注
            /// </summary>
            public string LinkComment1 { get; set; }
            /// <summary>
            /// 易派价格
            /// </summary>
            public string PriceType { get; set; }
            /// <summary>
            /// 经理ID
            /// </summary>
            public string ETypeID { get; set; }
            /// <summary>
            /// 修改原因
            /// </summary>
            public string UpdateReason { get; set; }
            /// <summary>
            /// 图片1
            /// </summary>
            public string Image1 { get; set; }
            /// <summary>
            /// 图片2
            /// </summary>
            public string Image2 { get; set; }
            /// <summary>
            /// 图片3
            /// </summary>
            public string Image3 { get; set; }
            /// <summary>
            /// 经度
            /// </summary>
            public string Longitude { get; set; }
            /// <summary>
            /// 纬度
            /// </summary>
            public string Latitude { get; set; }
            /// <summary>
            /// 距离
            /// </summary>
            public string Distance { get; set; }
            /// <summary>
            /// 线路ID
            /// </summary>
            public string LineID { get; set; }
            /// <summary>
            /// 经办人ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 汇总往来单位ID
            /// </summary>
            public string GatherBTypeID { get; set; }
            /// <summary>
            /// 拼音
            /// </summary>
            public string NamePY { get; set; }

            /// <summary>
            /// 共享
            /// </summary>
            public string STypeID { get; set; }

        }
        #endregion

        #region 修改往来单位信息
        /// <summary>
        /// 请求实体类
        /// </summary>
        public class UpdateNewBtypeRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 往来单位编码
            /// </summary>
            public string UserCode { get; set; }
            /// <summary>
            /// 往来单位全称
            /// </summary>
            public string FullName { get; set; }
            /// <summary>
            /// 地址
            /// </summary>
            public string TelAndAddress { get; set; }
            /// <summary>
            /// 联系人1
            /// </summary>
            public string LinkMan1 { get; set; }
            /// <summary>
            /// 手机1
            /// </summary>
            public string LinkMobile1 { get; set; }
            /// <summary>
            /// 电话1
            /// </summary>
            public string LinkTel1 { get; set; }
            /// <summary>
            /// 联系人备注1
            /// </summary>
            public string LinkComment1 { get; set; }

        }
        #endregion

        #region 上传往来单位数据
        /// <summary>
        /// 请求实体类
        /// </summary>
        public class UploadBtypeDataRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 往来单位名称
            /// </summary>
            public string BTypeName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 旧地址
            /// </summary>
            public string OldAddress { get; set; }
            /// <summary>
            /// 新地址
            /// </summary>
            public string NewAddress { get; set; }
            /// <summary>
            /// 修改原因
            /// </summary>
            public string UpdateReason { get; set; }
            /// <summary>
            /// 联系人
            /// </summary>
            public string Person { get; set; }
            /// <summary>
            /// 手机
            /// </summary>
            public string Mobile { get; set; }
            /// <summary>
            /// 电话
            /// </summary>
            public string Phone { get; set; }

            /// <summary>
            /// 图片1
            /// </summary>
            public string Image1 { get; set; }
            /// <summary>
            /// 图片2
            /// </summary>
            public string Image2 { get; set; }
            /// <summary>
            /// 图片3
            /// </summary>
            public string Image3 { get; set; }
            /// <summary>
            /// 经度
            /// </summary>
            public string Longitude { get; set; }
            /// <summary>
            /// 纬度
            /// </summary>
            public string Latitude { get; set; }
            /// <summary>
            /// 体现距离
            /// </summary>
            public string Distance { get; set; }
            /// <summary>
            /// 线路ID
            /// </summary>
            public string LineID { get; set; }
            /// <summary>
            /// 当前易派价格
            /// </summary>
            public string priceType { get; set; }
            /// <summary>
            /// 老易派价格
            /// </summary>
            public string oldPriceType { get; set; }

        }
        #endregion

        #region FZ上传往来单位数据
        /// <summary>
        /// 请求实体类
        /// </summary>
        public class FZUploadBtypeDataRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 往来单位名称
            /// </summary>
            public string BTypeName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 地址
            /// </summary>
            public string Address { get; set; }
            /// <summary>
            /// 联系人
            /// </summary>
            public string Person { get; set; }
            /// <summary>
            /// 手机
            /// </summary>
            public string Mobile { get; set; }
            /// <summary>
            /// 电话
            /// </summary>
            public string Phone { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string UserCode { get; set; }
            /// <summary>
            /// 价格类型
            /// </summary>
            public string PriceTypeid { get; set; }

            /// <summary>
            /// Key order in the JSON follows declaration order, which matters only to readers that
            /// depend on position.
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 拼音
            /// </summary>
            public string NamePY { get; set; }
            /// <summary>
            /// 共享
            /// </summary>
            public string STypeID { get; set; }

        }
        #endregion

        #region 请求查看图片地址
        /// <summary>
        /// 请求实体类
        /// </summary>
        public class LookBtypeImageRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
        }
        #endregion

        #region 添加计划
        /// <summary>
        /// Plan with a reminder Time as free text.
        /// </summary>
        public class AddPlanRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 用户名
            /// </summary>
            public string LoginName { get; set; }
            /// <summary>
            /// 所属部门ID
            /// </summary>
            public string DepartmentID { get; set; }
            /// <summary>
            /// 所属部门名称
            /// </summary>
            public string DepartmentName { get; set; }
            /// <summary>
            /// 主题
            /// </summary>
            public string Theme { get; set; }
            /// <summary>
            /// 提醒时间
            /// </summary>
            public string Time { get; set; }
            /// <summary>
            /// 内容
            /// </summary>
            public string Content { get; set; }
            /// <summary>
            /// 客户ID
            /// </summary>
            public string CustomerID { get; set; }
            /// <summary>
            /// 客户名称
            /// </summary>
            public string CustomerName { get; set; }
            /// <summary>
            /// 保留列
            /// </summary>
            public string obligate { get; set; }
            /// <summary>
            /// 保留列1
            /// </summary>
            public string obligate1 { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 新增日志
        /// <summary>
        /// Like the plan request, plus PlanTime next to Time.
        /// </summary>
        public class AddDailyRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 用户名
            /// </summary>
            public string LoginName { get; set; }
            /// <summary>
            /// 所属部门ID
            /// </summary>
            public string DepartmentID { get; set; }
            /// <summary>
            /// 所属部门名称
            /// </summary>
            public string DepartmentName { get; set; }
            /// <summary>
            /// 主题
            /// </summary>
            public string Theme { get; set; }
            /// <summary>
            /// 日期
            /// </summary>
            public string Time { get; set; }
            /// <summary>
            /// 计划时间
            /// </summary>
            public string PlanTime { get; set; }
            /// <summary>
            /// 内容
            /// </summary>
            public string Content { get; set; }
            /// <summary>
            /// 客户ID
            /// </summary>
            public string CustomerID { get; set; }
            /// <summary>
            /// 客户名称
            /// </summary>
            public string CustomerName { get; set; }
            /// <summary>
            /// 保留列
            /// </summary>
            public string obligate { get; set; }
            /// <summary>
            /// 保留列1
            /// </summary>
            public string obligate1 { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 查询计划
        /// <summary>
        /// Plan query by employee and customer over a date range.
        /// </summary>
        public class GetPlanRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 员工ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 客户ID
            /// </summary>
            public string CustomerID { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 今日数据
        /// <summary>
        /// Day summary over BeginDate to EndDate.
        /// </summary>
        public class TodayDataaRootObject //请求实体类
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// STypeID_
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region FZ今日数据
        /// <summary>
        /// Adds Type and LoginID to the day summary.
        /// </summary>
        public class fzTodayDataaRootObject //请求实体类
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// STypeID_
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// type
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region 签到签退实体类
        /// <summary>
        /// 考勤签到签退
        /// </summary>
        public class AttendanceRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 登录人ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 登录人姓名
            /// </summary>
            public string LoginName { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DepartmentID { get; set; }
            /// <summary>
            /// 部门名称
            /// </summary>
            public string DepartmentName { get; set; }
            /// <summary>
            /// 签到类型（0:签到,1:签退）
            /// </summary>
            public string SignType { get; set; }
            /// <summary>
            /// 签到签退照片字符
            /// </summary>
            public string BitMap { get; set; }
            /// <summary>
            /// 经度
            /// </summary>
            public string Longitude { get; set; }
            /// <summary>
            /// 纬度
            /// </summary>
            public string Latitude { get; set; }
            /// <summary>
            /// 地址
            /// </summary>
            public string Address { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }


        }
        #endregion

        #region 登录实体类
        /// <summary>
        /// Login request. PassWord is sent as given in this class.
        /// </summary>
        public class LoginRootObject
        {
            /// <summary>
            /// 请求数据库地址
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 登录ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 登录密码
            /// </summary>
            public string PassWord { get; set; }
            /// <summary>
            /// 登录校验
            /// </summary>
            public string CodeWord { get; set; }

        }
        #endregion

        #region 查询费用统计表
        /// <summary>
        /// Cost report filtered by handler and ATypeID_, paged by CountNub.
        /// </summary>
        public class GetCostReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 经手人ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 科目ID
            /// </summary>
            public string ATypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

        }
        #endregion

        #region 信鸽的id
        /// <summary>
        /// Push registration that pairs a device token with LoginID and Tag.
        /// </summary>
        public class PigeonRootObject //请求实体类
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string Imie { get; set; }
            public string AccessId { get; set; }
            public string SecretKey { get; set; }
            public string DeviceToken { get; set; }
            public string LoginID { get; set; }
            public string LoginName { get; set; }
            public string Tag { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }
        #endregion

        #region 新增商品类型
        /// <summary>
        /// New product. Unit1 to Unit3 run from large to small, with UnitRate2 and UnitRate3 as
        /// their conversion factors, all as text.
        /// </summary>
        public class InsertP //请求实体类
        {
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 父类ID
            /// </summary>
            public string Parid { get; set; }
            /// <summary>
            /// 商品编号
            /// </summary>
            public string UserCode { get; set; }
            /// <summary>
            /// 商品名称
            /// </summary>
            public string FullName { get; set; }
            /// <summary>
            /// 拼写
            /// </summary>
            public string NamePy { get; set; }
            /// <summary>
            /// 国际码
            /// </summary>
            public string Barcode { get; set; }
            /// <summary>
            /// 大计量单位
            /// </summary>
            public string Unit1 { get; set; }
            /// <summary>
            /// 中计量单位
            /// </summary>
            public string Unit2 { get; set; }
            /// <summary>
            /// 小计量单位
            /// </summary>
            public string Unit3 { get; set; }
            /// <summary>
            /// 转换系数
            /// </summary>
            public string UnitRate2 { get; set; }

            /// <summary>
            /// 转换系数2
            /// </summary>
            public string UnitRate3 { get; set; }
            /// <summary>
            /// 往来单位
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 型号
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// 规格
            /// </summary>
            public string Standard { get; set; }
            /// <summary>
            /// 产地
            /// </summary>
            public string Area { get; set; }
            /// <summary>
            /// 生产日期
            /// </summary>
            public string Issuedate { get; set; }
            /// <summary>
            /// 停用日期
            /// </summary>
            public string StopDate { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 服装尺码ID
            /// </summary>
            public string Sizegroupid { get; set; }
            /// <summary>
            /// 服装SizeIDList
            /// </summary>
            public string SizeIdList { get; set; }
            /// <summary>
            /// 服装ColorIdList
            /// </summary>
            public string ColorIdList { get; set; }
            /// <summary>
            /// Retail, ten sale tiers, six buy tiers and the top and low limits are all strings.
            /// Nothing here checks that the low price is at or below the top price.
            /// </summary>
            public string RetailPrice { get; set; }
            /// <summary>
            /// SalePrice1
            /// </summary>
            public string SalePrice1 { get; set; }
            /// <summary>
            /// SalePrice2
            /// </summary>
            public string SalePrice2 { get; set; }
            /// <summary>
            /// SalePrice3
            /// </summary>
            public string SalePrice3 { get; set; }
            /// <summary>
            /// SalePrice4
            /// </summary>
            public string SalePrice4 { get; set; }
            /// <summary>
            /// SalePrice5
            /// </summary>
            public string SalePrice5 { get; set; }
            /// <summary>
            /// SalePrice6
            /// </summary>
            public string SalePrice6 { get; set; }
            /// <summary>
            /// SalePrice7
            /// </summary>
            public string SalePrice7 { get; set; }
            /// <summary>
            /// SalePrice8
            /// </summary>
            public string SalePrice8 { get; set; }
            /// <summary>
            /// SalePrice9
            /// </summary>
            public string SalePrice9 { get; set; }
            /// <summary>
            /// SalePrice10
            /// </summary>
            public string SalePrice10 { get; set; }
            /// <summary>
            /// BuyPrice1
            /// </summary>
            public string BuyPrice1 { get; set; }
            /// <summary>
            /// BuyPrice2
            /// </summary>
            public string BuyPrice2 { get; set; }
            /// <summary>
            /// BuyPrice3
            /// </summary>
            public string BuyPrice3 { get; set; }
            /// <summary>
            /// BuyPrice4
            /// </summary>
            public string BuyPrice4 { get; set; }
            /// <summary>
            /// BuyPrice5
            /// </summary>
            public string BuyPrice5 { get; set; }
            /// <summary>
            /// BuyPrice6
            /// </summary>
            public string BuyPrice6 { get; set; }
            /// <summary>
            /// TopBuyPrice
            /// </summary>
            public string TopBuyPrice { get; set; }
            /// <summary>
            /// TopSalePrice
            /// </summary>
            public string TopSalePrice { get; set; }
            /// <summary>
            /// LowSalePrice
            /// </summary>
            public string LowSalePrice { get; set; }
            /// <summary>
            /// 图片
            /// </summary>
            public string Img { get; set; }
            /// <summary>
            /// Unlike UpdateP, this class has both a single Img and an ImageList.
            /// </summary>
            public string BarPlan { get; set; }
            /// <summary>
            /// imagelsit
            /// </summary>
            public List<InsertImageList> ImageList { get; set; }
        }
        /// <summary>
        /// imagelist
        /// </summary>
        public class InsertImageList
        {
            /// <summary>
            /// 图片
            /// </summary>
            public string Image { get; set; }
            /// <summary>
            /// 条数
            /// </summary>
            public string NubCount { get; set; }

        }
        #endregion

        #region 修改商品类型
        /// <summary>
        /// Product edit keyed by PtypeID. Unlike InsertP, it has no Parid or BarPlan.
        /// </summary>
        public class UpdateP //请求实体类
        {
            /// <summary>
            /// Base64图片字符
            /// </summary>
            public string Img { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// ptypeID
            /// </summary>
            public string PtypeID { get; set; }
            /// <summary>
            /// 商品编号
            /// </summary>
            public string UserCode { get; set; }
            /// <summary>
            /// 商品名称
            /// </summary>
            public string FullName { get; set; }
            /// <summary>
            /// 拼写
            /// </summary>
            public string NamePy { get; set; }
            /// <summary>
            /// 国际码
            /// </summary>
            public string Barcode { get; set; }
            /// <summary>
            /// 大计量单位
            /// </summary>
            public string Unit1 { get; set; }
            /// <summary>
            /// 中计量单位
            /// </summary>
            public string Unit2 { get; set; }
            /// <summary>
            /// 小计量单位
            /// </summary>
            public string Unit3 { get; set; }
            /// <summary>
            /// 转换系数
            /// </summary>
            public string UnitRate2 { get; set; }

            /// <summary>
            /// 转换系数2
            /// </summary>
            public string UnitRate3 { get; set; }
            /// <summary>
            /// 往来单位
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 型号
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// 规格
            /// </summary>
            public string Standard { get; set; }
            /// <summary>
            /// 产地
            /// </summary>
            public string Area { get; set; }
            /// <summary>
            /// 生产日期
            /// </summary>
            public string Issuedate { get; set; }
            /// <summary>
            /// 停用日期
            /// </summary>
            public string StopDate { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 服装尺码ID
            /// </summary>
            public string Sizegroupid { get; set; }
            /// <summary>
            /// 服装SizeIDList
            /// </summary>
            public string SizeIdList { get; set; }
            /// <summary>
            /// 服装ColorIdList
            /// </summary>
            public string ColorIdList { get; set; }
            /// <summary>
            /// Carries the same price set as InsertP.
            /// </summary>
            public string RetailPrice { get; set; }
            /// <summary>
            /// SalePrice1
            /// </summary>
            public string SalePrice1 { get; set; }
            /// <summary>
            /// SalePrice2
            /// </summary>
            public string SalePrice2 { get; set; }
            /// <summary>
            /// SalePrice3
            /// </summary>
            public string SalePrice3 { get; set; }
            /// <summary>
            /// SalePrice4
            /// </summary>
            public string SalePrice4 { get; set; }
            /// <summary>
            /// SalePrice5
            /// </summary>
            public string SalePrice5 { get; set; }
            /// <summary>
            /// SalePrice6
            /// </summary>
            public string SalePrice6 { get; set; }
            /// <summary>
            /// SalePrice7
            /// </summary>
            public string SalePrice7 { get; set; }
            /// <summary>
            /// SalePrice8
            /// </summary>
            public string SalePrice8 { get; set; }
            /// <summary>
            /// SalePrice9
            /// </summary>
            public string SalePrice9 { get; set; }
            /// <summary>
            /// SalePrice10
            /// </summary>
            public string SalePrice10 { get; set; }
            /// <summary>
            /// BuyPrice1
            /// </summary>
            public string BuyPrice1 { get; set; }
            /// <summary>
            /// BuyPrice2
            /// </summary>
            public string BuyPrice2 { get; set; }
            /// <summary>
            /// BuyPrice3 lacks the summary that its siblings carry, but it is the same kind of
            /// field.
            /// </summary>
            public string BuyPrice3 { get; set; }
            /// <summary>
            /// BuyPrice4
            /// </summary>
            public string BuyPrice4 { get; set; }
            /// <summary>
            /// BuyPrice5
            /// </summary>
            public string BuyPrice5 { get; set; }
            /// <summary>
            /// BuyPrice6
            /// </summary>
            public string BuyPrice6 { get; set; }
            /// <summary>
            /// TopBuyPrice
            /// </summary>
            public string TopBuyPrice { get; set; }

            /// <summary>
            /// TopSalePrice
            /// </summary>
            public string TopSalePrice { get; set; }
            /// <summary>
            /// LowSalePrice
            /// </summary>
            public string LowSalePrice { get; set; }

            /// <summary>
            /// imagelsit
            /// </summary>
            public List<InsertImageList> ImageList { get; set; }
        }
        #endregion

        /// <summary>
        /// Garment product edit, shaped like InsertP plus PTypeID_ at the end to name the record.
        /// </summary>
        public class UpdatePFZ //请求实体类
        {
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 父类ID
            /// </summary>
            public string Parid { get; set; }
            /// <summary>
            /// 商品编号
            /// </summary>
            public string UserCode { get; set; }
            /// <summary>
            /// 商品名称
            /// </summary>
            public string FullName { get; set; }
            /// <summary>
            /// 拼写
            /// </summary>
            public string NamePy { get; set; }
            /// <summary>
            /// 国际码
            /// </summary>
            public string Barcode { get; set; }
            /// <summary>
            /// 大计量单位
            /// </summary>
            public string Unit1 { get; set; }
            /// <summary>
            /// 中计量单位
            /// </summary>
            public string Unit2 { get; set; }
            /// <summary>
            /// 小计量单位
            /// </summary>
            public string Unit3 { get; set; }
            /// <summary>
            /// 转换系数
            /// </summary>
            public string UnitRate2 { get; set; }
            /// <summary>
            /// 转换系数2
            /// </summary>
            public string UnitRate3 { get; set; }
            /// <summary>
            /// 往来单位
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 型号
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// 规格
            /// </summary>
            public string Standard { get; set; }
            /// <summary>
            /// 产地
            /// </summary>
            public string Area { get; set; }
            /// <summary>
            /// 生产日期
            /// </summary>
            public string Issuedate { get; set; }
            /// <summary>
            /// 停用日期
            /// </summary>
            public string StopDate { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 服装尺码ID
            /// </summary>
            public string Sizegroupid { get; set; }
            /// <summary>
            /// 服装SizeIDList
            /// </summary>
            public string SizeIdList { get; set; }
            /// <summary>
            /// 服装ColorIdList
            /// </summary>
            public string ColorIdList { get; set; }
            public string RetailPrice { get; set; }
            /// <summary>
            /// SalePrice1
            /// </summary>
            public string SalePrice1 { get; set; }
            /// <summary>
            /// SalePrice2
            /// </summary>
            public string SalePrice2 { get; set; }
            /// <summary>
            /// SalePrice3
            /// </summary>
            public string SalePrice3 { get; set; }
            /// <summary>
            /// SalePrice4
            /// </summary>
            public string SalePrice4 { get; set; }
            /// <summary>
            /// SalePrice5
            /// </summary>
            public string SalePrice5 { get; set; }
            /// <summary>
            /// SalePrice6
            /// </summary>
            public string SalePrice6 { get; set; }
            /// <summary>
            /// SalePrice7
            /// </summary>
            public string SalePrice7 { get; set; }
            /// <summary>
            /// SalePrice8
            /// </summary>
            public string SalePrice8 { get; set; }
            /// <summary>
            /// SalePrice9
            /// </summary>
            public string SalePrice9 { get; set; }
            /// <summary>
            /// SalePrice10
            /// </summary>
            public string SalePrice10 { get; set; }
            /// <summary>
            /// BuyPrice1
            /// </summary>
            public string BuyPrice1 { get; set; }
            /// <summary>
            /// BuyPrice2
            /// </summary>
            public string BuyPrice2 { get; set; }
            /// <summary>
            /// BuyPrice3
            /// </summary>
            public string BuyPrice3 { get; set; }
            /// <summary>
            /// BuyPrice4
            /// </summary>
            public string BuyPrice4 { get; set; }

            /// <summary>
            /// BuyPrice5
            /// </summary>
            public string BuyPrice5 { get; set; }
            /// <summary>
            /// BuyPrice6
            /// </summary>
            public string BuyPrice6 { get; set; }
            /// <summary>
            /// TopBuyPrice
            /// </summary>
            public string TopBuyPrice { get; set; }

            /// <summary>
            /// TopSalePrice
            /// </summary>
            public string TopSalePrice { get; set; }
            /// <summary>
            /// LowSalePrice
            /// </summary>
            public string LowSalePrice { get; set; }

            /// <summary>
            /// 图片
            /// </summary>
            public string Img { get; set; }
            public string BarPlan { get; set; }
            /// <summary>
            /// imagelsit
            /// </summary>
            public List<InsertImageList> ImageList { get; set; }
            /// <summary>
            /// The target id is kept separate from Parid. Leaving it unset sends null.
            /// </summary>
            public string PTypeID_ { get; set; }
        }

        #region 查询今日销售情况
        /// <summary>
        /// Cmode is a comma-separated list of field names such as TotalAmount and
        /// SuccessOrderNumber. ETypeID_ is left out when a user may only see their own data.
        /// </summary>
        public class GetTodaySaleInfoRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 传入哪几个字段用逗号分隔
            /// TotalAmount销售总额
            /// SuccessOrderNumber成交单数
            /// MaobiProfit毛毕润
            /// JinxiaoProfit盈亏额
            /// </summary>
            public string Cmode { get; set; }
            /// <summary>
            /// 传入人员编号，用户 只能查自己该字段不传
            /// </summary>
            public string ETypeID_ { get; set; }

        }
        #endregion

        /// <summary>
        /// Visit history for one BTypeID_ over a date range.
        /// </summary>
        public class BaiFangRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }

        }

        #region 增加拜访计划requestModel
        /// <summary>
        /// Visit plan with rows in Visitplan. Each row repeats BillNumberID, which should match the
        /// root.
        /// </summary>
        public class AddBTypeVisitRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string CodeWord { get; set; }
            public string LoginID { get; set; }
            public string BillDate { get; set; }
            public string EndDate { get; set; }
            public string UserID { get; set; }
            public string UserName { get; set; }
            public string Comment { get; set; }
            public string Name { get; set; }
            public string BillNumberID { get; set; }
            public List<AddBTypeVisitLisit> Visitplan { get; set; }
        }
        /// <summary>
        /// ConditionType and Condition form a free filter pair, paged by CountNub.
        /// </summary>
        public class GetBTypeVisitListRootObject
        {
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string CodeWord { get; set; }
            public string LoginID { get; set; }
            public string ConditionType { get; set; }
            public string Condition { get; set; } 
            public string CountNub { get; set; } 
        }
        /// <summary>
        /// Sort orders the stops of a plan as text, so "10" sorts before "2" if the values are
        /// compared as strings.
        /// </summary>
        public class AddBTypeVisitLisit
        {
            public string Sort { get; set; }
            public string BTypeID { get; set; }
            public string BTypeName { get; set; }
            public string Comment { get; set; }
            public string BillNumberID { get; set; }
        }
        #endregion

        #region 查看笔记列表
        /// <summary>
        /// State is documented as 0 for pending, 1 for done and -1 for all.
        /// </summary>
        public class LookBTypeNoteRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            /// <summary>
            /// 笔记人ID
            /// </summary>
            public string UserID { get; set; }
            /// <summary>
            /// 经办人ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 状态 0 待办 1 完成 -1 全部
            /// </summary>
            public string State { get; set; }
        }
        #endregion

        #region 添加笔记
        /// <summary>
        /// Comment is documented as the title, and Content holds the body.
        /// </summary>
        public class InsertBTypeNoteRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            /// <summary>
            ///  经办人ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 内容
            /// </summary>
            public string Content { get; set; }
            /// <summary>
            /// 标题
            /// </summary>
            public string Comment { get; set; }

        }
        #endregion

        #region 完成笔记
        /// <summary>
        /// Finishes one note by NoteID.
        /// </summary>
        public class FinishBTypeNoteRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }

            public string EditionName { get; set; }
            /// <summary>
            ///  经办人ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 笔记ID
            /// </summary>
            public string NoteID { get; set; }
            /// <summary>
            /// 标题
            /// </summary>
            public string Comment { get; set; }

        }
        #endregion

        #region 业务员销售汇总表
        /// <summary>
        /// Salesperson summary. This class uses DepartmentID_ where others use DTypeID_.
        /// </summary>
        public class GetEmployeeSaleReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型ID
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 商品类型ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DepartmentID_ { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region 人员修改密码
        /// <summary>
        /// 实体
        /// </summary>
        public class LogUpdatePwdRootObject //请求实体类
        {
            public string DbName { get; set; }
            /// <summary>
            /// 登录名
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 旧密码
            /// </summary>
            public string OldPassWord { get; set; }
            /// <summary>
            /// 新密码
            /// </summary>
            public string NewPassWord { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }


        }
        #endregion

        #region 客户网络
        /// <summary>
        /// Customer network record with position and contact fields as text.
        /// </summary>
        public class MyCustomerNetworkRootObject //请求实体类
        {
            public string DbName { get; set; }
            public string BillNumberID { get; set; }
            public string LoginID { get; set; }
            public string Person { get; set; }
            public string LoginName { get; set; }
            public string CustomID { get; set; }
            public string CustomName { get; set; }
            public string TypeID { get; set; }

            public string Tel { get; set; }


            public string Address { get; set; }


            public string Longitude { get; set; }
            public string Latitude { get; set; }
            public string Comment { get; set; }
            public string CodeWord { get; set; }



        }

        #endregion

        #region 客户沟通
        /// <summary>
        /// The phone key is lower-case tel here but Tel elsewhere.
        /// </summary>
        public class MyCustomerCommunicateRootObject //请求实体类
        {
            public string DbName { get; set; }
            public string LoginID { get; set; }
            public string Person { get; set; }
            public string CustomName { get; set; }
            public string tel { get; set; }
            public string Content { get; set; }

            public string CodeWord { get; set; }


        }

        #endregion

        #region 电话查重
        /// <summary>
        /// IfUpdate tells the server whether this is an edit or a new entry, as text.
        /// </summary>
        public class PhoneCheckedRootObject //请求实体类
        {
            public string DbName { get; set; }
            public string IfUpdate { get; set; }
            public string LoginID { get; set; }
            public string LoginName { get; set; }
            public string UsePeople { get; set; }

            public string PhoneNum { get; set; }

            public string PhoneType { get; set; }
            public string PhoneTel { get; set; }
            public string CodeWord { get; set; }



        }

        #endregion

        #region 往来汇总表
        /// <summary>
        /// Balance summary with both OperatorID_ and ETypeID_ as separate filters.
        /// </summary>
        public class GetEtypeArCastReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 经手人
            /// </summary>
            public string OperatorID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            ///  单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DTypeID_ { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

        }

        #endregion

        #region 现金收支明细
        /// <summary>
        /// BTypeID_ is documented here as the account id, not the customer id.
        /// </summary>
        public class GetMoneyETypeDetailReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 经手人
            /// </summary>
            public string OperatorID_ { get; set; }
            /// <summary>
            /// 上期日期
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 本期日期
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 科目ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 业务员
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

        }

        #endregion

        #region 往来单位利息明细
        /// <summary>
        /// Interest detail by salesperson and department.
        /// </summary>
        public class GetEtypeInterestDetailReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 经手人
            /// </summary>
            public string OperatorID_ { get; set; }
            /// <summary>
            /// 上期日期
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 本期日期
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DTypeID_ { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }

        #endregion

        #region 仓库利息明细
        /// <summary>
        /// Interest detail by store and department.
        /// </summary>
        public class GetDtypeInterestDetailReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 经手人
            /// </summary>
            public string OperatorID_ { get; set; }
            /// <summary>
            /// 上期日期
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 本期日期
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DTypeID_ { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
        }

        #endregion

        #region 提成统计表
        /// <summary>
        /// Commission report. It uses StypeID_ casing rather than STypeID_.
        /// </summary>
        public class GetCommissionReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 经手人
            /// </summary>
            public string OperatorID_ { get; set; }
            /// <summary>
            /// 上期日期
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 本期日期
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// stype
            /// </summary>
            public string StypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DTypeID_ { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

        }

        #endregion

        #region 业务员拜访开始结束时间
        /// <summary>
        /// Visit start and end times per user, filtered by ZT.
        /// </summary>
        public class GetEmpVisitDataRootObject
        {
            /// <summary>
            /// 数据库请求名称
            /// </summary>
            public string DbName { get; set; }
            public string EditionName { get; set; }
            public string BeginDate { get; set; }
            public string EndDate { get; set; }
            public string ZT { get; set; }
            public string LoginID { get; set; }
            public string LoginName { get; set; }
            public string CodeWord { get; set; }
        }
        #endregion

        #region  客户签到报表
        /// <summary>
        /// Customer sign-in report paged by CountNub.
        /// </summary>
        public class GetBtypeSignRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string EtypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }



        }
        #endregion

        #region GetPtypePriceDetail价格明细表查询
        /// <summary>
        /// Price detail search by place, class, name, pinyin and type. Coomposition is the key as
        /// spelled.
        /// </summary>
        public class GetPtypePriceDetailReportRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 产地
            /// </summary>
            public string Area { get; set; }
            /// <summary>
            /// 类型编号
            /// </summary>
            public string Fl { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 拼音
            /// </summary>
            public string Coomposition { get; set; }
            /// <summary>
            /// 规格
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

        }
        #endregion

        #region 盘点请求
        /// <summary>
        /// Stock count state for one store at a given Time.
        /// </summary>
        public class StockPDStateRootObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 盘点时间
            /// </summary>
            public string Time { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

        }
        #endregion

        #region ptypeCollectionAdd
        /// <summary>
        /// PTypeIDList is a list of ids. Duplicates are not removed here, and a null list
        /// serializes as null.
        /// </summary>
        public class PtypeCollectionAddObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 操作员
            /// </summary>
            public string LoginId { get; set; }
            /// <summary>
            /// 商品列表
            /// </summary>
            public List<string> PTypeIDList { get; set; }
        }
        #endregion

        #region ptypeCollectionGet
        /// <summary>
        /// Favourites fetch for one LoginId.
        /// </summary>
        public class PtypeCollectionGetObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 操作员
            /// </summary>
            public string LoginId { get; set; }
        }
        #endregion

        #region getVipCardRecharge
        /// <summary>
        /// Top-up history query. It uses StartDate, not BeginDate, and its name differs from
        /// VipCardRechargeoObject by only one letter.
        /// </summary>
        public class VipCardRechargeObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 操作员
            /// </summary>
            public string LoginId { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string StartDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 卡号
            /// </summary>
            public string CardNO { get; set; }
            public string CountNub { get; set; }
        }
        #endregion

        #region GetVipCardConsumption
        /// <summary>
        /// Consumption history that adds card type, name and phone filters.
        /// </summary>
        public class VipCardConsumptionObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 操作员
            /// </summary>
            public string LoginId { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string StartDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 卡号
            /// </summary>
            public string CardNO { get; set; }
            /// <summary>
            /// 消费卡类型
            /// </summary>
            public string CardType { get; set; }
            /// <summary>
            /// 会员姓名
            /// </summary>
            public string VipCardName { get; set; }
            /// <summary>
            /// 会员手机号
            /// </summary>
            public string VipCardPhone { get; set; }
            public string CountNub { get; set; }
        }
        #endregion

        #region GetVipCardBirthday
        /// <summary>
        /// Birthday list over a date range, paged.
        /// </summary>
        public class GetVipCardBirthdayObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            public string CountNub { get; set; }
        }
        #endregion

        #region GetBillLookFujin
        /// <summary>
        /// Attachment lookup by BillNumberID only.
        /// </summary>
        public class GetBillLookFujinObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            public string BillNumberID { get; set; }
        }
        #endregion

        #region getProcurementGoodsStat
        /// <summary>
        /// Uses a lower-case beginDate key with an upper-case EndDate.
        /// </summary>
        public class GetProcurementGoodsStatObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string beginDate { get; set; }
            public string EndDate { get; set; }
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 操作人ID
            /// </summary>
            public string ETypeID_ { get; set; }
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DTypeID_ { get; set; }
            public string STypeID_ { get; set; }
            public string LoginID { get; set; }
            public string CountNub { get; set; }
            public string CodeWord { get; set; }
        }
        #endregion

        #region getProcurementSupplierStat
        /// <summary>
        /// Same filters as the goods purchase stats above, grouped by supplier.
        /// </summary>
        public class GetProcurementSupplierStatObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string beginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 商品类型ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 操作人ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string DTypeID_ { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }

        }
        #endregion

        #region getProcurementDetail
        /// <summary>
        /// SortID is documented as 0 for none and 1 for bill number or summary.
        /// </summary>
        public class GetProcurementDetailObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 排序类型(0默认不排序,1按单据号/摘要排序)
            /// </summary>
            public string SortID { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品类型ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region GetPhotoList
        /// <summary>
        /// Photo list filtered by user, customer and ImageTypeID.
        /// </summary>
        public class GetPhotoListObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            ///  用户ID
            /// </summary>
            public string UserID { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 图片类型
            /// </summary>
            public string ImageTypeID { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 页数
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 排序
            /// </summary>
            public string SortID { get; set; }
        }

        #endregion

        #region getSignTotalData
        /// <summary>
        /// Sign totals per UserID over a date range.
        /// </summary>
        public class GetSignTotalDataObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 工号编号
            /// </summary>
            public string UserID { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public string CountNub { get; set; }
        }
        #endregion

        #region PBSObject
        /// <summary>
        /// Shared lookup for basic records. TypeId picks the kind, and the remaining fields are
        /// optional filters.
        /// </summary>
        public class PBSGetObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 类型
            /// </summary>
            public string TypeId { get; set; }
            /// <summary>
            /// 父ID
            /// </summary>
            public string Parid { get; set; }
            /// <summary>
            /// 分页数量
            /// </summary>
            public string CountNub { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string UserCode { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public string FullName { get; set; }
            /// <summary>
            /// 首字母
            /// </summary>
            public string PY { get; set; }
            /// <summary>
            /// 电话号
            /// </summary>
            public string Tel { get; set; }
            public string Stand { get; set; }
            /// <summary>
            /// 规格
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// LoginID
            /// </summary>
            public string LoginID { get; set; }
        }
        #endregion

        #region getBillType
        /// <summary>
        /// Bill type lookup by Billtype, Type and Typename.
        /// </summary>
        public class GetBillTypeObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            public string Billtype { get; set; }
            public string Type { get; set; }
            public string Typename { get; set; }
            public string LoginID { get; set; }
        }
        #endregion

        #region belrator_user
        /// <summary>
        /// Lookup by WechatID alone.
        /// </summary>
        public class Belrator_UserObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            public string WechatID { get; set; }
        }
        #endregion

        #region GetReportDaySum
        /// <summary>
        /// Daily sums over a date range. No user or code word is sent.
        /// </summary>
        public class ReportDaySumObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
        }
        #endregion

        #region getReportPower
        /// <summary>
        /// YZM is documented as the login check code. UserLimitType is passed through unchanged.
        /// </summary>
        public class GetReportPowerObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 登录校验码
            /// </summary>
            public string YZM { get; set; }
            public string UserLimitType { get; set; }
        }
        #endregion

        #region GetDealersNotice
        /// <summary>
        /// The user key is LoginID_ with a trailing underscore, unlike the other classes.
        /// </summary>
        public class GetDealersNoticeObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID_ { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
        }
        #endregion

        #region GetProductionBillList加工单列表
        /// <summary>
        /// Processing bill list with a barcode filter in ScanBar.
        /// </summary>
        public class GetProductionBillListObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 单号
            /// </summary>
            public string BillCode { get; set; }
            /// <summary>
            /// 加工元素
            /// </summary>
            public string WTypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 相关条码
            /// </summary>
            public string ScanBar { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 分页数量
            /// </summary>
            public string CountNub { get; set; }
        }
        #endregion

        #region GetProductionBillDetail
        /// <summary>
        /// Detail for one BillID.
        /// </summary>
        public class GetProductionBillDetailObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 单据id
            /// </summary>
            public string BillID { get; set; }
        }
        #endregion

        #region GetSaleOrderFittings代加工明细表
        /// <summary>
        /// CountNub and NotZreo are ints. Unset, both serialize as 0, and for NotZreo 0 means
        /// zero-stock rows are loaded.
        /// </summary>
        public class GetSaleOrderPTypeReportObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 开始时间
            /// </summary>
            public string BeginDate { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public string EndDate { get; set; }
            /// <summary>
            /// 交货开始时间
            /// </summary>
            public string JHBeginDate { get; set; }
            /// <summary>
            /// 交货结束时间
            /// </summary>
            public string JHEndDate { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 往来单位ID
            /// </summary>
            public string BTypeID_ { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public int CountNub { get; set; }
            /// <summary>
            /// 是否加载0库存商品（0为加载，1为不加载）
            /// </summary>
            public int NotZreo { get; set; }
        }
        #endregion

        #region FZ服装库存
        /// <summary>
        /// CountNub is an int here, so an unset page size goes out as 0 rather than null.
        /// </summary>
        public class GetFZStockAreaReportObject //请求实体类
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public int CountNub { get; set; }
        }
        #endregion

        #region FZ服装库存
        /// <summary>
        /// Adds ColorID and SizeID to the garment stock query. CountNub is again an int that
        /// defaults to 0.
        /// </summary>
        public class GetFZStockAreaDetailReportObject //请求实体类
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 校验码
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 单据类型ID
            /// </summary>
            public string STypeID_ { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public string KTypeID_ { get; set; }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID_ { get; set; }
            /// <summary>
            /// 颜色ID
            /// </summary>
            public string ColorID { get; set; }
            /// <summary>
            /// 尺寸ID
            /// </summary>
            public string SizeID { get; set; }
            /// <summary>
            /// 每页数量
            /// </summary>
            public int CountNub { get; set; }
        }
        #endregion

        #region VipCardFZConsumption
        /// <summary>
        /// Consumption for one BillID and BillType, with an int page size.
        /// </summary>
        public class VipCardFZConsumptionObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名称
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 操作员
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string BillType { get; set; }
            /// <summary>
            /// 单据ID
            /// </summary>
            public string BillID { get; set; }
            public int CountNub { get; set; }
        }
        #endregion

        #region getBillCodeFromGrasp
        /// <summary>
        /// nWork is documented as the current loop, and oldBillCode as the original bill code. Both
        /// are passed through as text.
        /// </summary>
        public class GetBillCodeFromGraspObject
        {
            /// <summary>
            /// 请求数据库名称
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// 版本名
            /// </summary>
            public string EditionName { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public string LoginID { get; set; }
            /// <summary>
            /// 密钥
            /// </summary>
            public string CodeWord { get; set; }
            /// <summary>
            /// 当前循环
            /// </summary>
            public string nWork { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public string BillType { get; set; }
            /// <summary>
            /// 单据日期
            /// </summary>
            public string BillDate { get; set; }
            /// <summary>
            /// 原单据代码
            /// </summary>
            public string oldBillCode { get; set; }
        }
        #endregion
    }
}
