namespace Model
{
    /// <summary>
    /// A new VIP card as the phone fills it in.
    /// </summary>
    public class InsertVip
    {
        public string Person { get; set; }
        public string Mobile { get; set; }
        public string Birthday { get; set; }
        public string IDCard { get; set; }
        public string Email { get; set; }
        public string SexType { get; set; }
        public string Address { get; set; }
        public string Company { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// PWD is held as plain text in this object.
        /// </summary>
        public string PWD { get; set; }
        public string STypeID { get; set; }
        public string CardNO { get; set; }
        public string CardTypeID { get; set; }
        public string Graph { get; set; }
    }
}
