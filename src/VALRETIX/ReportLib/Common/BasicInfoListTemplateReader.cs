/*
 * Reads one column-layout template from the XML file named by the "ColumnsSettings" app setting
 * and exposes its parts: the row and header style strings, the per-column properties, and paged
 * data. The constructor keeps every element with the requested tag name, and later members read
 * only the first of them. GetList takes the id of the template's first DataSource child, gives it
 * to BasicInfoDA as SelectId, and lets that class run the paged SQL. When no element matched, the
 * style properties and GetAttributes return empty results, and GetList fails inside its try block
 * and logs the error.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections.Generic;

using VALRETIX.ReportLib.DAL;
using Commons.Log;
using VALRETIX.ReportLib.Entities;

namespace VALRETIX.ReportLib.Common
{
	/// <summary>
	/// BasicInfoListTemplate 的摘要说明。
	/// </summary>
	public class BasicInfoListTemplateReader
	{
        private string _xmlPath = System.Configuration.ConfigurationManager.AppSettings["ColumnsSettings"];
		private string _tableName=string.Empty;
		/// <summary>
		/// Stays null when no element has the requested tag name; every member except GetList
		/// checks for that before indexing.
		/// </summary>
		private XmlNodeList _tableNode=null;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="tableNodeName">列表模板名</param>
		public BasicInfoListTemplateReader(string tableNodeName)
		{
			this._tableName=tableNodeName;
			XmlDocument doc=new XmlDocument();
			doc.Load(this._xmlPath);
			// GetElementsByTagName matches the tag at any depth, in document order, so only the
			// first match counts.
			XmlNodeList nl=doc.GetElementsByTagName(tableNodeName);
			if(nl.Count>0)
			{
				this._tableNode=nl;
			}
		}

		/// <summary>
		/// 按列表模板获取数据 limit by page
		/// </summary>
		/// <param name="regionalid">统计区域ID</param>
		/// <param name="pageIndex"></param>
		/// <param name="allCount"></param>
		/// <returns></returns>
		public DataTable GetList(int regionalid,int pageIndex,out int allCount,out int pageSize)
		{
			// These are the values the caller receives if the lookup or Select fails before Select
			// writes its own out values.
			allCount=0;
			
			pageSize=1;
			BasicInfoDA basicinfoDA=new BasicInfoDA();
			DataTable result=new DataTable();

			try{
				// The XPath is relative, so it selects only DataSource children of the first
				// matching template element.
				XmlNodeList nl=this._tableNode[0].SelectNodes("DataSource");

				// This id must match the id attribute of a select element in BasicInfoDA's SQL map
				// file.
				basicinfoDA.SelectId=nl[0].Attributes["id"].Value;
				result=basicinfoDA.Select(regionalid,pageIndex,out allCount,out pageSize);
			}
			catch(Exception err)
			{
				// The error is logged and not rethrown, so the caller gets the empty, column-less
				// DataTable created above.
				Log.WriteError(new LogMsg("BasicInfoListTemplate.GetList(int,out int,out int) error:" + err.Message));
			}
			finally
			{
				// Runs on success and on failure, so the provider connection is closed either way.
				basicinfoDA.Dispose();
			}
			return result;
		}

		/// <summary>
		/// 返回每行显示的格式
		/// </summary>
		public string ItemStyle
		{
			get
			{
				if(this._tableNode==null||this._tableNode.Count<=0)
					return string.Empty;

				XmlNodeList nl=this._tableNode[0].SelectNodes("Style");
				// Needs a Style child element; only a missing ItemStyle attribute is turned into
				// an empty string.
				return nl[0].Attributes["ItemStyle"]==null?string.Empty:nl[0].Attributes["ItemStyle"].Value;
			}
		}
		/// <summary>
		/// 返回页头显示的格式
		/// </summary>
		public string HeadStyle
		{
			get
			{
				if(this._tableNode==null||this._tableNode.Count<=0)
					return string.Empty;

				XmlNodeList nl=this._tableNode[0].SelectNodes("Style");
				return nl[0].Attributes["HeadStyle"]==null?string.Empty:nl[0].Attributes["HeadStyle"].Value;
			}
		}


		/// <summary>
		/// 获得xml文件中关于列的属性
		/// </summary>
		/// <returns></returns>
		public Dictionary<string,BasicInfoColumnProperty> GetAttributes()
		{
			Dictionary<string,BasicInfoColumnProperty> result=new Dictionary<string,BasicInfoColumnProperty>();
			if(this._tableNode==null||this._tableNode.Count<=0) return result;

			XmlNodeList nl=this._tableNode[0].SelectNodes("column");
			for(int i=0;i<nl.Count;i++)
			{
				BasicInfoColumnProperty columnProperty=new BasicInfoColumnProperty();
				// id and name are required on each column; disable and key below are optional.
				columnProperty.ColumnCode=nl[i].Attributes["id"].Value;
				columnProperty.ColumnName=nl[i].Attributes["name"].Value;
                // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                // FormatException on any other text; a missing or empty attribute leaves the
                // default.
                if (nl[i].Attributes["disable"] != null && nl[i].Attributes["disable"].Value != string.Empty)
                {
                    columnProperty.Disable = Convert.ToBoolean(nl[i].Attributes["disable"].Value);
                }
                if (nl[i].Attributes["key"] != null && nl[i].Attributes["key"].Value != string.Empty)
                {
                    columnProperty.Key = Convert.ToBoolean(nl[i].Attributes["key"].Value);
                }
				// Dictionary.Add throws ArgumentException on a repeated id, so column ids must be
				// unique within a template.
				result.Add(columnProperty.ColumnCode,columnProperty);
			}
			return result;
		}

	}
}
