namespace Model
{
    /// <summary>
    /// One sign-in or sign-out record of the map sign-in.
    /// </summary>
    public class Belrator_Signing
    {
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        public string Time { get; set; }
        /// <summary>
        /// Coordinates, accuracy and mileages are text as given, and nothing here checks their
        /// range or format.
        /// </summary>
        public string longitude { get; set; }
        public string latitude { get; set; }
        public string Address { get; set; }
        public string Accuracy { get; set; }
        public string obligate { get; set; }
        public string obligate1 { get; set; }
        public string QianType { get; set; }
        public string obligate2 { get; set; }
        public string obligate3 { get; set; }
        public string Comment { get; set; }
        public string BtypeId { get; set; }
        public string Lodeid { get; set; }
        public string OnLinetype { get; set; }
        public string Mileage { get; set; }
        public string DayMileage { get; set; }
        public string LoadTime { get; set; }
        public string BetweenTime { get; set; }
    }
}
