namespace Model
{
    /// <summary>
    /// Bill header that a phone submits, copied field by field from the request's Billndex before it is stored.
    /// </summary>
    public class Belrator_BillIndex
    {
        /// <summary>
        /// BillNumberID is shared with the lines in Belrator_BillIndex_List, which carry a field of
        /// the same name.
        /// </summary>
        public string BillNumberID { get; set; }
        public string LoginId { get; set; }
        public string LoginName { get; set; }
        public string BarterType { get; set; }
        public string BillCode { get; set; }
        public string UserTypeID { get; set; }
        public string UserFullName { get; set; }
        public string LoginDate { get; set; }
        public string BillType { get; set; }
        public string BillTypeID { get; set; }
        public string BillDate { get; set; }
        public string BTypeID_ { get; set; }
        /// <summary>
        /// All values, sums included, are text as the phone sent them. This class neither parses
        /// them nor keeps sumQty and sumTotal in step with the lines.
        /// </summary>
        public string sumQty { get; set; }
        public string sumTotal { get; set; }
        public string Stypeid { get; set; }
        public string Stypeid2 { get; set; }
        public string KTypeID_ { get; set; }
        public string KTypeID2_ { get; set; }
        public string ETypeID_ { get; set; }
        public string DTypeID_ { get; set; }
        public string Comment { get; set; }
        public string PriceTrack { get; set; }
        public string State { get; set; }
        public string PreferenceMoney { get; set; }
        public string VipCardID { get; set; }
        public string PayATypeID_ { get; set; }
        public string PayATypeName { get; set; }
        public string PayMoney { get; set; }
        public string OrderCode { get; set; }
        public string BillCheckID { get; set; }
        public string IfEditBill { get; set; }
        public string CargoID { get; set; }
        public string CargoID2 { get; set; }
        public string CargoName { get; set; }
        public string CargoName2 { get; set; }
        public string PosID { get; set; }
        public string BillImage { get; set; }
        public string Explain { get; set; }
        public string PHID { get; set; }
    }
}
