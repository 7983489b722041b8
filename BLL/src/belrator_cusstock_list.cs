namespace BLL.Interface
{
    /// <summary>
    /// Stores the lines of customer stock bills (bill type 520) in the table belrator_cusstock_list.
    /// </summary>
    public class belrator_cusstock_list
    {
        public int Add(string DbName, Model.Belrator_BillIndex_List Nndobjct)
        {
            return DbQuery.Insert(DbName, "belrator_cusstock_list", Nndobjct);
        }
    }
}
