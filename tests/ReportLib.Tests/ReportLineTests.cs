/*
 * Exercises ReportLineBL bound to the RPT_KT content table: creating report lines, reporting them
 * up a level, deleting, checking for data in a period, and storing a line's DataSet as XML. Item
 * fills a line for report 1, year 2025, duration 7, creator 3 and region 2, so two calls with the
 * same title describe the same line. Status strings such as 0, 5 and 20 decide whether a line can
 * still be inserted, reported or deleted.
 */
using System;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Entities;
using Xunit;

namespace ReportLib.Tests
{
    public class ReportLineBLTests
    {
        private static ReportLineItem Item(string title)
        {
            ReportLineItem item = new ReportLineItem();
            item.ReportId = 1;
            item.FullTitle = title;
            item.Year = 2025;
            item.Duration1 = 7;
            item.CreatorId = 3;
            item.AlterMan = 3;
            item.RegionalId = 2;
            return item;
        }

        [Fact]
        public void InsertReportLine_NewSameAndReportedLine()
        {
            ReportLineBL bl = new ReportLineBL("RPT_KT");
            string title = "插入测试" + DateTime.Now.Ticks;
            // A new line returns its id as a string. Inserting the same line again returns that
            // same id, and once its status is 5 the insert returns Error.
            string id = bl.InsertReportLine(Item(title));
            Assert.True(int.Parse(id) > 3);
            Assert.Equal(title, bl.GetReportnameByLineID(int.Parse(id)));
            Assert.Equal(id, bl.InsertReportLine(Item(title)));
            Assert.True(bl.UpdateStatus(int.Parse(id), 5));
            Assert.Equal("Error", bl.InsertReportLine(Item(title)));
        }

        [Fact]
        public void Report_LevelTwoAndLevelThreeUsers()
        {
            ReportLineBL bl = new ReportLineBL("RPT_KT");
            int district = Db.Line(1, 2, 0);
            // Reporting a district line as haidian sets status 5, report user 3 and today's date.
            // Reporting it a second time returns 0.
            Assert.Equal(1, bl.Report(district, Db.User("haidian")));
            Assert.Equal("5", bl.getStatusByLineid(district));
            Assert.Equal(0, bl.Report(district, Db.User("haidian")));
            Assert.Equal(3, Convert.ToInt32(Db.Scalar("select REPORTUSER from REPORTLINE where LINEID = " + district)));
            Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(Db.Scalar("select REPORTTIME from REPORTLINE where LINEID = " + district)).Date);

            // A city user's report moves its line to status 20.
            int city = Db.Line(2, 1, 15, 2);
            Assert.Equal(1, bl.Report(city, Db.User("city")));
            Assert.Equal("20", bl.getStatusByLineid(city));
            Assert.Equal(0, bl.Report(city, Db.User("city")));
        }

        [Fact]
        public void Delete_OnlyWhileTheOwnLevelHasNotReported()
        {
            ReportLineBL bl = new ReportLineBL("RPT_KT");
            int line = Db.Line(1, 2, 5);
            // A line with status 5 is not deleted. After its status is reset to 0, Delete removes
            // both the line and its content rows.
            Assert.Equal(0, bl.Delete(line, 3));
            bl.UpdateStatus(line, 0);
            Db.Execute("insert into RPT_KT (LINEID, COL1) values (" + line + ", '鹅')");
            Assert.Equal(1, bl.GetReportContentCountByLineID(line));
            Assert.Equal(1, bl.Delete(line, 3));
            Assert.Equal(0, bl.GetReportContentCountByLineID(line));
            Assert.Equal(0L, Db.Scalar("select count(*) from REPORTLINE where LINEID = " + line));
        }

        [Fact]
        public void IsHasDataForduration_DurationListDayAndWeek()
        {
            ReportLineBL bl = new ReportLineBL("RPT_KT");
            // The first argument is a comma-separated list: the list 1 finds data for these
            // arguments, while 2,3 finds none.
            Assert.Equal(1, bl.IsHasDataForduration("1", "2026", "2", 1));
            Assert.Equal(0, bl.IsHasDataForduration("2,3", "2026", "2", 1));

            Db.Line(4, 3, 0, 2, 3, "31");
            // The day check matches only the stored day, 31 March 2025, and not the day after.
            Assert.Equal(1, bl.IsHasDataFordurationRB(new DateTime(2025, 3, 31), "2025", "3", 4, null));
            Assert.Equal(0, bl.IsHasDataFordurationRB(new DateTime(2025, 4, 1), "2025", "3", 4, null));
            // The week of Wednesday 2025-04-02 runs from Monday 2025-03-31 to Sunday 2025-04-06.
            Assert.Equal(1, bl.IsHasDataForduration(new DateTime(2025, 4, 2), "2025", "3", 4, null));
            // Wednesday 2025-04-09 falls in the following week, so no data is found.
            Assert.Equal(0, bl.IsHasDataForduration(new DateTime(2025, 4, 9), "2025", "3", 4, null));
        }

        [Fact]
        public void LineDetailsAndXml()
        {
            ReportLineBL bl = new ReportLineBL("RPT_KT");
            Assert.Equal("2026年1月海淀区禽流感抗体自测结果汇总表", bl.GetReportnameByLineID(1));
            Assert.Equal("海淀区", bl.getRegionNameByLineid(1));
            Assert.Equal("20", bl.getStatusByLineid(2));
            Assert.Equal(2, bl.GetReportContentCountByLineID(1));

            int line = Db.Line(1, 3, 0);
            string xml = "<NewDataSet><Table><COL1>鸡</COL1></Table></NewDataSet>";
            // The XML is stored on the line and read back unchanged.
            Assert.Equal(1, bl.WriteDataSetXMLFromReportLine(line, xml));
            Assert.Equal(xml, bl.GetDataSetXMLFromReportLine(line));
        }
    }
}
