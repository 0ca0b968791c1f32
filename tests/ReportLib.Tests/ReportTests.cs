/*
 * Loads report definitions from Data/Reports.xml under the test's base directory and checks how
 * Report and Column turn them into SQL and links. Positional AddParamValue calls supply values one
 * after another. TransformSQL then replaces each parameter's location in SQLTemplate and stores
 * the result in SQLStatement. Load always uses report R01, while R02 and R03 cover the other
 * operators.
 */
using System.Collections;
using System.IO;
using ReportLib;
using Xunit;

namespace ReportLib.Tests
{
    public class ReportTests
    {
        private static Report Load()
        {
            Report report = new Report("R01");
            report.LoadFromXMLFile(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "Reports.xml"));
            return report;
        }

        [Fact]
        public void LoadFromXMLFile_ReadsTitleItemsParamsColumnsAndCharts()
        {
            Report report = Load();
            Assert.Equal("抗体监测统计", report.Title);
            Assert.Equal(15, report.PageSize);
            Assert.True(report.ShowPager);
            Assert.Single(report.ControlItems);
            Assert.Equal(4, report.Parameters.Count);
            Assert.Equal(2, report.Columns.Count);
            Assert.False(report.Columns[1].Visible);
            Assert.Equal("数量", report.Charts[0].Title);
            Assert.False(report.Charts[0].ShowLegend);
            Assert.Equal("抗体", report.Charts[0].Series[0].Caption);
            Assert.Equal("数量", report.Charts[0].Axes[0].AxisCaption);
        }

        [Fact]
        public void LoadFromXMLFile_UnknownReportThrows()
        {
            // An id missing from the file makes both Report and Config throw a plain Exception.
            Assert.Throws<System.Exception>(() =>
                new Report("R99").LoadFromXMLFile(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "Reports.xml")));
            Assert.Throws<System.Exception>(() => new Config("R99", "", "", System.DateTime.Now, "")
                .LoadFromXMLFile(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "Reports.xml")));
        }

        [Fact]
        public void TransformSQL_LikeInAndDateRange()
        {
            Report report = Load();
            report.AddParamValue("疫'苗");
            report.AddParamValue("2,3");
            report.AddParamValue("2026-01-01");
            report.AddParamValue("2026-01-31");
            report.TransformSQL();
            // The quote is doubled inside the LIKE pattern, and 2,3 becomes an IN list led by an
            // empty string. The end date 2026-01-31 becomes a strict less-than against the next
            // day, 2026-02-01, so the whole last day is included.
            Assert.Equal("select * from reportline where 1=1  AND fulltitle  LIKE '%疫''苗%'   AND regionalid IN ( '','2','3')"
                + "  AND createtime >= TO_DATE('2026-01-01','YYYY-MM-DD') AND createtime < TO_DATE('2026-02-01','YYYY-MM-DD') ",
                report.SQLStatement);

            // An end date with no start date before it.
            report = new Report("R03");
            // Alone, an end date keeps its own value and its declared operator, with no day added.
            report.SQLTemplate = "select * from reportline where 1=1 @end";
            Parameter end = new Parameter();
            end.Name = "createtime";
            end.Operator = "<";
            end.Location = "@end";
            end.Flag = ParameterFlag.EndDate;
            end.Value = "2026-01-31";
            report.AddParameter(end);
            report.TransformSQL();
            Assert.Equal("select * from reportline where 1=1  AND createtime < TO_DATE('2026-01-31','YYYY-MM-DD')", report.SQLStatement);
        }

        [Fact]
        public void TransformSQL_DefaultAndNullOperatorsAllValueAndTimeRange()
        {
            Report report = new Report("R02");
            report.LoadFromXMLFile(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "Reports.xml"));
            // Values fill R02's parameters in order. Status 0 comes out as <> '0', ALL leaves no
            // condition, the raw clause is inserted as is, and the two date and time pairs form a
            // BETWEEN range.
            foreach (string value in new[] { "0", "ALL", " AND lineid > 2", "2026-01-01", "08:00:00", "2026-01-31", "18:00:00" })
                report.AddParamValue(value);
            report.TransformSQL();
            Assert.Equal("select * from reportline where 1=1  AND status <> '0'    AND lineid > 2"
                + "  AND reporttime BETWEEN TO_DATE('2026-01-01 08:00:00','YYYY-MM-DD HH24:MI:SS')  AND TO_DATE('2026-01-31 18:00:00', 'YYYY-MM-DD HH24:MI:SS') ",
                report.SQLStatement);
        }

        [Fact]
        public void ParameterLists_NameTypeEntriesAndAllValues()
        {
            Report report = Load();
            // A named value sets the fulltitle parameter. ParameterToDictionaryEnty then lists one
            // entry, keyed by the caption 标题 with the added text, while ParameterToSQLParamList
            // covers all 4. An unknown name throws.
            report.AddParamValue("fulltitle", "禽");
            report.AddParamText("禽流感");
            ArrayList names = report.ParameterToDictionaryEnty();
            Assert.Single(names);
            Assert.Equal("标题", ((DictionaryEntry)names[0]).Key);
            Assert.Equal("禽流感", ((DictionaryEntry)names[0]).Value);
            Assert.Equal(4, report.ParameterToSQLParamList().Count);
            Assert.Throws<System.Exception>(() => report.AddParamValue("none", "x"));
        }

        [Fact]
        public void ColumnLink_ParamsAreReplacedInRealLink()
        {
            Column column = Load().Columns[0];
            // The link holds two placeholders. After ResetRealLink, AddLinkParam fills them by
            // name or by index, giving Detail.aspx?lineid=7&year=2026.
            Assert.Equal(2, column.ParamsCount);
            column.ResetRealLink();
            column.AddLinkParam("lineid", "7");
            column.AddLinkParam(1, "2026");
            Assert.Equal("Detail.aspx?lineid=7&year=2026", column.RealLink);
            // Setting Link recounts placeholders from the new text, here the single [UNITID],
            // which index 0 then fills.
            column.Link = "Detail.aspx?unit=[UNITID]";
            Assert.Equal(1, column.ParamsCount);
            column.ResetRealLink();
            column.AddLinkParam(0, "3");
            Assert.Equal("Detail.aspx?unit=3", column.RealLink);
        }
    }
}
