/*
 * Builds SQL text and runs it against the database named by the caller, returning the first result
 * table each time. It serves a stock report filtered by product, warehouse, branch, colour and
 * size; lists of products, warehouses, customers, employees, departments and branches; and VIP
 * card consumption lines. Most list methods share one pattern: read the 'UserPower' row from
 * belrator_sysdata, look for a root right row (rightid '00000', RState '2') in the matching
 * Belrator_*Right table, and read the login's systype. Together these decide whether the right
 * table is joined to keep only ids granted to the login. Values from the caller pass through
 * SqlText before being concatenated into the query text.
 */
using System;
using System.Data;
using System.Text;
using DBUtility;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    internal partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Runs three queries that share one set of filters. dts gets the warehouses that match,
        /// kdt gets detail rows summed per warehouse, and the return value gets totals per
        /// product, colour and size.
        /// </summary>
        public override DataTable GetFZStockAreaDetailReportList(string DbName, string LoginID, string STypeID_, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, ref DataTable kdt, ref DataTable dts) //报表
        {
            // Fills PNum and the other flags by ref. It must run before the PNum check below,
            // because the product join in strWhere1 depends on it.
            getUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable ds = new DataTable();

            StringBuilder strSql = new StringBuilder();
            // strWhere1 holds the product join, strWhere2 the product filter, strWhere5 the
            // warehouse filter, and strwhere3 the branch, colour and size filters. All three
            // queries append the same fragments, so a change here affects dts, kdt and the
            // returned table alike.
            string strWhere1 = "";
            string strWhere2 = "";
            string strwhere3 = "";
            string strWhere5 = "";

            //权限处理
            if (PNum == "1")
            {
                // When PNum is "1", only non-deleted products are joined. Otherwise the join to
                // Belrator_PRight also keeps only products granted to LoginID.
                strWhere1 = "INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 ";
            }
            else
            {
                // The extra join keeps only products that have a Belrator_PRight row for this
                // login.
                strWhere1 = " INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 INNER JOIN   Belrator_PRight W on W.RightID=P.typeId and  w.Etypeid='" + SqlText(LoginID) + "'  ";
            }

            // "00000" applies no product filter. Any other code matches products whose ParID
            // starts with it, or leaf products (SonNum=0) whose own TypeID starts with it. For
            // example, "001" matches ParID "001…" or leaf TypeID "00101".
            if (PTypeID_ != "00000")
            {
                strWhere2 = " AND (p.ParID LIKE '" + SqlText(PTypeID_) + "%'	OR (p.TypeID LIKE '" + SqlText(PTypeID_) + "%' AND p.SonNum=0)) ";
            }
            // An empty KTypeID_ produces LIKE '%', which matches every non-null KTypeID, so no
            // warehouse is excluded.
            if (KTypeID_.ToString().Trim() == "")
            {

                strWhere5 = "   And A.KTypeID like  '" + SqlText(KTypeID_) + "%'  ";
            }
            else
            {
                // A comma-separated list becomes one parenthesised group of ORed prefix matches.
                // For example, "01,02,03" yields and (A.KTypeID Like '01%' or A.KTypeID like '02%'
                // or A.KTypeID like '03%' ).
                string[] strArray = KTypeID_.Split(',');
                for (int i = 0; i < strArray.Length; i++)
                {
                    if (i == 0)
                    {
                        strWhere5 += "  and (A.KTypeID Like  '" + SqlText(strArray[i]) + "%' ";
                    }
                    else if (i == (strArray.Length - 1))
                    {
                        strWhere5 += "  or A.KTypeID like '" + SqlText(strArray[i]) + "%' ) ";
                    }
                    else
                    {
                        strWhere5 += "  or A.KTypeID like '" + SqlText(strArray[i]) + "%'  ";
                    }
                }
                // With a single item, the first branch opens the parenthesis and the last-item
                // branch is never reached, so the group is closed here. For example, "01" gives
                // and (A.KTypeID Like '01%' ).
                if (strArray.Length == 1) strWhere5 += " ) ";
            }

            // Same scheme as the warehouse filter, but on s.Branchid. Empty input gives LIKE '%'.
            if (STypeID_.ToString().Trim() == "")
            {

                strwhere3 = "   and s.Branchid like  '" + SqlText(STypeID_) + "%'  ";
            }
            else
            {
                // A single branch code is a plain prefix match with no parentheses.
                if (!STypeID_.Contains(","))
                {
                    strwhere3 = "   and s.Branchid like  '" + SqlText(STypeID_) + "%'  ";
                }
                else
                {
                    // For example, "A,B" gives And ( s.Branchid like 'A%' or s.Branchid like 'B%'
                    // ).
                    string[] strArr = STypeID_.Split(',');
                    for (int i = 0; i < strArr.Length; i++)
                    {
                        if (i == 0)
                        {
                            strwhere3 += "  And ( s.Branchid like '" + SqlText(strArr[i]) + "%'  ";
                        }
                        else if (i == (strArr.Length - 1))
                        {
                            strwhere3 += "  or s.Branchid like '" + SqlText(strArr[i]) + "%' ) ";
                        }
                        else
                        {
                            strwhere3 += "  or s.Branchid like '" + SqlText(strArr[i]) + "%'  ";
                        }
                    }
                    if (strArr.Length == 1) strwhere3 += " ) ";
                }
            }
            // Colour and size are exact matches appended to the branch fragment. A null or empty
            // argument adds no condition.
            if (ColorID != "" && ColorID != null)
            {
                strwhere3 += " and ColorID = '" + SqlText(ColorID) + "' ";
            }
            if (SizeID != "" && SizeID != null)
            {
                strwhere3 += " and SizeID = '" + SqlText(SizeID) + "' ";
            }

            // dts lists each warehouse once. Although GoodsStocks is left joined, the EXISTS below
            // compares a.KtypeId, which is null for a warehouse with no stock rows, so only
            // warehouses with at least one matching row appear.
            strSql.Append("  SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName ");
            strSql.Append("  FROM  stock s left JOIN GoodsStocks a  ON s.TypeID=a.KtypeId   left JOIN Goodsstockdetail g  ON a.OrderId = g.OrderId    " + strWhere1);
            // The subquery only checks that the row's warehouse id exists in stock and its product
            // id exists in ptype. Its ptype alias is separate from the outer p join.
            strSql.Append("  WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   ");
            strSql.Append("    " + strWhere2 + strWhere5 + strwhere3);
            // dts is passed by ref, so the caller receives this table.
            dts = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];

            // A fresh builder is needed, or the next query would be appended to the first one's
            // text.
            strSql = new StringBuilder();
            // Qty and total are summed per product, warehouse, size and colour, so rows with the
            // same values are added together.
            strSql.Append(" SELECT    a.Ptypeid PTypeID_, a.ktypeid KTypeID_,s.FullName KTypeName,SUM(c.Qty) AS Qty, SUM(c.total) total , sizeid, colorid ");
            strSql.Append(" 	FROM    GoodsStocks a  ");
            strSql.Append("     INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            strSql.Append(" 	INNER JOIN stock s ON s.TypeID=a.KtypeId  " + strWhere1);
            strSql.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) ");
            strSql.Append(strWhere2 + strWhere5 + strwhere3);
            // kdt is ordered by product, then size, then colour. The returned table below orders
            // colour before size.
            strSql.Append(" GROUP BY 	a.Ptypeid, a.ktypeid,s.FullName , sizeid, colorid ORDER BY a.ptypeid, sizeid, colorid	 ");
            kdt = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];

            strSql = new StringBuilder();
            strSql.Append("   SELECT ptypeid PTypeID_ ,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode  ");
            strSql.Append(" ,s.SizeId,s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode");
            strSql.Append(" FROM  ");
            // Subquery p1 sums across all matching warehouses per product, size and colour, cast
            // to decimal(18,2). For example, quantities 3 and 5 in two warehouses for the same
            // product, size and colour give one row with 8.00.
            strSql.Append(" (SELECT a.ptypeid, cast(SUM(c.Qty) AS decimal(18,2))  qty, cast ( SUM(c.Total) AS decimal(18,2))  AS Total , sizeid, colorid ");
            strSql.Append(" 	FROM    GoodsStocks a  ");
            strSql.Append(" 	INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId ");
            // The p alias from strWhere1 lives inside p1. The ptype joined after the grouping is a
            // separate lookup used only for names and codes.
            strSql.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId " + strWhere1);
            strSql.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) ");
            strSql.Append(strWhere2 + strWhere5 + strwhere3);
            strSql.Append("  GROUP BY a.ptypeid,  sizeid, colorid		) p1  ");
            // Because this is a left join limited to Deleted=0 and SonNum=0, a product that is
            // deleted or has children keeps its totals row but gets null name and code columns.
            strSql.Append("  LEFT JOIN 	ptype p ON p1.ptypeid=p.TypeID AND p.Deleted=0 AND p.SonNum=0 ");//如果单据上传入父级编码 这个dataset里想要的明细数据就没有了，只有在这里左连接 name用ptype表里的
            // Colour and size names are also left joined, so an id with no matching Color or Size
            // row keeps its row with null names.
            strSql.Append("  LEFT JOIN Color c ON c.ColorID=p1.colorid ");
            strSql.Append("   LEFT JOIN Size s ON s.SizeId =p1.sizeid ");
            strSql.Append("  ORDER BY p1.ptypeid,p1.colorid, p1.sizeid		 ");
            // Only this table is returned; kdt and dts reach the caller through their ref
            // parameters.
            ds = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
            return ds;
        }
        /// <summary>
        /// Returns non-deleted products under Parid or matching a search. Results are limited by
        /// Belrator_PRight when the UserPower setting is on, the login lacks the root right, and
        /// the login's systype is not "1".
        /// </summary>
        public override DataTable GetPtypeList(string DBName, string loginid, string Parid, string UserCode, string FullName, string PY, string Stand, string Type)//商品资料
        {
            string isSp = "";
            string PTypeR = "";
            string strSystype = "";
            // Only the first row's typevalues is checked. With no row, isSp stays "", which is
            // treated the same as off.
            string strSql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))//如果查询出的数据表中有数据
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    isSp = "1";
                }
                else
                {
                    isSp = "0";
                }
            }
            // A row with rightid '00000' and RState '2' lets the login see every product without
            // the right join.
            strSql = "select * from Belrator_PRight where Etypeid='" + SqlText(loginid) + "'  and rightid='00000' and RState='2';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                PTypeR = "1";
            }
            else
            {
                PTypeR = "0";
            }
            // With no matching user row, strSystype stays "", which counts as not "1".
            strSql = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    strSystype = "1";
                }
                else
                {
                    strSystype = "0";
                }
            }
            string strSql1 = "";
            string strWhere = " 1=1 ";
            // Parid matches direct children by exact ParID, or the item itself when it is a leaf.
            // This is equality, not the prefix match used in the report. Parid "110" resets to no
            // parent filter.
            if (!string.IsNullOrEmpty(Parid))
            {
                strWhere = strWhere + " and (a.ParID ='" + SqlText(Parid) + "' Or (a.typeid='" + SqlText(Parid) + "' and a.sonnum='0')) ";
                if (Parid == "110")
                {
                    strWhere = " 1=1 ";
                }

            }
            // A non-empty UserCode replaces strWhere, discarding any Parid filter. The four terms
            // are ORed substring matches, each taking its own argument; an empty argument yields
            // LIKE '%%', which matches any non-null value in that column.
            if (!string.IsNullOrEmpty(UserCode.Trim()))
            {
                strWhere = " 1=1 ";
                strWhere = strWhere + " and (a.usercode like'%" + SqlText(UserCode) + "%' or a.fullname like '%" + SqlText(FullName) + "%' or a.standard like '%" + SqlText(Stand) + "%' or a.type like '%" + SqlText(Type) + "%' ) ";
            }
            // Restriction applies only when the setting is "1" and systype is not "1". In that
            // case a login with the root right still gets every product, and any other login gets
            // only products with right rows.
            if ((isSp == "1") && (strSystype != "1"))
            {
                if (PTypeR == "1")
                {
                    strSql1 = "select typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a  where deleted=0 and " + strWhere + ";";
                }
                else
                {
                    // The join keeps products whose right row for this login has RState '1' or
                    // '2'.
                    strSql1 = "select typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a join Belrator_PRight b on a.typeid=b.RightID where deleted=0 and " + strWhere + " and b.Etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1');";
                }
            }
            else
            {
                strSql1 = "select typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a  where deleted=0 and " + strWhere + ";";
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql1).Tables[0];
        }
        /// <summary>
        /// Lists warehouses under parid, limited by Belrator_KRight.
        /// </summary>
        public override DataTable GetStockList(string DBName, string loginid, string parid)//仓库档案
        {
            // Unlike the other lists, the right and user lookups run only inside the sysdata
            // block. With no UserPower row, KTypeRight and strSystype stay "", so the condition
            // below is false and no restriction applies.
            string isShop = "";
            string KTypeRight = "";
            string strSystype = "";
            string strSql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    isShop = "1";
                }
                else
                {
                    isShop = "0";
                }
                strSql = "select * from Belrator_KRight where Etypeid='" + SqlText(loginid) + "' and rightid='00000' and RState='2';";
                dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
                if ((dt != null) && (dt.Rows.Count != 0))
                {
                    KTypeRight = "1";
                }
                else
                {
                    KTypeRight = "0";
                }
                strSql = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
                dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
                if ((dt != null) && (dt.Rows.Count != 0))
                {
                    if (dt.Rows[0]["systype"].ToString() == "1")
                    {
                        strSystype = "1";
                    }
                    else
                    {
                        strSystype = "0";
                    }
                }
            }
            string strWhere = " 1=1 ";
            string strSql2 = "";
            // Parid "110" drops the parent filter, so all non-deleted warehouses are returned.
            strWhere = strWhere + " and  (a.ParID ='" + SqlText(parid) + "' Or (a.typeid='" + SqlText(parid) + "' and a.sonnum='0'))  and a.deleted='0' ";
            if (parid == "110")
            {
                strWhere = " 1=1  and a.deleted='0' ";
            }
            // The restriction also applies when the setting is off but the login lacks the root
            // right. For example, isShop "0", KTypeRight "0" and systype "0" take the join branch.
            // The KTypeRight "1" branch is reached only when isShop is "1".
            if ((isShop == "1" || KTypeRight == "0") && (strSystype != "1"))
            {
                if (KTypeRight == "1")
                {
                    strSql2 = "select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a where " + strWhere;
                }
                else
                {
                    // Keeps warehouses whose Belrator_KRight row for this login has RState '1' or
                    // '2'.
                    strSql2 = "select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a  join Belrator_KRight b on a.typeid=b.RightID where " + strWhere + " and b.etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1');";
                }
            }
            else
            {
                strSql2 = "select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a where " + strWhere;
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql2).Tables[0];
        }
        /// <summary>
        /// Lists customers under parid, or matches a search, limited by Belrator_BRight.
        /// </summary>
        public override DataTable GetCustomerList(string DBName, string loginid, string parid, string usercode, string fullname, string tel, string py)//客户资料
        {
            // Follows the same decision steps as the product list, using Belrator_BRight for the
            // root right and the join.
            string IsShop = "";
            string KTypeRight = "";
            string strSystype = "";
            string strSql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    IsShop = "1";
                }
                else
                {
                    IsShop = "0";
                }
            }
            strSql = "select * from Belrator_BRight where Etypeid='" + SqlText(loginid) + "' and rightid='00000' and RState='2';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                KTypeRight = "1";
            }
            else
            {
                KTypeRight = "0";
            }
            strSql = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    strSystype = "1";
                }
                else
                {
                    strSystype = "0";
                }
            }
            string strSql3 = "";
            string strWhere = " 1=1 ";
            // Children are matched by exact ParID, or the customer itself when it is a leaf. Parid
            // "110" removes the filter.
            if (!string.IsNullOrEmpty(parid))
            {
                strWhere = strWhere + " and (a.ParID ='" + SqlText(parid) + "' Or (a.typeid='" + SqlText(parid) + "' and a.sonnum='0')) ";
                if (parid == "110")
                { strWhere = " 1=1 "; }
            }
            // A non-empty usercode replaces the parent filter with ORed substring matches on
            // usercode, fullname and namepy. All three terms are trimmed, and an empty term yields
            // LIKE '%%'.
            if (!string.IsNullOrEmpty(usercode.Trim()))
            {
                strWhere = " 1=1 ";
                strWhere = strWhere + " and ( a.usercode like '%" + SqlText(usercode.Trim()) + "%' or a.fullname like '%" + SqlText(fullname.Trim()) + "%' or a.namepy like '%" + SqlText(py.Trim()) + "%')";
            }
            if ((IsShop == "1") && (strSystype != "1"))
            {
                if (KTypeRight == "1")
                {
                    // Results are ordered by typeid ascending, and the id column is returned as
                    // TypeID_.
                    strSql3 = " select typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a  where  a.deleted='0' and " + strWhere + " order by a.typeid asc;";
                }
                else
                {
                    // Keeps customers whose Belrator_BRight row for this login has RState '1' or
                    // '2'.
                    strSql3 = " select typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a  join Belrator_BRight b on a.typeid=b.RightID  where  a.deleted='0' and " + strWhere + " and b.Etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1') order by a.typeid asc;";
                }
            }
            else
            {
                strSql3 = " select typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a  where  a.deleted='0' and " + strWhere + " order by a.typeid asc;";
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql3).Tables[0];
        }
        /// <summary>
        /// Lists employees under parid, limited by Belrator_ERight.
        /// </summary>
        public override DataTable GetEmployeeList(string DBName, string loginid, string parid)//员工档案
        {
            // Follows the same decision steps as the product list, using Belrator_ERight.
            string IsShop = "";
            string ETypeR = "";
            string strSystype = "";
            string strSql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    IsShop = "1";
                }
                else
                {
                    IsShop = "0";
                }
            }
            strSql = "select * from Belrator_ERight where Etypeid='" + SqlText(loginid) + "'  and rightid='00000' and RState='2';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                ETypeR = "1";
            }
            else
            {
                ETypeR = "0";
            }
            strSql = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    strSystype = "1";
                }
                else
                {
                    strSystype = "0";
                }
            }
            string strSql4 = "";
            string strWhere = " 1=1 ";
            // Parid "110" drops the parent filter, so all non-deleted employees are returned.
            strWhere = strWhere + " and deleted='0' and (ParID ='" + SqlText(parid) + "' Or (typeid='" + SqlText(parid) + "' and sonnum='0')) ";
            if (parid == "110")
            {
                strWhere = " 1=1 and deleted='0' ";
            }
            // Restriction applies only when the setting is "1" and systype is not "1". A login
            // holding the root right then sees every non-deleted employee under parid.
            if ((IsShop == "1") && (strSystype != "1"))
            {
                if (ETypeR == "1")
                {
                    strSql4 = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a where " + strWhere;
                }
                else
                {
                    // Keeps employees whose Belrator_ERight row for this login has RState '1' or
                    // '2'.
                    strSql4 = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a join Belrator_ERight b on a.typeid=b.RightID where " + strWhere + " and b.Etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1');";
                }
            }
            else
            {
                strSql4 = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a where " + strWhere;
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql4).Tables[0];
        }
        /// <summary>
        /// Lists non-deleted departments whose ParID equals Parid, plus the department itself when
        /// it is a leaf. No right table is consulted, and "110" gets no special handling here.
        /// </summary>
        public override DataTable GetDepartmentList(string DBName, string loginid, string Parid)//部门档案
        {
            string sqlStr1 = " Select TypeID,UserCode,FullName,Sonnum,Leveal,ParId From Department where (ParID ='" + SqlText(Parid) + "' Or (typeid='" + SqlText(Parid) + "' and sonnum='0')) and deleted='0'";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(sqlStr1).Tables[0];
        }
        /// <summary>
        /// Lists branches under parid, limited by Belrator_SRight. Branches are keyed by BranchID,
        /// not TypeID.
        /// </summary>
        public override DataTable GetSTypeList(string DBName, string loginid, string parid)//分店档案
        {
            // Follows the same decision steps as the product list, using Belrator_SRight.
            string isShop = "";
            string STypeR = "";
            string strSystype = "";
            string strSql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    isShop = "1";
                }
                else
                {
                    isShop = "0";
                }
            }
            strSql = "select * from Belrator_SRight where Etypeid='" + SqlText(loginid) + "' and rightid='00000' and RState='2';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                STypeR = "1";
            }
            else
            {
                STypeR = "0";
            }
            strSql = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
            if ((dt != null) && (dt.Rows.Count != 0))
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    strSystype = "1";
                }
                else
                {
                    strSystype = "0";
                }
            }
            string strSql1 = " 1=1 ";
            string strSql4 = "";
            // Parid "110" drops the parent filter, so all non-deleted branches are returned.
            strSql1 = strSql1 + " and (ParID ='" + SqlText(parid) + "' Or (BranchID='" + SqlText(parid) + "' and sonnum='0'))  and deleted='0'  ";
            if (parid == "110")
            {
                strSql1 = " 1=1  and deleted='0'  ";
            }
            // Restriction applies only when the setting is "1" and systype is not "1".
            if ((isShop == "1" && strSystype != "1"))
            {
                if (STypeR == "1")
                {
                    // BranchID is aliased as TypeID, so callers read the same column name as in
                    // the other lists.
                    strSql4 = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " + strSql1;
                }
                else
                {
                    // Keeps branches whose Belrator_SRight row for this login has RState '1' or
                    // '2'.
                    strSql4 = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a join Belrator_SRight b on a.BranchID=b.RightID where " + strSql1 + " and b.Etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1');";
                }
            }
            else
            {
                strSql4 = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " + strSql1;
            }
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(strSql4).Tables[0];
        }

        /// <summary>
        /// 会员卡消费统计
        /// </summary>
        public override DataTable GetFZVipCardConsumptionDetail(string DBName, string LoginID,string BillType, string BillID)
        {
            // BillType is an exact match on b.vchtype and BillID on b.vchcode. With both empty,
            // every bill that carries a VIP card is listed.
            string wherestr = " 1=1 ";
            if (!string.IsNullOrEmpty(BillType))
            {
                wherestr = wherestr + " and b.vchtype='" + SqlText(BillType) + "'";
            }
            if (!string.IsNullOrEmpty(BillID))
            {
                wherestr = wherestr + " and b.vchcode='" + SqlText(BillID) + "' ";
            }
            // Dlyndx rows are bill headers. VipCards and VipCardTypes are left joined, so their
            // card fields are null when no card row exists. The other joins are inner, so a line
            // without a matching detail, product, bill type, colour or size row is dropped. abs
            // makes return lines show positive values (Qty -2 becomes 2), and CONVERT style 121
            // cut to varchar(10) gives the date as yyyy-mm-dd.
            string commSql = string.Format(@"select p.typeid,p.FullName,p.UserCode, d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,b.vipCardID as CardID,
                     bn.name as BillName,b.vchcode,b.number as billcode,CAST(abs(deta.Qty) as numeric(12,0)) Qty,CAST(abs(deta.discounttotal) as numeric(16,2)) Total,CAST(abs(f.DiscountPrice) as numeric(16,2)) Price,f.Unit,b.comment,
                     deta.ColorID,deta.SizeID,cl.Name ColorName,si.Name as SizeName
                     from Dlyndx b 
                     left join VipCards d on b.vipcardid=d.cardid 
                     join DlyData f on f.Vchcode=b.Vchcode
                     join PType p on f.PtypeId=p.TypeID
                     join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID 
                     join DlyDataDetail deta on f.Vchcode=deta.Vchcode and f.PHRows=deta.PHRows
                     join Color cl on deta.ColorID=cl.ColorID
                     join Size si on deta.SizeID=si.SizeId
                     where  " + wherestr + " and  b.vipCardID>0  order by   p.typeid,deta.ColorID,deta.SizeID ");
            System.Data.DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(commSql).Tables[0];
            var Qty = dt.Compute("sum(vchcode)", "true").ToString();//计算列的总和
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(commSql).Tables[0];
        }  
    }
}
