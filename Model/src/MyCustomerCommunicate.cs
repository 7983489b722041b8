namespace Model
{
    /// <summary>
    /// A note of a talk with a customer.
    /// </summary>
    public class MyCustomerCommunicate
    {
        public string LoginID { get; set; }
        public string CusName { get; set; }
        public string Person { get; set; }
        public string Tel { get; set; }
        public string Content { get; set; }
        public string Date { get; set; }
    }
}
