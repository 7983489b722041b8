namespace Model
{
    /// <summary>
    /// One row of the Belrator_Sysdata settings table.
    /// </summary>
    public class Belrator_Sysdata
    {
        public string SysID { get; set; }
        public string TypeName { get; set; }
        public string FullName { get; set; }
        public string TypeValues { get; set; }
        public string Comment { get; set; }
    }
}
