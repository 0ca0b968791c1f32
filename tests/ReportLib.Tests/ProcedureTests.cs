/*
 * Runs ReportCustom and ReportQuery calls against seeded report data and checks the DataSets they
 * return. Column flattens the first table's values under one column name, so each expectation is a
 * plain array. Take limits a check to the leading seeded rows wherever the table may hold more.
 */
using System.Data;
using System.Linq;
using VALRETIX.ReportLib.BLL;
using Xunit;

namespace ReportLib.Tests
{
    /// <summary>The calls that run through the procedures of PKG_ReportInfoBySum.</summary>
    public class ProcedureTests
    {
        private static object[] Column(DataSet ds, string name)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[name]).ToArray();
        }

        [Fact]
        public void ExecuteSQLByProcedure_CreatesTheContentTable()
        {
            // The tick suffix gives each run a fresh table name. The table is passed alongside the
            // create statement, and the new table is expected to be empty, with its count read as
            // a long.
            string table = "RPT_P" + System.DateTime.Now.Ticks % 1000000;
            Assert.True(new ReportCustom().ExecuteSQLByProcedure("create table " + table + " (CONTENTID INT AUTO_INCREMENT PRIMARY KEY, LINEID INT, COL1 VARCHAR(20))", table));
            Assert.Equal(0L, Db.Scalar("select count(*) from " + table));
        }

        [Fact]
        public void SumReportListAndDuration()
        {
            ReportQuery query = new ReportQuery();
            // The first two summary reports are expected to be ids 1 and 3.
            Assert.Equal(new object[] { 1, 3 }, Column(query.GetSumReportInfoList(), "REPORTID").Take(2));
            // GetReportD returns 1 for the weekly report title and 5 for the yearly one.
            Assert.Equal(1, query.GetReportD("防疫信息周报"));
            Assert.Equal(5, new ReportQuery().GetReportD("动物卫生监督信息年报"));
        }

        [Fact]
        public void EpidemicsAndAnimals_AllOrByTheOther()
        {
            // With no argument all rows come back; with an id, only the rows tied to that id do.
            // Epidemics for 2 are 禽流感 and 新城疫, and animals for 1 are 鸡 and 鸭.
            Assert.Equal(new object[] { 1, 2, 3 }, Column(new ReportQuery().GetEpidemicForSum(), "EPIDEMICID").Take(3));
            Assert.Equal(new object[] { "禽流感", "新城疫" }, Column(new ReportQuery().GetEpidemicForSum(2), "EPIDEMICNAME"));
            Assert.Equal(new object[] { 1, 2, 3, 4 }, Column(new ReportQuery().GetAnimalForSum(), "ANIMALID").Take(4));
            Assert.Equal(new object[] { "鸡", "鸭" }, Column(new ReportQuery().GetAnimalForSum(1), "ANIMALNAME"));
        }

        [Fact]
        public void GetReportSumData_SumsTheLinesOfTheYearAndDurations()
        {
            int allcount;
            // For year 2026, duration 1 and the extra clause limiting regions to 2 and 3, two
            // summed rows are expected: 鸡 at 320 and 鸭 at 80, with allcount 2. The clause is
            // written against the aliases l and c.
            DataSet sum = new ReportQuery().GetReportSumData("SUM_RPT_KT", "2026", "1", "", " and l.REGIONALID in (2,3)", out allcount);
            Assert.Equal(2, allcount);
            Assert.Equal(new object[] { "鸡", "鸭" }, Column(sum, "COL1"));
            Assert.Equal(new object[] { 320m, 80m }, Column(sum, "COL2"));
            Assert.Equal(new object[] { 110m }, Column(new ReportQuery().GetReportSumData("SUM_RPT_KT", "2026", "", "3", " and l.REGIONALID = 2 and c.COL1 = '鸡'", out allcount), "COL3"));
            // A duration pair with no lines yields no rows and sets allcount to 0.
            Assert.Empty(Column(new ReportQuery().GetReportSumData("SUM_RPT_KT", "2026", "2", "12", "", out allcount), "COL1"));
            Assert.Equal(0, allcount);
        }
    }
}
