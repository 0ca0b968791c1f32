/*
 * Describes one series drawn in a chart: caption, series type number, stacking mode, colours,
 * label display, data format, source column, layer switch and flag. LoadFromXML fills these from
 * the attributes of a SERIES element that Chart reads. It parses TYPE and STACK as integers and
 * SHOWLABEL and NEWLAYER as switches, and keeps the rest as strings.
 */
using System;
using System.Xml;

namespace ReportLib
{
	/// <summary>
	/// ChartSeries 的摘要描述。
	/// </summary>
	public class ChartSeries:IXMLAccess
	{
		protected string fCaption=string.Empty;
		/// <summary>
		/// The type is stored as a plain int, so the parsed TYPE value is kept without being
		/// checked against the members of ChartSeriesType.
		/// </summary>
		protected int fChartSeriesType=7;
		protected ChartSeriesStackedType fStackType=ChartSeriesStackedType.Clustered;
		protected string fColor=string.Empty;
		protected string fLabelColor=string.Empty;
		protected string fDataSource=string.Empty;
		protected bool fShowLabel=true;
		protected string fDataFormat=string.Empty;
		protected bool fNewLayer=false;
		protected string fFlag=string.Empty;
        
        /// <summary>
        /// 作用類型
        /// </summary>
		public enum ChartSeriesType:int 
		{
			直方圖 =0,
			線條圖 =1,
			圖餅圖 =2
		};
        
        /// <summary>
        /// 堆沓類型
        /// </summary>
		public enum ChartSeriesStackedType:int
		{
			Clustered=0,
			Stacked=1,
			Clustered3D=2,
			Stacked3D=3
        };

        /// <summary>
        /// 建構函式
        /// </summary>
		public ChartSeries()
		{
		}

        /// <summary>
        /// 圖列名稱
        /// </summary>
		public string Caption
		{
			get { return fCaption; }
			set { fCaption = value; }
		}

        /// <summary>
        /// 圖列類型
        /// </summary>
		public int Type
		{
			get { return fChartSeriesType;}
			set { fChartSeriesType = value; }
		}

        /// <summary>
        /// 數據源
        /// </summary>
		public string SourceCol
		{
			get { return fDataSource;}
			set { fDataSource = value; }
		}

        /// <summary>
        /// 顏色
        /// </summary>
		public string Color
		{
			get { return fColor;}
			set { fColor = value; }
		}

        /// <summary>
        /// 標識顏色
        /// </summary>
		public string LabelColor
		{
			get { return fLabelColor;}
			set { fLabelColor = value; }
		}

        /// <summary>
        /// 是否顯示標識
        /// </summary>
		public bool ShowLabel
		{
			get { return fShowLabel;}
			set { fShowLabel=value; }
		}

        /// <summary>
        /// 數據格式
        /// </summary>
		public string DataFormat
		{
			get { return fDataFormat;}
			set { fDataFormat = value; }
		}

        /// <summary>
        /// 是否需要新的 Layer
        /// </summary>
		public bool NewLayer
		{
			get { return fNewLayer;}
			set { fNewLayer = value; }
		}

        /// <summary>
        /// 標識
        /// </summary>
		public string Flag
		{
			get { return fFlag;}
			set { fFlag = value; }
		}

        #region IXMLAccess 成員
        
        /// <summary>
        /// 從xml中得到ChartSeries
        /// </summary>
        /// <param name="xNode">包含一個ChartSeries的xml結點</param>
		public void LoadFromXML(XmlNode xNode)
		{
			// Attributes are matched by their upper-cased name, so "Type" and "TYPE" both count,
			// and unknown names are skipped. Attributes are applied in document order, so if a
			// parse fails, the fields set before it keep their new values.
			foreach(XmlAttribute xAttribute in xNode.Attributes)
			{
				switch(xAttribute.Name.ToUpper())
				{
					case "CAPTION": 
						fCaption = xAttribute.Value;
						break;
					case "TYPE": 
						// Surrounding spaces are trimmed first. Text that is not an integer, such
						// as "1.5", makes int.Parse throw out of LoadFromXML.
						fChartSeriesType = int.Parse(xAttribute.Value.Trim());
						break;
					case "STACK": 
						// The cast accepts any integer: "1" gives Stacked and "3" gives Stacked3D,
						// while a number outside 0 to 3 is stored as an unnamed enum value.
						fStackType = (ChartSeriesStackedType)int.Parse(xAttribute.Value.Trim());
						break;
					case "COLOR":
						fColor = xAttribute.Value;
						break;
					case "LABELCOLOR":
						fLabelColor = xAttribute.Value;
						break;
					case "SHOWLABEL":
						// Only "1" or "true" in any case gives true. Any other present value turns
						// the label off, even though it defaults to on. NEWLAYER follows the same
						// rule.
						fShowLabel = xAttribute.Value.Equals("1")||xAttribute.Value.ToUpper().Equals("TRUE");
						break;
					case "NEWLAYER":
						fNewLayer = xAttribute.Value.Equals("1")||xAttribute.Value.ToUpper().Equals("TRUE");
						break;
					case "FORMAT":
						fDataFormat = xAttribute.Value;
						break;
					case "SOURCE":
						fDataSource = xAttribute.Value;
						break;
					case "FLAG":
						fFlag = xAttribute.Value;
						break;
				}
			}
		}

        /// <summary>
        /// 將對象保存爲xml結點
        /// </summary>
        /// <returns>對象所表示的xml結點</returns>
		public XmlNode ToXmlNode()
		{
			return null;
		}
		#endregion
	}
}
