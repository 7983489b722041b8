using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Header of a picture bill (one row of Belrator_UpLoadImage), and the photo list the edition
    /// builds from those rows.
    /// </summary>
    public class UploadImage
    {
        public string BillID { get; set; }
        public string BtypeID { get; set; }
        public string BillDate { get; set; }
        public string ETypeID { get; set; }
        public string DeviceID { get; set; }
        public string GPS { get; set; }
        public string Comment { get; set; }
        public string Address { get; set; }

        public DataTable GetPhotoList(string EditionName, string DbName, string BeginDate, string EndDate, string ImageTypeID, string UserID, string BTypeID_, string SortID, string CountNub)
        {
            return PageData.Page(PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetPhotoList(DbName, BeginDate, EndDate, ImageTypeID, UserID, BTypeID_, SortID), CountNub);
        }
    }
}
