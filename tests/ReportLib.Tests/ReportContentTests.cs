/*
 * Drives ReportContentBL over the RPT_KT content table for one report line: inserts with a
 * duplicate check, paged and full selects, an edit, deletes and a raw query. Cells turns
 * alternating name and value strings into CellData, so it expects an even number of arguments.
 */
using System.Collections.Generic;
using System.Data;
using VALRETIX.ReportLib.BLL;
using Xunit;

namespace ReportLib.Tests
{
    public class ReportContentBLTests
    {
        private static List<CellData> Cells(params string[] nameValues)
        {
            List<CellData> cells = new List<CellData>();
            for (int i = 0; i < nameValues.Length; i += 2)
                cells.Add(new CellData { cellName = nameValues[i], cellValue = nameValues[i + 1] });
            return cells;
        }

        [Fact]
        public void InsertSelectEditDelete()
        {
            int line = Db.Line(1, 2, 0);
            ReportContentBL bl = new ReportContentBL();
            bl.TableName = "RPT_KT";
            // The second list is the uniqueness key. Success returns an empty string, a second 鹅
            // returns 已经存在此条相关记录！, and an unknown column returns 添加失败.
            Assert.Equal("", bl.InsertReportContent(line, Cells("COL1", "鹅", "COL2", "50", "COL3", "45"), Cells("COL1", "鹅")));
            Assert.Equal("已经存在此条相关记录！", bl.InsertReportContent(line, Cells("COL1", "鹅", "COL2", "1"), Cells("COL1", "鹅")));
            Assert.Equal("添加失败", bl.InsertReportContent(line, Cells("COLX", "1"), Cells("COL1", "鸽")));
            Assert.Equal("", bl.InsertReportContent(line, Cells("COL1", "鸽", "COL2", "9"), Cells("COL1", "鸽")));

            int rowCount;
            // With two stored rows, rowCount is 2 while this page holds one row, 鸽.
            DataTable page = bl.SelectReportContect(line, 3, true, 1, 2, out rowCount).Tables[0];
            Assert.Equal(2, rowCount);
            Assert.Equal(1, page.Rows.Count);
            Assert.Equal("鸽", page.Rows[0]["COL1"]);
            // The full select is expected to put 鸽 before 鹅 and to return three columns.
            DataTable all = bl.SelectReportContect(line, 2, false, 0, 0, out rowCount).Tables[0];
            Assert.Equal(new object[] { "鸽", "鹅" }, new[] { all.Rows[0]["COL1"], all.Rows[1]["COL1"] });
            Assert.Equal(3, all.Columns.Count);

            int goose = System.Convert.ToInt32(all.Rows[1]["CONTENTID"]);
            // Only the listed cells are changed, so COL2 of the goose row becomes 60. Naming an
            // unknown column makes the edit return false.
            Assert.True(bl.EditReportContent(goose, null, Cells("COL2", "60"), "3"));
            Assert.Equal(60m, Db.Scalar("select COL2 from RPT_KT where CONTENTID = " + goose));
            Assert.False(bl.EditReportContent(goose, null, Cells("COLX", "60"), "3"));

            // Deleting by a content id removes only that row. The id "0" then clears the rest of
            // the line.
            Assert.True(bl.DeleteReportContent(line, goose.ToString()));
            Assert.Equal(1L, bl.RunSQLReturnDataSet("select count(*) from RPT_KT where LINEID = " + line).Tables[0].Rows[0][0]);
            Assert.True(bl.DeleteReportContent(line, "0"));
            Assert.Equal(0L, Db.Scalar("select count(*) from RPT_KT where LINEID = " + line));
            // Oracle takes a backslash in a literal as itself.
            Assert.Equal("", bl.InsertReportContent(line, Cells("COL1", @"珍珠鸡\B群\"), Cells("COL1", @"珍珠鸡\B群\")));
            Assert.Equal(@"珍珠鸡\B群\", Db.Scalar("select COL1 from RPT_KT where LINEID = " + line));
            // A query naming an unknown column returns null rather than throwing.
            Assert.Null(bl.RunSQLReturnDataSet("select nothing from RPT_KT"));
        }
    }
}
