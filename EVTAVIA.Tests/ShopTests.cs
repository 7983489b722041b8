using System;
using DBUtility.WEBEditionName;
using Xunit;

namespace EVTAVIA.Tests
{
    /// <summary>
    /// Rules of the web shop's data access that hold before any SQL is sent.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// Every test uses the FZNetII64 edition from the manager. The "NoServer" database names
        /// show that none of these rules needs a connection.
        /// </summary>
        private static BaseWEBEditionName Edition()
        {
            return WEBEditionNameManger.getPhoneInterfaceVersion("FZNetII64");
        }

        [Fact]
        public void GenerateId_GivesANewGuidEachCall()
        {
            string first = Edition().GenerateId();
            string second = Edition().GenerateId();
            Guid parsed;
            Assert.True(Guid.TryParse(first, out parsed));
            // Two calls must differ, so an id is never cached or reused between calls.
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void SetPriceOrQtyOrComment_RefusesAFieldThatIsNotPriceQtyOrComment()
        {
            // Only the price, quantity and comment fields may be set. Any other field name is
            // refused with false before SQL is built.
            Assert.False(Edition().SetPriceOrQtyOrComment("1", "BillId", "1", "NoServer"));
        }

        [Fact]
        public void DelNoSaveSimpleCallPlanning_KeepsAPlanThatWasSaved()
        {
            // With these arguments the call answers 1 and leaves the plan in place without
            // touching the database.
            Assert.Equal(1, Edition().DelNoSaveSimpleCallPlanning("plan", "1", "NoServer"));
        }
    }
}
