namespace Model.Other
{
    /// <summary>
    /// A notice one employee sends to another from the phone.
    /// </summary>
    public class Belrator_ManageNotice
    {
        public string NoticeTitle { get; set; }
        public string Content { get; set; }
        public string Time { get; set; }
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public string ReciveID { get; set; }
        public string ReciveName { get; set; }
    }
}
