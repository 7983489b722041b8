using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using BLL.Interface;
using DBUtility.PhoneInterface;

namespace BLL.Other
{
    /// <summary>
    /// Picture bills the phone uploads (Belrator_UpLoadImage and its pictures in
    /// Belrator_UpLoadImage_list), picture types, and the notice, promotion and recommendation
    /// lists the phone shows.
    /// </summary>
    public class UploadImageData
    {
        public bool UploadImageExists(string EditionName, string DbName, string BillID)
        {
            return DbQuery.Exists(DbName, "select top 1 BillId from Belrator_UpLoadImage where BillId=@BillId", DbQuery.Param("@BillId", BillID));
        }

        public bool UploadImageDelete(string EditionName, string DbName, string BillID)
        {
            // True only when a header row was deleted, so an absent bill gives false rather than
            // an error. Its pictures in Belrator_UpLoadImage_list are removed separately.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from Belrator_UpLoadImage where BillId=@BillId", new SqlParameter[] { DbQuery.Param("@BillId", BillID) }) > 0;
        }

        public bool UpLoadImagelistExists(string EditionName, string DbName, string BillID)
        {
            return DbQuery.Exists(DbName, "select top 1 BillId from Belrator_UpLoadImage_list where BillId=@BillId", DbQuery.Param("@BillId", BillID));
        }

        public bool UpLoadImagelistDelete(string EditionName, string DbName, string BillID)
        {
            // True when at least one picture row of the bill was deleted.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from Belrator_UpLoadImage_list where BillId=@BillId", new SqlParameter[] { DbQuery.Param("@BillId", BillID) }) > 0;
        }

        public int UploadImageAdd(string EditionName, string DbName, UploadImage ui)
        {
            return DbQuery.Insert(DbName, "Belrator_UpLoadImage", ui);
        }

        public int UploadImagelistAdd(string EditionName, string DbName, Model.Other.UploadImage_list uil)
        {
            return DbQuery.Insert(DbName, "Belrator_UpLoadImage_list", uil);
        }

        /// <summary>
        /// The uploaded pictures as a table, one column per property, so the caller reads them
        /// by name.
        /// </summary>
        public DataTable ToDataTable(List<Model.JsonClass.UploadImageBillindexList> UPbillList)
        {
            DataTable dt = new DataTable();
            PropertyInfo[] props = typeof(Model.JsonClass.UploadImageBillindexList).GetProperties();
            foreach (PropertyInfo pi in props)
            {
                // Every column is typed string and added before the null check, so a null or empty
                // list still gives a table with all columns.
                dt.Columns.Add(pi.Name, typeof(string));
            }
            if (UPbillList == null)
            {
                return dt;
            }
            foreach (Model.JsonClass.UploadImageBillindexList item in UPbillList)
            {
                DataRow row = dt.NewRow();
                foreach (PropertyInfo pi in props)
                {
                    // A null property becomes "" rather than DBNull, so callers can read every
                    // cell as a string.
                    row[pi.Name] = pi.GetValue(item, null) ?? "";
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        public DataTable GetImageTypeById(string EditionName, string DbName, string TypeID)
        {
            // Returns every column of the type; an unknown TypeID gives an empty table.
            return DbQuery.Query(DbName, "select * from Belrator_ImageType where TypelId=@TypelId", DbQuery.Param("@TypelId", TypeID));
        }

        /// <summary>
        /// Whether the employee's bills need auditing, as the edition answers it.
        /// </summary>
        public bool GetIfAudit(string EditionName, string DbName, string ETypeID_)
        {
            // The edition's phone interface gives the answer; DbName and the employee are passed
            // to it unchanged.
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetIfAudit(DbName, ETypeID_);
        }

        /// <summary>
        /// strWhere is a condition the caller builds ("" for every row).
        /// </summary>
        public DataTable ManageNoticeGetList(string EditionName, string DbName, string strWhere)
        {
            return List(DbName, "Belrator_ManageNotice", strWhere);
        }

        public DataTable ManagePromotionGetList(string EditionName, string DbName, string strWhere)
        {
            return List(DbName, "Belrator_ManagePromotion", strWhere);
        }

        public DataTable ManageRecommendedGetList(string EditionName, string DbName, string strWhere)
        {
            return List(DbName, "Belrator_ManageRecommended", strWhere);
        }

        private static DataTable List(string DbName, string table, string strWhere)
        {
            string sql = "select * from " + table;
            // strWhere must not be null, because Trim is called on it. Blank or whitespace-only
            // lists the whole table.
            if (strWhere.Trim() != "")
            {
                // strWhere goes into the SQL as written, so it must be a complete condition with
                // its values already quoted.
                sql += " where " + strWhere;
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
        }

        /// <summary>
        /// The account set's own mark (Belrator_Sysdata TypeName 'ZtUnique'), by which the phone
        /// tells account sets apart.
        /// </summary>
        public DataTable ZtUnique(string EditionName, string DbName)
        {
            // Returns the table, not the value; it has no row when the mark is not set.
            return DbQuery.Query(DbName, "select TypeValues from Belrator_Sysdata where TypeName=@TypeName", DbQuery.Param("@TypeName", "ZtUnique"));
        }
    }
}
