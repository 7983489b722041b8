using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DBUtility.WEBEditionName;
using Xunit;

namespace EVTAVIA.Tests
{
    public class WebEditionTests
    {
        /// <summary>
        /// The manager returns the edition class whose name matches, or null for an unknown name.
        /// </summary>
        private static BaseWEBEditionName Edition(string name)
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion(name);
        }

        [Fact]
        public void ManagerPicksFZNetII98ThroughFZNetII97ByName()
        {
            BaseWEBEditionName edition = Edition("FZNetII98");
            Assert.Equal("FZNetII98", edition.GetType().Name);
            // FZNetII98 inherits from FZNetII97, which inherits from FZNetII64. The checks pin
            // that chain.
            Assert.IsAssignableFrom<FZNetII97>(edition);
            Assert.IsAssignableFrom<FZNetII64>(edition);
            // The manager hands back the same instance for the same name. State kept on an
            // edition, such as the fast-rights values, is therefore shared by every caller.
            Assert.Same(edition, Edition("FZNetII98"));
        }

        [Fact]
        public void UnknownEditionNameGivesNull()
        {
            // HHIIOrTop101 is valid for other managers but is not a web edition, so this one
            // answers null.
            Assert.Null(Edition("HHIIOrTop101"));
        }

        // Every back-office job goes from the edition to the account-set database; with no SQL
        // Server on 127.0.0.1 the SqlClient error reaches the caller (the controllers answer its
        // message).
        private static readonly Dictionary<string, Action<BaseWEBEditionName>> jobs = new Dictionary<string, Action<BaseWEBEditionName>>
        {
            { "Login", e => e.Login("admin", "1", "db") },
            { "isHighModle", e => e.isHighModle("db") },
            { "Permissions", e => e.Permissions("A01", "001", "db") },
            { "GetTableSet", e => e.GetTableSet("db") },
            { "TabSetMove", e => e.TabSetMove("1", "2", "3", "1", "db") },
            { "UpdatSetIsHide", e => e.UpdatSetIsHide("1", "Sale", "db") },
            { "IsUserPower", e => e.IsUserPower("db") },
            { "OpenMessageRights", e => e.OpenMessageRights("001", "db") },
            { "SetProducer", e => e.SetProducer("00001", "Wang", "db") },
            { "PLImportEmploee", e => { string names = ""; e.PLImportEmploee("db", ref names, "00001"); } },
            { "GetisstopUserRegister", e => e.GetisstopUserRegister("", "", "db") },
            { "delBindingPnoneMode", e => e.delBindingPnoneMode("001", "db") },
            { "GetRALMEVELUserRightsList", e => { int count = 0; e.GetRALMEVELUserRightsList(0, 10, ref count, "db"); } },
            { "NewOrUpdateUser", e => e.NewOrUpdateUser("new", 0, "002", "Li", "1", "00002", "1", "", "db") },
            { "DeleteUserRights", e => e.DeleteUserRights("002", 2, "db") },
            { "GetRALMEVELMobileTreeList", e => e.GetRALMEVELMobileTreeList("db") },
            { "GetRALMEVELRightsSetting", e => { int total = 0; e.GetRALMEVELRightsSetting(0, 10, ref total, " a.typeid_='001' and b.sort='A'", "db"); } },
            { "GetRightsByRightsGroupId", e => e.GetRightsByRightsGroupId("1", "db") },
            { "GetCustomersInfo", e => { int total; e.GetCustomersInfo(0, 10, out total, "00000", "", "db"); } },
            { "SaveLatLong", e => e.SaveLatLong("39.9", "116.4", "00001", "db") },
            { "GetCollectionInfoList", e => e.GetCollectionInfoList("", "", "", "db") },
            { "DelCollection", e => e.DelCollection("1", "db") },
            { "CreatePromoPtype_List", e => ((FZNetII64)e).CreatePromoPtype_List("db") },
            { "SavePromoBtype", e => ((FZNetII64)e).SavePromoBtype("B1", "db") },
        };

        /// <summary>
        /// Only the keys are yielded, because xUnit case data must be serializable and a delegate
        /// is not.
        /// </summary>
        public static IEnumerable<object[]> Jobs()
        {
            foreach (string job in jobs.Keys)
            {
                yield return new object[] { job };
            }
        }

        [Theory]
        [MemberData(nameof(Jobs))]
        public void JobReachesSqlServerAndReportsItsAbsence(string job)
        {
            // ThrowsAny also accepts subclasses of SqlException.
            Assert.ThrowsAny<SqlException>(() => jobs[job](Edition("FZNetII97")));
        }

        [Fact]
        public void TabSetMoveWithAMissingPositionIsRefusedWithoutTheDatabase()
        {
            // An empty second position is refused with false before any connection. That is why no
            // SqlException appears, unlike the TabSetMove case in the job list.
            Assert.False(Edition("FZNetII97").TabSetMove("1", "", "3", "1", "db"));
        }

        [Fact]
        public void FastRightsStatementsBindTheirValuesAndRunAsOneBatch()
        {
            BaseWEBEditionName edition = Edition("FZNetII97");
            string first = edition.AddFastSetRightsGroup("001", "A01", "1");
            // Values are bound as numbered parameters. The first statement gets suffix 0.
            Assert.Equal(" update Belrator_UserLimit set LimitValue=@LimitValue0,xiwamaxtime=@xiwamaxtime0 where TypeID_=@TypeID_0 and LimitType=@LimitType0 ; ", first);
            string sql = first + edition.AddFastSetRightsGroup("001", "A02", "1");
            // Each statement binds four values, so the suffix is the count of values bound so far:
            // 0 for the first statement, 4 for the second.
            Assert.EndsWith("where TypeID_=@TypeID_4 and LimitType=@LimitType4 ; ", sql);
            Assert.ThrowsAny<SqlException>(() => edition.UpdateFastSetRightsGroup(sql, "db"));
            // the batch's values are spent: the next request's statements number from 0 again
            string next = edition.AddFastSetRightsGroup("001", "A03", "1");
            Assert.Contains("@LimitType0 ;", next);
            Assert.ThrowsAny<SqlException>(() => edition.UpdateFastSetRightsGroup(next, "db"));
        }
    }
}
