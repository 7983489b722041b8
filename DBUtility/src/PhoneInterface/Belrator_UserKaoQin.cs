using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DBUtility;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using static Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Attendance sign-in and sign-out for phone users. SubmitUserKaoQin returns these Success
    /// codes: "1" inserted; "0" not inserted or failed; "2" not an attendance day; "3" login not on
    /// the attendance list; "4" already signed; "5" no attendance settings; "6" phone already used
    /// today by another login.
    /// </summary>
    public class Belrator_UserKaoQin
    {
        #region 获取周几
        public string Week()
        {

            // DayOfWeek counts from Sunday = 0, so the array must start with 周日. ifweeks matches
            // these names against kaoqinweeks, so both must be spelled the same way.
            string[] weekDays = { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };
            string week = weekDays[Convert.ToInt32(DateTime.Now.DayOfWeek)];

            return week;
        }
        #endregion
        /// <summary>
        /// Doubles single quotes. This only covers values placed between quotes.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #region 获取记录列表
        /// <summary>
        /// 获取考勤记录列表
        /// </summary>
        /// <param name="LoginID">用户登录</param>
        /// <param name="BeginDate">开始时间</param>
        /// <param name="EndDate">结束时间</param>
        /// <param name="OneSelf">只查看自己考勤， 1=是 0=否</param>
        /// <param name="UseID">查看某人， 自己=''</param>
        /// <param name="State">状态，0=全部 1=正常 2=异常</param>
        /// <returns></returns>
        public DataTable GetUserKaoQinList(string DbName, string LoginID, string BeginDate, string EndDate, string OneSelf, string UseID, string State)
        {
            DataTable dt = new DataTable();
            string strError;
            try
            {
                bool WOoe = false;
                StringBuilder stb = new StringBuilder();
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                string str = "";
                IDataParameter[] parameters = new SqlParameter[]
           { 
            new SqlParameter("@BeginDate", BeginDate),
            new SqlParameter("@EndDate", EndDate) 
           };
                // The query below reads Belrator_DateTest. It runs only when this procedure
                // reports success; otherwise the empty table is returned.
                if (DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_Belrator_DateTest", parameters))
                {
                    WOoe = true;
                }
                else
                {
                    WOoe = false;
                }
                string state = "";
                string one = "";
                if (WOoe)
                {
                    // OneSelf "1" shows only the caller. Any other value excludes the caller and,
                    // when UseID is not empty, narrows the list to that login. A null UseID
                    // throws, and the method then returns an empty table.
                    if (OneSelf == "1")
                    {
                        str = "  and UU.LoginID='" + SqlSafe(LoginID) + "'    ";
                    }
                    else
                    {
                        if (UseID.ToString() != "")
                        {
                            str = "  and UU.LoginID!='" + SqlSafe(LoginID) + "'  and UU.LoginID='" + SqlSafe(UseID) + "'    ";
                        }
                        else
                        {
                            str = "  and UU.LoginID!='" + SqlSafe(LoginID) + "'        ";
                        }
                    }

                    // Any State other than "1" or "2" behaves like "0".
                    if (State == "0")// 全部
                    {

                    }
                    else if (State == "1")// 正常
                    {
                        // A is left joined, so dates without a sign-in have A.state NULL. Both
                        // this filter and the "2" filter drop those rows; only "0" keeps them.
                        state = "  and  A.state='0'  ";
                    }
                    else if (State == "2")// 异常
                    {
                        state = "  and  A.state!='0'  ";
                    }
                    // SignIn and SignOut are the constants '1' and '2' even when no record exists.
                    // Use SingInID or SignOutID to tell whether a record is present.
                    stb.Append("  SELECT UU.SingDate DATE,UU.LoginID,UU.LoginName,A.Week,A.num SingInID, '1' SignIn,A.state SignInState,A.signtimer SignInTimer,  ");
                    stb.Append(" A.Longitude SignInLongitude, A.Latitude SignInLatitude,A.Address SignInAddress,A.say SignInSay,A.Image1 SignInImage1,A.Image2   ");
                    stb.Append(" SignInImage2,A.Image3 SignInImage3,B.num  SignOutID,B.Longitude SignOutLongitude,B.Latitude SignOutLatitude,  ");
                    stb.Append(" B.Address SignOutAddress,B.Image1 SignOutImage1,B.Image2 SignOutImage2,B.Image3 SignOutImage3,'2'  SignOut,B.state SignOutState  ");
                    // Every date row of Belrator_DateTest is paired with every active user that
                    // has a non-empty LoginID. Each user therefore gets one row per date, with
                    // NULL sign-in and sign-out columns where no record exists.
                    stb.Append("  ,B.signtimer SignOutTimer,B.say SignOutSay  FROM   (SELECT SingDate,LOGINID,LOGINNAME    FROM  Belrator_DateTest,BELRATOR_USER D WHERE D.DELETED='0'   ");
                    stb.Append("  AND ISSTOP='0' AND LOGINID!='')  UU  ");
                    stb.Append("   LEFT JOIN belrator_userkaoqin A ON  A.LOGINID=  UU.LOGINID AND A.DATE=UU.SingDate AND A.signtype=1    and A.Date>='" + SqlSafe(BeginDate) + "'   AND A.Date<='" + SqlSafe(EndDate) + "'    ");
                    stb.Append("    LEFT JOIN belrator_userkaoqin b ON  B.LOGINID=  UU.LOGINID AND B.DATE=UU.SingDate AND B.signtype=2    and b.Date>='" + SqlSafe(BeginDate) + "'     AND b.Date<='" + SqlSafe(EndDate) + "'    ");
                    stb.Append("  WHERE 1=1   " + str + state);
                    stb.Append("      ORDER BY  UU.SingDate DESC, UU.LoginID ASC  ");
                    dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(stb.ToString()).Tables[0];
                }
            }
            catch (Exception ex)
            {
                // The error is discarded, and the caller receives the empty table.
                strError = ex.Message;
            }

            return dt;
        }
        #endregion
        #region 考勤说明
        public List<ReturnList> SubmitKaoQinSay(string DbName, string LoginID, string SignType, string SignID, string Say, string Date)
        {
            string WOoe = "0";
            string strError = "";
            List<ReturnList> jsonlist = new List<ReturnList>();
            try
            {

                StringBuilder stb = new StringBuilder();
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                // Every row for this login, date and sign type is updated. Success is "1" when at
                // least one row changed.
                stb.Append("  update Belrator_UserKaoQin  set Say='" + SqlSafe(Say) + "' where date='" + SqlSafe(Date) + "'  and loginid='" + SqlSafe(LoginID) + "' and signtype='" + SqlSafe(SignType) + "'  ");


                WOoe = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(stb.ToString()) > 0 ? "1" : "0";


                #region 保险   2020.10.23
                jsonlist.Add(new ReturnList
                {
                    Success = WOoe.ToString(),
                    MsgType = "",
                    Detail = "",
                });
                #endregion
            }
            catch (Exception ex)
            {
                strError = ex.Message;

                #region 保险   2020.10.23
                // On failure, Success stays "0" and the exception message appears in both MsgType
                // and Detail.
                jsonlist.Add(new ReturnList
                {
                    Success = WOoe.ToString(),
                    MsgType = ex.Message,
                    Detail = ex.Message,
                });
                #endregion
            }
            return jsonlist;

        }
        #endregion
        #region  用户考勤状态
        public DataTable GetUserKaoQinState(string DbName, string LoginID)
        {
            DataTable dt = new DataTable();
            string strError;
            try
            {


                StringBuilder stb = new StringBuilder();
                // "today" comes from the application's clock, not the database's.
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                // SignInState and SignOutState fall back to '0' when that half is missing. Read
                // SignIn and SignOut to tell whether a record exists, not the states.
                stb.Append("  select Belrator_User.LoginID,loginname FullName,ff.SignIn,isnull(SignInState,'0') SignInState,SignInTimer,SignInSay  ");
                stb.Append("  , ff.SignOut,isnull(ff.SignOutState,'0') SignOutState,ff.SignOutTimer,SignOutSay from Belrator_User  ");
                stb.Append("    left JOIN (  ");
                // The first half takes today's sign-ins with any matching sign-out; the second
                // takes today's sign-outs with any matching sign-in. When both exist, the halves
                // produce identical rows and UNION keeps one. A day with only a sign-out still
                // appears.
                stb.Append("  select belrator_userkaoqin.LoginID,belrator_userkaoqin.date, '1' SignIn,isnull(state,'0') SignInState,signtimer SignInTimer,say SignInSay  ");
                stb.Append("  ,signoutdt. SignOut,signoutdt.SignOutState,signoutdt.SignOutTimer,signoutdt.SignOutSay from belrator_userkaoqin ");
                stb.Append("  left join (select LoginID,date, '1' SignOut,isnull(state,'0') SignOutState,signtimer SignOutTimer,say SignOutSay from  belrator_userkaoqin  ");
                stb.Append("  where signtype=2 and date='" + today + "' )signoutdt on signoutdt.LoginID=belrator_userkaoqin.LoginID   and   ");
                stb.Append("  signoutdt.date=belrator_userkaoqin.date   where signtype=1 and belrator_userkaoqin.date='" + today + "'   ");
                stb.Append("  union   ");
                stb.Append("   select belrator_userkaoqin.LoginID,belrator_userkaoqin.date,signindt. SignIn,signindt.SignInState,signindt.SignInTimer,signindt.SignInSay   ");
                stb.Append("   , '1' SignOut,isnull(state,'0') SignOutState,signtimer SignOutTimer,say SignOutSay    ");
                stb.Append("  from belrator_userkaoqin  ");
                stb.Append("  left join (select LoginID,date, '1' SignIn ,isnull(state,'0') SignInState ,signtimer SignInTimer ,say SignInSay  from  belrator_userkaoqin  ");
                stb.Append("  where signtype=1 and date='" + today + "' )signindt on signindt.LoginID=belrator_userkaoqin.LoginID   and   ");
                stb.Append("   signindt.date=belrator_userkaoqin.date   where signtype=2 and belrator_userkaoqin.date='" + today + "' )ff on ff.LoginID=Belrator_User.LoginID  ");
                // The ff.date test drops users with no record today, so those users get no row at
                // all rather than a row of NULLs.
                stb.Append("      where  Belrator_User.LoginID='" + SqlSafe(LoginID) + "' and ff.date='" + today + "'   ");
                dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(stb.ToString()).Tables[0];

            }
            catch (Exception ex)
            {
                strError = ex.Message;
            }

            return dt;
        }
        #endregion
        #region   提交考勤数据   日期 星期 1、2、3

        /// <summary>
        /// 提交考勤数据   日期 星期 1、2、3
        /// </summary>
        /// <param name="LoginID"></param>
        /// <param name="SignType"></param>
        /// <param name="Longitude"></param>
        /// <param name="Latitude"></param>
        /// <param name="Address"></param>
        /// <param name="Distance"></param>
        /// <param name="Image1"></param>
        /// <param name="Image2"></param>
        /// <param name="Image3"></param>
        /// <returns></returns>
        public List<ReturnList> SubmitUserKaoQin(string DbName, string EditionName, string LoginID, string SignType, string Longitude, string Latitude, string Address, string Distance, string Image1, string Image2, string Image3, string SAY, string PhoneNum)
        {
            string WOoe = "0";
            string strError = "";
            List<ReturnList> jsonlist = new List<ReturnList>();
            try
            {
                StringBuilder stb = new StringBuilder();
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                string state = "0";
                string time = DateTime.Now.ToString("HH:mm:ss");
                string week = DateTime.Now.ToString("dddd");
                // This runs first: only one record is allowed per login, date and sign type.
                if (GetIfQian(DbName, today, LoginID, SignType))//判断业务员是否已经签到
                {
                    jsonlist.Add(new ReturnList
                    {
                        Success = "4",
                        MsgType = "",
                        Detail = SignType == "2" ? "业务员已经签退！" : "业务员已经签到！",
                    });
                    return jsonlist;
                }
                #region  判断手机号是否已经被考勤过
                // A phone may serve only one login per day; the first matching record decides.
                DataTable dtphone = GetLoginid(DbName, PhoneNum, today);
                if (dtphone.Rows.Count > 0)
                {
                    // If a record's login is missing from belrator_user, the LoginID read here is
                    // empty. That counts as another user, giving "6" with an empty name.
                    if (dtphone.Rows[0][0].ToString() == LoginID)
                    {
                    }
                    else
                    {
                        jsonlist.Add(new ReturnList
                        {
                            Success = "6",
                            MsgType = "",
                            Detail = "当前手机今日已被“" + dtphone.Rows[0]["loginname"].ToString() + "”考勤使用",
                        });
                        return jsonlist;
                    }
                }
                #endregion
                //除去考勤周期外
                string Weeks = Week();
                /// 判断该日期   在设置考勤周期内
                if (!ifweeks(DbName, Weeks))
                {
                    /// 判断该日期  加班时间  
                    if (!ifdatesjiaban(DbName, today))// 不属于加班日期
                    {
                        // A day outside the weekly cycle is accepted only if it is listed as an
                        // overtime date (type 1).
                        jsonlist.Add(new ReturnList
                        {
                            Success = "2",
                            MsgType = "",
                            Detail = "当前日期不属于考勤周期",
                        });
                        return jsonlist;
                    }
                }
                else
                {
                    // A day inside the weekly cycle is refused if it is listed as a rest date
                    // (type 2).
                    if (ifdates(DbName, today))
                    {
                        jsonlist.Add(new ReturnList
                        {
                            Success = "2",
                            MsgType = "",
                            Detail = "当前日期不属于考勤周期",
                        });
                        return jsonlist;
                    }
                }
                /// 判断该用户在不在考勤用户名单内
                if (!ifloginids(DbName, LoginID))
                {
                    jsonlist.Add(new ReturnList
                    {
                        Success = "3",
                        MsgType = "",
                        Detail = "业务员不属于考勤人员！",
                    });
                    return jsonlist;
                }
                DateTime totime = DateTime.Now;
                // Parsing an "HH:mm:ss" string gives today's date with that time. All times
                // compared below therefore share one date and differ only by time of day.
                totime = DateTime.Parse(DateTime.Now.ToString("HH:mm:ss"));
                DateTime totimeEnd = DateTime.Now;
                totimeEnd = DateTime.Parse(DateTime.Now.ToString("HH:mm:ss"));
                string ssq = "   select kaoqinbegintime,kaoqinendtime from belrator_userkaoqinset ";
                DataTable dd = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ssq).Tables[0];
                // Only the first settings row is used. ifweeks passes when no settings exist, so
                // missing settings are caught here and return "5" before any insert.
                if (dd.Rows.Count > 0)
                {
                    totime = DateTime.Parse(dd.Rows[0]["kaoqinbegintime"].ToString());
                    // This replaces whatever date the stored begin time carries with today. An
                    // empty or unparsable setting throws and ends in the catch with Success "0".
                    totime = DateTime.Parse(totime.ToString("HH:mm:ss"));
                    totimeEnd = DateTime.Parse(dd.Rows[0]["kaoqinendtime"].ToString());
                    totimeEnd = DateTime.Parse(totimeEnd.ToString("HH:mm:ss"));
                }
                else
                {
                    jsonlist.Add(new ReturnList
                    {
                        Success = "5",
                        MsgType = "",
                        Detail = "没有进行考勤设置！",
                    });
                    return jsonlist;
                }
                #region      考勤
                int LateMoneytime1 = 0;
                int LateMoneytime2 = 0;
                int overput = 0;
                int overput2 = 0;
                string ss = "   select KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2 from belrator_userkaoqinset ";
                DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ss).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    // Empty threshold fields stay 0. A non-numeric value throws and ends in the
                    // catch.
                    if (!string.IsNullOrEmpty(dt.Rows[0]["KaoqinLAteTime"].ToString())) LateMoneytime1 = int.Parse(dt.Rows[0]["KaoqinLAteTime"].ToString());//迟到金额分钟
                    if (!string.IsNullOrEmpty(dt.Rows[0]["KaoqinLAteTime2"].ToString())) LateMoneytime2 = int.Parse(dt.Rows[0]["KaoqinLAteTime2"].ToString());//迟到1.5倍时间
                    if (!string.IsNullOrEmpty(dt.Rows[0]["KaoqinoverTime"].ToString())) overput = int.Parse(dt.Rows[0]["KaoqinoverTime"].ToString());//早退金额分钟
                    if (!string.IsNullOrEmpty(dt.Rows[0]["KaoqinoverTime2"].ToString())) overput2 = int.Parse(dt.Rows[0]["KaoqinoverTime2"].ToString());//早退1.5倍
                }
                // A SignType other than "1" or "2" keeps state "0" and is still inserted.
                if (SignType == "1")  //签到
                {
                    // A sign-in is late only when the current time is strictly after the begin
                    // time; signing in exactly at the begin time is normal.
                    if (System.DateTime.Compare(Convert.ToDateTime(totime), Convert.ToDateTime(time)) < 0)  //当前时间大于签到时间  就是迟到
                    {
                        TimeSpan ts1 = new TimeSpan(totime.Ticks);
                        totime = DateTime.Now;//值不能为空
                        totime = DateTime.Parse(DateTime.Now.ToString("HH:mm:ss"));
                        TimeSpan ts2 = new TimeSpan(totime.Ticks);
                        // Duration makes the gap positive, and seconds are dropped. Example: begin
                        // 09:00:00 and sign-in 09:17:45 give 17 minutes.
                        TimeSpan ts = ts1.Subtract(ts2).Duration();
                        string hour = ts.Hours.ToString();
                        string mitute = ts.Minutes.ToString();
                        //需要判断迟到  1.5倍 和金额
                        if (LateMoneytime1 > 0 && LateMoneytime2 > 0)
                        {
                            // Example with LateMoneytime1 = 10 and LateMoneytime2 = 30: up to 10
                            // minutes late gives "1", 11 to 29 gives "2", 30 or more gives "3".
                            if (int.Parse(hour) * 60 + int.Parse(mitute) > LateMoneytime1)   //大于金额分钟数
                            {
                                if (int.Parse(hour) * 60 + int.Parse(mitute) < LateMoneytime2)
                                {
                                    state = "2";//迟到1.5倍
                                }
                                else
                                {
                                    state = "3";  //迟到 需要罚款
                                }
                            }
                            else
                            {
                                state = "1";
                            }
                        }
                        else//没有设置
                        {
                            // If either threshold is 0 or empty, a late sign-in before 12:00 is
                            // "1" and one at or after 12:00 is "2".
                            if (System.DateTime.Compare(Convert.ToDateTime("12:00:00"), Convert.ToDateTime(time)) > 0)   //当前时间小于12点  就是迟到
                            {
                                state = "1";//迟到
                            }
                            else
                            {
                                state = "2";//迟到1.5天
                            }
                        }
                    }
                    else//否则就是正常的
                    {
                        state = "0";//正常
                    }
                }
                else if (SignType == "2")
                {
                    // Signing out exactly at the end time counts as early, with a 0-minute gap
                    // that gives "1".
                    if (System.DateTime.Compare(Convert.ToDateTime(totimeEnd), Convert.ToDateTime(time)) >= 0)//当前时间不晚于签退时间 就是早退
                    {
                        TimeSpan ts13 = new TimeSpan(totimeEnd.Ticks);
                        totime = DateTime.Now;//值不能为空
                        totime = DateTime.Parse(DateTime.Now.ToString("HH:mm:ss"));
                        TimeSpan ts2 = new TimeSpan(totime.Ticks);
                        TimeSpan ts = ts13.Subtract(ts2).Duration();
                        string hour = ts.Hours.ToString();
                        string mitute = ts.Minutes.ToString();
                        if (overput > 0 && overput2 > 0)
                        {
                            // Example with overput = 10 and overput2 = 30: end 18:00:00 and
                            // sign-out 17:40:30 give 19 minutes, so "2". Up to 10 minutes gives
                            // "1"; 30 or more gives "3".
                            if (int.Parse(hour) * 60 + int.Parse(mitute) > overput)// 大于几分鐘
                            {
                                if (int.Parse(hour) * 60 + int.Parse(mitute) < overput2)// 小于几分鐘
                                {
                                    state = "2";//早退1.5倍
                                }
                                else
                                {
                                    state = "3";//早退
                                }
                            }
                            else
                            {
                                state = "1";//早退
                            }
                        }
                        else
                        {
                            // If either early-leave threshold is unset, any early sign-out is "1",
                            // however early it is.
                            state = "1";//早退
                        }
                    }
                    else
                    {
                        state = "0";//正常
                    }
                }
                #endregion
                #region      添加数据  2020.10.21   插入手机号
                stb.Append(" insert into Belrator_UserKaoQin(LoginID,Date,Week,SignType,SignTimer,State,Longitude,Latitude,Address,Distance,Image1,Image2,Image3,Say,PhoneNum) ");
                // state goes in unquoted and is always one of "0" to "3" as set above. Date, Week
                // and SignTimer come from the application clock. Week uses the current culture's
                // "dddd" name, not the names from Week().
                stb.Append(" VALUES ('" + SqlSafe(LoginID) + "','" + today + "','" + week + "','" + SqlSafe(SignType) + "','" + time + "'," + state + ",'" + SqlSafe(Longitude) + "','" + SqlSafe(Latitude) + "','" + SqlSafe(Address) + "','" + SqlSafe(Distance) + "','" + SqlSafe(Image1) + "','" + SqlSafe(Image2) + "','" + SqlSafe(Image3) + "','" + SqlSafe(SAY) + "','" + SqlSafe(PhoneNum) + "') ");
                #endregion

                // Success is "1" when the insert affected a row.
                WOoe = DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(stb.ToString()) > 0 ? "1" : "0";


                #region 保险   2020.10.23
                jsonlist.Add(new ReturnList
                {
                    Success = WOoe.ToString(),
                    MsgType = "",
                    Detail = "",
                });
                #endregion
            }
            catch (Exception ex)
            {
                strError = ex.Message;

                #region 保险   2020.10.23
                jsonlist.Add(new ReturnList
                {
                    Success = WOoe.ToString(),
                    MsgType = ex.Message,
                    Detail = ex.Message,
                });
                #endregion
            }
            return jsonlist;
        }
        #endregion
        #region 判断是否在周期内
        public bool ifweeks(string DbName, string weeks)
        {
            bool flag = true;
            string ssq = "   select kaoqinweeks from belrator_userkaoqinset  ";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ssq).Tables[0];
            if (dt.Rows.Count > 0)
            {
                // This is a substring match: a kaoqinweeks value such as 周一,周三 contains 周三. With
                // no settings row, the check passes.
                if (dt.Rows[0][0].ToString().Contains(weeks))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            return flag;
        }
        /// <summary>
        /// 判定是否在休息日期内  不在满足符合
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="weeks"></param>
        /// <returns></returns>
        public bool ifdates(string DbName, string weeks)
        {
            bool flag = true;
            // count(*) always returns one row, so the result is true exactly when the date is
            // listed with type '2'.
            string ssq = "   select count(*) from belrator_userkaoqindate where kaoqindate='" + SqlSafe(weeks) + "'  and type='2' ";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ssq).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() == "0")
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// 判定是否在加班时间
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="weeks"></param>
        /// <returns></returns>
        public bool ifdatesjiaban(string DbName, string weeks)
        {
            bool flag = true;
            // Same shape with type '1': true exactly when the date is listed as an overtime date.
            string ssq = "   select count(*) from belrator_userkaoqindate where kaoqindate='" + SqlSafe(weeks) + "'  and type='1' ";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ssq).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() == "0")
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        ///  判断这个值在不在这个表中
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="weeks"></param>
        /// <returns></returns>
        public bool ifloginids(string DbName, string weeks)
        {
            bool flag = true;
            // True when the login appears in belrator_userkaoqindata; here the weeks parameter
            // carries a login ID.
            string ssq = "   select count(*)  from belrator_userkaoqindata    where kaoqinloginid='" + SqlSafe(weeks) + "'  ";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ssq).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() == "0")
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            else
            {
                flag = false;
            }
            return flag;
        }
        #endregion
        #region 判断是否重复签到
        public bool GetIfQian(string DbName, string date, string login, string signtype)
        {
            bool flag = false;
            // Any count above zero for the same login, date and sign type means already signed.
            string ssq = "  select count(*) shu from belrator_userkaoqin where LoginID='" + SqlSafe(login) + "' and DATE='" + SqlSafe(date) + "' and SignType='" + SqlSafe(signtype) + "' ";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ssq).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() != "0")
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// 判断手机是否被使用过
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="phonenum"></param>
        /// <param name="date"></param>
        public DataTable GetLoginid(string DbName, string phonenum, string date)
        {
            DataTable dt = new DataTable();
            // Filtered only by phone number and date, so every login that used the phone that day
            // is returned; the caller reads Rows[0].
            string ssq = " select belrator_user.LoginID,belrator_user.loginname from  Belrator_UserKaoQin left join belrator_user on belrator_user.LoginID=Belrator_UserKaoQin.LoginID  where  PhoneNum='" + SqlSafe(phonenum) + "' and Date='" + SqlSafe(date) + "' ";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(ssq).Tables[0];
            return dt;
        }
        #endregion
    }
}
