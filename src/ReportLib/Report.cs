/*
 * Models one report definition read from an XML file of reports. LoadFromXMLFile resets the report
 * and finds the child element whose id matches. LoadFromXML then fills the scalar settings and the
 * control item, parameter, column and chart collections, each item built by its own LoadFromXML.
 * Callers then supply parameter values, either in order through cursors that Reset rewinds to -1,
 * or by index or name. TransformSQL rebuilds the SQL and chart SQL from their templates by
 * replacing each parameter's Location marker with its SQL clause. Date and time parameters are
 * first grouped into DateTimeParameter ranges and substituted after the plain ones.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections;

namespace ReportLib
{
    public class Report: IXMLAccess
    {
        //report id
        protected string fID = string.Empty;
        //设定标题
        protected string fTitle = string.Empty;
        //填报人
        protected string fAuthor = string.Empty;
        //报表说明
        protected string fDescription = string.Empty;
        //备注
        protected string fMemo = string.Empty;
        //报表URL reserved for external report
        protected string fReportURL = string.Empty;
        /// <summary>
        /// Set only by the full constructor or a DevelopDate element; otherwise it keeps the
        /// default DateTime value.
        /// </summary>
        protected System.DateTime fDevelopDate;
        //报表名称
        protected string fName = string.Empty;
        //后台SQL
        protected string fSQLStatement = string.Empty;
        //Chart的SQL，用于获取生成Chart的数据
        protected string fChartSQL = string.Empty;
        //查询条件集合
        protected ControlItemCollection fControlItems;
        //查询结果显示列集合
        protected ColumnCollection fColumns;
        //参数替换集合
        protected ParameterCollection fParameters;
        //日期替换集合
        protected DateTimeParameterCollection fDateTimeParams;
        //图形集合
        protected ChartCollection fCharts;
        //报表生成结果集
        protected DataTable fResultDataTable;
        //报表生成XML文档
        protected XmlDocument fXmlDoc;
        //SQL模版，此模版中的参数标识将会被XML报表中参数集合对象的定义替换来生成实际的SQLStatement
        //替换规则：XML报表中的Parameter的name属性必须与此模版中的参数标识相同。此模版也必须有相应的地方可以用字符串替换，以便生成实际的SQLStatement
        protected string fSQLTemplate = string.Empty;
        //Chart SQL模版 规则同上
        protected string fChartSQLTemplate = string.Empty;
        //每一页显示的记录数
        protected int fPageSize = 20;
        //是否显示页码控制条
        protected bool fShowPager = false;
        protected bool fReverseDimension = false;
        protected bool fDataRotate = false;
        //控件装入计数器
        protected int fCurrentControlItem = -1;
        /// <summary>
        /// Each cursor holds the index last filled, with -1 meaning none yet; AddParamValue(object)
        /// and AddParamText each advance their own, so values and texts are positioned
        /// independently.
        /// </summary>
        protected int fCurrentValueParam = -1;
        protected int fCurrentTextParam = -1;
        /// <summary>
        /// Index in fDateTimeParams of the range TransformSQL is currently building; -1 means no
        /// range exists yet.
        /// </summary>
        protected int fCurrentDateTimeParam = -1;
        /// <summary>
        /// Chains to the id-only constructor first, so the collections exist before the descriptive
        /// fields are set.
        /// </summary>
        public Report(string lID,string lTitle,string lAuthor,System.DateTime lDevelopDate,string lMemo)
            :this(lID)
        {
            fID = lID;
            fTitle = lTitle;
            fAuthor = lAuthor;
            fDevelopDate = lDevelopDate;
            fMemo = lMemo;
        }

        /// <summary>
        /// Allocates the empty collections that Reset, TransformSQL and the loaders use without
        /// null checks.
        /// </summary>
        public Report(string lID)
        {
            fID = lID;
            fControlItems = new ControlItemCollection();
            fColumns = new ColumnCollection();
            fParameters = new ParameterCollection();
            fDateTimeParams = new DateTimeParameterCollection();
            fCharts = new ChartCollection();
        }

        #region Properties
        public string ID
        {
            get { return fID;}
            set { fID = value;}
        }
        public int PageSize
        {
            get { return fPageSize;}
            set { fPageSize = value;}
        }
        public bool ShowPager
        {
            get { return fShowPager;}
            set { fShowPager = value;}
        }
        public bool ReverseDimension
        {
            get { return fReverseDimension;}
            set {fReverseDimension = value;}
        }
        public string Title
        {
            get { return fTitle;}
            set { fTitle = value;}
        }
        public string Author
        {
            get { return fAuthor;}
            set { fAuthor = value;}
        }
        public System.DateTime DevelopDate
        {
            get { return fDevelopDate; }
            set { fDevelopDate = value; }
        }
        public string Description
        {
            get{ return fDescription;}
            set{ fDescription = value;}
        }
        public string ReportURL
        {
            get {return fReportURL;}
            set {fReportURL = value;}
        }
        public bool IsReportService
        {
            // A report counts as an external service whenever ReportURL holds a non-empty value.
            get {return !fReportURL.Equals(string.Empty);}
        }
        public string Memo
        {
            get { return fMemo; }
            set { fMemo = value; }
        }
        public string Name
        {
            get {return fName;}
            set {fName = value;}
        }
        public string SQLStatement
        {
            get {return fSQLStatement;}
            set {fSQLStatement = value;}
        }
        public string ChartSQL
        {
            get { return fChartSQL; }
            set { fChartSQL = value; }
        }
        public ControlItemCollection ControlItems
        {
            get { return fControlItems; }
            set { fControlItems = value; }
        }
        public ColumnCollection Columns
        {
            get { return fColumns; }
            set { fColumns = value; }
        }
        public ParameterCollection Parameters
        {
            get { return fParameters; }
            set { fParameters = value; }
        }
        public ChartCollection Charts
        {
            get { return fCharts; }
            set { fCharts = value; }
        }
        public DataTable ResultDataTable
        {
            get {return fResultDataTable;}
            set {fResultDataTable = value;}
        }
        public XmlDocument XmlDoc
        {
            get {return fXmlDoc; }
            set { fXmlDoc = value;}
        }
        public string SQLTemplate
        {
            get {return fSQLTemplate;}
            set {fSQLTemplate = value;}
        }
        #endregion

        /// <summary>
        /// Clears what a load or transform produced (collections, cursors, SQL text and templates)
        /// so a fresh load does not append to old items; title, author, page size and the other
        /// scalar settings keep their values until the next load overwrites them.
        /// </summary>
        public void Reset()
        {
            fCharts.Clear();
            fControlItems.Clear();
            fColumns.Clear();
            fParameters.Clear();
            fDateTimeParams.Clear();
            fCurrentControlItem = -1;
            fCurrentValueParam = -1;
            fCurrentTextParam = -1;
            fCurrentDateTimeParam = -1;
            fSQLStatement = string.Empty;
            fChartSQL = string.Empty;
            fSQLTemplate = string.Empty;
            fChartSQLTemplate = string.Empty;
        }

        /// <summary>
        /// A report with no control items, and so no query inputs, is treated as a sub-report.
        /// </summary>
        public bool IsSubReport()
        {
            return (fControlItems.Count == 0);
        }

        //将XML模版的SQL中与Parameter集合的name属性相同的参数标识，用相应的表达式或查询条件代替
        public virtual void TransformSQL(bool ExecuteSQL)
        {
            string lValue = string.Empty;
            // Always restarts from the templates, so repeated calls substitute fresh values
            // instead of working on already replaced text.
            fSQLStatement = fSQLTemplate;
            fChartSQL = fChartSQLTemplate;
            foreach (Parameter lParam in fParameters)
            {
                //只有类型为Code，并且存在Location本行才需要操作
                if (lParam.IsCodeType() && (!lParam.Location.Equals(string.Empty)))
                {
                    // The value is converted to a string once; a null value becomes an empty
                    // string under Convert.ToString.
                    lValue = Convert.ToString(lParam.Value);
                    switch (lParam.Flag)
                    {
                        // A start date always opens a new range that takes this parameter's name,
                        // Location and operator, and makes that range current.
                        case ParameterFlag.StartDate:
                            DateTimeParameter lDateTime = new DateTimeParameter(lParam.Name,lParam.Location,lParam.Operator);
                            lDateTime.StartDate = lValue;
                            fCurrentDateTimeParam ++;
                            fDateTimeParams.Add(lDateTime);
                            break;
                        // An end date closes the current range if the range has no end yet;
                        // otherwise it opens a new end-only range. Example: parameters in the
                        // order StartDate A, EndDate B, EndDate C give two ranges: A..B at A's
                        // Location, and an end-only C at C's Location. Collection order therefore
                        // decides the pairing.
                        case ParameterFlag.EndDate:
                            DateTimeParameter lDateTimeParam = CurrentDateTimeParam(lParam);
                            if(lDateTimeParam.EndDate.Equals(string.Empty))
                                lDateTimeParam.EndDate = lValue;
                            else
                            {
                                DateTimeParameter lEndDateTimeParam = new DateTimeParameter(lParam.Name,lParam.Location,lParam.Operator);
                                lEndDateTimeParam.EndDate = lValue;
                                fCurrentDateTimeParam ++;
                                fDateTimeParams.Add(lEndDateTimeParam);
                            }
                            break;
                        // Times attach to whichever range is current, and a range is created from
                        // this parameter if none exists yet.
                        case ParameterFlag.StartTime:
                            DateTimeParameter lStartTimeParam = CurrentDateTimeParam(lParam);
                            lStartTimeParam.StartTime = lValue;
                            break;
                        case ParameterFlag.EndTime:
                            DateTimeParameter lEndTimeParam = CurrentDateTimeParam(lParam);
                            lEndTimeParam.EndTime = lValue;
                            break;
                        default:
                            // Replace swaps every occurrence of the Location marker in both SQL
                            // strings, so a marker used twice is filled twice.
                            fSQLStatement = fSQLStatement.Replace(lParam.Location,lParam.ToSQLClause());
                            fChartSQL = fChartSQL.Replace(lParam.Location,lParam.ToSQLClause());
                            break;
                    }
                }
            }
            //处理DateTimeParameter
            foreach(DateTimeParameter lDateTimeParam in fDateTimeParams)
            {
                // Ranges are substituted only after every plain parameter, each at the Location of
                // the parameter that created it.
                fSQLStatement = fSQLStatement.Replace(lDateTimeParam.Location,lDateTimeParam.ToSQLClause());
                fChartSQL = fChartSQL.Replace(lDateTimeParam.Location,lDateTimeParam.ToSQLClause());
            }
        }

        //当前的日期参数，前面没有开始日期时按本参数新建一个
        private DateTimeParameter CurrentDateTimeParam(Parameter lParam)
        {
            // The first date or time parameter seen with no open range starts one, so the index is
            // never used while it is still -1.
            if (fCurrentDateTimeParam < 0)
            {
                fCurrentDateTimeParam ++;
                fDateTimeParams.Add(new DateTimeParameter(lParam.Name,lParam.Location,lParam.Operator));
            }
            return fDateTimeParams[fCurrentDateTimeParam];
        }

        //默认将SQL实体生成SQLStatement,并不执行SQL语句
        public virtual void TransformSQL()
        {
            // Calls TransformSQL(false) through virtual dispatch, so an override of the bool
            // version also takes effect here.
            TransformSQL(false);
        }

        public void AddControlItem(ControlItem controlItem)
        {
            fControlItems.Add(controlItem);
        }
        public void AddControlItemValue(string Value)
        {
        }
        public void AddControlItemValue(int Index,string Value)
        {
        }
        public void AddControlItemValue(string Name,string Value)
        {
        }

        public void AddColumn(Column column)
        {
            fColumns.Add(column);
        }

        public void AddParameter(Parameter parameter)
        {
            fParameters.Add(parameter);
        }

        /// <summary>
        /// Fills parameters in collection order: the first call after Reset sets index 0, the next
        /// sets index 1, and so on. Any failure, such as more calls than there are parameters, is
        /// rethrown as a plain Exception that carries only the inner message.
        /// </summary>
        public void AddParamValue(object Value)
        {
            try
            {
                fCurrentValueParam ++;
                Parameter lParam = fParameters[fCurrentValueParam];
                lParam.Value = Value;
            }
            catch(Exception e)
            {
                throw new Exception("Error at the function AddParamValue:"+e.Message);
            }
        }
        /// <summary>
        /// Uses the same positional scheme as AddParamValue(object), but with its own cursor, and
        /// stores Value.ToString() as display text; a null Value fails and is rethrown the same
        /// way.
        /// </summary>
        public void AddParamText(object Value)
        {
            try
            {
                fCurrentTextParam ++;
                Parameter lParam = fParameters[fCurrentTextParam];
                lParam.Text = Value.ToString();
            }
            catch(Exception e)
            {
                throw new Exception("Error at the function AddParamText:"+e.Message);
            }
        }
        /// <summary>
        /// Sets a value by zero-based position and leaves the sequential cursor untouched.
        /// </summary>
        public void AddParamValue(int Index,object Value)
        {
            try
            {
                Parameter lParam = fParameters[Index];
                lParam.Value = Value;
            }
            catch(Exception e)
            {
                throw new Exception("Error at the function AddParamValue:"+e.Message);
            }
        }
        /// <summary>
        /// Names match ignoring case and only the first match is set; an unknown name throws after
        /// the whole collection has been scanned.
        /// </summary>
        public void AddParamValue(string Name,object Value)
        {
            foreach(Parameter lParam in fParameters)
            {
                if(lParam.Name.ToUpper().Equals(Name.ToUpper()))
                {
                    lParam.Value = Value;
                    return;
                }
            }
            throw new System.Exception("Error at the function AddParamValue:"+Name+" could not be found in the Parameters ");
        }

        public void FillParamValue()
        {
        }

        /// <summary>
        /// Builds Alias-to-Text pairs, in collection order, only for Name-type parameters that have
        /// a value, so the list may be empty.
        /// </summary>
        public ArrayList ParameterToDictionaryEnty()
        {
            ArrayList lDictionaryList = new ArrayList();
            System.Collections.DictionaryEntry lDictionaryEntry;
            foreach(Parameter lParam in fParameters)
            {
                if(lParam.IsNameType() && lParam.HasValue())
                {
                    lDictionaryEntry = new DictionaryEntry(lParam.Alias,lParam.Text);
                    lDictionaryList.Add(lDictionaryEntry);
                }
            }
            return lDictionaryList;
        }
        /// <summary>
        /// Unlike the method above, includes every parameter, pairing its Name with the raw Value
        /// whatever the type and whether or not it is set.
        /// </summary>
        public ArrayList ParameterToSQLParamList()
        {
            ArrayList SQLParamsList = new ArrayList();
            System.Collections.DictionaryEntry lDictionaryEntry;
            foreach(Parameter lParam in fParameters)
            {
                lDictionaryEntry = new DictionaryEntry(lParam.Name,lParam.Value);
                SQLParamsList.Add(lDictionaryEntry);
            }
            return SQLParamsList;
        }

        /// <summary>
        /// Loads the report whose id matches fID, ignoring case, from a file whose root element
        /// lists reports; the first match wins and no match throws.
        /// </summary>
        public void LoadFromXMLFile(string XMLFile)
        {
            // Reset runs first so the collections are empty before LoadFromXML appends to them.
            this.Reset();
            XmlDocument lXmlDoc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities while
            // loading.
            lXmlDoc.XmlResolver = null;
            lXmlDoc.Load(XMLFile);
            // The whole document is kept and exposed through XmlDoc, not just the matched element.
            fXmlDoc = lXmlDoc;
            XmlNode lXmlReports = lXmlDoc.DocumentElement;
            foreach(XmlNode lXmlReport in lXmlReports.ChildNodes)
            {
                // Comment nodes are skipped because they carry no attributes to read an id from.
                if((lXmlReport.NodeType != XmlNodeType.Comment) && (lXmlReport.Attributes["id"].Value.ToUpper() == fID.ToUpper()))
                {
                    this.LoadFromXML(lXmlReport);
                    return;
                }
            }
            throw new Exception("Report "+fID+" could not be found in the XML file"+XMLFile);
        }

        /// <summary>
        /// Fills the report from one report element. It does not call Reset, so calling it directly
        /// on a loaded report appends to the existing collections.
        /// </summary>
        public void LoadFromXML(XmlNode xNode)
        {
            // The element's id replaces the one given to the constructor, and reading it throws if
            // the attribute is absent.
            fID = xNode.Attributes["id"].Value;
            ControlItem lControlItem;
            Parameter lParam;
            Column lColumn;
            Chart lChart;
            foreach(XmlAttribute xAttribute in xNode.Attributes) {
                
                // Attribute names match ignoring case, and unknown attributes are ignored.
                switch(xAttribute.Name.ToUpper()) {
                    case "PAGESIZE":
                        // int.Parse throws on non-numeric text, which stops the load partway.
                        fPageSize = int.Parse(xAttribute.Value);
                        break;
                    case "SHOWPAGER":
                        // Only "1" or "true" in any letter case gives true; any other text gives
                        // false.
                        fShowPager = (xAttribute.Value.Equals("1") || xAttribute.Value.ToUpper().Equals("TRUE"));
                        break;
                    case "REVERSEDIMENSION":
                        fReverseDimension = (xAttribute.Value.Equals("1") || xAttribute.Value.ToUpper().Equals("TRUE"));
                        break;
                }
            }
            string name;
            foreach(XmlNode Report in xNode.ChildNodes)
            {
                // Child elements match by their upper-cased name, so element names are
                // case-insensitive, and unrecognised elements are skipped.
                name = Report.Name.ToUpper();
                switch(name) {
                    case "TITLE":
                        fTitle = Report.InnerText;
                        break;
                    case "AUTHOR":
                        fAuthor = Report.InnerText;
                        break;
                    case "REPORTURL":
                        fReportURL = Report.InnerText;
                        break;
                    case "DEVELOPDATE":
                        // An unparsable date falls back to the current time instead of failing the
                        // load.
                        try 
                        {
                            fDevelopDate = System.DateTime.Parse(Report.InnerText);				} 
                        catch 
                        {
                            fDevelopDate = System.DateTime.Now;
                        }
                        break;
                    case "DESCRIPTION":
                        fDescription = Report.InnerText;
                        break;
                    case "MEMO":
                        fMemo = Report.InnerText;
                        break;
                    case "CONTROLITEMS":
                        // Each non-comment child becomes one item loaded by its own LoadFromXML
                        // and is kept in document order.
                        foreach(XmlNode item in Report.ChildNodes)
                        {
                            if(item.NodeType != XmlNodeType.Comment)
                            {
                                lControlItem = new ControlItem();
                                lControlItem.LoadFromXML(item);
                                this.AddControlItem(lControlItem);
                            }
                        }
                        break;
                    case "SQL":
                        fSQLTemplate = Report.InnerText;
                        // The statement starts out equal to the template, so SQLStatement holds
                        // the untransformed SQL until TransformSQL runs.
                        fSQLStatement = fSQLTemplate;
                        break;
                    case "CHARTSQL":
                        fChartSQLTemplate = Report.InnerText;
                        // Same as the SQL element: ChartSQL holds the raw template until
                        // TransformSQL replaces its markers.
                        fChartSQL = fChartSQLTemplate;
                        break;
                    case "PARAMS":
                        // Parameter document order matters, because the positional AddParamValue
                        // and AddParamText and the date-range pairing in TransformSQL all follow
                        // it.
                        foreach(XmlNode item in Report.ChildNodes)
                        {
                            if(item.NodeType != XmlNodeType.Comment)
                            {
                                lParam = new Parameter();
                                lParam.LoadFromXML(item);
                                this.AddParameter(lParam);
                            }
                        }
                        break;
                    case "COLUMNS":
                        foreach(XmlNode item in Report.ChildNodes)
                        {
                            if(item.NodeType != XmlNodeType.Comment)
                            {
                                lColumn = new Column();
                                lColumn.LoadFromXML(item);
                                this.AddColumn(lColumn);
                            }
                        }
                        break;
                    case "CHARTS":
                        foreach(XmlNode item in Report.ChildNodes)
                        {
                            if(item.NodeType != XmlNodeType.Comment)
                            {
                                lChart = new Chart();
                                lChart.LoadFromXML(item);
                                fCharts.Add(lChart);
                            }
                        }
                        break;
                }
            }
        }

        public XmlNode ToXmlNode()
        {
            return null;
        }
    }

    public class ReportXML
    {
        public string fXMLPath;

        /// <summary>
        /// The parameterless constructor leaves the path null until XMLPath is set.
        /// </summary>
        public ReportXML()
        {}

        public ReportXML(string XMLFilePath)
        {
            fXMLPath = XMLFilePath;
        }
        public string XMLPath
        {
            get { return fXMLPath;}
            set { fXMLPath = value;}
        }

        public static bool FillReport(string XMLPath,Report report)
        {
            return false;
        }

        public Report GetReport(string ReportID)
        {
            return null;
        }
        public void AddReport(Report Report)
        {}
        public void UpdateReport(Report Report)
        {}
        public void DeleteReport(string ReportID)
        {}

    }
}
