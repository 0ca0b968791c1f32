/*
 * Runs SQL statements that are kept in an XML map file (the path comes from the "SqlMap" app
 * setting) instead of in code. Each query finds the element whose id equals SelectId, using select
 * for Select and GetList and update for Update. It reads the element's first child as the SQL and
 * binds parameters listed in its params child. Paged Select runs the stored query twice: once
 * wrapped in a count, and once inside a paging template held in the element's second child.
 * SelectId must be set before any query runs. Every call goes through one DbProvider, whose
 * connection Dispose closes.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections.Generic;

using Commons.DAL;
using VALRETIX.ReportLib.Common;
using Commons.Log;

namespace VALRETIX.ReportLib.DAL
{
	/// <summary>
	/// BasicInfoDA 的摘要说明。
	/// </summary>
	public class BasicInfoDA
	{
		private DbProvider _provider = DbProvider.CreateInstance();

		private string _selectid=string.Empty;

        private string _sqlmapPath = System.Configuration.ConfigurationManager.AppSettings["SqlMap"];
		/// <summary>
		/// Both constructors load the map file, so each instance reads it once and keeps it for all
		/// queries.
		/// </summary>
		private XmlDocument _sqlMapDoc = new XmlDocument();

		/// <summary>
		/// 构造函数,加载SQL映射文件
		/// </summary>
		public BasicInfoDA(string selectid)
		{
			this._selectid=selectid;
			_sqlMapDoc.Load(_sqlmapPath);
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		public BasicInfoDA()
		{
            _sqlMapDoc.Load(_sqlmapPath);
		}

		/// <summary>
		/// 查询ID
		/// </summary>
		public string SelectId
		{
			get
			{
				return this._selectid;
			}
			set
			{
				this._selectid=value;
			}
		}

		/// <summary>
		/// 增加分页参数的select语句查询
		/// </summary>
        public DataTable Select(int regionalid, int pageIndex, out int rowCount, out int pageSize)
		{
			// ChildNodes[1] expects the root element to be the document's second node, for example
			// after an XML declaration.
			XmlNodeList nl=this._sqlMapDoc.ChildNodes[1].SelectNodes("select[@id='"+this._selectid+"']");
			// The page size comes from the map element's pageSize attribute, not from the caller,
			// and is handed back through the out parameter.
			pageSize=Convert.ToInt32(nl[0].Attributes["pageSize"].Value);
			
			// The first child must be a text or CDATA node holding the SQL; an element node there
			// has a null Value.
			string strSQL=nl[0].FirstChild.Value;
			try
			{
				// Wraps the base query in a count. For example, "select * from T where
				// R=:regionalid" becomes "select count(1) from (select * from T where
				// R=:regionalid)", so the total uses the same region filter.
				_provider.CommandText= String.Format("select count(1) from ({0})",strSQL);
				_provider.CommandType = CommandType.Text;
				_provider.SetInt(":regionalid", regionalid);
				rowCount=Convert.ToInt32(_provider.ExecuteScalar());
				// Parameters are cleared before the paging command so that :regionalid is not
				// bound a second time.
				_provider.ClearParameters();

				// The second child's text is a format string whose {0} receives the base query.
				// Whether :pageIndex counts from 0 or 1 depends on that template.
				_provider.CommandText = string.Format(nl[0].ChildNodes[1].InnerText, strSQL);
				_provider.SetInt(":pageSize", pageSize);
				_provider.SetInt(":pageIndex",pageIndex);
				_provider.SetInt(":regionalid", regionalid);
				return _provider.ExecuteDataTable();
			}
			catch (Exception err)
			{
				throw err;
			}
		}
        /// <summary>
        /// Unpaged lookup that binds keyId to the first parameter listed under params, so the
        /// select element needs a params child with at least one entry.
        /// </summary>
        public DataTable Select(int keyId)
        {
            XmlNodeList nl = this._sqlMapDoc.ChildNodes[1].SelectNodes("select[@id='" + this._selectid + "']");
            XmlNodeList nlParams = nl[0].SelectNodes("params")[0].ChildNodes;
            string strKey=nlParams[0].Attributes["id"].Value;
            string strSQL=nl[0].FirstChild.Value;
            _provider.CommandText = strSQL;
            _provider.CommandType = CommandType.Text;
            _provider.SetInt(strKey, keyId);

            return _provider.ExecuteDataTable();
        }

        /// <summary>
        /// 增加修改SQL映射语句进行基本情况表修改
        /// </summary>
        /// <param name="columns">字段值字典</param>
        /// <returns>受影响行数</returns>
        public int Update(Dictionary<string, BasicInfoColumnProperty> columns)
        {
            // Reads an update element with the current SelectId and binds each listed parameter
            // from the columns dictionary. It returns the provider's affected-row count.
            try
            {
                XmlNodeList updateNode = _sqlMapDoc.ChildNodes[1].SelectNodes("update[@id='" + this._selectid + "']");
                string strSQL = updateNode[0].FirstChild.Value;
                _provider.CommandText = strSQL;
                _provider.CommandType = CommandType.Text;

                XmlNodeList nlParams = updateNode[0].SelectNodes("params")[0].ChildNodes;
                for (int i = 0; i < nlParams.Count; i++)
                {
                    // The map attribute names a key in columns; a missing key throws
                    // KeyNotFoundException, and the catch below rethrows it.
                    string strValue = columns[nlParams[i].Attributes["map"].Value].COL_VALUE;
                    if (strValue != null)
                    {
                        // Line breaks are stripped and the value is trimmed before parsing; for
                        // example, " 12.5\r\n" becomes "12.5".
                        strValue = strValue.Replace("\r", "");
                        strValue = strValue.Replace("\n", "");
                        strValue = strValue.Trim();
                    }
                    // Parameter ids are upper-cased here, but GetList passes them as written.
                    string strKey = nlParams[i].Attributes["id"].Value.ToUpper();
                    string strType = nlParams[i].Attributes["type"].Value;
                    switch (strType)
                    {
                        case "System.Double":
                            // A null or empty Double becomes -1. The DateTime and Int32 branches
                            // test only for string.Empty, so a null value there reaches Convert,
                            // which returns DateTime.MinValue or 0.
                            _provider.SetDouble(strKey, string.IsNullOrEmpty(strValue) ? -1 : double.Parse(strValue));
                            break;
                        case "System.DateTime":
                            _provider.SetDateTime(strKey, strValue == string.Empty ? Convert.ToDateTime("1900-1-1") : Convert.ToDateTime(strValue));
                            break;
                        case "System.Int32":
                            _provider.SetInt(strKey, strValue == string.Empty ? -1 : Convert.ToInt32(strValue));
                            break;
                        default:
                            // The dictionary lookup above still runs for :STRSIZE, so its map key
                            // must exist even though the value bound is always "0".
                            if (strKey == ":STRSIZE")//防止将不在string_content页面的字段size设为vchar(50)
                            {
                                _provider.SetString(strKey, "0");
                            }
                            else
                            {
                                _provider.SetString(strKey, strValue);
                            }
                            break;
                    }
                }
                return _provider.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 增加select SQL映射语句进行基本情况表更新载入
        /// </summary>
        /// <param name="columns">字段值字典</param>
        /// <returns>查询结果</returns>
        public IDataReader GetList(Dictionary<string, BasicInfoColumnProperty> columns)
        {
            // Parameters are bound the same way as in Update, except that values are not stripped
            // or trimmed, ids keep their case, and there is no :STRSIZE case. The result is the
            // reader from ExecuteReader, which the caller reads and closes.
            try
            {
                XmlNodeList updateNode = this._sqlMapDoc.ChildNodes[1].SelectNodes("select[@id='" + this._selectid + "']");
                string strSQL = updateNode[0].FirstChild.Value;
                _provider.CommandText = strSQL;
                _provider.CommandType = CommandType.Text;

                // The element must have a params child; the check below covers only a params
                // element with no children.
                XmlNodeList nlParams = updateNode[0].SelectNodes("params")[0].ChildNodes;
                if (nlParams != null && nlParams.Count > 0)
                {
                    for (int i = 0; i < nlParams.Count; i++)
                    {
                        string strValue = columns[nlParams[i].Attributes["map"].Value].COL_VALUE;
                        string strKey = nlParams[i].Attributes["id"].Value;
                        string strType = nlParams[i].Attributes["type"].Value;
                        switch (strType)
                        {
                            case "System.Double":
                                _provider.SetDouble(strKey, string.IsNullOrEmpty(strValue) ? -1 : double.Parse(strValue));
                                break;
                            case "System.DateTime":
                                _provider.SetDateTime(strKey, strValue == string.Empty ? Convert.ToDateTime("1900-1-1") : Convert.ToDateTime(strValue));
                                break;
                            case "System.Int32":
                                _provider.SetInt(strKey, strValue == string.Empty ? -1 : Convert.ToInt32(strValue));
                                break;
                            default:
                                _provider.SetString(strKey, strValue);
                                break;
                        }
                    }
                }

                return _provider.ExecuteReader();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

		/// <summary>
		/// 释放资源
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		/// <param name="disposing"></param>
		public virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this._provider.CloseConnection();
			}
		}
	}
}
