/*
 * Tests the template readers that build basic-info forms, lists and report grids from
 * configuration, and GridViewTemplate, which fills GridView template fields.
 * BasicInfoViewTemplateReader loads one unit's values and drop-down lists and writes them back,
 * BasicInfoListTemplateReader pages a unit list, and ReportTemplateReader parses header rows and
 * columns from Data\ReportTemplate.xml. GridViewTemplateTests binds a real GridView outside a web
 * host, checks the generated controls and client scripts, and registers itself as the observer
 * that ColType.Install notifies when a linked drop-down changes.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VALRETIX.ReportLib.Common;
using Xunit;

namespace ReportLib.Tests
{
    public class TemplateTests
    {
        [Fact]
        public void BasicInfoViewTemplateReader_ColumnsLoadListsAndUpdate()
        {
            BasicInfoViewTemplateReader reader = new BasicInfoViewTemplateReader("ReportUnit");
            Assert.Equal("单位基本情况", reader.TableCaption);
            Assert.Equal("UNITID", reader.DataKeys);
            Assert.Equal(new[] { "UNITID", "UNITNAME", "SHORTNAME", "UNITLEVEL", "REGIONID" }, reader.Columns.Keys);
            Assert.True(reader.Columns["UNITID"].Disable);

            // DataLoad fills COL_VALUE for unit 3 across the columns passed. REGIONID reads back
            // as the string 2.
            reader.DataLoad(3, reader.Columns);
            Assert.Equal("海淀区动物疫病预防控制中心", reader.Columns["UNITNAME"].COL_VALUE);
            Assert.Equal("2", reader.Columns["REGIONID"].COL_VALUE);

            // After SetListOfNeedItems, UNITLEVEL is a select whose options are keyed by code as
            // strings, while UNITNAME needs no list.
            reader.SetListOfNeedItems();
            Assert.True(reader.NeedList("UNITLEVEL"));
            Assert.False(reader.NeedList("UNITNAME"));
            Assert.Equal("select", reader.Columns["UNITLEVEL"].ControlType);
            Assert.Equal("区县", reader.GetListForColumn("UNITLEVEL")["3"]);
            // UNITID lists units 3 and 4, and REGIONID maps region ids to names. Both sides are
            // sorted before comparing because dictionary order is not fixed. A column without a
            // list gives an empty dictionary.
            Assert.Equal(new[] { "3", "4" }, reader.GetListForColumn("UNITID").Keys);
            Assert.Equal(new Dictionary<string, string> { { "4", "中关村街道" }, { "2", "海淀区" } }.OrderBy(p => p.Key), reader.GetListForColumn("REGIONID").OrderBy(p => p.Key));
            Assert.Empty(reader.GetListForColumn("UNITNAME"));

            // Update is expected to trim the trailing line break before storing and to return 1.
            // The last two lines put back the seeded short name.
            reader.Columns["SHORTNAME"].COL_VALUE = "海淀疫控\r\n";
            Assert.Equal(1, reader.Update());
            Assert.Equal("海淀疫控", Db.Scalar("select SHORTNAME from REPORTUNIT where UNITID = 3"));
            reader.Columns["SHORTNAME"].COL_VALUE = "海淀";
            reader.Update();
        }

        [Fact]
        public void BasicInfoListTemplateReader_PagedListStylesAndColumns()
        {
            BasicInfoListTemplateReader reader = new BasicInfoListTemplateReader("UnitList");
            int allCount, pageSize;
            // The total count is 4, and the second argument comes back as pageSize, here 2.
            DataTable page = reader.GetList(1, 2, out allCount, out pageSize);
            Assert.Equal(4, allCount);
            Assert.Equal(2, pageSize);
            Assert.Equal(new object[] { 3, 4 }, page.Rows.Cast<DataRow>().Select(r => r["UNITID"]));
            Assert.Equal(new object[] { 3 }, reader.GetList(2, 1, out allCount, out pageSize).Rows.Cast<DataRow>().Select(r => r["UNITID"]));
            Assert.Equal("background-color:#FFFFFF", reader.ItemStyle);
            Assert.Equal("background-color:#DDEEFF;font-weight:bold", reader.HeadStyle);
            // GetAttributes returns the list columns in order, with UNITID flagged as the key.
            Dictionary<string, BasicInfoColumnProperty> columns = reader.GetAttributes();
            Assert.Equal(new[] { "UNITID", "UNITNAME", "SHORTNAME" }, columns.Keys);
            Assert.True(columns["UNITID"].Key);
            // An unknown list name leaves ItemStyle empty rather than throwing.
            Assert.Equal("", new BasicInfoListTemplateReader("None").ItemStyle);
        }

        [Fact]
        public void ReportTemplateReader_HeaderRowsAndColumnsWithSelectAndLinkage()
        {
            // The first header row's second cell, 抗体检测, spans two columns, and the second row
            // carries cells such as 合格数.
            ReportTemplateReader reader = new ReportTemplateReader("Data\\ReportTemplate.xml", "抗体自测");
            Assert.Equal(2, reader.ReportHeader.ReportHeaderRow.Count);
            ReportHeaderCell cell = reader.ReportHeader.ReportHeaderRow[0].ReportHeaderCells[1];
            Assert.Equal("抗体检测", cell.Name);
            Assert.Equal("2", cell.ColSpan);
            Assert.Equal("合格数", reader.ReportHeader.ReportHeaderRow[1].ReportHeaderCells[1].Name);

            Assert.Equal(3, reader.ReportColumns.Count);
            ReportColumn animal = reader.ReportColumns.Columns[0];
            // The first column has type 2, a link on COL1, and a select query for the child
            // animals of animal 1.
            Assert.Equal("2", animal.colType);
            Assert.Equal("COL1", animal.Links.Links()[0].Linkcol);
            Assert.Equal("select ANIMALID as id, ANIMALNAME as name from ANIMAL where PARENTANIMALID = 1", animal.Selects.SelectValue());
            // SUM holds a comparison rule between two columns, here COL2>COL3. Columns without
            // links return empty lists.
            Assert.Equal("COL2>COL3", reader.ReportColumns.Columns[1].SUM);
            Assert.Empty(reader.ReportColumns.Columns[1].Links.Links());
            Assert.Equal("60", reader.ReportColumns.Columns[2].Width);
            Assert.Empty(reader.ReportColumns.Columns[2].Links.Links());

            // An unknown report name yields no columns rather than throwing.
            Assert.Equal(0, new ReportTemplateReader("Data\\ReportTemplate.xml", "没有").ReportColumns.Count);

            // A reader made with no arguments reads its properties when Init runs, giving the same
            // result as the two-argument constructor.
            ReportTemplateReader later = new ReportTemplateReader();
            later.XmlFileName = "Data\\ReportTemplate.xml";
            later.ReportName = "抗体自测";
            later.Init();
            Assert.Equal(2, later.ReportHeader.ReportHeaderRow.Count);
            Assert.Equal(3, later.ReportColumns.Count);
        }

        [Fact]
        public void BasicInfoColumnProperty_ControlByType()
        {
            BasicInfoColumnProperty column = new BasicInfoColumnProperty();
            column.ColumnCode = "UNITNAME";
            column.COL_VALUE = "海淀";
            column.ControlType = "select";
            // Control depends on ControlType: select gives a DropDownList with ID drp plus the
            // column code, and checkbox gives a CheckBox showing the value. textarea gives a
            // multiline TextBox, and an empty type gives a single-line TextBox holding the value.
            Assert.Equal("drpUNITNAME", Assert.IsType<DropDownList>(column.Control).ID);
            column.ControlType = "checkbox";
            Assert.Equal("海淀", Assert.IsType<CheckBox>(column.Control).Text);
            column.ControlType = "textarea";
            Assert.Equal(TextBoxMode.MultiLine, Assert.IsType<TextBox>(column.Control).TextMode);
            column.ControlType = "";
            TextBox text = Assert.IsType<TextBox>(column.Control);
            Assert.Equal(TextBoxMode.SingleLine, text.TextMode);
            Assert.Equal("海淀", text.Text);
        }
    }

    /// <summary>
    /// The class is both the fixture and the observer: GetLabelBase records the list passed to it.
    /// xUnit builds a new instance for each test and calls Dispose afterwards.
    /// </summary>
    public class GridViewTemplateTests : obServer, System.IDisposable
    {
        // Data-bound outside an ASP.NET host, Mono's System.Web switches the process to its web
        // configuration system, which reads machine.config alone; the test host's config file is
        // put back for the tests that follow.
        private static readonly System.Reflection.FieldInfo ConfigSystem = typeof(System.Configuration.ConfigurationManager)
            .GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        /// <summary>
        /// Captured when the instance is built, before the test binds any control.
        /// </summary>
        private readonly object _configSystem = ConfigSystem.GetValue(null);
        /// <summary>
        /// Stays null until the observer is notified.
        /// </summary>
        private DropDownList _notified;

        public void Dispose()
        {
            ConfigSystem.SetValue(null, _configSystem);
        }

        public void GetLabelBase(DropDownList ddl)
        {
            _notified = ddl;
        }

        /// <summary>
        /// Every column gets the isNumber rule, which appears as the first call in each text box's
        /// onblur script. The sum argument becomes SUM, and null means no comparison rule.
        /// </summary>
        private static ReportColumn Column(string sum)
        {
            ReportColumn rc = new ReportColumn();
            rc.Width = "80";
            rc.valifyRule = "isNumber";
            rc.SUM = sum;
            return rc;
        }

        [Fact]
        public void InstantiateIn_TemplateFieldsOfABoundGridView()
        {
            DataTable data = new DataTable();
            data.Columns.Add("COL1");
            data.Columns.Add("COL2");
            data.Rows.Add("鸡", "120");
            data.Rows.Add("鸭", "80");
            DataSet animals = new DataSet();
            DataTable list = animals.Tables.Add();
            list.Columns.Add("id");
            list.Columns.Add("name");
            list.Rows.Add("2", "鸡");

            GridView grid = new GridView();
            grid.AutoGenerateColumns = false;
            // The columns cover a label with an edit template, edit and footer text boxes with
            // comparison rules, a linked drop-down, and an edit box using the $ rule.
            grid.Columns.Add(new TemplateField { ItemTemplate = new GridViewTemplate("label", "COL1", Column(null)), EditItemTemplate = new GridViewTemplate("textboxedit", "COL1", Column(null)) });
            grid.Columns.Add(new TemplateField { ItemTemplate = new GridViewTemplate("textboxedit", "COL2", Column("COL2>COL3")), FooterTemplate = new GridViewTemplate("textboxadd", "COL2", Column("COL2<COL3")) });
            // The true argument marks the drop-down as linked. Only the first row's list is
            // expected to post back automatically.
            grid.Columns.Add(new TemplateField { ItemTemplate = new GridViewTemplate("dropdownlist", "COL1", animals, true, Column(null)) });
            grid.Columns.Add(new TemplateField { ItemTemplate = new GridViewTemplate("textboxedit", "COL1", Column("COL1$COL2")) });
            grid.ShowFooter = true;
            grid.DataSource = data;
            grid.DataBind();

            // Control IDs are the template kind plus the column name. Drop-downs are the exception
            // and use dropdown plus the column.
            Assert.Equal("鸭", ((Label)grid.Rows[1].FindControl("labelCOL1")).Text);
            TextBox edit = (TextBox)grid.Rows[0].FindControl("textboxeditCOL2");
            Assert.Equal("120", edit.Text);
            // The script calls isNumber on the box's own id, then calls restrict with this, the
            // lower-cased id prefix, and the SUM rule split into left column, operator and right
            // column. For example, COL2>COL3 becomes 'COL2','>','COL3'.
            Assert.Equal("isNumber('textboxeditCOL2');restrict(this,'textboxeditcol','COL2','>','COL3');", edit.Attributes["onblur"]);
            Assert.Equal("isNumber('textboxeditCOL1');restrict(this,'textboxeditcol','COL1','$','COL2');", ((TextBox)grid.Rows[0].FindControl("textboxeditCOL1")).Attributes["onblur"]);
            TextBox add = (TextBox)grid.FooterRow.FindControl("textboxaddCOL2");
            Assert.Equal("isNumber('textboxaddCOL2');restrict(this,'textboxaddcol','COL2','<','COL3');", add.Attributes["onblur"]);

            DropDownList linked = (DropDownList)grid.Rows[0].FindControl("dropdownCOL1");
            // The list starts with a placeholder item, followed by the name of each id and name
            // row in the DataSet.
            Assert.Equal(new[] { "-----请选择------", "鸡" }, linked.Items.Cast<ListItem>().Select(i => i.Text));
            Assert.True(linked.AutoPostBack);
            Assert.False(((DropDownList)grid.Rows[1].FindControl("dropdownCOL1")).AutoPostBack);

            StringWriter html = new StringWriter();
            // Rendering confirms that the control ids and bound values reach the HTML output.
            grid.RenderControl(new HtmlTextWriter(html));
            Assert.Contains("textboxeditCOL2", html.ToString());
            Assert.Contains("鸭", html.ToString());

            // Attaching this instance as the observer makes a change in the linked list reach
            // GetLabelBase.
            ColType.Install.attch(this);
            // The postback raises SelectedIndexChanged on the list.
            System.Reflection.MethodInfo changed = typeof(DropDownList).GetMethod("OnSelectedIndexChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Index 0 is the placeholder and notifies nothing. Selecting 鸡 at index 1 passes the
            // list itself to the observer, after which HasLink is true.
            linked.SelectedIndex = 0;
            changed.Invoke(linked, new object[] { System.EventArgs.Empty });
            Assert.Null(_notified);
            linked.SelectedIndex = 1;
            changed.Invoke(linked, new object[] { System.EventArgs.Empty });
            Assert.Same(linked, _notified);
            Assert.True(ColType.Install.HasLink);
        }
    }
}
