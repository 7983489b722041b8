using System;
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// Offline data packages for the phone: hands on to DBUtility.PhoneInterface's class of the
    /// same name; product images come from the edition.
    /// </summary>
    public class UpdateRalmevelDatabase
    {
        public string UpdateRalmevelPicDatabases(string DbName, string EditionName, string xiwamaxtime)
        {
            // A new DBUtility instance on each call, so this class keeps no state between calls.
            return new DBUtility.PhoneInterface.UpdateRalmevelDatabase().UpdateRalmevelPicDatabases(DbName, EditionName, xiwamaxtime);
        }

        public string UpdateRalmevelDatabases(string DbName, string EditionName)
        {
            return new DBUtility.PhoneInterface.UpdateRalmevelDatabase().UpdateRalmevelDatabases(DbName, EditionName);
        }

        public object GetRalmevelCYDatabase(string EditionName, string XiwamaxTime, string XiwamaxNumber, string Table, string DbName)
        {
            // Note the argument order: EditionName comes before DbName here, unlike the two
            // methods above.
            return new DBUtility.PhoneInterface.UpdateRalmevelDatabase().GetRalmevelCYDatabase(EditionName, XiwamaxTime, XiwamaxNumber, Table, DbName);
        }

        public DataTable GetPTypeImage(string DbName, string EditionName, string PtypeID_, string NubCount)
        {
            return new DBUtility.PhoneInterface.UpdateRalmevelDatabase().GetPTypeImage(DbName, EditionName, PtypeID_, NubCount);
        }

        public string images(string EditionName, string DbName, string PtypeID_)
        {
            // Unlike the package methods above, the images come from the edition's phone
            // interface, chosen by EditionName.
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).images(DbName, PtypeID_);
        }
    }
}
