namespace BLL.Interface
{
    /// <summary>
    /// Stores the customer card bill headers (bill type 521) in the table Belrator_CusCard.
    /// </summary>
    public class Belrator_CusCard
    {
        public int Add(string DbName, Model.Belrator_BillIndex obj)
        {
            return DbQuery.Insert(DbName, "Belrator_CusCard", obj);
        }
    }
}
