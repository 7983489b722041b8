using DBUtility;
using DBUtility.PhoneInterface;
using Xunit;

namespace EVTAVIA.Tests
{
    public class PhoneInterfaceTests
    {
        [Theory]
        [InlineData("FZNetII66")]
        [InlineData("FZSIIV30")]
        public void Manager_builds_the_named_edition_once(string editionName)
        {
            BasePhoneInterface first = PhoneInterfaceManger.getPhoneInterfaceVersion(editionName);
            Assert.Equal("DBUtility.PhoneInterface." + editionName, first.GetType().FullName);
            Assert.Same(first, PhoneInterfaceManger.getPhoneInterfaceVersion(editionName));
        }

        [Fact]
        public void Manager_gives_null_for_an_edition_without_a_class()
        {
            // FZSIIV88 is the web's default edition name, but no phone class exists for it.
            Assert.Null(PhoneInterfaceManger.getPhoneInterfaceVersion("FZSIIV88"));
        }

        [Fact]
        public void Billtype_maps_phone_bill_names_to_the_FZ_voucher_types()
        {
            Assert.Equal("11", Billtype.GetBillTypeid("Sale", "FZSIIV30"));
            Assert.Equal("24", Billtype.GetBillTypeid("SaleBackChange", "FZNetII66"));
            // An unknown name maps to "", and the approval jobs then pass the name on unchanged.
            Assert.Equal("", Billtype.GetBillTypeid("NoSuchBill", "FZNetII66"));
        }

        [Fact]
        public void Difference_download_of_an_unknown_table_is_null_without_a_query()
        {
            Assert.Null(new UpdateRalmevelCYDatabase().GetRalmevelCYDatabase("FZNetII66", "db", "", "0", "NoSuchTable"));
        }
    }
}
