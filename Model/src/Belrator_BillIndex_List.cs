namespace Model
{
    /// <summary>
    /// One line of a submitted bill.
    /// </summary>
    public class Belrator_BillIndex_List
    {
        /// <summary>
        /// BillNumberID is the same field as on the Belrator_BillIndex header this line belongs to.
        /// </summary>
        public string BillNumberID { get; set; }
        public string DetailRowID { get; set; }
        public string PTypeID_ { get; set; }
        public string PTypeName { get; set; }
        public string KTypeID_ { get; set; }
        public string KTypeID2_ { get; set; }
        public string STypeID_ { get; set; }
        public string UnitID_ { get; set; }
        public string UintNum { get; set; }
        public string UintName { get; set; }
        public string UintRate { get; set; }
        /// <summary>
        /// Quantities, prices, discounts and dates are held as text, so nothing here checks their
        /// format, range or sign.
        /// </summary>
        public string PDAQty { get; set; }
        public string PDAPrice { get; set; }
        public string StockQty { get; set; }
        public string PDADiscount { get; set; }
        public string PDADistPrice { get; set; }
        public string Comment { get; set; }
        public string DetailType_ { get; set; }
        public string UsedType { get; set; }
        public string ColorID { get; set; }
        public string ColorName { get; set; }
        public string SizeID { get; set; }
        public string SizeName { get; set; }
        public string Stockuniqueid { get; set; }
        public string Serial { get; set; }
        public string OrderID { get; set; }
        public string GoodSorder { get; set; }
        public string GoodsNumber { get; set; }
        public string ProduceDate { get; set; }
        public string ValidDate { get; set; }
        public string ParBarcode { get; set; }
        public string PackQty { get; set; }
        public string PreferenTotal { get; set; }
        public string DistTotal { get; set; }
    }
}
