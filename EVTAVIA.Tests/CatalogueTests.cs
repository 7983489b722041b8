using System.Data;
using Xunit;

namespace EVTAVIA.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void SiteFolderWithoutAccountSetsListsNone()
        {
            // A site folder with no account sets gives an empty list and false, not an error.
            Assert.Equal(0, new BLL.NewLoginBLL().getZTInfo("OtherFolder").Rows.Count);
            Assert.False(new BLL.Interface.NewTestZT().GetListvirytual("001", "OtherFolder"));
        }

        [Fact]
        public void LoginFindsAccountSetByCode()
        {
            // "001" is the catalogue's one shipped account set, with database FZBANV55_001. An
            // unknown code gives zero rows.
            DataTable dt = new BLL.NewLoginBLL().getZTInfoWithZTCode("001");

            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("FZBANV55_001", dt.Rows[0]["SqlDatatBase"].ToString());
            Assert.Equal(0, new BLL.NewLoginBLL().getZTInfoWithZTCode("999").Rows.Count);
        }

        [Fact]
        public void TestZTKnowsTheShippedCodeOnly()
        {
            BLL.Interface.NewTestZT zt = new BLL.Interface.NewTestZT();

            Assert.True(zt.GetList("001"));
            Assert.False(zt.GetList("999"));
        }
    }

    public class AddBtypeTests
    {
        [Fact]
        public void CustomerNameIsTrimmedForImageFileNames()
        {
            BLL.Interface.AddBtypeBLL bll = new BLL.Interface.AddBtypeBLL();

            // Spaces are removed everywhere, not only at the ends. Null gives "".
            Assert.Equal("AB店", bll.Trim(" A B店 "));
            Assert.Equal("", bll.Trim(null));
        }
    }
}
