using System;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// Attendance: hands on to DBUtility.PhoneInterface.Belrator_UserKaoQin.
    /// </summary>
    public class Belrator_UserKaoQin
    {
        /// <summary>
        /// Every method builds a new DBUtility instance and passes its arguments on in the same
        /// order. Nothing is kept between calls and no check is made here.
        /// </summary>
        public List<Model.JsonClass.ReturnList> SubmitUserKaoQin(string DbName, string EditionName, string LoginID, string SignType, string Longitude, string Latitude, string Address, string Distance, string ImageUtl1, string ImageUtl2, string ImageUtl3, string Say, string PhoneNum)
        {
            return new DBUtility.PhoneInterface.Belrator_UserKaoQin().SubmitUserKaoQin(DbName, EditionName, LoginID, SignType, Longitude, Latitude, Address, Distance, ImageUtl1, ImageUtl2, ImageUtl3, Say, PhoneNum);
        }

        public DataTable GetUserKaoQinState(string DbName, string LoginID)
        {
            return new DBUtility.PhoneInterface.Belrator_UserKaoQin().GetUserKaoQinState(DbName, LoginID);
        }

        public List<Model.JsonClass.ReturnList> SubmitKaoQinSay(string DbName, string LoginID, string SignType, string SignID, string Say, string Date)
        {
            return new DBUtility.PhoneInterface.Belrator_UserKaoQin().SubmitKaoQinSay(DbName, LoginID, SignType, SignID, Say, Date);
        }

        /// <summary>
        /// OneSelf, UseID and State are handed on as text; their meaning is settled by the
        /// DBUtility class.
        /// </summary>
        public DataTable GetUserKaoQinList(string DbName, string LoginID, string BeginDate, string EndDate, string OneSelf, string UseID, string State)
        {
            return new DBUtility.PhoneInterface.Belrator_UserKaoQin().GetUserKaoQinList(DbName, LoginID, BeginDate, EndDate, OneSelf, UseID, State);
        }
    }
}
