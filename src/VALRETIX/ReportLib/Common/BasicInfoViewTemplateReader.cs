/*
 * Reads one table's form definition from the XML template file named in app settings, then uses it
 * to load, offer choice lists for and save one database record. The constructor picks the elements
 * whose tag equals the given name, and from the first of them builds the column map and key list
 * out of its Columns/column children. SetListOfNeedItems must run before NeedList or
 * GetListForColumn, because only it fills the list-mode map. DataLoad fills column values, which
 * the reflection list mode later reads. Failures in DataLoad and Update are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Configuration;
using VALRETIX.ReportLib.DAL;
using System.Data;
using System.Reflection;
using System.Web.UI.WebControls;
using Commons.Log;

namespace VALRETIX.ReportLib.Common
{
    /// <summary>
    /// 视图数据模板读取类
    /// </summary>
    public class BasicInfoViewTemplateReader
    {
        /// <summary>
        /// Key column ids joined with a trailing comma, e.g. "ID,CODE,". DataKeys strips the final
        /// comma when it is read.
        /// </summary>
        private String _datakeys = String.Empty;

        private String _tableName = String.Empty;
        /// <summary>
        /// 模板的xml文件路径
        /// </summary>
        private String _xmlPath = ConfigurationManager.AppSettings["BasicInfoFormTemplate"];
        /// <summary>
        /// 具有对应tableName属性的节点
        /// </summary>
        private XmlNodeList _tableNode = null;
        /// <summary>
        /// Column节点列表
        /// </summary>
        private Dictionary<string, BasicInfoColumnProperty> _columns = new Dictionary<string, BasicInfoColumnProperty>();
        /// <summary>
        /// 需要提供列表的列（在数据库中读取）
        /// </summary>
        private Dictionary<string, int> _columnsNeedBindList = new Dictionary<string, int>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tableNodeName"></param>
        public BasicInfoViewTemplateReader(String tableNodeName)
        {
            _tableName = tableNodeName;

            XmlDocument xDoc = new XmlDocument();
            // Loads the file at the configured path; a missing file or unreadable XML makes the
            // constructor throw.
            xDoc.Load(_xmlPath);

            // GetElementsByTagName searches the whole document, so a matching tag at any depth
            // counts. With no match, _tableNode stays null: GetAttributes then leaves the column
            // map empty, and the members that index _tableNode[0] fail.
            XmlNodeList xRootNodeList = xDoc.GetElementsByTagName(tableNodeName);
            if (xRootNodeList.Count > 0)
            {
                _tableNode = xRootNodeList;
            }

            _tableName = tableNodeName;

            // Must run after _tableNode is set, because it reads the first matched node.
            GetAttributes();
        }

        /// <summary>
        /// 获取表格标题
        /// </summary>
        public String TableCaption
        {
            // Requires a matched table node that has a caption attribute.
            get { return _tableNode[0].Attributes["caption"].Value; }
        }
        /// <summary>
        /// 数据键
        /// </summary>
        public String DataKeys
        {
            get
            {
                if (_datakeys != String.Empty)
                    return _datakeys.TrimEnd(new char[] { ',' });
                return String.Empty;
            }
        }
        /// <summary>
        /// 所有Column配置属性
        /// </summary>
        public Dictionary<string, BasicInfoColumnProperty> Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// 获取节点
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="childTagName"></param>
        /// <param name="tagid"></param>
        /// <returns></returns>
        public XmlNodeList GetXmlNode(string tagName, string childTagName, string tagid)
        {
            // Searches only under the first matched table node. With no child tag it returns every
            // tagName node. With a child tag but no id it returns that tag's children under the
            // first tagName node. Otherwise it filters those children by id:
            // ("Columns","column","NAME") selects column[@id='NAME'].
            XmlNodeList _childnodes = _tableNode[0].SelectNodes(tagName);
            if (childTagName == null || childTagName == string.Empty)
                return _childnodes;
            if (tagid == null || tagid == string.Empty)
                return _childnodes[0].SelectNodes(childTagName);
            return _childnodes[0].SelectNodes(childTagName + "[@id='" + tagid + "']");
        }
        /// <summary>
        /// 判断是否需要提供编码字段的投影
        /// </summary>
        /// <param name="colcode">列定义编号</param>
        /// <returns>true:需要/false:不需要</returns>
        public bool NeedList(string colcode)
        {
            // Before SetListOfNeedItems has run, this is false for every code.
            return _columnsNeedBindList.ContainsKey(colcode);
        }
        /// <summary>
        /// 获取属性变量集
        /// </summary>
        private void GetAttributes()
        {
            _columns = new Dictionary<string, BasicInfoColumnProperty>();
            // A missing table node leaves the map empty instead of throwing.
            if (_tableNode == null || _tableNode.Count <= 0)
                return;
            XmlNodeList columns = _tableNode[0].SelectNodes("Columns");
            // Only the first Columns element is read. If it is absent, columns[0] is null and the
            // next call throws.
            XmlNodeList columnList = columns[0].SelectNodes("column");
            for (int i = 0; i < columnList.Count; i++)
            {
                BasicInfoColumnProperty tmpVar = new BasicInfoColumnProperty();
                // id and name are required. The id becomes the dictionary key, so a duplicate id
                // makes Add throw ArgumentException.
                tmpVar.ColumnCode = columnList[i].Attributes["id"].Value;
                tmpVar.ColumnName = columnList[i].Attributes["name"].Value;
                // Optional attributes apply only when present and non-empty; otherwise the
                // property keeps BasicInfoColumnProperty's own default. Convert.ToBoolean accepts
                // "true" or "false" in any letter case and throws on other text.
                if (columnList[i].Attributes["disable"] != null && columnList[i].Attributes["disable"].Value != string.Empty)
                {
                    tmpVar.Disable = Convert.ToBoolean(columnList[i].Attributes["disable"].Value);
                }
                if (columnList[i].Attributes["key"] != null && columnList[i].Attributes["key"].Value != string.Empty)
                {
                    tmpVar.Key = Convert.ToBoolean(columnList[i].Attributes["key"].Value);

                    // Only keys set to true join _datakeys, in document order.
                    if (tmpVar.Key)
                        _datakeys += columnList[i].Attributes["id"].Value + ",";
                }
                if (columnList[i].Attributes["webcontrol"] != null && columnList[i].Attributes["webcontrol"].Value != string.Empty)
                {
                    tmpVar.ControlType = columnList[i].Attributes["webcontrol"].Value;
                }
                if (columnList[i].Attributes["width"] != null && columnList[i].Attributes["width"].Value != string.Empty)
                {
                    // The integer converts to a pixel Unit, so width="120" gives 120px.
                    // Non-numeric text throws.
                    tmpVar.ControlWidth = (Unit)Convert.ToInt32(columnList[i].Attributes["width"].Value);
                }
                _columns.Add(tmpVar.ColumnCode, tmpVar);
            }
        }

        /// <summary>
        /// 读取数据库表内容(keyId非空时)
        /// </summary>
        /// <param name="keyId"></param>
        public Dictionary<string, BasicInfoColumnProperty> DataLoad(int keyId, Dictionary<string, BasicInfoColumnProperty> columns)
        {
            // Fills COL_VALUE in the dictionary passed in, in place, and returns that same object.
            VALRETIX.ReportLib.DAL.BasicInfoDA da = new VALRETIX.ReportLib.DAL.BasicInfoDA();
            try
            {
                // The first DataSource element's id tells the data layer which query to run.
                XmlNodeList xns = _tableNode[0].SelectNodes("DataSource");
                da.SelectId = xns[0].Attributes["id"].Value;

                DataTable dt = da.Select(keyId);
                // When no row comes back, the dictionary is returned unchanged.
                if (dt == null || dt.Rows.Count <= 0)
                    return columns;

                // Only the first row is read, even if the query returns more.
                DataRow xDataRow = dt.Rows[0];
                foreach (string xColId in columns.Keys)
                {
                    // Each id is looked up again in the XML, so columns marked ignore="1" keep
                    // their previous value. The row needs a column with the same name as each id;
                    // otherwise the read throws, and the remaining columns stay unset.
                    XmlNodeList cols = GetXmlNode("Columns", "column", xColId);
                    if (cols[0].Attributes["ignore"] != null && cols[0].Attributes["ignore"].Value == "1")
                        continue;
                    // DBNull becomes an empty string, so callers cannot tell null from empty.
                    columns[xColId].COL_VALUE = xDataRow[xColId] == System.DBNull.Value ? String.Empty : xDataRow[xColId].ToString();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed; the caller still gets the dictionary,
                // possibly partly filled.
                Log.WriteError(new LogMsg("BasicInfoViewTemplateReader.DataLoad(int,Dictionary) error:" + ex.Message));
            }
            finally
            {
                da.Dispose();
            }
            return columns;
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <returns>int 大于0:成功更新的记录数/小于0:更新操作错误</returns>
        public int Update()
        {
            VALRETIX.ReportLib.DAL.BasicInfoDA da = new VALRETIX.ReportLib.DAL.BasicInfoDA();
            // Stays -1 when anything fails, because the exception is only logged.
            int i = -1;
            try
            {
                XmlNodeList xns = _tableNode[0].SelectNodes("UpdateCommand");
                da.SelectId = xns[0].Attributes["id"].Value;
                // Sends the instance's own column map. Values must therefore be on Columns, for
                // example by passing Columns to DataLoad, before Update is called.
                i = da.Update(_columns);
            }
            catch (Exception ex)
            {
                Log.WriteError(new LogMsg("BasicInfoViewTemplateReader.Update() error:" + ex.Message));
            }
            finally
            {
                da.Dispose();
            }
            return i;
        }

        /// <summary>
        /// 判断哪些来是需要显示列表的
        /// </summary>
        public void SetListOfNeedItems()
        {
            XmlNodeList xnl = _tableNode[0].SelectNodes("Lists");
            // A template with no Lists element registers no list columns.
            if (xnl == null || xnl.Count <= 0)
                return;

            XmlNodeList lists = xnl[0].SelectNodes("list");
            for (int i = 0; i < lists.Count; i++)
            {
                string id = lists[i].Attributes["id"].Value;
                // A listed column that has no control type is shown as "select".
                _columns[id].ControlType = _columns[id].ControlType == String.Empty ? "select" : _columns[id].ControlType;
                // fixed="0" registers a database list, "2" a reflection list, and any other value
                // an inline list read from the element text. A missing fixed attribute, or a list
                // id that is not a column, throws. Calling this method twice throws on Add,
                // because the codes are already registered.
                if (lists[i].Attributes["fixed"].Value == "0")
                {
                    _columnsNeedBindList.Add(_columns[id].ColumnCode, 0);
                }
                else if (lists[i].Attributes["fixed"].Value == "2")
                {
                    _columnsNeedBindList.Add(_columns[id].ColumnCode, 2);
                }
                else
                {
                    _columnsNeedBindList.Add(_columns[id].ColumnCode, 1);
                }
            }
        }

        /// <summary>
        /// 获取指定列的列表值
        /// </summary>
        /// <param name="columnCode">列定义编号</param>
        /// <returns>Dictionary<string, string></returns>
        public Dictionary<string, string> GetListForColumn(string columnCode)
        {
            Dictionary<string, string> disc = new Dictionary<string, string>();
            // Unregistered columns get an empty dictionary; before SetListOfNeedItems has run,
            // that is every column.
            if (!_columnsNeedBindList.ContainsKey(columnCode))
                return disc;

            XmlNodeList xnl = _tableNode[0].SelectNodes("Lists");

            // Only the first list element with this id is used.
            XmlNodeList list = xnl[0].SelectNodes("list[@id='" + columnCode + "']");
            if (_columnsNeedBindList[columnCode] == 1)
            {
                // Inline mode parses "key,value;" pairs, so "1,Yes;2,No;" gives {1: Yes, 2: No}.
                String[] keyValuePairs = list[0].InnerText.Split(new char[] { ';' });
                foreach (String keyvalue in keyValuePairs)
                {
                    // Parsing stops at the first empty or comma-less piece. "1,Yes;bad;2,No"
                    // yields only {1: Yes}, and a trailing ";" ends the loop cleanly.
                    if (keyvalue == null || keyvalue == string.Empty || keyvalue.IndexOf(",") == -1)
                        break;
                    // Anything after a second comma is dropped, so "1,a,b" maps 1 to "a". A
                    // repeated key makes Add throw.
                    String[] pair = keyvalue.Split(new char[] { ',' });
                    disc.Add(pair[0], pair[1]);
                }
                return disc;
            }
            else if (_columnsNeedBindList[columnCode] == 0)
            {
                // The element text goes to BasicInfoDA's constructor, and GetList receives the
                // current column map.
                BasicInfoDA da = new BasicInfoDA(list[0].InnerText);
                try
                {
                    // The reader's first field is the key and its second is the display text. Rows
                    // with a null key are skipped, null text becomes empty, and a repeated key
                    // throws. The using block disposes the reader before finally disposes the
                    // data-access object.
                    using (IDataReader dr = da.GetList(_columns))
                    while (dr.Read())
                    {
                        if (dr[0] == System.DBNull.Value)
                            continue;
                        string key = dr[0].ToString();
                        string val = dr[1] == System.DBNull.Value ? string.Empty : dr[1].ToString();

                        disc.Add(key, val);
                    }
                }
                finally
                {
                    da.Dispose();
                }
                return disc;
            }
            //从指定的静态类中读取该记录的外键值，判断满足的条件
            else
            {
                // Reflection mode. reflectclass and parameterclass are type names for
                // Type.GetType. The element text names a public static method that takes one
                // parameterclass argument and returns Dictionary<string,string>.
                Type reflectClass = Type.GetType(list[0].Attributes["reflectclass"].Value);
                Type paraClass = Type.GetType(list[0].Attributes["parameterclass"].Value);
                // Converts the column's current COL_VALUE, normally filled by DataLoad, to the
                // parameter type. An empty value converted to a numeric type throws
                // FormatException.
                object para = Convert.ChangeType(_columns[columnCode].COL_VALUE, paraClass);
                MethodInfo mi = reflectClass.GetMethod(list[0].InnerText, new Type[] { paraClass });
                BindingFlags bf = BindingFlags.Static | BindingFlags.Public;
                // The null target works only because the method is static; the result is cast
                // directly, so any other return type throws.
                disc = (Dictionary<string, string>)mi.Invoke(null, bf, Type.DefaultBinder, new object[] { para }, null);
                return disc;
            }
        }
    }
}
