/*
 * Drives report auditing and report queries against the seeded database, making lines with Db.Line
 * and signing users in with Db.User. Results are checked through the BLL return values and by
 * reading REPORTAUDITLOG, EPIDEMICALARMLOG and REPORTLINE directly. The auditing tests cover
 * status logging per user level and the admin-change check, which needs both a log row and the
 * line's XML. They also cover alarm logging keyed on report titles. The query tests cover which
 * lines each seed user sees, paging without repeats, and the report-info filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALRETIX.ReportLib.BLL;
using VALRETIX.ReportLib.Entities;
using Xunit;

namespace ReportLib.Tests
{
    public class ReportAuditingBLTests
    {
        [Fact]
        public void Insert_ForLevelTwoAndLevelThreeUsers_ThenSelectByLineAndEntity()
        {
            // Report 1, region 2, status 0.
            int line = Db.Line(1, 2, 0);
            ReportAuditingBL bl = new ReportAuditingBL();
            Assert.True(bl.Insert(Db.User("haidian"), 0, 1, line));
            // Read in insert order, the stored statuses are expected as 5 and 20, not the 0 and 5
            // passed in.
            Assert.True(bl.Insert(Db.User("city"), 5, 1, line));
            // string.Join over the single scalar turns it into text, whatever type the driver
            // returns for GROUP_CONCAT.
            Assert.Equal("5,20", string.Join(",", Db.Scalar("select GROUP_CONCAT(STATUS ORDER BY AUDITLOGID) from REPORTAUDITLOG where REPORTLINEID = " + line)));

            DataTable byLine = bl.Select(line).Tables[0];
            Assert.Equal(2, byLine.Rows.Count);
            Assert.Contains("海淀区动物疫病预防控制中心", byLine.Rows.Cast<DataRow>().Select(r => r["UNITNAME"]));
            ReportAuditing filter = new ReportAuditing();
            filter.ReportLineID = line;
            filter.AlterUnitID = 2;
            // Filtering by AlterUnitID 2 is expected to leave only the city user's log.
            DataRow city = Assert.Single(bl.Select(filter).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal("市级上报", city["OPINION"]);
            Assert.Equal("省级待审核", city["REMARK"]);
        }

        [Fact]
        public void AdminUpdateDataBool_NeedsTheAdminLogAndTheLinesXml()
        {
            int line = Db.Line(1, 2, 20);
            ReportAuditingBL bl = new ReportAuditingBL();
            // A line with neither an admin log nor XML gives false.
            Assert.False(bl.AdminUpdateDataBool(line));
            ReportAuditing log = new ReportAuditing();
            log.ReportLineID = line;
            log.AlterUserID = "1";
            log.AlterUnitID = 1;
            log.Remark = "管理员修改数据";
            Assert.True(bl.Insert(log));
            Assert.True(bl.Insert(log));
            // The second identical Insert still returns true but is expected to add no row.
            Assert.Equal(1L, Db.Scalar("select count(*) from REPORTAUDITLOG where REPORTLINEID = " + line));
            // The admin log alone is not enough; the check turns true only after the line's XML is
            // written.
            Assert.False(bl.AdminUpdateDataBool(line));
            new ReportLineBL().WriteDataSetXMLFromReportLine(line, "<NewDataSet />");
            Assert.True(bl.AdminUpdateDataBool(line));
        }

        [Fact]
        public void InsertAlarmLog_OnlyForATitleNamingAnAlarmEpidemic()
        {
            ReportAuditingBL bl = new ReportAuditingBL();
            object before = Db.Scalar("select count(*) from EPIDEMICALARMLOG");
            // This title with a last argument of 0 is expected to return 1 and add no row.
            Assert.Equal(1, bl.InsertAlarmLog("防疫信息周报", new DateTime(2026, 3, 2), 0));
            Assert.Equal(before, Db.Scalar("select count(*) from EPIDEMICALARMLOG"));

            // A title naming 禽流感 is expected to add a row for that epidemic with REMARK 创建.
            Assert.Equal(1, bl.InsertAlarmLog("各区县禽流感抗体自测结果汇总表", DateTime.Now, 0));
            Assert.Equal("禽流感", Db.Scalar("select EPIDEMICNAME from EPIDEMICALARMLOG order by ALARMLOGID desc limit 1"));
            Assert.Equal("创建", Db.Scalar("select REMARK from EPIDEMICALARMLOG order by ALARMLOGID desc limit 1"));
            // A change with the same warning as the last one logs nothing more.
            object created = Db.Scalar("select count(*) from EPIDEMICALARMLOG");
            Assert.Equal(1, bl.InsertAlarmLog("各区县禽流感抗体自测结果汇总表", DateTime.Now, 5));
            Assert.Equal(created, Db.Scalar("select count(*) from EPIDEMICALARMLOG"));

            // A title naming no epidemic asks about each configured one; each is compared with its own
            // last warning (the stand-in gives level 1 for 2026-03-02).
            Db.Execute("insert into EPIDEMICALARMLOG (EPIDEMICNAME, ALARMSTARTDATE, ALARMENDDATE, ALARMLEVEL, MODEL, CREATEDATE, REMARK) values " +
                "('禽流感', ';a', ';b', ';1', ';m', '2026-03-01', '创建'), ('新城疫', ';a', ';b', ';3', ';m', '2026-03-01', '创建')");
            // The id of the newest seeded row marks where the rows written by the next call begin.
            object last = Db.Scalar("select max(ALARMLOGID) from EPIDEMICALARMLOG");
            Assert.Equal(1, bl.InsertAlarmLog("北京市动物防疫监督检查站业务报表", new DateTime(2026, 3, 2), 5));
            // Only 新城疫 is expected to get a new row, with ALARMLEVEL 3;1, since its last level 3
            // differs from the new level 1. 禽流感, whose last level is already 1, gets none.
            Assert.Equal("新城疫 3;1", Db.Scalar("select GROUP_CONCAT(CONCAT(EPIDEMICNAME, ' ', ALARMLEVEL)) from EPIDEMICALARMLOG where ALARMLOGID > " + last));
        }
    }

    public class ReportQueryTests
    {
        /// <summary>
        /// Queries the 2026 lines a seed user can see, optionally by status and without paging, and
        /// checks rowCount against the items before returning their ids.
        /// </summary>
        private static List<int> Lines(string userName, int status = -1, bool needPage = true)
        {
            ReportQueryParam param = new ReportQueryParam();
            param.User = Db.User(userName);
            param.StartYear = 2026;
            param.Status = status;
            param.NeedPage = needPage;
            int rowCount;
            List<ReportLineItem> items = new ReportQuery().Query(param, out rowCount);
            Assert.Equal(items.Count, rowCount);
            return items.Select(i => i.ReportLineId).ToList();
        }

        [Fact]
        public void Query_ReportLinesPerUserLevel()
        {
            Assert.Equal(new[] { 2 }, Lines("bureau"));
            Assert.Equal(new[] { 2 }, Lines("city", -1, false));
            Assert.Equal(new[] { 1 }, Lines("haidian"));
            Assert.Empty(Lines("haidian", 20));

            ReportQueryParam param = new ReportQueryParam();
            param.User = Db.User("city");
            param.StartYear = 2026;
            int rowCount;
            // With default filters the city user is expected to see one line whose region, creator
            // and owner names come from the seed data.
            ReportLineItem item = Assert.Single(new ReportQuery().Query(param, out rowCount));
            Assert.Equal("朝阳区", item.RegionalName);
            Assert.Equal("朝阳", item.CreatorUnitName);
            Assert.Equal("市疫控", item.OwnerShortName);

            // Page by page, each line comes once.
            int[] made = { Db.Line(1, 3, 20), Db.Line(1, 3, 20), Db.Line(1, 3, 20) };
            // Moving only the new lines, which have the highest LINEIDs, to 2027 makes them the
            // only matches for StartYear 2027. Two pages of size 2 must then give each of the
            // three ids exactly once.
            Db.Execute("update REPORTLINE set YEAR = 2027 where LINEID >= " + made[0]);
            param.StartYear = 2027;
            param.PageSize = 2;
            List<int> paged = new List<int>();
            for (param.PageIndex = 1; param.PageIndex <= 2; param.PageIndex++)
                paged.AddRange(new ReportQuery().Query(param, out rowCount).Select(i => i.ReportLineId));
            Assert.Equal(made, paged.OrderBy(i => i));
        }

        [Fact]
        public void Query_ReportInfosByCategoryDurationDatesTitleAndStatePaged()
        {
            ReportInfoQueryParam param = new ReportInfoQueryParam();
            param.Duration = -1;
            param.ReportCategory = 1;
            int rowCount;
            // Duration -1 with only category 1 set is expected to leave report 1 and to fill the
            // duration and category texts.
            ReportInfoView view = Assert.Single(new ReportQuery().Query(param, out rowCount));
            Assert.Equal(1, view.ReportId);
            Assert.Equal("月报", view.DuraTionDesc);
            Assert.Equal("抗体", view.CateGoryDesc);

            param = new ReportInfoQueryParam();
            param.Duration = 1;
            param.State = 1;
            param.ReportTitle = "周报";
            param.StartDateTime = "2026-02-15";
            param.EndDateTime = "2026-03-02";
            // Duration 1, State 1, a title fragment and a date range are expected to narrow the
            // list to report 4.
            Assert.Equal(new[] { 4 }, new ReportQuery().Query(param, out rowCount).Select(v => v.ReportId));

            param = new ReportInfoQueryParam();
            param.Duration = -1;
            param.State = 0;
            Assert.Equal(new[] { 5 }, new ReportQuery().Query(param, out rowCount).Select(v => v.ReportId));

            param = new ReportInfoQueryParam();
            param.Duration = 2;
            param.PageSize = 1;
            param.PageIndex = 2;
            // With page size 1, page 2 is expected to hold report 2, while rowCount counts both
            // matches, not just the page.
            Assert.Equal(new[] { 2 }, new ReportQuery().Query(param, out rowCount).Select(v => v.ReportId));
            Assert.Equal(2, rowCount);
        }

        [Fact]
        public void GetReportByUnit_AndUnitsThatHaveNotReported()
        {
            int rowCount;
            // The third argument is SQL text that begins with "and" and ends with an order by;
            // reports 1 and 3 are expected, with rowCount 2.
            DataTable reports = new ReportQuery().GetReportByUnit("2", "2", "and reportid <= 5 order by reportid", out rowCount).Tables[0];
            Assert.Equal(new object[] { 1, 3 }, reports.Rows.Cast<DataRow>().Select(r => r["REPORTID"]));
            Assert.Equal(2, rowCount);

            // Units 3 and 4 are expected to be listed for this title until haidian reports a
            // report 3 line through ReportLineBL. After that only unit 4 remains.
            Assert.Equal(new object[] { 3, 4 }, new ReportQuery().getUnitListByTitle("阳性场户").Tables[0].Rows.Cast<DataRow>().Select(r => r["UNITID"]));
            new ReportLineBL("RPT_BYX").Report(Db.Line(3, 2, 0), Db.User("haidian"));
            Assert.Equal(new object[] { 4 }, new ReportQuery().getUnitListByTitle("阳性场户").Tables[0].Rows.Cast<DataRow>().Select(r => r["UNITID"]));
        }
    }
}
