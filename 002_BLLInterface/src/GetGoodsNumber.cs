using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Batches (goods numbers) of a product in a warehouse, as the edition reports them.
    /// </summary>
    public class GetGoodsNumber
    {
        public object GetList(string DbName, string EditionName, string KTypeID_, string PTypeID_)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockGoodsNumber(DbName, KTypeID_, PTypeID_);
        }
    }
}
