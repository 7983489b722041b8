using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;
using EVTAVIA.DBUtility;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVTAVIA.Tests
{
    public class JsonHelperTests
    {
        /// <summary>
        /// Arguments come in pairs: a Sort id, then its SortName.
        /// </summary>
        private static DataTable Sorts(params string[] pairs)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Sort");
            dt.Columns.Add("SortName");
            for (int i = 0; i < pairs.Length; i += 2)
            {
                dt.Rows.Add(pairs[i], pairs[i + 1]);
            }
            return dt;
        }

        [Fact]
        public void TwoTreeNodesJoinedAsGetTreeDoesParseAsOneArray()
        {
            JsonHelper helper = new JsonHelper();
            // Each call returns a single node object, so two of them joined with "," inside
            // brackets must parse as a JSON array.
            string tree = "[" + helper.DataTableToTreeNode(Sorts("A", "Bills", "B", "Stock"), "phone") + ","
                + helper.DataTableToTreeNode(Sorts(), "server") + "]";
            object[] nodes = (object[])new JavaScriptSerializer().DeserializeObject(tree);
            Assert.Equal(2, nodes.Length);
            var first = (Dictionary<string, object>)nodes[0];
            Assert.Equal("phone", first["text"]);
            var children = (object[])first["children"];
            // A child's id comes from Sort and its text from SortName, in row order.
            Assert.Equal("B", ((Dictionary<string, object>)children[1])["id"]);
            Assert.Equal("Stock", ((Dictionary<string, object>)children[1])["text"]);
            // An empty table still yields an empty children array, not a missing one.
            Assert.Empty((object[])((Dictionary<string, object>)nodes[1])["children"]);
        }

        [Fact]
        public void GridPageCarriesTotalAndRows()
        {
            // total is the count passed in, 7, not the single row given.
            JObject page = JObject.Parse(new JsonHelper().ToJson(Sorts("A", "Bills"), 7));
            Assert.Equal(7, (int)page["total"]);
            Assert.Equal("Bills", (string)page["rows"][0]["SortName"]);
        }

        [Fact]
        public void PicJsonHasOnePictureForEachPhotoRow()
        {
            // the rows of GetUpdateCustomerImage: one photo a row
            DataTable dt = new DataTable();
            dt.Columns.Add("src");
            dt.Columns.Add("thumb");
            dt.Columns.Add("alt");
            dt.Columns.Add("pid", typeof(int));
            dt.Rows.Add("/UserData/KeHu/a.jpg", "/UserData/KeHu/a.jpg", "", 1);
            dt.Rows.Add("/UserData/KeHu/b.jpg", "/UserData/KeHu/b.jpg", "", 1);
            // One album entry per row, kept in row order. src and thumb are copied as they stand.
            JObject album = JObject.Parse(new JsonHelper().DataTableToPicJson(dt));
            Assert.Equal(2, ((JArray)album["data"]).Count);
            Assert.Equal("/UserData/KeHu/b.jpg", (string)album["data"][1]["src"]);
            Assert.Equal("/UserData/KeHu/b.jpg", (string)album["data"][1]["thumb"]);
        }
    }
}
