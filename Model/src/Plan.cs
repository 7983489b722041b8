namespace Model
{
    /// <summary>
    /// A work plan an employee writes.
    /// </summary>
    public class Plan
    {
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        public string Theme { get; set; }
        /// <summary>
        /// Time is text as entered, and nothing here parses it.
        /// </summary>
        public string Time { get; set; }
        public string Content { get; set; }
        public string CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string obligate { get; set; }
        public string obligate1 { get; set; }
    }
}
