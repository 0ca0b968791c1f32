/*
 * Checks the report tree built for the "city" user and password checking against seeded users and
 * reports.
 */
using System.Web.UI.WebControls;
using Commons.Security;
using ReportLib.BLL;
using VALRETIX.ReportLib.BLL;
using Xunit;

namespace ReportLib.Tests
{
    public class TreeAndUserTests
    {
        [Fact]
        public void MakeTree_CityUserGetsOwnAndLowerReportsByCategory()
        {
            TreeView tree = new TreeView();
            new ReportBLL().makeTree(tree, "city");
            Assert.Equal(new[] { "综合", "防疫信息", "监督信息" }, new[] { tree.Nodes[0].Value, tree.Nodes[1].Value, tree.Nodes[2].Value });
            Assert.Equal(3, tree.Nodes.Count);
            // Child nodes carry a short value and the full report title as tooltip, so both are
            // checked.
            Assert.Equal("2", tree.Nodes[0].ChildNodes[0].Value);
            Assert.Equal("全市动物防疫综合月报", tree.Nodes[0].ChildNodes[0].ToolTip);
        }

        [Fact]
        public void Check_RightAndWrongPassword()
        {
            UserInfoBL bl = new UserInfoBL();
            // Check compares against an already encrypted password, so the plain text goes through
            // Encrypt.EnCrypt first.
            Assert.True(bl.Check("haidian", Encrypt.EnCrypt("haidian123")));
            Assert.False(bl.Check("haidian", Encrypt.EnCrypt("wrong")));
        }
    }
}
