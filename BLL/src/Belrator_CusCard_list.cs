namespace BLL.Interface
{
    /// <summary>
    /// Stores the lines of customer card bills in the table Belrator_CusCard_list.
    /// </summary>
    public class Belrator_CusCard_list
    {
        public int Add(string DbName, Model.Belrator_BillIndex_List Nndobjct)
        {
            return DbQuery.Insert(DbName, "Belrator_CusCard_list", Nndobjct);
        }
    }
}
