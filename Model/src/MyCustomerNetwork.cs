namespace Model
{
    /// <summary>
    /// A customer an employee adds to the own network.
    /// </summary>
    public class MyCustomerNetwork
    {
        public string BillNumberID { get; set; }
        public string LoginID { get; set; }
        public string LoginName { get; set; }
        public string CustomID { get; set; }
        public string CustomName { get; set; }
        public string Tel { get; set; }
        public string Person { get; set; }
        public string TypeName { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Longitude and Latitude are text, and nothing here checks their range.
        /// </summary>
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Comment { get; set; }
        public string Deleted { get; set; }
        public string Isstop { get; set; }
    }
}
