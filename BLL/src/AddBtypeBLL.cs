using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// New customers from the phone and their address changes (Belrator_UpdateCustomer, which
    /// the back office reviews).
    /// </summary>
    public class AddBtypeBLL
    {
        /// <summary>
        /// The customer name with surrounding and inner blanks removed, for image file names.
        /// </summary>
        public string Trim(string FullName)
        {
            // Null gives "" instead of throwing. Only the plain space is removed, not tabs or
            // other blanks, so " Shop A 1 " becomes "ShopA1".
            return FullName == null ? "" : FullName.Trim().Replace(" ", "");
        }

        /// <summary>
        /// Adds the customer through the edition; returns its typeid, or "-1".
        /// </summary>
        public string AddBtype(string DbName, string EditionName, string Parid, string UserCode, string FullName, string TelAndAddress, string LinkMan1, string LinkMobile1, string LinkTel1, string LinkComment1, string PriceType, string ETypeID, string UpdateReason, string ImageUtl1, string ImageUtl2, string ImageUtl3, string Longitude, string Latitude, string Distance, string LineID, string LoginID, string GatherBTypeID, string NamePY, string STypeID)
        {
            // EditionName picks which BasePhoneInterface writes the customer, so the same request
            // can be stored differently per edition.
            BasePhoneInterface phoneinterfaceversion = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return phoneinterfaceversion.AddBtype(DbName, EditionName, Parid, UserCode, FullName, TelAndAddress, LinkMan1, LinkMobile1, LinkTel1, LinkComment1, PriceType, ETypeID, UpdateReason, ImageUtl1, ImageUtl2, ImageUtl3, Longitude, Latitude, Distance, LineID, LoginID, GatherBTypeID, NamePY, STypeID);
        }

        /// <summary>
        /// Files an address change for review: replaces the customer's pending row in
        /// Belrator_UpdateCustomer (Checkzt and Uploadzt '0').
        /// </summary>
        public bool UploadData(string DbName, string EditionName, string BTypeID_, string LoginID, string OldAddress, string NewAddress, string UpdateReason, string Person, string Mobile, string ImageUtl1, string ImageUtl2, string ImageUtl3, string Longitude, string Latitude, string Distance, string LineID, string BTypeName, string Phone, string priceType, string oldPriceType)
        {
            // Delete then insert leaves one row per Btypeid from this method. A second upload
            // replaces the earlier one whatever its Checkzt, so an already reviewed change is put
            // back to pending.
            string sql = "delete from Belrator_UpdateCustomer where Btypeid=@Btypeid;"
                + " insert into Belrator_UpdateCustomer(Btypeid,loginid,OldAddress,NewAddress,UpdateReason,Person,Mobile,Image1,Image2,Image3,Longitude,Latitude,Distance,LineID,btypename,Phone,date,Checkzt,Uploadzt)"
                + " values(@Btypeid,@loginid,@OldAddress,@NewAddress,@UpdateReason,@Person,@Mobile,@Image1,@Image2,@Image3,@Longitude,@Latitude,@Distance,@LineID,@btypename,@Phone,@date,'0','0')";
            // @date holds only the day as yyyy-MM-dd text, so two uploads on the same day cannot
            // be ordered by it.
            SqlParameter[] parameters = {
                new SqlParameter("@Btypeid", BTypeID_ ?? ""),
                new SqlParameter("@loginid", LoginID ?? ""),
                new SqlParameter("@OldAddress", OldAddress ?? ""),
                new SqlParameter("@NewAddress", NewAddress ?? ""),
                new SqlParameter("@UpdateReason", UpdateReason ?? ""),
                new SqlParameter("@Person", Person ?? ""),
                new SqlParameter("@Mobile", Mobile ?? ""),
                new SqlParameter("@Image1", ImageUtl1 ?? ""),
                new SqlParameter("@Image2", ImageUtl2 ?? ""),
                new SqlParameter("@Image3", ImageUtl3 ?? ""),
                new SqlParameter("@Longitude", Longitude ?? ""),
                new SqlParameter("@Latitude", Latitude ?? ""),
                new SqlParameter("@Distance", Distance ?? ""),
                new SqlParameter("@LineID", LineID ?? ""),
                new SqlParameter("@btypename", BTypeName ?? ""),
                new SqlParameter("@Phone", Phone ?? ""),
                new SqlParameter("@date", DateTime.Now.ToString("yyyy-MM-dd")) };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters) > 0;
        }

        /// <summary>
        /// The clothing editions change the customer at once: contact, mobile, address, phone,
        /// name, comment and code of btype. Returns "true" when the row was changed.
        /// </summary>
        public string fzUploadData(string DbName, string EditionName, string BTypeID_, string LoginID, string Address, string Person, string Mobile, string BTypeName, string Phone, string Comment, string PriceTypeid, string UserCode, string NamePY, string STypeID)
        {
            // Mobile goes to Tel1 and Phone to linktel1, and BTypeName overwrites FullName. Blank
            // inputs clear those columns rather than leaving them as they were.
            string sql = "update btype set person=@person,Tel1=@Tel1,Address=@Address,linktel1=@linktel1,FullName=@FullName,Comment=@Comment,UserCode=@UserCode where typeid=@typeid";
            SqlParameter[] parameters = {
                new SqlParameter("@person", Person ?? ""),
                new SqlParameter("@Tel1", Mobile ?? ""),
                new SqlParameter("@Address", Address ?? ""),
                new SqlParameter("@linktel1", Phone ?? ""),
                new SqlParameter("@FullName", BTypeName ?? ""),
                new SqlParameter("@Comment", Comment ?? ""),
                new SqlParameter("@UserCode", UserCode ?? ""),
                new SqlParameter("@typeid", BTypeID_ ?? "") };
            // A typeid that matches no btype row changes nothing and returns "false".
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters) > 0 ? "true" : "false";
        }

        /// <summary>
        /// The shop-front photos filed for customer BTypeID_.
        /// </summary>
        public DataTable GetData(string DbName, string BTypeID_)
        {
            // Every row filed for the customer is returned; an empty table means nothing has been
            // filed.
            return DbQuery.Query(DbName, "select Image1,Image2,Image3 from Belrator_UpdateCustomer where Btypeid=@Btypeid",
                new SqlParameter("@Btypeid", BTypeID_ ?? ""));
        }
    }
}
