using System;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    public partial class FZNetII64 : BaseWEBEditionName
    {
        /// <summary>
        /// 创建赠品表：结构取自促销商品表PromoPtype(InsertIntoPromo按列名写入)
        /// </summary>
        public override bool CreatePromoPtype_List(string DBName)
        {
            // Any object named PromoPtype_List counts as existing. Only an exact count of "1"
            // skips creation.
            string strSql = "Select Count(*) From sysobjects where name='PromoPtype_List'";
            if (SQLDBManger.getDbHelper(DBName).GetFirstCell(strSql).ToString() == "1")
            {
                return true;
            }
            // PromoPtype must exist first because the SELECT INTO below copies its columns.
            CreatePromoPtype(DBName);
            // WHERE 1=0 copies the column layout, including the Nub identity, but no rows.
            SQLDBManger.getDbHelper(DBName).ExecuteSql("select * into PromoPtype_List from PromoPtype where 1=0");
            return true;
        }

        /// <summary>
        /// 保存促销客户：如SavePromoStock，复制的行标为type '0'，供InsertIntoPromo读回
        /// </summary>
        public bool SavePromoBtype(string billNumberId, string DBName)
        {
            string strSql = @"insert into belrator_PromoBtype(BillNumberID,BtypeID,type,xiwamaxtime)
                              select BillNumberID,BtypeID,'0',@xiwamaxtime from PromoBtype where BillNumberID=@BillNumberID";
            SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, PromoParameters(billNumberId));
            return true;
        }

        /// <summary>
        /// 保存促销员：同SavePromoBtype
        /// </summary>
        public bool SavePromoEmploee(string billNumberId, string DBName)
        {
            string strSql = @"insert into belrator_PromoEtype(BillNumberID,EtypeID,type,xiwamaxtime)
                              select BillNumberID,etypeID,'0',@xiwamaxtime from PromoEtype where BillNumberID=@BillNumberID";
            SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql, PromoParameters(billNumberId));
            return true;
        }

        private static SqlParameter[] PromoParameters(string billNumberId)
        {
            // A new array is built per call because a SqlParameter can belong to only one command
            // at a time. The timestamp is in the current culture's default format.
            return new SqlParameter[] { new SqlParameter("@BillNumberID", billNumberId), new SqlParameter("@xiwamaxtime", DateTime.Now.ToString()) };
        }
    }
}
