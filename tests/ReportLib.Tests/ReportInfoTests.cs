/*
 * Checks how ReportInfoBL selects report definitions for a unit and level and toggles their
 * visibility, and how ReportCustom stores a custom report and looks up names. Select calls on one
 * instance fill MyReportSet and SubReportSet, keyed by report id. The tests rely on seeded units
 * and reports.
 */
using System;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Entities;
using Xunit;

namespace ReportLib.Tests
{
    public class ReportInfoBLTests
    {
        [Fact]
        public void Select_SplitsOwnAndLowerLevelReportsByUnitLevel()
        {
            UserInfo city = Db.User("city");
            ReportInfoBL bl = new ReportInfoBL();
            // After both calls for the city user, MyReportSet holds report 4 and SubReportSet
            // holds report 1.
            bl.Select(city.UnitOfUser, 3);
            bl.Select(city.UnitOfUser, 1);
            Assert.Equal(new[] { 4 }, bl.MyReportSet.Keys);
            Assert.Equal(new[] { 1 }, bl.SubReportSet.Keys);

            ReportInfoBL district = new ReportInfoBL();
            // For a district user, Select returns report 1 and also leaves it in MyReportSet.
            Assert.Equal(new[] { 1 }, district.Select(Db.User("haidian").UnitOfUser, 1).Keys);
            Assert.Equal(new[] { 1 }, district.MyReportSet.Keys);
        }

        [Fact]
        public void SelectByReportID_AndSetShow()
        {
            UserInfo city = Db.User("city");
            ReportInfo info = Assert.Single(new ReportInfoBL().SelectByReportID(city.UnitOfUser, 2));
            Assert.Equal("全市动物防疫综合月报", info.ReportTitle);
            Assert.Equal(EnumReportDuration.Month, info.Duration);

            // Report 5 starts hidden, so level 4 yields nothing. SetShow(5, 1) makes it appear,
            // the next call hides it again, and an unknown id returns false.
            Assert.Empty(new ReportInfoBL().Select(city.UnitOfUser, 4));
            Assert.True(new ReportInfoBL().SetShow(5, 1));
            Assert.Equal(new[] { 5 }, new ReportInfoBL().Select(city.UnitOfUser, 4).Keys);
            new ReportInfoBL().SetShow(5, 0);
            Assert.False(new ReportInfoBL().SetShow(999, 1));
        }
    }

    public class ReportCustomTests
    {
        [Fact]
        public void AddReportCustom_StoresTheReportAndItsCreateTime_ThenExecuteSQLCreatesItsTable()
        {
            string suffix = DateTime.Now.Ticks.ToString().Substring(10);
            ReportInfo info = new ReportInfo();
            info.ReportTitle = "自定义报表" + suffix;
            info.OwnerId = 2;
            info.Duration = EnumReportDuration.Season;
            info.ReportCategory = 0;
            info.UnitLevel = 3;
            info.TableName = "RPT_C" + suffix;
            // The create statement contains an HTML space entity and a line break. ExecuteSQL is
            // expected to run it, return 0, and leave the new table empty.
            info.CreateSQL = "create table RPT_C" + suffix + " (CONTENTID INT AUTO_INCREMENT PRIMARY KEY,&nbsp;\r\nLINEID INT, COL1 VARCHAR(50))";
            info.CreateTime = new DateTime(2026, 5, 6, 17, 8, 9);
            ReportCustom custom = new ReportCustom();

            // AddReportCustom returns 1, and the stored CREATETIME is read back to the second.
            Assert.Equal(1, custom.AddReportCustom(info));
            Assert.Equal(new DateTime(2026, 5, 6, 17, 8, 9), Db.Scalar("select CREATETIME from REPORTINFO where REPORTTITLE = '" + info.ReportTitle + "'"));
            Assert.Equal(0, custom.ExecuteSQL(info.CreateSQL));
            Assert.Equal(0L, Db.Scalar("select count(*) from " + info.TableName));
        }

        [Fact]
        public void HasReportName_ByTitleOrTableName()
        {
            ReportCustom custom = new ReportCustom();
            Assert.True(custom.HasReportName("防疫信息周报"));
            Assert.False(custom.HasReportName("没有的报表"));
            // When a table name is also given, a match on either the title or the table name
            // counts.
            Assert.True(custom.HasReportName("没有的报表", "RPT_KT"));
            Assert.False(custom.HasReportName("没有的报表", "RPT_NONE"));
        }
    }
}
