/*
 * Reads a report template from an XML file into an object model of header rows, header cells and
 * columns. Init loads the file, takes the first Report element whose name attribute equals
 * ReportName, and passes the children of its first ReportHeader and first ReportColumns to the
 * Manage methods. Those methods turn each element's attributes into property values through
 * SetValue. Each column also reads its select and linkage children. The filled ReportHeader and
 * ReportColumns stay in the reader and are exposed read-only; Init appends into them, so calling
 * it twice duplicates rows and columns.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VALRETIX.ReportLib.Common
{
    // 获取报表模板
    public class ReportTemplateReader
    {
        /// <summary>
        /// Defaults to the application's base directory; Init rewrites this field in normalized
        /// form.
        /// </summary>
        private string _xmlPath = AppDomain.CurrentDomain.BaseDirectory.ToString();
        private string _xmlFile = string.Empty;
        private string _reportName = string.Empty;
        /// <summary>
        /// Node lists from the last Init; only the first entry of each is used.
        /// </summary>
        private XmlNodeList _reportNodes = null;
        private XmlNodeList _reportHeaderNodes = null;
        private XmlNodeList _reportColumnsNodes = null;

        /// <summary>
        /// Both objects are created in the constructors and never replaced, so a reference taken
        /// before Init sees what Init later adds.
        /// </summary>
        private ReportHeader reportheader;
        private ReportColumns reportcolumns;


        public ReportHeader ReportHeader
        {
            get { return reportheader; }
        }
        public ReportColumns ReportColumns
        {
            get { return reportcolumns; }
        }

        /// <summary>
        /// 报表模板地址
        /// </summary>
        public string ReportTemplatePath
        {
            get { return _xmlPath; }
            set { _xmlPath = value; }
        }
        /// <summary>
        /// 报表模板名称
        /// </summary>
        public string XmlFileName
        {
            get { return _xmlFile; }
            set { _xmlFile = value; }
        }

        /// <summary>
        /// 报表类型名称
        /// </summary>
        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        /// <summary>
        /// Runs Init at once, with the template path still at the base directory. To read from
        /// another folder, use the parameterless constructor, set ReportTemplatePath, XmlFileName
        /// and ReportName, and then call Init.
        /// </summary>
        public ReportTemplateReader(string xmlFileName, string reportName)
        {
            reportheader = new ReportHeader();
            reportcolumns = new ReportColumns();
            _xmlFile = xmlFileName;
            _reportName = reportName;
            Init();
        }
        /// <summary>
        /// The header and columns stay empty until Init is called.
        /// </summary>
        public ReportTemplateReader()
        {
            reportheader = new ReportHeader();
            reportcolumns = new ReportColumns();
        }




        //初始化报表模板
        public void Init()
        {
            // Any failure is caught and ignored, such as a missing file, malformed XML, or no
            // Report with the given name (the [0] lookup then yields null). The header and columns
            // keep whatever was added before the failure, possibly nothing.
            try
            {
                string xmlFileName = _xmlFile;
              string reportname = _reportName;

                // Forward slashes become backslashes and a trailing backslash is ensured, so "
                // C:/site/tpl " becomes "C:\site\tpl\". The result is stored back, so
                // ReportTemplatePath reads differently after Init.
                _xmlPath = _xmlPath.Trim().Replace("/", "\\");
                if (!_xmlPath.EndsWith("\\"))
                {
                    _xmlPath += "\\";
                }
                XmlDocument doc = new XmlDocument();
                // With no resolver set, loading fetches no external DTD or entity that the file
                // references.
                doc.XmlResolver = null;
                doc.Load(_xmlPath + xmlFileName);

                // The name goes inside single quotes in the XPath, so it must match the attribute
                // exactly, case included. Only Report elements directly under the root are
                // searched.
                _reportNodes = doc.DocumentElement.SelectNodes("Report[@name='" + reportname + "']");
                _reportHeaderNodes = _reportNodes[0].SelectNodes("ReportHeader");
                _reportColumnsNodes = _reportNodes[0].SelectNodes("ReportColumns");

                // Only the first ReportHeader and the first ReportColumns of the first matching
                // Report are read; later ones are ignored.
                ReportHeaderManage(_reportHeaderNodes[0].ChildNodes, ref reportheader);


                ReportColumnsManage(_reportColumnsNodes[0].ChildNodes, ref reportcolumns);





            }
            catch (Exception)
            {
                //不处理
            }

        }

        //处理报表头
        private void ReportHeaderManage(XmlNodeList xnl, ref ReportHeader rh)
        {
            // Each element child becomes one ReportRow, in document order. Text and comment nodes
            // have a null attribute collection and are skipped, while an element with no
            // attributes is still added. The row's own children become its cells.
            foreach (XmlNode node in xnl)
            {
                ReportRow reportrow = new ReportRow();
                XmlAttributeCollection xmlAttribute = node.Attributes;
                if (xmlAttribute == null)
                {

                }
                else
                {
                    for (int i = 0; i < xmlAttribute.Count; i++)
                    {
                        reportrow.SetValue(xmlAttribute[i].Name, xmlAttribute[i].Value);
                    }
                    ReportRowManage(node.ChildNodes, ref reportrow);
                    rh.AddReportHeaderRow(reportrow);
                }
            }
        }

        //处理报表头的每一行
        private void ReportRowManage(XmlNodeList xnl, ref ReportRow rr)
        {
            // Each element child of a row becomes a ReportHeaderCell, and its attributes are
            // copied through SetValue. Non-element nodes are skipped.
            foreach (XmlNode node in xnl)
            {
                ReportHeaderCell rhc = new ReportHeaderCell();
                XmlAttributeCollection xmlAttribute = node.Attributes;
                if (xmlAttribute == null)
                {

                }
                else
                {


                    for (int i = 0; i < xmlAttribute.Count; i++)
                    {
                        rhc.SetValue(xmlAttribute[i].Name, xmlAttribute[i].Value);
                    }
                    rr.AddReportHeaderCell(rhc);
                }
            }
        }

        //处理报表列数据
        private void ReportColumnsManage(XmlNodeList xnl, ref ReportColumns rcs)
        {
            // Each element child of ReportColumns becomes one ReportColumn, in document order.
            foreach (XmlNode node in xnl)
            {
                ReportColumn rc = new ReportColumn();
                XmlAttributeCollection xmlAttribute = node.Attributes;
                if (xmlAttribute == null)
                {

                }
                else
                {
                    for (int i = 0; i < xmlAttribute.Count; i++)
                    {
                        rc.SetValue(xmlAttribute[i].Name, xmlAttribute[i].Value);

                    }
                    //节点Columns包含两个节点：Select为查询源，
                    //Linkage表示 option选项的 填写结果对后续列的结果的影响


                    ReportSelect rs = new ReportSelect();   //下拉菜单对象

                    // Only the first child element named exactly "select", in lowercase, supplies
                    // drop-down attributes. Without one, the ReportSelect stays as newly built.
                    ReportSelectManage(node.SelectNodes("select"), ref rs);

                    ReportLinkage rlk = new ReportLinkage();
                    // Only the first "linkage" child is used.
                    ReportSelectLinkage(node.SelectNodes("linkage"), ref rlk);

                    // Every column added here gets non-null Links and Selects, because both start
                    // as new objects and reportlink also returns a new one.
                    rc.Links = rlk;
                    rc.Selects = rs;
                    rcs.AddColumns(rc);


                }
            }
        }

        //综合前端显示的下拉数据框
        private void ReportSelectManage(XmlNodeList xnl, ref ReportSelect rs)
        {
            // Only the attributes of the first select node are copied; its child nodes are not
            // read.
            if (xnl.Count == 0) return;
            XmlAttributeCollection xmlAttribute = xnl[0].Attributes;
            if (xmlAttribute == null) return;
            for (int i = 0; i < xmlAttribute.Count; i++)
            {
                rs.SetValue(xmlAttribute[i].Name, xmlAttribute[i].Value);
            }
        }


        //综合最终的链接是什么
        private void ReportSelectLinkage(XmlNodeList xnl, ref ReportLinkage rlk)
        {
            // Replaces rlk with a new object built from the first linkage node's children; with no
            // linkage node the empty one stays.
            if (xnl.Count == 0) return;
            rlk = reportlink(xnl[0].ChildNodes);
        }



        //将其装入REPORTLIKANGES
        private ReportLinkage reportlink(XmlNodeList xnl)
        {
            // Each element child becomes one ReportLink. A linkage element with no element
            // children yields an empty linkage.
            ReportLinkage rlk = new ReportLinkage();

            foreach (XmlNode node in xnl)
            {
                ReportLink rlink = new ReportLink();
                XmlAttributeCollection xmlAttribute = node.Attributes;
                if (xmlAttribute == null)
                {

                }
                else
                {
                    for (int i = 0; i < xmlAttribute.Count; i++)
                    {
                        rlink.SetValue(xmlAttribute[i].Name, xmlAttribute[i].Value);
                    }
                    rlk.Addlink(rlink);
                }
            }
            return rlk;
        }
    }





    /// <summary>
    /// 多级表头对象
    /// </summary>
    public class ReportHeader
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportHeader()
        {
        }

        /// <summary>
        /// Rows in template order. The getter hands out this live list, so changes made through it
        /// affect the header.
        /// </summary>
        private List<ReportRow> rpRow = new List<ReportRow>();

        public void AddReportHeaderRow(ReportRow rhr)
        {
            rpRow.Add(rhr);
        }

        public List<ReportRow> ReportHeaderRow
        {
            get
            { return rpRow; }
        }
    }

    /// <summary>
    /// 多级表头的每一行，包含行的编号及单元格集合
    /// </summary>
    public class ReportRow
    {
        private string id;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportRow()
        {

        }
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Cells in template order, with the spans kept as raw attribute text.
        /// </summary>
        private List<ReportHeaderCell> cells = new List<ReportHeaderCell>();

        public void AddReportHeaderCell(ReportHeaderCell rhcc)
        {
            cells.Add(rhcc);
        }

        public List<ReportHeaderCell> ReportHeaderCells
        {
            get
            { return cells; }
        }
        #region 为多级表头设置属性
        public void SetValue(string name, string value)
        {
            // Names are lower-cased before matching, so "ID", "Id" and "id" all set the row id.
            // Every other attribute is ignored.
            switch (name.ToLower())
            {
                case "id":
                    ID = value;
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// 多级表头的每一行的每一个单元格
    /// </summary>
    public class ReportHeaderCell
    {
        private string id;
        private string name;
        /// <summary>
        /// Spans are unparsed strings, so a non-numeric attribute value is accepted as is.
        /// </summary>
        private string rowspan;
        private string colspan;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportHeaderCell()
        { }


        /// <summary>
        /// 单元格编号
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 单元格名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 所占行数
        /// </summary>
        public string RowSpan
        {
            get { return rowspan; }
            set { rowspan = value; }
        }
        /// <summary>
        /// 所占列数
        /// </summary>
        public string ColSpan
        {
            get { return colspan; }
            set { colspan = value; }
        }
        #region 为多级表头设置属性
        public void SetValue(string name, string value)
        {
            // Matching is on the lower-cased name. Unknown names are ignored, and when several
            // attributes lower-case to the same key, the last one wins.
            switch (name.ToLower())
            {
                case "id":
                    ID = value;
                    break;
                case "name":
                    Name = value;
                    break;
                case "rowspan":
                    RowSpan = value;
                    break;
                case "colspan":
                    ColSpan = value;
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// 报表各列数据
    /// </summary>
    public class ReportColumns
    {
        private int count;
        List<ReportColumn> columns = new List<ReportColumn>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportColumns()
        {

        }

        public void AddColumns(ReportColumn cc)
        {
            columns.Add(cc);
        }

        public List<ReportColumn> Columns
        {
            get
            { return columns; }
        }

        public int Count
        {
            // Computed from the list, so it always equals Columns.Count.
            get { return columns.Count; }
        }
    }

    /// <summary>
    /// 每列项信息
    /// </summary>
    public class ReportColumn
    {
        private string id;
        private string name;
        private string coltype;
        private int viewcontroltype;
        private string valifyrule;
        private string width;

        /// <summary>
        /// 列求和的标志
        /// </summary>
        private string sum;
        /// <summary>
        /// 表示当前列属于某一个表头的标志
        /// </summary>
        private string resum;


        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportColumn()
        { }

        /// <summary>
        /// 列求和的标志
        /// </summary>
        public string SUM
        {
            get { return sum; }
            set { sum = value; }
        }

        /// <summary>
        /// 表示当前列属于某一个表头的标志
        /// </summary>
        public string ReSUM
        {
            get { return resum; }
            set { resum = value; }
        }

        private int editcontroltype;
        //验证规则
        public string valifyRule
        {
            get { return valifyrule; }
            set { valifyrule = value; }
        }

        /// <summary>
        /// Set by ReportTemplateReader from the column's linkage element.
        /// </summary>
        private ReportLinkage links;

        public ReportLinkage Links
        {
            get { return links; }
            set { links = value; }
        }

        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        //列的类型
        public string colType
        {
            get { return coltype; }
            set { coltype = value; }
        }

        /// <summary>
        /// Set by ReportTemplateReader from the column's select element.
        /// </summary>
        private ReportSelect selects;
        public ReportSelect Selects
        {
            get { return selects; }
            set { selects = value; }
        }

        //下拉项的宽度
        public string Width
        {
            get { return width; }
            set { width = value; }
        }
        #region 为属性设置值
        public void SetValue(string name, string value)
        {
            // The recognised keys are id, coltype, valifyrule, width, sum and resum, compared
            // after lower-casing. For example, SUM="1" sets SUM to "1", and any other attribute is
            // dropped.
            switch (name.ToLower())
            {
                case "id":
                    ID = value;
                    break;
                case "coltype":
                    colType = value;
                    break;
                case "valifyrule":
                    valifyRule = value;
                    break;
                case "width":
                    width = value;
                    break;
                case "sum":           //添加打印信息列求和
                    sum = value;
                    break;

                case "resum":           //表示当前列属于某一个表头的标志
                    resum = value;
                    break;
            }
        }
        #endregion
    }
}
