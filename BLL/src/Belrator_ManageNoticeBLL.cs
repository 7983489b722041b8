namespace BLL.Interface
{
    /// <summary>
    /// Notices sent from the phone, kept in Belrator_ManageNotice.
    /// </summary>
    public class Belrator_ManageNoticeBLL
    {
        public int Add(string DbName, Model.Other.Belrator_ManageNotice wm)
        {
            return DbQuery.Insert(DbName, "Belrator_ManageNotice", wm);
        }
    }
}
