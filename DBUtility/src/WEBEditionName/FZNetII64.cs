using Model;
using DBUtility.DBManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
namespace DBUtility.WEBEditionName
{
    public partial class FZNetII64 : BaseWEBEditionName
    {
        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 自动签到
        /// <summary>
        /// 自动登记表
        /// </summary>
        /// <returns>返回数据集</returns>
        public override DataTable GetAutoCheckInList(int page, int pagesize, ref int count, string DBName)
        {
            string queryCountSQL = "SELECT COUNT(*) FROM Belrator_AutoSignSet left join belrator_user \r\n                                " +
              "on belrator_user.LoginID = Belrator_AutoSignSet.Loginid  and deleted = 0";
            count = (int)SQLDBManger.getDbHelper(DBName).GetFirstCell(queryCountSQL);

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"
                                    SELECT top {0} BELRATOR_AUTOSIGNSET.NUM,SIGNBEGINDATE,SIGNENDDATE,SIGNWEEKS,BELRATOR_AUTOSIGNSET.LOGINID,BELRATOR_USER.LOGINNAME 
	                                    FROM BELRATOR_AUTOSIGNSET 
	                                    LEFT JOIN BELRATOR_USER ON  BELRATOR_USER.LOGINID=BELRATOR_AUTOSIGNSET.LOGINID  AND DELETED=0
                                    where BELRATOR_AUTOSIGNSET.NUM NOT IN (
	                                    SELECT top {1} BELRATOR_AUTOSIGNSET.Num
		                                    FROM BELRATOR_AUTOSIGNSET 
	                                    LEFT JOIN BELRATOR_USER ON  BELRATOR_USER.LOGINID=BELRATOR_AUTOSIGNSET.LOGINID  AND DELETED=0
                                    )", pagesize, page));
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        public override DataTable GetALLAutoCheckInList(string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT * FROM Belrator_AutoSignSet left join belrator_user 
                        on belrator_user.LoginID = Belrator_AutoSignSet.Loginid  and deleted = 0");
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// 获得系统时间
        /// </summary>
        /// <returns>返回数据集</returns>
        public override DataTable GetTimeSpanSign(string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from  Belrator_Sysdata  where TypeName='TimeSpanSign' ");
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// 更新系统时间
        /// </summary>
        /// <returns>返回影响行数</returns>
        public override int UpdateTimeSpanSign(string tine, string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Update Belrator_Sysdata Set TypeValues='" + EscapeSqlLiteral(tine) + "' where TypeName='TimeSpanSign' ");
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString());
        }
        /// <summary>
        /// 获得默认设置的时间
        /// </summary>
        /// <returns>返回数据集</returns>
        public override DataTable GetTimeset(string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select SignBeginDate,SignEndDate,SignWeeks, Belrator_AutoSignSet.Loginid,belrator_user.LoginName from Belrator_AutoSignSet left join belrator_user on  belrator_user.LoginID=Belrator_AutoSignSet.Loginid");

            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// 更新设置的时间
        /// </summary>
        /// <returns>返回影响行数</returns>
        public override int UpdateTimeset(string tine, string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Update Belrator_Sysdata Set TypeValues='" + EscapeSqlLiteral(tine) + "' where TypeName='Timeset' ");
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString());
        }
        /// <summary>
        ///自动登记表，删除指定ID的信息
        /// </summary>
        /// <returns>返回影响行数</returns>
        public override int DeleteAutoCheckInPerson(string LoginID,string Num, string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" delete from  Belrator_AutoSignSet where loginid='" + EscapeSqlLiteral(LoginID) + "' and num='" + EscapeSqlLiteral(Num) + "'");
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString());

        }
        /// <summary>
        ///  多条增加数据
        /// </summary>
        /// <returns>返回影响行数</returns>
        public override int UpdateAutoCheckInPerson(string Operation, string[] LoginID, string[] LoginName, string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            if (string.IsNullOrEmpty(Operation))
            {
                for (int i = 0; i < LoginID.Length; i++)
                {
                    strSql.Append(" insert into Belrator_AutoSignSet(loginid,loginname)values('" + EscapeSqlLiteral(LoginID[i]) + "','" + EscapeSqlLiteral(LoginName[i]) + "');");

                }
            }
            else
            {
                strSql.Append("");
            }
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString());
        }
        /// <summary>
        ///  更新数据
        /// </summary>
        /// <returns>返回影响行数</returns>
        public override int updatedata(string begindate, string enddate, string weeks, string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("  update Belrator_AutoSignSet set SignBeginDate='" + EscapeSqlLiteral(begindate) + "',SignEndDate='" + EscapeSqlLiteral(enddate) + "',SignWeeks='" + EscapeSqlLiteral(weeks) + "' ");
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString());
        }
        /// <summary>
        ///  判断是否存在
        /// </summary>
        /// <returns>返回记录数</returns>
        public override int isrecord(string LoginID, string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from Belrator_AutoSignSet where loginid='" + EscapeSqlLiteral(LoginID) + "'");
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0].Rows.Count;
        }

        /// <summary>
        ///  选择增加人员列表
        /// </summary>
        /// <returns>返回数据集</returns>
        public override DataTable GetNewAutoCheckInPersonList(int page, int pagesize, ref int count, string where, string DBName)
        {
            string queryCountSQL = @"SELECT COUNT(*) FROM BELRATOR_USER A LEFT JOIN BELRATOR_AUTOSIGNSET B ON A.LOGINID = B.LOGINID WHERE A.DELETED = 0 " + where;
            count = (int)SQLDBManger.getDbHelper(DBName).GetFirstCell(queryCountSQL);

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"SELECT TOP {1} A.LOGINID,A.LOGINNAME,A.NUM 
                                          FROM BELRATOR_USER A 
                                          LEFT JOIN BELRATOR_AUTOSIGNSET B ON A.LOGINID = B.LOGINID 
                                      WHERE A.DELETED = 0 {0} AND A.Num NOT IN
                                        (
                                        SELECT top {2} A.Num
                                           FROM BELRATOR_USER A 
                                           LEFT JOIN BELRATOR_AUTOSIGNSET B ON A.LOGINID = B.LOGINID 
                                        WHERE A.DELETED = 0 {0}
                                        )", where, pagesize, page));
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        #endregion
        /// <summary>
        /// 用户列表
        /// </summary>
        /// <returns>返回数据集</returns>
        public override DataTable GetUserList(string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select etypeid TypeID_,C.FullName,Comment='' From LoginUser B,Employee C   where C.TypeID=B.ETypeID and C.deleted=0");

            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        #region 提示用户配置
        /// <summary>
        /// 提示用户配置
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回提示用户配置列表</returns>
        public override DataTable GetAlertUserConfiguration(string DBName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='UserPower'");
            strSql.Append(" union all");
            strSql.Append(" Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='UploadImageSeals'");
            strSql.Append(@"union all  Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='QtyPoint' 
            union all  Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='PricePoint' 
            union all  Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='DiscountPoint' 
            union all  Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='TotalPoint' 
            union all  Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='FZPadLoginImage'
            union all  Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='RetailNotPay'");
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        #endregion

        #region 前台全局(新)
        /// <summary>
        /// 前台全局(设置)
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回全局列表</returns>
        public override DataTable GetFrontDeskGlobalConfiguration(string DBName)
        {
            StringBuilder strSql = new StringBuilder(@"Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='GetBTypeETypeID'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='ClickToNewBill' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='samehint'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='checksameFrist' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='billcheckonline' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='keyboardshow'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='countprice'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='keepselect' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='orderbydesc' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='billcount'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='immediatecount' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='virtualstock' 
                                                    
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='immediateprice' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='SubmitGetPriceTrack' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='ScanPTypeEdit'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='ScanQuickQty'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='CarStockSubmit'
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='lastnum'  
                                                    union all Select SysID,TypeName,Belrator_Sysdata.FullName,belrator_pricetype.fullname TypeValues,Belrator_Sysdata.Comment From Belrator_Sysdata 
                                                    left join belrator_pricetype on  pricetypeid=typevalues  where TypeName='DefPriceID'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='picturebilltype' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='picturebilllande' 
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='picturebilllinenums'
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='bigdanwei'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='qiehuanunit'  
                                                    union all Select SysID,TypeName,FullName,TypeValues,Comment From Belrator_Sysdata where TypeName='btypeprice'");
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString()).Tables[0];
        }
        #endregion

        #region 保存设置项
        /// <summary>
        /// 保存设置项
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="setData">设置项数组</param>
        /// <returns>返回保存设置项 成功与否标识</returns>
        public override bool SaveSetting(string DBName, string[] setData)
        {
            if (setData != null)
            {
                foreach (string item in setData)
                {
                    var vaTypeNae = item.Substring(0, item.IndexOf(":"));
                    var vaTybeValues = item.Substring(item.IndexOf(":") + 1);

                    if (vaTypeNae == "AutoUpdate")
                    {
                        //自动更新
                        vaTybeValues = vaTybeValues.Replace("and", ";");
                    }
                    else if (vaTypeNae == "SaleReportPriceSet" || vaTypeNae == "SaleReportPriceType")
                    {
                        //销量统计设置
                        vaTybeValues = vaTybeValues.Replace("-", ",");
                    }
                    else if (vaTypeNae == "DefaultBillType")
                    {
                        vaTybeValues = vaTybeValues == "销售单" ? "Sale" : "Sales";
                    }

                    StringBuilder strSql = new StringBuilder(
                       string.Format("update Belrator_Sysdata set TypeValues='{0}',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where TypeName='{1}'"
                        , EscapeSqlLiteral(vaTybeValues), EscapeSqlLiteral(vaTypeNae)));

                    if (SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString()) <= 0)
                    {
                        return false;
                    }

                }
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 云库存
        /// <summary>
        /// 保存单条设置项
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="TypeName">TypeName</param>
        /// <param name="TypeValues">TypeValues</param>
        /// <returns>返回保存设置项 成功与否标识</returns>
        public override bool SaveSetting(string DBName, string TypeName, string TypeValues)
        {
            if (TypeValues == "是")
            {
                TypeValues = "否";
            }
            else if (TypeValues == "否")
            {
                TypeValues = "是";
            }
            StringBuilder strSql = new StringBuilder(
                       string.Format("update Belrator_Sysdata set TypeValues='{0}',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where TypeName='{1}'"
                        , EscapeSqlLiteral(TypeValues), EscapeSqlLiteral(TypeName)));
            if (SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql.ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region 设置单据默认价格类型
        /// <summary>
        /// 设置单据默认价格
        /// </summary>
        public override DataTable GetDefPriceID(string DbName)
        {
            string strSql = @"select pricetypeid,pricetype,fullname from belrator_pricetype";
            return SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
        }
        #endregion

        #region 设置提示用户配置 ,提示公司配置,前台全局的其他设置

        #region 上传提示授权用户印章
        /// <summary>
        /// 上传授权用户印章
        /// </summary>
        /// <param name="imgsrc">印章图片路径</param>
        /// <param name="imgimageBytes">印章图片流字节数组</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override bool UploadImageSeals(string imgsrc, byte[] imgimageBytes, string DBName)
        {
            string packStr = string.Format(@"delete Belrator_Seal;insert into Belrator_Seal values (@image)");
            if (SQLDBManger.getDbHelper(DBName).Write(packStr, imgimageBytes) > 0)
            {
                packStr = string.Format(@"update Belrator_Sysdata set TypeValues='{0}',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where TypeName='UploadImageSeals'", EscapeSqlLiteral(imgsrc));
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(packStr) > 0;
            }
            return false;
        }
        #endregion

        #region 上传公益登陆界面图片
        /// <summary>
        /// 上传公司图片
        /// </summary>
        /// <param name="imgsrc">图片路径</param>
        /// <param name="imgimageBytes">图片流字节数组</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override bool UploadImageSealsGy(string imgsrc, byte[] imgimageBytes, string DBName)
        {
            string upBlobStr = string.Format(@"update Belrator_Sysdata set TypeImage=@image,xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where TypeName ='FZPadLoginImage'");
            string upSeatrStr = string.Format(@"update Belrator_Sysdata set TypeValues='{0}',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where TypeName='FZPadLoginImage'", EscapeSqlLiteral(imgsrc));
            if (SQLDBManger.getDbHelper(DBName).Write(upBlobStr, imgimageBytes) > 0)
            {
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(upSeatrStr) > 0;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 删除公司印章
        /// <summary>
        /// 删除印章
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override bool DelImageSeals(string DBName)
        {
            string delBlobStr = string.Format(@"delete Belrator_Seal;");
            if (SQLDBManger.getDbHelper(DBName).ExecuteSql(delBlobStr) > 0)
            {
                delBlobStr = string.Format(@"update Belrator_Sysdata set TypeValues='' where TypeName='UploadImageSeals'");
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(delBlobStr) > 0;
            }
            return false;
        }
        #endregion

        #region 删除又登录图片
        /// <summary>
        /// 删除又登录图片
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override bool DelImageSealsGy(string DBName)
        {
            string ydImageStr = string.Format(@"update Belrator_Sysdata set TypeValues='',TypeImage='' where TypeName='FZPadLoginImage'");

            if (SQLDBManger.getDbHelper(DBName).ExecuteSql(ydImageStr) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #endregion

        #region 更改单据的系价优先级
        #region 加载单据系价优先级表的数据
        /// <summary>
        /// 加载单据系价优先级表的数据
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <returns>单据系价优先级表</returns>
        public override DataTable GetPricePriority(string DBName)
        {

            string strSql = @"SELECT Num,PriceKey,PriceName,Sort FROM Belrator_PricePriority order by Sort";
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }
        #endregion
        #region 更改优先级排序
        /// <summary>
        /// 更改优先级排序
        /// </summary>
        /// <param name="Pricekey">价格类型1</param>
        /// <param name="Sort">价格类型1的现在排序</param>
        /// <param name="Pricekeyon">价格类型2</param>
        /// <param name="Sorton">价格类型2的现在排序</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override bool PricePrioritySetMove(string Pricekey, string Sort, string Pricekeyon, string Sorton, string DBName)
        {
            if (!string.IsNullOrEmpty(Sort) && !string.IsNullOrEmpty(Pricekey) && !string.IsNullOrEmpty(Sorton) && !string.IsNullOrEmpty(Pricekeyon))
            {
                string strSql = string.Format(@"update Belrator_PricePriority set Sort='{0}' where PriceKey='{1}';", Convert.ToInt32(Sort) - 1, EscapeSqlLiteral(Pricekey));
                strSql += string.Format(@"update Belrator_PricePriority set Sort='{0}' where PriceKey='{1}';", Convert.ToInt32(Sorton) + 1, EscapeSqlLiteral(Pricekeyon));
                return SQLDBManger.getDbHelper(DBName).ExecuteSql(strSql) > 1 ? true : false;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #endregion

        #region 客户修改管理

        #region 加载客户修改信息
        /// <summary>
        /// 加载客户修改信息
        /// </summary>
        /// <param name="uploadliginid">上传人id</param>
        /// <param name="shnehezt">审核状态 1-已审 0-未审</param>
        /// <param name="uploadzt">上传状态 1-已传 0-未传</param>
        /// <param name="stardate">审核起始日期</param>
        /// <param name="enddate">审核截至日期</param>
        /// <param name="customerId">客户ID</param>
        /// <param name="loginUser">登录用户</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回客户修改列表</returns>
        public override DataTable GetModifyCustomerList(string uploadliginid, string shnehezt, string uploadzt, string stardate, string enddate, string customerId, string loginUser, string DBName)
        {
            DataTable dtmodcuslist = new DataTable();
            string condest = string.Empty;
            StringBuilder strbu = new StringBuilder();
            if (!string.IsNullOrEmpty(uploadliginid))
            {
                condest = condest + " and c.Btypeid='" + EscapeSqlLiteral(uploadliginid) + "'";

            }
            if (!string.IsNullOrEmpty(shnehezt))
            {

                if (shnehezt.Trim() == "1")
                {
                    condest += " and Checkzt='1' ";
                }
                else
                {
                    condest += " and Checkzt='0' ";
                }
            }
            if (!string.IsNullOrEmpty(uploadzt))
            {
                if (uploadzt.Trim() == "1")
                {
                    condest += " and Uploadzt='1' ";
                }
                else
                {
                    condest += " and Uploadzt='0' ";
                }
            }
            if (!string.IsNullOrEmpty(loginUser))
            {
                condest = condest + "and upload.loginid='" + EscapeSqlLiteral(loginUser) + "'";
            }
            if (!string.IsNullOrEmpty(stardate))
            {
                condest = condest + " and c.checkdate>='" + EscapeSqlLiteral(stardate) + "' ";
            }

            if (!string.IsNullOrEmpty(enddate))
            {
                condest = condest + " and c.checkdate<='" + EscapeSqlLiteral(enddate) + "' ";
            }
            if (!string.IsNullOrEmpty(customerId))
                condest = condest + "and btype.typeid='" + EscapeSqlLiteral(customerId) + "'";

            strbu.Append(" SELECT  distinct c.Btypeid,c.image1,Uploadzt,c. Person, c.Mobile, c.Longitude, c.Latitude,c. Distance, c.LineID,belrator_btypelode.fullname lodefullname, checkname.LoginID shenheid,checkname.LoginName checkname,c.CheckDate,c.Checkzt,btype.UserCode busercode,btype.FullName bfullname,c.btypename ");
            strbu.Append(" ,case when isnull(c.OldAddress,'')='' then  btype.Address else c.OldAddress end OldAddress,c.NewAddress ");
            strbu.Append(" ,c.UpdateReason,c.date, c.loginid,AreaType.FullName area from Belrator_UpdateCustomer   c  ");
            strbu.Append(" left join btype on btype.typeid=c.Btypeid left join belrator_user upload ");
            strbu.Append(" on upload.LoginID=c.loginid  and upload.IsStop='0' and upload.Deleted='0' left join belrator_btypelode on belrator_btypelode.num=c.LineID ");
            strbu.Append(" left join Belrator_User checkname on c.Checkid=checkname.LoginID  and checkname.IsStop='0' and checkname.Deleted='0'  left join AreaType on  ");
            strbu.Append(" btype.AreaTypeID=AreaType.typeId where btype.typeId is not null " + condest + " order by c.btypeid asc");
            dtmodcuslist = SQLDBManger.getDbHelper(DBName).Query(strbu.ToString()).Tables[0];
            return dtmodcuslist;

        }
        #endregion

        #region 删除客户修改
        /// <summary>
        /// 删除客户修改
        /// </summary>
        /// <param name="id">客户修改表的ID</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否</returns>
        public override int DeleteModifyBtype(string id, string DBName)
        {
            string strsqldel = string.Format(" delete from Belrator_UpdateCustomer where  btypeid = '{0}'", EscapeSqlLiteral(id));
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strsqldel);

        }
        #endregion

        #region 查看客户修改的照片
        /// <summary>
        /// 查看客户修改的照片
        /// </summary>
        /// <param name="id">客户修改表的ID</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回客户修改表的照片列表</returns>
        public override DataTable GetUpdateCustomerImage(string id, string DBName)
        {
            string strsel = @"   select Image1 as src,Image1 as thumb,'' alt,1 as pid from Belrator_UpdateCustomer  where Image1!='' and  Btypeid= '" + EscapeSqlLiteral(id) + "' UNION ALL  select Image2 as src,Image2 as thumb,'' alt,1 as pid from Belrator_UpdateCustomer  where Image2!='' and  Btypeid= '" + EscapeSqlLiteral(id) + "' UNION ALL  select Image3 as src,Image3 as thumb,'' alt,1 as pid from Belrator_UpdateCustomer  where Image3!='' and  Btypeid= '" + EscapeSqlLiteral(id) + "'";
            return SQLDBManger.getDbHelper(DBName).Query(strsel).Tables[0];
        }
        #endregion

        #region 查看客户批量修改
        /// <summary>
        /// 查看客户批量修改
        /// </summary>
        /// <param name="typeid">客户Id</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回客户修改表</returns>
        public override DataTable UpdateBtypeModify(string typeid, string DBName)
        {
            DataTable dtlist = new DataTable();
            StringBuilder strb = new StringBuilder();
            strb.Append(" SELECT  btype.typeid,c.BtypeName,c.image1,btype.linkman1 oldperson,btype.linktel1 oldtel,btype.linkmobile1 oldphone,c. Person NewPerson, c.Mobile NewTel,  ");
            strb.Append(" c.Phone NewPhone,c.Longitude, c.Latitude,c. Distance, c.LineID,belrator_btypelode.fullname lodefullname, checkname.LoginID shenheid,checkname.LoginName checkname,c.CheckDate,c.Checkzt, btype.typeId btypeid,btype.UserCode busercode,btype.FullName bfullname ");
            strb.Append(" ,case when isnull(c.OldAddress,'')='' then  btype.Address  else c.OldAddress end OldAddress,c.NewAddress ");
            strb.Append(" ,c.UpdateReason,c.date uploaddate,upload.LoginName uploadname,  c.loginid,AreaType.FullName area from Belrator_UpdateCustomer   c  ");
            strb.Append(" left join btype on btype.typeid=c.Btypeid left join belrator_user upload ");
            strb.Append(" on upload.LoginID=c.loginid  and upload.IsStop='0' and upload.Deleted='0' left join belrator_btypelode on belrator_btypelode.num=c.LineID ");
            strb.Append(" left join Belrator_User checkname on c.Checkid=checkname.LoginID  and checkname.IsStop='0' and checkname.Deleted='0'  left join AreaType on  ");
            strb.Append(" btype.AreaTypeID=AreaType.typeId where 1=1 and btype.typeid = '" + EscapeSqlLiteral(typeid) + "'");
            dtlist = SQLDBManger.getDbHelper(DBName).Query(strb.ToString()).Tables[0];
            return dtlist;
        }
        #endregion

        #region 客户修改
        /// <summary>
        /// 客户修改
        /// </summary>
        /// <param name="typeid">客户类型ID</param>
        /// <param name="newPerson">新联系人</param>
        /// <param name="newTel">新电话</param>
        /// <param name="newPhone">新手机</param>
        /// <param name="newAddress">新地址</param>
        /// <param name="btypeName">客户简称</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override int SaveModifyBtype(string typeid, string newPerson, string newTel, string newPhone, string newAddress, string btypeName, string DBName)
        {
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            string strupd = string.Format(" update Belrator_UpdateCustomer set Person='{0}',Mobile='{1}',NewAddress='{2}',phone='{4}',btypeName='{5}',date='{6}',Checkzt='0' where  btypeid = '{3}'", EscapeSqlLiteral(newPerson), EscapeSqlLiteral(newTel), EscapeSqlLiteral(newAddress), EscapeSqlLiteral(typeid), EscapeSqlLiteral(newPhone), EscapeSqlLiteral(btypeName), date);
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strupd);
        }
        #endregion

        #region 审核客户修改
        /// <summary>
        /// 审核客户修改
        /// </summary>
        /// <param name="cid">客户ID</param>
        /// <param name="loginId">登录人ID</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override bool CustomerCheck(string cid, string loginId, string DBName)
        {
            string strsqlcheck = "update Belrator_UpdateCustomer set Longitude='',Checkzt='1',CheckDate='"
                + DateTime.Now.ToString("yyyy-MM-dd") + "',Checkid='"
                + EscapeSqlLiteral(loginId) + "',date='" + DateTime.Now.ToString("yyyy-MM-dd") + "' where Btypeid='" + EscapeSqlLiteral(cid) + "'";
            return SQLDBManger.getDbHelper(DBName).ExecuteSql(strsqlcheck) > 0;
        }
        #endregion

        #region 批量通过审核客户修改
        /// <summary>
        /// 批量通过 审核客户修改
        /// </summary>
        /// <param name="typeid">客户类型ID</param>
        /// <param name="DBName">数据库名</param>
        /// <returns>返回操作成功与否标识</returns>
        public override bool PLTJData(string typeid, string DBName)
        {
            Dictionary<string, object> dicobj = new Dictionary<string, object>();
            bool istrue = false;
            try
            {
                String sqlsel = " select c.loginid, btype.typeid btypeid,c.newaddress,c.Person,c.Mobile,c.Longitude,c.Latitude,c.LineID ,belrator_btypelode.etypeid,c.phone,c.btypename  from btype,Belrator_UpdateCustomer c left join belrator_btypelode on belrator_btypelode.num=c.LineID where btype.typeid=c.btypeid and c.Checkzt='1' and c.Uploadzt='0' and (c.BtypeName!='' and  c.BtypeName is not null) and c.btypeid='" + EscapeSqlLiteral(typeid) + "' ";

                DataTable dtsel = SQLDBManger.getDbHelper(DBName).Query(sqlsel).Tables[0];

                if (dtsel.Rows.Count > 0)
                {
                    for (int i = 0; i < dtsel.Rows.Count; i++)
                    {
                        String sqlupd = " update btype set person='" + EscapeSqlLiteral(dtsel.Rows[i]["Person"].ToString()) + "',Tel1='" + EscapeSqlLiteral(dtsel.Rows[i]["Mobile"].ToString()) + "', Address='" + EscapeSqlLiteral(dtsel.Rows[i]["newaddress"].ToString()) + "', linktel1='" + EscapeSqlLiteral(dtsel.Rows[i]["phone"].ToString()) + "', FullName='" + EscapeSqlLiteral(dtsel.Rows[i]["btypename"].ToString()) + "'  where  typeid='" + EscapeSqlLiteral(dtsel.Rows[i]["btypeid"].ToString()) + "' ";

                        sqlupd = sqlupd + " update Belrator_UpdateCustomer set Uploadzt='1',date='" + DateTime.Now.ToString("yyyy-MM-dd") + "' where btypeid='" + EscapeSqlLiteral(dtsel.Rows[i]["btypeid"].ToString()) + "' ";
                        istrue = SQLDBManger.getDbHelper(DBName).ExecuteSql(sqlupd) > 0;
                        String sqldelpd = " update Belrator_Latitude set longitude='" + EscapeSqlLiteral(dtsel.Rows[i]["Longitude"].ToString()) + "',latitude='" + EscapeSqlLiteral(dtsel.Rows[i]["Latitude"].ToString()) + "' where btypeid='" + EscapeSqlLiteral(dtsel.Rows[i]["btypeid"].ToString()) + "' ";
                        SQLDBManger.getDbHelper(DBName).ExecuteSql(sqldelpd);
                        String sqlsel1 = " select * from  Belrator_BtypeCusLode where     btypeid='" + EscapeSqlLiteral(dtsel.Rows[i]["btypeid"].ToString()) + "' and loginid='" + EscapeSqlLiteral(dtsel.Rows[i]["loginid"].ToString()) + "' ";
                        DataTable dtsel1 = SQLDBManger.getDbHelper(DBName).Query(sqlsel1).Tables[0];
                        String sql = "";
                        if (dtsel1.Rows.Count > 0)
                        {
                            sql = " update Belrator_BtypeCusLode set lodeid='" + EscapeSqlLiteral(dtsel.Rows[i]["LineID"].ToString()) + "',loginid='" + EscapeSqlLiteral(dtsel.Rows[i]["etypeid"].ToString()) + "' where btypeid='" + EscapeSqlLiteral(dtsel.Rows[i]["btypeid"].ToString()) + "' and loginid='" + EscapeSqlLiteral(dtsel.Rows[i]["loginid"].ToString()) + "' ";
                            SQLDBManger.getDbHelper(DBName).ExecuteSql(sql);
                        }
                        else
                        {
                            if (dtsel.Rows[i]["LineID"].ToString() != "")
                            {
                                sql = " insert into Belrator_BtypeCusLode( Btypeid,Lodeid,loginid) values('" + EscapeSqlLiteral(dtsel.Rows[i]["btypeid"].ToString()) + "','" + EscapeSqlLiteral(dtsel.Rows[i]["LineID"].ToString()) + "','" + EscapeSqlLiteral(dtsel.Rows[i]["loginid"].ToString()) + "') ";

                                SQLDBManger.getDbHelper(DBName).ExecuteSql(sql);
                            }

                        }
                    }

                }
            }
            catch
            {
                istrue = false;
            }
            return istrue;
        }
        #endregion
        #endregion

        #region 加载登录用户列表
        /// <summary>
        /// 加载登录用户列表
        /// </summary>
        /// <returns>加载登录用户列表</returns>
        public override DataTable GetLoginUserList(string DbName)
        {
            string sqlstr = @"Select LoginID TypeID_,LoginName FullName,'' Comment From Belrator_user where IsStop='0' AND SysType!='8'  AND Deleted=0";
            return SQLDBManger.getDbHelper(DbName).Query(sqlstr).Tables[0];

        }
        #endregion

        #region 加载客户选择列表
        /// <summary>
        /// 加载客户选择列表
        /// </summary>
        /// <param name="selType">是否条件搜索  1,编码 2,名称</param>
        /// <param name="nameORcode">客户名称或者客户编码</param>
        /// <param name="pagesize">一页显示的条数</param>
        /// <param name="page">当前页</param>
        /// <param name="parid">客户父类型ID</param>
        /// <returns>客户选择列表</returns>
        public override DataTable GetcustomerSelect(string selType, string nameORcode, int pagesize, int page, string parid, string DBName)
        {
            string strSql = "";
            string strConSql = "";
            if (string.IsNullOrEmpty(parid))
            {
                strConSql = " and  btype.parid ='00000'";
            }
            else
            {
                strConSql = " and  btype.parid ='" + EscapeSqlLiteral(parid) + "'";
            }
            if (!string.IsNullOrEmpty(nameORcode))
            {
                if (selType == "1")
                {
                    strConSql = " and  busercode like '%" + EscapeSqlLiteral(nameORcode) + "%' and bsonnum=0";
                }
                else if (selType == "2")
                {
                    strConSql = " and  bfullname like '%" + EscapeSqlLiteral(nameORcode) + "%'  and bsonnum=0";
                }
            }
            strSql = strSql + string.Format(@"
                                select Top {1} btypeid TypeID_,Area address, btype.parid,bsonnum sonnum,busercode usercode,
                                bfullname fullname,rfullname Area ,bcomment comment  
                                    from btype 
                                    left join AreaType on AreaType.rtypeid=btype.AreaTypeID    
                                where 1=1 and btype.deleted='0'  {0} AND btypeid NOT In 
                                (
                                    select TOP {2} btypeid 
                                        from btype 
                                        left join AreaType on AreaType.rtypeid=btype.AreaTypeID    
                                    where 1=1 and btype.deleted='0' {0} order by btypeid
                                )", strConSql, pagesize, page);
            return SQLDBManger.getDbHelper(DBName).Query(strSql).Tables[0];
        }
        #endregion

        #region 获取客户数量
        /// <summary>
        /// 获取客户数量
        /// </summary>
        /// <param name="selType">是否条件搜索  1,编码 2,名称</param>
        /// <param name="nameORcode">客户名称或者客户编码</param>
        /// <param name="parid">客户父类型ID</param>
        /// <returns>客户数量</returns>
        public override int GetcustomerSelect(string selType, string nameORcode, string parid, string DBName)
        {
            string strSql = "";
            string strConSql = "";
            if (string.IsNullOrEmpty(parid))
            {
                strConSql = " and  parid ='00000'";
            }
            else
            {
                strConSql = " and  parid ='" + EscapeSqlLiteral(parid) + "'";
            }
            if (!string.IsNullOrEmpty(nameORcode))
            {
                if (selType == "1")
                {
                    strConSql = " and  usercode like '%" + EscapeSqlLiteral(nameORcode) + "%' and sonnum='0'";
                }
                else if (selType == "2")
                {
                    strConSql = " and  fullname like '%" + EscapeSqlLiteral(nameORcode) + "%' and sonnum='0'";
                }
            }
            strSql = strSql + "select count(*)  from btype   where 1=1 and deleted='0'" + strConSql + " ";
            return Convert.ToInt32(SQLDBManger.getDbHelper(DBName).GetFirstCell(strSql));
        }
        #endregion

    }
}
