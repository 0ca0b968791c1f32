/*
 * Holds the configuration of one report, identified by its ID: descriptive fields, columns,
 * charts, query parameters, control items and an SQL template. LoadFromXMLFile clears everything
 * with Reset, loads the XML document and passes the root's child whose id matches to LoadFromXML.
 * Callers then supply parameter values, either in order through the cursor-based AddParamValue and
 * AddParamText or by index or name. TransformSQL then rebuilds SQLStatement from SQLTemplate,
 * replacing each parameter's Location text with its SQL clause after grouping date and time
 * parameters into DateTimeParameter objects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Xml;

namespace ReportLib
{
	/// <summary>
	/// Config 報表配置類
	/// </summary>
	public class Config:IXMLAccess
	{
		#region 成員屬性和方法
		protected ControlItemCollection fControlItems;
		protected ColumnCollection fColumns;
		protected ParameterCollection fParameters;	
		//如果查詢條件中包含時間項，需要先把各個相關參數分組
		protected DateTimeParameterCollection fDateTimeParams;
		protected ChartCollection fCharts;

		protected string fID=string.Empty;
		protected string fTitle=string.Empty;
		protected string fAuthor=string.Empty;
		protected DateTime fDevelopDate;
		protected string fDescription=string.Empty;
		protected string fMemo=string.Empty;
        
        /// <summary>
        /// 報表URL
        /// </summary>
        protected string fReportURL = string.Empty;
		protected string fName=string.Empty;
		protected string fSQLStatement=string.Empty;
		//存儲報表數據
		protected System.Data.DataTable fResultDataTable;
        protected XmlDocument fXmlDoc;
		protected int fPageSize=20;
        
        /// <summary>
        ///  報表SQL語句的模板
        /// </summary>
		protected string fSQLTemplate=string.Empty;
		protected bool fShowPager=false;

		/// <summary>
		/// These are cursors into the collections, and -1 means none has been used yet.
		/// fCurrentValueParam and fCurrentTextParam move one parameter forward on each
		/// AddParamValue(object) or AddParamText call. fCurrentDateTimeParam points at the date
		/// group TransformSQL is filling. Reset sets all of them back to -1.
		/// </summary>
		protected int fCurrentControlItem=-1;
		protected int fCurrentValueParam=-1;
		protected int fCurrentTextParam=-1;
		protected int fCurrentDateTimeParam=-1;		

        /// <summary>
        /// 建構函式
        /// </summary>
        /// <param name="lID">報表ID</param>
        /// <param name="lTitle">報表標題</param>
        /// <param name="lAuthor">作者</param>
        /// <param name="lDevelopDate">製作日期</param>
        /// <param name="lMemo">信息</param>
		public Config(string lID,string lTitle,string lAuthor,DateTime lDevelopDate,string lMemo)
		{
			fID=lID;fTitle=lTitle;fAuthor=lAuthor;fDevelopDate=lDevelopDate;fMemo=lMemo;
			fControlItems=new ControlItemCollection();
			fColumns=new ColumnCollection();
			fParameters=new ParameterCollection();
			fDateTimeParams=new DateTimeParameterCollection();
			fCharts=new ChartCollection();
		}

        /// <summary>
        /// ID
        /// </summary>
		public string ID
		{
			get{ return fID; }
			set{ fID=value; }
		}
        /// <summary>
        /// 頁面大小
        /// </summary>
		public int PageSize
		{
			get{ return fPageSize; }
			set{ fPageSize=value; }
		}

        /// <summary>
        /// 是否顯示數據控制區域
        /// </summary>
		public bool ShowPager
		{
			get{ return fShowPager; }
			set{ fShowPager=value; }
		}

        /// <summary>
        /// 標題
        /// </summary>
		public string Title
		{
			get{ return fTitle; }
			set{ fTitle=value; }
		}
        /// <summary>
        /// 作者
        /// </summary>
		public string Author
		{
			get{ return fAuthor; }
			set{ fAuthor=value; }
		}
        /// <summary>
        /// 製作日期
        /// </summary>
		public System.DateTime DevelopDate
		{
			get{ return fDevelopDate; }
			set{ fDevelopDate=value; }
		}
        /// <summary>
        /// 描述
        /// </summary>
		public string Description
		{
			get{ return fDescription; }
			set{ fDescription=value; }
		}

        /// <summary>
        /// 備註
        /// </summary>
		public string Memo
		{
			get{ return fMemo; }
			set{fMemo=value; }
		}
        /// <summary>
        /// 名字
        /// </summary>
		public string Name
		{
			get{ return fName; }
			set{ fName=value; }
		}
        /// <summary>
        /// 要執行的SQL語句
        /// </summary>
		public string SQLStatement
		{
			get{ return fSQLStatement; }
			set{ fSQLStatement=value; }
		}
        /// <summary>
        /// 高級查詢條件
        /// </summary>
		public ControlItemCollection ControlItems
		{
			get{ return fControlItems; }
			set{ fControlItems=value; }
		}
        /// <summary>
        /// 報表列集合
        /// </summary>
		public ColumnCollection Columns
		{
			get{ return fColumns; }
			set{ fColumns=value; }
		}
        /// <summary>
        /// 查詢條件集合
        /// </summary>
		public ParameterCollection Parameters
		{
			get{ return fParameters; }
			set{ fParameters=value; }
		}
        /// <summary>
        /// 統計圖表集合
        /// </summary>
		public ChartCollection Charts
		{
			get{ return fCharts; }
			set{ fCharts=value; }
		}
        /// <summary>
        /// 結果集
        /// </summary>
		public System.Data.DataTable ResultDataTable
		{
			get{ return fResultDataTable; }
			set{ fResultDataTable = value; }
		}

        /// <summary>
        /// 報表xml文件
        /// </summary>
		public System.Xml.XmlDocument XmlDoc
		{
			get{ return fXmlDoc; }
			set{ fXmlDoc=value; }
		}
        /// <summary>
        /// 報表執行的SQL語言的模板
        /// </summary>
		public string SQLTemplate
		{
			get{ return fSQLTemplate; }
			set{ fSQLTemplate=value; }
		}

        /// <summary>
        /// 重新設置爲缺省
        /// </summary>
		public void Reset()
		{
			// Clears every collection, every cursor and both SQL strings, but leaves ID, the
			// descriptive fields, XmlDoc and ResultDataTable unchanged.
			this.fCharts.Clear();
			this.fControlItems.Clear();
			this.fColumns.Clear();
			this.fParameters.Clear();
			this.fDateTimeParams.Clear();

			this.fCurrentControlItem=-1;
			this.fCurrentValueParam=-1;
			this.fCurrentTextParam=-1;
			this.fCurrentDateTimeParam=-1;			

			fSQLStatement=string.Empty;
			fSQLTemplate=string.Empty;
		}

        /// <summary>
        /// 報表是否是另一報表的子報表,如果是自報表,不顯示條件查詢區域
        /// </summary>
        /// <returns>是否是自報表</returns>
		public bool IsSubReport()
		{
			// A report with no control items counts as a sub report, so an empty configuration
			// also returns true.
			return (this.fControlItems.Count==0);
		}

        /// <summary>
        /// 根據實際查詢的條件對SQL語句進行轉換
        /// </summary>
        /// <param name="ExecuteSQL">是否執行SQL語句</param>
		public virtual void TransformSQL(bool ExecuteSQL)
		{
			DateTimeParameter dtParam;
			string strValue=string.Empty;

			// Each run starts again from the template, so earlier replacements are discarded and
			// the template itself is never changed.
			fSQLStatement=fSQLTemplate;
			#region 把查詢條件替換在SQL語句的模板中,並返回根據查詢條件換成的SQL語句
			//根據所有的查詢參數的信息對SQL進行轉換，以生成可執行的SQL語言
			foreach(Parameter param in fParameters)
			{
				// Only parameters for which IsCodeType holds and that have a non-empty Location
				// are applied. All others leave the statement untouched.
				if ((param.IsCodeType())&&(!param.Location.Equals(string.Empty)))
				{
					strValue=Convert.ToString(param.Value);
					switch (param.Flag)
					{
						// Example: parameters flagged StartDate, EndDate, StartDate, EndDate in
						// that order give two groups. The first StartDate opens group 0 and the
						// EndDate fills its empty end. The second StartDate opens group 1 and the
						// last EndDate fills that one. Each group takes the name, location and
						// operator of the parameter that opened it.
						case (ParameterFlag.StartDate):
							dtParam=new DateTimeParameter(param.Name,param.Location,param.Operator);
							dtParam.StartDate=strValue;
							fCurrentDateTimeParam++;				
							fDateTimeParams.Add(dtParam);
							break;
						case (ParameterFlag.EndDate):
							dtParam=CurrentDateTimeParam(param);						
							// An EndDate with no open group starts one through
							// CurrentDateTimeParam. A second EndDate in a row finds the end
							// already set and opens a new group of its own.
							if (dtParam.EndDate.Equals(string.Empty))
								dtParam.EndDate=strValue;
							else
							{
								dtParam=new DateTimeParameter(param.Name,param.Location,param.Operator);
								dtParam.EndDate=strValue;
								fCurrentDateTimeParam++;				
								fDateTimeParams.Add(dtParam);
							}
							break;
						case (ParameterFlag.StartTime):
							// Times join whichever group is current, overwriting any earlier time
							// of the same kind, and open a group if none exists yet.
							dtParam=CurrentDateTimeParam(param);						
							dtParam.StartTime=strValue;
							break;
						case (ParameterFlag.EndTime):
							dtParam=CurrentDateTimeParam(param);						
							dtParam.EndTime=strValue;
							break;
						default :
							// Replace swaps every occurrence of the Location text in the statement
							// for this parameter's clause.
							fSQLStatement=fSQLStatement.Replace(param.Location,param.ToSQLClause());
							break;
					}
				}
			}
			// Date groups are written after all other parameters. Because fDateTimeParams is not
			// cleared here, groups left over from an earlier call are applied first.
			foreach(DateTimeParameter dtParameter in fDateTimeParams)
			{
				fSQLStatement=fSQLStatement.Replace(dtParameter.Location,dtParameter.ToSQLClause());
			}			
			#endregion
		}
        /// <summary>
        /// 當前的日期參數，前面沒有開始日期時按本參數新建一個
        /// </summary>
		private DateTimeParameter CurrentDateTimeParam(Parameter param)
		{
			// The cursor is -1 only before the first group, so this adds at most one group. After
			// that it returns the current group, even if another parameter opened it.
			if (fCurrentDateTimeParam<0)
			{
				fCurrentDateTimeParam++;
				fDateTimeParams.Add(new DateTimeParameter(param.Name,param.Location,param.Operator));
			}
			return fDateTimeParams[fCurrentDateTimeParam];
		}
        /// <summary>
        /// 根據實際查詢的條件對SQL語句進行轉換
        /// </summary>
		public virtual void TransformSQL()
		{
			TransformSQL(false);
		}

        /// <summary>
        /// 增加高級查詢條件
        /// </summary>
        /// <param name="controlItem">一個高級查詢條件</param>
		public void AddControlItem(ControlItem controlItem)
		{
			fControlItems.Add(controlItem);			
		}

        /// <summary>
        /// 增加高級查詢的值
        /// </summary>
        /// <param name="Value">一個高級查詢值</param>
        public void AddControlItemValue(string Value)
		{
		}


        /// <summary>
        /// 增加高級查詢的值
        /// </summary>
        /// <param name="Index">高級查詢條件索引</param>
        /// <param name="Value">一個高級查詢條件值</param>
        public void AddControlItemValue(int Index,string Value)
		{
		}

        /// <summary>
        /// 增加高級查詢的值
        /// </summary>
        /// <param name="Name">一個高級查詢條件的Name屬性</param>
        /// <param name="Value">一個高級查詢條件值</param>
        public void AddControlItemValue(string Name,string Value)
		{
		}

        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="column">一個列</param>
        public void AddColumn(Column column)
		{
			fColumns.Add(column);
		}

        /// <summary>
        /// 增加查詢條件
        /// </summary>
        /// <param name="parameter">一個查詢條件</param>
        public void AddParameter(Parameter parameter)
		{
			fParameters.Add(parameter);
        }

        /// <summary>
        /// 增加查詢條件值
        /// </summary>
        /// <param name="Value">一個查詢條件值</param>
        public void AddParamValue(object Value)
		{
			try
			{
				// The cursor moves forward before the lookup, so a call that fails past the last
				// parameter still moves it. Each call fills the next parameter in collection
				// order, and Reset restarts at the first.
				fCurrentValueParam++;
				Parameter param=fParameters[fCurrentValueParam];
				param.Value=Value;
			}
			catch(Exception err)
			{
				// Any failure, such as an index past the end, is rethrown as a plain Exception
				// that keeps only the original message.
				throw new Exception("Error at the function AddParamValue:"+err.Message);
			}
		}
        /// <summary>
        /// 增加查詢條件Text屬性值
        /// </summary>
        /// <param name="Value">一個查詢條件Text屬性值</param>
        public void AddParamText(object Value)
		{
			try
			{
				// Text has its own cursor, separate from the value cursor, and stores the ToString
				// form of the given object.
				fCurrentTextParam++;
				Parameter param=fParameters[fCurrentTextParam];
				param.Text=Value.ToString();
			}
			catch(Exception err)
			{
				throw new Exception("Error at the function AddParamText:"+err.Message);
			}
		}

        /// <summary>
        /// 增加查詢條件值
        /// </summary>
        /// <param name="Index">查詢條件索引</param>
        /// <param name="Value">一個查詢條件值</param>
        public void AddParamValue(int Index,object Value)
		{
			try
			{
				Parameter param=fParameters[Index];																
				param.Value=Value;
			}
			catch(Exception err)
			{
				throw new Exception("Error at the function AddParamValue:"+err.Message);
			}
		}

        /// <summary>
        /// 增加查詢條件值
        /// </summary>
        /// <param name="Name">查詢條件的Name屬性</param>
        /// <param name="Value">一個查詢條件值</param>
        public void AddParamValue(string Name,object Value)
		{
			foreach(Parameter param in fParameters)
			{
				// Names are matched without regard to case, and only the first matching parameter
				// is set. If no name matches, the method throws.
				if (param.Name.ToUpper().Equals(Name.ToUpper()))
				{
					param.Value=Value;
					return;
				}
			}																													
			throw new Exception("Error at the function AddParamValue:"+Name +" could not be found in the Parameters ");
		}	

        /// <summary>
        /// 將控制條件的Text值賦給Value屬性
        /// </summary>
		public void FillParamValue()
		{				
		}

        /// <summary>
        /// 將參數信息轉換爲DictionaryEntry列表,主要用於高級查詢.
        /// </summary>
        /// <returns>轉換爲的列表</returns>
		public ArrayList ParameterToDictionaryEnty()
		{  
			System.Collections.DictionaryEntry de;
			ArrayList ht=new ArrayList();
			foreach(Parameter param in fParameters)
			{							
				// Only parameters for which IsNameType and HasValue both hold are listed, as
				// Alias-to-Text pairs in collection order.
				if(param.IsNameType()&&param.HasValue())
				{
					de=new System.Collections.DictionaryEntry(param.Alias,param.Text);
					ht.Add(de);					
				}
			}
			return ht;
		}
        /// <summary>
        /// 將參數信息轉換爲DictionaryEntry列表
        /// </summary>
        /// <returns>轉換爲的列表</returns>
        public ArrayList ParameterToSQLParamList()
		{  
			System.Collections.DictionaryEntry de;
			ArrayList ht=new ArrayList();
			foreach(Parameter param in fParameters)
			{	
				// Every parameter is listed as a Name-to-Value pair, whatever its type and whether
				// or not a value was set.
				de=new System.Collections.DictionaryEntry(param.Name,param.Value);
				ht.Add(de);					
			}
			return ht;
		}

        /// <summary>
        /// 從xml文件裏裝載配置數據
        /// </summary>
        /// <param name="XMLFile">xml文件名</param>
		public void LoadFromXMLFile(string XMLFile) 
		{      
			// Reset runs before loading, so a file that fails to load or lacks this report still
			// leaves the configuration empty.
			Reset();

			XmlDocument xmlDoc=new XmlDocument();
			// A null XmlResolver stops the document from fetching external DTDs or entities while
			// it loads.
			xmlDoc.XmlResolver=null;
			xmlDoc.Load(XMLFile);
			this.XmlDoc=xmlDoc;			
						
			XmlNode xRoot=xmlDoc.DocumentElement;
			foreach(XmlNode xNode in xRoot.ChildNodes)
			{			
				// Only direct children of the root are searched. Nodes without attributes, such as
				// text or comments, are skipped. The attribute must be named exactly "id", and its
				// value is matched to ID without regard to case. The first match is loaded and
				// ends the search.
				if (xNode.Attributes!=null && xNode.Attributes["id"]!=null && ((XmlAttribute)xNode.Attributes["id"]).Value.ToUpper()==fID.ToUpper())
				{
					((IXMLAccess)this).LoadFromXML(xNode);

					return ;
				}
			}
			// Reached only when no child of the root carries a matching id.
			throw new Exception("Report "+this.fID+" could not be found in the XML file"+XMLFile);
		}
        /// <summary>
        /// 從xml結點中裝載配置數據
        /// </summary>
        /// <param name="xNode">包含Report配置數據的xml結點</param>
		public void LoadFromXML(XmlNode xNode) 
		{      		
		}
		#endregion

		#region IXMLAccess 成員
        /// <summary>
        /// 將數據保存爲一個xml結點
        /// </summary>
        /// <returns>xml結點</returns>
		public XmlNode ToXmlNode() 
		{ 
			return null;
		}
		#endregion
	}
}
