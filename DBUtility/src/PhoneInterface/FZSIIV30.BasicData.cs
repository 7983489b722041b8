using System;
using System.Data;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        #region FZ

        /// <summary>
        /// 获取仓库档案信息转成Datatable形式返回
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="loginid">登录ID</param>
        /// <param name="parid">当前需要获取档案的ID</param>
        /// <returns>返回的档案信息表</returns>
        public override DataTable GetStockList(string DBName, string loginid, string parid)
        {
            string pqx = "";//权限参数:1为按单位权限调出,0为没有权限
            string sfgrant = "";//是否授予权限	sfgrant:1为已授予全部权限
            string zgl = "";//zgl：主管理

            // The three flags are only looked up when a UserPower row exists. Without one, pqx,
            // sfgrant and zgl all stay empty, and the unrestricted query at the end is used.
            string sqlpq = "select * from belrator_sysdata where typename='UserPower'";
            DataTable tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                // Only the exact text 是 turns on per-unit rights. Any other value, including an
                // empty one, sets pqx to 0.
                if (tablepq.Rows[0]["typevalues"].ToString() == "是")
                {
                    pqx = "1";
                }
                else
                {
                    pqx = "0";
                }

                // A Belrator_KRight row with rightid 00000 and RState 2 marks the user as granted
                // every stock. Several such rows count the same as one.
                sqlpq = "select * from Belrator_KRight where Etypeid='" + SqlText(loginid) + "' and rightid='00000' and RState='2';";
                tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
                if (tablepq != null && tablepq.Rows.Count != 0)
                {
                    sfgrant = "1";
                }
                else
                {
                    sfgrant = "0";
                }

                sqlpq = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
                tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
                if (tablepq != null && tablepq.Rows.Count != 0)
                {
                    // Only systype 1 counts as the main administrator, who always skips the rights
                    // join. With no matching user row, zgl stays empty and the user is treated as
                    // a non-administrator.
                    if (tablepq.Rows[0]["systype"].ToString() == "1")
                    {
                        zgl = "1";
                    }
                    else
                    {
                        zgl = "0";
                    }
                }
            }

            // Default filter: the direct children of parid, plus parid itself when it is a leaf
            // (sonnum 0). Deleted rows are always excluded.
            string selstr = " 1=1 ";

            //其他设置
            selstr = selstr + " and  (a.ParID ='" + SqlText(parid) + "' Or (a.typeid='" + SqlText(parid) + "' and a.sonnum='0'))  and a.deleted='0' ";

            // parid 110 replaces the parent filter, so every non-deleted stock row is returned.
            if (parid == "110")
            {
                selstr = " 1=1  and a.deleted='0' ";
            }

            //拼sql语句
            string sql = "";

            // Unlike the other lists, a user without the 00000 grant is limited by Belrator_KRight
            // even when UserPower is off. Only the administrator, or a granted user with UserPower
            // on, gets the plain query.
            if ((pqx == "1" || sfgrant == "0") && zgl != "1")
            {
                if (sfgrant == "1")
                {
                    sql = "select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a where " + selstr;
                }
                else
                {
                    // The inner join keeps only stocks the user holds an RState 1 or 2 row for. A
                    // stock with several such rows appears once per row.
                    sql = "select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a " +
                        " join Belrator_KRight b " +
                        " on a.typeid=b.RightID " +
                        " where " + selstr + " and b.etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1');";
                }
            }
            //单位档案没有管理权限
            else
            {
                sql = "select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a where " + selstr;
            }

            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 获取客户档案信息
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="loginid">登入ID</param>
        /// <param name="parid">父ID</param>
        /// <param name="usercode">客户编码</param>
        /// <param name="fullname">客户名称</param>
        /// <param name="tel">电话</param>
        /// <param name="py">简称</param>
        /// <returns>返回请求到的客户档案信息</returns>
        public override DataTable GetCustomerList(string DBName, string loginid, string parid, string usercode, string fullname, string tel, string py)
        {
            string pqx = "";//权限参数:1为按单位权限调出,0为没有权限
            string sfgrant = "";//是否授予权限	sfgrant:1为已授予全部权限
            string zgl = "";//zgl：主管理

            // Here the grant and administrator lookups run even without a UserPower row. pqx then
            // stays empty and the unrestricted query is used.
            string sqlpq = "select * from belrator_sysdata where typename='UserPower'";
            DataTable tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                if (tablepq.Rows[0]["typevalues"].ToString() == "是")
                {
                    pqx = "1";
                }
                else
                {
                    pqx = "0";
                }
            }
            sqlpq = "select * from Belrator_BRight where Etypeid='" + SqlText(loginid) + "' and rightid='00000' and RState='2';";
            tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                sfgrant = "1";
            }
            else
            {
                sfgrant = "0";
            }

            sqlpq = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
            tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                if (tablepq.Rows[0]["systype"].ToString() == "1")
                {
                    zgl = "1";
                }
                else
                {
                    zgl = "0";
                }
            }

            string sql = "";
            string selstr = " 1=1 ";

            //其他设置
            if (!string.IsNullOrEmpty(parid))
            {
                // Reached only for a non-empty parid. Without one, no parent filter is added and
                // every non-deleted customer can match.
                selstr = selstr + " and (a.ParID ='" + SqlText(parid) + "' Or (a.typeid='" + SqlText(parid) + "' and a.sonnum='0')) ";

                if (parid == "110")
                {
                    selstr = " 1=1 ";
                }
            }

            //如果是直接搜索
            if (usercode.Trim() != "")
            {
                // A non-blank usercode switches to search mode: the parent filter is discarded,
                // and only leaf customers whose code, name or namepy contains the trimmed text
                // match. usercode must not be null in any call, and fullname and py must not be
                // null here, because Trim is called on them.
                selstr = " 1=1 ";
                selstr = selstr + " and a.sonnum='0' and ( a.usercode like '%" + SqlText(usercode.Trim()) + "%' or a.fullname like '%" + SqlText(fullname.Trim()) + "%' or a.namepy like '%" + SqlText(py.Trim()) + "%')";

            }

            // Restriction applies only when UserPower is on and the user is not the administrator.
            // Unlike GetStockList, UserPower off means no restriction at all.
            if (pqx == "1" && zgl != "1")//有权限，不是超管
            {
                if (sfgrant == "1")
                {
                    //授予权限
                    sql = " select typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a " +
                                         " where  a.deleted='0' and " + selstr + " order by a.typeid asc;";
                }
                else
                {
                    //未授予权限
                    sql = " select typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a " +
                                         " join Belrator_BRight b " +
                                         " on a.typeid=b.RightID " +
                                         " where  a.deleted='0' and " + selstr + " and b.Etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1') order by a.typeid asc;";
                }
            }
            else//没有权限
            {
                sql = " select typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a " +
                       " where  a.deleted='0' and " + selstr + " order by a.typeid asc;";

            }

            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 获取职员档案信息
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="loginid">登入ID</param>
        /// <param name="parid">父ID</param>
        /// <returns>返回请求到的职员档案信息</returns>
        public override DataTable GetEmployeeList(string DBName, string loginid, string parid)
        {
            string pqx = "";//权限参数:1为按单位权限调出,0为没有权限
            string sfgrant = "";//是否授予权限	sfgrant:1为已授予全部权限
            string zgl = "";//zgl：主管理

            string sqlpq = "select * from belrator_sysdata where typename='UserPower'";
            DataTable tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                if (tablepq.Rows[0]["typevalues"].ToString() == "是")
                {
                    pqx = "1";
                }
                else
                {
                    pqx = "0";
                }
            }
            // The grant and administrator flags are read from Belrator_ERight and belrator_user,
            // in the same way as for customers.
            sqlpq = "select * from Belrator_ERight where Etypeid='" + SqlText(loginid) + "'  and rightid='00000' and RState='2';";
            tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                sfgrant = "1";
            }
            else
            {
                sfgrant = "0";
            }

            sqlpq = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
            tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                if (tablepq.Rows[0]["systype"].ToString() == "1")
                {
                    zgl = "1";
                }
                else
                {
                    zgl = "0";
                }
            }
            string selstr = " 1=1 ";

            //普通查询   

            selstr = selstr + " and deleted='0' and (ParID ='" + SqlText(parid) + "' Or (typeid='" + SqlText(parid) + "' and sonnum='0')) ";
            // parid 110 lists every non-deleted employee.
            if (parid == "110")
            {
                selstr = " 1=1 and deleted='0' ";
            }

            string sql = "";

            if (pqx == "1" && zgl != "1")
            {
                if (sfgrant == "1")
                {
                    sql = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a where " + selstr;
                }
                else
                {
                    // Restricted users see only employees they hold an RState 1 or 2 row for in
                    // Belrator_ERight.
                    sql = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a " +
                         " join Belrator_ERight b " +
                         " on a.typeid=b.RightID " +
                         " where " + selstr + " and b.Etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1');";
                }

            }
            else
            {
                sql = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a where " + selstr;

            }

            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 获取部门信息
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="loginid">登入ID,手机端未使用，为了统一安卓与IOS代码入这个参数</param>
        /// <param name="Parid">父ID</param>
        /// <returns>返回请求到的部门信息</returns>
        public override DataTable GetDepartmentList(string DBName, string loginid, string Parid)
        {
            // No rights check applies here and loginid is ignored. parid 110 gets no special
            // handling, unlike the other lists.
            string sql = " Select TypeID,UserCode,FullName,Sonnum,Leveal,ParId From Department where (ParID ='" + SqlText(Parid) + "' Or (typeid='" + SqlText(Parid) + "' and sonnum='0')) and deleted='0'";

            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 获取收支类别档案
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="loginid">登入ID</param>
        /// <param name="parid">父ID</param>
        /// <returns>返回请求到的收支类别档案信息</returns>
        public override DataTable GetSTypeList(string DBName, string loginid, string parid)
        {
            string pqx = "";//权限参数:1为按单位权限调出,0为没有权限
            string sfgrant = "";//是否授予权限	sfgrant:1为已授予全部权限
            string zgl = "";//zgl：主管理

            string sqlpq = "select * from belrator_sysdata where typename='UserPower'";
            DataTable tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                if (tablepq.Rows[0]["typevalues"].ToString() == "是")
                {
                    pqx = "1";
                }
                else
                {
                    pqx = "0";
                }
            }
            sqlpq = "select * from Belrator_SRight where Etypeid='" + SqlText(loginid) + "' and rightid='00000' and RState='2';";
            tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                sfgrant = "1";
            }
            else
            {
                sfgrant = "0";
            }

            sqlpq = "select * from belrator_user where loginid='" + SqlText(loginid) + "';";
            tablepq = SQLDBManger.getDbHelper(DBName).Query(sqlpq).Tables[0];
            if (tablepq != null && tablepq.Rows.Count != 0)
            {
                if (tablepq.Rows[0]["systype"].ToString() == "1")
                {
                    zgl = "1";
                }
                else
                {
                    zgl = "0";
                }
            }
            // Branch is keyed by BranchID, so both the leaf test and the rights join use it. The
            // result renames it to TypeID to match the other lists.
            string selstr = " 1=1 ";
            string sql = "";

            //其他设置
            selstr = selstr + " and (ParID ='" + SqlText(parid) + "' Or (BranchID='" + SqlText(parid) + "' and sonnum='0'))  and deleted='0'  ";

            if (parid == "110")
            {
                selstr = " 1=1  and deleted='0'  ";
            }
            if (pqx == "1" && zgl != "1")
            {
                if (sfgrant == "1")
                {
                    sql = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " + selstr;

                }
                else
                {
                    // Restricted users see only branches listed for them in Belrator_SRight with
                    // RState 1 or 2.
                    sql = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a join Belrator_SRight b on a.BranchID=b.RightID where " + selstr + " and b.Etypeid='" + SqlText(loginid) + "' and (b.RState='2' or b.RState='1');";
                    
                }
            }
            else
            {
                sql = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " + selstr;

            }


            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        /// <summary>
        /// 获取会员卡消费信息
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="LoginID">登入ID</param>
        /// <param name="BillType">单据类型</param>
        /// <param name="BillID">单据内码</param>
        /// <returns>返回请求到的会员卡信息</returns>
        public override DataTable GetFZVipCardConsumptionDetail(string DBName, string LoginID, string BillType, string BillID)
        {
            // An empty BillType or BillID adds no filter. With both empty, every bill with a
            // positive vipCardID is returned.
            string str = " 1=1 ";
            if (!string.IsNullOrEmpty(BillType))
            {
                str += " and b.vchtype='" + SqlText(BillType) + "'";
            }
            if (!string.IsNullOrEmpty(BillID))
            {
                str += " and b.vchcode='" + SqlText(BillID) + "' ";
            }
            // Qty, Total and Price are returned as absolute values, so negative amounts show as
            // positive. The inner joins to PType, vchtype, DlyDataDetail, Color and Size drop
            // lines that have no match in any of them. VipCards and VipCardTypes are left joins.
            string sql = string.Format(@"select p.typeid,p.FullName,p.UserCode, d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,b.vipCardID as CardID,
                     bn.name as BillName,b.vchcode,b.number as billcode,CAST(abs(deta.Qty) as numeric(12,0)) Qty,CAST(abs(deta.Tax_Total) as numeric(16,2)) Total,CAST(abs(f.TaxPrice) as numeric(16,2)) Price,f.Unit,b.comment,
                     deta.ColorID,deta.SizeID,cl.Name ColorName,si.Name as SizeName
                     from Dlyndx b 
                     left join VipCards d on b.vipcardid=d.cardid 
                     join DlyData f on f.Vchcode=b.Vchcode
                     join PType p on f.PtypeId=p.TypeID
                     join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID 
                     join DlyDataDetail deta on f.Vchcode=deta.Vchcode and f.PHRows=deta.PHRows
                     join Color cl on deta.ColorID=cl.ColorID
                     join Size si on deta.SizeID=si.SizeId
                     where  {0} and  b.vipCardID>0  order by   p.typeid,deta.ColorID,deta.SizeID ", str);

            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }

        #endregion

        /// <summary>
        /// 对登陆密码进行加密
        /// </summary>
        /// <param name="str">登陆名</param>
        /// <param name="encodeType">enocdeType=0加密，=-1解密</param>
        /// <returns>字符串</returns>
        public static string SysPassWord(string str, int encodeType)
        {
            //俩组字符
            string a = "ChewgForfouInfoMatiograsp";
            string b = "Soraoubed";
            // The key is the two strings joined. Changing either one stops every stored value from
            // decoding.
            string pwdStr = a + b;

            //密匙字串长度
            int ln = pwdStr.Length;
            string temp = "";

            // An empty input is returned unchanged in both directions. A null input throws on
            // str.Length when encrypting.
            if (str == "")
            {
                return str;
            }
            // Any encodeType other than -1 encrypts.
            if (encodeType == -1)//解密
            {
                // Strips the leading and trailing | added by encryption. An input shorter than two
                // characters throws here.
                string newString = str.Substring(1, str.Length - 2);
                for (int i = 0; i < newString.Length; i++)
                {
                    char ch = newString[i];
                    char ps = pwdStr[i % (ln + 1)];
                    // Subtract the key character, adding 128 back when the result goes negative.
                    // Example: stored code 39 with key code 67 gives -28, and adding 128 gives
                    // 100.
                    int ie = ch - ps;
                    if (ie < 0)
                    {
                        temp += (char)(ie + 128);
                    }
                    else
                    {
                        temp += (char)(ie);
                    }
                }
            }
            else//加密
            {
                for (int i = 0; i < str.Length; i++)
                {
                    char ch = str[i];
                    char ps = pwdStr[i % (ln + 1)];
                    // Add the key character and wrap into 0..127 by subtracting 128. Example: code
                    // 100 with key code 67 gives 167, which is stored as 39. The round trip
                    // assumes every input character is in 0..127.
                    int ie = (int)ch + (int)ps;
                    if (ie > 127)
                    {
                        temp += (char)(ie - 128);
                    }
                    else
                    {
                        temp += (char)(ie);
                    }
                }
                // These markers are what decryption strips, so encrypted text is always two
                // characters longer than the input.
                temp = "|" + temp + "|";
            }

            return temp;
        }
    }
}
