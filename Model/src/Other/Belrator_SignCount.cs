namespace Model.Other
{
    /// <summary>
    /// How many times an employee signed in on one day (obligate holds the count).
    /// </summary>
    public class Belrator_SignCount
    {
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        public string Time { get; set; }
        public string obligate { get; set; }
    }
}
